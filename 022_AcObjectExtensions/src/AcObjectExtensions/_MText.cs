using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    //------------------------------------------------------------------------------
    // Erweiterungsmethoden für die Klasse 'MText'
    //------------------------------------------------------------------------------
    public static class _MText
    {
        /// <summary>
        /// Return Text without Wrapping-symbol
        /// </summary>
        /// <returns></returns>
        public static string dtGetTextSting(this MText _mText, bool _IncludeLineBreak)
        {
            string _sText = "";
            // Carriage returns are dropped so CRLF and LF split the same.
            string _sOrgText = _mText.Text.Replace("\r", "");
            string[] _sOrgArr = _sOrgText.Split(new char[1] { '\n' });
            bool _First = true;

            foreach (string _s in _sOrgArr)
            {
                _sText += (!_First ? _IncludeLineBreak ? "\\P" : "" : "") + _s.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
                _First = false;
            }
            return _sText;
        }

        /// <summary>
        /// Resets contents to plain text, dropping inline formatting, and the background when
        /// the flag is set.
        /// </summary>
        public static void dtRemoveFormats(this MText _mText, bool _IncludeBackground)
        {
            _mText.Contents = _mText.dtGetTextSting(true);

            if (_IncludeBackground) dtRemoveBackground(_mText);
        }

        public static void dtRemoveBackground(this MText _mText)
        {
            _mText.BackgroundFill = false;
        }
    }
}
