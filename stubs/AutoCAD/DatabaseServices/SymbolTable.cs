// Stand-in for the AutoCAD .NET API: SymbolTable / SymbolTableRecord and the plain tables (text styles, linetypes, regapps, dimstyles, views, viewports, UCS).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract partial class SymbolTable : DBObject, IEnumerable
    {
        internal List<ObjectId> Records => List<ObjectId>("_Records");

        /// <summary>The record with this name (names compare case-insensitively; erased records are found too).</summary>
        public ObjectId this[string key]
        {
            get
            {
                ObjectId id = Find(key, true);
                if (id.IsNull) throw new Runtime.Exception(ErrorStatus.KeyNotFound, key);
                return id;
            }
        }
        private ObjectId Find(string name, bool includingErased)
        {
            ObjectId found = ObjectId.Null;
            foreach (ObjectId id in Records)
            {
                if (!(id.Target is SymbolTableRecord r) || !string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)) continue;
                if (!r.IsErased) return id;
                if (includingErased) found = id;
            }
            return found;
        }
        public bool Has(string key) => !Find(key, false).IsNull;
        public bool Has(ObjectId id) => Records.Contains(id) && !id.IsErased;
        public ObjectId Add(SymbolTableRecord record)
        {
            AssertWriteEnabled();
            if (string.IsNullOrEmpty(record.Name) && !(record is BlockTableRecord)) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Record without name");
            if (!string.IsNullOrEmpty(record.Name) && Has(record.Name)) throw new Runtime.Exception(ErrorStatus.DuplicateRecordName, record.Name);
            ObjectId id = (_db ?? throw new Runtime.Exception(ErrorStatus.NotInDatabase)).AddObject(record, ObjectId);
            Records.Add(id);
            return id;
        }
        internal override IEnumerable<KeyValuePair<string, ObjectId>> Children() =>
            base.Children().Concat(Records.Select(r => new KeyValuePair<string, ObjectId>(null, r)));
        internal override void AddChild(DBObject child, string key)
        {
            if (child is SymbolTableRecord) { child._owner = ObjectId; Records.Add(child.ObjectId); }
            else base.AddChild(child, key);
        }
        public SymbolTableEnumerator GetEnumerator() => new SymbolTableEnumerator(Records.Where(id => !id.IsErased).ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IEnumerable IncludingErased => Records.ToList();
    }

    public abstract partial class SymbolTableRecord : DBObject
    {
        public string Name
        {
            get => Get("Name", "");
            set
            {
                if (_db != null && OwnerId.Target is SymbolTable t && t.Has(value) && t[value] != ObjectId && !string.Equals(value, Name, StringComparison.OrdinalIgnoreCase))
                    throw new Runtime.Exception(ErrorStatus.DuplicateRecordName, value);
                Set("Name", value);
            }
        }
        /// <summary>Records that come from an external reference are named "xref|name".</summary>
        public bool IsDependent => Name.Contains("|");
    }

    public partial class TextStyleTable : SymbolTable { }
    public partial class TextStyleTableRecord : SymbolTableRecord
    {
    }
    public partial class LinetypeTable : SymbolTable { }
    public partial class LinetypeTableRecord : SymbolTableRecord
    {
        public string AsciiDescription { get => Get("AsciiDescription", ""); set => Set("AsciiDescription", value); }
    }
    public partial class RegAppTable : SymbolTable { }
    public partial class RegAppTableRecord : SymbolTableRecord { }
    public partial class DimStyleTable : SymbolTable { }
    public partial class DimStyleTableRecord : SymbolTableRecord { }
    public partial class ViewTable : SymbolTable { }
    public partial class ViewportTable : SymbolTable { }
    public partial class ViewportTableRecord : AbstractViewTableRecord { }
    public partial class UcsTable : SymbolTable { }
    public partial class UcsTableRecord : SymbolTableRecord { }
}
