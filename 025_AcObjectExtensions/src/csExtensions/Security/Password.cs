using System;
using System.CodeDom.Compiler;
using System.Data;
using System.IO; // für Datei Object
using System.Linq;
using System.Management; // Für den Datenträger Object ID
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace csExtensions.Security
{
    /// <summary>
    /// Generates random passwords and checks passwords against minimum counts per character class.
    /// </summary>
    static class Password
    {
        /// <summary>
        /// Defaults used by the overloads without explicit limits and listed in their error
        /// message, so changing one changes both.
        /// </summary>
        private const int _PWDminLength = 6;
        private const int _PWDnumUpper = 1;
        private const int _PWDnumLower = 1;
        private const int _PWDnumNumbers = 2;
        private const int _PWDnumSpecial = 1;
        internal static string Generate()
        {
        //    '*********************************************************************
        // 
        // Passwort erzeugen
        // 
        // *********************************************************************

            int PW_LYZENG;
            string PW_strEingabe;
            int PW_numZufall;
            string PW_neuesZeichen;
            string strZeichen;

            PW_LYZENG = 8;	// Länge des zu erzeugenden Passworts, wird normalerweise
							// per Parameter übergeben, 8 Zeichen sind der Standard

            PW_strEingabe = "axfthnkolsxdfvbhjnztwdse";	// Kleine Buchstaben
            PW_strEingabe += "0123456789";				// Zahlen
            PW_strEingabe += "QSCFTZJMKOPAYDCGBJMLIHZFRSW";	// Große Buchstaben


            strZeichen = "";

            // Four random bytes give one unsigned 32-bit value per character.
            byte[] randomBytes = new byte[4];
            using (RNGCryptoServiceProvider ran = new RNGCryptoServiceProvider())
            {
                for (int i = 0; i <= PW_LYZENG; i++)
                {
                    ran.GetBytes(randomBytes);
                    // Reduces the random value to an index into the pool. The pool holds 24 + 10 +
                    // 27 = 61 characters, so the index lies in 0..60.
                    PW_numZufall = (int)(BitConverter.ToUInt32(randomBytes, 0) % (uint)PW_strEingabe.Length);	// eine zufällige Zahl erzeugen
                    PW_neuesZeichen = PW_strEingabe.Substring(PW_numZufall, 1);
                    strZeichen += PW_neuesZeichen;
                }
            }
            return strZeichen;
        }

        /// <summary>
        /// Kennwort auf Passwort-Richtlinien prüfen
        /// https://code.msdn.microsoft.com/Erstellen-Benutzersteuerung-aa3e341d
        /// </summary>
        /// <param name="_pwd">Eingabe-Kennwort</param>
        /// <returns>Rückgabewert: True, wenn alle Richtlinien eingehalten werden, sonst False</returns>
        internal static bool ValidatePassword(this string _pwd)
        {
            return ValidatePassword(_pwd, _PWDminLength, _PWDnumUpper, _PWDnumLower, _PWDnumNumbers, _PWDnumSpecial);
        }
        /// <summary>
        /// Kennwort auf Passwort-Richtlinien prüfen
        /// https://code.msdn.microsoft.com/Erstellen-Benutzersteuerung-aa3e341d
        /// </summary>
        /// <param name="_pwd">Eingabe-Kennwort</param>
        /// <param name="_ShowMessage">ob eine Fehlermeldung ausgegeben werden soll (True)</param>
        /// <returns>Rückgabewert: True, wenn alle Richtlinien eingehalten werden, sonst False</returns>
        internal static bool ValidatePassword(this string _pwd,bool _ShowMessage)
        {
            // Validates against the class defaults, which the message below lists as well.
            bool ret = ValidatePassword(_pwd);
            if (ret == false)
            {
                if (_ShowMessage == true)
                {
                    // The message shows the required minima, not which rule failed.
                    string info = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                    info += "\nLänge: " + _PWDminLength.ToString();
                    info += "\nAnzahl Großbuchstaben: " + _PWDnumUpper.ToString();
                    info += "\nAnzahl Kleinbuchstaben: " + _PWDnumLower.ToString();
                    info += "\nAnzahl Ziffern: " + _PWDnumNumbers.ToString();
                    info += "\nAnzahl Sonderzeichen: " + _PWDnumSpecial.ToString();

                    MessageBox.Show(info, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            return ret;
        }
        /// <summary>
        /// Kennwort auf Passwort-Richtlinien prüfen
        /// https://code.msdn.microsoft.com/Erstellen-Benutzersteuerung-aa3e341d
        /// </summary>
        /// <param name="_pwd">Eingabe-Kennwort</param>
        /// <param name="minLength">Mindest-Länge</param>
        /// <param name="numUpper">min. Großbuchstaben</param>
        /// <param name="numLower">min. Kleinbuchstaben</param>
        /// <param name="numNumbers">min. Zahlen</param>
        /// <param name="numSpecial">min. Sonderzeichen</param>
        /// <returns>Rückgabewert: True, wenn alle Richtlinien eingehalten werden, sonst False</returns>
        internal static bool ValidatePassword(this string _pwd,int minLength, int numUpper, int numLower, int numNumbers, int numSpecial)
        {
            // Replace [A-Z] with \p{Lu}, to allow for Unicode uppercase letter.
            var upper = new Regex("[A-Z]");
            // Replace [a-z] with \p{Ll}, to allow for Unicode lowercase letters.
            var lower = new Regex("[a-z]");
            var number = new Regex("[0-9]");
            // Special is "none of the above".
            var special = new Regex("[^a-zA-Z0-9]");
            // A null password throws here instead of returning false. The checks stop at the first
            // unmet minimum.
            if (_pwd.Length < minLength)
            {
                return false;
            }
            // Only ASCII A-Z count as upper case and only a-z as lower case.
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
            // Anything that is not an ASCII letter or digit counts as special, including umlauts
            // and spaces. With the defaults, "Abcd12!" (length 7, 1 upper, 3 lower, 2 digits, 1
            // special) passes, and "Abcde1!" fails because it has only one digit.
            if (special.Matches(_pwd).Count < numSpecial)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Kennwort auf Passwort-Richtlinien prüfen
        /// https://code.msdn.microsoft.com/Erstellen-Benutzersteuerung-aa3e341d
        /// </summary>
        /// <param name="_pwd">Eingabe-Kennwort</param>
        /// <param name="minLength">Mindest-Länge</param>
        /// <param name="numUpper">min. Großbuchstaben</param>
        /// <param name="numLower">min. Kleinbuchstaben</param>
        /// <param name="numNumbers">min. Zahlen</param>
        /// <param name="numSpecial">min. Sonderzeichen</param>
        /// <param name="_ShowMessage">ob eine Fehlermeldung ausgegeben werden soll (True)</param>
        /// <returns>Rückgabewert: True, wenn alle Richtlinien eingehalten werden, sonst False</returns>
        internal static bool ValidatePassword(this string _pwd, int minLength, int numUpper, int numLower, int numNumbers, int numSpecial,bool _ShowMessage)
        {
                bool ret =  ValidatePassword(_pwd, minLength, numUpper, numLower, numNumbers, numSpecial);
            if (ret == false)
            {
                if (_ShowMessage == true)
                {
                    string info = "Das Passwort entspricht nicht der geforderten Sicherheit:";
                    // Lists the limits passed in, not the class defaults.
                    info += "\nLänge: " + minLength.ToString();
                    info += "\nAnzahl Großbuchstaben: " + numUpper.ToString();
                    info += "\nAnzahl Kleinbuchstaben: " + numLower.ToString();
                    info += "\nAnzahl Ziffern: " + numNumbers.ToString();
                    info += "\nAnzahl Sonderzeichen: " + numSpecial.ToString();

                    MessageBox.Show(info, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            return ret;
        }
    }
}
