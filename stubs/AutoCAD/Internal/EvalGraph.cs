// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Internal.DatabaseServices — the evaluation graph of a dynamic block
// (ACAD_ENHANCEDBLOCK in the definition's extension dictionary) with its parameters as plain data, e.g.
//   EvalGraph Key=ACAD_ENHANCEDBLOCK
//     BlockVisibilityParameter States=["Open";"Closed"]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal.DatabaseServices
{
    public partial class EvalGraph : DBObject
    {
        internal List<ObjectId> Nodes => List<ObjectId>("_Nodes");
        /// <summary>The node ids (1, 2, ...).</summary>
        public int[] GetAllNodes() => Enumerable.Range(1, Nodes.Count).ToArray();
        public DBObject GetNode(uint nodeId, OpenMode mode, Transaction transaction) => transaction.GetObject(Nodes[(int)nodeId - 1], mode);
        internal override IEnumerable<KeyValuePair<string, ObjectId>> Children() => base.Children().Concat(Nodes.Select(n => new KeyValuePair<string, ObjectId>(null, n)));
        internal override void AddChild(DBObject child, string key)
        {
            if (child is BlockParameter) { child._owner = ObjectId; Nodes.Add(child.ObjectId); }
            else base.AddChild(child, key);
        }
    }

    public abstract partial class BlockParameter : DBObject
    {
        public string Name { get => Get("Name", ""); set => Set("Name", value); }
    }

    public abstract partial class Block1PointParameter : BlockParameter
    {
        public BlockParameterPropertyDescriptorCollection PropertyDescription => new BlockParameterPropertyDescriptorCollection(Descriptors());
        internal abstract IEnumerable<BlockParameterPropertyDescriptor> Descriptors();
    }

    /// <summary>The visibility states of a dynamic block.</summary>
    public partial class BlockVisibilityParameter : Block1PointParameter
    {
        internal List<string> States => List<string>("States");
        internal override IEnumerable<BlockParameterPropertyDescriptor> Descriptors() { yield return new BlockParameterPropertyDescriptor("Visibility", States.Cast<object>().ToArray()); }
    }

    public partial class BlockParameterPropertyDescriptor
    {
        internal BlockParameterPropertyDescriptor(string name, object[] values) { PropertyName = name; ValueSetValues = values; }
        public string PropertyName { get; }
        public Array ValueSetValues { get; }
    }

    public partial class BlockParameterPropertyDescriptorCollection : ICollection
    {
        private readonly List<BlockParameterPropertyDescriptor> _items;
        internal BlockParameterPropertyDescriptorCollection(IEnumerable<BlockParameterPropertyDescriptor> items) { _items = items.ToList(); }
        public int Count => _items.Count;
        public object SyncRoot => this;
        public bool IsSynchronized => false;
        public void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
