using System;

namespace csExtensions
{
    static class _Double
    {
        /// <summary>
        /// Check whether the two Doubles within a tolerance to each other are
        /// </summary>
        /// <param name="_d1">Double 1</param>
        /// <param name="_d2">Double 2</param>
        /// <param name="_Fuzzy">Tolerance to compare the double</param>
        /// <returns></returns>
        internal static
        bool dtEqual(this double _d1, double _d2, double _Fuzzy)
        {
            // Inclusive: a difference exactly equal to _Fuzzy counts as equal. A zero tolerance
            // means exact equality.
            return Math.Abs(_d1 - _d2) <= _Fuzzy;
        }
    }
}
