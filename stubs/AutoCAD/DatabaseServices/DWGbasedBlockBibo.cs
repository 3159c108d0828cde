// Stand-in for the AutoCAD .NET API (part used by DWGbasedBlockBibo, 005): Database.Wblock of one block into a new database.
using System.Linq;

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
}
