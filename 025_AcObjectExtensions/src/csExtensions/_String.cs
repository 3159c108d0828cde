/*
 * Extension methods on strings and string lists: whole-word replacement, checks for integers,
 * decimals, file names, e-mail addresses and dates, hash wrappers, list de-duplication and a
 * keyword builder. The static lists at the top hold the delimiter and character sets these checks
 * share. The keyword builder wraps each word in the private Keyword class, lets GetKeyWords move
 * clashing words to later letters, then writes each word with its chosen letter in upper case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;

namespace csExtensions
{
    static class _String
    {
        #region Weitere Variablen

        /// <summary>
        /// These characters bound a whole word in dtReplaceWholeWords: space, punctuation, quotes,
        /// pipe, backslash and whitespace control characters.
        /// </summary>
        static List<string> _Trennzeichen = new List<string>() { " ", ".", ",", ";", "?", "!", "-", "\"", "|", "'", "\n", "\f", "\r", "\t", "\\" };
        static List<char> _ZahlenChar = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        static List<string> _ZahlenString = new List<string>() { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        /// <summary>
        /// Characters rejected by dtIsValidFileName; the string list below holds the same set for
        /// the replacing overload.
        /// </summary>
        static List<char> _ZeichenUngültigDateinameChar = new List<char>() { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
        static List<string> _ZeichenUngültigDateinameString = new List<string>() { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };

        #endregion

        #region Methoden

        internal static string dtReplaceWholeWords(this string _inputString, string _searchAfter, string _replaceWith)
        {
            string _Ret = _inputString;

            // With equal lengths the input either is exactly the search word or does not contain
            // it at all, so a plain Replace is enough.
            if (_inputString.Length == _searchAfter.Length)
            {
                _Ret = _inputString.Replace(_searchAfter, _replaceWith);
                return _Ret;
            }

            // Each delimiter _t serves in turn as the right boundary. A match is replaced at the
            // start, at the end, or in the middle when some delimiter also stands on its left.
            // Example: "a cat." with "cat" to "dog" matches " cat." in the middle step and gives
            // "a dog.".
            foreach (string _t in _Trennzeichen)
            {
                // The start and end cases need only one delimiter, since the edge of the string
                // serves as the other boundary.
                if (_Ret.StartsWith(_searchAfter + _t, StringComparison.Ordinal)) _Ret = _replaceWith + _Ret.Substring(_searchAfter.Length);
                if (_Ret.EndsWith(_t + _searchAfter, StringComparison.Ordinal)) _Ret = _Ret.Substring(0, _Ret.Length - _searchAfter.Length) + _replaceWith;
                foreach (string _trennzeichen in _Trennzeichen)
                {
                    _Ret = _Ret.Replace(_trennzeichen + _searchAfter + _t, _trennzeichen + _replaceWith + _t);
                }
            }

            return _Ret;
        }

        /// <summary>ist Ganzzahl?</summary>
        internal static bool dtIsInteger(this string _text)
        {
            // With this overload an empty string counts as an integer.
            return _text.dtIsInteger(false);
        }
        /// <summary>ist Ganzzahl?</summary>
        internal static bool dtIsInteger(this string _text, bool _EmptyStringIsFalse)
        {
            if (_EmptyStringIsFalse && _text.Trim() == "") return false;

            bool _b = true;
            char[] _c = _text.ToCharArray();
            // Only characters are checked, so digit strings beyond the Int32 range pass, while
            // "+5", " 5" and "1.0" fail.
            for (int _i = 0; _i < _c.Length; _i++)
            {
                if (!_ZahlenChar.Contains(_c[_i]))
                {
                    // A minus sign is accepted only at index 0 and not alone, so "-12" passes and
                    // "1-2" and "-" fail.
                    if (_i != 0 || (_i == 0 && (_c[_i] != '-' || _c.Length == 1)))
                    {
                        _b = false;
                        break;
                    }
                }
            }
            return _b;
        }

        /// <summary>ist Dezimalzahl?</summary>
        internal static bool dtIsDouble(this string _text, char _DezimalTrennzeichen)
        {
            return _text.dtIsDouble(_DezimalTrennzeichen, false);
        }

        internal static Int32 dtGetCharCount(this string _str, char _DezimalTrennzeichen)
        {
            
            // Counts occurrences by the length lost when they are removed: "1.2.3" with '.' gives
            // 5 − 3 = 2.
            return _str.Length - _str.Replace(_DezimalTrennzeichen.ToString(), "").Length;
        }

        /// <summary>ist Dezimalzahl?</summary>
        internal static bool dtIsDouble(this string _text, char _DezimalTrennzeichen, bool _EmptyStringIsFalse)
        {
            if (_EmptyStringIsFalse && _text.Trim() == "") return false;
            // More than one separator fails at once, as in "1,2,3" with ','.
            if (_text.dtGetCharCount(_DezimalTrennzeichen) > 1) return false;

            // Examples with ',': "-1,5" and "5," pass, while ",5" fails because index 0 admits
            // only '-'.
            bool _b = true;
            char[] _c = _text.ToCharArray();
            for (int _i = 0; _i < _c.Length; _i++)
            {
                if (!_ZahlenChar.Contains(_c[_i]))
                {
                    // The separator is accepted anywhere except index 0. A minus sign is accepted
                    // only at index 0 and not alone.
                    if ((_i != 0 && _c[_i] != _DezimalTrennzeichen) || (_i == 0 && (_c[_i] != '-' || _c.Length == 1)))
                    {
                        _b = false;
                        break;
                    }
                }
            }
            return _b;
        }

        /// <summary>ist gültiger Dateiname?</summary>
        internal static bool dtIsValidFileName(this string _text)
        {
            // Empty text is valid; only the characters in _ZeichenUngültigDateinameChar are
            // rejected.
            bool _b = true;
            char[] _ch = _text.ToCharArray();
            foreach (char _c in _ch)
            {
                if(_ZeichenUngültigDateinameChar.Contains(_c))
                {
                    _b = false; 
                    break;
                }
            }
            return _b;
        }

        /// <summary>Korrigiert Dateinamen</summary>
        internal static string dtIsValidFileName(this string _text, string _ReplaceWith)
        {
            // Each invalid character is replaced, so "a/b:c" with "_" gives "a_b_c"; an empty
            // _ReplaceWith deletes them.
            foreach (string _s in _ZeichenUngültigDateinameString)
            {
                _text = _text.Replace(_s, _ReplaceWith);
            }

            return _text;
        }

        /// <summary>istgültige Emailadresse</summary>
        internal static bool dtIsValidEmailAdress(this string _eMail)
        {
            // The local part is either a quoted string or allowed characters without two dots in a
            // row, ending in a letter or digit. The domain is either a bracketed literal of four
            // dotted numbers or dot-separated labels ending in 2 to 6 letters.
            return System.Text.RegularExpressions.Regex.IsMatch(_eMail, @"^(?(" + "\"" + ")(" + "\"" + @".+?" + "\"" + @"@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\" + @"$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))" + @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");
        }

        /// <summary> [DD.MM.YYYY oder YYYY.MM.DD]</summary>
        internal static bool dtToDate(this string _dateString, char _DateDelimmeter, out DateTime _date)
        {
            bool _Return = false;
            // Set before any parsing, so _date holds Today on every false return.
            _date = DateTime.Today;
            // Empty parts are removed, so a doubled delimiter still yields three parts.
            string[] _date_Array = _dateString.Split(new char[] { _DateDelimmeter }, StringSplitOptions.RemoveEmptyEntries);
            if (_date_Array.Length == 3)
            {
                string _year = "";
                string _day = "";
                string _month = _date_Array[1];

                // The shape is chosen from the lengths of the outer parts: 4 then 2 is read as
                // year, month, day, and 2 then 4 as day, month, year. The month part may have any
                // length, but a one-digit outer part matches neither branch and the method returns
                // false.
                if (_date_Array[0].Length == 4 && _date_Array[2].Length == 2)
                {
                    _year = _date_Array[0];
                    _day = _date_Array[2];
                    try
                    {
                        // Non-numeric parts make Convert.ToInt16 throw, and an impossible month or
                        // day makes the DateTime constructor throw; both are caught and yield
                        // false.
                        _date = new DateTime(Convert.ToInt16(_year), Convert.ToInt16(_month), Convert.ToInt16(_day));
                        _Return = true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else if (_date_Array[0].Length == 2 && _date_Array[2].Length == 4)
                {
                    _year = _date_Array[2];
                    _day = _date_Array[0];
                    try
                    {
                        _date = new DateTime(Convert.ToInt16(_year), Convert.ToInt16(_month), Convert.ToInt16(_day));
                        _Return = true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return _Return;
        }

        /// <summary>gibt den MD5-verschlüsselten string zurück</summary>
        internal static string dtMd5Encrypt(this string _value)
        {
            // Passing true keeps the input's case before hashing; the hex result is upper case
            // either way.
            string _ret = csExtensions.Security.md5.ToMD5(_value, true);
            return _ret;
        }

        internal static string dtSHA1Encrypt(this string _value)
        {
            string _ret = csExtensions.Security.SHA1.Encrypt(_value);
            return _ret;
        }

        internal static string dtSHA1Decrypt(this string _value)
        {
            string _ret = csExtensions.Security.SHA1.Decrypt(_value);
            return _ret;
        }
        /// <summary>konvertiert List<string> to ToUpper</summary>
        internal static List<string> dtToUpper(this List<string> _InputList)
        {
            return _InputList.ConvertAll(_t => _t.ToUpper());
        }

        /// <summary>konvertiert Int to Ascii</summary>
        internal static char dtToChar(this int _asciiNr)
        {
            // Convert.ToByte throws OverflowException outside 0 to 255, and ASCII decoding turns
            // bytes above 127 into '?'.
            return System.Text.Encoding.ASCII.GetChars(new Byte[] { Convert.ToByte(_asciiNr) })[0];
        }

        /// <summary>Entfernt doppelte keys und gibt die Liste zurück</summary>
        internal static List<string> dtGetKeyList(this List<string> _Strings)
        {
            // Every group has at least one member, so all distinct values are kept in order of
            // first appearance: {"a","b","a"} gives {"a","b"}.
            return _Strings.GroupBy(i => i).Where(g => g.Count() >= 1).Select(g => g.Key).ToList();
        }

        /// <summary>gibt Liste mit Duplikaten zurück</summary>
        internal static List<string> dtGetDuplicates(this List<string> _Strings)
        {
            // Keeps values that occur more than once, comparing case-sensitively: {"a","b","a"}
            // gives {"a"}.
            return _Strings.GroupBy(i => i).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
        }

        /// <summary>gibt Liste mit nur einmal vorkommenden Einträgen zurück</summary>
        internal static List<string> dtGetKeys(this List<string> _Strings)
        {
            // Keeps values that occur exactly once: {"a","b","a"} gives {"b"}.
            return _Strings.GroupBy(i => i).Where(g => g.Count() == 1).Select(g => g.Key).ToList();
        }

        /// <summary>erzeugt keywords (je Wort ein unterscheidender Großbuchstabe)</summary>
        internal static List<string> dtToKeywordList(this List<string> _Words)
        {
            List<Keyword> _BuchstabenList = new List<Keyword>();
            // One-letter words skip letter selection and are appended upper-cased after the longer
            // words, so mixed input changes order.
            List<string> _charList = _Words.Where(to => to.Length == 1).ToList<string>();
            _Words = _Words.Where(to => to.Length > 1).ToList();

            // Lower-casing makes the letter comparison ignore case.
            foreach (string _key in _Words.ConvertAll(to => to.ToLower()))
            {
                _BuchstabenList.Add(new Keyword(_key));
            }
            // The returned list is ignored on purpose: GetKeyWords advances the Keyword objects
            // and, in its fallback branch, reorders in place the list it was given, which is
            // _BuchstabenList.
            GetKeyWords(_BuchstabenList);
            _BuchstabenList.AddRange(_charList.ConvertAll(to => new Keyword(to.ToUpper())).ToList());
            // Example {"Apfel","Ast"}: both words start at 'a', GetKeyWords moves "apfel" to 'p',
            // and the result is {"aPfel","Ast"}.
            return (_BuchstabenList.ConvertAll(to => to._ToKeyWordString()));
        }

        /// <summary>erzeugt keywords@List<Keyword></summary>
        private static List<Keyword> GetKeyWords(List<Keyword> _kwords)
        {
            // Collects each word's current letter code and, per call, handles only the first code
            // shared by two or more words.
            List<Int16> _al = _kwords.ConvertAll(to => to.AsciiByIndex);
            IEnumerable<Int16> _dupAscii = _al.GroupBy(i => i).Where(g => g.Count() > 1).Select(g => g.Key);
            if (_dupAscii.Count() > 0)
            {
                Int16 _dupKey = _dupAscii.First();
                bool _wReplFound = _kwords.Where(to => to.AsciiByIndex == _dupKey && to.CanUseNextIndex).Count() > 0;
                if (_wReplFound)
                {
                    // Advances the first clashing word that still points inside itself, then
                    // recurses to check all words again.
                    _kwords.Where(to => to.AsciiByIndex == _dupKey && to.CanUseNextIndex).First().SetNextIndex();
                    _kwords = GetKeyWords(_kwords);
                }
                else
                {
                    // Every word with this code is already past its last letter, so each is pushed
                    // further past its end, which makes _ToKeyWordString upper-case it whole.
                    // These words are moved behind the others and no further clashes are checked;
                    // "aa","aa" ends as "AA","AA".
                    List<Keyword> _kwlm = _kwords.Where(to => to.AsciiByIndex == _dupKey).ToList();
                    List<Keyword> _kwlo = _kwords.Where(to => to.AsciiByIndex != _dupKey).ToList();
                    _kwlm.ForEach(to => { to.SetNextIndex(); });
                    _kwords.Clear();
                    _kwords.AddRange(_kwlo);
                    _kwords.AddRange(_kwlm);
                }
            }
            return _kwords;
        }

        /// <summary>
        /// Holds one lower-cased word and the index of its chosen letter; the index starts at 0 and
        /// only grows.
        /// </summary>
        private class Keyword
        {
            #region Member
            int _cIndex;
            List<Int16> _AsAsciiList;
            List<Char> _AsCharList;
            String _Word;

            public int cIndex
            {
                get { return _cIndex; }
                set { _cIndex = value; }
            }

            public Boolean CanUseNextIndex
            {
                get
                {
                    // True while the index points inside the word, including at its last letter.
                    return _cIndex < _AsAsciiList.Count ? true : false;
                }
            }
            public Int16 AsciiByIndex
            {
                get
                {
                    // Past the end the last letter's code is reported, so exhausted words still
                    // take part in the clash check. Words here have at least two letters, so
                    // Last() has an element.
                    if (CanUseNextIndex)
                        return _AsAsciiList[_cIndex];
                    else
                        return _AsAsciiList.Last();
                }
            }
            #endregion

            public Keyword(String _s)
            {
                _Word = _s.ToLower();
                _AsCharList = new List<char>();
                foreach (char _c in _Word.ToCharArray())
                {
                    _AsCharList.Add(_c);
                }
                // Convert.ToInt16 on a char throws OverflowException for code units above 32767.
                _AsAsciiList = _AsCharList.ConvertAll(to => Convert.ToInt16(to));
            }

            public int SetNextIndex()
            {
                _cIndex++;
                return _cIndex;
            }



            public String _ToKeyWordString()
            {
                String _str = "";
                int _j = 0;
                // An index past the end upper-cases the whole word, so "aa" gives "AA". Otherwise
                // only the letter at _cIndex is upper-cased: index 1 of "apfel" gives "aPfel".
                if (_cIndex >= _AsAsciiList.Count)
                {
                    _str = _Word.ToUpper();
                }
                else
                {
                    foreach (Int16 i in _AsAsciiList)
                    {
                        if (_j == _cIndex)
                        {
                            _str += Convert.ToChar(i).ToString().ToUpper();
                        }
                        else
                        {
                            _str += Convert.ToChar(i).ToString();
                        }
                        _j++;
                    }
                }
                return _str;
            }


        }
        #endregion




    }
}
