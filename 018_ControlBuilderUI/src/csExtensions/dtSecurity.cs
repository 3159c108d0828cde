using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;

namespace csExtensions
{
    namespace Security
    {
        /// <summary>
        /// Triple DES-Verschlüsselung.
        /// Quelle: http://www.codeguru.com/csharp/article.php/c5953/Simple-3DES-Encryption-and-Decryption-in-NET.htm, 20.02.2013
        /// </summary>
        public static class simple3des
        {
            private static TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();
            

            /// <summary>
            /// Entschlüsselt einen mittels ToBase64String verschlüsselten String.
            /// </summary>
            /// <param name="encryptedtext">Der zu entschlüsselnde Text.</param>
            /// <returns></returns>
            public static string DecryptData(String encryptedtext)
            {
                byte[] b = Convert.FromBase64String(encryptedtext);
                MemoryStream ms = new MemoryStream();
                CryptoStream decStream = new CryptoStream(ms, TripleDes.CreateDecryptor(), CryptoStreamMode.Write);
                decStream.Write(b, 0, b.Length);
                decStream.FlushFinalBlock();
                return Encoding.Unicode.GetString(ms.ToArray());
            }

            /// <summary>
            /// Verschlüsselt den angegebenen Text Plaintext mittels ToString.
            /// </summary>
            /// <param name="plaintext">Der zu verschlüsselnde Text.</param>
            /// <returns></returns>
            public static string EncryptData(String plaintext)
            {
                byte[] b = Encoding.Unicode.GetBytes(plaintext);
                MemoryStream ms = new MemoryStream();
                CryptoStream encStream = new CryptoStream(ms, TripleDes.CreateEncryptor(), CryptoStreamMode.Write);
                encStream.Write(b, 0, b.Length);
                encStream.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Verschlüsselung nach dem MD5-Verfahren.
        /// Einige Quellen: 
        ///     http://www.codeproject.com/third/RijndaelEnhanced.asp (19.11.2009)
        /// </summary>
        public static class md5
        {
            /// <summary>
            /// Konvertiert den String nach dem md5-Algorithmus.
            /// </summary>
            /// <param name="_val">Der Wert, der konvertiert wird.</param>
            /// <param name="GrossKlein">True behält den alten String (Groß-, Kleinschreibung) bei, bei False wird in Groß konvertiert.</param>
            /// <returns></returns>
            static public string ToMD5(string _val, bool GrossKlein)
            {
                if (!GrossKlein)
                    _val = _val.ToUpper();

                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] ba = (new System.Text.ASCIIEncoding()).GetBytes(_val);
                byte[] bamd5 = md5.ComputeHash(ba);

                _val = "";
                for (int i = 0; i < bamd5.Length; i++)
                {
                    _val = _val + Convert.ToString(bamd5[i], 16).PadLeft(2, '0');
                }

                _val = _val.ToUpper();
                return _val;
            }
        }



        /// <summary>
        /// Verschlüsselt mit der SHA1-Klasse.
        /// </summary>
        public static class SHA1
        {
            private const int _ks = 256;
            private const int _pi = 2;

            private const string _iv = "IV_PLACEHOLDER16", _sv = "SALT_PLACEHOLDER", _pp = "PASSPHRASE_PLACEHOLDER", _ha = "SHA1";

            /// <summary>
            /// Verschlüsselt einen String.
            /// </summary>
            /// <param name="text">Der zu verschlüsselnde String.</param>
            /// <returns>Der verschlüsselte String.</returns>
            public static string Encrypt(String text)
            {
                try
                {
                    byte[] iv = Encoding.ASCII.GetBytes(_iv);
                    byte[] sv = Encoding.ASCII.GetBytes(_sv);
                    byte[] cryptText = Encoding.UTF8.GetBytes(text);

                    PasswordDeriveBytes pwDerBytes = new PasswordDeriveBytes(_pp, sv, _ha, _pi);
                    byte[] keyBytes = pwDerBytes.GetBytes(_ks / 8);

                    RijndaelManaged ryDaMan = new RijndaelManaged();
                    ryDaMan.Mode = CipherMode.CBC;
                    ICryptoTransform transform = ryDaMan.CreateEncryptor(keyBytes, iv);
                    MemoryStream mStre = new MemoryStream();
                    CryptoStream cStre = new CryptoStream(mStre, transform, CryptoStreamMode.Write);
                    cStre.Write(cryptText, 0, cryptText.Length);
                    cStre.FlushFinalBlock();
                    byte[] cipherBytes = mStre.ToArray();
                    mStre.Close();
                    cStre.Close();

                    string cString = Convert.ToBase64String(cipherBytes);
                    return cString;
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine("Fehler! " + e.Message);
                    return null;
                }
            }

