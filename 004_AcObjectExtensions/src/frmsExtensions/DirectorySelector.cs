/*
 * A dialog that lets the user choose a folder and, on confirmation, collects the paths of .dwg
 * files under it. The folder button opens a folder browser seeded from the read-only text box. The
 * OK button searches that folder, recursing if the checkbox is ticked, stores the path and the
 * flag, then disposes and closes the form. Callers read DwgFiles, SelectedPath and
 * IncludeSubDirectories after the dialog returns.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace frmsExtensions
{
    public partial class DirectorySelector : Form
    {
        private bool _osXPOrLater = OSFeature.Feature.IsPresent(OSFeature.Themes);
        /// <summary>
        /// The list is replaced by a new instance on each browse and each OK, so a reference taken
        /// earlier does not see later results.
        /// </summary>
        private List<string> _dwgFiles = new List<string>();
        private int _filesCounter;
        private bool _isSearching;
        private string _txtSelectFolder;
        private bool _IncludeSubDirectories;

        public List<string> DwgFiles
        {
            get { return _dwgFiles; }
        }

        public string SelectedPath
        {
            get { return _txtSelectFolder; }
        }

        public bool IncludeSubDirectories
        {
            get { return _IncludeSubDirectories; }
            // The setter also ticks or clears the checkbox, which is what the OK search reads. The
            // getter returns the stored field, which is updated only on OK.
            set { _IncludeSubDirectories = value; this.chbSubdirec.Checked = value; }
        }

        #region Constructors
        public DirectorySelector()
        {
            InitializeComponent();
        }

        public DirectorySelector(bool _InEnglish)
        {
            InitializeComponent();
            if (_InEnglish) SetLabelsToEnglish();
        }

        /// <summary>
        /// A prefilled path seeds the folder browser and is the folder searched if OK is pressed
        /// without browsing.
        /// </summary>
        public DirectorySelector(string _selPath)
        {
            InitializeComponent();
            this.txtSelectFolder.Text = _selPath;
        }

        public DirectorySelector(string _selPath, bool _InEnglish)
        {
            InitializeComponent();
            this.txtSelectFolder.Text = _selPath;
            if (_InEnglish) SetLabelsToEnglish();
        }

        public DirectorySelector(string _Title, string _Description)
        {
            InitializeComponent();
            this.lbl1.Text = _Description;
            this.Text = _Title;
        }

        public DirectorySelector(string _selPath, string _Title, string _Description)
        {
            InitializeComponent();
            this.txtSelectFolder.Text = _selPath;
            this.lbl1.Text = _Description;
            this.Text = _Title;
        }
        #endregion

        /// <summary>
        /// Wird automatisch aufgerufen, wenn Label in Englisch angezeigt werden sollen
        /// </summary>
        private void SetLabelsToEnglish()
        {
            this.lbl1.Text = "Select Directory";
            this.chbSubdirec.Text = "search in subdirectories";
            this.btnOK.Text = "apply";
            this.Text = "Set startdirectory";
        }

        /// <summary>
        /// Called at the end of btnOK_Click, so the form is disposed as well as closed after
        /// confirmation.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Dispose();
            this.Close();
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            // zuerst wird der Pfad in der Variablen txtpath geprüft
            // wenn ein Pfad vorhanden ist, wird der vorher im Browser angezeigte Pfad
            // auf den Pfad in txtpath gesetzt. Ansonsten wird der letzte angezeigte Pfad verwendet
            findFiles();
        }

        private void findFiles()
        {
            string _vorher = txtSelectFolder.Text;
            // Only an existing directory seeds the browser. Otherwise the browser opens at
            // whatever path it last held.
            if (_vorher != "" && Directory.Exists(_vorher)) folderBrowseDlg.SelectedPath = _vorher;
            _dwgFiles = new List<string>();

            DialogResult result = DialogResult.None;
            result = folderBrowseDlg.ShowDialog(this);

            // On cancel, the text box and SelectedPath keep their previous values.
            if (result == DialogResult.OK)
            {
                txtSelectFolder.Text = folderBrowseDlg.SelectedPath;
                _txtSelectFolder = txtSelectFolder.Text;
            }
        }
        
        /// <summary>
        /// Depth-first: files from subfolders are added before the folder's own files. If a
        /// folder's subdirectories cannot be listed, that folder is skipped entirely, including its
        /// own files.
        /// </summary>
        private List<string> searchFolders(string _folder, List<string> _files, bool _SearchSubDirectories)
        {
            string[] _subfolders;
            try { _subfolders = Directory.GetDirectories(_folder); }
            catch (UnauthorizedAccessException) { return _files; }

            if (_SearchSubDirectories)
            {
                for (int i = 0; i < _subfolders.Length; i++)
                {
                    _files = searchFolders(_subfolders[i], _files, _SearchSubDirectories);
                }
            }

            string[] _nfiles = Directory.GetFiles(_folder);

            for (int i = 0; i < _nfiles.Length; i++)
            {
                // The extension is the text after the last dot of the part after the last
                // backslash, and the comparison ignores case. For example, "C:\\a\\plan.v2.DWG"
                // gives "DWG", which matches.
                string _fName = extractFileName(_nfiles[i]);
                string _ext = getFileExtension(_fName, false);

                if (_ext.ToLower() == "dwg") _files.Add(_nfiles[i]);
            }

            return _files;
        }

        /// <summary>
        /// Splits on backslashes only, so a path with forward slashes comes back whole.
        /// </summary>
        internal static string extractFileName(string _filePath)
        {
            string[] _tmp = _filePath.Split('\\');
            return _tmp[_tmp.Length - 1];
        }

        private string getFileExtension(string _file, bool _isPath)
        {
            if (_isPath) _file = extractFileName(_file);
            string[] _tmp = _file.Split('.');
            string _ext = _tmp[_tmp.Length - 1];
            return _ext;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _dwgFiles = new List<string>();

            // With an empty path, DwgFiles stays empty and SelectedPath and IncludeSubDirectories
            // keep their old values. The form still closes with DialogResult OK, which is set on
            // the button.
            if (txtSelectFolder.Text != "")
            {
                _dwgFiles = searchFolders(txtSelectFolder.Text, _dwgFiles, this.chbSubdirec.Checked);
                this._txtSelectFolder = txtSelectFolder.Text;
                this._IncludeSubDirectories = chbSubdirec.Checked;
            }

            btnClose_Click(sender, e);
        }
    }
}
