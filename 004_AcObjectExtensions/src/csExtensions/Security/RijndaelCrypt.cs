/*
 * Encrypts text into a lowercase hex string and back with Rijndael. GetPassByteArray derives a
 * 32-byte key from the password with PasswordDeriveBytes, using the constant salt _sv, hash _ha
 * and two iterations, and the ASCII bytes of _iv serve as the IV. Encrypt and Decrypt build the
 * key, call EncryptStringToBytes or DecryptStringFromBytes, and convert between bytes and hex.
 * Both entry points swallow every exception and return their input text unchanged, so a caller
 * cannot tell a failure from a result by type alone.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace csExtensions.Security
{
    public class RijndaelCrypt
    {
        /// <summary>
        /// Key size in bits. GetPassByteArray divides it by 8, giving 256 / 8 = 32 key bytes.
        /// </summary>
        private const int _ks = 256;
        /// <summary>
        /// Rijndael's default 128-bit block needs a 16-byte IV, so this string must encode to 16
        /// ASCII bytes.
        /// </summary>
        private const string _iv = "IV_PLACEHOLDER16";
        private const string _sv = "SALT_PLACEHOLDER";
        private const string _ha = "SHA1";

        internal static string Encrypt(string _Text, string _pass)
        {
            // Empty or null plaintext makes EncryptStringToBytes throw, and the catch below leaves
            // this default in place.
            string outStr = _Text;                       // Return original text if error

			try
			{
                using (Rijndael RijndaelCipher = Rijndael.Create())
                {
                    byte[] _ivBytes = Encoding.ASCII.GetBytes(_iv);
                    byte[] _passBytes = GetPassByteArray(_pass, _ivBytes);

                    byte[] encryptedData = EncryptStringToBytes(_Text, _passBytes, _ivBytes);

                    string temp = "";
                    for (int iter = 0; iter < encryptedData.Length; iter++)
                    {
                        // Each byte becomes two lowercase hex digits, e.g. 10 becomes "a" and is
                        // padded to "0a". The output therefore has twice as many characters as the
                        // ciphertext has bytes.
                        temp += Convert.ToString(encryptedData[iter], 16).PadLeft(2, '0');
                    }

                    outStr = temp;
                }
            }
            catch
            {
            }

            return outStr;
        }

        internal static string Decrypt(string _Text, string _pass)
        {
            string outStr = _Text;                      // Return the same string if error

            try
			{
                using (Rijndael RijndaelCipher = Rijndael.Create())
                {
                    byte[] _ivBytes = Encoding.ASCII.GetBytes(_iv);
                    byte[] _passBytes = GetPassByteArray(_pass, _ivBytes);

                    // An odd-length input drops its last character, e.g. 5 characters give 2
                    // bytes. A non-hex pair throws FormatException, which is caught below.
                    byte[] encryptedText = new byte[_Text.Length / 2];

                    for (int i = 0; i < encryptedText.Length; i++)
                    {
                        encryptedText[i] = Convert.ToByte(_Text.Substring(i * 2, 2), 16);
                    }

                    // A wrong password typically raises CryptographicException on the padding, so
                    // the hex input comes back as the result.
                    outStr = DecryptStringFromBytes(encryptedText, _passBytes, _ivBytes);
                }
            }
            catch
            {
            }

            return outStr;
        }

        private static byte[] GetPassByteArray(string _pass, byte[] _ivBytes)
        {
            const int _pi = 2;
            byte[] _saltBytes = Encoding.ASCII.GetBytes(_sv);
            // The same password, salt, hash name and iteration count give the same key bytes. This
            // lets Decrypt reproduce the key that Encrypt used.
            PasswordDeriveBytes password = new PasswordDeriveBytes(_pass, _saltBytes, _ha, _pi);

            return password.GetBytes(_ks / 8);
        }

        private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            byte[] encrypted;

            // Create a RijndaelManaged object
            // with the specified key and IV.
            using (Rijndael RijAlg = Rijndael.Create())
            {
                RijAlg.Key = Key;
                RijAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = RijAlg.CreateEncryptor(RijAlg.Key, RijAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {

                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }

                        // Disposing swEncrypt above also closes csEncrypt, which flushes the
                        // padded final block, so the array read here holds the complete
                        // ciphertext.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        private static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");

            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");

            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            string plaintext = null;

            using (Rijndael RijndaelCipher = Rijndael.Create())
            {
                RijndaelCipher.Key = Key;
                RijndaelCipher.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = RijndaelCipher.CreateDecryptor(RijndaelCipher.Key, RijndaelCipher.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {

                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // StreamReader decodes as UTF-8 by default, matching the default
                            // encoding of the StreamWriter in EncryptStringToBytes.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }

    }
}
