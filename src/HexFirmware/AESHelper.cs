using System;
using System.Security.Cryptography;
using System.Text;

namespace HexFirmware
{
    /// <summary>
    /// An .inq file is the text of a .tui file encrypted with AES (CBC, PKCS7) and stored as
    /// Base64, under this program's own key and IV.
    /// </summary>
    static class AESHelper
    {
        internal static readonly byte[] Key = Encoding.ASCII.GetBytes("IAPTool.inq.firmware.key.256bit!");
        internal static readonly byte[] IV = Encoding.ASCII.GetBytes("IAPTool.inq.IV16");

        public static string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
