/*
 * Treats two doubles as equal when they differ by at most _Fuzzy, inclusive.
 */
using System;

namespace csExtensions
{
  public static class _Double
  {
    public static bool dtEqual(this double _d1, double _d2, double _Fuzzy)
    {
      return Math.Abs(_d1 - _d2) <= _Fuzzy;
    }
  }
}
