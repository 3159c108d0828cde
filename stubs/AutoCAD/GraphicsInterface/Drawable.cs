// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.GraphicsInterface.Drawable, the base of every drawing object.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract partial class Drawable : Runtime.RXObject
    {
        public virtual ObjectId Id => ObjectId.Null;
    }
}
