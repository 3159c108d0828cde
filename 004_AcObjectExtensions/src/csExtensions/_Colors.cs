using System;
using sd = System.Drawing;
using smw = System.Windows.Media;
using swm = System.Windows.Media.Imaging;
using sw = System.Windows;

namespace csExtensions
{
    public static class _Colors
    {
        ///<summary>
        /// Wandelt eine System.Drawing.Color in eine System.Windows.Media.Color
        ///</summary>
        public static smw.Color dtToMediaColor(this sd.Color _col)
        {
            //Convert System.Drawing.Color to System.Windows.Media.Color
            return smw.Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
        }

        ///<summary>
        /// Wandelt eine System.Windows.Media.Color in eine System.Drawing.Color
        ///</summary>
        public static sd.Color dtToSystemColor(this smw.Color _col)
        {
            //Convert System.Windows.Media.Color to System.Drawing.Color
            return sd.Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
        }

        ///<summary>
        /// Wandelt eine System.Drawing.Color in einen ARGB-String, wie #FFFF00FF
        ///</summary>
        public static string dtToRGBcolorString(this sd.Color _col)
        {
            // Produces #AARRGGBB with two uppercase hex digits per channel. Example: opaque
            // magenta gives #FFFF00FF.
            string _result = "#";

            _result += _col.A.ToString("X2");
            _result += _col.R.ToString("X2");
            _result += _col.G.ToString("X2");
            _result += _col.B.ToString("X2");

            return _result;
        }

    }

}
