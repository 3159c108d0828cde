/*
 * Strips third-party application data from a drawing database. RunTool unlocks every layer and
 * keeps the names of those it unlocked, clears zombie entries from dictionaries, and removes xdata
 * of registered applications lacking the ACAD, ACDB, AEC or ASE prefixes from the symbol tables
 * and their records. It then calls RemoeDrawingsObjectXData, purges unused registered
 * applications, and deletes named-objects-dictionary keys without an Autodesk prefix. Finally it
 * purges again and relocks the remembered layers. Each step opens and commits its own transaction
 * on the same database, so one step's changes are in place before the next starts. Parameterless
 * wrappers run the steps on the database held by mInitialize.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using acMain;

namespace AcRemoveApplications
{
    partial class Tool : acMain.acMain
    {
        /// <summary>
        /// Key prefixes that mark a named-objects-dictionary entry as one to keep in RunTool;
        /// matched case-insensitively against the start of each key.
        /// </summary>
        internal static List<string> _AcadAppNames =
            new List<string>() { "ACAD_", "ACDB", "ASE_", "AcStStandard" };

        /// <summary>
        /// Prefixes of registered application names kept by RemoveTableObjectXData; only the record
        /// name is upper-cased there, so these entries must stay upper case to match.
        /// </summary>
        internal static List<string> _AcadApplicationNames =
            new List<string>() { "ACAD", "ACDB", "AEC", "ASE" };

        public static void RunTool()
        {
            _myInit();
            RunTool(ToolMain.mInitialize._db);
        }

        /// <summary>
        /// Step order matters: layers are unlocked first so later steps can write objects on them,
        /// and they are relocked last from the list returned here.
        /// </summary>
        public static void RunTool(Autodesk.AutoCAD.DatabaseServices.Database _cdb)
        {
            _myInit();
            List<string> _locked_layers = new List<string>();
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                // Returns the names of the layers it unlocked; committing here makes the unlock
                // hold for the later transactions.
                _locked_layers = AcObjectExtensions._Database.dtLayerUnlockAll(_cdb, tr);
                tr.Commit();
            }
            RemoveDictionaryObjects(_cdb);
            RemoveTableObjectXData(_cdb);
            RemoeDrawingsObjectXData(_cdb);
            // Erases registered applications that no longer have references once their xdata has
            // been stripped.
            PurgeDatabase(_cdb);
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                ObjectContextCollection objctxs = _cdb.ObjectContextManager.GetContextCollection("ACAD_OC");
                List<ObjectId> _ocids = new List<ObjectId>();
                using (DBDictionary nod = (DBDictionary)tr.GetObject(_cdb.NamedObjectsDictionaryId, OpenMode.ForWrite))
                {
                    
                    List<string> _remove_keys = new List<string>();
                    ToolMain.mInitialize._ed.WriteMessage("\nFounded Dictionaries by Applications:");
                    // Keys are only collected here and removed after the loop, so the dictionary
                    // is not changed while it is being enumerated.
                    foreach (DBDictionaryEntry appdict in nod)
                    {
                        ToolMain.mInitialize._ed.WriteMessage("\n" + appdict.Key);
                        string app_name_part = appdict.Key;
                        bool is_acad_app = false;
                        foreach (string acadappname in _AcadAppNames)
                        {
                            // Example: ACAD_GROUP and ACDBVARIABLEDICTIONARY are kept,
                            // ACAD_DGNLINESTYLECOMP matches ACAD_ but is excluded by the second
                            // test and so removed, and MYAPP_DATA matches no prefix and is
                            // removed.
                            if (app_name_part.ToUpper().StartsWith(acadappname.ToUpper()) && app_name_part.ToUpper() != "ACAD_DGNLINESTYLECOMP")
                            {
                                is_acad_app = true;
                                break;
                            }
                        }
                        if (!is_acad_app)
                        {
                            _remove_keys.Add(appdict.Key);
                        }
                    }
                    foreach (string remove_me in _remove_keys)
                    {
                        // A removal that throws is ignored, so the remaining keys are still tried.
                        try
                        {
                            nod.Remove(remove_me);

                        }
                        catch { }
                    }
                    
                    nod.Close();
                }
                // Purges again, because registered applications referenced only from the removed
                // dictionaries may now be unused.
                PurgeDatabase(_cdb);
                tr.Commit();
            }
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                // Relocks by name only the layers that were locked at the start.
                AcObjectExtensions._Database.dtLayerLock(_cdb, tr, _locked_layers);
                tr.Commit();
            }
        }

        /// <summary>
        /// Runs the drawing-object pass on the database held by mInitialize.
        /// </summary>
        private static void RemoeDrawingsObjectXData()
        {
            _myInit();
            RemoeDrawingsObjectXData(ToolMain.mInitialize._db);
        }

        /// <summary>
        /// Runs the table xdata pass on the database held by mInitialize.
        /// </summary>
        private static void RemoveTableObjectXData()
        {
            _myInit();
            RemoveTableObjectXData(ToolMain.mInitialize._db);
        }

        /// <summary>
        /// Clears entries whose objects are zombies (class not loaded) from each dictionary, then
        /// drops the dictionaries left empty by that from the named objects dictionary.
        /// </summary>
        private static void RemoveDictionaryObjects(Autodesk.AutoCAD.DatabaseServices.Database _cdb)
        {
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                // Each object the helper returns is opened for write; only DBDictionary objects
                // are changed, other types are just closed again.
                List<ObjectId> dbdictids = AcObjectExtensions._Database.dtGetDBDictionaries(_cdb, tr);

                List<ObjectId> clean_me = new List<ObjectId>();
                foreach (ObjectId dbdictid in dbdictids)
                {
                    DBObject obj = tr.GetObject(dbdictid, OpenMode.ForWrite);
                    bool has_xdata = obj.XData != null;
                    bool has_xdictionary = obj.ExtensionDictionary != null;
                    bool has_dictionary = obj.ExtensionDictionary != ObjectId.Null;
                    if (obj.GetType() == typeof(Xrecord))
                    {
                        Xrecord xrec = (Xrecord)obj;
                    }
                    else if (obj.GetType() == typeof(DBDictionary))
                    {
                        DBDictionary dbd = (DBDictionary)obj;
                        List<string> _toRemove = new List<string>();
                        foreach (DBDictionaryEntry value in dbd)
                        {
                            // The class name is read from the entry's ObjectId, without opening
                            // the object itself.
                            if (value.Value.ObjectClass.Name == "AcDbZombieObject")
                            {
                                _toRemove.Add(value.Key);
                            }
                        }
                        // Removed after the enumeration so the dictionary is not modified
                        // mid-loop.
                        foreach (string _r in _toRemove)
                        {
                            dbd.Remove(_r);
                        }
                        // A dictionary is dropped only if this pass emptied it, e.g. three entries
                        // that are all zombies end at count 0 and it is scheduled, while two
                        // zombies out of three leave it in place; one already empty beforehand is
                        // also kept.
                        if (_toRemove.Count > 0 && dbd.Count == 0)
                            clean_me.Add(dbdictid);
                    }

                    obj.Close();
                }
                if (clean_me.Count > 0)
                {
                    DBDictionary nod = (DBDictionary)tr.GetObject(_cdb.NamedObjectsDictionaryId, OpenMode.ForWrite);
                    foreach (ObjectId delMe in clean_me)
                    {
                        // Removes the entry by object id rather than by key, because only ids were
                        // collected.
                        nod.Remove(delMe);
                    }
                    nod.Close();

                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Collects the registered application names lacking an ACAD, ACDB, AEC or ASE prefix.
        /// Then, for nine symbol tables and every record in them, it rewrites the xdata so those
        /// applications keep only their 1001 name entry.
        /// </summary>
        private static void RemoveTableObjectXData(Autodesk.AutoCAD.DatabaseServices.Database _cdb)
        {
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                ObjectIdCollection objectidsToPurge = new ObjectIdCollection();
                List<string> application_names = new List<string>();

                RegAppTable rat =
                    (RegAppTable)tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead);
                foreach (ObjectId ratId in rat)
                {
                    if (ratId.IsValid)
                    {
                        objectidsToPurge.Add(ratId);
                    }
                }
                ToolMain.mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId oid in objectidsToPurge)
                {
                    DBObject dbo =
                       tr.GetObject(oid, OpenMode.ForWrite);

                    RegAppTableRecord ratr =
                       dbo as RegAppTableRecord;

                    if (ratr != null)
                    {
                        bool is_acad_app = false;
                        foreach (string acadappname in _AcadApplicationNames)
                        {
                            // Example: ACADMAP and AecArchBase match a prefix and are kept, while
                            // MYTOOL is listed for xdata removal.
                            if (ratr.Name.ToUpper().StartsWith(acadappname))
                            {
                                is_acad_app = true;
                                break;
                            }
                        }
                        if (!is_acad_app)
                            application_names.Add(ratr.Name);
                    }
                    dbo.Close();
                }
                rat.Close();
                // These nine tables, their records and the table objects themselves get their
                // xdata filtered.
                ObjectIdCollection symbolTableIds = new ObjectIdCollection();
                symbolTableIds.Add(_cdb.BlockTableId);
                symbolTableIds.Add(_cdb.LayerTableId);
                symbolTableIds.Add(_cdb.DimStyleTableId);
                symbolTableIds.Add(_cdb.RegAppTableId);
                symbolTableIds.Add(_cdb.TextStyleTableId);
                symbolTableIds.Add(_cdb.LinetypeTableId);
                symbolTableIds.Add(_cdb.UcsTableId);
                symbolTableIds.Add(_cdb.ViewTableId);
                symbolTableIds.Add(_cdb.ViewportTableId);

                foreach (ObjectId stId in symbolTableIds)
                {
                    SymbolTable table = (SymbolTable)tr.GetObject(stId, OpenMode.ForWrite);
                    foreach (ObjectId symId in table)
                    {
                        // The last two arguments also open erased records and records on locked
                        // layers, so no record in the table is skipped.
                        SymbolTableRecord symrecord = (SymbolTableRecord)tr.GetObject(symId, OpenMode.ForWrite, true, true);
                        foreach (string appForRemove in application_names)
                        {
                            // Used only to test whether the record has xdata for this application;
                            // the rewrite below walks the record's full XData buffer.
                            ResultBuffer xdata = symrecord.GetXDataForApplication(appForRemove);

                            if (xdata != null)
                            {
                                bool removethis = false;
                                ResultBuffer newrb = new ResultBuffer();
                                ResultBuffer rb = symrecord.XData;
                                foreach (TypedValue tval in rb)
                                {
                                    // Xdata is a run of groups each starting with a 1001
                                    // application name; this skips from the matching 1001 up to
                                    // the next 1001, keeping the 1001 itself, as an application
                                    // set without values loses its xdata. Example: [1001 A,1000 x,
                                    // 1001 B,1000 y] without A gives [1001 A,1001 B,1000 y].
                                    if (!removethis && tval.TypeCode == 1001 && tval.Value.ToString() == appForRemove)
                                    {
                                        removethis = true;
                                    }
                                    else if (removethis && tval.TypeCode == 1001)
                                    {
                                        removethis = false;
                                    }
                                    if (!removethis || tval.TypeCode == 1001)
                                    {
                                        newrb.Add(tval);
                                    }
                                }
                                // Assigning the rebuilt buffer replaces the record's xdata for all
                                // applications at once, so each pass over application_names starts
                                // from the previous pass's result.
                                symrecord.XData = newrb;
                            }
                        }
                        
                        symrecord.Close();
                    }
                    // The table object can carry xdata too; it is filtered with the same rule as
                    // its records.
                    foreach (string appForRemove in application_names)
                    {
                        ResultBuffer xdata = table.GetXDataForApplication(appForRemove);

                        if (xdata != null)
                        {
                            bool removethis = false;
                            ResultBuffer newrb = new ResultBuffer();
                            ResultBuffer rb = table.XData;
                            foreach (TypedValue tval in rb)
                            {
                                if (!removethis && tval.TypeCode == 1001 && tval.Value.ToString() == appForRemove)
                                {
                                    removethis = true;
                                }
                                else if (removethis && tval.TypeCode == 1001)
                                {
                                    removethis = false;
                                }
                                if (!removethis || tval.TypeCode == 1001)
                                {
                                    newrb.Add(tval);
                                }
                            }
                            table.XData = newrb;
                        }
                    }
                    table.Close();

                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Maps each record name to its id; Dictionary.Add would throw on a repeated name.
        /// </summary>
        public static Dictionary<string, ObjectId> dtGetTableRecords(SymbolTable _lt, Transaction _tr)
        {
            Dictionary<string, ObjectId> layerDictionary = new Dictionary<string, ObjectId>();
            foreach (ObjectId layer in _lt)
            {
                SymbolTableRecord layerObj = (SymbolTableRecord)_tr.GetObject(layer, OpenMode.ForRead);
                layerDictionary.Add(layerObj.Name, layer);
                layerObj.Close();
            }
            return layerDictionary;
        }

        /// <summary>
        /// Purges registered applications in the database held by mInitialize and returns the
        /// count.
        /// </summary>
        private static int PurgeDatabase()
        {
            _myInit();
            return PurgeDatabase(ToolMain.mInitialize._db);
        }
        /// <summary>
        /// Collects every registered application and lists them, then erases those Database.Purge
        /// reports as unused, and returns how many were erased.
        /// </summary>
        private static int PurgeDatabase(Autodesk.AutoCAD.DatabaseServices.Database _cdb)
        {
            int _purged_datasets = 0;
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
               
                ObjectIdCollection objectidsToPurge = new ObjectIdCollection();

                RegAppTable rat =
                    (RegAppTable)tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead);
                foreach (ObjectId ratId in rat)
                {
                    if (ratId.IsValid)
                    {
                        objectidsToPurge.Add(ratId);
                    }
                }
                ToolMain.mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId oid in objectidsToPurge)
                {
                    DBObject dbo =
                       tr.GetObject(oid, OpenMode.ForWrite);

                    RegAppTableRecord ratr =
                       dbo as RegAppTableRecord;

                    if (ratr != null)
                    {

                        ToolMain.mInitialize._ed.WriteMessage("\n\"{0}\" ",
                                       ratr.Name);
                    }
                }

                // Database.Purge removes every id that is still referenced from the collection, so
                // only unused applications remain for the erase loop below.
                _cdb.Purge(objectidsToPurge);
                ToolMain.mInitialize._ed.WriteMessage("\nRegistered applications being purged: ");

                foreach (ObjectId oid in objectidsToPurge)
                {
                    DBObject dbo =
                       tr.GetObject(oid, OpenMode.ForWrite);

                    RegAppTableRecord ratr =
                       dbo as RegAppTableRecord;
                    

                    if (ratr != null)
                    {

                        ToolMain.mInitialize._ed.WriteMessage("\n\"{0}\" ",
                                       ratr.Name);
                    }
                    // Each id left after Purge is erased inside this transaction, so nothing is
                    // erased unless the commit runs.
                    dbo.Erase();

                }
                // Counted after Purge has shrunk the collection, so this covers only erased
                // records; zero when every application is in use.
                _purged_datasets = objectidsToPurge.Count;
                tr.Commit();
            }
            return _purged_datasets;
        }

        /// <summary>
        /// Unlocks every layer that is not xref-dependent and returns the names it changed, for
        /// LayerLock to restore later.
        /// </summary>
        private static List<string> LayerUnlockAll(Autodesk.AutoCAD.DatabaseServices.Database _cdb, Transaction _tr)
        {
            List<string> _UnlockedLayers = new List<string>();
            Dictionary<string, ObjectId> _Layers = GetLayers(_cdb, _tr, false, false);
            foreach (string _layname in _Layers.Keys)
            {
                ObjectId _layid = _Layers[_layname];
                LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_layid, OpenMode.ForRead);
                if (_ltr.IsLocked)
                {
                    // Upgraded to write only when the layer is locked, so unlocked layers are
                    // opened for read only.
                    _ltr.UpgradeOpen();
                    _ltr.IsLocked = false;
                    _UnlockedLayers.Add(_layname);
                }
                _ltr.Close();
            }
            return _UnlockedLayers;
        }

        /// <summary>
        /// Example with layers Walls and Ref|Walls, where | marks an xref-dependent name: (false,
        /// any) returns Walls only, (true, false) returns both, and (true, true) returns Ref|Walls
        /// only.
        /// </summary>
        private static Dictionary<string, ObjectId> GetLayers(Autodesk.AutoCAD.DatabaseServices.Database _cdb, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            Dictionary<string, ObjectId> _Layers = new Dictionary<string, ObjectId>();
            LayerTable layerTable = (LayerTable)_tr.GetObject(_cdb.LayerTableId, OpenMode.ForRead);
            foreach (ObjectId id in layerTable)
            {
                LayerTableRecord layerTableRecord = (LayerTableRecord)_tr.GetObject(id, OpenMode.ForRead);
                if ((_IncludeXRefLayers && !_OnlyXRefLayers) ||
                    (!_IncludeXRefLayers && !layerTableRecord.Name.Contains("|")) ||
                    (_IncludeXRefLayers && _OnlyXRefLayers != false && layerTableRecord.Name.Contains("|")))
                {
                    // Checks for the name first so that Add cannot throw on a repeated name.
                    if (!_Layers.ContainsKey(layerTableRecord.Name))
                        _Layers.Add(layerTableRecord.Name, id);
                }
                layerTableRecord.Close();
            }
            layerTable.Close();
            return _Layers;
        }

        /// <summary>
        /// Names no longer in the layer table are skipped, so a layer renamed or removed in the
        /// meantime is not relocked.
        /// </summary>
        private static void LayerLock(Autodesk.AutoCAD.DatabaseServices.Database _cdb, Transaction _tr, List<string> _LayerToLock)
        {
            Dictionary<string, ObjectId> _Layers = GetLayers(_cdb, _tr, false, false);
            foreach (string _layer in _LayerToLock)
            {
                if (_Layers.ContainsKey(_layer))
                {
                    ObjectId _layid = _Layers[_layer];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_layid, OpenMode.ForWrite);
                    _ltr.IsLocked = true;
                    _ltr.Close();
                }
            }
        }
    }
}
