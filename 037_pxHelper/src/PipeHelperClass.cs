/*
 * Turns a Hashtable of keys and numeric values into an AutoCAD ResultBuffer laid out as a Lisp
 * list of pairs. It also derives version labels by matching release segments in the host
 * application's product registry root key, and maps a signed ARGB color to an AutoCAD color index.
 * GetAcadVersion and GetPipeVersion each repeat the same registry lookup on their own. No state is
 * shared between the methods.
 */
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace pxHelper
{
    public class PipeHelperClass
    {
        public static ResultBuffer _DatenToResultBuffer(Hashtable _Daten)
        {
            ResultBuffer myXData = new ResultBuffer();
            // These three markers are reused for every pair. The dotted-pair marker closes each
            // pair after its value, so each pair reads ListBegin, Text, Double, DottedPair.
            TypedValue start = new TypedValue((int)LispDataType.ListBegin);
            TypedValue dottedPair = new TypedValue((int)LispDataType.DottedPair);
            TypedValue end = new TypedValue((int)LispDataType.ListEnd);
            myXData.Add(start);
            // Each key is cast to String, so a non-string key throws InvalidCastException while
            // the buffer is being built.
            foreach (String key in _Daten.Keys)
            {
                myXData.Add(start);
                myXData.Add(new TypedValue((int)LispDataType.Text, key));
                myXData.Add(new TypedValue((int)LispDataType.Double, Convert.ToDouble(_Daten[key])));
                myXData.Add(dottedPair);
            }
            myXData.Add(end);
            return myXData;
        }//-- _Daten to Struct
        //
        // Retrieves the AutoCAD version
        //
        public static bool GetAcadVersion(out String _AcadVersion)
        {
            _AcadVersion = "";
            bool _nVersion = false;

            String strProdRootFinal;
            // The property is looked up by reflection, so the same code runs whether the host type
            // exposes RegistryProductRootKey or only MachineRegistryProductRootKey. If neither
            // exists, GetValue is called on null and throws NullReferenceException.
            if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
                strProdRootFinal = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            else
                strProdRootFinal = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            // Splitting on backslashes makes Contains compare whole path segments. A segment
            // "R18.1" yields "2011", but a segment such as "R18.10" matches none of the cases.
            String[] arrSplitRegPath = strProdRootFinal.Split('\\');

            List<String> arrSplitRegPath2 = new List<string>();
            arrSplitRegPath2.AddRange(arrSplitRegPath);

            if (arrSplitRegPath2.Contains("R17.2"))
            {
                _AcadVersion += "2009";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R18.0"))
            {
                _AcadVersion += "2010";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R18.1"))
            {
                _AcadVersion += "2011";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R18.2"))
            {
                _AcadVersion += "2012";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R19.0"))
            {
                _AcadVersion += "2013";
                _nVersion = true;
            }
            else
            {
                // An unrecognised release still writes "?X?" into the output and returns false, so
                // callers must check the return value before using the text.
                _AcadVersion += "?X?";
                _nVersion = false;
            }
            return _nVersion;
        }

        public static bool GetPipeVersion(ref String _pipeVersion)
        {
            // The incoming value of the ref argument is overwritten, and the year is appended to
            // this prefix. For example, R18.2 gives "WS-PIPE2012", while R17.2 appends nothing and
            // returns "WS-PIPE" with true.
            _pipeVersion = "WS-PIPE";
            bool _nVersion = false;

            String strProdRootFinal;
            if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
                strProdRootFinal = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            else
                strProdRootFinal = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            String[] arrSplitRegPath = strProdRootFinal.Split('\\');

            List<String> arrSplitRegPath2 = new List<string>();
            arrSplitRegPath2.AddRange(arrSplitRegPath);

            if (arrSplitRegPath2.Contains("R17.2"))
            {
                _pipeVersion += "";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R18.0"))
            {
                _pipeVersion += "2010";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R18.1"))
            {
                _pipeVersion += "2011";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R18.2"))
            {
                _pipeVersion += "2012";
                _nVersion = true;
            }
            else if (arrSplitRegPath2.Contains("R19.0"))
            {
                _pipeVersion += "2013";
                _nVersion = true;
            }
            else
            {
                _pipeVersion += "?X?";
                _nVersion = false;
            }
            return _nVersion;
        }

        /// <summary>
        /// A negative int has the top bit set, which means an alpha of 128 or more. Such values are
        /// treated as ARGB: opaque red 0xFFFF0000 is -65536, which is converted to a color and its
        /// ColorIndex is returned. Non-negative input such as 1 is returned unchanged, as if it
        /// were already an index.
        /// </summary>
        public static int GetColorIndexByARGB(int _colARGB)
        {
        //Simple Check
            if (_colARGB < 0)
            { 
            
                Color _col = System.Drawing.Color.FromArgb(_colARGB);


                return AcObjectExtensions._Color.dtConvertToAcColor(_col).ColorIndex;
            }
            else
            {
                return _colARGB;
            }
        }
    }
}
