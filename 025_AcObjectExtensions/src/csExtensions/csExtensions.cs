/*
 * Small extension helpers: conversions between System.Drawing and WPF colors, a hex color string,
 * dictionary builders from key and value lists, and a tolerance comparison for doubles.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace csExtensions
{
    #region public extensions
    public static class _Colors
    {
        public static Color dtToMediaColor(this System.Drawing.Color _col)
        {
            // All four channels, alpha included, are copied one to one.
            return Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
        }
        public static System.Drawing.Color dtToSystemColor(this Color _col)
        {
            return System.Drawing.Color.FromArgb(_col.A, _col.R, _col.G, _col.B);
        }
        public static string dtToRGBcolorString(this System.Drawing.Color _col)
        {
            // Alpha comes first, so opaque red yields #FFFF0000, and the result is always nine
            // characters long.
            string retval = "#";
            retval += _col.A.ToString("X2");
            retval += _col.R.ToString("X2");
            retval += _col.G.ToString("X2");
            retval += _col.B.ToString("X2");
            return retval;
        }
    }
    #endregion

    #region internal extensions    
    internal static class _Dictionary
    {
        #region Methods
        internal static Dictionary<string, object> dtKeyToUpper(this Dictionary<string, object> _InputDictionary)
        {
            Dictionary<string, object> retval = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> kvp in _InputDictionary)
            {
                // Keys that differ only by case collide after upper-casing, and Add then throws
                // ArgumentException.
                retval.Add(kvp.Key.ToUpper(), kvp.Value);
            }
            return retval;
        }
        internal static Dictionary<string, string> dtToDictionary(this List<string> _Keys)
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();
            foreach (string key in _Keys)
            {
                // Duplicate keys make Add throw, and every value starts as an empty string.
                retval.Add(key, "");
            }
            return retval;
        }
        internal static Dictionary<string, string> dtToDictionary(this List<string> _Keys, List<string> _Values)
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();
            for (int i = 0; i < _Keys.Count; i++ )
            {
                // Values pair with keys by index. Keys beyond the last value get an empty string,
                // and surplus values are dropped; for example, keys a, b, c with the single value
                // 1 give a=1, b and c empty.
                string value = _Values.Count > i ? _Values[i] : "";
                retval.Add(_Keys[i],value);
            }
            return retval;
        }
        #endregion
    }
    internal static class _Double
    {
        /// <summary>
        /// compares a double with epsi = _Fuzzy
        /// if with epsi return true
        /// </summary>
        /// <param name="_d1"></param>
        /// <param name="_d2"></param>
        /// <returns></returns>
        internal static bool dtEqual(this double _d1, double _d2, double _Fuzzy)
        {
            // The bound is inclusive, so 2.0 and 2.5 with _Fuzzy 0.5 compare as equal.
            return Math.Abs(_d1 - _d2) <= _Fuzzy;
        }
    }
    #endregion
}
