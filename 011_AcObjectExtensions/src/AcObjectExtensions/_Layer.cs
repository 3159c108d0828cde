/*
 * Extension methods for the BricsCAD drawing API, through the Teigha libraries, that find, create,
 * select, lock, unlock, switch on or off, freeze and thaw layers, and move entities from one layer
 * to another. Document-level helpers take a DocumentLock first and then open records with
 * ObjectId.Open, or inside a transaction, closing each record themselves. Name lookups compare
 * upper-cased strings, so "wall" and "WALL" count as the same layer. dtSetCurrentLayer and
 * dtLayerCreate both run through dtGetLayerObjByName, which runs through dtLayer_exists. Most
 * methods show caught errors in a MessageBox or swallow them, so callers learn of failure only
 * through a returned false or a Null id.
 */
using System;
using System.Windows.Forms;

// Teigha für .Net >= v4 (dll-Files)
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Bricscad.ApplicationServices;

namespace AcObjectExtensions
{
    /// <summary>
    /// Static holder for the layer extensions; being internal, the methods can only be called from
    /// inside this assembly.
    /// </summary>
    internal static class _Layer
    {

        /// <summary>
        /// Sets the lock state of the layer record behind _LayerId to _Lock, opening it for write
        /// through the caller's transaction. The caller must own and commit _tr for the change to
        /// persist. Errors go to AcMain.ErrorHandler.PrintError instead of reaching the caller.
        /// </summary>
        internal static void dtLayerLockUnlock(this ObjectId _LayerId, bool _Lock, Transaction _tr)
        {
            try
            {
                // The cast requires _LayerId to refer to a LayerTableRecord; any other object type
                // throws here and ends up in the catch below.
                LayerTableRecord layer = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    layer.IsLocked = _Lock;
                layer.Close();          
            }
            catch (System.Exception ex)
            {
                AcMain.ErrorHandler.PrintError(ex);
            }
        }
        /// <summary>
        /// Returns whether the layer was locked when read, and if _UnLockIfLocked is set, unlocks
        /// it within _tr. Example: a locked layer with _UnLockIfLocked true ends up unlocked, yet
        /// the method returns true, the state it found.
        /// </summary>
        internal static bool dtLayerIsLocked(this ObjectId _LayerId, bool _UnLockIfLocked, Transaction _tr)
        {

            // Starts at true, so a failure before IsLocked is read, such as an invalid id, is
            // reported as locked, because the empty catch below swallows the exception.
            bool _rückgabe = true;

            try
            {

                LayerTableRecord layer = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForRead);

                _rückgabe = layer.IsLocked; 
                if (_rückgabe == true)
                    if (_UnLockIfLocked)
                    {
                        // The record was opened ForRead, so it has to be upgraded to write mode
                        // before IsLocked may be changed.
                        layer.UpgradeOpen();
                        layer.IsLocked = false;
                    }
                layer.Close();

            }
            catch
            {
            }
            return _rückgabe;
        }
        /// <summary>
        /// Reads the name of the current layer, which Database.Clayer points to, by opening that
        /// record directly rather than through a transaction.
        /// </summary>
        internal static string dtGetCurrentLayer(this Document _doc)
        {
            string _String = "";

            // The record is closed right after its name is copied; no DocumentLock or transaction
            // is taken here.
            LayerTableRecord ltr = (LayerTableRecord)_doc.Database.Clayer.Open(OpenMode.ForRead);
            _String = ltr.Name;

            ltr.Close();

            return _String;
        }
        /// <summary>
        /// Makes LayName the current layer only if it already exists. Returns true when Clayer was
        /// changed, false for a blank or unknown name.
        /// </summary>
        internal static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName)
        {
            bool _Erfolg = false;

            // dtGetLayerObjByName yields ObjectId.Null for a blank or unknown name, which is what
            // the check below tests.
            ObjectId LayerObjId = _doc.dtGetLayerObjByName(_db, LayName);

            if (LayerObjId != ObjectId.Null)
            {
                _doc.Database.Clayer = LayerObjId;
                _Erfolg = true;
            }

            return _Erfolg;
        }
        /// <summary>
        /// Same as the overload above, but when CreateIfDoesntExist is true and the name is not
        /// blank, a missing layer is first created and then made current.
        /// </summary>
        internal static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName, bool CreateIfDoesntExist)
        {
            bool _Erfolg = false;
            ObjectId LayerObjId = _doc.dtGetLayerObjByName(_db, LayName);


            if (LayerObjId != ObjectId.Null)
            {
                _doc.Database.Clayer = LayerObjId;
                _Erfolg = true;
            }
            else
            {
                if (CreateIfDoesntExist)
                {
                    // A name made only of spaces is rejected here, so a request such as "   "
                    // neither creates a layer nor changes the current one.
                    if (LayName.Trim() != "")
                    {
                        // New layers made this way get colour index 7 and the linetype name
                        // "Continuous"; the out parameter receives the new id, or Null if creation
                        // failed.
                        _doc.dtLayerCreate(_db, LayName, 7, "Continuous", out LayerObjId);
                        if (LayerObjId != ObjectId.Null)
                        {
                            _doc.Database.Clayer = LayerObjId;
                            _Erfolg = true;
                        }
                    }
                }
            }


            return _Erfolg;
        }

        /// <summary>
        /// Looks for a layer by name, ignoring case, by walking every record of the layer table.
        /// Example: layer_name "Beton" matches a stored "BETON". Returns false when nothing matches
        /// or when an error was shown in a MessageBox.
        /// </summary>
        internal static bool dtLayer_exists(this Document _doc, string layer_name)
        {

            bool _flag = false;

            try
            {

                // The document lock is taken before any database access; the started transaction
                // is never committed, since records here are only read.
                using (DocumentLock docLock = _doc.LockDocument())
                {
                    Database db = _doc.Database;
                    TransactionManager myTM = db.TransactionManager;
                    using (Transaction myT = myTM.StartTransaction())
                    {
                        ObjectId _LayerTabelID = db.LayerTableId;
                        LayerTable _LayerTable2Read = (LayerTable)_LayerTabelID.Open(OpenMode.ForRead);

                        // Every record is opened, compared and closed in turn; the loop stops at
                        // the first match.
                        foreach (ObjectId LayerObjektId in _LayerTable2Read)
                        {
                            LayerTableRecord _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            // Both sides are upper-cased before comparing, which makes the match
                            // case-insensitive.
                            if (_Layer.Name.ToUpper() == layer_name.ToUpper())
                            {
                                _flag = true;
                                _Layer.Close();
                                _Layer.Dispose();
                                break;
                            }

                            _Layer.Close();
                            _Layer.Dispose();

                        }

                        _LayerTable2Read.Close();
                        _LayerTable2Read.Dispose();
                    }
                    // The transaction manager is disposed after the using block has ended the
                    // transaction.
                    myTM.Dispose();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }

            return _flag;
        }
        /// <summary>
        /// Adds a layer with the given ACI colour if no layer of that name exists yet. Returns true
        /// once the creation path has committed; when the name already exists it returns false
        /// without touching the table.
        /// </summary>
        internal static bool dtCreate_layer(this Document _doc, Database _db, string layer_name, int layer_color)
        {
            bool _flag = false;

            try
            {

                // The existence check takes and releases its own document lock before the lock
                // below is taken.
                bool _FileiIsVorhanden = _doc.dtLayer_exists(layer_name);

                if (!_FileiIsVorhanden)
                {
                    using (DocumentLock docLock = _doc.LockDocument())
                    {
                        TransactionManager myTM = _db.TransactionManager;
                        using (Transaction myT = myTM.StartTransaction())
                        {
                            ObjectId _LayerTabelID = _db.LayerTableId;
                            LayerTable _LayerTable2Read = (LayerTable)_LayerTabelID.Open(OpenMode.ForRead);

                            // The new record is filled in before it is added, so it enters the
                            // table with its name and colour already set.
                            LayerTableRecord _NewLayerTableRecord = new LayerTableRecord();
                            _NewLayerTableRecord.Name = layer_name;
                            // layer_color is cast to short and read as an AutoCAD Color Index; for
                            // example 1 gives index 1, and 7 is the value used by
                            // dtSetCurrentLayer.
                            _NewLayerTableRecord.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, (short)layer_color);

                            try
                            {
                                // The table was opened ForRead and needs write mode for Add; an
                                // exception from Add is swallowed by the empty catch.
                                _LayerTable2Read.UpgradeOpen();
                                _LayerTable2Read.Add(_NewLayerTableRecord);
                            }
                            catch { }
                            finally
                            {
                                _NewLayerTableRecord.Close();
                                _NewLayerTableRecord.Dispose();
                            }

                            _LayerTable2Read.Close();
                            _LayerTable2Read.Dispose();
                            // Commit runs whether or not Add succeeded, and _flag becomes true
                            // after it, so true here does not prove the record was added.
                            myT.Commit();
                        }
                        myTM.Dispose();
                        _flag = true;
                    }
                }

            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }

            return _flag;
        }

        /// <summary>
        /// Locks every layer in _db that is not locked yet. Each record is handled on its own, so a
        /// failure on one layer is swallowed and the loop goes on with the next.
        /// </summary>
        internal static void dtLock_all_layer(this Document _doc, Database _db)
        {
            try
            {
                using (DocumentLock docLock = _doc.LockDocument())
                {

                    // The layer table is opened directly with Open, without a transaction, and
                    // closed after the loop.
                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;
                        try
                        {
                            // Opening ForRead first means layers that are already locked are never
                            // upgraded to write mode.
                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            if (_Layer.IsLocked == false)
                            {
                                _Layer.UpgradeOpen();
                                _Layer.IsLocked = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            // _Layer stays null if Open threw, so Close is only called on a record
                            // that was actually opened.
                            if (_Layer != null)
                                _Layer.Close();
                        }
                    }
                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        /// <summary>
        /// Unlocks every locked layer in _db in the same per-record way as dtLock_all_layer,
        /// skipping records that are already unlocked.
        /// </summary>
        internal static void dtUnlock_all_layer(this Document _doc, Database _db)
        {
            try
            {
                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;
                        try
                        {
                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            if (_Layer.IsLocked)
                            {
                                _Layer.UpgradeOpen();
                                _Layer.IsLocked = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (_Layer != null) 
                                _Layer.Close();
                        }
                    }
                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        /// <summary>
        /// Locks the one layer whose name matches layer_name, ignoring case. Returns true only if
        /// that layer was unlocked and is now locked; a layer that is already locked, or no match
        /// at all, gives false.
        /// </summary>
        internal static bool dtLock_layer(this Document _doc, Database _db, string layer_name)
        {
            bool _flag = false;

            // The search name is upper-cased once here, and each record name is upper-cased in the
            // loop to compare against it.
            layer_name = layer_name.ToUpper();
            try
            {

                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;

                        try
                        {
                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            // When the name matches but the layer is already locked, the loop does
                            // not break and keeps scanning the remaining records.
                            if (_Layer.Name.ToUpper() == layer_name)
                                if (_Layer.IsLocked == false)
                                {
                                    _Layer.UpgradeOpen();
                                    _Layer.IsLocked = true;
                                    _flag = true;
                                    // The break still runs the finally block below, so the matched
                                    // record is closed before the table is.
                                    break;
                                }
                            
                        }
                        catch { }
                        finally
                        {
                            if (_Layer != null)
                                _Layer.Close();
                        }
                    }
                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }

            return _flag;
        }

        /// <summary>
        /// Mirror of dtLock_layer: unlocks the layer named layer_name, ignoring case, and returns
        /// true only if it was locked before.
        /// </summary>
        internal static bool dtUnlock_layer(this Document _doc, Database _db, string layer_name)
        {
            bool _flag = false;

            layer_name = layer_name.ToUpper();
            try
            {

                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;

                        try
                        {
                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            if (_Layer.Name.ToUpper() == layer_name)
                                if (_Layer.IsLocked == true)
                                {
                                    _Layer.UpgradeOpen();
                                    _Layer.IsLocked = false;
                                    _flag = true;
                                    break;
                                }
                            
                        }
                        catch { }
                        finally
                        {
                            if (_Layer != null)
                                _Layer.Close();
                        }
                    }

                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            return _flag;
        }
        /// <summary>
        /// Switches on every layer whose IsOff flag is set; layers that are already on are only
        /// read.
        /// </summary>
        internal static void dtOn_all_layer(this Document _doc, Database _db)
        {
            try
            {
                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;
                        try
                        {

                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            if (_Layer.IsOff)
                            {
                                _Layer.UpgradeOpen();
                                _Layer.IsOff = false;
                            }
  
                        }
                        catch { }
                        finally
                        {
                            if (_Layer != null) 
                                _Layer.Close();
                        }
                    }
                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
        }
        /// <summary>
        /// Switches on the single layer named layer_name, ignoring case; returns true only if it
        /// had been off.
        /// </summary>
        internal static bool dtOn_layer(this Document _doc, Database _db, string layer_name)
        {
            bool _flag = false;

            layer_name = layer_name.ToUpper();
            try
            {

                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;

                        try
                        {
                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);
                            // A name match on a layer that is already on leaves _flag false and
                            // the loop continues.
                            if (_Layer.Name.ToUpper() == layer_name)
                                if (_Layer.IsOff)
                                {
                                    _Layer.UpgradeOpen();
                                    _Layer.IsOff = false;
                                    _flag = true;
                                    break;
                                }
                            
                        }
                        catch { }
                        finally
                        {
                            if (_Layer != null) 
                                _Layer.Close();
                        }
                    }
                    _LayerTable2Read.Close();
                }

            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }


                return _flag;
        }

        /// <summary>
        /// Switches off every layer that is currently on, record by record, with errors on single
        /// layers swallowed.
        /// </summary>
        internal static void dtOff_all_layer(this Document _doc, Database _db)
        {
            try
            {
                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;
                        try
                        {

                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            if (_Layer.IsOff == false)
                            {
                                _Layer.UpgradeOpen();
                                _Layer.IsOff = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (_Layer != null) 
                                _Layer.Close();
                        }
                    }



                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
        }

        /// <summary>
        /// Thaws every frozen layer by clearing IsFrozen; layers that are not frozen stay opened
        /// only for read.
        /// </summary>
        internal static void dtTauen_all_layer(this Document _doc, Database _db)
        {
            try
            {
                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;
                        try
                        {

                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);

                            if (_Layer.IsFrozen)
                            {
                                _Layer.UpgradeOpen();
                                _Layer.IsFrozen = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (_Layer != null) 
                                _Layer.Close();
                        }
                    }

                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
        }

        /// <summary>
        /// Freezes every layer that is not frozen. Errors on single records, including layers that
        /// cannot be frozen, are swallowed so the remaining layers are still processed.
        /// </summary>
        internal static void dtFrieren_all_layer(this Document _doc, Database _db)
        {
            try
            {
                using (DocumentLock docLock = _doc.LockDocument())
                {

                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId LayerObjektId in _LayerTable2Read)
                    {
                        LayerTableRecord _Layer = null;
                        try
                        {

                            _Layer = (LayerTableRecord)LayerObjektId.Open(OpenMode.ForRead);
                            if (_Layer.IsFrozen == false)
                            {
                                _Layer.UpgradeOpen();
                                _Layer.IsFrozen = true;
                            }
                        }
                        catch { }
                        finally 
                        {
                            if ( _Layer != null )
                                _Layer.Close();
                        }
                    }

                    _LayerTable2Read.Close();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the id of a layer by name, or a default ObjectId, which equals ObjectId.Null,
        /// when the name is blank or no layer matches.
        /// </summary>
        internal static ObjectId dtGetLayerObjByName(this Document _doc, Database _db, string LayName)
        {
            ObjectId LayName2Return = new ObjectId();

            // The blank check runs before dtLayer_exists, so a blank name skips both the table
            // scan and the document lock.
            if (LayName.Trim() != "")
                if (_doc.dtLayer_exists(LayName))
                {
                    LayerTable _LayerTable2Read = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    // The LayerTable indexer is used for the actual lookup; dtLayer_exists has
                    // confirmed a case-insensitive match beforehand.
                    LayName2Return = _LayerTable2Read[LayName];
                    _LayerTable2Read.Close();
                }
            return LayName2Return;
        }

        /// <summary>
        /// Creates the layer, or finds an existing one, and hands its id back through _LayerObjId.
        /// Returns true when the layer exists afterwards. LinienType is accepted as a parameter,
        /// but the code below sets no linetype on the new record.
        /// </summary>
        internal static bool dtLayerCreate(this Document _doc, Database _db, string layer_name, int layer_color, string LinienType, out ObjectId _LayerObjId)
        {

            // The out value starts as ObjectId.Null, so callers see Null whenever creation fails.
            _LayerObjId = new ObjectId();
            bool _Erfolg = false;
            try
            {

                // When the layer is already present, the else branch below returns its id instead
                // of creating a duplicate.
                bool _FileiIsVorhanden = _doc.dtLayer_exists(layer_name);

                if (!_FileiIsVorhanden)
                {
                    using (DocumentLock docLock = _doc.LockDocument())
                    {

                        LayerTableRecord _NewLayerTableRecord = new LayerTableRecord();

                        TransactionManager myTM = _db.TransactionManager;
                        using (Transaction myT = myTM.StartTransaction())
                        {
                            ObjectId _LayerTabelID = _db.LayerTableId;
                            LayerTable _LayerTable2Read = null;
                            try
                            {
                                
                                _LayerTable2Read = ((LayerTable)_LayerTabelID.Open(OpenMode.ForRead));
                            

                                _NewLayerTableRecord.Name = layer_name;
                                _NewLayerTableRecord.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, (short)layer_color);
                                try
                                {

                                try
                                {
                                    _LayerTable2Read.UpgradeOpen();
                                    _LayerTable2Read.Add(_NewLayerTableRecord);
                                    // Reading the id back through the indexer after Add gives the
                                    // caller the id of the freshly stored record; _Erfolg is set
                                    // only if Add and this lookup both succeed.
                                    _LayerObjId = _LayerTable2Read[layer_name];
                                    _Erfolg = true;
                                }
                                catch { }
                            }
                                finally 
                                {
                                    _NewLayerTableRecord.Close();
                                    _NewLayerTableRecord.Dispose();
                                }
                                

                            }
                            catch { }
                            finally
                            {
                                if (_LayerTable2Read != null)
                                {
                                    _LayerTable2Read.Close();
                                    _LayerTable2Read.Dispose();
                                }
                            }

                           // The transaction is committed after the table has been closed in the
                           // finally block above.
                           myT.Commit();
                        }
                        myTM.Dispose();

                    }

                }
                else
                {
                    // An existing layer counts as success, and its id is fetched through
                    // dtGetLayerObjByName with the same case-insensitive check.
                    _LayerObjId = _doc.dtGetLayerObjByName(_db, layer_name);
                    _Erfolg = true;
                }

            }
            catch (Teigha.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! " + ex.Message);
            }
            return _Erfolg;
        }

        /// <summary>
        /// Verschiebt Objecte von einem Layer in einem anderen Layer, 
        /// so das man den ersteren Layer löschen kann.
        /// </summary>
        /// <param name="_ltr">Layer von dem die Objecte verschoben werden sollen.</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_MoveToLayerName">move to layer name</param>
        internal static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, string _MoveToLayerName)
        {
            // _Database.dtAddLayer gives the id of the target layer in the same database as _ltr,
            // within the caller's transaction; the work is then delegated to the ObjectId
            // overload.
            ObjectId _LayerId = _Database.dtAddLayer(_ltr.Database, _tr, _MoveToLayerName);
            dtLayerMergeTo(_ltr, _tr, _LayerId);
        }
        internal static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, string _MoveToLayerName, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            ObjectId _LayerId = _Database.dtAddLayer(_ltr.Database, _tr, _MoveToLayerName);
            dtLayerMergeTo(_ltr, _tr, _LayerId, _EntityIdsForChangeLayer);
        }

        /// <summary>
        /// Without an explicit id list, the candidate entities come from
        /// _Database.dtGetAllObjectIds for the whole database of _ltr.
        /// </summary>
        internal static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, ObjectId _MoveToLayerId)
        {
            ObjectIdCollection _EntityIdsForChangeLayer = _Database.dtGetAllObjectIds(_ltr.Database, _tr);
            dtLayerMergeTo(_ltr, _tr, _MoveToLayerId, _EntityIdsForChangeLayer);
        }
        /// <summary>
        /// Walks the given entity ids and moves each entity whose layer name equals _ltr's name,
        /// ignoring case, onto _MoveToLayerId. Entities on other layers are only read. Every id
        /// must refer to an Entity, or the cast throws before the try block is entered.
        /// </summary>
        internal static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, ObjectId _MoveToLayerId, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            foreach (ObjectId _EntityId in _EntityIdsForChangeLayer)
            {
                Entity _ent = (Entity)_tr.GetObject(_EntityId, OpenMode.ForRead);
                try
                {
                    // Comparing names rather than ids makes the match case-insensitive, just like
                    // the other lookups here.
                    if (_ent.Layer.ToUpper() == _ltr.Name.ToUpper())
                    {
                        _ent.UpgradeOpen();
                        _ent.LayerId = _MoveToLayerId;
                    }
                }
                catch { }
                // Each entity is closed right after it is checked, even though it was opened
                // through _tr.
                _ent.Close();
            }
        }
    }
}
