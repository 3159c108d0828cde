// Stand-in for the AutoCAD .NET API: BlockTable and BlockTableRecord (block definitions and the spaces with their entities; dynamic blocks as plain data).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class BlockTable : SymbolTable { }

    /// <summary>The entity ids of a block table record.</summary>
    public sealed partial class BlockTableRecordEnumerator : IEnumerator
    {
        private readonly IEnumerator<ObjectId> _ids;
        internal BlockTableRecordEnumerator(IEnumerable<ObjectId> ids) { _ids = ids.GetEnumerator(); }
        public ObjectId Current => _ids.Current;
        object IEnumerator.Current => _ids.Current;
        public bool MoveNext() => _ids.MoveNext();
        public void Reset() => _ids.Reset();
    }

    public partial class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";

        internal List<ObjectId> Entities => List<ObjectId>("_Entities");

        public Point3d Origin { get => Get("Origin", Point3d.Origin); set => Set("Origin", value); }
        public ObjectId LayoutId { get => Get("LayoutId", ObjectId.Null); set => Set("LayoutId", value); }
        public bool IsLayout => Name.StartsWith(ModelSpace, StringComparison.OrdinalIgnoreCase) || Name.StartsWith(PaperSpace, StringComparison.OrdinalIgnoreCase);
        public bool IsAnonymous => Name.StartsWith("*") && !IsLayout;
        public string PathName { get => Get("PathName", ""); set => Set("PathName", value); }
        public bool IsFromExternalReference => PathName != "" && !IsFromOverlayReference;
        public bool IsFromOverlayReference { get => Get("IsFromOverlayReference", false); set => Set("IsFromOverlayReference", value); }
        /// <summary>A dynamic block definition (its anonymous representations point back at it).</summary>
        public bool IsDynamicBlock { get => Get("IsDynamicBlock", false); set => Set("IsDynamicBlock", value); }
        /// <summary>For an anonymous representation of a dynamic block: the dynamic definition.</summary>
        internal ObjectId DynamicBlock { get => Get("DynamicBlock", ObjectId.Null); set => Set("DynamicBlock", value); }

        public ObjectId AppendEntity(Entity entity)
        {
            AssertWriteEnabled();
            if (_db == null) throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            ObjectId id = _db.AddObject(entity, ObjectId);
            Entities.Add(id);
            return id;
        }
        internal override IEnumerable<KeyValuePair<string, ObjectId>> Children() =>
            base.Children().Concat(Entities.Select(e => new KeyValuePair<string, ObjectId>(null, e)));
        internal override void AddChild(DBObject child, string key)
        {
            if (child is Entity) { child._owner = ObjectId; Entities.Add(child.ObjectId); }
            else base.AddChild(child, key);
        }
        public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(Entities.Where(id => !id.IsErased).ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IEnumerable IncludingErased => Entities.ToList();

        /// <summary>The block references that use this block (directly; with indirect also those nested in other blocks' references).</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            if (_db == null) return ids;
            foreach (DBObject o in _db.AllObjects.ToList())
                if (o is BlockReference br && !br.IsErased && br.BlockTableRecord == ObjectId && !br.OwnerId.IsNull) ids.Add(br.ObjectId);
            if (!directOnly)
                foreach (ObjectId id in ids.Cast<ObjectId>().ToList())
                    if (id.Target.OwnerId.Target is BlockTableRecord owner && !owner.IsLayout && owner.ObjectId != ObjectId)
                        foreach (ObjectId nested in owner.GetBlockReferenceIds(false, forceValidity))
                            if (!ids.Contains(nested)) ids.Add(nested);
            return ids;
        }
        /// <summary>The anonymous blocks that represent this dynamic block.</summary>
        public ObjectIdCollection GetAnonymousBlockIds()
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            if (_db == null) return ids;
            foreach (DBObject o in _db.AllObjects.ToList())
                if (o is BlockTableRecord b && !b.IsErased && b.DynamicBlock == ObjectId) ids.Add(b.ObjectId);
            return ids;
        }
    }

}
