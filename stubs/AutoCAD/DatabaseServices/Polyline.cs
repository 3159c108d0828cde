// Stand-in for the AutoCAD .NET API: Polyline (lightweight), Polyline2d and Polyline3d, their vertices kept as plain data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }

    /// <summary>One polyline vertex; written as x,y,z,bulge,startWidth,endWidth (trailing zeros may be left out).</summary>
    internal sealed partial class PolyVertex
    {
        internal Point3d P; internal double Bulge, StartWidth, EndWidth;
        internal static PolyVertex Parse(string text, Database db)
        {
            double[] v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            double At(int i) => i < v.Length ? v[i] : 0;
            return new PolyVertex { P = new Point3d(At(0), At(1), At(2)), Bulge = At(3), StartWidth = At(4), EndWidth = At(5) };
        }
        internal PolyVertex Copy() => (PolyVertex)MemberwiseClone();
        internal string Format()
        {
            var v = new List<double> { P.X, P.Y, P.Z, Bulge, StartWidth, EndWidth };
            while (v.Count > 2 && v[v.Count - 1] == 0) v.RemoveAt(v.Count - 1);
            return string.Join(",", v.Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>What the three polyline kinds share: a vertex list with bulges, open or closed.</summary>
    public abstract partial class PolylineBase : Curve
    {
        internal List<PolyVertex> Vertices => List<PolyVertex>("Vertices");
        internal virtual Point3d World(PolyVertex v) => v.P;
        public override bool Closed { get => Get("Closed", false); set => Set("Closed", value); }
        internal override Seg[] Segs()
        {
            var v = Vertices;
            if (v.Count == 0) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Polyline without vertices");
            if (v.Count == 1) return new[] { Seg.Line(World(v[0]), World(v[0])) };
            int n = Closed ? v.Count : v.Count - 1;
            return Enumerable.Range(0, n).Select(i => Seg.FromBulge(World(v[i]), World(v[(i + 1) % v.Count]), v[i].Bulge, PlaneNormal)).ToArray();
        }
        public double Length => Segs().Sum(s => s.Length);
        internal override void Transform(Matrix3d m)
        {
            AssertWriteEnabled();
            bool mirrored = m.Apply(Vector3d.XAxis).CrossProduct(m.Apply(Vector3d.YAxis)).DotProduct(m.Apply(PlaneNormal)) < 0;
            double s = m.Scale;
            var moved = Vertices.Select(v => new PolyVertex { P = World(v).TransformBy(m), Bulge = mirrored ? -v.Bulge : v.Bulge, StartWidth = v.StartWidth * s, EndWidth = v.EndWidth * s }).ToList();
            Retransform(m);
            Props["Vertices"] = moved.Select(ToOwn).ToList();
        }
        internal virtual void Retransform(Matrix3d m) { }
        internal virtual PolyVertex ToOwn(PolyVertex worldVertex) => worldVertex;
        internal override Curve FromSegs(IList<Seg> segs)
        {
            PolylineBase p = (PolylineBase)Activator.CreateInstance(GetType(), true);
            foreach (var k in new[] { "Normal", "Elevation" }) if (Props.ContainsKey(k)) p.Props[k] = Props[k];
            var list = segs.Select(s => p.ToOwn(new PolyVertex { P = s.A, Bulge = s.Bulge })).ToList();
            list.Add(p.ToOwn(new PolyVertex { P = segs[segs.Count - 1].B }));
            if (segs.Count > 1 && list[0].P.IsEqualTo(list[list.Count - 1].P)) { list.RemoveAt(list.Count - 1); p.Props["Closed"] = true; }
            p.Props["Vertices"] = list;
            return p;
        }
    }

    public partial class Polyline : PolylineBase
    {
        public Polyline() { }
        public Polyline(int vertices) { }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public double Elevation { get => Get("Elevation", 0.0); set => Set("Elevation", value); }
        public double Thickness { get => Get("Thickness", 0.0); set => Set("Thickness", value); }
        internal override Vector3d PlaneNormal => Normal;
        /// <summary>Vertices are kept in the polyline's own plane (OCS); world points come from normal and elevation.</summary>
        internal override Point3d World(PolyVertex v) => new Point3d(v.P.X, v.P.Y, Elevation).TransformBy(Matrix3d.PlaneToWorld(Normal));
        internal override PolyVertex ToOwn(PolyVertex w)
        {
            Point3d p = w.P.TransformBy(Matrix3d.WorldToPlane(Normal));
            Props["Elevation"] = p.Z;
            return new PolyVertex { P = new Point3d(p.X, p.Y, 0), Bulge = w.Bulge, StartWidth = w.StartWidth, EndWidth = w.EndWidth };
        }
        internal override void Retransform(Matrix3d m) => Props["Normal"] = Normal.TransformBy(m).GetNormal();

        public int NumberOfVertices => Vertices.Count;
        public double ConstantWidth
        {
            get => Vertices.Count == 0 ? 0 : Vertices[0].StartWidth;
            set { for (int i = 0; i < Vertices.Count; i++) Edit(i, v => { v.StartWidth = value; v.EndWidth = value; }); }
        }
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            AssertWriteEnabled();
            Vertices.Insert(index, new PolyVertex { P = new Point3d(pt.X, pt.Y, 0), Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });
        }
        public void RemoveVertexAt(int index) { AssertWriteEnabled(); Vertices.RemoveAt(index); }
        private void Edit(int i, Action<PolyVertex> change) { AssertWriteEnabled(); PolyVertex v = V(i).Copy(); change(v); Vertices[i] = v; }
        private PolyVertex V(int i) => i >= 0 && i < Vertices.Count ? Vertices[i] : throw new Runtime.Exception(ErrorStatus.InvalidIndex);
        public Point3d GetPoint3dAt(int index) => World(V(index));
        public double GetBulgeAt(int index) => V(index).Bulge;
        public void SetBulgeAt(int index, double bulge) => Edit(index, v => v.Bulge = bulge);
        public double GetStartWidthAt(int index) => V(index).StartWidth;
        public double GetEndWidthAt(int index) => V(index).EndWidth;
    }

    public partial class Polyline2d : PolylineBase
    {
        public Polyline2d() { }
        public Polyline2d(Poly2dType type, Point3dCollection vertices, double elevation, bool closed, double startWidth, double endWidth, DoubleCollection bulges)
        {
            Props["PolyType"] = type; Props["Elevation"] = elevation; Props["Closed"] = closed;
            Props["Vertices"] = vertices.Cast<Point3d>().Select((p, i) => new PolyVertex
            {
                P = new Point3d(p.X, p.Y, elevation), Bulge = bulges != null && i < bulges.Count ? bulges[i] : 0, StartWidth = startWidth, EndWidth = endWidth
            }).ToList();
        }
        public double Elevation { get => Get("Elevation", 0.0); set => Set("Elevation", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        internal override Vector3d PlaneNormal => Normal;
    }

    public partial class Polyline3d : PolylineBase
    {
        public Polyline3d() { }
        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed)
        {
            Props["PolyType"] = type; Props["Closed"] = closed;
            Props["Vertices"] = vertices.Cast<Point3d>().Select(p => new PolyVertex { P = p }).ToList();
        }
    }
}
