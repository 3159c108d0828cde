/*
 * Encodes an attribute name, attribute handle, block name and block handle as one string joined by
 * '%'. It parses such strings back into a PlanlistenKopfInfo, which also carries a value.
 * buildPlanlistenKopfString produces the form that isPlanlistenKopf accepts and
 * buildPlanlistenKopfInfo splits. buildPlanlistenKopfInfoIncludeValue accepts that form followed
 * by a comma and a value.
 */
using System;
using System.Windows.Forms;



namespace PELVAVEL.PlanlistenPatterns
{
    public struct PlanlistenKopfInfo
    {
        public string Name;
        public string Handle;
        public string Value;
        public string BlockName;
        public string BlockHandle;

        public PlanlistenKopfInfo(string _n, string _h, string _v, string _bn, string _bh)
        {
            this.Name = _n;
            this.Handle = _h;
            this.Value = _v;
            this.BlockName = _bn;
            this.BlockHandle = _bh;
        }
    }

    public class PlanlistenKopfPattern
    {
        private const char _trennerChar = '%';


        /// <summary>
        /// Prüft den angegeben Pattern gegenüber dem Muster
        /// </summary>
        public static bool isPlanlistenKopf(string _pattern)
        {
            if (_pattern == null || _pattern.Trim() == "")
            {
                return false;
            }
            string[] valuesEx = _pattern.Split(_trennerChar);
            // Exactly four parts are required: "A%1F%B%2A" passes, while a part containing '%'
            // adds pieces and fails.
            if (valuesEx == null || valuesEx.Length != 4)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Einen PlkopfPattern-String zusammenbauen 
        /// </summary>
        public static string buildPlanlistenKopfString(string _attName, string _attHandle, string _blockName, string _blockHandle)
        {
            // Value is not encoded; the order Name, Handle, BlockName, BlockHandle is the order
            // buildPlanlistenKopfInfo reads back.
            return _attName + _trennerChar + _attHandle + _trennerChar + _blockName + _trennerChar + _blockHandle;
        }
        /// <summary>
        /// Einen PlkopfPattern-String zusammenbauen 
        /// </summary>
        public static string buildPlanlistenKopfString(PlanlistenKopfInfo _plkInfo)
        {
            return buildPlanlistenKopfString(_plkInfo.Name, _plkInfo.Handle, _plkInfo.BlockName, _plkInfo.BlockHandle);
        }

        /// <summary>
        /// Building a PlanlistenKopfo-Object from a given Pattern
        /// </summary>
        public static PlanlistenKopfInfo buildPlanlistenKopfInfo(string _pattern, string _value)
        {
            string[] valuesEx = _pattern.Split(_trennerChar);
            // No length check here: fewer than four parts throws IndexOutOfRangeException, and
            // extra parts are ignored.
            return new PlanlistenKopfInfo(valuesEx[0], valuesEx[1], _value, valuesEx[2], valuesEx[3]);
        }

        public static PlanlistenKopfInfo buildPlanlistenKopfInfoIncludeValue(string _pattern)
        {
            // Only text before the first comma is the pattern and everything after it is the
            // value, commas included: "A%1F%B%2A,x,y" gives value "x,y". Without any comma,
            // Substring throws.
            string[] values = _pattern.Split(',');

            string plkPattern = values[0];
            string value = _pattern.Substring(plkPattern.Length + 1);

            return buildPlanlistenKopfInfo(plkPattern, value);
        }
    }
}