            /// <summary>
            /// Verschlüsselt einen String mit einem vorgegebenen Schlüssel.
            /// </summary>
            /// <param name="text">Der zu verschlüsselnde String.</param>
            /// <param name="_CryptKey">Der Schlüssel.</param>
            /// <returns>Der verschlüsselte String.</returns>
            public static string Encrypt(String text, string _CryptKey)
            {
                while (_CryptKey.Length != _iv.Length)
                {
                    _CryptKey = (_CryptKey.Length < _iv.Length) ? (_CryptKey + "@") : (_CryptKey.Substring(0, _CryptKey.Length - 1));
                }

                try
                {
                    byte[] iv = Encoding.ASCII.GetBytes(_CryptKey);
                    byte[] sv = Encoding.ASCII.GetBytes(_sv);
                    byte[] cryptText = Encoding.UTF8.GetBytes(text);

                    PasswordDeriveBytes pwDerBytes = new PasswordDeriveBytes(_pp, sv, _ha, _pi);
                    byte[] keyBytes = pwDerBytes.GetBytes(_ks / 8);

                    RijndaelManaged ryDaMan = new RijndaelManaged();
                    ryDaMan.Mode = CipherMode.CBC;
                    ICryptoTransform transform = ryDaMan.CreateEncryptor(keyBytes, iv);
                    MemoryStream mStre = new MemoryStream();
                    CryptoStream cStre = new CryptoStream(mStre, transform, CryptoStreamMode.Write);
                    cStre.Write(cryptText, 0, cryptText.Length);
                    cStre.FlushFinalBlock();
                    byte[] cipherBytes = mStre.ToArray();
                    mStre.Close();
                    cStre.Close();

                    string cString = Convert.ToBase64String(cipherBytes);
                    return cString;
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine("Fehler! " + e.Message);
                    return null;
                }
            }
            

            /// <summary>
            /// Entschlüsselt einen String.
            /// </summary>
            /// <param name="text_str">Der zu entschlüsselnde String.</param>
            /// <returns>Der entschlüsselte String.</returns>
            public static string Decrypt(String text_str)
            {
                try
                {
                    byte[] iv = Encoding.ASCII.GetBytes(_iv);
                    byte[] sv = Encoding.ASCII.GetBytes(_sv);
                    byte[] cipherBytes = Convert.FromBase64String(text_str);

                    PasswordDeriveBytes pwDerBytes = new PasswordDeriveBytes(_pp, sv, _ha, _pi);
                    byte[] keyBytes = pwDerBytes.GetBytes(_ks / 8);

                    RijndaelManaged ryDaMan = new RijndaelManaged();
                    ryDaMan.Mode = CipherMode.CBC;

                    ICryptoTransform transform = ryDaMan.CreateDecryptor(keyBytes, iv);
                    MemoryStream mStre = new MemoryStream(cipherBytes);
                    CryptoStream cStre = new CryptoStream(mStre, transform, CryptoStreamMode.Read);
                    byte[] plainBytes = new byte[cipherBytes.Length];
                    int dc = cStre.Read(plainBytes, 0, plainBytes.Length);

                    mStre.Close();
                    cStre.Close();
                    string plainStr = Encoding.UTF8.GetString(plainBytes, 0, dc);
                    return plainStr;
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine("Fehler! " + e.Message);
                    return null;
                }
            }

