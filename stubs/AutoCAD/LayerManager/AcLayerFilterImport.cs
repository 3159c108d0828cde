// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.LayerManager.LayerCollection, the layers of a layer group
// as AcLayerFilterImport reads them (a view of LayerGroup.LayerIds).
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.LayerManager
{
    public partial class LayerCollection : IEnumerable
    {
        private readonly ObjectIdCollection _ids;
        private LayerCollection(ObjectIdCollection ids) { _ids = ids; }
        public static implicit operator LayerCollection(ObjectIdCollection ids) => new LayerCollection(ids);
        public IEnumerator GetEnumerator() => _ids.GetEnumerator();
    }
}
