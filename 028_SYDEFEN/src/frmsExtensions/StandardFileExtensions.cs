/*
 * Builds file-filter strings from extension and description pairs and shows the standard open,
 * save and folder dialogs. FileExtension holds an extension without the "*." prefix plus its
 * label, and StandardFileExtensions provides fixed instances of it. The dtOpenFileDialog
 * overloads, written as extensions of Assembly, turn their arguments into a list and end in the
 * overload that takes a list and a file name; dtSaveFileDialog does the same through its list
 * form. Open and save return the chosen path or null, while the folder dialog returns its
 * DialogResult and updates the path argument.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.GraphicsInterface;


namespace frmsExtensions
{
    /// <summary>
    /// Extension is stored without a leading "*." because the dialogs add that prefix; the value
    /// may itself contain wildcards, as in "xls*".
    /// </summary>
    public struct FileExtension
    {
        public FileExtension(string _e, string _d)
        {
            Extension = _e;
            Description = _d;
        }
        public string Extension;
        public string Description;
    }


    public static class StandardFileExtensions
    {
        /// <summary>
        /// Each preset is a static field behind a get-only property; FileExtension is a struct, so
        /// a caller receives a copy and cannot change the preset.
        /// </summary>
        static FileExtension _AlleDateien = new FileExtension("*","Alle Dateien");
        static FileExtension _Excel = new FileExtension("xls*","Microsoft Excel");
        static FileExtension _Excel97 = new FileExtension("xls","Microsoft Excel 2003");
        static FileExtension _Excel2010 = new FileExtension("xlsx","Microsoft Excel 2010");
        static FileExtension _AutoCADDrawing = new FileExtension("dwg","AutoCAD Zeichnung");
        static FileExtension _XMLDatei = new FileExtension("xml","XML-Datei");
        static FileExtension _TXTDatei = new FileExtension("txt","Textdatei");
        static FileExtension _CFGDatei = new FileExtension("cfg","Konfigurationsdatei");

        public static FileExtension AlleDateien
        {
            get { return _AlleDateien; }
        }

        public static FileExtension Excel
        {
            get { return _Excel; }
        }

        public static FileExtension Excel97
        {
            get { return _Excel97; }
        }

        public static FileExtension Excel2010
        {
            get { return _Excel2010; }
        }

        public static FileExtension AutoCADDrawing
        {
            get { return _AutoCADDrawing; }
        }

        public static FileExtension XMLDatei
        {
            get { return _XMLDatei; }
        }
        public static FileExtension TXTDatei
        {
            get { return _TXTDatei; }
        }

        public static FileExtension CFGDatei
        {
            get { return _CFGDatei; }
        }

    }



	public static class StandardDialogs
	{
        
        /// <summary>
        /// Each dictionary key becomes an extension and its value becomes the description; list
        /// order follows the dictionary's enumeration, and the first entry supplies the default
        /// extension.
        /// </summary>
        public static string dtOpenFileDialog(this Assembly _this, Dictionary<string, string> _NonStandardExtensions)
        {
            List<FileExtension> _NonStandardExtensionsList = new List<FileExtension>();
            foreach (string _e in _NonStandardExtensions.Keys)
            {
                _NonStandardExtensionsList.Add(new FileExtension(_e, _NonStandardExtensions[_e]));   
            }

            return _this.dtOpenFileDialog(_NonStandardExtensionsList);
        }

        
        public static string dtOpenFileDialog(this Assembly _this, string _Extension, string _Description)
        {
            FileExtension _fe = new FileExtension(_Extension, _Description);
            return _this.dtOpenFileDialog(_fe);
        }

        
        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe)
        {
            // Wraps the single entry in a new list so that it reaches the shared list overload.
            return _this.dtOpenFileDialog(new List<FileExtension>() { _fe }); 
        }

        
        /// <summary>
        /// Passes an empty file name, so the dialog opens with no preset name.
        /// </summary>
        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes)
        {
            return _this.dtOpenFileDialog(_fes, "");
        }


        public static string dtOpenFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return _this.dtOpenFileDialog(new List<FileExtension>() { _fe }, _FileName);
        }


        /// <summary>
        /// Each entry adds "|Description|*.ext" and the leading bar is then cut off, so Excel
        /// followed by AlleDateien gives "Microsoft Excel|*.xls*|Alle Dateien|*.*"; an empty list
        /// makes Substring(1) throw ArgumentOutOfRangeException before any dialog appears.
        /// </summary>
        public static string dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string _Filter = "";
            foreach (FileExtension _fe in _fes)
            {
                _Filter += "|" + _fe.Description + "|*." + _fe.Extension;
            }

            //den ersten | löschen
            _Filter = _Filter.Substring(1);


            // The using block disposes the dialog on both return paths.
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.FileName = _FileName;
                openFileDialog1.AddExtension = true;
                openFileDialog1.Filter = _Filter;
                // The first list entry supplies the default extension, for example "*.dwg" for
                // AutoCADDrawing.
                openFileDialog1.DefaultExt = "*." + _fes[0].Extension;

                DialogResult _dr = openFileDialog1.ShowDialog();

                if (_dr != DialogResult.OK)
                {
                    // If the user clicked the Cancel button or the window was closed,
                    // the method returns null
                    return null;
                }
                // Retrieve the selected file name
                return openFileDialog1.FileName;

            }
        }

        public static string dtSaveFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
        {
            return _this.dtSaveFileDialog(new List<FileExtension>() { _fe }, _FileName);
        }


        /// <summary>
        /// Builds the filter exactly as the open overload does, with the same exception on an empty
        /// list.
        /// </summary>
        public static string dtSaveFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
        {
            string _Filter = "";
            foreach (FileExtension _fe in _fes)
            {
                _Filter += "|" + _fe.Description + "|*." + _fe.Extension;
            }

            //den ersten | löschen
            _Filter = _Filter.Substring(1);

            using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
            {
                saveFileDialog1.FileName = _FileName;
                // Unlike the open dialog, AddExtension is off, so the name comes back exactly as
                // the user typed it.
                saveFileDialog1.AddExtension = false;
                saveFileDialog1.Filter = _Filter;
                saveFileDialog1.DefaultExt = "*." + _fes[0].Extension;

                DialogResult _dr = saveFileDialog1.ShowDialog();

                if (_dr != DialogResult.OK)
                {
                    // If the user clicked the Cancel button or the window was closed,
                    // the method returns null
                    return null;
                }
                // Retrieve the selected file name
                return saveFileDialog1.FileName;
            }
        }
        
        /// <summary>
        /// _SelectedPath sets the starting folder and is overwritten only when the user confirms
        /// with OK; otherwise it keeps the caller's value.
        /// </summary>
        public static DialogResult dtSelectFolderDialog(this Assembly _this, ref string _SelectedPath, string _Message, bool _ShowNewFolderButton)
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            folderBrowserDialog1.ShowNewFolderButton = _ShowNewFolderButton;
            folderBrowserDialog1.Description = _Message;
            folderBrowserDialog1.SelectedPath = _SelectedPath;

            DialogResult _dr;
            _dr =folderBrowserDialog1.ShowDialog();

            if (_dr == DialogResult.OK)
            {
                _SelectedPath = folderBrowserDialog1.SelectedPath;
            }
            return _dr;
        }
    }



}
