/*
 * Rebuilds an MText's contents from its plain Text by escaping backslashes and braces and joining
 * lines with \P paragraph codes. dtRemoveFormats writes that back into Contents, which drops all
 * inline formatting, and can also switch off the background fill.
 */
using System;
using Teigha.DatabaseServices;

namespace AcObjectExtensions
{
    static class _MText
    {

        internal static string dtGetTextSting(this MText _mText,bool _IncludeLineBreak)
        {
            string _reValue = "";

            string _MTextWithouth_r = _mText.Text.Replace("\r", "");
            string[] splitText = _MTextWithouth_r.Split('\n');
            bool _First = true;
            foreach (string item in splitText)
            {
                // Backslashes must be escaped before braces, or the backslashes added for braces
                // would be doubled; "a{b" becomes "a\{b".
                _reValue += (_First ? "" : (_IncludeLineBreak ? "\\P":"")) + item.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
                _First = false;
            }
            return _reValue;
        }
        /// <summary>
        /// Entfernst aus dem Mtext alles OHNE AUSNAHME
        /// </summary>
        internal static void dtRemoveFormats(this MText _mText,bool _IncludeBackground)
        {
            _mText.Contents = dtGetTextSting(_mText, true);
            if (_IncludeBackground) dtRemoveBackground(_mText);
        }

        internal static void dtRemoveBackground(this MText _mText)
        {
            _mText.BackgroundFill = false;
        }
    }
}
