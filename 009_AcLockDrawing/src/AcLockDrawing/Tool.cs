/*
 * Locks a drawing by moving every block definition and all model-space content into anonymous
 * blocks, and unlocks it again from a name table protected by a key string. LockDrawing() asks
 * whether to hide the content and asks for a key, then the database overload copies each block
 * table record into an anonymous block. It saves encrypted handle/original-name pairs in a
 * dictionary named after the key's MD5 hash, wraps model space into one MInsertBlock, optionally
 * on a locked hidden layer, and purges. UnlockDrawing() reverses this: it reads and decrypts the
 * table, rebuilds named blocks, explodes the MInsertBlock back into model space, erases the hidden
 * layer and purges. The table is the only link between the two halves, so unlocking needs the same
 * key string that was used to lock.
 */
using System;
using System.Text;
using System.Collections.Generic;

using System.Data;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using ACM = acMain.acMain;
using csExtensions;
using AcObjectExtensions;
using System.Windows.Forms;



namespace AcLockDrawing
{
    /// <summary>
    /// Both interactive commands call ACM._myInit first and then take the editor, document and
    /// database from ToolMain.mInitialize.
    /// </summary>
    class Tool:ACM
    {
        internal static Properties.Settings _Settings;

        #region Drawing _Lock-Funktions
        public static void LockDrawing()
        {
            _Settings = Properties.Settings.Default;
            ACM._myInit();

            var Sett = Properties.Settings.Default;
            // Answering "Ja" puts the model-space container on a new locked layer that is hidden
            // after the container is placed on it. "Ja" is also the default keyword.
            PromptKeywordOptions pko = new PromptKeywordOptions("Objekte auch gegen Verschieben sichern?");
            pko.Keywords.Add("Ja");
            pko.Keywords.Add("Nein");
            pko.Keywords.Default = "Ja";

            PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
            // Any status other than OK ends the command before the settings or the drawing are
            // changed.
            if (pr.Status != PromptStatus.OK) return;
            bool _LockLayer = (pr.StringResult == "Ja");

            PromptStringOptions pso = new PromptStringOptions("\nSchlüssel-Zeichenkette zur Zeichnungssperre: ");
            pso.AllowSpaces = false;
            // The last key is offered as the default only for the same drawing, compared
            // case-insensitively, and only if the stored key is not blank. For example, "C:\A.DWG"
            // matches "c:\a.dwg".
            if (Sett.LastDrawing.ToUpper() == ToolMain.mInitialize._doc.Name.ToUpper() && Sett.LastPasswort.Trim() != "")
            {
                 pso.DefaultValue = Sett.LastPasswort;
            }
            PromptResult pRes = ToolMain.mInitialize._ed.GetString(pso);
            // Only Cancel stops the command here; other statuses continue with StringResult.
            if (pRes.Status == PromptStatus.Cancel) return;
            // The key and the document name are stored so that locking the same drawing again can
            // prefill the key.
            Sett.LastPasswort = pRes.StringResult;
            Sett.LastDrawing = ToolMain.mInitialize._doc.Name;
            Sett.Save();

            // The hash becomes the name of the dictionary that holds the table, and the raw key is
            // passed separately to encrypt the entries. UnlockDrawing computes the hash the same
            // way, so the dictionary is found only with the same key.
            String _CryptKey = csExtensions.Security.md5.ToMD5(pRes.StringResult, true);

            LockDrawing(ToolMain.mInitialize._db, _CryptKey, pRes.StringResult, _LockLayer);
        }

