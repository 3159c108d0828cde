// Stand-in for the AutoCAD .NET API: Line, Circle and Arc.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Line : Curve
    {
        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { Props["StartPoint"] = pointer1; Props["EndPoint"] = pointer2; }
        public override Point3d StartPoint { get => Get("StartPoint", Point3d.Origin); set => Set("StartPoint", value); }
        public override Point3d EndPoint { get => Get("EndPoint", Point3d.Origin); set => Set("EndPoint", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public double Thickness { get => Get("Thickness", 0.0); set => Set("Thickness", value); }
        public double Length => StartPoint.DistanceTo(EndPoint);
        /// <summary>Angle of the line in the XY plane, 0 to 2 pi.</summary>
        public double Angle => new Vector2d(EndPoint.X - StartPoint.X, EndPoint.Y - StartPoint.Y).Angle;
        internal override Seg[] Segs() => new[] { Seg.Line(StartPoint, EndPoint) };
        internal override double ParamOf(int i, double t) => t * Length;
        internal override void Locate(double param, out int i, out double t) { i = 0; t = Length == 0 ? 0 : param / Length; }
        internal override Vector3d PlaneNormal => Normal;
        internal override Curve FromSegs(IList<Seg> segs) => new Line(segs[0].A, segs[segs.Count - 1].B);
        internal override void Transform(Matrix3d m) { StartPoint = StartPoint.TransformBy(m); EndPoint = EndPoint.TransformBy(m); Normal = Normal.TransformBy(m).GetNormal(); }
    }

    public partial class Circle : Curve
    {
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { Props["Center"] = center; Props["Normal"] = normal; Props["Radius"] = radius; }
        public Point3d Center { get => Get("Center", Point3d.Origin); set => Set("Center", value); }
        public double Radius { get => Get("Radius", 1.0); set => Set("Radius", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public double Thickness { get => Get("Thickness", 0.0); set => Set("Thickness", value); }
        public double Circumference => 2 * Math.PI * Radius;
        public override bool Closed => true;
        internal override Seg[] Segs() => new[] { Seg.Arc(Center, Radius, 0, 2 * Math.PI, Normal) };
        internal override double ParamOf(int i, double t) => t * 2 * Math.PI;
        internal override void Locate(double param, out int i, out double t) { i = 0; t = param / (2 * Math.PI); }
        internal override Vector3d PlaneNormal => Normal;
        internal override Curve FromSegs(IList<Seg> segs) => FromSegsSimple(segs[0]);
        internal override void Transform(Matrix3d m) { Center = Center.TransformBy(m); Radius *= m.Scale; Normal = Normal.TransformBy(m).GetNormal(); }
    }

    public partial class Arc : Curve
    {
        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) : this(center, Vector3d.ZAxis, radius, startAngle, endAngle) { }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle)
        {
            Props["Center"] = center; Props["Normal"] = normal; Props["Radius"] = radius;
            Props["StartAngle"] = Seg.Norm(startAngle); Props["EndAngle"] = Seg.Norm(endAngle);
        }
        public Point3d Center { get => Get("Center", Point3d.Origin); set => Set("Center", value); }
        public double Radius { get => Get("Radius", 1.0); set => Set("Radius", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public double Thickness { get => Get("Thickness", 0.0); set => Set("Thickness", value); }
        public double StartAngle { get => Get("StartAngle", 0.0); set => Set("StartAngle", Seg.Norm(value)); }
        public double EndAngle { get => Get("EndAngle", 0.0); set => Set("EndAngle", Seg.Norm(value)); }
        /// <summary>Counter-clockwise angle from start to end.</summary>
        public double TotalAngle { get { double a = Seg.Norm(EndAngle - StartAngle); return a == 0 ? 2 * Math.PI : a; } }
        public double Length => Radius * TotalAngle;
        internal override Seg[] Segs() => new[] { Seg.Arc(Center, Radius, StartAngle, TotalAngle, Normal) };
        internal override double ParamOf(int i, double t) => StartAngle + t * TotalAngle;
        internal override void Locate(double param, out int i, out double t) { i = 0; t = (param - StartAngle) / TotalAngle; }
        internal override Vector3d PlaneNormal => Normal;
        internal override Curve FromSegs(IList<Seg> segs) => FromSegsSimple(segs.Count == 1 ? segs[0] : Seg.Arc(segs[0].C, segs[0].R, segs[0].A0, segs.Sum(s => s.Sweep), Normal));
        internal override void Transform(Matrix3d m)
        {
            Point3d s = StartPoint.TransformBy(m), e = EndPoint.TransformBy(m);
            Center = Center.TransformBy(m); Radius *= m.Scale; Normal = Normal.TransformBy(m).GetNormal();
            Vector3d x = Normal.GetPerpendicularVector(), y = Normal.CrossProduct(x);
            bool mirrored = m.Apply(Vector3d.XAxis).CrossProduct(m.Apply(Vector3d.YAxis)).DotProduct(m.Apply(Vector3d.ZAxis)) < 0;
            double a0 = Math.Atan2((s - Center).DotProduct(y), (s - Center).DotProduct(x)), a1 = Math.Atan2((e - Center).DotProduct(y), (e - Center).DotProduct(x));
            StartAngle = mirrored ? a1 : a0; EndAngle = mirrored ? a0 : a1;
        }
    }
}
