using System;

namespace csExtensions
{
    static class _Int
    {
        /// <summary>
        /// Converts to string, padded on the left to the given length
        /// </summary>
        /// <param name="_d1"></param>
        /// <param name="_PadCount"></param>
        /// <param name="_PadWith"></param>
        /// <returns></returns>
        internal static
            string dtToString(this int _d1, int _PadCount, char _PadWith)
        {
            return _d1.ToString().PadLeft(_PadCount, _PadWith);
        }
        /// <summary>
        /// Converts to string, padded on the left to the given length
        /// </summary>
        /// <param name="_d1"></param>
        /// <param name="_PadCount"></param>
        /// <param name="_PadWith"></param>
        /// <returns></returns>
        internal static
            string dtToString(this int _d1, int _PadCount, string _PadWith)
        {
            // Only a single-character string is accepted; Convert.ToChar throws on any other
            // length.
            return _d1.ToString().PadLeft(_PadCount, Convert.ToChar(_PadWith));
        }
    }
}
