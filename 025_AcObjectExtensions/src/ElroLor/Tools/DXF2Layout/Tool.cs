/*
 * Builds paper-space layouts in the active AutoCAD drawing from a batch of DXF or DWG files, and
 * also offers a polyline segment highlighter and a current-space helper. SYV_DXF_doit first
 * settles a template drawing path and a layout name, both remembered in the current user's
 * registry. It then clones that layout and its named plot settings from the template into the
 * active database. Each chosen file is inserted as a block into model space and gets its own
 * layout, whose viewports frame the block's extents at 1:1 using the template's page setup. The
 * static _db, _doc and _ed fields on ToolMain.mInitialize are set at the start of SYV_DXF_doit and
 * read by addBlockAttributes and GetCurrentSpace, so those helpers rely on that setup having run.
 */
using acMain;
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;

namespace ElroLor.Tools.DXF2Layout
{
    /// <summary>
    /// Command host class; it derives from acMain.acMain, whose _myInit is called before any
    /// drawing work starts.
    /// </summary>
    internal class Tool : acMain.acMain
    {

        /// <summary>
        /// Echoes the given name followed by " button pressed." on the active document's command
        /// line; it reads the editor directly and does not use the shared ToolMain fields.
        /// </summary>
        private static void ButtonPressedMessage(string name)
        {
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            ed.WriteMessage(name + " button pressed.\n");
        }