            /// <summary>
            /// Entschlüsselt einen String mit einem vorgegebenen Schlüssel.
            /// </summary>
            /// <param name="text_str">Der zu entschlüsselnde String.</param>
            /// <param name="_CryptKey">Der Schlüssel.</param>
            /// <returns>Der entschlüsselte String.</returns>
            public static string Decrypt(String text_str, string _CryptKey)
            {
                while (_CryptKey.Length != _iv.Length)
                {
                    _CryptKey = (_CryptKey.Length < _iv.Length) ? (_CryptKey + "@") : (_CryptKey.Substring(0, _CryptKey.Length - 1));
                }
                try
                {
                    byte[] iv = Encoding.ASCII.GetBytes(_CryptKey);
                    byte[] sv = Encoding.ASCII.GetBytes(_sv);
                    byte[] cipherBytes = Convert.FromBase64String(text_str);

                    PasswordDeriveBytes pwDerBytes = new PasswordDeriveBytes(_pp, sv, _ha, _pi);
                    byte[] keyBytes = pwDerBytes.GetBytes(_ks / 8);

                    RijndaelManaged ryDaMan = new RijndaelManaged();
                    ryDaMan.Mode = CipherMode.CBC;

                    ICryptoTransform transform = ryDaMan.CreateDecryptor(keyBytes, iv);
                    MemoryStream mStre = new MemoryStream(cipherBytes);
                    CryptoStream cStre = new CryptoStream(mStre, transform, CryptoStreamMode.Read);
                    byte[] plainBytes = new byte[cipherBytes.Length];
                    int dc = cStre.Read(plainBytes, 0, plainBytes.Length);

                    mStre.Close();
                    cStre.Close();
                    string plainStr = Encoding.UTF8.GetString(plainBytes, 0, dc);
                    return plainStr;
                }
                catch (CryptographicException e)
                {
                    Console.WriteLine("Fehler! " + e.Message);
                    return null;
                }
            }


        }




        /// <summary>
        /// Einfache Verschlüsselung auf Basis der Rijndael-Klasse.
        /// </summary>
        public class RijndaelCrypt
        {
            private const int _ks = 256;
            private const string _iv = "IV_PLACEHOLDER16", _sv = "SALT_PLACEHOLDER", _ha = "SHA1";

            /// <summary>
            /// Verschlüsselt einen String mit dem angegebenen Passwort.
            /// </summary>
            /// <param name="_Text">Der String, der verschlüsselt werden soll.</param>
            /// <param name="_pass">Das Passwort.</param>
            /// <returns>Der verschlüsselte String.</returns>
            public static string Encrypt(string _Text, string _pass)
            {
                string Retval = _Text;
                try
                {
                    using (Rijndael TheRijndael = Rijndael.Create())
                    {
                        byte[] _ivBytes = System.Text.ASCIIEncoding.ASCII.GetBytes(_iv);
                        byte[] _passBytes = GetPassByteArray(_pass, _ivBytes);

                        byte[] encrypted = EncryptStringToBytes(_Text, _passBytes, _ivBytes);
                        string s = "";
                        for (int i = 0; i < encrypted.Length; i++)
                        {
                            s += Convert.ToString(encrypted[i], 16).PadLeft(2, '0');
                        }
                        Retval = s;
                    }
                }
                catch { }
                return Retval;
            }

            /// <summary>
            /// Entschlüsselt einen String mit dem angegebenen Passwort.
            /// </summary>
            /// <param name="_Text">Der String, der entschlüsselt werden soll.</param>
            /// <param name="_pass">Das Passwort.</param>
            /// <returns>Der entschlüsselte String.</returns>
            public static string Decrypt(string _Text, string _pass)
            {
                string Retval = _Text;
                try
                {
                    using (Rijndael TheRijndael = Rijndael.Create())
                    {
                        byte[] _ivBytes = System.Text.ASCIIEncoding.ASCII.GetBytes(_iv);
                        byte[] _passBytes = GetPassByteArray(_pass, _ivBytes);

                        byte[] encrypted = new byte[_Text.Length / 2];
                        for (int i = 0; i < encrypted.Length; i++)
                        {
                            encrypted[i] = Convert.ToByte(_Text.Substring(i * 2, 2), 16);
                        }
                        Retval = DecryptStringFromBytes(encrypted, _passBytes, _ivBytes);
                    }
                }
                catch { }

                return Retval;
            }










