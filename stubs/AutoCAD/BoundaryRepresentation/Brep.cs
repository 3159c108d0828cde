// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.BoundaryRepresentation — the boundary of an extruded solid
// (bottom, top and side faces), point containment, and a face mesh (Mesh2d) of its faces.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.BoundaryRepresentation
{
    public enum PointContainment { Inside = 0, OnBoundary = 1, Outside = 2 }

    public partial class Brep : IDisposable
    {
        private readonly List<Point3d> _profile;
        private readonly Vector3d _path;
        public Brep(Entity entity)
        {
            if (!(entity is ExtrudedEntity e)) throw new Runtime.Exception(Runtime.ErrorStatus.NotApplicable, "No boundary representation for " + entity.GetType().Name);
            _profile = e.Profile.ToList(); _path = e.Path;
        }
        /// <summary>The faces as point loops: bottom, top, then one quadrilateral per profile edge.</summary>
        internal IEnumerable<List<Point3d>> Faces()
        {
            yield return _profile.AsEnumerable().Reverse().ToList();
            yield return _profile.Select(p => p + _path).ToList();
            for (int i = 0; i < _profile.Count; i++)
            {
                Point3d a = _profile[i], b = _profile[(i + 1) % _profile.Count];
                yield return new List<Point3d> { a, b, b + _path, a + _path };
            }
        }
        public void GetPointContainment(Point3d point, out PointContainment containment)
        {
            Vector3d n = _path.GetNormal();
            double h = (point - _profile[0]).DotProduct(n), len = _path.Length;
            Matrix3d to = Matrix3d.WorldToPlane(new Plane(_profile[0], n));
            Point3d q = point.TransformBy(to);
            var poly = _profile.Select(p => p.TransformBy(to)).ToList();
            const double tol = 1e-9;
            bool onEdge = Enumerable.Range(0, poly.Count).Any(i => Seg.Line(poly[i], poly[(i + 1) % poly.Count]).At(Seg.Line(poly[i], poly[(i + 1) % poly.Count]).Closest(new Point3d(q.X, q.Y, poly[i].Z), false)).DistanceTo(new Point3d(q.X, q.Y, poly[i].Z)) < tol);
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > q.Y) != (poly[j].Y > q.Y) && q.X < (poly[j].X - poly[i].X) * (q.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X) inside = !inside;
            if (h < -tol || h > len + tol || (!inside && !onEdge)) containment = PointContainment.Outside;
            else if (onEdge || Math.Abs(h) <= tol || Math.Abs(h - len) <= tol) containment = PointContainment.OnBoundary;
            else containment = PointContainment.Inside;
        }
        public void Dispose() { }
    }

    public partial class Mesh2dControl : IDisposable
    {
        public double MaxNodeSpacing { get; set; }
        public int MaxSubdivisions { get; set; }
        public void Dispose() { }
    }

    public partial class Mesh2dFilter : IDisposable
    {
        internal readonly List<Brep> Breps = new List<Brep>();
        public void Insert(Brep brep, Mesh2dControl control) => Breps.Add(brep);
        public void Dispose() { }
    }

    /// <summary>The faces of the filtered boundaries as elements: quadrilaterals and triangles (larger faces as triangle fans).</summary>
    public partial class Mesh2d : IDisposable
    {
        public Mesh2d(Mesh2dFilter filter)
        {
            Element2ds = filter.Breps.SelectMany(b => b.Faces()).SelectMany(f => f.Count <= 4
                ? new[] { new Element2d(f) }
                : Enumerable.Range(1, f.Count - 2).Select(i => new Element2d(new List<Point3d> { f[0], f[i], f[i + 1] }))).ToList();
        }
        public IEnumerable<Element2d> Element2ds { get; }
        public void Dispose() { }
    }

    public partial class Element2d : IDisposable
    {
        internal Element2d(List<Point3d> pts) { Nodes = pts.Select(p => new Node(p)).ToList(); }
        public IEnumerable<Node> Nodes { get; }
        public void Dispose() { }
    }

    public partial class Node : IDisposable
    {
        internal Node(Point3d p) { Point = p; }
        public Point3d Point { get; }
        public void Dispose() { }
    }
}
