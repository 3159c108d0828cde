// Stand-in for the AutoCAD .NET API (part used by AcLockDrawing, 009, and LannoFen, 015): anonymous block names
// ("*U", "*X", ... get the next free number when such a block is added to the block table or renamed in it)
// and Database.Wblock of the whole drawing into a new database.
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class BlockTable
    {
        public ObjectId Add(BlockTableRecord record)
        {
            if (BlockTableRecord.IsAnonymousName(record.Name)) record.Name = _db.NextAnonymousName(record.Name);
            return base.Add(record);
        }
    }

    public partial class BlockTableRecord
    {
        internal static bool IsAnonymousName(string name) => name.Length == 2 && name[0] == '*' && char.IsLetter(name[1]);

        public new string Name
        {
            get => base.Name;
            set => base.Name = _db != null && IsAnonymousName(value) ? _db.NextAnonymousName(value) : value;
        }
    }

    public partial class Database
    {
        /// <summary>A new drawing whose model space holds copies of this drawing's model space.</summary>
        public Database Wblock()
        {
            Database db = new Database(true, false);
            BlockTableRecord ms = (BlockTableRecord)ModelSpaceId.Target;
            WblockCloneObjects(new ObjectIdCollection(ms.Cast<ObjectId>().ToArray()), db.ModelSpaceId, new IdMapping(), DuplicateRecordCloning.Ignore, false);
            return db;
        }
    }
}
