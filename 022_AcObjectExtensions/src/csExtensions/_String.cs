/*
 * String helpers for whole-word replacement, digit-only number checks, file-name checking and
 * cleaning, e-mail pattern matching, splitting a date string into day, month and year, and a few
 * conversions. The static lists at the top hold the separator, digit and forbidden file-name
 * characters these checks share. Each set exists in char form for per-character tests and in
 * string form for Replace calls. Hashing and encryption are passed on to the md5 and SHA1 classes
 * of the Security namespace.
 */
namespace csExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Text;

    using csExtensions.Security;

    public static class _String
    {
        /// <summary>
        /// Characters that count as word boundaries for dtReplaceWholeWords. Their order matters
        /// because each separator's pass runs on the result of the previous one.
        /// </summary>
        private static List<string> _Trennzeichen = new List<string>(new string[] {" ", ".", ",", ";", "?", "!", "-", "\"", "|", "'", "\n", "\f", "\r", "\t", @"\" });
        private static List<char> _ZahlenChar = new List<char>(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
        private static List<string> _ZahlenString = new List<string>(new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" });
        private static List<char> _ZeichenUngültigDateinameChar = new List<char>(new char[] { '\\', '/', ':', '*', '?', '\"', '<', '>', '|' });
        private static List<string> _ZeichenUngültigDateinameString = new List<string>(new string[] { @"\", "/", ":", "*", "?", "\"", "<", ">", "|" });

        /// <summary>
        /// A match is replaced only when bounded by separators or by the start or end of the
        /// string. Replacing "cat" with "dog" turns "a cat, b" into "a dog, b" but leaves "cats"
        /// unchanged.
        /// </summary>
        public static string dtReplaceWholeWords(this string _inputString, string _searchAfter, string _replaceWith)
        {
            string bearbeitet = _inputString;
            // With equal lengths the input either is the search text or does not contain it, so a
            // plain Replace covers both cases.
            if (_inputString.Length == _searchAfter.Length)
            {
                bearbeitet = _inputString.Replace(_searchAfter, _replaceWith);
            }
            else
            {
                foreach (string _tz in _String._Trennzeichen)
                {
                    // Replacements run in order, so a text starting with "cat." becomes "dog." here
                    // already, before the two-sided pass sees it.
                    if (bearbeitet.StartsWith(_searchAfter + _tz, StringComparison.Ordinal))
                        bearbeitet = _replaceWith + bearbeitet.Substring(_searchAfter.Length);
                    if (bearbeitet.EndsWith(_tz + _searchAfter, StringComparison.Ordinal))
                        bearbeitet = bearbeitet.Substring(0, bearbeitet.Length - _searchAfter.Length) + _replaceWith;
                    foreach (string _tz2 in _String._Trennzeichen)
                    {
                        // Tries every pair of separators around the match, one before and one
                        // after.
                        bearbeitet = bearbeitet.Replace(_tz2 + _searchAfter + _tz, _tz2 + _replaceWith + _tz);
                    }
                }
            }
            return bearbeitet;
        }

        public static bool dtIsInteger(this string _text)
        {
            return _text.dtIsInteger(false);
        }

        /// <summary>
        /// Only digits and a leading minus are allowed, with no range limit. A 30-digit string
        /// counts as an integer even though no int type holds it, while " 5" or "+5" is false.
        /// </summary>
        public static bool dtIsInteger(this string _text, bool _EmptyStringIsFalse)
        {
            if (_EmptyStringIsFalse && _text.Trim() == "")
            {
                return false;
            }

            bool retVal = true;
            char[] characters = _text.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
            {
                if (!_String._ZahlenChar.Contains(characters[i]))
                {
                    // A minus sign is allowed only at index 0 and not alone; "" counts as an
                    // integer unless _EmptyStringIsFalse is set.
                    if (!(i == 0 && characters[i] == '-' && characters.Length > 1))
                    {
                        retVal = false;
                        break;
                    }
                }
            }
            return retVal;
        }

        public static bool dtIsDouble(this string _text, char _DezimalTrennzeichen)
        {
            return _text.dtIsDouble(_DezimalTrennzeichen, false);
        }

        /// <summary>
        /// Counts occurrences through the length lost by removing them: "1,2,3" with ',' gives 5 -
        /// 3 = 2.
        /// </summary>
        public static int dtGetCharCount(this string _str, char _DezimalTrennzeichen)
        {
            return _str.Length - _str.Replace(_DezimalTrennzeichen.ToString(), "").Length;
        }

        public static bool dtIsDouble(this string _text, char _DezimalTrennzeichen, bool _EmptyStringIsFalse)
        {
            if (_EmptyStringIsFalse && _text.Trim() == "")
            {
                return false;
            }

            // A second separator rules the text out before the character scan, so "1,2,3" is
            // false.
            if (_text.dtGetCharCount(_DezimalTrennzeichen) > 1)
            {
                return false;
            }

            bool retVal = true;
            char[] characters = _text.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
            {
                if (!_String._ZahlenChar.Contains(characters[i]))
                {
                    // Index 0 may only be '-' (not alone) and later non-digits only the separator,
                    // so ",5" and "-" are false but "-5," is true.
                    if (!(
                        i == 0 ? characters[i] == '-' && characters.Length > 1
                        : characters[i] == _DezimalTrennzeichen)
                    )
                    {
                        retVal = false;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Stops at the first character from the forbidden list; an empty string counts as valid.
        /// </summary>
        public static bool dtIsValidFileName(this string _text)
        {
            bool retVal = true;
            char[] characters = _text.ToCharArray();
            foreach (char _ch in characters)
            {
                if (_String._ZeichenUngültigDateinameChar.Contains(_ch))
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Replaces every forbidden character, so "a:b?c" with "_" gives "a_b_c". An empty
        /// _ReplaceWith removes them instead.
        /// </summary>
        public static string dtIsValidFileName(this string _text, string _ReplaceWith)
        {
            foreach (string _ch in _String._ZeichenUngültigDateinameString)
            {
                _text = _text.Replace(_ch, _ReplaceWith);
            }
            return _text;
        }

        public static bool dtIsValidEmailAdress(this string _eMail)
        {
            // Whole-string match. The local part is either quoted, or starts and ends with a
            // letter or digit with no two dots in a row. The domain is either a bracketed
            // four-number literal or dot-separated labels ending in 2 to 6 letters.
            return Regex.IsMatch(_eMail, @"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");
        }

        public static bool dtToDate(this string _dateString, char _DateDelimmeter, out DateTime _date)
        {
            bool erfolgreich = false;
            _date = DateTime.Today;
            // Empty parts are dropped, so doubled delimiters still give three parts. Any other
            // count returns false with _date left at today.
            string[] Count = _dateString.Split(new [] { _DateDelimmeter }, StringSplitOptions.RemoveEmptyEntries);
            if (Count.Length == 3)
            {
                string _year = "";
                string _day = "";
                string _month = Count[1];
                // The month is always the middle part. The four-character part decides whether the
                // year comes first (year, month, day) or last (day, month, year). The day part
                // must have exactly two characters, so a one-digit day fails.
                if (Count[0].Length == 4 && Count[2].Length == 2)
                {
                    _year = Count[0];
                    _day = Count[2];
                    try
                    {
                        _date = new DateTime(
                            Convert.ToInt16(_year),
                            Convert.ToInt16(_month),
                            Convert.ToInt16(_day)
                        );
                        erfolgreich = true;
                    }
                    catch
                    {
                        // Non-numeric parts or an impossible date throw in Convert.ToInt16 or the
                        // DateTime constructor, and _date then stays at today.
                        return false;
                    }
                }
                else if (Count[0].Length == 2 && Count[2].Length == 4)
                {
                    _year = Count[2];
                    _day = Count[0];
                    try
                    {
                        _date = new DateTime(
                            Convert.ToInt16(_year),
                            Convert.ToInt16(_month),
                            Convert.ToInt16(_day)
                        );
                        erfolgreich = true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return erfolgreich;
        }

        /// <summary>
        /// Verschlüssel einen String mit dem MD5-Verfahren (Lässt sich nicht wieder entschlüsseln)
        /// </summary>
        public static string dtMd5Encrypt(this string _value)
        {
            string _cryptValue = md5.ToMD5(_value, true);
            return _cryptValue;
        }

        /// <summary>
        /// Verschlüsselt einen String anhand des SHA1-Algorhytmus (lässt sich wieder entschlüsseln)
        /// </summary>
        public static string dtSHA1Encrypt(this string _value)
        {
            return SHA1.Encrypt(_value);
        }

        /// <summary>
        /// Entschlüsselt einen String mit Hilfe des SHA1-Algorhytmus
        /// </summary>
        public static string dtSHA1Decrypt(this string _value)
        {
            return SHA1.Decrypt(_value);
        }

        public static List<string> dtToUpper(this List<string> _InputList)
        {
            // ConvertAll builds a new list and leaves _InputList unchanged; a null element throws.
            return _InputList.ConvertAll(_t => _t.ToUpper());
        }

        /// <summary>
        /// Convert.ToByte throws for values outside 0 to 255. The single byte is then decoded with
        /// the ASCII encoding.
        /// </summary>
        public static char dtToChar(this int _asciiNr)
        {
            System.Text.Encoding enc = System.Text.Encoding.ASCII;
            byte[] byteArray = new byte[] { Convert.ToByte(_asciiNr) };
            return enc.GetChars(byteArray)[0];
        }
    }
}
