/*
 * Checks HexFileLoader.LoadFile against the sample .tui and a hand-made file. It covers the
 * packets the loader builds (one per block, with a fixed header and checksum), the 32-bit sum over
 * the data, the feature-record and file-extension checks, and that an .inq file gives the same
 * packets. The loader's messages reach the log through Form1.SetInfoText, which the constructor
 * points at it.
 */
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
            SectorCount = 8, FirstAddress = 0x3E8000, LastAddress = 0x3F7FFF, FeatureAddress = 0x3E8000, FeatureCode = "5AA5", BytesPerAddress = 2, Stage2Timeout = 3
        };

        public static readonly string Sample = Path.Combine(Folder, "data", "sample.tui");

        private readonly StringBuilder log = new StringBuilder();

        public HexFileLoaderTests() {
            // Collects everything the loader reports, so tests can assert on its messages.
            Form1.SetInfoText = text => log.Append(text);
        }

        [Fact]
        public void EachPacketHoldsOneBlockAtItsAddressWithGapsFilled() {
            // At one byte an address a block spans 256 addresses; a record crosses into the next
            // block within a block (80F8) and right after a block change (82F8).
            string bytes = Path.ChangeExtension(Path.GetTempFileName(), ".tui");
            File.WriteAllText(bytes, ":0200001C003E00\r\n:108000005AA512131415161718191A1B1C1D1E1F00\r\n:1080F800202122232425262728292A2B2C2D2E2F00\r\n"
                + ":10810800303132333435363738393A3B3C3D3E3F00\r\n:1082F800404142434445464748494A4B4C4D4E4F00\r\n:10830800505152535455565758595A5B5C5D5E5F00\r\n:00000001FF\r\n");
            // CipherSpec is a struct, so changing the copy leaves Spec at two bytes per address.
            CipherSpec byteSpec = Spec;
            byteSpec.BytesPerAddress = 1;
            foreach (var (file, spec) in new[] { (Sample, Spec), (bytes, byteSpec) }) {
                HexFileLoader hex = new HexFileLoader();
                Assert.True(hex.LoadFile(file, spec));
                var blocks = Blocks(file, spec.BytesPerAddress);
                // Packet bytes 5 to 7 hold the block address; matching the block keys in order
                // means one packet per block and none extra.
                Assert.Equal(blocks.Keys, hex.packets.Select(packet => packet[5] << 16 | packet[6] << 8 | packet[7]));
                uint sum = 0;
                foreach (var (packet, block) in hex.packets.Zip(blocks, (packet, block) => (packet, block))) {
                    // Each packet header has address byte 0xF8, function 3, length 0x0104 (260 =
                    // 256 data bytes + 4 address bytes) and the block address, whose top byte is
                    // 0.
                    Assert.Equal(new byte[] { 0xF8, 0x03, 0x01, 0x04, 0x00, (byte)(block.Key >> 16), (byte)(block.Key >> 8), (byte)block.Key }, packet.Take(8));
                    // 256 data bytes, with gaps filled as in the blocks.
                    Assert.Equal(block.Value, packet.Skip(8).Take(256));
                    // Byte 264 is the low 8 bits of the sum of the 264 bytes before it.
                    Assert.Equal((byte)packet.Take(264).Sum(b => b), packet[264]);
                    for (int i = 0; i < 256; i += 2) {
                        // The loader's checksum adds each block's data as big-endian 16-bit words;
                        // bytes 5A A5 add 0x5AA5.
                        sum += (uint)(block.Value[i] << 8 | block.Value[i + 1]);
                    }
                }
                Assert.Equal(sum, hex.checksum);
            }
        }

        [Fact]
        public void TheFeatureRecordAndTheFileTypeAreChecked() {
            CipherSpec other = Spec;
            other.FeatureCode = "1234";
            // A feature code other than the record's makes loading fail with the device-flag
            // message.
            Assert.False(new HexFileLoader().LoadFile(Sample, other));
            Assert.Contains("device flag is wrong", log.ToString());
            other.Mask = 1; // the device flag lets another feature record pass
            Assert.True(new HexFileLoader().LoadFile(Sample, other));
            // Even with Mask 1, moving the feature address by 2 fails, with a different message.
            other.FeatureAddress = 0x3E8002;
            Assert.False(new HexFileLoader().LoadFile(Sample, other));
            Assert.Contains("finger is wrong", log.ToString());
            string bin = Path.ChangeExtension(Path.GetTempFileName(), ".bin");
            File.Copy(Sample, bin);
            // The same content under a .bin name is refused, so the file type is decided by the
            // extension.
            Assert.False(new HexFileLoader().LoadFile(bin, Spec));
            Assert.Contains("error ,please select the correct file", log.ToString());
        }

        [Fact]
        public void AnInqFileIsTheTuiTextEncrypted() {
            string inq = Path.ChangeExtension(Path.GetTempFileName(), ".inq");
            // Aes.Create defaults to CBC with PKCS7 padding, the settings AESHelper.Decrypt sets,
            // so this is the inverse of Decrypt.
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(AESHelper.Key, AESHelper.IV)) {
                byte[] text = File.ReadAllBytes(Sample);
                File.WriteAllText(inq, Convert.ToBase64String(encryptor.TransformFinalBlock(text, 0, text.Length)));
            }
            HexFileLoader fromTui = new HexFileLoader(), fromInq = new HexFileLoader();
            Assert.True(fromTui.LoadFile(Sample, Spec));
            Assert.True(fromInq.LoadFile(inq, Spec));
            // Both files must give byte-for-byte the same packets.
            Assert.Equal(fromTui.packets, fromInq.packets);
        }
    }
}
