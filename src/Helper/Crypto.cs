/*
 * Encrypts and decrypts strings with a password. GetAlgorithm derives the Rijndael key and IV from
 * the password and a fixed salt through Rfc2898DeriveBytes, so the same password always gives the
 * same key and IV, which lets Decrypt reverse Encrypt. Encrypt UTF-8 encodes the text, runs it
 * through InMemoryCrypt and returns Base64; Decrypt undoes these steps in reverse order.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace TelviRa.Helper
{
    static class Crypto
    {
        static readonly byte[] salt = Encoding.ASCII.GetBytes("Xamarin.iOS Version: 7.0.6.168");

        internal static string Encrypt(string textToEncrypt, string encryptionPassword)
        {
            RijndaelManaged rijndaelCipher = GetAlgorithm(encryptionPassword);

            // Null or empty text returns an empty string and encrypts nothing.
            if (textToEncrypt == null || textToEncrypt == "")
                return "";

            byte[] encryptedData;

            using (ICryptoTransform encryptor = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV)) {

                byte[] plainText = Encoding.UTF8.GetBytes(textToEncrypt);

                encryptedData = InMemoryCrypt(plainText, encryptor);
            }

            return Convert.ToBase64String(encryptedData);
        }
        internal static string Decrypt(string encryptedText, string encryptionPassword)
        {
            RijndaelManaged rijndaelCipher = GetAlgorithm(encryptionPassword);

            // Empty input maps back to empty, matching Encrypt, which never produces ciphertext
            // for empty text.
            if (encryptedText == null || encryptedText == "")
                return "";

            byte[] decryptedData;

            using (ICryptoTransform decryptor = rijndaelCipher.CreateDecryptor(rijndaelCipher.Key, rijndaelCipher.IV)) {
                byte[] encrypted = Convert.FromBase64String(encryptedText);

                decryptedData = InMemoryCrypt(encrypted, decryptor);
            }

            return Encoding.UTF8.GetString(decryptedData);
        }

        /// <summary>
        /// The CryptoStream must be disposed before the bytes are read, because disposing writes
        /// the final padded block; MemoryStream.ToArray still works after the stream is closed.
        /// </summary>
        static byte[] InMemoryCrypt(byte[] data, ICryptoTransform transform)
        {
            MemoryStream memory = new MemoryStream();
            using (Stream stream = new CryptoStream(memory, transform, CryptoStreamMode.Write))
                stream.Write(data, 0, data.Length);

            return memory.ToArray();
        }
        static RijndaelManaged GetAlgorithm(string encryptionPassword)
        {
            // Create an encryption key from the encryptionPassword and salt.
            var key = new Rfc2898DeriveBytes(encryptionPassword, salt);

            // Declare that we are going to use the Rijndael algorithm with the key that we've just got.
            var rijndaelCipher = new RijndaelManaged();
            // KeySize and BlockSize are in bits, so the RijndaelManaged defaults of 256 and 128
            // give 32 key bytes and 16 IV bytes.
            int keyBytes = rijndaelCipher.KeySize / 8;
            int blockBytes = rijndaelCipher.BlockSize / 8;
            // Both values come from one derivation stream, so the key takes the first 32 bytes and
            // the IV the next 16; swapping the two calls would change both values.
            rijndaelCipher.Key = key.GetBytes(keyBytes);
            rijndaelCipher.IV = key.GetBytes(blockBytes);

            return rijndaelCipher;
        }
    }




}
