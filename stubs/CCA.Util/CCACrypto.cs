// Stand-in for the payment gateway's CCA.Util crypto helper: AES-128-CBC with the MD5 of the working key and the fixed IV 00..0F, cipher text as lower-case hex (it travels unescaped in a form post).
using System;
using System.Security.Cryptography;
using System.Text;

namespace CCA.Util
{
    public class CCACrypto
    {
        static readonly byte[] Iv = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };

        static Aes Create(string key)
        {
            var aes = Aes.Create();
            using (var md5 = MD5.Create()) aes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
            aes.IV = Iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public string Encrypt(string plainText, string workingKey)
        {
            using (var aes = Create(workingKey))
            using (var enc = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher = enc.TransformFinalBlock(data, 0, data.Length);
                var sb = new StringBuilder(cipher.Length * 2);
                foreach (byte b in cipher) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public string Decrypt(string encText, string workingKey)
        {
            byte[] cipher = new byte[encText.Length / 2];
            for (int i = 0; i < cipher.Length; i++) cipher[i] = Convert.ToByte(encText.Substring(i * 2, 2), 16);
            using (var aes = Create(workingKey))
            using (var dec = aes.CreateDecryptor())
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }
}
