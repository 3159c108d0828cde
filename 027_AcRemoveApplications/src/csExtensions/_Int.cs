using System;
using System.Collections.Generic;
using System.Linq;

namespace csExtensions
{
    internal static class _Int
    {
        internal static string dtToString(this int _d1, int _PadCount, char _PadWith)
        {
            return _d1.ToString().PadLeft(_PadCount, _PadWith);
        }

        internal static string dtToString(this int _d1, int _PadCount, string _PadWith)
        {
            return _d1.ToString().PadLeft(_PadCount, System.Convert.ToChar(_PadWith));
        }

        /// <summary>
        /// Sets characters from the least significant bit upwards, and the result is reversed so
        /// the most significant bit comes first: 5 gives "0…0101". A negative x is shifted
        /// arithmetically, so the loop stops after all 32 bits are set.
        /// </summary>
        internal static string dtToBinär32String( this int x, bool _reverse= true)
        {
            char[] a = new char[32];

            for (int i = 0; i < a.Length; i++ )
            {
                a[i]='0';
            }
    
            int z = 0;
            for (; x != 0 && z < a.Length; x >>= 1)
            {
                a[z++] = (x & 1) == 1 ? '1' : '0';
            }
            
            if (_reverse)
               Array.Reverse(a);

            return new string(a);
        }
        /// <summary>
        /// Each character of the 32-digit string is mapped by its bit value, from 2^31 down to 1.
        /// _SearchedBit must be exactly one power of two, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        internal static bool dtLogand(this int x, int _SearchedBit)
        {
            Dictionary<long, int> dic = new Dictionary<long, int>();
            string bin32 =  x.dtToBinär32String();
            char c;
            for (int i = 0; i < bin32.Length;i++ )
            {
                c = bin32[i];
                dic.Add((long)Math.Pow(2, 32 - dic.Count - 1), (int)Convert.ToInt16(c.ToString()));
            }

            return dic[_SearchedBit] == 1 ? true : false;
        }
    }
}
