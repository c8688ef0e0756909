using System;
using System.Security.Cryptography;
using System.Text;

namespace TrackingControl.Common.Helper
{
    /// <summary>
    /// Storage encryption of logins and passwords: AES-CBC/PKCS7 with a key and IV derived from
    /// the given key string, Base64 text out. Deterministic, so encrypted values can be compared
    /// in SQL. Null or empty input gives an empty string.
    /// </summary>
    public static class AESEncryption
    {
        public static readonly string AesKey = "TrackingControl";

        public static string AESEncrypt(string plain, string key)
        {
            if (string.IsNullOrEmpty(plain))
                return string.Empty;
            using (Aes aes = Create(key))
            using (ICryptoTransform enc = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(plain);
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string AESDecrypt(string cipher, string key)
        {
            if (string.IsNullOrEmpty(cipher))
                return string.Empty;
            using (Aes aes = Create(key))
            using (ICryptoTransform dec = aes.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes Create(string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(keyBytes);
            using (MD5 md5 = MD5.Create())
                aes.IV = md5.ComputeHash(keyBytes);
            return aes;
        }
    }
}
