// Stand-in for the AutoCAD .NET API: the 2D curves of Autodesk.AutoCAD.Geometry that hatch loops hold (LineSegment2d, CircularArc2d).
using System;
using System.Collections.ObjectModel;

namespace Autodesk.AutoCAD.Geometry
{
    public abstract partial class Curve2d : IDisposable
    {
        public abstract Point2d StartPoint { get; }
        public abstract Point2d EndPoint { get; }
        public void Dispose() { }
    }

    public partial class LineSegment2d : Curve2d
    {
        private readonly Point2d _s, _e;
        public LineSegment2d(Point2d point1, Point2d point2) { _s = point1; _e = point2; }
        public override Point2d StartPoint => _s;
        public override Point2d EndPoint => _e;
        public double Length => _s.GetDistanceTo(_e);
    }

    /// <summary>An arc by center, radius and angles (counter-clockwise unless IsClockWise).</summary>
    public partial class CircularArc2d : Curve2d
    {
        public CircularArc2d(Point2d center, double radius, double startAngle, double endAngle, Vector2d referenceVector, bool isClockWise)
        {
            Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle; IsClockWise = isClockWise;
            ReferenceVector = referenceVector;
        }
        public Vector2d ReferenceVector { get; }
        public Point2d Center { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }
        public bool IsClockWise { get; }
        private Point2d At(double a) => new Point2d(Center.X + Radius * Math.Cos(a), Center.Y + Radius * Math.Sin(a));
        public override Point2d StartPoint => At(ReferenceVector.Angle + (IsClockWise ? -StartAngle : StartAngle));
        public override Point2d EndPoint => At(ReferenceVector.Angle + (IsClockWise ? -EndAngle : EndAngle));
    }

    public partial class Curve2dCollection : Collection<Curve2d>, IDisposable
    {
        public void Dispose() { }
    }
}
