// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.DBObject (every drawing object keeps its data in a property bag).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class DBObject : GraphicsInterface.Drawable
    {
        internal Database _db;
        internal long _handle;
        internal bool _erased;
        internal ObjectId _owner;
        /// <summary>0 closed, 1 open for read (writes throw NotOpenForWrite), 2 open for write.</summary>
        internal int _open;
        /// <summary>Every persistent value, by property name; keys starting with "_" are structure written as nesting.</summary>
        internal Dictionary<string, object> Props = new Dictionary<string, object>();

        protected internal T Get<T>(string key, T defaultValue = default(T))
        {
            if (!Props.TryGetValue(key, out object v)) return defaultValue;
            if (v is DwgFile.Raw raw) { v = DwgFile.Parse(typeof(T), raw.Text, _db); Props[key] = v; }
            return (T)v;
        }
        protected internal void Set<T>(string key, T value) { AssertWriteEnabled(); Props[key] = value; }
        /// <summary>A structural list (entities, records, ...), created on first use.</summary>
        internal List<T> List<T>(string key)
        {
            List<T> l = Get<List<T>>(key);
            if (l == null) Props[key] = l = new List<T>();
            return l;
        }

        public ObjectId ObjectId => _db == null ? ObjectId.Null : new ObjectId(_db, _handle);
        public override ObjectId Id => ObjectId;
        public Handle Handle => new Handle(_handle);
        public Database Database => _db;
        public ObjectId OwnerId { get => _owner; set { AssertWriteEnabled(); _owner = value; } }
        public bool IsErased => _erased;
        public bool IsWriteEnabled => _open != 1;
        public bool IsAProxy => false;

        [ThreadStatic] private static int _system;
        /// <summary>Runs work the database does itself (cloning, block conversion, ...): objects the caller opened for read may change.</summary>
        internal static T AsSystem<T>(Func<T> work)
        {
            _system++;
            try { return work(); } finally { _system--; }
        }
        internal static void AsSystem(Action work) => AsSystem(() => { work(); return 0; });

        public void AssertWriteEnabled()
        {
            if (_open == 1 && _system == 0) throw new Runtime.Exception(ErrorStatus.NotOpenForWrite);
            _db?.TransactionManager.BeforeModify(this);
            if (_db != null) _db.Modified = true;
        }
        public void UpgradeOpen() { _open = 2; }
        public void DowngradeOpen() { _open = 1; }
        public void Close() { _open = 0; }
        public void Cancel() { _open = 0; }

        public void Erase() => Erase(true);
        public virtual void Erase(bool erasing)
        {
            if (_erased == erasing) return;
            AssertWriteEnabled();
            _erased = erasing;
            if (erasing) foreach (ObjectId child in OwnedIds()) if (!child.IsNull && child.Target != null) child.Target.EraseOwned();
        }
        private void EraseOwned() { _db?.TransactionManager.BeforeModify(this); _erased = true; foreach (ObjectId c in OwnedIds()) c.Target?.EraseOwned(); }

        /// <summary>The objects this object owns, in file order (extension dictionary first).</summary>
        internal virtual IEnumerable<KeyValuePair<string, ObjectId>> Children()
        {
            if (!ExtensionDictionary.IsNull) yield return new KeyValuePair<string, ObjectId>(null, ExtensionDictionary);
        }
        internal IEnumerable<ObjectId> OwnedIds() => Children().Select(c => c.Value);
        /// <summary>Takes a child read from a drawing file (key = dictionary entry name or null).</summary>
        internal virtual void AddChild(DBObject child, string key)
        {
            if (child is DBDictionary && key == null) { Props["_ExtDict"] = child.ObjectId; child._owner = ObjectId; }
            else child._owner = ObjectId;
        }

        #region Extension dictionary and XData

        public ObjectId ExtensionDictionary => Get("_ExtDict", ObjectId.Null);
        public void CreateExtensionDictionary()
        {
            if (!ExtensionDictionary.IsNull) return;
            AssertWriteEnabled();
            if (_db == null) throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            DBDictionary d = new DBDictionary();
            _db.AddObject(d, ObjectId);
            Props["_ExtDict"] = d.ObjectId;
        }

        /// <summary>All XData; setting merges per application (an application with no data is removed).</summary>
        public ResultBuffer XData
        {
            get
            {
                TypedValue[] x = Get<TypedValue[]>("XData");
                return x == null || x.Length == 0 ? null : new ResultBuffer(x);
            }
            set
            {
                AssertWriteEnabled();
                var apps = XDataByApp(Get<TypedValue[]>("XData"));
                foreach (var app in XDataByApp(value?.AsArray()))
                {
                    if (_db != null && !_db.HasRegApp(app.Key)) throw new Runtime.Exception(ErrorStatus.RegappIdNotFound);
                    apps.RemoveAll(a => string.Equals(a.Key, app.Key, StringComparison.OrdinalIgnoreCase));
                    if (app.Value.Count > 1) apps.Add(app);
                }
                Set("XData", apps.SelectMany(a => a.Value).ToArray());
            }
        }
        public ResultBuffer GetXDataForApplication(string appName)
        {
            var app = XDataByApp(Get<TypedValue[]>("XData")).FirstOrDefault(a => string.Equals(a.Key, appName, StringComparison.OrdinalIgnoreCase));
            return app.Value == null ? null : new ResultBuffer(app.Value.ToArray());
        }
        private static List<KeyValuePair<string, List<TypedValue>>> XDataByApp(TypedValue[] data)
        {
            var apps = new List<KeyValuePair<string, List<TypedValue>>>();
            foreach (TypedValue tv in data ?? new TypedValue[0])
            {
                if (tv.TypeCode == (short)DxfCode.ExtendedDataRegAppName)
                    apps.Add(new KeyValuePair<string, List<TypedValue>>((string)tv.Value, new List<TypedValue>()));
                if (apps.Count > 0) apps[apps.Count - 1].Value.Add(tv);
            }
            return apps;
        }

        #endregion

        /// <summary>A copy of the object's data, not in any database.</summary>
        public virtual object Clone()
        {
            DBObject c = (DBObject)MemberwiseClone();
            c._db = null; c._handle = 0; c._owner = ObjectId.Null; c._erased = false; c._open = 0;
            c.Props = Props.Where(p => !p.Key.StartsWith("_")).ToDictionary(p => p.Key, p => CloneValue(p.Value));
            return c;
        }
        internal static object CloneValue(object v) => v is IList l && !(v is Array) ? Activator.CreateInstance(v.GetType(), l) : v;

        public override string ToString() => GetType().FullName;
    }
}
