using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using _DocumentManager = Autodesk.AutoCAD.ApplicationServices.DocumentCollection;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace AcObjectExtensions
{
    /// <summary>
    /// These are extension methods on Database. Most of them expect an open transaction from the
    /// caller, and several also Close the objects they got from that transaction.
    /// </summary>
    public static class _Database
    {
        #region BlockTable-Funktionen

        /// <summary>
        /// Ermittelt die IDs der BlockTableRecords inklusive ModelSpace und Layouts
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectIdCollection dtGetAllBlockTableRecordsAndLayouts(this Database _db, Transaction _tr) {
            // Anonymous blocks are included. Model space and the layout blocks are added only if
            // not already present, so no id appears twice.
            ObjectIdCollection oIDc = _db.dtGetBlockTableRecords(_tr, true);
            BlockTableRecord msBTR = _db.dtGetModelSpace(_tr);
            if (!oIDc.Contains(msBTR.ObjectId)) {
                oIDc.Add(msBTR.ObjectId);
            }
            msBTR.Close();
            foreach (ObjectId _objId in _db.dtGetLayoutsBlockTableRecords(_tr)) {
                if (!oIDc.Contains(_objId)) {
                    oIDc.Add(_objId);
                }
            }
            return oIDc;
        }

        /// <summary>
        /// Ermittelt alle ObjectIds (Entities) der Datenbank inklusive aller Entities innerhalb von Blöcken
        /// und der Entities innerhalb der Layouts
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr) {
            return _db.dtGetAllObjectIds(_tr, new List<Type>());
        }


        /// <summary>
        /// Ermittelt alle ObjectIds (Entities) der Datenbank inklusive aller Entities innerhalb von Blöcken
        /// und der Entities innerhalb der Layouts
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_ofTypeList">Nur die Entities die von einem der in der Liste befindlichen Typen sind</param>
        /// <returns></returns>
        public static ObjectIdCollection dtGetAllObjectIds(this Database _db, Transaction _tr, List<Type> _ofTypeList) {
            ObjectIdCollection oIDc = new ObjectIdCollection();
            ObjectIdCollection oIDsBTRs = _db.dtGetAllBlockTableRecordsAndLayouts(_tr);
            foreach (ObjectId oid in oIDsBTRs) {
                BlockTableRecord BTR = (BlockTableRecord)_tr.GetObject(oid, OpenMode.ForRead);

                foreach (ObjectId oidBTR in BTR) {
                    DBObject myBTR = _tr.GetObject(oidBTR, OpenMode.ForRead);
                    // The type test is exact, so subclasses of a listed type are not matched. An
                    // empty list takes every entity.
                    if (_ofTypeList.Count == 0 || _ofTypeList.Contains(myBTR.GetType())) {
                        oIDc.Add(oidBTR);
                    }

                    #region AttributeReferences
                    // The attribute references of each block reference are added as well, because
                    // they are not enumerated as members of the block table record.
                    if (myBTR.GetType() == typeof(BlockReference)) {
                        if (_ofTypeList.Count == 0 || _ofTypeList.Contains(typeof(AttributeReference))) {
                            AttributeCollection _AttributeCollection = ((BlockReference)myBTR).AttributeCollection;
                            
                            if (_AttributeCollection != null && _AttributeCollection.Count > 0) {
                                foreach (ObjectId item in _AttributeCollection) {
                                    Entity attrRef = (Entity)_tr.GetObject(item, OpenMode.ForRead);
                                    oIDc.Add(item);
                                    attrRef.Close();
                                }
                            }
                        }
                    }
                    #endregion
                    myBTR.Close();
                }
                BTR.Close();
            }
            return oIDc;
        }

        public static BlockTableRecord dtGetModelSpace(this Database _db, Transaction _tr){
            return _db.dtGetBlockTableRecord(_tr,BlockTableRecord.ModelSpace);
        }

        public static BlockTableRecord dtGetCurrentSpace(this Database _db, Transaction _tr)
        {
            // When CurrentSpaceId is Null, CTAB is switched to Model and back to the tab that was
            // current. This is done so the database reports a current space before it is opened
            // below.
            if (_db.CurrentSpaceId == ObjectId.Null)
            {
                string _TAB = (string)Application.GetSystemVariable("CTAB");
                Application.SetSystemVariable("CTAB", "Model");
                Application.SetSystemVariable("CTAB", _TAB);
            }
            // The current space is opened for write, so callers may append entities but take on a
            // write-open object.
            return (BlockTableRecord)_tr.GetObject(_db.CurrentSpaceId, OpenMode.ForWrite);
        }

        #endregion

        #region Tabellen-Funktionen

        public static SymbolTable dtGetTable(this Database _db, Transaction _tr, string _SymbolTableName)
        {
            SymbolTable _acTab = null;

            // An unknown table name returns null.
            switch (_SymbolTableName.ToUpper())
            {
                case "LAYER":
                    _acTab = (SymbolTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
                    break;
                case "BLOCK":
                    _acTab = (SymbolTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                    break;
                case "STYLE":
                    _acTab = (SymbolTable)_tr.GetObject(_db.TextStyleTableId, OpenMode.ForRead);
                    break;
                case "LTYP":
                    _acTab = (SymbolTable)_tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead);
                    break;
                case "APPID":
                    _acTab = (SymbolTable)_tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                    break;
                case "DIMSTYLE":
                    _acTab = (SymbolTable)_tr.GetObject(_db.DimStyleTableId, OpenMode.ForRead);
                    break;
                case "VIEWPORT":
                    _acTab = (SymbolTable)_tr.GetObject(_db.ViewportTableId, OpenMode.ForRead);
                    break;
                case "VIEW":
                    _acTab = (SymbolTable)_tr.GetObject(_db.ViewTableId, OpenMode.ForRead);
                    break;
                case "UCS":
                    _acTab = (SymbolTable)_tr.GetObject(_db.UcsTableId, OpenMode.ForRead);
                    break;
            }
            return _acTab;
        }

        #endregion

        #region BlockTableRecord-Funktionen

        public static  ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName) {
            BlockTable m_acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
                
            // Create our new block table record...
            BlockTableRecord _btr = new BlockTableRecord();
            _btr.Name = _BlockName;
            // Add the BlockTableRecord to the BlockTable
            ObjectId _bBtrId = m_acBlkTbl.Add(_btr);
            _btr.Close();
            m_acBlkTbl.Close();
            return _bBtrId;
        }

        /// <summary>
        /// Erstellt einen Block aus den übergebenen Objekten, transformiert diese auf Z=0
        /// </summary>
        /// <param name="_BlockName">Name des Blocks</param>
        /// <param name="_ToAddEntities">Objekte die dem Block hinzugefügt werden sollen</param>
        /// <param name="_BasePoint">Basispunkt auf den Block zurück transformiert wird</param>
        /// <returns></returns>
        public static ObjectId dtAddNamedBlock(this Database _db, Transaction _tr, string _BlockName, List<Entity> _ToAddEntities, Point3d _BasePoint) {
            BlockTable m_acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            ObjectId _bBtrId = ObjectId.Null;
            BlockTableRecord _btr = new BlockTableRecord();
            _btr.Name = _BlockName;
            // The plane lies at the base point with a Z normal, and WorldToPlane moves the base
            // point to the origin. For example, with base (10,5,0) an entity at (12,5,0) ends up
            // at (2,0,0) in the block.
            Plane _ACSPlane = new Plane(_BasePoint, Vector3d.ZAxis);
            // Get the Matrix to transform to flat acs
            Matrix3d _Ma3dToACS = Matrix3d.WorldToPlane(_ACSPlane);
            // Add the BlockTableRecord to the BlockTable
            _bBtrId = m_acBlkTbl.Add(_btr);
            
           
            
            foreach (Entity _ent in _ToAddEntities) {
                // An entity whose transform or append fails is skipped silently, and the block is
                // still returned.
                try {
                    _ent.TransformBy(_Ma3dToACS);
                    _btr.dtAppendEntity(_tr, _ent);
                    _ent.Close();
                } catch {
                    // Vermutlich Wurde selber auf Normalenvektor zurück transformiert
                }
            }
            _btr.Close();
            m_acBlkTbl.Close();
            return _bBtrId;
        }
        public static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe) {
            BlockTable m_acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);

            // Create our new block table record...
            BlockTableRecord _btr = new BlockTableRecord();
            // The leading "*" makes the record anonymous, for example "U" gives "*U", from which
            // AutoCAD forms a unique anonymous name.
            _btr.Name = "*" + _KennBuchstabe;
            // Add the BlockTableRecord to the BlockTable
            ObjectId _bBtrId = m_acBlkTbl.Add(_btr);
            _btr.Close();
            m_acBlkTbl.Close();
            return _bBtrId;
        }
        public static ObjectId dtAddUnnamedBlock(this Database _db, Transaction _tr, string _KennBuchstabe, List<Entity> _ToAddEntities, Point3d _BasePoint) {
            BlockTable m_acBlkTbl = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);

            // Create our new block table record...
            BlockTableRecord _btr = new BlockTableRecord();
            _btr.Name = "*" + _KennBuchstabe;
            Plane _ACSPlane = new Plane(_BasePoint, Vector3d.ZAxis);
            // Get the Matrix to transform to flat acs
            Matrix3d _Ma3dToACS = Matrix3d.WorldToPlane(_ACSPlane);
            // Add the BlockTableRecord to the BlockTable
            ObjectId _bBtrId = m_acBlkTbl.Add(_btr);
            foreach (Entity _ent in _ToAddEntities) {
                try {
                    _ent.TransformBy(_Ma3dToACS);
                    _btr.dtAppendEntity(_tr, _ent);
                    _ent.Close();
                } catch {
                    // Vermutlich Wurde selber auf Normalenvektor zurück transformiert
                }
            }
            _btr.Close();
            m_acBlkTbl.Close();
            return _bBtrId;

        }



        public static ObjectIdCollection dtGetXrefs(this Database _db, Transaction _tr) {
            BlockTable _BlockT = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection _c = _BlockT.dtGetXrefs(_tr);
            _BlockT.Close();
            return _c;
        }

        public static ObjectIdCollection dtGetLayoutsBlockTableRecords(this Database _db, Transaction _tr) {
            BlockTable _BlockT = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection _c = _BlockT.dtGetLayouts(_tr);
            _BlockT.Close();
            return _c;
        }

        /// <summary>
        /// Ermittelt die BlockTableRecords der Database
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_IncludeAnonym">Sollen anonyme Blöcke inkludiert sein?</param>
        /// <returns></returns>
        public static ObjectIdCollection dtGetBlockTableRecords(this Database _db, Transaction _tr, bool _IncludeAnonym) {
            BlockTable _BlockT = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            ObjectIdCollection _c =  _BlockT.dtGetBlocks(_tr, _IncludeAnonym);
            _BlockT.Close();
            return _c;
        }

        /// <summary>
        /// Ermittelt die Namen der BlockTableRecords der Database
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_IncludeAnonym">Sollen anonyme Blöcke inkludiert sein?</param>
        /// <returns></returns>
        public static List<string> dtGetBlockNames(this Database _db, Transaction _tr, bool _IncludeAnonym) {
            BlockTable _BlockT = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
            List<string> _l = _BlockT.dtGetBlockNames(_tr, _IncludeAnonym);
            _BlockT.Close();
            return _l;
        }

        /// <summary>
        /// Ermittelt den Block mit dem BlockName.
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_Name"></param>
        /// <returns></returns>
        public static BlockTableRecord dtGetBlockTableRecord(this Database _db, Transaction _tr, string _Name) {
            return (BlockTableRecord)_db.dtGetTableRecord(_tr, "BLOCK", _Name, true);
        }

        /// <summary>
        /// Ermittelt die Id des Blockes mit dem BlockName.
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_Name">Der Name der des Blockes</param>
        /// <returns></returns>
        public static ObjectId dtGetBlockTableRecordId(this Database _db, Transaction _tr, string _Name) {
            return (ObjectId)_db.dtGetTableRecord(_tr, "BLOCK", _Name, false);
        }

        #endregion

        #region LayerTableRecord-Funktionen

        /// <summary>
        /// Liefert den LayerTableRecord in der übergebenen Database mit dem Namen _Name
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_Name"></param>
        /// <returns></returns>
        public static LayerTableRecord dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name) {
            return (LayerTableRecord)_db.dtGetTableRecord(_tr, "LAYER", _Name, true);
        }

        /// <summary>
        /// Ermittelt die Id des LayerTableRecords mit dem Namen _Name
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_Name"></param>
        /// <returns></returns>
        public static ObjectId dtGetLayerTableRecordId(this Database _db, Transaction _tr, string _Name) {
            return (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
        }

        /// <summary>
        /// Lädt die Id des LayerTableRecords dessen Namen hier übergeben wird wird
        /// Venn der LayerTableRecord ncoh nicht existiert wird er angelegt
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_Name">Der Name des LayerTableRecords</param>
        /// <param name="_CreateIfDoesntExist">Soll der LayerTableRecord erzeugt werden, wenn er noch nicht existiert?</param>
        /// <returns></returns>
        public static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist) {
            ObjectId _loid = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            // The layer is created only when it is missing and creation was requested. Otherwise
            // ObjectId.Null comes back for a missing layer.
            if (_loid == ObjectId.Null) {
                if (_CreateIfDoesntExist) {
                    LayerTable _Table = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord _nLTR = new LayerTableRecord();
                    _nLTR.Name = _Name;
                    _Table.Add(_nLTR);
                    // The new record is registered with the transaction, so it is committed or
                    // rolled back with it.
                    _tr.AddNewlyCreatedDBObject(_nLTR, true);
                    _loid = _nLTR.ObjectId;
                    _nLTR.Close();
                    _Table.Close();
                }
            }
            return _loid;
        }


        public static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol) {
            ObjectId _loid = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name, false);
            if (_loid == ObjectId.Null) {
                if (_CreateIfDoesntExist) {
                    LayerTable _Table = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord _nLTR = new LayerTableRecord();
                    _nLTR.Name = _Name;
                    _nLTR.Color = _AcCol;
                    _Table.Add(_nLTR);
                    _tr.AddNewlyCreatedDBObject(_nLTR, true);
                    _loid = _nLTR.ObjectId;
                    _nLTR.Close();
                    _Table.Close();
                }
            }
            return _loid;
        }

        /// <summary>
        /// Ermittelt für den Layernamen die entsprechende Id
        /// Wenn der LayerTableRecord noch nicht existiert, wird er auf Wunsch angelegt.
        /// Werden im Layernamen "*" oder ":" enthalten sein, wird der LayerTableRecord ohne diese Zeichen gesucht bzw. erzeugt
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_Name">Der Name des LayerTableRecords</param>
        /// <param name="_CreateIfDoesntExist">Soll der LayerTableRecord erzeugt werden, wenn dieser nicht existiert?</param>
        /// <param name="_AcCol">Die im Verdachsfall anzuwendende Color</param>
        /// <param name="_LineTypeId">Der im Verdachtsfall anzuwendende Linientyp</param>
        public static ObjectId dtGetLayerTableRecord(this Database _db, Transaction _tr, string _Name, bool _CreateIfDoesntExist, Color _AcCol, ObjectId _LineTypeId) {
            // "*" and ":" are stripped from the name for both lookup and creation, for example
            // "A*:B" becomes "AB". Callers passing either form reach the same layer.
            ObjectId _loid = (ObjectId)_db.dtGetTableRecord(_tr, "LAYER", _Name.Replace("*", "").Replace(":", ""), false);
            if (_loid == ObjectId.Null) {
                if (_CreateIfDoesntExist) {
                    LayerTable _Table = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
                    LayerTableRecord _nLTR = new LayerTableRecord();
                    _nLTR.Name = _Name.Replace("*", "").Replace(":", "");
                    _nLTR.Color = _AcCol;
                    _nLTR.LinetypeObjectId = _LineTypeId;
                    _Table.Add(_nLTR);
                    _tr.AddNewlyCreatedDBObject(_nLTR, true);
                    _loid = _nLTR.ObjectId;
                    _nLTR.Close();
                    _Table.Close();
                }
            }
            return _loid;
        }

        #endregion

        #region TextStyleTableRecord-Funktionen

        /// <summary>
        /// Liefert die TextStyleTableRecord der übergebenen Database mit dem Namen _Name
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_Name">Der Name des TextStyleTableRecords</param>
        /// <returns></returns>
        public static TextStyleTableRecord dtGetTextStyleTableRecord(this Database _db, Transaction _tr, string _Name) {
            return (TextStyleTableRecord)_db.dtGetTableRecord(_tr, "STYLE", _Name, true);
        }

        public static ObjectId dtGetTextStyleTableRecordId(this Database _db, Transaction _tr, string _Name) {
            return (ObjectId)_db.dtGetTableRecord(_tr, "STYLE", _Name, false);
        }

        #endregion

        #region Table-Functions

        /// <summary>
        /// Liefert die gewünschten Table-Records der Database
        /// </summary>
        /// <param name="_tr">Derzeit geöffnete Transaktion</param>
        /// <param name="_SymbolTableName">"LAYER","BLOCK","STYLE","LTYP","APPID","DIMSTYLE","VIEWPORT","VIEW","UCS"</param>
        /// <param name="_Name">Der Name des Table-Records</param>
        /// <param name="_AsObject">Steuerung ob die Klasse des Records oder die ObjektId zurückgegeben wird</param>
        /// <returns></returns>
        public static object dtGetTableRecord(this Database _db, Transaction _tr, string _SymbolTableName, string _Name, bool _AsObject) {

            SymbolTable _acTab = null;
            // The supported names are LAYER, BLOCK, STYLE, LTYP, APPID, DIMSTYLE, VIEWPORT, VIEW
            // and UCS, matched case-insensitively. Any other name opens no table.
            switch (_SymbolTableName.ToUpper()) {
                case "LAYER":
                    _acTab = (SymbolTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
                    break;
                case "BLOCK":
                    _acTab = (SymbolTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                    break;
                case "STYLE":
                    _acTab = (SymbolTable)_tr.GetObject(_db.TextStyleTableId, OpenMode.ForRead);
                    break;
                case "LTYP":
                    _acTab = (SymbolTable)_tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead);
                    break;
                case "APPID":
                    _acTab = (SymbolTable)_tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                    break;
                case "DIMSTYLE":
                    _acTab = (SymbolTable)_tr.GetObject(_db.DimStyleTableId, OpenMode.ForRead);
                    break;
                case "VIEWPORT":
                    _acTab = (SymbolTable)_tr.GetObject(_db.ViewportTableId, OpenMode.ForRead);
                    break;
                case "VIEW":
                    _acTab = (SymbolTable)_tr.GetObject(_db.ViewTableId, OpenMode.ForRead);
                    break;
                case "UCS":
                    _acTab = (SymbolTable)_tr.GetObject(_db.UcsTableId, OpenMode.ForRead);
                    break;
            }
            SymbolTableRecord _tabrec = null;
            ObjectId _AcObj = ObjectId.Null;

            // The SymbolTable indexer throws for a missing name. The catch leaves _AcObj as Null
            // and _tabrec as null, so a missing record gives null or ObjectId.Null instead of an
            // exception.
            try {
                _AcObj = _acTab[_Name];
                // The record is opened for write even for the id-only path, so read-only callers
                // still take a write open. It is closed at once when only the id is returned.
                _tabrec = (SymbolTableRecord)_tr.GetObject(_AcObj, OpenMode.ForWrite);
            } catch {
            }
            _acTab.Close();
            if (_AsObject) {
                return _tabrec;
            } else {
                if (_AcObj != ObjectId.Null) {
                    if (_tabrec != null) {
                        _tabrec.Close();
                    }
                }
                return _AcObj;

            }
        }


        #endregion

        #region Import und Export-Funktionen

        #region Export

        /// <summary>
        /// Exportiert die angegebenen Blöcke aus der übergebenen Database in die Ziel-Datei 
        /// </summary>
        /// <param name="_TargetFileName">Dateiname der zu erstellenden Datei</param>
        /// <param name="_BlockNameForExport">Namen des zu exportierenden Blockes</param>
        /// <returns>Erfolg ? True : False</returns>
        public static bool dtExportBlocks(this Database _db, Transaction _tr, string _TargetFileName, string _BlockNameForExport) {
            bool ret = false;
            if (File.Exists(_TargetFileName)) {
                try {
                    using (Database _TargetDB = new Database(false, false)) {
                        // FileShare.ReadWrite lets the file be read even while another process has
                        // it open, and it is later saved over in place.
                        _TargetDB.ReadDwgFile(_TargetFileName, System.IO.FileShare.ReadWrite, true, "");
                        using (Transaction t2 = _TargetDB.TransactionManager.StartTransaction()) {
                            ret = _TargetDB.dtImportBlocks(t2, _db, new List<string>(new string[] { _BlockNameForExport }));
                            t2.Commit();
                        }
                        // CloseInput(true) loads the whole file into memory and releases the input
                        // file. The input is closed before the save writes to the same path.
                        _TargetDB.CloseInput(true);
                        if (ret) {
                            _TargetDB.SaveAs(_TargetFileName, DwgVersion.Current);
                        }
                    }
                } catch { ret = false; }

            }
            return ret;
        }
        
        #endregion

        #region Import
        /// <summary>
        /// Importiert die Blockdefinition (BlockTableRecord) mit dem angegebenen Namen
        /// </summary>
        /// <param name="_SourceFileName"></param>
        /// <returns></returns>
        public static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, string _BlockNameForImport) {
            return _db.dtImportBlocks(_tr,_SourceFileName,new List<string>(new string[] {_BlockNameForImport}));
        }

        /// <summary>
        /// Importiert alle Blockdefinitionen (BlockTableRecord) welche mit einem Namen versehen sind
        /// WICHTIG wird _BlockNamesForImport leergelassen, werden alle benamten Blöcke importiert
        /// </summary>
        /// <param name="_SourceFileName"></param>
        /// <returns></returns>
        public static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName, List<string> _BlockNamesForImport) {
            bool ret = false;
            if (File.Exists(_SourceFileName)) {
                // Each import overload reads its source drawing into a separate in-memory
                // database, which is closed and disposed after the import. A missing file returns
                // false without error.
                Database Quelle = new Database(true, true);
                Quelle.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                ret = _db.dtImportBlocks(_tr, Quelle, _BlockNamesForImport);
                Quelle.CloseInput(true);
                Quelle.Dispose();
            }
            
            return ret;
        }

        public static bool dtImportBlocks(this Database _db, Transaction _tr, string _SourceFileName) {
            bool ret = false;
            if (File.Exists(_SourceFileName)) {
                Database Quelle = new Database(true, true);
                Quelle.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                ret = _db.dtImportBlocks(_tr, Quelle, new List<string>());
                Quelle.CloseInput(true);
                Quelle.Dispose();
            }
            return ret;
        }


        /// <summary>
        /// Importiert alle Blockdefinitionen (BlockTableRecord) welche mit einem Namen versehen sind
        /// WICHTIG wird _BlockNamesForImport leergelassen, werden alle benamten Blöcke importiert
        /// </summary>
        /// <param name="_sourceDb"></param>
        /// <returns></returns>
        public static bool dtImportBlocks(this Database _db, Transaction _tr, Database _sourceDb, List<string> _BlockNamesForImport) {
            // An empty name list switches to import-all mode. Every named block is then taken that
            // is not anonymous, a proxy, erased, from an external or overlay reference, or a
            // layout. This flag only selects the mode, and the method returns Imported instead.
            Boolean ret = _BlockNamesForImport.Count == 0;
            bool Imported = false;
            List<string> _names = new List<string>();
            foreach (string _name in _BlockNamesForImport) {
                _names.Add(_name.ToUpper());
            }

            try {   
                // Add blocknames into objectIdCollection
                ObjectIdCollection idCollection = new ObjectIdCollection();
                using (Transaction tr = _sourceDb.TransactionManager.StartTransaction()) {
                    // Only want to list blocks that are in the database, not those in the external references
                    BlockTable sourceBlockTable = (BlockTable)tr.GetObject(_sourceDb.BlockTableId, OpenMode.ForRead, false);
                    foreach (ObjectId blockId in sourceBlockTable) {
                        BlockTableRecord blockRecord = (BlockTableRecord)tr.GetObject(blockId, OpenMode.ForRead, false);
                        // Blocks named explicitly are taken whatever their kind, including
                        // anonymous, xref or layout blocks. Matching is case-insensitive because
                        // both sides are upper-cased.
                        if (_names.Contains(blockRecord.Name.ToUpper())) {
                            idCollection.Add(blockId);
                        } else if(ret && !blockRecord.IsAnonymous && !blockRecord.IsAProxy && !blockRecord.IsErased 
                                      && !blockRecord.IsFromExternalReference && !blockRecord.IsFromOverlayReference 
                                      && !blockRecord.IsLayout) {
                            idCollection.Add(blockId);
                        }
                        blockRecord.Close();
                    }

                    sourceBlockTable.Close();

                    if (idCollection.Count > 0) {
                        // Copy blocks from source to destination database
                        IdMapping blockIdMap = new IdMapping();
                        // DuplicateRecordCloning.Replace overwrites existing block definitions of
                        // the same name in the target database. Imported is set only when at least
                        // one id was collected and the clone did not throw.
                        _sourceDb.WblockCloneObjects(idCollection, _db.BlockTableId, blockIdMap, DuplicateRecordCloning.Replace, false);
                        Imported = true;
                    }
                }
            }
            catch (System.Exception ex) {
                AcMain.ErrorHandler.PrintError(new System.Exception("\nBeim Import ist ein Fehler aufgetreten (" + ex.Message + ")"));
            }
            return Imported;
        } 
        #endregion

        /// <summary>
        /// Importiert alle Symboldefinitionen (<Sym>Table(record)) welche mit einem Namen versehen sind
        /// </summary>
        /// <param name="_SourceFileName"></param>
        /// <returns></returns>
        public static bool dtImportSymbols(this Database _db, string _SourceFileName, string _SymTableClassName, List<string> _SymbolNamesForImport) {
            bool ret = false;
            if (File.Exists(_SourceFileName)) {
                Database Quelle = new Database(true, true);
                Quelle.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                ret = _db.dtImportSymbols(Quelle, _SymTableClassName, _SymbolNamesForImport);
                Quelle.CloseInput(true);
                Quelle.Dispose();
            }
            return ret;
        }

        
        /// <summary>
        /// Importiert symbole (<Sym>Table(record)) welche mit einem Namen versehen sind
        /// </summary>
        /// <param name="_sourceDb"></param>
        /// <returns></returns>
        public static bool dtImportSymbols(this Database _db, Database _sourceDb, string _SymTableClassName, List<string> _SymbolNamesForImport) {
            bool ret = false;
            // A bare table name gets "Table" appended so it matches the class name, for example
            // "Layer" becomes "LayerTable". The check is case-insensitive, so "layertable" is left
            // as it is.
            if (!_SymTableClassName.ToUpper().EndsWith("TABLE")) {
                _SymTableClassName = _SymTableClassName + "Table";
            }
            List<string> _names = new List<string>();
            foreach (string _name in _SymbolNamesForImport) {
                _names.Add(_name.ToUpper());
            }

                // Add symbolnames into objectIdCollection
                ObjectIdCollection _idColl = new ObjectIdCollection();
                try { 
                    ObjectId _souceSymbId = _sourceDb.GetSymbolTableByClassName(_SymTableClassName);   
                    ObjectId _destSymbId = _db.GetSymbolTableByClassName(_SymTableClassName);   
                    using (Transaction _tr = _sourceDb.TransactionManager.StartTransaction()) {
                        SymbolTable _sourceSymbolTable = (SymbolTable)_tr.GetObject(_souceSymbId, OpenMode.ForRead, false);
                        foreach (ObjectId _SymbolId in _sourceSymbolTable) {
                            SymbolTableRecord _SymRec = (SymbolTableRecord)_tr.GetObject(_SymbolId, OpenMode.ForRead, false);
                            // Names are matched case-insensitively. Names not found in the source
                            // are silently skipped, and an empty list imports nothing and returns
                            // false.
                            if (_names.Contains(_SymRec.Name.ToUpper())) {
                                _idColl.Add(_SymbolId);
                            }
                            _SymRec.Close();
                        }
                        _sourceSymbolTable.Close();
                    }
                    if (_idColl.Count > 0) {
                        // Copy Symbols from source to destination database
                        IdMapping symbIdMap = new IdMapping();
                        // Replace overwrites same-named records in the target. If that throws, the
                        // same ids are cloned again with Ignore, which keeps the existing records.
                        // Either way the result is reported as true.
                        try {
                            _sourceDb.WblockCloneObjects(_idColl, _destSymbId, symbIdMap, DuplicateRecordCloning.Replace, false);
                            ret = true;
                        } catch {
                            _sourceDb.WblockCloneObjects(_idColl, _destSymbId, symbIdMap, DuplicateRecordCloning.Ignore, false);
                            ret = true;
                        }
                    }
                } catch (System.Exception ex) {
                    AcMain.ErrorHandler.PrintError(new System.Exception("\nBeim Import ist ein Fehler aufgetreten (" + ex.Message + ")"));
                }
            return ret;
        }


        /// <summary>
        /// Finds a symbol table by the runtime class name of the table object, such as
        /// "LayerTable", compared case-insensitively. It reads every ObjectId property of Database
        /// by reflection, opens each as a SymbolTable and keeps the id whose type name matches.
        /// When several match, the last one wins. When none match, ObjectId.Null is returned.
        /// </summary>
        public static ObjectId GetSymbolTableByClassName(this Database _cdb, String _SymTableClassName) {

            ObjectId _Ret = ObjectId.Null;
            System.Reflection.PropertyInfo[] _ppi = typeof(Database).GetProperties();
            ObjectIdCollection _TabObjIdList = new ObjectIdCollection();
            foreach (System.Reflection.PropertyInfo _pi in _ppi) {
                if (_pi.PropertyType == typeof(ObjectId)) {
                    // Some ObjectId properties throw when read for a given database, so their
                    // failures are skipped and the search goes on.
                    try {
                        ObjectId _oid = (ObjectId)_pi.GetValue(_cdb, null);
                        if (_oid != ObjectId.Null) {
                            _TabObjIdList.Add(_oid);
                        }
                    } catch { }
                }
            }

            using (Transaction _tr = _cdb.TransactionManager.StartTransaction()) {
                Dictionary<string, Dictionary<string, ObjectId>> _UsedData = new Dictionary<string, Dictionary<string, ObjectId>>();
                Dictionary<string, ObjectId> _TableprobList = new Dictionary<string, ObjectId>();

                foreach (ObjectId _oid in _TabObjIdList) {
                    try {
                        // Ids that are not symbol tables give null through "as" and are ignored.
                        // Open failures are swallowed.
                        SymbolTable _currTable = _tr.GetObject(_oid, OpenMode.ForRead) as SymbolTable;
                        if (_currTable !=null && _currTable.GetType().Name.ToUpper() == _SymTableClassName.ToUpper()) {
                            _Ret = _oid;
                            _currTable.Close();
                        }
                    } catch { }
                }
            }
            return _Ret;
        }


        /// <summary>
        /// Importiert die Block-Definition, welche in dem DWG mit dem gleichen Namen aber der Extension DWG existiert als Blockdefinition
        /// </summary>
        /// <param name="_Blockdatei">Pfad der Blockdatei mit Blockdefinition</param>
        /// <param name="_BtrId">ObjectId welche durch die Funktion beschrieben wird</param>
        /// <returns>Erfolg ? True : False</returns>
        public static bool dtImportBlockDWG(this Database _db, Transaction _tr, string _Blockdatei, out ObjectId _BtrId) {
            _BtrId = ObjectId.Null;
            bool _OK = false;
            System.IO.FileInfo _fi = new FileInfo(_Blockdatei);
            // The block name is the file name minus its last four characters, which assumes a
            // three-letter extension. For example "C:\Blocks\Door.dwg" gives "Door". This is
            // computed before the existence check, so a name shorter than four characters throws
            // here.
            string _BlockName = _fi.Name.Substring(0, _fi.Name.Length - 4);
            if (System.IO.File.Exists(_Blockdatei)) {
                using (Database _BlockDB = new Database(false, true)) {
                    try {
                        _BlockDB.ReadDwgFile(_Blockdatei, FileShare.Read, true, null);
                        // The whole source drawing is inserted as a block definition under that
                        // name. Only AutoCAD runtime exceptions are shown in an alert. Other
                        // exception types propagate to the caller.
                        _db.Insert(_BlockName, _BlockDB, false);
                        _OK = true;
                    } catch (Autodesk.AutoCAD.Runtime.Exception ex) {
                        Application.ShowAlertDialog("006 - " + ex.Message);
                    }
                }
            }
            if (_OK) {
                // The id is looked up by name after insertion and stays Null when the method
                // returns false.
                _BtrId = _db.dtGetBlockTableRecordId(_tr, _BlockName);
            }
            return _OK;
        }


        #endregion

        #region Plotstyle-Funktionen
        /// <summary>
        /// Importiert einen Plotsettings aus einer bestehenden Zeichung
        /// </summary>
        /// <param name="_db">Ziel-Datenbank für den Import</param>
        /// <param name="_SourceFileName">Quelldatei, welche im velleicht den Plotstile enthält</param>
        /// <param name="_PlotSettingsName">Name des Plotstyles</param>
        /// <returns></returns>
        public static void dtImportPlotSettings(this Database _db, Transaction _tr, string _SourceFileName, string _PlotSettingsName) {
            if (System.IO.File.Exists(_SourceFileName)) {
                Database Quelle = new Database(true, true);
                Quelle.ReadDwgFile(_SourceFileName, System.IO.FileShare.Read, true, "");
                _db.dtImportPlotSettings(_tr, Quelle, _PlotSettingsName);
                Quelle.CloseInput(true);
                Quelle.Dispose();
            }

            return;
        }
        public static void dtImportPlotSettings(this Database _db, Transaction _tr, Database _dbSource, string _PlottSettingsName) {
            using (Transaction exTrans = _dbSource.TransactionManager.StartTransaction()) {
                ObjectIdCollection _nIdCol = new ObjectIdCollection();
                // An empty plot settings name copies nothing, but the source transaction is still
                // committed.
                if (_PlottSettingsName != "") {
                    ObjectId _pId = _dbSource.PlotSettingsDictionaryId;
                    DBDictionary _plotSettingsDic = (DBDictionary)exTrans.GetObject(_pId, OpenMode.ForRead, false, false);
                    
                    foreach (DBDictionaryEntry de in _plotSettingsDic) {
                        ObjectId _plotSettingsId = de.Value;
                        // Entries are opened with Open instead of through the transaction, so each
                        // one must be closed explicitly in the same iteration.
                        PlotSettings _plotSettings = (PlotSettings)_plotSettingsId.Open(OpenMode.ForRead);
                        // This comparison is case-sensitive, unlike the lookup in
                        // dtCreateNewPlotSettings. Every entry with that exact name is copied.
                        if (_plotSettings.PlotSettingsName == _PlottSettingsName) {
                            // A fresh PlotSettings is filled by CopyFrom and added to the target
                            // dictionary, because the source object belongs to the other database.
                            PlotSettings _ps = new PlotSettings(false);
                            _ps.CopyFrom(_plotSettings);
                            _ps.AddToPlotSettingsDictionary(_db);
                            _ps.Close();
                            _nIdCol.Add(_plotSettingsId);
                        }
                        _plotSettings.Close();
                    }
                    _plotSettingsDic.Close();
                    _plotSettingsDic.Dispose();
                }

                exTrans.Commit();
            }
            return;
        }

        /// <summary>
        /// Ermittelt alle Plotsettings der derzeitigen Zeichnung und erstellt eine Dictionary mit dem PlotsettingsNamen als Key
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, object>> dtPlotSettingsList(this Database _db, Transaction _tr) {
            System.Collections.ArrayList _alPrinter = Helper.GetPrinters();
            System.Collections.ArrayList _alCbt = Helper.GetPlotStyleSheets();
            Dictionary<string, Dictionary<string, object>> _PlottSettingsList = new Dictionary<string, Dictionary<string, object>>();
            
            ObjectIdCollection psidsd = new ObjectIdCollection();

            ObjectId _pId = _db.PlotSettingsDictionaryId;
            DBDictionary _plotSettingsDic = (DBDictionary)_tr.GetObject(_pId, OpenMode.ForRead, false, false);
            foreach (DBDictionaryEntry de in _plotSettingsDic) {
                Dictionary<string, object> _ht = new Dictionary<string, object>();
                ObjectId _plotSettingsId = de.Value;
                PlotSettings _plotSettings = (PlotSettings)_plotSettingsId.Open(OpenMode.ForRead);
                 _ht.Add("Druckername", _plotSettings.PlotConfigurationName);
                _ht.Add("Papierformat (Medium)", _plotSettings.CanonicalMediaName);
                _ht.Add("Name der Plotansicht (nur Plotten Ansicht)", _plotSettings.PlotViewName);
                _ht.Add("Name der cbt Datei", _plotSettings.CurrentStyleSheet);
                _ht.Add("Papierrand links", _plotSettings.PlotPaperMargins.MinPoint.X);
                _ht.Add("Papierrand unten", _plotSettings.PlotPaperMargins.MinPoint.Y);
                _ht.Add("Papierrand rechts", _plotSettings.PlotPaperMargins.MaxPoint.X);
                _ht.Add("Papierrand oben", _plotSettings.PlotPaperMargins.MaxPoint.Y);
                _ht.Add("Papierbreite", _plotSettings.PlotPaperSize.X);
                _ht.Add("PapierHöhe", _plotSettings.PlotPaperSize.Y);
                _ht.Add("Plotursprung X", _plotSettings.PlotOrigin.X);
                _ht.Add("Plotursprung Y", _plotSettings.PlotOrigin.Y);
                _ht.Add("PlotFenster links (nur Plotten Fenster)", _plotSettings.PlotWindowArea.MinPoint.X);
                _ht.Add("PlotFenster unten (nur Plotten Fenster)", _plotSettings.PlotWindowArea.MinPoint.Y);
                _ht.Add("Papiereinheiten beim Plotten", _plotSettings.PlotPaperUnits);
                // The values are stored as the enum or numeric objects returned by the API. The
                // German key texts are part of the contract for callers reading this dictionary.
                _ht.Add("Plotdrehung (0=90, 1=180, ..)", _plotSettings.PlotRotation);
                _ht.Add("Plottyp (0=Ansicht,1=Extents, 2=Limits,3=View, 4=Window)", _plotSettings.PlotType);
                _ht.Add("Skalierung (16=1:1)", _plotSettings.StdScaleType);
                _ht.Add("PlotFenster rechts (nur Plotten Fenster)", _plotSettings.PlotWindowArea.MaxPoint.X);
                _ht.Add("PlotFenster oben (nur Plotten Fenster)", _plotSettings.PlotWindowArea.MaxPoint.Y);
                _ht.Add("Druckmasstab Zähler (Papier)", _plotSettings.CustomPrintScale.Numerator);
                _ht.Add("Druckmasstab Nenner (Medium)", _plotSettings.CustomPrintScale.Denominator);
                // Dictionary.Add throws ArgumentException on a duplicate key. Two plot settings
                // whose names are equal as strings would stop the listing.
                _PlottSettingsList.Add(_plotSettings.PlotSettingsName, _ht);
                _plotSettings.Close();
                
                
            }
            _plotSettingsDic.Close();
            _plotSettingsDic.Dispose();
                
                
                
            
            return _PlottSettingsList;
        }

        public static void dtCreateNewPlotSettings(
            this Database _db, Transaction _tr,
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
            bool OverwriteIfExists) {

                ObjectId _pId = _db.PlotSettingsDictionaryId;
                DBDictionary _plotSettingsDic = (DBDictionary)_tr.GetObject(_pId, OpenMode.ForRead, false, false);
                bool _Exist = false;

                foreach (DBDictionaryEntry de in _plotSettingsDic) {
                    Dictionary<string, object> _ht = new Dictionary<string, object>();
                    ObjectId _plotSettingsId = de.Value;
                    PlotSettings _plotSettings = (PlotSettings)_plotSettingsId.Open(OpenMode.ForRead);
                    // Names are compared case-insensitively. With OverwriteIfExists the existing
                    // entry is erased and removed from the dictionary, and _Exist is reset, so a
                    // new entry is created below.
                    if (_Name.ToUpper() == _plotSettings.PlotSettingsName.ToUpper()) {
                        _Exist = true;
                        if (OverwriteIfExists) {
                            _plotSettings.UpgradeOpen();
                            _plotSettings.Erase();
                            _plotSettingsDic.UpgradeOpen();
                            _plotSettingsDic.Remove(_plotSettingsId);
                            _Exist = false;
                        }
                        _plotSettings.Close();
                        // Only the first matching entry is handled.
                        break;
                    }
                    _plotSettings.Close();
                }
                _plotSettingsDic.Close();
                
                if (!_Exist) {
                    PlotSettingsValidator _plSetVal = PlotSettingsValidator.Current;
                    // A plot model type of "MODELL", in any case, creates model-space plot
                    // settings. Any other text creates layout plot settings.
                    PlotSettings _newPlSet = new PlotSettings(_PlotModelType.ToUpper()=="MODELL");
                   
                    _newPlSet.PlotSettingsName = _Name;
                    // Each validator call is tried on its own, so one rejected value does not stop
                    // the others. The device name is tried once more with ".pc3" appended, for
                    // example "Plotter" becomes "Plotter.pc3".
                    try { _plSetVal.SetPlotConfigurationName(_newPlSet, _PlotConfigurationName, _MediaName); } catch { try { _plSetVal.SetPlotConfigurationName(_newPlSet, _PlotConfigurationName + ".pc3", _MediaName); } catch { } }
                    try { _plSetVal.SetPlotViewName(_newPlSet, _PlotViewName); } catch { }
                    try { _plSetVal.SetCurrentStyleSheet(_newPlSet, _cStyleSheetName); } catch { }
                    try { _plSetVal.SetPlotOrigin(_newPlSet, _Origin); } catch { }
                    try { _plSetVal.SetPlotWindowArea(_newPlSet, _WindowArea); } catch { }
                    try { _plSetVal.SetPlotPaperUnits(_newPlSet, _PlotPaperUnit); } catch { }
                    try { _plSetVal.SetPlotRotation(_newPlSet, _PlotRotation); } catch { }
                    try { _plSetVal.SetPlotType(_newPlSet, _PlotType); } catch { }
                    try { _plSetVal.SetStdScaleType(_newPlSet, _StdScaleType); } catch { }
                    try { _plSetVal.SetCustomPrintScale(_newPlSet, _CustomScale); } catch { }
                    
                    // The new settings are added to the database's plot settings dictionary before
                    // RefreshLists runs. A failure here is swallowed and leaves no entry.
                    try {
                        _newPlSet.AddToPlotSettingsDictionary(_db);
                        _plSetVal.RefreshLists(_newPlSet);
                        _newPlSet.Close();
                    } catch { }

                } else {
                    if (OverwriteIfExists) {
                        PlotSettings _ExistingPs = null;
                        _plotSettingsDic = (DBDictionary)_tr.GetObject(_pId, OpenMode.ForRead, false, false);
                        foreach (DBDictionaryEntry de in _plotSettingsDic) {
                            Dictionary<string, object> _ht = new Dictionary<string, object>();
                            ObjectId _plotSettingsId = de.Value;
                            _ExistingPs = (PlotSettings)_plotSettingsId.Open(OpenMode.ForWrite);
                            if (_Name.ToUpper() == _ExistingPs.PlotSettingsName.ToUpper()) {
                                _Exist = true;
                                break;
                            }
                            _ExistingPs.Close();
                        }
                        _plotSettingsDic.Close();

                        PlotSettingsValidator _plSetVal2 = PlotSettingsValidator.Current;
                        try { _plSetVal2.SetPlotConfigurationName(_ExistingPs, _PlotConfigurationName, _MediaName); } catch { try { _plSetVal2.SetPlotConfigurationName(_ExistingPs, _PlotConfigurationName + ".pc3", _MediaName); } catch { } }
                        try { _plSetVal2.SetPlotViewName(_ExistingPs, _PlotViewName); } catch { }
                        try { _plSetVal2.SetCurrentStyleSheet(_ExistingPs, _cStyleSheetName); } catch { }
                        try { _plSetVal2.SetPlotOrigin(_ExistingPs, _Origin); } catch { }
                        try { _plSetVal2.SetPlotWindowArea(_ExistingPs, _WindowArea); } catch { }
                        try { _plSetVal2.SetPlotPaperUnits(_ExistingPs, _PlotPaperUnit); } catch { }
                        try { _plSetVal2.SetPlotRotation(_ExistingPs, _PlotRotation); } catch { }
                        try { _plSetVal2.SetPlotType(_ExistingPs, _PlotType); } catch { }
                        try { _plSetVal2.SetStdScaleType(_ExistingPs, _StdScaleType); } catch { }
                        try { _plSetVal2.SetCustomPrintScale(_ExistingPs, _CustomScale); } catch { }
                        try {
                            _plSetVal2.RefreshLists(_ExistingPs);
                            _ExistingPs.Close();
                        } catch { }
                    }
                }
            }
        #endregion

        #region Layer-Funktionen

        #region AddLayers

        /// <summary>
        /// Legt einen neunen Layer in der Layertabelle an
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_LayerName">Name des Layers</param>
        /// <returns></returns>
        public static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName) {
            LayerTable _lTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            // An existing layer of that name is returned unchanged, and its properties are not
            // touched.
            ObjectId _lId = _lTable.dtGetLayerTableRecordId(_tr, _LayerName);
            if (_lId == ObjectId.Null) {
                LayerTableRecord _nLayer = new LayerTableRecord();
                // The layer is created only when the name passes symbol-name validation. Otherwise
                // the returned id stays ObjectId.Null and nothing is added.
                ErrorStatus _test = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_test == ErrorStatus.OK) {
                    _nLayer.Name = _LayerName;
                    _lTable.Add(_nLayer);
                    _tr.AddNewlyCreatedDBObject(_nLayer, true);
                    _lId = _nLayer.ObjectId;
                    _nLayer.Close();
                }
            }
            _lTable.Close();
            return _lId;
        }

        /// <summary>
        /// Legt einen neunen Layer in der Layertabelle an
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_PlottAble">Plottbar</param>
        /// <returns></returns>
        public static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, bool _PlottAble) {
            LayerTable _lTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _lId = _lTable.dtGetLayerTableRecordId(_tr, _LayerName);
            if (_lId == ObjectId.Null) {
                LayerTableRecord _nLayer = new LayerTableRecord();
                ErrorStatus _test = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_test == ErrorStatus.OK) {
                    _nLayer.Name = _LayerName;
                    _nLayer.IsPlottable = _PlottAble;
                    _lTable.Add(_nLayer);
                    _tr.AddNewlyCreatedDBObject(_nLayer, true);
                    _lId = _nLayer.ObjectId;
                    _nLayer.Close();
                    
                }
            }
            _lTable.Close();
            return _lId;
        }


        /// <summary>
        /// Legt einen neunen Layer in der Layertabelle an
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_color">AcadColor</param>
        /// <returns></returns>
        public static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color) {
            LayerTable _lTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _lId = _lTable.dtGetLayerTableRecordId(_tr, _LayerName);
            if (_lId == ObjectId.Null) {
                LayerTableRecord _nLayer = new LayerTableRecord();
                ErrorStatus _test = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_test == ErrorStatus.OK) {
                    _nLayer.Name = _LayerName;
                    _nLayer.Color = _color;
                    _lTable.Add(_nLayer);
                    _tr.AddNewlyCreatedDBObject(_nLayer, true);
                    _lId = _nLayer.ObjectId;
                    _nLayer.Close();
                }
            }
            _lTable.Close();
            return _lId;
        }

        /// <summary>
        /// Legt einen neunen Layer in der Layertabelle an
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_LayerName">Name des Layers</param>
        /// <param name="_color">AcadColor</param>
        /// <param name="_LintypeName">Name des Linientypen</param>
        /// <returns></returns>
        public static ObjectId dtAddLayer(this Database _db, Transaction _tr, string _LayerName, Color _color, string _LintypeName) {
            LayerTable _lTable = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForWrite);
            ObjectId _lId = _lTable.dtGetLayerTableRecordId(_tr, _LayerName);
            LayerTableRecord _nLayer = null;
            if (_lId == ObjectId.Null) {
                _nLayer = new LayerTableRecord();
                ErrorStatus _test = SymbolUtilityServices.ValidateCompatibleSymbolName(_LayerName, true, false, false);
                if (_test == ErrorStatus.OK) {
                    _nLayer.Name = _LayerName;
                    
                    _lTable.Add(_nLayer);
                    _tr.AddNewlyCreatedDBObject(_nLayer, true);
                    _lId = _nLayer.ObjectId;
                }
            } else {
                // Unlike the other dtAddLayer overloads, this one also works on an existing layer.
                // That layer is opened for write and gets the color and linetype applied.
                _nLayer = (LayerTableRecord)_tr.GetObject(_lId, OpenMode.ForWrite);
            }
            // _nLayer can be non-null but not in the table when name validation failed. In that
            // case the color and linetype are set on an object that was never added.
            if (_nLayer != null) {
                _nLayer.Color = _color;
                try {
                    //The Linetype is Assigned to the Layer
                    try {
                        LinetypeTable _ltyTable = _tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
                        // The LinetypeTable indexer throws when the name is missing. The error is
                        // reported and the layer keeps its color, while its linetype stays
                        // unchanged.
                        _nLayer.LinetypeObjectId = _ltyTable[_LintypeName];
                    } catch (Autodesk.AutoCAD.Runtime.Exception ex) {
                        AcMain.ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                    } catch (System.Exception ex) {
                        AcMain.ErrorHandler.PrintError(new System.Exception("\nBei Zuweisung des Linientyps ist ein Fehler aufgetreten (" + ex.Message + ")"));
                    }
                } finally {
                    _nLayer.Close();
                }
            }
            _lTable.Close();
            return _lId;
        }
        #endregion

        #region Lock|Unlock, Off, Freeze, Find

        /// <summary>
        /// Öffnet alle geschlossenen Layer der Database und liefert die Layernamen der geschlossenen Layer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static List<string> dtLayerUnlockAll(this Database _db, Transaction _tr) {
            List<string> _ret = new List<string>();
            Dictionary<string, ObjectId> _Layers = _db.dtGetLayers(_tr);
            foreach (string _Layer in _Layers.Keys) {
                ObjectId _LayerId = _Layers[_Layer];
                LayerTableRecord _LayerTableRecord = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForRead);
                // Only layers that were actually locked are unlocked and returned. That way the
                // caller can lock exactly those again later, as dtXRefsBind does.
                if (_LayerTableRecord.IsLocked) {
                    _LayerTableRecord.UpgradeOpen();
                    _LayerTableRecord.IsLocked = false;
                    _ret.Add(_Layer);
                }
                _LayerTableRecord.Close();
            }
            return _ret;
        }

        /// <summary>
        /// Schließt die Layer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_LayerToLock"></param>
        public static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock) {
            _db.dtLayerLock(_tr, _LayerToLock, true);
        }

        /// <summary>
        /// Setzt den Sperrstatus der Layer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_LayerToLock"></param>
        /// <param name="_Unlock">Wert, der als Sperrstatus gesetzt wird (True sperrt den Layer)</param>
        public static void dtLayerLock(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Unlock) {
            Dictionary<string, ObjectId> _Layers = _db.dtGetLayers(_tr);
            foreach (string _Layer in _LayerToLock) {
                // Names are looked up as dictionary keys of the layer map, and layer names that
                // are not in the map are skipped.
                if (_Layers.ContainsKey(_Layer)) {
                    ObjectId _LayerId = _Layers[_Layer];
                    LayerTableRecord _LayerTableRecord = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    // The flag is written directly to IsLocked, so true locks the layers and false
                    // unlocks them, despite its name.
                    _LayerTableRecord.IsLocked = _Unlock;
                    _LayerTableRecord.Close();
                }
            }
            return;
        }

        /// <summary>
        /// Friert alle Layer der Liste ein
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_LayerToLock">Einzufrierende Layer</param>
        public static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock) {
            _db.dtLayerFreeze(_tr, _LayerToLock, false);
        }

        /// <summary>
        /// Friert die Layer ein oder taut sie auf
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_LayerToLock">Zu ändernde Layer</param>
        /// <param name="_Tauen">Sollen die Layer eingefroren oder aufgetaut werden?</param>
        public static void dtLayerFreeze(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _Tauen) {
            Dictionary<string, ObjectId> _Layers = _db.dtGetLayers(_tr);
            foreach (string _Layer in _LayerToLock) {
                if (_Layers.ContainsKey(_Layer)) {
                    ObjectId _LayerId = _Layers[_Layer];
                    LayerTableRecord _LayerTableRecord = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    // _Tauen true thaws and false freezes, so the single-list overload freezes.
                    _LayerTableRecord.IsFrozen = !_Tauen;
                    _LayerTableRecord.Close();
                }
            }
            return;
        }

        /// <summary>
        /// Ausschalten der angegebenen Layer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_LayerToLock">Die auszuschaltenden Layer</param>
        public static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock) {
            _db.dtLayerOff(_tr, _LayerToLock, false);
        }

        /// <summary>
        /// Ausblenden oder wieder einblenden der angegbenen Layer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_LayerToLock">Ausgewählte Layer</param>
        /// <param name="_On">Soll der Layer aus oder angeschaltet werden?
        /// Bei True wird der Layer wieder eingeschaltet</param>
        public static void dtLayerOff(this Database _db, Transaction _tr, List<string> _LayerToLock, bool _On) {
            Dictionary<string, ObjectId> _Layers = _db.dtGetLayers(_tr);
            foreach (string _Layer in _LayerToLock) {
                if (_Layers.ContainsKey(_Layer)) {
                    ObjectId _LayerId = _Layers[_Layer];
                    LayerTableRecord _LayerTableRecord = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
                    // _On true switches the layers on and false switches them off.
                    _LayerTableRecord.IsOff = !_On;
                    _LayerTableRecord.Close();
                }
            }
            return;
        }
        #region dtGetLayers

        /// <summary>
        /// Ermittelt eine Dictionary-Werte Paar mit dem Schlüssel Layername und dem Wert Id des LayerTableRecords
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr) {
            LayerTable _lTab = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> _Ret = _lTab.dtGetLayerTableRecord(_tr);
            _lTab.Close();
            return _Ret;
        }

        /// <summary>
        /// Ermittelt eine Dictionary-Werte Paar mit dem Schlüssel Layername und dem Wert Id des LayerTableRecords
        /// Auf Wunsch werden die Layer der XRefs ausgelassen
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_OhneXRefLayer">Sollen die Layer der XRefs ausgelassen werden?</param>
        /// <returns></returns>
        public static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _OhneXRefLayer) {
            LayerTable _lTab = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> _Ret = _lTab.dtGetLayerTableRecord(_tr, !_OhneXRefLayer);
            _lTab.Close();
            return _Ret;
        }

        /// <summary>
        /// Ermittelt eine Dictionary-Werte Paar mit dem Schlüssel Layername und dem Wert Id des LayerTableRecords
        /// Auf Wunsch wird auch die Info des XrefTableRecords ermittelt
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_IncludeXRefLayers">Sollen die Layer der XRefLayer mit ermittelt werden?
        /// Die Xref-Layer sind an der Anzufügenden Kennung zu erkennen. Beim Einlesen werden die Kennungen entfernt.</param>
        /// <param name="_OnlyXRefLayers">Werden nur die XRefLayer ermittelt?
        /// WICHTIG, setzt das Argument _IncludeXRefLayers auf True</param>
        /// <returns></returns>
        public static Dictionary<string, ObjectId> dtGetLayers(this Database _db, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers) {
            LayerTable _lTab = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
            Dictionary<string, ObjectId> _Ret = _lTab.dtGetLayerTableRecord(_tr, _IncludeXRefLayers, _OnlyXRefLayers);
            _lTab.Close();
            return _Ret;
        }
        #endregion


        /// <summary>
        /// Zeigt ein Dialog in dem Zeichnungslayernamen angezeigt werden, der gewünschte Layername wird anschließend zurück gegeben
        /// Ist kein Layer vorhanden, wird null zurück gegeben
        /// </summary>
        /// <param name="_db">Die Datenbank deren  "Layer" benutzt werden</param>
        /// <param name="_tr">Laufende Transaction</param>
        /// <param name="_Message">Titel des Dialog</param>
        /// <returns></returns>
        public static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message) {
            return _db.dtSelectLayerDialog(_tr, _Message, false, false);
        }

        /// <summary>
        /// Zeigt ein Dialog in dem Zeichnungslayernamen angezeigt werden, der gewünschte Layername wird anschließend zurück gegeben
        /// Ist kein Layer vorhanden, wird null zurück gegeben
        /// </summary>
        /// <param name="_db">Die Datenbank deren  "Layer" benutzt werden</param>
        /// <param name="_tr">Laufende Transaction</param>
        /// <param name="_Message">Titel des Dialog</param>
        /// <param name="_OhneXRefLayers">Sollen keine XRef-Layer (an dem Trennzeichen | erkenntlich) angezeigt werden?</param>
        /// <returns></returns>
        public static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _OhneXRefLayers) {
            return _db.dtSelectLayerDialog(_tr, _Message, !_OhneXRefLayers, false);
        }

        /// <summary>
        /// Zeigt ein Dialog in dem Zeichnungslayernamen angezeigt werden, der gewünschte Layername wird anschließend zurück gegeben
        /// Ist kein Layer vorhanden, wird null zurück gegeben
        /// </summary>
        /// <param name="_db">Die Datenbank deren  "Layer" benutzt werden</param>
        /// <param name="_tr">Laufende Transaction</param>
        /// <param name="_Message">Titel des Dialog</param>
        /// <param name="_IncludeXRefLayers">Sollen die Layer der XRefLayer mit ermittelt werden?
        /// Die Xref-Layer sind an der Anzufügenden Kennung zu erkennen. Beim Einlesen werden die Kennungen entfernt.</param>
        /// <param name="_OnlyXRefLayers">Werden nur die XRefLayer ermittelt?
        /// WICHTIG, setzt das Argument _IncludeXRefLayers auf True</param>
        /// <returns></returns>
        public static string dtSelectLayerDialog(this Database _db, Transaction _tr, string _Message, bool _IncludeXRefLayers, bool _OnlyXRefLayers) {
            string _Return = "";
            List<string> _alre = new List<string>();
            Dictionary<string, ObjectId> _LayerList = _db.dtGetLayers(_tr, _IncludeXRefLayers,_OnlyXRefLayers);
            foreach (string Key in _LayerList.Keys) {
                _alre.Add(Key);
            }
            if (_alre.Count == 0) {
                return null;
            }
            // With exactly one layer that name is returned without showing the dialog. With none,
            // null is returned.
            if (_alre.Count > 1) {
                frmsExtensions.SelectListItemDialog _sd = new frmsExtensions.SelectListItemDialog("Layer wählen", _Message, _alre);
                _sd.ShowDialog();
                // The chosen value is read from the dialog's _StyleName field after it closes.
                _Return = _sd._StyleName;
            } else {
                _Return = _alre[0];
            }
            return _Return;
        }

        #endregion
        #endregion

        /// <summary>
        /// Wandelt eine "Handle" in eine Object ID um
        /// </summary>
        /// <param name="_db">Datenbank in welcher gearbeitet wird</param>
        /// <param name="_HandleStr">"Handle"</param>
        /// <returns>ObjectId dieses "Handle" oder bei einem Fehler ObjectId.Null</returns>
        public static ObjectId dtHandleToObjectId(this Database _db, string _HandleStr) {
            try {
                Handle hand;
                ObjectId result;
                // The handle string is read as hexadecimal, for example "1A3" gives handle 419.
                // Malformed text or an unknown handle returns ObjectId.Null after a trace line.
                long handInLong = Convert.ToInt64(_HandleStr, 16);
                hand = new Handle(handInLong);
                // GetObjectId with false does not create an id for an unknown handle.
                result = _db.GetObjectId(false, hand, 0);
                return result;
            } catch (System.Exception exc) {
                Trace.WriteLine(String.Format("Exception: {0}\r\nFunction: HandleToObjectId, Handle String: {1}", exc, _HandleStr));
                return ObjectId.Null;
            }
        }

        #region Purge-Functions


        /// <summary>
        /// Löscht alle überflüssigen Tabelleneinträge in der Database
        /// </summary>
        /// <param name="_db"></param>
        public static void dtPurge(this Database _db, Transaction _tr) {
            // Three passes over all tables, because erasing records in one table can leave records
            // in a table handled earlier unreferenced. For example, a layer used only by a block
            // that is purged in the same pass.
            for (int i = 0; i <= 2; i++) {
                //BlockTable
                _db.dtPurgeTable(_tr, "BLOCK");
                //LayerTable
                _db.dtPurgeTable(_tr, "LAYER");
                //TextStyleTable
                _db.dtPurgeTable(_tr, "STYLE");
                //LinetypeTable
                _db.dtPurgeTable(_tr, "LTYP");
                //RegAppTable
                _db.dtPurgeTable(_tr, "APPID");
                //DimStyleTable
                _db.dtPurgeTable(_tr, "DIMSTYLE");
                //ViewportTable
                _db.dtPurgeTable(_tr, "VIEWPORT");
                //ViewTable
                _db.dtPurgeTable(_tr, "VIEW");
                //UcsTable
                _db.dtPurgeTable(_tr, "UCS");
            }
        }

        /// <summary>
        /// Löscht die überflüssigen Einträge der angegebenen Tabelle in der Database
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_SymbolTableName">Name der Tabelle "LAYER","BLOCK","STYLE","LTYP","APPID","DIMSTYLE","VIEWPORT","VIEW","UCS"</param>
        public static void dtPurgeTable(this Database _db, Transaction _tr, string _SymbolTableName) {
            SymbolTable _SymbTab = null;
            switch (_SymbolTableName.ToUpper()) {
                case "LAYER":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
                    break;
                case "BLOCK":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                    break;
                case "STYLE":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.TextStyleTableId, OpenMode.ForRead);
                    break;
                case "LTYP":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.LinetypeTableId, OpenMode.ForRead);
                    break;
                case "APPID":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                    break;
                case "DIMSTYLE":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.DimStyleTableId, OpenMode.ForRead);
                    break;
                case "VIEWPORT":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.ViewportTableId, OpenMode.ForRead);
                    break;
                case "VIEW":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.ViewTableId, OpenMode.ForRead);
                    break;
                case "UCS":
                    _SymbTab = (SymbolTable)_tr.GetObject(_db.UcsTableId, OpenMode.ForRead);
                    break;
            }
            // Put together a list of all the records in the table;
            // this will be used to determine whether each has 
            // been referenced or not
            ObjectIdCollection _LTabRecIdCol = new ObjectIdCollection();
            foreach (ObjectId _tabId in _SymbTab) {
                _LTabRecIdCol.Add(_tabId);
            }

            // Purge removes from the collection every id that is still referenced. Only the
            // unreferenced ids remain for erasing below.
            _db.Purge(_LTabRecIdCol);

            // Purge only keeps the ids that nothing references, so everything left in the
            // collection here can be erased. Erasing one record can free others it referenced. So
            // after each round the collection is rebuilt from the records not yet erased and
            // purged again, and the loop ends once a Purge call leaves nothing.
            while (_LTabRecIdCol.Count > 0) {
                foreach (ObjectId _itemId in _LTabRecIdCol) {

                    SymbolTableRecord _Layer = (SymbolTableRecord)_tr.GetObject(_itemId, OpenMode.ForWrite);
                    _Layer.Erase(true);
                    _Layer.Close();
                }
                _LTabRecIdCol = new ObjectIdCollection();
                foreach (ObjectId id2 in _SymbTab) {
                    if (!id2.IsErased) {
                        _LTabRecIdCol.Add(id2);
                    }
                }
                _db.Purge(_LTabRecIdCol);
            }
            _SymbTab.Close();
        }
        #endregion

        #region Tools

        /// <summary>
        /// Xrefs werden gebunden
        /// </summary>
        /// <param name="_db"></param>
        public static List<string> dtXRefsBind(this Database _db) {
            ObjectIdCollection _XrefsObjIdCol = new ObjectIdCollection();
            List<string> _Layers = new List<string>();
            List<string> _unLockedLayers = new List<string>();
            using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                // All locked layers are unlocked in their own committed transaction before
                // binding. The same layers are locked again at the end.
                _unLockedLayers = _db.dtLayerUnlockAll(_tr);
                _tr.Commit();
            }
            using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                _XrefsObjIdCol = _db.dtGetXrefs(_tr);
            }
            foreach (ObjectId _ObjId in _XrefsObjIdCol) {
                using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                    BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(_ObjId, OpenMode.ForWrite);
                    // The list returns the names of all records found by dtGetXrefs, whether or
                    // not the bind succeeded.
                    _Layers.Add(btr.Name);
                    // The xref flags are read before the record is closed. Ids that are not
                    // external or overlay references are only collected by name.
                    bool _IsXref = btr.IsFromExternalReference || btr.IsFromOverlayReference;
                    btr.Close();
                    ObjectIdCollection _TempIdCol = new ObjectIdCollection();
                    _TempIdCol.Add(_ObjId);
                    if (_IsXref) {
                        try {
                            // Each xref is reloaded and then bound on its own. BindXrefs with true
                            // binds in insert mode. Failures of one xref are swallowed, so the
                            // others are still processed.
                            _db.ReloadXrefs(_TempIdCol);
                            _db.BindXrefs(_TempIdCol, true);
                        } catch {
                            //No Xref
                        }
                    }
                    _tr.Commit();
                }
            }
            using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                _db.dtLayerLock(_tr, _unLockedLayers);
                _tr.Commit();
            }
            return _Layers;
        }

        /// <summary>
        /// Ermittelt die derzeit in der Zeichnung aktiven AcDbDictionary-Objekte
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static List<ObjectId> dtGetDBDictionaries(this Database _db, Transaction _tr) {
            List<ObjectId> _DbDics = new List<ObjectId>();
            // The named objects dictionary is opened for write although it is only enumerated.
            using (DBDictionary _NamObj = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite)) {
                foreach (DBDictionaryEntry de in _NamObj) {
                    _DbDics.Add(de.Value);
                }
                _NamObj.Close();
            }
            return _DbDics;
        }

        /// <summary>
        /// Ermittelt ein AcDbDictionary-Objekte mit dem gegebenen Schlüssel
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static ObjectId dtGetDBDictionary(this Database _db, Transaction _tr, string _Key) {
            ObjectId _DictID = ObjectId.Null;
            using (DBDictionary _NamObj = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForWrite)) {
                foreach (DBDictionaryEntry de in _NamObj) {
                    // Keys are compared case-insensitively. If several keys match, the last one
                    // wins, and Null means none matched.
                    if (de.Key.ToUpper() == _Key.ToUpper()) {
                        _DictID = de.Value;
                    }
                }
                _NamObj.Close();
            }
            return _DictID;

        }

        /// <summary>
        /// Setzt den Layout-Tab mit dem angegebenen Namen als aktiv
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_LayoutName"></param>
        public static void dtSetLayoutToCurrent(this Database _db, string _LayoutName ) {
            using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                // Switching CTAB is what makes the layout current, and the transaction does not
                // take part in it.
                Application.SetSystemVariable("CTAB", _LayoutName);
                _tr.Commit();
            }
        }

        /// <summary>
        /// Setzt die Layout-ID als aktiven Layout
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_LayoutId"></param>
        /// <param name="_IdIsBlocktableRecordId"></param>
        public static void dtSetLayoutToCurrent(this Database _db, ObjectId _LayoutId, bool _IdIsBlocktableRecordId) {
            using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                ObjectId _btrid = _LayoutId;
                // With the flag set, the id is a layout's block table record and its LayoutId is
                // used. Otherwise the id must already be a Layout.
                if (_IdIsBlocktableRecordId) {
                    BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_LayoutId, OpenMode.ForRead);    
                    _btrid = _btr.LayoutId;
                    _btr.Close();
                }
                Layout _lay = (Layout)_tr.GetObject(_btrid, OpenMode.ForRead);
                string _LayoutName = _lay.LayoutName;
                _lay.Close();
                Application.SetSystemVariable("CTAB", _LayoutName);
                _tr.Commit();
            }
        }


        //DrawingProperty
        public static void dtSetDwgProperty(this Database _db, string _PropertyName, string _PropertyValue, bool _Overwrite) {
            using (Transaction t = _db.TransactionManager.StartTransaction()) {
                DrawingProperties.dtSetCostumProperties(_db, _PropertyName, _PropertyValue, _Overwrite);
                t.Commit();
            }
        }

        public static void dtSetDwgProperties(this Database _db, List<KeyValuePair<string,string>> _Properties, bool _Overwrite) {
            using (Transaction t = _db.TransactionManager.StartTransaction()) {
                foreach (KeyValuePair<string, string> _Prop in _Properties) {
                    DrawingProperties.dtSetCostumProperties(_db, _Prop.Key, _Prop.Value, _Overwrite);
                }
                t.Commit();
            }
        }


        /// <summary>
        /// Ermittelt die Namen der Blöcke in der Zeiung die das Attribute mit dem Attribut-Tag enthalten
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Attribute"></param>
        /// <returns></returns>
        public static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute) {
            List<string> _AttributeTagList = new List<string>();
            _AttributeTagList.Add(_Attribute);
            return _db.dtGetBlocksWithAttribute(_AttributeTagList);
        }

        /// <summary>
        /// Ermittelt die Namen der Blöcke in der Zeiung die die Attribute mit den Attribut-Tag enthalten
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Attribute"></param>
        /// <returns></returns>
        public static List<string> dtGetBlocksWithAttribute(this Database _db, string _Attribute, bool _MustHaveAll) {
            List<string> _AttributeTagList = new List<string>();
            _AttributeTagList.Add(_Attribute);
            return _db.dtGetBlocksWithAttribute(_AttributeTagList, _MustHaveAll);
        }

        /// <summary>
        /// Ermittelt die Namen der Blöcke in der Zeiung, die alle Attribute mit dem Attribut-Tag enthalten
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Attributes">Liste der Attributenames, die Blöcke enthalten müssen um gelistet zu werden
        /// Derzeit wird auch nur die erste Ebene denr Blockattribute ausgewertet. Geschachtelte Attribute werden nicht ausgewertet</param>
        /// <returns></returns>
        public static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes) {
            Dictionary<string, bool> _AttributeTags = new Dictionary<string, bool>();
            foreach (string _Att in _Attributes) {
                // Tags are compared case-insensitively. A tag given twice, or twice in different
                // case, makes Dictionary.Add throw.
                _AttributeTags.Add(_Att.ToUpper(), false);

            }
            List<string> _Ret = new List<string>();
            using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                ObjectIdCollection _Blocks = _db.dtGetBlockTableRecords(_tr, true);
                foreach (ObjectId _BtrId in _Blocks) {
                    BlockTableRecord _BlockBTR = (BlockTableRecord)_tr.GetObject(_BtrId, OpenMode.ForRead);
                    string _BlockName = _BlockBTR.Name;
                    foreach (ObjectId _Oid in _BlockBTR) {
                        Entity _Entity = (Entity)_tr.GetObject(_Oid, OpenMode.ForRead);
                        // Only AttributeDefinitions directly in each block are checked, by exact
                        // type, and nested blocks are not searched. Anonymous blocks are included.
                        if (_Entity.GetType() == typeof(AttributeDefinition)) {
                            if (_AttributeTags.ContainsKey(((AttributeDefinition)_Entity).Tag.ToUpper())) {
                                _AttributeTags[((AttributeDefinition)_Entity).Tag.ToUpper()] = true;
                            } else {
                                foreach (string _att in _Attributes) {
                                    // A "*" at the end makes the entry a prefix wildcard, for
                                    // example "POS*" matches the tags "POS1" and "POSX". An empty
                                    // string in the list throws here, because Substring gets a
                                    // length of -1.
                                    string _vorKennung = _att.Substring(0, _att.Length - 1);
                                    if (_att.EndsWith("*") && ((AttributeDefinition)_Entity).Tag.ToUpper().StartsWith(_vorKennung.ToUpper())) {
                                        // The wildcard entry itself is marked as found for this
                                        // block.
                                        _AttributeTags[_att.ToUpper()] = true;
                                    }
                                }
                            }
                        }
                        _Entity.Close();
                    }
                    _BlockBTR.Close();
                    // This stays true only when every entry, exact or wildcard, was found in this
                    // block. Only then is the block name added.
                    bool _AtLeastOneFalse = true;
                    foreach (string _Att in _Attributes) {
                        //Alle Attribute abgearbeitet
                        if (!_AttributeTags[_Att.ToUpper()]) {
                            _AtLeastOneFalse = false;
                        }
                        // The flags are reset after each block, so found tags do not carry
                        // over to the next block.
                        _AttributeTags[_Att.ToUpper()] = false;
                    }
                    if (_AtLeastOneFalse) {
                        _Ret.Add(_BlockName);
                    }
                }
                _tr.Commit();
            }
            return _Ret;
        }

        /// <summary>
        /// Ermittelt die Namen der Blöcke in der Zeiung, die die angegebenen Attribute enthalten
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Attributes">Liste der Attributenames, die Blöcke enthalten müssen um gelistet zu werden
        /// Derzeit wird auch nur die erste Ebene denr Blockattribute ausgewertet. Geschachtelte Attribute werden nicht ausgewertet</param>
        /// <returns></returns>
        public static List<string> dtGetBlocksWithAttribute(this Database _db, List<string> _Attributes, bool _MustHaveAll) {
            if (_MustHaveAll) {
                return _db.dtGetBlocksWithAttribute(_Attributes);
            } else {
                Dictionary<string, bool> _AttributeTags = new Dictionary<string, bool>();
                foreach (string _Att in _Attributes) {
                    _AttributeTags.Add(_Att.ToUpper(), false);

                }
                List<string> _Ret = new List<string>();
                using (Transaction _tr = _db.TransactionManager.StartTransaction()) {
                    ObjectIdCollection _Blocks = _db.dtGetBlockTableRecords(_tr, true);
                    foreach (ObjectId _BtrId in _Blocks) {
                        BlockTableRecord _BlockBTR = (BlockTableRecord)_tr.GetObject(_BtrId, OpenMode.ForRead);
                        string _BlockName = _BlockBTR.Name;
                        foreach (ObjectId _Oid in _BlockBTR) {
                            Entity _Entity = (Entity)_tr.GetObject(_Oid, OpenMode.ForRead);
                            if (_Entity.GetType() == typeof(AttributeDefinition)) {
                                if (_AttributeTags.ContainsKey(((AttributeDefinition)_Entity).Tag.ToUpper())) {
                                    //Das Attribut wird gesucht
                                    _AttributeTags[((AttributeDefinition)_Entity).Tag.ToUpper()] = true;
                                }
                            }
                            _Entity.Close();
                        }
                        _BlockBTR.Close();
                        // In this mode the flag becomes true when any one requested tag is found,
                        // and wildcards are not handled.
                        bool _AtLeastOneFalse = false;
                        foreach (string _Att in _Attributes) {
                            if (_AttributeTags[_Att.ToUpper()]) {
                                //das gesuchte Attribut befindet sich in diesem Block
                                _AtLeastOneFalse = true;
                            }
                            _AttributeTags[_Att.ToUpper()] = false;
                        }
                        if (_AtLeastOneFalse) {
                            _Ret.Add(_BlockName);
                        }
                    }
                    _tr.Commit();
                }
                return _Ret;
            }
        }


        /// <summary>
        /// Ermittelt den derzeit aktiven Layout als BlockTableRecord 
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_om"></param>
        /// <returns></returns>
        public static BlockTableRecord dtGetCurrentSpace(this Database _db, OpenMode _om) {
            BlockTable _BlockTab = null;
            BlockTableRecord _NewBTR = null;
            try {
                ObjectId _blockTableId = _db.BlockTableId;
                _BlockTab = (BlockTable)_blockTableId.Open(OpenMode.ForRead);

                // TileMode true means model space is current, otherwise the paper space block is
                // opened. Any failure is swallowed and returns null. The caller must close the
                // returned record because it was opened with Open.
                if (_db.TileMode) {
                    ObjectId _msId = _BlockTab[BlockTableRecord.ModelSpace];
                    _NewBTR = (BlockTableRecord)_msId.Open(_om);
                    return _NewBTR;
                } else {
                    _NewBTR = (BlockTableRecord)_BlockTab[BlockTableRecord.PaperSpace].Open(_om);
                    return _NewBTR;
                }
            } catch {
            } finally {
                if (_BlockTab != null) {
                    _BlockTab.Close();
                }
            }

            return _NewBTR;
        }
        /// <summary>
        /// Prüft ob der Block in der Zeichnung (Datenbank) vorhanden ist.
        /// Gibt einen Text mit dem Ergebnis im Editor aus.
        /// </summary>
        /// <param name="Blockname">Name, der zu überprüfenden Block</param>
        /// <returns></returns>
        public static bool dtBlockExist(this Database _db, Editor _ed, string Blockname, bool _showMessage) {
            string _antw = "\nBlock \"" + Blockname + "\" ";
            Boolean _Existiert = false;
            BlockTable BT = null;
            try {
                BT = (BlockTable)_db.BlockTableId.Open(OpenMode.ForRead);
                // The indexer throws for a missing name, which is caught and reported as not
                // found.
                ObjectId BTrecord = BT[Blockname];
                if (!BTrecord.IsNull) _Existiert = true;
            } catch {
            } finally {
                if (BT != null) {
                    BT.Close();
                }
            }
            if (!_Existiert) _antw += " NICHT ";
            _antw += "gefunden.";
            if (_showMessage) {
                _ed.WriteMessage(_antw);;
            }
            return _Existiert;
        }


        /// <summary>
        /// Verschiebt alle Objekte aus _vonLayer nach _NachLayer und löscht anschließend _vonLayer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_vonLayer">Layer aus dem die Einträge verschoben und anschließend gelöscht werden</param>
        /// <param name="_nachLayer">Layer dem die Objekte zugewiesen werden</param>
        public static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer) {
            dtMergeLayer(_db,_tr, _vonLayer, _nachLayer, _db.dtGetAllObjectIds(_tr));
        }
        
        /// <summary>
        /// Verschiebt alle Objekte aus _vonLayer nach _NachLayer und löscht anschließend _vonLayer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_vonLayer">Layer aus dem die Einträge verschoben und anschließend gelöscht werden</param>
        /// <param name="_nachLayer">Layer dem die Objekte zugewiesen werden</param>
        /// <param name="_EntityIdsForChangeLayer">Die Objekte die zu verschieben sind</param>
        public static void dtMergeLayer(this Database _db, Transaction _tr, string _vonLayer, string _nachLayer, ObjectIdCollection _EntityIdsForChangeLayer) {
            LayerTableRecord _VonLayer = _db.dtGetLayerTableRecord(_tr, _vonLayer);
            if (_VonLayer == null) return;
            // Moving the entities and deleting the source layer is left to dtLayerMergeTo. By
            // default all entity ids of the database are passed, including attribute references.
            _VonLayer.dtLayerMergeTo(_tr, _nachLayer, _EntityIdsForChangeLayer);
            _VonLayer.Close();
        }

        /// <summary>
        /// Verschiebt alle Objekte aus _vonLayer nach _NachLayer und löscht anschließend _vonLayer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_vonLayerId">Id des Layers aus dem die Einträge verschoben und anschließend gelöscht werden</param>
        /// <param name="_nachLayerId">Id des Layers dem die Objekte zugewiesen werden</param>
        public static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId) {
            dtMergeLayer(_db,_tr, _vonLayerId, _nachLayerId, _db.dtGetAllObjectIds(_tr));
        }
        
        /// <summary>
        /// Verschiebt alle Objekte aus _vonLayer nach _NachLayer und löscht anschließend _vonLayer
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_tr"></param>
        /// <param name="_vonLayerId">Id des Layers aus dem die Einträge verschoben und anschließend gelöscht werden</param>
        /// <param name="_nachLayerId">Id des Layers dem die Objekte zugewiesen werden</param>
        /// <param name="_EntityIdsForChangeLayer">Die Objekte die zu verschieben sind</param>
        public static void dtMergeLayer(this Database _db, Transaction _tr, ObjectId _vonLayerId, ObjectId _nachLayerId, ObjectIdCollection _EntityIdsForChangeLayer) {
            LayerTableRecord _VonLayer = (LayerTableRecord)_tr.GetObject(_vonLayerId, OpenMode.ForRead);
            _VonLayer.dtLayerMergeTo(_tr, _nachLayerId, _EntityIdsForChangeLayer);
            _VonLayer.Close();
        }
        #endregion
    }
}
