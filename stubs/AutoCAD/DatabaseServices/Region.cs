// Stand-in for the AutoCAD .NET API: Region — closed boundary loops in one plane (outer loops and holes), with area,
// explode, creation from curves and boolean union/subtraction of loops.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum BooleanOperationType { BoolUnite = 0, BoolIntersect = 1, BoolSubtract = 2 }

    public partial class Region : Entity
    {
        /// <summary>Each loop as world vertices with bulges; holes are kept apart.</summary>
        internal List<List<PolyVertex>> Loops => List<List<PolyVertex>>("Loops");
        internal List<List<PolyVertex>> Holes => List<List<PolyVertex>>("Holes");
        public Vector3d Normal => Get("Normal", Vector3d.ZAxis);
        public Plane GetPlane() => new Plane(Loops.Count > 0 && Loops[0].Count > 0 ? Loops[0][0].P : Point3d.Origin, Normal);

        private static Seg[] LoopSegs(List<PolyVertex> v, Vector3d n) =>
            Enumerable.Range(0, v.Count).Select(i => Seg.FromBulge(v[i].P, v[(i + 1) % v.Count].P, v[i].Bulge, n)).ToArray();
        internal static double LoopArea(Seg[] segs, Vector3d normal)
        {
            Matrix3d to = Matrix3d.WorldToPlane(normal);
            double a = 0;
            foreach (Seg s in segs)
            {
                Point3d p = s.A.TransformBy(to), q = s.B.TransformBy(to);
                a += (p.X * q.Y - q.X * p.Y) / 2;
                if (s.IsArc) a += Math.Sign(s.Sweep) * s.R * s.R * (Math.Abs(s.Sweep) - Math.Sin(Math.Abs(s.Sweep))) / 2;
            }
            return Math.Abs(a);
        }
        public double Area => Loops.Sum(l => LoopArea(LoopSegs(l, Normal), Normal)) - Holes.Sum(l => LoopArea(LoopSegs(l, Normal), Normal));
        internal override IEnumerable<Point3d> ExtentPoints() => Loops.SelectMany(l => LoopSegs(l, Normal)).SelectMany(s => new[] { s.A, s.B, s.At(0.5) });
        internal override IEnumerable<Entity> ExplodeParts() =>
            Loops.Concat(Holes).SelectMany(l => LoopSegs(l, Normal)).Select(s => (Entity)new Line().FromSegsSimple(s).WithPropertiesOf<Entity>(this)).ToList();
        internal override void Transform(Matrix3d m)
        {
            List<PolyVertex> Move(List<PolyVertex> l) => l.Select(v => new PolyVertex { P = v.P.TransformBy(m), Bulge = v.Bulge }).ToList();
            Props["Loops"] = Loops.Select(Move).ToList();
            Props["Holes"] = Holes.Select(Move).ToList();
            Props["Normal"] = Normal.TransformBy(m).GetNormal();
        }

        /// <summary>One region per closed curve or closed chain of lines and arcs; throws when no loop closes.</summary>
        public static DBObjectCollection CreateFromCurves(DBObjectCollection curveSegments)
        {
            var result = new DBObjectCollection();
            var open = new List<Seg>();
            Vector3d n = Vector3d.ZAxis;
            foreach (DBObject o in curveSegments)
            {
                if (!(o is Curve c)) throw new Runtime.Exception(ErrorStatus.NotApplicable, "Not a curve");
                n = c.PlaneNormal;
                Seg[] s = c.Segs();
                if (c.Closed || (s.Length > 1 && s[0].A.IsEqualTo(s[s.Length - 1].B))) result.Add(FromLoop(s, n, c));
                else open.AddRange(s);
            }
            while (open.Count > 0)
            {
                var chain = new List<Seg> { open[0] };
                open.RemoveAt(0);
                bool grown = true;
                while (grown && !chain[0].A.IsEqualTo(chain[chain.Count - 1].B, new Tolerance(1e-9, 1e-6)))
                {
                    grown = false;
                    Point3d end = chain[chain.Count - 1].B;
                    for (int i = 0; i < open.Count; i++)
                    {
                        Seg s = open[i];
                        if (s.A.IsEqualTo(end, new Tolerance(1e-9, 1e-6))) chain.Add(s);
                        else if (s.B.IsEqualTo(end, new Tolerance(1e-9, 1e-6))) chain.Add(s.IsArc ? Seg.Arc(s.C, s.R, s.A0 + s.Sweep, -s.Sweep, s.X.CrossProduct(s.Y)) : Seg.Line(s.B, s.A));
                        else continue;
                        open.RemoveAt(i); grown = true; break;
                    }
                }
                if (chain.Count > 1 && chain[0].A.IsEqualTo(chain[chain.Count - 1].B, new Tolerance(1e-9, 1e-6))) result.Add(FromLoop(chain.ToArray(), n, null));
            }
            if (result.Count == 0) throw new Runtime.Exception(ErrorStatus.InvalidInput, "No closed loop");
            return result;
        }
        private static Region FromLoop(Seg[] segs, Vector3d n, Entity props)
        {
            Region r = new Region();
            if (props != null) r.WithPropertiesOf<Region>(props);
            r.Props["Normal"] = n;
            r.Props["Loops"] = new List<List<PolyVertex>> { segs.Select(s => new PolyVertex { P = s.A, Bulge = s.Bulge }).ToList() };
            return r;
        }
        /// <summary>Unite adds the other region's loops, subtract makes its outer loops holes of this one; the other region is emptied.</summary>
        public void BooleanOperation(BooleanOperationType operation, Region otherRegion)
        {
            AssertWriteEnabled();
            if (operation == BooleanOperationType.BoolIntersect) throw new Runtime.Exception(ErrorStatus.NotImplementedYet, "Intersection of regions");
            if (operation == BooleanOperationType.BoolUnite) { Loops.AddRange(otherRegion.Loops); Holes.AddRange(otherRegion.Holes); }
            else Holes.AddRange(otherRegion.Loops);
            otherRegion.Props["Loops"] = new List<List<PolyVertex>>();
            otherRegion.Props["Holes"] = new List<List<PolyVertex>>();
        }
    }
}
