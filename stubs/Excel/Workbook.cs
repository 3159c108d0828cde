// Part of the Microsoft.Office.Interop.Excel stand-in: workbooks, sheets and cell ranges held in
// memory, loaded from and saved to .xls / .xlsx files through NPOI (values and number formats).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        internal readonly List<Worksheet> List = new List<Worksheet>();
        internal readonly Workbooks Books;
        internal Worksheet Active;
        internal bool OnDisk;
        bool _xls;

        internal Workbook(Workbooks books, string fullName, bool onDisk, bool xls)
        {
            Books = books;
            FullName = fullName;
            OnDisk = onDisk;
            _xls = xls;
        }

        internal static Workbook Load(Workbooks books, string file, string fullName, bool onDisk)
        {
            IWorkbook wb;
            using (var fs = File.OpenRead(file))
                wb = WorkbookFactory.Create(fs);
            var book = new Workbook(books, fullName, onDisk, wb is HSSFWorkbook);
            for (int i = 0; i < wb.NumberOfSheets; i++)
            {
                var ws = new Worksheet(book, wb.GetSheetName(i));
                book.List.Add(ws);
                foreach (IRow row in wb.GetSheetAt(i))
                    foreach (ICell cell in row)
                    {
                        var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                        object value = type == CellType.Numeric ? cell.NumericCellValue : type == CellType.Boolean ? cell.BooleanCellValue
                            : type == CellType.String ? cell.StringCellValue : type == CellType.Error ? FormulaError.ForInt(cell.ErrorCellValue).String : (object)null;
                        if (value != null) ws.Values[(row.RowNum + 1, cell.ColumnIndex + 1)] = value;
                        if (cell.CellStyle.DataFormat != 0) ws.Formats[(row.RowNum + 1, cell.ColumnIndex + 1)] = cell.CellStyle.GetDataFormatString();
                    }
            }
            book.Active = book.List[wb.ActiveSheetIndex];
            return book;
        }

        public string FullName { get; private set; }
        public Application Application => new ApplicationClass();
        public Sheets Worksheets => new Sheets(this);
        public Sheets Sheets => new Sheets(this);
        public Worksheet ActiveSheet => Active;

        public void Activate() => Books.Active = this;

        /// <summary>Saves in the format the workbook was loaded or last saved in (new ones as .xlsx).</summary>
        public void Save() => SaveTo(OnDisk ? FullName : FullName + ".xlsx");

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup,
            XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            if (FileFormat is XlFileFormat format) _xls = format == XlFileFormat.xlWorkbookNormal;
            SaveTo((string)Filename);
        }

        void SaveTo(string file)
        {
            IWorkbook wb = _xls ? new HSSFWorkbook() : (IWorkbook)new XSSFWorkbook();
            var styles = new Dictionary<string, ICellStyle>();
            foreach (var ws in List)
            {
                var sheet = wb.CreateSheet(ws.Name);
                foreach (var key in ws.Values.Keys.Union(ws.Formats.Keys))
                {
                    var cell = (sheet.GetRow(key.Row - 1) ?? sheet.CreateRow(key.Row - 1)).CreateCell(key.Col - 1);
                    ws.Values.TryGetValue(key, out var value);
                    if (value is double d) cell.SetCellValue(d);
                    else if (value is bool b) cell.SetCellValue(b);
                    else if (value != null) cell.SetCellValue((string)value);
                    if (!ws.Formats.TryGetValue(key, out var format)) continue;
                    if (!styles.TryGetValue(format, out var style))
                    {
                        styles[format] = style = wb.CreateCellStyle();
                        style.DataFormat = wb.CreateDataFormat().GetFormat(format);
                    }
                    cell.CellStyle = style;
                }
            }
            wb.SetActiveSheet(List.IndexOf(Active));
            FullName = Path.GetFullPath(file);
            using (var fs = File.Create(FullName))
                wb.Write(fs);
            OnDisk = true;
        }

        /// <summary>Closes the workbook, saving it first (under Filename if given) when SaveChanges is true.</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (SaveChanges is true)
            {
                if (Filename is string file) SaveTo(file);
                else Save();
            }
            Books.List.Remove(this);
            if (Books.Active == this) Books.Active = Books.List.LastOrDefault();
        }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook _book;

        internal Sheets(Workbook book) => _book = book;

        /// <summary>The sheet at a 1-based position or of a name.</summary>
        public Worksheet this[object Index] => Index is string name
            ? _book.List.First(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase))
            : _book.List[Convert.ToInt32(Index) - 1];

        /// <summary>A new sheet "TabelleN" before Before, after After, or else before the active sheet; it becomes active.</summary>
        public Worksheet Add(object Before, object After, object Count, object Type)
        {
            int n = _book.List.Count + 1;
            while (_book.List.Any(w => string.Equals(w.Name, "Tabelle" + n, StringComparison.OrdinalIgnoreCase))) n++;
            var ws = new Worksheet(_book, "Tabelle" + n);
            int at = Before is Worksheet b ? _book.List.IndexOf(b) : After is Worksheet a ? _book.List.IndexOf(a) + 1 : Math.Max(0, _book.List.IndexOf(_book.Active));
            _book.List.Insert(at, ws);
            return _book.Active = ws;
        }

        public IEnumerator GetEnumerator() => _book.List.ToArray().GetEnumerator();
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int Row, int Col), object> Values = new Dictionary<(int Row, int Col), object>();
        internal readonly Dictionary<(int Row, int Col), string> Formats = new Dictionary<(int Row, int Col), string>();
        readonly Workbook _book;
        string _name;

        internal Worksheet(Workbook book, string name)
        {
            _book = book;
            _name = name;
        }

        /// <summary>Excel's rules apply: 1 to 31 characters, none of []:*?/\, unique in the workbook.</summary>
        public string Name
        {
            get => _name;
            set
            {
                WorkbookUtil.ValidateSheetName(value);
                if (_book.List.Any(w => w != this && string.Equals(w.Name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new ArgumentException("Der Name " + value + " ist bereits vergeben.");
                _name = value;
            }
        }

        public Range Cells => new Range(this, 1, 1, 1048576, 16384);

        /// <summary>The block from the first to the last cell holding a value or a number format (A1 on an empty sheet).</summary>
        public Range UsedRange
        {
            get
            {
                var keys = Values.Keys.Union(Formats.Keys).ToList();
                if (keys.Count == 0) return new Range(this, 1, 1, 1, 1);
                int row = keys.Min(k => k.Row), col = keys.Min(k => k.Col);
                return new Range(this, row, col, keys.Max(k => k.Row) - row + 1, keys.Max(k => k.Col) - col + 1);
            }
        }
    }

    public class Range
    {
        static readonly DataFormatter Formatter = new DataFormatter();
        readonly Worksheet _ws;
        readonly int _row, _col, _rows, _cols;
        readonly long _count;

        internal Range(Worksheet ws, int row, int col, int rows, int cols, long count = -1)
        {
            _ws = ws;
            _row = row;
            _col = col;
            _rows = rows;
            _cols = cols;
            _count = count < 0 ? (long)rows * cols : count;
        }

        /// <summary>The cell at a 1-based row and column counted from the range's first cell.</summary>
        public Range this[object RowIndex, object ColumnIndex] => new Range(_ws, _row + Convert.ToInt32(RowIndex) - 1, _col + Convert.ToInt32(ColumnIndex) - 1, 1, 1);

        public Range Rows => new Range(_ws, _row, _col, _rows, _cols, _rows);
        public Range Columns => new Range(_ws, _row, _col, _rows, _cols, _cols);
        public int Count => checked((int)_count);
        public int Row => _row;
        public int Column => _col;

        /// <summary>The first cell's value as shown, through its number format.</summary>
        public string Text
        {
            get
            {
                _ws.Values.TryGetValue((_row, _col), out var value);
                if (!_ws.Formats.TryGetValue((_row, _col), out var format)) format = "General";
                return value is double d ? Formatter.FormatRawCellContents(d, BuiltinFormats.GetBuiltinFormat(format), format)
                    : value is bool b ? (b ? "TRUE" : "FALSE") : (string)value ?? "";
            }
        }

        /// <summary>
        /// Numbers come back as double, texts as string, an empty cell as null. A text written with a
        /// leading apostrophe is stored without it, as Excel does.
        /// </summary>
        public object Value2
        {
            get
            {
                _ws.Values.TryGetValue((_row, _col), out var value);
                return value;
            }
            set
            {
                object cell = value is string s ? (s == "" ? null : s[0] == '\'' ? s.Substring(1) : s) : value == null || value is bool ? value : Convert.ToDouble(value);
                Each(key => { if (cell == null) _ws.Values.Remove(key); else _ws.Values[key] = cell; });
            }
        }

        public object NumberFormat { set => Each(key => _ws.Formats[key] = (string)value); }

        public void set_Value(object RangeValueDataType, object value) => Value2 = value;

        void Each(Action<(int Row, int Col)> action)
        {
            for (int r = _row; r < _row + _rows; r++)
                for (int c = _col; c < _col + _cols; c++)
                    action((r, c));
        }
    }
}
