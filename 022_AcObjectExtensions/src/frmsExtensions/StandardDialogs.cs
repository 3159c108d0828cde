/*
 * Extension methods on Assembly that show the standard WinForms open-file, save-file and folder
 * dialogs; the Assembly itself is only the receiver. The open-file overloads wrap their arguments
 * into a List<FileExtension> and funnel into the list-plus-filename overload, which builds the
 * filter and shows the dialog. The file dialogs return the chosen path, or null on cancel. The
 * folder dialog instead returns the DialogResult and passes the path back through a ref parameter.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace frmsExtensions
{
    public static class StandardDialogs
    {
        public static string dtOpenFileDialog(this Assembly _this, Dictionary<string, string> _NonStandardExtensions)
        {
            List<FileExtension> _FileExtensions = new List<FileExtension>();
            // Each key is an extension and its value the description; filter order follows the
            // dictionary's enumeration order.
            foreach (string _i in _NonStandardExtensions.Keys)
            {
                _FileExtensions.Add(new FileExtension(_i, _NonStandardExtensions[_i]));
            }
            return _this.dtOpenFileDialog(_FileExtensions);
        }
        public static string dtOpenFileDialog(this Assembly _this, string _Extension, string _Description)
        {
            FileExtension _FileExtension = new FileExtension(_Extension, _Description);
            return _this.dtOpenFileDialog(_FileExtension);
        }

        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe)
        {
            return _this.dtOpenFileDialog(new List<FileExtension>() { _fe });
        }

        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes)
        {
            return _this.dtOpenFileDialog(_fes, "");
        }

        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return _this.dtOpenFileDialog(new List<FileExtension>() { _fe }, _FileName);
        }

        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            // For TXTDatei and AlleDateien the loop gives "|Textdatei|*.txt|Alle Dateien|*.*", and
            // Substring(1) drops the leading pipe. An empty list leaves "", which makes
            // Substring(1) throw, so at least one extension is required.
            string _Filter = "";
            foreach (FileExtension _i in _fes)
            {
                _Filter += "|" + _i.Description + "|*." + _i.Extension;
            }
            _Filter = _Filter.Substring(1);

            OpenFileDialog _OpenFileDialog = new OpenFileDialog();
            _OpenFileDialog.FileName = _FileName;
            _OpenFileDialog.AddExtension = true;
            _OpenFileDialog.Filter = _Filter;
            _OpenFileDialog.DefaultExt = "*." + _fes[0].Extension;

            DialogResult _Result = _OpenFileDialog.ShowDialog();
            // Any result other than OK yields null rather than an empty string.
            if (_Result != DialogResult.OK) { return null; }
            return _OpenFileDialog.FileName;
        }

        public static string dtSaveFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return _this.dtSaveFileDialog(new List<FileExtension>() { _fe }, _FileName);
        }

        public static string dtSaveFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string _Filter = "";
            foreach (FileExtension _i in _fes)
            {
                _Filter += "|" + _i.Description + "|*." + _i.Extension;
            }
            _Filter = _Filter.Substring(1);

            SaveFileDialog _SaveFileDialog = new SaveFileDialog();
            _SaveFileDialog.FileName = _FileName;
            // Unlike the open dialog, no extension is appended, so the returned name is exactly
            // what the user typed or picked.
            _SaveFileDialog.AddExtension = false;
            _SaveFileDialog.Filter = _Filter;
            _SaveFileDialog.DefaultExt = "*." + _fes[0].Extension;

            DialogResult _Result = _SaveFileDialog.ShowDialog();
            if (_Result != DialogResult.OK) { return null; }
            return _SaveFileDialog.FileName;
        }

        /// <summary>
        /// _SelectedPath seeds the starting folder and is overwritten only on OK, so after a cancel
        /// the caller keeps its old value.
        /// </summary>
        public static DialogResult dtSelectFolderDialog(this Assembly _this, ref string _SelectedPath, string _Message, bool _ShowNewFolderButton = false)
        {
            FolderBrowserDialog _FolderBrowserDialog = new FolderBrowserDialog();
            _FolderBrowserDialog.ShowNewFolderButton = _ShowNewFolderButton;

            _FolderBrowserDialog.Description = _Message;
            _FolderBrowserDialog.SelectedPath = _SelectedPath;
            System.Windows.Forms.DialogResult _Result = _FolderBrowserDialog.ShowDialog();

            if (_Result == DialogResult.OK)
            {
                _SelectedPath = _FolderBrowserDialog.SelectedPath;
            }

            return _Result;
        }
    }
}
