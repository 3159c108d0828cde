// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Geometry.Line3d and Rectangle3d.
namespace Autodesk.AutoCAD.Geometry
{
    public partial class Line3d : System.IDisposable
    {
        public Line3d(Point3d point1, Point3d point2) { PointOnLine = point1; Direction = (point2 - point1).GetNormal(); }
        public Line3d(Point3d point, Vector3d direction) { PointOnLine = point; Direction = direction.GetNormal(); }
        public Point3d PointOnLine { get; }
        public Vector3d Direction { get; }
        public void Dispose() { }
    }

    public partial struct Rectangle3d
    {
        public Rectangle3d(Point3d upperLeft, Point3d upperRight, Point3d lowerLeft, Point3d lowerRight)
        {
            UpperLeft = upperLeft; UpperRight = upperRight; LowerLeft = lowerLeft; LowerRight = lowerRight;
        }
        public Point3d UpperLeft { get; }
        public Point3d UpperRight { get; }
        public Point3d LowerLeft { get; }
        public Point3d LowerRight { get; }
    }
}
