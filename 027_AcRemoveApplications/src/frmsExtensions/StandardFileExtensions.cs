/*
 * FileExtension pairs a file pattern, written without the leading dot, with a display description.
 * StandardFileExtensions offers preset pairs for the dialog helpers, which turn each pair into
 * "Description|*.Extension" in a file filter.
 */
using System.Windows.Forms;

namespace frmsExtensions
{
	/// <summary>
	/// As a struct, each preset property returns a copy, so changing fields on the returned value
	/// leaves the stored preset untouched.
	/// </summary>
	public struct FileExtension
	{
		public FileExtension(string _e, string _d)
		{
			Extension = _e;
			Description = _d;
		}

		/// <summary>
		/// Wildcards are allowed here. For example, "xls*" becomes the filter "*.xls*", which
		/// matches both .xls and .xlsx files.
		/// </summary>
		public string Extension;
		public string Description;
	}

	internal static class StandardFileExtensions
	{
		/// <summary>
		/// "*" becomes "*.*" in a filter, which matches any file name containing a dot.
		/// </summary>
		private static FileExtension _AlleDateien = new FileExtension("*", "Alle Dateien");

		internal static FileExtension AlleDateien
		{
			get { return StandardFileExtensions._AlleDateien; }
		}

		private static FileExtension _Excel = new FileExtension("xls*", "Microsoft Excel");

		internal static FileExtension Excel
		{
			get { return StandardFileExtensions._Excel; }
		}

		private static FileExtension _Excel97 = new FileExtension("xls", "Microsoft Excel 2003");

		internal static FileExtension Excel97
		{
			get { return StandardFileExtensions._Excel97; }
		}

		private static FileExtension _Excel2010 = new FileExtension("xlsx", "Microsoft Excel 2010");
		
		internal static FileExtension Excel2010
		{
			get { return StandardFileExtensions._Excel2010; }
		}

		private static FileExtension _AutoCADDrawing = new FileExtension("dwg", "AutoCAD Zeichnung");

		internal static FileExtension AutoCADDrawing
		{
			get { return StandardFileExtensions._AutoCADDrawing; }
		}

		private static FileExtension _XMLDatei = new FileExtension("xml", "XML-Datei");

		internal static FileExtension XMLDatei
		{
			get { return StandardFileExtensions._XMLDatei; }
		}

		private static FileExtension _TXTDatei = new FileExtension("txt", "Textdatei");

		internal static FileExtension TXTDatei
		{
			get { return StandardFileExtensions._TXTDatei; }
		}

		private static FileExtension _CFGDatei = new FileExtension("cfg", "Konfigurationsdatei");

		internal static FileExtension CFGDatei
		{
			get { return StandardFileExtensions._CFGDatei; }
		}
	}
}
