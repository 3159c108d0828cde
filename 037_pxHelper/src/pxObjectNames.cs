using System;

namespace pxHelper
{
    /// <summary>
    /// class zum vergleichen der Blocknamen, bzw, der welcher blockname für was steht
    /// </summary>
    public static class pxObjectNames
    {
        /// <summary>
        /// Compares the upper-cased name against the three block names. A null name throws.
        /// </summary>
        public static bool IsPipeObjectName(string _CheckName)
        {
            bool _bOut = false;
            // ToUpper uses the current culture, so "tstück" still matches "TSTÜCK".
            _CheckName = _CheckName.ToUpper();
            {
                if (_CheckName == pxObjectNames.Bogen || _CheckName == pxObjectNames.Rohr || _CheckName == pxObjectNames.TStueck)
                {
                    _bOut = true;
                }
            }
            return _bOut;
        }


        //Namen der Dynamischen Bloecke ( Richtigerweise sollten _BlockNames + _Blockorientierung
        // jedoch nicht verschmelzen - zuviel CntxAuflösung aufwand

        public static string Bogen = "BOGEN";

        public static string Rohr = "ROHR";

        public static string TStueck = "TSTÜCK";
    }
}
