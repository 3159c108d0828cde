// Stand-in for the AutoCAD .NET API: Hatch, HatchLoop and BulgeVertex (boundary loops as plain data, with area).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    [Flags]
    public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2, Derived = 4, Textbox = 8, Outermost = 16, NotClosed = 32, SelfIntersecting = 64, TextIsland = 128, Duplicate = 256 }
    public enum HatchPatternType { UserDefined = 0, PreDefined = 1, CustomDefined = 2 }

    public partial class BulgeVertex
    {
        public BulgeVertex(Point2d vertex, double bulge) { Vertex = vertex; Bulge = bulge; }
        public Point2d Vertex { get; set; }
        public double Bulge { get; set; }
    }

    public partial class BulgeVertexCollection : Collection<BulgeVertex>, IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>One boundary loop: polyline vertices with bulges, or line and arc edges.</summary>
    public partial class HatchLoop
    {
        public HatchLoop(HatchLoopTypes loopType) { LoopType = loopType; }
        public HatchLoopTypes LoopType { get; set; }
        public bool IsPolyline => (LoopType & HatchLoopTypes.Polyline) != 0;
        public BulgeVertexCollection Polyline { get; } = new BulgeVertexCollection();
        public Curve2dCollection Curves { get; } = new Curve2dCollection();

        /// <summary>Written as type:[x,y,bulge;...] (edges are kept as vertices with bulges).</summary>
        internal string Format(Database db) =>
            (int)(LoopType | HatchLoopTypes.Polyline) + ":[" + string.Join(";", Vertices().Select(v => v.Vertex.X.ToString("R", CultureInfo.InvariantCulture) + "," + v.Vertex.Y.ToString("R", CultureInfo.InvariantCulture) + "," + v.Bulge.ToString("R", CultureInfo.InvariantCulture))) + "]";
        internal static HatchLoop Parse(string text, Database db)
        {
            int colon = text.IndexOf(':');
            var l = new HatchLoop((HatchLoopTypes)int.Parse(text.Substring(0, colon), CultureInfo.InvariantCulture));
            foreach (string v in DwgFile.SplitTop(DwgFile.Inner(text.Substring(colon + 1)), ';').Where(x => x.Trim() != ""))
            {
                double[] n = v.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                l.Polyline.Add(new BulgeVertex(new Point2d(n[0], n[1]), n.Length > 2 ? n[2] : 0));
            }
            return l;
        }
        /// <summary>The loop as vertices with bulges (edge loops converted).</summary>
        internal List<BulgeVertex> Vertices()
        {
            if (IsPolyline || Curves.Count == 0) return Polyline.ToList();
            return Curves.Select(c => new BulgeVertex(c.StartPoint, c is CircularArc2d a
                ? Math.Tan(Seg.Norm((a.EndAngle - a.StartAngle)) / 4) * (a.IsClockWise ? -1 : 1) : 0)).ToList();
        }
        internal Seg[] Segs(double elevation, Vector3d normal)
        {
            var v = Vertices();
            Matrix3d w = Matrix3d.PlaneToWorld(normal);
            Point3d P(int i) => new Point3d(v[i % v.Count].Vertex.X, v[i % v.Count].Vertex.Y, elevation).TransformBy(w);
            return Enumerable.Range(0, v.Count).Select(i => Seg.FromBulge(P(i), P(i + 1), v[i].Bulge, normal)).ToArray();
        }
    }

    public partial class Hatch : Entity
    {
        internal List<HatchLoop> Loops => List<HatchLoop>("Loops");
        public void SetHatchPattern(HatchPatternType patternType, string patternName) { Set("PatternType", patternType); Set("PatternName", patternName); }
        public double PatternScale { get => Get("PatternScale", 1.0); set => Set("PatternScale", value); }
        public bool Associative { get => Get("Associative", false); set => Set("Associative", value); }
        public double Elevation { get => Get("Elevation", 0.0); set => Set("Elevation", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public int NumberOfLoops => Loops.Count;
        public HatchLoop GetLoopAt(int loopIndex) => loopIndex >= 0 && loopIndex < Loops.Count ? Loops[loopIndex] : throw new Runtime.Exception(ErrorStatus.InvalidIndex);
        public void AppendLoop(HatchLoop hatchLoop) { AssertWriteEnabled(); Loops.Add(hatchLoop); }
        public void AppendLoop(HatchLoopTypes loopType, Point2dCollection vertices, DoubleCollection bulges)
        {
            var l = new HatchLoop(loopType | HatchLoopTypes.Polyline);
            for (int i = 0; i < vertices.Count; i++) l.Polyline.Add(new BulgeVertex(vertices[i], bulges != null && i < bulges.Count ? bulges[i] : 0));
            AppendLoop(l);
        }
        /// <summary>A loop from closed curves (polylines, circles) or chained lines and arcs, taken in the hatch's plane.</summary>
        public void AppendLoop(HatchLoopTypes loopType, ObjectIdCollection dbObjIds)
        {
            Matrix3d to = Matrix3d.WorldToPlane(Normal);
            var l = new HatchLoop(loopType | HatchLoopTypes.Polyline);
            foreach (ObjectId id in dbObjIds)
                foreach (Seg s in ((Curve)id.Target).Segs())
                {
                    Point3d a = s.A.TransformBy(to);
                    Set("Elevation", a.Z);
                    l.Polyline.Add(new BulgeVertex(new Point2d(a.X, a.Y), s.Bulge));
                }
            AppendLoop(l);
        }
        public void RemoveLoopAt(int loopIndex) { GetLoopAt(loopIndex); AssertWriteEnabled(); Loops.RemoveAt(loopIndex); }
        public Point2d Origin { get => Get("Origin", Point2d.Origin); set => Set("Origin", value); }
        public void EvaluateHatch(bool underEstimateNumLines) { }
        /// <summary>Outer loops minus the inner ones.</summary>
        public double Area => Loops.Sum(l => Region.LoopArea(l.Segs(Elevation, Normal), Normal) * (((l.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0 || Loops.Count == 1) ? 1 : -1));
        internal override IEnumerable<Point3d> ExtentPoints() => Loops.SelectMany(l => l.Segs(Elevation, Normal)).SelectMany(s => new[] { s.A, s.B });
        internal override void Transform(Matrix3d m)
        {
            Matrix3d w = Matrix3d.PlaneToWorld(Normal);
            Vector3d n = Normal.TransformBy(m).GetNormal();
            Matrix3d to = Matrix3d.WorldToPlane(n);
            Props["Loops"] = Loops.Select(l =>
            {
                var nl = new HatchLoop(l.LoopType | HatchLoopTypes.Polyline);
                foreach (BulgeVertex v in l.Vertices())
                {
                    Point3d p = new Point3d(v.Vertex.X, v.Vertex.Y, Elevation).TransformBy(w).TransformBy(m).TransformBy(to);
                    Props["Elevation"] = p.Z;
                    nl.Polyline.Add(new BulgeVertex(new Point2d(p.X, p.Y), v.Bulge));
                }
                return nl;
            }).ToList();
            Props["Normal"] = n;
            PatternScale = PatternScale * m.Scale;
        }
    }
}
