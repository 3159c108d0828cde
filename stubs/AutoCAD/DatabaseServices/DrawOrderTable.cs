// Stand-in for the AutoCAD .NET API: DrawOrderTable — reorders the entities of its block table record (drawn first = bottom).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class DrawOrderTable : DBObject
    {
        private BlockTableRecord Block => (BlockTableRecord)((DBObject)OwnerId.Target).OwnerId.Target;
        private void Move(ObjectIdCollection ids, bool top)
        {
            BlockTableRecord b = Block;
            if (ids.Cast<ObjectId>().Any(i => !b.Entities.Contains(i))) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Not in this block");
            AsSystem(() => b.AssertWriteEnabled());
            var moved = b.Entities.Where(ids.Contains).ToList();
            b.Entities.RemoveAll(ids.Contains);
            b.Entities.InsertRange(top ? b.Entities.Count : 0, moved);
        }
        public void MoveToTop(ObjectIdCollection objectIds) { AssertWriteEnabled(); Move(objectIds, true); }
        public void MoveToBottom(ObjectIdCollection objectIds) { AssertWriteEnabled(); Move(objectIds, false); }
    }

    public partial class BlockTableRecord
    {
        /// <summary>The draw order table, created on first use in the extension dictionary (ACAD_SORTENTS).</summary>
        public ObjectId DrawOrderTableId
        {
            get
            {
                if (ExtensionDictionary.Target is DBDictionary d && d.Contains("ACAD_SORTENTS")) return d.GetAt("ACAD_SORTENTS");
                return AsSystem(() =>
                {
                    CreateExtensionDictionary();
                    return ((DBDictionary)ExtensionDictionary.Target).SetAt("ACAD_SORTENTS", new DrawOrderTable());
                });
            }
        }
    }
}
