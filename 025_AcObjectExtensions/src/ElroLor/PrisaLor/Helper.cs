/*
 * Builds and checks 37-character license keys and shows German-language message boxes. A key joins
 * three parts: an 8-character version part (4 characters padded left with '0', a '.', then 3
 * characters padded right with '0'), a 10-character zero-padded tool id, and a 19-character
 * zero-padded serial number. The build methods produce these parts. The get and isValid methods
 * cut a key apart at offsets 0, 8 and 18 and check each part. A reflection helper calls a
 * parameterless method by its name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ElroLor.PrisaLor
{
    public class Helper
    {
        //***********************************************
        //*                                             *
        //*           Allgemeine Funktionen             *
        //*                                             *
        //***********************************************
        
        #region Allgemeine Funktionen

        public static void showError(Exception _exp)
        {
            // Only the exception's Message is shown, without its type or stack trace, after the
            // prefix "Fehler: ".
            System.Windows.Forms.MessageBox.Show("Fehler: " + _exp.Message);
        }

        public static void showError(Exception _exp, string _msg)
        {
            // The caller's text comes first, then the exception message on a new line.
            System.Windows.Forms.MessageBox.Show("Fehler: " + _msg + "\n" + _exp.Message);
        }

        public static void showError(string _msg)
        {
            System.Windows.Forms.MessageBox.Show("Fehler: " + _msg);
        }

        /// <summary>
        /// Uses "Achtung: " instead of "Fehler: " to mark a warning; License uses it when the
        /// company data could not be saved.
        /// </summary>
        public static void showMessage(string _msg)
        {
            System.Windows.Forms.MessageBox.Show("Achtung: " + _msg);
        }

        #endregion


        //***********************************************
        //*                                             *
        //*             Hilfsfunktionen                 *
        //*                                             *
        //***********************************************

        #region Hilfsfunktionen

        
        public const char PadChar = '0';
        /// <summary>
        /// Separator between the two version parts; both buildAutocadKey overloads insert it, and
        /// isValidAutocadKey requires exactly one.
        /// </summary>
        public const char MidChar = '.';
        public const int DefaultTestDuration = 10; //in Tagen
        public const int DefaultLicenseDuration = 10950; //in Tagen, entspricht 30 Jahren

        /// <summary>
        /// The part lengths add up to KeyLength: 8 + 10 + 19 = 37, and the version part is 4 + 1 +
        /// 3 = 8.
        /// </summary>
        public const int ToolKeyLength = 10;
        public const int SerialNumberKeyLength = 19;
        public const int AutocadLeftKeyLength = 4;
        public const int AutocadRightKeyLength = 3;
        public const int AutocadKeyLength = 8;
        public const int KeyLength = 37;


        public static string getAutocadKey(string _key)
        {
            // The offsets here and in the next two methods are literals, so they must change
            // together with AutocadKeyLength and ToolKeyLength; a key shorter than 8 characters
            // throws ArgumentOutOfRangeException.
            return _key.Substring(0, 8);
        }

        public static string getToolKey(string _key)
        {
            // Takes characters 8 to 17, which hold the padded tool id.
            return _key.Substring(8, 10);
        }

        public static string getSerialnumberKey(string _key)
        {
            // Takes everything from index 18, which is the 19-character serial part of a
            // 37-character key.
            return _key.Substring(18);
        }

        public static long getSerialnumber(string _snStr)
        {
            // Leading zeros vanish in the conversion: "0000000000000000042" gives 42. Non-numeric
            // text throws a FormatException.
            return Convert.ToInt64(_snStr);
        }

        /// <summary>
        /// Accepts only text of exactly 19 characters that parses as a long. A 19-digit value above
        /// 9223372036854775807 raises OverflowException, which is caught here, so the method
        /// returns false.
        /// </summary>
        public static bool isValidSerialNumber(string _snNr)
        {
            if (_snNr == null)
                return false;
            if (_snNr.Length != SerialNumberKeyLength)
                return false;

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
            // The length is tested on the untrimmed input, so a key with surrounding whitespace
            // does not have 37 characters and is rejected before the Trim below runs.
            if (_key == null)
                return false;
            int length = _key.Length;
            if (length != KeyLength)
                return false;

            _key = _key.Trim().ToUpper();
            // The three parts are checked in key order, and the first one that fails ends the
            // check.
            if (!isValidAutocadKey(getAutocadKey(_key)))
                return false;
            if (!isValidToolKey(getToolKey(_key)))
                return false;
            if (!isValidSerialNumber(getSerialnumberKey(_key)))
                return false;
            return true;

        }

        public static string getAutocadLeftPart(string _key)
        {
                // Reverses buildAutocadKey without any validation: "0024.100" splits into "0024"
                // and "100", and this returns "24".
                string[] parts = _key.Split(MidChar);
                string left = parts[0];
                return left.TrimStart(PadChar);
        }

        public static string getAutocadRightPart(string _key)
        {
                // TrimEnd removes every trailing '0', so the right part of "0024.100" comes back
                // as "1". Text without a '.' makes parts[1] throw IndexOutOfRangeException.
                string[] parts = _key.Split(MidChar);
                string right = parts[1];
                return right.TrimEnd(PadChar);
        }

        /// <summary>
        /// Checks only the shape, not whether the characters are digits. With 8 characters split
        /// into 4 and 3, the single '.' must sit at index 4. So "0024.100" passes and "24.1" fails
        /// the length test.
        /// </summary>
        public static bool isValidAutocadKey(string _key)
        {
            if (_key == null)
                return false;
            if (_key.Trim() == "")
                return false;
            
            _key = _key.Trim().ToUpper();

            //key length must be 8
            if (_key.Length != AutocadKeyLength)
                return false;

            //it must contain the middle char
            if(! _key.Contains(MidChar))
                return false;

            //split parts (left/right)
            string[] parts = _key.Split(MidChar);
            //number of parts must be 2
            if(parts.Length != 2)
                return false;
            string left = parts[0];
            string right = parts[1];

            //getting version left key
            //left key length must be 4 and right kex must be 3
            if(left == null || left.Length != AutocadLeftKeyLength)
                return false;
            //getting version right key
            if(right == null || right.Length != AutocadRightKeyLength)
                return false;

            return true;
        }

        public static bool isValidToolKey(string _key)
        {
            // The length is checked before leading zeros are stripped, so only the padded
            // 10-character form is accepted.
            if(_key == null || _key.Length != ToolKeyLength)
                return false;

            // Zero padding is removed before the Int32 parse. "0000000042" parses as 42.
            // "0000000000" becomes "", which throws and gives false. A value above 2147483647,
            // such as "9999999999", overflows and also gives false.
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
        #endregion

        //***********************************************
        //*                                             *
        //*         Schlüsselerzeugung-Methoden         *
        //*                                             *
        //***********************************************

        #region Schlüsselerzeugung-Methoden

        public static string buildToolKey(long _id)
        {
            // PadLeft never shortens: 42 becomes "0000000042", an id with more than 10 digits
            // stays longer, and -1 becomes "00000000-1".
            string id = _id.ToString();
            return id.PadLeft(ToolKeyLength, PadChar);
        }


        /// <summary>
        /// "24.1" becomes "0024" + "." + "100" = "0024.100". Input with no '.' or with more than
        /// one returns null. Parts longer than 4 or 3 characters are not cut, so the result is then
        /// longer than 8.
        /// </summary>
        public static string buildAutocadKey(string _autocadVersion)
        {
            if (!_autocadVersion.Contains(MidChar))
                return null;
            string[] parts = _autocadVersion.Split(MidChar);
            if (parts.Length != 2)
                return null;

            string _versionLeftKey = parts[0].PadLeft(AutocadLeftKeyLength, PadChar);
            string _versionRightKey = parts[1].PadRight(AutocadRightKeyLength, PadChar);

            return _versionLeftKey + MidChar + _versionRightKey; //key length = 8
        }

        /// <summary>
        /// Applies the same padding as the one-argument overload, but without checking for the
        /// separator, because the caller passes the two parts already split.
        /// </summary>
        public static string buildAutocadKey(string _autocadVerLeftPart, string _autocadVerRightPart)
        {
            _autocadVerLeftPart = _autocadVerLeftPart.PadLeft(AutocadLeftKeyLength, PadChar);
            _autocadVerRightPart = _autocadVerRightPart.PadRight(AutocadRightKeyLength, PadChar);
            return _autocadVerLeftPart + MidChar + _autocadVerRightPart; //key length = 8
        }


        public static string buildSerialNumberKey(long _sn)
        {
            string snNr = _sn.ToString();
            // A non-negative long has at most 19 digits (9223372036854775807), so the result is
            // exactly 19 characters for those values.
            return snNr.PadLeft(SerialNumberKeyLength, PadChar);
        }



        //***********************************************
        //*                                             *
        //*                    Generatoren              *
        //*                                             *
        //***********************************************


        public static long getNextTick()
        {
            // Returns the local clock in 100-nanosecond ticks.
            return DateTime.Now.Ticks;
        }


        ///////////////////////////////

        public static string buildLicenseKey(long _toolId, string _autocadLeftPart, string _autocadRightPart, long _seriennummer)
        {
            //tool key
            string toolKey = buildToolKey(_toolId);
            //Autocad Version key
            string autoCADKey = buildAutocadKey(_autocadLeftPart, _autocadRightPart);
            //Seriennummer key
            string snKey = buildSerialNumberKey(_seriennummer);

            // The order must be version, tool, then serial to match getAutocadKey, getToolKey and
            // getSerialnumberKey, even though the parameters list the tool id first.
            return autoCADKey + toolKey + snKey;
        }

        public static string buildLicenseKey(long _toolId, string _autocadVersion, long _seriennummer)
        {
            //tool key
            string toolKey = buildToolKey(_toolId);
            //Autocad Version key
            string autoCADKey = buildAutocadKey(_autocadVersion);
            //Seriennummer key
            string snKey = buildSerialNumberKey(_seriennummer);

            // If buildAutocadKey returned null, the concatenation treats it as empty, so the key
            // has 0 + 10 + 19 = 29 characters and fails isValidKey.
            return autoCADKey + toolKey + snKey;
        }

        #endregion



        /// <summary>
        /// Looks the method up by name among public members. A missing method returns null, which
        /// cannot be told apart from a void method or one that returns null. Overloaded names make
        /// GetMethod throw AmbiguousMatchException.
        /// </summary>
        public static Object callMethod(Object _object, String _methodName)
        {
            MethodInfo methodInfo = _object.GetType().GetMethod(_methodName);
            if (methodInfo == null)
            {
                return null;
            }

            return methodInfo.Invoke(_object, null);
        }


    }
}
