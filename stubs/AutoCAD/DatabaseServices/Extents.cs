// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.Extents3d / Extents2d.
using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial struct Extents3d
    {
        private readonly bool _set;
        public Extents3d(Point3d min, Point3d max)
        {
            MinPoint = new Point3d(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            MaxPoint = new Point3d(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
            _set = true;
        }
        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }
        public void AddPoint(Point3d p)
        {
            this = _set ? new Extents3d(new Point3d(Math.Min(MinPoint.X, p.X), Math.Min(MinPoint.Y, p.Y), Math.Min(MinPoint.Z, p.Z)),
                                        new Point3d(Math.Max(MaxPoint.X, p.X), Math.Max(MaxPoint.Y, p.Y), Math.Max(MaxPoint.Z, p.Z)))
                        : new Extents3d(p, p);
        }
        public void AddExtents(Extents3d e) { if (e._set) { AddPoint(e.MinPoint); AddPoint(e.MaxPoint); } }
        public void TransformBy(Matrix3d m)
        {
            Extents3d r = new Extents3d();
            foreach (double x in new[] { MinPoint.X, MaxPoint.X })
                foreach (double y in new[] { MinPoint.Y, MaxPoint.Y })
                    foreach (double z in new[] { MinPoint.Z, MaxPoint.Z }) r.AddPoint(new Point3d(x, y, z).TransformBy(m));
            this = r;
        }
        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";
    }

    public partial struct Extents2d
    {
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; }
        public Extents2d(double minX, double minY, double maxX, double maxY) : this(new Point2d(minX, minY), new Point2d(maxX, maxY)) { }
        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";
    }
}
