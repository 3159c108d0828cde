/*
 * Holds one shared set of German validation messages and returns them by name. The static
 * getErrorMessage() creates the single instance on first use and returns that same instance
 * afterwards. The instance overloads then fetch a message either by property name, resolved
 * through reflection, or by an ErrorMessageKey whose member name serves as that property name.
 * Every message has a setter, so a text replaced on the shared instance is what every later caller
 * receives. adjustMessage fills format placeholders in a message.
 */
using System;
using System.Windows.Forms;
using ControlBuilder.UI;
using System.Reflection;

namespace ControlBuilder.UI
{
    public class ErrorMessage
    {
        private string _curLang;
        private static ErrorMessage _errorMsgInstance;
        private string _errInputEmpty = "Bitte geben Sie einen Text ein!";
        private string _errInputEmptyBeschreibung = "Bitte geben Sie eine Beschreibung ein!";
        private string _errInputEmptyKurzzeichen = "Bitte geben Sie ein Kurzzeichen ein!";
        private string _errInputEmptyDichte = "Bitte geben Sie eine Positive Zahl ein!";
        private string _errPositiveNumber = "Bitte geben Sie eine Positive Zahl ein!";
        private string _errValidTyp = "Bitte geben Sie einen gültigen Typ ein!";
        private string _errValidMaterial = "Bitte geben Sie ein gültiges Material ein!";
        private string _errNotValidElementSelected = "Das ausgewählte Element ist nicht gültig!";
        private string _errInputEmptyNotNew = "Bitte geben Sie einen neuen Namen ein!";
        private string _errInputNoDate = "Bitte geben Sie gültiges Datum ein!";

        public string ErrInputNoDate { get => _errInputNoDate; set => _errInputNoDate = value; }
        public string ErrInputEmptyNotNew { get => _errInputEmptyNotNew; set => _errInputEmptyNotNew = value; }
        public string ErrNotValidElementSelected { get => _errNotValidElementSelected; set => _errNotValidElementSelected = value; }
        public string ErrInputEmpty { get => _errInputEmpty; set => _errInputEmpty = value; }
        public string ErrInputEmptyBeschreibung { get => _errInputEmptyBeschreibung; set => _errInputEmptyBeschreibung = value; }
        public string ErrInputEmptyKurzzeichen { get => _errInputEmptyKurzzeichen; set => _errInputEmptyKurzzeichen = value; }
        public string ErrInputEmptyDichte { get => _errInputEmptyDichte; set => _errInputEmptyDichte = value; }
        public string ErrPositiveNumber { get => _errPositiveNumber; set => _errPositiveNumber = value; }
        public string ErrValidTyp { get => _errValidTyp; set => _errValidTyp = value; }
        public string ErrValidMaterial { get => _errValidMaterial; set => _errValidMaterial = value; }

        /// <summary>
        /// Private, so instances come only from the static getErrorMessage().
        /// </summary>
        private ErrorMessage() { }
        public static ErrorMessage getErrorMessage()
        {
            if (_errorMsgInstance == null)
            {
                _errorMsgInstance = new ErrorMessage();
            }
            return _errorMsgInstance;
        }

        public string adjustMessage(string _msg, string[] _parameters)
        {
            // The string array becomes String.Format's argument array, so element 0 fills {0};
            // e.g. "{0} fehlt" with ["Name"] gives "Name fehlt".
            return String.Format(_msg, _parameters);
        }

        public string getErrorMessage(string _msg)
        {
            // Case-sensitive lookup of a public instance property by name; a name with no such
            // property gives the fallback text "NO-ERROR-MESSAGE" instead of null.
            PropertyInfo pi = GetType().GetProperty(_msg);
            if (pi != null)
            {
                return (pi.GetValue(this, null)).ToString();
            }
            return "NO-ERROR-MESSAGE";
        }

        public string getErrorMessage(ErrorMessageKey _em)
        {
            // ErrNone means there is no error, so null is returned rather than the fallback text.
            if (_em == ErrorMessageKey.ErrNone)
            {
                return null;
            }
            // The "F" format yields the member name, e.g. ErrValidTyp, which matches the property
            // of the same name.
            return this.getErrorMessage(_em.ToString("F"));
        }
    }
}
