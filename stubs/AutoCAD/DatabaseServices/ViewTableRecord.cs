// Stand-in for the AutoCAD .NET API: AbstractViewTableRecord and ViewTableRecord (a named view as plain data).
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract partial class AbstractViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get => Get("CenterPoint", Point2d.Origin); set => Set("CenterPoint", value); }
        public double Height { get => Get("Height", 1.0); set => Set("Height", value); }
        public double Width { get => Get("Width", 1.0); set => Set("Width", value); }
    }

    public partial class ViewTableRecord : AbstractViewTableRecord
    {
        public bool IsPaperspaceView { get => Get("IsPaperspaceView", false); set => Set("IsPaperspaceView", value); }
    }
}
