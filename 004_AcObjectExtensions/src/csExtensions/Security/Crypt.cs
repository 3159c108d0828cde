/*
 * Encrypts text to Base64 and back with Rijndael. The 16-byte key is derived from the password by
 * PasswordDeriveBytes with no salt, and the IV is the fixed new Byte[16]. Encrypt turns text into
 * UTF-8 bytes and passes them to the private byte overload. Decrypt reverses this through the read
 * stream that InternalDecrypt returns, so both sides must use the same password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace csExtensions.Security
{
    public class Crypt
    {
        public static String Encrypt(String str, String keyCrypt)
        {
            Byte[] getbytes = UTF8Encoding.UTF8.GetBytes(str);
            return Convert.ToBase64String(Encrypt(getbytes,keyCrypt));
        }

        public static String Decrypt(String str, String keyCrypt)
        {
            String output;
            try
            {
                // A wrong password usually surfaces as a CryptographicException on the padding and
                // yields null. Invalid Base64 throws FormatException, which is not caught here.
                CryptoStream decrypt = InternalDecrypt(Convert.FromBase64String(str), keyCrypt);
                StreamReader readerDecrypt = new StreamReader(decrypt);
                output = readerDecrypt.ReadToEnd();
                decrypt.Close();
                decrypt.Dispose();
                readerDecrypt.Close();
                readerDecrypt.Dispose();
                
            }
            catch (CryptographicException) { return null; }
            return output;
        }

        private static Byte[] Encrypt(Byte[] key, String value)
        {
            SymmetricAlgorithm algorithm = Rijndael.Create();
            // The bytes passed as key are the data and value is the password. GetBytes(16) yields
            // a 128-bit key.
            ICryptoTransform transform = algorithm.CreateEncryptor(new PasswordDeriveBytes(value, null).GetBytes(16), new Byte[16]);
            MemoryStream buffer = new MemoryStream();
            CryptoStream stream = new CryptoStream(buffer, transform, CryptoStreamMode.Write);
            stream.Write(key, 0, key.Length);

            // FlushFinalBlock writes the padded last block so that buffer.ToArray() returns the
            // complete ciphertext.
            stream.FlushFinalBlock();
            Byte[] result = buffer.ToArray();
            buffer.Close(); buffer.Dispose();
            stream.Close(); stream.Dispose();
            transform.Dispose();

            return result;
        }

        private static CryptoStream InternalDecrypt(Byte[] key, String value)
        {
            SymmetricAlgorithm algorithm = Rijndael.Create();
            ICryptoTransform transform = algorithm.CreateDecryptor(new PasswordDeriveBytes(value, null).GetBytes(16), new Byte[16]);
            MemoryStream buffer = new MemoryStream(key);
            return new CryptoStream(buffer, transform, CryptoStreamMode.Read);
        }
    }
}
