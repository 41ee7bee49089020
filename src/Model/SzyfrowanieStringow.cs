/*
 * Encrypt draws a random 16-byte salt, derives a 32-byte AES key from the passphrase with PBKDF2
 * at 10000 iterations, and writes salt, a fresh IV and the cipher text into one Base64 string.
 * Decrypt reads that layout back, derives the key again from the stored salt and returns the text
 * as a SecureString. Both build their Aes through UtworzAes, so changing the iteration count, key
 * length or either size makes every stored password unreadable, which Decrypt reports as an empty
 * password.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Magazyn.Model
{
    /// <summary>
    /// Encrypts the passwords kept in the settings: AES with a key derived from the given one; the
    /// stored text is Base64 of salt, IV and cipher text.
    /// </summary>
    public static class SzyfrowanieStringow
    {
        /// <summary>
        /// The key that the view models encrypt the stored passwords with.
        /// </summary>
        internal const string Klucz = "ENCRYPTION_KEY_PLACEHOLDER";
        /// <summary>
        /// These sizes fix the stored layout: bytes 0 to 15 are the salt, 16 to 31 the IV, the rest
        /// cipher text.
        /// </summary>
        private const int DlugoscSoli = 16;
        private const int DlugoscIV = 16;

        public static string Encrypt(string tekst, string klucz)
        {
            byte[] sol = new byte[DlugoscSoli];
            using (RandomNumberGenerator losowanie = RandomNumberGenerator.Create())
            {
                losowanie.GetBytes(sol);
            }
            using (Aes aes = UtworzAes(klucz, sol))
            using (MemoryStream wynik = new MemoryStream())
            {
                // A new IV on each call, so the same password gives a different stored text every
                // time.
                aes.GenerateIV();
                wynik.Write(sol, 0, sol.Length);
                wynik.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream writes the last padded block into wynik, which is why
                // ToArray is read only after this block closes.
                using (CryptoStream szyfrowanie = new CryptoStream(wynik, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] bajty = Encoding.UTF8.GetBytes(tekst);
                    szyfrowanie.Write(bajty, 0, bajty.Length);
                }
                // E.g. a 5-character ASCII password is 5 bytes, padded to one 16-byte block, so 16
                // + 16 + 16 = 48 bytes, or 64 Base64 characters.
                return Convert.ToBase64String(wynik.ToArray());
            }
        }

        /// <summary>
        /// An empty stored value, a damaged one or a wrong key give an empty password.
        /// </summary>
        public static SecureString Decrypt(string zaszyfrowany, string klucz)
        {
            SecureString haslo = new SecureString();
            if (string.IsNullOrEmpty(zaszyfrowany))
            {
                return haslo;
            }
            try
            {
                byte[] dane = Convert.FromBase64String(zaszyfrowany);
                byte[] sol = new byte[DlugoscSoli];
                // Data shorter than the salt and IV makes Array.Copy throw ArgumentException,
                // which the filter below turns into an empty password.
                Array.Copy(dane, sol, DlugoscSoli);
                using (Aes aes = UtworzAes(klucz, sol))
                {
                    byte[] iv = new byte[DlugoscIV];
                    Array.Copy(dane, DlugoscSoli, iv, 0, DlugoscIV);
                    aes.IV = iv;
                    using (ICryptoTransform deszyfrowanie = aes.CreateDecryptor())
                    {
                        // A wrong key or damaged bytes normally fail the padding check here with a
                        // CryptographicException.
                        byte[] tekst = deszyfrowanie.TransformFinalBlock(dane, DlugoscSoli + DlugoscIV, dane.Length - DlugoscSoli - DlugoscIV);
                        foreach (char znak in Encoding.UTF8.GetString(tekst))
                        {
                            haslo.AppendChar(znak);
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException || ex is ArgumentException)
            {
                // Drops any characters already appended, so a failure never returns part of a
                // password.
                haslo.Clear();
            }
            return haslo;
        }

        private static Aes UtworzAes(string klucz, byte[] sol)
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes pochodna = new Rfc2898DeriveBytes(klucz, sol, 10000))
            {
                // 32 bytes gives a 256-bit AES key.
                aes.Key = pochodna.GetBytes(32);
            }
            return aes;
        }
    }
}
