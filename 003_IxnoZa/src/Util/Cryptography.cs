/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, carrying the ciphertext as Base64, and
 * also hashes text and builds random access tokens. Both directions derive the key from the pass
 * phrase with PasswordDeriveBytes over SHA-1, using SaltValue and PasswordIterations, and take the
 * IV from InitVector's ASCII bytes. All four settings must therefore match between the instance
 * that encrypts and the one that decrypts.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IxnoZa.Util {
    public class Cryptography {
        private String saltValue = "SALT_PLACEHOLDER";
        private Int32 passwordIterations = 2;
        private String initVector = "IV_PLACEHOLDER16";
        private Int32 keySize = 256;

        public String SaltValue {
            get { return saltValue; }
            set { saltValue = value; }
        }

        public Int32 PasswordIterations {
            get { return passwordIterations; }
            set { passwordIterations = value; }
        }

        public String InitVector {
            get { return initVector; }
            set { initVector = value; }
        }

        public Int32 KeySize {
            get { return keySize; }
            set { keySize = value; }
        }

        public String SymmetricEncrypt(String plainText, String passPhrase) {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(InitVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(SaltValue);

            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, "SHA1", PasswordIterations);

            // KeySize is in bits, so 256 asks the derivation for 32 bytes. With the default
            // 128-bit block, InitVector must encode to exactly 16 ASCII bytes, or creating the
            // transform throws.
            byte[] keyBytes = password.GetBytes(KeySize / 8);

            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };

            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            MemoryStream memoryStream = new MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // Writes the final padded block; without this call the last block would be missing
            // from memoryStream when ToArray reads it.
            cryptoStream.FlushFinalBlock();

            byte[] cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();

            return Convert.ToBase64String(cipherTextBytes);
        }

        public String SymmetricDecrypt(String cipherText, String passPhrase) {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(InitVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(SaltValue);

            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, "SHA1", PasswordIterations);
            byte[] keyBytes = password.GetBytes(KeySize / 8);

            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
            var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

            // Padding only adds bytes, so the plaintext never exceeds the ciphertext length and
            // this buffer is large enough. decryptedByteCount then trims the unused tail.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

            memoryStream.Close();
            cryptoStream.Close();

            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }

        public String Hash(String text) {
            byte[] textBytes = Encoding.UTF8.GetBytes(text);
            var sha = new SHA512Managed();
            // Returns the 64-byte SHA-512 digest of the UTF-8 text, encoded as an 88-character
            // Base64 string.
            return Convert.ToBase64String(sha.ComputeHash(textBytes));
        }

        /// <summary>
        /// Fills 64 bytes from the cryptographic random generator and maps each byte modulo 66 to a
        /// character of the alphabet below, giving a 64-character token.
        /// </summary>
        public String GenerateAccessToken(String userData) {
            RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();
            char[] chars = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNOPQRSTUVWXYZ0123456789!@$?_-)".ToCharArray();
            Byte[] data = new Byte[64];
            rngCsp.GetBytes(data);
            StringBuilder result = new StringBuilder(64);
            foreach (var b in data) {
                int idx = b % 66;
                char c = chars[idx];
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
