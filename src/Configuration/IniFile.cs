/*
 * Reads and writes one Windows INI file through the kernel32 private-profile functions, which take
 * the file path on every call, so no handle or cache is kept between calls. The list readers fill
 * a 1000-byte buffer, split it at NUL bytes, decode each piece with Encoding.Default and drop
 * blank pieces. The single-value readers return an empty string or zero for blank arguments or
 * missing keys. The writers refuse blank arguments, turn a zero API result or any exception into
 * false, and pass null keys or values to delete entries.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.IO;

namespace Configuration
{
    class IniFile
    {
        /// <summary>
        /// Set by the constructor and passed as the file argument to every profile call; it is
        /// public, so changing it sends later calls to another file.
        /// </summary>
        public string filePath;  //Filename full path
        public IniFile(string strPath)
        {
            this.filePath = strPath;
        }
        //Check INI file exists or not
        public bool FileExists()
        {
            return File.Exists(this.filePath);
        }
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);
        /// <summary>
        /// The ANSI entry point is bound to a byte array so GetKeyNames can receive the whole
        /// NUL-separated key list; a StringBuilder would stop at the first NUL.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "GetPrivateProfileStringA")]
        private static extern int GetPrivateProfileStringBytes(string lpAppName, string lpKeyName, string lpDefault, Byte[] lpReturnedString, int nSize, string lpFileName);
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "GetPrivateProfileInt")]
        private static extern int GetPrivateProfileInt(string lpApplicationName, string lpKeyName, int nDefault, string lpFileName);
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "GetPrivateProfileSectionNamesA")]
        private static extern int GetPrivateProfileSectionNames(Byte[] lpSzReturnBuffer, int nSize, string lpFileName);
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "GetPrivateProfileSection")]
        private static extern int GetPrivateProfileSection(string lpAppName, Byte[] lpBuffer, int nSize, string lpFileName);
        /// <summary>
        /// A null key removes the whole section and a null value removes one key; DeleteKey and
        /// DeleteSection depend on this.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "WritePrivateProfileString")]
        public static extern int WritePrivateProfileString(string section,/* Mutual key value pair namespace */string key,/* Mutual key value pair */string val,/* Key value pair value */string filePath/* INI file path and file name */);
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "WritePrivateProfileSection")]
        public static extern int WritePrivateProfileSection(string lpszSection, string lpszKeyValue, string lpszFileName);



        //Reads all sections in the INI file into ArrayList
        public System.Collections.ArrayList GetSectionNames()
        {
            byte[] buf = new byte[1000];
            // GetUpperBound(0) is 999, so the API is told the buffer is one byte shorter than the
            // array. Example: sections A and B fill it with A\0B\0\0 and len is 4; the loop emits
            // A at i = 1 and B at i = 3.
            int len = GetPrivateProfileSectionNames(buf, buf.GetUpperBound(0), filePath);
            int i, ie;
            System.Collections.ArrayList iNIRead = new System.Collections.ArrayList();
            if (len > 0)
            {
                i = 0;
                ie = 0;
                for (i = 0; i < len; i++)
                {
                    if (buf[i] == 0x00)
                    {
                        // Bytes from ie up to this NUL form one name, decoded with the ANSI code
                        // page to match the A entry point.
                        String s = Encoding.Default.GetString(buf, ie, i - ie).Trim();
                        ie = i + 1;
                        if (s != "")
                            iNIRead.Add(s);
                    }
                }
            }
            return iNIRead;
        }
        /// <summary>
        /// 读取INI文件中指定段落下的所有条目到ArrayList中
        /// </summary>
        /// <param name="SectionName">段落名称</param>
        public System.Collections.ArrayList GetKeyNames(string SectionName)
        {
            Byte[] buf = new Byte[1000];
            // A null key asks for every key name in the section, NUL-separated like the section
            // list, without values; a missing section gives len 0 and an empty list.
            int len = GetPrivateProfileStringBytes(SectionName, null, "", buf, buf.GetUpperBound(0), filePath);
            int i, ie;
            System.Collections.ArrayList iNIRead = new System.Collections.ArrayList();
            if (len > 0)
            {
                i = 0;
                ie = 0;
                for (i = 0; i < len; i++)
                {
                    if (buf[i] == 0x00)
                    {
                        String s = Encoding.Default.GetString(buf, ie, i - ie).Trim();
                        ie = i + 1;
                        if (s != "")
                            iNIRead.Add(s);
                    }
                }
            }
            return iNIRead;
        }


        /// <summary>
        /// 读取INI文件中指定的Key的值(string),如果为空则返回Empty
        /// </summary>
        public string ReadValue(string Section, string Key)
        {
            // A blank section or key returns empty without touching the file; a null one is not
            // caught here, so Trim throws.
            if ((Section.Trim().Length <= 0) || (Key.Trim().Length <= 0))
                return string.Empty;
            StringBuilder tempstr = new StringBuilder(256);
            // A missing key yields the empty default; the 256-character buffer holds at most 255
            // characters, so longer values come back shortened before the trim.
            GetPrivateProfileString(Section, Key, string.Empty, tempstr, 256, filePath);
            return tempstr.ToString().Trim();
        }

        /// <summary>
        /// 读取INI文件中指定的Key的值(int)
        /// </summary>
        public int ReadInt(string Section, string Key)
        {
            if ((Section.Trim().Length <= 0) || (Key.Trim().Length <= 0))
                return 0;
            // The API returns the default 0 for a missing key, so a stored 0 and an absent key
            // give the same result.
            return GetPrivateProfileInt(Section, Key, 0, filePath);
        }
        /// <summary>
        /// 读取INI文件中指定段落下的所有条目和值的ArradList
        /// </summary>
        /// <param name="SectionName">段落名称</param>
        public System.Collections.ArrayList GetSectionEntries(string SectionName)
        {
            Byte[] buf = new Byte[1000];
            // Each NUL-separated item here is a whole key=value line rather than a key name, so
            // callers split on '=' themselves.
            int len = GetPrivateProfileSection(SectionName, buf, buf.GetUpperBound(0), filePath);
            int i, ie;
            System.Collections.ArrayList iNIRead = new System.Collections.ArrayList();
            if (len > 0)
            {
                i = 0;
                ie = 0;
                for (i = 0; i < len; i++)
                {
                    if (buf[i] == 0x00)
                    {
                        string buf1 = Encoding.Default.GetString(buf, ie, i - ie).Trim();
                        ie = i + 1;
                        if (buf1 != "")
                            iNIRead.Add(buf1);
                    }
                }
            }
            return iNIRead;
        }
        /// <summary>
        /// 向INI文件中写入内容
        /// </summary>
        public bool WriteValue(string section, string key, string val)
        {
            try
            {
                // A blank val is refused, so no empty value can be stored; DeleteKey removes a key
                // instead. A null argument makes Trim throw, and the catch turns that into false.
                if ((section.Trim().Length <= 0) || (key.Trim().Length <= 0) || (val.Trim().Length <= 0))
                    return false;
                if (WritePrivateProfileString(section, key, val, filePath) == 0)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 向INI文件中写入内容
        /// </summary>
        public bool WriteEntry(string section, string key, string val)
        {
            try
            {
                // Same checks and same call as WriteValue, so both give the same result for the
                // same arguments.
                if ((section.Trim().Length <= 0) || (key.Trim().Length <= 0) || (val.Trim().Length <= 0))
                    return false;
                if (WritePrivateProfileString(section, key, val, filePath) == 0)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }

        public bool DeleteKey(string section, string key) //删除section段下的key值
        {
            try
            {
                if ((section.Trim().Length <= 0) || (key.Trim().Length <= 0))
                    return false;
                // Passing null as the value deletes the key; the API returns nonzero when the file
                // was updated.
                if (WritePrivateProfileString(section, key, null, filePath) == 0)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }
        public bool DeleteSection(string section) //删除section段落
        {
            try
            {
                if (section.Trim().Length <= 0)
                    return false;
                if (WritePrivateProfileString(section, null, null, filePath) == 0)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }
        public bool WriteSection(string section, System.Collections.Hashtable data)//参数是哈希表
        {
            string val = "";
            try
            {
                // An empty table returns false instead of clearing the section; a null table
                // throws and is caught.
                if ((section.Trim().Length <= 0) || (data.Count == 0))
                    return false;
                foreach (System.Collections.DictionaryEntry de in data)
                {
                    // Each entry becomes key=value plus NUL, and marshalling adds one more NUL at
                    // the end, giving the double-NUL list the API reads. Hashtable enumeration
                    // order is unspecified, so the line order in the file does not follow
                    // insertion order. A null Value writes the key with nothing after the equals
                    // sign.
                    val += de.Key + "=" + de.Value + "\0";
                }
                if (WritePrivateProfileSection(section, val, filePath) == 0)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }
        public bool WriteSectionLines(string section, List<string> data)//参数是字符串列表
        {
            string val = "";
            try
            {
                if ((section.Trim().Length <= 0) || (data.Count == 0))
                    return false;
                for (int i = 0; i < data.Count; i++)
                {
                    // Lines are copied as given, so each should already be in key=value form; they
                    // replace everything the section held before.
                    val += data[i];
                    val += "\0";
                }
                if (WritePrivateProfileSection(section, val, filePath) == 0)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
