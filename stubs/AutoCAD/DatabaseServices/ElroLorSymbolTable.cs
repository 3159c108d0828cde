// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): the enumerator of a symbol
// table's record ids (SymbolTable.GetEnumerator returns it in AutoCAD).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public sealed partial class SymbolTableEnumerator : IEnumerator
    {
        private readonly IEnumerator<ObjectId> _ids;
        internal SymbolTableEnumerator(IEnumerable<ObjectId> ids) { _ids = ids.GetEnumerator(); }
        public ObjectId Current => _ids.Current;
        object IEnumerator.Current => _ids.Current;
        public bool MoveNext() => _ids.MoveNext();
        public void Reset() => _ids.Reset();
    }
}
