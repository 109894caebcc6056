/*
 * Static entry point for string encryption. Encrypt and Decrypt both go through one shared
 * Security instance built from fixed parameters, and Decrypt is what SettingsCheck applies to
 * stored connection strings. UBDecrypt is a separate path with its own key derivation.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using PritaRen;

namespace IMelroRen
{
    public class EncryptionSecurity
    {
        public static readonly Security SecurityHandler = new Security("PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA256", 100, "IV_PLACEHOLDER16", 256);
        public static string Encrypt(string input)
        {
            return SecurityHandler.Encrypt(input);
        }
        public static string Decrypt(string input)
        {
            return SecurityHandler.Decrypt(input);
        }

        /// <summary>
        /// The byte overload writes cipherData through a decryptor on a write-mode CryptoStream,
        /// and Close flushes the final block before the buffer is read. The string overload
        /// Base64-decodes the text, draws a 32-byte key and then a 16-byte IV, in that order, from
        /// one Rfc2898DeriveBytes over the secret, and reads the plain bytes as UTF-16.
        /// </summary>
        public static byte[] UBDecrypt(byte[] cipherData, byte[] key, byte[] iv)  {  MemoryStream ms = new MemoryStream();  Rijndael alg = Rijndael.Create();  alg.Key = key;  alg.IV = iv;  CryptoStream cs = new CryptoStream(ms,   alg.CreateDecryptor(), CryptoStreamMode.Write);  cs.Write(cipherData, 0, cipherData.Length);  cs.Close();  return ms.ToArray(); }  public static string UBDecrypt(string cipherText, string secret)  {  byte[] cipherBytes = Convert.FromBase64String(cipherText);  Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(secret, new   byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,   0x00, 0x00, 0x00, 0x00, 0x00 });  byte[] decryptedData = UBDecrypt(cipherBytes, pdb.GetBytes(32),   pdb.GetBytes(16));  return Encoding.Unicode.GetString(decryptedData); } 


    }
}
