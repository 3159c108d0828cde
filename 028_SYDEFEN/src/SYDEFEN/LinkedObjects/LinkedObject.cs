/*
 * Links drawing entities to positions (GenericGaebItem) by writing link data into the entities'
 * extended data (xdata), removes those links again, and exports all entities linked to one
 * position as a block or as a separate DWG file. The static methods are the entry points: they
 * prompt the user, collect object IDs and then create one LinkedObject per entity. Each instance
 * method opens that entity in its own document lock and transaction. Two xdata applications are
 * used: CIVILPLUSGEABEXTENSION holds plain position IDs, and CIVILPLUS holds one brace-delimited
 * group of text values per position, which is found again by its OZ. Position quantities are
 * recalculated through EntityHelpers after links are added and before links are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using System.Windows.Media;
using System.Windows;
using System.Windows.Forms;
using GEABreader.BindingModel;
using AcObjectExtensions;
using SYDEFEN.Palette;
using SYDEFEN.ToolMain;
using System.IO;
using SYDEFEN.Utilities;

namespace SYDEFEN.LinkedObjects
{
    /// <summary>
    /// logisch verknüpftes (linked) Objekt mit prüfung auf mögliche verlinkung zu Leistungsverzeichnis
    /// </summary>
    public class LinkedObject
    {

        #region statischer Aufruf
        /// <summary>
        /// Entry point for the export dialog. A position as first item gets the single dialog with
        /// default names. Otherwise the multi dialog exports every position in the list.
        /// </summary>
        public static void CreateThemePlanDialogHandler(List<GenericGaebItem> _GaebItem) {

            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor tEditor = tDoc.Editor;

            #region Vorkehrungen für erneuten Aufruf des Dialogs
            // The default names are built from the first item, so the list must hold at least one
            // item; with an empty list this index throws.
            string tDWGname = _GaebItem[0].RNoPartComplete;
            string tCurName = (string)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("DWGNAME");
            string tCurPfad = (string)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("DWGPREFIX");
            // A backslash is added only if DWGPREFIX lacks one, so folder and file name join
            // correctly.
            tCurPfad += tCurPfad.EndsWith("\\") ? "" : "\\";
            // The extension check ignores case; a name without .dwg is kept whole.
            if (tCurName.ToUpper().EndsWith(".DWG"))
                tCurName = tCurName.Substring(0,tCurName.Length - 4);
            // The default file path is the drawing's folder, its name without .dwg, an underscore
            // and the OZ: a drawing Site.dwg in folder D with OZ 01.02 gives D\Site_01.02.dwg.
            tCurName = tCurPfad + tCurName + "_" + tDWGname + ".dwg";


            UI_ExportThemenplan tUIxThP;
            List<string> tBlocks;
            using (Transaction tTransaction = tDB.TransactionManager.StartTransaction())
            {
                // Existing block names are read once and handed to the dialog; this transaction
                // only reads and is disposed without commit.
                tBlocks = tDB.dtGetBlockNames(tTransaction, false);
            }

            #endregion

            #region Multi Dialog
            // Only the first item's level is checked: if it is a position, only that first item is
            // exported, even when the list holds more.
            if (_GaebItem[0].Level == GenericGaebItem.LevelType.Position)
            {// Multi LVPos Dialogfenster
                // Single dialog, given the OZ as default block name, the default file path and the
                // existing block names.
                tUIxThP = new UI_ExportThemenplan(tDWGname, tCurName, tBlocks);
                if (tUIxThP.ShowDialog() == DialogResult.OK)
                {
                    if (tUIxThP.Export == UI_ExportThemenplan.ExportTarget.Drawing)
                        tDWGname = tUIxThP.Filename;
                    else
                        tDWGname = tUIxThP.Blockname;
                }
                else
                    return;
                List<string> Blocknames = new List<string>();
                // A block export passes the chosen block name and a drawing export passes the
                // chosen file path; if the block name is already taken,
                // CreateThemePlanForLVPosition falls back to the OZ.
                Blocknames.Add(CreateThemePlanForLVPosition(
                    _GaebItem[0], 
                    (tUIxThP.Export == UI_ExportThemenplan.ExportTarget.Block), 
                    (tUIxThP.Export == UI_ExportThemenplan.ExportTarget.Block) ? tUIxThP.Blockname : tUIxThP.Filename,
                    tUIxThP.ExportData, 
                    tUIxThP.ExportLayer, 
                    tUIxThP.ColorLayerLV, 
                    tUIxThP.ExportObject));
            }
            else {// Multi Leistungspostion Dialogfenster

                // The multi dialog supplies the handling options and a block name; file names are
                // derived per position from the OZ through <AUTO>.
                tUIxThP = new UI_ExportThemenplan(true);
                if (tUIxThP.ShowDialog() == DialogResult.OK)
                {
                    List<string> Blocknames = new List<string>();
                    foreach (GenericGaebItem tGaebLV in _GaebItem)
                    {
                        // Items whose level is not Position are skipped.
                        if (tGaebLV.Level == GenericGaebItem.LevelType.Position)
                        {
                            // In the multi dialog all items get the same block name; once it is
                            // taken, the next items are named after their OZ, as drawings are.
                            Blocknames.Add(CreateThemePlanForLVPosition(
                                tGaebLV, 
                                (tUIxThP.Export == UI_ExportThemenplan.ExportTarget.Block),
                                (tUIxThP.Export == UI_ExportThemenplan.ExportTarget.Block) ? tUIxThP.Blockname : "<AUTO>", 
                                tUIxThP.ExportData,
                                 tUIxThP.ExportLayer,
                                 tUIxThP.ColorLayerLV,
                                 tUIxThP.ExportObject));
                        }

                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Exports all entities linked to one position by cloning them into a new block definition,
        /// named after the target or the OZ. It then either inserts a reference to that definition
        /// into the space that owned the originals, or writes the definition to a DWG file. Returns
        /// the block name or file path used, or an empty string when no entity is linked. The
        /// handling options decide whether originals are erased or stripped of their link data, and
        /// whether the clones go onto OZ-prefixed layers.
        /// </summary>
        public static string CreateThemePlanForLVPosition(
            GenericGaebItem _GaebItem,
            bool _CreateBlockInDrawing,
            string _TargetName,
            UI_ExportThemenplan.ExportDataHandling _eDataHandling,
            UI_ExportThemenplan.ExportLayerHandling _eLayerHandling,
            bool _eLayerColorByLV,
            UI_ExportThemenplan.ExportObjectHandling _eObjectHandling) {
            // Stays empty when nothing is linked, and callers receive it as the result.
            string ret = "";

            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            // The active document must already be registered in pInitialize._GeabDocs; its XmlFile
            // is stored in an exported file.
            mDocument tmDoc = pInitialize._GeabDocs[tDoc];
            Editor tEditor = tDoc.Editor;

            List<ObjectId> tLVobjIDs = EntityHelpers.GetLinkedObjectToLvIDs(tDB, _GaebItem);
            // Without linked entities, no lock or transaction is opened and nothing is created.
            if (tLVobjIDs.Count > 0){
                using (DocumentLock tLock = tDoc.LockDocument()) {
                    using (Transaction tTransaction = tDB.TransactionManager.StartTransaction()) {
                        ObjectId BlockRecordID = ObjectId.Null;
                        // The OZ serves as the layer prefix, the fallback block name, the layer of
                        // the inserted reference and part of automatic file names.
                        string tColorLayerName = _GaebItem.RNoPartComplete;

                        List<Entity> ExportObjects = new List<Entity>();

                        foreach (ObjectId tLVobjID in tLVobjIDs)
                        {
                            #region Farbe bestimmen
                            // The position's highlight colour replaces the default constant;
                            // Convert.ToInt16 throws when the value cannot be converted to a
                            // short.
                            short tColorLayer = Constants.EntityHighlightColor;
                            tColorLayer = System.Convert.ToInt16( _GaebItem.HighlightColor);

                            #endregion

                            // Erased entities are not opened (third argument), while entities on
                            // locked layers are (last argument).
                            Entity tBLOBJ = (Entity)tTransaction.GetObject(tLVobjID, OpenMode.ForRead, false, true);
                            // The clone is not in the database, and only the clone is changed for
                            // the export, so the original keeps its layer and colour.
                            Entity tClonedBLOBJ = (Entity)tBLOBJ.Clone();
                            
                            // Each pass overwrites this, so the owner of the last entity decides
                            // where the block reference is inserted.
                            BlockRecordID = tBLOBJ.OwnerId;
                            #region Filter EEDs und Layer
                            if (_eLayerHandling == UI_ExportThemenplan.ExportLayerHandling.NameLV)
                            {
                                string tLayerName = tBLOBJ.Layer;
                                // For example, OZ 01.02 and layer Wall give the layer 01.02_Wall.
                                string tHL_LayerName = _GaebItem.RNoPartComplete + "_" + tLayerName;

                                // The source layer's linetype and colour are read first, because
                                // the prefixed layer is created from them.
                                LayerTableRecord tLayerTableRecord = tDB.dtGetLayerTableRecord(tTransaction, tLayerName);
                                ObjectId tLinetype = tLayerTableRecord.LinetypeObjectId;
                                Autodesk.AutoCAD.Colors.Color tOriCol = tLayerTableRecord.Color;
                                tLayerTableRecord.Close();

                                // Creates the layer if it is missing, with either the position
                                // colour or the source layer's colour, and keeps the source
                                // linetype.
                                ObjectId tColLayerID = tDB.dtGetLayerTableRecord(tTransaction, tHL_LayerName, true, (_eLayerColorByLV) ? tColorLayer.dtConvertToAcColor() : tOriCol, tLinetype);
                                tClonedBLOBJ.LayerId = tColLayerID;

                                // Colour index 256 is ByLayer, so the clone shows the colour of
                                // its new layer.
                                tClonedBLOBJ.ColorIndex = 256;
                            }

                            // This strips link data only from the clones; the originals keep their
                            // links.
                            if (_eDataHandling == UI_ExportThemenplan.ExportDataHandling.DeleteGaebExports)
                            {
                                tClonedBLOBJ.dtEraseEEDs("CIVILPLUSGEABEXTENSION");
                                tClonedBLOBJ.dtEraseEEDs("CIVILPLUS");
                            }
                            // Erasing the original takes precedence; an erased original is not
                            // separately stripped of its xdata.
                            if (_eObjectHandling == UI_ExportThemenplan.ExportObjectHandling.Delete)
                            {
                                // The original is upgraded to write only when it is changed; the
                                // erasure stays part of this transaction until a commit.
                                tBLOBJ.UpgradeOpen();
                                tBLOBJ.Erase(true);
                            }
                            else if (_eDataHandling == UI_ExportThemenplan.ExportDataHandling.DeleteGaebOriginals)
                            {
                                tBLOBJ.UpgradeOpen();
                                tBLOBJ.dtEraseEEDs("CIVILPLUSGEABEXTENSION");
                                tBLOBJ.dtEraseEEDs("CIVILPLUS");
                            }
                            #endregion
                            tBLOBJ.Close();

                            ExportObjects.Add(tClonedBLOBJ);
                        }

                        #region BlockName bestimmen und ggf anpassen
                        string tBlockName = _TargetName;
                        // An automatic or taken name, or any export to a file, uses the OZ as the
                        // block name. A number is added until the name is free, for example "01.02",
                        // then "01.02(1)", "01.02(2)".
                        if (_TargetName.ToUpper() == "<AUTO>" || !_CreateBlockInDrawing || tDB.dtBlockExist(tEditor, _TargetName, false))
                        {//im vorhinein checken ob name besetzt ist OR ob in Drawing geschrieben werden soll
                            // tColorLayerName holds the OZ, so the counter below probes names
                            // starting from the bare OZ on every call.
                            tBlockName = tColorLayerName;
                            int nameCounter = 0;
                            while (tDB.dtBlockExist(tEditor, tBlockName, false))
                            {
                                nameCounter += 1;
                                tBlockName = tColorLayerName + "(" + nameCounter.ToString() + ")";
                            }

                        }
                        // For a block export this is the result; a file export replaces it with
                        // the file path below.
                        ret = tBlockName;
                        #endregion
                        //neuen Block erstellen
                        ObjectId BtrId = tDB.dtAddNamedBlock(tTransaction, tBlockName, ExportObjects, new Point3d(0, 0, 0));
                  
                        // In the block target, the new definition is referenced once at the
                        // origin, which is also the definition's base point.
                        if(_CreateBlockInDrawing)
                        {

                            // The layer named after the OZ is created if missing and carries the
                            // block reference.
                            ObjectId tLayerBlockID = tDB.dtGetLayerTableRecord(tTransaction, tColorLayerName, true);
                            BlockReference newBlRef = new BlockReference(new Point3d(0, 0, 0), BtrId);
                            newBlRef.LayerId = tLayerBlockID;

                            // The reference goes into the block table record that owned the last
                            // exported entity, for example model space or a layout.
                            BlockTableRecord tBlockTrans = (BlockTableRecord)tTransaction.GetObject(BlockRecordID, OpenMode.ForWrite);
                            tBlockTrans.dtAppendEntity(tTransaction, newBlRef);
                            tBlockTrans.Close();
                            // The block branch commits only here, so erasures, xdata changes, new
                            // layers and the definition are kept together.
                            tTransaction.Commit();
                        }
                        else {
                            #region Name des neuen Blocks anpassen
                            // A target other than <AUTO> is taken as the full file path chosen in
                            // the drawing dialog.
                            string tBlockAccessName = _TargetName;
                            if (_TargetName.ToUpper() == "<AUTO>")
                            {
                                tBlockAccessName = (string)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("DWGNAME");
                                string cPfad = (string)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("DWGPREFIX");
                                cPfad += cPfad.EndsWith("\\") ? "" : "\\";
                                if (tBlockAccessName.ToUpper().EndsWith(".DWG"))
                                    tBlockAccessName = tBlockAccessName.Substring(0, tBlockAccessName.Length - 4);
                                // This follows the same pattern as the dialog's default name but
                                // uses this position's OZ, so each position in the multi export
                                // gets its own file.
                                tBlockAccessName = cPfad + tBlockAccessName + "_" + tColorLayerName + ".dwg";
                            }
                            #endregion
                            #region Speichern und löschen
                            ret = tBlockAccessName;
                            bool noerror = true;
                            // An existing file is replaced; if it cannot be deleted, nothing is
                            // written and an alert is shown.
                            if (System.IO.File.Exists(ret))
                            {
                                try
                                {
                                    System.IO.File.Delete(ret);
                                }
                                catch
                                {
                                    noerror = false;
                                }
                            }
                            if (noerror)
                            {
                                try
                                {
                                    // Wblock copies the block definition into a new database. The
                                    // following steps register the application, store the
                                    // document's XmlFile as a custom drawing property, and save in
                                    // the AC1024 DWG format.
                                    Database ADBobject = tDB.Wblock(BtrId);
                                    LinkLVHelpers.RegAppInDocument(ADBobject);
                                    ADBobject.dtSetCostumProperties("CIVLIPLUS-LEISTUNGSVERZEICHNIS", tmDoc.XmlFile, true);
                                    ADBobject.SaveAs(ret, Autodesk.AutoCAD.DatabaseServices.DwgVersion.AC1024);
                                    ADBobject.CloseInput(true);
                                    ADBobject.Dispose();
                                }
                                catch 
                                {
                                    noerror = false;
                                }
                            }
                            // On error the transaction is disposed without commit, so the block
                            // definition, new layers and any erasures or xdata removals of
                            // originals are rolled back.
                            if(!noerror)
                                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("Beim Speichern ist ein Fehler aufgetreten!\n" + ret);
                            else if (_eDataHandling == UI_ExportThemenplan.ExportDataHandling.DeleteGaebOriginals || _eObjectHandling == UI_ExportThemenplan.ExportObjectHandling.Delete)
                            {//Bock wieder löschen
                                // Only when originals were erased or stripped is the temporary
                                // block definition erased and the transaction committed, keeping
                                // those changes. In every other file export the transaction ends
                                // without commit, which also discards the definition and any new
                                // layers.
                                BlockTableRecord tBlRec = (BlockTableRecord)tTransaction.GetObject(BtrId, OpenMode.ForWrite);
                                tBlRec.Erase(true);
                                tBlRec.Close();
                                tTransaction.Commit();
                            }
                            #endregion
                        }

                    }
                }
            }
            // Returns the block name, the file path, or an empty string when no entity was linked.
            return ret;
        }
        /// <summary>
        /// Lets the user pick entities whose type fits the position's unit, links each one to the
        /// position and updates the quantity; returns true only if at least one entity was
        /// selected.
        /// </summary>
        public static bool AddLinkedObjectToLVPosition(GenericGaebItem _GaebItem, bool _SSGET) {

            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor tEditor = tDoc.Editor;

            ObjectIdCollection tObjectIds = new ObjectIdCollection();
            // The first list limits the selection. The list built with false is passed on as the
            // set of types that need no factor, so entities outside it are asked for a factor
            // later.
            List<Type> tAllowedClassesUnitFitting = UnitToEntity.GetEntityTypesToUnit(_GaebItem.Unit);
            List<Type> tAllowedClassesNOUnitFitting = UnitToEntity.GetEntityTypesToUnit(_GaebItem.Unit,false);

            #region Auswählen der Objekte und Mengen bestimmen
            // Repeats while the selection is empty; Cancel, Error, None or Other ends the loop
            // with nothing selected.
            while (tObjectIds.Count == 0)
            {
                PromptSelectionResult tSelection = tEditor.dtSelectObjects(tAllowedClassesUnitFitting, "\nObjekte zur Leistungsposition wählen: ", true);
                if (tSelection.Status == PromptStatus.Cancel || tSelection.Status == PromptStatus.Error
                    || tSelection.Status == PromptStatus.None || tSelection.Status == PromptStatus.Other)
                    break;
                tObjectIds = tSelection.dtToObjectIdCollection();
            }
            #endregion

            if (tObjectIds.Count > 0)
            {
                foreach (ObjectId tId in tObjectIds)
                {
                    // Each entity gets its own LinkedObject and its own committed transaction, and
                    // the user may be prompted for a factor per entity.
                    LinkedObject tADDLinkedObject = new LinkedObject(tId);
                    tADDLinkedObject.AddLeistungsverzeichnisId(_GaebItem, tAllowedClassesNOUnitFitting);
                }
                if (tObjectIds.Count > 0)
                    EntityHelpers.SetItemCountAndMeasure(tDB,_GaebItem, tObjectIds, true);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Removes the links of the user-chosen entities to all given positions, recalculating each
        /// position's quantity first.
        /// </summary>
        public static void RemoveLinkedObjectFromLVPosition(List<GenericGaebItem> _ToRemoveGaebItems)
        {

            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor tEditor = tDoc.Editor;


            #region Vorbereiten des SSGET
            // All entities linked to any of the positions are the candidates, and the user's
            // selection is then cut down to them.
            List<ObjectId> tObjectsToRemove = EntityHelpers.GetLinkedObjectToLvIDs(tDB, _ToRemoveGaebItems);
            tObjectsToRemove = SelectLinkedEntityToLVs(tObjectsToRemove);

            #endregion

            #region Um die Menge neu zu Berechnen
            foreach (GenericGaebItem tGaebPos in _ToRemoveGaebItems)
            {
                // This runs while the entities still carry their link data, before
                // RemoveLeistungsverzeichnisId below deletes it.
                EntityHelpers.SetItemCountAndMeasure(tDB, tGaebPos, false, tObjectsToRemove.dtToObjectIdCollection());
            }
            #endregion
            foreach (ObjectId tId in tObjectsToRemove)
            {
                LinkedObject tRemoveLinkedObject = new LinkedObject(tId);
                // Removes both the plain IDs and the OZ data groups of all given positions from
                // this entity.
                tRemoveLinkedObject.RemoveLeistungsverzeichnisId(_ToRemoveGaebItems);
            }

        }

        /// <summary>
        /// This variant works by plain IDs: it removes only the ID entries in
        /// CIVILPLUSGEABEXTENSION and touches neither the OZ data groups nor the quantities.
        /// </summary>
        public static void RemoveLinkedObjectFromLVPosition(List<string> _ToRemoveIDs)
        {
            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor tEditor = tDoc.Editor;


            #region Vorbereiten des SSGET
            List<ObjectId> tObjectsToRemove = EntityHelpers.GetLinkedObjectToLvIDs(tDB, _ToRemoveIDs);
            tObjectsToRemove = SelectLinkedEntityToLVs(tObjectsToRemove);
            #endregion

            foreach (ObjectId tId in tObjectsToRemove)
            {
                LinkedObject tRemoveLinkedObject = new LinkedObject(tId);
                tRemoveLinkedObject.RemoveLeistungsverzeichnisId(_ToRemoveIDs);
            }
        }

        #endregion
        #region Konstruktoren
        /// <summary>
        /// Mit Entity ID zur Weiteren Bearbeitung
        /// </summary>
        public LinkedObject(ObjectId _CurrentEntityId)
        {
            _BaseEntityId = _CurrentEntityId;
        }

        public LinkedObject(ObjectId _CurrentEntityId, string _LVID)
        {
            _BaseEntityId = _CurrentEntityId;
        }
        
        #endregion
        #region PRIVATE DEFINITIONEN
        /// <summary>
        /// The entity that every instance method opens in its own transaction; it is set only in
        /// the constructors.
        /// </summary>
        ObjectId _BaseEntityId;
        
        /// <summary>
        /// Private Definitionen sollen den Zugriff auf dieKlasse public steuern - Plugin nutzt lediglich die statischen Methoden
        /// </summary>
        #region GROUPS AND MEMEBERS - 
        #region Methods - methoden
        /// <summary>
        /// Fügt der ENTITY die aufrufende LV_ID hinzu
        /// </summary>
        /// <param name="_ToAddLvID"></param>
        public void AddLeistungsverzeichnisId(string _ToAddLvID)
        {
            // Adds the ID as a string value (code 1000) under CIVILPLUSGEABEXTENSION, creating
            // that application entry if it is missing. An ID already present is not added again,
            // and no OZ data group is written.
            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            using (DocumentLock tLock = tDoc.LockDocument())
            {
                using (Transaction tTransaction = tDB.TransactionManager.StartTransaction())
                {
                    // The entity's whole xdata is read into a dictionary keyed by application
                    // name, changed in memory and written back in one call.
                    Entity tBLOBJ = (Entity)tTransaction.GetObject(_BaseEntityId, OpenMode.ForRead, false, true);
                    Dictionary<string, List<TypedValue>> tEEDs = tBLOBJ.dtGetEEDs();
                    TypedValue tEED = new TypedValue(1000,_ToAddLvID);
                    if (tEEDs.ContainsKey("CIVILPLUSGEABEXTENSION"))
                    {
                        if (!tEEDs["CIVILPLUSGEABEXTENSION"].Contains(tEED))
                        {
                            tEEDs["CIVILPLUSGEABEXTENSION"].Add(tEED);
                        }
                    }
                    else
                    {
                        tEEDs.Add("CIVILPLUSGEABEXTENSION", new List<TypedValue> { (tEED) });
                    }
                    // Write access is requested only now, after reading, because setting xdata
                    // needs it.
                    tBLOBJ.UpgradeOpen();
                    tBLOBJ.dtSetEEDs(tEEDs);

                    tBLOBJ.Close();
                    tTransaction.Commit();
                }
            }
        }
        /// <summary>
        /// Fügt der ENTITY die aufrufende LV_ID hinzu und Schreibt Behandelte Informationen in die Entity
        /// </summary>
        /// <param name="_GaebItem"></param>
        /// <param name="_allowedClassesWithoutFactorTolerance"></param>
        public void AddLeistungsverzeichnisId(GenericGaebItem _GaebItem,List<Type> _allowedClassesWithoutFactorTolerance)
        {
            // Links the entity to the position and stores its quantity data: the ID goes under
            // CIVILPLUSGEABEXTENSION and a group of text values under CIVILPLUS, replacing any
            // earlier group with the same OZ.
            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor tEditor = tDoc.Editor;

            using (DocumentLock tLock = tDoc.LockDocument())
            {
                using (Transaction tTransaction = tDB.TransactionManager.StartTransaction())
                {
                    Entity tBLOBJ = (Entity)tTransaction.GetObject(_BaseEntityId, OpenMode.ForRead, false, true);

                    #region Unit Multi dialogs
                    double tUnitDimFactor = 1.0;

                    // Types outside the no-factor list cannot give the quantity directly, so the
                    // entity is shown to the user and a factor is asked for.
                    if (!_allowedClassesWithoutFactorTolerance.Contains(tBLOBJ.GetType()))
                    {//min eine Dimension muss angebonden sein sonst suche Faktor!
                        // The zoom window is the extents grown by 20% of the diagonal on each
                        // side; for example, extents (0,0)-(10,10) give the window
                        // (-2,-2)-(12,12).
                        tEditor.dtZoomWindows(tBLOBJ.GeometricExtents.MinPoint.Add(tBLOBJ.GeometricExtents.MaxPoint.GetVectorTo(tBLOBJ.GeometricExtents.MinPoint).MultiplyBy(0.2)), tBLOBJ.GeometricExtents.MaxPoint.Add(tBLOBJ.GeometricExtents.MinPoint.GetVectorTo(tBLOBJ.GeometricExtents.MaxPoint).MultiplyBy(0.2)));
                        tBLOBJ.Highlight();
                        tEditor.WriteMessage("\nMenge kann nur durch Multiplikation mit einem Faktor ermittelt werden." );
                        PromptDoubleOptions tPromptDbl = new PromptDoubleOptions("\nFaktor für Mengenermittlung: ");
                        tPromptDbl.DefaultValue = tUnitDimFactor;
                        tPromptDbl.UseDefaultValue = true;
                        tPromptDbl.AllowNegative = false;
                        tPromptDbl.AllowZero = false;
                        // The default is 1.0 and only positive values are accepted; on any status
                        // other than OK the factor stays 1.0.
                        PromptDoubleResult tPromptRes = tEditor.GetDouble(tPromptDbl);
                        if (tPromptRes.Status == PromptStatus.OK)
                            tUnitDimFactor = tPromptRes.Value;
                        tBLOBJ.Unhighlight();
                    }
                    #endregion

                    Dictionary<string, List<TypedValue>> tEEDs = tBLOBJ.dtGetEEDs();
                    TypedValue tEED = new TypedValue(1000, _GaebItem.ID);
                    if (tEEDs.ContainsKey("CIVILPLUSGEABEXTENSION"))
                    {
                        if (!tEEDs["CIVILPLUSGEABEXTENSION"].Contains(tEED))
                        {
                            tEEDs["CIVILPLUSGEABEXTENSION"].Add(tEED);
                        }
                    }
                    else
                    {
                        tEEDs.Add("CIVILPLUSGEABEXTENSION", new List<TypedValue> { (tEED) });
                    }

                    #region Gefundene Dimensionen errechnen und erstellen
                    {
                        string tLengthString = "0";
                        {
                            // The property that yields the quantity for this unit and entity type,
                            // or null when none fits.
                            System.Reflection.PropertyInfo tLengthProp = UnitToEntity.GetPropertyToEntityUnit(_GaebItem.Unit, tBLOBJ.GetType());
                            {
                                double tLength = 0;
                                #region Get Value with Dim property and convert through factor
                                if (tLengthProp != null)
                                    try
                                    {
                                        // The property value is multiplied by the factor, so a
                                        // length of 12.5 with factor 2 gives 25. If the property
                                        // is null or reading fails, the text stays "0"; otherwise
                                        // the text uses the current culture's number format.
                                        tLength = Convert.ToDouble(tLengthProp.GetValue(tBLOBJ, null)) * tUnitDimFactor;
                                        tLengthString = tLength.ToString();
                                    }
                                    catch { }
                                #endregion
                               
                                // Removing the existing group of this OZ first makes a repeated
                                // link replace the data instead of adding a second group.
                                tEEDs = RemoveOZDataByEEDs(tEEDs, _GaebItem.RNoPartComplete);
                                #region Add OZ Metrics
                                List<TypedValue> tGaebEEDList = new List<TypedValue>();
                                // Each position's data forms a group between "{" and "}" control
                                // strings, which RemoveOZDataByEEDs uses to drop a whole group.
                                tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataControlString, "{"));
                                // Split mode writes five labelled strings ending with "OZ: " plus
                                // the OZ, and stores no factor. Combined mode writes one string of
                                // label and value pairs joined by Constants.EEDsTrennzeichen,
                                // ending in separator, OZ, separator and the OZ number, which is
                                // the suffix RemoveOZDataByEEDs searches for.
                                if (Constants.GaebDataSplitted)
                                { 
                                    tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "Kurztext: " + _GaebItem.Value));
                                    tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "Einheit: " + _GaebItem.Unit));
                                    tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "EP: " + _GaebItem.PricePerUnit));
                                    tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "VALUE: " + tLengthString));
                                    tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "OZ: " + _GaebItem.RNoPartComplete));
                                }
                                else
                                    tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, 
                                        "Kurztext" + Constants.EEDsTrennzeichen + _GaebItem.Value + Constants.EEDsTrennzeichen +
                                        "Einheit" +Constants.EEDsTrennzeichen + _GaebItem.Unit + Constants.EEDsTrennzeichen +
                                        "EinheitFaktor"+Constants.EEDsTrennzeichen + tUnitDimFactor.ToString() + Constants.EEDsTrennzeichen +
                                        "EP"+Constants.EEDsTrennzeichen + _GaebItem.PricePerUnit + Constants.EEDsTrennzeichen +
                                        "Value"+Constants.EEDsTrennzeichen + tLengthString + Constants.EEDsTrennzeichen +
                                        "OZ"+Constants.EEDsTrennzeichen + _GaebItem.RNoPartComplete));
                                
                                tGaebEEDList.Add(new TypedValue((int)DxfCode.ExtendedDataControlString, "}"));
                                // Groups for several positions are appended one after another
                                // under CIVILPLUS.
                                if (tEEDs.ContainsKey("CIVILPLUS"))
                                {
                                    tEEDs["CIVILPLUS"].AddRange(tGaebEEDList);
                                }
                                else
                                {
                                    tEEDs.Add("CIVILPLUS", tGaebEEDList);
                                }
                                tBLOBJ.UpgradeOpen();
                                tBLOBJ.dtSetEEDs(tEEDs);

                                tBLOBJ.Close();
                                // Only this commit keeps the new xdata; a failure before it leaves
                                // the entity unchanged.
                                tTransaction.Commit();
                                #endregion
                            }
                        }
                    }
                    #endregion
                }
            }

        }
        /// <summary>
        /// EEDs Löschen welche die LevID verknüpfen
        /// </summary>
        /// <param name="_ToRemoveId"></param>
        public void RemoveLeistungsverzeichnisId(string _ToRemoveId)
        {
            RemoveLeistungsverzeichnisId(new List<string> { _ToRemoveId });
        }
        /// <summary>
        /// Rewrites CIVILPLUSGEABEXTENSION so it keeps only the IDs not listed for removal; the OZ
        /// data groups under CIVILPLUS stay as they are.
        /// </summary>
        public void RemoveLeistungsverzeichnisId(List<string> _ToRemoveIds)
        {
            List<string> NOremoveLeistungsverzeichnisIds = new List<string>();
            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            using (DocumentLock tLock = tDoc.LockDocument())
            {
                using (Transaction tTransaction = tDB.TransactionManager.StartTransaction())
                {
                    // Opened for write at once, since this application's xdata is erased in every
                    // case.
                    Entity tBLOBJ = (Entity)tTransaction.GetObject(_BaseEntityId, OpenMode.ForWrite, false, true);

                    Dictionary<string, List<TypedValue>> tEEDs = tBLOBJ.dtGetEEDs();
                    #region Alle Leistungsverzeichnis ID´s, die nicht zu löschen sind, bestimme und bestimme neue EEDs
                    if (tEEDs.ContainsKey("CIVILPLUSGEABEXTENSION"))
                    {
                        foreach (TypedValue tEED in tEEDs["CIVILPLUSGEABEXTENSION"])
                        {
                            // Only string values (code 1000) are kept; for example, IDs A, B and C
                            // with B to remove leave A and C.
                            if (tEED.TypeCode == 1000 && !_ToRemoveIds.Contains(tEED.Value.ToString()))
                            {
                                NOremoveLeistungsverzeichnisIds.Add(tEED.Value.ToString());
                            }
                        }
                    }
                    // The application entry is erased on the entity first, so if no ID remains the
                    // entity keeps no CIVILPLUSGEABEXTENSION data and nothing else is written.
                    tBLOBJ.dtEraseEEDs("CIVILPLUSGEABEXTENSION");
                    if (NOremoveLeistungsverzeichnisIds.Count>0)
                    {
                        // The list is rebuilt from scratch, so duplicate IDs collapse into one
                        // entry.
                        tEEDs.Remove("CIVILPLUSGEABEXTENSION");
                        foreach(string nrlv in NOremoveLeistungsverzeichnisIds)
                        {
                            TypedValue tEED = new TypedValue(1000, nrlv);
                            if (tEEDs.ContainsKey("CIVILPLUSGEABEXTENSION"))
                            {
                                if (!tEEDs["CIVILPLUSGEABEXTENSION"].Contains(tEED))
                                {
                                    tEEDs["CIVILPLUSGEABEXTENSION"].Add(tEED);
                                }
                            }
                            else
                            {
                                tEEDs.Add("CIVILPLUSGEABEXTENSION", new List<TypedValue> { (tEED) });
                            }
                        }
                        // Writes back the whole dictionary, including the other applications read
                        // above, with the reduced ID list.
                        tBLOBJ.dtSetEEDs(tEEDs);

                    }
                    #endregion
                    tBLOBJ.Close();
                    tTransaction.Commit();
                }
            }
        }

        public void RemoveLeistungsverzeichnisId(GenericGaebItem _ToRemoveGaebItem)
        {
            RemoveLeistungsverzeichnisId(new List<GenericGaebItem>{_ToRemoveGaebItem});
        }
        /// <summary>
        /// Removes the given positions from the entity in two committed steps: first the IDs
        /// through the string overload, then the OZ data groups in a second transaction.
        /// </summary>
        public void RemoveLeistungsverzeichnisId(List<GenericGaebItem> _ToRemoveGaebItems)
        {
            #region Leistungsverkezichnis IDs mit einbeziehen!
            List<string> tToRemoveLVIds = new List<string>();
            foreach (GenericGaebItem tGaebItem in _ToRemoveGaebItems)
            {
                tToRemoveLVIds.Add(tGaebItem.ID);
            }
            // This call runs and commits in its own transaction before the entity is opened again
            // below.
            RemoveLeistungsverzeichnisId(tToRemoveLVIds);

            #endregion
            #region mit OZ Metriken ARBEITEN
            List<string> tToRemoveOZnumbers = new List<string>();
            foreach (GenericGaebItem tGaebItem in _ToRemoveGaebItems)
            {
                tToRemoveOZnumbers.Add(tGaebItem.RNoPartComplete);
            }
            
            Database tDB = HostApplicationServices.WorkingDatabase;
            Document tDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            using (DocumentLock tLock = tDoc.LockDocument())
            {
                using (Transaction tTransaction = tDB.TransactionManager.StartTransaction())
                {
                    Entity tBLOBJ = (Entity)tTransaction.GetObject(_BaseEntityId, OpenMode.ForRead, false, true);

                    Dictionary<string, List<TypedValue>> tEEDs = tBLOBJ.dtGetEEDs();
                    // Without CIVILPLUS data there is nothing to remove, and the entity is not
                    // written.
                    if (tEEDs.ContainsKey("CIVILPLUS"))
                    {
                        foreach (string toRemoveOZ in tToRemoveOZnumbers)
                        {
                            // Each call drops the groups found for that OZ, changing the
                            // dictionary in place and returning it.
                            tEEDs = RemoveOZDataByEEDs(tEEDs, toRemoveOZ);
                        }
                        tBLOBJ.UpgradeOpen();
                        tBLOBJ.dtSetEEDs(tEEDs);
                        tBLOBJ.DowngradeOpen();
                    }
                    tBLOBJ.Close();
                    tTransaction.Commit();
                }
            }
            #endregion

        }


        #endregion
        #endregion

        #region private Methoden

        #region EEDs ANALYSE
        /// <summary>
        /// Removes from CIVILPLUS every brace group that contains an entry equal to the search
        /// string for the given OZ, and returns the same dictionary changed in place; without a
        /// match the dictionary is left as is.
        /// </summary>
        private Dictionary<string, List<TypedValue>> RemoveOZDataByEEDs(Dictionary<string, List<TypedValue>> _eeds, string _OZcomplete)
        {
            if (_eeds.ContainsKey("CIVILPLUS"))
            {
                // The combined-mode suffix starts with the separator, so OZ 1.2 does not match
                // data of OZ 01.2, where the character before 1.2 is 0.
                string toSearchFor = Constants.GaebDataSplitted ? "OZ: " + _OZcomplete : Constants.EEDsTrennzeichen + "OZ" + Constants.EEDsTrennzeichen + _OZcomplete;
                bool found = false;

                if (Constants.GaebDataSplitted)
                {//if OZ text is contained in EEDdata...
                    // Split mode needs an exact entry of "OZ: " plus the OZ.
                    found = _eeds["CIVILPLUS"].Contains(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "OZ: " + _OZcomplete));
                }
                else
                { //search oz text in EEDdata
                    foreach (TypedValue tTyped in _eeds["CIVILPLUS"])
                    {
                        if (tTyped.TypeCode == 1000 && tTyped.Value.ToString().EndsWith(toSearchFor))
                        {//toSearchFor is now OZ
                            // The first matching string becomes the search value, so only groups
                            // whose combined string is identical to it are removed.
                            toSearchFor = tTyped.Value.ToString();
                            found = true;
                            break;
                        }
                    }
                }

                if (found)
                {//remove part of eed list
                    List<TypedValue> newEEDs = new List<TypedValue>();
                    List<TypedValue> saveEEDparts = new List<TypedValue>();
                    // Entries are buffered per group, and at the closing brace the group is kept
                    // unless one of its entries matched.
                    bool toRemove = false;
                    foreach (TypedValue tTyped in _eeds["CIVILPLUS"])
                    {
                        if (tTyped.TypeCode == 1000 && tTyped.Value.ToString() == toSearchFor)
                            toRemove = true;

                        if (tTyped.TypeCode == 1002 && tTyped.Value.ToString() == "{")
                        {
                            // A new opening brace discards whatever was buffered, so values
                            // outside any group are not carried over.
                            saveEEDparts = new List<TypedValue>();
                            saveEEDparts.Add(tTyped);
                        }
                        else if (tTyped.TypeCode == 1002 && tTyped.Value.ToString() == "}")
                        {
                            saveEEDparts.Add(tTyped);
                            if (!toRemove)
                                newEEDs.AddRange(saveEEDparts);
                            // The flag is reset so the next group is judged only on its own
                            // entries.
                            toRemove = false;
                        }
                        else
                        {
                            saveEEDparts.Add(tTyped);
                        }

                    }
                    // The rebuilt list replaces the old one; entries after the last closing brace
                    // remain only in the buffer and are dropped.
                    _eeds["CIVILPLUS"] = newEEDs;
                }
            }
            return _eeds;
        }
        #endregion
        #region Static Methods
        /// <summary>
        /// Lets the user narrow the candidate entities: the keyword keeps all candidates, a
        /// selection keeps only the picked candidates, and any other result returns an empty list.
        /// </summary>
        private static List<ObjectId> SelectLinkedEntityToLVs(List<ObjectId> _ToRemoveObjectIds) {
            Document copyDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor cDoc = copyDoc.Editor;

            #region Vorbereiten des SSGET
            bool alItemsSelected = false;
            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nObjekt, von welchem die Verknüpfung zur Leistungsposition gelöst werden soll, wählen: ";
            pSelOpt.MessageForRemoval = "\nObjekte entfernen: ";
            // The global name is _all and the local name Alle.
            pSelOpt.Keywords.Add("_all", "Alle");
            while (!alItemsSelected)
            {
                PromptSelectionResult tSelectionResult = cDoc.GetSelection(pSelOpt);
                if (tSelectionResult.Status == PromptStatus.Keyword)
                {
                    alItemsSelected = true;
                }
                else if (tSelectionResult.Status == PromptStatus.OK)
                {
                    alItemsSelected = true;
                    ObjectIdCollection tAddedObjects = tSelectionResult.dtToObjectIdCollection();
                    List<ObjectId> tAddedObjectIds = tAddedObjects.dtToList();
                    List<ObjectId> tCorrectToRemove = new List<ObjectId>();
                    // Picked entities that are not candidates are ignored; for example, picking A,
                    // B and X with candidates A, B and C returns A and B.
                    foreach (ObjectId tObjId in tAddedObjectIds)
                        if (_ToRemoveObjectIds.Contains(tObjId))
                            tCorrectToRemove.Add(tObjId);
                    _ToRemoveObjectIds = tCorrectToRemove;
                }
                else
                {
                    alItemsSelected = true;
                    // Cancel or any other status leaves nothing to remove.
                    _ToRemoveObjectIds = new List<ObjectId>();
                }
                if (!alItemsSelected)
                    cDoc.WriteMessage("\nGewähltes Objekt ist nicht dieser LV-Position zugeordnet.\nErneut versuchen: ");
            }
            #endregion
            
            return _ToRemoveObjectIds;
        }
        #endregion
        #endregion
        #endregion
    }
}
