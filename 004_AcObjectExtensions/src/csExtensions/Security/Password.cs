/*
 * Generates random passwords and checks strings against minimum counts of length, uppercase
 * letters, lowercase letters, digits and other characters. Generate draws each character's index
 * from a cryptographic random source. All ValidatePassword overloads end in the six-argument
 * version, which counts regex matches. The overloads with a bool flag also show a German message
 * box that lists the required counts when the check fails.
 */
using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace csExtensions.Security
{
    internal static class Password
    {
        #region Variablen für das Passwort

        /// <summary>
        /// These constants only feed the message text of the two-argument overload, while its check
        /// passes the literal values 6, 1, 1, 2, 1, so the two must be changed together.
        /// </summary>
        private const int _PWDminLength = 6;
        private const int _PWDnumUpper = 1;
        private const int _PWDnumLower = 1;
        private const int _PWDnumNumbers = 2;
        private const int _PWDnumSpecial = 1;

        #endregion

        internal static string Generate()
        {
            int PasswordLength = 8;
            String _allowedChars = "axfthnkolsxdfvbhjnztwdse";
            _allowedChars += "0123456789";
            _allowedChars += "QSCFTZJMKOPAYDCGBJMLIHZFRSW";
            String sPassword = "";

            using (RNGCryptoServiceProvider randNum = new RNGCryptoServiceProvider())
            {
                byte[] randomBytes = new byte[4];

                // The bound is inclusive, so the loop runs nine times and the password has nine
                // characters.
                for (int i = 0; i <= PasswordLength; i++)
                {
                    randNum.GetBytes(randomBytes);
                    // Four random bytes are read as an unsigned 32-bit value, and the remainder
                    // keeps the index inside the 61-character alphabet. For example, a value of
                    // 100 gives 100 % 61 = 39.
                    int index = (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)_allowedChars.Length);
                    sPassword = sPassword + _allowedChars.Substring(index, 1);
                }
            }

            return sPassword;
        }

        internal static bool ValidatePassword (this string _pwd)
        { // new Password parameters 
            return ValidatePassword(_pwd, 6, 1, 1, 2, 1);
        }

        internal static bool ValidatePassword(this string _pwd, bool _ShowMessage)
        {
            // Uses the same literal requirements as the parameterless overload, so the message
            // built from the constants describes this check.
            bool _isOK = ValidatePassword(_pwd, 6, 1, 1, 2, 1);

            if (!_isOK)
            {
                if (_ShowMessage)
                {
                    string _mes = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                    _mes += "\n" + "Länge: " + _PWDminLength.ToString();
                    _mes += "Anzahl Großbuchstaben: " + _PWDnumUpper.ToString();
                    _mes += "Anzahl Kleinbuchstaben: " + _PWDnumLower.ToString();
                    _mes += "Anzahl Ziffern: " + _PWDnumNumbers.ToString();
                    _mes += "Anzahl Sonderzeichen: " + _PWDnumSpecial.ToString();
                    System.Windows.Forms.MessageBox.Show(_mes, "Fehler", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }

            return _isOK;
        }

        /// <summary>
        /// Each pattern matches a single character, so the match count is the number of such
        /// characters. The special class is everything outside ASCII letters and digits, so spaces
        /// and umlauts count as special. A null string throws at the length check.
        /// </summary>
        internal static bool ValidatePassword(this string _pwd, int minLength, int numUpper, int numLower, int numNumbers, int numSpecial)
        { // Handle requirements for passwords 

            // UPPERCASE, lowerCase, 12354 numbers, and SPECIALS 
            Regex upper = new Regex("[A-Z]");
            Regex lower = new Regex("[a-z]");
            Regex number = new Regex("[0-9]");
            Regex special = new Regex("[^a-zA-Z0-9]"); 

            // Check the length 
            if (_pwd.Length < minLength) return false;
            // Check for minimum number of occurrences. 
            if (upper.Matches(_pwd).Count < numUpper) return false;
            // Checks stop at the first unmet requirement. For example, "abcDE12" passes length 7,
            // 2 upper, 3 lower and 2 digits, then fails here on 0 specials.
            if (lower.Matches(_pwd).Count < numLower) return false;
            if (number.Matches(_pwd).Count < numNumbers) return false;
            if (special.Matches(_pwd).Count < numSpecial) return false; 

            // Passed all checks 
            return true; 
        }

        /// <summary>
        /// Same check as above, but the failure message reports the requirements passed in rather
        /// than the class constants.
        /// </summary>
        internal static bool ValidatePassword(this string _pwd, int minLength, int numUpper, int numLower, int numNumbers, int numSpecial, bool _ShowMessage)
        { // Handle requirements for passwords 

            // UPPERCASE, lowerCase, 12354 numbers, and SPECIALS 
            bool _isOK = ValidatePassword(_pwd,minLength,numUpper,numLower,numNumbers,numSpecial);

                if (!_isOK)
                {
                    if (_ShowMessage)
                    {
                        string _mes = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                        _mes += "\n" + "Länge: " + minLength.ToString();
                        _mes += "Anzahl Großbuchstaben: " + numUpper.ToString();
                        _mes += "Anzahl Kleinbuchstaben: " + numLower.ToString();
                        _mes += "Anzahl Ziffern: " + numNumbers.ToString();
                        _mes += "Anzahl Sonderzeichen: " + numSpecial.ToString();
                        System.Windows.Forms.MessageBox.Show(_mes, "Fehler", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }

            return _isOK; 
        }
    }
}
