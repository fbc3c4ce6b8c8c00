using System.Reflection;
using SerialPorts;
using Xunit;

namespace IAPTool.Tests {
    public class SerialPortHelperTests {
        [Fact]
        public void ReadPacketFramesRepliesFromTheReceivedBytes() {
            typeof(Form1).GetField("deviceId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 7);
            SerialPortHelper helper = new SerialPortHelper();
            using (TestLine line = new TestLine()) {
                // Noise before a frame is dropped, and a frame waits until all of it has come.
                line.Send(0x11, 0x22, 0xF8, 0x03, 0x00, 0x01);
                Assert.Null(helper.ReadPacket(line.Port));
                line.Send(0x00, 0xFC);
                Assert.Equal(new byte[] { 0xF8, 0x03, 0x00, 0x01, 0x00, 0xFC }, helper.ReadPacket(line.Port));
                // A length over 50 marks the 0xF8 as noise.
                line.Send(0xF8, 0x03, 0x00, 0x33);
                Assert.Null(helper.ReadPacket(line.Port));
                line.Send(0xF8, 0x05, 0x00, 0x01, 0x00, 0xFE);
                Assert.Equal(new byte[] { 0xF8, 0x05, 0x00, 0x01, 0x00, 0xFE }, helper.ReadPacket(line.Port));
                // A reply that starts with the device ID is taken from 6 bytes on.
                line.Send(0x07, 0x01, 0x00, 0x06, 0x00);
                Assert.Null(helper.ReadPacket(line.Port));
                line.Send(0x01);
                Assert.Equal(new byte[] { 0x07, 0x01, 0x00, 0x06, 0x00, 0x01 }, helper.ReadPacket(line.Port));
            }
        }
    }
}
