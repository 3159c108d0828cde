/*
 * Extension methods on Assembly that show the WinForms open, save and folder dialogs; the Assembly
 * argument itself is never read. Each open and save overload wraps its extensions in a List of
 * FileExtension and passes it to the version that takes a list and a file name. That version
 * builds the filter string, runs the dialog and returns the chosen path, or null if the user does
 * not press OK.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace frmsExtensions
{
    public static class StandardDialogs
    {
        /// <summary>
        /// Dictionary keys become extensions and values become descriptions, in the dictionary's
        /// enumeration order.
        /// </summary>
        public static string dtOpenFileDialog(this Assembly _this, Dictionary<string, string> _NonStandardExtensions)
        {
            List<FileExtension> l = new List<FileExtension>();
            foreach (string key in _NonStandardExtensions.Keys)
            {
                l.Add(new FileExtension(key, _NonStandardExtensions[key]));
            }

            return dtOpenFileDialog(_this, l);
        }
        public static string dtOpenFileDialog(this Assembly _this, string _Extension, string _Description)
        {
            FileExtension fe = new FileExtension(_Extension, _Description);
            return dtOpenFileDialog(_this, fe);
        }

        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe)
        {
            List<FileExtension> l = new List<FileExtension>();
            l.Add(_fe);
            return dtOpenFileDialog(_this, l);
        }

        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes)
        {
            return dtOpenFileDialog(_this, _fes, "");
        }

        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe,string _FileName)
        {
            List<FileExtension> l = new List<FileExtension>();
            l.Add(_fe);
            return dtOpenFileDialog(_this, l,_FileName);
        }

        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            // Each extension appends |Description|*.ext, then the leading bar is cut off; txt/Text
            // and csv/CSV give Text|*.txt|CSV|*.csv. An empty list makes Substring(1) throw before
            // any dialog appears.
            string Filter = "";
            foreach (FileExtension fe in _fes)
            {
                Filter += "|" + fe.Description + "|*." + fe.Extension;
            }
            Filter = Filter.Substring(1);

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.FileName = _FileName;
                // AddExtension makes the dialog append DefaultExt to a typed name that has none;
                // the first list entry supplies it.
                ofd.AddExtension = true;
                ofd.Filter = Filter;
                ofd.DefaultExt = "*." + _fes[0].Extension;
                DialogResult result = ofd.ShowDialog();
                if (result != DialogResult.OK) return null;

                return ofd.FileName;
            }
        }

        public static string dtSaveFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            List<FileExtension> l = new List<FileExtension>();
            l.Add(_fe);
            return dtSaveFileDialog(_this, l, _FileName);
        }

        public static string dtSaveFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string Filter = "";
            foreach (FileExtension fe in _fes)
            {
                Filter += "|" + fe.Description + "|*." + fe.Extension;
            }
            Filter = Filter.Substring(1);

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.FileName = _FileName;
                // Unlike the open dialog, no extension is appended to a typed name here.
                sfd.AddExtension = false;
                sfd.Filter = Filter;
                sfd.DefaultExt = "*." + _fes[0].Extension;
                DialogResult result = sfd.ShowDialog();
                if (result != DialogResult.OK) return null;

                return sfd.FileName;
            }
        }


        /// <summary>
        /// SelectedPath is the starting folder, and it is overwritten with the user's choice only
        /// on OK; the returned DialogResult tells the caller which case happened.
        /// </summary>
        public static DialogResult dtSelectFolderDialog(this Assembly _this, ref string _SelectedPath, string _Message,bool _ShowNewFolderButton)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.ShowNewFolderButton = _ShowNewFolderButton;
            fb.Description = _Message;
            fb.SelectedPath = _SelectedPath;
            DialogResult result = fb.ShowDialog();
            if (result == DialogResult.OK)
            {
                _SelectedPath = fb.SelectedPath;
            }

            return result;

        }
    }
}
