/*
 * Password-protects an AutoCAD drawing and later reverses it. Locking copies the whole drawing
 * into one anonymous block definition. It then renames each block definition returned by
 * dtGetBlockTableRecords to an anonymous name, recording an encrypted handle-to-name map in a
 * dictionary named by the MD5 of the password. Finally it replaces model space with a single
 * MInsertBlock of the copy, optionally on a new locked, hidden layer. Unlocking derives the same
 * dictionary name from the entered password, restores the block names, explodes the MInsertBlock
 * back into model space and erases its hidden layer. Both directions end by purging the database
 * in a separate transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Cad = Autodesk.AutoCAD.ApplicationServices.Application;
using System.Windows.Forms;

using ACconditions = Autodesk.AutoCAD.DatabaseServices;

using csExtensions.Security;

using AcObjectExtensions;

namespace LannoFen
{
    class Tool : acMain.acMain
    {
        // Properties
        internal static Properties.Settings _Settings;

        /// <summary>
        /// Interactive lock command: asks for a password, remembers it with the drawing name, then
        /// locks the active database with a layer.
        /// </summary>
        internal static void LockDrawing()
        {
            _Settings = Properties.Settings.Default;
            acMain.acMain._myInit();
            Properties.Settings ste = Properties.Settings.Default;
            bool _LockLayer = true;

            PromptStringOptions pso = new PromptStringOptions("\n" + Resources.Res.GetPassword + ": ");
            pso.AllowSpaces = false;
            // The last password is offered as the default only when the active document's name
            // matches the stored name, ignoring case, and the stored password is not blank.
            if (ste.LastDrawing.ToUpper() == ToolMain.mInitialize._doc.Name.ToUpper() && ste.LastPasswort.Trim() != "")
            {
                pso.DefaultValue = ste.LastPasswort;
            }
            PromptResult pr = ToolMain.mInitialize._ed.GetString(pso);

            if (pr.Status == PromptStatus.Cancel) return;

            // Stored before locking, so repeating the command on the same drawing prefills the
            // prompt.
            ste.LastPasswort = pr.StringResult;
            ste.LastDrawing = ToolMain.mInitialize._doc.Name;
            ste.Save();

            // The same password always yields the same hash, which is how UnlockDrawing finds this
            // dictionary again; the plain password separately serves as the encryption key for its
            // entries.
            string _CryptKey = md5.ToMD5(pr.StringResult, true);
            LockDrawing(ToolMain.mInitialize._db, _CryptKey, pr.StringResult, _LockLayer);
        }

        internal static void LockDrawing(Database _cdb, string _CryptKey, string _pwd, bool _LockLayer)
        {
            _Settings = Properties.Settings.Default;

            // Wblock plus Insert with "*U" builds an anonymous block definition holding the
            // drawing as it is now, before any renaming below; idBtr is what the MInsertBlock will
            // reference.
            Database holdDb = _cdb.Wblock();
            ObjectId idBtr = _cdb.Insert("*U", holdDb, true);

            ObjectId lay1Id = ObjectId.Null;

            using (Transaction t = _cdb.TransactionManager.StartTransaction())
            {
                if (_LockLayer)
                {
                    using (LayerTable lt = (LayerTable)t.GetObject(_cdb.LayerTableId, OpenMode.ForWrite))
                    {
                        using (LayerTableRecord ltr = new LayerTableRecord())
                        {
                            // The tick count makes the layer name differ between calls, so
                            // repeated locks do not collide with an existing layer.
                            ltr.Name = "L" + DateTime.Now.Ticks.ToString();
                            // The layer is locked here and hidden only in the next transaction,
                            // after the insert has been placed on it.
                            ltr.IsLocked = true;
                            lt.Add(ltr);
                            t.AddNewlyCreatedDBObject(ltr, true);
                            lay1Id = ltr.ObjectId;
                        }
                    }
                }

                ObjectIdCollection objs = _cdb.dtGetBlockTableRecords(t, false);
                // With no records returned, a placeholder entry is stored so the dictionary is not
                // empty and unlocking with the right password still proceeds; its key "*?" can
                // never equal a hexadecimal handle string, so no block is renamed from it.
                if (objs.Count == 0)
                {
                    SaveToConvertTable(_cdb, t, "?", "*?", _CryptKey, _pwd);
                }
                else
                {
                    foreach (ObjectId id in objs)
                    {
                        // Each record is renamed and recorded in its own transaction nested inside
                        // this one.
                        CloneBtrToUnnamendBtr(id, _CryptKey, _pwd);
                    }
                }

                t.Commit();
            }

            #region der Layout und ModelSpacebereich ersetzen

            using (Transaction t = _cdb.TransactionManager.StartTransaction())
            {
                using (BlockTableRecord btr = _cdb.dtGetModelSpace(t))
                {
                    // Erases every model space entity, forcing the open even on locked layers; the
                    // geometry survives inside the anonymous copy.
                    foreach (ObjectId id in btr)
                    {
                        using (Entity ent = (Entity)t.GetObject(id, OpenMode.ForWrite, false, true))
                        {
                            ent.Erase(true);
                        }
                    }

                    // One row and one column with zero spacing, placed at the origin, so the
                    // drawing shows a single instance of the copy.
                    using (MInsertBlock mInsert = new MInsertBlock(new Autodesk.AutoCAD.Geometry.Point3d(), idBtr, 1, 1, 0.0, 0.0))
                    {
                        if (_LockLayer)
                        {
                            mInsert.LayerId = lay1Id;
                        }
                        btr.dtAppendEntity(t, mInsert);
                    }
                }

                if (_LockLayer)
                {
                    using (LayerTableRecord _tblRec = (LayerTableRecord)t.GetObject(lay1Id, OpenMode.ForWrite))
                    {
                        _tblRec.IsHidden = true;
                    }
                }

                t.Commit();
            }
            #endregion
            using (Transaction t = _cdb.TransactionManager.StartTransaction())
            {
                // Purging runs only after the swap has been committed.
                _cdb.dtPurge(t);
                t.Commit();
            }
        }

        /// <summary>
        /// Interactive unlock command; unlike locking, the prompt has no default value.
        /// </summary>
        internal static void UnlockDrawing()
        {
            acMain.acMain._myInit();

            PromptStringOptions pso = new PromptStringOptions("\n" + Resources.Res.GetPassword + ": ");
            pso.AllowSpaces = false;
            PromptResult pr = ToolMain.mInitialize._ed.GetString(pso);

            if (pr.Status == PromptStatus.Cancel) return;

            string _CryptKey = md5.ToMD5(pr.StringResult, true);

            Dictionary<string, string> _NamenZuordnung = new Dictionary<string, string>();

            using (Transaction t = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                // Keys of the map are handle strings of the renamed records; values are their
                // original names.
                _NamenZuordnung = ReadFromConvertTable(ToolMain.mInitialize._db, t, _CryptKey, pr.StringResult);

                // A wrong password hashes to a different dictionary name, so the map comes back
                // empty and only the error message is shown, leaving the drawing as it is.
                if (_NamenZuordnung.Count > 0)
                {
                    ObjectIdCollection objs = ToolMain.mInitialize._db.dtGetBlockTableRecords(t, true);

                    foreach (ObjectId _ubtrIdToClone in objs)
                    {
                        CloneBtrFromUnnamendBtr(_ubtrIdToClone, _NamenZuordnung);
                    }
                    t.Commit();
                }
                else
                {
                    MessageBox.Show(Resources.Res.PasswortFalsch + "\n\n" + Resources.Res.ZeichnungNichtEntsperrt,Resources.Res.PasswortFalsch , MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Replacing the insert runs after the renaming transaction has been committed and
            // disposed.
            if (_NamenZuordnung.Count > 0)
            {
                UnlockDrawing(ToolMain.mInitialize._db, _NamenZuordnung);
            }
        }
        /// <summary>
        /// Replaces the single MInsertBlock in model space with its exploded contents and removes
        /// the hidden layer it sat on.
        /// </summary>
        internal static void UnlockDrawing(Database _cdb, Dictionary<string, string> _NamenZuordnung)
        {
            using (Transaction t = _cdb.TransactionManager.StartTransaction())
            {
                ObjectId _LayerInBlock = ObjectId.Null;
                using (BlockTableRecord btr = _cdb.dtGetModelSpace(t))
                {
                    foreach (ObjectId id in btr)
                    {
                        using (Entity ent = (Entity)t.GetObject(id, OpenMode.ForWrite, false, true))
                        {
                            // Exact type comparison, so only MInsertBlock itself matches, not
                            // derived types.
                            if (ent.GetType() == typeof(MInsertBlock))
                            {
                                using (LayerTableRecord _tbl = (LayerTableRecord)t.GetObject(ent.LayerId, OpenMode.ForRead))
                                {
                                    // A layer is marked for deletion only when it is hidden; with
                                    // several such inserts, the last one's layer is kept.
                                    if (_tbl.IsHidden)
                                    {
                                        _LayerInBlock = ent.LayerId;
                                    }
                                }
                                MInsertBlock mInsert = (MInsertBlock)ent;
                                // Resetting rows and columns to 1 before exploding yields exactly
                                // one copy of the contents.
                                mInsert.Columns = 1;
                                mInsert.Rows = 1;
                                mInsert.ExplodeToOwnerSpace();
                                ent.Erase(true);
                            }
                        }
                    }
                }
                // The layer is erased after its insert, so nothing on it remains.
                if(_LayerInBlock != ObjectId.Null)
                {
                    using (LayerTableRecord _tblRec = (LayerTableRecord)t.GetObject(_LayerInBlock, OpenMode.ForWrite))
                    {
                        _tblRec.Erase(true);
                    }
                }

                t.Commit();
            }

            using (Transaction t = _cdb.TransactionManager.StartTransaction())
            {
                _cdb.dtPurge(t);
                t.Commit();
            }
        }

        /// <summary>
        /// Renames one block definition to an anonymous name and records handle to old name in the
        /// password dictionary. The handle does not change when the name does, which is why it
        /// serves as the key.
        /// </summary>
        private static ObjectId CloneBtrToUnnamendBtr(ObjectId _btrIdToClone, string _dictName, string _pass)
        {
            Database holdDb = _btrIdToClone.Database;

            using (Transaction t = holdDb.TransactionManager.StartTransaction())
            {
                string _oldName = "";
                using (BlockTableRecord btr = (BlockTableRecord)t.GetObject(_btrIdToClone, OpenMode.ForWrite))
                {
                    _oldName = btr.Name;
                    btr.Name = "*U";
                }
                {
                    // Handle.ToString gives the hexadecimal handle, for example "2A", which
                    // CloneBtrFromUnnamendBtr compares against.
                    string h = _btrIdToClone.Handle.ToString();
                    SaveToConvertTable(holdDb, t, _oldName, h, _dictName, _pass);
                }
                t.Commit();
            }

            return _btrIdToClone;
        }
        /// <summary>
        /// Restores a block definition's original name when its handle appears in the decrypted
        /// map.
        /// </summary>
        internal static void CloneBtrFromUnnamendBtr(ObjectId _ubtrIdToClone, Dictionary<string, string> _NamenZuordnung)
        {
            Database holdDb = _ubtrIdToClone.Database;

            using (Transaction t = holdDb.TransactionManager.StartTransaction())
            {
                using (BlockTableRecord btr = (BlockTableRecord)t.GetObject(_ubtrIdToClone, OpenMode.ForWrite))
                {
                    // Records missing from the map, such as anonymous blocks that existed before
                    // locking, keep their names.
                    if (_NamenZuordnung.ContainsKey(_ubtrIdToClone.Handle.ToString()))
                    {
                        btr.Name = _NamenZuordnung[_ubtrIdToClone.Handle.ToString()];
                    }
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Writes one entry to the dictionary named _dictName. Both parts are encrypted with the
        /// password: the dictionary key holds _UnnamendName and a single-item Xrecord holds
        /// _origName.
        /// </summary>
        private static void SaveToConvertTable(Database _cdb, Transaction _t, string _origName, string _UnnamendName, string _dictName, string _pass)
        {
            ObjectId idDict = AcObjectExtensions._DbDictionary.dtGetOrCreateDictionary(_cdb, _t, _dictName);
            if (idDict != ObjectId.Null)
            {
                using (DBDictionary dict = (DBDictionary)_t.GetObject(idDict, OpenMode.ForWrite))
                {
                    object[] rbItems = { RijndaelCrypt.Encrypt(_origName, _pass) };
                    using (Xrecord xrec = Helper.MakeXRecord(rbItems))
                    {
                        // SetAt replaces any existing entry under the same encrypted key.
                        dict.SetAt(RijndaelCrypt.Encrypt(_UnnamendName, _pass), xrec);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the password dictionary back into a plain map, decrypting each key and its Xrecord
        /// value. Returns an empty map when the dictionary id is null or the dictionary has no
        /// entries.
        /// </summary>
        internal static Dictionary<string, string> ReadFromConvertTable(Database _cdb, Transaction _t, string _dictName, string _pass)
        {
            Dictionary<string, string> _CloneBtrs = new Dictionary<string, string>();

            ObjectId idDict = AcObjectExtensions._DbDictionary.dtGetOrCreateDictionary(_cdb, _t, _dictName);
            if (idDict != ObjectId.Null)
            {
                using (DBDictionary dict = (DBDictionary)_t.GetObject(idDict, OpenMode.ForRead))
                {
                    foreach (DBDictionaryEntry item in dict) //Dictionary-Records
                    {
                        string _dictEntryKey = RijndaelCrypt.Decrypt(item.Key, _pass);
                        ObjectId _xRecObjId = item.Value;
                        string _dictEntryOldValue = "";
                        using (Xrecord _xRec = (Xrecord)_t.GetObject(_xRecObjId, OpenMode.ForRead))
                        {
                            foreach (TypedValue tval in _xRec.Data)
                            {
                                // Only string-typed values are decrypted; if there are several,
                                // the last one wins, and with none the value stays an empty
                                // string.
                                if (tval.TypeCode == (int)LispDataTypeXRecord.String)
                                {
                                    _dictEntryOldValue = RijndaelCrypt.Decrypt((string)tval.Value, _pass);
                                }
                            }
                        }
                        // Dictionary.Add throws when two entries decrypt to the same key.
                        _CloneBtrs.Add(_dictEntryKey, _dictEntryOldValue);
                    }
                }
            }
            return _CloneBtrs;
        }
    }
}