            private static byte[] GetPassByteArray(string _pass, byte[] _ivBytes)
            {
                byte[] sv = Encoding.ASCII.GetBytes(_sv);

                PasswordDeriveBytes pwDerBytes = new PasswordDeriveBytes(_pass, sv, _ha, 2);
                return pwDerBytes.GetBytes(_ks / 8);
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

                // Create an Rijndael object with the specified key and IV. 
                using (Rijndael TheRijndael = Rijndael.Create())
                {
                    TheRijndael.Key = Key;
                    TheRijndael.IV = IV;

                    // Create an encryptor to perform the stream transform.
                    ICryptoTransform encryptor = TheRijndael.CreateEncryptor(TheRijndael.Key, TheRijndael.IV);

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

                // Create an Rijndael object with the specified key and IV. 
                using (Rijndael TheRijndael = Rijndael.Create())
                {
                    TheRijndael.Key = Key;
                    TheRijndael.IV = IV;

                    // Create a decrytor to perform the stream transform.
                    ICryptoTransform decryptor = TheRijndael.CreateDecryptor(TheRijndael.Key, TheRijndael.IV);

                    // Create the streams used for decryption. 
                    using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }

                }

                return plaintext;

            }



            public RijndaelCrypt()
            {
            }
        }






        /// <summary>
        /// Sicheres Passwort bilden/verifizieren.
        /// 
        /// //sicheres Passwort bilden
        /// string Test = Password.Generate();
        /// 
        /// // Neues Password entspricht minimalen Anforderungen nicht
        /// if (Password.ValidatePassword(Test) == false)
        /// {
        ///     //very unlikely happens, but perhaps you want to be sure
        /// }
        /// else
        /// {
        ///     // Update the password
        /// }
        /// 
        /// </summary>
        public static class Password
        {
            /// <summary>
            /// Minimale Passwortlänge.
            /// </summary>
            private const int _PWDminLength = 6;

            /// <summary>
            /// Anzahl Grossbuchstaben.
            /// </summary>
            private const int _PWDnumUpper = 1;

            /// <summary>
            /// Anzahl Kleinbuchstaben.
            /// </summary>
            private const int _PWDnumLower = 1;

            /// <summary>
            /// Anzahl Ziffern.
            /// </summary>
            private const int _PWDnumNumbers = 2;

            /// <summary>
            /// Anzahl Sonderzeichen.
            /// </summary>
            private const int _PWDnumSpecial = 1;


            /// <summary>Funktion generiert zufällige Passwort</summary>
            /// <returns>Zufällige Passwort</returns>
            public static string Generate()
            {
                // Anzahl Zeichen
                int cnt = 8;
                string strPoss = "axfthnkolsxdfvbhjnztwdse";
                strPoss += "0123456789";
                strPoss += "QSCFTZJMKOPAYDCGBJMLIHZFRSW";
                string ret = "";
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    byte[] buffer = new byte[4];
                    for (int i = 0; i <= cnt; i++)
                    {
                        rng.GetBytes(buffer);
                        int intV = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)strPoss.Length);
                        ret += strPoss.Substring(intV, 1);
                    }
                }
                return ret;
            }

            /// <summary>
            /// Prüft, ob ein PWD-String den Standardanforderungen entspricht.
            /// 1 Grossbuchstabe, 1 Kleinbuchstabe, 6 Zeichen Länge.
            /// </summary>
            /// <param name="_pwd">Der zu prüfende Text.</param>
            /// <returns>True, wenn der Text die angegebenen Anforderungen erfüllt, sonstige False.</returns>
            public static bool ValidatePassword(this string _pwd)
            {
                return ValidatePassword(_pwd, _PWDminLength, _PWDnumUpper, _PWDnumLower, _PWDnumNumbers, _PWDnumSpecial);
            }

