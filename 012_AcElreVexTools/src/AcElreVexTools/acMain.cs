//elrevexTools
using AcElreVexTools.ToolMain;

//Autodesk
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;


namespace AcElreVexTools
{
    internal class HöhenKote : acMain.acMain
    {
        /// <summary>
        /// Aktualisiert die Höhenkoten in Grundrissen mit RFA KOTE
        /// </summary>
        [CommandMethod("elrevexKote", CommandFlags.Session | CommandFlags.Transparent)]
        public static void UpdateHöhenKote()
        {
            // Session runs the command in application context, and Transparent allows it to start
            // during another command. _myInit is called before the configuration is loaded and
            // applied to mInitialize._db.
            _myInit();

            AcElreVexTools.Koten tExportData = AcElreVexTools.Koten.Load();
            tExportData.SetKotenBlockrefAttValues(ToolMain.mInitialize._db);
        }
    }

    /// <summary>
    /// Both commands set one plot option on every layout of the working database from a Ja/Nein
    /// prompt asked once before the loop.
    /// </summary>
    internal class Plot : acMain.acMain
    {
        [CommandMethod("elrevex-SetPlotwithTransparancy")]
        public static void SetTransparancyToAllLayouts()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            int AllBlocks = 0;
            int ModifyedBlocks = 0;

            Document curDoc = acApp.DocumentManager.MdiActiveDocument;
            Editor edt = curDoc.Editor;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Ja is the default keyword; the answer is read once and applied to all layouts.
                PromptKeywordOptions kw = new PromptKeywordOptions("\nTransparenz einschalten?");
                kw.Keywords.Add("Ja");
                kw.Keywords.Add("Nein");
                kw.Keywords.Default = "Ja";
                PromptResult kwr = edt.GetKeywords(kw);
                
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId acObjId in bt)
                {
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(acObjId, OpenMode.ForRead);
                    // Only layout records that are not proxies, external references or overlays
                    // are changed.
                    if (!btr.IsAProxy && !btr.IsFromExternalReference && !btr.IsFromOverlayReference && btr.IsLayout)
                    {
                        
                        Layout lo = (Layout)tr.GetObject(btr.LayoutId, OpenMode.ForWrite);
                        // Only an OK result of Ja enables transparency; Nein or a cancelled prompt
                        // turns it off on every layout.
                        if (kwr.Status == PromptStatus.OK && kwr.StringResult == "Ja")
                            lo.PlotTransparency = true;
                        else lo.PlotTransparency = false;
                        lo.Close();
                    }
                    btr.Close();
                }
                bt.Close();
                tr.Commit();
            }
            edt.WriteMessage("\n" + ModifyedBlocks.ToString() + " von " + AllBlocks.ToString() + " Blöcken entsperrt.");

        }


        [CommandMethod("elrevex-SetPlotWithLineweight")]
        public static void SetPlotWithLineWeigthToAllLayouts()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            Document curDoc = acApp.DocumentManager.MdiActiveDocument;
            Editor edt = curDoc.Editor;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                PromptKeywordOptions kw = new PromptKeywordOptions("\nMit Linienstärke plotten?");
                kw.Keywords.Add("Ja");
                kw.Keywords.Add("Nein");
                kw.Keywords.Default = "Ja";
                PromptResult kwr = edt.GetKeywords(kw);

                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId acObjId in bt)
                {
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(acObjId, OpenMode.ForRead);
                    if (!btr.IsAProxy && !btr.IsFromExternalReference && !btr.IsFromOverlayReference && btr.IsLayout)
                    {

                        Layout lo = (Layout)tr.GetObject(btr.LayoutId, OpenMode.ForWrite);


                        // As with transparency, anything but an OK Ja turns lineweight plotting
                        // off on each layout.
                        if (kwr.Status == PromptStatus.OK && kwr.StringResult == "Ja")
                            lo.PrintLineweights = true;
                        else lo.PrintLineweights = false;
                        lo.Close();
                    }
                    btr.Close();
                }
                bt.Close();
                tr.Commit();
            }
        }

    }
}
