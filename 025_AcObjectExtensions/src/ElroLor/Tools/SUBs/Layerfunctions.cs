/*
 * Reads and changes the layers of one AutoCAD drawing: it gets and sets the current layer, checks
 * whether a layer exists, creates layers, and locks, unlocks, turns on, turns off, thaws or
 * freezes one layer or all layers. An instance keeps the Document and Database given at
 * construction, plus that document's Editor. Most methods lock the document, open the layer table
 * for read, walk its records, and upgrade a record to write only when its flag has to change. Name
 * matches ignore case because both sides are upper-cased before comparing. Errors are caught and
 * either shown in a Windows Forms message box with a short code or ignored, so the caller gets
 * false or nothing instead of an exception.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using System;

namespace ElroLor.Tools.SUBs
{
    /// <summary>
    /// Holds the drawing it works on in fields, so every call acts on the Document and Database
    /// passed to the constructor or set later through Doc and DB.
    /// </summary>
    public class Layerfunctions
    {
        /// <summary>
        /// Taken from the document once in each constructor; assigning Doc later does not change
        /// it.
        /// </summary>
        private Autodesk.AutoCAD.EditorInput.Editor _ed;
        private Document _doc;
        private Database _db;

        /// <summary>
        /// False unless the three-argument constructor or the property sets it.
        /// </summary>
        private bool _MessagesShow;
        public bool MessagesShow
        {
            get { return _MessagesShow; }
            set { _MessagesShow = value; }
        }

        /// <summary>
        /// Layer-table methods read _db, while GetCurrentLayer and both SetCurrentLayer overloads
        /// go through _doc.Database, so the two should refer to the same drawing.
        /// </summary>
        public Database DB
        {
            get { return _db; }
            set { _db = value; }
        }

        public Document Doc
        {
            get { return _doc; }
            set { _doc = value; }
        }

        /// <summary>
        /// doc must not be null, because its Editor is read right away.
        /// </summary>
        public Layerfunctions(Document doc, Database db)
        {
            _doc = doc; _db = db;
            _ed = _doc.Editor;
        }

        /// <summary>
        /// Same as the two-argument constructor, and also stores the status-message flag.
        /// </summary>
        public Layerfunctions(Document doc, Database db, bool ShowStatusMessages)
        {
            _doc = doc; _db = db;
            _ed = _doc.Editor;
            _MessagesShow = ShowStatusMessages;
        }

        #region Layerfunktionen

        /// <summary>
        /// Clayer holds the ObjectId of the current layer; its record is opened directly with Open,
        /// read for its name and closed again. The transaction is never used for the read and is
        /// disposed without a commit. Returns an empty string only if the block is left before the
        /// name is assigned.
        /// </summary>
        public string GetCurrentLayer()
        {
            string LayerName = "";
            using (_doc.Database.TransactionManager.StartTransaction())
            {
                LayerTableRecord layer = (LayerTableRecord)_doc.Database.Clayer.Open(OpenMode.ForRead);
                LayerName = layer.Name;
                layer.Close();
            }
            return LayerName;
        }

        /// <summary>
        /// Makes an existing layer current and returns true. Returns false without creating
        /// anything when the name is empty, whitespace-only or not in the layer table, because
        /// GetLayerObjByName then returns ObjectId.Null.
        /// </summary>
        public bool SetCurrentLayer(string LayName)
        {
            bool Success = false;
            ObjectId LayObjId = GetLayerObjByName(LayName);
            if (LayObjId != ObjectId.Null)
            {
                // Clayer is assigned without taking a document lock in this method.
                _doc.Database.Clayer = LayObjId;
                Success = true;
            }
            return Success;
        }

        /// <summary>
        /// set the current layer
        /// </summary>
        /// <param name="LayName">the requested current layer</param>
        /// <param name="CreateIfDoesntExist">when true and the layer doesnt exist it will be created</param>
        /// <returns>wheater the function was successful or not</returns>
        public bool SetCurrentLayer(string LayName, bool CreateIfDoesntExist)
        {
            // First tries the same lookup as the one-argument overload. Only a miss with a
            // non-blank name leads to creation.
            bool Success = false;
            ObjectId LayObjId = GetLayerObjByName(LayName);
            if (LayObjId != ObjectId.Null)
            {
                _doc.Database.Clayer = LayObjId;
                Success = true;
            }
            else
            {
                // A blank name also makes GetLayerObjByName return Null, so this trim check is
                // what keeps a layer with an empty name from being created.
                if (CreateIfDoesntExist && LayName.Trim() != "")
                {
                    ObjectId NewLayObjId;
                    // The new layer gets color index 7. LayerCreate leaves NewLayObjId as Null
                    // when adding fails, which leaves Success false. Example: "Walls" is missing
                    // and the flag is true, so "Walls" is created with color 7, made current, and
                    // the method returns true.
                    LayerCreate(LayName, 7, "Continuous", out NewLayObjId);

                    if (NewLayObjId != ObjectId.Null)
                    {
                        _doc.Database.Clayer = NewLayObjId;
                        Success = true;
                    }
                }
            }
            return Success;
        }


        /// <summary>
        /// überprüfen, ob es diesen Layer schon gibt
        /// </summary>
        /// <param name="layer_name">Layer, der gesucht wird</param>
        /// <returns>Layer vorhanden ja/nein</returns>
        public bool layer_exists(string layer_name)
        {
            // Scans every record instead of asking the table for the name, so that names differing
            // only in case count as a match. For example, "walls" matches "WALLS". A null name
            // throws at ToUpper on the first record; that error is caught below and shown, and the
            // result is false.
            bool layer_available = false;
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    // The transaction is only opened around the read and is never committed; the
                    // table and its records are opened with Open and closed by hand.
                    using (Transaction tr = _db.TransactionManager.StartTransaction())
                    {
                        LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                        foreach (ObjectId acObjId in layertable)
                        {
                            LayerTableRecord record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.Name.ToUpper() == layer_name.ToUpper())
                            {
                                // Each record is closed and disposed before the break, so a record
                                // is never left open whichever way the loop ends.
                                layer_available = true;
                                record.Close();
                                record.Dispose();
                                break;
                            }
                            record.Close();
                            record.Dispose();
                        }

                        layertable.Close();
                        layertable.Dispose();
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                // After an error the box is shown and the method still returns whatever
                // layer_available held, normally false.
                System.Windows.Forms.MessageBox.Show("Fehler Lay001! " + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("FehlerLay002! " + ex.Message);

            }
            return layer_available;
        }

        /// <summary>
        /// neuer Layer
        /// </summary>
        /// <param name="layer_name">Name des neuen Layers</param>
        /// <param name="layer_color">Farbe des neuen Layers</param>
        /// <returns>Success</returns>
        public bool create_layer(string layer_name, int layer_color)
        {
            // Returns false without any message when the layer already exists.
            bool success = false;
            try
            {
                // layer_exists locks and reads on its own, so the check runs before this method
                // takes its own lock.
                bool layer_available = layer_exists(layer_name);
                if (layer_available == false)
                {
                    using (DocumentLock acLckDoc = _doc.LockDocument())
                    {
                        using (Transaction tr = _db.TransactionManager.StartTransaction())
                        {
                            ObjectId lay_id = _db.LayerTableId;
                            LayerTable layertable = (LayerTable)lay_id.Open(OpenMode.ForRead);

                            LayerTableRecord layer = new LayerTableRecord();
                            try
                            {
                                // An error while setting the name or color or while adding, such
                                // as a name AutoCAD rejects, is swallowed by the empty catch, and
                                // success stays false.
                                layer.Name = layer_name;

                                // The int is narrowed to short and used as an AutoCAD Color Index.
                                layer.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)layer_color);
                                // The table is opened for read above and upgraded only now, right
                                // before Add.
                                layertable.UpgradeOpen();
                                layertable.Add(layer);
                                success = true;
                            }
                            catch { }
                            finally
                            {
                                layer.Close();
                                layer.Dispose();
                            }

                            layertable.Close();
                            layertable.Dispose();
                            // The commit runs after both objects are closed, and it also runs when
                            // the add failed.
                            tr.Commit();
                        }
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay004" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay005" + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// alle Layer entsperren
        /// </summary>
        public void unlock_all_layer()
        {
            // Needs no transaction: each record is opened directly and closed in its finally
            // block.
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    // Runs over every layer, and only records that are locked get upgraded and
                    // written.
                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.IsLocked == true)
                            {
                                record.UpgradeOpen();
                                record.IsLocked = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            // Closing happens in finally so the record is released even when
                            // UpgradeOpen or the write throws.
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay006" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay007" + ex.Message);
            }
        }
        /// <summary>
        /// Layer entsperren
        /// </summary>
        /// <param name="layer_name">Name des Layers</param>
        /// <returns>Success</returns>
        public bool unlock_layer(string layer_name)
        {
            // Returns true only when a layer with a matching name was locked and is now unlocked.
            // An existing layer that is already unlocked gives false, the same as a missing one.
            bool success = false;
            // The name is upper-cased once, before the loop, and outside the try, so a null name
            // throws to the caller instead of reaching the message boxes.
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.Name.ToUpper() == layer_name && record.IsLocked == true)
                            {
                                record.UpgradeOpen();
                                record.IsLocked = false;
                                success = true;
                                // break leaves the loop, but the finally block still closes the
                                // matched record.
                                break;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay008" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay009" + ex.Message);
            }
            return success;
        }
        /// <summary>
        /// alle Layer sperren
        /// </summary>
        public void lock_all_layer()
        {
            // The mirror of unlock_all_layer: every layer that is not yet locked is upgraded and
            // locked, the current layer included.
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.IsLocked == false)
                            {
                                record.UpgradeOpen();
                                record.IsLocked = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay010" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay011" + ex.Message);
            }
        }
        /// <summary>
        /// Layer sperren
        /// </summary>
        /// <param name="layer_name">Name des Layers</param>
        /// <returns>Success</returns>
        public bool lock_layer(string layer_name)
        {
            // Returns true only if a layer with a matching name was unlocked and has now been
            // locked; an already locked layer gives false.
            bool success = false;
            // Upper-cased outside the try, so a null name throws to the caller.
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.Name.ToUpper() == layer_name && record.IsLocked == false)
                            {
                                record.UpgradeOpen();
                                record.IsLocked = true;
                                success = true;
                                break;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay012" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay013" + ex.Message);
            }
            return success;
        }
        /// <summary>
        /// alle Layer einschalten
        /// </summary>
        public void on_all_layer()
        {
            // Walks every layer and clears IsOff where it is set, writing only those records.
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.IsOff == true)
                            {
                                record.UpgradeOpen();
                                record.IsOff = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay014" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay015" + ex.Message);
            }
        }
        /// <summary>
        /// Layer einschalten
        /// </summary>
        /// <param name="layer_name">Name des Layers</param>
        /// <returns>Success</returns>
        public bool on_layer(string layer_name)
        {
            // Returns true only when a matching layer was off and is now on. A layer that is
            // already on, or not found, gives false.
            bool success = false;
            // Upper-cased before the try, so a null name is not caught here.
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.Name.ToUpper() == layer_name && record.IsOff == true)
                            {
                                record.UpgradeOpen();
                                record.IsOff = false;
                                success = true;
                                break;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay016" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay017" + ex.Message);
            }
            return success;
        }
        /// <summary>
        /// alle Layer ausschalten
        /// </summary>
        public void off_all_layer()
        {
            // Sets IsOff on every layer that is on, the current layer included.
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.IsOff == false)
                            {
                                record.UpgradeOpen();
                                record.IsOff = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay018" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay019" + ex.Message);
            }
        }


        /// <summary>
        /// alle Layer auftauen
        /// </summary>
        public void tauen_all_layer()
        {
            // Clears IsFrozen on every frozen layer, opening only those records for write.
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.IsFrozen == true)
                            {
                                record.UpgradeOpen();
                                record.IsFrozen = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay020" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay021" + ex.Message);
            }
        }
        /// <summary>
        /// alle Layer einfrieren
        /// </summary>
        public void frieren_all_layer()
        {
            // Sets IsFrozen on every layer that is not yet frozen.
            try
            {

                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    LayerTable layertable = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId acObjId in layertable)
                    {
                        LayerTableRecord record = null;
                        try
                        {
                            record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.IsFrozen == false)
                            {
                                record.UpgradeOpen();
                                record.IsFrozen = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (record != null)
                                record.Close();
                        }
                    }
                    layertable.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay022" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay023" + ex.Message);
            }
        }

        #endregion Layerfunktionen

        #region Privatefunctions

        /// <summary>
        /// Hole ObjectID zu einem Layername
        /// </summary>
        /// <param name="LayName">Name des Layers</param>
        /// <returns>ObjektID</returns>
        private ObjectId GetLayerObjByName(string LayName)
        {
            // A default ObjectId equals ObjectId.Null, which is what the SetCurrentLayer overloads
            // test for a miss.
            ObjectId LayObjId = new ObjectId();

            // A blank or whitespace-only name returns Null without any lookup.
            if (LayName.Trim() != "")
            {
                // The case-insensitive check comes first because the table indexer is used only
                // after the name is known to exist.
                if (LayerExists(LayName))
                {
                    // Opened without a document lock or transaction and closed right after the
                    // single lookup.
                    LayerTable lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    LayObjId = lt[LayName];
                    lt.Close();
                }
            }
            return LayObjId;
        }


        /// <summary>
        /// Same scan as layer_exists, but every error is swallowed without a message, so a failure
        /// looks the same as "not found".
        /// </summary>
        private bool LayerExists(string layer_name)
        {
            bool layer_available = false;
            try
            {
                using (DocumentLock acLckDoc = _doc.LockDocument())
                {
                    using (Transaction tr = _db.TransactionManager.StartTransaction())
                    {
                        ObjectId lay_id = _db.LayerTableId;
                        LayerTable layertable = (LayerTable)lay_id.Open(OpenMode.ForRead);

                        foreach (ObjectId acObjId in layertable)
                        {
                            LayerTableRecord record = (LayerTableRecord)acObjId.Open(OpenMode.ForRead);
                            if (record.Name.ToUpper() == layer_name.ToUpper())
                            {
                                layer_available = true;
                                record.Close();
                                record.Dispose();
                                break;
                            }
                            record.Close();
                            record.Dispose();
                        }

                        layertable.Close();
                        layertable.Dispose();
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
            }
            catch (Exception)
            {
            }
            return layer_available;
        }


        private bool LayerCreate(string layer_name, int layer_color, string LinienType, out ObjectId _LayerObjId)
        {
            // Starts as Null, so the caller sees Null whenever the add does not complete.
            _LayerObjId = new ObjectId();
            bool success = false;
            try
            {
                // Uses the public layer_exists, so an error during this check shows its message
                // box and is read as "does not exist".
                bool layer_available = layer_exists(layer_name);
                if (layer_available == false)
                {
                    using (DocumentLock acLckDoc = _doc.LockDocument())
                    {
                        // The record is built before the transaction starts and is closed and
                        // disposed in the inner finally, whether or not Add succeeded.
                        LayerTableRecord layer = new LayerTableRecord();
                        using (Transaction tr = _db.TransactionManager.StartTransaction())
                        {
                            ObjectId lay_id = _db.LayerTableId;

                            LayerTable layertable = null;
                            try
                            {
                                layertable = (LayerTable)lay_id.Open(OpenMode.ForRead);


                                layer.Name = layer_name;

                                layer.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)layer_color);
                                try
                                {
                                    layertable.UpgradeOpen();
                                    layertable.Add(layer);
                                    // The id is read back through the table indexer by name right
                                    // after Add, while the table is still open for write.
                                    _LayerObjId = layertable[layer_name];
                                    success = true;
                                } catch { }
                                finally
                                {
                                    layer.Close();
                                    layer.Dispose();
                                }

                            }
                            catch { }
                            finally
                            {
                                if (layertable != null)
                                {
                                    layertable.Close();
                                    layertable.Dispose();
                                }
                            }
                            // The commit runs on every path through this block, including after a
                            // failed add.
                            tr.Commit();
                        }
                    }
                }
                else
                {
                    // An existing layer counts as success, and its id is returned through the same
                    // lookup that SetCurrentLayer uses.
                    _LayerObjId = GetLayerObjByName(layer_name);
                    success = true;
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay026" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Fehler! Lay027" + ex.Message);
            }
            return success;
        }
        #endregion Privatefunctions
    }
}
