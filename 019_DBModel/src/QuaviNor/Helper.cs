/*
 * Shows German message boxes with a fixed prefix, and builds, splits and checks license keys made
 * of three fixed-width parts. A full key starts with an eight-character AutoCAD part (four
 * characters, '.', three characters). Then come a ten-character zero-padded tool id and a
 * nineteen-character zero-padded serial number, 37 characters in all. The build methods pad each
 * part and join them, the get methods cut a key apart by the same widths, and the isValid methods
 * check the parts and the whole. callMethod invokes a parameterless public method by name through
 * reflection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

namespace QuaviNor
{
    public class Helper
    {
        public const char PadChar = '0';
        public const char MidChar = '.';

        public const int DefaultTestDuration = 10;
        /// <summary>
        /// Both durations evaluate to 10950; their unit is not fixed here.
        /// </summary>
        public const int DefaultLicenseDuration = 365 * 30;
        public const int DefaultFreeWareLicenseDuration = 365 * 30; 

        public const int ToolKeyLength = 10;
        public const int SerialNumberKeyLength = 19;

        public const int AutocadLeftKeyLength = 4;
        public const int AutocadRightKeyLength = 3;
        public const int AutocadKeyLength = 8;

        /// <summary>
        /// Equals AutocadKeyLength + ToolKeyLength + SerialNumberKeyLength: 8 + 10 + 19.
        /// </summary>
        public const int KeyLength = 37;
        public const string UniversalAcadVersionNumber = "R##.###";


        public static void showError(Exception _exp)
        {
            MessageBox.Show("Fehler: " + _exp.Message);
        }

        public static void showError(Exception _exp, String _msg)
        {
            MessageBox.Show("Fehler: " + _msg + "\n" + _exp.Message);
        }


        public static void showError(String _msg)
        {
            MessageBox.Show("Fehler: " + _msg);
        }

        public static void showMessage(String _msg)
        {
            MessageBox.Show("Achtung: " + _msg);
        }


        public static string getAutocadKey(string _key)
        {
            // Substring throws when the key is shorter than the span it cuts; isValidKey checks
            // for 37 characters before calling these cutters.
            return _key.Substring(0, AutocadKeyLength);
        }

        public static string getToolKey(string _key)
        {
            return _key.Substring(AutocadKeyLength, ToolKeyLength);
        }

        public static String getSerialnumberKey(String _key)
        {
            // Takes everything from position 18 onward, so for a 37-character key this is the last
            // 19 characters.
            return _key.Substring(AutocadKeyLength + ToolKeyLength);
        }

        public static long getSerialnumber(String _snStr)
        {
            return Convert.ToInt64(_snStr);
        }

        public static bool isValidSerialNumber(String _snNr)
        {
            if (_snNr == null)
            {
                return false;
            }

            // Nineteen digits can exceed Int64.MaxValue (9223372036854775807); such values fail
            // the conversion below and return false.
            if (_snNr.Length != SerialNumberKeyLength)
            {
                return false;
            }

            try
            {
                Convert.ToInt64(_snNr);
                return true;
            }
            catch
            {
                return false;
            }
            
        }

        public static bool isValidKey(string _key)
        {
            if (_key == null)
            {
                return false;
            }

            int l = _key.Length;

            if (l != KeyLength)
            {
                return false;
            }

            _key = _key.Trim().ToUpper();

            // The parts are checked in key order (AutoCAD part, tool id, serial number), and the
            // first failure returns false.
            if (!isValidAutocadKey(getAutocadKey(_key)))
            {
                return false;
            }

            if (!isValidToolKey(getToolKey(_key)))
            {
                return false;
            }

            if (!isValidSerialNumber(getSerialnumberKey(_key)))
            {
                return false;
            }

            return true;
        }

        public static String getAutocadLeftPart(String _key)
        {
            string[] s = _key.Split(MidChar);
            string s1 = s[0];

            // Strips the leading padding, e.g. "0018.100" gives "18"; a key without '.' yields its
            // whole text here.
            return s1.TrimStart(PadChar);
        }

        public static String getAutocadRightPart(String _key)
        {
            string[] s = _key.Split(MidChar);
            // Requires a '.' in the key. For "0018.100", s[1] is "100", which TrimEnd turns into
            // "1".
            string s2 = s[1];
  
            return s2.TrimEnd(PadChar);
        }

        public static bool isValidAutocadKey(String _key)
        {
            if (_key == null || _key.Trim() == "")
            {
                return false;
            }

            _key = _key.Trim().ToUpper();

            int j = _key.Length;

            // Only the shape is checked: any characters are accepted in the four left and three
            // right positions, so "ABCD.EFG" passes.
            if (j != AutocadKeyLength)
            {
                return false;
            }

            if (!_key.Contains(MidChar))
            {
                return false;
            }

            string[] s = _key.Split(MidChar);

            if (s.Length != 2)
            {
                return false;
            }

            if (s[0] == null || s[0].Length != AutocadLeftKeyLength)
            {
                return false;
            }

            if (s[1] == null || s[1].Length != AutocadRightKeyLength)
            {
                return false;
            }

            return true;
        }

        public static bool isValidToolKey(String _key)
        {
            if (_key == null || _key.Length != ToolKeyLength)
            {
                return false;
            }

            // remove the pad chars
            _key = _key.TrimStart(PadChar);

            // An all-zero key trims to the empty string, which fails conversion; values above
            // Int32.MaxValue also fail here.
            try
            {
                Convert.ToInt32(_key);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static String buildToolKey(long _id)
        {
            string s = _id.ToString();

            // PadLeft never truncates, so ids with more than ten digits produce a longer key.
            return s.PadLeft(ToolKeyLength, PadChar);
        }

        public static String buildAutocadKey(string _autocadVersion)
        {
            
            if (!_autocadVersion.Contains(MidChar))
            {
                return null;
            }

            string[] s = _autocadVersion.Split(MidChar);

            if (s.Length != 2)
            {
                return null;
            }

            // Worked example: "18.1" pads to "0018" and "100", giving "0018.100". Input with no
            // '.' or with more than one returns null.
            string leftPart = s[0].PadLeft(AutocadLeftKeyLength, PadChar);
            string rightPart = s[1].PadRight(AutocadRightKeyLength, PadChar);

            return (leftPart + MidChar + rightPart);
        }

        public static string buildAutocadKey(string _autocadVerLeftPart, string _autocadVerRightPart)
        {
            _autocadVerLeftPart = _autocadVerLeftPart.PadLeft(AutocadLeftKeyLength, PadChar);
            _autocadVerRightPart = _autocadVerRightPart.PadRight(AutocadRightKeyLength, PadChar);

            return (_autocadVerLeftPart + MidChar + _autocadVerRightPart);
        }

        public static String buildSerialNumberKey(long _sn)
        {
            string s = _sn.ToString();

            return s.PadLeft(SerialNumberKeyLength, PadChar);
        }

        public static long getNextTick()
        {
            return DateTime.Now.Ticks;
        }

        public static String buildLicenseKey(long _toolId, String _autocadLeftPart, String _autocadRightPart, long _seriennummer)
        {         
            string k = buildToolKey(_toolId);
            string a = buildAutocadKey(_autocadLeftPart, _autocadRightPart);
            string sn = buildSerialNumberKey(_seriennummer);

            // The AutoCAD part comes first even though the tool key is built first. For example,
            // tool 42, parts "18" and "1" and serial 5 give "0018.100" + "0000000042" +
            // "0000000000000000005".
            return (a + k + sn);
        }

        public static String buildLicenseKey(long _toolId, String _autocadVersion, long _seriennummer)
        {
            string k = buildToolKey(_toolId);
            string a = buildAutocadKey(_autocadVersion);
            string sn = buildSerialNumberKey(_seriennummer);

            return (a + k + sn);
        }

        public static object callMethod(Object _object, string _methodName)
        {
            // GetMethod finds public methods only and throws when several overloads share the
            // name. A missing method yields null, and so does invoking a void method.
            MethodInfo mi = _object.GetType().GetMethod(_methodName);


            if (mi == null)
            {
                return null;
            }

            return mi.Invoke(_object, null);
        }

    }
}
