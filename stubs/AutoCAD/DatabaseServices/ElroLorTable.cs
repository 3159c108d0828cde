// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): the Table entity (parts lists
// and legends) and table styles (the named dictionary ACAD_TABLESTYLE with "Standard"). Cells hold
// text, text height, alignment and a block as plain data; rows and columns have one height/width each.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum CellAlignment { TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9 }

    public partial class TableStyle : DBObject
    {
        public string Name { get => Get("Name", ""); set => Set("Name", value); }
        public double TextHeight { get => Get("TextHeight", 2.5); set => Set("TextHeight", value); }
    }

    public partial class Database
    {
        public ObjectId TableStyleDictionaryId
        {
            get
            {
                DBDictionary nod = (DBDictionary)NamedObjectsDictionaryId.Target;
                if (!nod.Contains("ACAD_TABLESTYLE"))
                {
                    DBDictionary styles = new DBDictionary();
                    nod.SetAt("ACAD_TABLESTYLE", styles);
                    styles.SetAt("Standard", new TableStyle() { Name = "Standard" });
                }
                return nod.GetAt("ACAD_TABLESTYLE");
            }
        }
        /// <summary>The current table style (TABLESTYLE), "Standard" unless set.</summary>
        public ObjectId Tablestyle
        {
            get { ObjectId id = GetHeader("Tablestyle", ObjectId.Null); return id.IsNull || id.IsErased ? ((DBDictionary)TableStyleDictionaryId.Target).GetAt("Standard") : id; }
            set => SetHeader("Tablestyle", value);
        }
    }

    public partial class Table : Entity
    {
        public Point3d Position { get => Get("Position", Point3d.Origin); set => Set("Position", value); }
        public ObjectId TableStyle { get => Get("TableStyle", ObjectId.Null); set => Set("TableStyle", value); }
        public int NumRows { get => Get("NumRows", 0); set { Resize(value, NumColumns); Set("NumRows", value); } }
        public int NumColumns { get => Get("NumColumns", 0); set { Resize(NumRows, value); Set("NumColumns", value); } }
        private double RowHeight => Get("RowHeight", 5.0);
        private double ColumnWidth => Get("ColumnWidth", 60.0);
        public void SetRowHeight(double height) => Set("RowHeight", height);
        public void SetColumnWidth(double width) => Set("ColumnWidth", width);

        /// <summary>Cells row by row: texts, text heights (0 = the style's), alignments and block ids.</summary>
        private List<string> Texts => List<string>("Texts");
        private List<double> Heights => List<double>("TextHeights");
        private List<CellAlignment> Alignments => List<CellAlignment>("Alignments");
        private List<ObjectId> Blocks => List<ObjectId>("Blocks");
        private void Resize(int rows, int cols)
        {
            AssertWriteEnabled();
            int oldCols = NumColumns, n = rows * cols;
            foreach (var l in new System.Collections.IList[] { Texts, Heights, Alignments, Blocks })
            {
                var old = l.Cast<object>().ToList();
                l.Clear();
                for (int i = 0; i < n; i++)
                {
                    int r = i / cols, c = i % cols, o = r * oldCols + c;
                    l.Add(c < oldCols && o < old.Count ? old[o] : l is List<string> ? "" : l is List<double> ? 0.0 : l is List<CellAlignment> ? (object)CellAlignment.TopLeft : ObjectId.Null);
                }
            }
        }
        private int Cell(int row, int col) => row * NumColumns + col;

        public string TextString(int row, int col) => Texts[Cell(row, col)];
        public void SetTextString(int row, int col, string text) { AssertWriteEnabled(); Texts[Cell(row, col)] = text; }
        public double GetTextHeight(int row, int col, int content) =>
            Heights[Cell(row, col)] > 0 ? Heights[Cell(row, col)] : (TableStyle.Target as TableStyle)?.TextHeight ?? 2.5;
        public void SetTextHeight(int row, int col, double height) { AssertWriteEnabled(); Heights[Cell(row, col)] = height; }
        public void SetAlignment(int row, int col, CellAlignment alignment) { AssertWriteEnabled(); Alignments[Cell(row, col)] = alignment; }
        public ObjectId GetBlockTableRecordId(int row, int col) => Blocks[Cell(row, col)];
        public void SetBlockTableRecordId(int row, int col, ObjectId blockId, bool autoFit) { AssertWriteEnabled(); Blocks[Cell(row, col)] = blockId; }
        public void DeleteRows(int row, int rows)
        {
            AssertWriteEnabled();
            int c = NumColumns;
            foreach (var l in new System.Collections.IList[] { Texts, Heights, Alignments, Blocks })
                for (int i = 0; i < rows * c; i++) l.RemoveAt(row * c);
            Set("NumRows", NumRows - rows);
        }
        /// <summary>Sizes follow from the row height and column width; nothing to compute.</summary>
        public void GenerateLayout() { }

        internal override IEnumerable<Point3d> ExtentPoints()
        {
            yield return Position;
            yield return Position + new Vector3d(NumColumns * ColumnWidth, -NumRows * RowHeight, 0);
        }
        internal override void Transform(Matrix3d m) => Set("Position", Position.TransformBy(m));
    }
}