        /// <summary>
        /// Runs the whole batch: template and layout selection, cloning of the template layout,
        /// then one block insertion and one new layout per chosen file. The order matters because
        /// later stages look up the cloned layout and page setup by name in the active database. It
        /// returns early only when no existing template file is available after the file dialog;
        /// cancelling the file list dialog just leaves the per-file loop with nothing to do.
        /// </summary>
        public static void SYV_DXF_doit()
        {
            // _myInit comes from the base class and runs before the shared database, document and
            // editor fields are captured below.
            _myInit();
            // blnAsk is used twice: first to decide whether the template drawing must be chosen,
            // later whether the layout must be chosen.
            bool blnAsk = false;
            // These static fields are the shared state the helper methods read; they are taken
            // from the working database and active document at the moment the command runs.
            ToolMain.mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            ToolMain.mInitialize._ed = ToolMain.mInitialize._doc.Editor;

            string strDef = "";
            string strLayout = "";
            // rk starts at HKEY_CURRENT_USER and is replaced by the tool's subkey; the same key
            // object later stores both remembered values, so it stays in use for the whole
            // command.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;

            try
            {
                // CreateSubKey opens the subkey or creates it on first run, so a missing key does
                // not throw; GetValue then returns null for a missing "Vorlage" value, which is
                // treated like an empty path.
                rk = rk.CreateSubKey("Software\\ZENVEVEX-Tools\\ElroLor.Tools.DXF2Layout");
                strDef = ((string)(rk.GetValue("Vorlage")));
                // A stored path that no longer points to an existing file forces the dialog, e.g.
                // a template moved or deleted since the last run.
                if (strDef == null || strDef == ""
                || !System.IO.File.Exists( strDef))
                {
                    blnAsk = true;
                }
            }
            catch (Exception ex)
            {
                // Any registry failure falls back to asking the user for the template.
                blnAsk = true;
                System.Windows.Forms.MessageBox.Show("Fehler beim Ermitteln der VorlagenZeichnung!\n" +
                    "\n" +
                    "Kann Registry nicht auslesen",
                    "ElroLor.Tools.DXF2Layout",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            // Normalised to empty so the path can be shown in the prompt text and passed to
            // File.Exists without null handling.
            if (strDef == null)
            { strDef = ""; }

            if (!blnAsk)
            {
                // Offers to change a remembered template. AllowNone lets a bare Enter return
                // PromptStatus.None, which keeps the current path, matching the <N> default shown.
                // Any other status, such as a cancelled prompt, or any keyword other than "Nein"
                // sets blnAsk, so typing "Ja" and pressing Escape both open the file dialog.
                PromptKeywordOptions PKO = new PromptKeywordOptions("Vorlagendatei (" + strDef + ") ändern [Ja/Nein] ?<N>", "Ja Nein");
                PKO.AllowNone = true;
                PromptResult PR = ToolMain.mInitialize._ed.GetKeywords(PKO);
                if (PR.Status != PromptStatus.None)
                {
                    if (PR.Status != PromptStatus.OK || PR.StringResult != "Nein")
                    {
                        blnAsk = true;
                    }
                }
            }
            if (blnAsk)
            {
                // Single-file dialog restricted to DWG files; a cancelled dialog leaves FileName
                // empty, which the test below catches, so strDef keeps its previous value.
                System.Windows.Forms.OpenFileDialog OFD = new System.Windows.Forms.OpenFileDialog();
                OFD.Multiselect = false;
                OFD.Filter = "AutoCAD Zeichnung | *.dwg";
                OFD.Title = "Vorlagenzeichnung wählen";
                OFD.ShowDialog();
                if (OFD.FileName != "" && System.IO.File.Exists(OFD.FileName))
                {
                    strDef = OFD.FileName;
                    // Only a valid choice is persisted, so a cancelled dialog never overwrites the
                    // remembered template.
                    rk.SetValue("Vorlage", strDef, Microsoft.Win32.RegistryValueKind.String);
                }
                OFD.Dispose();
                // Stops the command when neither the new choice nor the previous path gives an
                // existing file, e.g. on a first run where the dialog is cancelled.
                if (!System.IO.File.Exists(strDef))
                { return; }
            }



            // Second round with the same pattern for the layout name stored under "Layout"; a
            // stored name is not compared with the template's layouts at this point.
            blnAsk = false;
            try
            {
                strLayout = ((string)(rk.GetValue("Layout")));
                if (strLayout == null || strLayout == "")
                {
                    blnAsk = true;
                }
            }
            catch (Exception ex)
            {
                blnAsk = true;
                System.Windows.Forms.MessageBox.Show("Fehler beim Ermitteln des Layouts der VorlagenZeichnung!\n" +
                    "\n" +
                    "Kann Registry nicht auslesen",
                    "ElroLor.Tools.DXF2Layout",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            // Empty when nothing was stored; blnAsk is then set and the user picks a layout below.
            if (strLayout == null)
            { strLayout = ""; }

            if (!blnAsk)
            {
                // Same rule as the template prompt: Enter keeps the stored layout name, while "Ja"
                // or a cancelled prompt opens the layout selection.
                PromptKeywordOptions PKO = new PromptKeywordOptions("Layout (" + strLayout + ") ändern [Ja/Nein] ?<N>", "Ja Nein");
                PKO.AllowNone = true;
                PromptResult PR = ToolMain.mInitialize._ed.GetKeywords(PKO);
                if (PR.Status != PromptStatus.None)
                {
                    if (PR.Status != PromptStatus.OK || PR.StringResult != "Nein")
                    {
                        blnAsk = true;
                    }
                }
            }


            if (blnAsk)
            {
                // Lists the template's layouts for the user to pick from; the template is read
                // into a side database that no document window shows.
                using (Autodesk.AutoCAD.DatabaseServices.Transaction tx = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
                {
                    // Database(false, false) creates an empty database without default objects,
                    // which ReadDwgFile then fills from the template file.
                    Autodesk.AutoCAD.DatabaseServices.Database SourceDb = new Autodesk.AutoCAD.DatabaseServices.Database(false, false);
                    SourceDb.ReadDwgFile(strDef, System.IO.FileShare.Read, true, null);
                    Autodesk.AutoCAD.DatabaseServices.ObjectId _DBId = SourceDb.LayoutDictionaryId;
                    Autodesk.AutoCAD.DatabaseServices.DBDictionary oDict;
                    oDict = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)tx.GetObject(_DBId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                    System.Collections.Generic.List<string> liLayouts = new System.Collections.Generic.List<string>();
                    Autodesk.AutoCAD.DatabaseServices.ObjectId objId;
                    foreach (Autodesk.AutoCAD.DatabaseServices.DBDictionaryEntry entry in oDict)
                    {
                        // The Model layout is skipped case-insensitively, so only paper-space
                        // layouts are offered; entries whose ids are erased are skipped too.
                        if (entry.Key.ToString().ToUpper() != "MODEL")
                        {
                            objId = entry.Value;
                            if (!objId.IsErased)
                            {
                                liLayouts.Add(entry.Key.ToString());
                            }
                        }
                    }
                    // The template database is closed and disposed before the dialog is shown, so
                    // only the collected names outlive it.
                    oDict.Close();
                    SourceDb.CloseInput(true);
                    SourceDb.Dispose();


                    // Modal selection dialog fed with the layout names; the picked name is read
                    // back from its _StyleName field after it closes.
                    frmsExtensions.SelectListItemDialog HatchStyle = new frmsExtensions.SelectListItemDialog("Layout", "Layout wählen", liLayouts);
                    Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(HatchStyle);


                    strLayout = HatchStyle._StyleName;
                    HatchStyle.Dispose();

                    // The chosen name is persisted so later runs can keep it by answering the
                    // prompt with Enter.
                    rk.SetValue("Layout", strLayout, Microsoft.Win32.RegistryValueKind.String);
                }
            }



            {
                // The template is read again into a new side database, this time with its own
                // transaction, to find the chosen layout and clone it into the active drawing.
                Autodesk.AutoCAD.DatabaseServices.Database SourceDb = new Autodesk.AutoCAD.DatabaseServices.Database(false, false);

                SourceDb.ReadDwgFile(strDef, System.IO.FileShare.Read, true, null);
                string PlotSettingsName = "";
                using (Autodesk.AutoCAD.DatabaseServices.Transaction tx = SourceDb.TransactionManager.StartTransaction())
                {

                    // objIds collects the id of the matching layout for cloning and is disposed
                    // when this block ends.
                    using (Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection objIds = new Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection())
                    {

                        Autodesk.AutoCAD.DatabaseServices.ObjectId objId;
                        Autodesk.AutoCAD.DatabaseServices.ObjectId _DBId = SourceDb.LayoutDictionaryId;
                        Autodesk.AutoCAD.DatabaseServices.DBDictionary oDict;
                        oDict = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)tx.GetObject(_DBId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                        foreach (Autodesk.AutoCAD.DatabaseServices.DBDictionaryEntry entry in oDict)
                        {
                            if (entry.Key.ToString().ToUpper() != "MODEL")
                            {
                                objId = entry.Value;
                                if (!objId.IsErased)
                                {
                                    // Case-insensitive match against the chosen name, e.g. a
                                    // stored "a3" finds a layout named "A3". If no layout matches,
                                    // objIds and PlotSettingsName both stay empty.
                                    if (strLayout.ToUpper() == entry.Key.ToString().ToUpper())
                                    {
                                        // The layout is opened directly by id just long enough to
                                        // read the name of its page setup.
                                        using (Autodesk.AutoCAD.DatabaseServices.Layout oLayout = (Autodesk.AutoCAD.DatabaseServices.Layout)objId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead))
                                        {
                                            PlotSettingsName = oLayout.PlotSettingsName;
                                        }
                                        objIds.Add(objId);
                                    }
                                }
                            }
                        }
                        oDict.Close();

                        using (Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection objPsIds = new Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection())
                        {
                            // The plot settings dictionary is scanned only when the layout names a
                            // page setup; each entry whose PlotSettingsName equals it exactly,
                            // with case, is collected.
                            if (PlotSettingsName != "")
                            {
                                _DBId = SourceDb.PlotSettingsDictionaryId;
                                Autodesk.AutoCAD.DatabaseServices.DBDictionary NODe;
                                NODe = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)tx.GetObject(_DBId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                                foreach (Autodesk.AutoCAD.DatabaseServices.DBDictionaryEntry entry in NODe)
                                {
                                    objId = entry.Value;
                                    using (Autodesk.AutoCAD.DatabaseServices.PlotSettings oPlotSetting = (Autodesk.AutoCAD.DatabaseServices.PlotSettings)objId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead))
                                    {
                                        if (oPlotSetting.PlotSettingsName == PlotSettingsName)
                                        {
                                            objPsIds.Add(objId);
                                        }
                                    }
                                }
                                NODe.Close();
                            }

                            using (Autodesk.AutoCAD.DatabaseServices.IdMapping idMap = new Autodesk.AutoCAD.DatabaseServices.IdMapping())
                            {
                                // idMap maps template ids to the new ids created in the active
                                // database by the layout clone.
                                idMap.DestinationDatabase = ToolMain.mInitialize._db;

                                // Exceptions from either clone are discarded, so the command
                                // continues to the file selection even when nothing was cloned.
                                try
                                {
                                    // The page setup is cloned into the active plot settings
                                    // dictionary before the layout. DuplicateRecordCloning.Ignore
                                    // keeps any same-named record already in the active drawing
                                    // instead of replacing it.
                                    if (PlotSettingsName != "")
                                    {
                                        using (Autodesk.AutoCAD.DatabaseServices.IdMapping idMapPs = new Autodesk.AutoCAD.DatabaseServices.IdMapping())
                                        {
                                            idMapPs.DestinationDatabase = ToolMain.mInitialize._db;
                                            ToolMain.mInitialize._db.WblockCloneObjects(objPsIds, ToolMain.mInitialize._db.PlotSettingsDictionaryId, idMapPs, Autodesk.AutoCAD.DatabaseServices.DuplicateRecordCloning.Ignore, false);
                                        }
                                    }

                                    // The layout clone goes into the active drawing's layout
                                    // dictionary, again keeping an existing same-named entry.
                                    ToolMain.mInitialize._db.WblockCloneObjects(objIds, ToolMain.mInitialize._db.LayoutDictionaryId, idMap, Autodesk.AutoCAD.DatabaseServices.DuplicateRecordCloning.Ignore, false);
                                }
                                catch
                                {
                                }
                            }
                        }
                        tx.Commit();
                    }
                }
                // CloseInput(true) releases the template file before the side database is
                // disposed; from here on only PlotSettingsName carries information from the
                // template.
                SourceDb.CloseInput(true);
                SourceDb.Dispose();


                {
                    // Multi-select dialog for the drawings to convert, with DXF listed first as
                    // the default filter. A cancelled dialog gives no FileNames, so the per-file
                    // loop does nothing, but the template layout cleanup and the font change below
                    // still run.
                    System.Windows.Forms.OpenFileDialog OFD = new System.Windows.Forms.OpenFileDialog();
                    OFD.Multiselect = true;
                    OFD.Filter = "AutoCAD DXFDatei | *.dxf|" +
                        "AutoCAD Zeichnung | *.dwg";

                    OFD.Title = "Zeichnungen wählen";
                    OFD.ShowDialog();

                    System.Collections.Generic.List<string> liFiles = new System.Collections.Generic.List<string>();
                    liFiles.AddRange(OFD.FileNames);
                    // Sorting the full paths sets the processing order, so the first file in that
                    // order is the one rotated by 90 degrees, and the last successfully processed
                    // file's layout becomes current.
                    liFiles.Sort();

                    OFD.Dispose();

                    // One outer transaction on the active database spans the whole batch and is
                    // committed at the end, even when an exception was swallowed on the way.
                    using (Autodesk.AutoCAD.DatabaseServices.Transaction tx = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
                    {

                        // oPos is the insertion point for the next block; it starts at the origin
                        // and moves right after each insertion.
                        Autodesk.AutoCAD.Geometry.Point3d oPos = new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0);
                        try
                        {
                            // The document lock covers all writes to the active drawing inside
                            // this block.
                            using (Autodesk.AutoCAD.ApplicationServices.DocumentLock docLock = ToolMain.mInitialize._doc.LockDocument())
                            {

                                // This loop finds the layout cloned from the template by name and
                                // remembers its paper-space block and dictionary entry. It also
                                // collects the upper-cased names of all non-Model, non-erased
                                // layouts. The template layout's name is collected before its
                                // entry is removed, so no new layout can take that name.
                                Autodesk.AutoCAD.DatabaseServices.ObjectId _dataBaseId = ToolMain.mInitialize._db.LayoutDictionaryId;
                                Autodesk.AutoCAD.DatabaseServices.ObjectId blockTableId = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;

                                Autodesk.AutoCAD.DatabaseServices.DBDictionary oDict;
                                oDict = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)tx.GetObject(_dataBaseId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                                System.Collections.Generic.List<string> liLayouts = new System.Collections.Generic.List<string>();
                                Autodesk.AutoCAD.DatabaseServices.ObjectId objId2Erase = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;
                                Autodesk.AutoCAD.DatabaseServices.ObjectId objId;
                                foreach (Autodesk.AutoCAD.DatabaseServices.DBDictionaryEntry entry in oDict)
                                {
                                    if (entry.Key.ToString().ToUpper() != "MODEL")
                                    {
                                        objId = entry.Value;
                                        if (strLayout.ToUpper() == entry.Key.ToString().ToUpper())
                                        {
                                            Autodesk.AutoCAD.DatabaseServices.Layout oLayout = (Autodesk.AutoCAD.DatabaseServices.Layout)objId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                                            blockTableId = oLayout.BlockTableRecordId;
                                            oLayout.Close();
                                            objId2Erase = objId;
                                        }
                                        if (!objId.IsErased)
                                        {
                                            liLayouts.Add(entry.Key.ToString().ToUpper());
                                        }
                                    }
                                }

                                // The template layout's dictionary entry is removed and its
                                // paper-space block erased, so that layout does not stay in the
                                // drawing; the page setup cloned with it is what carries its
                                // settings forward.
                                if (objId2Erase != Autodesk.AutoCAD.DatabaseServices.ObjectId.Null)
                                {
                                    oDict.UpgradeOpen();
                                    oDict.Remove(objId2Erase);
                                }
                                oDict.Close();


                                if (blockTableId != Autodesk.AutoCAD.DatabaseServices.ObjectId.Null)
                                {
                                    Autodesk.AutoCAD.DatabaseServices.BlockTableRecord oBTR = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)blockTableId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                                    oBTR.Erase();
                                    oBTR.Close();
                                }


                                Autodesk.AutoCAD.DatabaseServices.ObjectId oPlotSettingsId = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;

                                // Finds the page setup in the active drawing by exact name, and if
                                // several match the last one wins. oPlotSettingsId stays Null when
                                // there is no name or no match, and new layouts then keep their
                                // default plot settings.
                                if (PlotSettingsName != "")
                                {
                                    Autodesk.AutoCAD.DatabaseServices.ObjectId _DBId = ToolMain.mInitialize._db.PlotSettingsDictionaryId;
                                    Autodesk.AutoCAD.DatabaseServices.DBDictionary NODe;
                                    NODe = (Autodesk.AutoCAD.DatabaseServices.DBDictionary)tx.GetObject(_DBId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead, false);
                                    foreach (Autodesk.AutoCAD.DatabaseServices.DBDictionaryEntry entry in NODe)
                                    {
                                        objId = entry.Value;
                                        using (Autodesk.AutoCAD.DatabaseServices.PlotSettings oPlotSetting = (Autodesk.AutoCAD.DatabaseServices.PlotSettings)objId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead))
                                        {
                                            if (oPlotSetting.PlotSettingsName == PlotSettingsName)
                                            {
                                                oPlotSettingsId = objId;
                                            }
                                        }
                                    }
                                    NODe.Close();
                                }

                                System.IO.FileInfo SourceFileInfo;

                                // strLayoutAct holds the name of the most recently created layout;
                                // bFirst marks the first processed file.
                                string strLayoutAct = "";
                                bool bFirst = true;
                                foreach (string SourceFile in liFiles)
                                {
                                    // Files deleted since the dialog closed are skipped without a
                                    // message.
                                    if (System.IO.File.Exists(SourceFile))
                                    {
                                        SourceFileInfo = new System.IO.FileInfo(SourceFile);

                                        // Strips the extension to get the block name and
                                        // upper-cases the extension without its dot, e.g. "Plan
                                        // 2.dxf" gives BlockName "Plan 2" and Extension "DXF".
                                        string BlockName = SourceFileInfo.Name.Substring(0, SourceFileInfo.Name.Length - SourceFileInfo.Extension.Length);
                                        string Extension = SourceFileInfo.Extension.Substring(1).ToUpper();

                                        {//Datei einfügen
                                            // Block names are recorded before the insert so the
                                            // renaming step after this file can tell which block
                                            // table records the insert brought in.
                                            Autodesk.AutoCAD.DatabaseServices.BlockTable oBT = (Autodesk.AutoCAD.DatabaseServices.BlockTable)tx.GetObject(ToolMain.mInitialize._db.BlockTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                                            System.Collections.Generic.List<string> liBlocks = new System.Collections.Generic.List<string>();
                                            foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId objId1 in oBT)
                                            {
                                                Autodesk.AutoCAD.DatabaseServices.BlockTableRecord oBTR = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)objId1.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                                                liBlocks.Add(oBTR.Name);
                                                oBTR.Close();
                                            }

                                            // Model space of the active drawing is opened for
                                            // write to receive the block reference; it is closed
                                            // after the try block whether or not the insert
                                            // succeeded.
                                            Autodesk.AutoCAD.DatabaseServices.BlockTableRecord oBTR1 =
                                                (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)oBT[Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.ModelSpace].Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                                            try
                                            {
                                                // DXF files are loaded with DxfIn into an empty side
                                                // database, and DWG files with ReadDwgFile. Either
                                                // database is then inserted as a block definition
                                                // named BlockName and disposed. For any other
                                                // extension nothing is inserted, so if no block of
                                                // that name exists the block table lookup below
                                                // throws and the catch skips this file's layout.
                                                if (Extension == "DXF")
                                                {
                                                    Autodesk.AutoCAD.DatabaseServices.Database db = new Autodesk.AutoCAD.DatabaseServices.Database(false, false);
                                                    db.DxfIn(SourceFile, "c:\\SAV_DXF.log");
                                                    ToolMain.mInitialize._db.Insert(BlockName, db, false);
                                                    db.Dispose();
                                                }
                                                if (Extension == "DWG")
                                                {
                                                    Autodesk.AutoCAD.DatabaseServices.Database db = new Autodesk.AutoCAD.DatabaseServices.Database(false, true);
                                                    db.ReadDwgFile(SourceFile, System.IO.FileShare.Read, true, null);
                                                    ToolMain.mInitialize._db.Insert(BlockName, db, false);
                                                    db.Dispose();
                                                }



                                                Autodesk.AutoCAD.Geometry.Point3d center = new Autodesk.AutoCAD.Geometry.Point3d();
                                                double width = 0, height = 0;
                                                // The reference is placed at oPos, and only the
                                                // first file's block is turned a quarter turn
                                                // (PI/2). Its extents are read after it is in model
                                                // space and give the viewport's size and view
                                                // centre, e.g. extents from (0,0) to (420,297) give
                                                // width 420, height 297 and centre (210,148.5).
                                                using (Autodesk.AutoCAD.DatabaseServices.BlockReference oNewBlock = new Autodesk.AutoCAD.DatabaseServices.BlockReference(oPos, oBT[BlockName]))
                                                {
                                                    if (bFirst)
                                                    {
                                                        bFirst = false;
                                                        oNewBlock.Rotation = Math.PI / 2D;
                                                    }



                                                    oBTR1.AppendEntity(oNewBlock);
                                                    tx.AddNewlyCreatedDBObject(oNewBlock, true);


                                                    Autodesk.AutoCAD.DatabaseServices.Extents3d exBlock = oNewBlock.GeometricExtents;
                                                    center = new Autodesk.AutoCAD.Geometry.Point3d((exBlock.MaxPoint.X + exBlock.MinPoint.X) / 2.0, (exBlock.MaxPoint.Y + exBlock.MinPoint.Y) / 2.0, 0);
                                                    width = exBlock.MaxPoint.X - exBlock.MinPoint.X;
                                                    height = exBlock.MaxPoint.Y - exBlock.MinPoint.Y;


                                                    // The next block starts at this block's right extent
                                                    // on the X axis with Y reset to 0, so blocks are
                                                    // strung out along X; e.g. a right extent of 420
                                                    // puts the next insertion point at (420,0,0).
                                                    oPos = new Autodesk.AutoCAD.Geometry.Point3d(exBlock.MaxPoint.X, 0, 0);

                                                    // Attribute references are created while the outer
                                                    // transaction is still active, because the helper
                                                    // registers them through the transaction manager.
                                                    addBlockAttributes(oNewBlock, ToolMain.mInitialize._db.TransactionManager);
                                                }


                                                #region NeuesLayout

                                                Autodesk.AutoCAD.DatabaseServices.Layout oLayout = new Autodesk.AutoCAD.DatabaseServices.Layout();

                                                // Makes the layout name unique against the names
                                                // collected before the loop by appending 1, 2 and so
                                                // on; e.g. if PLAN and PLAN1 exist, "Plan" becomes
                                                // "Plan2".
                                                string name = BlockName;
                                                int i = 0;
                                                while (liLayouts.Contains(name.ToUpper()))
                                                {
                                                    i++;
                                                    name = BlockName + i.ToString();
                                                }
                                                // BlockName now holds the layout name and is reused
                                                // below as the prefix for renamed blocks and as the
                                                // layout to make current.
                                                BlockName = name;
                                                oLayout.LayoutName = BlockName;

                                                // Copies the template's page setup into the new
                                                // layout when one was found in the active drawing.
                                                if (oPlotSettingsId != Autodesk.AutoCAD.DatabaseServices.ObjectId.Null)
                                                {
                                                    using (Autodesk.AutoCAD.DatabaseServices.PlotSettings oPlotSetting = (Autodesk.AutoCAD.DatabaseServices.PlotSettings)oPlotSettingsId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead))
                                                    {
                                                        oLayout.CopyFrom(oPlotSetting);
                                                    }
                                                }



                                                // Each new layout gets its own paper-space block
                                                // table record; it is later passed to
                                                // AddToLayoutDictionary to tie it to the layout.
                                                Autodesk.AutoCAD.DatabaseServices.BlockTableRecord pspace = new Autodesk.AutoCAD.DatabaseServices.BlockTableRecord();
                                                pspace.Name = Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.PaperSpace;
                                                // The PaperSpace block is added to the block table record collection of the block table. 
                                                Autodesk.AutoCAD.DatabaseServices.ObjectId psBlockId = oBT.Add(pspace);

                                                // The viewport is sized to the block's extents with
                                                // its centre at (width/2, height/2), so its
                                                // lower-left corner sits at the paper origin.
                                                // ViewTarget at the block's centre and ViewHeight
                                                // equal to the block height show the block at 1:1.
                                                Autodesk.AutoCAD.DatabaseServices.Viewport testvp = new Autodesk.AutoCAD.DatabaseServices.Viewport();
                                                // Set whatever viewport properties here
                                                testvp.CenterPoint = new Autodesk.AutoCAD.Geometry.Point3d((width / 2), (height / 2), 0);
                                                testvp.Height = height;
                                                testvp.Width = width;
                                                testvp.Layer = "0";
                                                testvp.CustomScale = 1;
                                                testvp.StandardScale = Autodesk.AutoCAD.DatabaseServices.StandardScaleType.Scale1To1;

                                                testvp.ViewDirection = new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1);
                                                testvp.ViewHeight = height;
                                                testvp.ViewTarget = center;

                                                pspace.AppendEntity(testvp);
                                                tx.AddNewlyCreatedDBObject(testvp, true);


                                                // A second viewport is created with the same
                                                // placement, size, view and scale as the first.
                                                Autodesk.AutoCAD.DatabaseServices.Viewport testvp2 = new Autodesk.AutoCAD.DatabaseServices.Viewport();
                                                // Set whatever viewport properties here
                                                testvp2.CenterPoint = new Autodesk.AutoCAD.Geometry.Point3d((width / 2), (height / 2), 0);
                                                testvp2.Height = height;
                                                testvp2.Width = width;
                                                testvp2.Layer = "0";
                                                testvp2.CustomScale = 1;
                                                testvp2.StandardScale = Autodesk.AutoCAD.DatabaseServices.StandardScaleType.Scale1To1;

                                                testvp2.ViewDirection = new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1);
                                                testvp2.ViewHeight = height;
                                                testvp2.ViewTarget = center;

                                                pspace.AppendEntity(testvp2);
                                                tx.AddNewlyCreatedDBObject(testvp2, true);

                                                // The paper-space record is registered with the
                                                // transaction only after both viewports have been
                                                // appended to it.
                                                tx.AddNewlyCreatedDBObject(pspace, true);

                                                // Links the new layout to its paper-space block in
                                                // the active database's layout dictionary; the
                                                // viewports are then closed and disposed, and the
                                                // layout is closed with CloseAndPage.
                                                oLayout.AddToLayoutDictionary(ToolMain.mInitialize._db, psBlockId);

                                                testvp2.Close();
                                                testvp2.Dispose();
                                                testvp.Close();
                                                testvp.Dispose();

                                                oLayout.CloseAndPage(false);
                                                oLayout.Dispose();

                                                // Remembered so the last successfully created layout
                                                // can be made current at the end.
                                                strLayoutAct = BlockName;
                                                #endregion
                                            }
                                            catch
                                            {
                                            }

                                            // Both are closed here, after the try, so they are
                                            // released even when the insert or the layout creation
                                            // threw.
                                            oBTR1.Close();
                                            oBT.Close();

                                            // A nested transaction renames each block table record
                                            // missing from the pre-insert list, including the
                                            // block just inserted from the file. Layout blocks,
                                            // external references, overlays and proxies are
                                            // skipped. The new name is the layout name plus the
                                            // record's 1-based position in the table, e.g.
                                            // "PLAN_12" for the twelfth record; a record that
                                            // cannot be opened or renamed is skipped.
                                            using (Autodesk.AutoCAD.DatabaseServices.Transaction tx1 = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
                                            {
                                                int BlockCount = 0;
                                                Autodesk.AutoCAD.DatabaseServices.BlockTable oBT1 = (Autodesk.AutoCAD.DatabaseServices.BlockTable)tx1.GetObject(ToolMain.mInitialize._db.BlockTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                                                foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId objId1 in oBT1)
                                                {
                                                    BlockCount++;

                                                    try
                                                    {
                                                        Autodesk.AutoCAD.DatabaseServices.BlockTableRecord oBTR = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)objId1.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                                                        if (!liBlocks.Contains(oBTR.Name) && !oBTR.IsLayout && !oBTR.IsFromExternalReference && !oBTR.IsFromOverlayReference && !oBTR.IsAProxy)
                                                        {
                                                            oBTR.Name = BlockName + "_" + BlockCount.ToString();
                                                        }
                                                        oBTR.Close();
                                                    }
                                                    catch { }
                                                }
                                                oBT1.Close();
                                                tx1.Commit();
                                            }


                                        }
                                    }
                                }

                                #region Schrift
                                // Process all fonts
                                Autodesk.AutoCAD.DatabaseServices.TextStyleTable fonttbl =
                                    (Autodesk.AutoCAD.DatabaseServices.TextStyleTable)tx.GetObject(ToolMain.mInitialize._db.TextStyleTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);

                                // Every text style in the active drawing, not only those brought
                                // in by the files, gets its font file set to arial.ttf.
                                foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId fontid in fonttbl)
                                {
                                    Autodesk.AutoCAD.DatabaseServices.TextStyleTableRecord fontrec =
                                        (Autodesk.AutoCAD.DatabaseServices.TextStyleTableRecord)fontid.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                                    fontrec.FileName = "arial.ttf";
                                    fontrec.Close();
                                }
                                fonttbl.Close();
                                #endregion



                                // Switches to the last created layout; when no layout was created
                                // the current layout is left unchanged.
                                if (strLayoutAct != "")
                                {
                                    Autodesk.AutoCAD.DatabaseServices.LayoutManager
                                    lMgr = Autodesk.AutoCAD.DatabaseServices.LayoutManager.Current;
                                    lMgr.CurrentLayout = strLayoutAct;
                                }

                            }
                        }
                        catch
                        {
                        }
                        // Committed even after a swallowed exception, which keeps whatever changes
                        // were made before it.
                        tx.Commit();
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Adds an AttributeReference to blockRef for each non-constant attribute definition in its
        /// block definition, placed by the reference's block transform. The definition is looked up
        /// by blockRef.Name in the active database's block table. New references are registered
        /// through the transaction manager passed in, so a transaction must be active on it when
        /// this is called.
        /// </summary>
        private static void addBlockAttributes(Autodesk.AutoCAD.DatabaseServices.BlockReference blockRef,
            Autodesk.AutoCAD.DatabaseServices.TransactionManager CurrentTransaction)
        {
            Autodesk.AutoCAD.DatabaseServices.BlockTable BlkTbl;

            BlkTbl = (Autodesk.AutoCAD.DatabaseServices.BlockTable)ToolMain.mInitialize._db.BlockTableId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
            // The block table is closed as soon as the definition is open; the definition stays
            // open for reading until the loop ends.
            Autodesk.AutoCAD.DatabaseServices.BlockTableRecord BlkTblRec = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)BlkTbl[blockRef.Name].Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
            BlkTbl.Close();
            Autodesk.AutoCAD.Geometry.Matrix3d mat = blockRef.BlockTransform;

            foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId id in BlkTblRec)
            {
                Autodesk.AutoCAD.DatabaseServices.DBObject obj = id.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);

                // Exact type comparison, so only objects whose runtime type is AttributeDefinition
                // itself are handled.
                if (typeof(Autodesk.AutoCAD.DatabaseServices.AttributeDefinition) == obj.GetType())
                {
                    Autodesk.AutoCAD.DatabaseServices.AttributeDefinition attDef = (Autodesk.AutoCAD.DatabaseServices.AttributeDefinition)obj;

                    // Constant attributes are skipped because their value is fixed in the block
                    // definition and needs no reference.
                    if (!attDef.Constant)
                    {
                        // Create a new AttributeReference 
                        Autodesk.AutoCAD.DatabaseServices.AttributeReference attRef = new Autodesk.AutoCAD.DatabaseServices.AttributeReference();

                        // SetAttributeFromBlock copies the definition's properties under the block
                        // transform, and the position is then set to the definition's position
                        // mapped by the same matrix; e.g. a definition at (10,0) in a reference at
                        // the origin rotated 90 degrees lands at (0,10).
                        attRef.SetAttributeFromBlock(attDef, blockRef.BlockTransform);

                        attRef.Position = attDef.Position.TransformBy(mat);

                        // Add the AttributeReference to the BlockReference 
                        blockRef.AttributeCollection.AppendAttribute(attRef);
                        CurrentTransaction.AddNewlyCreatedDBObject(attRef, true);
                    }
                }
                // Each entity is closed after inspection, whether or not it was an attribute
                // definition.
                obj.Close();
            }

            BlkTblRec.Close();
        }
        


        /// <summary>
        /// Returns the block table record of the current space opened with the requested mode:
        /// model space when TileMode is on, paper space otherwise. The caller owns the returned
        /// record and must close it. If anything throws, the exception is swallowed and null is
        /// returned, and the block table, if it was opened, is closed in finally.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.BlockTableRecord GetCurrentSpace(Autodesk.AutoCAD.DatabaseServices.OpenMode _om)
        {
            Autodesk.AutoCAD.DatabaseServices.BlockTable BlkTbl = null;
            Autodesk.AutoCAD.DatabaseServices.BlockTableRecord BlkTblRec = null;
            try
            {

                BlkTbl = (Autodesk.AutoCAD.DatabaseServices.BlockTable)ToolMain.mInitialize._db.BlockTableId.Open(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                // TileMode true means the Model tab is active, so model space is the current
                // space.
                if (ToolMain.mInitialize._db.TileMode)
                {
                    BlkTblRec = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)BlkTbl[Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.ModelSpace].Open(_om);
                }
                else
                {
                    BlkTblRec = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)BlkTbl[Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.PaperSpace].Open(_om);
                }
            }
            catch { }
            finally
            {
                if (BlkTbl != null)
                { BlkTbl.Close(); }
            }
            return BlkTblRec;
        }
        
        
        /// <summary>
        /// Highlights one segment of a picked lightweight polyline: the user chooses the polyline,
        /// then a segment number, and the matching edge subentity is highlighted on screen. The
        /// transaction is used only for reading and is not committed.
        /// </summary>
        public static void HighlightPolySeg_Doit()
        {
            // Get the current document and database
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Database acCurDb = acDoc.Database;

            Editor acDocEd = acDoc.Editor;

            // Ask the user to select an entity
            PromptEntityOptions PEO1 = new PromptEntityOptions("\nSelect a polyline: ");
            PEO1.SetRejectMessage("\nMust be a polyline...");
            // exactMatch true admits only Polyline itself, not classes derived from it.
            PEO1.AddAllowedClass(typeof(Autodesk.AutoCAD.DatabaseServices.Polyline), true);
            PromptEntityResult PER = acDocEd.GetEntity(PEO1);

            if (PER.Status != PromptStatus.OK)
                return;


            // Start the transaction
            using (Autodesk.AutoCAD.DatabaseServices.Transaction acTr = acCurDb.TransactionManager.StartTransaction())
            {
                Autodesk.AutoCAD.DatabaseServices.Polyline acPline = acTr.GetObject(PER.ObjectId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.Polyline;

                // Segment count: an open polyline has one segment fewer than vertices, a closed
                // one as many; e.g. 4 vertices give 3 segments when open and 4 when closed.
                int nMaxValue = acPline.NumberOfVertices;
                if (!acPline.Closed)
                {
                    nMaxValue = nMaxValue - 1;
                }


                // Ask for the segment index
                PromptIntegerOptions PIO = new PromptIntegerOptions("\nEnter segment id [1-" + nMaxValue.ToString() + "] :");
                // The limits restrict input to 1 through the segment count, so the prompt itself
                // rejects out-of-range values.
                PIO.LowerLimit = 1;
                PIO.UpperLimit = nMaxValue;


                PromptIntegerResult PIR = acDocEd.GetInteger(PIO);

                if (PIR.Status != PromptStatus.OK)
                    return;

                // The entered number is used unchanged as the edge index of the subentity path
                // built from the polyline's id.
                Autodesk.AutoCAD.DatabaseServices.FullSubentityPath fullPath = new Autodesk.AutoCAD.DatabaseServices.FullSubentityPath(
                                                                new Autodesk.AutoCAD.DatabaseServices.ObjectId[] { 
                                                                    acPline.Id}, 
                                                                new Autodesk.AutoCAD.DatabaseServices.SubentityId(Autodesk.AutoCAD.DatabaseServices.SubentityType.Edge, PIR.Value)
                                                            );



                // Only the display changes; the polyline was opened for read and is not modified.
                acPline.Highlight(fullPath, true);

            }

        }

    }
}
