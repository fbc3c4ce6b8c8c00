/*
 * Checks ProgrammingSession's stages by feeding replies built by Frame straight into
 * ProcessResponse, while a TestLine records every frame the session writes. The constructor sends
 * Form1's info text into log and loads the sample hex file, so each test can check the stage, the
 * messages and the exact bytes sent. Sent returns every byte since the line opened, so later
 * checks skip earlier frames by the fixed frame lengths.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using HexFirmware;
using Localization;
using Programming;
using Xunit;

namespace IAPTool.Tests {
    /// <summary>
    /// The session on a line of the test's own, as Form1 drives it: each reply to ProcessResponse,
    /// each 1.5 s without one to OnTimeout. The test answers as the device.
    /// </summary>
    public class ProgrammingSessionTests : IDisposable {
        /// <summary>
        /// Lengths in bytes of a query frame, an erase frame and one data packet frame, used as
        /// offsets into what the line has recorded.
        /// </summary>
        private const int QueryLength = 9, EraseLength = 11, PacketLength = 265;

        private readonly TestLine line = new TestLine();

        private readonly StringBuilder log = new StringBuilder();

        private readonly HexFileLoader hex = new HexFileLoader();

        private ProgrammingSession session;

        public ProgrammingSessionTests() {
            LocalizationHelper.SetLanguage(EnmLanguage.zh_CN);
            Form1.MainForm = null;
            // The session's progress messages land in log, where the tests look for them.
            Form1.SetInfoText = text => log.Append(text);
            Assert.True(hex.LoadFile(HexFileLoaderTests.Sample, HexFileLoaderTests.Spec));
            // Device ID 7 is the address byte of the query frame and of Frame's 0x01 replies.
            session = new ProgrammingSession(7, line.Port, hex, HexFileLoaderTests.Spec);
        }

        public void Dispose() {
            line.Dispose();
        }

        [Fact]
        public void AnInterruptedRunResumesOnYesAndStartsAgainOnNo() {
            // ShowAsk stands for the user's answer to the resume question.
            Form1.ShowAsk = () => DialogResult.Yes;
            // The first data byte is the status, and the last two give the packet to resume from:
            // 0, 2 resumes at packet 2.
            Reply(0x01, 0, 1, 0, 3, 0, 2);
            // The query frame's last byte is the low byte of the sum of the others: 7 + 1 + 4 =
            // 12.
            Assert.Equal(new byte[] { 7, 0x01, 0, 4, 0, 0, 0, 0, 12 }, line.Sent(QueryLength).Take(QueryLength));
            Assert.Contains("启动断点续传", log.ToString());
            Assert.DoesNotContain("擦除中", log.ToString());
            Assert.Equal(Command.enm_Program, session.GetStage());
            Assert.Equal(2, session.GetCurrentPacketIndex());
            // After the query, packets[2] is sent at once, with no erase frame before it.
            Assert.Equal(hex.packets[2], line.Sent(QueryLength + PacketLength).Skip(QueryLength));

            // The new session writes to the same line, so the second run's bytes follow the first
            // run's bytes.
            session = new ProgrammingSession(7, line.Port, hex, HexFileLoaderTests.Spec);
            Form1.ShowAsk = () => DialogResult.No;
            Reply(0x01, 0, 1, 0, 3, 0, 2);
            Assert.Equal(Command.enm_Erasure, session.GetStage());
            Assert.Equal(0, session.GetCurrentPacketIndex());
            // With No, the run starts over with an erase frame to address 0xF8, after the first
            // query, packet 2 and the second query; its checksum is the low byte of 0xF8 + 2 + 6 +
            // 0x3E + 0x80 + 8 = 454, which is 0xC6.
            Assert.Equal(new byte[] { 0xF8, 0x02, 0, 6, 0, 0x3E, 0x80, 0, 0, 8, 0xC6 },
                line.Sent(2 * QueryLength + PacketLength + EraseLength).Skip(2 * QueryLength + PacketLength));
        }

        [Fact]
        public void AFailedVerifyOrAnErrorStatusEndsTheRun() {
            Reply(0x01, 0, 1, 0, 3, 0, 0);
            // The first 0x02 reply moves the run to waiting for the erase; the second starts
            // programming at packet 0.
            Reply(0x02, 0);
            Assert.Equal(Command.enm_WaitErasure, session.GetStage());
            Reply(0x02, 0);
            for (int i = 0; i < hex.packets.Count; i++) {
                Assert.Equal(i, session.GetCurrentPacketIndex());
                // Each 0x03 reply with status 0 moves on by one packet.
                Reply(0x03, 0);
            }
            Assert.Equal(Command.enm_Verify, session.GetStage());
            int before = QueryLength + EraseLength + hex.packets.Count * PacketLength;
            // Reversing BitConverter's little-endian bytes puts the checksum most significant byte
            // first, as the frame carries it.
            byte[] sum = BitConverter.GetBytes(hex.checksum).Reverse().ToArray();
            // The verify frame is 0xF8, 0x04, a length of 8, four zero bytes and the four checksum
            // bytes; it waits for 13 bytes so that the frame's own checksum byte has come too.
            Assert.Equal(new byte[] { 0xF8, 0x04, 0, 8, 0, 0, 0, 0 }.Concat(sum), line.Sent(before + 13).Skip(before).Take(12));
            // A verify reply with data 1 ends the run.
            Reply(0x04, 1);
            Assert.Equal(Command.enm_Fail, session.GetStage());
            Assert.Contains("校验失败", log.ToString());

            session = new ProgrammingSession(7, line.Port, hex, HexFileLoaderTests.Spec);
            Reply(0x01, 9, 1, 0, 3, 0, 0);
            Assert.Equal(Command.enm_Fail, session.GetStage());
            Assert.Contains("返回数据错误: 9", log.ToString());
        }

        [Fact]
        public void AReplyThatDoesNotFitIsIgnored() {
            byte[] reply = Frame(0x01, 0, 1, 0, 3, 0, 0);
            // Raising the last byte spoils the checksum.
            reply[reply.Length - 1]++;
            session.ProcessResponse(reply, HexFileLoaderTests.Spec);
            // A 0x03 reply does not fit while the session waits for the query's answer.
            session.ProcessResponse(Frame(0x03, 0, 1, 0, 3, 0, 0), HexFileLoaderTests.Spec);
            // Splitting on the message and taking one away from the number of pieces counts how
            // often the message was logged: twice.
            Assert.Equal(2, log.ToString().Split(new[] { "有异常数据未解析" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(Command.enm_QInfo, session.GetStage());
            // Neither reply is acted on, yet both still count as data received.
            Assert.True(session.DataReceived);
            // A well-formed reply after the bad ones is still taken.
            Reply(0x01, 0, 1, 0, 3, 0, 0);
            Assert.Equal(Command.enm_Erasure, session.GetStage());
        }

        [Fact]
        public void TimeoutsResendThreeTimesThenFail() {
            for (int resends = 1; resends <= 3; resends++) {
                session.OnTimeout();
                Assert.Equal(Command.enm_QInfo, session.GetStage());
            }
            byte[] sent = line.Sent(4 * QueryLength);
            // The first query plus three resends gives four identical frames.
            Assert.Equal(Enumerable.Repeat(sent.Take(QueryLength), 4).SelectMany(frame => frame), sent);
            session.OnTimeout();
            Assert.Equal(Command.enm_Fail, session.GetStage());
            Assert.Contains("串口异常", log.ToString());

            // While the device erases, the run waits Stage2Timeout ticks.
            session = new ProgrammingSession(7, line.Port, hex, HexFileLoaderTests.Spec);
            Reply(0x01, 0, 1, 0, 3, 0, 0);
            Reply(0x02, 0);
            // Here two ticks keep waiting, and the third ends the run.
            session.OnTimeout();
            session.OnTimeout();
            Assert.Equal(Command.enm_WaitErasure, session.GetStage());
            session.OnTimeout();
            Assert.Equal(Command.enm_Fail, session.GetStage());
        }

        private void Reply(byte function, params byte[] data) {
            session.ProcessResponse(Frame(function, data), HexFileLoaderTests.Spec);
        }

        /// <summary>A device reply: address byte, function code, data length, data, checksum.</summary>
        private static byte[] Frame(byte function, params byte[] data) {
            // The address byte is device ID 7 on 0x01 replies and 0xF8 on every other reply; the
            // length takes one byte after a zero.
            byte[] frame = new byte[] { (byte)(function == 0x01 ? 7 : 0xF8), function, 0, (byte)data.Length }.Concat(data).Concat(new byte[1]).ToArray();
            // The checksum is the low byte of the sum of every earlier byte; Frame(0x02, 0) gives
            // 0xF8, 0x02, 0, 1, 0 and 248 + 2 + 1 = 251, so 0xFB.
            frame[frame.Length - 1] = (byte)frame.Take(frame.Length - 1).Sum(b => b);
            return frame;
        }
    }
}
