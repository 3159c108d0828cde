using System;

using System.Security.Cryptography;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
namespace AcObjectExtensions
{
    internal static class _MText
    {
        /// <summary>
        /// Backslashes are doubled and braces escaped so the result can be written back as contents
        /// without being read as format codes; lines join with the paragraph code or nothing.
        /// </summary>
        internal static string dtGetTextSting(this MText _mText, bool _IncludeLineBreak)
        {
            string nString = "";
            string mString = _mText.Text.Replace("\r", "");
            string[] lines = mString.Split(new char[] { '\n' });
            bool first = true;
            foreach (string tString in lines) 
            {
                nString += (first ? "" : _IncludeLineBreak ? "\\P" : "") + tString.Replace(@"\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
                first = false;
            }
            
            return nString;
        }
        /// <summary>
        /// Removes all formatting, and the background when the flag is set.
        /// </summary>
        internal static void dtRemoveFormats(this MText _mText, bool _IncludeBackground)
        {
            // Contents are rebuilt from the plain text, dropping every inline format code but
            // keeping line breaks.
            _mText.Contents = dtGetTextSting(_mText, true);
            if (_IncludeBackground) _mText.dtRemoveBackground();

        }
        internal static void dtRemoveBackground(this MText _mText)
        {
            _mText.BackgroundFill = false;
        }
    }
}
