// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Geometry.Plane and CoordinateSystem3d.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public partial class Plane : IDisposable
    {
        private Vector3d _u, _v;
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.GetNormal();
            _u = Normal.GetPerpendicularVector();
            _v = Normal.CrossProduct(_u).GetNormal();
        }
        /// <summary>Plane through three points: u point, origin, v point.</summary>
        public Plane(Point3d pointU, Point3d origin, Point3d pointV)
        {
            PointOnPlane = origin;
            _u = (pointU - origin).GetNormal();
            Normal = _u.CrossProduct(pointV - origin).GetNormal();
            _v = Normal.CrossProduct(_u).GetNormal();
        }
        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
        public CoordinateSystem3d GetCoordinateSystem() => new CoordinateSystem3d(PointOnPlane, _u, _v);
        public double DistanceTo(Point3d p) => Math.Abs((p - PointOnPlane).DotProduct(Normal));
        public void Dispose() { }
    }

    public partial struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis)
        {
            Origin = origin; Xaxis = xAxis; Yaxis = yAxis;
        }
        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis => Xaxis.CrossProduct(Yaxis).GetNormal();
    }
}
