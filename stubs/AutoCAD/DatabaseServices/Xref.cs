// Stand-in for the AutoCAD .NET API: external references — XrefGraph and Database.ResolveXrefs / ReloadXrefs / BindXrefs / DetachXref.
// An xref is a BlockTableRecord with a PathName; resolving copies the model space of that drawing into it (its layers as "xref|layer").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum XrefStatus { NotAnXref = 0, Resolved = 1, Unloaded = 2, Unreferenced = 3, FileNotFound = 4, Unresolved = 5 }

    public partial class GraphNode
    {
        internal readonly List<GraphNode> Outs = new List<GraphNode>();
        public int NumOut => Outs.Count;
        public GraphNode Out(int index) => Outs[index];
    }

    public partial class XrefGraphNode : GraphNode
    {
        internal XrefGraphNode(string name, ObjectId btr, Database db, XrefStatus status) { Name = name; BlockTableRecordId = btr; Database = db; XrefStatus = status; }
        public string Name { get; }
        public ObjectId BlockTableRecordId { get; }
        public Database Database { get; }
        public XrefStatus XrefStatus { get; }
    }

    public partial class XrefGraph
    {
        internal XrefGraph(XrefGraphNode root) { RootNode = root; }
        public XrefGraphNode RootNode { get; }
    }

    public partial class Database
    {
        /// <summary>In a drawing read as an xref: the xref block of the host; else null.</summary>
        public ObjectId XrefBlockId => ObjectId.Null;
        private IEnumerable<BlockTableRecord> Xrefs() =>
            ((BlockTable)BlockTableId.Target).Cast<ObjectId>().Select(id => (BlockTableRecord)id.Target).Where(b => b.PathName != "").ToList();
        internal string XrefFile(BlockTableRecord b) =>
            Path.IsPathRooted(b.PathName) || Filename == "" ? b.PathName : Path.Combine(Path.GetDirectoryName(Filename), b.PathName);

        public XrefGraph GetHostDwgXrefGraph(bool includeGhosts)
        {
            var root = new XrefGraphNode(Path.GetFileNameWithoutExtension(Filename), ObjectId.Null, this, XrefStatus.NotAnXref);
            foreach (BlockTableRecord b in Xrefs())
                root.Outs.Add(new XrefGraphNode(b.Name, b.ObjectId, this, File.Exists(XrefFile(b)) ? XrefStatus.Resolved : XrefStatus.FileNotFound));
            return new XrefGraph(root);
        }
        public void ResolveXrefs(bool useThreadEngine, bool doNewOnly) => ReloadXrefs(new ObjectIdCollection(Xrefs().Select(b => b.ObjectId).ToArray()));
        /// <summary>Reads each xref's drawing again into its block.</summary>
        public void ReloadXrefs(ObjectIdCollection xrefIds) => DBObject.AsSystem(() => Reload(xrefIds));
        private void Reload(ObjectIdCollection xrefIds)
        {
            foreach (ObjectId id in xrefIds)
            {
                BlockTableRecord b = (BlockTableRecord)id.Target;
                string file = XrefFile(b);
                if (!File.Exists(file)) continue;
                Database x = new Database(false, true);
                x.ReadDwgFile(file, FileShare.Read, true, "");
                foreach (ObjectId e in b.Entities.ToList()) e.Target.Erase();
                foreach (ObjectId lid in (SymbolTable)x.LayerTableId.Target)
                {
                    LayerTableRecord l = (LayerTableRecord)lid.Target;
                    if (l.Name != "0") l.Props["Name"] = b.Name + "|" + l.Name;
                }
                foreach (ObjectId eid in (BlockTableRecord)x.ModelSpaceId.Target)
                {
                    Entity en = (Entity)eid.Target;
                    if (en.Layer != "0") en.Props["Layer"] = b.Name + "|" + en.Layer;
                }
                new Cloner(x, this, new IdMapping()).Run(new ObjectIdCollection(((BlockTableRecord)x.ModelSpaceId.Target).Cast<ObjectId>().ToArray()), id, DuplicateRecordCloning.Ignore);
            }
        }
        /// <summary>Makes xrefs ordinary blocks; their layers lose the "xref|" prefix (insert) or become "xref$0$layer" (bind).</summary>
        public void BindXrefs(ObjectIdCollection xrefIds, bool insertBind) => DBObject.AsSystem(() => Bind(xrefIds, insertBind));
        private void Bind(ObjectIdCollection xrefIds, bool insertBind)
        {
            foreach (ObjectId id in xrefIds)
            {
                BlockTableRecord b = (BlockTableRecord)id.Target;
                string prefix = b.Name + "|";
                b.AssertWriteEnabled();
                b.Props.Remove("PathName");
                b.Props.Remove("IsFromOverlayReference");
                SymbolTable lt = (SymbolTable)LayerTableId.Target;
                foreach (ObjectId lid in lt.Cast<ObjectId>().ToList())
                {
                    LayerTableRecord l = (LayerTableRecord)lid.Target;
                    if (!l.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) continue;
                    string n = insertBind ? l.Name.Substring(prefix.Length) : b.Name + "$0$" + l.Name.Substring(prefix.Length);
                    if (lt.Has(n)) { foreach (DBObject o in AllObjects.Where(o => o is Entity e && e.Layer == l.Name).ToList()) o.Props["Layer"] = n; l.Erase(); continue; }
                    foreach (DBObject o in AllObjects.Where(o => o is Entity e && e.Layer == l.Name).ToList()) o.Props["Layer"] = n;
                    l.Props["Name"] = n;
                }
            }
        }
        /// <summary>Erases the xref block and its references.</summary>
        public void DetachXref(ObjectId xrefId) => DBObject.AsSystem(() =>
        {
            foreach (ObjectId r in ((BlockTableRecord)xrefId.Target).GetBlockReferenceIds(true, false)) r.Target.Erase();
            xrefId.Target.Erase();
        });

        /// <summary>Loads a linetype (by name, wildcards allowed) from a .lin file: "*NAME,description" then the pattern line.</summary>
        public void LoadLineTypeFile(string ltypeName, string filename)
        {
            if (!File.Exists(filename)) throw new Runtime.Exception(ErrorStatus.FileNotFound, filename);
            string[] lines = File.ReadAllLines(filename);
            SymbolTable t = (SymbolTable)LinetypeTableId.Target;
            bool found = false;
            for (int i = 0; i < lines.Length; i++)
            {
                if (!lines[i].StartsWith("*")) continue;
                string[] head = lines[i].Substring(1).Split(new[] { ',' }, 2);
                if (!EditorInput.SelectionFilter.WildcardMatch(head[0].Trim(), ltypeName)) continue;
                found = true;
                if (t.Has(head[0].Trim())) throw new Runtime.Exception(ErrorStatus.DuplicateRecordName, head[0]);
                var r = new LinetypeTableRecord { Name = head[0].Trim(), AsciiDescription = head.Length > 1 ? head[1].Trim() : "" };
                r.Props["Pattern"] = i + 1 < lines.Length ? lines[i + 1].Trim() : "";
                DBObject.AsSystem(() => t.Add(r));
            }
            if (!found) throw new Runtime.Exception(ErrorStatus.UndefinedLineType, ltypeName);
        }
    }
}
