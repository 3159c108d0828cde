/*
 * Wraps layer queries and edits on an AutoCAD drawing. It finds layers, creates them, makes one
 * current, and switches lock, on/off and freeze state for one layer or for all of them. Each
 * instance holds a document and a database given at construction. Lookups, creation and the bulk
 * edits walk that database's layer table, while the current-layer methods read and write the
 * Clayer of the document's own database. Name matches are case-insensitive, done by upper-casing
 * both sides. Most public methods lock the document, open records directly, and catch exceptions,
 * reporting them in a message box with a numbered code instead of throwing.
 */
using System;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

using ACADCOLORS = Autodesk.AutoCAD.Colors;
using ACADGEOMETRY = Autodesk.AutoCAD.Geometry;
using ACADEDITORINPUT = Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace DTInsertAttribute.Tools.SUBs
{
    /// <summary>
    /// Its only state is the four fields below. The constructors fill the document, database and
    /// editor, and the properties let callers swap the document or the database afterwards.
    /// </summary>
    public class Layerfunctions
    {
        //die Private Variablen
        ACADEDITORINPUT.Editor _ed = null;
        /// <summary>
        /// Document whose LockDocument wraps the layer-table work, and whose Database is the one
        /// the current-layer methods read and write.
        /// </summary>
        Document _doc = null;
        /// <summary>
        /// Database whose layer table every lookup, creation and bulk edit walks; after a DB
        /// assignment it can differ from _doc.Database.
        /// </summary>
        Database _db = null;
        bool _MessagesShow = false;

        //--- Neu
        public bool MessagesShow
        {
            get { return _MessagesShow; }
            set { _MessagesShow = value; }
        }

        /// <summary>
        /// Replacing the database here redirects layer lookups and edits but not GetCurrentLayer or
        /// the Clayer assignments, which go through the document's database.
        /// </summary>
        public Database DB
        {
            get { return _db; }
            set { _db = value; }
        }

        //--- Neu
        public Document Doc
        {
            get { return _doc; }
            set { _doc = value; }
        }
        //-----------------------------------------------

        public Layerfunctions(Document doc, Database db)
        {
            _doc = doc;
            _db = db;
            // Reads Editor straight from doc, so a null document throws here and no instance is
            // created.
            _ed = _doc.Editor;
        }
        public Layerfunctions(Document doc, Database db, bool ShowStatusMessages)
        {
            _doc = doc;
            _db = db;
            _ed = _doc.Editor;
            _MessagesShow = ShowStatusMessages;
        }
        /// <summary>
        /// gibt Aktiven Layer
        /// </summary>
        public string GetCurrentLayer()
        {
            string curLayerName = "";
            // Nothing here catches exceptions, so a failure opening the current layer reaches the
            // caller. The record is opened directly by id and closed by hand, and the transaction
            // is never committed because nothing is changed.
            using (Transaction Trans = _doc.Database.TransactionManager.StartTransaction())
            {
                // Clayer holds the ObjectId of the current layer, so opening it gives the record
                // without searching the table.
                LayerTableRecord CurrentLayerTableRec = (LayerTableRecord)_doc.Database.Clayer.Open(OpenMode.ForRead);//Layer Table Record holen
                curLayerName = CurrentLayerTableRec.Name;
                CurrentLayerTableRec.Close();//Layer Table Record schließen
            }
            return curLayerName;
        }

        /// <summary>
        /// setzt Aktiven Layer
        /// </summary>
        public bool SetCurrentLayer(string LayName)
        {
            bool Result = false;
            // GetLayerObjByName returns ObjectId.Null for a blank or unknown name, which makes
            // this overload return false and leaves the current layer unchanged; a null name
            // throws from Trim inside that helper.
            ObjectId LayObjId = GetLayerObjByName(LayName);
            if (LayObjId != ObjectId.Null)
            {
                // Clayer is set on the document's database while the id came from _db's layer
                // table; the two match when both fields refer to the same database.
                _doc.Database.Clayer = LayObjId;
                Result = true;
            }
            return Result;
        }
        /// <summary>
        /// setzt Aktiven Layer oder legt ihn an falls notwendig
        /// </summary>
        public bool SetCurrentLayer(string LayName, bool CreateIfDoesntExist)
        {
            bool Result = false;
            ObjectId LayObjId = GetLayerObjByName(LayName);
            if (LayObjId != ObjectId.Null)
            {
                _doc.Database.Clayer = LayObjId;
                Result = true;
            }
            else if (CreateIfDoesntExist && LayName.Trim() != "")
            {
                //Create
                LayerCreate(LayName, 7, "Continuous", out LayObjId);
                // The new layer gets ACI color 7. When the add fails, LayerCreate leaves the id
                // Null, so Result stays false and the current layer is left as it was.
                if (LayObjId != ObjectId.Null)
                {
                    _doc.Database.Clayer = LayObjId;
                    Result = true;
                }
            }
            return Result;
        }
        //------------ Neu für Version Level 8
        /// <summary>
        /// prüft ob der übergebene Layer Existiert
        /// </summary> 
        public bool layer_exists(string layer_name)
        {
            // Walks every record of _db's layer table comparing upper-cased names, so asking for
            // "Wall" finds "WALL". Any exception is shown in a message box and the method returns
            // false, so to the caller a failure looks the same as a missing layer.
            bool bResult = false;
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    Autodesk.AutoCAD.DatabaseServices.TransactionManager TM = _db.TransactionManager;
                    using (Transaction Trans = TM.StartTransaction())
                    {
                        ObjectId LayTId = _db.LayerTableId;
                        LayerTable LayTbl = (LayerTable)LayTId.Open(OpenMode.ForRead);
                        foreach (ObjectId LayObjId in LayTbl)
                        {
                            LayerTableRecord Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);
                            // A null layer_name throws here inside the try, so it ends in the
                            // Lay002 message and a false result.
                            if (Layer.Name.ToUpper() == layer_name.ToUpper())
                            {
                                bResult = true;
                                Layer.Close();
                                // Each record is closed and disposed before moving on, whether or
                                // not it matched, because it was opened directly rather than
                                // through the transaction.
                                Layer.Dispose();
                                break;//Hier verlassen
                            }
                            Layer.Close();
                            Layer.Dispose();
                        }
                        LayTbl.Close();
                        LayTbl.Dispose();
                    }
                    TM.Dispose();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler Lay001! " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("FehlerLay002! " + ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Erzeugt einen neuen Layer
        /// </summary>
        public bool create_layer(string layer_name, int layer_color)
        {
            // Returns true only when a new record was added. An existing layer with the same name
            // in any case gives false without being touched, unlike LayerCreate, which reports an
            // existing layer as success.
            bool bResult = false;
            try
            {
                // layer_exists shows its own message on failure and returns false, and in that
                // case creation is still attempted.
                if (!layer_exists(layer_name))
                {
                    using (DocumentLock Lock = _doc.LockDocument())
                    {
                        Autodesk.AutoCAD.DatabaseServices.TransactionManager TM = _db.TransactionManager;
                        using (Transaction Trans = TM.StartTransaction())
                        {
                            ObjectId LTid = _db.LayerTableId;
                            LayerTable LayTbl = (LayerTable)LTid.Open(OpenMode.ForRead);
                            LayerTableRecord Layer = new LayerTableRecord();
                            Layer.Name = layer_name;
                            // layer_color is narrowed to short and used as an AutoCAD Color Index.
                            // If FromColorIndex throws for the value, this happens outside the
                            // inner try and lands in the Lay004/Lay005 message.
                            Layer.Color = ACADCOLORS.Color.FromColorIndex(ACADCOLORS.ColorMethod.ByAci, (short)layer_color);
                            try
                            {
                                // The table is opened for read and upgraded to write only for the
                                // add. The empty catch swallows an Add failure, leaving bResult
                                // false.
                                LayTbl.UpgradeOpen();
                                LayTbl.Add(Layer);
                                bResult = true;
                            }
                            catch { }
                            finally
                            {
                                // The finally closes and disposes the new record whether or not
                                // Add succeeded.
                                Layer.Close();
                                Layer.Dispose();
                            }
                            LayTbl.Close();
                            LayTbl.Dispose();
                            // The commit runs whether or not the add went through, since the
                            // swallowed failure never leaves this block.
                            Trans.Commit();
                        }
                        TM.Dispose();
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay004" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay005" + ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// entsperrt alle Layer
        /// </summary>
        public void unlock_all_layer()
        {
            // Opens each record for read and upgrades it to write only when it is locked, so
            // layers that are already unlocked are never opened for write. An exception on one
            // layer is swallowed by the inner catch and the loop moves on, so the call can finish
            // with some layers still locked and no message shown.
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            if (Layer.IsLocked)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsLocked = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            // Layer stays null when Open itself threw, so only a record that was
                            // actually opened gets closed.
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    // No transaction is used here; each record and the table are opened and closed
                    // directly, with the document lock held for the whole walk.
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay006" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay007" + ex.Message);
            }
        }

        /// <summary>
        /// entsperrt Layer relativ unquick
        /// </summary>
        public bool unlock_layer(string layer_name)
        {
            bool bResult = false;
            // A null name throws here, before the try, so the exception reaches the caller instead
            // of a message box.
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!

                            // Matches only a layer that has this name and is locked. An existing
                            // layer that is already unlocked gives false, the same as a missing
                            // one, so true means a change was made.
                            if (Layer.Name.ToUpper() == layer_name && Layer.IsLocked)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsLocked = false;
                                bResult = true;
                                // Breaking out still runs the finally below, so the matched record
                                // is closed before the table is closed.
                                break;//Hier verlassen
                            }                        
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay008" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay009" + ex.Message);
            }
            return bResult;
        }
        /// <summary>
        /// sperrt alle Layer
        /// </summary>
        public void lock_all_layer()
        {
            // Follows the same pattern as unlock_all_layer with the test reversed: only unlocked
            // records are upgraded and locked, and per-layer errors are skipped silently.
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            if (!Layer.IsLocked)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsLocked = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay010" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay011" + ex.Message);
            }
        }
        /// <summary>
        /// sperrt einen Bestimmten Layer
        /// </summary>
        public bool lock_layer(string layer_name)
        {
            bool bResult = false;
            // Same null behaviour as unlock_layer: the upper-casing sits before the try.
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            // An already locked layer is not counted, so false means either
                            // missing or already locked.
                            if (Layer.Name.ToUpper() == layer_name && !Layer.IsLocked)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsLocked = true;
                                bResult = true;
                                break;//Hier verlassen
                            }
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay012" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay013" + ex.Message);
            }
            return bResult;
        }
        /// <summary>
        /// wendet alle Layer ein
        /// </summary>
        public void on_all_layer()
        {
            // Switches on every layer that is off, using the same open, upgrade and
            // close-in-finally pattern; layers that are already on are only read.
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            if (Layer.IsOff)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsOff = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay014" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay015" + ex.Message);
            }
        }
        /// <summary>
        /// wendet einen Layer ein
        /// </summary>
        public bool on_layer(string layer_name)
        {
            bool bResult = false;
            // A null name throws here, outside the try.
            layer_name = layer_name.ToUpper();
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            // Only a layer that is currently off is switched on; a layer that is
                            // already on gives false like a missing one.
                            if (Layer.Name.ToUpper() == layer_name && Layer.IsOff)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsOff = false;
                                bResult = true;
                                break;//Hier verlassen
                            }
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay016" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay017" + ex.Message);
            }
            return bResult;
        }
        /// <summary>
        /// schaltet alle Layer aus
        /// </summary>
        public void off_all_layer()
        {
            // Turns off every layer that is on, the current layer included, since no record is
            // excluded. An error on one layer is swallowed and the rest are still processed.
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            if (!Layer.IsOff)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsOff = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay018" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay019" + ex.Message);
            }
        }
        /// <summary>
        /// schaltet alle Layer auf Thaued
        /// </summary>
        public void tauen_all_layer()
        {
            // Thaws every frozen layer, upgrading only those whose IsFrozen is true.
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            if (Layer.IsFrozen)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsFrozen = false;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay020" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay021" + ex.Message);
            }
        }
        /// <summary>
        /// schaltet alle Layer auf frieren
        /// </summary>
        public void frieren_all_layer()
        {
            // Tries to freeze every layer that is not frozen yet. A layer whose IsFrozen
            // assignment throws is skipped silently by the inner catch, and the loop continues.
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    LayerTable LayTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId LayObjId in LayTbl)
                    {
                        LayerTableRecord Layer = null;
                        try
                        {
                            Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);//<== das wird dann das Fehlerhafte sein!!
                            if (!Layer.IsFrozen)
                            {
                                Layer.UpgradeOpen();
                                Layer.IsFrozen = true;
                            }
                        }
                        catch { }
                        finally
                        {
                            if (Layer != null)
                            {
                                Layer.Close();
                            }
                        }
                    }
                    LayTbl.Close();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay022" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay023" + ex.Message);
            }
        }


        //--- Haupthelfer
        /// <summary>
        /// Gibt die LayerObjid der Datenbank zurück wenn die Datenbank existiert
        /// </summary>
        private ObjectId GetLayerObjByName(string LayName)
        {
            // Checks the name with the case-insensitive LayerExists before using the table's
            // indexer. A blank or unknown name therefore yields ObjectId.Null instead of reaching
            // the indexer.
            ObjectId ObjId = ObjectId.Null;
            if (LayName.Trim() != "" && LayerExists(LayName))
            {
                // The table is opened and closed directly here, without a transaction or document
                // lock of its own.
                LayerTable Tbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
                ObjId = Tbl[LayName];
                Tbl.Close();
            }
            return ObjId;
        }
        /// <summary>
        /// prüft, ob der entsprechende Layer im aktiven Dokument existiert,
        /// falls vorhanden, Returns true
        /// </summary>
        private bool LayerExists(string layer_name)
        {
            // Does the same case-insensitive walk as layer_exists, but swallows every exception
            // without a message. Internal callers such as GetLayerObjByName therefore get a quiet
            // false on failure.
            bool bResult = false;
            try
            {
                using (DocumentLock Lock = _doc.LockDocument())
                {
                    Autodesk.AutoCAD.DatabaseServices.TransactionManager TM = _db.TransactionManager;
                    using (Transaction Trans = TM.StartTransaction())
                    {
                        ObjectId LayTId = _db.LayerTableId;
                        LayerTable LayTbl = (LayerTable)LayTId.Open(OpenMode.ForRead);

                        foreach (ObjectId LayObjId in LayTbl)
                        {
                            LayerTableRecord Layer = (LayerTableRecord)LayObjId.Open(OpenMode.ForRead);
                            if (Layer.Name.ToUpper() == layer_name.ToUpper())
                            {
                                bResult = true;
                                Layer.Close();
                                Layer.Dispose();
                                break;//Hier verlassen
                            }
                            Layer.Close();
                            Layer.Dispose();
                        }
                        LayTbl.Close();
                        LayTbl.Dispose();
                    }
                    TM.Dispose();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception) { }
            catch (System.Exception) { }
            return bResult;
        }
        /// <summary>
        /// Erzeugt einen neuen Layer und gibt dessen ObjId zurück
        /// </summary>
        private bool LayerCreate(string layer_name, int layer_color, string LinienType, out ObjectId _LayerObjId)
        {
            // _LayerObjId starts as Null and is set only after a successful Add or in the
            // existing-layer branch. SetCurrentLayer tests this id against ObjectId.Null rather
            // than the return value.
            _LayerObjId = ObjectId.Null;
            bool bResult = false;
            try
            {
                // Uses the public layer_exists, so a lookup failure shows the Lay001/Lay002
                // message and then goes on to the creation branch as if the layer were missing.
                if (!layer_exists(layer_name))
                {
                    using (DocumentLock Lock = _doc.LockDocument())
                    {
                        // The record is created before the transaction starts, and the inner
                        // finally closes and disposes it whether or not it was added.
                        LayerTableRecord Layer = new LayerTableRecord();
                        Autodesk.AutoCAD.DatabaseServices.TransactionManager TM = _db.TransactionManager;
                        using (Transaction Trans = TM.StartTransaction())
                        {
                            ObjectId LTid = _db.LayerTableId;
                            LayerTable LayTbl = null;
                            try
                            {
                                LayTbl = (LayerTable)LTid.Open(OpenMode.ForRead);
                                Layer.Name = layer_name;
                                // The colour index is narrowed to short and applied with ByAci;
                                // the caller in this class always passes 7.
                                Layer.Color = ACADCOLORS.Color.FromColorIndex(ACADCOLORS.ColorMethod.ByAci, (short)layer_color);
                                try
                                {
                                    LayTbl.UpgradeOpen();
                                    LayTbl.Add(Layer);
                                    // Read back through the table indexer right after Add, so the
                                    // returned id is the one the table now holds for that name.
                                    _LayerObjId = LayTbl[layer_name];
                                    bResult = true;
                                }
                                catch{ }
                                finally
                                {
                                    Layer.Close();
                                    Layer.Dispose();                                    
                                }
                            }
                            catch { }
                            finally
                            {
                                // LayTbl stays null when opening the table threw, so only a table
                                // that was actually opened is closed.
                                if (LayTbl != null)
                                {
                                    LayTbl.Close();
                                    LayTbl.Dispose();
                                }
                            }
                            // Committed whether or not the add succeeded; when the add failed,
                            // _LayerObjId is still Null.
                            Trans.Commit();
                        }
                        TM.Dispose();
                    }
                }
                else
                {
                    // For an existing layer, this reports success with that layer's id, so callers
                    // cannot tell a newly created layer from one that was found.
                    _LayerObjId = GetLayerObjByName(layer_name);
                    bResult = true;   
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show("Fehler! Lay026" + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Fehler! Lay027" + ex.Message);
            }
            return bResult;
        }
    }

}
