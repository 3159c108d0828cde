// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.EditorInput.Editor — messages go to stdout, prompts read the host's command line
// (a line per answer; an empty line is Enter, "ESC" cancels; points as x,y[,z]; objects by handle, e.g. 2A).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed partial class Editor
    {
        internal Editor(Document doc) { Document = doc; }
        public Document Document { get; }

        public void WriteMessage(string message, params object[] parameter) =>
            Console.Write(parameter == null || parameter.Length == 0 ? message : string.Format(message, parameter));
        public void Regen() { }
        /// <summary>VIEWSIZE is the view's height, or its width over the window's aspect ratio (SCREENSIZE) where that is larger.</summary>
        public void SetCurrentView(ViewTableRecord value)
        {
            var screen = (Point2d)ApplicationServices.Core.Application.GetSystemVariable("SCREENSIZE");
            Document.Database.SetHeader("ViewSize", Math.Max(value.Height, value.Width * screen.Y / screen.X));
        }

        #region Reading answers

        private static bool IsCancel(string s) => s == null || s.Trim().Equals("ESC", StringComparison.OrdinalIgnoreCase);
        /// <summary>Asks until the answer is accepted: the parser returns a result, or null to ask again (after its message).</summary>
        private static T Ask<T>(PromptOptions o, string defaultText, Func<string, T> parse, Func<T> cancel) where T : class
        {
            while (true)
            {
                string s = AcadStub.CommandLine.Answer(o.Text(defaultText));
                if (IsCancel(s)) return cancel();
                T r = parse(s.Trim());
                if (r != null) return r;
            }
        }
        internal static bool TryPoint(string s, out Point3d p)
        {
            p = Point3d.Origin;
            string[] parts = s.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++) if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            p = new Point3d(v);
            return true;
        }
        internal ObjectId ById(string s)
        {
            if (!long.TryParse(s.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long h)) return ObjectId.Null;
            return Document.Database.TryGetObjectId(new Handle(h), out ObjectId id) && !id.IsErased ? id : ObjectId.Null;
        }

        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));
        public PromptResult GetString(PromptStringOptions options) => Ask(options, options.UseDefaultValue ? options.DefaultValue : null, s =>
            {
                if (s == "" && options.UseDefaultValue) return new PromptResult(PromptStatus.OK, options.DefaultValue);
                Keyword k = options.Keywords.Match(s);
                return k != null ? new PromptResult(PromptStatus.Keyword, k.GlobalName) : new PromptResult(PromptStatus.OK, s);
            }, () => new PromptResult(PromptStatus.Cancel, ""));

        public PromptResult GetKeywords(string message, params string[] globalKeywords)
        {
            var o = new PromptKeywordOptions(message);
            foreach (string k in globalKeywords) o.Keywords.Add(k);
            return GetKeywords(o);
        }
        public PromptResult GetKeywords(PromptKeywordOptions options) => Ask(options, null, s =>
            {
                if (s == "")
                {
                    if (options.Keywords.Default != "") return new PromptResult(PromptStatus.OK, options.Keywords.Default);
                    if (options.AllowNone) return new PromptResult(PromptStatus.None, "");
                }
                Keyword k = options.Keywords.Match(s);
                if (k != null) return new PromptResult(PromptStatus.OK, k.GlobalName);
                Console.WriteLine("Invalid option keyword.");
                return null;
            }, () => new PromptResult(PromptStatus.Cancel, ""));

        public PromptIntegerResult GetInteger(string message) => GetInteger(new PromptIntegerOptions(message));
        public PromptIntegerResult GetInteger(PromptIntegerOptions o) => Ask(o, o.UseDefaultValue ? o.DefaultValue.ToString(CultureInfo.InvariantCulture) : null, s =>
            {
                if (s == "")
                {
                    if (o.UseDefaultValue) return new PromptIntegerResult(PromptStatus.OK, o.DefaultValue, "");
                    if (o.AllowNone) return new PromptIntegerResult(PromptStatus.None, 0, "");
                }
                Keyword k = o.Keywords.Match(s);
                if (k != null) return new PromptIntegerResult(PromptStatus.Keyword, 0, k.GlobalName);
                if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v)) { Console.WriteLine("Requires an integer value."); return null; }
                if (!Acceptable(o, v) || v < o.LowerLimit || v > o.UpperLimit) { Console.WriteLine("Value out of range."); return null; }
                return new PromptIntegerResult(PromptStatus.OK, v, "");
            }, () => new PromptIntegerResult(PromptStatus.Cancel, 0, ""));

        private static bool Acceptable(PromptNumericalOptions o, double v) => (o.AllowZero || v != 0) && (o.AllowNegative || v >= 0);

        public PromptDoubleResult GetDouble(string message) => GetDouble(new PromptDoubleOptions(message));
        public PromptDoubleResult GetDouble(PromptDoubleOptions o) => Ask(o, o.UseDefaultValue ? o.DefaultValue.ToString(CultureInfo.InvariantCulture) : null, s =>
            {
                if (s == "")
                {
                    if (o.UseDefaultValue) return new PromptDoubleResult(PromptStatus.OK, o.DefaultValue, "");
                    if (o.AllowNone) return new PromptDoubleResult(PromptStatus.None, 0, "");
                }
                Keyword k = o.Keywords.Match(s);
                if (k != null) return new PromptDoubleResult(PromptStatus.Keyword, 0, k.GlobalName);
                if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v)) { Console.WriteLine("Requires numeric value."); return null; }
                if (!Acceptable(o, v)) { Console.WriteLine("Value must be positive and nonzero."); return null; }
                return new PromptDoubleResult(PromptStatus.OK, v, "");
            }, () => new PromptDoubleResult(PromptStatus.Cancel, 0, ""));

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));
        public PromptPointResult GetPoint(PromptPointOptions o) => Ask(o, null, s =>
            {
                if (s == "") return o.AllowNone ? new PromptPointResult(PromptStatus.None, Point3d.Origin, "") : null;
                Keyword k = o.Keywords.Match(s);
                if (k != null) return new PromptPointResult(PromptStatus.Keyword, Point3d.Origin, k.GlobalName);
                if (TryPoint(s, out Point3d p)) return new PromptPointResult(PromptStatus.OK, p, "");
                Console.WriteLine("Invalid point.");
                return null;
            }, () => new PromptPointResult(PromptStatus.Cancel, Point3d.Origin, ""));

        /// <summary>An object is answered by its handle (e.g. 2A) or by a point inside it.</summary>
        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));
        public PromptEntityResult GetEntity(PromptEntityOptions o) => Ask(o, null, s =>
            {
                if (s == "") return o.AllowNone ? new PromptEntityResult(PromptStatus.None, ObjectId.Null, Point3d.Origin, "") : new PromptEntityResult(PromptStatus.Error, ObjectId.Null, Point3d.Origin, "");
                Keyword k = o.Keywords.Match(s);
                if (k != null) return new PromptEntityResult(PromptStatus.Keyword, ObjectId.Null, Point3d.Origin, k.GlobalName);
                ObjectId id = Pick(s, out Point3d picked);
                if (id.IsNull) { Console.WriteLine("Nothing selected."); return null; }
                Entity e = (Entity)id.Target;
                if (!o.Allows(e.GetType())) { Console.WriteLine(o.RejectMessage.TrimStart('\n')); return null; }
                if (!o.AllowObjectOnLockedLayer && e.IsOnLockedLayer()) { Console.WriteLine("Object is on a locked layer."); return null; }
                return new PromptEntityResult(PromptStatus.OK, id, picked, "");
            }, () => new PromptEntityResult(PromptStatus.Cancel, ObjectId.Null, Point3d.Origin, ""));

        /// <summary>An entity of the current space by handle, or the smallest one whose extents hold the point.</summary>
        private ObjectId Pick(string s, out Point3d picked)
        {
            picked = Point3d.Origin;
            if (TryPoint(s, out Point3d p))
            {
                picked = p;
                return CurrentSpace().Where(e => e.Bounds is Extents3d x && Inside(p, x))
                    .OrderBy(e => { Extents3d x = e.Bounds.Value; return (x.MaxPoint.X - x.MinPoint.X) * (x.MaxPoint.Y - x.MinPoint.Y); })
                    .Select(e => e.ObjectId).FirstOrDefault();
            }
            ObjectId id = ById(s);
            if (id.Target is Entity ent && ent.Bounds is Extents3d ex) picked = ex.MinPoint + (ex.MaxPoint - ex.MinPoint) / 2;
            return id.Target is Entity ? id : ObjectId.Null;
        }
        private static bool Inside(Point3d p, Extents3d x) =>
            p.X >= x.MinPoint.X - 1e-9 && p.X <= x.MaxPoint.X + 1e-9 && p.Y >= x.MinPoint.Y - 1e-9 && p.Y <= x.MaxPoint.Y + 1e-9;
        internal IEnumerable<Entity> CurrentSpace() =>
            ((BlockTableRecord)Document.Database.CurrentSpaceId.Target).Cast<ObjectId>().Select(id => (Entity)id.Target).ToList();

        /// <summary>A nested object is answered by its handle, or by the handles of the block references that hold it and its own: 2F/3A.</summary>
        public PromptNestedEntityResult GetNestedEntity(string message) => GetNestedEntity(new PromptNestedEntityOptions(message));
        public PromptNestedEntityResult GetNestedEntity(PromptNestedEntityOptions o) => Ask(o, null, s =>
            {
                if (s == "") return new PromptNestedEntityResult(o.AllowNone ? PromptStatus.None : PromptStatus.Error, ObjectId.Null, Point3d.Origin, "", new ObjectId[0], Matrix3d.Identity);
                Keyword k = o.Keywords.Match(s);
                if (k != null) return new PromptNestedEntityResult(PromptStatus.Keyword, ObjectId.Null, Point3d.Origin, k.GlobalName, new ObjectId[0], Matrix3d.Identity);
                ObjectId[] path = s.Split('/').Select(ById).ToArray();
                if (path.Any(p => p.IsNull)) { Console.WriteLine("Nothing selected."); return null; }
                Matrix3d m = Matrix3d.Identity;
                foreach (ObjectId c in path.Take(path.Length - 1)) m = m * ((BlockReference)c.Target).BlockTransform;
                ObjectId[] containers = path.Take(path.Length - 1).Reverse().ToArray();
                Entity e = (Entity)path.Last().Target;
                Point3d picked = e.Bounds is Extents3d x ? (x.MinPoint + (x.MaxPoint - x.MinPoint) / 2).TransformBy(m) : Point3d.Origin;
                return new PromptNestedEntityResult(PromptStatus.OK, path.Last(), picked, "", containers, m);
            }, () => new PromptNestedEntityResult(PromptStatus.Cancel, ObjectId.Null, Point3d.Origin, "", new ObjectId[0], Matrix3d.Identity));

        #endregion
    }
}
