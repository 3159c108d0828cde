/*
 * A pair of extension and description used to build the file-dialog filters, plus read-only access
 * to a set of common presets.
 */
namespace frmsExtensions
{
    /// <summary>
    /// Dateierweiterung mit Beschreibung für Dateidialoge
    /// </summary>
    public struct FileExtension
    {
        /// <summary>
        /// Stored without a dot or wildcard prefix, because the dialog code prepends "*.".
        /// </summary>
        public string Extension;
        public string Description;

        public FileExtension(string _Extension, string _Description)
        {
            Extension = _Extension;
            Description = _Description;
        }
    }

    /// <summary>
    /// Häufig verwendete Dateierweiterungen
    /// </summary>
    public static class StandardFileExtensions
    {
        /// <summary>
        /// FileExtension is a struct, so each getter returns a copy. Callers cannot change the
        /// shared presets through these getters.
        /// </summary>
        public static FileExtension AlleDateien { get { return _AlleDateien; } }
        public static FileExtension Excel { get { return _Excel; } }
        public static FileExtension Excel97 { get { return _Excel97; } }
        public static FileExtension Excel2010 { get { return _Excel2010; } }
        public static FileExtension AutoCADDrawing { get { return _AutoCADDrawing; } }
        public static FileExtension XMLDatei { get { return _XMLDatei; } }
        public static FileExtension TXTDatei { get { return _TXTDatei; } }
        public static FileExtension CFGDatei { get { return _CFGDatei; } }

        /// <summary>
        /// "*" becomes "*.*" in the filter and matches every file. "xls*" matches both the xls and
        /// xlsx presets below.
        /// </summary>
        private static FileExtension _AlleDateien = new FileExtension("*", "Alle Dateien");
        private static FileExtension _Excel = new FileExtension("xls*", "Microsoft Excel");
        private static FileExtension _Excel97 = new FileExtension("xls", "Microsoft Excel 2003");
        private static FileExtension _Excel2010 = new FileExtension("xlsx", "Microsoft Excel 2010");
        private static FileExtension _AutoCADDrawing = new FileExtension("dwg", "AutoCAD Zeichnung");
        private static FileExtension _XMLDatei = new FileExtension("xml", "XML-Datei");
        private static FileExtension _TXTDatei = new FileExtension("txt", "Textdatei");
        private static FileExtension _CFGDatei = new FileExtension("cfg", "Konfigurationsdatei");
    }
}
