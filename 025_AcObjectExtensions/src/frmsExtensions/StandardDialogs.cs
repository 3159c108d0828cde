/*
 * Wraps the Windows Forms open, save and folder dialogs as extension methods on Assembly. The open
 * overloads turn their arguments (a dictionary, an extension/description pair, one FileExtension
 * or a list) into a list of FileExtension values and pass it to the list-plus-filename overload.
 * That overload builds the filter string, shows the dialog and returns the chosen path or null.
 * Save works the same way with two overloads, and the folder dialog returns its path through a ref
 * parameter. StandardFileExtensions supplies ready-made FileExtension values for common file
 * types.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace frmsExtensions
{
    /// <summary>
    /// Pairs a file pattern without the leading "*." with the text shown for it in a dialog's
    /// filter list; the dialog methods add the "*." themselves.
    /// </summary>
    public struct FileExtension
    {
        public string Extension;
        public string Description;
        public FileExtension (string _e, string _d)
	    {
            Extension = _e;
            Description = _d;
	    }
    }


    /// <summary>
    /// Each value is created once, when the class is first used. Because FileExtension is a struct,
    /// each property returns a copy, so changing a returned value does not change the shared one.
    /// </summary>
    static class StandardFileExtensions
    {
        static FileExtension _AlleDateien = new FileExtension("*", "Alle Dateien");
        /// <summary>
        /// With the "*." prefix this becomes the wildcard "*.xls*", which also matches longer
        /// extensions that start with xls.
        /// </summary>
        static FileExtension _Excel = new FileExtension("xls*", "Microsoft Excel");
        static FileExtension _Excel97 = new FileExtension("xls", "Microsoft Excel 2003");
        static FileExtension _Excel2010 = new FileExtension("xlsx", "Microsoft Excel 2010");
        static FileExtension _AutoCADDrawing = new FileExtension("dwg", "AutoCAD Zeichnung");
        static FileExtension _XMLDatei = new FileExtension("xml", "XML-Datei");
        static FileExtension _TXTDatei = new FileExtension("txt", "Textdatei");
        static FileExtension _CFGDatei = new FileExtension("cfg", "Konfigurationsdatei");

        #region Extension Properties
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
        #endregion
    }
    

    static class StandardDialogs
    {
        /// <summary>
        /// Keys become the extensions and values the descriptions. The filter order, and with it
        /// the default extension, follows the dictionary's enumeration order.
        /// </summary>
        internal static string dtOpenFileDialog(this Assembly _this, Dictionary<string, string> _NonStandardExtensions) 
        {
            List<FileExtension> fes = new List<FileExtension>();
            foreach (string key in _NonStandardExtensions.Keys)
            {
                fes.Add(new FileExtension(key, _NonStandardExtensions[key]));
            }
            return dtOpenFileDialog(_this,fes);
        }
        internal static string dtOpenFileDialog(this Assembly _this,string _Extension,string _Description)
        {
            FileExtension _fe = new FileExtension(_Extension, _Description);
            return dtOpenFileDialog(_this, _fe);
        }

        internal static string dtOpenFileDialog(this Assembly _this, FileExtension _fe)
        {
            return dtOpenFileDialog(_this,  new List<FileExtension>() { _fe});
        }
        internal static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes)
        {
            // An empty string as file name leaves the dialog's name box empty.
            return dtOpenFileDialog(_this, _fes,"");
        }
        internal static string dtOpenFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return dtOpenFileDialog(_this, new List<FileExtension>() { _fe }, _FileName);
        }
        internal static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string extension = "";
            foreach (FileExtension fe in _fes)
            {
                extension += "|" + fe.Description + "|*." + fe.Extension;
            }
            extension = extension.Substring(1);

            using (OpenFileDialog theDialog = new OpenFileDialog())
            {
                theDialog.FileName = _FileName;
                theDialog.AddExtension = true;
                theDialog.Filter = extension;
                // The first list entry supplies the default extension, for example "*.dwg".
                theDialog.DefaultExt = "*." + _fes[0].Extension;
                DialogResult ridiag = theDialog.ShowDialog();

                // Cancel, or any result other than OK, yields null, so callers must check for null
                // before using the path.
                if (ridiag != DialogResult.OK)
                {
                    return null;
                }
                else
                {
                    return theDialog.FileName;
                }
            }
        }


        internal static string dtSaveFileDialog(this Assembly _this,  FileExtension _fe, string _FileName)
        {
            return dtSaveFileDialog(_this, new List<FileExtension>() { _fe }, _FileName);
        }
        internal static string dtSaveFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string extension = "";
            foreach (FileExtension fe in _fes)
            {
                extension += "|" + fe.Description + "|*." + fe.Extension;
            }
            extension = extension.Substring(1);
            using (SaveFileDialog theDialog = new SaveFileDialog())
            {
                theDialog.FileName = _FileName;
                // Unlike the open dialog, the save dialog does not append the default extension to
                // a typed name that lacks one.
                theDialog.AddExtension = false;
                theDialog.Filter = extension;
                theDialog.DefaultExt = "*." + _fes[0].Extension;
                DialogResult ridiag = theDialog.ShowDialog();

                if (ridiag != DialogResult.OK)
                {
                    return null;
                }
                else
                {
                    return theDialog.FileName;
                }
            }
        }



        
        /// <summary>
        /// Öffnet einen Ordner-Dialog
        /// </summary>
        /// <param name="_SelectedPath">Startordner ByRef (ByRef; Der ausgewählte Ordenr wird über diese Variable zurückgegeben, beim Aufruf der Methode sollte sie mit dem Startordner gefüllt sein)</param>
        /// <param name="_Message">Beschriftung das Dialogs</param>
        /// <param name="_ShowNewFolderButton">Schaltfläche zum Anlegen eines neuen Ordners anzeigen? (True, wenn angezeigt werden soll)</param>
        /// <returns>Rückgabe als DialogResult; wurde ein Ordner ausgewählt, _SelectedPath enthält den Ordner</returns>
        internal static  DialogResult dtSelectFolderDialog(this Assembly _this, ref string _SelectedPath, string _Message, bool _ShowNewFolderButton)
        {

            // The dialog starts in the folder passed in. _SelectedPath is overwritten only on OK,
            // so on cancel it keeps the starting folder.
            FolderBrowserDialog FolderBrowserDialog1 = new FolderBrowserDialog();
            FolderBrowserDialog1.ShowNewFolderButton = _ShowNewFolderButton;
            FolderBrowserDialog1.Description = _Message;
            FolderBrowserDialog1.SelectedPath = _SelectedPath;
            DialogResult ret = FolderBrowserDialog1.ShowDialog();
            if (ret == DialogResult.OK)
            {
                _SelectedPath = FolderBrowserDialog1.SelectedPath;
            }
            return ret;
        }

    }
}
