using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TeltaNex
{
    public class Func
    {
        //key und initialisierungsvektoren wie beim LandaBex-Server (RalraNex.encrypt)
        private static int _ks = 256;
        private static int _pi = 2;
        private static string _iv = "IV_PLACEHOLDER16";
        private static string _sv = "<salt>";
        private static string _pp = "<passphrase>";
        private static string _ha = "SHA1";

        /// <summary>
        /// decrypt a KPB (Base64, Rijndael) to "tool+befehl+kredits"
        /// </summary>
        public static string decrypt(string kpb)
        {
            try
            {
                byte[] key_vector = Encoding.ASCII.GetBytes(_iv);
                byte[] value_vector = Encoding.ASCII.GetBytes(_sv);
                byte[] security_bytes = Convert.FromBase64String(kpb);

                PasswordDeriveBytes derivation_Password = new PasswordDeriveBytes(_pp, value_vector, _ha, _pi);
                byte[] key = derivation_Password.GetBytes(_ks / 8);

                RijndaelManaged decrypted = new RijndaelManaged();
                decrypted.Mode = CipherMode.CBC;

                ICryptoTransform crypto_reader = decrypted.CreateDecryptor(key, key_vector);
                using (CryptoStream crypto_transform = new CryptoStream(new MemoryStream(security_bytes), crypto_reader, CryptoStreamMode.Read))
                using (StreamReader text = new StreamReader(crypto_transform, Encoding.UTF8))
                {
                    return text.ReadToEnd();
                }
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }
    }
}
