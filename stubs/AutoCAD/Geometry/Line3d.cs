// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Geometry.Line3d and Rectangle3d (named in the plug-ins' using aliases only).
namespace Autodesk.AutoCAD.Geometry
{
    public partial class Line3d { }
    public partial struct Rectangle3d { }
}
