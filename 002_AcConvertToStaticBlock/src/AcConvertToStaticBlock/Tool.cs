/*
 * Turns dynamic block references in a drawing database into ordinary static blocks, all inside one
 * transaction. First it collects, for each dynamic block name, the references to the dynamic
 * definition and to each of its anonymous variants. Optionally the user then picks which names to
 * keep. Next, for each definition, every reference is converted and pointed at one new static
 * definition named with a numeric suffix. Scale factors are set to 1 around the conversion and
 * restored afterwards. Empty blocks are purged before the commit. One RunTool overload works on
 * the editor's database after initialization, and the other takes any database, which is how the
 * batch calls it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AcObjectExtensions;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcGeom = Autodesk.AutoCAD.Geometry;
using AcSys = Autodesk.AutoCAD.ApplicationServices.Application;

using Autodesk.AutoCAD.Colors;


namespace AcConvertToStaticBlock
{
    /// <summary>
    /// Inherits from acMain.acMain, whose _myInit prepares ToolMain.mInitialize._db before the
    /// conversion uses it.
    /// </summary>
    class Tool : acMain.acMain
    {
        #region Members
        // Variables and Parameters
        internal static AcConvertToStaticBlock.Properties.Settings _Settings;

        /// <summary>
        /// Entry for the editor commands: initializes, then converts in ToolMain.mInitialize._db.
        /// Only _ShowDialog affects the run, and it decides whether the user picks the blocks.
        /// </summary>
        public static void RunTool(bool _ExportToAutoCAD, bool _Batch, bool _ShowDialog)
        {
            // Initialize Settings
            _Settings = AcConvertToStaticBlock.Properties.Settings.Default;

            // initialize
            acMain.acMain._myInit();

            // tool
            RunTool(ToolMain.mInitialize._db, _ShowDialog);
        }

        /// <summary>
        /// Every read and write goes through transDB. Returning when the dialog is cancelled leaves
        /// the using block without a commit, so the transaction is aborted and the drawing is not
        /// changed.
        /// </summary>
        public static void RunTool(Database _db, bool _ShowDialog)
        {
            // Initialize Settings
            _Settings = AcConvertToStaticBlock.Properties.Settings.Default;

            using (Transaction transDB = _db.TransactionManager.StartTransaction())
            {
                // Maps block name to (definition id → reference ids). Example: dynamic block
                // "Door" with two direct references and an anonymous variant used once gives
                // "Door" → {DoorId: [r1, r2], AnonId: [r3]}.
                Dictionary<string, Dictionary<ObjectId, ObjectIdCollection>> _BlocksToConvert = new Dictionary<string, Dictionary<ObjectId, ObjectIdCollection>>();

                //  1. get dynamic blocks
                using (BlockTable _blkTable = (BlockTable)transDB.GetObject(_db.BlockTableId, OpenMode.ForRead))
                    foreach (ObjectId _blkTableRecordId in _blkTable)
                    {
                        // Each record is disposed in the finally block once it has been examined.
                        BlockTableRecord _blkTableRecord = (BlockTableRecord)transDB.GetObject(_blkTableRecordId, OpenMode.ForRead);
                            try
                            {
                                Dictionary<ObjectId, ObjectIdCollection> _dynBlocks = new Dictionary<ObjectId, ObjectIdCollection>();

                                // Only live dynamic definitions are gathered; anonymous variants
                                // are reached through their parent below.
                                if (_blkTableRecord.IsDynamicBlock && !_blkTableRecord.IsErased)
                                {
                                    string _blkTableRecordName = _blkTableRecord.Name;

                                    ObjectIdCollection _obis = new ObjectIdCollection();
                                    _obis = AcObjectExtensions._BlockTableRecord.dtGetBlockreferencies(_blkTableRecord, transDB, false);
                                    if (_obis.Count > 0) _dynBlocks.Add(_blkTableRecordId, _obis);

                                    // 2. get anonymous blocks of dynamic block (Time intensive!!!)
                                    foreach (ObjectId _anoBlkTableRecordId in _blkTableRecord.GetAnonymousBlockIds())
                                        using (BlockTableRecord _anoBlkTableRecord = (BlockTableRecord)transDB.GetObject(_anoBlkTableRecordId, OpenMode.ForRead))
                                        {
                                            // Arguments ask for direct references only and force
                                            // validity of the ids.
                                            _obis = _anoBlkTableRecord.GetBlockReferenceIds(true, true);
                                            if (_obis.Count > 0) _dynBlocks.Add(_anoBlkTableRecordId, _obis);
                                        }

                                    // 3. add to blocklist
                                    _BlocksToConvert.Add(_blkTableRecordName, _dynBlocks);
                                }
                            }
                            finally
                            {
                                if (_blkTableRecord != null) _blkTableRecord.Dispose();
                            }
                    }

                // 4. confirm selected blocks for conversion
                if (_ShowDialog)
                {
                    // Offers every collected block name with multi-select enabled.
                    frmsExtensions.SelectListItemDialog _selItem = new frmsExtensions.SelectListItemDialog("Dynam. Blöcke", "Wählen Sie die dyn. Blöcke, die in statische Blöcke konvertiert werden sollen:", _BlocksToConvert.Keys.ToList(), true);
                    System.Windows.Forms.DialogResult _result = AcSys.ShowModalDialog(_selItem);
                    if (_result == System.Windows.Forms.DialogResult.OK)
                    {
                        // The keys are copied into a list first, because removing from the
                        // dictionary while enumerating its Keys would throw.
                        List<string> _removeTheseItems = _BlocksToConvert.Keys.Where(s => !_selItem._MultiSelectedEntries.Contains(s)).ToList();
                        foreach (string s in _removeTheseItems) _BlocksToConvert.Remove(s);
                    }
                    else return;
                }

                // 5. do convert
                foreach (KeyValuePair<string, Dictionary<ObjectId, ObjectIdCollection>> _blkToConvert in _BlocksToConvert)
                    foreach (KeyValuePair<ObjectId, ObjectIdCollection> _blkRefs in _blkToConvert.Value)
                    {
                        // Holds each reference's original scale so it can be restored once the
                        // reference points at the static definition.
                        Dictionary<ObjectId, AcGeom.Scale3d> _backupScale = new Dictionary<ObjectId, AcGeom.Scale3d>();
                        foreach (ObjectId _blkRefId in _blkRefs.Value)
                        {
                            using (BlockReference _blkRef = (BlockReference)transDB.GetObject(_blkRefId, OpenMode.ForWrite, false, true))
                            {
                                // back up scale
                                AcGeom.Scale3d _scale = _blkRef.ScaleFactors;
                                _blkRef.ScaleFactors = new AcGeom.Scale3d(1.0);

                                // add to backup dictionary
                                _backupScale.Add(_blkRefId, _scale);
                            }
                        }

                        // convert first object
                        ObjectId _StaticBlockId = ObjectId.Null;
                        // The first reference of this definition creates the shared static
                        // definition.
                        using (BlockReference _blkRef = (BlockReference)transDB.GetObject(_blkRefs.Value[0], OpenMode.ForWrite, false, true))
                        {
                            string _nameOfStaticBlock = AcObjectExtensions._BlockReference.dtGetName(_blkRef, transDB);

                            // as there is no possibility to write static block name, get free block table record name
                            int _i = 0;
                            // Looks for a free name with a zero-padded counter. Example: "Door"
                            // gives "Door_000"; if that exists, "Door_001" is tried, and so on.
                            // Above 999 the padding no longer matters ("Door_1000").
                            string _newNameOfStaticBlock = _nameOfStaticBlock + "_" + _i.ToString().PadLeft(3, '0');
                            while (AcObjectExtensions._Database.dtGetBlockTableRecordId(_db, transDB, _newNameOfStaticBlock) != ObjectId.Null)
                            {
                                _i++;
                                _newNameOfStaticBlock = _nameOfStaticBlock + "_" + _i.ToString().PadLeft(3, '0');
                            }

                            // Creates the new static block definition under the free name; its id
                            // is then looked up by that name.
                            _blkRef.ConvertToStaticBlock(_newNameOfStaticBlock);
                            _StaticBlockId = AcObjectExtensions._Database.dtGetBlockTableRecordId(_db, transDB, _newNameOfStaticBlock);
                        }

                        // convert the remaining objects and change block reference name
                        ObjectIdCollection _staticBlockRefs = _blkRefs.Value;
                        // Visits all references, including the first.
                        foreach(ObjectId _staticBlockRefId in _staticBlockRefs)
                            using (BlockReference _blkRef = (BlockReference)transDB.GetObject(_staticBlockRefId, OpenMode.ForWrite, false, true))
                            {
                                // The first reference is already static; the others are converted
                                // and then redirected to the shared static definition.
                                if (_staticBlockRefId != _blkRefs.Value[0]) _blkRef.ConvertToStaticBlock();
                                // Points every reference, the first included, at the one shared
                                // static definition.
                                _blkRef.BlockTableRecord = _StaticBlockId;
                            }

                        // reset scaleFactors
                        foreach(ObjectId _blkRefId in _staticBlockRefs)
                            using (BlockReference _blkRef2 = (BlockReference)transDB.GetObject(_blkRefId, OpenMode.ForWrite, false, true))
                            {
                                // Each id here was added to the backup dictionary in the first
                                // loop, so the lookup finds its original scale.
                                _blkRef2.ScaleFactors = _backupScale[_blkRefId];
                            }
                    }

                // 6. purge empty blocks
                AcObjectExtensions._Database.dtPurgeTable(_db, transDB, AcTableNames.Block);

                // The purge and all conversions become permanent only here.
                transDB.Commit();
                transDB.Dispose();
            }
        }
    }
    #endregion
}
