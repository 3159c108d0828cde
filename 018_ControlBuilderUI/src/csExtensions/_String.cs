using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace csExtensions
{
    /// <summary>
    /// Eigene Erweiterungen der String-Klasse. Marke: dt
    /// </summary>
    public static class _String
    {
        /// <summary>
        /// These are the word boundaries for dtReplaceWholeWords. The start and end of the string
        /// count as boundaries too.
        /// </summary>
        private static readonly List<string> _Trennzeichen = new List<string>() { " ", ".", ",", ";", "?", "!", "-", "\"", "|", "'", "\n", "\f", "\r", "\t", "\\" };
        /// <summary>
        /// Ersetzt ganze Wörter, also nur, wenn vor und nach dem zu ersetzenden Wort Trennzeichen ist, oder der String gleich dem Suchstring ist.
        /// </summary>
        /// <param name="_inputString">String, auf den die Funktion ausgeführt werden soll.</param>
        /// <param name="_searchAfter">String, der gesucht wird.</param>
        /// <param name="_replaceWith">String, durch den das gesuchte Wort ersetzt wird.</param>
        /// <returns></returns>
        public static string dtReplaceWholeWords(this string _inputString, string _searchAfter, string _replaceWith)
        {
            string s = _inputString;

            // With equal lengths the input either is the search word or does not contain it, so a
            // plain Replace covers this case.
            if (_inputString.Length == _searchAfter.Length)
            {
                s = _inputString.Replace(_searchAfter, _replaceWith);
                return s;
            }

            foreach (string trennzeichen in _Trennzeichen)
            {
                // This handles a match at the very start. The text after the search word,
                // including its delimiter, is kept.
                if (s.StartsWith(_searchAfter + trennzeichen, StringComparison.Ordinal)) s = _replaceWith + s.Substring(_searchAfter.Length);
                // This handles a match at the very end, mirroring the start check.
                if (s.EndsWith(trennzeichen + _searchAfter, StringComparison.Ordinal)) s = s.Substring(0, s.Length - _searchAfter.Length) + _replaceWith;
                foreach (string trennzeichenAnfang in _Trennzeichen)
                {
                    // Every ordered pair of delimiters is tried, for example ",word." and "
                    // word\n". The delimiters themselves are kept.
                    s = s.Replace(trennzeichenAnfang + _searchAfter + trennzeichen, trennzeichenAnfang + _replaceWith + trennzeichen);
                }
            }

            return s;
        }
        


        



        private static readonly List<char> _ZahlenChar = new List<char>() { 
            '0','1','2','3','4','5','6','7','8','9'
        };

        private static readonly List<string> _ZahlenString = new List<string>() { 
            "0","1","2","3","4","5","6","7","8","9"
        };

        /// <summary>
        /// Prüft, ob ein Text positive oder negative Ganzzahlen enthält.
        /// </summary>
        /// <param name="_text">Eingabetext.</param>
        /// <returns>True, wenn Text nur positive oder negative Ganzzahlen enthält, sonst False.</returns>
        public static bool dtIsInteger(this string _text)
        {
            return dtIsInteger(_text, false);
        }

        /// <summary>
        /// Prüft, ob ein Text positive oder negative Ganzzahlen enthält.
        /// </summary>
        /// <param name="_text">Eingabetext.</param>
        /// <param name="_EmptyStringIsFalse">Gibt an, ob ein leerer String (_text.Length == 0) zurückgegeben werden soll.</param>
        /// <returns>True, wenn Text nur positive oder negative Ganzzahlen enthält, sonst False.</returns>
        public static bool dtIsInteger(this string _text, bool _EmptyStringIsFalse)
        {
            // The empty check runs only when the flag is set. Otherwise "" returns true because
            // the loop never runs, and " " returns false. A null _text throws.
            if (_EmptyStringIsFalse && _text.Trim() == "")
            {
                return false;
            }
            
            bool b = true;

            char[] cs = _text.ToCharArray();

            for (int i = 0; i < cs.Length; i++)
            {
                if (!_ZahlenChar.Contains(cs[i]))
                {
                    // A non-digit is allowed only as a leading '-' with at least one more
                    // character after it. "-12" passes, while "-", "+1" and "1-2" fail. There is
                    // no range check, so digit strings beyond int still pass.
                    if (i != 0 || cs[i] != '-' || cs.Length == 1)
                    {
                        b = false;
                        break;
                    }
                }
            }

            return b;
        }



        /// <summary>
        /// Prüft, ob ein Text Gleitkommazahlen (Zahlen, nur eine Vorzeichen am Anfang und ein Dezimalzeichen) enthält.
        /// </summary>
        /// <param name="_text">Eingabetext.</param>
        /// <param name="_DezimalTrennzeichen">Das Dezimalzeichen, das als Dezimalzeichen akzeptiert wird.</param>
        /// <returns>True, wenn der Text Gleitkommazahlen mit dem angegebenen Dezimalzeichen enthält, sonst False.</returns>
        public static bool dtIsDouble(this string _text, char _DezimalTrennzeichen)
        {
            return dtIsDouble(_text, _DezimalTrennzeichen, false);
        }

        public static int dtGetCharCount(this string _str, char _DezimalTrennzeichen)
        {
            // This counts occurrences by removing them and comparing lengths. "1.2.3" with '.'
            // gives 5 - 3 = 2.
            return _str.Length - _str.Replace(_DezimalTrennzeichen.ToString(), "").Length;
        }

        /// <summary>
        /// Prüft, ob ein Text Gleitkommazahlen (Zahlen, nur eine Vorzeichen am Anfang und ein Dezimalzeichen) enthält.
        /// </summary>
        /// <param name="_text">Eingabetext.</param>
        /// <param name="_DezimalTrennzeichen">Das Dezimalzeichen, das als Dezimalzeichen akzeptiert wird.</param>
        /// <param name="_EmptyStringIsFalse">Gibt an, ob ein leerer String (_text.Length == 0) zurückgegeben werden soll.</param>
        /// <returns>True, wenn der Text Gleitkommazahlen mit dem angegebenen Dezimalzeichen enthält, sonst False.</returns>
        public static bool dtIsDouble(this string _text, char _DezimalTrennzeichen, bool _EmptyStringIsFalse)
        {
            if (_EmptyStringIsFalse && _text.Trim() == "")
            {
                return false;
            }

            // More than one separator is rejected here, so the loop only has to check that any
            // other non-digit is the separator.
            if (dtGetCharCount(_text, _DezimalTrennzeichen) > 1)
            {
                return false;
            }

            bool b = true;

            char[] cs = _text.ToCharArray();

            for (int i = 0; i < cs.Length; i++)
            {
                if (!_ZahlenChar.Contains(cs[i]))
                {
                    // Position 0 may hold '-' if more characters follow, but never the separator.
                    // ".5" fails, while "5." and "-.5" pass.
                    if (i == 0)
                    {
                        if(cs[i] != '-' || cs.Length == 1)
                        {
                            b = false;
                            break;
                        }
                    }
                    else
                    {
                        if(cs[i] != _DezimalTrennzeichen)
                        {
                            b = false;
                            break;
                        }
                    }
                }
            }

            return b;
        }



        /// <summary>
        /// This holds the same characters as the string list below. The char list serves the check,
        /// and the string list serves the replacing overload.
        /// </summary>
        private static readonly List<char> _ZeichenUngültigDateinameChar = new List<char>() { 
           '\\','/',':','*','?','"','<','>','|'
        };                                                                   

        private static readonly List<string> _ZeichenUngültigDateinameString = new List<string>() { 
           "\\", "/", ":", "*", "?", "\"", "<", ">", "|"
        };

        /// <summary>
        /// Prüft, ob ein String zum Reinschreiben in Dateinamen geeignet.
        /// </summary>
        /// <param name="_text">Der Eingabetext, der geprüft wird.</param>
        /// <returns>True, wenn der String in Dateinamen reingeschrieben werden kann, sonst False.</returns>
        public static bool dtIsValidFileName(this string _text)
        {
            bool b = true;

            char[] cs = _text.ToCharArray();

            foreach (char c in cs)
            {
                if (_ZeichenUngültigDateinameChar.Contains(c))
                {
                    b = false;
                    break;
                }
            }

            return b;
        }

        /// <summary>
        /// Ersetzt alle Sonderzeichen in Dateinamen.
        /// </summary>
        /// <param name="_text">Der Eingabetext, der "konvertiert" wird.</param>
        /// <param name="_ReplaceWith">Die Prepalce-Zeichen.</param>
        /// <returns></returns>
        public static string dtIsValidFileName(this string _text, string _ReplaceWith)
        {

            // Each forbidden character is replaced by the whole _ReplaceWith string, so the result
            // can be longer than the input.
            foreach (string s in _ZeichenUngültigDateinameString)
            {
                _text = _text.Replace(s, _ReplaceWith);
            }

            return _text;
        }


        /// <summary>
        /// Prüft, ob ein String eine gültge EMail-Adresse ist.
        /// Quelle: http://www.regular-expressions.info/email.html (10.07.2012)
        /// </summary>
        /// <param name="_eMail">Der Eingabetext.</param>
        /// <returns>True, wenn der String eine gültige EMail-Adresse ist, sonst False.</returns>
        public static bool dtIsValidEmailAdress(this string _eMail)
        {
            // The local part is either quoted, or it starts and ends with a letter or digit and
            // has no two dots in a row. The domain is a bracketed dotted-number form or labels
            // ending in 2 to 6 letters.
            string expression = @"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|" +
                @"[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))" +
                @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$";

            // A null address throws instead of returning false.
            return System.Text.RegularExpressions.Regex.IsMatch(_eMail, expression);
        }

        /// <summary>
        /// Konvertiert ein Datum, das als String angegeben ist, in den DateTime-Typ.
        /// </summary>
        /// <param name="_dateString">Das Datum, das konvertiert wird.</param>
        /// <param name="_DateDelimmeter">Das Trennzeichen.</param>
        /// <param name="_date">Der Ausgabe-Parameter, in den das Datum eingetragen wird.</param>
        /// <returns>True, wenn der String ein Datum war, sonst False.</returns>
        public static bool dtToDate(this string _dateString, char _DateDelimmeter, out DateTime _date)
        {
            bool b = false;
            // The out parameter must be set on every path, so callers see today's date whenever
            // false is returned.
            _date = DateTime.Today;
            // Empty parts are dropped, so doubled delimiters still give three parts. The month is
            // always the middle part.
            string[] ss = _dateString.Split(new char[] { _DateDelimmeter }, StringSplitOptions.RemoveEmptyEntries);
            if (ss.Length == 3)
            {
                string jahr = "";
                string tag = "";
                string monat = ss[1];

                // Year first needs a four-digit first part and a two-digit last part, and day
                // first needs the reverse. Any other lengths, such as a one-digit day, return
                // false.
                if (ss[0].Length == 4 && ss[2].Length == 2)
                {
                    jahr = ss[0];
                    tag = ss[2];
                    try
                    {
                        // Non-numeric parts and out-of-range days or months throw here and are
                        // turned into false.
                        _date = new DateTime(Convert.ToInt16(jahr), Convert.ToInt16(monat), Convert.ToInt16(tag));
                        b = true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else if (ss[0].Length == 2 && ss[2].Length == 4)
                {
                    jahr = ss[2];
                    tag = ss[0];
                    try
                    {
                        _date = new DateTime(Convert.ToInt16(jahr), Convert.ToInt16(monat), Convert.ToInt16(tag));
                        b = true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return b;
        }






        /// <summary>
        /// Verschlüsselt den angegebenenen String nach dem MD5-Verfahren.
        /// </summary>
        /// <param name="_value">Der String, der verschlüsselt wird.</param>
        /// <returns>Den verschlüsselten String.</returns>
        public static string dtMd5Encrypt(this string _value)
        {
            // The true flag keeps the original casing before hashing. The hex result is uppercase.
            string s = Security.md5.ToMD5(_value, true);
            return s;
        }


        /// <summary>
        /// Verschlüsselt mit der SHA1-Logik.
        /// </summary>
        /// <param name="_value"></param>
        /// <returns>Den verschlüsselten Wert.</returns>
        public static string dtSHA1Encrypt(this string _value)
        {
            return Security.SHA1.Encrypt(_value);
        }

        /// <summary>
        /// Entschlüsselt mit der SHA1-Logik.
        /// </summary>
        /// <param name="_value">Den verschlüsselten Wert.</param>
        /// <returns></returns>
        public static string dtSHA1Decrypt(this string _value)
        {
            return Security.SHA1.Decrypt(_value);
        }


        /// <summary>
        /// Konvertiert die Strings in der Liste in Upper-Strings.
        /// </summary>
        /// <param name="_InputList">Die Eingabe-Liste.</param>
        /// <returns>Liste mit Upper-Strings.</returns>
        public static List<string> dtToUpper(this List<string> _InputList)
        {
            // ConvertAll builds a new list and leaves the input unchanged. A null entry throws.
            List<string> uppers = _InputList.ConvertAll<string>(delegate(string _t) { return _t.ToUpper(); });
            return uppers;
        }


        /// <summary>
        /// Konvertiert einen Int-Wert in das Zeichen mit korrespondierendem ASCII-Wert.
        /// </summary>
        /// <param name="_asciiNr">Der Int-Wert.</param>
        /// <returns>Das Zeichen mit dem im Int-Wert angegebenen ASCII-Wert.</returns>
        public static char dtToChar(this int _asciiNr)
        {
            char c;
            Encoding enc = Encoding.ASCII;
            byte[] bs = new byte[1];
            // Convert.ToByte throws for values outside 0 to 255. ASCII decoding turns bytes above
            // 127 into '?'.
            bs[0] = Convert.ToByte(_asciiNr);
            c = enc.GetChars(bs)[0];
            return c;
        }


    }
}
