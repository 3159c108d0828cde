// Stand-in for the AutoCAD .NET API: Solid3d and SweptSurface as extrusions of a region (profile loops and a straight path),
// and the planar Solid, Face (3DFACE) and DBPoint entities.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A profile swept along a straight path: the profile's outer loop as world points, and the path vector.</summary>
    public abstract partial class ExtrudedEntity : Entity
    {
        internal List<Point3d> Profile => List<Point3d>("Profile");
        internal Vector3d Path => Get("Path", new Vector3d(0, 0, 0));
        internal void SetProfile(Region region, Vector3d path)
        {
            AssertWriteEnabled();
            if (region.Loops.Count == 0) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Empty region");
            Props["Profile"] = region.Loops[0].Select(v => v.P).ToList();
            Props["Path"] = path;
        }
        internal override IEnumerable<Point3d> ExtentPoints() => Profile.Concat(Profile.Select(p => p + Path));
        internal override void Transform(Matrix3d m)
        {
            Props["Profile"] = Profile.Select(p => p.TransformBy(m)).ToList();
            Props["Path"] = Path.TransformBy(m);
        }
    }

    public partial class Solid3d : ExtrudedEntity
    {
        public Solid3d() { }
        /// <summary>Extrudes the region's outer loop along its normal (the taper angle is not applied).</summary>
        public void Extrude(Region region, double height, double taperAngle) => SetProfile(region, region.Normal * height);
    }

    public partial class SweepOptions : IDisposable
    {
        public void Dispose() { }
    }

    public partial class SweptSurface : ExtrudedEntity
    {
        public SweptSurface() { }
        public void CreateSweptSurface(Entity sweepEntity, Entity pathEntity, SweepOptions sweepOptions)
        {
            Region r = sweepEntity as Region ?? (Region)Region.CreateFromCurves(new DBObjectCollection { sweepEntity })[0];
            Curve path = (Curve)pathEntity;
            SetProfile(r, path.EndPoint - path.StartPoint);
        }
    }

    /// <summary>A filled triangle or quadrilateral (SOLID).</summary>
    public partial class Solid : Entity
    {
        public Solid() { }
        public Solid(Point3d pointer1, Point3d pointer2, Point3d pointer3) : this(pointer1, pointer2, pointer3, pointer3) { }
        public Solid(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4) { Props["Points"] = new List<Point3d> { pointer1, pointer2, pointer3, pointer4 }; }
        internal List<Point3d> Points => Get<List<Point3d>>("Points") ?? new List<Point3d> { Point3d.Origin, Point3d.Origin, Point3d.Origin, Point3d.Origin };
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public double Thickness { get => Get("Thickness", 0.0); set => Set("Thickness", value); }
        internal override IEnumerable<Point3d> ExtentPoints() => Points;
        internal override void Transform(Matrix3d m) => Props["Points"] = Points.Select(p => p.TransformBy(m)).ToList();
    }

    public partial class Face : Entity
    {
        public Face() { }
        public Face(Point3d pt0, Point3d pt1, Point3d pt2, bool e0Visible, bool e1Visible, bool e2Visible, bool e3Visible) : this(pt0, pt1, pt2, pt2, e0Visible, e1Visible, e2Visible, e3Visible) { }
        public Face(Point3d pt0, Point3d pt1, Point3d pt2, Point3d pt3, bool e0Visible, bool e1Visible, bool e2Visible, bool e3Visible)
        {
            Props["Points"] = new List<Point3d> { pt0, pt1, pt2, pt3 };
            Props["EdgesVisible"] = new List<bool> { e0Visible, e1Visible, e2Visible, e3Visible };
        }
        internal List<Point3d> Points => Get<List<Point3d>>("Points") ?? new List<Point3d> { Point3d.Origin, Point3d.Origin, Point3d.Origin, Point3d.Origin };
        internal override IEnumerable<Point3d> ExtentPoints() => Points;
        internal override void Transform(Matrix3d m) => Props["Points"] = Points.Select(p => p.TransformBy(m)).ToList();
    }

    public partial class DBPoint : Entity
    {
        public DBPoint() { }
        public DBPoint(Point3d position) { Props["Position"] = position; }
        public Point3d Position { get => Get("Position", Point3d.Origin); set => Set("Position", value); }
        internal override IEnumerable<Point3d> ExtentPoints() { yield return Position; }
        internal override void Transform(Matrix3d m) => Props["Position"] = Position.TransformBy(m);
    }
}
