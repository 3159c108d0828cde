using System.Collections.Generic;
using System.Linq;

namespace csExtensions
{
    internal static class _List
    {
        /// <summary>
        /// Builds one wildcard pattern (WcMatch) matching exactly the given strings: the entries joined with ",",
        /// their wildcard characters escaped with "`".
        /// </summary>
        internal static string dtToWcmatchString(this List<string> _Strings)
        {
            return string.Join(",", _Strings.Select(s => string.Concat(s.Select(c => "#@.*?~[]-`,".IndexOf(c) < 0 ? c.ToString() : "`" + c))));
        }
    }
}
