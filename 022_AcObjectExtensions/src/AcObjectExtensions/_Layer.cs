/*
 * Extension methods that read and change the layers of an AutoCAD drawing. They find a layer by
 * name, make it current, create it, switch the lock, on/off and freeze state of one layer or all
 * layers, and move entities from one layer to another. Most methods that take a Document wrap
 * their work in a DocumentLock and open the layer table and its records with Open/Close. They
 * catch errors and show them in a message box rather than throwing, so callers see failure only as
 * a false or Null result. Name lookups compare upper-cased names, so they ignore case.
 * dtSetCurrentLayer and dtLayerCreate build on dtGetLayerObjByName, which relies on
 * dtLayer_exists, so one call may take and release the document lock several times in a row, while
 * the merge methods work inside a transaction the caller supplies.
 */
using System;
using System.Linq;


using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;

using AcMain;

namespace AcObjectExtensions
{
    /// <summary>
    /// Declared static so that its methods can act as extension methods on ObjectId, Document and
    /// LayerTableRecord.
    /// </summary>
    public static class _Layer
    {


        #region Unused

        /// <summary>
        /// Sets the lock flag of the layer record behind _LayerId, opened for write through the
        /// caller's transaction: _Lock true locks it, false unlocks it. Any exception is handed to
        /// ErrorHandler.PrintError and not rethrown.
        /// </summary>
        public static void dtLayerLockUnlock(this ObjectId _LayerId, Boolean _Lock, Transaction _tr)
        {
            try
            {
                // The as-cast gives null when the id is not a layer, and the next line then throws
                // into the catch.
                LayerTableRecord _LayerToChange = _tr.GetObject(_LayerId, OpenMode.ForWrite) as LayerTableRecord;
                _LayerToChange.IsLocked = _Lock;
                _LayerToChange.Close();
            }
            catch (System.Exception ex)
            {
                ErrorHandler.PrintError(ex);
            }
        }
        /// <summary>
        /// Reports whether a layer is locked and, when _UnLockIfLocked is true, unlocks it in the
        /// same call. The return value is the state before any unlocking, so true with
        /// _UnLockIfLocked set means the layer was locked and now is not.
        /// </summary>
        public static Boolean dtLayerIsLocked(this ObjectId _LayerId, Boolean _UnLockIfLocked, Transaction _tr)
        {
            // Starts as true, so if opening or reading the record fails, the empty catch leaves
            // the caller treating the layer as locked.
            Boolean _IsLocked = true;
            try
            {
                LayerTableRecord _LayerToChange = _tr.GetObject(_LayerId, OpenMode.ForRead) as LayerTableRecord;
                _IsLocked = _LayerToChange.IsLocked;
                if(_IsLocked)
                {
                    if(_UnLockIfLocked)
                    {
                        // The record was opened for read, and UpgradeOpen switches it to write
                        // before the flag may be changed.
                        _LayerToChange.UpgradeOpen();
                        _LayerToChange.IsLocked = false;
                    }
                }
                _LayerToChange.Close();
            }
            catch
            {
            }
            return _IsLocked;
        }

        #endregion


        #region public static string dtGetCurrentLayer(this Document _doc)
        /// <param name="_doc">Document</param>
        /// <returns>Name Current Layer</returns>
        public static string dtGetCurrentLayer(this Document _doc)
        {
            // Opens the record that Database.Clayer points to directly for read, without a
            // transaction or document lock, and closes it again once its name has been copied out.
            string _LayerName = "";

            LayerTableRecord _LayToLock = _doc.Database.Clayer.Open(OpenMode.ForRead) as LayerTableRecord;
            _LayerName = _LayToLock.Name;
            _LayToLock.Close();
            return _LayerName;
        }
        #endregion

        #region public static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName)
        /// <param name="_doc">Document</param>
        /// <param name="_db">Database</param>
        /// <param name="LayName">Name Layer</param>
        /// <returns>Current Layer setzen</returns>
        public static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName)
        {
            // Returns true only when a layer named LayName exists. dtGetLayerObjByName yields
            // ObjectId.Null for a blank or unknown name, and then Clayer is left unchanged and
            // false comes back.
            bool _IsSet = false;

            ObjectId _LayId = dtGetLayerObjByName(_doc, _db, LayName);

            if (_LayId != ObjectId.Null)
            {
                // The id is assigned to Clayer of the document's own database, the one whose
                // layers _doc locks.
                _doc.Database.Clayer = _LayId;
                _IsSet = true;
            }
            return _IsSet;
        }
        #endregion

