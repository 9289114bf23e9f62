/*
 * Encrypts and decrypts strings with DES or TripleDES in ECB mode with PKCS7 padding. The key is
 * the UTF-8 bytes of the key string, and ciphertext is carried as Base64. Encrypt pairs with
 * Decrypt, while Encrypt2 uses TripleDES and has no matching decrypt in this class.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace daltelor.Utils
{
    public class DesUtil
    {
        /// <summary>
        /// 加密字符串(如果是TripleDES加密必须按照8byte长补齐，我这里都是固定的不需要，有需求请参考下边Encrypt2)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static string Encrypt(string text, string Key)
        {

            SymmetricAlgorithm mobjCryptoService;
            mobjCryptoService = new DESCryptoServiceProvider();
            mobjCryptoService.Mode = CipherMode.ECB;
            mobjCryptoService.Padding = PaddingMode.PKCS7; 
            // DES needs an 8-byte key, so the key string must encode to exactly 8 UTF-8 bytes,
            // such as 8 ASCII chars; any other length throws when Key is set.
            mobjCryptoService.Key = Encoding.UTF8.GetBytes(Key);
            ICryptoTransform ct = mobjCryptoService.CreateEncryptor();

            byte[] inputBuffer = Encoding.UTF8.GetBytes(text);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(inputBuffer, 0, inputBuffer.Length);
            // FlushFinalBlock writes the padded last block, so a 5-byte input becomes one 8-byte
            // block.
            cs.FlushFinalBlock();
            cs.Close();

            // ToArray still returns the data after the CryptoStream has closed the MemoryStream.
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// TripleDES takes a 16- or 24-byte key, so the key string must encode to one of those
        /// lengths; ECB uses no IV.
        /// </summary>
        public static string Encrypt2(string text, string key)
        {
            SymmetricAlgorithm mobjCryptoService;
            mobjCryptoService = new TripleDESCryptoServiceProvider();
            mobjCryptoService.Mode = CipherMode.ECB;
            mobjCryptoService.Padding = PaddingMode.PKCS7;
            byte[] inputBuffer;
            MemoryStream ms;
            CryptoStream cs;
            byte[] DESIV = new byte[16];
            byte[] DESKey = Encoding.UTF8.GetBytes(key);
            mobjCryptoService.Key = Encoding.UTF8.GetBytes(key);
            ICryptoTransform ct = mobjCryptoService.CreateEncryptor();
            inputBuffer = Encoding.UTF8.GetBytes(text);
            ms = new MemoryStream();
            cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(inputBuffer, 0, inputBuffer.Length);
            cs.FlushFinalBlock();
            cs.Close();
            return Convert.ToBase64String(ms.ToArray());
        }

       
        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="ciphertext"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static string Decrypt(string ciphertext, string Key)
        {

            SymmetricAlgorithm des = new DESCryptoServiceProvider();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            des.Key = Encoding.UTF8.GetBytes(Key);
            // In write mode the ciphertext written in comes out as plaintext in ms, and
            // FlushFinalBlock checks and strips the PKCS7 padding.
            ICryptoTransform ct = des.CreateDecryptor(des.Key, des.IV);
            MemoryStream ms;
            CryptoStream cs;
            // Bad Base64 or a failed padding check returns the literal string "error"; a key of
            // the wrong length throws earlier, outside this try.
            try
            {
                byte[] inputBuffer = Convert.FromBase64String(ciphertext);
                ms = new MemoryStream();
                cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
                cs.Write(inputBuffer, 0, inputBuffer.Length);
                cs.FlushFinalBlock();
            }
            catch (Exception ex)
            {
                return "error";
            }
            cs.Close();
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
