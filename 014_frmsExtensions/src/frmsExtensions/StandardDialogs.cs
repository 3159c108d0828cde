/*
 * Extension methods on Assembly that wrap the WinForms open-file, save-file and folder dialogs.
 * The open and save overloads all lead to the list-based versions. Those join each extension into
 * a filter of "Description|*.ext" pairs and return the chosen path, or null when the dialog is not
 * confirmed. The first extension in the list also sets DefaultExt.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace frmsExtensions
{
    /// <summary>
    /// Standarddialoge für Dateien und Ordner
    /// </summary>
    public static class StandardDialogs
    {
        #region Datei öffnen
        /// <summary>
        /// Each dictionary key becomes the extension and its value the description. The filter
        /// entries follow the dictionary's enumeration order.
        /// </summary>
        public static string dtOpenFileDialog(this Assembly _this, Dictionary<string, string> _NonStandardExtensions)
        {
            List<FileExtension> _fes = new List<FileExtension>();
            foreach (string _Extension in _NonStandardExtensions.Keys)
            {
                _fes.Add(new FileExtension(_Extension, _NonStandardExtensions[_Extension]));
            }
            return dtOpenFileDialog(_this, _fes);
        }

        public static string dtOpenFileDialog(this Assembly _this, string _Extension, string _Description)
        {
            FileExtension _fe = new FileExtension(_Extension, _Description);
            return dtOpenFileDialog(_this, _fe);
        }

        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe)
        {
            return dtOpenFileDialog(_this, new List<FileExtension>() { _fe });
        }

        /// <summary>
        /// Delegates with an empty start file name.
        /// </summary>
        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes)
        {
            return dtOpenFileDialog(_this, _fes, "");
        }

        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return dtOpenFileDialog(_this, new List<FileExtension>() { _fe }, _FileName);
        }

        /// <summary>
        /// Example: xml with "XML-Datei" plus txt with "Textdatei" builds
        /// "|XML-Datei|*.xml|Textdatei|*.txt", and Substring(1) drops the leading bar. At least one
        /// extension is required: an empty list leaves the filter empty, and Substring(1) then
        /// throws.
        /// </summary>
        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string _Filter = "";
            foreach (FileExtension _fe in _fes)
            {
                _Filter = _Filter + "|" + _fe.Description + "|*." + _fe.Extension;
            }
            _Filter = _Filter.Substring(1);

            OpenFileDialog _Dialog = new OpenFileDialog();
            _Dialog.FileName = _FileName;
            _Dialog.AddExtension = true;
            _Dialog.Filter = _Filter;
            _Dialog.DefaultExt = "*." + _fes[0].Extension;

            // Any result other than OK, such as Cancel, returns null, so callers need to check for
            // null.
            DialogResult _Result = _Dialog.ShowDialog();
            if (_Result != DialogResult.OK)
            {
                return null;
            }
            return _Dialog.FileName;
        }
        #endregion

        #region Datei speichern
        public static string dtSaveFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return dtSaveFileDialog(_this, new List<FileExtension>() { _fe }, _FileName);
        }

        /// <summary>
        /// Uses the same filter rule and needs at least one extension. AddExtension is off here, so
        /// a name typed without an extension is returned as typed.
        /// </summary>
        public static string dtSaveFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string _Filter = "";
            foreach (FileExtension _fe in _fes)
            {
                _Filter = _Filter + "|" + _fe.Description + "|*." + _fe.Extension;
            }
            _Filter = _Filter.Substring(1);

            SaveFileDialog _Dialog = new SaveFileDialog();
            _Dialog.FileName = _FileName;
            _Dialog.AddExtension = false;
            _Dialog.Filter = _Filter;
            _Dialog.DefaultExt = "*." + _fes[0].Extension;

            DialogResult _Result = _Dialog.ShowDialog();
            if (_Result != DialogResult.OK)
            {
                return null;
            }
            return _Dialog.FileName;
        }
        #endregion

        #region Ordner wählen
        /// <summary>
        /// The ref path seeds the dialog and is overwritten only on OK. The raw DialogResult is
        /// returned so the caller can tell a cancel apart from a confirmation.
        /// </summary>
        public static DialogResult dtSelectFolderDialog(this Assembly _this, ref string _SelectedPath, string _Message, bool _ShowNewFolderButton)
        {
            FolderBrowserDialog _Dialog = new FolderBrowserDialog();
            _Dialog.ShowNewFolderButton = _ShowNewFolderButton;
            _Dialog.Description = _Message;
            _Dialog.SelectedPath = _SelectedPath;
            DialogResult _Result = _Dialog.ShowDialog();
            if (_Result == DialogResult.OK)
            {
                _SelectedPath = _Dialog.SelectedPath;
            }
            return _Result;
        }
        #endregion
    }
}
