// Stand-in for the AutoCAD .NET API (part used by SYDEFEN, 028): Database.Wblock of a block into a new
// drawing, the point's normal and the mesh types a bill unit maps to.
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Database
    {
        /// <summary>A new drawing whose model space holds copies of the block's entities.</summary>
        public Database Wblock(ObjectId blockId)
        {
            Database db = new Database(true, false);
            BlockTableRecord btr = (BlockTableRecord)blockId.Target;
            WblockCloneObjects(new ObjectIdCollection(btr.Cast<ObjectId>().ToArray()), db.ModelSpaceId, new IdMapping(), DuplicateRecordCloning.Ignore, false);
            return db;
        }
    }

    public partial class DBPoint
    {
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
    }

    public partial class PolyFaceMesh : Entity { }

    public partial class PolygonMesh : Entity { }
}
