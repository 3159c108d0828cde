/*
 * Provides string helpers for reversible encryption, hashing, password generation and password
 * checking, each exposed as static methods that take and return strings. simple3des round-trips
 * text through a shared TripleDES provider and Base64. md5 turns text into an uppercase hex
 * digest. SHA1 and RijndaelCrypt both run Rijndael in CBC mode with a key derived by
 * PasswordDeriveBytes from a salt and SHA1. SHA1 returns Base64, while RijndaelCrypt returns hex
 * and gives back its input unchanged on failure. Password builds random strings from a fixed
 * alphabet and counts character classes with regexes, optionally reporting a failure in a WinForms
 * message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace csExtensions.Security
{
    /// <summary>
    /// Encrypts and decrypts through one provider instance held for the lifetime of the process.
    /// </summary>
    public static class simple3des
    {
        /// <summary>
        /// Neither method sets a key or IV, so both use the ones the provider generates for itself.
        /// Text from EncryptData can therefore be read back only through this same instance, in the
        /// same process.
        /// </summary>
        private static TripleDESCryptoServiceProvider TripleDes = new TripleDESCryptoServiceProvider();

        /// <summary>
        /// Decrypts a Base64 string with the TripleDES provider
        /// </summary>
        /// <param name="encryptedtext">CryptedText</param>
        /// <returns>UnCrypted Text</returns>
        public static string DecryptData(string encryptedtext)
        {
            //encrypted string to byte[]
            byte[] encryptedBytes = Convert.FromBase64String(encryptedtext);

            //Create a memory stream, and a CryptoStream, and pass the
            //DES object for the decryptor
            MemoryStream oMemStrm = new MemoryStream();
            // In write mode the decryptor pushes plaintext into oMemStrm as ciphertext is written.
            // A Base64 string that is not valid throws FormatException before this point.
            CryptoStream oCryptStrm = new CryptoStream(oMemStrm, TripleDes.CreateDecryptor(), CryptoStreamMode.Write);

            //Write the byte array to the crypto stream and flush it
            oCryptStrm.Write(encryptedBytes, 0, encryptedBytes.Length);
            // Processes the last block and strips its padding. Without this call oMemStrm would be
            // missing the final bytes, and wrong or truncated input surfaces here as a
            // CryptographicException.
            oCryptStrm.FlushFinalBlock();

            //get the decrypted data out of the crypto stream
            return ASCIIEncoding.Unicode.GetString(oMemStrm.ToArray());
        }

        /// <summary>
        /// Encrypts a string with the TripleDES provider
        /// </summary>
        /// <param name="plaintext">Plain Text</param>
        /// <returns>Crypted Text</returns>
        public static string EncryptData(string plaintext)
        {
            //plain string to byte[]
            byte[] plaintextBytes = ASCIIEncoding.Unicode.GetBytes(plaintext);
            // Unicode here is UTF-16, two bytes per character, so DecryptData must decode with the
            // same encoding to get the text back.
            MemoryStream oMemStrm = new MemoryStream();
            CryptoStream oCryptStrm = new CryptoStream(oMemStrm, TripleDes.CreateEncryptor(), CryptoStreamMode.Write);

            //Write the byte array to the crypto stream and flush it
            oCryptStrm.Write(plaintextBytes, 0, plaintextBytes.Length);
            // Writes the padded final block. ToArray is read only after this, so the Base64 result
            // holds the complete ciphertext.
            oCryptStrm.FlushFinalBlock();

            //get the encrypted data out of the crypto stream
            return Convert.ToBase64String(oMemStrm.ToArray());
        }

    }

    /// <summary>
    /// Hashes a string with MD5 and returns 32 uppercase hex characters, one pair for each of the
    /// 16 hash bytes.
    /// </summary>
    public static class md5
    {
        /// <summary>
        /// string-Variable to crypt (toupper = standard, 
        /// grossklein = wether upper- and lowercase should count or not)
        /// </summary>
        /// <returns>string</returns>
        public static string ToMD5(string _val, bool GrossKlein)
        {
            // When GrossKlein is false, case is folded first, so "abc" and "ABC" give the same
            // digest. A null _val throws NullReferenceException here or in GetBytes.
            if (GrossKlein == false)
            {
                _val = _val.ToUpper();
            }
            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            // ASCII encoding maps every non-ASCII character to '?', so for example "ä" and "ö"
            // hash identically.
            byte[] _enVal = new ASCIIEncoding().GetBytes(_val);
            byte[] _hVal = hashProvider.ComputeHash(_enVal);
            _val = "";
            for (int i = 0; i < _hVal.Length; i++)
            {
                // Each byte becomes lowercase hex, padded to two digits. For example, 10 gives
                // "a", then "0a", and the ToUpper below turns it into "0A".
                _val += Convert.ToString(_hVal[i], 16).PadLeft(2, '0');
            }
            _val = _val.ToUpper();
            return _val;
        }
    }

    /// <summary>
    /// AES encoded crypting supports 256bits
    /// </summary>
    public static class SHA1
    {
        /// <summary>
        /// Despite the class name, encryption is Rijndael in CBC mode. SHA1 is only the hash
        /// PasswordDeriveBytes uses to derive the key. _ks / 8 asks for 32 key bytes, and _pi is
        /// the derivation iteration count.
        /// </summary>
        private const int _ks = 256; // available: 128, 192, 256
        private const int _pi = 2; //Attempts

        /// <summary>
        /// Used as the IV after ASCII encoding, so its byte length must match the 16-byte Rijndael
        /// block size. The keyed overloads pad or trim their key to this length for the same
        /// reason.
        /// </summary>
        private const string _iv = "IV_PLACEHOLDER16"; // Initial vector (16-Bytes) 
        private const string _sv = "SALT_PLACEHOLDER"; // salt
        private const string _pp = "PASSPHRASE_PLACEHOLDER"; // Passphrase

        private const string _ha = "SHA1";

        #region Encrypt
        /// <summary>
        /// Encrypt some Text
        /// </summary>
        /// <param name="text"></param>
        /// <returns>Returns an encrypted Base64 string</returns>
        public static string Encrypt(string text)
        {
            // Only CryptographicException is caught and turned into a null return. Other
            // exceptions, such as ArgumentNullException for null text, propagate to the caller.
            try
            {
                byte[] _iv_byte = Encoding.ASCII.GetBytes(_iv);
                byte[] _sv_byte = Encoding.ASCII.GetBytes(_sv);
                byte[] string_byte = UTF8Encoding.UTF8.GetBytes(text);

                // The key always comes from the fixed passphrase _pp and salt _sv, so every call
                // derives the same 32-byte key.
                PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, _sv_byte, _ha, _pi);

                byte[] _key_byte = password.GetBytes(_ks / 8);
                RijndaelManaged manage = new RijndaelManaged();
                manage.Mode = CipherMode.CBC;
                // CreateEncryptor takes the key and IV directly, so the instance's own generated
                // key is never used.
                ICryptoTransform crypto = manage.CreateEncryptor(_key_byte, _iv_byte);

                MemoryStream mem_ENC = new MemoryStream();
                CryptoStream cryp_ENC = new CryptoStream(mem_ENC, crypto, CryptoStreamMode.Write);

                cryp_ENC.Write(string_byte, 0, string_byte.Length);
                cryp_ENC.FlushFinalBlock();
                // ToArray is taken after FlushFinalBlock and before the streams are closed, so the
                // padded last block is included.
                byte[] mem_byte = mem_ENC.ToArray();
                mem_ENC.Close();
                cryp_ENC.Close();
                string result = Convert.ToBase64String(mem_byte);
                return result;
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Encrypt some Text
        /// </summary>
        /// <param name="text"></param>
        /// <param name="_CryptKey"></param>
        /// <returns>Returns an encrypted Base64 string</returns>
        public static string Encrypt(string text, string _CryptKey)
        {
            // _CryptKey is padded with '@' or trimmed from the end until it is exactly as long as
            // _iv. With a 16-character _iv, "secret" gains ten '@' and a 20-character key loses
            // its last four characters. A null _CryptKey throws NullReferenceException outside the
            // try.
            while (_CryptKey.Length != (_iv.Length))
            {
                _CryptKey = _CryptKey.Length < _iv.Length ? _CryptKey + "@" : _CryptKey.Substring(0, _CryptKey.Length - 1);
            }
            try
            {
                // The adjusted _CryptKey replaces only the IV. The AES key is still derived from
                // _pp, so Decrypt must be called with the same _CryptKey to restore the text.
                byte[] _iv_byte = Encoding.ASCII.GetBytes(_CryptKey);
                byte[] _sv_byte = Encoding.ASCII.GetBytes(_sv);
                byte[] string_byte = UTF8Encoding.UTF8.GetBytes(text);

                PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, _sv_byte, _ha, _pi);
                byte[] _key_byte = password.GetBytes(_ks / 8);
                RijndaelManaged manage = new RijndaelManaged();
                manage.Mode = CipherMode.CBC;
                ICryptoTransform crypto = manage.CreateEncryptor(_key_byte, _iv_byte);
                MemoryStream mem_ENC = new MemoryStream();
                CryptoStream cryp_ENC = new CryptoStream(mem_ENC, crypto, CryptoStreamMode.Write);

                cryp_ENC.Write(string_byte, 0, string_byte.Length);
                cryp_ENC.FlushFinalBlock();
                byte[] mem_byte = mem_ENC.ToArray();
                mem_ENC.Close();
                cryp_ENC.Close();
                string result = Convert.ToBase64String(mem_byte);
                return result;
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }
        #endregion

        #region decopt
        /// <summary>
        /// Decrypt a text to decrypt
        /// </summary>
        /// <param name="text_str"></param>
        /// <returns>Returns the decrypted text (from a byte array)</returns>
        public static string Decrypt(string text_str)
        {
            // Reverses the parameterless Encrypt. Invalid Base64 throws FormatException, which is
            // not caught here.
            try
            {
                byte[] _iv_byte = Encoding.ASCII.GetBytes(_iv);
                byte[] _sv_byte = Encoding.ASCII.GetBytes(_sv);
                byte[] text_byte = Convert.FromBase64String(text_str);

                PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, _sv_byte, _ha, _pi);

                byte[] _key_byte = password.GetBytes(_ks / 8);
                RijndaelManaged manage = new RijndaelManaged();
                manage.Mode = CipherMode.CBC;
                ICryptoTransform crypto = manage.CreateDecryptor(_key_byte, _iv_byte);

                MemoryStream mem_DEC = new MemoryStream(text_byte);
                CryptoStream cryp_DEC = new CryptoStream(mem_DEC, crypto, CryptoStreamMode.Read);

                // Padded CBC plaintext is never longer than its ciphertext, so a buffer of
                // text_byte.Length bytes can hold the result.
                byte[] byte_res = new byte[text_byte.Length];
                // Only the byte_size bytes that Read reports are decoded below. The unused tail of
                // byte_res is ignored.
                int byte_size = cryp_DEC.Read(byte_res, 0, byte_res.Length);
                mem_DEC.Close();
                cryp_DEC.Close();
                string result = UTF8Encoding.UTF8.GetString(byte_res, 0, byte_size);
                return result;
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Decrypt a text to decrypt
        /// </summary>
        /// <param name="text_str"></param>
        /// <param name="_CryptKey"></param>
        /// <returns>Returns the decrypted text (from a byte array)</returns>
        public static string Decrypt(string text_str, string _CryptKey)
        {
            // Applies the same '@' padding or trimming as the keyed Encrypt, so equal input keys
            // give the same IV on both sides.
            while (_CryptKey.Length != (_iv.Length))
            {
                _CryptKey = _CryptKey.Length < _iv.Length ? _CryptKey + "@" : _CryptKey.Substring(0, _CryptKey.Length - 1);
            }
            try
            {
                // The padded key is used as the IV. A different _CryptKey from the one given to
                // Encrypt corrupts the first block of plaintext rather than failing outright.
                byte[] _iv_byte = Encoding.ASCII.GetBytes(_CryptKey);
                byte[] _sv_byte = Encoding.ASCII.GetBytes(_sv);
                byte[] text_byte = Convert.FromBase64String(text_str);

                PasswordDeriveBytes password = new PasswordDeriveBytes(_pp, _sv_byte, _ha, _pi);

                byte[] _key_byte = password.GetBytes(_ks / 8);
                RijndaelManaged manage = new RijndaelManaged();
                manage.Mode = CipherMode.CBC;
                ICryptoTransform crypto = manage.CreateDecryptor(_key_byte, _iv_byte);

                MemoryStream mem_DEC = new MemoryStream(text_byte);
                CryptoStream cryp_DEC = new CryptoStream(mem_DEC, crypto, CryptoStreamMode.Read);

                byte[] byte_res = new byte[text_byte.Length];
                int byte_size = cryp_DEC.Read(byte_res, 0, byte_res.Length);
                mem_DEC.Close();
                cryp_DEC.Close();
                string result = UTF8Encoding.UTF8.GetString(byte_res, 0, byte_size);
                return result;
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// AES encoded crypting supports 256bits
    /// </summary>
    public class RijndaelCrypt
    {
        /// <summary>
        /// Unlike SHA1, the key comes from the caller's password, while the salt and IV are fixed.
        /// Ciphertext is exchanged as a hex string.
        /// </summary>
        private const int _ks = 256; // available: 128, 192, 256

        private const string _iv = "IV_PLACEHOLDER16"; // Initial vector (16-Bytes) 
        private const string _sv = "SALT_PLACEHOLDER"; // salt

        private const string _ha = "SHA1";


        public static string Encrypt(string _Text, string _pass)
        {
            // retval starts as the input, and the bare catch swallows every exception. On any
            // failure, including empty text that EncryptStringToBytes rejects, the caller gets
            // back its own text.
            string retval=_Text;
            try
            {
                using (Rijndael rijAlg = Rijndael.Create())
                {
                    byte[] iv = Encoding.ASCII.GetBytes(_iv);
                    byte[] key = GetPassByteArray(_pass, iv);

                    byte[] encrypted = EncryptStringToBytes(_Text, key, iv);
                    string retval_str = "";
                    for (int i = 0; i < encrypted.Length; i++)
                    {
                        // Each byte is written as two lowercase hex digits, so the output is twice
                        // as long as the ciphertext. For example, 16 cipher bytes give 32
                        // characters.
                        retval_str += Convert.ToString(encrypted[i], 16).PadLeft(2, '0');
                    }
                    retval=retval_str;
                }
            }
            catch { }
            return retval;
        }
        /// <summary>
        /// Reverses Encrypt with the same password. Malformed hex, an empty string or a wrong
        /// password all throw inside the try, so _Text is returned unchanged.
        /// </summary>
        public static string Decrypt(string _Text, string _pass)
        {
            string retval = _Text;
            try
            {
                using (Rijndael rijAlg = Rijndael.Create())
                {
                    byte[] iv = Encoding.ASCII.GetBytes(_iv);
                    byte[] key= GetPassByteArray(_pass,iv);
					
					// Reads the text as hex pairs. Integer division drops a trailing odd
					// character, so "abc" yields one byte, 0xAB.
					byte[] _ba = new byte[_Text.Length / 2];
					for (int i = 0; i < _ba.Length; i++)
					{
						_ba[i] = Convert.ToByte(_Text.Substring(i * 2, 2), 16);
					}
					
					retval =  DecryptStringFromBytes(_ba, key, iv);
                }
            }
            catch { }
            return retval;
        }

        /// <summary>
        /// Derives a 32-byte key from _pass with salt _sv, SHA1 and two iterations. The same
        /// password always gives the same key.
        /// </summary>
        private static byte[] GetPassByteArray(string _pass, byte[] _ivBytes)
        {
            byte[] _sv_byte = Encoding.ASCII.GetBytes(_sv);
            PasswordDeriveBytes password = new PasswordDeriveBytes(_pass, _sv_byte, _ha, 2);
            return password.GetBytes(_ks / 8);
        }

        private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Rejects null or empty input before any stream is created. Encrypt catches these
            // exceptions and returns its input.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");
            byte[] encrypted;
            using (Rijndael rijAlg = Rijndael.Create())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream((Stream)msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // The writer encodes the text as UTF-8. Disposing it closes the crypto
                        // stream, which writes the final padded block.
                        using (var swEncrypt = new StreamWriter((Stream)csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        // Read after the writer's disposal so the final block is present.
                        // MemoryStream.ToArray still works after the stream has been closed.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            return encrypted;
        }

        /// <summary>
        /// Mirrors EncryptStringToBytes. A wrong key or damaged bytes usually throw
        /// CryptographicException on padding, which Decrypt swallows.
        /// </summary>
        private static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");
            string plaintext = null;
            using (Rijndael rijAlg = Rijndael.Create())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                using (MemoryStream swDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream msDecrypt = new CryptoStream((Stream)swDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // ReadToEnd decodes as UTF-8 by default, matching the writer used in
                        // EncryptStringToBytes.
                        using (var srDecrypt = new StreamReader((Stream)msDecrypt))
                        {
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }
    }
    
    /// <summary>
    /// The constants define the default policy: at least six characters, one uppercase, one
    /// lowercase, two digits and one special character.
    /// </summary>
    public static class Password
    {
        private const int _PWDminLength = 6;
        private const int _PWDnumUpper = 1;
        private const int _PWDnumLower = 1;
        private const int _PWDnumNumbers = 2;
        private const int _PWDnumSpecial = 1;
        public static string Generate()
        {
            // The loop runs for i from 0 through _anz inclusive, so nine characters are produced.
            int _anz = 8;
            // The pool holds only letters and digits, and some letters appear more than once.
            string _check = "axfthnkolsxdfvbhjnztwdse";
            _check += "0123456789";
            _check += "QSCFTZJMKOPAYDCGBJMLIHZFRSW";
            string retval = "";
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i <= _anz; i++)
                {
                    rng.GetBytes(buffer);
                    // Maps a random 32-bit value onto the pool by taking the remainder of dividing
                    // it by the pool length.
                    int _idx = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)_check.Length);
                    retval += _check.Substring(_idx, 1);
                }
            }
            return retval;
        }
        /// <summary>
        /// Validate a password (Minimum a 6 characters length string)
        /// </summary>
        /// <returns>True if good password</returns>
        public static bool ValidatePassword(this string _pwd)
        {
            // Extension form using the default policy constants. A null string throws
            // NullReferenceException on the length check.
            return ValidatePassword(_pwd, _PWDminLength, _PWDnumUpper, _PWDnumLower, _PWDnumNumbers, _PWDnumSpecial);
        }
        /// <summary>
        ///  Validate a password (Minimum a 6 characters length string)
        /// </summary>
        public static bool ValidatePassword(this string _pwd, bool _ShowMessage)
        {
            // The message box lists the required length and counts. It appears only when
            // validation fails and _ShowMessage is true, and it blocks until the user dismisses
            // it.
            bool retval = ValidatePassword(_pwd, _PWDminLength, _PWDnumUpper, _PWDnumLower, _PWDnumNumbers, _PWDnumSpecial);
            if (!retval)
            {
                if (_ShowMessage)
                {
                    string str = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                    str += "\nLänge: " + _PWDminLength.ToString();
                    str += "\nAnzahl Großbuchstaben: " + _PWDnumUpper.ToString();
                    str += "\nAnzahl Kleinbuchstaben: " + _PWDnumLower.ToString();
                    str += "\nAnzahl Ziffern: " + _PWDnumNumbers.ToString();
                    str += "\nAnzahl Sonderzeichen: " + _PWDnumSpecial.ToString();
                    MessageBox.Show(str, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return retval;
        }
        /// <summary>
        /// Validate a password (Minimum a 6 characters length string)
        /// </summary>
        public static bool ValidatePassword(this string _pwd, int minLength, int numUpper, int numLower, int numNumbers, int numSpecial)
        {
            // Each regex counts one character class over the whole string.
            Regex upper = new Regex("[A-Z]");
            Regex lower = new Regex("[a-z]");
            Regex number = new Regex("[0-9]");
            // Anything that is not an ASCII letter or digit counts as special, including spaces
            // and letters such as "ä".
            Regex special = new Regex("[^a-zA-Z0-9]");
            // Check for minimum length.
            if (_pwd.Length < minLength)
            {
                // Checks run in order, and the first unmet requirement returns false. "Abc12!"
                // passes the defaults, while "Abcde1!" fails on having only one digit. A
                // requirement of zero always passes its check.
                return false;
            }

            // Check for uppercase letters.
            if (upper.Matches(_pwd).Count < numUpper)
            {
                return false;
            }

            // Check for lowercase letters.
            if (lower.Matches(_pwd).Count < numLower)
            {
                return false;
            }

            // Check for numbers.
            if (number.Matches(_pwd).Count < numNumbers)
            {
                return false;
            }

            // Check for special (non alpha numeric) characters.
            if (special.Matches(_pwd).Count < numSpecial)
            {
                return false;
            }

            // Characters are sufficiently complex, return true.
            return true;
        }
        /// <summary>
        /// Validate a password (Minimum a 6 characters length string)
        /// </summary>
        public static bool ValidatePassword(this string _pwd, int minLength, int numUpper, int numLower, int numNumbers, int numSpecial, bool _ShowMessage)
        {
            // Same as the two-argument message overload, but the message shows the caller's limits
            // instead of the defaults.
            bool retval = ValidatePassword(_pwd, minLength, numUpper, numLower, numNumbers, numSpecial);
            if (!retval)
            {
                if (_ShowMessage)
                {
                    string str = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                    str += "\nLänge: " + minLength.ToString();
                    str += "\nAnzahl Großbuchstaben: " + numUpper.ToString();
                    str += "\nAnzahl Kleinbuchstaben: " + numLower.ToString();
                    str += "\nAnzahl Ziffern: " + numNumbers.ToString();
                    str += "\nAnzahl Sonderzeichen: " + numSpecial.ToString();
                    MessageBox.Show(str, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return retval;
        }
    }
}
