/*
 * Checks the Text of WinForms controls against rules (not empty, a date, a positive number, in a
 * set, or not empty and not already in a set) and shows the failure message through an
 * ErrorProvider. Each public validateX method picks a rule and a default error name, the private
 * validate reads the control's Text and applies the rule, and handleValidationResult sets or
 * clears the provider error and stores the result under the control's Name. After each stored
 * result an optional callback gets whether all stored results are currently valid. Set values come
 * from ControlSamples.getElementSetValues on the control's Tag.
 */
using csExtensions;
using System;
using System.Windows.Forms;



namespace ControlBuilder.UI
{
    public class Validator
    {
        private ErrorProvider _errorProvider;
        /// <summary>
        /// Receives the combined result after each stored check; its own return value is ignored.
        /// </summary>
        private Func<bool, bool> _postValiationFunc;
        /// <summary>
        /// When set and returning false, checks are skipped and reported as passed.
        /// </summary>
        private Func<bool> _parentValiationFunc;
        private ErrorMessage _errorMessage;
        /// <summary>
        /// Latest result per control Name; controls sharing a Name share one entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, bool> _validations;
        public Validator(ErrorProvider _ep, Func<bool, bool> _f = null, Func<bool> _pf = null)
        {
            _errorProvider = _ep;
            _postValiationFunc = _f;
            _parentValiationFunc = _pf;
            _errorMessage = ErrorMessage.getErrorMessage();
            _validations = new System.Collections.Generic.Dictionary<string, bool>();
        }

        private bool validate(Control _c, Func<string, bool> _validCond, string _errorName)
        {
            // A false gate returns true without touching the ErrorProvider or the result map, so
            // an error shown earlier stays visible.
            if (_parentValiationFunc == null || _parentValiationFunc())
            {
                string _str = _c.Text;
                bool _isValid = _validCond(_str);
                return handleValidationResult(_isValid, _c, _errorName);
            }
            return true;
        }
        private bool validate(Control _c, string[] _values, Func<string, string[], bool> _validCond, string _errorName)
        {
            if (_parentValiationFunc == null || _parentValiationFunc())
            {
                string _str = _c.Text;
                bool _isValid = _validCond(_str, _values);
                return handleValidationResult(_isValid, _c, _errorName);
            }
            return true;
        }

