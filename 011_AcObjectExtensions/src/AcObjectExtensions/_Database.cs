/*
 * Extends the host's Database with helpers that find symbol tables and their records by short keys
 * such as LAYER or BLOCK, create blocks and layers, copy blocks, symbols and plot settings in from
 * other drawings, purge unreferenced records, bind external references and switch layer states.
 * Most methods work inside a Transaction supplied by the caller and close the records they fetched
 * once they are done with them. A few, such as dtXRefsBind, dtGetBlocksWithAttribute,
 * dtSetLayoutToCurrent and GetSymbolTableByClassName, start transactions of their own. The same
 * nine-way key switch maps a table key to a table id in dtGetTable, dtGetTableRecord and both
 * purge helpers. The class holds no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.BoundaryRepresentation;

using AcMain;
using System.Windows.Forms.Design;
using System.Reflection;
using System.IO;

namespace AcObjectExtensions
{
    /// <summary>
    /// All members are internal static extension methods on Database. Overloads mostly differ only
    /// in how many properties they set or how they wrap a name into a list, and the overload with
    /// the most parameters does the actual work.
    /// </summary>
    internal static class _Database
    {

        #region Symboltabellen

        /// <summary>
        /// Sammelt alle existierenden BlockTableRecords
        /// Gibt alle ObjectIds der Symboltabelle zurück
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>ObjectId</returns>
        internal static ObjectIdCollection dtGetAllBlockTableRecordsAndLayouts(this Database _db, Transaction _tr)
        {
            // Starts with every block definition, with anonymous ones included because true is
            // passed. It then adds the model space and each layout's block record only when they
            // are not already present, so every id appears once even where the block list already
            // holds it.
            ObjectIdCollection ret = _db.dtGetBlockTableRecords(_tr, true);
            // dtGetModelSpace goes through dtGetTableRecord, which opens the record for write.
            // Only its id is needed here, so the record is closed again right away.
            BlockTableRecord modelSpace = _db.dtGetModelSpace(_tr);
            if (!ret.Contains(modelSpace.ObjectId)) ret.Add(modelSpace.ObjectId);
            modelSpace.Close();
            foreach (ObjectId _laId in _db.dtGetLayoutsBlockTableRecords(_tr))
                if (!ret.Contains(_laId)) ret.Add(_laId);

            return ret;
        }
        /// <summary>
        /// Sammelt alle ObjectIds in den BlockTableRecords einschließlich Attribute
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>ObjectIds</returns>
        internal static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr)
        {
            // An empty type list is the "no filter" signal of the overload below. This call
            // therefore returns every entity id in every block, model space and layout record,
            // plus every attribute reference of each block reference.
            return _db.dtGetAllObjectIds(_tr, new List<Type>());
        }
        /// <summary>
        /// Sammelt alle ObjectIds die vom Typ [_ofTypeList] sind 
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_ofTypeList">Typ der gewünschten ObjectIds</param>
        /// <returns>ObjectIds</returns>
        internal static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr, List<Type> _ofTypeList)
        {
            // The result collects ids from block definitions as well as from drawing spaces,
            // because dtGetAllBlockTableRecordsAndLayouts returns both kinds of record.
            ObjectIdCollection ret = new ObjectIdCollection();

            foreach (ObjectId aktLayoutId in _db.dtGetAllBlockTableRecordsAndLayouts(_tr))
            {
                BlockTableRecord aktLayoutBlkTblRec = (BlockTableRecord)_tr.GetObject(aktLayoutId, OpenMode.ForRead);
                foreach (ObjectId aktOId in aktLayoutBlkTblRec)
                {
                    DBObject dbObj = (DBObject)_tr.GetObject(aktOId, OpenMode.ForRead);
                    // The test compares the exact runtime type, so listing a base type such as
                    // Curve or Entity matches nothing; only concrete types such as Line or
                    // BlockReference match. An empty list accepts every object.
                    if (_ofTypeList.Count == 0 || _ofTypeList.Contains(dbObj.GetType()))
                        ret.Add(aktOId);

                    // Attribute references are not members of the block record, so they are
                    // reached through each block reference. Because the check compares exact
                    // types, only objects whose runtime type is BlockReference itself are searched
                    // for attributes.
                    if (dbObj.GetType() == typeof(BlockReference))
                    {
                        // Attributes are added when no filter is given or when AttributeReference
                        // is among the filter types. For example, the list {BlockReference,
                        // AttributeReference} yields each insert and then its attributes.
                        if (_ofTypeList.Count == 0 || _ofTypeList.Contains(typeof(AttributeReference)))
                        {
                            AttributeCollection attrColl = ((BlockReference)dbObj).AttributeCollection;
                            if (attrColl != null && attrColl.Count > 0)
                            {
                                foreach (ObjectId aktAtrrRefId in attrColl)
                                {
                                    // Each attribute is opened and closed again; its id is added
                                    // without a type check of its own.
                                    Entity aktAttrRef = (Entity)_tr.GetObject(aktAtrrRefId, OpenMode.ForRead);
                                    ret.Add(aktAtrrRefId);
                                    aktAttrRef.Close();
                                }
                            }
                        }
                    }
                    // Each object fetched from the transaction is closed before the loop moves on,
                    // and each record is closed after all of its entities have been visited.
                    dbObj.Close();
                }
                aktLayoutBlkTblRec.Close();
            }
            return ret;
        }
        internal static BlockTableRecord dtGetModelSpace(this Database _db, Transaction _tr)
        {
            // Looks the model space up by its fixed block name. The record comes back opened for
            // write, because dtGetBlockTableRecord asks dtGetTableRecord for the object rather
            // than for its id.
            return _db.dtGetBlockTableRecord(_tr, BlockTableRecord.ModelSpace);
        }
        /// <summary>
        /// Liefert BlockTableRecord einer Layout zurück
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Blocktable Record</returns>
        internal static BlockTableRecord dtGetCurrentSpace(this Database _db, Transaction _tr)
        {
            // A null CurrentSpaceId is handled by switching CTAB to Model and then back. CTAB is
            // read first so the same tab can be restored, which leaves the active tab as it was
            // before the round trip.
            if (_db.CurrentSpaceId == ObjectId.Null)
            {
                // wenn keine Layout bekannt, dann Modell aktivieren und CurrentSpaceId neu abfragen
                string _OldCTAB_Str = Convert.ToString(Application.GetSystemVariable("CTAB"));

                Application.SetSystemVariable("CTAB", "Model");
                Application.SetSystemVariable("CTAB", _OldCTAB_Str);
            }
            // The current space is opened for write within the caller's transaction, so callers
            // can append entities to it directly.
            return (BlockTableRecord)_tr.GetObject(_db.CurrentSpaceId, OpenMode.ForWrite);
        }
        /// <summary>
        /// Liefert SymbolTable einer globalen Symboltable zurück
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_SymbolTableName">String (gültige Werte: Layer,Block,Style,LTYP,APPID,DIMSTYLE,VIEW,UCS,VIEWPORT</param>
        /// <returns>Symboltable</returns>
        internal static SymbolTable dtGetTable(this Database _db, Transaction _tr, string _SymbolTableName)
        {
            // Keys are compared after ToUpper, so "layer" and "Layer" both select the layer table;
            // LTYP, not LTYPE, selects linetypes. A key outside the nine cases leaves the id at
            // ObjectId.Null, and that id is passed to GetObject as it is.
            ObjectId ret = ObjectId.Null;
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    ret = _db.LayerTableId;
                    break;
                case "BLOCK":
                    ret = _db.BlockTableId;
                    break;
                case "STYLE":
                    ret = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    ret = _db.LinetypeTableId;
                    break;
                case "APPID":
                    ret = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    ret = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    ret = _db.ViewportTableId;
                    break;
                case "VIEW":
                    ret = _db.ViewTableId;
                    break;
                case "UCS":
                    ret = _db.UcsTableId;
                    break;
            }
            // The table is opened for read only; a caller that wants to add records has to upgrade
            // it.
            return ((SymbolTable)_tr.GetObject(ret, OpenMode.ForRead));
        }
        /// <summary>
        /// Neuen benannten Block hinzufügen
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_BlockName">Name des Blocks</param>
        /// <returns>Liefert die _BlockTableRecordId zurück</returns>
        internal static ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName)
        {
            // The block table is opened for write because a new record is added to it.
            Teigha.DatabaseServices.BlockTable _bt = (Teigha.DatabaseServices.BlockTable)_tr.GetObject(
                        _db.BlockTableId,
                        OpenMode.ForWrite);

            // The new record gets a name and nothing else. The caller fills it afterwards through
            // the returned id.
            BlockTableRecord _btr = new BlockTableRecord();
            _btr.Name = _BlockName;

            // Add returns the id of the new record, which is kept because the record itself is
            // closed right after.
            ObjectId _BlockId = _bt.Add(_btr);
            _btr.Close();
            _bt.Close();
            return _BlockId;
        }
        /// <summary>
        /// Neuen Block hinzufügen
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_BlockName">Name des Blocks</param>
        /// <returns>Liefert die _BlockTableRecordId zurück</returns>
        internal static ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            Teigha.DatabaseServices.BlockTable _bt = (Teigha.DatabaseServices.BlockTable)_tr.GetObject(
                        _db.BlockTableId,
                        OpenMode.ForWrite);

            BlockTableRecord _btr = new BlockTableRecord();
            _btr.Name = _BlockName;

            // The plane through the base point with a Z normal yields a matrix from world
            // coordinates into coordinates whose origin is the base point. With a base point of
            // (10,5,0), an entity vertex at (12,7,0) ends up at (2,2,0) inside the block.
            Plane pB = new Plane(_BasePoint, Vector3d.ZAxis);
            Matrix3d WCStoPZ = Matrix3d.WorldToPlane(pB);

            // The record is added to the table before any entity is appended, so it already has an
            // id in the database when dtAppendEntity runs.
            ObjectId _BlockId = _bt.Add(_btr);
            foreach (Entity _enty in _ToAddEntities)
            {
                // Each entity is moved and appended inside its own try. An entity that fails to
                // transform or append is skipped silently and the rest are still added, so the
                // block may end up with fewer entities than the list holds.
                try
                {
                    // TransformBy changes the passed entity itself, so the caller's objects no
                    // longer carry their world coordinates afterwards.
                    _enty.TransformBy(WCStoPZ);
                    _btr.dtAppendEntity(_tr, _enty);
                    _enty.Close();
                }
                catch { }
            }
            // The record and the table are closed only after all entities have been handled.
            _btr.Close();
            _bt.Close();
            return _BlockId;
        }
        /// <summary>
        /// Block hinzufügen
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_KennBuchstabe">Kennbuchstabe (ohne die *)</param>
        /// <returns>Liefert die _BlockTableRecordId zurück</returns>
        internal static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe)
        {
            Teigha.DatabaseServices.BlockTable _bt = (Teigha.DatabaseServices.BlockTable)_tr.GetObject(
                        _db.BlockTableId,
                        OpenMode.ForWrite);

            BlockTableRecord _btr = new BlockTableRecord();
            // The name is an asterisk followed by the given letter, so "U" gives "*U". The leading
            // asterisk marks the record as anonymous.
            _btr.Name = "*" + _KennBuchstabe;

            ObjectId _BlockId = _bt.Add(_btr);
            _btr.Close();
            _bt.Close();
            return _BlockId;
        }
        /// <summary>
        /// Block hinzufügen
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_KennBuchstabe">Kennbuchstabe (ohne die *)</param>
        /// <returns>Liefert die _BlockTableRecordId zurück</returns>
        internal static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            // Unlike the named overload, this one releases the table and the record through the
            // using blocks, and it does not close the entities one by one.
            ObjectId btr = ObjectId.Null;
            using (Teigha.DatabaseServices.BlockTable _bt = (Teigha.DatabaseServices.BlockTable)_tr.GetObject(
                        _db.BlockTableId,
                        OpenMode.ForWrite))
            using (BlockTableRecord _btr = new BlockTableRecord())
            {
                // The anonymous name is built the same way as in the overload above, for example
                // "*U" for the letter "U".
                _btr.Name = "*" + _KennBuchstabe;
                Plane pB = new Plane(_BasePoint, Vector3d.ZAxis);
                Matrix3d WCStoPZ = Matrix3d.WorldToPlane(pB);

                // Adding the record first gives it an id before entities are appended into it.
                btr = _bt.Add(_btr);
                foreach (Entity _enty in _ToAddEntities)
                {
                    // A failing entity is skipped and the loop continues with the next one, with
                    // no record of which entities failed.
                    try
                    {
                        _enty.TransformBy(WCStoPZ);
                        _btr.dtAppendEntity(_tr, _enty);
                    }
                    catch { }
                }
            }
            // The id is declared outside the using blocks, so it survives the disposal of the
            // record and the table.
            return btr;
        }
        /// <summary>
        /// Sammelt alle Bloecke die ein "|" im Namen haben
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Liste der Bloecke</returns>
        internal static ObjectIdCollection dtGetXrefs(this Database _db, Transaction _tr)
        {
            // Opens the block table for read, delegates to the BlockTable overload of dtGetXrefs
            // and closes the table before returning the ids it collected.
            BlockTable bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection ret = bt.dtGetXrefs(_tr);
            bt.Close();
            return ret;
        }
        /// <summary>
        /// Liefert alle Layout Bloecke zurück
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Database</returns>
        internal static ObjectIdCollection dtGetLayoutsBlockTableRecords(this Database _db, Transaction _tr)
        {
            // Delegates to the BlockTable method dtGetLayouts and closes the table afterwards;
            // only ids leave the method.
            BlockTable bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection ret = bt.dtGetLayouts(_tr);
            bt.Close();
            return ret;
        }
        /// <summary>
        /// Liefert alle Bloecke die die Datenbank kennt zurück
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <returns>ObjectId</returns>
        internal static ObjectIdCollection dtGetBlockTableRecords(this Database _db, Transaction _tr, bool _IncludeAnonym)
        {
            // _IncludeAnonym is passed straight to the BlockTable overload of dtGetBlocks, which
            // does the filtering.
            BlockTable bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection ret = bt.dtGetBlocks(_tr, _IncludeAnonym);
            bt.Close();
            return ret;
        }
        /// <summary>
        /// liefert eine Liste aller Blocknamen der Datenbank
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_IncludeAnonym">Ignoriert "nunamed" bei true</param>
        /// <returns>List<string> der Blocknamen</returns>
        internal static List<string> dtGetBlockNames(this Database _db, Transaction _tr, bool _IncludeAnonym)
        {
            // The names come from the BlockTable overload of dtGetBlockNames, with the anonymous
            // flag forwarded unchanged.
            BlockTable bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            List<string> ret = bt.dtGetBlockNames(_tr, _IncludeAnonym);
            bt.Close();
            return ret;
        }
        /// <summary>
        /// Liefert einen BlockTableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static BlockTableRecord dtGetBlockTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            // Passing true asks dtGetTableRecord for the opened record instead of its id, and that
            // record is opened for write in the caller's transaction.
            return (BlockTableRecord)_db.dtGetTableRecord(_tr, "BLOCK", _Name, true);
        }
        /// <summary>
        /// Liefert einen BlockTableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtGetBlockTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            // Passing false returns the id boxed as an object. Unboxing it gives ObjectId.Null
            // when no block with that name exists.
            return (ObjectId)_db.dtGetTableRecord(_tr, "BLOCK", _Name, false);
        }
        /// <summary>
        /// Liefert einen LayerTableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static LayerTableRecord dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            // The returned layer record is opened for write, as with every record that
            // dtGetTableRecord returns as an object.
            return (LayerTableRecord)_db.dtGetTableRecord(_tr, "LAYER", _Name, true);
        }
        /// <summary>
        /// Liefert einen LayerTableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtGetLayerTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            // Gives ObjectId.Null for a missing layer name, because the lookup inside
            // dtGetTableRecord swallows the indexer's exception.
            return (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
        }
        /// <summary>
        /// Liefert einen LayerTableRecordId oder erzeugt einen neuen mit diesem Namen
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist)
        {
            // The existing layer is looked up first. A new record is made only when none exists
            // and creation is requested, so an existing layer keeps all of its properties.
            ObjectId l = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            if (l == ObjectId.Null)
                if (_CreateIfDoesntExist)
                {
                    // The layer table is opened for write only on the creation path.
                    LayerTable layerTab = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord ltRec = new LayerTableRecord();
                    ltRec.Name = _Name;
                    layerTab.Add(ltRec);
                    // AddNewlyCreatedDBObject ties the new record to the caller's transaction, so
                    // the creation commits or rolls back with it.
                    _tr.AddNewlyCreatedDBObject(ltRec, true);
                    l = ltRec.ObjectId;
                    ltRec.Close();
                    layerTab.Close();
                }
            // Returns ObjectId.Null when the layer is missing and _CreateIfDoesntExist is false.
            return l;
        }
        /// <summary>
        /// Liefert einen LayerTableRecordId oder erzeugt einen neuen mit diesem Namen
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol)
        {
            // Uses the same lookup as the overload above. The colour is applied only to a newly
            // created layer and never to an existing one.
            ObjectId l = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            if (l == ObjectId.Null)
                if (_CreateIfDoesntExist)
                {
                    LayerTable layerTab = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord ltRec = new LayerTableRecord();
                    ltRec.Name = _Name;
                    ltRec.Color = _AcCol;
                    layerTab.Add(ltRec);
                    _tr.AddNewlyCreatedDBObject(ltRec, true);
                    l = ltRec.ObjectId;
                    ltRec.Close();
                    layerTab.Close();
                }
            return l;
        }
        /// <summary>
        /// Liefert einen LayerTableRecordId oder erzeugt einen neuen mit diesem Namen
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol, ObjectId _LineTypeId)
        {
            // Name ohne * und Doppelpunkt
            ObjectId l = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name.Replace("*", "").Replace(":", ""), false);
            // The cleaned name is used both for the lookup and for the new record, so "*A:B" looks
            // up and creates "AB". Two input names that differ only in these characters therefore
            // resolve to the same layer.
            if (l == ObjectId.Null)
                if (_CreateIfDoesntExist)
                {
                    LayerTable layerTab = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord ltRec = new LayerTableRecord();
                    // Name ohne * und Doppelpunkt
                    ltRec.Name = _Name.Replace("*", "").Replace(":", "");
                    ltRec.Color = _AcCol;
                    // Colour and linetype id are set only on a new record; an existing layer keeps
                    // its own values.
                    ltRec.LinetypeObjectId = _LineTypeId;
                    layerTab.Add(ltRec);
                    _tr.AddNewlyCreatedDBObject(ltRec, true);
                    l = ltRec.ObjectId;
                    ltRec.Close();
                    layerTab.Close();
                }
            return l;
        }
        /// <summary>
        /// Liefert einen TextStyleTableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>Symboltabellen-Record</returns>
        internal static TextStyleTableRecord dtGetTextStyleTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            // The text style record comes back opened for write in the caller's transaction.
            return (TextStyleTableRecord)_db.dtGetTableRecord(_tr, "STYLE", _Name, true);
        }
        /// <summary>
        /// Liefert einen TextStyleTableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtGetTextStyleTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            // Gives ObjectId.Null when no text style has this name.
            return (ObjectId)_db.dtGetTableRecord(_tr, "STYLE", _Name, false);
        }
        /// <summary>
        /// Liefert einen TableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static object dtGetTableRecord(this Database _db, Transaction _tr, string _SymbolTableName, string _Name, bool _AsObject)
        {
            // Uses the same key switch as dtGetTable. An unknown key leaves the table id at
            // ObjectId.Null.
            ObjectId lTabObjID = ObjectId.Null;
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    lTabObjID = _db.LayerTableId;
                    break;
                case "BLOCK":
                    lTabObjID = _db.BlockTableId;
                    break;
                case "STYLE":
                    lTabObjID = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    lTabObjID = _db.LinetypeTableId;
                    break;
                case "APPID":
                    lTabObjID = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    lTabObjID = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    lTabObjID = _db.ViewportTableId;
                    break;
                case "VIEW":
                    lTabObjID = _db.ViewTableId;
                    break;
                case "UCS":
                    lTabObjID = _db.UcsTableId;
                    break;
            }

            // ret stays ObjectId.Null when the indexer throws, and that is how a missing name
            // reaches callers of the id-returning wrappers.
            ObjectId ret = ObjectId.Null;

            // The table is opened for read and disposed at the end of the using block, after the
            // record lookup inside it.
            using (SymbolTable lTab = (SymbolTable)_tr.GetObject(lTabObjID, OpenMode.ForRead))
            {
                try { ret = lTab[_Name]; } catch { }
            }

            // With _AsObject set, the record is opened for write, not for read, in the caller's
            // transaction. Otherwise the bare id is returned boxed, and the callers unbox it with
            // a cast to ObjectId.
            if (_AsObject)
                return (SymbolTableRecord)_tr.GetObject(ret, OpenMode.ForWrite);
            else
                return ret;
        }
        /// <summary>
        /// Exportiert Bloecke in eine vorhandene Datei hinein
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_TargetFileName">Dateiname</param>
        /// <param name="_BlockNameForExport">Name des Blocks</param>
        /// <returns>true, wenn nicht abgebrochen</returns>
        internal static bool dtExportBlocks(this Database _db, Transaction _tr, string _TargetFileName, string _BlockNameForExport)
        {
            // The target file must already exist; a missing file returns false without creating
            // anything.
            bool blockIsDefined = false;
            if (System.IO.File.Exists(_TargetFileName))
            {
                try
                {
                    // The existing drawing is read into a side database. Here the roles of
                    // dtImportBlocks are reversed: nDb is the target and the current database _db
                    // is the source.
                    using (Database nDb = new Database(false, false))
                    {
                        // The file is read with FileShare.ReadWrite and an empty password.
                        nDb.ReadDwgFile(_TargetFileName, FileShare.ReadWrite, true, "");
                        using (Transaction ntr = nDb.TransactionManager.StartTransaction())
                        {
                            // Only the one named block is cloned from _db into the side database.
                            // A definition of the same name that is already there is replaced.
                            blockIsDefined = nDb.dtImportBlocks(ntr, _db, new List<string>() 
                            {
                                _BlockNameForExport
                            });
                            ntr.Commit();
                            ntr.Dispose();
                        }

                        // CloseInput(true) reads the remaining data into memory and releases the
                        // file, so SaveAs can write back to the same path.
                        nDb.CloseInput(true);

                        // The file is written only when the import reported success, and it is
                        // written in the current DWG version; otherwise it stays untouched on
                        // disk.
                        if (blockIsDefined)
                            nDb.SaveAs(_TargetFileName, DwgVersion.Current);
                    }
                }
                catch
                {
                    // Any exception while reading, cloning or saving is swallowed and reported
                    // only as false.
                    blockIsDefined = false;
                }
            }
            return blockIsDefined;
        }
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, string _BlockNameForImport)
        {
            // Wraps the single name in a one-element list, so only that block is imported and not
            // the whole file.
            return _db.dtImportBlocks(_tr, _SourceFileName, new List<string>() 
            {
                _BlockNameForImport
            });
        }
        /// <summary>
        /// Importiert Bloecke einer angegebenen Datei
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_SourceFileName">Dateiname</param>
        /// <param name="_BlockNameForImport">Block-Name</param>
        /// <returns>true, wenn nicht abgebrochen</returns>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, List<string> _BlockNamesForImport)
        {
            /*Die Methode hat unterschiedliche Funktion je nach übergebener Liste:
             * Wenn die Liste Einträge enthält, werden nur diese Objekte importiert
             * Wenn die Liste leer ist, werden alle Blöcke bis auf die anonymen komplett im Dokument übernommen
             * 
             * */
            bool ret = false;
            // A missing source file returns false without touching _db.
            if (System.IO.File.Exists(_SourceFileName))
            {
                // The source drawing is read into a separate database, handed to the Database
                // overload, and then released with CloseInput and Dispose.
                Database _DwgDatabase = new Database(true, true);
                _DwgDatabase.ReadDwgFile(_SourceFileName, FileShare.Read, true, "");
                ret = _db.dtImportBlocks(_tr, _DwgDatabase, _BlockNamesForImport);
                _DwgDatabase.CloseInput(true);
                _DwgDatabase.Dispose();
            }
            return ret;
        }
        /// <summary>
        /// Importiert Bloecke einer angegebenen Datei in den Aktuellen Dokument.
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_SourceFileName">Dateiname</param>
        /// <returns>true, wenn nicht abgebrochen</returns>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName)
        {
            bool ret = false;
            // As in the overload above, a missing file returns false before any database is
            // created.
            if (System.IO.File.Exists(_SourceFileName))
            {
                Database _DwgDatabase = new Database(true, true);
                _DwgDatabase.ReadDwgFile(_SourceFileName, FileShare.Read, true, "");
                // An empty list switches the Database overload into import-all mode, which takes
                // every named, non-xref, non-layout block.
                ret = _db.dtImportBlocks(_tr, _DwgDatabase, new List<string>());
                _DwgDatabase.CloseInput(true);
                _DwgDatabase.Dispose();
            }
            return ret;
        }
        /// <summary>
        /// Importiert Bloecke einer angegebenen Datei
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_SourceFileName">Dateiname</param>
        /// <param name="_BlockNameForImport">Name des Blocks</param>
        /// <returns>true, wenn nicht abgebrochen</returns>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, Database _sourceDb, List<string> _BlockNamesForImport)
        {
            /*Die Methode hat unterschiedliche Funktion je nach übergebener Liste:
             * Wenn die Liste Einträge enthält, werden nur diese Objekte importiert
             * Wenn die Liste leer ist, werden alle Blöcke bis auf die anonymen komplett im Dokument übernommen
             * 
             * */
            bool importAll = _BlockNamesForImport.Count == 0;
            // ret starts as false and only a successful clone sets it to true.
            bool ret = false;
            // Requested names are upper-cased once so block names can be compared without regard
            // to case below; for example, "door" matches a block named "Door".
            List<string> lowerCaseNames = new List<string>();
            foreach (string _name in _BlockNamesForImport) lowerCaseNames.Add(_name.ToUpper());
            try
            {
                ObjectIdCollection _ObjIdColl = new ObjectIdCollection();

                using (Transaction _sourceTr = _sourceDb.TransactionManager.StartTransaction())
                {
                    BlockTable _SourceDwgBT = (BlockTable)_sourceTr.GetObject(_sourceDb.BlockTableId,
                                            OpenMode.ForRead, false);
                    foreach (ObjectId _BtrId in _SourceDwgBT)
                    {
                        BlockTableRecord _btr = (BlockTableRecord)_sourceTr.GetObject(_BtrId, OpenMode.ForRead, false);
                        // A listed name is taken even if the block is anonymous, a layout or an
                        // xref. The exclusions in the next branch apply only in import-all mode.
                        if (lowerCaseNames.Contains(_btr.Name.ToUpper())) _ObjIdColl.Add(_BtrId);
                        else if (importAll && !_btr.IsAnonymous && !_btr.IsAProxy &&
                                !_btr.IsErased && !_btr.IsFromExternalReference &&
                                !_btr.IsFromOverlayReference && !_btr.IsLayout)
                            _ObjIdColl.Add(_BtrId);

                        // Each source record is closed right after its name and flags have been
                        // checked, and only its id is kept.
                        _btr.Close();
                    }
                    _SourceDwgBT.Close();
                    // Nothing is cloned when no block matched, so ret stays false.
                    if (_ObjIdColl.Count > 0)
                    {
                        foreach(ObjectId _objId in _ObjIdColl)
                        {
                            // Each block gets its own one-element collection and its own
                            // IdMapping, so a clone that fails does not stop the other blocks.
                            ObjectIdCollection _subColl = new ObjectIdCollection();
                            _subColl.Add(_objId);
                            ObjectIdCollection _ObjIdCollSel = _subColl;
                            try
                            {
                                using (IdMapping _iMap = new IdMapping())
                                {
                                    // Cloning into the target's block table with
                                    // DuplicateRecordCloning.Replace overwrites a same-named
                                    // definition that is already in _db.
                                    _sourceDb.WblockCloneObjects(_ObjIdCollSel, _db.BlockTableId, _iMap,
                                                            DuplicateRecordCloning.Replace, false);
                                    // ret is set to true after every successful clone, not just
                                    // the first.
                                    ret = true;
                                }
                            }
                            catch
                            {
                                // In name mode a failed clone resets ret to false, so the result
                                // depends on order. For names A and B, A succeeding and B failing
                                // gives false, while A failing and B succeeding gives true. In
                                // import-all mode a failure leaves ret as it was.
                                if (!importAll)
                                    ret = false;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors outside the per-block clone, such as failing to open the source block
                // table, are printed, and the method returns whatever value ret held at that
                // point.
                ErrorHandler.PrintError(new System.Exception("\nBeim Import ist ein Fehler aufgetreten (" + ex.Message + ")"));
            }
            return ret;
        }
        /// <summary>
        /// Importiert Symbolle einer angegebenen Datei
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_SourceFileName">Dateiname</param>
        /// <param name="_SymTableClassName">SymbolTable Class</param>
        /// <param name="_SymbolNamesForImport">Namen der Symbole</param>
        /// <returns>true, wenn nicht abgebrochen</returns>
        internal static bool dtImportSymbols(this Database _db, string _SourceFileName, string _SymTableClassName, List<string> _SymbolNamesForImport)
        {
            bool ret = false;
            // A missing file returns false; otherwise the source drawing lives only for the
            // duration of the call.
            if (System.IO.File.Exists(_SourceFileName))
            {
                Database _DwgDatabase = new Database(true, true);
                _DwgDatabase.ReadDwgFile(_SourceFileName, FileShare.Read, true, "");
                // The table class name and the symbol names are forwarded unchanged; the Database
                // overload normalises them.
                ret = _db.dtImportSymbols(_DwgDatabase, _SymTableClassName, _SymbolNamesForImport);
                _DwgDatabase.CloseInput(true);
                _DwgDatabase.Dispose();
            }
            return ret;
        }
        /// <summary>
        /// Importiert Symbolle einer angegebenen Datenbank
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_sourceDb">Quell-Datenbank</param>
        /// <param name="_SymTableClassName">SymbolTable Class</param>
        /// <param name="_SymbolNamesForImport">Namen der Symbole</param>
        /// <returns>true, wenn nicht abgebrochen</returns>
        internal static bool dtImportSymbols(this Database _db, Database _sourceDb, string _SymTableClassName, List<string> _SymbolNamesForImport)
        {
            bool ret = false;

            // The class name gets a "Table" suffix unless it already ends with TABLE in any case.
            // "Layer" becomes "LayerTable" while "layertable" stays as it is, so callers may pass
            // either form.
            if (!_SymTableClassName.ToUpper().EndsWith("TABLE")) _SymTableClassName += "Table";

            List<string> lowerCaseNames = new List<string>();
            // Names are upper-cased so they match record names without regard to case.
            foreach (string _name in _SymbolNamesForImport) lowerCaseNames.Add(_name.ToUpper());
            try
            {
                ObjectIdCollection _ObjIdColl = new ObjectIdCollection();
                // Both table ids are resolved by class name through reflection. A name that
                // matches no table gives ObjectId.Null.
                ObjectId _SourceSymbolTableId = _sourceDb.GetSymbolTableByClassName(_SymTableClassName);
                ObjectId _TargetSymbolTableId = _db.GetSymbolTableByClassName(_SymTableClassName);

                using (Transaction _sourceTr = _sourceDb.TransactionManager.StartTransaction())
                {
                    SymbolTable _SourceDwgST = (SymbolTable)_sourceTr.GetObject(_SourceSymbolTableId,
                                            OpenMode.ForRead, false);
                    foreach (ObjectId _STRId in _SourceDwgST)
                    {
                        SymbolTableRecord _symTabRec = (SymbolTableRecord)_sourceTr.GetObject(_STRId, OpenMode.ForRead, false);
                        // Only listed names are cloned, so an empty list selects nothing and the
                        // method returns false.
                        if (lowerCaseNames.Contains(_symTabRec.Name.ToUpper()))
                            _ObjIdColl.Add(_STRId);

                        _symTabRec.Close();
                    }
                    _SourceDwgST.Close();
                }
                if (_ObjIdColl.Count > 0)
                {
                    // The same mapping is used again by the retry below.
                    IdMapping _iMap = new IdMapping();
                    try
                    {
                        // The first attempt replaces records of the same name in the target table.
                        _sourceDb.WblockCloneObjects(_ObjIdColl, _TargetSymbolTableId, _iMap,
                                            DuplicateRecordCloning.Replace, false);
                        ret = true;
                    }
                    catch
                    {
                        // If replacing throws, the clone is repeated with
                        // DuplicateRecordCloning.Ignore, which keeps existing target records and
                        // copies only names the target lacks. An exception from this second
                        // attempt goes to the outer catch and is printed.
                        _sourceDb.WblockCloneObjects(_ObjIdColl, _TargetSymbolTableId, _iMap,
                                            DuplicateRecordCloning.Ignore, false);
                        ret = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // After a printed error, ret stays false unless the clone had already succeeded.
                ErrorHandler.PrintError(new System.Exception("\nBeim Import ist ein Fehler aufgetreten (" + ex.Message + ")"));
            }
            return ret;
        }
        /// <summary>
        /// Liefert je nach Klasse (Type) des Uebergeben Werts die uebergeordnete Symboltabelle
        /// </summary>
        /// <param name="_cdb">Database</param>
        /// <param name="_SymTableClassName">SymbolTable Class</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId GetSymbolTableByClassName(this Database _cdb, string _SymTableClassName)
        {
            ObjectId ret = ObjectId.Null;
            // Every public property of Database whose type is ObjectId is read by reflection. The
            // table ids are among them, alongside ids of objects that are not tables and are
            // filtered out later.
            PropertyInfo[] _props = typeof(Database).GetProperties();

            ObjectIdCollection oIds = new ObjectIdCollection();
            foreach (PropertyInfo iFo in _props)
            {
                if (iFo.PropertyType == typeof(ObjectId))
                {
                    try
                    {
                        // Properties whose getter throws, and properties returning ObjectId.Null,
                        // are skipped.
                        ObjectId dummy = (ObjectId)iFo.GetValue(_cdb, null);
                        if (dummy != ObjectId.Null)
                            oIds.Add(dummy);
                    }
                    catch { }
                }
            }

            // A separate transaction on the same database opens each candidate. Objects that are
            // not symbol tables give null from the as-cast and are skipped, and open failures are
            // swallowed.
            using (Transaction btr = _cdb.TransactionManager.StartTransaction())
            {
                foreach (ObjectId _oId in oIds)
                {
                    try
                    {
                        SymbolTable iST = btr.GetObject(_oId, OpenMode.ForRead) as SymbolTable;
                        // The runtime type name is compared without regard to case, so
                        // "LAYERTABLE" matches an object of type LayerTable. If several properties
                        // match, the last one read wins; with no match the method returns
                        // ObjectId.Null.
                        if (iST != null && iST.GetType().Name.ToUpper() == _SymTableClassName.ToUpper())
                        {
                            ret = _oId;
                            iST.Close();
                        }
                    }
                    catch { }
                }
            }

            return ret;
        }
        /// <summary>
        /// Importiert einen Block aus einer angegebenen Datei
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_Blockdatei">Blockdatei</param>
        /// <returns>true, wenn nicht abgebrochen</returns>
        internal static bool dtImportBlockDWG(this Database _db, Transaction _tr, string _Blockdatei, out ObjectId _BtrId)
        {
            // The out id stays ObjectId.Null on any failure and is filled in only after a
            // successful insert.
            _BtrId = ObjectId.Null;
            bool ret = false;
            FileInfo _iF = new FileInfo(_Blockdatei);
            // The block name is the file name minus its last four characters, so "Tuer.dwg" gives
            // "Tuer". A file name shorter than four characters makes Substring throw before the
            // existence check runs.
            string _BlockName = _iF.Name.Substring(0, _iF.Name.Length - 4);
            if (System.IO.File.Exists(_Blockdatei))
            {
                using (Database _sourceDb = new Database(false, true))
                {
                    try
                    {
                        _sourceDb.ReadDwgFile(_Blockdatei, FileShare.Read, true, null);
                        // Insert builds a block definition in _db from the source drawing under
                        // the derived name.
                        _db.Insert(_BlockName, _sourceDb, false);
                        ret = true;
                    }
                    catch (Teigha.Runtime.Exception _Ex)
                    {
                        // Only host runtime exceptions are caught; they are shown in an alert
                        // prefixed with "006 - ". Other exception types propagate to the caller.
                        Application.ShowAlertDialog("006 - " + _Ex.Message);
                    }
                }
            }
            if (ret) 
                _BtrId = _db.dtGetBlockTableRecordId(_tr, _BlockName);
            return ret;
        }

        /// <summary>
        /// Importiert Plotfensterinstellungen in die Datenbank hinein
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_SourceFileName">Dateiname</param>
        /// <param name="_PlotSettingsName">Name der Plotfenstereinstellung</param>
        internal static void dtImportPlotSettings(this Database _db, Transaction _tr, string _SourceFileName, string _PlotSettingsName)
        {
            // A missing file does nothing and raises no error.
            if (System.IO.File.Exists(_SourceFileName))
            {
                Database _DwgDatabase = new Database(true, true);
                _DwgDatabase.ReadDwgFile(_SourceFileName, FileShare.Read, true, "");
                // The named settings are copied from the freshly read drawing into _db before that
                // drawing is released.
                _db.dtImportPlotSettings(_tr, _DwgDatabase, _PlotSettingsName);
                _DwgDatabase.CloseInput(true);
                _DwgDatabase.Dispose();
            }
        }
        /// <summary>
        /// Importiert Plotfensterinstellungen in die Datenbank hinein
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_dbSource">Datenbank aus der hinzugefügt werden soll</param>
        /// <param name="_PlottSettingsName">Name der Plotfenstereinstellung</param>
        internal static void dtImportPlotSettings(this Database _db, Transaction _tr, Database _dbSource, string _PlottSettingsName)
        {
            using (Transaction _tmpTr = _dbSource.TransactionManager.StartTransaction())
            {
                ObjectIdCollection _delIds = new ObjectIdCollection();

                // An empty name copies nothing.
                if (_PlottSettingsName != "")
                {
                    ObjectId psDictId = _dbSource.PlotSettingsDictionaryId;
                    DBDictionary psDict = (DBDictionary)_tmpTr.GetObject(psDictId, OpenMode.ForRead, false, false);
                    foreach (DBDictionaryEntry entry in psDict)
                    {
                        ObjectId pPSid = entry.Value;
                        // Entries are opened directly with Open rather than through _tmpTr, and
                        // each is closed by hand after the comparison.
                        PlotSettings pPS = (PlotSettings)pPSid.Open(OpenMode.ForRead);
                        // Names are compared exactly, including case, and every matching entry is
                        // copied.
                        if (pPS.PlotSettingsName == _PlottSettingsName)
                        {
                            PlotSettings newPS = new PlotSettings(false);
                            // CopyFrom transfers all values into a fresh object, which
                            // AddToPlotSettingsDictionary then stores in the target database's
                            // plot settings dictionary.
                            newPS.CopyFrom(pPS);
                            newPS.AddToPlotSettingsDictionary(_db);
                            newPS.Close();
                            _delIds.Add(pPSid);
                        }
                        pPS.Close();
                        continue;
                    }
                    psDict.Close();
                }
            }
        }
        /// <summary>
        /// Liefert eine Liste der Plottereinstellung zurück
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Liste</returns>
        internal static Dictionary<string, Dictionary<string, object>> dtPlotSettingsList(this Database _db, Transaction _tr)
        {
            Helper.GetPrinters();
            Helper.GetPlotStyleSheets();

            // The outer key is each plot settings name. The inner keys are the German labels
            // below, and the values are boxed as object: strings, doubles and enum values.
            Dictionary<string, Dictionary<string, object>> ret = new Dictionary<string, Dictionary<string, object>>();

            // Plot Settings Dictionary
            ObjectId psDictId = _db.PlotSettingsDictionaryId;
            Teigha.DatabaseServices.DBDictionary psDict =
              (Teigha.DatabaseServices.DBDictionary)_tr.GetObject(psDictId, OpenMode.ForRead, false, false);

            foreach (Teigha.DatabaseServices.DBDictionaryEntry entry in psDict)
            {
                Dictionary<string, object> _temp = new Dictionary<string, object>();
                ObjectId pPSid = entry.Value;
                // Each entry is opened directly and closed once its values are copied, so the
                // returned data does not refer to any open object.
                PlotSettings pPS = (PlotSettings)pPSid.Open(OpenMode.ForRead);
                _temp.Add("Druckername", pPS.PlotConfigurationName);
                _temp.Add("Papierformat (Medium)", pPS.CanonicalMediaName);
                _temp.Add("Name der Plotansicht (nur Plotten Ansicht)", pPS.PlotViewName);
                _temp.Add("Name der cbt Datei", pPS.CurrentStyleSheet);
                // Margins and window area are Extents2d values; MinPoint supplies left and bottom,
                // MaxPoint supplies right and top.
                _temp.Add("Papierrand links", pPS.PlotPaperMargins.MinPoint.X);
                _temp.Add("Papierrand unten", pPS.PlotPaperMargins.MinPoint.Y);
                _temp.Add("Papierrand rechts", pPS.PlotPaperMargins.MaxPoint.X);
                _temp.Add("Papierrand oben", pPS.PlotPaperMargins.MaxPoint.Y);
                _temp.Add("Papierbreite", pPS.PlotPaperSize.X);
                _temp.Add("PapierHöhe", pPS.PlotPaperSize.Y);
                _temp.Add("Plotursprung X", pPS.PlotOrigin.X);
                _temp.Add("Plotursprung Y", pPS.PlotOrigin.Y);
                _temp.Add("PlotFenster links (nur Plotten Fenster)", pPS.PlotWindowArea.MinPoint.X);
                _temp.Add("PlotFenster unten (nur Plotten Fenster)", pPS.PlotWindowArea.MinPoint.Y);
                _temp.Add("Papiereinheiten beim Plotten", pPS.PlotPaperUnits);
                _temp.Add("Plotdrehung (0=90, 1=180, ..)", pPS.PlotRotation);
                _temp.Add("Plottyp (0=Ansicht,1=Extents, 2=Limits,3=View, 4=Window)", pPS.PlotType);
                _temp.Add("Skalierung (16=1:1)", pPS.StdScaleType);
                _temp.Add("PlotFenster rechts (nur Plotten Fenster)", pPS.PlotWindowArea.MaxPoint.X);
                _temp.Add("PlotFenster oben (nur Plotten Fenster)", pPS.PlotWindowArea.MaxPoint.Y);
                // A custom scale is stored as a numerator and a denominator, so 1:100 gives 1 and
                // 100.
                _temp.Add("Druckmasstab Zähler (Papier)", pPS.CustomPrintScale.Numerator);
                _temp.Add("Druckmasstab Nenner (Medium)", pPS.CustomPrintScale.Denominator);

                // Dictionary.Add throws if two entries carry the same PlotSettingsName.
                ret.Add(pPS.PlotSettingsName, _temp);
                pPS.Close();
            }
            // The dictionary is closed and then disposed once every entry has been read.
            psDict.Close();
            psDict.Dispose();
            return ret;
        }

        /// <summary>
        /// Creates a named page setup in _db's plot settings dictionary, optionally replacing one
        /// with the same name compared without regard to case. Each value goes through
        /// PlotSettingsValidator, and a value the validator rejects is skipped without stopping the
        /// others.
        /// </summary>
        internal static void dtCreateNewPlotSettings(this Database _db, Transaction _tr,
                string _Name,
                string _PlotModelType,
                string _PlotConfigurationName,
                string _MediaName,
                string _PlotViewName,
                string _cStyleSheetName,
                Point2d _Origin,
                Extents2d _WindowArea,
                PlotPaperUnit _PlotPaperUnit,
                PlotRotation _PlotRotation,
                PlotType _PlotType,
                StdScaleType _StdScaleType,
                CustomScale _CustomScale,
                Boolean OverwriteIfExists)
        {
            // Plot Settings Dictionary
            ObjectId psDictId = _db.PlotSettingsDictionaryId;
            // The dictionary is scanned first to find an entry with the same name.
            Teigha.DatabaseServices.DBDictionary psDict =
              (Teigha.DatabaseServices.DBDictionary)_tr.GetObject(psDictId, OpenMode.ForRead, false, false);
            Boolean existing = false;
            foreach (Teigha.DatabaseServices.DBDictionaryEntry entry in psDict)
            {
                ObjectId pPSid = entry.Value;
                PlotSettings pPS = (PlotSettings)pPSid.Open(OpenMode.ForRead);
                // Names match without regard to case, so "A3 Plan" matches "a3 plan".
                if (_Name.ToUpper() == pPS.PlotSettingsName.ToUpper())
                {
                    existing = true;
                    if (OverwriteIfExists)
                    {
                        // With OverwriteIfExists, the found entry is erased and removed from the
                        // dictionary, and existing is reset to false. The creation block below
                        // then builds a new entry in its place.
                        pPS.UpgradeOpen();
                        pPS.Erase();
                        psDict.UpgradeOpen();
                        psDict.Remove(pPSid);
                        existing = false;
                    }
                    pPS.Close();
                    // Scanning stops at the first match.
                    break;
                }
                pPS.Close();
                continue;
            }
            psDict.Close();

            // neue Plotfenstereinstellung hinzufügen
            if (!existing)
            {
                PlotSettingsValidator psV = PlotSettingsValidator.Current;
                // "Modell" in any case creates model-space settings; every other value creates
                // layout settings.
                PlotSettings pPS = new PlotSettings(_PlotModelType.ToUpper() == "MODELL");
                pPS.PlotSettingsName = _Name;

                // The configuration name is tried as given and, if the validator throws, again
                // with ".pc3" appended, for example "Plotter" and then "Plotter.pc3". The media
                // name is passed along with it both times.
                try { psV.SetPlotConfigurationName(pPS, _PlotConfigurationName, _MediaName); }
                catch 
                {
                    try { psV.SetPlotConfigurationName(pPS, _PlotConfigurationName + ".pc3", _MediaName); }
                    catch { }
                }
                // Each of the following settings sits in its own try, so one rejected value, such
                // as an unknown style sheet, leaves the others applied.
                try { psV.SetPlotViewName(pPS, _PlotViewName); }
                catch { }
                try { psV.SetCurrentStyleSheet(pPS, _cStyleSheetName); }
                catch { }
                try { psV.SetPlotOrigin(pPS, _Origin); }
                catch { }
                try { psV.SetPlotWindowArea(pPS, _WindowArea); }
                catch { }
                try { psV.SetPlotPaperUnits(pPS, _PlotPaperUnit); }
                catch { }
                try { psV.SetPlotRotation(pPS, _PlotRotation); }
                catch { }
                try { psV.SetPlotType(pPS, _PlotType); }
                catch { }
                try { psV.SetStdScaleType(pPS, _StdScaleType); }
                catch { }
                try { psV.SetCustomPrintScale(pPS, _CustomScale); }
                catch { }

                try
                {
                    // The settings are added to _db's dictionary and the validator lists are
                    // refreshed; failures here are swallowed.
                    pPS.AddToPlotSettingsDictionary(_db);
                    psV.RefreshLists(pPS);
                    pPS.Close();
                }
                catch { }
            }
            else
                if (OverwriteIfExists)
                {
                    PlotSettings pPS = null;
                    psDict = (Teigha.DatabaseServices.DBDictionary)
                        _tr.GetObject(psDictId, OpenMode.ForRead, false, false);
                    foreach (Teigha.DatabaseServices.DBDictionaryEntry entry in psDict)
                    {
                        ObjectId pPSid = entry.Value;
                        pPS = (PlotSettings)pPSid.Open(OpenMode.ForWrite);
                        if (_Name.ToUpper() == pPS.PlotSettingsName.ToUpper())
                        {
                            existing = true;
                            break;
                        }
                        pPS.Close();
                    }
                    psDict.Close();

                    PlotSettingsValidator psV = PlotSettingsValidator.Current;
                    try { psV.SetPlotConfigurationName(pPS, _PlotConfigurationName, _MediaName); }
                    catch
                    {
                        try { psV.SetPlotConfigurationName(pPS, _PlotConfigurationName + ".pc3", _MediaName); }
                        catch { }
                    }
                    try { psV.SetPlotViewName(pPS, _PlotViewName); }
                    catch { }
                    try { psV.SetCurrentStyleSheet(pPS, _cStyleSheetName); }
                    catch { }
                    try { psV.SetPlotOrigin(pPS, _Origin); }
                    catch { }
                    try { psV.SetPlotWindowArea(pPS, _WindowArea); }
                    catch { }
                    try { psV.SetPlotPaperUnits(pPS, _PlotPaperUnit); }
                    catch { }
                    try { psV.SetPlotRotation(pPS, _PlotRotation); }
                    catch { }
                    try { psV.SetPlotType(pPS, _PlotType); }
                    catch { }
                    try { psV.SetStdScaleType(pPS, _StdScaleType); }
                    catch { }
                    try { psV.SetCustomPrintScale(pPS, _CustomScale); }
                    catch { }

                    try { psV.RefreshLists(pPS); pPS.Close(); }
                    catch { }
                }
        }
        #endregion

        #region Layer

        /// <summary>
        /// Liefert einen LayerTableRecord mit entsprechendem Namen aus der Database zurück.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_LayerName">String mit Namen</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName)
        {
            // The layer table is opened for write up front because a new record may be added.
            LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            // The lookup uses the LayerTable overload of dtGetLayerTableRecordId. An existing
            // layer is returned as it is, without changes.
            ObjectId ret = _LayerTable.dtGetLayerTableRecordId(_tr, _LayerName);
            if (ret == ObjectId.Null)
            {
                LayerTableRecord _LayerTableRecord = new LayerTableRecord();
                // A name that passes the symbol-name check is added directly. One that fails is
                // still tried in the else branch, where an exception is swallowed and
                // ObjectId.Null is returned.
                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    _LayerTableRecord.Name = _LayerName;
                    _LayerTable.Add(_LayerTableRecord);
                    _tr.AddNewlyCreatedDBObject(_LayerTableRecord, true);
                    ret = _LayerTableRecord.ObjectId;
                    _LayerTableRecord.Close();
                }
                else
                {
                    try
                    {
                        _LayerTableRecord.Name = _LayerName;
                        _LayerTable.Add(_LayerTableRecord);

                        _tr.AddNewlyCreatedDBObject(_LayerTableRecord, true);
                        ret = _LayerTableRecord.ObjectId;
                        _LayerTableRecord.Close();
                    }
                    catch
                    { }
                }
            }
            // The table is closed on every path, including the one where no layer could be
            // created.
            _LayerTable.Close();
            return ret;
        }
        /// <summary>
        /// Fügt einen LayerTableRecord ein und überschreibt die uplottable Eigenschaft.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_PlottAble">bool plottable</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, bool _PlottAble)
        {
            LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            // An existing layer is returned with its plottable flag untouched.
            ObjectId ret = _LayerTable.dtGetLayerTableRecordId(_tr, _LayerName);
            if (ret == ObjectId.Null)
            {
                LayerTableRecord _LayerTableRecord = new LayerTableRecord();
                // Unlike the first overload, a name that fails the check is not tried at all; the
                // method returns ObjectId.Null.
                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    _LayerTableRecord.Name = _LayerName;
                    _LayerTableRecord.IsPlottable = _PlottAble;
                    _LayerTable.Add(_LayerTableRecord);
                    _tr.AddNewlyCreatedDBObject(_LayerTableRecord, true);
                    ret = _LayerTableRecord.ObjectId;
                    _LayerTableRecord.Close();
                }
            }
            _LayerTable.Close();
            return ret;
        }
        /// <summary>
        /// Fügt einen LayerTableRecord ein und überschreibt die Farbe.
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_color">Farbe</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color)
        {
            LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            // An existing layer keeps its colour; only a new layer receives _color.
            ObjectId ret = _LayerTable.dtGetLayerTableRecordId(_tr, _LayerName);
            if (ret == ObjectId.Null)
            {
                LayerTableRecord _LayerTableRecord = new LayerTableRecord();
                // An invalid name returns ObjectId.Null without any attempt to add it.
                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    _LayerTableRecord.Name = _LayerName;
                    _LayerTableRecord.Color = _color;
                    _LayerTable.Add(_LayerTableRecord);
                    _tr.AddNewlyCreatedDBObject(_LayerTableRecord, true);
                    ret = _LayerTableRecord.ObjectId;
                    _LayerTableRecord.Close();
                }
            }
            _LayerTable.Close();
            return ret;
        }
        /// <summary>
        /// Fügt einen LayerTableRecord ein und überschreibt Farbe und Linientyp.
        /// </summary>
        /// <param name="_db">Database</param>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color, string _LintypeName)
        {
            // Unlike the other overloads, this one applies colour and linetype to an existing
            // layer as well, opening it for write.
            LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _LayerTableRecordId = _LayerTable.dtGetLayerTableRecordId(_tr, _LayerName);
            LayerTableRecord _LayerTableRecord = null;
            if (_LayerTableRecordId == ObjectId.Null)
            {
                _LayerTableRecord = new LayerTableRecord();
                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    _LayerTableRecord.Name = _LayerName;
                    _LayerTable.Add(_LayerTableRecord);
                    _tr.AddNewlyCreatedDBObject(_LayerTableRecord, true);
                    _LayerTableRecordId = _LayerTableRecord.ObjectId;
                }
            }
            else
                _LayerTableRecord = (LayerTableRecord)_tr.GetObject(_LayerTableRecordId, OpenMode.ForWrite);

            if (_LayerTableRecord != null)
            {
                _LayerTableRecord.Color = _color;

                try
                {
                    LinetypeTable _linetypeTable = _tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
                    // The linetype indexer throws for an unknown name. The error is printed, the
                    // colour change stays, and the finally block still closes the record.
                    _LayerTableRecord.LinetypeObjectId = _linetypeTable[_LintypeName];
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                finally
                {
                    _LayerTableRecord.Close();
                }
            }
            // Returns the existing or new layer id; the table is closed last.
            _LayerTable.Close();
            return _LayerTableRecordId;
        }
        /// <summary>
        /// Erzeugt Layers aus der DB heraus mit entsprechenden Farben, Linienstaerken, Plottable-Eigenschaften
        /// </summary>
        internal static ObjectId dtAddLayer_DB(this Database _db, Transaction _tr, bool _update, string _LayerName, bool _incXref, Color _color, bool _PlottAble,
            string _LineTypeFileName, string _LintypeName, string _LineWeightName, int _Transparenz, string _LayerDescription)
        {
            // The table is opened for write because the create path may add a record.
            LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _LayerTableRecordId = _LayerTable.dtGetLayerTableRecordId(_tr, _LayerName);
            LayerTableRecord _LayerTableRecord = null;
            // Four outcomes depend on _update and on whether the layer exists. Not updating and
            // missing creates and styles the layer; updating and existing restyles it; updating
            // and missing returns ObjectId.Null; not updating and existing returns the id
            // untouched.
            if (_LayerTableRecordId != ObjectId.Null || !_update)
            {
                if (_LayerTableRecordId == ObjectId.Null && !_update)
                {
                    _LayerTableRecord = new LayerTableRecord();
                    // An invalid name closes the table and returns ObjectId.Null before any record
                    // is added.
                    ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, true);
                    if (es == ErrorStatus.OK)
                    {
                        _LayerTableRecord.Name = _LayerName;
                        _LayerTableRecord.Description = _LayerDescription;
                        _LayerTable.Add(_LayerTableRecord);
                        _tr.AddNewlyCreatedDBObject(_LayerTableRecord, true);
                        _LayerTableRecordId = _LayerTableRecord.ObjectId;
                    }
                    else
                    {
                        _LayerTable.Close();
                        return ObjectId.Null;
                    }
                }
                else
                {
                    // In update mode the existing record is opened for write so its properties can
                    // be overwritten below.
                    if (_update && _LayerTableRecordId != ObjectId.Null)
                        _LayerTableRecord = (LayerTableRecord)_tr.GetObject(_LayerTableRecordId, OpenMode.ForWrite);
                    else
                    {
                        if (_LayerTableRecord != null) { _LayerTableRecord.Close(); _LayerTable.Close(); }
                        return _LayerTableRecordId;
                    }
                    // A "|" in the name marks a layer from an external reference. Such layers are
                    // left unchanged unless _incXref is true.
                    if (_LayerTableRecord.Name.Contains("|") && !_incXref)
                    {
                        if (_LayerTableRecord != null) { _LayerTableRecord.Close(); _LayerTable.Close(); }
                        return _LayerTableRecordId;
                    }
                }
            }
            if (_LayerTableRecord != null)
            {
                try
                {
                    // die Werte werden in % Transparenz übergeben, die Transparency erwartet jedoch
                    // den Alpha-Wert (0 = vollkommen durchsichtig bis 255 = deckend), also genau andersrum
                    byte bTransparenz = System.Convert.ToByte(((100 - _Transparenz) * 255) / 100);
                    // For example, 30 % gives (70*255)/100 = 178 with integer division, 0 % gives
                    // 255 and 100 % gives 0. Values above 100 or below 0 fall outside a byte, so
                    // ToByte throws and the error is printed.
                    _LayerTableRecord.Transparency = new Transparency(bTransparenz);
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der Transparenz ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der Transparenz ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                try
                {
                    // The description is set again here, so an update overwrites it as well.
                    _LayerTableRecord.Description = _LayerDescription;
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der Beschreibung ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der FarBeschreibung ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                try
                {
                    // A colour that cannot be assigned is printed, and the layer keeps its
                    // previous colour.
                    _LayerTableRecord.Color = _color;
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der Farbe ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der Farbe ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                // IsPlottable is set without a try, so an exception here leaves the method.
                _LayerTableRecord.IsPlottable = _PlottAble;
                try
                {
                    // The lineweight is parsed case-sensitively from the enum member name, for
                    // example "LineWeight025". An unknown name throws, the error is printed, and
                    // the previous lineweight stays.
                    _LayerTableRecord.LineWeight = (LineWeight)Enum.Parse(typeof(LineWeight), _LineWeightName);
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der Linienstärke ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                catch (System.Exception ex)
                {

                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung der Linienstärke ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                try
                {
                    LinetypeTable _linetypeTable = _tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
                    // erstmal schauen ob im aktuellen Dokument vorhanden wenn nicht in der Datei _LineTypeFileName schauen
                    ObjectId _LLintypeId = ObjectId.Null;
                    try { _LLintypeId = _linetypeTable[_LintypeName]; }
                    catch { }
                    // When the linetype is not yet in the drawing, the file name is resolved
                    // through the host's file search and the linetype is loaded from it. It is
                    // then looked up again and assigned only if that second lookup finds it.
                    if (_LLintypeId == ObjectId.Null)
                    {
                        string _LineTypeFile = HostApplicationServices.Current.FindFile(_LineTypeFileName, _db, FindFileHint.Default);
                        _db.LoadLineTypeFile(_LintypeName, _LineTypeFile);
                    }
                    try { _LLintypeId = _linetypeTable[_LintypeName]; }
                    catch { }

                    if (_LLintypeId != ObjectId.Null)
                        _LayerTableRecord.LinetypeObjectId = _LLintypeId;
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" +
                                        ex.Message + ")"));
                }
                // The record is closed after all of its properties are set, and the table after
                // it.
                _LayerTableRecord.Close();
            }
            _LayerTable.Close();
            return _LayerTableRecordId;
        }
        /// <summary>
        /// Entsperrt alle ggf gesperrten Layer
        /// </summary>
        internal static List<string> dtLayerUnlockAll(this Database _db, Transaction _tr)
        {
            // Returns only the names of layers that were locked, so a caller can lock exactly
            // those again afterwards, as dtXRefsBind does.
            List<string> ret = new List<string>();
            Dictionary<string, ObjectId>
                LayerlistIds = _db.dtGetLayers(_tr);

            foreach (string _Name in LayerlistIds.Keys)
            {
                ObjectId _layId = LayerlistIds[_Name];
                // Each layer is opened for read and upgraded to write only if it is locked. The
                // using block disposes the record afterwards.
                using (LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_layId, OpenMode.ForRead))
                    if (_ltr.IsLocked)
                    {
                        _ltr.UpgradeOpen();
                        _ltr.IsLocked = false;
                        ret.Add(_Name);
                    }
            }
            return ret;
        }
        /// <summary>
        /// Sperrt alle angegebenen Layer in der Namens-Liste
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_LayerToLock">Liste an Layernamen</param>
        internal static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // Calls the overload with true, which is assigned to IsLocked and so locks the layers.
            dtLayerLock(_db, _tr, _LayerToLock, true);
        }
        /// <summary>
        /// Sperrt/Entsperrt alle angegebenen Layer in der Namens-Liste
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_LayerToLock">Liste an Layernamen</param>
        /// <param name="_Unlock">True zum Sperren, False zum Entsperren</param>
        internal static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Unlock)
        {
            Dictionary<string, ObjectId>
                Layerlist = _db.dtGetLayers(_tr);

            foreach (string _LayerSetUp in _LayerToLock)
            {
                // Names that are not in the dictionary from dtGetLayers are skipped silently.
                if (Layerlist.ContainsKey(_LayerSetUp))
                {
                    ObjectId _layId = Layerlist[_LayerSetUp];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_layId, OpenMode.ForWrite);
                    // IsLocked receives the flag directly: true locks and false unlocks, whatever
                    // the parameter's name suggests.
                    _ltr.IsLocked = _Unlock;
                    _ltr.Close();
                }
            }
        }
        /// <summary>
        /// Friert alle angegebenen Layer in der Namens-Liste
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_LayerToLock">Liste an Layernamen</param>
        internal static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // Passing false means not thawing, so the listed layers are frozen.
            dtLayerFreeze(_db, _tr, _LayerToLock, false);
        }
        /// <summary>
        /// Friert alle angegebenen Layer in der Namens-Liste
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_LayerToLock">Liste an Layernamen</param>
        /// <param name="_Tauen">False zum einfrieren</param>
        internal static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Tauen)
        {
            Dictionary<string, ObjectId>
                Layerlist = _db.dtGetLayers(_tr);

            foreach (string _LayerSetUp in _LayerToLock)
            {
                if (Layerlist.ContainsKey(_LayerSetUp))
                {
                    ObjectId _layId = Layerlist[_LayerSetUp];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_layId, OpenMode.ForWrite);
                    // IsFrozen is the inverse of _Tauen: true thaws and false freezes.
                    _ltr.IsFrozen = !_Tauen;
                    _ltr.Close();
                }
            }
        }
        /// <summary>
        /// Schaltet alle angegebenen Layer in der Namens-Liste aus
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_LayerToLock">Liste an Layernamen</param>
        internal static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // Passing false turns the listed layers off.
            dtLayerOff(_db, _tr, _LayerToLock, false);
        }
        /// <summary>
        /// Schaltet alle angegebenen Layer in der Namens-Liste ein/aus
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_LayerToLock">Liste an Layernamen</param>
        /// <param name="_On">False zum ausschalten</param>
        internal static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _On)
        {
            Dictionary<string, ObjectId>
                Layerlist = _db.dtGetLayers(_tr);

            foreach (string _LayerSetUp in _LayerToLock)
            {
                if (Layerlist.ContainsKey(_LayerSetUp))
                {
                    ObjectId _layId = Layerlist[_LayerSetUp];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_layId, OpenMode.ForWrite);
                    // IsOff is the inverse of _On, so true turns a layer on.
                    _ltr.IsOff = !_On;
                    _ltr.Close();
                }
            }
        }
        /// <summary>
        /// Gibt eine Liste der LAyer zurueck
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Dictionary der Layername/ObjectId</returns>
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr)
        {
            Dictionary<string, ObjectId> ret = new Dictionary<string, ObjectId>();
            using (LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead))
            {
                // The dictionary comes from the LayerTable overload, and the table is disposed by
                // the using block.
                ret = _LayerTable.dtGetLayerTableRecord(_tr);
            }
            return ret;
        }
        /// <summary>
        /// Gibt eine Liste der LAyer zurueck
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>
        /// Dictionary des Layer
        /// </returns>
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _OhneXRefLayer)
        {
            LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            // The xref flag is forwarded to the LayerTable overload, which does the filtering.
            Dictionary<string, ObjectId> ret = _LayerTable.dtGetLayerTableRecord(_tr, _OhneXRefLayer);
            _LayerTable.Close();
            return ret;
        }
        /// <summary>
        /// Gibt eine Liste der LAyer zurueck
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>
        /// Liste der Layer-Namen im Dokument und 
        /// oder die der Externen Bezüge je nach Einstellung
        /// </returns>
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            LayerTable _LayerTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            // Both xref flags go unchanged to the LayerTable overload.
            Dictionary<string, ObjectId> ret = _LayerTable.dtGetLayerTableRecord(_tr, _IncludeXRefLayers, _OnlyXRefLayers);
            _LayerTable.Close();
            return ret;
        }
        /// <summary>
        /// Liefert den Layernamen der letztendlich gesetzt werden soll
        /// </summary>
        /// <param name="_db">Datenbank für Laynamen entsprechend dem Namen des Bezuges</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Layername</returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message)
        {
            // Passes false for both xref flags to the four-argument overload.
            return _db.dtSelectLayerDialog(_tr, _Message, false, false);
        }
        /// <summary>
        /// Liefert den Layernamen der letztendlich gesetzt werden soll
        /// </summary>
        /// <param name="_db">Datenbank für Laynamen entsprechend dem Namen des Bezuges</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Layername</returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _OhneXRefLayers)
        {
            // The "without xref layers" flag is inverted into the include flag, so true here
            // leaves xref layers out and false takes them in.
            return _db.dtSelectLayerDialog(_tr, _Message, !_OhneXRefLayers, false);
        }
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            string ret = "";

            List<string> _lstStyles = new List<string>();
            foreach (string _LayStyle in _db.dtGetLayers(_tr, _IncludeXRefLayers, _OnlyXRefLayers).Keys)
                _lstStyles.Add(_LayStyle);

            // No layers returns null rather than an empty string, and exactly one layer is
            // returned without showing the dialog. Only two or more layers open
            // SelectListItemDialog, whose _StyleName becomes the result.
            if (_lstStyles.Count == 0) return null;
            else
                if (_lstStyles.Count > 1)
                {
                    frmsExtensions.SelectListItemDialog aFD =
                        new frmsExtensions.SelectListItemDialog(
                            "Layer wählen",
                            _Message,
                            _lstStyles);
                    aFD.ShowDialog();
                    ret = aFD._StyleName;
                }
                else
                    ret = _lstStyles[0];

            return ret;
        }

        #endregion

        #region Handle

        internal static ObjectId dtHandleToObjectId(this Database _db, string _HandleStr)
        {
            try
            {
                // The handle string is read as hexadecimal, so "1F" gives 31.
                long iHexValue = Convert.ToInt64(_HandleStr, 16);
                Handle selHandle = new Handle(iHexValue);
                // Passing false asks only for an existing object. An unparsable string or a
                // failing lookup ends in the catch and returns ObjectId.Null.
                ObjectId decodedObject = _db.GetObjectId(false, selHandle, 0);
                return decodedObject;
            }
            catch { }
            return ObjectId.Null;
        }

        #endregion

        #region Purge

        /// <summary>
        /// Führt eine bereinigung unbenutzter Datensätze aus
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        internal static void dtPurge(this Database _db, Transaction _tr)
        {
            // _repeat mehrfach wegen von Abhängigkeiten in denen der andere Blockdefinitionen aktiv halten
            for (int _repeat = 0; _repeat <= 2; _repeat++)
            {
                // Erst in die die Unterstuektur gehen
                _db.dtPurgeTable(_tr, "BLOCK");
                // The remaining tables follow the block table within the same pass, so they are
                // examined after the block definitions have already been erased.
                _db.dtPurgeTable(_tr, "LAYER");
                _db.dtPurgeTable(_tr, "STYLE");
                _db.dtPurgeTable(_tr, "LTYP");
                _db.dtPurgeTable(_tr, "APPID");
                _db.dtPurgeTable(_tr, "DIMSTYLE");
                _db.dtPurgeTable(_tr, "VIEWPORT");
                _db.dtPurgeTable(_tr, "VIEW");
                _db.dtPurgeTable(_tr, "UCS");
            }
        }
        /// <summary>
        /// Führt eine bereinigung unbenutzter Datensätze aus
        /// der entsprechenden SymbolTabelle aus
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_SymbolTableName">SymbolName von Layer,Block,Style,LTYP,APPID,DIMSTYLE,VIEWPORT,VIEW,UCS</param>
        internal static void dtPurgeTable(this Database _db, Transaction _tr, string _SymbolTableName)
        {
            // Same key switch as dtGetTable; an unknown key leaves the id at ObjectId.Null.
            ObjectId lTabObjID = ObjectId.Null;
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    lTabObjID = _db.LayerTableId;
                    break;
                case "BLOCK":
                    lTabObjID = _db.BlockTableId;
                    break;
                case "STYLE":
                    lTabObjID = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    lTabObjID = _db.LinetypeTableId;
                    break;
                case "APPID":
                    lTabObjID = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    lTabObjID = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    lTabObjID = _db.ViewportTableId;
                    break;
                case "VIEW":
                    lTabObjID = _db.ViewTableId;
                    break;
                case "UCS":
                    lTabObjID = _db.UcsTableId;
                    break;
            }

            using (SymbolTable lTab = (SymbolTable)_tr.GetObject(lTabObjID, OpenMode.ForRead))
            {
                ObjectIdCollection purgeCol = new ObjectIdCollection();
                foreach (ObjectId lId in lTab)
                    purgeCol.Add(lId);
                // All record ids are collected, and Database.Purge reduces the collection in place
                // to the ones nothing references.
                _db.Purge(purgeCol);
                // Each round erases the purgeable records, collects the records still alive and
                // purges again. A nested block referenced only by a block erased in this round
                // therefore becomes purgeable in the next one, and the loop ends once Purge leaves
                // nothing.
                while (purgeCol.Count > 0)
                {
                    foreach (ObjectId id in purgeCol)
                    {
                        using (SymbolTableRecord rec = (SymbolTableRecord)_tr.GetObject(id, OpenMode.ForWrite))
                        {
                            // Erase(true) marks the record as erased inside the caller's
                            // transaction, so the removal takes effect only when that transaction
                            // commits.
                            rec.Erase(true);
                        }
                    }
                    purgeCol = new ObjectIdCollection();
                    foreach (ObjectId id in lTab)
                        if (!id.IsErased)
                            purgeCol.Add(id);
                    _db.Purge(purgeCol);
                }
            }
        }
        /// <summary>
        /// Runs the same three passes as dtPurge but records every erased id in _purgeableObjects.
        /// The records are erased as well, so the caller's transaction decides whether that lasts;
        /// aborting it keeps the drawing unchanged while the list stays filled.
        /// </summary>
        internal static void dtPurgeGetToPurgeableItems(this Database _db, Transaction _tr, ref ObjectIdCollection _purgeableObjects)
        {
            // _repeat mehrfach wegen von Abhängigkeiten in denen der andere Blockdefinitionen aktiv halten
            for (int _repeat = 0; _repeat <= 2; _repeat++)
            {
                // Erst in die die Unterstuektur gehen
                _db.dtPurgeTableGetToPurgeItems(_tr, "BLOCK", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "LAYER", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "STYLE", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "LTYP", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "APPID", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "DIMSTYLE", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "VIEWPORT", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "VIEW", ref _purgeableObjects);
                _db.dtPurgeTableGetToPurgeItems(_tr, "UCS", ref _purgeableObjects);
            }
        }
        /// <summary>
        /// Accepts the same table keys as dtPurgeTable and repeats its purge-and-erase loop.
        /// </summary>
        internal static void dtPurgeTableGetToPurgeItems(this Database _db, Transaction _tr, string _SymbolTableName, ref ObjectIdCollection _PurgeableObjects)
        {
            ObjectId lTabObjID = ObjectId.Null;
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    lTabObjID = _db.LayerTableId;
                    break;
                case "BLOCK":
                    lTabObjID = _db.BlockTableId;
                    break;
                case "STYLE":
                    lTabObjID = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    lTabObjID = _db.LinetypeTableId;
                    break;
                case "APPID":
                    lTabObjID = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    lTabObjID = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    lTabObjID = _db.ViewportTableId;
                    break;
                case "VIEW":
                    lTabObjID = _db.ViewTableId;
                    break;
                case "UCS":
                    lTabObjID = _db.UcsTableId;
                    break;
            }

            using (SymbolTable lTab = (SymbolTable)_tr.GetObject(lTabObjID, OpenMode.ForRead))
            {
                ObjectIdCollection purgeCol = new ObjectIdCollection();
                foreach (ObjectId lId in lTab)
                    purgeCol.Add(lId);
                _db.Purge(purgeCol);
                while (purgeCol.Count > 0)
                {
                    foreach (ObjectId id in purgeCol)
                    {
                        // Each id is added to the caller's collection before its record is erased,
                        // and the record is closed by hand rather than disposed.
                        _PurgeableObjects.Add(id);
                        SymbolTableRecord rec = (SymbolTableRecord)_tr.GetObject(id, OpenMode.ForWrite);
                        rec.Erase(true);
                        rec.Close();
                    }
                    purgeCol = new ObjectIdCollection();
                    foreach (ObjectId id in lTab)
                        if (!id.IsErased)
                            purgeCol.Add(id);
                    _db.Purge(purgeCol);
                }
            }
        }

        #endregion

        /// <summary>
        /// Binds every block reported by dtGetXrefs, each one in its own transaction. All layers
        /// stay unlocked during the work, and the ones that were locked before are locked again at
        /// the end. The returned list names every block collected, bound or not.
        /// </summary>
        internal static List<string> dtXRefsBind(this Database _db)
        {
            ObjectIdCollection Xrefs = new ObjectIdCollection();
            List<string> ret = new List<string>();

            List<string> _unLockedLayers = new List<string>();
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // The unlocking is committed in its own transaction before any binding starts.
                _unLockedLayers = _db.dtLayerUnlockAll(_tr);
                _tr.Commit();
            }

            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // The ids are collected in a transaction that is disposed right away; only the ids
                // are kept.
                Xrefs = _db.dtGetXrefs(_tr);
            }
            foreach (ObjectId _XrefId in Xrefs)
            {
                using (Transaction _tr = _db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord mXrefBlock = (BlockTableRecord)_tr.GetObject(_XrefId, OpenMode.ForWrite);
                    ret.Add(mXrefBlock.Name);

                    // wenn es nicht zu binden geht, einfach alles lassen, wie es ist. Nicht alle Xrefs passen
                    // in eine Datenbank hinein.
                    bool isXref = mXrefBlock.IsFromExternalReference || mXrefBlock.IsFromOverlayReference;
                    // The name and flags are read, and the record is closed before ReloadXrefs and
                    // BindXrefs run on the same id.
                    mXrefBlock.Close();
                    ObjectIdCollection Xx = new ObjectIdCollection();
                    Xx.Add(_XrefId);
                    if (isXref)
                    {
                        try
                        {
                            // The block is reloaded first and then bound with true as the second
                            // argument. Any exception leaves that block as it was, and the loop
                            // continues with the next one.
                            _db.ReloadXrefs(Xx);
                            _db.BindXrefs(Xx, true);
                        }
                        catch { }
                    }
                    // Each block's transaction commits whether or not the bind succeeded.
                    _tr.Commit();
                }
            }
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // Only the layers unlocked at the start are locked again; layers that were already
                // unlocked stay unlocked.
                _db.dtLayerLock(_tr, _unLockedLayers);
                _tr.Commit();
            }

            return ret;
        }

        #region Drawing Properties

        /// <summary>
        /// Liefert die in dem Dokument vorhaneden Dicts
        /// </summary>
        /// <param name="_db">Total-Datenbank</param>
        /// <returns>eine Liste der Dicts</returns>
        internal static List<ObjectId> dtGetDBDictionaries(this Database _db, Transaction _tr)
        {
            List<ObjectId> ret = new List<ObjectId>();
            // Returns the value id of every entry in the named objects dictionary, top level only,
            // in the order the dictionary enumerates them.
            using (DBDictionary rootDict = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                foreach (DBDictionaryEntry entry in rootDict)
                {
                    ret.Add(entry.Value);
                }
                rootDict.Close();
            }
            return ret;
        }
        /// <summary>
        /// Liefert eine DBDict aus einem Dokument anhand des Schluesselwortes heraus
        /// </summary>
        /// <param name="_db">Totaldatenbank</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_Key">Dictionary-Schluesselwort</param>
        /// <returns>liefert den ObjectId</returns>
        internal static ObjectId dtGetDBDictionary(this Database _db, Transaction _tr, string _Key)
        {
            ObjectId ret = ObjectId.Null;
            using (DBDictionary rootDict = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                foreach (DBDictionaryEntry entry in rootDict)
                {
                    // Keys are compared without regard to case. The loop runs over all entries,
                    // and no match leaves ObjectId.Null.
                    if (entry.Key.ToUpper() == _Key.ToUpper())
                        ret = entry.Value;
                }
                rootDict.Close();
            }
            return ret;
        }

        internal static void dtSetLayoutToCurrent(this Database _db, string _LayoutName)
        {
            using (Transaction t = _db.TransactionManager.StartTransaction())
            {
                // The active tab is switched through the CTAB system variable with the given
                // layout name, such as "Model" or a paper tab name.
                Application.SetSystemVariable("CTAB", _LayoutName);
                t.Commit();
                t.Dispose();
            }
        }
        internal static void dtSetLayoutToCurrent(this Database _db, ObjectId _LayoutId, bool _IdIsBlocktableRecordId)
        {
            using (Transaction t = _db.TransactionManager.StartTransaction())
            {
                ObjectId LayoutId = _LayoutId;
                // A block record id is first turned into its layout id, because only the Layout
                // object carries the tab name that CTAB expects.
                if (_IdIsBlocktableRecordId)
                {
                    BlockTableRecord btr = (BlockTableRecord)t.GetObject(_LayoutId, OpenMode.ForRead);
                    LayoutId = btr.LayoutId;
                    btr.Close();
                }

                Layout l = (Layout)t.GetObject(LayoutId, OpenMode.ForRead);
                string _LayoutName = l.LayoutName;
                l.Close();

                Application.SetSystemVariable("CTAB", _LayoutName);
                t.Commit();
                t.Dispose();
            }
        }
        /// <summary>
        /// Schreibt eine "benutzerdefinierte Eigenschaft" in die Datenbank
        /// </summary>
        /// <param name="_db">Verwendete Datenbacnk</param>
        /// <param name="_PropertyName">Namen der neuen Eigenschaft</param>
        /// <param name="_PropertyValue">Wert der Eigenschaft</param>
        /// <param name="_Overwrite">bool ob diese ueberschrieben werden darf</param>
        internal static void dtSetDwgProperty(this Database _db, string _PropertyName, string _PropertyValue, bool _Overwrite)
        {
            using (Transaction t = _db.TransactionManager.StartTransaction())
            {
                // The DrawingProperties helper does the write; _Overwrite is passed through
                // unchanged, and the transaction is committed afterwards.
                DrawingProperties.dtSetCostumProperties(_db, _PropertyName, _PropertyValue, _Overwrite);
                t.Commit();
            }

        }
        /// <summary>
        /// Schreibt "benutzerdefinierte Eigenschaften" in die Datenbank
        /// </summary>
        /// <param name="_db">Verwendete Datenbacnk</param>
        /// <param name="_Properties">Namen und Werte der Eigenschaften</param>
        /// <param name="_Overwrite">bool ob diese ueberschrieben werden darf</param>
        internal static void dtSetDwgProperties(this Database _db, List<KeyValuePair<string, string>> _Properties, bool _Overwrite)
        {
            using (Transaction t = _db.TransactionManager.StartTransaction())
            {
                // All pairs are written inside one transaction, which is committed once at the
                // end.
                foreach (KeyValuePair<string, string> KV in _Properties)
                    DrawingProperties.dtSetCostumProperties(_db, KV.Key, KV.Value, _Overwrite);
                t.Commit();
            }
        }

        /// <summary>
        /// Sammelt alle Bloecke deren Attribute im Attribute-String enthalten sind
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Attribute">Attribut-String (auch mit "*" am ende)</param>
        /// <returns>Liste aller in den Blöcken befindlichen Artibute</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute)
        {
            List<string> _att = new List<string>();
            // Wraps the single entry into a list for the all-match overload.
            _att.Add(_Attribute);
            return _db.dtGetBlocksWithAttribute(_att);
        }
        /// <summary>
        /// Sammelt alle Bloecke deren Attribute im Attribute-String enthalten sind
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Attribute">Attribut-String (auch mit "*" am ende)</param>
        /// <param name="_MustHaveAll">Liefert nur Blöcke mit allen Attributen die übergeben wurden zurück</param>
        /// <returns>Liste aller in den Blöcken befindlichen Artibute</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute, bool _MustHaveAll)
        {
            List<string> _att = new List<string>();
            // The single entry goes into a list, and the match mode is chosen by _MustHaveAll in
            // the list overload.
            _att.Add(_Attribute);
            return _db.dtGetBlocksWithAttribute(_att, _MustHaveAll);
        }
        /// <summary>
        /// Sammelt alle Bloecke deren Attribute im Attribute-String enthalten sind
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Attributes">Liste der Attribute-String (auch mit "*" am ende)</param>
        /// <returns>Liste aller in den Blöcken befindlichen Artibute</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes)
        {
            Dictionary<string, bool> _RetDict = new Dictionary<string, bool>();
            // Flags are keyed by the upper-cased entry, so two entries that differ only in case,
            // such as "Name" and "NAME", make Add throw.
            foreach (string _att in _Attributes) _RetDict.Add(_att.ToUpper(), false);

            List<string> ret = new List<string>();
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // Anonymous blocks are included because true is passed.
                foreach (ObjectId btrId in _db.dtGetBlockTableRecords(_tr, true))
                {
                    BlockTableRecord _Btr = (BlockTableRecord)_tr.GetObject(btrId, OpenMode.ForRead);
                    string _BtrName = _Btr.Name;

                    foreach (ObjectId _SubEntId in _Btr)
                    {
                        Entity _SubEnt = (Entity)_tr.GetObject(_SubEntId, OpenMode.ForRead);
                        // Only objects whose exact type is AttributeDefinition are examined; the
                        // other entities in the block are opened and closed without effect.
                        if (_SubEnt.GetType() == typeof(AttributeDefinition))
                        {
                            // An exact tag match, ignoring case, sets that entry's flag.
                            if (_RetDict.ContainsKey(((AttributeDefinition)_SubEnt).Tag.ToUpper()))
                                _RetDict[((AttributeDefinition)_SubEnt).Tag.ToUpper()] = true;
                            foreach (string _att in _Attributes)
                            {
                                // Only entries that end in "*" are used as prefixes. A wildcard
                                // match marks the wildcard entry itself, so each wildcard needs
                                // at least one matching tag in the block.
                                if (_att.EndsWith("*") && ((AttributeDefinition)_SubEnt).Tag.ToUpper().StartsWith(_att.Substring(0, _att.Length - 1).ToUpper()))
                                    _RetDict[_att.ToUpper()] = true;
                            }
                        }

                        _SubEnt.Close();
                    }
                    _Btr.Close();

                    bool _add = true;
                    foreach (string _att in _Attributes)
                    {
                        // * am Ende damit sind Generelle Attribute gemeint, ein passendes Attribut genügt
                        // All-match rule: every listed tag, and for a wildcard at least one matching
                        // tag, must have been seen in this block. The flags are reset so the next
                        // block starts clean.
                        if (_RetDict[_att.ToUpper()] == false) _add = false;
                        _RetDict[_att.ToUpper()] = false;
                    }
                    // For entries "NAME" and "POS*", a block with the tags NAME and POS1 sets both
                    // flags and is listed, while a block with only NAME leaves "POS*" false and is
                    // not. An empty entry list leaves _add true, so every block is listed.
                    if (_add) ret.Add(_BtrName);
                }
                // The transaction only reads, and it is committed after all blocks are checked.
                _tr.Commit();
            }

            return ret;
        }
        /// <summary>
        /// Sammelt alle Bloecke deren Attribute im Attribute-String enthalten sind
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Attributes">Liste der Attribute-String (auch mit "*" am ende)</param>
        /// <param name="_MustHaveAll">Liefert nur Blöcke mit allen Attributen die übergeben wurden zurück</param>
        /// <returns>Liste aller in den Blöcken befindlichen Artibute</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes, bool _MustHaveAll)
        {
            // true delegates to the all-match overload; false lists the blocks that have at least
            // one listed tag.
            if (_MustHaveAll)
                return _db.dtGetBlocksWithAttribute(_Attributes);
            else
            {
                Dictionary<string, bool> _RetDict = new Dictionary<string, bool>();
                foreach (string _att in _Attributes) _RetDict.Add(_att.ToUpper(), false);

                List<string> ret = new List<string>();
                using (Transaction _tr = _db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId btrId in _db.dtGetBlockTableRecords(_tr, true))
                    {
                        BlockTableRecord _Btr = (BlockTableRecord)_tr.GetObject(btrId, OpenMode.ForRead);
                        string _BtrName = _Btr.Name;

                        foreach (ObjectId _SubEntId in _Btr)
                        {
                            Entity _SubEnt = (Entity)_tr.GetObject(_SubEntId, OpenMode.ForRead);
                            // An entry matches a tag exactly, ignoring case, or as a prefix when
                            // it ends in "*". So "POS*" matches both "POS1" and "POSITION".
                            if (_SubEnt.GetType() == typeof(AttributeDefinition))
                                foreach (string _att in _Attributes)
                                    if (_att.ToUpper() == ((AttributeDefinition)_SubEnt).Tag.ToUpper() ||
                                        (_att.EndsWith("*") && ((AttributeDefinition)_SubEnt).Tag.ToUpper().StartsWith(_att.Substring(0, _att.Length - 1).ToUpper())))
                                        _RetDict[_att.ToUpper()] = true;

                            _SubEnt.Close();
                        }
                        _Btr.Close();

                        bool _add = false;
                        foreach (string _att in _Attributes)
                        {
                            // One set flag is enough to list the block, and all flags are reset
                            // before the next block. An empty entry list lists no block at all.
                            if (_RetDict[_att.ToUpper()] == true) _add = true;
                            _RetDict[_att.ToUpper()] = false;
                        }
                        if (_add) ret.Add(_BtrName);
                    }
                    _tr.Commit();
                }

                return ret;
            }
        }
        #endregion

        /// <summary>
        /// Opens the space chosen by TileMode with Open instead of a transaction, so the caller has
        /// to close the returned record. Any failure returns null.
        /// </summary>
        internal static BlockTableRecord dtGetCurrentSpace(this Database _db, OpenMode _om)
        {
            // Je nach TileMode wird der BlockTableRecord des Modellbereichs oder des Papierbereichs geöffnet
            BlockTable _bt = null;
            BlockTableRecord btr = null;
            try
            {
                {
                    ObjectId _tabID = _db.BlockTableId;
                    _bt = (BlockTable)_tabID.Open(OpenMode.ForRead);
                    // TileMode true means model space is active; otherwise the paper space record
                    // is opened in the requested mode.
                    if (_db.TileMode)
                    {
                        ObjectId _LID = _bt[BlockTableRecord.ModelSpace];
                        btr = (BlockTableRecord)_LID.Open(_om);
                    }
                    else
                        btr = (BlockTableRecord)_bt[BlockTableRecord.PaperSpace].Open(_om);
                }
            }
            catch { }
            finally
            {
                // The block table is closed in every case; only the space record stays open for
                // the caller.
                if (_bt != null) _bt.Close();
            }
            return btr;
        }

        /// <summary>
        /// Pruef ob der uebergebene Block als BlockTableRecord vorhanden ist
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_ed">Editor fuer Dialog</param>
        /// <param name="Blockname">Name des Blocks</param>
        /// <param name="_showMessage">true fuer Nachricht ansonsten UI</param>
        /// <returns>true, wenn vorhanden</returns>
        internal static bool dtBlockExist(this Database _db, Editor _ed, string Blockname, bool _showMessage)
        {
            // The message reads, for example, Block "Tuer" gefunden. When the block is missing, "
            // NICHT " is inserted, which leaves a double space before NICHT.
            string _ausgabe = "\nBlock \"" + Blockname + "\" ";
            bool _retBool = false;
            BlockTable bt = null;
            try
            {
                ObjectId bid = _db.BlockTableId;
                bt = (BlockTable)bid.Open(OpenMode.ForRead);

                // ist das block da
                ObjectId entId = bt[Blockname];
                // The indexer throws for a missing name, and the catch turns that into false. A
                // null id that is returned also gives false.
                if (!entId.IsNull)
                    _retBool = true;
            }
            catch { }
            finally
            {
                // The block table is closed whether or not the lookup threw.
                if (bt != null) bt.Close();
            }
            if (!_retBool) _ausgabe += " NICHT ";
            _ausgabe += "gefunden.";

            // Without _showMessage nothing is written, and only the result is returned.
            if (_showMessage) _ed.WriteMessage(_ausgabe);

            return _retBool;
        }

        #region Merge Layer

        /// <summary>
        /// Zusammenfuehrung von Layer angegebenen Layern
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_vonLayer">Von-Layer</param>
        /// <param name="_nachLayer">Nach-Layer</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer)
        {
            // Defaults to every entity and attribute id from dtGetAllObjectIds, so all blocks, the
            // model space and the layouts are covered.
            _db.dtMergeLayer(_tr, _vonLayer, _nachLayer, _db.dtGetAllObjectIds(_tr));
        }
        /// <summary>
        /// Zusammenfuehrung von Layer angegebenen Layern
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_vonLayer">Von-Layer</param>
        /// <param name="_nachLayer">Nach-Layer</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            // The source layer is fetched by name through dtGetTableRecord, which opens it for
            // write. The entities are moved by the LayerTableRecord method dtLayerMergeTo, using
            // the target name and the given ids.
            LayerTableRecord vonLayer = (LayerTableRecord)_db.dtGetLayerTableRecord(_tr, _vonLayer);
            vonLayer.dtLayerMergeTo(_tr, _nachLayer, _EntityIdsForChangeLayer);
            vonLayer.Close();
        }
        /// <summary>
        /// Zusammenfuehrung von Layer angegebenen Layern
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_vonLayerId">Von-Layer</param>
        /// <param name="_nachLayerId">Nach-Layer</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId)
        {
            // Defaults to all entity and attribute ids, as the name-based overload does.
            _db.dtMergeLayer(_tr, _vonLayerId, _nachLayerId, _db.dtGetAllObjectIds(_tr));
        }
        /// <summary>
        /// Zusammenfuehrung von Layer angegebenen Layern
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_vonLayerId">Von-Layer</param>
        /// <param name="_nachLayerId">Nach-Layer</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            // Here the source layer is opened only for read before the work is handed to
            // dtLayerMergeTo with the target layer id.
            LayerTableRecord vonLayer = (LayerTableRecord)_tr.GetObject(_vonLayerId, OpenMode.ForRead);
            vonLayer.dtLayerMergeTo(_tr, _nachLayerId, _EntityIdsForChangeLayer);
            vonLayer.Close();
        }

        #endregion
    }
}
