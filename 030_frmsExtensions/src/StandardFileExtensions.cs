/*
 * Pairs a file extension pattern with a description and exposes a fixed set of these through
 * read-only static properties.
 */
using System;

namespace frmsExtensions
{
    /// <summary>
    /// A mutable struct: the properties return copies, so changing a field of a returned value
    /// leaves the stored entry unchanged.
    /// </summary>
    public struct FileExtension
    {
        public String Extension;
        public String Description;
        public FileExtension(String _e, String _d)
        {
            Extension = _e;
            Description = _d;
        }
    }
    public static class StandardFileExtensions
    {
        /// <summary>
        /// Patterns have no leading dot, and "*" and "xls*" carry wildcards rather than a single
        /// extension.
        /// </summary>
        private static FileExtension _AlleDateien = new FileExtension("*", "Alle Dateien");
        private static FileExtension _Excel = new FileExtension("xls*","Microsoft Excel");
        private static FileExtension _Excel97 = new FileExtension("xls","Microsoft Excel 2003");
        private static FileExtension _Excel2010= new FileExtension("xlsx","Microsoft Excel 2010");
        private static FileExtension _AutoCADDrawing = new FileExtension("dwg", "AutoCAD Zeichnung");
        private static FileExtension _XMLDatei = new FileExtension("xml", "XML-Datei");
        private static FileExtension _TXTDatei = new FileExtension("txt", "Textdatei");
        private static FileExtension _CFGDatei = new FileExtension("cfg", "Konfigurationsdatei");

        /// <summary>
        /// Getter-only, so callers cannot replace these entries.
        /// </summary>
        public static FileExtension AlleDateien { get { return _AlleDateien; } }
        public static FileExtension Excel { get { return _Excel; } }
        public static FileExtension Excel97 { get { return _Excel97; } }
        public static FileExtension Excel2010 { get { return _Excel2010; } }
        public static FileExtension AutoCADDrawing { get { return _AutoCADDrawing; } }
        public static FileExtension XMLDatei { get { return _XMLDatei; } }
        public static FileExtension TXTDatei { get { return _TXTDatei; } }
        public static FileExtension CFGDatei { get { return _CFGDatei; } }
    }
}