        /// <summary>Sperrt die Zeichnung zu dem angegebenen Passwort. Dazu wird der Model-Space-Inhalt in einen
        /// UnnamendBlock verschoben. Da man aber noch den Inhalt des UnnamendBlock anzeigen/editieren kann
        /// wird dieser in ein Layer verschoben der erst danach gelockt und versteckt wird.
        /// (Man kann diesen dann nicht mehr in den LayerManager sehen)
        /// </summary>
        public static void LockDrawing(Database _cdb,String _CryptKey, String _pwd, Boolean _LockLayer)
        {
            _Settings = Properties.Settings.Default;
            ObjectId _LayerId = ObjectId.Null;
            using (Transaction tr1 = _cdb.TransactionManager.StartTransaction())
            {
                // Hidden-Layer zur Speicherung des UnnamendBlocks erzeugen
                if (_LockLayer == true)
                {
                    LayerTable _lt = (LayerTable)tr1.GetObject(_cdb.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord _ny = new LayerTableRecord();
                    // The layer name is "L" followed by the current tick count; a tick count of
                    // 123456 gives "L123456". The layer starts out locked, and it is hidden later
                    // in the second transaction.
                    _ny.Name = "L" + DateTime.Now.Ticks.ToString();
                    _ny.IsLocked = true;
                    _lt.Add(_ny);
                    tr1.AddNewlyCreatedDBObject(_ny, true);
                    _LayerId = _ny.ObjectId;
                    _ny.Close();
                    _lt.Close();
                }

                // Rename BlockReferences to UnnamendBlockReferences
                ObjectIdCollection _ubtrIdColl = _cdb.dtGetBlockTableRecords(tr1, false);
                // Each record is copied in its own nested transaction. Records without entities
                // return Null from the copy and keep their name.
                foreach (ObjectId _btrId in _ubtrIdColl)
                {
                    CloneBtrToUnnamendBtr(_btrId, _CryptKey, _pwd);
                }
                // When there are no block records, a placeholder entry is stored. Without it the
                // table would stay empty, and UnlockDrawing would reject even the correct key.
                if (_ubtrIdColl.Count == 0) SaveToConvertTable(_cdb, tr1, "?", "*?", _CryptKey, _pwd);
                tr1.Commit();
            }

            // Verschieben aller Elemente aus Modelspace in einen UnnamendBlock
            // und diesen im Model Space verschieben und einer versteckten Layer zuweisen
            using (Transaction tr2 = _cdb.TransactionManager.StartTransaction())
            {
                BlockTableRecord _ms = _cdb.dtGetModelSpace(tr2);
                List<Entity> _listEnts = new List<Entity>();
                foreach (ObjectId _id in _ms)
                {
                    // Erased objects are skipped, and forceOpenOnLockedLayer is true, so entities
                    // on locked layers are still moved.
                    Entity _ent = (Entity)tr2.GetObject(_id, OpenMode.ForWrite, false, true);
                    // The clones stay outside the database until dtAddUnnamedBlock adds them to
                    // the new anonymous block. The originals are erased right after being cloned.
                    _listEnts.Add((Entity)_ent.Clone());
                    _ent.Erase(true);
                    _ent.Close();
                }
                ObjectId _ubtrId = _cdb.dtAddUnnamedBlock(tr2, "X", _listEnts, new Point3d());

                // A 1x1 MInsertBlock at the origin is used because UnlockDrawing recognizes the
                // container by this exact type.
                BlockReference _mbref = new MInsertBlock(new Point3d(), _ubtrId, 1, 1, 0, 0);
                if(_LockLayer==true)_mbref.LayerId = _LayerId;
                _ms.dtAppendEntity(tr2, _mbref);
                _mbref.Close();
                _ms.Close();
                // The layer is hidden only after the container has been appended onto it.
                if (_LockLayer == true)
                {
                    LayerTableRecord _lr = (LayerTableRecord)tr2.GetObject(_LayerId, OpenMode.ForWrite);
                    _lr.IsHidden = true;
                    _lr.Close();
                }
                tr2.Commit();
            }
            // Purge BlockTable
            using (Transaction tr3 = _cdb.TransactionManager.StartTransaction())
            {
                // Purging runs in a separate transaction, so the redirected references and the
                // erased entities are already committed when unreferenced definitions are removed.
                _cdb.dtPurge(tr3);
                tr3.Commit();
            }
        }

        #endregion

        #region Drawing _Unlock-Funktions
        public static void UnlockDrawing()
        {
            ACM._myInit();

            PromptStringOptions pso = new PromptStringOptions("\nSchlüssel-Zeichenkette zum Zeichnung entsperren: ");
            pso.AllowSpaces = false;
            PromptResult pRes = ToolMain.mInitialize._ed.GetString(pso);
            // Only Cancel stops the command here.
            if (pRes.Status == PromptStatus.Cancel) return;

            String _CryptKey = csExtensions.Security.md5.ToMD5(pRes.StringResult, true);

            //Zuordnungstabelle einlesen
            Dictionary<string, string> _NamenZuordnung = new Dictionary<string, string>();
            using (Transaction _t = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                // With a wrong key, the hash names a dictionary with no entries, so the count is
                // 0. The transaction is then disposed without Commit, which discards anything the
                // lookup created.
                _NamenZuordnung = ReadFromConvertTable(ToolMain.mInitialize._db, _t, _CryptKey, pRes.StringResult);
                if (_NamenZuordnung.Count > 0)
                {
                    // Only records whose handle appears as a key in the table are rebuilt;
                    // CloneBtrFromUnnamendBtr skips all others.
                    ObjectIdCollection _ubtrIdColl = ToolMain.mInitialize._db.dtGetBlockTableRecords(_t, true);
                    foreach (ObjectId _ubtrId in _ubtrIdColl)
                    {
                        CloneBtrFromUnnamendBtr(_ubtrId, _NamenZuordnung);
                    }
                    _t.Commit();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("FalschesPasswort!\n\nZeichnung wird nicht entsperrt!", "Falsches Passwort",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }

            // Model space is restored only after the renamed block definitions are committed, so
            // the exploded content points to named blocks.
            if (_NamenZuordnung.Count > 0)
            {
                UnlockDrawing(ToolMain.mInitialize._db, _NamenZuordnung);
            }
        }

        /// <summary>Entsperrt die Zeichnung anhand der angegebenen Namenszuordnung.
        /// </summary>
        public static void UnlockDrawing(Database _cdb, Dictionary<string,string> _NamenZuordnung)
        {
            // Verschieben der UnnamendBlock Objekte in den ModelSpace      
            using (Transaction _t = _cdb.TransactionManager.StartTransaction())
            {

                // Stays Null unless a container sits on a hidden layer, which happens only when
                // the drawing was locked with "Ja".
                ObjectId _layerid = ObjectId.Null;
                BlockTableRecord _ms = _cdb.dtGetModelSpace(_t);
                foreach (ObjectId _id in _ms)
                {
                    Entity _ent = (Entity)_t.GetObject(_id, OpenMode.ForWrite, false, true);
                    // The exact type check means plain BlockReferences and any derived types are
                    // left alone.
                    if (_ent.GetType() == typeof(MInsertBlock))
                    {
                        LayerTableRecord _lr = (LayerTableRecord)_t.GetObject(_ent.LayerId, OpenMode.ForRead);
                        if (_lr.IsHidden) _layerid = _ent.LayerId;
                        _lr.Close();
                        MInsertBlock _mbref = (MInsertBlock)_ent;
                        // Forcing a 1x1 grid before exploding yields a single copy of the content,
                        // even if rows or columns were changed after locking.
                        _mbref.Columns = 1;
                        _mbref.Rows = 1;
                        _mbref.ExplodeToOwnerSpace();
                        _ent.Erase(true);
                    }
                    _ent.Close();
                }
                _ms.Close();

                // The layer is erased only after the container on it has been erased in this same
                // transaction.
                if (_layerid != ObjectId.Null)
                {
                    LayerTableRecord _lt = (LayerTableRecord)_t.GetObject(_layerid, OpenMode.ForWrite);
                    _lt.Erase(true);
                    _lt.Close();
                }

                _t.Commit();
            }

            // Block Table bereinigen
            using (Transaction _t = _cdb.TransactionManager.StartTransaction())
            {
                // Purging afterwards removes anonymous definitions that no reference uses anymore.
                _cdb.dtPurge(_t);
                _t.Commit();
            }
        }

        /// <summary>
        /// Returns the new anonymous record's id, or Null if the source record has no entities. In
        /// that case no table entry is written and the existing references stay unchanged.
        /// </summary>
        private static ObjectId CloneBtrToUnnamendBtr(ObjectId _btrIdToClone, string _dictName, string _pass)
        {
            Database _db = _btrIdToClone.Database;
            ObjectId _ubtrid = ObjectId.Null;
            using (Transaction _t = _db.TransactionManager.StartTransaction())
            {
                List<Entity> _listEnts = new List<Entity>();
                BlockTableRecord _btr = (BlockTableRecord)_t.GetObject(_btrIdToClone, OpenMode.ForRead);
                String _origName = _btr.Name;
                foreach (ObjectId _objId in _btr)
                {
                    // forceOpenOnLockedLayer lets entities on locked layers be cloned too.
                    Entity _ent = (Entity)_t.GetObject(_objId, OpenMode.ForWrite, false, true);
                    Entity _entclone = (Entity)_ent.Clone();
                    _listEnts.Add(_entclone);
                    _ent.Close();
                }
                if (_listEnts.Count > 0)
                {
                    // Keeping the original block origin means the redirected references place the
                    // geometry exactly where it was.
                    _ubtrid = _db.dtAddUnnamedBlock(_t, "X", _listEnts, _btr.Origin);
                    // The handle string, for example "2A3", is the name that UnlockDrawing later
                    // matches against this record's handle.
                    String _UnnamendName = _ubtrid.Handle.ToString();
                    // Reference ids are collected before the record is closed; each one is
                    // redirected below.
                    ObjectIdCollection _oIdColle = _btr.GetBlockReferenceIds(true, true);
                    _btr.Close();
                    //Saveto ControlTable
                    SaveToConvertTable(_db, _t, _origName, _UnnamendName, _dictName, _pass);
                    //change Blockreferences
                    foreach (ObjectId _br in _oIdColle)
                    {
                        BlockReference _bref = (BlockReference)_t.GetObject(_br, OpenMode.ForWrite, false, true);
                        _bref.BlockTableRecord = _ubtrid;
                        _bref.Close();
                    }
                }
                // This transaction is nested in the caller's, so its changes become final only
                // when the outer transaction commits.
                _t.Commit();
            }
            return _ubtrid;
        }

        /// <summary>
        /// Rebuilds a named block from an anonymous one and moves its references back. Records
        /// whose handle is not in the table are left as they are, including the model-space
        /// container and the placeholder entry.
        /// </summary>
        public static void CloneBtrFromUnnamendBtr(ObjectId _ubtrIdToClone, Dictionary<string,string> _NamenZuordnung)
        {
            Database _db = _ubtrIdToClone.Database;
            using (Transaction _t = _db.TransactionManager.StartTransaction())
            {
                List<Entity> _listEnts = new List<Entity>();
                BlockTableRecord _ubtr = (BlockTableRecord)_t.GetObject(_ubtrIdToClone, OpenMode.ForRead);
                if (_NamenZuordnung.ContainsKey(_ubtrIdToClone.Handle.ToString()))
                {
                    foreach (ObjectId _objId in _ubtr)
                    {
                        Entity _ent = (Entity)_t.GetObject(_objId, OpenMode.ForWrite, false, true);
                        Entity _entclone = (Entity)_ent.Clone();
                        _listEnts.Add(_entclone);
                        _ent.Close();
                    }
                    if (_listEnts.Count > 0)
                    {
                        // The new block gets the decrypted original name and keeps the anonymous
                        // block's origin.
                        ObjectId _btrid = _db.dtAddBlock(_t,_NamenZuordnung[_ubtrIdToClone.Handle.ToString()], _listEnts, _ubtr.Origin);
                        ObjectIdCollection _oIdColle = _ubtr.GetBlockReferenceIds(true, true);
                        _ubtr.Close();
                        //change Blockreferences
                        foreach (ObjectId _br in _oIdColle)
                        {
                            BlockReference _bref = (BlockReference)_t.GetObject(_br, OpenMode.ForWrite, false, true);
                            // Each direct reference to the anonymous record is switched to the
                            // rebuilt named block.
                            _bref.BlockTableRecord = _btrid;
                            _bref.Close();
                        }
                    }
                }
                _t.Commit();
            }
        }
        #endregion
        #region Controltable_Save/Read-Funktions
        /// <summary>
        /// Erzeugt einen XRecord in einem Unterdictionary des NODs
        /// </summary>
        /// <param name="_cdb">Database des Drawings</param>
        /// <param name="_t">Transaktion</param>
        /// <param name="_origName">Text des Backup-Eintrages</param>
        /// <param name="_UnnamendName">Merk-Nummer</param>
        /// <param name="_dictName">Name des Crypto KEys</param>
        /// <param name="_pass">Passwort des Users</param>
        private static void SaveToConvertTable(
            Database _cdb, 
            Transaction _t, 
            String _origName, 
            String _UnnamendName, 
            String _dictName, 
            String _pass)
        {
            // The dictionary name is the key hash passed in by the caller. If the id comes back
            // Null, nothing is saved.
            ObjectId _id = _cdb.dtGetOrCreateDictionary(_t, _dictName);
            if (_id != ObjectId.Null)
            {
                DBDictionary _da = (DBDictionary)_t.GetObject(_id, OpenMode.ForWrite, false);
                // The original name and the handle are both encrypted with the raw key string, so
                // the pair can only be read back with that exact string.
                String _orgname = csExtensions.Security.RijndaelCrypt.Encrypt(_origName, _pass);
                // ReadFromConvertTable reads only DxfCode.Text values, so the round trip depends
                // on MakeXRecord storing the string under that code.
                Xrecord _xr = AcObjectExtensions.Helper.MakeXRecord(new object[] { _orgname });
                // The encrypted handle is the entry key, and the Xrecord with the encrypted
                // original name is its value.
                _da.SetAt(csExtensions.Security.RijndaelCrypt.Encrypt(_UnnamendName, _pass), _xr);
                _xr.Close();
                _da.Close();
            }
        }

        /// <summary>
        /// Read the XRecords of the Unterdictionary
        /// </summary>
        /// <param name="_cdb">Database des Drawings</param>
        /// <param name="_t">Transaction</param>
        /// <param name="_dictName">Dictionay-Name = Crypto</param>
        /// <param name="_pass">Password des Users</param>
        /// <returns>Dictionary of the BackupTable</returns>
        public static Dictionary<String, String> ReadFromConvertTable(Database _cdb, Transaction _t, String _dictName, String _pass)
        {
            Dictionary<String, String> _namenzuordnung = new Dictionary<string, string>();
            // Reading also goes through the get-or-create helper. Whether the dictionary exists is
            // therefore not what tells a correct key from a wrong one; the number of entries does.
            ObjectId _id = _cdb.dtGetOrCreateDictionary(_t, _dictName);
            if (_id != ObjectId.Null)
            {
                DBDictionary _da = (DBDictionary)_t.GetObject(_id, OpenMode.ForRead, false);
                foreach (DBDictionaryEntry de in _da)
                {
                    // The decrypted entry key is the anonymous record's handle string that
                    // CloneBtrFromUnnamendBtr looks up.
                    string _key = csExtensions.Security.RijndaelCrypt.Decrypt(de.Key, _pass);
                    ObjectId _oId = de.Value;
                    Xrecord _xr = (Xrecord)_t.GetObject(_oId, OpenMode.ForRead, false);
                   
                    // Stays empty if the Xrecord has no text value. If there are several text
                    // values, the last one wins.
                    String _val = "";
                    foreach (TypedValue tv in _xr.Data)
                    {
                        if (tv.TypeCode == (int)DxfCode.Text)
                        {
                            _val = csExtensions.Security.RijndaelCrypt.Decrypt((String)tv.Value, _pass);
                        }
                    }

                    // Add throws if two entries decrypt to the same handle string.
                    _namenzuordnung.Add(_key, _val);
                }
                _da.Close();
            }
            // An empty result is what UnlockDrawing treats as a wrong key.
            return _namenzuordnung;
        }
        #endregion
    }
}
