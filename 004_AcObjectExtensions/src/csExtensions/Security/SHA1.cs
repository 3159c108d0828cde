using System; 
using System.Security.Cryptography; 
using System.IO; 
using System.Text;

namespace csExtensions.Security
{
    /// <summary>
    /// Inside csExtensions.Security, the name SHA1 resolves to this class rather than
    /// System.Security.Cryptography.SHA1.
    /// </summary>
    internal static class SHA1
    {
        private const int _ks = 256;
        /// <summary>
        /// Iteration count for PasswordDeriveBytes, shared by all four methods.
        /// </summary>
        private const int _pi = 2;
        private const string _iv = "IV_PLACEHOLDER16";
        private const string _sv = "SALT_PLACEHOLDER";
        private const string _pp = "PASSPHRASE_PLACEHOLDER";
        private const string _ha = "SHA1";

        /// <summary>
        /// Both key and IV are fixed, so equal text always gives equal Base64 output. Returns null
        /// on a CryptographicException, and null text throws an uncaught exception.
        /// </summary>
        internal static string Encrypt(string text) 
        { 
            /* Convert _Key First. The key is used to encrypt and 
             * decrypt the data. Convert our strings into byte 
             * arrays. We will assume that my strKey and strSalt 
             * are ASCII strings.*/ 
            try 
            { 
            // These bytes are passed to CreateEncryptor as the CBC IV, not as the key. 16 ASCII
            // characters give the 16 bytes the block needs.
            byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(_iv); 
            byte[] saltBytes = System.Text.Encoding.ASCII.GetBytes(_sv); 
            byte[] valueBytes = System.Text.Encoding.UTF8.GetBytes(text); /* Our symmetric encryption algorithm is declared on the next line. Rijndael 
             * is the .NET's managed implementation of AES encryption algorithm. DES, 
             * 3DES and RC2 are also available. DES and RC2 are not recommended as they 
             * are not strong encryption algorithms. AES is much stronger. 
             * RijndaelManaged is a little faster than Rijndael. */ 

            PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, saltBytes, _ha, _pi); 

            // The key always comes from the _pp passphrase, never from caller input.
            byte[] symmetricKey = password.GetBytes(_ks / 8); 

            RijndaelManaged symmetricAlgorithm = new RijndaelManaged(); 

            symmetricAlgorithm.Mode = CipherMode.CBC; 
            ICryptoTransform encryptor = symmetricAlgorithm.CreateEncryptor(symmetricKey, keyBytes); 

            MemoryStream memoryStream = new MemoryStream(); 

            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write); 
            cryptoStream.Write(valueBytes, 0, valueBytes.Length); 
            // Must run before ToArray, or the padded last block is missing.
            cryptoStream.FlushFinalBlock(); 
            byte[] encryptedBytes = memoryStream.ToArray(); 
            memoryStream.Close(); 
            cryptoStream.Close(); 

            string encryptedString = Convert.ToBase64String(encryptedBytes); 

