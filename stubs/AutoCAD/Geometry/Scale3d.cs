// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Geometry.Scale3d.
namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Scale3d
    {
        public Scale3d(double factor) : this(factor, factor, factor) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public bool IsProportional() => X == Y && Y == Z;
        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }
}
