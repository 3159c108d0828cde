/*
 * Extension methods that convert a color between System.Drawing and WPF System.Windows.Media,
 * keeping alpha and all three color channels, and format a System.Drawing color as a hex string.
 */
using System.Windows.Media;

namespace csExtensions
{
    //----------------------- ExtendSystems Erweiterung
    public static class _Colors
    {
        /// <param name="_col">System.Drawing.Color</param>
        /// <returns>System.Windows.Media.Color</returns>
        public static Color dtToMediaColor(this System.Drawing.Color _col)
        {
            return Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
        }

        /// <param name="_col">System.Windows.Media.Color</param>
        /// <returns>System.Drawing.Color</returns>
        public static System.Drawing.Color dtToSystemColor(this Color _col)
        {
            return System.Drawing.Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
        }

        /// <param name="_col">System.Drawing.Color</param>
        /// <returns>System.String - Hexcolor (inkl. Alphachannel)</returns>
        public static string dtToRGBcolorString(this System.Drawing.Color _col)
        {
            // Each channel becomes two upper-case hex digits in ARGB order; for example A 255, R
            // 16, G 0, B 171 gives "#FF1000AB".
            string _RetVal = "#";
            _RetVal += _col.A.ToString("X2");
            _RetVal += _col.R.ToString("X2");
            _RetVal += _col.G.ToString("X2");
            _RetVal += _col.B.ToString("X2");
            return _RetVal;
        }
    }
    //----------------------- ExtendSystems Erweiterung
}
