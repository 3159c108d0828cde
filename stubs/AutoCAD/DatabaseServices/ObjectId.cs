// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.ObjectId and Handle.
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Identifies an object by its database and handle; stable for the life of the database.</summary>
    public partial struct ObjectId : IComparable<ObjectId>
    {
        private readonly Database _db;
        private readonly long _handle;

        internal ObjectId(Database db, long handle) { _db = db; _handle = handle; }
        /// <summary>The id an OldIdPtr value stands for (in the working database).</summary>
        public ObjectId(IntPtr oldId) : this(HostApplicationServices.WorkingDatabase, oldId.ToInt64()) { }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => _handle == 0;
        public Database Database => _db;
        public Handle Handle => new Handle(_handle);
        internal DBObject Target => _db == null ? null : _db.Find(_handle);
        public bool IsValid => Target != null;
        public bool IsErased => Target?.IsErased ?? false;
        public RXClass ObjectClass => Target == null ? null : Target.GetRXClass();

        /// <summary>Opens the object in the top transaction of its database.</summary>
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => GetObject(mode, openErased, false);
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (_db == null) throw new Runtime.Exception(ErrorStatus.NullObjectId);
            Transaction tr = _db.TransactionManager.TopTransaction;
            if (tr == null) throw new Runtime.Exception(ErrorStatus.NoActiveTransactions);
            return tr.GetObject(this, mode, openErased, forceOpenOnLockedLayer);
        }
        /// <summary>Opens the object outside a transaction; it stays open until DBObject.Close.</summary>
        public DBObject Open(OpenMode mode) => Open(mode, false, false);
        public DBObject Open(OpenMode mode, bool openErased) => Open(mode, openErased, false);
        public DBObject Open(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) =>
            TransactionManager.OpenObject(this, mode, openErased, forceOpenOnLockedLayer, null);

        public int CompareTo(ObjectId other) => _handle.CompareTo(other._handle);
        public static bool operator ==(ObjectId a, ObjectId b) => a._handle == b._handle && (a._handle == 0 || a._db == b._db);
        public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);
        public static bool operator <(ObjectId a, ObjectId b) => a._handle < b._handle;
        public static bool operator >(ObjectId a, ObjectId b) => a._handle > b._handle;
        public override bool Equals(object o) => o is ObjectId id && id == this;
        public override int GetHashCode() => _handle.GetHashCode();
        public override string ToString() => "(" + _handle + ")";
    }

    public partial struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public static bool operator ==(Handle a, Handle b) => a.Value == b.Value;
        public static bool operator !=(Handle a, Handle b) => a.Value != b.Value;
        public override bool Equals(object o) => o is Handle h && h.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString("X");
    }
}
