/*
 * Wraps the Windows Forms open, save and folder dialogs as extension methods on Assembly and
 * offers ready-made FileExtension entries (a pattern plus a German description) for their filters.
 * The open and save overloads all narrow down to the list-based versions, which turn each entry
 * into a filter pair and show the dialog modally. Those return the chosen path, or null when the
 * user does not confirm with OK; the Assembly argument is only passed along and never read.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;


namespace frmsExtensions
{
    internal static class StandardFileExtensions
    {
        internal static FileExtension AlleDateien
        {
            get
            {
                return _AlleDateien;
            }
        }
        internal static FileExtension Excel
        {
            get
            {
                return _Excel;
            }
        }
        internal static FileExtension Excel97
        {
            get
            {
                return _Excel97;
            }
        }
        internal static FileExtension Excel2010
        {
            get
            {
                return _Excel2010;
            }
        }
        internal static FileExtension AutoCADDrawing
        {
            get
            {
                return _AutoCADDrawing;
            }
        }
        internal static FileExtension XMLDatei
        {
            get
            {
                return _XMLDatei;
            }
        }
        internal static FileExtension TXTDatei
        {
            get
            {
                return _TXTDatei;
            }
        }
        internal static FileExtension CFGDatei
        {
            get
            {
                return _CFGDatei;
            }
        }
        /// <summary>
        /// Shared instances created once by the static initializer; the properties above hand out
        /// these same objects.
        /// </summary>
        static FileExtension _AlleDateien = new FileExtension("*", "Alle Dateien");
        /// <summary>
        /// In a filter this becomes "*.xls*", matching any extension that starts with xls, such as
        /// xls and xlsx.
        /// </summary>
        static FileExtension _Excel = new FileExtension("xls*", "Microsoft Excel");
        static FileExtension _Excel97 = new FileExtension("xls", "Microsoft Excel 2003");
        static FileExtension _Excel2010 = new FileExtension("xlsx", "Microsoft Excel 2010");
        static FileExtension _AutoCADDrawing = new FileExtension("dwg", "AutoCAD Zeichnung");
        static FileExtension _XMLDatei = new FileExtension("xml", "XML-Datei");
        static FileExtension _TXTDatei = new FileExtension("txt", "Textdatei");
        static FileExtension _CFGDatei = new FileExtension("cfg", "Konfigurationsdatei");



    }
    internal static class StandardDialogs
    {
        /// <summary>
        /// Builds one FileExtension per dictionary entry, key as extension and value as
        /// description, in the dictionary's enumeration order; the first entry becomes the default
        /// extension.
        /// </summary>
        internal static string dtOpenFileDialog(this Assembly _this, Dictionary<string, string> _NonStandardExtensions)
        {
            List<FileExtension> fes = new List<FileExtension>();
            foreach (string key in _NonStandardExtensions.Keys)
            {
                fes.Add(new FileExtension(key,_NonStandardExtensions[key]));
            }
            return dtOpenFileDialog(_this, fes);
        }
        internal static string dtOpenFileDialog(this Assembly _this,string _Extension, string _Description)
        {
            FileExtension fe = new FileExtension(_Extension, _Description);
            return dtOpenFileDialog(_this,fe);
        }
        internal static string dtOpenFileDialog(this Assembly _this,FileExtension _fe)
        {
            return dtOpenFileDialog(_this,new List<FileExtension>() { _fe });
        }
        internal static string dtOpenFileDialog(this Assembly _this,List<FileExtension> _fes)
        {
            // An empty string leaves the file name box empty when the dialog opens.
            return dtOpenFileDialog(_this,_fes, "");
        }
        internal static string dtOpenFileDialog(this Assembly _this,FileExtension _fe,string _FileName)
        {
            return dtOpenFileDialog(_this,new List<FileExtension>() { _fe },_FileName);
        }
        internal static string dtOpenFileDialog(this Assembly _this,List<FileExtension> _fes,string _FileName)
		{
            // Example: Excel97 then XMLDatei give "|Microsoft Excel 2003|*.xls|XML-Datei|*.xml"
            // before the leading pipe is cut off.
            string filterString = "";
            foreach (FileExtension fe in _fes)
            {
                filterString += ("|" + fe.Description + "|*." + fe.Extension);
            }
            // Needs at least one entry: with an empty list the string is empty, Substring(1)
            // throws ArgumentOutOfRangeException, and _fes[0] below would fail as well.
            filterString = filterString.Substring(1);
            
            using (OpenFileDialog filedialog = new OpenFileDialog())
            {
                filedialog.FileName = _FileName;
                // Lets the dialog add the default extension when the user types a name without
                // one.
                filedialog.AddExtension = true;
                filedialog.Filter = filterString;
                filedialog.DefaultExt = "*." + _fes[0].Extension;

                DialogResult result = filedialog.ShowDialog();
                // Cancel or closing the dialog yields null, so callers must check before using the
                // path.
                if (result != DialogResult.OK)
                    return null;

                return filedialog.FileName;
            }            
        }
        internal static string dtSaveFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return dtSaveFileDialog(_this, new List<FileExtension>() { _fe },_FileName);
        }
        internal static string dtSaveFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string filterString = "";
            foreach (FileExtension fe in _fes)
            {
                filterString += ("|" + fe.Description + "|*." + fe.Extension);
            }
            filterString = filterString.Substring(1);

            using (SaveFileDialog filedialog = new SaveFileDialog())
            {
                filedialog.FileName = _FileName;
                // Unlike the open dialog, no extension is added, so the returned path is exactly
                // what the user typed or picked.
                filedialog.AddExtension = false;
                filedialog.Filter = filterString;
                filedialog.DefaultExt = "*." + _fes[0].Extension;

                DialogResult result = filedialog.ShowDialog();
                if (result != DialogResult.OK)
                    return null;

                return filedialog.FileName;
            } //using
        }

        /// <summary>
        /// Allows the user to select a folder.
        /// </summary>
        /// <param name="_SelectedPath">Selected path of the folder</param>
        /// <param name="_Message">Message to show to the user</param>
        /// <param name="_ShowNewFolderButton">Shows the new folder button</param>
        /// <returns>OK if the user presses the select button</returns>
        internal static DialogResult dtSelectFolderDialog(this Assembly _this, ref string _SelectedPath, string _Message,
            bool _ShowNewFolderButton)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = _ShowNewFolderButton;
            folderBrowserDialog.Description = _Message;
            folderBrowserDialog.SelectedPath = _SelectedPath;
            DialogResult result = folderBrowserDialog.ShowDialog();

            // The ref argument keeps its incoming value unless the user confirms, so a caller can
            // pass a default and read it back either way.
            if (result == DialogResult.OK)
                _SelectedPath = folderBrowserDialog.SelectedPath;

            return result;
        }
    }
}