            return encryptedString; 
            } 
            catch (CryptographicException ce) { Console.WriteLine("Fehler! " + ce.Message); return null; } 
        }

        /// <summary>
        /// _CryptKey only replaces the IV, while the key still comes from _pp. A null _CryptKey
        /// throws before the try.
        /// </summary>
        internal static string Encrypt(string text, string _CryptKey) 
        {
            // Pads with '@' or trims to 16 characters, e.g. "abc" becomes "abc" plus 13 '@'.
            // Decrypt(string, string) pads the same way, so both calls need the same _CryptKey.
            while (_CryptKey.Length != _iv.Length)
                _CryptKey = _CryptKey.Length < _iv.Length ?
                _CryptKey + "@" :
                _CryptKey.Substring(0, _CryptKey.Length - 1);


            /* Convert _Key First. The key is used to encrypt and 
             * decrypt the data. Convert our strings into byte 
             * arrays. We will assume that my strKey and strSalt 
             * are ASCII strings.*/ 
            try
            {
            // ASCII encodes non-ASCII characters as '?', so the IV stays 16 bytes.
            byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(_CryptKey); 
            byte[] saltBytes = System.Text.Encoding.ASCII.GetBytes(_sv); 
            byte[] valueBytes = System.Text.Encoding.UTF8.GetBytes(text); /* Our symmetric encryption algorithm is declared on the next line. Rijndael 
             * is the .NET's managed implementation of AES encryption algorithm. DES, 
             * 3DES and RC2 are also available. DES and RC2 are not recommended as they 
             * are not strong encryption algorithms. AES is much stronger. 
             * RijndaelManaged is a little faster than Rijndael. */ 

            PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, saltBytes, _ha, _pi); 
            
            byte[] symmetricKey = password.GetBytes(_ks / 8); 
            RijndaelManaged symmetricAlgorithm = new RijndaelManaged(); 

            symmetricAlgorithm.Mode = CipherMode.CBC; 
            ICryptoTransform encryptor = symmetricAlgorithm.CreateEncryptor(symmetricKey, keyBytes); 

            MemoryStream memoryStream = new MemoryStream(); 

            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write); 
            cryptoStream.Write(valueBytes, 0, valueBytes.Length); 
            cryptoStream.FlushFinalBlock(); 
            byte[] encryptedBytes = memoryStream.ToArray(); 
            memoryStream.Close(); 
            cryptoStream.Close(); 

            string encryptedString = Convert.ToBase64String(encryptedBytes); 

            return encryptedString;
            }
            catch (CryptographicException ce)
            {
                Console.WriteLine("Fehler! " + ce.Message);
                return null;
            }
        } 
           
        /// <summary>
        /// Reverses Encrypt(string). Invalid Base64 throws a FormatException, which is not caught.
        /// </summary>
        internal static string Decrypt(string text_str)
        { 
            /* Convert _Key first. The key is used to encrypt and
            * decrypt the data. Convert our strings into byte 
            * arrays. We will assume that my strKey and strSalt 
            * are ASCII strings.*/ 
            try 
            { 
            byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(_iv); 
            byte[] saltBytes = System.Text.Encoding.ASCII.GetBytes(_sv);
            byte[] text = Convert.FromBase64String(text_str);

            PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, saltBytes, _ha, _pi);

            byte[] symmetricKey = password.GetBytes(_ks / 8);
            RijndaelManaged symmetricAlgorithm = new RijndaelManaged();
            symmetricAlgorithm.Mode = CipherMode.CBC;
           
            ICryptoTransform decryptor = symmetricAlgorithm.CreateDecryptor(symmetricKey, keyBytes);

            MemoryStream memoryStream = new MemoryStream(text); 

            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read); 
            // Padding only adds bytes, so the plaintext never exceeds the ciphertext length.
            byte[] plainTextBytes = new byte[text.Length]; 
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length); 

            memoryStream.Close(); 
            cryptoStream.Close(); 

            // Uses the byte count rather than the buffer length, so unused zero bytes do not
            // become characters.
            string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount); 

            return plainText;
            }
            catch (CryptographicException ce)
            {
                Console.WriteLine("Fehler! " + ce.Message);
                return null;
            }
        }

        /// <summary>
        /// Reverses Encrypt(string, string) and needs the same _CryptKey.
        /// </summary>
        internal static string Decrypt(string text_str, string _CryptKey)
        {
            while (_CryptKey.Length != _iv.Length)
                _CryptKey = _CryptKey.Length < _iv.Length ?
                _CryptKey + "@" :
                _CryptKey.Substring(0, _CryptKey.Length - 1);

            /* Convert _Key first. The key is used to encrypt and
            * decrypt the data. Convert our strings into byte 
            * arrays. We will assume that my strKey and strSalt 
            * are ASCII strings.*/ 
            try 
            { 
            byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(_CryptKey); 
            byte[] saltBytes = System.Text.Encoding.ASCII.GetBytes(_sv);
            byte[] text = Convert.FromBase64String(text_str);

            PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, saltBytes, _ha, _pi);

            byte[] symmetricKey = password.GetBytes(_ks / 8);
            RijndaelManaged symmetricAlgorithm = new RijndaelManaged();
            symmetricAlgorithm.Mode = CipherMode.CBC;
           
            ICryptoTransform decryptor = symmetricAlgorithm.CreateDecryptor(symmetricKey, keyBytes);

            MemoryStream memoryStream = new MemoryStream(text); 

            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read); 
            byte[] plainTextBytes = new byte[text.Length]; 
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length); 

            memoryStream.Close(); 
            cryptoStream.Close(); 

            string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount); 

            return plainText;
            }
            catch (CryptographicException ce)
            {
                Console.WriteLine("Fehler! " + ce.Message);
                return null;
            }
        }
    }
}
