// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection and DBObjectCollection.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class ObjectIdCollection : System.Collections.ObjectModel.Collection<ObjectId>, System.IDisposable
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { foreach (ObjectId id in ids) Add(id); }
        public new int Add(ObjectId id) { base.Add(id); return Count - 1; }
        /// <summary>By index, as AutoCAD's: removing while enumerating does not throw.</summary>
        public new IEnumerator<ObjectId> GetEnumerator() { for (int i = 0; i < Count; i++) yield return this[i]; }
        public void Dispose() { }
    }

    public partial class DBObjectCollection : System.Collections.ObjectModel.Collection<DBObject>, System.IDisposable
    {
        public new int Add(DBObject o) { base.Add(o); return Count - 1; }
        public void Dispose() { }
    }
}
