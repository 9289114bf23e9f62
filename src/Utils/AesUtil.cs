/*
 * Encrypts and decrypts with AES through RijndaelManaged, picking a 128-, 192- or 256-bit key from
 * the length of the key string. The byte-array Encrypt and Decrypt size and fill the key and a
 * 16-byte IV, run a CryptoStream, and return null if the transform throws. The string overloads
 * use ECB with PKCS7 padding, convert UTF-8 text to and from Base64, and return an empty string
 * where the byte-array method returned null. Both sides must use the same key string, since its
 * length picks the key size.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace daltelor.Utils
{
    public class AesUtil
    {
        /// <summary>
        /// Key and IV must be non-null, because both are padded before the try block and a null
        /// throws out of the method; a null Data instead ends in a null result.
        /// </summary>
        public class AesModel
        {
            /// <summary>
            /// 数据
            /// </summary>
            public byte[] Data { get; set; }
            /// <summary>
            /// 密钥长度必须为16、24 或32 个字符
            /// </summary>
            public string Key { get; set; }
            /// <summary>
            /// 向量长度必须16个字符
            /// </summary>
            public string IV { get; set; }
            /// <summary>
            /// 加密模式
            /// </summary>
            public CipherMode Mode { get; set; }
            /// <summary>
            /// 补码方式
            /// </summary>
            public PaddingMode Padding { get; set; }
        }



        /// <summary>
        /// Aes 加密 - 使用的是 RijndaelManaged 类
        /// </summary>
        /// <param name="aesModel">类 AesModel</param>
        /// <returns>加密后的字节数组</returns>
        public static byte[] Encrypt(AesModel aesModel)
        {
            // 密钥必须为 16、24 或 32 个字符
            byte[] keyArray = new byte[aesModel.Key.Length > 24 ? 32 : aesModel.Key.Length > 16 ? 24 : 16];

            // 获取密钥长度的字节数组
            byte[] SourceKeyArray = Encoding.UTF8.GetBytes(aesModel.Key.PadRight(keyArray.Length));

            // 复制到定义的密钥字节数组中
            Array.Copy(SourceKeyArray, keyArray, keyArray.Length);

            // 偏移量必须 16 个字符
            byte[] ivArray = new byte[16];

            // 获取偏移量长度的字节数组
            byte[] SourceIvArray = Encoding.UTF8.GetBytes(aesModel.IV.PadRight(ivArray.Length));

            // 复制到定义的偏移量字节数组中
            Array.Copy(SourceIvArray, ivArray, ivArray.Length);

            // 定义加密算法的对象 - 使用的是 RijndaelManaged 类
            RijndaelManaged rDel = new RijndaelManaged
            {
                Mode = aesModel.Mode,
                Padding = aesModel.Padding,
                Key = keyArray,
                IV = ivArray
            };

            // The key size comes from the key's char count: more than 24 gives 32 bytes, 17 to 24
            // gives 24, and 16 or fewer gives 16. A 20-char key becomes 24 bytes with 4 trailing
            // spaces. Only the first key-length UTF-8 bytes are copied, so multi-byte chars can
            // push later chars out of the key.
            byte[] resultArray = null;
            // Any exception in the transform leaves resultArray null.
            try
            {
                // 创建内存流对象
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // 创建加密转换流对象
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rDel.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // 将加密数据写入加密转换流
                        cryptoStream.Write(aesModel.Data, 0, aesModel.Data.Length);

                        // 将缓冲区中的数据写入基础流
                        cryptoStream.FlushFinalBlock();

                        // 将基础流的数据写进数组中
                        resultArray = memoryStream.ToArray();
                    }
                }
            }
            catch
            {
                // ignored
            }

            return resultArray;
        }

        /// <summary>
        ///  Aes 解密 - 使用的是 RijndaelManaged 类
        /// </summary>
        /// <param name="aesModel">类 AesModel</param>
        /// <returns>解密后的字节数组</returns>
        public static byte[] Decrypt(AesModel aesModel)
        {
            // 密钥必须为 16、24 或 32 个字符
            byte[] keyArray = new byte[aesModel.Key.Length > 24 ? 32 : aesModel.Key.Length > 16 ? 24 : 16];

            // 获取密钥长度的字节数组
            byte[] sourceKeyArray = Encoding.UTF8.GetBytes(aesModel.Key.PadRight(keyArray.Length));

            // 复制到定义的密钥字节数组中
            Array.Copy(sourceKeyArray, keyArray, keyArray.Length);

            // 偏移量必须 16 个字符
            byte[] ivArray = new byte[16];

            // 获取偏移量长度的字节数组
            byte[] sourceIVArray = Encoding.UTF8.GetBytes(aesModel.IV.PadRight(ivArray.Length));

            // 复制到定义的偏移量字节数组中
            Array.Copy(sourceIVArray, ivArray, ivArray.Length);

            // 定义解密算法的对象 - 使用的是 RijndaelManaged 类
            RijndaelManaged rDel = new RijndaelManaged
            {
                Mode = aesModel.Mode,
                Padding = aesModel.Padding,
                // 密钥
                Key = keyArray,
                // 初始化向量
                IV = ivArray
            };

            // The key size rule matches Encrypt, so one key string gives the same key bytes on
            // both sides.
            byte[] resultArray = null;
            // A wrong key, bad padding or a null Data throws inside, and the catch leaves
            // resultArray null.
            try
            {

                // 创建内存流对象，并写入数据
                using (MemoryStream memoryStream = new MemoryStream(aesModel.Data))
                {
                    // 创建解密转换流对象
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rDel.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        // The plaintext length is unknown up front, so the output gathers in a
                        // growable MemoryStream.
                        using (MemoryStream responseStream = new MemoryStream())
                        {
                            // 从解密转换流中读取解密数据
                            byte[] buffer = new byte[1024 * 1024];
                            int reads = 0;

                            // Reads chunks of up to 1 MiB until Read returns 0; the padding is
                            // removed as the final block is read.
                            while ((reads = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                // 写入内存流中
                                responseStream.Write(buffer, 0, reads);
                            }
                            // 将解密数据写进数组中
                            resultArray = responseStream.ToArray();
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return resultArray;
        }

        /// <summary>
        /// Aes 加密 - 使用的是 RijndaelManaged 类
        /// </summary>
        /// <param name="data">要加密的数据</param>
        /// <param name="key">密钥必须为 16、24 或 32 个字符</param>
        /// <param name="iv">偏移量必须16个字符</param>
        /// <returns>加密后的字符串结果</returns>
        public static string Encrypt(string data, string key, string iv = "")
        {
            // ECB encrypts each 16-byte block on its own, so the iv argument has no effect on the
            // result.
            var byteArray = Encoding.UTF8.GetBytes(data);

            var encryptResult = Encrypt(new AesModel
            {
                Data = byteArray,
                Key = key,
                IV = iv,
                // ECB 模式
                Mode = CipherMode.ECB,
                // PKCS7 补码方式
                Padding = PaddingMode.PKCS7
            });

            // Null means the transform threw, and an empty string is returned instead of Base64.
            if (encryptResult == null)
            {
                return "";
            }

            return Convert.ToBase64String(encryptResult);
        }

        /// <summary>
        /// Aes 解密 - 使用的是 RijndaelManaged 类
        /// </summary>
        /// <param name="data">要解密的数据</param>
        /// <param name="key">密钥必须为 16、24 或 32 个字符</param>
        /// <param name="iv">偏移量必须16个字符</param>
        /// <returns>解密后的字符串结果</returns>
        public static string Decrypt(string data, string key, string iv = "")
        {
            // Malformed Base64 throws here to the caller, since this call is outside any try.
            var encryptArray = Convert.FromBase64String(data);

            var decyrptResult = Decrypt(new AesModel
            {
                Data = encryptArray,
                Key = key,
                IV = iv,
                // ECB 模式
                Mode = CipherMode.ECB,
                // PKCS7 补码方式
                Padding = PaddingMode.PKCS7
            });

            // Null means decryption failed, for example when a key of another length selects
            // another key size, and it becomes an empty string.
            if (decyrptResult == null)
            {
                return "";
            }

            var result = Encoding.UTF8.GetString(decyrptResult);
            return result;
        }


        



    }
}
