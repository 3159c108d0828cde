/*
 * Strips third-party application data from an AutoCAD drawing database. RunTool unlocks every
 * non-xref layer and removes zombie entries from dictionaries. It then strips XData of unlisted
 * registered applications from symbol tables, purges unreferenced registered applications, and
 * deletes named-object-dictionary entries whose keys match none of the kept prefixes. Finally it
 * relocks the layers it unlocked. Each step runs in its own transaction, and the two prefix lists
 * decide what survives. Progress is written to the editor held in ToolMain.mInitialize.
 */
using System;
using System.ServiceModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.ToolPalette;
using acApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.Windows;
using System.Collections.Generic;
using System.Windows.Input;
using System.Security.Cryptography;

namespace AcRemoveApplications
{
    partial class Tool : acMain.acMain
    {
        /// <summary>
        /// Prefixes of named-object-dictionary keys to keep. Matching upper-cases both sides, so
        /// case is ignored: ACAD_GROUP is kept under "ACAD_", while MYAPP_DATA matches nothing and
        /// is removed.
        /// </summary>
        internal static List<string> _AcadAppNames = new List<string>() { "ACAD_", "ACDB", "ASE_", "AcStStandard" };
        /// <summary>
        /// Prefixes of registered application names whose XData is kept. Only the application name
        /// is upper-cased before comparing, so each prefix must itself be upper-case to ever match.
        /// </summary>
        internal static List<string> _AcadApplicationNames = new List<string>() { "ACAD", "ACDB", "AEC", "ASE" };

        /// <summary>
        /// Alle unerwünschten Applications aus der Zeichnung entfernen.
        /// Maßgeblich sind hier die Listen _AcadAppNames und _AcadApplicationNames.
        /// </summary>
        public static void RunTool()
        {
            // Initializes the shared AutoCAD context first, because the database and editor read
            // from ToolMain.mInitialize come from it.
            acMain.acMain._myInit();
            RunTool(ToolMain.mInitialize._db);
        }

        /// <summary>
        /// Works on any database passed in; messages still go to the editor from
        /// ToolMain.mInitialize, so initialization is repeated here.
        /// </summary>
        public static void RunTool(Database _cdb)
        {
            acMain.acMain._myInit();

            List<string> _LockedLayer = new List<string>();

            // Layers are unlocked in their own committed transaction before any other step, and
            // their names are kept so exactly those layers can be relocked at the end.
            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                _LockedLayer = LayerUnlockAll(_cdb, _tr);
                _tr.Commit();
            }

            // Order matters: zombie entries go first, then XData is stripped, so that the purge
            // that follows finds registered applications no longer referenced by that data.
            RemoveDictionaryObjects(_cdb);
            // Table-Records XData entfernen
            RemoveTableObjectXData(_cdb);
            // Drawing XData-Objekte entfernen
            RemoeDrawingsObjectXData(_cdb);

            #region Register-Application-Objekte & Dictionaries erase/rename

            // A first purge removes registered applications that the stripping just left
            // unreferenced.
            PurgeDatabase(_cdb);

            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                _cdb.ObjectContextManager.GetContextCollection("ACAD_OC");

                using (DBDictionary _NamedDictionay = _tr.GetObject(_cdb.NamedObjectsDictionaryId, OpenMode.ForWrite) as DBDictionary)
                {
                    // Keys are gathered first and removed after the loop, so the dictionary is not
                    // changed while it is being enumerated.
                    List<string> _RemoveEntry = new List<string>();
                    ToolMain.mInitialize._ed.WriteMessage("\nFounded Dictionaries by Applications:");
                    foreach (DBDictionaryEntry _unDictEntry in _NamedDictionay)
                    {
                        ToolMain.mInitialize._ed.WriteMessage("\n" + _unDictEntry.Key);
                        string _subKey = _unDictEntry.Key;
                        bool _match = false;
                        foreach (string _AcadApp in _AcadAppNames)
                        {
                            // A key survives only if it starts with one of the kept prefixes.
                            // ACAD_DGNLINESTYLECOMP is explicitly excluded from matching, so it is
                            // removed although it starts with "ACAD_".
                            if ((_subKey.ToUpper().StartsWith(_AcadApp.ToUpper())) && (_subKey.ToUpper() != "ACAD_DGNLINESTYLECOMP"))
                            {
                                _match = true;
                                break;
                            }
                        }
                        if (!_match)
                        {
                            _RemoveEntry.Add(_unDictEntry.Key);
                        }
                    }

                    foreach (string _unItem in _RemoveEntry)
                    {
                        // A failed removal is swallowed so the remaining keys are still tried.
                        try
                        {
                            _NamedDictionay.Remove(_unItem);
                        }
                        catch { }
                    }

                    _NamedDictionay.Close();
                }
                // A second purge inside the same transaction catches registered applications freed
                // by the dictionary removals.
                PurgeDatabase(_cdb);
                _tr.Commit();
            }

