// Stand-in for the Civil 3D .NET API (the one type SYDEFEN's Civil 3D marking, 013, uses): the base type
// of every Civil 3D entity.
namespace Autodesk.Civil.DatabaseServices
{
    public abstract partial class Entity : Autodesk.AutoCAD.DatabaseServices.Entity
    {
    }
}
