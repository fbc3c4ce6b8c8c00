using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Xunit;

namespace IAPTool.Tests {
    /// <summary>
    /// A serial line of the test's own, as stubs/serial-line makes one: socat joins two ptys. The
    /// test holds the device's end: it sees what the program sends and writes the replies.
    /// </summary>
    internal sealed class TestLine : IDisposable {
        private static int lines;

        private readonly Process socat;

        private readonly List<byte> sent = new List<byte>();

        private readonly FileStream device;

        public TestLine() {
            string name = "/tmp/iaptool-test-" + Process.GetCurrentProcess().Id + "-" + ++lines;
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + name + "-host pty,raw,echo=0,link=" + name + "-device") { UseShellExecute = false });
            TestProgram.Wait(() => File.Exists(name + "-host") && File.Exists(name + "-device"));
            Port = new SerialPort(name + "-host");
            Port.Open();
            device = new FileStream(name + "-device", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            FileStream input = new FileStream(name + "-device", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            new Thread(() => {
                byte[] buffer = new byte[512];
                int count;
                try {
                    while ((count = input.Read(buffer, 0, buffer.Length)) > 0) {
                        lock (sent) {
                            sent.AddRange(new ArraySegment<byte>(buffer, 0, count));
                        }
                    }
                }
                catch (IOException) {
                    // The line is down.
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>The program's end, opened as a plain port.</summary>
        public SerialPort Port { get; }

        /// <summary>Everything the program has sent, once at least count bytes have come.</summary>
        public byte[] Sent(int count) {
            TestProgram.Wait(() => { lock (sent) { return sent.Count >= count; } }, 5);
            lock (sent) {
                return sent.ToArray();
            }
        }

        /// <summary>Writes bytes from the device's end and waits until the program's end has them.</summary>
        public void Send(params byte[] bytes) {
            int waiting = Port.BytesToRead + bytes.Length;
            device.Write(bytes, 0, bytes.Length);
            device.Flush();
            TestProgram.Wait(() => Port.BytesToRead >= waiting, 5);
        }

        public void Dispose() {
            socat.Kill();
            socat.WaitForExit();
            Port.Close();
        }
    }
}
