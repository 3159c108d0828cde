/*
 * Builds, splits and validates 37-character license keys made of an 8-character Acad version part,
 * a 10-digit tool part and a 19-digit serial part, each padded with PadChar. The build methods and
 * the get/isValid methods mirror each other through the same length constants, so changing one
 * constant changes both sides. Also holds default durations, WinForms message-box helpers and a
 * reflection-based call helper.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

namespace QuaviNor
{
    public class Helper
    {
        /// <summary>
        /// PadChar fills every fixed-width key segment; MidChar separates the two halves of the
        /// Acad version part.
        /// </summary>
        public const char PadChar = '0';
        public const char MidChar = '.';

        public const int DefaultTestDuration = 10;        // 10 Tage Default testlaufzeit
        /// <summary>
        /// 10950 days equals 365 * 30, the same value as DefaultFreeWareLicenseDuration.
        /// </summary>
        public const int DefaultLicenseDuration = 10950;  // 30 Jahre Default Lizenzablaufzeit
        public const int DefaultFreeWareLicenseDuration = 365 * 30;// 30 Jahre Default Lizenzablaufzeit

        public const int ToolKeyLength = 10;
        public const int SerialNumberKeyLength = 19;
        public const int AutocadLeftKeyLength = 4;
        public const int AutocadRightKeyLength = 3;
        public const int AutocadKeyLength = AutocadLeftKeyLength + AutocadRightKeyLength + 1;
        /// <summary>
        /// 8 + 10 + 19 = 37 characters; isValidKey rejects any other length.
        /// </summary>
        public const int KeyLength = AutocadKeyLength + ToolKeyLength + SerialNumberKeyLength;

        public const String UniversalAcadVersionNumber = "R##.###";
                
        /// <summary>
        /// The showError and showMessage overloads open a blocking WinForms message box, prefixed
        /// "Fehler" for errors and "Achtung" for notices.
        /// </summary>
        public static void showError(Exception _exp)
        {
            MessageBox.Show("Fehler: "+_exp.Message);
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


        /// <summary>
        /// The three get*Key methods split a full key by position: characters 0 to 7 are the Acad
        /// part, 8 to 17 the tool part, and 18 onward the serial part. Substring throws for a key
        /// shorter than the start index, so check the length first.
        /// </summary>
        public static String getAutocadKey(String _key)
        {
            return _key.Substring(0, AutocadKeyLength);
        }

        public static String getToolKey(String _key)
        {
            return _key.Substring(AutocadKeyLength, ToolKeyLength);
        }

        public static String getSerialnumberKey(String _key)
        {
            return _key.Substring(AutocadKeyLength + ToolKeyLength);
        }

        /// <summary>
        /// Convert.ToInt64 returns 0 for null and throws on non-numeric or out-of-range text.
        /// </summary>
        public static Int64 getSerialnumber(String _snStr)
        {
            return Convert.ToInt64(_snStr);
        }

        public static bool isValidSerialNumber(String _snNr)
        {
            if (_snNr == null || _snNr.Length != SerialNumberKeyLength)
            {
                return false;
            }

            // Parsing serves as the digit check: 19 characters that Convert.ToInt64 rejects,
            // including values above 9223372036854775807, give false.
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

        public static bool isValidKey(String _key)
        {
            if (_key == null)
            {
                return false;
            }

            // Length is checked before trimming, so callers must trim first, as CyveLio does.
            int len = _key.Length;
            if (len != KeyLength)
            {
                return false;
            }

            _key = _key.Trim().ToUpper();

            // prüft den Acad Key Anteil vom Licensekey
            if (isValidAutocadKey(getAutocadKey(_key)) == false)
            {
                return false;
            }

            // prüft den Tool Anteil vom Licensekey
            if (isValidToolKey(getToolKey(_key)) == false)
            {
                return false;
            }

            // prüft den Seriennummeranteil vom Licensektey
            if (isValidSerialNumber(getSerialnumberKey(_key)) == false)
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// getAutocadLeftPart and getAutocadRightPart undo the Acad half of buildAutocadKey:
        /// "0024.100" yields "24" and "1". Index [1] throws when the input has no MidChar.
        /// </summary>
        public static String getAutocadLeftPart(String _key)
        {
            String autocadLeftPart = _key.Split(MidChar)[0];
            return autocadLeftPart.TrimStart(PadChar);
        }

        public static String getAutocadRightPart(String _key)
        {
            String autocadRightPart = _key.Split(MidChar)[1];
            return autocadRightPart.TrimEnd(PadChar);
        }

        public static bool isValidAutocadKey(String _key)
        {
            if (_key == null || _key.Trim() == "")
            {
                return false;
            }

            _key = _key.Trim().ToUpper();

            String autocadLeftPartStr;
            String autocadRightPartStr;

            // gebe error wenn die länge ungültig
            if (_key.Length != 8)
            {
                return false;
            }

            // gebe error wenn der midchar nicht exist
            if (_key.Contains(MidChar) == false)
            {
                return false;
            }

            // hole die Acad versionsnummer
            String[] splitArray = _key.Split(MidChar);
            if (splitArray.Length != 2)
            {
                return false;
            }
            autocadLeftPartStr = splitArray[0];
            autocadRightPartStr = splitArray[1];
            if (autocadLeftPartStr == null || autocadLeftPartStr.Length != 4)
            {
                return false;
            }
            if (autocadRightPartStr == null || autocadRightPartStr.Length != 3)
            {
                return false;
            }

            return true;
        }

        public static bool isValidToolKey(String _key)
        {
            if (_key == null || _key.Length != 10)
            {
                return false;
            }

            // Leading pad characters are stripped before parsing, so an all-zero tool key becomes
            // "" and fails. A value above 2147483647 overflows Int32 and fails as well.
            _key = _key.TrimStart(PadChar);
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

        // baut den 10 stelligen Tool Key zusammen
        public static String buildToolKey(Int64 _id)
        {
            // 42 becomes "0000000042"; PadLeft never truncates, so an id longer than 10 digits
            // gives a longer segment that isValidKey rejects.
            String tmpKey = _id.ToString();
            return tmpKey.PadLeft(ToolKeyLength, PadChar);
        }

        public static String buildAutocadKey(String _autocadVersion)
        {
            // Returns null when the version has no dot or more than one. Otherwise "24.1" becomes
            // "0024.100"; a left part over 4 digits is kept whole.
            if (_autocadVersion.Contains(MidChar) == false)
            {
                return null;
            }

            String[] stringArr = _autocadVersion.Split(MidChar);
            if (stringArr.Length != 2)
            {
                return null;
            }
            String leftPart = stringArr[0];
            String rightPart = stringArr[1];
            leftPart = leftPart.PadLeft(AutocadLeftKeyLength, PadChar);
            rightPart = rightPart.PadRight(AutocadRightKeyLength, Char.Parse("0"));
            return leftPart + MidChar + rightPart;
        }

        public static String buildAutocadKey(String _autocadVerLeftPart, String _autocadVerRightPart)
        {
            _autocadVerLeftPart = _autocadVerLeftPart.PadLeft(AutocadLeftKeyLength, PadChar);
            _autocadVerRightPart = _autocadVerRightPart.PadRight(AutocadRightKeyLength, PadChar);
            return _autocadVerLeftPart + MidChar + _autocadVerRightPart;
        }

        public static String buildSerialNumberKey(Int64 _sn)
        {
            // 7 becomes "0000000000000000007"; every non-negative Int64 fits the 19-character
            // width.
            String snKey = _sn.ToString();
            return snKey.PadLeft(SerialNumberKeyLength, PadChar);
        }

        public static Int64 getNextTick()
        {
            // Local-clock ticks in 100-nanosecond units; the value fits within the 19-digit serial
            // width.
            return DateTime.Now.Ticks;
        }

        // baut den licensekey zusammen
        public static String buildLicenseKey(Int64 _toolId, String _autocadLeftPart, String _autocadRightPart, Int64 _seriennummer)
        {
            String toolKey = Helper.buildToolKey(_toolId);
            String autocadKey = Helper.buildAutocadKey(_autocadLeftPart, _autocadRightPart);

            String snKey = Helper.buildSerialNumberKey(_seriennummer);
            // Concatenates the parts in Acad, tool, serial order, the order getAutocadKey,
            // getToolKey and getSerialnumberKey read them back.
            return autocadKey + toolKey + snKey;
        }


        // baut den licensekey zusammen
        public static String buildLicenseKey(Int64 _toolId, String _autocadVersion, Int64 _seriennummer)
        {
            String toolKey = Helper.buildToolKey(_toolId);
            String autocadKey = Helper.buildAutocadKey(_autocadVersion);

            String snKey = Helper.buildSerialNumberKey(_seriennummer);
            return autocadKey + toolKey + snKey;
        }

        public static object callMethod(Object _object, String _methodName)
        {
            // GetMethod(name) finds a public method by name, returns null when none exists, and
            // throws AmbiguousMatchException for overloaded names.
            MethodInfo methodInfo = _object.GetType().GetMethod(_methodName);
            if (methodInfo == null)
            {
                return null;
            }
            // The method is invoked with no arguments, so it must be parameterless; a void method
            // yields null.
            return methodInfo.Invoke(_object, null);
        }
    }
}
