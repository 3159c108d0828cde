using System;
using System.ServiceModel;
using System.Web;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.PlottingServices;

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.GraphicsSystem;
using Color = Autodesk.AutoCAD.Colors.Color;
using ColorDialog = Autodesk.AutoCAD.Windows.ColorDialog;

namespace AcObjectExtensions
{
    /// <summary>
    /// Converts between AutoCAD colours, System.Drawing colours and plain integers. In the integer
    /// form 0 is ByBlock, 256 is ByLayer, 1 to 255 are ACI indices, and every other value is an
    /// ARGB value.
    /// </summary>
    static class _Color
    {
        /// <summary>
        /// Wandelt eine AutoCAD.Colors.Color Objekt in die richtige RGB Farbe um!
        /// </summary>
        /// <param name="_AcColor"></param>
        /// <returns></returns>
        internal static string dtToRGBcolorString( this Color _AcColor)
        {
            // Wenn es kein TrueColor, also eine Definierte ACI Nummer handelt
            // Dann die ACI Nummer ausgeben lassen
            if (_AcColor.ColorMethod == ColorMethod.ByAci) return _AcColor.ColorIndex.ToString();
            
            // in allen anderen Fällen das Color Objekt in eine System.Drawing.Color umwandeln und
            // von dort mit csExtension in eine RGB Farbe umwandeln!
            return csExtensions._Colors.dtToRGBcolorString(_AcColor.dtConvertToSystemColor());
        }
        /// <summary>
        /// Wandelt ein AutoCAD Color Objekt in ein .NET Drawing Color Objekt um
        /// </summary>
        /// <param name="_AcColor"></param>
        /// <returns></returns>
        internal static System.Drawing.Color dtConvertToSystemColor(this Color _AcColor)
        {
            // ByLayer and ByBlock carry no RGB of their own, so they map to opaque black (alpha
            // 255, RGB 0,0,0).
            if (_AcColor.ColorMethod == ColorMethod.ByLayer || _AcColor.ColorMethod == ColorMethod.ByBlock) return System.Drawing.Color.FromArgb(-16777216);
            return System.Drawing.Color.FromArgb(_AcColor.ColorValue.ToArgb());
        }
        /// <summary>
        /// Wandelt ein System.Drawing.Color Objekt in ein AutoCAD Color Objekt um
        /// </summary>
        /// <param name="_sColor"></param>
        /// <returns></returns>
        internal static Color dtConvertToAcColor(this System.Drawing.Color _sColor)
        {
            return Color.FromColor(_sColor);
        }
        /// <summary>
        /// Wandelt einen Short Wert (ColorIndex) in ein AutoCAD.Colors.Color Objekt um
        /// </summary>
        /// <param name="_ColorIndex"></param>
        /// <returns></returns>
        internal static Color dtConvertToAcColor(this short _ColorIndex)
        {
            // Index 0 stands for ByBlock and 256 for ByLayer. Every other value is passed on as an
            // ACI index, for example 1 becomes ACI 1.
            if (_ColorIndex == 0)
                return Color.FromColorIndex(ColorMethod.ByBlock, _ColorIndex);

            if (_ColorIndex == 256)
                return Color.FromColorIndex(ColorMethod.ByLayer, _ColorIndex);

            return Color.FromColorIndex(ColorMethod.ByAci, _ColorIndex);
        }
        /// <summary>
        /// Wandelt eine ARGB Wert in ein AutoCAD Color Objekt um
        /// </summary>
        /// <param name="_ColorARGB"></param>
        /// <returns></returns>
        internal static Color dtConvertToAcColor(this int _ColorARGB)
        {
            // Any opaque ARGB value has its top bit set and is therefore negative, so it never
            // falls into 0 to 256. A value with alpha 0 and RGB of 256 or less is read as an index
            // here.
            if(_ColorARGB >= 0 && _ColorARGB <= 256) return (((short)_ColorARGB).dtConvertToAcColor());

            return System.Drawing.Color.FromArgb(_ColorARGB).dtConvertToAcColor();
        }
        /// <summary>
        /// Wandelt eine AutoCAD Color in ein ARGB Wert (Integer)
        /// </summary>
        /// <param name="_AcColor"></param>
        /// <returns></returns>
        internal static int dtConvertToARGB(this Color _AcColor)
        {
            // This is the reverse of dtConvertToAcColor(int), so ACI, ByBlock and ByLayer survive
            // a round trip through an int.
            if (_AcColor.ColorMethod == ColorMethod.ByAci) return _AcColor.ColorIndex;
            if (_AcColor.ColorMethod == ColorMethod.ByBlock) return 0;
            if (_AcColor.ColorMethod == ColorMethod.ByLayer) return 256;

            return _AcColor.dtConvertToSystemColor().ToArgb();
        }
        /// <summary>
        /// Übergeben wird ein vorhandenes AutoCAD Color Objekt für den eigentlichen Dialog 
        /// </summary>
        /// <param name="_AcColor"></param>
        /// <param name="_IncludeByBlockByLayer"></param>
        /// <returns></returns>
        internal static Color dtGetByDialog(this Color _AcColor, bool _IncludeByBlockByLayer){ return _AcColor.dtGetByDialog(_IncludeByBlockByLayer, true, false);}
        /// <summary>
        /// Zudem noch die Angabe ob der True Color bzw. das Color Book vorhanden sind oder nicht
        /// </summary>
        /// <param name="_AcColor"></param>
        /// <param name="_IncludeByBlockByLayer"></param>
        /// <param name="_ShowTrueColor"></param>
        /// <param name="_ShowColorBook"></param>
        /// <returns></returns>
        internal static Color dtGetByDialog(this Color _AcColor, bool _IncludeByBlockByLayer, bool _ShowTrueColor, bool _ShowColorBook)
        {
            // AutoCAD Dialog laden lassen
            ColorDialog _Dialog = new ColorDialog();
            // ByLayer und ByBlock je nach Angabe verfügbar machen
            _Dialog.IncludeByBlockByLayer = _IncludeByBlockByLayer;
	        // The ACI tab is always shown; the two flags only add the True Color and Color Books
	        // tabs.
	        if(_ShowTrueColor && _ShowColorBook != false)
            {
                _Dialog.SetDialogTabs(ColorDialog.ColorTabs.ACITab | ColorDialog.ColorTabs.TrueColorTab | ColorDialog.ColorTabs.ColorBookTab);
            }
            else if(_ShowColorBook)
            {
                _Dialog.SetDialogTabs(ColorDialog.ColorTabs.ACITab | ColorDialog.ColorTabs.ColorBookTab);
            }
            else if(_ShowTrueColor)
            {
                _Dialog.SetDialogTabs(ColorDialog.ColorTabs.ACITab | ColorDialog.ColorTabs.TrueColorTab);
            }
            else
            {
                _Dialog.SetDialogTabs(ColorDialog.ColorTabs.ACITab);
            }
            // The dialog opens with the caller's colour already selected.
            _Dialog.Color = _AcColor;
            DialogResult _Result = _Dialog.ShowDialog();
            // On cancel the colour that was passed in comes back, so the caller can assign the
            // result without checking.
            if (_Result != DialogResult.OK) return _AcColor;

            return _Dialog.Color;
        }
        internal static System.Drawing.Color dtGetKomplementColor(this System.Drawing.Color _sColor)
        {
            // Each channel is inverted and the source alpha is dropped, so the result is always
            // opaque; for example (200,30,0) becomes (55,225,255).
            int int_r = 255 - Convert.ToInt32(_sColor.R);
            int int_g = 255 - Convert.ToInt32(_sColor.G);
            int int_b = 255 - Convert.ToInt32(_sColor.B);

            return System.Drawing.Color.FromArgb(int_r, int_g, int_b);
        }
    }
}
