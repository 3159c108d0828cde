/*
 * Marks a property with a display Format and applies it to that property's text via formatString.
 * Any Format other than WithoutZero and long2string produces an empty string.
 */
using System;
using System.Linq;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Formatter ist eine Attribut, der von Eigenschaften angewendet wird, um verschiedene Formatierungsregeln zu bekommen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Formatter : Attribute
    {
        private Format _format;
        public Format Format { get { return _format; } set { _format = value; } }
        public Formatter(Format _f)
        {
            _format = _f;
        }

        /// <summary>
        /// Trims trailing zeros from the end of the text, but only when it contains a '.' or ','.
        /// Example: "12.500" becomes "12.5", while "100" is left unchanged.
        /// </summary>
        private string deleteZeros(string _text)
        {
            if (_text.Contains('.') | _text.Contains(','))
            {
                int i = _text.Length;
                for (int j = i - 1; j > -1; j--)
                {
                    if (_text[j] != '0')
                    {
                        // If the separator is reached first, it is cut off too, so "3.00" becomes
                        // "3".
                        int x = _text[j] == ',' || _text[j] == '.' ? j : j+1;
                        _text = _text.Substring(0, x);
                        break;
                    }
                }
            }
            return _text;
        }

        /// <summary>
        /// Ziel: Gibt die Textformatierungsmöglichkeit in verschiedener Art.
        /// </summary>
        public string formatString(string _text)
        {
            // For formats not listed here, the method falls through to the final return of "".
            switch (_format)
            {
                case Format.WithoutZero:
                    return deleteZeros(_text);
                case Format.long2string:
                    return _text;
            }
            //Unbekanntes Format
            return ""; ;
        }
    }
}
