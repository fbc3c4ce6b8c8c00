/*
 * Drives one bootloader update as a state machine held in stage. The constructor sends the query.
 * Each reply that passes ProcessResponse's length, function-code and checksum checks sends the
 * next frame, in the order query, erase, every program packet, verify, reset. OnTimeout resends
 * the last frame or gives up. Both entry points lock on one object, so a reply and a timeout tick
 * never change the stage, counters or last frame at the same time, and both stop acting once the
 * stage is Finish or Fail. A device that reports an interrupted run can resume at that packet
 * without erasing.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using Checksums;
using CipherModels;
using HexFirmware;
using IAPTool;
using Localization;
using SerialPorts;

namespace Programming {
    /// <summary>
    /// One flashing run with the device's bootloader: query, erase, program every packet, verify,
    /// reset. Form1 hands it each reply that SerialPortHelper.ReadPacket frames, and calls OnTimeout
    /// once per 1.5 s without one.
    /// </summary>
    internal class ProgrammingSession {
        /// <summary>Resends of one frame in a row before the run fails.</summary>
        private const int MaxResends = 3;

        private readonly object sync = new object();

        private readonly SerialPortHelper serialHelper = new SerialPortHelper();

        private readonly SerialPort port;

        private readonly HexFileLoader hexFile;

        /// <summary>
        /// Replaced by the argument of every reply, so OnTimeout's erase limit uses the spec from
        /// the latest reply; until the first reply it is the constructor's.
        /// </summary>
        private CipherSpec spec;

        /// <summary>
        /// The stage whose reply is awaited; enm_WaitErasure means the erase was acknowledged once
        /// and its completion reply is still due.
        /// </summary>
        private Command stage;

        /// <summary>
        /// Index into hexFile.packets of the packet being sent; it starts at 0, or at the device's
        /// interrupted count when resuming.
        /// </summary>
        private int packetIndex;

        /// <summary>
        /// The frame OnTimeout resends.
        /// </summary>
        private byte[] lastFrame;

        /// <summary>
        /// Timeouts in a row on one frame; cleared by every reply that passes the checks.
        /// </summary>
        private int resends;

        /// <summary>
        /// Timeout ticks since the erase was acknowledged.
        /// </summary>
        private int waitTicks;

        public ProgrammingSession(byte deviceId, SerialPort port, HexFileLoader hexFile, CipherSpec spec) {
            this.port = port;
            this.hexFile = hexFile;
            this.spec = spec;
            stage = Command.enm_QInfo;
            // Only the query goes to the chosen deviceId; every later frame is addressed to 0xF8.
            Send(BuildFrame(deviceId, Command.enm_QInfo, 0, new byte[0]));
        }

        /// <summary>Set by every reply; Form1 clears it on each timeout tick.</summary>
        public bool DataReceived { get; set; }

        public Command GetStage() {
            return stage;
        }

        /// <summary>How many packets the device has acknowledged.</summary>
        public int GetCurrentPacketIndex() {
            return packetIndex;
        }

        public void ProcessResponse(byte[] frame, CipherSpec spec) {
            lock (sync) {
                DataReceived = true;
                this.spec = spec;
                // Replies that come after the end are dropped, but they still set DataReceived.
                if (stage == Command.enm_Finish || stage == Command.enm_Fail) {
                    return;
                }
                // The data length is read from the two length bytes only when the frame reaches
                // the low one; a shorter frame gives 0, which fails the check below.
                int dataLength = frame.Length > (int)Protocol.PckgLenL ? frame[(int)Protocol.PckgLenH] << 8 | frame[(int)Protocol.PckgLenL] : 0;
                // end indexes the checksum that follows the data; for example, a reply with 1 data
                // byte has its checksum at RecvDataBeg + 1.
                int end = (int)Protocol.RecvDataBeg + dataLength;
                // The query reply needs 6 data bytes (status, chip, region, version and two bytes
                // of interrupted count); other replies need at least the status. A frame that is
                // cut short, belongs to another stage or has a wrong checksum is logged and
                // dropped without a stage change, so the next timeout resends.
                if (dataLength < (stage == Command.enm_QInfo ? 6 : 1) || end >= frame.Length
                    || frame[(int)Protocol.FunCode] != FunctionCode(stage)
                    || frame[end] != ChecksumCalculator.Calculate(frame, end)) {
                    Print("有异常数据未解析");
                    return;
                }
                // Only a valid reply clears the count, so MaxResends limits consecutive failures
                // on one frame.
                resends = 0;
                byte status = frame[(int)Protocol.RecvDataBeg];
                // Any nonzero status ends the run; at verify it means the device's sum did not
                // match.
                if (status != 0) {
                    Form1.SetInfoText(stage == Command.enm_Verify
                        ? Translate("校验失败") + Environment.NewLine
                        : Translate("返回数据错误") + ": " + status + Environment.NewLine);
                    stage = Command.enm_Fail;
                    return;
                }
                switch (stage) {
                    case Command.enm_QInfo:
                        OnDeviceInfo(frame);
                        break;
                    case Command.enm_Erasure:
                        // The device acknowledges the erase command first and replies again, with
                        // the same function code, when erasing ends; between the two replies only
                        // timeouts are counted.
                        stage = Command.enm_WaitErasure;
                        waitTicks = 0;
                        break;
                    case Command.enm_WaitErasure:
                        StartProgram();
                        break;
                    case Command.enm_Program:
                        // packetIndex counts acknowledged packets, so it reaches packets.Count
                        // only after the last packet's acknowledgement.
                        if (++packetIndex < hexFile.packets.Count) {
                            Send(hexFile.packets[packetIndex]);
                        }
                        else {
                            stage = Command.enm_Verify;
                            Print("校验中");
                            // The loader's 32-bit checksum, most significant byte first.
                            byte[] sum = { (byte)(hexFile.checksum >> 24), (byte)(hexFile.checksum >> 16), (byte)(hexFile.checksum >> 8), (byte)hexFile.checksum };
                            Send(BuildFrame(0xF8, Command.enm_Verify, 0, sum));
                        }
                        break;
                    case Command.enm_Verify:
                        stage = Command.enm_Reset;
                        Print("设备重启中");
                        Send(BuildFrame(0xF8, Command.enm_Reset, 0, new byte[0]));
                        break;
                    case Command.enm_Reset:
                        Finish();
                        break;
                }
            }
        }

        public void OnTimeout() {
            lock (sync) {
                switch (stage) {
                    case Command.enm_Finish:
                    case Command.enm_Fail:
                        break;
                    case Command.enm_Reset:
                        // The device may restart before it answers.
                        Finish();
                        break;
                    case Command.enm_WaitErasure:
                        // No resend during the erase: each tick adds one until Stage2Timeout is
                        // reached. With 3, the third tick without the completion reply fails the
                        // run.
                        if (++waitTicks >= spec.Stage2Timeout) {
                            Print("串口异常");
                            stage = Command.enm_Fail;
                        }
                        break;
                    default:
                        // resends goes through 0, 1 and 2 on three resends of lastFrame; the
                        // fourth timeout in a row fails the run.
                        if (resends++ < MaxResends) {
                            Send(lastFrame);
                        }
                        else {
                            Print("串口异常");
                            stage = Command.enm_Fail;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The query's reply data: status, chip type, update region, bootloader version, and how
        /// many packets an interrupted earlier run left programmed.
        /// </summary>
        private void OnDeviceInfo(byte[] frame) {
            int data = (int)Protocol.RecvDataBeg;
            Form1.SetInfoText(Translate("当前设备信息") + Environment.NewLine
                + Translate("芯片类型") + ": " + (ChipType_enum)frame[data + 1] + Environment.NewLine
                + Translate("更新区域") + ": " + (Block_enum)frame[data + 2] + Environment.NewLine
                + Translate("引导程序版本") + ": " + frame[data + 3] + Environment.NewLine);
            // The number of packets an interrupted run left programmed, high byte first.
            int interrupted = frame[data + 4] << 8 | frame[data + 5];
            // The run resumes only for a count from 1 to one less than the packet total, and only
            // if the user agrees. With 40 packets and 12 reported, sending restarts at
            // packets[12], the thirteenth, without erasing.
            if (interrupted >= 1 && interrupted < hexFile.packets.Count) {
                Print("启动断点续传");
                if (Form1.ShowAsk() == DialogResult.Yes) {
                    packetIndex = interrupted;
                    StartProgram();
                    return;
                }
            }
            // Otherwise the run starts over: erase from FirstAddress, with the sector count sent
            // as two bytes, high byte first.
            packetIndex = 0;
            stage = Command.enm_Erasure;
            Print("擦除中");
            byte[] sectors = { (byte)(spec.SectorCount >> 8), (byte)spec.SectorCount };
            Send(BuildFrame(0xF8, Command.enm_Erasure, spec.FirstAddress, sectors));
        }

        private void StartProgram() {
            stage = Command.enm_Program;
            Print("写入中");
            // packetIndex is not changed here, so callers set it first.
            Send(hexFile.packets[packetIndex]);
        }

        /// <summary>Prints before the stage changes, so the log is whole once the window sees the end.</summary>
        private void Finish() {
            Print("完成");
            stage = Command.enm_Finish;
        }

        private void Send(byte[] frame) {
            // Stored before writing so that OnTimeout resends exactly this frame.
            lastFrame = frame;
            serialHelper.WriteData(port, frame, 0, frame.Length);
        }

        /// <summary>
        /// A host frame: address byte, function code, length of address and payload, address,
        /// payload, checksum.
        /// </summary>
        private static byte[] BuildFrame(byte address, Command command, int startAddress, byte[] payload) {
            // DataBeg header bytes, the payload, then one checksum byte.
            byte[] frame = new byte[(int)Protocol.DataBeg + payload.Length + 1];
            frame[(int)Protocol.DeviceID] = address;
            frame[(int)Protocol.FunCode] = FunctionCode(command);
            // The length counts the four address bytes plus the payload; the verify frame's 4-byte
            // sum gives 8.
            frame[(int)Protocol.PckgLenH] = (byte)((payload.Length + 4) >> 8);
            frame[(int)Protocol.PckgLenL] = (byte)(payload.Length + 4);
            frame[(int)Protocol.Addr24_31] = (byte)(startAddress >> 24);
            frame[(int)Protocol.Addr16_23] = (byte)(startAddress >> 16);
            frame[(int)Protocol.Addr8_15] = (byte)(startAddress >> 8);
            frame[(int)Protocol.Addr0_7] = (byte)startAddress;
            payload.CopyTo(frame, (int)Protocol.DataBeg);
            // The checksum covers every byte before it, the same rule ProcessResponse checks on
            // replies.
            frame[frame.Length - 1] = ChecksumCalculator.Calculate(frame, frame.Length - 1);
            return frame;
        }

        /// <summary>The function code of a stage's frames; a stage waiting on the erase keeps its code.</summary>
        private static byte FunctionCode(Command command) {
            switch (command) {
                case Command.enm_QInfo: return 0x01;
                case Command.enm_Erasure:
                case Command.enm_WaitErasure: return 0x02;
                case Command.enm_Program: return 0x03;
                case Command.enm_Verify: return 0x04;
                // enm_Reset, and any command without a code of its own such as Finish or Fail,
                // uses 0x05.
                default: return 0x05;
            }
        }

        private static string Translate(string key) {
            // The key is looked up against Form1.MainForm.
            return LocalizationHelper.Translate(key, Form1.MainForm);
        }

        private static void Print(string key) {
            Form1.SetInfoText(Translate(key) + Environment.NewLine);
        }
    }
}
