// Stands in for Microsoft.Office.Interop.Excel (the Excel application reached through COM, which
// does not exist here): the members the code calls. Workbooks are read and written as real .xls and
// .xlsx files through NPOI (see Workbook.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat { xlWorkbookNormal = -4143 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlExclusive = 3 }
    public enum XlPlatform { xlWindows = 2 }
    public enum XlRangeValueDataType { xlRangeValueDefault = 10 }

    public interface _Application
    {
        bool Visible { set; }
        Workbook ActiveWorkbook { get; }
        Worksheet ActiveSheet { get; }
        Workbooks Workbooks { get; }
    }

    public interface Application : _Application { }

    /// <summary>
    /// One Excel runs per program: every ApplicationClass works on it, as the code expects of
    /// Marshal.GetActiveObject("Excel.Application"), which Mono does not implement. The files named
    /// in the environment variable EXCEL_OPEN (separated by the path separator) are open in it from
    /// the start, the last one active.
    /// </summary>
    public class ApplicationClass : Application
    {
        static readonly Workbooks Running = Workbooks.Start();

        public bool Visible { set => Running.Visible = value; }
        public Workbook ActiveWorkbook => Running.Active;
        public Worksheet ActiveSheet => Running.Active?.ActiveSheet;
        public Workbooks Workbooks => Running;
    }

    public class Workbooks : IEnumerable
    {
        internal readonly List<Workbook> List = new List<Workbook>();
        internal Workbook Active;
        internal bool Visible;
        int _count;

        /// <summary>
        /// A visible Excel leaves its never saved workbooks to the user when the program ends; with no
        /// window to show them in, they are saved as Name.xlsx in the working directory.
        /// </summary>
        internal static Workbooks Start()
        {
            var books = new Workbooks();
            foreach (var file in (Environment.GetEnvironmentVariable("EXCEL_OPEN") ?? "").Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries))
                books.Show(Workbook.Load(books, file, Path.GetFullPath(file), true));
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (books.Visible) foreach (var b in books.List.Where(b => !b.OnDisk).ToList()) b.Save(); };
            return books;
        }

        Workbook Show(Workbook book)
        {
            List.Add(book);
            return Active = book;
        }

        /// <summary>A blank workbook with one sheet, or an unsaved copy of the template file.</summary>
        public Workbook Add(object Template)
        {
            if (Template is string t && t != "")
                return Show(Workbook.Load(this, t, Path.GetFileNameWithoutExtension(t) + ++_count, false));
            var book = Show(new Workbook(this, "Mappe" + ++_count, false, false));
            book.Worksheets.Add(null, null, null, null);
            return book;
        }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin,
            object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            return Show(Workbook.Load(this, Filename, Path.GetFullPath(Filename), true));
        }

        public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();
    }
}
