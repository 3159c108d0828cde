using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcRemoveApplications
{
    partial class Tool
    {
        /// <summary>
        /// Strips the XData of every registered application not starting with one of
        /// _AcadApplicationNames from all entities of all block table records (taken over from the
        /// AEC variant of this tool, 029 Tool.cs).
        /// </summary>
        private static void RemoeDrawingsObjectXData(Database _cdb)
        {
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                //Get all objectids
                ObjectIdCollection _oidsC = new ObjectIdCollection();

                List<string> _enabledApps = new List<string>();

                RegAppTable _rap = (RegAppTable)tr.GetObject(_cdb.RegAppTableId, OpenMode.ForRead);
                foreach (ObjectId _oid in _rap)
                {
                    // Only valid ids are collected. Later steps open each one without checking
                    // again.
                    if (_oid.IsValid)
                    {
                        _oidsC.Add(_oid);
                    }
                }

                ToolMain.mInitialize._ed.WriteMessage("\nRegistered applications found in drawing: ");

                foreach (ObjectId i in _oidsC)
                {
                    // Each registration is opened for write even though it is only read. The name
                    // is what decides whether the application's XData gets stripped.
                    DBObject _dbo = tr.GetObject(i, OpenMode.ForWrite);
                    RegAppTableRecord _efAppRec = _dbo as RegAppTableRecord;

                    if (_efAppRec != null)
                    {
                        bool _skipApp = false;

                        // The record name is upper-cased, but s is not. Prefix matching is only
                        // case-insensitive because the list entries are already upper case.
                        foreach (string s in _AcadApplicationNames) if (_efAppRec.Name.ToUpper().StartsWith(s)) { _skipApp = true; break; }

                        if (!_skipApp) _enabledApps.Add(_efAppRec.Name);
                    }

                    _dbo.Close();
                }

                _rap.Close();

                //Layer entsperren !!!
                List<string> _LayerNames = LayerUnlockAll(_cdb, tr);


                
                BlockTable _bt = (BlockTable)tr.GetObject(_cdb.BlockTableId, OpenMode.ForRead);
                foreach (var b in _bt)
                {
                    BlockTableRecord _btr = (BlockTableRecord)tr.GetObject(b, OpenMode.ForRead);

                    foreach (var id in _btr)
                    {
                        // Every entity in every block table record is opened for write, including
                        // those in layouts and block definitions.
                        Entity _e = (Entity)tr.GetObject(id, OpenMode.ForWrite);

                        foreach (string _s in _enabledApps)
                        {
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
                                    // When a second 1001 is found, it switches skipping off on the
                                    // same item, so that 1001 entry is itself kept.
                                    if (!_skipList && _tv.TypeCode == 1001 && _tv.Value.ToString() == _s) _skipList = true;
                                    else if (_skipList && _tv.TypeCode == 1001) _skipList = false;

                                    if (!_skipList || _tv.TypeCode == 1001) _rbNew.Add(_tv);
                                }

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
                
                tr.Commit();
            }
        }
    }
}
