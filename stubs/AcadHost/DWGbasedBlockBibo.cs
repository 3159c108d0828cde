// Stand-in for AutoCAD (part used by DWGbasedBlockBibo, 005): the built-in command -INSERT in the form the plug-in sends
// it — a reference of a block of the drawing, on the current layer of the current space, scaled by the X/Y/Z options or
// the factors asked after the insertion point, turned by the rotation angle (degrees), its attributes asked for.
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace AcadHost
{
    internal static partial class Program
    {
        static Program() { BuiltIns["-INSERT"] = Insert; }

        private static void Insert(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;
            PromptResult name = ed.GetString("Enter block name");
            if (name.Status != PromptStatus.OK) return;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                if (!bt.Has(name.StringResult)) { ed.WriteMessage("Block \"" + name.StringResult + "\" not found.\n"); return; }
                var scale = new double?[3];
                var po = new PromptPointOptions("Specify insertion point or [X/Y/Z]");
                foreach (string k in new[] { "X", "Y", "Z" }) po.Keywords.Add(k);
                PromptPointResult pt;
                while ((pt = ed.GetPoint(po)).Status == PromptStatus.Keyword)
                    scale["XYZ".IndexOf(pt.StringResult)] = Factor(ed, "Specify " + pt.StringResult + " scale factor", 1);
                if (pt.Status != PromptStatus.OK) return;
                double x = scale[0] ?? Factor(ed, "Enter X scale factor", 1), y = scale[1] ?? (scale[0] != null ? 1 : Factor(ed, "Enter Y scale factor", x));
                var br = new BlockReference(pt.Value, bt[name.StringResult]) { ScaleFactors = new Scale3d(x, y, scale[2] ?? (scale[0] != null ? 1 : x)) };
                br.Rotation = Factor(ed, "Specify rotation angle", 0) * Math.PI / 180;
                br.SetDatabaseDefaults(db);
                ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(br);
                tr.AddNewlyCreatedDBObject(br, true);
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(br.BlockTableRecord, OpenMode.ForRead))
                    if (tr.GetObject(id, OpenMode.ForRead) is AttributeDefinition ad && !ad.Constant)
                    {
                        var ar = new AttributeReference();
                        ar.SetAttributeFromBlock(ad, br.BlockTransform);
                        ar.TextString = ed.GetString(new PromptStringOptions(ad.Prompt) { AllowSpaces = true, DefaultValue = ad.TextString, UseDefaultValue = true }).StringResult;
                        br.AttributeCollection.AppendAttribute(ar);
                        tr.AddNewlyCreatedDBObject(ar, true);
                    }
                tr.Commit();
            }
        }

        private static double Factor(Editor ed, string message, double defaultValue)
        {
            PromptDoubleResult r = ed.GetDouble(new PromptDoubleOptions(message) { DefaultValue = defaultValue });
            return r.Status == PromptStatus.OK ? r.Value : defaultValue;
        }
    }
}
