/*
 * Encrypts and decrypts strings with Rijndael through three independent static helpers that share
 * no state beyond their own constants. The first derives a 256-bit key from a built-in passphrase
 * and returns Base64, optionally taking a string that is padded or cut to 16 characters and used
 * as the IV. The second derives a 256-bit key from a caller's password, keeps a constant IV and
 * returns lowercase hex. The third derives a 128-bit key from the password with no salt and a
 * fixed IV, and returns Base64. Each decrypt must be paired with the encrypt of the same class and
 * the same key string.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Security.Cryptography.X509Certificates;

namespace csExtensions.Security
{
    /// <summary>
    /// The key comes only from constants, so ciphertext depends on the plaintext and, for the
    /// two-argument overloads, on the IV string; equal inputs give equal output.
    /// </summary>
    static class SHA1
    {
        /// <summary>
        /// Key size in bits; divided by 8 it asks the derivation for 32 bytes, a 256-bit Rijndael
        /// key.
        /// </summary>
        private const int _ks = 256;
        /// <summary>
        /// Iteration count passed to PasswordDeriveBytes; changing it changes every derived key and
        /// makes earlier ciphertext undecryptable.
        /// </summary>
        private const int _pi = 2;

        /// <summary>
        /// Its ASCII bytes become the IV, and its length is the target the keyed overloads fit
        /// their IV string to; CreateEncryptor needs an IV as long as the 128-bit default block, 16
        /// bytes.
        /// </summary>
        private const string _iv = "IV_PLACEHOLDER16";
        /// <summary>
        /// Salt for the key derivation; encrypt and decrypt must use the same value.
        /// </summary>
        private const string _sv = "SALT_PLACEHOLDER";
        private const string _pp = "PASSPHRASE_PLACEHOLDER";
        private const string _ha = "SHA1"; // MD5  SHA512  SHA256 SHA385 SHA1

        /// <summary>
        /// Derives the key from the passphrase and salt, encrypts the UTF-8 bytes in CBC mode with
        /// the constant IV and returns Base64; other exceptions, such as from null text, reach the
        /// caller.
        /// </summary>
        internal static string Encrypt(string text)
        {
            try
            {
                byte[] initVectorBytes;
                byte[] saltValueBytes;
                byte[] plainTextBytes;
                byte[] cipherTextBytes;
                byte[] keyBytes;
                PasswordDeriveBytes password;
                RijndaelManaged symmetricKey;
                ICryptoTransform encryptor;
                MemoryStream memoryStream;
                CryptoStream cryptoStream;

                // ASCII gives one byte per character, so a 16-character string yields a 16-byte
                // IV.
                initVectorBytes = Encoding.ASCII.GetBytes(_iv);
                saltValueBytes = Encoding.ASCII.GetBytes(_sv);
                plainTextBytes = Encoding.UTF8.GetBytes(text);
                password = new PasswordDeriveBytes(_pp, saltValueBytes, _ha, _pi);
                keyBytes = password.GetBytes(_ks / 8);

                symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;
                encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the last padded block; reading the MemoryStream before it
                // would miss output. With the default PKCS7 padding a 5-byte text becomes one
                // 16-byte block, 24 Base64 characters.
                cryptoStream.FlushFinalBlock();

                cipherTextBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                string ret = Convert.ToBase64String(cipherTextBytes);
                return ret;
            }

            catch (CryptographicException e)
            {
                // The error goes to the console and null signals the failure to the caller.
                Console.WriteLine("Fehler! " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Same as the one-argument overload except that the given string, fitted to the IV length,
        /// replaces the constant IV; the key still comes from the built-in passphrase.
        /// </summary>
        internal static string Encrypt(string text, string _CryptKey)
        {
            // Appends '@' to short strings and drops trailing characters from long ones until the
            // length matches, e.g. "abc" gains 13 '@' and a 20-character string loses its last 4;
            // an empty string becomes 16 '@', and a null string throws here, outside the try.
            while (_CryptKey.Length != _iv.Length)
            {
                _CryptKey = _CryptKey.Length < _iv.Length ? _CryptKey + "@" : _CryptKey.Substring(0, _CryptKey.Length - 1);
            }

            try
            {
                byte[] initVectorBytes;
                byte[] saltValueBytes;
                byte[] plainTextBytes;
                byte[] cipherTextBytes;
                byte[] keyBytes;
                PasswordDeriveBytes password;
                RijndaelManaged symmetricKey;
                ICryptoTransform encryptor;
                MemoryStream memoryStream;
                CryptoStream cryptoStream;

                initVectorBytes = Encoding.ASCII.GetBytes(_CryptKey);
                saltValueBytes = Encoding.ASCII.GetBytes(_sv);
                plainTextBytes = Encoding.UTF8.GetBytes(text);
                password = new PasswordDeriveBytes(_pp, saltValueBytes, _ha, _pi);
                keyBytes = password.GetBytes(_ks / 8);

                symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;
                encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                cryptoStream.FlushFinalBlock();

                cipherTextBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                string ret = Convert.ToBase64String(cipherTextBytes);
                return ret;

            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Fehler! " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reverses the one-argument Encrypt; mismatched data raises CryptographicException, which
        /// yields null.
        /// </summary>
        internal static string Decrypt(string text_str)
        {
            try
            {
                byte[] bInitVectorBytes;
                byte[] bSaltValueBytes;
                byte[] bCipherTextBytes;
                byte[] bKeyBytes;
                byte[] bPlainTextBytes;
                int Count;
                PasswordDeriveBytes password;
                RijndaelManaged symmetricKey;
                ICryptoTransform decryptor;
                MemoryStream memoryStream;
                CryptoStream cryptoStream;

                bInitVectorBytes = Encoding.ASCII.GetBytes(_iv);
                bSaltValueBytes = Encoding.ASCII.GetBytes(_sv);
                // Malformed Base64 throws FormatException, which the catch below does not handle.
                bCipherTextBytes = Convert.FromBase64String(text_str);
                password = new PasswordDeriveBytes(_pp, bSaltValueBytes, _ha, _pi);
                bKeyBytes = password.GetBytes(_ks / 8);

                symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;
                decryptor = symmetricKey.CreateDecryptor(bKeyBytes, bInitVectorBytes);

                memoryStream = new MemoryStream(bCipherTextBytes);
                cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                // Plaintext is never longer than the ciphertext, so a buffer of the ciphertext
                // length suffices; Count holds how many bytes were produced and only those are
                // decoded.
                bPlainTextBytes = new byte[bCipherTextBytes.Length];
                Count = cryptoStream.Read(bPlainTextBytes, 0, bPlainTextBytes.Length);
                memoryStream.Close();
                cryptoStream.Close();
                string ret = Encoding.UTF8.GetString(bPlainTextBytes, 0, Count);
                return ret;
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Fehler! " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Must receive the same key string as the matching two-argument Encrypt, since it is
        /// fitted to the IV in the same way.
        /// </summary>
        internal static string Decrypt(string text_str,string _CryptKey)
        {
            while (_CryptKey.Length != _iv.Length)
            {
                _CryptKey = _CryptKey.Length < _iv.Length ? _CryptKey + "@" : _CryptKey.Substring(0, _CryptKey.Length - 1);
            }

            try
            {
                byte[] bInitVectorBytes;
                byte[] bSaltValueBytes;
                byte[] bCipherTextBytes;
                byte[] bKeyBytes;
                byte[] bPlainTextBytes;
                int Count;
                PasswordDeriveBytes password;
                RijndaelManaged symmetricKey;
                ICryptoTransform decryptor;
                MemoryStream memoryStream;
                CryptoStream cryptoStream;

                bInitVectorBytes = Encoding.ASCII.GetBytes(_CryptKey);
                bSaltValueBytes = Encoding.ASCII.GetBytes(_sv);
                bCipherTextBytes = Convert.FromBase64String(text_str);
                password = new PasswordDeriveBytes(_pp, bSaltValueBytes, _ha, _pi);
                bKeyBytes = password.GetBytes(_ks / 8);

                symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;
                decryptor = symmetricKey.CreateDecryptor(bKeyBytes, bInitVectorBytes);

                memoryStream = new MemoryStream(bCipherTextBytes);
                cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
                bPlainTextBytes = new byte[bCipherTextBytes.Length];
                Count = cryptoStream.Read(bPlainTextBytes, 0, bPlainTextBytes.Length);
                memoryStream.Close();
                cryptoStream.Close();
                string ret = Encoding.UTF8.GetString(bPlainTextBytes, 0, Count);
                return ret;
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Fehler! " + e.Message);
                return null;
            }
        }
    }


    /// <summary>
    /// Here the caller's password feeds the key derivation while the IV stays constant, and
    /// ciphertext travels as lowercase hex instead of Base64.
    /// </summary>
    public class RijndaelCrypt
    {
        private const int _ks = 256;

        private const string _iv = "IV_PLACEHOLDER16";
        private const string _sv = "SALT_PLACEHOLDER";
        private const string _ha = "SHA1"; // MD5  SHA512  SHA256 SHA385 SHA1


        /// <summary>
        /// Returns the hex ciphertext, or the original text when any exception occurs, including
        /// null or empty text rejected by EncryptStringToBytes.
        /// </summary>
        internal static string Encrypt(string _Text, string _pass)
        {
            string returnValue = _Text;


            try
            {
                using (RijndaelManaged aesAlg = new RijndaelManaged())
                {
                    byte[] ivBytes = Encoding.ASCII.GetBytes(_iv);
                    byte[] passBytes = GetPassByteArray(_pass, ivBytes);
                    
                        byte[] encrypted = EncryptStringToBytes(_Text, passBytes, ivBytes);

                        string result = "";
                        // Each byte becomes two lowercase hex digits, e.g. 10 becomes "0a" and 255
                        // "ff", so one 16-byte block yields 32 characters.
                        for (int i = 0; i < encrypted.Length; i++)
                        {
                            result += Convert.ToString(encrypted[i], 16).PadLeft(2, '0');
                        }
                        returnValue = result;
                    
                }
            }
            catch { }
            return returnValue;
        }

        /// <summary>
        /// Returns the decrypted text, the input itself when parsing or setup throws, or null when
        /// the read inside DecryptStringFromBytes fails.
        /// </summary>
        internal static string Decrypt(string _Text, string _pass)
        {
            string returnValue = _Text;


            try
            {
                using (RijndaelManaged aesAlg = new RijndaelManaged())
                {
                    byte[] ivBytes = Encoding.ASCII.GetBytes(_iv);
                    byte[] passBytes = GetPassByteArray(_pass, ivBytes);
                    
                    // Integer division drops a trailing odd character, e.g. five hex digits give
                    // two bytes; a non-hex pair throws FormatException, caught below so the input
                    // comes back.
                    byte[] encrypted = new byte[returnValue.Length / 2];
                    for (int i = 0; i < returnValue.Length / 2; i++)
                    {
                        encrypted[i] = Convert.ToByte(_Text.Substring(i * 2, 2), 16);
                    }

                    returnValue = DecryptStringFromBytes(encrypted, passBytes, ivBytes);
                    
                }
            }
            catch { }
            return returnValue;
        }

        /// <summary>
        /// Derives the 32-byte key from the password with the constant salt, SHA1 and 2 iterations;
        /// the same password always gives the same key, which lets Decrypt rebuild it.
        /// </summary>
        private static byte[] GetPassByteArray(string _pass, byte[] _ivBytes)
        {
            byte[] passBytes = Encoding.ASCII.GetBytes(_sv);
            PasswordDeriveBytes password = new PasswordDeriveBytes(_pass, passBytes, _ha, 2);
            return password.GetBytes(_ks / 8);
        }

        /// <summary>
        /// Rejects null or empty input with ArgumentNullException, then encrypts in CBC with PKCS7
        /// padding through a StreamWriter.
        /// </summary>
        private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
         {
             if (plainText == null || plainText.Length <= 0)
                 throw new ArgumentNullException("plainText");
             if (Key == null || Key.Length <= 0)
                 throw new ArgumentNullException("Key");
             if (IV == null || IV.Length <= 0)
                 throw new ArgumentNullException("Key");
             byte[] encrypted;
            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {

                rijAlg.Key = Key;
                rijAlg.IV = IV;
                rijAlg.Mode = CipherMode.CBC;
                rijAlg.Padding = PaddingMode.PKCS7;
                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // StreamWriter encodes as UTF-8 by default; disposing it closes the
                        // CryptoStream, which writes the final padded block, so the bytes may only
                        // be collected after this block ends.
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // By now the chain is closed down to the MemoryStream; ToArray still
                        // returns the buffer of a closed MemoryStream.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }


            // Return the encrypted bytes from the memory stream.
            return encrypted;

        }

        /// <summary>
        /// Checks its arguments like EncryptStringToBytes, then decrypts with the same CBC and
        /// PKCS7 settings and reads the result as text.
        /// </summary>
        private static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;



            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {

                // Create a decryptor to perform the stream transform.
                rijAlg.Key = Key;
                rijAlg.IV = IV;
                rijAlg.Mode = CipherMode.CBC;
                rijAlg.Padding = PaddingMode.PKCS7;
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {

                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            try
                            {
                                // An exception here, such as a padding error from a wrong
                                // password, is swallowed and leaves plaintext null, which becomes
                                // Decrypt's return value.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                            catch
                            {
                                
                            }
                            return plaintext;
                        }
                    }
                }
            }


        }
    }



    /// <summary>
    /// Bibliothek zur Verschlüsselung von Strings
    /// </summary>
    public class Crypt
    {
        /// <summary>
        /// Verschlüsseln des Strings
        /// </summary>
        public static string Encrypt(string str, string keyCrypt)
        {
            // Encodes as UTF-8, hands the bytes to the private overload as its first argument and
            // the password as its second, and returns Base64.
            return Convert.ToBase64String(Encrypt(System.Text.Encoding.UTF8.GetBytes(str), keyCrypt));
        }

        /// <summary>
        /// Entschlüsseln des Strings
        /// </summary>
        public static string Decrypt(string str, string keyCrypt)
        {
            // Returns null only for a CryptographicException, which surfaces during ReadToEnd
            // because InternalDecrypt hands back an unread stream; invalid Base64 throws
            // FormatException, which is not caught.
            string encryptedText;
            try
            {
                // Decrypt the incoming string
                var decryptedStream = InternalDecrypt(Convert.FromBase64String(str), keyCrypt);

                // Convert to encryted value into a readable string
                var reader = new StreamReader(decryptedStream);
                encryptedText = reader.ReadToEnd();
                // This method owns the returned CryptoStream and closes it once the text is read.
                decryptedStream.Close();
                decryptedStream.Dispose();
                reader.Close();
                reader.Dispose();
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return null;
            }

            // Return the encrypted result
            return encryptedText;
        }

        /// <summary>
        /// Zum verschlüsseln
        /// </summary>
        private static byte[] Encrypt(byte[] key, string value)
        {
            // Initialise security protocol
            var algorithm = Rijndael.Create();

            // Initialise encryption target
            var encryptor = algorithm.CreateEncryptor(new PasswordDeriveBytes(value, null).GetBytes(16), new byte[16]);

            // Perform in-memory encryption
            var stream = new MemoryStream();
            // The key is the first 16 bytes derived from the password with no salt, a 128-bit key;
            // with the fixed IV and the Rijndael.Create defaults of CBC and PKCS7, the same text
            // and password always give the same output.
            var crypto = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
            crypto.Write(key, 0, key.Length);
            // Writes the final padded block; e.g. 16 input bytes become 32 output bytes, since
            // PKCS7 adds a full block when the input is already a multiple of 16.
            crypto.FlushFinalBlock();

            // Convert to byte array
            var encryptedValue = stream.ToArray();

            // Clean up
            stream.Close();
            // ToArray has already copied the result, so closing the streams and the encryptor only
            // releases them.
            stream.Dispose();
            crypto.Close();
            crypto.Dispose();
            encryptor.Dispose();

            // Done!
            return encryptedValue;
        }

        /// <summary>
        /// Zum entschlüsseln
        /// </summary>
        private static CryptoStream InternalDecrypt(byte[] key, string value)
        {
            // Initialise security protocol
            var algorithm = Rijndael.Create();

            // Initialise decryption target
            var decryptor = algorithm.CreateDecryptor(new PasswordDeriveBytes(value, null).GetBytes(16), new byte[16]);

            // Perform in-memory encryption and return the result
            var memoryStream = new MemoryStream(key);
            // The stream is returned unread, so decryption happens as the caller reads it and the
            // caller must dispose it; the key derivation matches Encrypt so the pair round-trips.
            return new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        }

    }

}
