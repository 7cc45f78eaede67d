/*
 * Encrypt runs in the one-argument constructor and DecryptWithByteArray reverses it. Both build
 * their Aes through CreateAes, which derives the same key and IV every time from the fixed phrase
 * and salt, so text encrypted in one run decrypts in any later one. The parameterless constructor
 * lets a stored value be set and then decrypted.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LanviTia.Generic.Business.Model
{
    /// <summary>
    /// Reversible encryption of the passwords the program stores (users, SMTP, web services):
    /// AES over the UTF-8 text, kept as Base64 of the cipher bytes.
    /// </summary>
    public class PasswordHelper
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("LanviTia.PasswordHelper");
        private const string Phrase = "LanviTia stored password";

        public PasswordHelper()
        {
        }

        public PasswordHelper(string plain)
        {
            EncryptedPassword = Encrypt(plain);
        }

        public string EncryptedPassword { get; set; }

        public string DecryptWithByteArray()
        {
            // Null or empty stored text gives an empty password without decrypting. Encrypt, by
            // contrast, turns null or empty plain text into a non-empty Base64 string of one
            // padded block, which decrypts back to empty.
            if (string.IsNullOrEmpty(EncryptedPassword))
            {
                return string.Empty;
            }
            using (Aes aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                // Throws FormatException when the stored text is not valid Base64.
                byte[] cipher = Convert.FromBase64String(EncryptedPassword);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static string Encrypt(string plain)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(plain ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        private static Aes CreateAes()
        {
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(Phrase, Salt, 1000))
            {
                Aes aes = Aes.Create();
                aes.Key = key.GetBytes(32);
                // Successive GetBytes calls continue one derived stream, so the IV is the 16 bytes
                // that follow the 32-byte key, not a repeat of its start.
                aes.IV = key.GetBytes(16);
                return aes;
            }
        }
    }
}
