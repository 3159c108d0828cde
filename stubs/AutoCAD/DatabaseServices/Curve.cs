// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.Curve — parameters, distances, derivatives,
// closest points, areas, splitting, offsets and intersections, computed on the curve's line and arc segments.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }

    /// <summary>A straight or circular piece of a curve; t runs from 0 to 1.</summary>
    internal sealed partial class Seg
    {
        internal Point3d A, B, C;
        internal double R, A0, Sweep;
        internal Vector3d X, Y;
        internal bool IsArc;
        internal static Seg Line(Point3d a, Point3d b) => new Seg { A = a, B = b };
        internal static Seg Arc(Point3d c, double r, double a0, double sweep, Vector3d normal)
        {
            Vector3d x = normal.GetPerpendicularVector(), y = normal.GetNormal().CrossProduct(x);
            Seg s = new Seg { IsArc = true, C = c, R = r, A0 = a0, Sweep = sweep, X = x, Y = y };
            s.A = s.At(0); s.B = s.At(1);
            return s;
        }
        /// <summary>The arc from a to b with a polyline bulge (tan of a quarter of the included angle).</summary>
        internal static Seg FromBulge(Point3d a, Point3d b, double bulge, Vector3d normal)
        {
            if (Math.Abs(bulge) < 1e-12 || a.IsEqualTo(b)) return Line(a, b);
            Matrix3d toPlane = Matrix3d.WorldToPlane(normal);
            Point3d pa = a.TransformBy(toPlane), pb = b.TransformBy(toPlane);
            double sweep = 4 * Math.Atan(bulge), chord = pa.DistanceTo(pb), r = chord / (2 * Math.Sin(Math.Abs(sweep) / 2));
            Vector3d along = (pb - pa) / chord, left = new Vector3d(-along.Y, along.X, 0);
            double h = r * Math.Cos(sweep / 2) * Math.Sign(bulge);
            Point3d c = pa + (pb - pa) / 2 + left * h;
            double a0 = Math.Atan2(pa.Y - c.Y, pa.X - c.X);
            Seg s = Arc(c.TransformBy(toPlane.Inverse()), r, a0, sweep, normal);
            s.A = a; s.B = b;
            return s;
        }
        internal Point3d At(double t)
        {
            if (!IsArc) return A + (B - A) * t;
            double a = A0 + Sweep * t;
            return C + X * (R * Math.Cos(a)) + Y * (R * Math.Sin(a));
        }
        internal Vector3d D1(double t)
        {
            if (!IsArc) return B - A;
            double a = A0 + Sweep * t;
            return (X * (-R * Math.Sin(a)) + Y * (R * Math.Cos(a))) * Sweep;
        }
        internal Vector3d D2(double t)
        {
            if (!IsArc) return new Vector3d(0, 0, 0);
            double a = A0 + Sweep * t;
            return (X * (-R * Math.Cos(a)) + Y * (-R * Math.Sin(a))) * (Sweep * Sweep);
        }
        internal double Length => IsArc ? R * Math.Abs(Sweep) : A.DistanceTo(B);
        internal double Bulge => IsArc ? Math.Tan(Sweep / 4) : 0;
        /// <summary>t of the closest point (unclamped for lines and arcs when extend is set).</summary>
        internal double Closest(Point3d p, bool extend)
        {
            if (!IsArc)
            {
                Vector3d d = B - A;
                double t = d.LengthSqrd == 0 ? 0 : (p - A).DotProduct(d) / d.LengthSqrd;
                return extend ? t : Math.Max(0, Math.Min(1, t));
            }
            Vector3d v = p - C;
            double ang = Math.Atan2(v.DotProduct(Y), v.DotProduct(X)) - A0;
            double tt = Norm(ang * Math.Sign(Sweep)) / Math.Abs(Sweep);
            if (tt <= 1 || extend) return tt;
            return At(0).DistanceTo(p) <= At(1).DistanceTo(p) ? 0 : 1;
        }
        internal static double Norm(double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }
        internal Seg Sub(double t0, double t1) => IsArc ? Arc(C, R, A0 + Sweep * t0, Sweep * (t1 - t0), X.CrossProduct(Y)) : Line(At(t0), At(t1));
        internal Seg Offset(double d, Vector3d normal)
        {
            if (IsArc) return Arc(C, R + (Sweep > 0 ? d : -d), A0, Sweep, X.CrossProduct(Y));
            Vector3d side = (B - A).CrossProduct(normal).GetNormal() * d;
            return Line(A + side, B + side);
        }
        /// <summary>Points where two segments meet (in the plane of this segment's normal); extended ones count as whole lines/circles.</summary>
        internal IEnumerable<Point3d> Meet(Seg o, bool extendThis, bool extendOther, Vector3d normal)
        {
            Matrix3d to = Matrix3d.WorldToPlane(normal), back = to.Inverse();
            double z = A.TransformBy(to).Z;
            var pts = new List<Point3d>();
            Point3d P(Point3d q) => q.TransformBy(to);
            if (!IsArc && !o.IsArc)
            {
                Point3d a = P(A), b = P(B), c = P(o.A), d = P(o.B);
                double den = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
                if (Math.Abs(den) < 1e-12) return pts;
                double t = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / den;
                pts.Add(new Point3d(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t, z));
            }
            else if (IsArc && o.IsArc)
            {
                Point3d c1 = P(C), c2 = P(o.C);
                double dd = c1.DistanceTo(c2);
                if (dd < 1e-12 || dd > R + o.R + 1e-9 || dd < Math.Abs(R - o.R) - 1e-9) return pts;
                double a = (R * R - o.R * o.R + dd * dd) / (2 * dd), h = Math.Sqrt(Math.Max(0, R * R - a * a));
                Vector3d u = (c2 - c1) / dd, n = new Vector3d(-u.Y, u.X, 0);
                Point3d m = c1 + u * a;
                pts.Add(new Point3d((m + n * h).X, (m + n * h).Y, z));
                if (h > 1e-9) pts.Add(new Point3d((m - n * h).X, (m - n * h).Y, z));
            }
            else
            {
                Seg l = IsArc ? o : this, c = IsArc ? this : o;
                Point3d a = P(l.A), b = P(l.B), cc = P(c.C);
                Vector3d d = new Vector3d(b.X - a.X, b.Y - a.Y, 0), f = new Vector3d(a.X - cc.X, a.Y - cc.Y, 0);
                double qa = d.DotProduct(d), qb = 2 * f.DotProduct(d), qc = f.DotProduct(f) - c.R * c.R, disc = qb * qb - 4 * qa * qc;
                if (qa == 0 || disc < -1e-9) return pts;
                disc = Math.Sqrt(Math.Max(0, disc));
                foreach (double t in disc < 1e-12 ? new[] { -qb / (2 * qa) } : new[] { (-qb - disc) / (2 * qa), (-qb + disc) / (2 * qa) })
                    pts.Add(new Point3d(a.X + d.X * t, a.Y + d.Y * t, z));
            }
            return pts.Select(p => p.TransformBy(back)).Where(p => OnSeg(this, p, extendThis) && OnSeg(o, p, extendOther)).ToList();
        }
        private static bool OnSeg(Seg s, Point3d p, bool extend)
        {
            if (extend && !s.IsArc) return true;
            if (extend) return Math.Abs(p.DistanceTo(s.C) - s.R) < 1e-6;
            return s.At(s.Closest(p, false)).DistanceTo(p) < 1e-6;
        }
    }

    public abstract partial class Curve : Entity
    {
        /// <summary>The curve's pieces in order.</summary>
        internal abstract Seg[] Segs();
        /// <summary>Parameter of a point t along piece i (polyline style: i + t).</summary>
        internal virtual double ParamOf(int i, double t) => i + t;
        internal virtual void Locate(double param, out int i, out double t)
        {
            int n = Segs().Length;
            i = Math.Max(0, Math.Min(n - 1, (int)Math.Floor(param)));
            t = param - i;
        }
        internal virtual Vector3d PlaneNormal => Vector3d.ZAxis;

        public virtual bool Closed { get => false; set { } }
        public double StartParam => ParamOf(0, 0);
        public double EndParam { get { Seg[] s = Segs(); return ParamOf(s.Length - 1, 1); } }
        public virtual Point3d StartPoint { get => Segs()[0].A; set => throw new Runtime.Exception(ErrorStatus.NotApplicable); }
        public virtual Point3d EndPoint { get => Segs().Last().B; set => throw new Runtime.Exception(ErrorStatus.NotApplicable); }

        public Point3d GetPointAtParameter(double value) { Locate(value, out int i, out double t); return Segs()[i].At(t); }
        public double GetParameterAtPoint(Point3d point)
        {
            Closest(point, out int i, out double t);
            if (Segs()[i].At(t).DistanceTo(point) > 1e-6) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Point is not on the curve");
            return ParamOf(i, t);
        }
        public double GetDistanceAtParameter(double value)
        {
            Locate(value, out int i, out double t);
            Seg[] s = Segs();
            return s.Take(i).Sum(x => x.Length) + s[i].Length * t;
        }
        public double GetParameterAtDistance(double dist)
        {
            Seg[] s = Segs();
            for (int i = 0; i < s.Length; i++)
            {
                if (dist <= s[i].Length + 1e-12 || i == s.Length - 1) return ParamOf(i, s[i].Length == 0 ? 0 : dist / s[i].Length);
                dist -= s[i].Length;
            }
            return EndParam;
        }
        public double GetDistAtPoint(Point3d point) => GetDistanceAtParameter(GetParameterAtPoint(point));
        public Vector3d GetFirstDerivative(double value) { Locate(value, out int i, out double t); return Segs()[i].D1(t) / (ParamOf(i, 1) - ParamOf(i, 0)); }
        public Vector3d GetFirstDerivative(Point3d point) => GetFirstDerivative(GetParameterAtPoint(point));
        public Vector3d GetSecondDerivative(double value)
        {
            Locate(value, out int i, out double t);
            double k = ParamOf(i, 1) - ParamOf(i, 0);
            return Segs()[i].D2(t) / (k * k);
        }
        private void Closest(Point3d p, out int best, out double bestT)
        {
            Seg[] s = Segs();
            best = 0; bestT = 0; double d = double.MaxValue;
            for (int i = 0; i < s.Length; i++)
            {
                double t = s[i].Closest(p, false), di = s[i].At(t).DistanceTo(p);
                if (di < d - 1e-12) { d = di; best = i; bestT = t; }
            }
        }
        public Point3d GetClosestPointTo(Point3d point, bool extend)
        {
            Seg[] s = Segs();
            Closest(point, out int i, out double t);
            if (extend && (i == 0 || i == s.Length - 1) && !Closed)
            {
                double te = s[i].Closest(point, true);
                if ((i == 0 && te < 0) || (i == s.Length - 1 && te > 1)) t = te;
            }
            return s[i].At(t);
        }
        public Point3d GetClosestPointTo(Point3d point, Vector3d direction, bool extend) => GetClosestPointTo(point, extend);

        /// <summary>Enclosed area (closed or not, the way AutoCAD closes it with a chord), with the arcs' segments.</summary>
        public virtual double Area
        {
            get
            {
                Matrix3d to = Matrix3d.WorldToPlane(PlaneNormal);
                double a = 0;
                foreach (Seg s in Segs())
                {
                    Point3d p = s.A.TransformBy(to), q = s.B.TransformBy(to);
                    a += (p.X * q.Y - q.X * p.Y) / 2;
                    if (s.IsArc) a += Math.Sign(s.Sweep) * s.R * s.R * (Math.Abs(s.Sweep) - Math.Sin(Math.Abs(s.Sweep))) / 2;
                }
                Point3d e = EndPoint.TransformBy(to), b = StartPoint.TransformBy(to);
                if (!Closed) a += (e.X * b.Y - b.X * e.Y) / 2;
                return Math.Abs(a);
            }
        }

        /// <summary>A curve of the same kind made of the given pieces.</summary>
        internal abstract Curve FromSegs(IList<Seg> segs);

        public DBObjectCollection GetSplitCurves(DoubleCollection parameters)
        {
            var ps = parameters.Where(p => p > StartParam + 1e-10 && p < EndParam - 1e-10).Distinct().OrderBy(p => p).ToList();
            var result = new DBObjectCollection();
            Seg[] s = Segs();
            var cuts = new List<double> { StartParam };
            cuts.AddRange(ps);
            cuts.Add(EndParam);
            if (Closed && ps.Count > 0) { cuts.RemoveAt(0); cuts.RemoveAt(cuts.Count - 1); cuts.Add(cuts[0] + (EndParam - StartParam)); }
            for (int k = 0; k + 1 < cuts.Count; k++)
            {
                var pieces = new List<Seg>();
                double from = cuts[k], to = cuts[k + 1], span = EndParam - StartParam;
                for (double p0 = from; p0 < to - 1e-10;)
                {
                    double w = p0 >= EndParam - 1e-10 ? p0 - span : p0;
                    Locate(w, out int i, out double t0);
                    if (t0 >= 1 - 1e-12 && i < s.Length - 1) { i++; t0 = 0; }
                    double segEnd = ParamOf(i, 1) + (p0 - w), stop = Math.Min(to, segEnd);
                    double t1 = (stop - (p0 - w) - ParamOf(i, 0)) / (ParamOf(i, 1) - ParamOf(i, 0));
                    pieces.Add(s[i].Sub(t0, t1));
                    p0 = stop;
                }
                Curve c = FromSegs(pieces);
                if (c != null) result.Add(c.WithPropertiesOf<Curve>(this));
            }
            return result;
        }
        public DBObjectCollection GetSplitCurves(Point3dCollection points) =>
            GetSplitCurves(new DoubleCollection(points.Cast<Point3d>().Select(GetParameterAtPoint).ToArray()));

        /// <summary>The curve moved sideways by offsetDist (positive to the right of its direction, so outward for counter-clockwise shapes).</summary>
        public DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            Seg[] s = Segs().Select(x => x.Offset(offsetDist, PlaneNormal)).ToArray();
            for (int i = 0; i < s.Length; i++)
            {
                int j = i + 1;
                if (j == s.Length) { if (!Closed) break; j = 0; }
                if (s[i].IsArc || s[j].IsArc) continue;
                Point3d? m = s[i].Meet(s[j], true, true, PlaneNormal).Cast<Point3d?>().FirstOrDefault();
                if (m == null) continue;
                s[i] = Seg.Line(s[i].A, m.Value);
                s[j] = Seg.Line(m.Value, s[j].B);
            }
            if (Closed && s.Length > 0 && !s[0].IsArc && !s[s.Length - 1].IsArc) s[0] = Seg.Line(s[s.Length - 1].B, s[0].B);
            Curve c = FromSegs(s);
            return new DBObjectCollection { c.WithPropertiesOf<Curve>(this) };
        }

        /// <summary>Intersections of the segments; single-piece curves extend as a whole, others at their ends.</summary>
        internal void Intersect(Curve other, Intersect intersectType, Point3dCollection points)
        {
            bool extThis = intersectType == DatabaseServices.Intersect.ExtendThis || intersectType == DatabaseServices.Intersect.ExtendBoth;
            bool extOther = intersectType == DatabaseServices.Intersect.ExtendArgument || intersectType == DatabaseServices.Intersect.ExtendBoth;
            Seg[] a = Segs(), b = other.Segs();
            for (int i = 0; i < a.Length; i++)
                for (int j = 0; j < b.Length; j++)
                    foreach (Point3d p in a[i].Meet(b[j], extThis && (a.Length == 1 || (!Closed && (i == 0 || i == a.Length - 1))),
                                                       extOther && (b.Length == 1 || (!other.Closed && (j == 0 || j == b.Length - 1))), PlaneNormal))
                        if (!points.Cast<Point3d>().Any(q => q.IsEqualTo(p, new Tolerance(1e-9, 1e-7)))) points.Add(p);
        }

        internal override IEnumerable<Point3d> ExtentPoints()
        {
            foreach (Seg s in Segs())
            {
                yield return s.A; yield return s.B;
                if (s.IsArc) for (int k = 1; k < 16; k++) yield return s.At(k / 16.0);
            }
        }
        internal override IEnumerable<Entity> ExplodeParts() => Segs().Select(s => FromSegsSimple(s).WithPropertiesOf<Entity>(this)).ToList();
        internal Curve FromSegsSimple(Seg s) => s.IsArc ? (Curve)new Arc(s.C, s.X.CrossProduct(s.Y), s.R, s.Sweep > 0 ? s.A0 : s.A0 + s.Sweep, s.Sweep > 0 ? s.A0 + s.Sweep : s.A0)
                                                       : new Line(s.A, s.B);
    }
}