        #region public static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName, bool CreateIfDoesntExist)
        /// <param name="_doc">Document</param>
        /// <param name="_db">Database</param>
        /// <param name="LayName">Name Layer</param>
        /// /// <param name="CreateIfDoesntExist">wenn true wird er angelegt</param>
        /// <returns>Current Layer setzen</returns>
        public static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName, bool CreateIfDoesntExist)
        {
            // Works like the overload above, but when the layer is missing and CreateIfDoesntExist
            // is true it creates the layer first. A name that is empty or only spaces is never
            // created, so the call returns false for it. Example: if "Walls" is absent,
            // dtLayerCreate adds it with ACI color index 7; once a non-Null id comes back, it
            // becomes current and the result is true.
            bool _IsSet = false;

            ObjectId _LayId = dtGetLayerObjByName(_doc, _db, LayName);

            if (_LayId != ObjectId.Null)
            {
                _doc.Database.Clayer = _LayId;
                _IsSet = true;
            }
            else if (CreateIfDoesntExist && LayName.Trim() != "")
            {
                // Only the out id is checked below to tell whether creation worked; it stays Null
                // when dtLayerCreate failed.
                _doc.dtLayerCreate(_db, LayName, 7, "Continuous", out _LayId);
                if (_LayId != ObjectId.Null)
                {
                    _doc.Database.Clayer = _LayId;
                    _IsSet = true;
                }
            }

            return _IsSet;
        }
        #endregion


        #region public static bool dtLayer_exists(this Document _doc, string layer_name)
        /// <summary>
        /// There are Layer ? (with DocumentLock)
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="layer_name">layer name</param>
        /// <returns>is all ok?</returns>
        public static bool dtLayer_exists(this Document _doc, string layer_name)
        {
            // Takes a document lock and scans every record of the layer table, comparing
            // upper-cased names, so "walls" matches a layer named "WALLS". The loop stops at the
            // first match. Errors are shown in a message box and give false. A null layer_name
            // throws at ToUpper inside the try and ends the same way.
            bool res = false;
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    Database acCurDb = _doc.Database;
                    // The records are opened with Open, not through this transaction, and nothing
                    // is changed. Leaving the using block without Commit just ends the
                    // transaction.
                    using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                    {
                        // Enumerating the table yields the ObjectId of each layer record, which is
                        // then opened one at a time.
                        LayerTable acLyrTbl = acCurDb.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                        foreach (ObjectId objID in acLyrTbl)
                        {
                            LayerTableRecord ltr = objID.Open(OpenMode.ForRead) as LayerTableRecord;

                            if (ltr.Name.ToUpper() == layer_name.ToUpper())
                            {
                                res = true;
                                // Each opened record is closed and disposed before the loop moves
                                // on or exits, because a record opened with Open stays open until
                                // Close.
                                ltr.Close();
                                ltr.Dispose();
                                break;
                            }
                            ltr.Close();
                            ltr.Dispose();
                        }
                        acLyrTbl.Close();
                        acLyrTbl.Dispose();
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            return res;
        }
        #endregion

        #region public static bool dtCreate_layer(this Document _doc, Database _db, string layer_name, int layer_color)
        /// <summary>
        /// Layer create (with doclock)
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">_db</param>
        /// <param name="layer_name">layer name</param>
        /// <param name="layer_color">layer color</param>
        /// <returns>is all ok?</returns>
        public static bool dtCreate_layer(this Document _doc, Database _db, string layer_name, int layer_color)
        {
            // Creates a layer with the given name and ACI color only when dtLayer_exists finds
            // none. An existing layer is left as it is, and the result stays false. dtLayer_exists
            // takes and releases its own lock before this method takes a second one.
            bool res = false;
            try
            {
                bool exists = _doc.dtLayer_exists(layer_name);
                if (!exists)
                {
                    using (DocumentLock doc_lock = _doc.LockDocument())
                    {
                        using (Transaction acTrans = _db.TransactionManager.StartTransaction())
                        {
                            LayerTable acLyrTbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                            LayerTableRecord ltr = new LayerTableRecord();
                            ltr.Name = layer_name;
                            // The int color is cast to short, so a value outside the short range
                            // wraps; 70000, for example, becomes 4464 before FromColorIndex sees
                            // it.
                            ltr.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)layer_color);
                            try
                            {
                                // The table was opened for read, and UpgradeOpen makes it writable
                                // for Add. If Add throws, the empty catch swallows it, and the
                                // finally still closes and disposes the new record.
                                acLyrTbl.UpgradeOpen();
                                acLyrTbl.Add(ltr);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                ltr.Close();
                                ltr.Dispose();
                            }
                            acLyrTbl.Close();
                            acLyrTbl.Dispose();
                            acTrans.Commit();
                        }
                        // res becomes true once the transaction block ends, including when Add
                        // threw inside the inner catch. True therefore means the layer was absent
                        // and an add was attempted.
                        res = true;
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            return res;
        }
        #endregion


        #region public static void dtLock_all_layer(this Document _doc, Database _db)
        /// <summary>
        /// Layer END (with doclock)
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        public static void dtLock_all_layer(this Document _doc, Database _db)
        {
            // Locks every layer in _db under a document lock. Each record is opened for read and
            // upgraded only if it is not yet locked, so already-locked layers are only read and
            // closed. A record that throws while being changed is skipped by the empty catch, and
            // the loop goes on to the next one. The finally closes whatever record was opened.
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            if (!ltr.IsLocked)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsLocked = true;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    // The table is closed after the loop. An exception from opening the table
                    // lands in the outer catches and shows a message box instead.
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        #endregion
        #region public static void dtUnlock_all_layer(this Document _doc, Database _db)
        /// <summary>
        /// unlock all Layer
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        public static void dtUnlock_all_layer(this Document _doc, Database _db)
        {
            // Mirror of dtLock_all_layer: unlocks each locked layer, leaves unlocked ones alone,
            // and skips any record whose change throws.
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            if (ltr.IsLocked)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsLocked = false;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        #endregion
        #region public static bool dtLock_layer(this Document _doc, Database _db, string layer_name)
        /// <summary>
        /// Lock layer with the given name
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        /// <param name="layer_name">name of layer</param>
        /// <returns>is all ok?</returns>
        public static bool dtLock_layer(this Document _doc, Database _db, string layer_name)
        {
            bool res = false;
            // The name is upper-cased once here, so each record name needs only ToUpper for a
            // case-insensitive match. This line is outside the try, so a null layer_name throws a
            // NullReferenceException to the caller.
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            // Both conditions must hold. A layer that matches but is already
                            // locked does not stop the loop and leaves res false, so the result is
                            // true only when this call did the locking. Example: "Walls" unlocked
                            // becomes locked and returns true; "Walls" already locked returns
                            // false with no change.
                            if (ltr.Name.ToUpper() == layer_name && !ltr.IsLocked)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsLocked = true;
                                res = true;
                                // break leaves the loop from inside the try, and the finally below
                                // still runs, so the matched record is closed.
                                break;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            return res;
        }
        #endregion
        #region public static bool dtUnlock_layer(this Document _doc, Database _db, string layer_name)
        /// <summary>
        /// Unlock layer with the given name
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        /// <param name="layer_name">name of layer</param>
        /// <returns>is all ok?</returns>
        public static bool dtUnlock_layer(this Document _doc, Database _db, string layer_name)
        {
            // Same matching as dtLock_layer, in reverse. It returns true only when a locked layer
            // with that name was found and unlocked. An unknown or already unlocked layer gives
            // false, and a null name throws before the try.
            bool res = false;
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            // A name match on a layer that is already unlocked does not break, so
                            // the scan continues over the remaining records and finds no other
                            // match.
                            if (ltr.Name.ToUpper() == layer_name && ltr.IsLocked)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsLocked = false;
                                res = true;
                                break;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            return res;
        }
        #endregion

        #region public static void dtOn_all_layer(this Document _doc, Database _db)
        /// <summary>
        /// On all Layer
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        public static void dtOn_all_layer(this Document _doc, Database _db)
        {
            // Turns on every layer that is off, leaving layers that are already on untouched and
            // skipping any record whose change throws.
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            if (ltr.IsOff)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsOff = false;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        #endregion
        #region public static bool dtOn_layer(this Document _doc, Database _db, string layer_name)
        /// <summary>
        /// On layer with the given name
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        /// <param name="layer_name">name of layer</param>
        /// <returns>is all ok?</returns>
        public static bool dtOn_layer(this Document _doc, Database _db, string layer_name)
        {
            // Turns on the first layer whose upper-cased name equals the upper-cased layer_name.
            // It returns true only if that layer was off and has been switched on; a layer that is
            // already on, or no match at all, gives false.
            bool res = false;
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            if (ltr.Name.ToUpper() == layer_name && ltr.IsOff)
                            {
                                ltr.UpgradeOpen();
                                // Only the IsOff flag is cleared; a frozen layer stays frozen and
                                // keeps its lock state.
                                ltr.IsOff = false;
                                res = true;
                                break;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            return res;
        }
        #endregion

        #region public static void dtOff_all_layer(this Document _doc, Database _db)
        /// <summary>
        /// off ALL layer (with doclock)
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        public static void dtOff_all_layer(this Document _doc, Database _db)
        {
            // Turns off every layer that is on, record by record like the other all-layer methods,
            // skipping any record that throws.
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            if (!ltr.IsOff)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsOff = true;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        #endregion

        #region public static void dtTauen_all_layer(this Document _doc, Database _db)
        /// <summary>
        /// Thaw ALL layer (with doclock)
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        public static void dtTauen_all_layer(this Document _doc, Database _db)
        {
            // Thaws every frozen layer; layers that are not frozen are only read and closed.
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            if (ltr.IsFrozen)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsFrozen = false;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        #endregion
        #region public static void dtFrieren_all_layer(this Document _doc, Database _db)
        /// <summary>
        /// Freeze ALL layer (with doclock)
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        public static void dtFrieren_all_layer(this Document _doc, Database _db)
        {
            // Freezes every layer not yet frozen. Any layer that refuses the change throws inside
            // the inner try and is silently left as it was, while the rest are still processed.
            try
            {
                using (DocumentLock doc_lock = _doc.LockDocument())
                {
                    LayerTable ac_lyr_tbl = _db.LayerTableId.Open(OpenMode.ForRead) as LayerTable;
                    foreach (ObjectId o_id in ac_lyr_tbl)
                    {
                        LayerTableRecord ltr = null;
                        try
                        {
                            ltr = o_id.Open(OpenMode.ForRead) as LayerTableRecord;
                            if (!ltr.IsFrozen)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsFrozen = true;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (ltr != null)
                            {
                                ltr.Close();
                            }
                        }
                    }
                    ac_lyr_tbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        #endregion

        #region public static ObjectId dtGetLayerObjByName(this Document _doc, Database _db, string LayName)
        /// <summary>
        /// Get LayerObjectId wenn er existiert
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">db</param>
        /// <param name="LayName">Layer Name</param>
        /// <returns></returns>
        public static ObjectId dtGetLayerObjByName(this Document _doc, Database _db, string LayName)
        {            
            // Starts as the default ObjectId, which equals ObjectId.Null, and stays so for a blank
            // name or one dtLayer_exists does not find. Callers compare against ObjectId.Null to
            // tell the cases apart. A null LayName throws at Trim and is not caught here.
            ObjectId _LayObj = new ObjectId();
            // dtLayer_exists checks case-insensitively and takes its own document lock, which it
            // releases before the table is opened below without a lock.
            if (LayName.Trim() != "" && _doc.dtLayer_exists(LayName))
            {
                LayerTable _l = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                // The indexer is reached only after the existence check has succeeded.
                _LayObj = _l[LayName];
                _l.Close();
            }
            return _LayObj;
        }
        #endregion

        #region public static bool dtLayerCreate(this Document _doc, Database _db, string layer_name, int layer_color, string LinienType, out ObjectId _LayerObjId)
        /// <summary>
        /// Layer create (with doclock)
        /// </summary>
        /// <param name="_doc">Document - for Lock</param>
        /// <param name="_db">_db</param>
        /// <param name="layer_name">layer name</param>
        /// <param name="layer_color">layer color</param>
        /// <param name="_LayerObjId">out ID from Layer when is ok</param>
        /// <returns>is all ok?</returns>
        public static bool dtLayerCreate(this Document _doc, Database _db, string layer_name, int layer_color, string LinienType, out ObjectId _LayerObjId)
        {
            // Returns true with the new layer's id in _LayerObjId when the layer was added. It
            // also returns true, with the existing id, when a layer of that name was already
            // present. On failure the out id stays Null and the result is false.
            _LayerObjId = new ObjectId();
            bool res = false;
            try
            {
                bool exists = _doc.dtLayer_exists(layer_name);
                if (!exists)
                {
                    using (DocumentLock doc_lock = _doc.LockDocument())
                    {
                        // The record is created before the transaction begins. The inner finally
                        // closes and disposes it whether or not Add succeeded.
                        LayerTableRecord ltr = new LayerTableRecord();                        
                        using (Transaction acTrans = _db.TransactionManager.StartTransaction())
                        {
                            ObjectId _LayerTableOj = _db.LayerTableId;
                            LayerTable _LayerTable = null;
                            try
                            {
                                _LayerTable = (LayerTable)_LayerTableOj.Open(OpenMode.ForRead);

                                #region set Layer Options
                                // create Layer
                                ltr.Name = layer_name;
                                ltr.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)layer_color);
                                #endregion

                                #region try commit Layer

                                try
                                {
                                    // res is set only after Add and the name lookup both succeed.
                                    // An exception from either is swallowed, leaving res false and
                                    // _LayerObjId Null.
                                    _LayerTable.UpgradeOpen();
                                    _LayerTable.Add(ltr);
                                    _LayerObjId = _LayerTable[layer_name];
                                    res = true;
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    ltr.Close();
                                    ltr.Dispose();
                                }
                                
                                #endregion

                            }catch
                            {
                            }
                            finally
                            {
                                // _LayerTable is still null if opening the table threw, so only a
                                // table that was actually opened is closed and disposed.
                                if(_LayerTable != null)
                                {
                                    _LayerTable.Close();
                                    _LayerTable.Dispose();
                                }
                            }
                            // Commit runs even when the add failed, because the record and table
                            // were opened with Open and not through this transaction.
                            acTrans.Commit();
                        }
                    }
                }
                else
                {
                    // The layer already exists, so its id comes from dtGetLayerObjByName. That
                    // method runs the existence check again before reading the table.
                    _LayerObjId = _doc.dtGetLayerObjByName(_db, layer_name);
                    res = true;
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            return res;
        }
        #endregion

        #region public static void _LayerMergeTo(LayerTableRecord _ltr, Transaction _tr, string _MoveToLayerName, ObjectIdCollection _EntityIdsForChangeLayer)


        /// <summary>
        /// The target layer id comes from _Database.dtAddLayer for the source layer's database. The
        /// merge then runs through the ObjectId overload over the ids that
        /// _Database.dtGetAllObjectIds returns.
        /// </summary>
        public static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, string _MoveToLayerName)
        {
            ObjectId _MoveToLayerId = _Database.dtAddLayer(_ltr.Database, _tr, _MoveToLayerName);
            _ltr.dtLayerMergeTo(_tr, _MoveToLayerId);
        }
        /// <summary>
        /// Same as above, but only the entities in _EntityIdsForChangeLayer are considered for the
        /// move.
        /// </summary>
        public static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, string _MoveToLayerName, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            ObjectId _MoveToLayerId = _Database.dtAddLayer(_ltr.Database, _tr, _MoveToLayerName);
            _ltr.dtLayerMergeTo(_tr, _MoveToLayerId, _EntityIdsForChangeLayer);
        }


        /// <summary>
        /// Merge Layer
        /// </summary>
        /// <param name="_ltr">LayerTableRecord to Merge</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_MoveToLayerId">ObjectId of Layer to another Layer</param>
        public static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, ObjectId _MoveToLayerId)
        {
            // Candidate ids come from _Database.dtGetAllObjectIds for the layer's database and are
            // passed to the four-argument overload.
            _ltr.dtLayerMergeTo(_tr, _MoveToLayerId, _Database.dtGetAllObjectIds(_ltr.Database, _tr));
        }
        /// <summary>
        /// Merge Layer
        /// </summary>
        /// <param name="_ltr">LayerTableRecord to Merge</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_MoveToLayerId">ObjectId of Layer to another Layer</param>
        /// <param name="_EntityIdsForChangeLayer">ObjectIds for Change Layer</param>
        public static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, ObjectId _MoveToLayerId, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            // Moves every entity among the given ids whose layer name matches _ltr.Name, ignoring
            // case, onto _MoveToLayerId. Entities on other layers are left alone, and the source
            // layer record itself is neither changed nor erased.
            Entity _Entity;
            foreach (ObjectId _EntitieId in _EntityIdsForChangeLayer)
            {
                
                // GetObject and the cast are outside the try. An id that is not an Entity throws
                // an InvalidCastException out of the method, ending the loop part-way with earlier
                // moves already made in _tr.
                _Entity = (Entity)_tr.GetObject(_EntitieId, OpenMode.ForRead);
                try
                {
                    if (_Entity.Layer.ToUpper() == _ltr.Name.ToUpper())
                    {
                        // The entity was opened for read and is upgraded to write only when it
                        // matches. An error while upgrading or assigning LayerId, for example on a
                        // locked layer, is swallowed, and that entity keeps its layer.
                        _Entity.UpgradeOpen();
                        _Entity.LayerId = _MoveToLayerId;
                    }
                }
                catch
                {
                }
                _Entity.Close();
            }
        }
        #endregion




    }
}
