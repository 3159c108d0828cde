// Stand-in for the AutoCAD .NET API: Transaction, OpenCloseTransaction, TransactionManager and OpenMode
// (an aborted or uncommitted transaction restores what it changed and drops what it created).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    public partial class TransactionManager : RXObject
    {
        private readonly List<Transaction> _active = new List<Transaction>();
        internal TransactionManager(Database db) { Database = db; }
        internal Database Database { get; }

        public Transaction TopTransaction => _active.Count == 0 ? null : _active[_active.Count - 1];
        public virtual Transaction StartTransaction() { var t = new Transaction(this); _active.Add(t); return t; }
        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (TopTransaction == null) throw new Runtime.Exception(ErrorStatus.NoActiveTransactions);
            return TopTransaction.GetObject(id, mode, openErased, forceOpenOnLockedLayer);
        }
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) => TopTransaction?.AddNewlyCreatedDBObject(obj, add);
        public void QueueForGraphicsFlush() { }

        internal void BeforeModify(DBObject o) { if (TopTransaction != null && o._db == Database) TopTransaction.Remember(o); }
        internal void Created(DBObject o) { TopTransaction?.Created.Add(o); }

        internal void End(Transaction t, bool commit)
        {
            int i = _active.IndexOf(t);
            if (i < 0) return;
            while (_active.Count > i + 1) End(_active[_active.Count - 1], commit);
            _active.RemoveAt(i);
            Transaction parent = TopTransaction;
            if (commit && parent != null)
            {
                foreach (var b in t.Before) if (!parent.Before.ContainsKey(b.Key)) parent.Before[b.Key] = b.Value;
                parent.Created.AddRange(t.Created);
                parent.Opened.AddRange(t.Opened);
                return;
            }
            if (!commit)
            {
                foreach (var b in t.Before) b.Value.Restore(b.Key);
                foreach (DBObject o in t.Created) Database.Remove(o);
            }
            if (parent == null) foreach (DBObject o in t.Opened.Concat(t.Before.Keys)) o._open = 0;
            else parent.Opened.AddRange(t.Opened);
        }

        /// <summary>Opens an object for a transaction (or, with none, until Close), with AutoCAD's checks.</summary>
        internal static DBObject OpenObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer, Transaction t)
        {
            if (id.IsNull) throw new Runtime.Exception(ErrorStatus.NullObjectId);
            DBObject o = id.Target;
            if (o == null) throw new Runtime.Exception(ErrorStatus.UnknownHandle);
            if (o.IsErased && !openErased) throw new Runtime.Exception(ErrorStatus.WasErased);
            if (mode == OpenMode.ForWrite && !forceOpenOnLockedLayer && o is Entity e && e.IsOnLockedLayer())
                throw new Runtime.Exception(ErrorStatus.OnLockedLayer);
            if (mode == OpenMode.ForWrite) o._open = 2; else if (o._open == 0) o._open = 1;
            t?.Opened.Add(o);
            return o;
        }
    }

    public partial class Transaction : RXObject
    {
        private bool _ended;
        internal readonly Dictionary<DBObject, Snapshot> Before = new Dictionary<DBObject, Snapshot>();
        internal readonly List<DBObject> Created = new List<DBObject>();
        internal readonly List<DBObject> Opened = new List<DBObject>();

        internal Transaction(TransactionManager tm) { TransactionManager = tm; }
        public TransactionManager TransactionManager { get; }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public virtual DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) =>
            TransactionManager.OpenObject(id, mode, openErased, forceOpenOnLockedLayer, this);
        public virtual void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (!add) return;
            obj._open = 2;
            Opened.Add(obj);
        }
        public virtual void Commit() { if (!_ended) { _ended = true; TransactionManager.End(this, true); } }
        public virtual void Abort() { if (!_ended) { _ended = true; TransactionManager.End(this, false); } }
        public override void Dispose() { Abort(); base.Dispose(); }

        internal void Remember(DBObject o) { if (!Before.ContainsKey(o)) Before[o] = new Snapshot(o); }

        /// <summary>The state of an object before the transaction first changed it.</summary>
        internal partial class Snapshot
        {
            private readonly Dictionary<string, object> _props;
            private readonly bool _erased;
            private readonly ObjectId _owner;
            internal Snapshot(DBObject o)
            {
                _props = o.Props.ToDictionary(p => p.Key, p => DBObject.CloneValue(p.Value));
                _erased = o._erased; _owner = o._owner;
            }
            internal void Restore(DBObject o) { o.Props = _props; o._erased = _erased; o._owner = _owner; }
        }
    }
}
