/*
 * Holds one derived key and one IV and applies them in Encrypt and Decrypt, which are inverses:
 * UTF-8 text to CBC cipher text to Base64, and back again. EncryptionSecurity shares a single
 * instance across the process.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PritaRen
{
    /// <summary>
    /// Rijndael (AES) encryption of strings: the key is derived from the passphrase and salt with
    /// the given hash algorithm and iterations, the 16-character init vector is the IV, and the
    /// cipher text is Base64.
    /// </summary>
    public class Security
    {
        private readonly byte[] _key;
        private readonly byte[] _initVector;

        public Security(string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations,
            string initVector, int keySize)
        {
            using (var password = new Rfc2898DeriveBytes(passPhrase, Encoding.ASCII.GetBytes(saltValue),
                passwordIterations, new HashAlgorithmName(hashAlgorithm)))
            {
                // keySize is given in bits, so 256 gives a 32-byte key.
                _key = password.GetBytes(keySize / 8);
            }

            // Rijndael's default 128-bit block needs a 16-byte IV, which a 16-character ASCII
            // string provides. Any other length makes CreateEncryptor and CreateDecryptor throw.
            _initVector = Encoding.ASCII.GetBytes(initVector);
        }

        public string Encrypt(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC })
            using (var encryptor = symmetricKey.CreateEncryptor(_key, _initVector))
            using (var memoryStream = new MemoryStream())
            {
                // The inner using closes the CryptoStream before ToArray, which writes the final
                // padded block. Reading the buffer inside that block would lose it.
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                }

                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        public string Decrypt(string cipherText)
        {
            // Text that is not valid Base64 throws FormatException here. A wrong key or damaged
            // data typically throws CryptographicException when the padding is checked during
            // reading.
            var cipherTextBytes = Convert.FromBase64String(cipherText);
            using (var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC })
            using (var decryptor = symmetricKey.CreateDecryptor(_key, _initVector))
            using (var cryptoStream = new CryptoStream(new MemoryStream(cipherTextBytes), decryptor, CryptoStreamMode.Read))
            using (var reader = new StreamReader(cryptoStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
