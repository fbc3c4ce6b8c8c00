// Stand-in for the device: a bootloader that answers IAPTool on the far end of the virtual serial
// line (stubs/serial-line). It works from what it receives: it checks each frame's checksum,
// erases and keeps the programmed bytes by address, sums them for verify, and on reset writes what
// it holds to a file. It prints one line per command.
//
//   mono DeviceStub.exe PORT [id=1] [chip=1] [region=0] [version=3] [stall=K] [image=FILE]
//
// stall=K: after K program packets it ignores program frames, as after a power loss, and reports K
// to the next query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DeviceStub {
    internal static class Program {
        /// <summary>The largest frame: a program packet of 256 data bytes after the address.</summary>
        private const int MaxLength = 4 + 256;

        private static readonly Dictionary<string, string> settings = new Dictionary<string, string> {
            { "id", "1" }, { "chip", "1" }, { "region", "0" }, { "version", "3" }, { "stall", "0" }, { "image", "device-image.txt" }
        };

        /// <summary>Programmed data by block address.</summary>
        private static readonly SortedDictionary<uint, byte[]> memory = new SortedDictionary<uint, byte[]>();

        private static Stream output;

        private static int stallAfter;

        private static int programmed;

        private static bool stalled;

        private static int interrupted;

        private static int Main(string[] args) {
            foreach (string arg in args.Skip(1)) {
                string[] pair = arg.Split(new[] { '=' }, 2);
                settings[pair[0]] = pair[1];
            }
            stallAfter = int.Parse(settings["stall"]);
            using (Stream input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1)) {
                Console.WriteLine("device {0} listening on {1}", settings["id"], args[0]);
                List<byte> buffer = new List<byte>();
                byte[] chunk = new byte[512];
                int count;
                while ((count = input.Read(chunk, 0, chunk.Length)) > 0) {
                    buffer.AddRange(chunk.Take(count));
                    while (buffer.Count >= 4) {
                        int length = buffer[2] << 8 | buffer[3];
                        if (length > MaxLength || (buffer.Count >= length + 5 && Sum(buffer, length + 4) != buffer[length + 4])) {
                            Console.WriteLine("bad frame, byte {0:X2} dropped", buffer[0]);
                            buffer.RemoveAt(0);
                            continue;
                        }
                        if (buffer.Count < length + 5) {
                            break;
                        }
                        byte[] frame = buffer.GetRange(0, length + 5).ToArray();
                        buffer.RemoveRange(0, frame.Length);
                        Handle(frame);
                    }
                }
            }
            return 0;
        }

        private static void Handle(byte[] frame) {
            uint address = (uint)(frame[4] << 24 | frame[5] << 16 | frame[6] << 8 | frame[7]);
            byte[] payload = frame.Skip(8).Take(frame.Length - 9).ToArray();
            byte id = byte.Parse(settings["id"]);
            if (frame[0] != (frame[1] == 0x01 ? id : 0xF8)) {
                Console.WriteLine("frame for address {0} ignored", frame[0]);
                return;
            }
            switch (frame[1]) {
                case 0x01:
                    Console.WriteLine("query: interrupted after {0} packets", interrupted);
                    stalled = false;
                    Reply(frame, 0, byte.Parse(settings["chip"]), byte.Parse(settings["region"]), byte.Parse(settings["version"]),
                        (byte)(interrupted >> 8), (byte)interrupted);
                    break;
                case 0x02:
                    Console.WriteLine("erase: {0} sectors from {1:X}", payload[0] << 8 | payload[1], address);
                    Reply(frame, 0);
                    foreach (uint block in memory.Keys.Where(block => block >= address).ToList()) {
                        memory.Remove(block);
                    }
                    programmed = interrupted = 0;
                    Thread.Sleep(300);
                    Reply(frame, 0);
                    break;
                case 0x03:
                    if (stalled) {
                        Console.WriteLine("program {0:X}: ignored, no power", address);
                        break;
                    }
                    Console.WriteLine("program {0:X}: {1} bytes", address, payload.Length);
                    memory[address] = payload;
                    Reply(frame, 0);
                    if (++programmed == stallAfter) {
                        stalled = true;
                        interrupted = programmed;
                        stallAfter = 0;
                    }
                    break;
                case 0x04:
                    uint expected = (uint)(payload[0] << 24 | payload[1] << 16 | payload[2] << 8 | payload[3]);
                    uint sum = 0;
                    foreach (byte[] data in memory.Values) {
                        for (int i = 0; i + 1 < data.Length; i += 2) {
                            sum += (uint)(data[i] << 8 | data[i + 1]);
                        }
                    }
                    Console.WriteLine("verify: sum {0:X8}, expected {1:X8}", sum, expected);
                    Reply(frame, (byte)(sum == expected ? 0 : 1));
                    break;
                case 0x05:
                    File.WriteAllLines(settings["image"], memory.Select(block => block.Key.ToString("X8") + " " + BitConverter.ToString(block.Value).Replace("-", "")));
                    Console.WriteLine("reset: image written to {0}", settings["image"]);
                    programmed = interrupted = 0;
                    Reply(frame, 0);
                    break;
                default:
                    Console.WriteLine("unknown function {0:X2}", frame[1]);
                    Reply(frame, 0xFF);
                    break;
            }
        }

        /// <summary>A reply: request's address byte, function code, data length, data, checksum.</summary>
        private static void Reply(byte[] request, params byte[] data) {
            List<byte> reply = new List<byte> { request[0], request[1], (byte)(data.Length >> 8), (byte)data.Length };
            reply.AddRange(data);
            reply.Add(Sum(reply, reply.Count));
            output.Write(reply.ToArray(), 0, reply.Count);
            output.Flush();
        }

        private static byte Sum(IList<byte> bytes, int count) {
            int sum = 0;
            for (int i = 0; i < count; i++) {
                sum += bytes[i];
            }
            return (byte)sum;
        }
    }
}
