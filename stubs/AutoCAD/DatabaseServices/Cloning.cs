// Stand-in for the AutoCAD .NET API: IdMapping, DeepCloneObjects / WblockCloneObjects, Insert and Purge.
// Cloning copies objects with what they own; references to objects not cloned are translated: symbol table
// records by name (missing ones are cloned along), others to null. Entities bring their layer, linetype and text style.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum DuplicateRecordCloning { NotApplicable = 0, Ignore = 1, Replace = 2, XrefMangleName = 3, MangleName = 4, Refresh = 5 }

    public sealed partial class IdPair
    {
        public IdPair(ObjectId key, ObjectId value, bool isCloned, bool isPrimary, bool isOwnerTranslated)
        {
            Key = key; Value = value; IsCloned = isCloned; IsPrimary = isPrimary; IsOwnerXlated = isOwnerTranslated;
        }
        public ObjectId Key { get; }
        public ObjectId Value { get; }
        public bool IsCloned { get; }
        public bool IsPrimary { get; }
        public bool IsOwnerXlated { get; }
    }

    public sealed partial class IdMapping : IEnumerable, IDisposable
    {
        private readonly Dictionary<ObjectId, IdPair> _pairs = new Dictionary<ObjectId, IdPair>();
        public Database DestinationDatabase { get; set; }
        public IdPair this[ObjectId key] => _pairs.TryGetValue(key, out IdPair p) ? p : throw new Runtime.Exception(ErrorStatus.KeyNotFound);
        public void Add(IdPair pair) => _pairs[pair.Key] = pair;
        public bool Contains(ObjectId key) => _pairs.ContainsKey(key);
        public IEnumerator GetEnumerator() => _pairs.Values.ToList().GetEnumerator();
        public void Dispose() { }
    }

    public partial class Database
    {
        public void WblockCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation) =>
            DBObject.AsSystem(() => new Cloner(this, id.Database, mapping).Run(identifiers, id, cloning));

        /// <summary>Defines (or redefines) a block from the model space of another drawing.</summary>
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase) => DBObject.AsSystem(() => InsertBlock(blockName, dataBase));
        private ObjectId InsertBlock(string blockName, Database dataBase)
        {
            BlockTable bt = (BlockTable)BlockTableId.Target;
            BlockTableRecord btr;
            if (bt.Has(blockName))
            {
                btr = (BlockTableRecord)bt[blockName].Target;
                btr.AssertWriteEnabled();
                foreach (ObjectId e in btr.Entities.ToList()) e.Target.Erase();
            }
            else { btr = new BlockTableRecord { Name = blockName }; bt.Add(btr); }
            BlockTableRecord ms = (BlockTableRecord)dataBase.ModelSpaceId.Target;
            new Cloner(dataBase, this, new IdMapping()).Run(new ObjectIdCollection(ms.Cast<ObjectId>().ToArray()), btr.ObjectId, DuplicateRecordCloning.Ignore);
            return btr.ObjectId;
        }

        /// <summary>Leaves in the collection only the objects nothing refers to (one pass; defaults and layouts are never purgeable).</summary>
        public void Purge(ObjectIdCollection ids)
        {
            var live = AllObjects.Where(o => !o.IsErased).ToList();
            var referenced = new HashSet<ObjectId>();
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DBObject o in live)
            {
                foreach (var p in o.Props.Where(p => !p.Key.StartsWith("_")))
                {
                    object v = p.Value is DwgFile.Raw raw ? DwgFile.ParseLoose(raw.Text, this) : p.Value;
                    foreach (ObjectId r in Cloner.Ids(v)) referenced.Add(r);
                }
                if (o is Entity e)
                {
                    names.Add("LAYER:" + e.Layer); names.Add("LTYPE:" + e.Linetype);
                    if (o.Props.ContainsKey("TextStyle")) names.Add("STYLE:" + o.Get("TextStyle", ""));
                }
                if (o is BlockTableRecord b && !b.DynamicBlock.IsNull) referenced.Add(b.DynamicBlock);
                foreach (TypedValue tv in o.Get<TypedValue[]>("XData") ?? new TypedValue[0]) if (tv.TypeCode == 1001) names.Add("APPID:" + tv.Value);
            }
            names.Add("LAYER:" + ((SymbolTableRecord)Clayer.Target).Name);
            foreach (ObjectId id in ids.ToList())
            {
                DBObject o = id.Target;
                bool keep = o == null || referenced.Contains(id);
                if (o is SymbolTableRecord r)
                {
                    string n = r.Name;
                    keep |= r is LayerTableRecord && (n == "0" || n.Equals("Defpoints", StringComparison.OrdinalIgnoreCase) || names.Contains("LAYER:" + n));
                    keep |= r is LinetypeTableRecord && (new[] { "ByBlock", "ByLayer", "Continuous" }.Contains(n, StringComparer.OrdinalIgnoreCase) || names.Contains("LTYPE:" + n));
                    keep |= r is TextStyleTableRecord && (n.Equals("Standard", StringComparison.OrdinalIgnoreCase) || names.Contains("STYLE:" + n));
                    keep |= r is RegAppTableRecord && (n.Equals("ACAD", StringComparison.OrdinalIgnoreCase) || names.Contains("APPID:" + n));
                    keep |= r is DimStyleTableRecord && n.Equals("Standard", StringComparison.OrdinalIgnoreCase);
                    keep |= r is BlockTableRecord btr && btr.IsLayout;
                    keep |= r is ViewportTableRecord;
                }
                if (keep) ids.Remove(id);
            }
        }
    }

    /// <summary>Copies objects (with what they own) from one database into another and translates their references.</summary>
    internal sealed partial class Cloner
    {
        private readonly Database _src, _dst;
        private readonly IdMapping _map;
        private readonly List<DBObject> _clones = new List<DBObject>();

        internal Cloner(Database src, Database dst, IdMapping map)
        {
            _src = src; _dst = dst; _map = map;
            map.DestinationDatabase = dst;
        }

        internal void Run(ObjectIdCollection ids, ObjectId owner, DuplicateRecordCloning cloning)
        {
            DBObject dest = owner.Target ?? throw new Runtime.Exception(ErrorStatus.NullObjectId);
            foreach (ObjectId id in ids)
            {
                DBObject o = id.Target;
                if (o == null || o.IsErased || _map.Contains(id)) continue;
                string key = o.OwnerId.Target is DBDictionary d ? d.NameAt(id) : null;
                if (dest is SymbolTable t && o is SymbolTableRecord r && t.Has(r.Name) && cloning != DuplicateRecordCloning.MangleName)
                {
                    DBObject existing = t[r.Name].Target;
                    if (cloning == DuplicateRecordCloning.Replace) { Replace(o, existing); _map.Add(new IdPair(id, existing.ObjectId, true, true, true)); }
                    else _map.Add(new IdPair(id, existing.ObjectId, false, true, true));
                    continue;
                }
                if (dest is DBDictionary dd && key != null && dd.Contains(key) && cloning == DuplicateRecordCloning.Ignore)
                {
                    _map.Add(new IdPair(id, dd.GetAt(key), false, true, true));
                    continue;
                }
                DBObject c = CloneInto(o, dest, key, true);
                if (cloning == DuplicateRecordCloning.MangleName && c is SymbolTableRecord cr && dest is SymbolTable) cr.Props["Name"] = "$0$" + cr.Name;
            }
            Translate();
        }

        private void Replace(DBObject from, DBObject into)
        {
            into.AssertWriteEnabled();
            foreach (var p in from.Props.Where(p => !p.Key.StartsWith("_") && p.Key != "Name")) into.Props[p.Key] = DBObject.CloneValue(p.Value);
            _clones.Add(into);
            if (into is BlockTableRecord b)
            {
                foreach (ObjectId e in b.Entities.ToList()) e.Target.Erase();
                foreach (var c in from.Children()) if (c.Value.Target is Entity en && !en.IsErased) CloneInto(en, into, null, false);
            }
        }

        private DBObject CloneInto(DBObject o, DBObject destOwner, string key, bool primary)
        {
            DBObject c = (DBObject)Activator.CreateInstance(o.GetType(), true);
            c.Props = o.Props.Where(p => !p.Key.StartsWith("_")).ToDictionary(p => p.Key, p => DBObject.CloneValue(p.Value));
            if (destOwner is SymbolTable t && c is SymbolTableRecord) t.Add((SymbolTableRecord)c);
            else if (destOwner is BlockTableRecord b && c is Entity en) b.AppendEntity(en);
            else if (destOwner is BlockReference br && c is AttributeReference ar) br.AttributeCollection.AppendAttribute(ar);
            else if (destOwner is DBDictionary d && key != null) d.SetAt(key, c);
            else
            {
                _dst.AddObject(c, destOwner?.ObjectId ?? ObjectId.Null);
                if (destOwner != null && o.OwnerId.Target?.ExtensionDictionary == o.ObjectId) destOwner.Props["_ExtDict"] = c.ObjectId;
                else if (destOwner != null) destOwner.AddChild(c, key);
            }
            _map.Add(new IdPair(o.ObjectId, c.ObjectId, true, primary, true));
            _clones.Add(c);
            foreach (var ch in o.Children().ToList())
                if (ch.Value.Target is DBObject child && !child.IsErased && !_map.Contains(ch.Value)) CloneInto(child, c, ch.Key, false);
            return c;
        }

        /// <summary>The ObjectIds inside a value (lists, typed values, ids).</summary>
        internal static IEnumerable<ObjectId> Ids(object v)
        {
            if (v is ObjectId id) { if (!id.IsNull) yield return id; }
            else if (v is TypedValue tv) { foreach (ObjectId i in Ids(tv.Value)) yield return i; }
            else if (v is IEnumerable e && !(v is string)) foreach (object x in e) foreach (ObjectId i in Ids(x)) yield return i;
            else if (v is DynProp dp) foreach (ObjectId i in Ids(dp.Value)) yield return i;
        }
        private object Xlate(object v)
        {
            switch (v)
            {
                case ObjectId id: return id.IsNull || id.Database != _src ? id : Target(id);
                case TypedValue tv: return new TypedValue(tv.TypeCode, Xlate(tv.Value));
                case TypedValue[] a: return a.Select(x => (TypedValue)Xlate(x)).ToArray();
                case List<ObjectId> l: return l.Select(x => (ObjectId)Xlate(x)).ToList();
            }
            return v;
        }
        /// <summary>The destination object for a source reference: the clone, the record of that name, or a record cloned along.</summary>
        private ObjectId Target(ObjectId id)
        {
            if (_map.Contains(id)) return _map[id].Value;
            DBObject o = id.Target;
            if (o is SymbolTableRecord r && o.OwnerId.Target is SymbolTable t)
            {
                SymbolTable dt = (SymbolTable)_dst.TableId(t.GetType().Name + "Id").Target;
                if (r is BlockTableRecord b && b.IsLayout && !b.Name.Equals(BlockTableRecord.ModelSpace, StringComparison.OrdinalIgnoreCase))
                {
                    int n = 0;
                    while (dt.Has(BlockTableRecord.PaperSpace + n)) n++;
                    DBObject c = CloneInto(o, dt, null, false);
                    c.Props["Name"] = BlockTableRecord.PaperSpace + n;
                    return c.ObjectId;
                }
                if (dt.Has(r.Name)) { ObjectId e = dt[r.Name]; _map.Add(new IdPair(id, e, false, false, true)); return e; }
                return CloneInto(o, dt, null, false).ObjectId;
            }
            return ObjectId.Null;
        }
        private void ByName(ObjectId srcTable, ObjectId dstTable, string name)
        {
            if (string.IsNullOrEmpty(name) || ((SymbolTable)dstTable.Target).Has(name)) return;
            SymbolTable st = (SymbolTable)srcTable.Target;
            if (st.Has(name)) Target(st[name]);
        }
        private void Translate()
        {
            for (int i = 0; i < _clones.Count; i++)
            {
                DBObject c = _clones[i];
                foreach (string k in c.Props.Keys.Where(k => !k.StartsWith("_")).ToList())
                {
                    object v = c.Props[k] is DwgFile.Raw raw ? DwgFile.ParseLoose(raw.Text, _src) : c.Props[k];
                    c.Props[k] = Xlate(v);
                }
                if (_src != _dst)
                    foreach (TypedValue tv in c.Get<TypedValue[]>("XData") ?? new TypedValue[0])
                        if (tv.TypeCode == (short)DxfCode.ExtendedDataRegAppName) ByName(_src.RegAppTableId, _dst.RegAppTableId, (string)tv.Value);
                if (c is Entity e && _src != _dst)
                {
                    ByName(_src.LayerTableId, _dst.LayerTableId, e.Layer);
                    if (!e.Linetype.Equals("ByLayer", StringComparison.OrdinalIgnoreCase) && !e.Linetype.Equals("ByBlock", StringComparison.OrdinalIgnoreCase))
                        ByName(_src.LinetypeTableId, _dst.LinetypeTableId, e.Linetype);
                    if (c.Props.ContainsKey("TextStyle")) ByName(_src.TextStyleTableId, _dst.TextStyleTableId, c.Get("TextStyle", ""));
                }
            }
        }
    }
}
