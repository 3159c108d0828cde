/*
 * Converts colours between AutoCAD colours, System.Drawing colours and one integer encoding, shows
 * the AutoCAD colour picker, and inverts RGB colours. In the integer encoding, 0 means ByBlock,
 * 256 means ByLayer, other values from 1 to 255 are ACI indexes, and any other value is a packed
 * ARGB value. dtConvertToARGB writes this encoding, and the int overload of dtConvertToAcColor
 * reads it back. The Int16 overload does the index part of that decoding.
 */
using System;
using Autodesk.AutoCAD.Colors;
using System.Drawing;


namespace AcObjectExtensions
{
    public static class _Color
    {
        public static System.Drawing.Color dtConvertToSystemColor(this Autodesk.AutoCAD.Colors.Color _AcColor)
        {
            // ByBlock and ByLayer colours carry no RGB of their own, so they become opaque black
            // (alpha 255, RGB 0).
            if ((_AcColor.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByBlock) || (_AcColor.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByLayer))
            {
                return System.Drawing.Color.FromArgb(unchecked((int)0xFF000000));
            }
            else
            {
                // Covers ACI, true colour and colour-book colours through their resolved
                // ColorValue.
                return System.Drawing.Color.FromArgb(_AcColor.ColorValue.ToArgb());
            }
        }


        public static Autodesk.AutoCAD.Colors.Color dtConvertToAcColor(this System.Drawing.Color _sColor)
        {
            return Autodesk.AutoCAD.Colors.Color.FromColor(_sColor);
        }


        public static Autodesk.AutoCAD.Colors.Color dtConvertToAcColor(this Int16 _ColorIndex)
        {
            // A value of 0 or 256 gets its matching ByBlock or ByLayer method; any other value is
            // taken as an ACI index without a range check.
            if (_ColorIndex == 0)
            {
                return Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByBlock, _ColorIndex);
            }
            else if (_ColorIndex == 256)
            {
                return Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, _ColorIndex);
            }
            else
            {
                return Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, _ColorIndex);
            }
        }
        public static Autodesk.AutoCAD.Colors.Color dtConvertToAcColor(this int _ColorARGB)
        {
            // An opaque ARGB value has alpha 0xFF, so as a signed int it is negative and falls
            // outside 0..256. For example, opaque red 0xFFFF0000 goes to the ARGB branch, while 7
            // becomes ACI 7.
            if ((_ColorARGB >= 0) && (_ColorARGB <= 256))
            {
                // The range test keeps the value within Int16, so the conversion cannot overflow
                // here.
                return dtConvertToAcColor(Convert.ToInt16(_ColorARGB));
            }
            else
            {
                return dtConvertToAcColor(System.Drawing.Color.FromArgb(_ColorARGB));
            }
        }


        /// <summary>
        /// Converts the Color of the Autodesk.AutoCAD.Colors.Color to a Integer Value.
        /// </summary>
        /// <param name="_AcColor"></param>
        /// <returns>Integer</returns>
        public static int dtConvertToARGB(this Autodesk.AutoCAD.Colors.Color _AcColor)
        {
            if (_AcColor.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByAci)
            {
                return _AcColor.ColorIndex;
            }
            else if (_AcColor.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByBlock)
            {
                return 0;
            }
            else if (_AcColor.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByLayer)
            {
                return 256;
            }
            else
            {
                // True-colour and colour-book colours fall through to their ARGB value, which the
                // int overload of dtConvertToAcColor reads back in its ARGB branch.
                return dtConvertToSystemColor(_AcColor).ToArgb();
            }
        }

        public static Autodesk.AutoCAD.Colors.Color dtGetByDialog(this Autodesk.AutoCAD.Colors.Color _AcColor, bool _IncludeByBlockByLayer)
        {
            // The defaults show the true-colour tab and hide the colour-book tab.
            return dtGetByDialog(_AcColor, _IncludeByBlockByLayer, true, false);
        }

        public static Autodesk.AutoCAD.Colors.Color dtGetByDialog(this Autodesk.AutoCAD.Colors.Color _AcColor, bool _IncludeByBlockByLayer, bool _ShowTrueColor, bool _ShowColorBook)
        {
            Autodesk.AutoCAD.Windows.ColorDialog ColorDialog = new Autodesk.AutoCAD.Windows.ColorDialog();
            ColorDialog.IncludeByBlockByLayer = _IncludeByBlockByLayer;
            // The ACI tab is always shown, and the flags only add the true-colour and colour-book
            // tabs.
            if ((_ShowTrueColor == true) && (_ShowColorBook == true))
            {
                ColorDialog.SetDialogTabs(Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.ACITab | Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.TrueColorTab | Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.ColorBookTab);
            }
            else if (_ShowColorBook == true)
            {
                ColorDialog.SetDialogTabs(Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.ACITab | Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.ColorBookTab);
            }
            else if (_ShowTrueColor == true)
            {
                ColorDialog.SetDialogTabs(Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.ACITab | Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.TrueColorTab);
            }
            else
            {
                ColorDialog.SetDialogTabs(Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.ACITab);
            }
            // Preselects the incoming colour in the dialog.
            ColorDialog.Color = _AcColor;
            System.Windows.Forms.DialogResult _result = ColorDialog.ShowDialog();
            // Any result other than OK, such as Cancel, returns the input colour unchanged.
            if (_result != System.Windows.Forms.DialogResult.OK)
            {
                return _AcColor;
            }
            else
            {
                return ColorDialog.Color;
            }
        }

        public static System.Drawing.Color dtGetKomplementColor(this System.Drawing.Color _sColor)
        {
            // Each channel is mirrored within 0..255, so (10, 200, 255) becomes (245, 55, 0).
            int _IntR = 0xFF - System.Convert.ToInt32(_sColor.R);
            int _IntG = 0xFF - System.Convert.ToInt32(_sColor.G);
            int _IntB = 0xFF - System.Convert.ToInt32(_sColor.B);
            // The three-argument FromArgb makes the result fully opaque, so any alpha on the input
            // is dropped.
            System.Drawing.Color _Out = System.Drawing.Color.FromArgb(_IntR, _IntG, _IntB);
            return _Out;
        }

    }
}
