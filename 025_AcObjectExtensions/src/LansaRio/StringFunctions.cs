/*
 * Turns a string into a name by replacing each listed punctuation character with a substitute and
 * then cutting it to a maximum length.
 */
namespace LansaRio
{
    public class StringFunctions
    {
        public StringFunctions()
        {
        }

        // Replaces special characters and trims the result to the given length
        public string ToName(string _Val, string _ReplaceWith, int _TrimTo)
        {
            string[] _Chars = new string[] { "#", "\\", "(", ")", "[", "]", "{", "}", "&", "%", "/", "$", "!", "<", ">", "|", ";", ":", ",", ".", ",", "\"", "°", "^", "´", "`", "+", "~", "?", "*", "'" };
            for (int _i = 0; _i < _Chars.GetLength(0); _i++)
            {
                _Val = _Val.Replace(_Chars[_i], _ReplaceWith);
            }
            // Cutting happens after replacement, so a longer substitute uses up the limit. For
            // example, "a.b" with "__" and 3 gives "a__".
            if (_TrimTo < _Val.Length)
            {
                _Val = _Val.Remove(_TrimTo);
            }
            return _Val;
        }
    }
}
