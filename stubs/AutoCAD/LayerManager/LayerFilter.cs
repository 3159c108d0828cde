// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.LayerManager — the layer filter tree of a drawing (property filters
// with their filter expressions, layer groups with their layers), saved with the drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.LayerManager
{
    public partial class LayerFilterTree
    {
        public LayerFilterTree() : this(new LayerFilter { Name = "All", AllowDelete = false, DynamicallyGenerated = true }, null) { }
        public LayerFilterTree(LayerFilter root, LayerFilter current) { Root = root; Current = current ?? root; }
        public LayerFilter Root { get; }
        public LayerFilter Current { get; set; }

        /// <summary>A deep copy (the database hands out and takes copies, as the real API does).</summary>
        internal LayerFilterTree Copy()
        {
            var map = new Dictionary<LayerFilter, LayerFilter>();
            LayerFilter root = Root.Copy(null, map);
            return new LayerFilterTree(root, Current != null && map.ContainsKey(Current) ? map[Current] : root);
        }
        /// <summary>Written as the root filter, nested: ("Name","expression"|[layer ids],[children]).</summary>
        internal string Format(Database db) => Root.Format(db);
        internal static LayerFilterTree Parse(string text, Database db)
        {
            LayerFilter root = LayerFilter.Parse(text, db);
            root.DynamicallyGenerated = true;
            return new LayerFilterTree(root, null);
        }
    }

    public partial class LayerFilter
    {
        private string _expression = "";
        public string Name { get; set; } = "";
        public LayerFilter Parent { get; internal set; }
        public LayerFilterCollection NestedFilters { get; }
        internal bool AllowNested { get; set; } = true;
        internal bool AllowDelete { get; set; } = true;
        public bool DynamicallyGenerated { get; internal set; }

        public LayerFilter() { NestedFilters = new LayerFilterCollection(this); }

        /// <summary>A property filter, e.g. NAME=="A*" OR (COLOR=="1" AND ISOFF=="False"); checked when set (an empty one is refused).</summary>
        public string FilterExpression
        {
            get => _expression;
            set { new ExprParser(value ?? "", null).Check(); _expression = value; }
        }
        /// <summary>Whether the layer belongs to this filter (and to its parent filters).</summary>
        public virtual bool Filter(LayerTableRecord layer) =>
            (Parent == null || Parent.Filter(layer)) && (string.IsNullOrWhiteSpace(_expression) || new ExprParser(_expression, layer).Evaluate());

        internal LayerFilter Copy(LayerFilter parent, Dictionary<LayerFilter, LayerFilter> map)
        {
            LayerFilter c = (LayerFilter)Activator.CreateInstance(GetType());
            c.Name = Name; c._expression = _expression; c.AllowNested = AllowNested; c.AllowDelete = AllowDelete;
            c.DynamicallyGenerated = DynamicallyGenerated; c.Parent = parent;
            if (this is LayerGroup g) foreach (ObjectId id in g.LayerIds) ((LayerGroup)c).LayerIds.Add(id);
            map[this] = c;
            foreach (LayerFilter n in NestedFilters) c.NestedFilters.Add(n.Copy(c, map));
            return c;
        }
        internal string Format(Database db) =>
            "(" + DwgFile.Format(Name, db) + "," + (this is LayerGroup g ? DwgFile.Format(g.LayerIds.Cast<ObjectId>().ToList(), db) : DwgFile.Format(_expression, db))
            + ",[" + string.Join(";", NestedFilters.Cast<LayerFilter>().Select(n => n.Format(db))) + "])";
        internal static LayerFilter Parse(string text, Database db)
        {
            List<string> f = DwgFile.SplitTop(DwgFile.Inner(text), ',');
            LayerFilter lf;
            if (f[1].Trim().StartsWith("["))
            {
                var g = new LayerGroup();
                foreach (ObjectId id in (List<ObjectId>)DwgFile.Parse(typeof(List<ObjectId>), f[1], db)) g.LayerIds.Add(id);
                lf = g;
            }
            else lf = new LayerFilter { _expression = (string)DwgFile.Parse(typeof(string), f[1], db) };
            lf.Name = (string)DwgFile.Parse(typeof(string), f[0], db);
            foreach (string n in DwgFile.SplitTop(DwgFile.Inner(f[2]), ';')) if (n.Trim() != "") lf.NestedFilters.Add(Parse(n, db));
            return lf;
        }

        /// <summary>Reads and evaluates a filter expression over a layer's properties.</summary>
        private sealed class ExprParser
        {
            private readonly List<string> _t;
            private readonly LayerTableRecord _layer;
            private int _i;
            internal ExprParser(string text, LayerTableRecord layer)
            {
                _t = Regex.Matches(text, "\"(?:[^\"\\\\]|\\\\.)*\"|==|!=|\\(|\\)|[A-Za-z_][A-Za-z0-9_]*").Cast<Match>().Select(m => m.Value).ToList();
                _layer = layer;
            }
            internal void Check() { Or(); if (_i != _t.Count) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Invalid filter expression"); }
            internal bool Evaluate() { bool r = Or(); return r; }
            private string Next() => _i < _t.Count ? _t[_i++] : throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Invalid filter expression");
            private bool Peek(string s) => _i < _t.Count && _t[_i].Equals(s, StringComparison.OrdinalIgnoreCase);
            private bool Or() { bool r = And(); while (Peek("OR")) { _i++; r = And() | r; } return r; }
            private bool And() { bool r = Not(); while (Peek("AND")) { _i++; r = Not() & r; } return r; }
            private bool Not()
            {
                if (Peek("NOT")) { _i++; return !Not(); }
                if (Peek("(")) { _i++; bool r = Or(); if (Next() != ")") throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Invalid filter expression"); return r; }
                string prop = Next().ToUpperInvariant(), op = Next(), val = Next();
                if ((op != "==" && op != "!=") || !val.StartsWith("\"")) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Invalid filter expression");
                if (_layer == null) return true;
                bool m = EditorInput.SelectionFilter.WildcardMatch(Value(prop), val.Substring(1, val.Length - 2).Replace("\\\"", "\""));
                return op == "==" ? m : !m;
            }
            private string Value(string prop)
            {
                switch (prop)
                {
                    case "NAME": return _layer.Name;
                    case "COLOR": return _layer.Color.ColorIndex.ToString();
                    case "LINETYPE": return (_layer.LinetypeObjectId.Target as SymbolTableRecord)?.Name ?? "";
                    case "LINEWEIGHT": return ((int)_layer.LineWeight).ToString();
                    case "DESCRIPTION": return _layer.Description;
                    case "ISOFF": return _layer.IsOff ? "True" : "False";
                    case "ISFROZEN": return _layer.IsFrozen ? "True" : "False";
                    case "ISLOCKED": return _layer.IsLocked ? "True" : "False";
                    case "ISPLOTTABLE": return _layer.IsPlottable ? "True" : "False";
                    case "ISUSED": return _layer.IsUsed ? "True" : "False";
                }
                throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Unknown filter property " + prop);
            }
        }
    }

    /// <summary>A filter that lists its layers.</summary>
    public partial class LayerGroup : LayerFilter
    {
        public ObjectIdCollection LayerIds { get; } = new ObjectIdCollection();
        public override bool Filter(LayerTableRecord layer) => LayerIds.Contains(layer.ObjectId);
    }

    public partial class LayerFilterCollection : IEnumerable
    {
        private readonly LayerFilter _owner;
        private readonly List<LayerFilter> _items = new List<LayerFilter>();
        internal LayerFilterCollection(LayerFilter owner) { _owner = owner; }
        public int Count => _items.Count;
        public LayerFilter this[int index] => _items[index];
        public void Add(LayerFilter value)
        {
            if (!_owner.AllowNested) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Filter " + _owner.Name + " takes no nested filters");
            value.Parent = _owner;
            _items.Add(value);
        }
        public void Remove(LayerFilter value)
        {
            if (!value.AllowDelete) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Filter " + value.Name + " cannot be deleted");
            _items.Remove(value);
        }
        public bool Contains(LayerFilter value) => _items.Contains(value);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Database
    {
        /// <summary>A copy of the drawing's layer filter tree; changes count once the tree is set back.</summary>
        public LayerManager.LayerFilterTree LayerFilters
        {
            get => GetHeader("LayerFilters", (LayerManager.LayerFilterTree)null)?.Copy() ?? new LayerManager.LayerFilterTree();
            set => SetHeader("LayerFilters", value.Copy());
        }
    }
}
