using System.Windows.Media;

namespace csExtensions {
        /// <summary>
        /// Extension methods that convert between System.Drawing and WPF colors, keeping alpha.
        /// </summary>
        public static class _Colors {
                /// <summary>
                /// Konvertiert ein System.Drawing.Color in ein System.Windows.Media.Color
                /// </summary>
                /// <param name="_col">Die zu konvertierende Farbe</param>
                public static System.Windows.Media.Color dtToMediaColor(this System.Drawing.Color _col) {
                        // The channels are copied one to one, so alpha survives in both
                        // directions.
                        return System.Windows.Media.Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
                }
                /// <summary>
                /// Konvertiert ein System.Windows.Media.Color in ein System.Drawing.Color
                /// </summary>
                /// <param name="_col">Die zu konvertierende Farbe</param>
                public static System.Drawing.Color dtToSystemColor(this System.Windows.Media.Color _col) {
                        return System.Drawing.Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
                }
                /// <summary>
                /// Konvertiert ein System.Drawing.Color in ein RGB-Color-Stringformat
                /// </summary>
                /// <param name="_col">Die zu konvertierende Farbe</param>
                public static string dtToRGBcolorString(this System.Drawing.Color _col) {
                        // The result is #AARRGGBB with alpha first; opaque red gives "#FFFF0000".
                        string _RGBcolorString = "#";
                        _RGBcolorString += _col.A.ToString("X2");
                        _RGBcolorString += _col.R.ToString("X2");
                        _RGBcolorString += _col.G.ToString("X2");
                        _RGBcolorString += _col.B.ToString("X2");
                        return _RGBcolorString;
                }
        }
}
