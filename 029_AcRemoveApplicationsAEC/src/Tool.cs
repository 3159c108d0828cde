/*
 * Strips extended data (XData) and unused registered applications from an AutoCAD drawing
 * database, then removes named-object dictionary entries. RunTool drives the sequence: it strips
 * XData from symbol tables and their records, strips it from every entity in every block, purges
 * registered applications, removes dictionary keys, and purges again. The XData passes must come
 * first, because a registered application that XData still refers to is not purgeable. Both passes
 * treat applications whose upper-cased name starts with a prefix in _AcadApplicationNames as
 * protected, and strip every other application. The dictionary pass keeps only keys that start
 * with a prefix in _AcadAppNames.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using acMain;

using AcRemoveApplicationsAEC.ToolMain;

using Autodesk.AutoCAD.DatabaseServices;

using str = System.String;


namespace AcRemoveApplicationsAEC
{
    /// <summary>
    /// Holds only static members, so the entry points can be called without an instance.
    /// </summary>
    class Tool : acMain.acMain
    {
        /// <summary>
        /// These are the key prefixes that RunTool keeps in the named objects dictionary, compared
        /// case-insensitively. A key such as "AEC_X" is kept, and any key matching none of these
        /// prefixes is removed.
        /// </summary>
        internal static List<str> _AcadAppNames = new List<str>() { "ACAD_", "ACDB", "AEC_", "ASE_", "AcStStandard" };
        /// <summary>
        /// These are the application name prefixes whose XData is kept. They are matched against
        /// the upper-cased record name without upper-casing the prefix, so entries must stay upper
        /// case. "ACAD" also covers names such as "ACAD_PSEXT".
        /// </summary>
        internal static List<str> _AcadApplicationNames = new List<str>() { "ACAD", "ACDB", "AEC", "ASE" };


        /// <summary>
        /// Initialises through acMain._myInit first, then runs the full cleanup on the database
        /// held in mInitialize._db.
        /// </summary>
        public static void RunTool()
        {
            acMain.acMain._myInit();
            RunTool(mInitialize._db);
        }
        /// <summary>
        /// Each step below opens its own transaction and commits it before the next starts. The
        /// dictionary removal is followed by a second purge, so applications freed by that removal
        /// can also be erased.
        /// </summary>
        public static void RunTool(Database _cdb)
        {
            acMain.acMain._myInit();

            //XData from Tables löschen
            RemoveTableObjectXData(_cdb);

            //XData von allen Zeichnungsobjekten löschen
            RemoeDrawingsObjectXData(_cdb);

            //PurgeDatabase
            PurgeDatabase(_cdb);

            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                List<ObjectId> _accollection = new List<ObjectId>();

                // Opened for write because keys are removed from it below.
                using (DBDictionary _dbd = (DBDictionary)tr.GetObject(_cdb.NamedObjectsDictionaryId, OpenMode.ForWrite))
                {
                    List<str> _removeKeys = new List<str>();

                    mInitialize._ed.WriteMessage("\nFounded Dictionaries by Applications:");

                    foreach (DBDictionaryEntry de in _dbd)
                    {
                        mInitialize._ed.WriteMessage("\n" + de.Key);
                        str _key = de.Key;

                        bool _rem = false;

                        // A key is kept only if it starts with one of the prefixes and is not
                        // ACAD_DGNLINESTYLECOMP. So "ACAD_GROUP" is kept, while
                        // "ACAD_DGNLINESTYLECOMP" falls through and is removed even though it
                        // starts with "ACAD_".
                        foreach (str s in _AcadAppNames) if (_key.ToUpper().StartsWith(s.ToUpper()) && _key.ToUpper() != "ACAD_DGNLINESTYLECOMP") { _rem = true; break; }

                        // Keys are collected first and removed in a second loop, because removing
                        // entries while enumerating the dictionary would disturb the enumeration.
                        if (!_rem) _removeKeys.Add(de.Key);

                    }
                    foreach (var k in _removeKeys)
                    {
                        // A key whose removal throws is silently left in place, and the loop goes
                        // on with the rest.
                        try { _dbd.Remove(k); }
                        catch {}
                    }
                    _dbd.Close();
                }

                // Runs in a nested transaction under the still-open outer one, so its changes
                // become final only when the outer transaction commits.
                PurgeDatabase(_cdb);

                // If anything above throws, the transaction is disposed without a commit, and the
                // dictionary removals are rolled back.
                tr.Commit();
            }
        }
        /// <summary>
        /// Forwards the database from mInitialize._db after initialising through acMain._myInit.
        /// </summary>
        private static void RemoeDrawingsObjectXData()
        {
            acMain.acMain._myInit();
            RemoeDrawingsObjectXData(mInitialize._db);
        }
        /// <summary>
        /// First builds the list of non-protected application names, then removes those
        /// applications' sections from the XData of every entity in every block table record.
        /// Locked layers are unlocked for the pass and relocked afterwards.
        /// </summary>
        private static void RemoeDrawingsObjectXData(Database _cdb)
        {
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                //Get all objectids
                ObjectIdCollection _oidsC = new ObjectIdCollection();

                List<str> _enabledApps = new List<str>();

                RegAppTable _rap = (RegAppTable)tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead);
                foreach (ObjectId _oid in _rap)
                {
                    if (_oid.IsValid)
                    {
                        _oidsC.Add(_oid);
                    }
                }

                mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId i in _oidsC)
                {
                    DBObject _dbo = tr.GetObject(i, OpenMode.ForWrite);
                    RegAppTableRecord _efAppRec = _dbo as RegAppTableRecord;

                    if (_efAppRec != null)
                    {
                        bool _skipApp = false;

                        // A name like "MYAPP" matches no prefix and is added to the strip list.
                        // "AECX" matches "AEC" and is skipped.
                        foreach (str s in _AcadApplicationNames) if (_efAppRec.Name.ToUpper().StartsWith(s)) { _skipApp = true; break; }

                        if (!_skipApp) _enabledApps.Add(_efAppRec.Name);
                    }

                    _dbo.Close();
                }

                _rap.Close();

                //Layer entsperren !!!
                List<str> _LayerNames = LayerUnlockAll(_cdb, tr);


                
                // Layers were unlocked just above, because opening an entity on a locked layer for
                // write fails. Walking every block table record reaches model space, paper space
                // layouts and block definitions alike.
                BlockTable _bt = (BlockTable)tr.GetObject(_cdb.BlockTableId, OpenMode.ForRead);
                foreach (var b in _bt)
                {
                    BlockTableRecord _btr = (BlockTableRecord)tr.GetObject(b, OpenMode.ForRead);

                    foreach (var id in _btr)
                    {
                        // Every entity is opened for write, even one without XData, since the
                        // check for XData comes after.
                        Entity _e = (Entity)tr.GetObject(id, OpenMode.ForWrite);

                        foreach (string _s in _enabledApps)
                        {
                            // Returns null when the entity carries no XData for this application,
                            // and the rebuild is skipped.
                            ResultBuffer rb = _e.GetXDataForApplication(_s);

                            if (rb != null)
                            {
                                bool _skipList = false;
                                ResultBuffer _rbNew = new ResultBuffer();

                                ResultBuffer _rbOld = _e.XData;

                                // XData is a flat list in which each group code 1001 starts a new
                                // application's section. Every value from the matching 1001 up to
                                // the next 1001 is dropped; the 1001 stays, as an application set
                                // without values loses its XData. For example, with [1001 X, 1000 a,
                                // 1001 Y, 1070 5], stripping X leaves [1001 X, 1001 Y, 1070 5].
                                foreach (TypedValue _tv in _rbOld)
                                {
                                    if (!_skipList && _tv.TypeCode == 1001 && _tv.Value.ToString() == _s) _skipList = true;
                                    else if (_skipList && _tv.TypeCode == 1001) _skipList = false;

                                    if (!_skipList || _tv.TypeCode == 1001) _rbNew.Add(_tv);
                                }

                                // Assigning the filtered buffer replaces the entity's whole XData.
                                // The next application in _enabledApps is then filtered against
                                // this updated XData.
                                _e.XData = _rbNew;
                            }
                        }

                        _e.Close();
                    }
                    _btr.Close();
                }
                _bt.Close();

                //LockLayer !!!
                LayerLock(_cdb, tr, _LayerNames);
                
                // The layers were relocked inside this same transaction, so the unlock, the edits
                // and the relock commit together.
                tr.Commit();
            }
        }
        private static void RemoveTableObjectXData()
        {
            acMain.acMain._myInit();
            RemoveTableObjectXData(mInitialize._db);
        }
        /// <summary>
        /// Strips the non-protected applications' XData, using the same list-building and 1001
        /// filtering as the entity pass. It does this for each record of nine symbol tables and
        /// then for each table object itself.
        /// </summary>
        private static void RemoveTableObjectXData(Database _cdb)
        {
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                //Get all objectids
                ObjectIdCollection _oidsC = new ObjectIdCollection();

                List<str> _enabledApps = new List<str>();

                RegAppTable _rap = (RegAppTable)tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead);
                foreach (ObjectId _oid in _rap)
                {
                    if (_oid.IsValid)
                    {
                        _oidsC.Add(_oid);
                    }
                }

                mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId i in _oidsC)
                {
                    DBObject _dbo = tr.GetObject(i, OpenMode.ForWrite);
                    RegAppTableRecord _efAppRec = _dbo as RegAppTableRecord;
                    if (_efAppRec != null)
                    {
                        bool _skipApp = false;

                        foreach (str s in _AcadApplicationNames) if (_efAppRec.Name.ToUpper().StartsWith(s)) { _skipApp = true; break; }

                        if (!_skipApp) _enabledApps.Add(_efAppRec.Name);
                    }

                    _dbo.Close();
                }

                _rap.Close();


                // Covers the block, layer, dimension style, registered application, text style,
                // linetype, UCS, view and viewport tables.
                ObjectIdCollection _oiCot = new ObjectIdCollection();
                _oiCot.Add(_cdb.BlockTableId);
                _oiCot.Add(_cdb.LayerTableId);
                _oiCot.Add(_cdb.DimStyleTableId);
                _oiCot.Add(_cdb.RegAppTableId);
                _oiCot.Add(_cdb.TextStyleTableId);
                _oiCot.Add(_cdb.LinetypeTableId);
                _oiCot.Add(_cdb.UcsTableId);
                _oiCot.Add(_cdb.ViewTableId);
                _oiCot.Add(_cdb.ViewportTableId);

                foreach (ObjectId _oi in _oiCot)
                {
                    // The table is opened for write because its own XData is rewritten after its
                    // records are done.
                    SymbolTable _t = (SymbolTable)tr.GetObject(_oi, OpenMode.ForWrite);

                    foreach (ObjectId _oid in _t)
                    {
                        SymbolTableRecord _tR = (SymbolTableRecord)tr.GetObject(_oid, OpenMode.ForWrite);

                        foreach (string _s in _enabledApps)
                        {
                            ResultBuffer rb = _tR.GetXDataForApplication(_s);

                            if (rb != null)
                            {
                                bool _skipList = false;
                                ResultBuffer _rbNew = new ResultBuffer();

                                ResultBuffer _rbOld = _tR.XData;

                                foreach (TypedValue _tv in _rbOld)
                                {
                                    if (!_skipList && _tv.TypeCode == 1001 && _tv.Value.ToString() == _s) _skipList = true;
                                    else if (_skipList && _tv.TypeCode == 1001) _skipList = false;

                                    if (!_skipList || _tv.TypeCode == 1001)  _rbNew.Add(_tv);
                                }

                                _tR.XData = _rbNew;
                            }
                        }
                        _tR.Close();
                    }

                    // This is the same filter applied to the table object's own XData rather than
                    // to a record's.
                    foreach (string _s in _enabledApps)
                    {
                        ResultBuffer rb = _t.GetXDataForApplication(_s);

                        if (rb != null)
                        {
                            bool _skipList = false;
                            ResultBuffer _rbNew = new ResultBuffer();

                            ResultBuffer _rbOld = _t.XData;

                            foreach (TypedValue _tv in _rbOld)
                            {

                                if (!_skipList && _tv.TypeCode == 1001 && _tv.Value.ToString() == _s) _skipList = true;
                                else if (_skipList && _tv.TypeCode == 1001)  _skipList = false;

                                if (!_skipList || _tv.TypeCode == 1001)  _rbNew.Add(_tv);
                            }

                            _t.XData = _rbNew;

                        }
                    }

                    _t.Close();
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Maps each record's name to its id. Dictionary.Add throws if a name repeats, whereas
        /// GetLayers guards against that.
        /// </summary>
        public static Dictionary<str, ObjectId> dtGetTableRecords(SymbolTable _lt, Transaction _tr)
        {
            Dictionary<str, ObjectId> _dict = new Dictionary<str, ObjectId>();

            foreach (var _ltr in _lt)
            {
                SymbolTableRecord _l = (SymbolTableRecord)_tr.GetObject(_ltr, OpenMode.ForRead);

                _dict.Add(_l.Name, _ltr);

                _l.Close();
            }

            return _dict;
        }

        private static int PurgeDatabase()
        {
            acMain.acMain._myInit();
            return PurgeDatabase(mInitialize._db);
        }
        /// <summary>
        /// Lists every registered application, lets Database.Purge narrow the list, erases what
        /// remains, and returns how many were erased.
        /// </summary>
        private static int PurgeDatabase(Database _cdb)
        {
            int _count = 0;

            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                //Get all objectids
                ObjectIdCollection _oidsC = new ObjectIdCollection();

                RegAppTable _rap = (RegAppTable)tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead);
                foreach (ObjectId _oid in _rap)
                {
                    if (_oid.IsValid)
                    {
                        _oidsC.Add(_oid);
                    }
                }

                mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId i in _oidsC)
                {
                    DBObject _dbo = tr.GetObject(i, OpenMode.ForWrite);
                    RegAppTableRecord _efAppRec = _dbo as RegAppTableRecord;
                    if (_efAppRec != null)
                    {
                        mInitialize._ed.WriteMessage("\n\"{0}\" ", _efAppRec.Name.ToString());
                    }
                }

                // Database.Purge removes from the collection every id that is still referenced,
                // leaving only purgeable ones. With five applications of which three are
                // referenced, two ids remain.
                _cdb.Purge(_oidsC);

                mInitialize._ed.WriteMessage("\nRegistered applications being purged: ");

                foreach (ObjectId i in _oidsC)
                {
                    DBObject _dbo = tr.GetObject(i, OpenMode.ForWrite);
                    RegAppTableRecord _efAppRec = _dbo as RegAppTableRecord;
                    if (_efAppRec != null)
                    {
                        mInitialize._ed.WriteMessage("\n\"{0}\" ", _efAppRec.Name.ToString());
                    }
                    // Erasing happens inside the transaction, so the purge takes effect only on
                    // commit.
                    _dbo.Erase();
                }
                // This is the count after Purge narrowed the collection, so it counts only erased
                // applications.
                _count = _oidsC.Count;
                tr.Commit();
            }

            return _count;
        }


        /// <summary>
        /// Unlocks every locked non-xref layer and returns their names, so LayerLock can restore
        /// exactly those layers later. Layers that were already unlocked are not returned and are
        /// never locked.
        /// </summary>
        private static List<str> LayerUnlockAll(Database _cdb, Transaction _tr)
        {
            List<str> _UnlockedLayers = new List<str>();

            Dictionary<str, ObjectId> _dt = GetLayers(_cdb, _tr);

            foreach (string _s in _dt.Keys)
            {
                ObjectId _oi = _dt[_s];
                LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_oi, OpenMode.ForRead);

                if (_ltr.IsLocked)
                {
                    // Records are opened for read and upgraded only when they are locked, so
                    // unlocked layers are never opened for write.
                    _ltr.UpgradeOpen();
                    _ltr.IsLocked = false;
                    _UnlockedLayers.Add(_s);
                }

                _ltr.Close();
            }

            return _UnlockedLayers;
        }
        /// <summary>
        /// With the defaults, a name containing "|" marks an xref layer and is excluded.
        /// (true,false) returns all layers, (true,true) returns only names containing "|", and
        /// (false,true) behaves like the defaults.
        /// </summary>
        private static Dictionary<str, ObjectId> GetLayers(Database _cdb, Transaction _tr, bool _IncludeXRefLayers = false, bool _OnlyXRefLayers = false)
        {
            Dictionary<str, ObjectId> _outList = new Dictionary<str, ObjectId>();

            LayerTable _lt = (LayerTable)_tr.GetObject(_cdb.LayerTableId, OpenMode.ForRead);

            foreach (ObjectId _oi in _lt)
            {
                LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_oi, OpenMode.ForRead);

                if ((_IncludeXRefLayers && !_OnlyXRefLayers) || (!_IncludeXRefLayers && !_ltr.Name.Contains("|")) || (_IncludeXRefLayers && _OnlyXRefLayers != false && _ltr.Name.Contains("|")))
                {
                    // Skips a name that is already present, so Add cannot throw on a repeat.
                    if (!_outList.ContainsKey(_ltr.Name))  
                        _outList.Add(_ltr.Name, _oi);
                }

                _ltr.Close();
            }

            _lt.Close();

            return _outList;
        }
        /// <summary>
        /// Relocks the named layers, looking them up again by name through GetLayers.
        /// </summary>
        private static void LayerLock(Database _cdb, Transaction _tr, List<str> _LayerToLock)
        {

            Dictionary<str, ObjectId> _dt = GetLayers(_cdb, _tr);
            
            foreach (str _s in _LayerToLock)
            {
                // A name no longer in the non-xref layer list is skipped rather than failing.
                if (_dt.ContainsKey(_s))
                {
                    ObjectId _oi = _dt[_s];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_oi, OpenMode.ForWrite);
                    _ltr.IsLocked = true;
                    _ltr.Close();
                }
            }
        }
    }

    
}
