// Stand-in for the AutoCAD .NET API: selection sets, selection filters (DXF group codes with wildcards and -4 operators) and the Editor's selection methods.
// Typed selections: handles (2A 2B ...), ALL, W x1,y1 x2,y2 (window) or C x1,y1 x2,y2 (crossing); an empty line selects nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum SelectionMethod { NonGraphical = 0, PickPoint = 1, Window = 2, Crossing = 3, Fence = 4, Unavailable = 5 }

    public partial class SelectedObject
    {
        public SelectedObject(ObjectId id, SelectionMethod method, IntPtr gsMarker) { ObjectId = id; SelectionMethod = method; }
        public ObjectId ObjectId { get; }
        public SelectionMethod SelectionMethod { get; }
    }

    public partial class SelectionSet : IEnumerable
    {
        private readonly List<SelectedObject> _items;
        private SelectionSet(IEnumerable<SelectedObject> items) { _items = items.ToList(); }
        internal static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet(ids.Select(i => new SelectedObject(i, SelectionMethod.NonGraphical, IntPtr.Zero)));
        public int Count => _items.Count;
        public SelectedObject this[int index] => _items[index];
        public ObjectId[] GetObjectIds() => _items.Select(i => i.ObjectId).ToArray();
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public partial class PromptSelectionResult : PromptResult
    {
        internal PromptSelectionResult(SelectionSet value, PromptStatus? status = null)
            : base(status ?? (value == null || value.Count == 0 ? PromptStatus.Error : PromptStatus.OK), "") { Value = value != null && value.Count > 0 ? value : null; }
        public SelectionSet Value { get; }
    }

    public partial class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; } = "Select objects";
        public string MessageForRemoval { get; set; } = "Remove objects";
        public KeywordCollection Keywords { get; } = new KeywordCollection();
    }

    /// <summary>DXF group-code conditions an entity must meet.</summary>
    public partial class SelectionFilter
    {
        private readonly TypedValue[] _values;
        public SelectionFilter(TypedValue[] value) { _values = value ?? new TypedValue[0]; }
        public TypedValue[] GetFilter() => (TypedValue[])_values.Clone();

        internal bool Matches(Entity e)
        {
            int i = 0;
            return All(e, ref i, null);
        }
        /// <summary>Evaluates conditions up to the closing operator; op is "AND", "OR", "XOR" or "NOT".</summary>
        private bool All(Entity e, ref int i, string op)
        {
            var results = new List<bool>();
            for (; i < _values.Length; i++)
            {
                TypedValue tv = _values[i];
                if (tv.TypeCode == -4)
                {
                    string s = ((string)tv.Value).Trim().ToUpperInvariant();
                    if (s.StartsWith("<")) { i++; results.Add(All(e, ref i, s.Substring(1))); continue; }
                    if (s.EndsWith(">")) break;
                    continue;
                }
                results.Add(Condition(e, tv));
            }
            switch (op)
            {
                case "OR": return results.Any(r => r);
                case "XOR": return results.Count(r => r) == 1;
                case "NOT": return !results.All(r => r);
                default: return results.All(r => r);
            }
        }
        private static bool Condition(Entity e, TypedValue tv)
        {
            string text = Convert.ToString(tv.Value, System.Globalization.CultureInfo.InvariantCulture);
            switch (tv.TypeCode)
            {
                case 0: return WildcardMatch(e.GetRXClass().DxfName, text);
                case 2: return e is BlockReference br && (WildcardMatch(br.Name, text) || (br.IsDynamicBlock && WildcardMatch(((BlockTableRecord)br.DynamicBlockTableRecord.Target).Name, text)));
                case 8: return WildcardMatch(e.Layer, text);
                case 6: return WildcardMatch(e.Linetype, text);
                case 62: return e.Color.ColorIndex == Convert.ToInt32(tv.Value);
                case 1: return WildcardMatch(e is DBText t ? t.TextString : e is MText m ? m.Contents : "", text);
                case 67: return (((BlockTableRecord)e.OwnerId.Target)?.Name != BlockTableRecord.ModelSpace ? 1 : 0) == Convert.ToInt32(tv.Value);
                case 410: return e.OwnerId.Target is BlockTableRecord b && b.LayoutId.Target is Layout l && WildcardMatch(l.LayoutName, text);
                case 1001: return e.XData != null && e.XData.AsArray().Any(x => x.TypeCode == 1001 && WildcardMatch((string)x.Value, text));
            }
            return true;
        }
        /// <summary>AutoCAD wildcards: * ? # @ . ~ [..] , and ` (escape), case-insensitive.</summary>
        internal static bool WildcardMatch(string value, string pattern)
        {
            foreach (string alt in Regex.Split(pattern, "(?<!`),"))
            {
                bool not = alt.StartsWith("~");
                string p = not ? alt.Substring(1) : alt;
                var rx = new System.Text.StringBuilder("^");
                for (int i = 0; i < p.Length; i++)
                {
                    char c = p[i];
                    switch (c)
                    {
                        case '*': rx.Append(".*"); break;
                        case '?': rx.Append('.'); break;
                        case '#': rx.Append("[0-9]"); break;
                        case '@': rx.Append("[A-Za-z]"); break;
                        case '.': rx.Append("[^A-Za-z0-9]"); break;
                        case '`': if (i + 1 < p.Length) rx.Append(Regex.Escape(p[++i].ToString())); break;
                        case '[': int j = p.IndexOf(']', i); if (j < 0) { rx.Append("\\["); break; } rx.Append('[').Append(p.Substring(i + 1, j - i - 1).Replace("~", "^")).Append(']'); i = j; break;
                        default: rx.Append(Regex.Escape(c.ToString())); break;
                    }
                }
                if (Regex.IsMatch(value ?? "", rx.Append('$').ToString(), RegexOptions.IgnoreCase) != not) return true;
            }
            return false;
        }
    }

    public sealed partial class Editor
    {
        private ObjectId[] _implied = new ObjectId[0];

        private IEnumerable<Entity> AllSpaces() => Document.Database.AllObjects.OfType<Entity>()
            .Where(e => !e.IsErased && e.OwnerId.Target is BlockTableRecord b && b.IsLayout && !b.IsErased).OrderBy(e => e.Handle.Value).ToList();
        private static PromptSelectionResult Result(IEnumerable<Entity> es, SelectionFilter filter) =>
            new PromptSelectionResult(SelectionSet.FromObjectIds(es.Where(e => filter == null || filter.Matches(e)).Select(e => e.ObjectId).Distinct().ToArray()));

        public PromptSelectionResult SelectAll() => SelectAll(null);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Result(AllSpaces(), filter);
        public PromptSelectionResult SelectImplied() => Result(_implied.Where(i => i.Target is Entity && !i.IsErased).Select(i => (Entity)i.Target), null);
        public void SetImpliedSelection(ObjectId[] selectedObjects) => _implied = (ObjectId[])selectedObjects.Clone();
        public void SetImpliedSelection(SelectionSet selectionSet) => _implied = selectionSet?.GetObjectIds() ?? new ObjectId[0];

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions options) => GetSelection(options, null);
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            if (_implied.Length > 0) { PromptSelectionResult r = Result(_implied.Where(i => i.Target is Entity && !i.IsErased).Select(i => (Entity)i.Target), filter); _implied = new ObjectId[0]; if (r.Value != null) return r; }
            while (true)
            {
                string s = AcadStub.CommandLine.Answer(options.MessageForAdding.TrimStart('\n').TrimEnd(':', ' ') + ": ");
                if (IsCancel(s)) return new PromptSelectionResult(null, PromptStatus.Cancel);
                string[] t = s.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0) return Result(new Entity[0], null);
                if (t[0].Equals("ALL", StringComparison.OrdinalIgnoreCase)) return Result(CurrentSpace(), filter);
                if (t.Length == 3 && (t[0].Equals("W", StringComparison.OrdinalIgnoreCase) || t[0].Equals("C", StringComparison.OrdinalIgnoreCase))
                    && TryPoint(t[1], out Point3d a) && TryPoint(t[2], out Point3d b))
                    return Result(InWindow(a, b, t[0].Equals("C", StringComparison.OrdinalIgnoreCase)), filter);
                List<ObjectId> ids = t.Select(ById).ToList();
                if (ids.Any(i => !(i.Target is Entity))) { Console.WriteLine("*Invalid selection*"); continue; }
                return Result(ids.Select(i => (Entity)i.Target), filter);
            }
        }

        private IEnumerable<Entity> InWindow(Point3d a, Point3d b, bool crossing)
        {
            Extents3d w = new Extents3d(a, b);
            return CurrentSpace().Where(e => e.Bounds is Extents3d x && (crossing
                ? x.MinPoint.X <= w.MaxPoint.X && x.MaxPoint.X >= w.MinPoint.X && x.MinPoint.Y <= w.MaxPoint.Y && x.MaxPoint.Y >= w.MinPoint.Y
                : Inside(x.MinPoint, w) && Inside(x.MaxPoint, w)));
        }
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2) => SelectWindow(pt1, pt2, null);
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Result(InWindow(pt1, pt2, false), filter);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2) => SelectCrossingWindow(pt1, pt2, null);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Result(InWindow(pt1, pt2, true), filter);

        private static bool InPolygon(Point3d p, IList<Point3d> poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X) inside = !inside;
            return inside;
        }
        /// <summary>The entity's outline: its curve pieces, or the rectangle of its extents.</summary>
        private static Seg[] Outline(Entity e)
        {
            if (e is Curve c) return c.Segs();
            if (!(e.Bounds is Extents3d x)) return new Seg[0];
            Point3d a = x.MinPoint, b = new Point3d(x.MaxPoint.X, x.MinPoint.Y, 0), cc = x.MaxPoint, d = new Point3d(x.MinPoint.X, x.MaxPoint.Y, 0);
            return new[] { Seg.Line(a, b), Seg.Line(b, cc), Seg.Line(cc, d), Seg.Line(d, a) };
        }
        private static bool Crosses(Entity e, IList<Point3d> line, bool closed)
        {
            var fence = Enumerable.Range(0, closed ? line.Count : line.Count - 1).Select(i => Seg.Line(line[i], line[(i + 1) % line.Count])).ToList();
            return Outline(e).Any(s => fence.Any(f => s.Meet(f, false, false, Vector3d.ZAxis).Any()));
        }
        private PromptSelectionResult Polygon(Point3dCollection points, SelectionFilter filter, bool crossing)
        {
            var poly = points.Cast<Point3d>().ToList();
            return Result(CurrentSpace().Where(e =>
            {
                var pts = e.ExtentPoints().ToList();
                if (pts.Count == 0) return false;
                return crossing ? pts.Any(p => InPolygon(p, poly)) || Crosses(e, poly, true) : pts.All(p => InPolygon(p, poly));
            }), filter);
        }
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon) => Polygon(polygon, null, false);
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon, SelectionFilter filter) => Polygon(polygon, filter, false);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon) => Polygon(polygon, null, true);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter) => Polygon(polygon, filter, true);
        public PromptSelectionResult SelectFence(Point3dCollection fence) => SelectFence(fence, null);
        public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter) =>
            Result(CurrentSpace().Where(e => Crosses(e, fence.Cast<Point3d>().ToList(), false)), filter);
    }
}
