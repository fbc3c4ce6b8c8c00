/*
 * Turns a hex-record firmware file into fixed-size download packets and keeps a running 16-bit
 * word sum of their data in checksum. LoadFile reads a .tui file as text or an .inq file after
 * AESHelper.Decrypt, splits it into records at each ':' and walks them in order, taking the upper
 * address from type 1C records. Data records at or above FirstAddress are gathered as hex text
 * into 512-character blocks, with BuildPadding filling gaps with FF. Each full block goes to
 * AddPacket, which frames it and appends it to packets. Errors are reported through
 * Form1.SetInfoText and make LoadFile return false.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Xml.Linq;
using System.Net.NetworkInformation;
using System.IO;
using System.Security.Cryptography;
using IAPTool;
using CipherModels;
using Localization;

namespace HexFirmware
{
    class HexFileLoader
    {
        //File operation class, get the content to be parsed

        public List<byte[]> packets = new List<byte[]>();
        /// <summary>
        /// Sum of the big-endian 16-bit data words over all packets of the last load; reset before
        /// parsing and left to wrap as a uint.
        /// </summary>
        public uint checksum;

        public bool LoadFile(string path, CipherSpec options)
        {
            string[] records;
            string temp = "", Name;
            // Holds the 1C value already shifted left 16 bits, e.g. a field of 0001 gives 0x10000.
            int upperadd = 0;
            int nextaddr = 0;
            bool adr_OK = false;

            // Packets cover 128-byte blocks when BytesPerAddress is 2 and 256-byte blocks when it
            // is 1, so the first block address is rounded down to that boundary.
            int StartAddr = options.FirstAddress & ~0x7F;
            if(options.BytesPerAddress == 1)
            {
                StartAddr = options.FirstAddress & ~0xFF;
            }
          
            // The extension match is exact and case-sensitive, so .TUI or .INQ ends in the error
            // branch.
            if(Path.GetExtension(path) == ".tui")
            {
                try
                {
                    using (StreamReader sr = new StreamReader(path, Encoding.Default))
                    {
                        // Splitting on ':' leaves each record as its hex text plus whatever
                        // follows it up to the next colon.
                        records = sr.ReadToEnd().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
                catch
                {
                    Form1.SetInfoText(LocalizationHelper.Translate("error ,please select the correct file", null) + Environment.NewLine);
                    return false;
                }              
            }
            else if(Path.GetExtension(path) == ".inq")
            {
                try
                {
                    using (StreamReader sr = new StreamReader(path, Encoding.Default))
                    {
                        Name = sr.ReadToEnd();
                    }
                    Name =AESHelper.Decrypt(Name);
                    
                    records = Name.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);                    
                }
                catch
                {
                    Form1.SetInfoText(LocalizationHelper.Translate("error ,please select the correct file", null) + Environment.NewLine);
                    return false;
                }
            }
            else
            {
                Form1.SetInfoText(LocalizationHelper.Translate("error ,please select the correct file", null) + Environment.NewLine);
                return false;
            }


            packets.Clear();
            checksum = 0;
            foreach (string p in records)
            {
                // Name holds the length at characters 0-1, the address at 2-5, the type at 6-7 and
                // the data from 8 on; the four removed characters are not used.
                Name = p.Remove(p.Length - 4, 4);//去除末尾4个字符
                     //以下处理段          
                if (Name.Substring(6, 2) == "1C") //扩展线性地址
                {
                    upperadd = Convert.ToInt32(Name.Substring(8, 4), 16);
                    upperadd <<= 16;

                }
                else if (Name.Substring(0, 2) == "00" && Name.Substring(6, 2) == "01") //文件末尾
                {
                    // At the end record, a partly filled block is padded with FF to full size and
                    // sent before the loop stops.
                    if (temp.Length > 0)
                    {
                        temp += BuildPadding(StartAddr, StartAddr + (3-options.BytesPerAddress)*128, temp.Length, options.BytesPerAddress);
                        AddPacket(temp.Substring(0, 512), StartAddr,options);
                        temp = "";
                    }
                    break;
                }
                else if (Name.Substring(6, 2) == "00") //data数据段
                {
                    // Example: upperadd 0x10000 and an address field of 2000 give nextaddr
                    // 0x12000.
                    nextaddr = Convert.ToInt32(Name.Substring(2, 4), 16) + upperadd;
                    // Records below FirstAddress are skipped and never reach a packet.
                    if (nextaddr >= options.FirstAddress) //对起始地址之前的数据直接丢掉
                    {
                        // The record at FeatureAddress must carry FeatureCode as its first four
                        // data characters unless the device flag bit in Mask allows a mismatch;
                        // loading fails without this record.
                        if(nextaddr == options.FeatureAddress)
                        {
                            if(Name.Substring(8,4) != options.FeatureCode)
                            {
                                if(!((Mask_enum)options.Mask).HasFlag(Mask_enum.enm_DeviceFlag))
                                {
                                    Form1.SetInfoText(LocalizationHelper.Translate("device flag is wrong", null) + Environment.NewLine);
                                    return false;
                                }
                                else
                                {
                                    adr_OK = true;
                                }
                            }
                            else
                            {
                                adr_OK = true;
                            }
                        }
                       
                        // Data past LastAddress ends parsing, after flushing the partly filled
                        // block padded to full size.
                        if (nextaddr > options.LastAddress)  //超出FLASH范围，结束指令
                        {
                            if (temp.Length > 0) //下发剩余数据                         
                            {
                                temp += BuildPadding(StartAddr, StartAddr + (3-options.BytesPerAddress)*128, temp.Length, options.BytesPerAddress);
                                AddPacket(temp.Substring(0, 512), StartAddr, options);
                                temp = "";
                            }
                            break;
                        }
                        else if (options.BytesPerAddress == 2 ?(nextaddr & ~0x7F) == StartAddr : (nextaddr & ~0xFF) == StartAddr) //本次数据存于同一地址块
                        {
                            if (options.BytesPerAddress == 2 ? (nextaddr & ~0x7F) == StartAddr : (nextaddr & ~0xFF) == StartAddr) //本次数据存于同一地址块
                            {
                                // Pads from the current fill point up to nextaddr. Example with
                                // BytesPerAddress 2, block 0x1000 and an empty buffer: a record at
                                // 0x1008 gets (8*2*2 - 0)/2 = 16 FF bytes, so its data starts at
                                // character 32.
                                temp += BuildPadding(options.BytesPerAddress == 2?(nextaddr & ~0x7F):(nextaddr & ~0xFF), nextaddr, temp.Length, options.BytesPerAddress);
                                temp += Name.Substring(8);
                                // A full block is sent and any overflow stays in temp; StartAddr
                                // moves to the next block, so the next record there joins this
                                // branch with temp already partly filled.
                                if (temp.Length >= 512)
                                {                                  
                                    AddPacket(temp.Substring(0, 512), options.BytesPerAddress == 2 ? (nextaddr & ~0x7F) : (nextaddr & ~0xFF), options);
                                    temp = temp.Remove(0, 512);
                                    StartAddr += (3-options.BytesPerAddress)*128;
                                }
                            }
                        }
                        else
                        {
                            // A record outside the current block first sends the unfinished block
                            // padded to full size, then starts a new block at the record's block
                            // base.
                            if (temp.Length > 0) //变换存储块，下发
                            {
                                temp += BuildPadding(StartAddr, StartAddr + (3-options.BytesPerAddress)*128, temp.Length, options.BytesPerAddress);
                                AddPacket(temp.Substring(0, 512), StartAddr, options);
                                temp = "";
                            }
                            StartAddr = options.BytesPerAddress == 2 ? (nextaddr & ~0x7F):(nextaddr & ~0xFF);
                            // temp is empty at this point, so the buffer begins with the padding
                            // alone.
                            temp = BuildPadding(options.BytesPerAddress == 2 ? (nextaddr & ~0x7F):(nextaddr & ~0xFF), nextaddr, temp.Length, options.BytesPerAddress) + temp;
                            temp += Name.Substring(8);
                            if (temp.Length >= 512)
                            {
                                AddPacket(temp.Substring(0, 512), options.BytesPerAddress == 2 ? (nextaddr & ~0x7F) : (nextaddr & ~0xFF), options);
                                temp = temp.Remove(0, 512);
                                StartAddr += (3-options.BytesPerAddress)*128;
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            // Both break paths leave temp empty, so text left here means the records ran out with
            // no end record and no address past LastAddress.
            if (temp != "")
            {
                Form1.SetInfoText(LocalizationHelper.Translate("end of bin error", null) + Environment.NewLine);
                return false;
            }
            // True only if the identification record at FeatureAddress was seen and accepted.
            if (adr_OK)
            {
                return true;
            }
            else
            {
                Form1.SetInfoText(LocalizationHelper.Translate("finger is wrong", null) + Environment.NewLine);
                return false;
            }
        }


        /// <summary>
        /// Returns FF pairs to fill from fromAddr up to toAddr at step bytes per address, minus the
        /// currentLength characters already buffered; a gap already filled gives n of zero or less
        /// and an empty string.
        /// </summary>
        string BuildPadding(int fromAddr, int toAddr, int currentLength, int step)
        {
            int n;
            string str = "";
            // Counts the bytes of 0xFF fill for the gap; more than 512 is taken as an address
            // conflict and nothing is added.
            n = (((toAddr - fromAddr) * step * 2 - currentLength) / 2);

            if (n > 512)//结束点地址冲突
            {
                Form1.SetInfoText(LocalizationHelper.Translate("end address conflict", null) + Environment.NewLine);
                return str;
            }
            while ((n--) > 0)
            {
                str += "FF";
            }
            return str;
        }


        /// <summary>
        /// Frames one 512-character block as two fixed header bytes, a two-byte length, a four-byte
        /// big-endian start address, the 256 data bytes and a final check byte, 265 bytes in all.
        /// </summary>
        void AddPacket(string str, int startaddr, CipherSpec options)
        {
            byte[] bbb = new byte[str.Length / 2 + 9];
            bbb[0] = 0xF8;
            bbb[1] = 0x03;
            bbb[2] = 0x00;
            bbb[3] = 0x00;
            bbb[4] = (byte)(startaddr >> 0x18 & 0xFF);
            bbb[5] = (byte)(startaddr >> 0x10 & 0xFF);
            bbb[6] = (byte)(startaddr >> 0x08 & 0xFF);
            bbb[7] = (byte)(startaddr & 0xFF);
            ushort d;
            // i counts bytes, so each step decodes the hex pairs at characters i*2 and i*2+2 into
            // two adjacent bytes and adds them to checksum as one big-endian word, e.g. 12 34 adds
            // 0x1234.
            for (int i = 0; i < str.Length / 2; i += 2)
            {
                bbb[i + 8] = Convert.ToByte(str.Substring(i * 2, 2), 16);
                bbb[i + 1 + 8] = Convert.ToByte(str.Substring(i * 2 + 2, 2), 16);//报文校验
                d = bbb[i + 8];
                d <<= 8;
                d += (ushort)(bbb[i + 1 + 8]);
                checksum += d;
            }
            // The length field is the data bytes plus the 4 address bytes: 256 + 4 = 260, stored
            // high byte first as 01 04.
            bbb[2] = (byte)(((str.Length / 2 + 4) >> 8) & 0xFF);
            bbb[3] = (byte)((str.Length / 2 + 4) & 0xFF);

            // The last byte is computed over every byte before it, including the length and
            // address fields just filled in.
            bbb[bbb.Length - 1] = Checksums.ChecksumCalculator.Calculate(bbb, bbb.Length - 1);

            packets.Add(bbb);
        }
    }
}
