/*
 * Left-pads an integer's decimal text to a minimum width, so 7 with 3 and '0' gives "007"; longer
 * numbers are not cut.
 */
namespace csExtensions
{
    public static class _Int
    {
        public static string dtToString(this int _d1, int _PadCount, char _PadWith)
        {
            return _d1.ToString().PadLeft(_PadCount, _PadWith);
        }

        public static string dtToString(this int _d1, int _PadCount, string _PadWith)
        {
            // char.Parse throws unless _PadWith is exactly one character.
            return _d1.ToString().PadLeft(_PadCount, char.Parse(_PadWith));
        }
    }
}
