// SANAESEncryption: the AES helper the lead APIs decrypt posted fields with (key and IV set as text), written
// from its callers over Extention.Decrypt (AES/CBC/PKCS7, UTF-8 key and IV, Base64 text). `using constants;`
// names an own namespace that holds nothing called.
namespace constants { }

namespace SANAESEncryption
{
    public class SANAESEncryptionClass
    {
        public string AES_KEY;
        public string IV_KEY;

        public string Decrypt(string cipherText)
        {
            return cipherText.Decrypt(AES_KEY, IV_KEY);
        }
    }
}