            /// <summary>
            /// Prüft, ob ein PWD-String den Standardanforderungen entspricht.
            /// 1 Grossbuchstabe, 1 Kleinbuchstabe, 6 Zeichen Länge.
            /// </summary>
            /// <param name="_pwd">Der zu prüfende Text.</param>
            /// <param name="_ShowMessage">Zeigt eine entsprecdnede MessageBox, wenn das PWD den Anfprderungen nicht entspricht.</param>
            /// <returns>True, wenn der Text die angegebenen Anforderungen erfüllt, sonstige False.</returns>
            public static bool ValidatePassword(this string _pwd, bool _ShowMessage)
            {
                bool b = ValidatePassword(_pwd, _PWDminLength, _PWDnumUpper, _PWDnumLower, _PWDnumNumbers, _PWDnumSpecial);
                if (!b)
                {
                    if (_ShowMessage)
                    {
                        string meldung = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                        meldung += "\nLänge: " + _PWDminLength.ToString();
                        meldung += "\nAnzahl Großbuchstaben: " + _PWDnumUpper;
                        meldung += "\nAnzahl Kleinbuchstaben: " + _PWDnumLower;
                        meldung += "\nAnzahl Ziffern: " + _PWDnumNumbers;
                        meldung += "\nAnzahl Sonderzeichen: " + _PWDnumSpecial;

                        MessageBox.Show(meldung, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                return b;
            }

            /// <summary>
            /// Prüft, ob ein PWD String den angegebenen Anforderungen entsprricht.
            /// </summary>
            /// <param name="_pwd">Der zu prüfende Text.</param>
            /// <param name="minLength">Minimale PWD-Länge.</param>
            /// <param name="numUpper">Minimale Anzahl an Großbuchstaben.</param>
            /// <param name="numLower">Minimale Anzahl an Kleinbuchstaben.</param>
            /// <param name="numNumbers">Minimale Anzahl an Ziffern.</param>
            /// <param name="numSpecial">Minimale Anzahl an Sonderzeichen.</param>
            /// <returns>True, wenn der Text die angegebenen Anforderungen erfüllt, sonstige False.</returns>
            public static bool ValidatePassword(this string _pwd, int minLength, int numUpper, int numLower, int numNumbers, int numSpecial)
            {
                var upper = new Regex("[A-Z]");
                var lower = new Regex("[a-z]");
                var number = new Regex("[0-9]");
                var special = new Regex(@"[^a-zA-Z0-9]");

                if (_pwd.Length < minLength)
                {
                    return false;
                }
                if (upper.Matches(_pwd).Count < numUpper)
                {
                    return false;
                }
                if (lower.Matches(_pwd).Count < numLower)
                {
                    return false;
                } 
                if (number.Matches(_pwd).Count < numNumbers)
                {
                    return false;
                } 
                if (special.Matches(_pwd).Count < numSpecial)
                {
                    return false;
                }
                
                return true;
            }

            /// <summary>
            /// Prüft, ob ein PWD String den angegebenen Anforderungen entsprricht.
            /// </summary>
            /// <param name="_pwd">Der zu prüfende Text.</param>
            /// <param name="minLength">Minimale PWD-Länge.</param>
            /// <param name="numUpper">Minimale Anzahl an Großbuchstaben.</param>
            /// <param name="numLower">Minimale Anzahl an Kleinbuchstaben.</param>
            /// <param name="numNumbers">Minimale Anzahl an Ziffern.</param>
            /// <param name="numSpecial">Minimale Anzahl an Sonderzeichen.</param>
            /// <param name="_ShowMessage">Zeigt eine entsprecdnede MessageBox, wenn das PWD den Anfprderungen nicht entspricht.</param>
            /// <returns>True, wenn der Text die angegebenen Anforderungen erfüllt, sonstige False.</returns>
            public static bool ValidatePassword(this string _pwd, int minLength, int numUpper, int numLower, int numNumbers, int numSpecial, bool _ShowMessage)
            {
                bool b = ValidatePassword(_pwd, minLength, numUpper, numLower, numNumbers, numSpecial);
                if (!b)
                {
                    if (_ShowMessage)
                    {
                        string meldung = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                        meldung += "\nLänge: " + minLength.ToString();
                        meldung += "\nAnzahl Großbuchstaben: " + numUpper;
                        meldung += "\nAnzahl Kleinbuchstaben: " + numLower;
                        meldung += "\nAnzahl Ziffern: " + numNumbers;
                        meldung += "\nAnzahl Sonderzeichen: " + numSpecial;

                        MessageBox.Show(meldung, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                return b;
            }
        }
    }
}
