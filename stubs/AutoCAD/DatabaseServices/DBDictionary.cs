// Stand-in for the AutoCAD .NET API: DBDictionary, DBDictionaryEntry and Xrecord.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{

    /// <summary>Named entries owning objects; names compare case-insensitively and list in sorted order; erased objects drop out.</summary>
    public partial class DBDictionary : DBObject, IEnumerable
    {
        internal List<KeyValuePair<string, ObjectId>> Entries => List<KeyValuePair<string, ObjectId>>("_Entries");
        private int IndexOf(string key) => Entries.FindIndex(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase) && !e.Value.IsErased);

        public bool Contains(string entryName) => IndexOf(entryName) >= 0;
        public bool Contains(ObjectId id) => Entries.Any(e => e.Value == id && !id.IsErased);
        public int Count => Entries.Count(e => !e.Value.IsErased);
        public ObjectId GetAt(string entryName)
        {
            int i = IndexOf(entryName);
            if (i < 0) throw new Runtime.Exception(ErrorStatus.KeyNotFound, entryName);
            return Entries[i].Value;
        }
        public ObjectId this[string key] => GetAt(key);
        /// <summary>Adds or replaces an entry; the object becomes resident and owned by the dictionary.</summary>
        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            AssertWriteEnabled();
            if (_db == null) throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            if (string.IsNullOrEmpty(searchKey)) throw new Runtime.Exception(ErrorStatus.InvalidKey);
            int i = IndexOf(searchKey);
            if (i >= 0) { Entries[i].Value.Target?.EraseEntry(); Entries.RemoveAt(i); }
            ObjectId id = newValue._db == _db && !newValue.ObjectId.IsNull && _db.Find(newValue._handle) == newValue ? newValue.ObjectId : _db.AddObject(newValue, ObjectId);
            newValue._owner = ObjectId;
            Insert(searchKey, id);
            return id;
        }
        private void Insert(string key, ObjectId id)
        {
            int at = Entries.FindIndex(e => string.Compare(e.Key, key, StringComparison.OrdinalIgnoreCase) > 0);
            Entries.Insert(at < 0 ? Entries.Count : at, new KeyValuePair<string, ObjectId>(key, id));
        }
        public void Remove(string key)
        {
            int i = IndexOf(key);
            if (i < 0) throw new Runtime.Exception(ErrorStatus.KeyNotFound, key);
            AssertWriteEnabled();
            Entries.RemoveAt(i);
        }
        public void Remove(ObjectId id)
        {
            AssertWriteEnabled();
            if (Entries.RemoveAll(e => e.Value == id) == 0) throw new Runtime.Exception(ErrorStatus.KeyNotFound);
        }
        public string NameAt(ObjectId id) => Entries.FirstOrDefault(e => e.Value == id).Key;
        public IEnumerator GetEnumerator() => Entries.Where(e => !e.Value.IsErased).Select(e => new DBDictionaryEntry(e.Key, e.Value)).ToList().GetEnumerator();
        internal override IEnumerable<KeyValuePair<string, ObjectId>> Children() => base.Children().Concat(Entries);
        internal override void AddChild(DBObject child, string key)
        {
            if (key != null) { child._owner = ObjectId; Insert(key, child.ObjectId); }
            else base.AddChild(child, key);
        }
    }

    public partial struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    public partial class Xrecord : DBObject
    {
        public ResultBuffer Data
        {
            get { TypedValue[] d = Get<TypedValue[]>("Data"); return d == null ? null : new ResultBuffer(d); }
            set => Set("Data", value?.AsArray());
        }
    }

    public partial class DBObject
    {
        /// <summary>Replacing a dictionary entry erases the object it held.</summary>
        internal void EraseEntry() { _db?.TransactionManager.BeforeModify(this); _erased = true; }
    }
}
