using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CipherModels;
using HexFirmware;
using Xunit;
using static IAPTool.Tests.TestProgram;

namespace IAPTool.Tests {
    public class HexFileLoaderTests {
        /// <summary>The settings of ProtocolConfig.ini's Model28066.</summary>
        public static readonly CipherSpec Spec = new CipherSpec {
            Code = 8, FirstValue = 0x3E8000, SecondValue = 0x3F7FFF, ThirdValue = 0x3E8000, CodeText = "5AA5", Rounds = 2, Stage2Timeout = 3
        };

        public static readonly string Sample = Path.Combine(Folder, "data", "sample.tui");

        private readonly StringBuilder log = new StringBuilder();

        public HexFileLoaderTests() {
            Form1.SetInfoText = text => log.Append(text);
        }

        [Fact]
        public void EachPacketHoldsOneBlockAtItsAddressWithGapsFilled() {
            HexFileLoader hex = new HexFileLoader();
            Assert.True(hex.LoadFile(Sample, Spec));
            var blocks = Blocks(Sample);
            Assert.Equal(blocks.Count, hex.packets.Count);
            uint sum = 0;
            foreach (var (packet, block) in hex.packets.Zip(blocks, (packet, block) => (packet, block))) {
                Assert.Equal(new byte[] { 0xF8, 0x03, 0x01, 0x04, 0x00, (byte)(block.Key >> 16), (byte)(block.Key >> 8), (byte)block.Key }, packet.Take(8));
                Assert.Equal(block.Value, packet.Skip(8).Take(256));
                Assert.Equal((byte)packet.Take(264).Sum(b => b), packet[264]);
                for (int i = 0; i < 256; i += 2) {
                    sum += (uint)(block.Value[i] << 8 | block.Value[i + 1]);
                }
            }
            Assert.Equal(sum, hex.checksum);
        }

        [Fact]
        public void TheFeatureRecordAndTheFileTypeAreChecked() {
            CipherSpec other = Spec;
            other.CodeText = "1234";
            Assert.False(new HexFileLoader().LoadFile(Sample, other));
            Assert.Contains("device flag is wrong", log.ToString());
            other.Length = 1; // the device flag lets another feature record pass
            Assert.True(new HexFileLoader().LoadFile(Sample, other));
            other.ThirdValue = 0x3E8002;
            Assert.False(new HexFileLoader().LoadFile(Sample, other));
            Assert.Contains("finger is wrong", log.ToString());
            string bin = Path.ChangeExtension(Path.GetTempFileName(), ".bin");
            File.Copy(Sample, bin);
            Assert.False(new HexFileLoader().LoadFile(bin, Spec));
            Assert.Contains("error ,please select the correct file", log.ToString());
        }

        [Fact]
        public void AnInqFileIsTheTuiTextEncrypted() {
            string inq = Path.ChangeExtension(Path.GetTempFileName(), ".inq");
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(AESHelper.Key, AESHelper.IV)) {
                byte[] text = File.ReadAllBytes(Sample);
                File.WriteAllText(inq, Convert.ToBase64String(encryptor.TransformFinalBlock(text, 0, text.Length)));
            }
            HexFileLoader fromTui = new HexFileLoader(), fromInq = new HexFileLoader();
            Assert.True(fromTui.LoadFile(Sample, Spec));
            Assert.True(fromInq.LoadFile(inq, Spec));
            Assert.Equal(fromTui.packets, fromInq.packets);
        }
    }
}
