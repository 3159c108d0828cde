using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = System.Exception;

namespace AcObjectExtensions
{
    static class _Database
    {
        internal static ObjectIdCollection dtGetAllBlockTableRecordsAndLayouts(this Database _db, Transaction _tr)
        {
            ObjectIdCollection idsBlockTableRecords = dtGetBlockTableRecords(_db, _tr, true);
            BlockTableRecord mSp = dtGetModelSpace(_db, _tr);
            // Model space and the layout blocks are added only if they are not already present, so
            // every id appears once.
            if (!idsBlockTableRecords.Contains(mSp.ObjectId))
                idsBlockTableRecords.Add(mSp.ObjectId);
            mSp.Close();
            foreach (ObjectId oid in _db.dtGetLayoutsBlockTableRecords(_tr))
            {
                if (!idsBlockTableRecords.Contains(oid))
                    idsBlockTableRecords.Add(oid);
            }
            return idsBlockTableRecords;
        }

        internal static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr)
        {
            return _db.dtGetAllObjectIds(_tr, new List<Type>());
        }
        internal static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr, List<Type> _ofTypeList)
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            foreach (ObjectId idBtr in _db.dtGetAllBlockTableRecordsAndLayouts(_tr))
            {
                BlockTableRecord br = (BlockTableRecord)_tr.GetObject(idBtr, OpenMode.ForRead);
                foreach (ObjectId id in br)
                {
                    DBObject obj = _tr.GetObject(id, OpenMode.ForRead);
                    // The type check uses the exact runtime type, so derived types match only if
                    // they are listed themselves.
                    if (_ofTypeList.Count == 0 || _ofTypeList.Contains(obj.GetType()))
                        ids.Add(id);
                    // Only exact BlockReference objects have their attribute ids collected.
                    // Derived types such as MInsertBlock do not.
                    if (obj.GetType() == typeof(BlockReference))
                    {
                        // Attribute ids are added when no filter is given or when
                        // AttributeReference is part of the filter. They follow the ids of their
                        // owning references.
                        if (_ofTypeList.Count == 0 || _ofTypeList.Contains(typeof(AttributeReference)))
                        {
                            AttributeCollection attCol = ((BlockReference)obj).AttributeCollection;
                            if (attCol != null && attCol.Count > 0)
                            {
                                foreach (ObjectId idAtt in attCol)
                                {
                                    Entity att = (Entity)_tr.GetObject(idAtt, OpenMode.ForRead);
                                    ids.Add(idAtt);
                                    att.Close();
                                }
                            }
                        }
                    }
                    obj.Close();
                }
                br.Close();
            }
            return ids;
        }

        /// <summary>
        /// Gibt die Model_Space BlockTableRecord zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Die Model_Space BlockTableRecord.</returns>
        internal static BlockTableRecord dtGetModelSpace(this Database _db, Transaction _tr)
        {
            return _db.dtGetBlockTableRecord(_tr, BlockTableRecord.ModelSpace);
        }
        /// <summary>
        /// Gibt die derzeitige BlockTableRecord zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Die aktuelle BlockTableRecord.</returns>
        internal static BlockTableRecord dtGetCurrentSpace(this Database _db, Transaction _tr)
        {
            // A database can report no current space until a tab has been activated. Switching
            // CTAB to "Model" and back to the saved tab establishes it, and the user ends up on
            // the same tab as before. This path needs an active document, because it goes through
            // Application system variables.
            if (_db.CurrentSpaceId == ObjectId.Null)
            {
                string act = (string)Application.GetSystemVariable("CTAB");
                Application.SetSystemVariable("CTAB", "Model");
                Application.SetSystemVariable("CTAB", act);
            }

            // The current space is opened for write inside the caller's transaction. The caller
            // does not need to upgrade it before appending entities.
            return (BlockTableRecord)_tr.GetObject(_db.CurrentSpaceId, OpenMode.ForWrite);
        }
        /// <summary>
        /// Gibt die angegebene SymbolTable anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_SymbolTableName">Name der SymbolTable (Layer, Block, Style, Ltyp, AppId, DimStyle, Viewport, View, USC).</param>
        /// <returns>Gibt die Symboltabelle anhand des Namens zurück, null wenn sie nicht gefunden wurde.</returns>
        internal static SymbolTable dtGetTable(this Database _db, Transaction _tr, string _SymbolTableName)
        {
            SymbolTable acSymTbl = null;

            // The names are compared without regard to case. Linetypes use "LTYP". A name not
            // listed returns null.
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
                        break;
                    }
                case "BLOCK":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                        break;
                    }
                case "STYLE":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.TextStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "LTYP":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead);
                        break;
                    }
                case "APPID":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                        break;
                    }
                case "DIMSTYLE":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.DimStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEWPORT":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.ViewportTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEW":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.ViewTableId, OpenMode.ForRead);
                        break;
                    }
                case "UCS":
                    {
                        acSymTbl = (SymbolTable)_tr.GetObject(_db.UcsTableId, OpenMode.ForRead);
                        break;
                    }
            }

            return acSymTbl;

        }
        /// <summary>
        /// Erstellt eine neue BlockTableRecord mit dem angegebenen Namen und gibt ihre ObjektId zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_BlockName">Name der BlockTableRecord.</param>
        /// <returns>ObjectId der neuen BlockTableRecord.</returns>
        internal static ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName)
        {
            BlockTable acBlkTbl  = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            // create a new block table record
            BlockTableRecord acBlkTblRec = new BlockTableRecord();
            acBlkTblRec.Name = _BlockName;
            // add the new block table record
            ObjectId idBlock  = acBlkTbl.Add(acBlkTblRec);
            acBlkTblRec.Close();
            acBlkTbl.Close();

            return idBlock;

        }
        /// <summary>
        /// Erstellt einen neuen Block und gibt seine ObjektId zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_ToAddEntities">Die hinzuzufügenden Objekte.</param>
        /// <param name="_BasePoint">Der Basispunkt der Referenz.</param>
        /// <returns>Die ObjektId der neuen Blockdefinition.</returns>
        /// <param name="_BlockName">Name der neuen BlockTableRecord.</param>
        internal static ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            BlockTable acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            // create a new block table record
            BlockTableRecord acBlkTblRec = new BlockTableRecord();
            acBlkTblRec.Name = _BlockName;

            // WorldToPlane with a plane through the base point shifts the entities so that the
            // base point becomes the block origin. For example, with base (10,5,0), a point at
            // (12,5,0) ends up at (2,0,0).
            Plane plane = new Plane(_BasePoint, Vector3d.ZAxis);
            Matrix3d mat = Matrix3d.WorldToPlane(plane);
            ObjectId idBlock = acBlkTbl.Add(acBlkTblRec);
            // Any entity whose transform or append throws is skipped without a message. The block
            // is created even if every entity fails.
            foreach (Entity ent in _ToAddEntities)
            {
                try
                {
                    ent.TransformBy(mat);
                    acBlkTblRec.dtAppendEntity(_tr, ent);                    
                    ent.Close();
                }
                catch { }
            }
            acBlkTblRec.Close();
            acBlkTbl.Close();

            return idBlock;

        }
        /// <summary>
        /// Erstellt einen anonymen Block anhand des Kennbuchtabens und gibt seine Id zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_KennBuchstabe">Ein Großbuchstabe für die Blockhandler (0-Z)</param>
        /// <returns>Die ObjektId der neuen Blockdefinition.</returns>
        internal static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe)
        {
            BlockTable acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            // create a new block table record
            BlockTableRecord acBlkTblRec = new BlockTableRecord();
            // The leading "*" makes the name anonymous. For example, "U" gives "*U".
            acBlkTblRec.Name = "*" + _KennBuchstabe;
            // add the new block table record
            ObjectId idBlock = acBlkTbl.Add(acBlkTblRec);
            acBlkTblRec.Close();
            acBlkTbl.Close();

            return idBlock;

        }
        /// <summary>
        /// Erstellt einen anonymen Block anhand des Kennbuchtabens und des übergebenen Entities und gibt seine Id zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_KennBuchstabe">Ein Großbuchstabe für die Blockhandler (0-Z)</param>
        /// <param name="_ToAddEntities">Die hinzuzufügenden Objekte.</param>
        /// <param name="_BasePoint">Der Basispunkt der Referenz.</param>
        /// <returns>Die ObjektId der neuen Blockdefinition.</returns>
        internal static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            BlockTable acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            // create a new block table record
            BlockTableRecord acBlkTblRec = new BlockTableRecord();
            acBlkTblRec.Name = "*" + _KennBuchstabe;
            // As in dtAddNamedBlock, the base point becomes the block origin.
            Plane plane = new Plane(_BasePoint, Vector3d.ZAxis);
            Matrix3d mat = Matrix3d.WorldToPlane(plane);
            ObjectId idBlock = acBlkTbl.Add(acBlkTblRec);

            // Entities that fail to transform or append are skipped silently.
            foreach (Entity ent in _ToAddEntities)
            {
                try
                {
                    ent.TransformBy(mat);
                    acBlkTblRec.dtAppendEntity(_tr, ent);
                    ent.Close();
                }
                catch { }
            }
            acBlkTblRec.Close();
            acBlkTbl.Close();

            return idBlock;

        }
        /// <summary>
        /// Gibt die XRef BlockTableRecords als ObjectIdCollection zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Die XRef BlockTableRecords als ObjectIdCollection.</returns>
        internal static ObjectIdCollection dtGetXrefs(this Database _db, Transaction _tr)
        {
            BlockTable acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection ids = acBlkTbl.dtGetXrefs(_tr);
            // Block_Table wieder schließen
            acBlkTbl.Close();

            return ids;
        }
        /// <summary>
        /// Gibt eine Liste der Layout BlockTableRecords zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Eine Liste der Layout BlockTableRecords.</returns>
        internal static ObjectIdCollection dtGetLayoutsBlockTableRecords(this Database _db, Transaction _tr)
        {
            BlockTable acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection ids = acBlkTbl.dtGetLayouts(_tr);
            // Block_Table wieder schließen
            acBlkTbl.Close();

            return ids;
        }
        /// <summary>
        /// Gibt die BlockTableRecords als ObjectIdCollection zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_IncludeAnonym">Anonyme Blöcke mit inkludieren</param>
        /// <returns>Die BlockTableRecords als ObjectIdCollection.</returns>
        internal static ObjectIdCollection dtGetBlockTableRecords(this Database _db, Transaction _tr, bool _IncludeAnonym)
        {
            BlockTable acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection ids = acBlkTbl.dtGetBlocks(_tr, _IncludeAnonym);
            // Block_Table wieder schließen
            acBlkTbl.Close();

            return ids;
        }
        /// <summary>
        /// Gibt die Blocknamen als List<string> zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_IncludeAnonym">Anonyme Blöcke mit inkludieren</param>
        /// <returns>Die Blocknamen als List<string>.</returns>
        internal static List<string> dtGetBlockNames(this Database _db, Transaction _tr, bool _IncludeAnonym)
        {
            BlockTable acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            List<string> names = acBlkTbl.dtGetBlockNames(_tr, _IncludeAnonym);
            // Block_Table wieder schließen
            acBlkTbl.Close();

            return names;
        }
        /// <summary>
        /// Gibt die angegebene BlockTableRecord Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name der Blocktalble Definition ohne Xref-Nennung</param>
        /// <returns>Gibt die BlockTableRardm anhand des Namens zurück, null wenn nicht gefunden wurde.</returns>
        internal static BlockTableRecord dtGetBlockTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            return (BlockTableRecord)_db.dtGetTableRecord(_tr, "BLOCK", _Name, true);
        }
        /// <summary>
        /// Gibt die Id der angegebene BlockTableRecord Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name der Blocktalble Definition ohne Xref-Nennung</param>
        /// <returns>Gibt die Id der BlockTableRardm anhand des Namens zurück, ohne dass die BlockTableRecord geöffnet wird.</returns>
        internal static ObjectId dtGetBlockTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            return (ObjectId)_db.dtGetTableRecord(_tr, "BLOCK", _Name, false);
        }
        /// <summary>
        /// Gibt die angegebene Layer Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name des Layers ohne Xref-Nennung</param>
        /// <returns>Gibt den Layer anhand des Namens zurück, null wenn nicht gefunden wurde.</returns>
        internal static LayerTableRecord dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            return (LayerTableRecord)_db.dtGetTableRecord(_tr, "LAYER", _Name, true);
        }
        /// <summary>
        /// Gibt die Id des angegebene Layer Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name des Layers ohne Xref-Nennung</param>
        /// <returns>Gibt die Id des Layers anhand des Namens zurück, ohne dass er geöffnet wird.</returns>
        internal static ObjectId dtGetLayerTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            return (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
        }
        /// <summary>
        /// Gibt die Id des angegebene Layer Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name des Layers</param>
        /// <param name="_CreateIfDoesntExist">Wird der Layer nicht gefunden, wird er nach _True_ erstellt.</param>
        /// <returns>Gibt die Id des Layers anhand des Namens zurück, ohne dass er geöffnet wird.</returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist)
        {
            // Only the id is looked up, so an existing layer is returned without being changed.
            ObjectId layId = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            if (layId == ObjectId.Null) 
            {
                if (_CreateIfDoesntExist)
                {
                    LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord ltr = new LayerTableRecord();
                    ltr.Name = _Name;
                    lt.Add(ltr);
                    // Registering the new record with the transaction means it is removed again if
                    // the transaction is aborted.
                    _tr.AddNewlyCreatedDBObject(ltr, true);
                    layId = ltr.ObjectId;
                    ltr.Close();
                    lt.Close();
                }
            }
            return layId;
        }
        /// <summary>
        /// Gibt die Id des angegebene Layer Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name des Layers .</param>
        /// <param name="_CreateIfDoesntExist">Wird der Layer nicht gefunden, wird er nach _True_ erstellt.</param>
        /// <param name="_AcCol">Die einzustellende Farbe, falls der Layer neu erstellt wird.</param>
        /// <returns>Gibt die Id des Layers anhand des Namens zurück, ohne dass er geöffnet wird.</returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol)
        {
            ObjectId layId = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            if (layId == ObjectId.Null)
            {
                if (_CreateIfDoesntExist)
                {
                    LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord ltr = new LayerTableRecord();
                    ltr.Name = _Name;
                    ltr.Color = _AcCol;
                    lt.Add(ltr);
                    _tr.AddNewlyCreatedDBObject(ltr, true);
                    layId = ltr.ObjectId;
                    ltr.Close();
                    lt.Close();
                }
            }
            return layId;
        }
        /// <summary>
        /// Gibt die Id des angegebene Layer Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name des Layers .</param>
        /// <param name="_CreateIfDoesntExist">Wird der Layer nicht gefunden, wird er nach _True_ erstellt.</param>
        /// <param name="_AcCol">Die einzustellende Farbe, falls der Layer neu erstellt wird.</param>
        /// <param name="_LineTypeId">Die einzustellende Linientyp, falls der Layer neu erstellt wird.</param>
        /// <returns>Gibt die Id des Layers anhand des Namens zurück, ohne dass er geöffnet wird.</returns>
        internal static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol, ObjectId _LineTypeId)
        {
            // Both "*" and ":" are removed from the name for the lookup and for the new layer
            // alike. For example, "A:B*" is searched for and created as "AB". The other overloads
            // pass the name unchanged.
            ObjectId layId = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name.Replace("*", "").Replace(":", ""), false);
            if (layId == ObjectId.Null)
            {
                if (_CreateIfDoesntExist)
                {
                    LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord ltr = new LayerTableRecord();
                    ltr.Name = _Name.Replace("*", "").Replace(":", "");
                    ltr.Color = _AcCol;
                    ltr.LinetypeObjectId = _LineTypeId;
                    lt.Add(ltr);
                    _tr.AddNewlyCreatedDBObject(ltr, true);
                    layId = ltr.ObjectId;
                    ltr.Close();
                    lt.Close();
                }
            }
            return layId;
        }
        /// <summary>
        /// Gibt die angegebene TextStyleTableRecord Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name des Textstils.</param>
        /// <returns>Gibt die TextStyleTableRecord anhand des Namens zurück, null wenn nicht gefunden wurde.</returns>
        internal static TextStyleTableRecord dtGetTextStyleTableRecord(this Database _db, Transaction _tr, string _Name)
        {
            return (TextStyleTableRecord)_db.dtGetTableRecord(_tr, "STYLE", _Name, true);
        }
        /// <summary>
        /// Gibt die ObjektId der angegebene TextStyleTableRecord Anhand des Namens zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name des Textstils.</param>
        /// <returns>Gibt die ObjektId der TextStyleTableRecord anhand des Namens zurück, ObjectId.Null wenn nicht gefunden wurde.</returns>
        internal static ObjectId dtGetTextStyleTableRecordId(this Database _db, Transaction _tr, string _Name)
        {
            return (ObjectId)_db.dtGetTableRecord(_tr, "STYLE", _Name, false);
        }
        /// <summary>
        /// Gibt die angegebene TableRecord Anhand des Namens im Type des Parameter _AsObject zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_SymbolTableName">Name der SymbolTable (Layer, Block, Style, Ltyp, AppId, DimStyle, Viewport, View, USC).</param>
        /// <param name="_Name">Name der gesuchten SymbolTable</param>
        /// <param name="_AsObject">Gibt die TableRecord anhand des Namens als Objekt zurück, andernfalls als ObjectId zurück.</param>
        /// <returns>Gibt die gesuchte TableRecord anhand des Namens zurück im Type des Parameter _AsObject zurück. null wenn nicht gefunden wurde
        /// bzw. ObjectId.Null, wenn die TableRecord nicht gefunden wurde.</returns>
        internal static object dtGetTableRecord(this Database _db, Transaction _tr, string _SymbolTableName, string _Name, bool _AsObject)
        {
            SymbolTable SymTable = null;

            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
                        break;
                    }
                case "BLOCK":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                        break;
                    }
                case "STYLE":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.TextStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "LTYP":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead);
                        break;
                    }
                case "APPID":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                        break;
                    }
                case "DIMSTYLE":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.DimStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEWPORT":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.ViewportTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEW":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.ViewTableId, OpenMode.ForRead);
                        break;
                    }
                case "UCS":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.UcsTableId, OpenMode.ForRead);
                        break;
                    }
            }

            // _SymbolTableName must be one of the names handled in the switch above. Only those
            // names select a table.
            SymbolTableRecord rec = null;
            ObjectId id = ObjectId.Null;
            try
            {
                // The record is opened for write first so that callers asking for an object can
                // change it directly. If that open throws, the same lookup is repeated for read.
                // If the name is not in the table, the indexer throws in both attempts, and id
                // stays ObjectId.Null and rec stays null.
                id = SymTable[_Name];
                rec = (SymbolTableRecord)_tr.GetObject(id, OpenMode.ForWrite);
            }
            catch
            {
                try
                {
                    id = SymTable[_Name];
                    rec = (SymbolTableRecord)_tr.GetObject(id, OpenMode.ForRead);
                }
                catch
                {
                }
            }

            SymTable.Close();

            // When an object is requested, the record is returned still open within the
            // transaction, and the caller owns it from here.
            if (_AsObject)
                return rec;

            // When only the id is requested, the record opened above is closed again, so only the
            // id leaves this method.
            if (id != ObjectId.Null && rec != null)
                rec.Close();

            return id;
        }
        /// <summary>
        /// Exportiert an der Targetstelle den gewünschten Block in eine vorhandene Datei wenn sie nicht existiert, wird sie auch nicht erstellt.
        /// </summary>
        /// <param name="_TargetFileName">Dateityp .dwg</param>
        /// <param name="_BlockNameForExport">Der zu exportierende Block (als String)</param>
        internal static bool dtExportBlocks(this Database _db, Transaction _tr, string _TargetFileName, string _BlockNameForExport)
        {
            bool success = false;
            if (File.Exists(_TargetFileName))
            {
                try
                {
                    // The target must already exist, because a missing file is never created. The
                    // export runs as an import into the target database. The file is rewritten to
                    // the same path only if that import succeeded. Any exception leaves the file
                    // unchanged and returns false.
                    Database targetDb = new Database(false, false);
                    targetDb.ReadDwgFile(_TargetFileName, FileShare.ReadWrite, true, "");
                    using (Transaction targetTr = targetDb.TransactionManager.StartTransaction())
                    {
                        success = targetDb.dtImportBlocks(targetTr, _db, new List<string>(new string[] { _BlockNameForExport }));
                        targetTr.Commit();
                    }
                    if (success)
                        targetDb.SaveAs(_TargetFileName, DwgVersion.Current);

                    targetDb.CloseInput(true);
                    targetDb.Dispose();
                }
                catch
                {                    
                }
            }

            return success;
        }
        /// <summary>
        /// Importiert den gewünschten Block aus einer vorhandenen Datei.
        /// </summary>
        /// <param name="_SourceFileName">Dateityp .dwg</param>
        /// <param name="_BlockNameForImport">Der zu importierende Block (als String)</param>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, string _BlockNameForImport)
        {
            return _db.dtImportBlocks(_tr, _SourceFileName, new List<string>(new string[] { _BlockNameForImport }));
        }
        /// <summary>
        /// Importiert den gewünschten Block aus einer vorhandenen Datei.
        /// </summary>
        /// <param name="_SourceFileName">Dateityp .dwg</param>
        /// <param name="_BlockNamesForImport">Die zu importierenden Blöcke als List<string>.</param>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, List<string> _BlockNamesForImport)
        {
            bool success = false;
            if (File.Exists(_SourceFileName))
            {
                // The source file must exist. If it does not, false is returned without any error.
                // The source database is released only after the clone has finished.
                Database sourceDb = new Database(true, true);
                sourceDb.ReadDwgFile(_SourceFileName, FileShare.Read, true, "");
                success = _db.dtImportBlocks(_tr, sourceDb, _BlockNamesForImport);
                sourceDb.CloseInput(true);
                sourceDb.Dispose();
            }

            return success;
        }
        /// <summary>
        /// Importiert alle Blöcke aus einer vorhandenen Datei.
        /// </summary>
        /// <param name="_SourceFileName">Dateityp .dwg</param>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName)
        {
            bool success = false;
            if (File.Exists(_SourceFileName))
            {
                Database sourceDb = new Database(true, true);
                sourceDb.ReadDwgFile(_SourceFileName, FileShare.Read, true, "");
                success = _db.dtImportBlocks(_tr, sourceDb, new List<string>());
                sourceDb.CloseInput(true);
                sourceDb.Dispose();
            }

            return success;
        }
        /// <summary>
        /// Importiert den gewünschten Block aus einer vorhandenen Datei.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_sourceDb">Die Db der Importdatei, die geöffnet werden muss.</param>
        /// <param name="_BlockNamesForImport">Die zu importierenden Blöcke als List<string>.</param>
        internal static bool dtImportBlocks(this Database _db, Transaction _tr, Database _sourceDb, List<string> _BlockNamesForImport)
        {
            // An empty name list means "import all". Anonymous, proxy, erased, xref, overlay and
            // layout records are left out in that case. A name listed explicitly is imported even
            // if it has one of those flags. Names are compared without regard to case.
            bool allBlocks = _BlockNamesForImport.Count == 0;
            bool result = false;
            List<string> ToImportBlockNamesUpperCase = new List<string>();
            foreach (string blockName in _BlockNamesForImport)
                ToImportBlockNamesUpperCase.Add(blockName.ToUpper());

            try
            {
                ObjectIdCollection ids = new ObjectIdCollection();
                using (Transaction tr = _sourceDb.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)tr.GetObject(_sourceDb.BlockTableId, OpenMode.ForRead, false);
                    foreach (ObjectId btrId in bt)
                    {
                        BlockTableRecord btr = (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead, false);
                        if (ToImportBlockNamesUpperCase.Contains(btr.Name.ToUpper()))
                            ids.Add(btrId);
                        else if (allBlocks && !btr.IsAnonymous && !btr.IsAProxy && !btr.IsErased && !btr.IsFromExternalReference &&
                                !btr.IsFromOverlayReference && !btr.IsLayout)
                            ids.Add(btrId);
                        btr.Close();
                    }
                    bt.Close();
                    if (ids.Count > 0)
                    {
                        IdMapping mapping = new IdMapping();
                        // DuplicateRecordCloning.Replace overwrites a target block definition of
                        // the same name with the source version. Existing references then show the
                        // imported geometry.
                        _sourceDb.WblockCloneObjects(ids, _db.BlockTableId, mapping, DuplicateRecordCloning.Replace, false);
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            { AcMain.ErrorHandler.PrintError(new Exception("\nBeim Import ist ein Fehler aufgetreten (" + ex.Message + ")")); }
            return result;
        }

        internal static bool dtImportSymbols(this Database _db, string _SourceFileName, string _SymTableClassName, List<string> _SymbolNamesForImport)
        {
            bool result = false;
            if (File.Exists(_SourceFileName))
            {
                Database sourceDb = new Database(true, true);
                sourceDb.ReadDwgFile(_SourceFileName, FileShare.Read, true, "");
                result = _db.dtImportSymbols(sourceDb, _SymTableClassName, _SymbolNamesForImport);
                sourceDb.CloseInput(true);
                sourceDb.Dispose();
            }

            return result;
        }

        internal static bool dtImportSymbols(this Database _db, Database _sourceDb, string _SymTableClassName, List<string> _SymbolNamesForImport)
        {
            bool result = false;
            // The table class name may be given without the suffix. For example, "Layer" becomes
            // "LayerTable". This is the form GetSymbolTableByClassName compares against.
            if (!_SymTableClassName.ToUpper().EndsWith("TABLE"))
                _SymTableClassName += "Table";

            List<string> toImportNamesUpperCase = new List<string>();
            foreach (string blockName in _SymbolNamesForImport)
                toImportNamesUpperCase.Add(blockName.ToUpper());

            try
            {
                ObjectIdCollection ids = new ObjectIdCollection();

                ObjectId idTableSource = _sourceDb.GetSymbolTableByClassName(_SymTableClassName);
                ObjectId idTableTarget = _db.GetSymbolTableByClassName(_SymTableClassName);


                using (Transaction srcTr = _sourceDb.TransactionManager.StartTransaction())
                {
                    SymbolTable srcTable = (SymbolTable)srcTr.GetObject(idTableSource, OpenMode.ForRead, false);
                    foreach (ObjectId srcId in srcTable)
                    {
                        SymbolTableRecord srcTblRec = (SymbolTableRecord)srcTr.GetObject(srcId, OpenMode.ForRead, false);
                        if (toImportNamesUpperCase.Contains(srcTblRec.Name.ToUpper()))
                            ids.Add(srcId);
                        srcTblRec.Close();
                    }
                    srcTable.Close();
                }
                if (ids.Count > 0)
                {
                    IdMapping mapping = new IdMapping();
                    // Replace overwrites records of the same name in the target. If that clone
                    // throws, it is retried with Ignore, which keeps the target's existing records
                    // and adds only the missing ones. Both outcomes report true.
                    try
                    {
                        _sourceDb.WblockCloneObjects(ids, idTableTarget, mapping, DuplicateRecordCloning.Replace, false);
                        result = true;
                    }
                    catch
                    {
                        _sourceDb.WblockCloneObjects(ids, idTableTarget, mapping, DuplicateRecordCloning.Ignore, false);
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            { AcMain.ErrorHandler.PrintError(new Exception("\nBeim Import ist ein Fehler aufgetreten (" + ex.Message + ")")); }

            return result;
        }

        internal static ObjectId GetSymbolTableByClassName(this Database _cdb, string _SymTableClassName)
        {
            ObjectId objIdResult = ObjectId.Null;

            // The symbol table is found by reading every public ObjectId property of Database
            // through reflection. Getters that throw are skipped, as are null ids.
            PropertyInfo[] props = typeof(Database).GetProperties();

            ObjectIdCollection ids = new ObjectIdCollection();

            foreach (PropertyInfo prop in props)
            {
                if (prop.PropertyType == typeof(ObjectId))
                {
                    try
                    {
                        ObjectId id = (ObjectId)prop.GetValue(_cdb, null);
                        if (id != ObjectId.Null)
                            ids.Add(id);
                    }
                    catch { }
                }
            }

            // The transaction is only used for reading and is never committed. Disposing it rolls
            // back, which changes nothing here.
            using (Transaction tr = _cdb.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in ids)
                {
                    try
                    {
                        SymbolTable table = tr.GetObject(id, OpenMode.ForRead) as SymbolTable;
                        if (table != null)
                        {
                            // The comparison is against the runtime type name and ignores case.
                            // For example, "LAYERTABLE" matches LayerTable. If the name matches no
                            // table, ObjectId.Null is returned.
                            if (table.GetType().Name.ToUpper() == _SymTableClassName.ToUpper())
                            {
                                objIdResult = id;
                                table.Close();
                            }
                        }
                    }
                    catch { }
                }
            }
            return objIdResult;
        }

        /// <summary>
        /// Importiert den DWG-Block und gibt je nach Erfolg True oder False zurück
        /// </summary>
        /// <param name="_Blockdatei">Dateityp .dwg</param>
        /// <param name="_BtrId">die BlockTableRecord Id der importierten Blockdefinition.</param>
        internal static bool dtImportBlockDWG(this Database _db, Transaction _tr, string _Blockdatei, out ObjectId _BtrId)
        {
            _BtrId = ObjectId.Null;
            bool ret = false;
            // der Name des Block fest der Dateiname ohne Endung
            FileInfo block = new FileInfo(_Blockdatei);
            // The block name is the file name with its last four characters removed, so a
            // four-character extension is expected. For example, "Door.dwg" becomes "Door". This
            // name is also used to look up the new definition afterwards.
            string Blockname = block.Name.Substring(0, block.Name.Length - 4);

            #region Block importieren
            if (File.Exists(_Blockdatei))
            {
                using (Database dbblock = new Database(false, true))
                {
                    try
                    {
                        // den Block in eine neue Database einlesen
                        dbblock.ReadDwgFile(_Blockdatei, System.IO.FileShare.Read, true, null);
                        // die geladene Datenbank als Symboltabelle an aktuellen DB anhaengen
                        _db.Insert(Blockname, dbblock, false);
                        ret = true;
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception es)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("006 - " + es.Message);
                    }
                }
            }
            #endregion
            // The id is looked up only after a successful insert. On failure it stays
            // ObjectId.Null.
            if (ret)
                _BtrId = _db.dtGetBlockTableRecordId(_tr, Blockname);

            return ret;
        }
        /// <summary>
        /// Importiert die angegebenen Plot-Einstellungen aus einer vorhandenen Datei.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_SourceFileName">Der Name der Quelldatei.</param>
        /// <param name="_PlotSettingsName">Name des PlotSettingsTableRecord.</param>
        internal static void dtImportPlotSettings(this Database _db, Transaction _tr, string _SourceFileName, string _PlotSettingsName)
        {
            if (File.Exists(_SourceFileName))
            {
                Database dbSource = new Database(true, true);
                dbSource.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                _db.dtImportPlotSettings(_tr, dbSource, _PlotSettingsName);
                dbSource.CloseInput(true);
                dbSource.Dispose();
            }
        }
        /// <summary>
        /// Importiert die angegebenen Plot-Einstellungen aus der Quelldatenbank.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_dbSource">Die quelldatenbank.</param>
        /// <param name="_PlottSettingsName">Name des PlotSettingsTableRecord.</param>
        internal static void dtImportPlotSettings(this Database _db, Transaction _tr, Database _dbSource, string _PlottSettingsName)
        {
            // The source transaction is not committed, since the source database is only read.
            using (Transaction tr = _dbSource.TransactionManager.StartTransaction())
            {
                ObjectIdCollection ids = new ObjectIdCollection();
                // An empty name imports nothing.
                if (_PlottSettingsName != "")
                {
                    ObjectId _PSDicID = _dbSource.PlotSettingsDictionaryId;
                    DBDictionary _acDBDic = (DBDictionary)tr.GetObject(_PSDicID, OpenMode.ForRead, false, false);
                    foreach (DBDictionaryEntry entry in _acDBDic)
                    {
                        ObjectId _PSEntryId = entry.Value;
                        PlotSettings _pSetting = (PlotSettings)_PSEntryId.Open(OpenMode.ForRead);
                        // The name is compared here with case taken into account, unlike in
                        // dtCreateNewPlotSettings.
                        if (_pSetting.PlotSettingsName == _PlottSettingsName)
                        {
                            // A new PlotSettings is filled from the source entry and added to this
                            // database. The source dictionary itself is only read.
                            PlotSettings ps2 = new PlotSettings(false);
                            ps2.CopyFrom(_pSetting);
                            ps2.AddToPlotSettingsDictionary(_db);
                            ps2.Close();
                            ids.Add(_PSEntryId);
                        }
                        _pSetting.Close();
                    }
                    _acDBDic.Close();
                }
            }
        }
        /// <summary>
        /// Gibt die Plot-Einstellungen der Zeichnung mit ihren Eigenschaften zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Gibt die Liste der möglichen Seiten als Dictionary<string, Dictionary<string, object>> zurück.</returns>
        internal static Dictionary<string, Dictionary<string, object>> dtPlotSettingsList(this Database _db, Transaction _tr)
        {
            // Drucker und Stiltabellen laden
            Helper.GetPrinters();
            Helper.GetPlotStyleSheets();
            Dictionary<string, Dictionary<string, object>> list = new Dictionary<string, Dictionary<string, object>>();

            ObjectIdCollection ids = new ObjectIdCollection();
            ObjectId _PSDicID = _db.PlotSettingsDictionaryId;
            DBDictionary _acDBDic = (DBDictionary)_tr.GetObject(_PSDicID, OpenMode.ForRead, false, false);
            foreach (DBDictionaryEntry entry in _acDBDic)
            {
                Dictionary<string, object> PlotInfo = new Dictionary<string, object>();
                ObjectId _PSEntryId = entry.Value;
                PlotSettings _pSetting = (PlotSettings)_PSEntryId.Open(OpenMode.ForRead);
                PlotInfo.Add("Druckername", _pSetting.PlotConfigurationName);
                PlotInfo.Add("Papierformat (Medium)", _pSetting.CanonicalMediaName);
                PlotInfo.Add("Name der Plotansicht (nur Plotten Ansicht)", _pSetting.PlotViewName);
                PlotInfo.Add("Name der cbt Datei", _pSetting.CurrentStyleSheet);
                PlotInfo.Add("Papierrand links", _pSetting.PlotPaperMargins.MinPoint.X);
                PlotInfo.Add("Papierrand unten", _pSetting.PlotPaperMargins.MinPoint.Y);
                PlotInfo.Add("Papierrand rechts", _pSetting.PlotPaperMargins.MaxPoint.X);
                PlotInfo.Add("Papierrand oben", _pSetting.PlotPaperMargins.MaxPoint.Y);
                PlotInfo.Add("Papierbreite", _pSetting.PlotPaperSize.X);
                PlotInfo.Add("PapierHöhe", _pSetting.PlotPaperSize.Y);
                PlotInfo.Add("Plotursprung X", _pSetting.PlotOrigin.X);
                PlotInfo.Add("Plotursprung Y", _pSetting.PlotOrigin.Y);
                PlotInfo.Add("PlotFenster links (nur Plotten Fenster)", _pSetting.PlotWindowArea.MinPoint.X);
                PlotInfo.Add("PlotFenster unten (nur Plotten Fenster)", _pSetting.PlotWindowArea.MinPoint.Y);
                PlotInfo.Add("Papiereinheiten beim Plotten", _pSetting.PlotPaperUnits);
                PlotInfo.Add("Plotdrehung (0=90, 1=180, ..)", _pSetting.PlotRotation);
                PlotInfo.Add("Plottyp (0=Ansicht,1=Extents, 2=Limits,3=View, 4=Window)", _pSetting.PlotType);
                PlotInfo.Add("Skalierung (16=1:1)", _pSetting.StdScaleType);
                PlotInfo.Add("PlotFenster rechts (nur Plotten Fenster)", _pSetting.PlotWindowArea.MaxPoint.X);
                PlotInfo.Add("PlotFenster oben (nur Plotten Fenster)", _pSetting.PlotWindowArea.MaxPoint.Y);
                
                PlotInfo.Add("Druckmasstab Zähler (Papier)", _pSetting.CustomPrintScale.Numerator);
                PlotInfo.Add("Druckmasstab Nenner (Medium)", _pSetting.CustomPrintScale.Denominator);

                list.Add(_pSetting.PlotSettingsName, PlotInfo);
                _pSetting.Close();
            }
            _acDBDic.Close();
            _acDBDic.Dispose();
            return list;
        }
        /// <summary>
        /// Erstellt eine Plotsettings Tabelle wenn sie nicht bereits vorhanden ist.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Name">Name der neuen Plotsettings.</param>
        /// <param name="_PlotModelType">Ist der Wert "Modell" (ohne Beachtung der Groß-/Kleinschreibung), wird das Plottmodell genutzt.</param>
        /// <param name="_PlotConfigurationName">Der Name des Druckers (pc3)</param>
        /// <param name="_MediaName">Das Papierformat (Media Name)</param>
        /// <param name="_PlotViewName">Die Plotansicht (falls vorhanden)</param>
        /// <param name="_cStyleSheetName">Die Plotstil Datei (cbt;ctb)</param>
        /// <param name="_Origin">Der Versatz im Zeichenbereich.</param>
        /// <param name="_WindowArea">Der Plotfensterbereich.</param>
        /// <param name="_PlotPaperUnit">Die Druckeinheit (Medium)</param>
        /// <param name="_PlotRotation">Die Rotation im Uhrzeigersinn.</param>
        /// <param name="_PlotType">Der Plottyp (Fenster, Ansicht, Extends..)</param>
        /// <param name="_StdScaleType">Die Skalierung (IstDerWert == 16 wird 1 zu 1) gedruckt</param>
        /// <param name="_CustomScale">Die benutzerdefinierter Skalierung.</param>
        /// <param name="OverwriteIfExists">Gibt an ob die Plotsettings überschrieben werden sollen wenn _Name schon vorhanden ist.</param>
        internal static void dtCreateNewPlotSettings(this Database _db, Transaction _tr, string _Name, string _PlotModelType, string _PlotConfigurationName, string _MediaName,
             string _PlotViewName, string _cStyleSheetName, Point2d _Origin, Extents2d _WindowArea, PlotPaperUnit _PlotPaperUnit, PlotRotation _PlotRotation, PlotType _PlotType, StdScaleType _StdScaleType, CustomScale _CustomScale, bool OverwriteIfExists)
        {
            ObjectId _PSDicID = _db.PlotSettingsDictionaryId;
            DBDictionary _acDBDic = (DBDictionary)_tr.GetObject(_PSDicID, OpenMode.ForRead, false, false);
            bool ALreadExists = false;
            foreach (DBDictionaryEntry entry in _acDBDic)
            {
                Dictionary<string, object> PlotInfo = new Dictionary<string, object>();
                ObjectId _PSEntryId = entry.Value;
                PlotSettings _pSetting = (PlotSettings)_PSEntryId.Open(OpenMode.ForRead);
                // Plot settings names are compared without regard to case.
                if (_Name.ToUpper() == _pSetting.PlotSettingsName.ToUpper())
                {
                    ALreadExists = true;
                    if (OverwriteIfExists)
                    {
                        // When overwriting, the existing entry is erased and removed from the
                        // dictionary. ALreadExists is then reset so that the creation branch below
                        // rebuilds it from scratch with the given values.
                        _pSetting.UpgradeOpen();
                        _pSetting.Erase();
                        _acDBDic.UpgradeOpen();
                        _acDBDic.Remove(_PSEntryId);
                        ALreadExists = false;
                    }
                    _pSetting.Close();
                    break;
                }
                _pSetting.Close();
            }
            _acDBDic.Close();
            if (!ALreadExists)
            {
                PlotSettingsValidator v = PlotSettingsValidator.Current;
                // Only the value "Modell", in any case, produces model-space plot settings. Any
                // other text produces layout plot settings.
                PlotSettings _pSetting = new PlotSettings(_PlotModelType.ToUpper() == "MODELL");
                _pSetting.PlotSettingsName = _Name;
                // The printer name is first tried as given. If the validator rejects it, it is
                // tried again with ".pc3" appended, so both "Plotter" and "Plotter.pc3" can be
                // passed.
                try { v.SetPlotConfigurationName(_pSetting, _PlotConfigurationName, _MediaName); }
                catch 
                {
                    try { v.SetPlotConfigurationName(_pSetting, _PlotConfigurationName + ".pc3", _MediaName); }
                    catch { }
                }
                // Each validator setter has its own try block. A value the device rejects leaves
                // that setting at its default, and the remaining settings are still applied.
                try { v.SetPlotViewName(_pSetting, _PlotViewName); }
                catch { }
                try { v.SetCurrentStyleSheet(_pSetting, _cStyleSheetName); }
                catch { }
                try { v.SetPlotOrigin(_pSetting, _Origin); }
                catch { }
                try { v.SetPlotWindowArea(_pSetting, _WindowArea); }
                catch { }
                try { v.SetPlotPaperUnits(_pSetting, _PlotPaperUnit); }
                catch { }
                try { v.SetPlotRotation(_pSetting, _PlotRotation); }
                catch { }
                try { v.SetPlotType(_pSetting, _PlotType); }
                catch { }
                try { v.SetStdScaleType(_pSetting, _StdScaleType); }
                catch { }

                try { v.SetCustomPrintScale(_pSetting, _CustomScale); }
                catch { }


                try 
                {
                    // The settings must be in the plot settings dictionary before RefreshLists is
                    // called. If adding fails, the object is left unadded and nothing is reported.
                    _pSetting.AddToPlotSettingsDictionary(_db);
                    v.RefreshLists(_pSetting);
                    _pSetting.Close();
                }
                catch { }
            }
            else if (OverwriteIfExists)
            {
                PlotSettings _pSetting = null;
                _acDBDic = (DBDictionary)_tr.GetObject(_PSDicID, OpenMode.ForRead, false, false);
                foreach (DBDictionaryEntry entry in _acDBDic)
                {
                    Dictionary<string, object> PlotInfo = new Dictionary<string, object>();
                    ObjectId _PSEntryId = entry.Value;
                    _pSetting = (PlotSettings)_PSEntryId.Open(OpenMode.ForWrite);
                    if (_Name.ToUpper() == _pSetting.PlotSettingsName.ToUpper())
                    {
                        ALreadExists = true;
                        break;
                    }
                    _pSetting.Close();
                }
                _acDBDic.Close();

                PlotSettingsValidator v = PlotSettingsValidator.Current;
                try { v.SetPlotConfigurationName(_pSetting, _PlotConfigurationName, _MediaName); }
                catch 
                {
                    try { v.SetPlotConfigurationName(_pSetting, _PlotConfigurationName + ".pc3", _MediaName); }
                    catch { }
                }
                try { v.SetPlotViewName(_pSetting, _PlotViewName); }
                catch { }
                try { v.SetCurrentStyleSheet(_pSetting, _cStyleSheetName); }
                catch { }
                try { v.SetPlotOrigin(_pSetting, _Origin); }
                catch { }
                try { v.SetPlotWindowArea(_pSetting, _WindowArea); }
                catch { }
                try { v.SetPlotPaperUnits(_pSetting, _PlotPaperUnit); }
                catch { }
                try { v.SetPlotRotation(_pSetting, _PlotRotation); }
                catch { }
                try { v.SetPlotType(_pSetting, _PlotType); }
                catch { }
                try { v.SetStdScaleType(_pSetting, _StdScaleType); }
                catch { }

                try { v.SetCustomPrintScale(_pSetting, _CustomScale); }
                catch { }
                try 
                {
                    v.RefreshLists(_pSetting);
                    _pSetting.Close();
                }
                catch { }

            }
        }
        /// <summary>
        /// Erstellt den Layer wenn er nicht existiert und gibt die Id des Layers zurück.
        /// </summary>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Der ObjectId des Layers</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName)
        {
            //open the Layer table for write
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId retId = lt.dtGetLayerTableRecordId(_tr, _LayerName);
            if (retId == ObjectId.Null)
            {
                LayerTableRecord ltr = new LayerTableRecord();

                // The name is validated with the vertical bar allowed. Names that fail validation
                // are still tried in this overload. If Add throws, the exception is swallowed and
                // ObjectId.Null is returned.
                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    ltr.Name = _LayerName;

                    lt.Add(ltr);
                    _tr.AddNewlyCreatedDBObject(ltr, true);
                    retId = ltr.ObjectId;
                    ltr.Close();
                }
                else
                {
                    try
                    {
                        ltr.Name = _LayerName;

                        lt.Add(ltr);
                        _tr.AddNewlyCreatedDBObject(ltr, true);
                        retId = ltr.ObjectId;
                        ltr.Close();
                    }
                    catch { }
                }
            }
            lt.Close();
            return retId;
        }
        /// <summary>
        /// Erstellt den Layer wenn er nicht existiert und gibt die Id des Layers zurück.
        /// </summary>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_PlottAble">Generiert den Layer mit der angegebenen Plotteingenschaft.</param>
        /// <returns>Der ObjectId des Layers</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, bool _PlottAble)
        {
            //open the Layer table for write
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId retId = lt.dtGetLayerTableRecordId(_tr, _LayerName);
            if (retId == ObjectId.Null)
            {
                LayerTableRecord ltr = new LayerTableRecord();

                // In this overload an invalid name means no layer is created, and ObjectId.Null is
                // returned.
                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    ltr.Name = _LayerName;
                    ltr.IsPlottable = _PlottAble;

                    lt.Add(ltr);
                    _tr.AddNewlyCreatedDBObject(ltr, true);
                    retId = ltr.ObjectId;
                    ltr.Close();
                }
            }
            lt.Close();
            return retId;
        }
        /// <summary>
        /// Erstellt den Layer wenn er nicht existiert und gibt die Id des Layers zurück.
        /// </summary>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_color">Die einzustellende Farbe.</param>
        /// <returns>Der ObjectId des Layers</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color)
        {
            //open the Layer table for write
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId retId = lt.dtGetLayerTableRecordId(_tr, _LayerName);
            if (retId == ObjectId.Null)
            {
                LayerTableRecord ltr = new LayerTableRecord();

                // As above, an invalid name leaves the result at ObjectId.Null.
                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    ltr.Name = _LayerName;
                    ltr.Color = _color;

                    lt.Add(ltr);
                    _tr.AddNewlyCreatedDBObject(ltr, true);
                    retId = ltr.ObjectId;
                    ltr.Close();
                }
            }
            lt.Close();
            return retId;
        }
        /// <summary>
        /// Erstellt den Layer wenn er nicht existiert und gibt die Id des Layers zurück.
        /// </summary>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_color">Die einzustellende Farbe.</param>
        /// <param name="_LintypeName">Der Name des Linientyps, welcher zugewiesen wird.</param>
        /// <returns>Der ObjectId des Layers</returns>
        internal static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color, string _LintypeName)
        {
            //open the Layer table for write
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId retId = lt.dtGetLayerTableRecordId(_tr, _LayerName);
            LayerTableRecord ltr = null;
            if (retId == ObjectId.Null)
            {
                ltr = new LayerTableRecord();

                ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (es == ErrorStatus.OK)
                {
                    ltr.Name = _LayerName;

                    lt.Add(ltr);
                    _tr.AddNewlyCreatedDBObject(ltr, true);
                    retId = ltr.ObjectId;
                }
            }
            else
            {
                // Unlike the other dtAddLayer overloads, this one also applies the color and
                // linetype to a layer that already exists.
                ltr = (LayerTableRecord)_tr.GetObject(retId, OpenMode.ForWrite);
            }
            if (ltr != null)
            {
                ltr.Color = _color;
                try
                {
                    try
                    {
                        LinetypeTable ltables = _tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
                        // The LinetypeTable indexer throws for a name that is not loaded. The
                        // error is printed, and the color set above is kept.
                        ltr.LinetypeObjectId = ltables[_LintypeName];
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception ex)
                    {
                        AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                    }
                    catch (Exception ex)
                    {
                        AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                    }
                }
                finally
                {
                    // The record is closed in finally so that it is released even when the
                    // linetype assignment fails.
                    ltr.Close();
                }
            }
            lt.Close();
            return retId;
        }
        /// <summary>
        /// Erstellt den Layer wenn er nicht existiert und gibt die Id des Layers zurück.
        /// </summary>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_PlottAble">Generiert den Layer mit der angegebenen Plotteingenschaft.</param>
        /// <param name="_color">Die einzustellende Farbe.</param>
        /// <param name="_LineWeightName">Die einzustellende Linienstärke.</param>
        /// <param name="_LineTypeFileName">Der Name der einzustellenden Linientyp Datei.</param>
        /// <param name="_LintypeName">Der Name des einzustellenden Linientyps.</param>
        /// <param name="_Transparenz">Die Transparenz des LayerObjekts.</param>
        /// <param name="_LayerDescription">Die Beschreibung des gewünschten Layers.</param>
        /// <param name="_incXref">Wenn true, auf Layern mit XrefPräfix wird gesucht ==> keine richtigen Einstellungen können vorgenommen werden.</param>
        /// <param name="_update">Bei true wird der (vorhandene) LayerSettings aktualisiert, bei false er wird nur hinzugefügt wenn nicht vorhanden.</param>
        /// <returns>Der ObjectId des Layers</returns>
        internal static ObjectId dtAddLayer_DB(this Database _db, Transaction _tr, bool _update, string _LayerName, bool _incXref, Color _color, bool _PlottAble, string _LineTypeFileName, string _LintypeName
                , string _LineWeightName, int _Transparenz, string _LayerDescription)
        {
            //open the Layer table for write
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId retId = lt.dtGetLayerTableRecordId(_tr, _LayerName);
            LayerTableRecord ltr = null;
            // The cases go as follows. If _update is false and the layer is missing, it is
            // created. If _update is false and the layer exists, the id is returned and nothing is
            // touched. If _update is true and the layer exists, its settings are rewritten. If
            // _update is true and the layer is missing, neither branch runs, ltr stays null, and
            // ObjectId.Null comes back without a layer being created.
            if (retId != ObjectId.Null || !_update)
            {
                if (retId == ObjectId.Null && !_update)
                {
                    ltr = new LayerTableRecord();

                    // This is the only overload that validates with the last flag set. A name that
                    // fails validation returns ObjectId.Null and creates nothing.
                    ErrorStatus es = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, true);
                    if (es == ErrorStatus.OK)
                    {
                        ltr.Name = _LayerName;
                        ltr.Description = _LayerDescription;

                        lt.Add(ltr);
                        _tr.AddNewlyCreatedDBObject(ltr, true);
                        retId = ltr.ObjectId;
                    }
                    else
                    {
                        lt.Close();
                        return ObjectId.Null;
                    }
                }
                else
                {
                    if (_update && retId != ObjectId.Null)
                        ltr = (LayerTableRecord)_tr.GetObject(retId, OpenMode.ForWrite);
                    else
                    {
                        if (ltr != null)
                        {
                            ltr.Close();
                            lt.Close();
                        }
                        return retId;
                    }

                    // Names containing "|" belong to an external reference. Unless _incXref is
                    // set, such layers are returned untouched, because settings on xref-dependent
                    // layers are not kept.
                    if (ltr.Name.Contains("|") && !_incXref)
                    {
                        if (ltr != null)
                        {
                            ltr.Close();
                            lt.Close();
                        }
                        return retId;
                    }
                }
            }
            if (ltr != null)
            {
                try
                {
                    // _Transparenz is a percentage where 0 is opaque and 100 is fully clear. The
                    // alpha byte is computed in integer arithmetic as (100 - T) * 255 / 100. For
                    // example, 30 gives 70 * 255 / 100 = 178, 0 gives 255 and 100 gives 0. A value
                    // above 100 makes the result negative, and below 0 makes it exceed 255, so
                    // Convert.ToByte throws an OverflowException. The general catch below reports
                    // it, and the layer keeps its previous transparency.
                    byte bAlpha = System.Convert.ToByte((100 - _Transparenz) * 255 / 100);
                    ltr.Transparency = new Transparency(bAlpha); ;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der Transparenz ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der Transparenz ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                try { ltr.Description = _LayerDescription; }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der Beschreibung ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der FarBeschreibung ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                try { ltr.Color = _color; }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der Farbe ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der Farbe ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }

                // Plottability is set outside any try block, so an exception here is not caught
                // within this method.
                ltr.IsPlottable = _PlottAble;
                // The text must be a LineWeight member name, such as "LineWeight025", or its
                // numeric value. Anything else is reported, and the layer keeps its current
                // lineweight.
                try { ltr.LineWeight = (LineWeight)Enum.Parse(typeof(LineWeight), _LineWeightName); }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der Linienstärke ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung der Linienstärke ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                try
                {
                    LinetypeTable ltables = _tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
                    ObjectId linTyp = ObjectId.Null;
                    try { linTyp = ltables[_LintypeName]; }
                    catch { }
                    // The linetype is loaded from the file only when it is not already in the
                    // table. FindFile resolves _LineTypeFileName through the host's search paths.
                    if (linTyp == ObjectId.Null)
                    {
                        string FileName = HostApplicationServices.Current.FindFile(_LineTypeFileName, _db, FindFileHint.Default);
                        _db.LoadLineTypeFile(_LintypeName, FileName);
                    }
                    // The table is read again after loading, so the id of the newly loaded
                    // linetype is picked up.
                    try { linTyp = ltables[_LintypeName]; }
                    catch { }
                    if (linTyp != ObjectId.Null)
                    {
                        ltr.LinetypeObjectId = linTyp;
                    }
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                catch (Exception ex)
                {
                    AcMain.ErrorHandler.PrintError(new Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
                ltr.Close();
            }
            lt.Close();
            return retId;
        }
        /// <summary>
        /// Entriegelt zuvor verriegelte Layer und gibt eine Liste der entriegelten Layer als List<string> zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Gibt die Liste der entriegelten Layer als List<string> zurück.</returns>
        internal static List<string> dtLayerUnlockAll(this Database _db, Transaction _tr)
        {
            List<string> laylist = new List<string>();
            Dictionary<string, ObjectId> layers = _db.dtGetLayers(_tr);
            foreach (string layname in layers.Keys)
            {
                ObjectId lay = layers[layname];
                LayerTableRecord ltr = (LayerTableRecord)_tr.GetObject(lay, OpenMode.ForRead);
                // Only layers that were actually locked are unlocked and returned. This lets a
                // caller lock exactly those again afterwards.
                if (ltr.IsLocked == true)
                {
                    ltr.UpgradeOpen();
                    ltr.IsLocked = false;
                    laylist.Add(layname);
                }
                ltr.Close();
            }
            return laylist;
        }
        /// <summary>
        /// Verriegelt die Layer.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_LayerToLock">Layer welche verriegelt werden sollen.</param>
        internal static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // The flag is assigned straight to IsLocked, so true locks the layers.
            _db.dtLayerLock(_tr, _LayerToLock, true);
        }
        /// <summary>
        /// Verriegelt die Layer.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_LayerToLock">Layer welche verriegelt werden sollen.</param>
        /// <param name="_Unlock">Die Layer werden verriegelt, wenn _True_ sonst entriegelt.</param>
        internal static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Unlock)
        {
            Dictionary<string, ObjectId> layers = _db.dtGetLayers(_tr);
            foreach (string layname in _LayerToLock)
            {
                if (layers.ContainsKey(layname))
                {
                    ObjectId lay = layers[layname];
                    LayerTableRecord ltr = (LayerTableRecord)_tr.GetObject(lay, OpenMode.ForWrite);
                    // True locks and false unlocks, whatever the parameter name suggests. Names
                    // not present in the drawing are skipped.
                    ltr.IsLocked = _Unlock;
                    ltr.Close();
                }
            }
        }
        /// <summary>
        /// Friert die übergebenen Layer ein.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_LayerToLock">Layer welche eingefroren werden sollen.</param>
        internal static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // False is passed on, which freezes the layers.
            _db.dtLayerFreeze(_tr, _LayerToLock, false);
        }
        /// <summary>
        /// Friert die übergebenen Layer ein.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_LayerToLock">Layer welche eingefroren bzw. aufgetaut werden sollen.</param>
        /// <param name="_Tauen">Die Layer werden aufgetaut, wenn _True_ sonst einfrieren.</param>
        internal static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Tauen)
        {
            Dictionary<string, ObjectId> layers = _db.dtGetLayers(_tr);
            foreach (string layname in _LayerToLock)
            {
                if (layers.ContainsKey(layname))
                {
                    ObjectId lay = layers[layname];
                    LayerTableRecord ltr = (LayerTableRecord)_tr.GetObject(lay, OpenMode.ForWrite);
                    // True thaws the layers and false freezes them. Unknown names are skipped.
                    ltr.IsFrozen = !_Tauen;
                    ltr.Close();
                }
            }
        }
        /// <summary>
        /// Schalte Layer aus.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_LayerToLock">Layer welche ausgeschaltet werden sollen.</param>
        internal static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock)
        {
            // False is passed on, which turns the layers off.
            _db.dtLayerOff(_tr, _LayerToLock, false);
        }
        /// <summary>
        /// Schalte Layer ein bzw. aus.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_LayerToLock">Layer welche ein- bzw. ausgeschaltet werden sollen.</param>
        /// <param name="_On">Die Layer werden eingeschatet, wenn _True_ sonst ausgeschatet.</param>
        internal static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _On)
        {
            Dictionary<string, ObjectId> layers = _db.dtGetLayers(_tr);
            foreach (string layname in _LayerToLock)
            {
                if (layers.ContainsKey(layname))
                {
                    ObjectId lay = layers[layname];
                    LayerTableRecord ltr = (LayerTableRecord)_tr.GetObject(lay, OpenMode.ForWrite);
                    // True turns the layers on and false turns them off. Unknown names are
                    // skipped.
                    ltr.IsOff = !_On;
                    ltr.Close();
                }
            }
        }
        /// <summary>
        /// Gibt die angegeben Layer als Dictionary zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Gibt die angegeben Layer als Dictionary zurück.</returns>
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr)
        {
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> layers = lt.dtGetLayerTableRecord(_tr);

            lt.Close();

            return layers;
        }
        /// <summary>
        /// Gibt die angegeben Layer als Dictionary zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_OhneXRefLayer">Soll die Xref-Layer mit zurückgegeben werden.</param>
        /// <returns>Gibt die angegeben Layer als Dictionary zurück.</returns>
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _OhneXRefLayer)
        {
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> layers = lt.dtGetLayerTableRecord(_tr, _OhneXRefLayer);

            lt.Close();

            return layers;
        }
        /// <summary>
        /// Gibt die angegeben Layer als Dictionary zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_IncludeXRefLayers">Soll die Xref-Layer mit zurückgegeben werden.</param>
        /// <param name="_OnlyXRefLayers">Sollen nur die Xref-Layer zurückgegeben werden.</param>
        /// <returns>Gibt die angegeben Layer als Dictionary zurück.</returns>
        internal static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            LayerTable lt = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> layers = lt.dtGetLayerTableRecord(_tr, _IncludeXRefLayers, _OnlyXRefLayers);

            lt.Close();

            return layers;
        }
        /// <summary>
        /// Zeigt einen Dialog an, aus dem der Benutzer die zu verwendenden Layer auswählen kann.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Message">Der Text, welcher im Dialog angezeigt wird.</param>
        /// <returns>Ein System.String, der den Layer enthält, der vom Benutzer ausgwählt wurde.</returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message)
        {
            return _db.dtSelectLayerDialog(_tr, _Message, false, false);
        }
        /// <summary>
        /// Zeigt einen Dialog an, aus dem der Benutzer die zu verwendenden Layer auswählen kann.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Message">Der Text, welcher im Dialog angezeigt wird.</param>
        /// <param name="_OhneXRefLayers">Soll die Xref-Layer mit zurückgegeben werden.</param>
        /// <returns>Ein System.String, der den Layer enthält, der vom Benutzer ausgwählt wurde.</returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _OhneXRefLayers)
        {
            return _db.dtSelectLayerDialog(_tr, _Message, !_OhneXRefLayers, false);
        }
        /// <summary>
        /// Zeigt einen Dialog an, aus dem der Benutzer die zu verwendenden Layer auswählen kann.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Message">Der Text, welcher im Dialog angezeigt wird.</param>
        /// <param name="_IncludeXRefLayers">Soll die Xref-Layer mit zurückgegeben werden.</param>
        /// <param name="_OnlyXRefLayers">Sollen nur die Xref-Layer zurückgegeben werden.</param>
        /// <returns>Ein System.String, der den Layer enthält, der vom Benutzer ausgwählt wurde.</returns>
        internal static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            string selStyle = "";

            List<string> laylist = new List<string>();
            foreach (string name in _db.dtGetLayers(_tr, _IncludeXRefLayers, _OnlyXRefLayers).Keys)
            {
                laylist.Add(name);
            }

            // If there are no layers at all, null is returned. With exactly one layer, that layer
            // is returned without showing the dialog.
            if (laylist.Count == 0)
                return null;

            if (laylist.Count > 1)
            {
                frmsExtensions.SelectListItemDialog LayDlg = new frmsExtensions.SelectListItemDialog("Layer wählen", _Message, laylist);
                LayDlg.ShowDialog();
                selStyle = LayDlg._StyleName;
            }
            else
                selStyle = laylist[0];

            return selStyle;
        }
        /// <summary>
        /// Gibt die ObjektID des zugehörigen Objekts, als ObjectId-Type der Database zurück. Im ObjectId wird nicht geöffnet.
        /// </summary>
        /// <param name="_HandleStr">Der Handle des Objektes.</param>
        /// <returns>Die ObjektID als ObjectId-Type der Database zurück.</returns>
        internal static ObjectId dtHandleToObjectId(this Database _db, string _HandleStr)
        {
            try
            {
                // The handle is read as hexadecimal text. For example, "1F4" gives 500. Text that
                // does not parse, or that fails the lookup, gives ObjectId.Null.
                long val = Convert.ToInt64(_HandleStr, 16);
                Handle handle = new Handle((long)val);
                ObjectId id = _db.GetObjectId(false, handle, 0);
                return id;
            }
            catch
            { }
            return ObjectId.Null;
        }
        ///<summary>
        ///Löscht unbenutze Elemente in allen Symboltabellen endgültig.
        ///</summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        internal static void dtPurge(this Database _db, Transaction _tr)
        {
            // There are three passes over all tables because purging one table can free entries in
            // another. For example, erasing an unused block definition can leave the layers or
            // styles used only by its entities unreferenced. A table purged earlier in the same
            // pass is only cleaned up again in the next pass.
            for (int i = 0; i <= 2; i++)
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
        ///<summary>
        ///Löscht unbenutze Elemente in einer Symboltabelle endgültig.
        ///</summary>
        ///<param name="_SymbolTableName">Die Symboltabelle von welcher unbenutze Elemente entfernen werden sollen (Layer, Block, Style, Ltype, AppId, DimStyle, Viewport, View, USC)</param>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        internal static void dtPurgeTable(this Database _db, Transaction _tr, string _SymbolTableName)
        {
            SymbolTable SymTable = null;
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
                        break;
                    }
                case "BLOCK":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                        break;
                    }
                case "STYLE":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.TextStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "LTYP":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead);
                        break;
                    }
                case "APPID":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                        break;
                    }
                case "DIMSTYLE":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.DimStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEWPORT":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.ViewportTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEW":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.ViewTableId, OpenMode.ForRead);
                        break;
                    }
                case "UCS":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.UcsTableId, OpenMode.ForRead);
                        break;
                    }
            }
            ObjectIdCollection IdsTest = new ObjectIdCollection();
            foreach (ObjectId id in SymTable)
            { IdsTest.Add(id); }
            // Database.Purge filters the collection in place, so only ids with no remaining
            // references stay. The loop erases those, collects the table's surviving records, and
            // purges again. Records that became unreferenced only because of the previous erase
            // are therefore removed in the next round. The loop ends when Purge leaves nothing.
            _db.Purge(IdsTest);
            while (IdsTest.Count > 0)
            {
                foreach (ObjectId id in IdsTest)
                {
                    SymbolTableRecord rec = (SymbolTableRecord)_tr.GetObject(id, OpenMode.ForWrite);
                    rec.Erase(true);
                    rec.Close();
                }
                IdsTest = new ObjectIdCollection();
                foreach (ObjectId id in SymTable)
                {
                    // Enumerating a symbol table can also return erased records. They are skipped
                    // so they are neither purged again nor erased twice.
                    if (!id.IsErased)
                        IdsTest.Add(id);
                }
                _db.Purge(IdsTest);
            }
            SymTable.Close();
        }
        ///<summary>
        ///Löscht unbenutze Elemente in allen Symboltabellen und sammelt sie in einer ObjectIdCollection.
        ///</summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_purgeableObjects">Unbenutze Objekte die gelöscht werden könnten als ObjectIdCollection.</param>
        internal static void dtPurgeGetToPurgeableItems(this Database _db, Transaction _tr, ref ObjectIdCollection _purgeableObjects)
        {
            // The same three passes as in dtPurge are run here, because freeing entries in one
            // table can make entries in another purgeable.
            for (int i = 0; i <= 2; i++)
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
        ///<summary>
        ///Löscht unbenutze Elemente in einer Symboltabelle und sammelt sie in einer ObjectIdCollection.
        ///</summary>
        ///<param name="_SymbolTableName">Die Symboltabelle von welcher unbenutze Elemente entfernen werden sollen (Layer, Block, Style, Ltype, AppId, DimStyle, Viewport, View, USC)</param>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_PurgeableObjects">Unbenutze Objekte die gelöscht werden könnten als ObjectIdCollection.</param>
        internal static void dtPurgeTableGetToPurgeItems(this Database _db, Transaction _tr, string _SymbolTableName, ref ObjectIdCollection _PurgeableObjects)
        {
            SymbolTable SymTable = null;
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
                        break;
                    }
                case "BLOCK":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                        break;
                    }
                case "STYLE":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.TextStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "LTYP":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead);
                        break;
                    }
                case "APPID":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                        break;
                    }
                case "DIMSTYLE":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.DimStyleTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEWPORT":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.ViewportTableId, OpenMode.ForRead);
                        break;
                    }
                case "VIEW":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.ViewTableId, OpenMode.ForRead);
                        break;
                    }
                case "UCS":
                    {
                        SymTable = (SymbolTable)_tr.GetObject(_db.UcsTableId, OpenMode.ForRead);
                        break;
                    }
            }
            ObjectIdCollection IdsTest = new ObjectIdCollection();
            foreach (ObjectId id in SymTable)
            { IdsTest.Add(id); }
            _db.Purge(IdsTest);
            // The purge is repeated until no unreferenced record is left, as in dtPurgeTable.
            while (IdsTest.Count > 0)
            {
                foreach (ObjectId id in IdsTest)
                {
                    // Every id is recorded before it is erased. The collection therefore lists
                    // records that have already been erased within the caller's transaction, not
                    // mere candidates. Across the three outer passes, ids from later rounds are
                    // appended to the same collection.
                    _PurgeableObjects.Add(id);
                    SymbolTableRecord rec = (SymbolTableRecord)_tr.GetObject(id, OpenMode.ForWrite);
                    rec.Erase(true);
                    rec.Close();
                }
                IdsTest = new ObjectIdCollection();
                foreach (ObjectId id in SymTable)
                {
                    if (!id.IsErased)
                        IdsTest.Add(id);
                }
                _db.Purge(IdsTest);
            }
            SymTable.Close();
        }
        ///<summary>
        ///Bindet die Xrefs. Die bei der Operation ggf. erzeugte Liste der verdeckte Layer wird intern entriegelt.
        ///Gibt die enbundenen Xrefs als List<string> zurück.
        ///</summary>
        internal static List<string> dtXRefsBind(this Database _db)
        {
            ObjectIdCollection xrefids = new ObjectIdCollection();
            List<string> returnList = new List<string>();
            List<string> unlockLaylist = new List<string>();

            #region UnlockLayer
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                // Unlocking is committed in its own transaction before binding starts. The bind
                // then runs against layers that are already unlocked.
                unlockLaylist = _db.dtLayerUnlockAll(tr);
                tr.Commit();
            }
            #endregion
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                // The transaction is only used to read the ids and is not committed.
                xrefids = _db.dtGetXrefs(tr);
            }
            #region OberBlockImportieren
            foreach (ObjectId id in xrefids)
            {
                // eine Transaktion fuer das Einlesen des Blocks starten
                using (Transaction tr0 = _db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord symblock = (BlockTableRecord)tr0.GetObject(id, OpenMode.ForWrite);
                    returnList.Add(symblock.Name);
                    // Only records flagged as attached or overlay references are reloaded and
                    // bound. Their names are still added to the result list either way.
                    bool Xreff = symblock.IsFromExternalReference || symblock.IsFromOverlayReference;
                    symblock.Close();
                    ObjectIdCollection ids = new ObjectIdCollection();
                    ids.Add(id);
                    if (Xreff)
                    {
                        #region Reload
                        try
                        {
                            // Each reference is reloaded before it is bound. The true argument
                            // requests insert-style binding. A failure on one reference is
                            // swallowed, and the loop continues with the next one.
                            _db.ReloadXrefs(ids);
                            _db.BindXrefs(ids, true);
                        }
                        catch { }
                        #endregion                    
                    }
                    tr0.Commit();
                }
            }
            #endregion
            #region Lock Layer
            // Only the layers unlocked at the start are locked again. Layers that first appear
            // through binding keep whatever lock state they came with.
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                //Layer wieder verriegeln
                _db.dtLayerLock(tr, unlockLaylist);
                tr.Commit();
            }
            #endregion
            return returnList;
        }
        /// <summary>
        /// Gibt die DB wichtigen Dictionarys als ObjectId in einer List<ObjectId> zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <returns>Eine Liste von ObjectId</returns>
        internal static List<ObjectId> dtGetDBDictionaries(this Database _db, Transaction _tr)
        {
            List<ObjectId> ToReturn = new List<ObjectId>();
            // The named objects dictionary is only enumerated here. The returned ids are not
            // opened.
            using (DBDictionary Dict = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                foreach (DBDictionaryEntry entry in Dict)
                {
                    ToReturn.Add(entry.Value);
                }
                Dict.Close();
            }
            return ToReturn;
        }
        /// <summary>
        /// Gibt die gewünschte DB-Dictionary anhand des übergebenen Keys als ObjectId zurück.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_Key">Der Key der ausgewählen DB-Dictionaries.</param>
        /// <returns>Die ObjektId.</returns>
        internal static ObjectId dtGetDBDictionary(this Database _db, Transaction _tr, string _Key)
        {
            ObjectId ToReturn = ObjectId.Null;
            using (DBDictionary Dict = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite))
            {
                foreach (DBDictionaryEntry entry in Dict)
                {
                    // The key is compared without regard to case. If several keys match, the last
                    // one enumerated wins.
                    if (entry.Key.ToUpper() == _Key.ToUpper())
                    {
                        ToReturn = entry.Value;
                    }
                }
                Dict.Close();
            }
            return ToReturn;
        }
        /// <summary>
        /// Setzt die Layoutdefinition des gewünschten Layouts als aktiv.
        /// </summary>
        /// <param name="_LayoutName">Der Name des gewünschten Layouts.</param>
        internal static void dtSetLayoutToCurrent(this Database _db, string _LayoutName)
        {
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                // CTAB switches the active tab of the current document by name, so the name must
                // be an existing layout or "Model".
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("CTAB", _LayoutName);

                tr.Commit();
            }
        }
        /// <summary>
        /// Setzt die Layoutdefinition des gewünschten Layouts als aktiv.
        /// </summary>
        /// <param name="_LayoutId">Die ObjektId des gewünschten Layouts.</param>
        /// <param name="_IdIsBlocktableRecordId">Wenn True wird _LayoutId als BlocktableRecordId. BlockTableRecord.LayoutId ausgewertet, sonst wird _LayoutId selbst ausgewertet.</param>
        internal static void dtSetLayoutToCurrent(this Database _db, ObjectId _LayoutId, bool _IdIsBlocktableRecordId)
        {
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                ObjectId LayoutId = _LayoutId;
                if (_IdIsBlocktableRecordId)
                {
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(_LayoutId, OpenMode.ForRead);
                    // When a block table record id is given, its LayoutId is looked up first, so
                    // either kind of id resolves to the layout's name.
                    LayoutId = btr.LayoutId;
                    btr.Close();
                }
                Layout acLayout = (Layout)tr.GetObject(LayoutId, OpenMode.ForRead);
                string larName = acLayout.LayoutName;
                acLayout.Close();

                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("CTAB", larName);

                tr.Commit();
            }
        }
        /// <summary>
        /// Setzt ein Zeicheneigenschaften.
        /// </summary>
        /// <param name="_PropertyName">Der Name der Eigenschaft.</param>
        /// <param name="_PropertyValue">Der Wert der Eigenschaft.</param>
        /// <param name="_Overwrite">Ist diese True wird die Eigenschaft, wenn bereits vorhanden, überschrieben</param>
        internal static void dtSetDwgProperty(this Database _db, string _PropertyName, string _PropertyValue, bool _Overwrite)
        {
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                // The transaction around the call is committed whether or not the property was
                // set.
                DrawingProperties.dtSetCostumProperties(_db, _PropertyName, _PropertyValue, _Overwrite);

                tr.Commit();
            }
        }
        /// <summary>
        /// Setzt mehere Zeicheneigenschaften.
        /// </summary>
        /// <param name="_Properties">Die Eigenschaft als Key-Value-Pair.</param>
        /// <param name="_Overwrite">Ist diese True wird die Eigenschaft, wenn bereits vorhanden, überschrieben</param>
        internal static void dtSetDwgProperties(this Database _db, List<KeyValuePair<string, string>> _Properties, bool _Overwrite)
        {
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                foreach (KeyValuePair<string, string> pair in _Properties)
                    DrawingProperties.dtSetCostumProperties(_db, pair.Key, pair.Value, _Overwrite);

                tr.Commit();
            }
        }
        /// <summary>
        /// Gibt die Blöcke, welche das angegebene Attribut beinhalten, als List<string> zurück.
        /// </summary>
        /// <param name="_db">Die aktuelle Database.</param>
        /// <param name="_Attribute">Das gesuchte Attribut, * am Ende für einen beinhaltenden Teil.</param>
        /// <returns>Die Blöcke, welche das angegebene Attribut beinhalten, als List<string>.</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute)
        {
            List<string> _Attributes = new List<string>();
            _Attributes.Add(_Attribute);
            return _db.dtGetBlocksWithAttribute(_Attributes);
        }
        /// <summary>
        /// Gibt die Blöcke, welche das angegebene Attribut beinhalten, als List<string> zurück.
        /// </summary>
        /// <param name="_db">Die aktuelle Database.</param>
        /// <param name="_Attribute">Das gesuchte Attribut, * am Ende für einen beinhaltenden Teil.</param>
        /// <param name="_MustHaveAll">Sollen alle Attribute vorhanden sein, oder braucht nur ein Attribut gefunden werden.</param>
        /// <returns>Die Blöcke, welche das angegebene Attribut beinhalten, als List<string>.</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute, bool _MustHaveAll)
        {
            List<string> _Attributes = new List<string>();
            _Attributes.Add(_Attribute);
            return _db.dtGetBlocksWithAttribute(_Attributes, _MustHaveAll);
        }
        /// <summary>
        /// Gibt die Blöcke, welche das angegebene Attribut beinhalten, als List<string> zurück.
        /// </summary>
        /// <param name="_db">Die aktuelle Database.</param>
        /// <param name="_Attributes">Das gesuchte Attribute, * am Ende für einen beinhaltenden Teil.</param>
        /// <returns>Die Blöcke, welche das angegebene Attribut beinhalten, als List<string>.</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes)
        {
            Dictionary<string, bool> _AttributesDic = new Dictionary<string, bool>();
            foreach (string att in _Attributes)
            {
                // Tags are stored in upper case. Two entries that differ only in case make
                // Dictionary.Add throw an ArgumentException.
                _AttributesDic.Add(att.ToUpper(), false);
            }
            List<string> ReturnList = new List<string>();

            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                ObjectIdCollection btrIds = new ObjectIdCollection();
                // The definitions include anonymous blocks, so their internal names can appear in
                // the result.
                foreach (ObjectId btrId in _db.dtGetBlockTableRecords(tr, true))
                {
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead);
                    string btrName = btr.Name;
                    foreach (ObjectId entId in btr)
                    {
                        Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForRead);
                        if (ent.GetType() == typeof(AttributeDefinition))
                        {
                            if (_AttributesDic.ContainsKey(((AttributeDefinition)ent).Tag.ToUpper()))
                                _AttributesDic[((AttributeDefinition)ent).Tag.ToUpper()] = true;
                            foreach (string att in _Attributes)
                            {
                                // An entry ending in "*" matches any tag starting with the
                                // text before the star. For example, "POS*" matches "POS_1".
                                // The entry itself is then marked as found in this block.
                                string attGen = att.Substring(0, att.Length - 1);
                                if (att.EndsWith("*") && ((AttributeDefinition)ent).Tag.ToUpper().StartsWith(attGen.ToUpper()))
                                {
                                    _AttributesDic[att.ToUpper()] = true;
                                }
                            }
                        }
                        ent.Close();
                    }
                    btr.Close();
                    bool ok = true;
                    // Every entry, including those ending in "*", must have been matched in this
                    // block. Its flag is then reset, so the next block starts from false.
                    foreach (string att in _Attributes)
                    {
                        if (!_AttributesDic[att.ToUpper()])
                            ok = false;

                        _AttributesDic[att.ToUpper()] = false;
                    }
                    if (ok)
                        ReturnList.Add(btrName);
                }
                tr.Commit();
            }
            return ReturnList;
        }

        /// <summary>
        /// Gibt die Blöcke, welche die angegebenen Attribute beinhalten, als List<string> zurück.
        /// </summary>
        /// <param name="_db">Die aktuelle Database.</param>
        /// <param name="_Attributes">Das gesuchte Attribute, * am Ende für einen beinhaltenden Teil.</param>
        /// <param name="_MustHaveAll">Sollen alle Attribute vorhanden sein, oder braucht nur ein Attribut gefunden werden.</param>
        /// <returns>Die Blöcke, welche das angegebene Attribut beinhalten, als List<string>.</returns>
        internal static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes, bool _MustHaveAll)
        {
            // When every tag is required, the work is handed to the overload that also handles "*"
            // patterns. The any-match path below compares tags literally.
            if (_MustHaveAll)
                return _db.dtGetBlocksWithAttribute(_Attributes);

            Dictionary<string, bool> _AttributesDic = new Dictionary<string, bool>();
            foreach (string att in _Attributes)
            {
                _AttributesDic.Add(att.ToUpper(), false);
            }
            List<string> ReturnList = new List<string>();

            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                ObjectIdCollection ids = new ObjectIdCollection();
                foreach (ObjectId id in _db.dtGetBlockTableRecords(tr, true))
                {
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(id, OpenMode.ForRead);
                    string Name = btr.Name;
                    foreach (ObjectId objid in btr)
                    {
                        Entity obj = (Entity)tr.GetObject(objid, OpenMode.ForRead);
                        if ((obj.GetType() == typeof(AttributeDefinition)) && (_AttributesDic.ContainsKey(((AttributeDefinition)obj).Tag.ToUpper())))
                            _AttributesDic[((AttributeDefinition)obj).Tag.ToUpper()] = true;
                        obj.Close();
                    }
                    btr.Close();
                    bool ok = false;
                    foreach (string att in _Attributes)
                    {
                        // One matching tag is enough here. All flags are reset after each block.
                        if (_AttributesDic[att.ToUpper()])
                            ok = true;

                        _AttributesDic[att.ToUpper()] = false;
                    }
                    if (ok)
                        ReturnList.Add(Name);
                }
                tr.Commit();
            }
            return ReturnList;
        }
        /// <summary>
        /// Gibt die BlockTableRecord der aktuelle Database als BlockTableRecord zurück.
        /// </summary>
        /// <param name="_om">Der OpenMode.</param>
        /// <returns>Die BlockTableRecord der aktuelle Database.</returns>
        internal static BlockTableRecord dtGetCurrentSpace(this Database _db, OpenMode _om)
        {
            BlockTable blkTbl = null;
            BlockTableRecord blkTblRec = null;
            try
            {
                ObjectId blkTblId = _db.BlockTableId;
                blkTbl = (BlockTable)blkTblId.Open(OpenMode.ForRead);

                // With TileMode set, model space is returned. Otherwise the paper space block is
                // returned. The record is opened directly rather than through a transaction, so
                // the caller must close it. Null is returned if opening fails.
                if (_db.TileMode)
                {
                    ObjectId idMSp = blkTbl[BlockTableRecord.ModelSpace];
                    blkTblRec = (BlockTableRecord)idMSp.Open(_om);
                }
                else
                {
                    blkTblRec = (BlockTableRecord)blkTbl[BlockTableRecord.PaperSpace].
                        Open(_om);
                }
            }
            catch { }
            finally
            {
                if (blkTbl != null)
                    blkTbl.Close();
            }

            return blkTblRec;
        }
        /// <summary>
        /// Überprüft ob ein bestimmter Block in einer Database vorhanden ist (nicht unbedingt benutzt).
        /// </summary>
        /// <param name="_ed">Die aktuelle Editor.</param>
        /// <param name="Blockname">Der Name des gesuchten Blocks (ohne *).</param>
        /// <param name="_showMessage">Soll das Ergebnis im Kommandozeilenfester ausgegeben werden.</param>
        /// <returns>True, wenn der Block vorhanden ist, andernfalls False.</returns>
        internal static bool dtBlockExist(this Database _db, Editor _ed, string Blockname, bool _showMessage)
        {
            string Message = "\nBlock \"" + Blockname + "\" ";
            bool Ret = false;
            BlockTable btTable = null;
            try
            {
                btTable = (BlockTable)_db.BlockTableId.Open(OpenMode.ForRead);

                // The BlockTable indexer throws for a missing name. The catch turns that into a
                // false result, as happens for a null id.
                ObjectId btrId = btTable[Blockname];
                if (!btrId.IsNull)
                {
                    Ret = true;
                }
            }
            catch { }
            finally
            {
                if (btTable != null)
                    btTable.Close();
            }

            if (!Ret)
                Message += " NICHT ";
            Message += "gefunden.";
            if (_showMessage)
                _ed.WriteMessage(Message);
            return Ret;
        }
        /// <summary>
        /// Verschiebt die Objekt von einem Layer auf den Anderen.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_vonLayer">Der Name des Layers von welchem Objekte bewegt werden sollen.</param>
        /// <param name="_nachLayer">Der Name des Layers auf welchen Objekte bewegt werden sollen.</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer)
        {
            // The candidate set includes every entity in all blocks and layouts, as well as the
            // attribute references of block references.
            _db.dtMergeLayer(_tr, _vonLayer, _nachLayer, _db.dtGetAllObjectIds(_tr));
        }
        /// <summary>
        /// Verschiebt die Objekt von einem Layer auf den Anderen.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_vonLayer">Der Name des Layers von welchem Objekte bewegt werden sollen.</param>
        /// <param name="_nachLayer">Der Name des Layers auf welchen Objekte bewegt werden sollen.</param>
        /// <param name="_EntityIdsForChangeLayer">Geiltert nach diesen Enitites.</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            // The layer is looked up by name and opened within the transaction, for write where
            // possible.
            LayerTableRecord layer = _db.dtGetLayerTableRecord(_tr, _vonLayer);
            if (layer == null) return;
            layer.dtLayerMergeTo(_tr, _nachLayer, _EntityIdsForChangeLayer);
            layer.Close();
        }
        /// <summary>
        /// Verschiebt die Objekt von einem Layer auf den Anderen.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_vonLayerId">Die LayerId des Layers von welchem Objekte bewegt werden sollen.</param>
        /// <param name="_nachLayerId">Die LayerId des Layers auf welchen Objekte bewegt werden sollen.</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId)
        {
            _db.dtMergeLayer(_tr, _vonLayerId, _nachLayerId, _db.dtGetAllObjectIds(_tr));
        }
        /// <summary>
        /// Verschiebt die Objekt von einem Layer auf den Anderen.
        /// </summary>
        /// <param name="_tr">Die aktuelle Transaction.</param>
        /// <param name="_vonLayerId">Die LayerId des Layers von welchem Objekte bewegt werden sollen.</param>
        /// <param name="_nachLayerId">Die LayerId des Layers auf welchen Objekte bewegt werden sollen.</param>
        /// <param name="_EntityIdsForChangeLayer">Geiltert nach diesen Enitites.</param>
        internal static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId, ObjectIdCollection _EntityIdsForChangeLayer)
        {
            LayerTableRecord layer = (LayerTableRecord)_tr.GetObject(_vonLayerId, OpenMode.ForRead);
            layer.dtLayerMergeTo(_tr, _nachLayerId, _EntityIdsForChangeLayer);
            layer.Close();
        }
    }
}
