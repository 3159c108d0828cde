/*
 * Reads the title-block configuration and copies attribute values between the references of the
 * configured title block and the drawing's custom properties, in either direction. ToProperties
 * writes one custom property per configured attribute, named after the attribute tag, the
 * attribute handle, the block name and the block reference handle. ToBlockRefs reads those names
 * back, turns the embedded handle into an ObjectId and writes the property value into the matching
 * attribute. Both the sync methods and ConfigReadNewBlockDaten call acMain.acMain._myInit before
 * reading mInitialize._db, so that the shared database and editor are set first. The two
 * configuration helpers let the user pick a title block and edit the configuration in a modal
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PELVAVEL.PlanlistenCFG;
using PELVAVEL.PlanlistenPatterns;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

using AcExt = AcObjectExtensions;
using AcExtBDW = AcObjectExtensions._Database;
using AcMgd = Autodesk.AutoCAD.ApplicationServices.Application;

using ElroLor;
using ElroLor.ToolMain;

namespace AcPlanliste
{
    /// <summary>
    /// Static entry points working on the drawing held in mInitialize; each method opens and
    /// commits its own transaction.
    /// </summary>
    class Tool : acMain.acMain
    {
        /// <summary>
        /// Liest die Blockattribute des Planlistenkopfes 
        /// und überträgt sie in die Dokumenteneigenschaften 
        /// </summary>
        public static void ToProperties(bool _ExportToAutoCAD, bool _Batch)
        {
            // If the configuration cannot be loaded the user is told and the method returns before
            // touching the drawing.
            PlanlistenCFG pcfg = PlanlistenCFG.deserialize();
            if (pcfg == null) {
                MessageBox.Show("Die Planlisten-Konfigurationsdatei konnte nicht deserialisiert werden!");
                return;
            }

            string PlanlistenkopfBlockName = pcfg.PlankopfName;

            // Must run before the transaction below, which reads mInitialize._db.
            acMain.acMain._myInit();

            #region Planlistenkopf auswerten und in Eigenschaften schreiben lesen

            using (Transaction t = mInitialize._db.TransactionManager.StartTransaction())
            {
                BlockTableRecord plankopfBtr = AcExtBDW.dtGetBlockTableRecord(mInitialize._db, t, PlanlistenkopfBlockName);
                // Collects the references of the title-block definition, so every inserted title
                // block in the drawing is processed, not a user selection.
                ObjectIdCollection brIds = plankopfBtr.GetBlockReferenceIds(true, true);
                plankopfBtr.Close();

                foreach (ObjectId pkID in brIds)
                {
                    BlockReference pkBlock = (BlockReference)t.GetObject(pkID, OpenMode.ForRead);
                    string pkBlockName = pkBlock.Name;
                    string pkHandle = pkBlock.Handle.ToString();
                    // Tracks tags already handled for this reference only: if a reference carries
                    // two attributes with the same tag, only the first one is written to a
                    // property.
                    List<string> gelesenTags = new List<string>();

                    foreach (ObjectId attributeId in pkBlock.AttributeCollection)
                    {
                        AttributeReference ar = (AttributeReference)t.GetObject(attributeId, OpenMode.ForRead);
                        string attributeTag = ar.Tag;
                        string attributeValue = ar.TextString;
                        if (!gelesenTags.Contains(attributeTag))
                        {
                            gelesenTags.Add(attributeTag);
                            // Attributes whose tag is not listed in the configuration are skipped
                            // and produce no property.
                            if (pcfg.attributeExists(attributeTag))
                            {
                                // The name embeds the block reference handle and the attribute
                                // handle, so two title blocks with the same tag get separate
                                // properties and ToBlockRefs can find the exact attribute again.
                                string neueEigenschaft = PlanlistenKopfPattern.buildPlanlistenKopfString(
                                    attributeTag, attributeId.Handle.ToString(),
                                    pkBlockName, pkHandle);

                                AcExt.DrawingProperties.dtSetCostumProperties(mInitialize._db, neueEigenschaft, attributeValue, true);

                                ar.Close();
                            }
                        }
                    }

                    pkBlock.Close();
                }

                // Commits the transaction opened above.
                t.Commit();
            }

            #endregion
        }
        /// <summary>
        /// Liest die Dokumenteneigenschaften
        /// und aktualisiert die korrespondierenden Blockattribute des Planlistenkopfes.
        /// </summary>
        public static void ToBlockRefs(bool _ExportToAutoCAD, bool _Batch)
        {
            PlanlistenCFG pcfg = PlanlistenCFG.deserialize();
            if (pcfg == null)
            {
                MessageBox.Show("Die Planlisten-Konfigurationsdatei konnte nicht deserialisiert werden!");
                return;
            }

            acMain.acMain._myInit();

            using (Transaction t = mInitialize._db.TransactionManager.StartTransaction())
            {
                // Maps each attribute ObjectId to the property value that should be written into
                // it.
                Dictionary<ObjectId, string> hdAttributeEntities = new Dictionary<ObjectId, string>();

                // Extrahieren der relevanten Eigenschaften
                Dictionary<string, string> hddict = AcExt.DrawingProperties.dtGetCostumProperties(mInitialize._db);
                foreach (KeyValuePair<string, string> kvp in hddict)
                {
                    // Custom properties whose names do not follow the title-block pattern are
                    // ignored.
                    if (PlanlistenKopfPattern.isPlanlistenKopf(kvp.Key))
                    {
                        PlanlistenKopfInfo pkinfo = PlanlistenKopfPattern.buildPlanlistenKopfInfo(kvp.Key, kvp.Value);
                        // A tag removed from the configuration is no longer written back, even if
                        // its property still exists.
                        if (pcfg.attributeExists(pkinfo.Name))
                        {
                            ObjectId id = AcExtBDW.dtHandleToObjectId(mInitialize._db, pkinfo.Handle);
                            // A handle that no longer resolves, e.g. because the attribute was
                            // deleted, yields ObjectId.Null and is skipped.
                            if (id != ObjectId.Null)
                            {
                                // Each ObjectId may appear only once; Dictionary.Add throws if a
                                // second property resolves to the same id.
                                hdAttributeEntities.Add(id, kvp.Value);
                            }
                        }
                    }
                }

                // Aktualisieren der Plankopfattribute
                string blockTableRecordName = pcfg.PlankopfName;
                BlockTableRecord plankopfBtr = AcExtBDW.dtGetBlockTableRecord(mInitialize._db, t, blockTableRecordName);
                ObjectIdCollection brIds = plankopfBtr.GetBlockReferenceIds(true, true);
                plankopfBtr.Close();
                foreach (ObjectId pkBRID in brIds)
                {
                    BlockReference workBR = (BlockReference)t.GetObject(pkBRID, OpenMode.ForRead);

                    // With the third argument true the values of this dictionary are used as
                    // ObjectIds in the loop below.
                    Dictionary<string, object> workAttributes = AcExt._BlockReference.dtGetAttributes(workBR, t, true);

                    foreach (KeyValuePair<string, object> kvp in workAttributes)
                    {
                        ObjectId attributeId = (ObjectId)kvp.Value;
                        // Only attributes named by a property are changed; all others keep their
                        // text.
                        if (hdAttributeEntities.ContainsKey(attributeId))
                        {
                            // The attribute is opened for write on its own, since it is a separate
                            // object from the read-only block reference.
                            AttributeReference workAttr = (AttributeReference)t.GetObject(attributeId, OpenMode.ForWrite);
                            workAttr.TextString = hdAttributeEntities[attributeId];
                            workAttr.Close();
                        }
                    }

                    workBR.Close();
                }



                // Without Commit, disposing the transaction would discard the attribute changes.
                t.Commit();
            }
        }

        #region Planlistenkopf Konfiguration

        /// <summary>
        /// erfragt und liest Blockattribute des ausgewählten Planlistenkopfes
        /// </summary>
        public static string ConfigReadNewBlockDaten(out List<string> _attributeTags)
        {
            // Stays empty when the selection is cancelled or fails, so the caller gets "" and an
            // empty tag list.
            string _blockTableRecordName = "";
            _attributeTags = new List<string>();

            acMain.acMain._myInit();

            using (Transaction t = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptEntityResult per = AcExt._Editor.dtSelectInsert(mInitialize._ed, "Bitte Plankopf wählen: ");
                if (per.Status == PromptStatus.OK)
                {
                    ObjectId pkBlockId = per.ObjectId;

                    BlockReference bref = (BlockReference)t.GetObject(pkBlockId, OpenMode.ForRead);

                    _blockTableRecordName = bref.Name;
                    // Only the keys, the attribute tags, are used; the values are read but not
                    // returned.
                    Dictionary<string, string> _attributes = AcExt._BlockReference.dtGetAttributes(bref, t);
                    foreach (KeyValuePair<string, string> kvp in _attributes)
                    {
                        _attributeTags.Add(kvp.Key);
                    }

                    bref.Close();
                }
                // Also committed after a cancelled selection; nothing was modified in that case.
                t.Commit();
            }
            return _blockTableRecordName;
        }

        /// <summary>
        /// erfragt und bearbeittet bzw. speichert eine Konfigurationsdatei
        /// </summary>
        public static void createNewPlanlistenKopfConfig()
        {
            Form frmPlanlistenKopfConfig = new PlanlistenConfig();

            // Shown through AutoCAD's application object so the form is modal to the AutoCAD main
            // window.
            AcMgd.ShowModalDialog(frmPlanlistenKopfConfig);           
        }

        #endregion
    }
}
