/*
 * Builds a button description from attribute arguments given as plain strings. The constructor
 * maps the dialog-result text to a DialogResult and each state name to an AppState, then stores
 * the column and a ControlConfig. After construction, isEditable tells whether the button is
 * enabled for a given application state. Unknown texts do not throw: they leave the result at its
 * default or become AppState.None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Attribut für Buttons.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonConfig : System.Attribute
    {
        #region Private Fields

        /// <summary>
        /// Stays at default(DialogResult), which is DialogResult.None, when the constructor text
        /// matches no case.
        /// </summary>
        private DialogResult _result;

        private int _column;

        /// <summary>
        /// Only the label and key vary per button; the remaining ControlConfig arguments are the
        /// same for every button.
        /// </summary>
        private ControlConfig _config;

        /// <summary>
        /// Never null once the constructor has run, but may be empty.
        /// </summary>
        private List<AppState> _enabledAppStates;
        #endregion


        #region Properties

        /// <summary>
        /// Gesetztes Dialogergebnis.
        /// </summary>
        public DialogResult Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Eigenschaft der Spalte, in die der Button gesetzt wird.
        /// </summary>
        public int Column
        {
            get { return _column; }
        }

        /// <summary>
        /// Eigenschaften für die Steuerung des Aussehens des Buttons.
        /// </summary>
        public ControlConfig Config
        {
            get { return _config; }
        }


        /// <summary>
        /// Aktuelle Anwendungszustände, in denen der Button enabled ist.
        /// </summary>
        public List<AppState> EnabledAppStates
        {
            get { return _enabledAppStates; }
        }
        #endregion



        #region Constructor
        public ButtonConfig(string _dr, int _c, string _label, CSamplesKey _controlKey, string[] _eappStates)
        {
            // _dr must not be null, since it is trimmed without a check.
            determineResult(_dr);
            initEnabledAppStates(_eappStates);
            _column = _c;
            // Every button built here gets the same fixed values for the remaining ControlConfig
            // settings.
            _config = new ControlConfig(_label, _controlKey, false, -1, -1, 30, 70, 20); 
        }
        #endregion


        #region Methods
        private void determineResult(string _dr)
        {
            // Trimming and upper-casing make the match tolerant of spaces and case, e.g. " ok "
            // becomes "OK" and yields DialogResult.OK.
            _dr = _dr.Trim().ToUpper();
            switch (_dr)
            {
                case "ABORT":
                    _result = DialogResult.Abort;
                    break;
                case "CANCEL":
                    _result = DialogResult.Cancel;
                    break;
                case "IGNORE":
                    _result = DialogResult.Ignore;
                    break;
                case "NO":
                    _result = DialogResult.No;
                    break;
                case "OK":
                    _result = DialogResult.OK;
                    break;
                case "RETRY":
                    _result = DialogResult.Retry;
                    break;
                case "YES":
                    _result = DialogResult.Yes;
                    break;
                // An unmatched text leaves _result untouched rather than raising an error.
                default:
                    break;
            }
        }

        private void initEnabledAppStates(string[] _eappStates)
        {
            _enabledAppStates = new List<AppState>();
            // A null array leaves the list empty, so isEditable returns false for every state.
            if (_eappStates == null)
                return;

            foreach (string s in _eappStates)
            {
                // Unknown or null names are still added, as AppState.None, and duplicates are
                // kept.
                _enabledAppStates.Add(getAppState(s));
            }
        }

        private AppState getAppState(string _s)
        {
            // A null entry maps to None instead of failing in Trim.
            if (_s == null)
                return AppState.None;

            _s = _s.Trim().ToUpper();
            switch (_s)
            {
                case "CREATE":
                    return AppState.Create;
                case "DELETE":
                    return AppState.Delete;
                case "EDIT":
                    return AppState.Edit;
                case "NODESELECTED":
                    return AppState.NodeSelected;
                case "READYUPDATE":
                    return AppState.ReadyUpdate;
                case "SAVED":
                    return AppState.Saved;
                default:
                    return AppState.None;
            }
        }


        /// <summary>
        /// Gibt an, ob der Button in einem bestimmten Anwendungszustand enabled sein soll.
        /// </summary>
        /// <param name="_as">Der Zustand der Anwendung.</param>
        /// <returns></returns>
        public bool isEditable(AppState _as)
        {
            // Plain membership test: if an unknown name was mapped to None,
            // isEditable(AppState.None) returns true.
            if (_enabledAppStates.Contains(_as))
                return true;
            return false;
        } 
        #endregion
    }
}