            #endregion

            #region Layer wieder sperren
            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                // Hands back the layer names recorded at the start, so only layers that were
                // locked before the run become locked again.
                AcObjectExtensions._Database.dtLayerLock(_cdb, _tr, _LockedLayer);
                _tr.Commit();
            }
            #endregion
        }

        #region Drawing-XData entfernen
        /// <summary>
        /// Convenience entry that initializes and then runs the database overload on the current
        /// drawing's database.
        /// </summary>
        private static void RemoeDrawingsObjectXData()
        {
            acMain.acMain._myInit();
            RemoeDrawingsObjectXData(ToolMain.mInitialize._db);
        }

        #endregion

        #region Table-Records XData entfernen
        /// <summary>
        /// Same pattern: initialize, then run the database overload on the current drawing.
        /// </summary>
        private static void RemoveTableObjectXData()
        {
            acMain.acMain._myInit();
            RemoveTableObjectXData(ToolMain.mInitialize._db);
        }
        #endregion

        /// <summary>
        /// Leere Objekte aus Named-Objects entfernen
        /// </summary>
        /// <param name="_cdb"></param>
        private static void RemoveDictionaryObjects(Database _cdb)
        {
            // The dictionaries to inspect come from dtGetDBDictionaries; every one is opened for
            // write, because entries may be removed from it.
            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                List<ObjectId> _dbDictionaies = AcObjectExtensions._Database.dtGetDBDictionaries(_cdb, _tr);

                List<ObjectId> _emptyDictionaries = new List<ObjectId>();
                foreach (ObjectId _AllListDict in _dbDictionaies)
                {
                    DBObject _dbObject = _tr.GetObject(_AllListDict, OpenMode.ForWrite);
                    bool _hasXData = _dbObject.XData != null;
                    ObjectId _dictExtensionDictId = _dbObject.ExtensionDictionary;
                    bool _hasExtensions = _dbObject.ExtensionDictionary != ObjectId.Null;

                    // The test compares exact runtime types, so only objects whose type is exactly
                    // DBDictionary have their entries cleaned; Xrecords are opened but left
                    // unchanged.
                    if (_dbObject.GetType() == typeof(Xrecord))
                    {
                        Xrecord _indXrecord = (Xrecord)_dbObject;
                    }
                    else if (_dbObject.GetType() == typeof(DBDictionary))
                    {
                        DBDictionary _indDict = (DBDictionary)_dbObject;
                        List<string> _EntryToRemove = new List<string>();
                        foreach (DBDictionaryEntry _de in _indDict)
                        {
                            // Entries are chosen by the runtime class name AcDbZombieObject of the
                            // object they point to. Keys are gathered first and removed
                            // afterwards.
                            if (_de.Value.ObjectClass.Name == "AcDbZombieObject")
                            {
                                _EntryToRemove.Add(_de.Key);
                            }
                        }

                        foreach (string _unKey in _EntryToRemove)
                        {
                            _indDict.Remove(_unKey);
                        }
                        // A dictionary is dropped only if this pass emptied it. For example, two
                        // zombie entries out of two leave Count 0 and it is queued; one zombie out
                        // of two leaves Count 1 and it stays. Dictionaries that were already empty
                        // are not touched.
                        if (_EntryToRemove.Count > 0 && _indDict.Count == 0)
                        {
                            _emptyDictionaries.Add(_AllListDict);
                        }
                            
                    }
                    _dbObject.Close();
                }

                if(_emptyDictionaries.Count > 0)
                {
                    // Queued dictionaries are removed from the named objects dictionary by
                    // ObjectId, in one write-open after all of them have been inspected.
                    DBDictionary _ndict = (DBDictionary)_tr.GetObject(_cdb.NamedObjectsDictionaryId, OpenMode.ForWrite);
                    foreach (ObjectId _unDictRem in _emptyDictionaries)
		            {
                        _ndict.Remove(_unDictRem);
		            }
                    _ndict.Close();
                }
                _tr.Commit();
            }
        }

        /// <summary>
        /// Datensätze aus den Anwendungs-Namesspaces Tables (Layer, Blöcke...)
        /// </summary>
        /// <param name="_cdb"></param>
        private static void RemoveTableObjectXData(Database _cdb)
        {
            // Two passes: first decide which registered applications are unwanted, then remove
            // their XData from nine symbol tables and from every record in them.
            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                ObjectIdCollection _acadApps = new ObjectIdCollection();
                List<string> _RemoveApp = new List<string>();
                RegAppTable _rat = _tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead) as RegAppTable;
                foreach (ObjectId _unRegApps in _rat)
                {
                    // Only valid ids are collected, so both later loops work on real
                    // registered-application records.
                    if (_unRegApps.IsValid)
                    {
                        _acadApps.Add(_unRegApps);
                    }
                }

                ToolMain.mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId _regAppId in _acadApps)
                {
                    DBObject _dbObj = _tr.GetObject(_regAppId, OpenMode.ForWrite);
                    RegAppTableRecord _regApp = _dbObj as RegAppTableRecord;
                    if (_regApp != null)
                    {
                        bool _match = false;
                        foreach (string _AcadApp in _AcadApplicationNames)
                        {
                            // A name whose upper-cased form starts with a kept prefix is spared.
                            // For example, "AcadAnno" becomes "ACADANNO" and matches "ACAD", while
                            // "MyTool" matches nothing and is queued for removal by its original
                            // name.
                            if (_regApp.Name.ToUpper().StartsWith(_AcadApp))
                            {
                                _match = true;
                                break;
                            }
                        }
                        if (!_match)
                        {
                            _RemoveApp.Add(_regApp.Name);
                        }
                    }
                    _dbObj.Close();
                }
                _rat.Close();


                // The block, layer, dimension style, registered application, text style, linetype,
                // UCS, view and viewport tables are all scanned.
                ObjectIdCollection symTbls = new ObjectIdCollection();
                symTbls.Add(_cdb.BlockTableId);
                symTbls.Add(_cdb.LayerTableId);
                symTbls.Add(_cdb.DimStyleTableId);
                symTbls.Add(_cdb.RegAppTableId);
                symTbls.Add(_cdb.TextStyleTableId);
                symTbls.Add(_cdb.LinetypeTableId);
                symTbls.Add(_cdb.UcsTableId);
                symTbls.Add(_cdb.ViewTableId);
                symTbls.Add(_cdb.ViewportTableId);

                foreach (ObjectId symTblId in symTbls)
                {
                    SymbolTable symTbl = (SymbolTable)_tr.GetObject(symTblId, OpenMode.ForWrite);
                    foreach (ObjectId symTblRcdId in symTbl)
                    {
                        // The record is opened for write even if it is erased and even if it sits
                        // on a locked layer, so no record is skipped for those reasons.
                        SymbolTableRecord symTblRcd = (SymbolTableRecord)_tr.GetObject(symTblRcdId, OpenMode.ForWrite, true, true);

                        // Applications entfernen-
                        foreach (string _remApps in _RemoveApp)
                        {
                            // Only records that actually carry XData for this application are
                            // rewritten.
                            ResultBuffer aRb = symTblRcd.GetXDataForApplication(_remApps);
                            if (aRb != null)
                            {
                                bool isAppName = false;

                                // Rebuilds the XData without the application's block. The flag
                                // switches on at that application's name marker and off at the
                                // next name marker, so only that block is dropped. For example,
                                // removing APPA from [APPA, "x", APPB, 2.0] gives [APPB, 2.0].
                                ResultBuffer newRb = new ResultBuffer();
                                ResultBuffer oldRb = symTblRcd.XData;

                                ResultBufferEnumerator xBufObjs = oldRb.GetEnumerator();
                                while (xBufObjs.MoveNext())
                                {
                                    TypedValue tVal = xBufObjs.Current;
                                    // The name is compared exactly and case-sensitively against
                                    // the registered name taken from the table.
                                    if (!isAppName && tVal.TypeCode == (int)DxfCode.ExtendedDataRegAppName && tVal.Value.ToString() == _remApps)
                                    {
                                        isAppName = true;
                                    }
                                    else if (isAppName && tVal.TypeCode == (int)DxfCode.ExtendedDataRegAppName)
                                    {
                                        isAppName = false;
                                    }

                                    if (!isAppName)
                                    {
                                        newRb.Add(tVal);
                                    }
                                }

                                // The application name is appended with no data after it.
                                // Assigning XData replaces data only for applications named in the
                                // buffer, so this name-only entry clears APPA while APPB's block
                                // is written back unchanged.
                                newRb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _remApps));
                                symTblRcd.XData = newRb;
                            }
                        }
                        symTblRcd.Close();
                    }
                    // The same rebuild is applied to the symbol table object itself, which can
                    // carry XData of its own separately from its records.
                    foreach (string _remApps in _RemoveApp)
                    {
                        ResultBuffer aRb = symTbl.GetXDataForApplication(_remApps);
                        if (aRb != null)
                        {
                            bool isAppName = false;

                            ResultBuffer newRb = new ResultBuffer();
                            ResultBuffer oldRb = symTbl.XData;

                            ResultBufferEnumerator xBufObjs = oldRb.GetEnumerator();
                            while (xBufObjs.MoveNext())
                            {
                                TypedValue tVal = xBufObjs.Current;
                                if (!isAppName && tVal.TypeCode == (int)DxfCode.ExtendedDataRegAppName && tVal.Value.ToString() == _remApps)
                                {
                                    isAppName = true;
                                }
                                else if (isAppName && tVal.TypeCode == (int)DxfCode.ExtendedDataRegAppName)
                                {
                                    isAppName = false;
                                }

                                if (!isAppName)
                                {
                                    newRb.Add(tVal);
                                }
                            }

                            newRb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _remApps));
                            symTbl.XData = newRb;
                        }
                    }
                    symTbl.Close();
                }
                _tr.Commit();
            }
        }

        /// <summary>
        /// Tabelleinträge in ein Dictionary auslesen zur Verfügung.
        /// </summary>
        /// <param name="_lt">Tabelle kann sowohl von SymbolTable als auch SymbolTableRecord abgeleitet sein</param>
        /// <param name="_tr">Aktuelle Transaktion aus der Tabell gelesen wird</param>
        /// <returns>Tabelleinträge in einem Dictionary bestehend aus Name und ObjectId</returns>
        public static Dictionary<string, ObjectId> dtGetTableRecords(SymbolTable _lt, Transaction _tr)
        {
            // Maps each record name to its id. Add throws if two records share a name, so this
            // relies on names being unique within a table.
            Dictionary<string, ObjectId> _Layers = new Dictionary<string, ObjectId>();

            foreach (ObjectId _UnId in _lt)
            {
                SymbolTableRecord _tableRecord = _tr.GetObject(_UnId, OpenMode.ForRead) as SymbolTableRecord;

                _Layers.Add(_tableRecord.Name, _UnId);
                _tableRecord.Close();
            }
            return _Layers;
        }

        #region Datenbank bereinigen

        /// <summary>
        /// Datenbank bereiningen
        /// </summary>
        /// <returns>Anzahl der entfernten Objekte</returns>
        private static int PurgeDatabase()
        {
            // Parameterless form: initializes, then purges the current drawing and returns how
            // many registered applications were erased.
            acMain.acMain._myInit();
            return PurgeDatabase(ToolMain.mInitialize._db);
        }

        /// <summary>
        /// Datenbank bereiningen
        /// </summary>
        /// <returns>Anzahl der entfernten Objekte</returns>
        private static int PurgeDatabase(Database _cdb)
        {
            // Counts the registered applications erased; the count is taken after Purge has
            // narrowed the collection.
            int _anzPurgeObjects = 0;
            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                ObjectIdCollection _acadApps = new ObjectIdCollection();
                RegAppTable _rat = _tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead) as RegAppTable;
                foreach (ObjectId _unRegApps in _rat)
                {
                    if (_unRegApps.IsValid)
                    {
                        _acadApps.Add(_unRegApps);
                    }
                }

                // All valid registered application names are listed before purging, so the editor
                // shows both the full set and the purged subset.
                ToolMain.mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId _regAppId in _acadApps)
                {
                    DBObject _dbObj = _tr.GetObject(_regAppId, OpenMode.ForWrite);
                    RegAppTableRecord _regApp = _dbObj as RegAppTableRecord;

                    if (_regApp != null)
                    {
                        ToolMain.mInitialize._ed.WriteMessage("\n\"{0}\" ", _regApp.Name);
                    }
                }
                // Purge removes from the collection every id still referenced somewhere, leaving
                // only purgeable ones. For example, five applications with three still referenced
                // leave two ids, and the method returns 2.
                _cdb.Purge(_acadApps);

                ToolMain.mInitialize._ed.WriteMessage("\nRegistered applications being purged: ");

                foreach (ObjectId _unRemObjs in _acadApps)
                {
                    DBObject _dbObj = _tr.GetObject(_unRemObjs, OpenMode.ForWrite);
                    RegAppTableRecord _regApp = _dbObj as RegAppTableRecord;
                    if (_regApp != null)
                    {
                        ToolMain.mInitialize._ed.WriteMessage("\n\"{0}\" ", _regApp.Name);
                    }
                    // Each id left after Purge is erased inside the transaction; the erase takes
                    // effect on Commit.
                    _dbObj.Erase();
                }
                _anzPurgeObjects = _acadApps.Count;
                _tr.Commit();
            }
            return _anzPurgeObjects;
        }
        #endregion

        #region Layer sperren & entsperren

        #region Layer entsperren
        /// <summary>
        /// Layer entsperren
        /// </summary>
        /// <param name="_tr"></param>
        private static List<string> LayerUnlockAll(Database _cdb, Transaction _tr)
        {
            // Collects the names of layers it unlocks, so the caller can relock exactly those.
            List<string> _LockedLayer = new List<string>();
            // Xref layers, whose names contain "|", are excluded, so only the drawing's own layers
            // are changed.
            Dictionary<string, ObjectId> _LtRecordLayers = GetLayers(_cdb, _tr, false, false);
            foreach (string _unLayerKey in _LtRecordLayers.Keys)
            {
                ObjectId _LayerObjId = _LtRecordLayers[_unLayerKey];
                LayerTableRecord _Layer = (LayerTableRecord)_tr.GetObject(_LayerObjId, OpenMode.ForRead);
                if (_Layer.IsLocked == true)
                {
                    // The layer is opened for read and upgraded only when it is locked, so
                    // unlocked layers are never opened for write.
                    _Layer.UpgradeOpen();

                    _Layer.IsLocked = false;
                    _LockedLayer.Add(_unLayerKey);
                }
                _Layer.Close();
            }
            return _LockedLayer;
        }
        #endregion

        #region Alle Layer lesen
        /// <summary>
        /// The two flags select layers by whether the name contains "|". With include true and only
        /// false, every layer is returned. With include false, only names without "|" are returned,
        /// whatever only is. With both true, only names with "|" are returned. For example, "Walls"
        /// versus "Site|Walls".
        /// </summary>
        private static Dictionary<string, ObjectId> GetLayers(Database _cdb, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            Dictionary<string, ObjectId> _Layers = new Dictionary<string, ObjectId>();
            LayerTable _lt = (LayerTable)_tr.GetObject(_cdb.LayerTableId, OpenMode.ForRead);
            foreach (ObjectId _ltrID in _lt)
            {
                var _unLtRecord = (LayerTableRecord)_tr.GetObject(_ltrID, OpenMode.ForRead);

                if (_IncludeXRefLayers && !_OnlyXRefLayers || (!_IncludeXRefLayers && !_unLtRecord.Name.Contains("|") || (_IncludeXRefLayers && _OnlyXRefLayers && _unLtRecord.Name.Contains("|"))))
                {
                    // Guards Add against repeated names, so the first id seen for a name wins.
                    if (!_Layers.ContainsKey(_unLtRecord.Name))
                    {
                        _Layers.Add(_unLtRecord.Name, _ltrID);
                    }
                }
                _unLtRecord.Close();
            }
            _lt.Close();
            return _Layers;
        }
        #endregion

        #region Layer sperren
        /// <summary>
        /// Layer sperren
        /// </summary>
        /// <param name="_tr"></param>
        private static void LayerLock(Database _cdb, Transaction _tr, List<string> _LayerToLock)
        {
            // Works on non-xref layers only; names that are not found there are skipped silently.
            Dictionary<string, ObjectId> _LtRecordLayers = GetLayers(_cdb, _tr, false, false);
            foreach (string _unLayerString in _LayerToLock)
            {
                if(_LtRecordLayers.ContainsKey(_unLayerString))
                {
                    ObjectId _ltObjId = _LtRecordLayers[_unLayerString];
                    var _unLtRec = (LayerTableRecord)_tr.GetObject(_ltObjId, OpenMode.ForWrite);
                    _unLtRec.IsLocked = true;
                    _unLtRec.Close();
                }
            }
        }
        #endregion
        #endregion
    }
}
