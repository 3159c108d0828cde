/*
 * Converts between Teigha colors, System.Drawing colors and integer codes. In the integer codes, 0
 * means ByBlock, 256 means ByLayer, 1 to 255 are ACI indices and every other value is read as
 * ARGB. It also opens the BricsCAD color dialog and computes the RGB complement of a color.
 */
using System;
using Teigha.Colors;
using csExtensions;
using Colors = Teigha.Colors;

namespace AcObjectExtensions
{
    internal static class _Color
    {
        /// <summary>
        /// ACI colors become their index as text, for example "1". Every other method goes through
        /// a System.Drawing conversion first.
        /// </summary>
        internal static string dtToRGBcolorString(this Color _AcColor)
        {
            if (_AcColor.ColorMethod == Colors.ColorMethod.ByAci)
            {
                return _AcColor.ColorIndex.ToString();
            }
            else return csExtensions._Colors.dtToRGBcolorString(_AcColor.dtConvertToSystemColor());

        }
        /// <summary>
        /// ByLayer and ByBlock have no RGB of their own, so both map to one fixed ARGB value. All
        /// other methods use the stored color value.
        /// </summary>
        internal static System.Drawing.Color dtConvertToSystemColor(this Color _AcColor)
        {
            if (_AcColor.ColorMethod == Colors.ColorMethod.ByLayer ||
                _AcColor.ColorMethod == Colors.ColorMethod.ByBlock)
            {
                return System.Drawing.Color.FromArgb(-16777216);
            }
            else return System.Drawing.Color.FromArgb(_AcColor.ColorValue.ToArgb());
        }
        internal static Colors.Color dtConvertToAcColor(this System.Drawing.Color _sColor)
        {
            return Colors.Color.FromColor(_sColor);
        }

        /// <summary>
        /// Index 0 gives ByBlock and 256 gives ByLayer, while other values such as 7 give ACI 7.
        /// </summary>
        internal static Colors.Color dtConvertToAcColor(this short _ColorIndex)
        {
            if (_ColorIndex == 0)
            { return Colors.Color.FromColorIndex(Colors.ColorMethod.ByBlock, _ColorIndex); }
            else if (_ColorIndex == 256) //Layer
            { return Colors.Color.FromColorIndex(Colors.ColorMethod.ByLayer, _ColorIndex); }
            else return Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, _ColorIndex);
        }
        /// <summary>
        /// Values from 0 to 256 are treated as color indices. Anything else, such as -65536, is
        /// read as ARGB.
        /// </summary>
        internal static Colors.Color dtConvertToAcColor(this int _ColorARGB)
        {
            if (_ColorARGB >= 0 && _ColorARGB <= 256) { return dtConvertToAcColor((short)_ColorARGB); }
            else return dtConvertToAcColor(System.Drawing.Color.FromArgb(_ColorARGB));
        }
        /// <summary>
        /// Reverses the int form: the ACI index, 0 for ByBlock, 256 for ByLayer, otherwise ARGB. An
        /// opaque true color has alpha 255, so its ARGB is negative and reads back as ARGB.
        /// </summary>
        internal static int dtConvertToARGB(this Color _AcColor)
        {
            if (_AcColor.ColorMethod == Colors.ColorMethod.ByAci)
            { return _AcColor.ColorIndex; }
            else if (_AcColor.ColorMethod == Colors.ColorMethod.ByBlock)
            { return 0; }
            else if (_AcColor.ColorMethod == Colors.ColorMethod.ByLayer)
            { return 256; }
            else return _AcColor.dtConvertToSystemColor().ToArgb();


        }
        internal static Color dtGetByDialog(this Color _AcColor, bool _IncludeByBlockByLayer)
        {
            return _AcColor.dtGetByDialog(_IncludeByBlockByLayer, true, false);
        }
        /// <summary>
        /// The tabs always include ACI. The true-color and color-book flags add their tabs, and the
        /// dialog opens preset to the given color.
        /// </summary>
        internal static Color dtGetByDialog(this Color _AcColor, bool _IncludeByBlockByLayer, bool _ShowTrueColor, bool _ShowColorBook)
        {
            Bricscad.Windows.ColorDialog _ColorDialog = new Bricscad.Windows.ColorDialog();
            _ColorDialog.IncludeByBlockByLayer = _IncludeByBlockByLayer;

            if (_ShowTrueColor == true && _ShowColorBook == true)
            {
                _ColorDialog.SetDialogTabs(Bricscad.Windows.ColorDialog.ColorTabs.ByAci | Bricscad.Windows.ColorDialog.ColorTabs.ColorBook | Bricscad.Windows.ColorDialog.ColorTabs.ByRgb);
            }
            else
            {
                if (_ShowColorBook) { _ColorDialog.SetDialogTabs(Bricscad.Windows.ColorDialog.ColorTabs.ByAci | Bricscad.Windows.ColorDialog.ColorTabs.ColorBook); }
                else if (_ShowTrueColor) { _ColorDialog.SetDialogTabs(Bricscad.Windows.ColorDialog.ColorTabs.ByAci | Bricscad.Windows.ColorDialog.ColorTabs.ByRgb); }
                else { _ColorDialog.SetDialogTabs(Bricscad.Windows.ColorDialog.ColorTabs.ByAci); }
            }
            _ColorDialog.Color = _AcColor;
            var _Result = _ColorDialog.ShowDialog();
            // Anything but OK returns the original color unchanged.
            if (_Result == System.Windows.Forms.DialogResult.OK)
            {
                return _ColorDialog.Color;
            }
            else { return _AcColor; }

        }


        /// <summary>
        /// Inverts each channel: (10, 200, 255) becomes (245, 55, 0). The alpha value is not
        /// carried over, so the result is always opaque.
        /// </summary>
        internal static System.Drawing.Color dtGetKomplementColor(this System.Drawing.Color _sColor)
        {
            int _R = 255 - Convert.ToInt32(_sColor.R);
            int _G = 255 - Convert.ToInt32(_sColor.G);
            int _B = 255 - Convert.ToInt32(_sColor.B);
            return System.Drawing.Color.FromArgb(_R, _G, _B);
        }

    }
}
