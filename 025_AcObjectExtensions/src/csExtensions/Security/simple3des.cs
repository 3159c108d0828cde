/*
 * Encrypts and decrypts strings with one TripleDESCryptoServiceProvider shared by both methods;
 * since this class never sets its key or IV, only that same instance's defaults can decrypt its
 * output. EncryptData turns UTF-16 text into cipher bytes returned as Base64, and DecryptData
 * reverses each step.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Text;

namespace csExtensions.Security
{
    static class simple3des
    {
        private static TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();

        internal static string DecryptData(string encryptedtext)
        {
            Byte[] toEncryptArray = Convert.FromBase64String(encryptedtext);
            MemoryStream objDecrytedStream = new MemoryStream();
            CryptoStream objCryptoStream = new CryptoStream(objDecrytedStream, TripleDes.CreateDecryptor(), CryptoStreamMode.Write);
            objCryptoStream.Write(toEncryptArray, 0, toEncryptArray.Length);
            // FlushFinalBlock writes the padded last block before the stream's bytes are read.
            objCryptoStream.FlushFinalBlock();
            return Encoding.Unicode.GetString(objDecrytedStream.ToArray());

        }

        internal static string EncryptData(string plaintext)
        {
            Byte[] toEncryptArray = Encoding.Unicode.GetBytes(plaintext);
            MemoryStream objMemoryStream = new MemoryStream();
            CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, TripleDes.CreateEncryptor(), CryptoStreamMode.Write);
            objCryptoStream.Write(toEncryptArray, 0, toEncryptArray.Length);
            objCryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(objMemoryStream.ToArray());

        }


    }
}
