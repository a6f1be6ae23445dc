using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SANExternalCode
{
    /// <summary>
    /// Encrypts a setting or token with a pass phrase (AES, key from the phrase's SHA-256, random IV before
    /// the cipher text, Base64). DecryptText gives back what EncryptText was given with the same phrase, and
    /// an empty string for an empty or unreadable value.
    /// </summary>
    public class SANCrypto
    {
        public static string EncryptText(string text, string passPhrase)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key(passPhrase);
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                        cs.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public static string DecryptText(string cipherText, string passPhrase)
        {
            if (string.IsNullOrEmpty(cipherText))
                return "";
            try
            {
                byte[] data = Convert.FromBase64String(cipherText);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Key(passPhrase);
                    byte[] iv = new byte[16];
                    Array.Copy(data, iv, 16);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                return "";
            }
        }

        static byte[] Key(string passPhrase)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(passPhrase ?? ""));
        }
    }
}

/// <summary>The same encryption under the name that the registration and login pages use.</summary>
public class ELVAROCrypto : SANExternalCode.SANCrypto
{
}