        private bool handleValidationResult(bool _isValid, Control _c, string _errorName)
        {    
            // An empty string clears the provider's error for the control; on failure the name is
            // resolved, e.g. "ErrPositiveNumber" gives "Bitte geben Sie eine Positive Zahl ein!".
            string errorMessage = "";
            if (!_isValid)
            {
                errorMessage = _errorMessage.getErrorMessage(_errorName);
            }
            _errorProvider.SetError(_c, errorMessage);

            // The first check of a Name adds an entry, later checks overwrite it.
            if (_validations.ContainsKey(_c.Name))
            {
                _validations[_c.Name] = _isValid;
            }
            else
            {
                _validations.Add(_c.Name, _isValid);
            }

            if (_postValiationFunc != null)
            {
                // Passes the AND of all stored results, not only this control's: A false and then
                // B true still passes false.
                _postValiationFunc(getValidationsSum());
            }
            
            return _isValid;
        }
        /// <summary>
        /// With no stored results this returns true.
        /// </summary>
        private bool getValidationsSum()
        {
            foreach (bool val in _validations.Values)
            {
                if (val == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The optional parameter lets this fit Func&lt;string, bool&gt; for validateTrue.
        /// </summary>
        private bool getTrue(string _str = null)
        {
            return true;
        }
        /// <summary>
        /// Whitespace-only text counts as empty, e.g. "  " fails.
        /// </summary>
        private bool isNotEmpty(string _str)
        {
            if (_str == null || _str.Trim() == "")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true when the text parses as a date; culture rules of
        /// Convert.ToDateTime apply.
        /// </summary>
        private bool isDate(string _str)
        {
            try
            {
                Convert.ToDateTime(_str);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Blank text fails; other text fails if it equals a set entry after trimming, ignoring
        /// case, e.g. " abc " against ["ABC"]. An empty set lets any non-blank text pass.
        /// </summary>
        private bool isNotEmptyNew(string _value, string[] _values)
        {
            if (_value == null || _value.Trim() == "")
            {
                return false;
            }
            _value = _value.Trim().ToUpper();
            foreach (string val in _values)
            {
                if (_value.Equals(val.Trim().ToUpper()))
                    return false;
            }

            return true;
        }
        private bool isPositiveNumber(string _str)
        {
            if (_String.dtIsDouble(_str, '.', true) || _String.dtIsDouble(_str, ',', true))
            {
                double number = Double.NaN;
                // Parsing follows the current culture; a failed parse leaves 0, which, like 0
                // itself, fails the > 0 test.
                double.TryParse(_str, out number);
                return number > 0;

            }
            return false;
        }
        /// <summary>
        /// Trimmed, case-insensitive match, e.g. " rot" matches "ROT".
        /// </summary>
        private bool isInSet(string _value, string[] _values)
        {
            _value = _value.Trim().ToUpper();
            foreach (string val in _values)
            {
                if (_value.Equals(val.Trim().ToUpper()))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Always passes, clearing any error and recording the control as valid.
        /// </summary>
        public bool validateTrue(Control _c)
        {
            return validate(_c, getTrue, "");
        }
        public bool validateEmptyInput(Control _c, string _errorName = null)
        {
            // A null name selects the default message key.
            _errorName = _errorName != null ? _errorName : "ErrInputEmpty";
            return validate(_c, isNotEmpty, _errorName);
        }

        public bool validateDateInput(Control _c, string _errorName = null)
        {
            _errorName = _errorName != null ? _errorName : "ErrInputNoDate";
            return validate(_c, isDate, _errorName);
        }

        public bool validateEmptyInputNew(Control _c, string _errorName = null)
        {
            _errorName = _errorName != null ? _errorName : "ErrInputEmptyNotNew";
            // The names already in use come from the control's Tag.
            string[] _values = ControlSamples.getElementSetValues(_c.Tag);
            return validate(_c, _values, isNotEmptyNew, _errorName);
        }
        public bool validatePositiveNumber(Control _c, string _errorName = null)
        {
            _errorName = _errorName != null ? _errorName : "ErrPositiveNumber";
            return validate(_c, isPositiveNumber, _errorName);
        }
        public bool validateEmptyOrPositiveNumber(Control _c, string _errorName = null)
        {
            _errorName = _errorName != null ? _errorName : "ErrPositiveNumber";
            // Blank text is recorded as valid directly, without consulting the parent gate.
            if(!isNotEmpty(_c.Text))
            {
                return handleValidationResult(true, _c, _errorName);
            }
            return validate(_c, isPositiveNumber, _errorName);
        }
        public bool validateIsInSet(Control _c, string _errorName = null)
        {
            _errorName = _errorName != null ? _errorName : "ErrNotValidElementSelected";
            string[] _values = ControlSamples.getElementSetValues(_c.Tag);
            return validate(_c, _values, isInSet, _errorName);
        }

        /// <summary>
        /// Key-based entry point; only isInSet is dispatched.
        /// </summary>
        public bool validate(Control _c, ValidatorsKey _vk, ErrorMessageKey _erroName = ErrorMessageKey.ErrNone)
        {
            switch (_vk)
            {
                case ValidatorsKey.isInSet:
                    string[] _values = ControlSamples.getElementSetValues(_c.Tag);
                    // Passes the key name as the error name, so the property lookup finds the
                    // matching message. ErrNone keeps the default message.
                    return validateIsInSet(_c, _erroName == ErrorMessageKey.ErrNone ? null : _erroName.ToString());
            }
            // Any other key, e.g. isNotEmtpy, returns false and leaves the ErrorProvider and
            // result map unchanged.
            return false;
        }
    }
}
