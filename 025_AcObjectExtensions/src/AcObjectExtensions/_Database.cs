/*
 * Extension methods on the AutoCAD Database that look up, create, import, purge and detach drawing
 * content such as symbol table records, blocks, layers, plot settings, underlays, raster images
 * and xrefs. Most methods work inside a transaction the caller passes in. A few start their own
 * transactions or use Open/Close directly, so the caller must not hold conflicting opens on the
 * same objects. Lookups by table name go through one switch that maps short names such as "LAYER"
 * or "LTYP" to table ids. Whole-drawing scans start in dtGetAllBlockTableRecordsAndLayouts and
 * dtGetAllObjectIds, which feed the removal, detach and merge routines. Imports read a side
 * database from disk and copy records across with WblockCloneObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Windows;

using Autodesk.AutoCAD.Runtime;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;

using AcEx = Autodesk.AutoCAD.Runtime.Exception;
using AcApDocManager = Autodesk.AutoCAD.ApplicationServices.DocumentCollection;

namespace AcObjectExtensions
{
    /// <summary>
    /// The class has no access modifier, so it is internal. Because it is static and not nested,
    /// its methods with a `this Database` first parameter can be called as extension methods on any
    /// Database.
    /// </summary>
    static class _Database
    {

        /// <summary>
        /// Entfernt in der aktuellen Zeichnung alle Pdf-Referenzen, die es nicht mehr gibt
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        public static void dtRemoveNotReferecedPDFs(this Database _db, Transaction _tr)
        {
            // Makes sure the PDF underlay dictionary exists, collects every PdfDefinition in it,
            // crosses off each one that some PdfReference still points to, and erases the rest. It
            // also removes their dictionary entries.
            ObjectId pdfDict = ObjectId.Null;
            List<ObjectId> pdfDefsToRemove = new List<ObjectId>();

            // Name des Pdf Eintrags
            using (DBDictionary nod = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                // The key is taken from the underlay API rather than written out, so it matches
                // whatever key PdfDefinition objects are stored under.
                string key = UnderlayDefinition.GetDictionaryKey(typeof(PdfDefinition));
                if (!nod.Contains(key))
                {
                    // If the key is missing, an empty dictionary is created and registered with
                    // the transaction. The rest of the method can then open it without a null
                    // check, and the list stays empty, so the method returns early.
                    using (DBDictionary pdfDictionary = new DBDictionary())
                    {
                        nod.SetAt(key, pdfDictionary);
                        _tr.AddNewlyCreatedDBObject(pdfDictionary, true);
                    }
                }
                // Pdf Eintrag gefunden...
                pdfDict = nod.GetAt(key);
            }
            // jetzt alle PdfDefinitions (Dateinamen der Pdfs)...
            using (DBDictionary pdfDict2 = (DBDictionary)_tr.GetObject(pdfDict, OpenMode.ForRead))
            {
                foreach (DBDictionaryEntry entry in pdfDict2) { pdfDefsToRemove.Add(entry.Value); }
            }
            // No definitions means nothing can be unreferenced, so the scan of every block table
            // record below is skipped.
            if (pdfDefsToRemove.Count == 0) { return; }

            // The scan covers model space, layouts and all block definitions, including anonymous
            // ones. A PDF that is used only inside a block therefore counts as referenced.
            foreach (ObjectId _id in _db.dtGetAllObjectIds(_tr, new List<Type>(new Type[] { typeof(PdfReference) })))
            {
                // The last argument opens references on locked layers too. Without it, a reference
                // on a locked layer would fail to open, and its definition could never be crossed
                // off.
                using (PdfReference pdfRef = (PdfReference)_tr.GetObject(_id, OpenMode.ForRead, false, true))
                {
                    // fals definition Gefunden wird diese übersprungen...
                    if (pdfDefsToRemove.Contains(pdfRef.DefinitionId)) { pdfDefsToRemove.Remove(pdfRef.DefinitionId); }
                }
            }

            // jetzt die nicht referenzierten pdfs löschen...
            foreach (ObjectId _id in pdfDefsToRemove)
            {
                // The definition is first removed from the dictionary by id, and only then erased,
                // so no dictionary entry is left pointing to an erased object.
                using (PdfDefinition pdfRef = (PdfDefinition)_tr.GetObject(_id, OpenMode.ForWrite))
                {
                    using (DBDictionary pdfDict2 = (DBDictionary)_tr.GetObject(pdfDict, OpenMode.ForWrite))
                    { pdfDict2.Remove(_id); }
                    pdfRef.Erase(true);
                }
            }
        }

        /// <summary>
        /// Entferrnt in der aktuellen Zeichnung Bildreferenzen, die es nicht mehr gibt
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        public static void dtRemoveNotReferecedImages(this Database _db, Transaction _tr)
        {
            // Unlike the PDF variant, this one does not create ACAD_IMAGE_DICT. A drawing that
            // never had images returns here at once.
            ObjectId imgDict = dtGetDBDictionary(_db, _tr, "ACAD_IMAGE_DICT");
            if (imgDict == ObjectId.Null) { return; }

            List<ObjectId> pdfDefsToRemove = new List<ObjectId>();

            // jetzt alle PdfDefinitions (Dateinamen der Pdfs)...
            using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(imgDict, OpenMode.ForRead))
            {
                foreach (DBDictionaryEntry entry in pdfDict) { pdfDefsToRemove.Add(entry.Value); }
            }
            if (pdfDefsToRemove.Count == 0) { return; }

            // Same crossing-off scheme as for PDFs. Each RasterImage found anywhere in the drawing
            // removes its ImageDefId from the candidate list. Example: defs {A,B,C} and images
            // pointing to A and C leave only B to erase.
            foreach (ObjectId _id in _db.dtGetAllObjectIds(_tr, new List<Type>() { typeof(RasterImage) }))
            {
                using (RasterImage ri = (RasterImage)_tr.GetObject(_id, OpenMode.ForRead, false, true))
                {
                    // fals definition Gefunden wird diese übersprungen...
                    if (pdfDefsToRemove.Contains(ri.ImageDefId)) { pdfDefsToRemove.Remove(ri.ImageDefId); }
                }
            }

            // jetzt die nicht referenzierten Images löschen...
            foreach (ObjectId _id in pdfDefsToRemove)
            {
                // Each remaining definition is removed from ACAD_IMAGE_DICT and then erased.
                using (RasterImageDef pdfRef = (RasterImageDef)_tr.GetObject(_id, OpenMode.ForWrite))
                {
                    using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(imgDict, OpenMode.ForWrite))
                    { pdfDict.Remove(_id); }
                    pdfRef.Erase(true);

                }
            }
        }


        #region Database

        #region Functions 

        #region Get Records



        /// <summary>
        /// Überprüft, ob es einen Layer gibt
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaction</param>
        /// <param name="_Name">Gesuchter Layername</param>
        /// <param name="_ExactMatch">Boolean über Gleiche Groß- Kleinschreibung</param>
        /// <returns></returns>
        internal static bool dtLayerExists(this Database _db, Transaction _tr, string _Name, bool _ExactMatch = true)
        {
            // Thin wrapper that picks the layer table for dtTableObjectExist. The three overloads
            // below do the same for blocks, linetypes and text styles.
            return dtTableObjectExist(_db, _tr, _db.LayerTableId, _Name, _ExactMatch);
        }

        internal static bool dtBlockExists(this Database _db, Transaction _tr, string _Name, bool _ExactMatch = true)
        {
            return dtTableObjectExist(_db, _tr, _db.BlockTableId, _Name, _ExactMatch);
        }

        internal static bool dtLineTypeExists(this Database _db, Transaction _tr, string _Name, bool _ExactMatch = true)
        {
            return dtTableObjectExist(_db, _tr, _db.LinetypeTableId, _Name, _ExactMatch);
        }

        internal static bool dtTextsytleExists(this Database _db, Transaction _tr, string _Name, bool _ExactMatch = true)
        {
            return dtTableObjectExist(_db, _tr, _db.TextStyleTableId, _Name, _ExactMatch);
        }



        /// <summary>
        /// Returns true when a record named _Name is in the table with id _TableId. With
        /// _ExactMatch it uses the table indexer, which throws for unknown names; that exception is
        /// swallowed, so an unknown name gives false. Otherwise every record is opened and its name
        /// compared in upper case.
        /// </summary>
        private static bool dtTableObjectExist(Database _db, Transaction _tr, ObjectId _TableId, string _Name, bool _ExactMatch)
        {
            bool _Erg = false;
            using (SymbolTable _st = (SymbolTable)_tr.GetObject(_TableId, OpenMode.ForRead))
            {
                if (_ExactMatch)
                {
                    try
                    {
                        ObjectId _tempId = _st[_Name];
                        if (_tempId != ObjectId.Null) { _Erg = true; }
                    }
                    catch { }
                }
                else
                {
                    // This loop does not stop at the first hit. It opens every record in the
                    // table, so its cost grows with the table size.
                    foreach (ObjectId _id in _st)
                    {
                        using (SymbolTableRecord _str = (SymbolTableRecord)_tr.GetObject(_id, OpenMode.ForRead))
                        {
                            if (_str.Name.ToUpper() == _Name.ToUpper()) { _Erg = true; }
                        }
                    }
                }
            }
            return _Erg;
        }


        #endregion Get Records


        #region GetAll Records

        /// <summary>
        /// Gibt die ObjectIds alle Layouts und des Modelspaces zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Tanskation</param>
        /// <returns></returns>
        internal static ObjectIdCollection dtGetAllBlockTableRecordsAndLayouts(this Database _db, Transaction _tr)
        {

            // Collects every block definition, including anonymous ones, then adds model space and
            // every layout block that is not yet in the collection. The Contains checks keep each
            // id in the result once.
            ObjectIdCollection _ObjIdCol = _db.dtGetBlockTableRecords(_tr, true);
            // dtGetModelSpace goes through dtGetTableRecord with _AsObject true, which opens the
            // record for write. It is closed right after its id is read.
            BlockTableRecord msBtr = _db.dtGetModelSpace(_tr);
            if (!_ObjIdCol.Contains(msBtr.ObjectId)) { _ObjIdCol.Add(msBtr.ObjectId); }
            msBtr.Close();

            ObjectIdCollection _objLayouts = _db.dtGetLayoutsBlockTableRecords(_tr);
            foreach (ObjectId _id in _objLayouts) { if (!_ObjIdCol.Contains(_id)) { _ObjIdCol.Add(_id); } }
            return _ObjIdCol;
        }

        /// <summary>
        /// Gibt die ObjectIds aller Objekte in der Zeichnung zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <returns></returns>
        internal static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr)
        {
            // An empty type list means "no filter" in the overload below, so every entity and
            // every attribute reference is returned.
            return _db.dtGetAllObjectIds(_tr, new List<Type>());
        }

        /// <summary>
        /// Get All ObjectIds in DWG, possibibility to filter it by type
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_ofTypeList">Liste mit Typen, die ausgegeben werden soll</param>
        /// <returns></returns>
        internal static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr, List<Type> _ofTypeList)
        {
            // Walks each record from dtGetAllBlockTableRecordsAndLayouts and opens every object it
            // owns. Entities inside block definitions are returned as well as those in model space
            // and layouts.
            ObjectIdCollection _ObjIdCol = new ObjectIdCollection();
            foreach (ObjectId _id in _db.dtGetAllBlockTableRecordsAndLayouts(_tr))
            {
                BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_id, OpenMode.ForRead);
                foreach (ObjectId _objId in _btr)
                {
                    DBObject _dbObj = _tr.GetObject(_objId, OpenMode.ForRead);
                    // The filter compares exact runtime types, so listing a base class such as
                    // Entity matches nothing. Derived types must be listed one by one.
                    if (_ofTypeList.Count == 0 || _ofTypeList.Contains(_dbObj.GetType())) { _ObjIdCol.Add(_objId); }

                    // Attribute references belong to their block reference, not to the block table
                    // record, so they never come up in the outer loop. They are added here when
                    // there is no filter or when the filter names AttributeReference.
                    if (_dbObj.GetType() == typeof(BlockReference))
                    {
                        if (_ofTypeList.Count == 0 || _ofTypeList.Contains(typeof(AttributeReference)))
                        {
                            // The type test above is an exact type check, so only objects whose
                            // runtime type is exactly BlockReference get their attributes
                            // collected here.
                            AttributeCollection _Atcol = ((BlockReference)_dbObj).AttributeCollection;
                            if (_Atcol != null && _Atcol.Count > 0)
                            {
                                foreach (ObjectId _Atid in _Atcol)
                                {
                                    Entity _Attr = (Entity)_tr.GetObject(_Atid, OpenMode.ForRead);
                                    _ObjIdCol.Add(_Atid);
                                    _Attr.Close();
                                }
                            }
                        }
                    }
                    _dbObj.Close();
                }
                _btr.Close();
            }
            return _ObjIdCol;
        }

        #endregion GetAll Records


        #region Get Symboltable

        /// <summary>
        /// Gibt den Modelspace Zurück.
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <returns></returns>
        internal static BlockTableRecord dtGetModelSpace(this Database _db, Transaction _tr)
        {
            // Looks up the record by the standard model space name, so the result is opened for
            // write by dtGetTableRecord.
            return (BlockTableRecord)dtGetBlockTableRecord(_db, _tr, BlockTableRecord.ModelSpace);
        }

        /// <summary>
        /// Gibt den derzeit aktuellen Layout zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <returns></returns>
        internal static BlockTableRecord dtGetCurrentSpace(this Database _db, Transaction _tr)
        {
            // if currentspaceid is not set, find by name...
            if (_db.CurrentSpaceId == ObjectId.Null)
            {
                // When CurrentSpaceId is null, CTAB is switched to Model and then back to its
                // saved value. The current space id is only read afterwards. This needs an active
                // AutoCAD session, because it goes through application system variables.
                string ctabname = (string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CTAB");
                Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("CTAB", "Model");
                Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("CTAB", ctabname);
            }

            // The current space record is returned open for write within the caller's transaction.
            return (BlockTableRecord)_tr.GetObject(_db.CurrentSpaceId, OpenMode.ForWrite);
        }

        /// <summary>
        /// Gibt die derzeitige Database zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_SymbolTableName">Name der SymbolTabelle</param>
        /// <returns></returns>
        internal static SymbolTable dtGetTable(this Database _db, Transaction _tr, string _SymbolTableName)
        {
            ObjectId _TableId = ObjectId.Null;
            // The name is upper-cased, so "layer" and "LAYER" both select the layer table. "LTYP"
            // is the only accepted spelling for linetypes. Any name not listed leaves _TableId at
            // ObjectId.Null, and the GetObject call below then fails.
            switch (_SymbolTableName.ToUpper())
            {

                case "LAYER":
                    _TableId = _db.LayerTableId;
                    break;
                case "BLOCK":
                    _TableId = _db.BlockTableId;
                    break;
                case "STYLE":
                    _TableId = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    _TableId = _db.LinetypeTableId;
                    break;
                case "APPID":
                    _TableId = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    _TableId = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    _TableId = _db.ViewportTableId;
                    break;
                case "VIEW":
                    _TableId = _db.ViewTableId;
                    break;
                case "UCS":
                    _TableId = _db.UcsTableId;
                    break;
            }
            return (SymbolTable)_tr.GetObject(_TableId, OpenMode.ForRead);
        }

        #endregion Get Symboltable


        #region Add Objects

        /// <summary>
        /// Fügt einen Blockreccord in die aktuelle Zeichnung per Namen ein.
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_BlockName">Name des Bl&ouml;cke</param>
        /// <returns></returns>
        internal static ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName)
        {
            // Creates an empty named block definition and returns its id. The name is not checked
            // here. dtBlockExists can be used first to avoid adding a record with a name that is
            // already taken.
            BlockTable _BlkTb;
            _BlkTb = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            BlockTableRecord _BlkTbRc = new BlockTableRecord();
            _BlkTbRc.Name = _BlockName;
            ObjectId _BtrId = _BlkTb.Add(_BlkTbRc);
            _BlkTbRc.Close();
            _BlkTb.Close();
            return _BtrId;
        }

        /// <summary>
        /// Fügt einen Blockreccord in die aktuelle Zeichnung per Namen ein.
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_BlockName">Name des Bl&ouml;cke</param>
        /// <param name="_ToAddEntities">Liste, der Tabellenrecords die zusätzlich in diesen Block eingefügt werden sollen</param>
        /// <param name="_BasePoint">Basispunkt des Blockes/param>
        /// <returns></returns>
        internal static ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            BlockTable _BlkTb;
            _BlkTb = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            BlockTableRecord _BlkTbRc = new BlockTableRecord();
            _BlkTbRc.Name = _BlockName;
            // For a plane through _BasePoint with a Z normal, WorldToPlane is a pure shift by
            // minus the base point. Example: base (10,5,0) moves an entity at (12,7,0) to (2,2,0),
            // so the base point becomes the block origin.
            Plane _plane = new Plane(_BasePoint, Vector3d.ZAxis);
            Matrix3d _mat = Matrix3d.WorldToPlane(_plane);
            ObjectId _BtrId = _BlkTb.Add(_BlkTbRc);
            foreach (Entity _ent in _ToAddEntities)
            {
                // Each entity is moved and appended on its own. One that throws is skipped
                // silently and the rest are still added. Only successfully appended entities are
                // closed here.
                try
                {
                    _ent.TransformBy(_mat);
                    _BlockTableRecord.dtAppendEntity(_BlkTbRc, _tr, _ent);
                    _ent.Close();
                }
                catch { }
            }
            _BlkTbRc.Close();
            _BlkTb.Close();
            return _BtrId;
        }

        /// <summary>
        /// Fügt einen unbenannte Blockreccord in die aktuelle Zeichnung ein ohne dieses wirkljich einzufügen.<br></br>
        /// for Insert: BlockReference br = new BlockReference((Point3d.Origin), ObjID) { LayerId = ObjID }; etc...
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_KennBuchstabe">Kennbuchstabe der den Block am Anfang des Namens haben soll zB.: SH</param>
        /// <returns></returns>
        internal static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe)
        {
            BlockTable _BlkTb;
            _BlkTb = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            BlockTableRecord _BlkTbRc = new BlockTableRecord();
            // A leading asterisk marks the record as anonymous. _KennBuchstabe supplies the
            // letters after it, for example "SH" gives the name "*SH".
            _BlkTbRc.Name = "*" + _KennBuchstabe;
            ObjectId _BtrId = _BlkTb.Add(_BlkTbRc);
            _BlkTbRc.Close(); // needed to save changes
            _BlkTb.Close();
            return _BtrId;
        }

        /// <summary>
        /// Insert Unnamed Block in the Database
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_KennBuchstabe">Kennbuchstabe der den Block am Anfang des Namens haben soll zB.: SH</param>
        /// <param name="_ToAddEntities">Liste, der Tabellenrecords die zusätzlich in diesen Block eingefügt werden sollen</param>
        /// <param name="_BasePoint">Basispunkt des Blockes/param>
        /// <returns></returns>
        internal static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            ObjectId BtrId = ObjectId.Null;
            // Same as the overload above, but the table and the new record are disposed by using
            // blocks. The entities passed in are not closed here, so their owner must close or
            // dispose them.
            using (BlockTable _BlkTb = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite))
            {
                using (BlockTableRecord _BlkTbRc = new BlockTableRecord())
                {
                    _BlkTbRc.Name = "*" + _KennBuchstabe;
                    Plane _plane = new Plane(_BasePoint, Vector3d.ZAxis);
                    Matrix3d _mat = Matrix3d.WorldToPlane(_plane);
                    BtrId = _BlkTb.Add(_BlkTbRc);
                    // Entities are shifted so that _BasePoint becomes the block origin, as in
                    // dtAddNamedBlock. Failures on single entities are swallowed.
                    foreach (Entity _ent in _ToAddEntities)
                    {
                        try
                        {
                            _ent.TransformBy(_mat);
                            _BlockTableRecord.dtAppendEntity(_BlkTbRc, _tr, _ent);
                        }
                        catch { }
                    }
                }

            }
            return BtrId;
        }


        #endregion Add Objects



        #region Get Casual things

        /// <summary>
        /// Gibt die Objectids der Xrefs zurück
        /// </summary>
        /// <param name="_db">Die Database</param>
        /// <param name="_tr">Die Transaktion</param>
        /// <returns></returns>
        internal static ObjectIdCollection dtGetXrefs(this Database _db, Transaction _tr)
        {
            // Opens the block table and hands it to the BlockTable extension dtGetXrefs. The next
            // three methods follow the same open, delegate and close pattern for layouts, block
            // ids and block names.
            BlockTable _blkTable = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection _objIdCol = _blkTable.dtGetXrefs(_tr);
            _blkTable.Close();
            return _objIdCol;
        }

        /// <summary>
        /// Gibt die Liste aller Layouts zurück
        /// </summary>
        /// <param name="_db">Die Database</param>
        /// <param name="_tr">Die Transaktion</param>
        /// <returns></returns>
        internal static ObjectIdCollection dtGetLayoutsBlockTableRecords(this Database _db, Transaction _tr)
        {
            BlockTable _blkTable = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection _objIdCol = _blkTable.dtGetLayouts(_tr);
            _blkTable.Close();
            return _objIdCol;
        }

        /// <summary>
        /// Gibt die Liste alle Bl&ouml;cke der aktuellen Zeichnung zurück<br></br> 
        /// inklusive der Xref-Bl&ouml;cke
        /// </summary>
        /// <param name="_db">Referenz der Database</param>
        /// <param name="_tr">Referenz der Transaktion</param>
        /// <param name="_IncludeAnonym">Boolean über anonyme Bl&ouml;cke</param>
        /// <returns></returns>
        internal static ObjectIdCollection dtGetBlockTableRecords(this Database _db, Transaction _tr, bool _IncludeAnonym)
        {
            // _IncludeAnonym is passed straight through. The summary says xref blocks are part of
            // the result.
            BlockTable _blkTable = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection _objIdCol = _blkTable.dtGetBlocks(_tr, _IncludeAnonym);
            _blkTable.Close();
            return _objIdCol;
        }



        /// <summary>
        /// Gibt die Liste aller Blocknamen in der Zeichnung zurück.<br></br>
        /// inklusive der Xref-Bl&ouml;cke
        /// </summary>
        /// <param name="_db">Referenz der Database</param>
        /// <param name="_tr">Referenz der Transaktion</param>
        /// <param name="_IncludeAnonym">Boolean über anonyme Bl&ouml;cke</param>
        /// <returns></returns>
        internal static List<string> dtGetBlockNames(this Database _db, Transaction _tr, bool _IncludeAnonym)
        {
            BlockTable _blkTable = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            List<string> _objStrList = _blkTable.dtGetBlockNames(_tr, _IncludeAnonym);
            _blkTable.Close();
            return _objStrList;
        }

        #endregion Get Casual things

        
        #region GetTableRecor[Id]

        /// <summary>
        /// Gibt den BlockTableRecord anhand des Blocknamen zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Name">Name des gesuchten Objektes</param>
        /// <returns></returns>
        internal static BlockTableRecord dtGetBlockTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            // Returns the record itself, opened for write. The Id variant below returns only the
            // ObjectId, which is ObjectId.Null when the name is unknown.
            return (BlockTableRecord)_db.dtGetTableRecord(_tr, "BLOCK", _Name, true);
        }

        /// <summary>
        /// Gibt die Objektid des BlockTableRecord anhand des Blocknamen zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Name">Name des gesuchten Objektes</param>
        /// <returns></returns>
        internal static ObjectId dtGetBlockTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            return (ObjectId)_db.dtGetTableRecord(_tr, "BLOCK", _Name, false);
        }


        /// <summary>
        /// Gibt den LayerTableRecord anhand des Layernamen zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Name">Name des gesuchten Objektes</param>
        /// <returns></returns>
        internal static LayerTableRecord dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            return (LayerTableRecord)_db.dtGetTableRecord(_tr, "LAYER", _Name, true);
        }

        /// <summary>
        /// Gibt die Objektid den LayerTableRecord anhand des Layernamen zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Name">Name des gesuchten Objektes</param>
        /// <returns></returns>
        internal static ObjectId dtGetLayerTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            return (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
        }


        /// <summary>
        /// Gibt den Layer TabelRecord anhand des Namens ID zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_Name">Name des Layers</param>
        /// <param name="_CreateIfDoesntExist">erstellt den entsprechenden Layer falls dieser nicht vorhanden ist</param>
        /// <returns></returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist)
        {
            // The lookup returns ObjectId.Null for an unknown name. Only then, and only with
            // _CreateIfDoesntExist, is a new layer with default properties added. An existing
            // layer is returned as it is.
            ObjectId _LayerId = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            if (_LayerId == ObjectId.Null)
            {
                if (_CreateIfDoesntExist)
                {
                    LayerTable _LayTb = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord _LayTbRec = new LayerTableRecord();
                    _LayTbRec.Name = _Name;
                    _LayTb.Add(_LayTbRec);
                    _tr.AddNewlyCreatedDBObject(_LayTbRec, true);
                    _LayerId = _LayTbRec.ObjectId;
                    _LayTbRec.Close();
                    _LayTb.Close();
                }
            }
            return _LayerId;
        }

        /// <summary>
        /// Gibt den Layer TabelRecord anhand des Namens ID zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_Name">Name des Layers</param>
        /// <param name="_CreateIfDoesntExist">erstellt den entsprechenden - <paramref name="_CreateIfDoesntExist"/></param>
        /// <param name="_AcCol">Zugewiesene Layerfarbe</param>
        /// <returns></returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol)
        {
            // Same flow as the overload above. The colour is applied only to a newly created layer
            // and never to an existing one.
            ObjectId _LayerId = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            if (_LayerId == ObjectId.Null)
            {
                if (_CreateIfDoesntExist)
                {
                    LayerTable _LayTb = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord _LayTbRec = new LayerTableRecord();
                    _LayTbRec.Name = _Name;
                    _LayTbRec.Color = _AcCol;
                    _LayTb.Add(_LayTbRec);
                    _tr.AddNewlyCreatedDBObject(_LayTbRec, true);
                    _LayerId = _LayTbRec.ObjectId;
                    _LayTbRec.Close();
                    _LayTb.Close();
                }
            }
            return _LayerId;
        }


        /// <summary>
        /// Gibt den LayerTableRecord anhand des Layernamen zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Name">Name des Layers</param>
        /// <param name="_CreateIfDoesntExist">Layer erstellen wenn er fehlt</param>
        /// <param name="_AcCol">Layer Farbe</param>
        /// <param name="_LineTypeId">Linientyp</param>
        /// <returns></returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol, ObjectId _LineTypeId)
        {
            // Every "*" and ":" is stripped from the name both for the lookup and for the new
            // record. For example "A:B*" is looked up and created as "AB", so repeated calls with
            // the same raw name find the same layer.
            ObjectId _LayerId = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name.Replace("*", "").Replace(":", ""), false);
            if (_LayerId == ObjectId.Null)
            {
                if (_CreateIfDoesntExist)
                {
                    LayerTable _LayTb = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord _LayTbRec = new LayerTableRecord();
                    _LayTbRec.Name = _Name.Replace("*", "").Replace(":", "");
                    _LayTbRec.Color = _AcCol;
                    _LayTbRec.LinetypeObjectId = _LineTypeId;
                    _LayTb.Add(_LayTbRec);
                    _tr.AddNewlyCreatedDBObject(_LayTbRec, true);
                    _LayerId = _LayTbRec.ObjectId;
                    _LayTbRec.Close();
                    _LayTb.Close();
                }
            }
            return _LayerId;
        }


        /// <summary>
        /// Gibt den TextSyle Tabelrecord anhand des Namen zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_Name">Name des gesuchten Textstile</param>
        /// <returns></returns>
        internal static TextStyleTableRecord dtGetTextStyleTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            return (TextStyleTableRecord)_db.dtGetTableRecord(_tr, "STYLE", _Name, true);
        }

        /// <summary>
        /// Gibt die Objekid des TextSyle Tabelrecord anhand des Namen zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_Name">Name des gesuchten Textstile</param>
        /// <returns></returns>
        internal static ObjectId dtGetTextStyleTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            return (ObjectId)_db.dtGetTableRecord(_tr, "STYLE", _Name, false);
        }


        /// <summary>
        /// Gibt die Objektid des Records anhand des Namen zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_SymbolTableName">Name der Symboltabelle LAYER, BLOCK etc.</param>
        /// <param name="_Name">Name des gesuchten Objektes</param>
        /// <param name="_AsObject">Soll das Objekt oder nur dessen ID zurück gegeben werden</param>
        /// <returns></returns>
        internal static Object dtGetTableRecord(this Database _db, Transaction _tr, string _SymbolTableName, string _Name, bool _AsObject)
        {
            // Shared lookup behind the dtGet...Record helpers. The switch maps the table name as
            // in dtGetTable, and the indexer result is returned either as the opened record or as
            // a boxed ObjectId. Callers unbox it with a cast.
            ObjectId _TableId = ObjectId.Null;
            switch (_SymbolTableName.ToUpper())
            {

                case "LAYER":
                    _TableId = _db.LayerTableId;
                    break;
                case "BLOCK":
                    _TableId = _db.BlockTableId;
                    break;
                case "STYLE":
                    _TableId = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    _TableId = _db.LinetypeTableId;
                    break;
                case "APPID":
                    _TableId = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    _TableId = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    _TableId = _db.ViewportTableId;
                    break;
                case "VIEW":
                    _TableId = _db.ViewTableId;
                    break;
                case "UCS":
                    _TableId = _db.UcsTableId;
                    break;
            }

            ObjectId _LayerId = ObjectId.Null;
            using (SymbolTable _SymbTb = (SymbolTable)_tr.GetObject(_TableId, OpenMode.ForRead))
            {
                try
                {
                    // The indexer throws for an unknown name. The empty catch turns that into
                    // ObjectId.Null.
                    _LayerId = _SymbTb[_Name];
                }
                catch { }
            }
            // With _AsObject the record is opened for write. For an unknown name this opens
            // ObjectId.Null, which fails, so callers that expect missing names should use the id
            // form.
            if (_AsObject)
            {
                return (SymbolTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
            }
            else { return _LayerId; }
        }

        #endregion GetTableRecor[Id]


        #region Exports and Imports

        /// <summary>
        /// Überschreibt Block wenn dieser nicht bereits blockiert.
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_TargetFileName"></param>
        /// <param name="_BlockNameForExport"></param>
        /// <returns></returns>
        internal static bool dtExportBlocks(this Database _db, Transaction _tr, string _TargetFileName, string _BlockNameForExport)
        {
            bool result = false;
            // Export works only into a file that already exists. A missing target returns false
            // without creating one.
            if (System.IO.File.Exists(_TargetFileName))
            {
                try
                {
                    // The target drawing is read into a side database so the block can be cloned
                    // into it from _db.
                    Database sourcedb = new Database(false, false);
                    // The file is read with FileShare.ReadWrite so another process can keep it
                    // open. The input is closed before SaveAs writes to the same path.
                    sourcedb.ReadDwgFile(_TargetFileName, System.IO.FileShare.ReadWrite, true, "");
                    using (Transaction sourceTr = sourcedb.TransactionManager.StartTransaction())
                    {
                        // The roles are reversed here: the side database is the receiver and _db
                        // is the source. So dtImportBlocks copies _BlockNameForExport out of the
                        // current drawing, replacing a definition of the same name in the target.
                        result = sourcedb.dtImportBlocks(sourceTr, _db, new List<string>() { _BlockNameForExport });
                        sourceTr.Commit();
                    }
                    // CloseInput(true) loads the whole file into memory and releases it. The later
                    // SaveAs can then write to the same path that was read.
                    sourcedb.CloseInput(true);
                    // The file is saved only if the clone succeeded. Any exception on the way
                    // makes the method return false.
                    if (result) sourcedb.SaveAs(_TargetFileName, DwgVersion.Current);
                    sourcedb.Dispose();
                }
                catch { result = false; }
            }
            return result;
        }
        /// <summary>
        /// Import Single Block
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_SourceFileName"></param>
        /// <param name="_BlockNameForImport"></param>
        /// <returns></returns>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, string _BlockNameForImport)
        {
            // Wraps a single name in a list. Passing an empty list to the overload below would
            // import all blocks instead.
            return _db.dtImportBlocks(_tr, _SourceFileName, new List<string>() { _BlockNameForImport });
        }

        /// <summary>
        /// Import Block from DWG
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_SourceFileName">Name der Quelldatei</param>
        /// <param name="_BlockNamesForImport"></param>
        /// <returns></returns>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, List<string> _BlockNamesForImport)
        {
            bool result = false;
            if (System.IO.File.Exists(_SourceFileName))
            {
                // The source is read into a database without a document. CloseInput(true) after
                // the clone releases the file before the database is disposed.
                Database sourcedb = new Database(true, true);
                sourcedb.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                result = _db.dtImportBlocks(_tr, sourcedb, _BlockNamesForImport);
                sourcedb.CloseInput(true);
                sourcedb.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Import all Blocks from DWG
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_SourceFileName">Name der Datei der importiert werden soll</param>
        /// <returns></returns>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName)
        {
            bool result = false;
            if (System.IO.File.Exists(_SourceFileName))
            {
                Database sourcedb = new Database(true, true);
                sourcedb.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                // The empty name list switches the clone routine to its import-all mode.
                result = _db.dtImportBlocks(_tr, sourcedb, new List<string>());
                sourcedb.CloseInput(true);
                sourcedb.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Import all Blocks from a another Database
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Referenz auf die Transaktion</param>
        /// <param name="_sourceDb">Referenz auf die Source Database</param>
        /// <param name="_BlockNamesForImport">Liste der Namen für den Import</param>
        /// <returns></returns>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, Database _sourceDb, List<string> _BlockNamesForImport)
        {
            // An empty name list means import all. The given names are upper-cased once so that
            // the comparison with source record names ignores case, e.g. "Tuer" and "TUER" both
            // match.
            bool ImportAll = _BlockNamesForImport.Count == 0;
            bool result = false;
            List<string> ToImportNames = new List<string>();
            foreach (string _str in _BlockNamesForImport) { ToImportNames.Add(_str.ToUpper()); }

            try
            {


                ObjectIdCollection Idsforclone = new ObjectIdCollection();
                using (Transaction sourceTr = _sourceDb.TransactionManager.StartTransaction())
                {
                    // The ids are gathered in the source's own transaction. This transaction is
                    // not committed; it is only used for reading.
                    BlockTable sourceBt = (BlockTable)sourceTr.GetObject(_sourceDb.BlockTableId, OpenMode.ForRead, false);
                    foreach (ObjectId btrId in sourceBt)
                    {
                        BlockTableRecord sourceBtr =
                            (BlockTableRecord)sourceTr.GetObject(btrId, OpenMode.ForRead, false);
                        // A named block is taken even if it is anonymous, an xref or a layout. The
                        // filters below apply only in import-all mode.
                        if (ToImportNames.Contains(sourceBtr.Name.ToUpper())) { Idsforclone.Add(btrId); }
                        else
                        {
                            if (ImportAll)
                            {
                                // In import-all mode only ordinary block definitions are copied.
                                // Anonymous, proxy, erased, xref, overlay and layout records are
                                // left out.
                                if (!sourceBtr.IsAnonymous
                                    && !sourceBtr.IsAProxy
                                    && !sourceBtr.IsErased
                                    && !sourceBtr.IsFromExternalReference
                                    && !sourceBtr.IsFromOverlayReference
                                    && !sourceBtr.IsLayout)
                                { Idsforclone.Add(btrId); }
                            }
                        }
                        sourceBtr.Close();
                    }
                    sourceBt.Close();
                    if (Idsforclone.Count > 0)
                    {
                        // Each block is cloned in a call of its own, so one failing block does not
                        // stop the others.
                        foreach (ObjectId _id in Idsforclone)
                        {
                            ObjectIdCollection Idsforclone2 = new ObjectIdCollection();
                            Idsforclone2.Add(_id);
                            ObjectIdCollection idsForClone2 = Idsforclone2;

                            try
                            {
                                using (IdMapping iMap = new IdMapping())
                                {
                                    // DuplicateRecordCloning.Replace overwrites a definition of
                                    // the same name already in _db. A fresh IdMapping is used for
                                    // every block.
                                    _sourceDb.WblockCloneObjects(idsForClone2, _db.BlockTableId,
                                                    iMap, DuplicateRecordCloning.Replace, false);
                                    result = true;
                                }
                            }
                            catch
                            {
                                // In named mode a failure sets result to false, but a later
                                // success sets it back to true. So the last block attempted
                                // decides the result. Example: names [A,B], A fails and B succeeds
                                // gives true, while A succeeds and B fails gives false. In
                                // import-all mode failures are ignored.
                                if (!ImportAll) { result = false; }
                            }
                        }
                    }
                }
            }
            catch (System.Exception _Ex)
            {
                // Errors outside the per-block clone, such as opening the source table, are
                // reported through the error handler, and false is returned.
                AcMain.ErrorHandler.PrintError(new System.Exception(
                    "\nBeim Import ist ein Fehler aufgetreten (" + _Ex.Message + ")"));
            }

            return result;
        }


        internal static bool dtImportSymbols(this Database _db, string _SourceFileName, string _SymTableClassName, List<string> _SymbolNamesForImport)
        {
            // File-based entry point. It reads the source drawing, delegates to the database
            // overload and then releases the file.
            bool result = false;
            if (System.IO.File.Exists(_SourceFileName))
            {
                Database sourcedb = new Database(true, true);
                sourcedb.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                result = _db.dtImportSymbols(sourcedb, _SymTableClassName, _SymbolNamesForImport);
                sourcedb.CloseInput(true);
                sourcedb.Dispose();
            }
            return result;
        }
        internal static bool dtImportSymbols(this Database _db, Database _sourceDb, string _SymTableClassName, List<string> _SymbolNamesForImport)
        {
            bool result = false;

            // Accepts both a short and a full class name. For example "Layer" becomes
            // "LayerTable", while "LINETYPETABLE" is kept as it is. The match against runtime type
            // names later ignores case.
            if (!_SymTableClassName.ToUpper().EndsWith("TABLE")) { _SymTableClassName = _SymTableClassName + "Table"; }

            List<string> ToImportNames = new List<string>();
            foreach (string _str in _SymbolNamesForImport) { ToImportNames.Add(_str.ToUpper()); }

            try
            {

                ObjectIdCollection Idsforclone = new ObjectIdCollection();
                // Both table ids are resolved by class name through reflection, so any symbol
                // table type can be passed without a switch.
                ObjectId SourceTableId = _sourceDb.GetSymbolTableByClassName(_SymTableClassName);
                ObjectId DestTableId = _db.GetSymbolTableByClassName(_SymTableClassName);

                using (Transaction sourceTr = _sourceDb.TransactionManager.StartTransaction())
                {
                    SymbolTable sourceBt = (SymbolTable)sourceTr.GetObject(SourceTableId, OpenMode.ForRead, false);
                    foreach (ObjectId Id in sourceBt)
                    {
                        SymbolTableRecord sourceBtr =
                            (SymbolTableRecord)sourceTr.GetObject(Id, OpenMode.ForRead, false);
                        // Only the listed names are copied. There is no import-all mode here, so
                        // an empty list imports nothing and returns false.
                        if (ToImportNames.Contains(sourceBtr.Name.ToUpper())) { Idsforclone.Add(Id); }
                        sourceBtr.Close();
                    }
                    sourceBt.Close();
                }
                if (Idsforclone.Count > 0)
                {
                    IdMapping iMap = new IdMapping();
                    try
                    {
                        // The first try replaces records that already exist in the target. If that
                        // throws, the retry with Ignore keeps the existing records and only adds
                        // missing ones. A failure in the retry goes to the outer catch.
                        _sourceDb.WblockCloneObjects(Idsforclone,
                            DestTableId,
                            iMap,
                             DuplicateRecordCloning.Replace,
                            false);
                        result = true;
                    }
                    catch
                    {
                        _sourceDb.WblockCloneObjects(Idsforclone,
                            DestTableId,
                            iMap,
                             DuplicateRecordCloning.Ignore,
                            false);
                        result = true;
                    }
                }

            }
            catch (System.Exception _Ex)
            {
                AcMain.ErrorHandler.PrintError(new System.Exception(
                    "\nBeim Import ist ein Fehler aufgetreten (" + _Ex.Message + ")"));
            }

            return result;
        }

        /// <summary>
        /// Finds a symbol table by the name of its runtime class, e.g. "LayerTable". It reads every
        /// public ObjectId property of Database, opens each id and keeps the one whose type name
        /// matches. ObjectId.Null is returned when none matches.
        /// </summary>
        internal static ObjectId GetSymbolTableByClassName(this Database _cdb, string _SymTableClassName)
        {
            ObjectId _ObjId = ObjectId.Null;
            // Reflection on Database collects ids such as LayerTableId and BlockTableId without
            // listing them. Properties that throw when read are skipped by the empty catch.
            PropertyInfo[] _Properties = typeof(Database).GetProperties();
            ObjectIdCollection ObjIdCol = new ObjectIdCollection();
            foreach (PropertyInfo _Info in _Properties)
            {
                if (_Info.PropertyType == typeof(ObjectId))
                {
                    try
                    {
                        ObjectId tempObjId = (ObjectId)_Info.GetValue(_cdb, null);
                        if (tempObjId != ObjectId.Null) { ObjIdCol.Add(tempObjId); }
                    }
                    catch { }
                }
            }


            // A separate transaction is started on _cdb and only used for reading. Ids that are
            // not symbol tables yield null from the "as" cast and are passed over.
            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                SymbolTable _targetTable;
                foreach (ObjectId _targetTableId in ObjIdCol)
                {
                    try
                    {
                        _targetTable = _tr.GetObject(_targetTableId, OpenMode.ForRead) as SymbolTable;
                        if (_targetTable != null)
                        {
                            // If several ids match, the last one wins, because the loop does not
                            // break.
                            if (_targetTable.GetType().Name.ToUpper() == _SymTableClassName.ToUpper())
                            {
                                _ObjId = _targetTableId;
                                _targetTable.Close();
                            }
                        }
                    }
                    catch { }
                }
            }
            return _ObjId;
        }
        
            
        /// <summary>
        /// Blockdatei im DWG-Format einfügen 
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Blockdatei">Dateiname der Blockdatei im Format *.dwg</param>
        /// <param name="_BtrId">Objektid des Blockes</param>
        /// <returns></returns>
        internal static bool dtImportBlockDWG(this Database _db, Transaction _tr, string _Blockdatei, out ObjectId _BtrId)
        {
            _BtrId = ObjectId.Null;
            bool _Erg = false;

            System.IO.FileInfo _Fi = new System.IO.FileInfo(_Blockdatei);
            // The block name is the file name minus its last four characters, e.g. "Tuer.dwg"
            // gives "Tuer". A file name shorter than four characters makes Substring throw before
            // the existence check.
            string _BlockName = _Fi.Name.Substring(0, _Fi.Name.Length - 4);
            if (System.IO.File.Exists(_Blockdatei))
            {
                using (Database _Adb = new Database(false, true))
                {
                    try
                    {
                        _Adb.ReadDwgFile(_Blockdatei, System.IO.FileShare.Read, true, null);
                        // Database.Insert copies the model space of the side database into a new
                        // block definition called _BlockName in _db. Only AutoCAD runtime
                        // exceptions are caught; they show an alert and leave _Erg false.
                        _db.Insert(_BlockName, _Adb, false);
                        _Erg = true;
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception _Ex)
                    {
                        AcAp.ShowAlertDialog("006 - " + _Ex.Message);
                    }
                }
            }
            // The new definition's id is looked up by name afterwards. _BtrId stays ObjectId.Null
            // when the insert failed.
            if (_Erg) { _BtrId = _db.dtGetBlockTableRecordId(_tr, _BlockName); }
            return _Erg;
        }



        internal static void dtImportPlotSettings(this Database _db, Transaction _tr, string _SourceFileName, string _PlotSettingsName)
        {
            if (System.IO.File.Exists(_SourceFileName))
            {
                Database sourcedb = new Database(true, true);
                sourcedb.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                _db.dtImportPlotSettings(_tr, sourcedb, _PlotSettingsName);
                sourcedb.CloseInput(true);
                sourcedb.Dispose();
            }
        }
        /// <summary>
        /// Copies the plot settings named _PlottSettingsName from _dbSource into _db. The name
        /// comparison is case-sensitive, and an empty name copies nothing.
        /// </summary>
        internal static void dtImportPlotSettings(this Database _db, Transaction _tr, Database _dbSource, string _PlottSettingsName)
        {
            using (Transaction _sourceTr = _dbSource.TransactionManager.StartTransaction())
            {
                ObjectId idNext;
                ObjectIdCollection idsforclone = new ObjectIdCollection();

                //List of all plot settings which are located in the source fiel
                if (_PlottSettingsName != "")
                {
                    ObjectId _psidDict = _dbSource.PlotSettingsDictionaryId;
                    DBDictionary _psDict = (DBDictionary)_sourceTr.GetObject(
                                                             _psidDict, OpenMode.ForRead, false, false);

                    //we need to itterate over dictionary entries for PlotSettings which can be cloned
                    foreach (DBDictionaryEntry dbEntry in _psDict)
                    {
                        idNext = dbEntry.Value;
                        // Entries are opened with Open/Close rather than through _sourceTr, so
                        // each one must be closed before the loop continues.
                        PlotSettings ps = (PlotSettings)idNext.Open(OpenMode.ForRead);
                        if (ps.PlotSettingsName == _PlottSettingsName)
                        {
                            // A new PlotSettings object takes over all values by CopyFrom and is
                            // then added to the plot settings dictionary of _db. The source object
                            // itself is not moved.
                            PlotSettings entryClone = new PlotSettings(false);
                            entryClone.CopyFrom(ps);
                            entryClone.AddToPlotSettingsDictionary(_db);
                            entryClone.Close();

                            idsforclone.Add(idNext);
                        }
                        ps.Close();
                    }
                    _psDict.Close();
                }
            }
        }
        /// <summary>
        /// Holt Informationen über alle Plotsettings in der Zeichnung
        ///  Bei Fehlern erst prüfen ob die Plotsettings gtätig sind ModelType, Printer, CTB etc.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, object>> dtPlotSettingsList(this Database _db, Transaction _tr)
        {
            var printerlist = Helper.GetPrinters();
            var stylHsheetlist = Helper.GetPlotStyleSheets();

            // Result maps each plot settings name to a dictionary of German-labelled values.
            // Numbers keep their original types, such as double for margins and enums for
            // rotation, plot type and scale type.
            Dictionary<string, Dictionary<string, object>> Erg = new Dictionary<string, Dictionary<string, object>>();

            ObjectId idDict = _db.PlotSettingsDictionaryId;
            DBDictionary psDict = (DBDictionary)_tr.GetObject(idDict, OpenMode.ForRead, false, false);

            Dictionary<string, object> _tempdic;
            ObjectId idNext;
            using (psDict)
            {
                //We need to itterate over dictionary for PlotSettings which can be analyzed
                foreach (DBDictionaryEntry dbEntry in psDict)
                {
                    _tempdic = new Dictionary<string, object>();
                    idNext = dbEntry.Value;
                    // Each entry is opened with Open rather than through _tr and closed once its
                    // values are copied.
                    PlotSettings ps = (PlotSettings)idNext.Open(OpenMode.ForRead);

                    _tempdic.Add("Druckername", ps.PlotConfigurationName);
                    _tempdic.Add("Papierformat (Medium)", ps.CanonicalMediaName);
                    _tempdic.Add("Name der Plotansicht (nur Plotten Ansicht)", ps.PlotViewName);
                    _tempdic.Add("Name der cbt Datei", ps.CurrentStyleSheet);
                    _tempdic.Add("Papierrand links", ps.PlotPaperMargins.MinPoint.X);
                    _tempdic.Add("Papierrand unten", ps.PlotPaperMargins.MinPoint.Y);
                    _tempdic.Add("Papierrand rechts", ps.PlotPaperMargins.MaxPoint.X);
                    _tempdic.Add("Papierrand oben", ps.PlotPaperMargins.MaxPoint.Y);
                    _tempdic.Add("Papierbreite", ps.PlotPaperSize.X);
                    _tempdic.Add("PapierHöhe", ps.PlotPaperSize.Y);
                    _tempdic.Add("Plotursprung X", ps.PlotOrigin.X);
                    _tempdic.Add("Plotursprung Y", ps.PlotOrigin.Y);
                    _tempdic.Add("PlotFenster links (nur Plotten Fenster)", ps.PlotWindowArea.MinPoint.X);
                    _tempdic.Add("PlotFenster unten (nur Plotten Fenster)", ps.PlotWindowArea.MinPoint.Y);
                    _tempdic.Add("Papiereinheiten beim Plotten", ps.PlotPaperUnits);
                    _tempdic.Add("Plotdrehung (0=90, 1=180, ..)", ps.PlotRotation);
                    _tempdic.Add("Plottyp (0=Ansicht,1=Extents, 2=Limits,3=View, 4=Window)", ps.PlotType);
                    _tempdic.Add("Skalierung (16=1:1)", ps.StdScaleType);
                    _tempdic.Add("PlotFenster rechts (nur Plotten Fenster)", ps.PlotWindowArea.MaxPoint.X);
                    _tempdic.Add("PlotFenster oben (nur Plotten Fenster)", ps.PlotWindowArea.MaxPoint.Y);
                    _tempdic.Add("Druckmasstab Zähler (Papier)", ps.CustomPrintScale.Numerator);
                    _tempdic.Add("Druckmasstab Nenner (Medium)", ps.CustomPrintScale.Denominator);
                    Erg.Add(ps.PlotSettingsName, _tempdic);
                    ps.Close();
                }
                psDict.Close();
            }
            return Erg;
        }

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
                                                                bool OverwriteIfExists)
        {
            // First pass looks for a plot settings entry whose name equals _Name, ignoring case.
            // With OverwriteIfExists the match is erased and removed from the dictionary, and
            // _Exist is reset, so a new entry is created below. Without it, the existing entry is
            // left unchanged.
            ObjectId idDict = _db.PlotSettingsDictionaryId;
            DBDictionary psDict = (DBDictionary)_tr.GetObject(idDict, OpenMode.ForRead, false, false);
            bool _Exist = false;
            ObjectId idNext;
            foreach (DBDictionaryEntry dbEntry in psDict)
            {
                idNext = dbEntry.Value;
                PlotSettings ps = (PlotSettings)idNext.Open(OpenMode.ForRead);

                if (_Name.ToUpper() == ps.PlotSettingsName.ToUpper())
                {
                    _Exist = true;
                    if (OverwriteIfExists) 
                    {
                        // The entry and the dictionary are both opened for read, so each is
                        // upgraded to write before it is erased or changed.
                        ps.UpgradeOpen();
                        ps.Erase();
                        psDict.UpgradeOpen();
                        psDict.Remove(idNext);
                        _Exist = false;
                    }
                    ps.Close();
                    break;
                }
                ps.Close();
            }
            psDict.Close();
            if (!_Exist)
            {
                PlotSettingsValidator psv = PlotSettingsValidator.Current;
                // Only the German word "MODELL" (any case) makes model-space plot settings. Any
                // other value creates layout plot settings.
                PlotSettings ps = new PlotSettings(_PlotModelType.ToUpper() == "MODELL");
                ps.PlotSettingsName = _Name;
                // If the device name is rejected, it is retried with ".pc3" appended. For example
                // "Plotter" becomes "Plotter.pc3". Every other setter is wrapped on its own, so a
                // value the device does not accept is skipped and the rest are still applied.
                try { psv.SetPlotConfigurationName(ps, _PlotConfigurationName, _MediaName); }
                catch { try { psv.SetPlotConfigurationName(ps, _PlotConfigurationName + ".pc3", _MediaName); } catch { } }
                try { psv.SetPlotViewName(ps, _PlotViewName); } catch { }
                try { psv.SetCurrentStyleSheet(ps, _cStyleSheetName); } catch { }
                try { psv.SetPlotOrigin(ps, _Origin); } catch { }
                try { psv.SetPlotWindowArea(ps, _WindowArea); } catch { }
                try { psv.SetPlotPaperUnits(ps, _PlotPaperUnit); } catch { }
                try { psv.SetPlotRotation(ps, _PlotRotation); } catch { }
                try { psv.SetPlotType(ps, _PlotType); } catch { }
                try { psv.SetStdScaleType(ps, _StdScaleType); } catch { }
                try { psv.SetCustomPrintScale(ps, _CustomScale); } catch { }
                // The new settings are added to the database before RefreshLists is called. Errors
                // in this last step are swallowed.
                try { ps.AddToPlotSettingsDictionary(_db); psv.RefreshLists(ps); ps.Close(); } catch { }
            }
            else if (OverwriteIfExists)
            {
                PlotSettings ps = null; 
                psDict = (DBDictionary)_tr.GetObject(idDict, OpenMode.ForRead, false, false);
                foreach (DBDictionaryEntry dbEntry in psDict)
                {
                    idNext = dbEntry.Value;
                    ps = (PlotSettings)idNext.Open(OpenMode.ForWrite);

                    if (_Name.ToUpper() == ps.PlotSettingsName.ToUpper())
                    {
                        _Exist = true;
                        break;
                    }
                    ps.Close();
                }
                psDict.Close();
                PlotSettingsValidator psv = PlotSettingsValidator.Current;
              
                try { psv.SetPlotConfigurationName(ps, _PlotConfigurationName, _MediaName); }
                catch { try { psv.SetPlotConfigurationName(ps, _PlotConfigurationName + ".pc3", _MediaName); } catch { } }
                
                try { psv.SetPlotViewName(ps, _PlotViewName); } catch { }
                try { psv.SetCurrentStyleSheet(ps, _cStyleSheetName); } catch { }
                try { psv.SetPlotOrigin(ps, _Origin); } catch { }
                try { psv.SetPlotWindowArea(ps, _WindowArea); } catch { }
                try { psv.SetPlotPaperUnits(ps, _PlotPaperUnit); } catch { }
                try { psv.SetPlotRotation(ps, _PlotRotation); } catch { }
                try { psv.SetPlotType(ps, _PlotType); } catch { }
                try { psv.SetStdScaleType(ps, _StdScaleType); } catch { }
                try { psv.SetCustomPrintScale(ps, _CustomScale); } catch { }
                try { psv.RefreshLists(ps); ps.Close(); } catch { }
            }
        }

        #endregion Exports and Imports


        #region Add & Get 

        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName)
        {
            // Opens the layer table for write and looks up the name with the LayerTable helper. An
            // existing layer is returned unchanged.
            LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _LayerId = _LayerTable.dtGetLayerTableRecordId(_lt, _tr, _LayerName);
            if (_LayerId == ObjectId.Null)
            {
                LayerTableRecord _ltr = new LayerTableRecord();
                // A name that passes validation is added directly. A name that fails is still
                // tried inside a try block, and if that throws the method returns ObjectId.Null.
                ErrorStatus _er = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_er == ErrorStatus.OK)
                {
                    _ltr.Name = _LayerName;
                    _lt.Add(_ltr);
                    _tr.AddNewlyCreatedDBObject(_ltr, true);
                    _LayerId = _ltr.ObjectId;
                    _ltr.Close();
                }
                else
                {
                    try
                    {
                        _ltr.Name = _LayerName;
                        _lt.Add(_ltr);
                        _tr.AddNewlyCreatedDBObject(_ltr, true);
                        _LayerId = _ltr.ObjectId;
                        _ltr.Close();

                    }
                    catch { }
                }
            }
            _lt.Close();
            return _LayerId;
        }

        /// <summary>
        /// Adds a Layer By Name and Plotstate if it not exists (ignores Layer propertys if layer is already there)
        /// </summary>
        /// <param name="_db">Referenz auf die Database</param>
        /// <param name="_tr">Transactions for Editing</param>
        /// <param name="_LayerName">Name of the new Layer</param>
        /// <param name="_PlottAble">Plotting statedefault</param>
        /// <returns>return Object Id of new Layer</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, bool _PlottAble)
        {
            // Like the plain overload, but an invalid name is not attempted at all. IsPlottable is
            // only set on a newly created layer.
            LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _LayerId = _LayerTable.dtGetLayerTableRecordId(_lt, _tr, _LayerName);
            if (_LayerId == ObjectId.Null)
            {
                LayerTableRecord _ltr = new LayerTableRecord();
                ErrorStatus _er = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_er == ErrorStatus.OK)
                {
                    _ltr.Name = _LayerName;
                    _ltr.IsPlottable = _PlottAble;
                    _lt.Add(_ltr);
                    _tr.AddNewlyCreatedDBObject(_ltr, true);
                    _LayerId = _ltr.ObjectId;
                    _ltr.Close();
                }
            }
            _lt.Close();
            return _LayerId;
        }

        /// <summary>
        /// Add new Layer By Name and Color if it not exists (ignores Layer propertys if layer is already there)
        /// </summary>
        /// <param name="_db">Database-Reference</param>
        /// <param name="_tr">Transactions for Editing</param>
        /// <param name="_LayerName">Name of the new Layer</param>
        /// <param name="_color">Color of the new  layer</param>
        /// <returns>return Object Id of new Layer</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color)
        {
            // Colour is only set on a newly created layer. An existing layer keeps its colour, and
            // an invalid name returns ObjectId.Null.
            LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _LayerId = _LayerTable.dtGetLayerTableRecordId(_lt, _tr, _LayerName);
            if (_LayerId == ObjectId.Null)
            {
                LayerTableRecord _ltr = new LayerTableRecord();
                ErrorStatus _er = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_er == ErrorStatus.OK)
                {
                    _ltr.Name = _LayerName;
                    _ltr.Color = _color;
                    _lt.Add(_ltr);
                    _tr.AddNewlyCreatedDBObject(_ltr, true);
                    _LayerId = _ltr.ObjectId;
                    _ltr.Close();
                }
            }
            _lt.Close();
            return _LayerId;
        }

        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color, string _LintypeName)
        {
            // Unlike the other dtAddLayer overloads, this one also updates an existing layer: its
            // colour and linetype are set in both cases.
            LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _LayerId = _LayerTable.dtGetLayerTableRecordId(_lt, _tr, _LayerName);
            LayerTableRecord _ltr = null;
            if (_LayerId == ObjectId.Null)
            {
                _ltr = new LayerTableRecord();
                ErrorStatus _er = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_er == ErrorStatus.OK)
                {
                    _ltr.Name = _LayerName;
                    _lt.Add(_ltr);
                    _tr.AddNewlyCreatedDBObject(_ltr, true);
                    _LayerId = _ltr.ObjectId;
                }
            }
            else
            { _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite); }
            // _ltr is null only when the layer was missing and its name failed validation. In that
            // case no properties are set, and ObjectId.Null is returned.
            if (_ltr != null)
            {
                _ltr.Color = _color;

                try
                {

                    try
                    {
                        // The linetype must already be loaded. An unknown name makes the indexer
                        // throw; the error is printed, the colour change is kept, and the layer is
                        // closed in the finally block.
                        LinetypeTable _ltT = _tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
                        _ltr.LinetypeObjectId = _ltT[_LintypeName];
                    }
                    catch (AcEx ex)
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception(
                                "\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                    }
                    catch (System.Exception ex)
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception(
                                "\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                    }
                }
                finally
                {
                    _ltr.Close();
                }
            }
            _lt.Close();
            return _LayerId;
        }

        internal static ObjectId dtAddLayer_DB(this Database _db, Transaction _tr, bool _update, string _LayerName, bool _incXref, Color _color, bool _PlottAble, string _LineTypeFileName, string _LintypeName, string _LineWeightName, int _Transparenz, string _LayerDescription)
        {
            // Create-or-update routine. With _update false a missing layer is created, and an
            // existing one is returned without changes. With _update true an existing layer is
            // updated, and a missing one gives ObjectId.Null.
            LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _LayerId = _LayerTable.dtGetLayerTableRecordId(_lt, _tr, _LayerName);
            LayerTableRecord _ltr = null;
            if (_LayerId != ObjectId.Null || !_update)
            {
                if (_LayerId == ObjectId.Null && !_update)
                {
                    _ltr = new LayerTableRecord();
                    // The last argument differs from the other dtAddLayer overloads. A name that
                    // fails validation ends the method with ObjectId.Null.
                    ErrorStatus _er = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, true);
                    if (_er == ErrorStatus.OK)
                    {
                        _ltr.Name = _LayerName;
                        _ltr.Description = _LayerDescription;
                        _lt.Add(_ltr);
                        _tr.AddNewlyCreatedDBObject(_ltr, true);
                        _LayerId = _ltr.ObjectId;
                    }
                    else
                    {
                        _lt.Close();
                        return ObjectId.Null;
                    }
                }
                else
                {
                    // This branch is reached for an existing layer. Only in update mode is the
                    // layer opened for write. Otherwise its id is returned as it is.
                    if (_update && _LayerId != ObjectId.Null) // could happen with _update = true
                    {
                        _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    }
                    else
                    {
                        if (_ltr != null)
                        {
                            _ltr.Close();
                            _lt.Close();
                        }
                        return _LayerId;
                    }
                    // A "|" in the name marks a layer that comes from an xref. Such layers are
                    // only changed when _incXref is true.
                    if (_ltr.Name.Contains("|") && _incXref == false)
                    {
                        if (_ltr != null)
                        {
                            _ltr.Close();
                            _lt.Close();
                        }
                        return _LayerId;
                    }
                }
            }
            if (_ltr != null)
            {


                try
                {
                    // _Transparenz is a percentage and is turned into an alpha byte with integer
                    // arithmetic. Example: 30 gives (70*255)/100 = 178, and 0 gives 255. Values
                    // below 0 or above 100 do not fit in a byte; Convert.ToByte then throws, and
                    // the error is printed.
                    byte _NewTrans = System.Convert.ToByte(((100 - _Transparenz) * 255 / 100));
                    _ltr.Transparency = new Transparency(_NewTrans);
                }
                catch (AcEx ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der Transparenz ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der Transparenz ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }

                try
                {

                    _ltr.Description = _LayerDescription;


                }
                catch (AcEx ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der Beschreibung ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der FarBeschreibung ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                try
                {
                    _ltr.Color = _color;
                }
                catch (AcEx ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der Farbe ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der Farbe ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                // Each property is set in its own try block, so one bad value, such as an unknown
                // lineweight name, does not stop the others. IsPlottable is set without a guard.
                _ltr.IsPlottable = _PlottAble;
                try
                {
                    // The lineweight is parsed by enum member name, e.g. "LineWeight025", and the
                    // match is case-sensitive. Any other text makes Enum.Parse throw, and the
                    // error is printed.
                    _ltr.LineWeight = (LineWeight)Enum.Parse(typeof(LineWeight), _LineWeightName);
                }
                catch (AcEx ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der Linienstärke ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung der Linienstärke ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                try
                {

                    LinetypeTable _ltT = _tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
                    ObjectId _lTid = ObjectId.Null;
                    try { _lTid = _ltT[_LintypeName]; }
                    catch { }
                    // When the linetype is not in the table, its file is located on the support
                    // path and the linetype is loaded. The table is then queried again; if it is
                    // still missing, the layer keeps its current linetype.
                    if (_lTid == ObjectId.Null)
                    {
                        string _Path = HostApplicationServices.Current.FindFile(_LineTypeFileName, _db, FindFileHint.Default);
                        _db.LoadLineTypeFile(_LintypeName, _Path);
                    }
                    try { _lTid = _ltT[_LintypeName]; }
                    catch { }
                    if (_lTid != ObjectId.Null) { _ltr.LinetypeObjectId = _lTid; }
                }
                catch (AcEx ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (System.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception(
                            "\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                _ltr.Close();
            }
            _lt.Close();
            return _LayerId;
        }
        #endregion Add & Get

        #region Layer functions

      

        
        
        /// <summary>
        /// Taut alle in der Zeichnung vorhandene Layer auf
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <returns>
        /// Liste der aufgetauten Layern
        /// </returns>
        internal static List<string> dtLayerUnlockAll(this Database _db, Transaction _tr)
        {
            // Unlocks every locked layer and returns the names of those it changed. That list can
            // later be passed to dtLayerLock to restore the original state, as dtXRefsBind does.
            List<string> _RetVal = new List<string>();
            Dictionary<string, ObjectId> _LayerList = _db.dtGetLayers(_tr);
            foreach (string key in _LayerList.Keys)
            {
                ObjectId _LayerId = _LayerList[key];
                using (LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForRead))
                {
                    if (_ltr.IsLocked)
                    {
                        // The record is opened for read and upgraded only if it is locked, so
                        // unlocked layers are never opened for write.
                        _ltr.UpgradeOpen();
                        _ltr.IsLocked = false;
                        _RetVal.Add(key);
                    }
                }
            }
            return _RetVal;
        }

        internal static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // Passes true, and the overload below assigns it straight to IsLocked, so this call
            // locks the listed layers.
            _db.dtLayerLock(_tr, _LayerToLock, true);
        }
        internal static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Unlock)
        {
            Dictionary<string, ObjectId> _LayerList = _db.dtGetLayers(_tr);
            foreach (string _Layer in _LayerToLock)
            {
                if (_LayerList.ContainsKey(_Layer))
                {
                    ObjectId _LayerId = _LayerList[_Layer];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    // IsLocked receives _Unlock as it stands: true locks the layer and false
                    // unlocks it. Names not found in the layer dictionary are skipped.
                    _ltr.IsLocked = _Unlock;
                    _ltr.Close();
                }
            }
        }

        internal static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // Default false means the listed layers are frozen. The overload sets IsFrozen to the
            // negation of _Tauen.
            _db.dtLayerFreeze(_tr, _LayerToLock, false);
        }
        internal static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Tauen)
        {
            Dictionary<string, ObjectId> _LayerList = _db.dtGetLayers(_tr);
            foreach (string _Layer in _LayerToLock)
            {
                if (_LayerList.ContainsKey(_Layer))
                {
                    ObjectId _LayerId = _LayerList[_Layer];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    _ltr.IsFrozen = !_Tauen;
                    _ltr.Close();
                }
            }
        }

        internal static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // Default false switches the listed layers off. The overload sets IsOff to the
            // negation of _On.
            _db.dtLayerOff(_tr, _LayerToLock, false);
        }
        internal static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _On)
        {
            Dictionary<string, ObjectId> _LayerList = _db.dtGetLayers(_tr);
            foreach (string _Layer in _LayerToLock)
            {
                if (_LayerList.ContainsKey(_Layer))
                {
                    ObjectId _LayerId = _LayerList[_Layer];
                    LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    _ltr.IsOff = !_On;
                    _ltr.Close();
                }
            }
        }

        /// <summary>
        /// All layers as name to id, built by the LayerTable helper. The two overloads below pass
        /// their xref switches through to the same helper.
        /// </summary>
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr)
        {
            Dictionary<string, ObjectId> _RetDic = new Dictionary<string, ObjectId>();
            using (LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead))
            {
                _RetDic = _LayerTable.dtGetLayerTableRecord(_lt, _tr);
            }
            return _RetDic;
        }
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _OhneXRefLayer)
        {
            LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> _RetDic = _LayerTable.dtGetLayerTableRecord(_lt, _tr, _OhneXRefLayer);
            _lt.Close();
            return _RetDic;
        }
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            LayerTable _lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> _RetDic = _LayerTable.dtGetLayerTableRecord(_lt, _tr, _IncludeXRefLayers, _OnlyXRefLayers);
            _lt.Close();
            return _RetDic;
        }

        /// <summary>
        /// Gibt einen Dialog basierend auf List-View zur Auswahl der Layer zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Message">Hinweismeldung</param>
        /// <returns></returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message)
        {
            return _db.dtSelectLayerDialog(_tr, _Message, false, false);
        }

        /// <summary>
        /// Gibt einen Dialog basierend auf List-View zur Auswahl der Layer zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Message">Hinweismeldung</param>
        /// <param name="_OhneXRefLayers">Boolean zum Ausschluss der XRefLayer</param>
        /// <returns></returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _OhneXRefLayers)
        {
            // The flag is inverted so that _OhneXRefLayers true excludes xref layers. The overload
            // above it passes false and false, so xref layers are excluded there too.
            return _db.dtSelectLayerDialog(_tr, _Message, !_OhneXRefLayers, false);
        }


        /// <summary>
        /// Gibt den Namen der ausgewählten Layer zurück
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_Message">Hinweismeldung</param>
        /// <param name="_IncludeXRefLayers">Boolean zum Einschluss der XRefLayer</param>
        /// <param name="_OnlyXRefLayers">Boolean zum nur einschluss der XRefLayer</param>
        /// <returns></returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            string _Erg = "";
            List<string> _LayerList = new List<string>();
            foreach (string key in _db.dtGetLayers(_tr, _IncludeXRefLayers, _OnlyXRefLayers).Keys)
            {
                _LayerList.Add(key);
            }
            // With no layers, null is returned. With exactly one layer, its name is returned
            // without showing a dialog.
            if (_LayerList.Count == 0) { return null; }


            if (_LayerList.Count > 1)
            {
                // With two or more layers the list dialog is shown modally, and whatever it holds
                // in _StyleName after closing is returned.
                frmsExtensions.SelectListItemDialog _Al = new frmsExtensions.SelectListItemDialog("Layer wählen", _Message, _LayerList);
                _Al.ShowDialog();
                _Erg = _Al._StyleName;
            }
            else { _Erg = _LayerList[0]; }
            return _Erg;
        }

        /// <summary>
        /// Hebt die Sicherung zugeweiser Layer auf
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_vonLayer"></param>
        /// <param name="_nachLayer"></param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer)
        {
            // Without an explicit id list, every object in the drawing is used, including entities
            // inside block definitions and attribute references.
            _db.dtMergeLayer(_tr, _vonLayer, _nachLayer, _db.dtGetAllObjectIds(_tr));
        }
        /// <summary>
        /// Hebt die Sicherung zugeweiser Layer auf
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_vonLayer"></param>
        /// <param name="_nachLayer"></param>
        /// <param name="_EntityIdsForChangeLayer">Coolection alle Objektids im Blocktablerecord o.a. welche sich auf dem Layer befinden sollen ausgetausch werden.</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            // The source layer is opened for write through dtGetTableRecord. An unknown _vonLayer
            // name fails there, before the merge runs.
            LayerTableRecord _ltr = _db.dtGetLayerTableRecord(_tr, _vonLayer);
            _Layer.dtLayerMergeTo(_ltr, _tr, _nachLayer, _EntityIdsForChangeLayer);
            _ltr.Close();
        }
        /// <summary>
        /// Hebt die Sicherung zugeweiser Layer auf
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_vonLayerId"></param>
        /// <param name="_nachLayerId"></param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId)
        {
            _db.dtMergeLayer(_tr, _vonLayerId, _nachLayerId, _db.dtGetAllObjectIds(_tr));
        }
        /// <summary>
        /// Hebt die Sicherung zugeweiser Layer auf
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_tr">Referenz die Transaktion</param>
        /// <param name="_vonLayerId"></param>
        /// <param name="_nachLayerId"></param>
        /// <param name="_EntityIdsForChangeLayer">Coolection alle Objektids im Blocktablerecord o.a. welche sich auf dem Layer befinden sollen ausgetausch werden.</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_vonLayerId, OpenMode.ForRead);
            _Layer.dtLayerMergeTo(_ltr, _tr, _nachLayerId, _EntityIdsForChangeLayer);
            _ltr.Close();
        }

        /// <summary>
        /// Converts a Handle string to Obejct id
        /// </summary>
        /// <param name="_db">Referenz die Database</param>
        /// <param name="_HandleStr">Objekthandle als string</param>
        internal static ObjectId dtHandleToObjectId(this Database _db, string _HandleStr)
        {
            try
            {
                // The handle is read as a hexadecimal number, e.g. "1A3" gives 419, and the
                // matching object id is fetched. Text that is not hex, or a handle that is not in
                // the drawing, ends in the catch and returns ObjectId.Null.
                long ln = System.Convert.ToInt64(_HandleStr, 16);
                Handle _Han = new Handle(ln);
                ObjectId _Ob = _db.GetObjectId(false, _Han, 0);
                return _Ob;
            }
            catch { }
            return ObjectId.Null;
        }

        #endregion Layer functions



        #region scratch etc.

        internal static void dtPurge(this Database _db, Transaction _tr)
        {
            // Three passes over all nine tables. Purging one table can free records in another;
            // for example, once a block definition is gone, the layer it used may become
            // unreferenced.
            for (int i = 0; i <= 2; ++i)
            {
                _db.dtPurgeTable(_tr, "BLOCK");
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

        internal static void dtPurgeTable(this Database _db, Transaction _tr, string _SymbolTableName)
        {
            ObjectId _TableId = ObjectId.Null;
            switch (_SymbolTableName.ToUpper())
            {

                case "LAYER":
                    _TableId = _db.LayerTableId;
                    break;
                case "BLOCK":
                    _TableId = _db.BlockTableId;
                    break;
                case "STYLE":
                    _TableId = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    _TableId = _db.LinetypeTableId;
                    break;
                case "APPID":
                    _TableId = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    _TableId = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    _TableId = _db.ViewportTableId;
                    break;
                case "VIEW":
                    _TableId = _db.ViewTableId;
                    break;
                case "UCS":
                    _TableId = _db.UcsTableId;
                    break;
            }

            // The table is disposed at the end of the using block, after its records have been
            // erased.
            SymbolTable _st = (SymbolTable)_tr.GetObject(_TableId, OpenMode.ForRead);
            using (_st)
            {
                ObjectIdCollection _PurgeableObjects = new ObjectIdCollection();
                foreach (ObjectId _id in _st)
                {
                    _PurgeableObjects.Add(_id);
                }

                // Database.Purge reduces the collection to the ids that have no references. Only
                // those remain to be erased.
                _db.Purge(_PurgeableObjects);
                while (_PurgeableObjects.Count > 0)
                {
                    foreach (ObjectId _id in _PurgeableObjects)
                    {
                        using (SymbolTableRecord _str = (SymbolTableRecord)_tr.GetObject(_id, OpenMode.ForWrite))
                        {
                            _str.Erase(true);
                        }
                    }
                    // After erasing, the remaining records are collected again and purged again.
                    // The loop ends when a round leaves nothing purgeable. Example: block A holds
                    // only an insert of block B, so round one erases A and round two erases B.
                    _PurgeableObjects = new ObjectIdCollection();
                    foreach (ObjectId _id in _st)
                    {
                        if (!_id.IsErased) { _PurgeableObjects.Add(_id); }
                    }
                    _db.Purge(_PurgeableObjects);
                }
            }
        }

        internal static void dtPurgeGetToPurgeableItems(this Database _db, Transaction _tr, ref ObjectIdCollection _purgeableObjects)
        {
            // Runs the same three passes as dtPurge, but through the variant that also records
            // what it removes.
            for (int i = 0; i <= 2; ++i)
            {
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

        internal static void dtPurgeTableGetToPurgeItems(this Database _db, Transaction _tr, string _SymbolTableName, ref ObjectIdCollection _PurgeableObjects)
        {
            ObjectId _TableId = ObjectId.Null;
            switch (_SymbolTableName.ToUpper())
            {

                case "LAYER":
                    _TableId = _db.LayerTableId;
                    break;
                case "BLOCK":
                    _TableId = _db.BlockTableId;
                    break;
                case "STYLE":
                    _TableId = _db.TextStyleTableId;
                    break;
                case "LTYP":
                    _TableId = _db.LinetypeTableId;
                    break;
                case "APPID":
                    _TableId = _db.RegAppTableId;
                    break;
                case "DIMSTYLE":
                    _TableId = _db.DimStyleTableId;
                    break;
                case "VIEWPORT":
                    _TableId = _db.ViewportTableId;
                    break;
                case "VIEW":
                    _TableId = _db.ViewTableId;
                    break;
                case "UCS":
                    _TableId = _db.UcsTableId;
                    break;
            }

            SymbolTable _st = (SymbolTable)_tr.GetObject(_TableId, OpenMode.ForRead);
            using (_st)
            {
                ObjectIdCollection _tmpPurgeableObjects = new ObjectIdCollection();
                foreach (ObjectId _id in _st)
                {
                    _tmpPurgeableObjects.Add(_id);
                }

                _db.Purge(_tmpPurgeableObjects);
                while (_tmpPurgeableObjects.Count > 0)
                {
                    foreach (ObjectId _id in _tmpPurgeableObjects)
                    {
                        // Besides erasing the record, its id is appended to the caller's
                        // collection, so after all passes it lists everything that was purged.
                        _PurgeableObjects.Add(_id);
                        SymbolTableRecord _str = (SymbolTableRecord)_tr.GetObject(_id, OpenMode.ForWrite);
                        _str.Erase(true);
                        _str.Close();
                    }
                    _tmpPurgeableObjects = new ObjectIdCollection();
                    foreach (ObjectId _id in _st)
                    {
                        if (!_id.IsErased) { _tmpPurgeableObjects.Add(_id); }
                    }
                    _db.Purge(_tmpPurgeableObjects);
                }
            }
        }

        internal static List<string> dtXRefsBind(this Database _db)
        {
            // Binds every xref in four steps, each in its own transaction: unlock all layers,
            // collect the xref ids, reload and bind each xref, and relock the layers that were
            // locked before. The names of all xref blocks handled are returned.
            ObjectIdCollection _XrefIdList = new ObjectIdCollection();
            List<string> _BindedBlocks = new List<string>();

            // first Step- unlock all layers
            List<string> _lockedLayer = new List<string>(); // List of Unlocked Layers
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                _lockedLayer = _db.dtLayerUnlockAll(_tr);
                _tr.Commit();
            }

            // second step- get xref ObjectIds, please note that you sould not open xREF's database
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // This transaction is only used for reading and is not committed.
                _XrefIdList = _db.dtGetXrefs(_tr);
            }

            // third step - add xref name to the list, and bind...
            foreach (ObjectId _xrefId in _XrefIdList)
            {
                using (Transaction _trBtr = _db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord _xref = (BlockTableRecord)_trBtr.GetObject(_xrefId, OpenMode.ForWrite);
                    // The name is added before binding, so it appears in the result even if the
                    // bind below fails.
                    _BindedBlocks.Add(_xref.Name);
                    bool _overlay = _xref.IsFromExternalReference || _xref.IsFromOverlayReference;
                    _xref.Close();
                    ObjectIdCollection _idCol = new ObjectIdCollection();
                    _idCol.Add(_xrefId);
                    if (_overlay)
                    {
                        try
                        {
                            _db.ReloadXrefs(_idCol);
                            // Each xref is reloaded and then bound. The second argument selects
                            // insert-style binding. Exceptions are swallowed, so the remaining
                            // xrefs are still processed.
                            _db.BindXrefs(_idCol, true);
                        }
                        catch { }

                    }
                    _trBtr.Commit();
                }
            }
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // Only the layers that dtLayerUnlockAll actually unlocked are locked again. Layers
                // that were unlocked before stay unlocked.
                _db.dtLayerLock(_tr, _lockedLayer);
                _tr.Commit();
            }
            return _BindedBlocks;
        }

        internal static void dtXrefLösen(this Database _db)
        {
            // Uses the host drawing's xref graph and takes the root node's direct children. Each
            // child's block record is detached, and the remaining xrefs are resolved once at the
            // end.
            Autodesk.AutoCAD.DatabaseServices.XrefGraph _Xg = _db.GetHostDwgXrefGraph(true);
            ObjectIdCollection _XREFObjectIds = new ObjectIdCollection();
            for (int i = 0; i < _Xg.RootNode.NumOut; i++)
            {
                Autodesk.AutoCAD.DatabaseServices.XrefGraphNode _XrefNode =
                    _Xg.RootNode.Out(i) as Autodesk.AutoCAD.DatabaseServices.XrefGraphNode;
                _XREFObjectIds.Add(_XrefNode.BlockTableRecordId);
            }
            foreach (ObjectId _Id in _XREFObjectIds) { _db.DetachXref(_Id); }
            _db.ResolveXrefs(false, false);
        }

        /// <summary>
        /// Löst alle Bilddaten aus der Zeichnung
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_tr">Referenz auf die laufende Transaktion</param>
        internal static void dtImageLösen(this Database _db, Transaction _tr)
        {
            // Erases every raster image in the drawing, then every image definition, together with
            // its entry in ACAD_IMAGE_DICT. Nothing happens when that dictionary does not exist.
            ObjectId pdfDictId = dtGetDBDictionary(_db, _tr, "ACAD_IMAGE_DICT");
            Dictionary<ObjectId, string> PdfDefIdList = new Dictionary<ObjectId, string>();
            if (pdfDictId != ObjectId.Null)
            {
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(pdfDictId, OpenMode.ForRead))
                {
                    // The map keeps each definition id with its dictionary key, so the entries can
                    // later be removed by name and the definitions erased by id.
                    foreach (DBDictionaryEntry entry in pdfDict) { PdfDefIdList.Add(entry.Value, entry.Key); }
                }
                ObjectIdCollection _objIdCol = _db.dtGetAllObjectIds(_tr, new List<Type>() { typeof(RasterImage) });
                foreach (ObjectId _id in _objIdCol)
                {
                    // References are erased before their definitions, and locked layers are forced
                    // open so that images on them are erased too.
                    using (RasterImage _dbObj = (RasterImage)_tr.GetObject(_id, OpenMode.ForWrite, false, true))
                    {
                        // erase image reference at first...
                        _dbObj.Erase(true);
                    }
                }
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(pdfDictId, OpenMode.ForWrite))
                {
                    foreach (string _str in PdfDefIdList.Values) { pdfDict.Remove(_str); }
                    foreach (ObjectId _fileId in PdfDefIdList.Keys)
                    {
                        using (RasterImageDef pdfDef = (RasterImageDef)_tr.GetObject(_fileId, OpenMode.ForWrite))
                        {
                            pdfDef.Erase();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Löst alle PDF-Daten aus der Zeichnung
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_tr">Referenz auf die laufende Transaktion</param>
        internal static void dtPdfLösen(this Database _db, Transaction _tr)
        {
            ObjectId pdfDictId = ObjectId.Null;
            Dictionary<ObjectId, string> PdfDefIdList = new Dictionary<ObjectId, string>();

            // Name des Pdf Eintrags
            using (DBDictionary nod = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                // As in dtRemoveNotReferecedPDFs, the PDF dictionary is created when missing, so
                // the id read below is not null and the later block always runs.
                string key = UnderlayDefinition.GetDictionaryKey(typeof(PdfDefinition));
                if (!nod.Contains(key))
                {
                    using (DBDictionary pdfDictionary = new DBDictionary())
                    {
                        nod.SetAt(key, pdfDictionary);
                        _tr.AddNewlyCreatedDBObject(pdfDictionary, true);
                    }
                }
                // Pdf Eintrag gefunden...
                pdfDictId = nod.GetAt(key);
            }

            if (pdfDictId != ObjectId.Null)
            {
                // jetzt alle PdfDefinitions (Dateinamen der Pdfs)...
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(pdfDictId, OpenMode.ForRead))
                {
                    foreach (DBDictionaryEntry entry in pdfDict) { PdfDefIdList.Add(entry.Value, entry.Key); }
                }

                // jetzt alles PdfReferenz[en von Entities...    
                ObjectIdCollection _objIdCol = _db.dtGetAllObjectIds(_tr, new List<Type>() { typeof(PdfReference) });
                foreach (ObjectId _id in _objIdCol)
                {
                    // Every PdfReference in the drawing is erased first, including those on locked
                    // layers and inside block definitions. After that, the dictionary entries are
                    // removed by key and the definitions erased.
                    using (PdfReference _dbObj = (PdfReference)_tr.GetObject(_id, OpenMode.ForWrite, false, true))
                    {
                        // erase pdf reference at first...
                        _dbObj.Erase(true);

                    }
                }

                // jetzt die PdfDefinitions (Dateinamen) entfernen...
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(pdfDictId, OpenMode.ForWrite))
                {
                    foreach (string _str in PdfDefIdList.Values) { pdfDict.Remove(_str); }
                    foreach (ObjectId _fileId in PdfDefIdList.Keys)
                    {
                        using (PdfDefinition pdfDef = (PdfDefinition)_tr.GetObject(_fileId, OpenMode.ForWrite))
                        {
                            pdfDef.Erase();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Löst alle Dwf-Daten aus der Zeichung
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_tr">Referenz auf die laufende Transaktion</param>
        internal static void dtDwfLösen(this Database _db, Transaction _tr)
        {
            ObjectId dwfDictId = ObjectId.Null;
            Dictionary<ObjectId, string> DwfDefIdList = new Dictionary<ObjectId, string>();

            // Name des Dwf Eintrags
            using (DBDictionary nod = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                // Same steps as dtPdfLösen for DWF underlays: ensure the dictionary exists,
                // collect the definitions, erase all references, then remove the entries and erase
                // the definitions.
                string key = UnderlayDefinition.GetDictionaryKey(typeof(DwfDefinition));
                if (!nod.Contains(key))
                {
                    using (DBDictionary pdfDictionary = new DBDictionary())
                    {
                        nod.SetAt(key, pdfDictionary);
                        _tr.AddNewlyCreatedDBObject(pdfDictionary, true);
                    }
                }
                // Dwf Eintrag gefunden...
                dwfDictId = nod.GetAt(key);
            }

            if (dwfDictId != ObjectId.Null)
            {
                // jetzt alle DwfDefinitions (Dateinamen der Dwfs)...
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(dwfDictId, OpenMode.ForRead))
                {
                    foreach (DBDictionaryEntry entry in pdfDict)
                    {
                        // Each definition is opened with a DwfDefinition cast while being listed.
                        // An entry of any other type therefore throws here, before anything is
                        // erased.
                        using (DwfDefinition pdfRef = (DwfDefinition)_tr.GetObject(entry.Value, OpenMode.ForRead))
                            DwfDefIdList.Add(entry.Value, entry.Key);
                    }
                }
                ObjectIdCollection _objIdCol = _db.dtGetAllObjectIds(_tr, new List<Type>() { typeof(Autodesk.AutoCAD.DatabaseServices.DwfReference) });
                foreach (ObjectId _id in _objIdCol)
                {
                    using (DBObject _dbObj = _tr.GetObject(_id, OpenMode.ForWrite, false, true))
                    {
                        // erase dwf reference at first...
                        _dbObj.Erase(true);
                    }
                }
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(dwfDictId, OpenMode.ForWrite))
                {
                    foreach (string _str in DwfDefIdList.Values) { pdfDict.Remove(_str); }
                    foreach (ObjectId _fileId in DwfDefIdList.Keys)
                    {
                        using (DBObject _dbObj = _tr.GetObject(_fileId, OpenMode.ForWrite))
                        {
                            _dbObj.Erase();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Löst alle Dgn-Daten aus der Zeichung
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_tr">Referenz auf die laufende Transaktion</param>
        internal static void dtDgnLösen(this Database _db, Transaction _tr)
        {
            ObjectId dgnDictId = ObjectId.Null;
            Dictionary<ObjectId, string> DgnDefIdList = new Dictionary<ObjectId, string>();

            // Name des Dgn Eintrags
            using (DBDictionary nod = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                // Same steps again for DGN underlays, keyed by the DgnDefinition dictionary key.
                string key = UnderlayDefinition.GetDictionaryKey(typeof(DgnDefinition));
                if (!nod.Contains(key))
                {
                    using (DBDictionary pdfDictionary = new DBDictionary())
                    {
                        nod.SetAt(key, pdfDictionary);
                        _tr.AddNewlyCreatedDBObject(pdfDictionary, true);
                    }
                }
                // Dgn Eintrag gefunden...
                dgnDictId = nod.GetAt(key);
            }
            if (dgnDictId != ObjectId.Null)
            {
                // jetzt alle DgnDefinitions (Dateinamen der Dgns)...
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(dgnDictId, OpenMode.ForRead))
                {
                    foreach (DBDictionaryEntry entry in pdfDict) { DgnDefIdList.Add(entry.Value, entry.Key); }
                }

                ObjectIdCollection _objIdCol = _db.dtGetAllObjectIds(_tr, new List<Type>() { typeof(DgnReference) });
                foreach (ObjectId _id in _objIdCol)
                {
                    using (DBObject _dbObj = _tr.GetObject(_id, OpenMode.ForWrite, false, true))
                    {
                        // erase dgn reference at first...
                        _dbObj.Erase(true);

                    }
                }
                using (DBDictionary pdfDict = (DBDictionary)_tr.GetObject(dgnDictId, OpenMode.ForWrite))
                {
                    foreach (string _str in DgnDefIdList.Values) { pdfDict.Remove(_str); }
                    foreach (ObjectId _fileId in DgnDefIdList.Keys)
                    {
                        using (DBObject _dbObj = _tr.GetObject(_fileId, OpenMode.ForWrite))
                        {
                            _dbObj.Erase();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Löst alle Referenzen aus der aktellen Zeichung
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_tr">Referenz auf die laufende Transaktion</param>
        internal static void dtLöseAllRefs(this Database _db, Transaction _tr)
        {
            // The underlay and image detaching runs within the caller's transaction. The xref
            // detach that follows uses no transaction.
            _db.dtPdfLösen(_tr);
            _db.dtDwfLösen(_tr);
            _db.dtImageLösen(_tr);
            _db.dtDgnLösen(_tr);
            _db.dtXrefLösen();
        }

        /// <summary>
        /// Gibt eine Liste der vorhandenen in der Zeichnung 
        /// vorhanden DB-Dictionary zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_tr">Referenz auf die laufende Transaktion</param>
        /// <returns></returns>
        internal static List<ObjectId> dtGetDBDictionaries(this Database _db, Transaction _tr)
        {
            // Returns the ids of all top-level entries in the named objects dictionary, in the
            // order they are enumerated.
            List<ObjectId> _RetList = new List<ObjectId>();
            using (DBDictionary _AcadDict = (DBDictionary)_tr.GetObject(
                _db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                foreach (DBDictionaryEntry _AcadDictEntry in _AcadDict)
                {
                    _RetList.Add(_AcadDictEntry.Value);
                }
                _AcadDict.Close();
            }
            return _RetList;
        }

        /// <summary>
        /// Gibt den Wert des angegebenen DBDictionaries zurück
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_tr">Referenz auf die laufende Transaktion</param>
        /// <param name="_Key">gesuchter DB-Schlüssel</param>
        /// <returns></returns>
        internal static ObjectId dtGetDBDictionary(this Database _db, Transaction _tr, string _Key)
        {
            // The key search ignores case. If no key matches, ObjectId.Null is returned, and if
            // several match, the last one wins.
            ObjectId _objId = ObjectId.Null;
            using (DBDictionary _AcadDict = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                foreach (DBDictionaryEntry _AcadDictEntry in _AcadDict)
                {
                    if (_AcadDictEntry.Key.ToUpper() == _Key.ToUpper()) { _objId = _AcadDictEntry.Value; }
                }
                _AcadDict.Close();
            }
            return _objId;
        }

        /// <summary>
        /// Blendet ein angegebenes Layout in die Zeichnung ein. Aktiviert dieses jedoch nicht
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_LayoutName">Name des einzublendenden Layouts</param>
        internal static void dtSetLayoutToCurrent(this Database _db, string _LayoutName)
        {
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // Setting CTAB switches the current layout by name. The transaction only wraps the
                // call.
                AcAp.SetSystemVariable("CTAB", _LayoutName);
                _tr.Commit();
            }
        }

        /// <summary>
        /// Blendet ein angegebenes (in der entsprechenden Database enthaltene) Layout in die Zeichnung ein. Aktiviert dieses jedoch nicht.
        /// </summary>
        /// <param name="_db">Referenz auf die Zeichnung</param>
        /// <param name="_LayoutId">ObjektId des Einzublendenden Layouts</param>
        /// <param name="_IdIsBlocktableRecordId">Boolean ob die Übergebene ObjektId eine BlocktableRecourdId ist</param>
        internal static void dtSetLayoutToCurrent(this Database _db, ObjectId _LayoutId, bool _IdIsBlocktableRecordId)
        {
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                ObjectId _Layout = _LayoutId;
                // If a block table record id is passed, its LayoutId is followed to the Layout
                // object, because CTAB needs the layout name.
                if (_IdIsBlocktableRecordId)
                {
                    BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_LayoutId, OpenMode.ForRead);
                    _Layout = _btr.LayoutId;
                    _btr.Close();
                }
                Layout _lay = (Layout)_tr.GetObject(_Layout, OpenMode.ForRead);
                string _LayoutName = _lay.LayoutName;
                _lay.Close();

                AcAp.SetSystemVariable("CTAB", _LayoutName);
                _tr.Commit();
            }
        }

        #endregion scratch etc.

        #region Zusammenfassen von Funktionen

        /// <summary>
        /// Schreibt Zeichnnungseigenschaften (extendedProperties)
        /// </summary>
        /// <param name="_db">referenz auf die Zeichnung</param>
        /// <param name="_PropertyName">Name der Eigenschaft</param>
        /// <param name="_PropertyValue">Wert der Eigenschaft</param>
        /// <param name="_Overwrite">Bestehender Wert wird überschrieben</param>
        internal static void dtSetDwgProperty(this Database _db, string _PropertyName, string _PropertyValue, bool _Overwrite)
        {
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                // Writes one custom drawing property through DrawingProperties. The overload below
                // writes a list in one transaction.
                global::AcObjectExtensions.DrawingProperties.dtSetCostumProperties(_db, _PropertyName, _PropertyValue, _Overwrite);
                _tr.Commit();
            }
        }

        /// <summary>
        /// Schreibt Zeichnnungseigenschaften (extendedProperties)
        /// </summary>
        /// <param name="_db">referenz auf die Zeichnung</param>
        /// <param name="_Properties">Liste der Eigenschaften und der Werte als KeyValuePair</param>
        /// <param name="_Overwrite">Bestehender Wert wird überschrieben</param>
        internal static void dtSetDwgProperties(this Database _db, List<KeyValuePair<string,string>> _Properties, bool _Overwrite)
        {
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                foreach (KeyValuePair<string,string> _item in _Properties)
                {
                global::AcObjectExtensions.DrawingProperties.dtSetCostumProperties(_db, _item.Key, _item.Value, _Overwrite);
                }
                _tr.Commit();
            }
        }

        /// <summary>
        /// Gibt die Blöcke mit dem Angegebenen Attribut zurück
        /// </summary>
        /// <param name="_db">Die aktuelle Database</param>
        /// <param name="_Attribute">Das gesuchte Attribut</param>
        /// <returns></returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute)
        {
            List<string> _atrlist = new List<string>();
            // Wraps the single tag in a list for the AND variant. With one tag, AND and OR give
            // the same result.
            _atrlist.Add(_Attribute);
            return dtGetBlocksWithAttribute(_db, _atrlist);
        }

        /// <summary>
        /// Gibt die Blöcke mit dem Angegebenen Attribut zurück
        /// </summary>
        /// <param name="_db">Die aktuelle Database</param>
        /// <param name="_Attribute">Das gesuchte Attribut</param>
        /// <param name="_MustHaveAll">Es müssen alle Attribute vorhanden sein</param>
        /// <returns></returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute, bool _MustHaveAll)
        {
            List<string> _atrlist = new List<string>();
            _atrlist.Add(_Attribute);
            return dtGetBlocksWithAttribute(_db, _atrlist, _MustHaveAll);
        }

        /// <summary>
        /// Gibt die Blöcke mit den angegebenen Attributen zurück
        /// </summary>
        /// <param name="_db">Die aktuelle Database</param>
        /// <param name="_Attributes">Eine Liste der gesuchten Attribute</param>
        /// <returns></returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes)
        {
            // One flag per requested tag, keyed in upper case. Two entries that differ only in
            // case, such as "pos" and "POS", make Add throw.
            Dictionary<string, bool> _atrlist = new Dictionary<string, bool>();
            foreach (string _atr in _Attributes)
            {
                _atrlist.Add(_atr.ToUpper(), false);
            }
            List<string> _Blocks = new List<string>();

            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId _id in _db.dtGetBlockTableRecords(_tr, true))
                {
                    BlockTableRecord _btr =
                        (BlockTableRecord)_tr.GetObject(_id, OpenMode.ForRead);
                    string _name = _btr.Name;
                    foreach (ObjectId _attrdefid in _btr)
                    {
                        Entity _atrt = (Entity)_tr.GetObject(_attrdefid, OpenMode.ForRead);
                        // Only entities whose type is exactly AttributeDefinition are checked. An
                        // exact tag match sets its flag directly.
                        if (_atrt.GetType() == typeof(AttributeDefinition))
                        {
                            if (_atrlist.ContainsKey(((AttributeDefinition)_atrt).Tag.ToUpper()))
                            { _atrlist[((AttributeDefinition)_atrt).Tag.ToUpper()] = true; }
                            else
                            {
                                // A tag that is not in the list is tested against entries ending
                                // in "*". Example: "POS*" gives the prefix "POS", which matches a
                                // tag POS1 and marks "POS*" as found.
                                foreach (string _Str in _Attributes)
                                {
                                    string _temp = _Str.Substring(0, _Str.Length - 1);
                                    if (_Str.EndsWith("*") &&
                                        ((AttributeDefinition)_atrt).Tag.ToUpper().StartsWith(_temp.ToUpper()))
                                    {
                                        _atrlist[_Str.ToUpper()] = true;
                                    }
                                }
                            }
                        }
                        _atrt.Close();
                    }
                    _btr.Close();
                    bool _atrOK = true;
                    // A block qualifies only when every requested flag is set. Each flag is reset
                    // afterwards, so the next block starts fresh.
                    foreach (string _Attribute in _Attributes)
                    {
                        if (!_atrlist[_Attribute.ToUpper()])
                        {
                            _atrOK = false;
                        }
                        _atrlist[_Attribute.ToUpper()] = false;
                    }
                    if (_atrOK) { _Blocks.Add(_name); }
                }
                _tr.Commit();
            }
            return _Blocks;
        }

        /// <summary>
        /// Gibt die Blöcke mit den angegebenen Attributen zurück
        /// </summary>
        /// <param name="_db">Die aktuelle Database</param>
        /// <param name="_Attributes">Eine Liste der gesuchten Attribute</param>
        /// <param name="_MustHaveAll">Es müssen alle Attribute vorhanden sein</param>
        /// <returns></returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes, bool _MustHaveAll)
        {
            // With _MustHaveAll the AND variant is used. Otherwise a block qualifies if any one of
            // the listed tags, or a tag matching an entry ending in '*', is present.
            if (_MustHaveAll) { return dtGetBlocksWithAttribute(_db, _Attributes); }
            Dictionary<string, bool> _atrlist = new Dictionary<string, bool>();
            foreach (string _atr in _Attributes)
            {
                _atrlist.Add(_atr.ToUpper(), false);
            }
            List<string> _Blocks = new List<string>();

            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId _id in _db.dtGetBlockTableRecords(_tr, true))
                {
                    BlockTableRecord _btr =
                        (BlockTableRecord)_tr.GetObject(_id, OpenMode.ForRead);
                    string _name = _btr.Name;
                    foreach (ObjectId _attrdefid in _btr)
                    {
                        Entity _atrt = (Entity)_tr.GetObject(_attrdefid, OpenMode.ForRead);
                        if (_atrt.GetType() == typeof(AttributeDefinition))
                        {
                            // In the OR variant every entry is tested against the tag. Exact and
                            // wildcard matches both mark that entry.
                            foreach (string _Str in _Attributes)
                            {
                                if (_Str.ToUpper() == ((AttributeDefinition)_atrt).Tag.ToUpper() || (_Str.EndsWith("*") &&
                                    ((AttributeDefinition)_atrt).Tag.ToUpper().StartsWith(_Str.Substring(0, _Str.Length - 1).ToUpper())))
                                { _atrlist[_Str.ToUpper()] = true; }
                            }
                        }
                        _atrt.Close();
                    }
                    _btr.Close();
                    // A block qualifies when at least one flag is set. Example: tags
                    // ["NAME","POS*"] and a block holding only POS2 is included.
                    bool _atrOK = false;
                    foreach (string _Attribute in _Attributes)
                    {
                        if (_atrlist[_Attribute.ToUpper()])
                        {
                            _atrOK = true;
                        }
                        _atrlist[_Attribute.ToUpper()] = false;
                    }
                    if (_atrOK) { _Blocks.Add(_name); }
                }
                _tr.Commit();
            }
            return _Blocks;
        }

        /// <summary>
        /// Gibt den Blocktableeintrag zurück der zur Zeit eingestellt ist
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_om"></param>
        /// <returns></returns>
        internal static BlockTableRecord dtGetCurrentSpace(this Database _db, OpenMode _om)
        {
            BlockTable _bt = null;
            BlockTableRecord _ms = null;

            try
            {
                ObjectId idBT = _db.BlockTableId;
                // Uses Open/Close instead of a transaction. The returned record stays open in mode
                // _om, and the caller must close it.
                _bt = (BlockTable)idBT.Open(OpenMode.ForRead);

                // TileMode true means model space is active, so the model space record is
                // returned. Otherwise the paper space record is returned.
                if (_db.TileMode == true)
                {
                    ObjectId _ModelSpaceId = _bt[BlockTableRecord.ModelSpace];
                    _ms = (BlockTableRecord)_ModelSpaceId.Open(_om);
                }
                else
                {
                    _ms = (BlockTableRecord)_bt[BlockTableRecord.PaperSpace].Open(_om);
                }

            }
            catch { }
            finally
            {
                if (_bt != null) { _bt.Close(); }
            }
            // Any exception leaves _ms null, so null is returned. The block table is closed in the
            // finally block in either case.
            return _ms;
        }

        /// <summary>
        /// <para>Prüft ob entsprechender Block exitiert</para>
        /// </summary>
        /// <param name="_db">referenz auf die Database</param>
        /// <param name="_ed">Referenz auf die Autocad-Zeichnung</param>
        /// <param name="Blockname">Blockname der Gefördert wird</param>
        /// <param name="_showMessage">Between Message Exist Yes/No</param>
        /// <returns></returns>
        internal static bool dtBlockExist(this Database _db, Editor _ed, string Blockname, bool _showMessage)
        {
            // Looks up the block name in the block table. With _showMessage the result is printed.
            // Example: a missing block "Tuer" prints the message Block "Tuer"  NICHT gefunden.
            string _strMessage = "\nBlock \"" + Blockname + "\" ";

            bool _result = false;
            BlockTable _blkTbl = null;
            try
            {
                _blkTbl = (BlockTable)_db.BlockTableId.Open(OpenMode.ForRead);
                // The indexer throws for an unknown name. The empty catch leaves _result false,
                // and the finally block still closes the table.
                ObjectId _blkId = _blkTbl[Blockname];
                if (!_blkId.IsNull)
                {
                    _result = true;
                }
            }
            catch { }
            finally
            {
                if (_blkTbl != null) { _blkTbl.Close(); }
            }
            if (!_result) { _strMessage += " NICHT "; }
            _strMessage += "gefunden.";
            if (_showMessage) { _ed.WriteMessage(_strMessage); }
            return _result;
        }

        #endregion Zusammenfassen von Funktionen

        #endregion Functions

        #endregion Database
    }
}
