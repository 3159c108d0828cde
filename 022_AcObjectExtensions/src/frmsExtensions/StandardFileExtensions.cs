/*
 * Defines the FileExtension pair used by the dialog helpers and a fixed set of ready-made entries
 * with German descriptions. Each entry is a static field exposed through a getter. Because
 * FileExtension is a struct, every getter returns a copy, so changing the returned fields never
 * alters the shared entries.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace frmsExtensions
{
    public struct FileExtension
    {
        /// <summary>
        /// Written without the leading "*.", which the dialog helpers add when they build the
        /// filter.
        /// </summary>
        public string Extension;
        public string Description;

        public FileExtension(string _e, string _d)
        {
            this.Extension = _e;
            this.Description = _d;
        }
    }

    public static class StandardFileExtensions
    {
        /// <summary>
        /// In a dialog filter this becomes the pattern "*.*".
        /// </summary>
        private static FileExtension _AlleDateien = new FileExtension("*", "Alle Dateien");
        /// <summary>
        /// The trailing wildcard gives "*.xls*", so one filter entry covers both xls and xlsx
        /// files.
        /// </summary>
        private static FileExtension _Excel = new FileExtension("xls*", "Microsoft Excel");
        private static FileExtension _Excel97 = new FileExtension("xls", "Microsoft Excel 2003");
        private static FileExtension _Excel2010 = new FileExtension("xlsx", "Microsoft Excel 2010");

        private static FileExtension _AutoCADDrawing = new FileExtension("dwg", "AutoCAD Zeichnung");
        private static FileExtension _XMLDatei = new FileExtension("xml", "XML-Datei");

        private static FileExtension _TXTDatei = new FileExtension("txt", "Textdatei");
        private static FileExtension _CFGDatei = new FileExtension("cfg", "Konfigurationsdatei");

        public static FileExtension AlleDateien
        {
            get
            {
                return _AlleDateien;
            }
        }

        public static FileExtension Excel
        {
            get
            {
                return _Excel;
            }
        }
        public static FileExtension Excel97
        {
            get
            {
                return _Excel97;
            }
        }

        public static FileExtension Excel2010
        {
            get
            {
                return _Excel2010;
            }
        }

        public static FileExtension AutoCADDrawing
        {
            get
            {
                return _AutoCADDrawing;
            }
        }
        public static FileExtension XMLDatei
        {
            get
            {
                return _XMLDatei;
            }
        }

        public static FileExtension TXTDatei
        {
            get
            {
                return _TXTDatei;
            }
        }
        public static FileExtension CFGDatei
        {
            get
            {
                return _CFGDatei;
            }
        }
    }
}
