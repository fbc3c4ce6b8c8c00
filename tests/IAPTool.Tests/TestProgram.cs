using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share the serial line, the settings files and Form1's static members.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IAPTool.Tests {
    /// <summary>
    /// Runs the program's classes in this process as IAPTool.exe runs them: from its folder, with
    /// the window on a UI thread of its own.
    /// </summary>
    internal static class TestProgram {
        public const string Port = "/dev/ttyUSB0";

        public const string DeviceEnd = "/tmp/iaptool-device";

        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        static TestProgram() {
            // Application.StartupPath is the folder of the process's first argument: make it
            // IAPTool.exe's, as when the program runs, not the test host's.
            mono_runtime_set_main_args(1, new[] { Path.Combine(Folder, "IAPTool.exe") });
        }

        /// <summary>Opens the main window in a culture, runs body once it has loaded, then disposes it.</summary>
        public static void WithWindow(string culture, Action<Form1> body) {
            Exception error = null;
            Thread thread = new Thread(() => {
                try {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                    using (Form1 form = new Form1()) {
                        form.Show();
                        Pump(() => Form1.MainForm == form);
                        body(form);
                    }
                }
                catch (Exception e) {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) {
                throw new Exception("on the UI thread", error);
            }
        }

        /// <summary>Runs the UI thread's messages until done holds.</summary>
        public static void Pump(Func<bool> done, int seconds = 20) {
            Wait(done, seconds, Application.DoEvents);
        }

        /// <summary>Waits off the UI thread until done holds.</summary>
        public static void Wait(Func<bool> done, int seconds = 5, Action meanwhile = null) {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done()) {
                Assert.True(DateTime.Now < end, "timed out");
                meanwhile?.Invoke();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object owner, string name) {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Raises a control's event as the user's action does, through its On... method.</summary>
        public static void Raise(object control, string method, EventArgs args) {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        /// <summary>
        /// What a device holds after a file is written: each 256-byte block that the file's data
        /// records touch, at bytesPerAddress bytes an address, the bytes the file leaves out
        /// filled with FF.
        /// </summary>
        public static SortedDictionary<int, byte[]> Blocks(string file, int bytesPerAddress = 2) {
            SortedDictionary<int, byte[]> blocks = new SortedDictionary<int, byte[]>();
            int upper = 0;
            foreach (string record in File.ReadAllText(file).Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries)) {
                byte[] bytes = Enumerable.Range(0, record.Trim().Length / 2).Select(i => Convert.ToByte(record.Substring(i * 2, 2), 16)).ToArray();
                int address = upper + (bytes[1] << 8 | bytes[2]);
                if (bytes[3] == 0x1C) {
                    upper = (bytes[4] << 8 | bytes[5]) << 16;
                }
                for (int unit = 0; bytes[3] == 0 && unit < bytes[0] / bytesPerAddress; unit++) {
                    int block = (address + unit) & ~(256 / bytesPerAddress - 1);
                    if (!blocks.ContainsKey(block)) {
                        blocks[block] = Enumerable.Repeat((byte)0xFF, 256).ToArray();
                    }
                    Array.Copy(bytes, 4 + unit * bytesPerAddress, blocks[block], (address + unit - block) * bytesPerAddress, bytesPerAddress);
                }
            }
            return blocks;
        }

        /// <summary>Starts the device stand-in on the far end of the virtual serial line.</summary>
        public static Process StartDevice(params string[] settings) {
            ProcessStartInfo start = new ProcessStartInfo("mono", "DeviceStub.exe " + DeviceEnd + " " + string.Join(" ", settings)) {
                WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true
            };
            Process device = Process.Start(start);
            Assert.StartsWith("device", device.StandardOutput.ReadLine());
            return device;
        }
    }
}
