// Stand-in for the AutoCAD .NET API (part used by AcAttributeTools, 001/011): text thickness and the visual style of entities.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class DBText
    {
        public double Thickness { get => Get("Thickness", 0.0); set => Set("Thickness", value); }
    }

    public abstract partial class Entity
    {
        public ObjectId VisualStyleId { get => Get("VisualStyleId", ObjectId.Null); set => Set("VisualStyleId", value); }
    }
}
