/*
 * Wraps one AutoCAD drawing for block work. It scans the block table into categorized id
 * collections, name tables and name arrays, checks whether a block definition exists, imports
 * missing definitions from DWG files, and inserts block references with scale, rotation, layer and
 * optional attribute references. The constructors capture the document, database and editor and
 * usually run GetBlocks at once; only Refresh and RefreshBlockDaten rerun it, since no other
 * method updates the cached lists. Most InsertBlockReference overloads pick a layer, call
 * BlockExist with a base name and folder so a missing definition gets imported through
 * ImportBlockDWG, then hand the full name to InsertBlockSub, which builds the reference and calls
 * addBlockAttributes. Many database objects are opened with Open and closed by hand rather than
 * through the surrounding transactions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;


using ElroLor.Tools.SUBs;
namespace ElroLor.Tools.SUBs
{
    /// <summary>
    /// Holds the cached block scan together with the document, database and editor that every
    /// lookup, import and insert works against, so one instance serves one drawing at a time.
    /// </summary>
    public class Blockfunctions
    {
        // Dateifunktionen
        private FileFunctions _FF;
        /// <summary>
        /// Supplies, through GetCurrentSpace, the space record that both InsertBlockSub variants
        /// append new references to.
        /// </summary>
        private SubFunction _DwgSubs;

        //Attributes (Werte)
        private string ZeichnungName = "";
        /// <summary>
        /// These drawing-file values are copied from _FF at construction and again by Refresh and
        /// RefreshZeichnung, so they follow the document name current at that moment.
        /// </summary>
        private string ZeichnungBaseName = "";
        private string ZeichnungVerzeichnis = "";
        //
        //Blocknamen
        private string[] _BlocksAllNamen = new string[0];           // Alle Blöcke
        /// <summary>
        /// Each name array is rebuilt by GetBlocks from the keys of the matching hashtable, so its
        /// order is the hashtable's and not the block table's; it stays empty until a scan runs.
        /// </summary>
        private string[] _BlocksNormalNamen = new string[0];        // Alle normalen Blöcke 
        private string[] _BlocksAnonymNamen = new string[0];        // Alle anonymen (*U;*H;*D) Blöcke
        private string[] _BlocksDynamicNamen = new string[0];       // Alle dynamischen Blöcke
        private string[] _BlocksXrefsNamen = new string[0];         // Alle Xreferenzen
        private string[] _BlocksXrefOverlaysNamen = new string[0];  // Alle Overlay Blöcke
        private string[] _BlocksProxysNamen = new string[0];        // Alle Proxys
        private string[] _BlocksLayoutsNamen = new string[0];       // Alle LayoutBlöcke

        // Blocklist
        private ObjectIdCollection _BlocksAll;
        /// <summary>
        /// These collections stay null until GetBlocks runs, which the four-argument constructor
        /// skips when ReadAllBlocks is false; every GetBlocks call replaces them with new instances
        /// instead of clearing them.
        /// </summary>
        private ObjectIdCollection _BlocksNormal;
        private ObjectIdCollection _BlocksAnonym;
        private ObjectIdCollection _BlocksDynamic;
        private ObjectIdCollection _BlocksXrefs;
        private ObjectIdCollection _BlocksXrefOverlays;
        private ObjectIdCollection _BlocksProxys;
        private ObjectIdCollection _BlocksLayouts;
        // Blockname Hashtable
        private System.Collections.Hashtable _BlocksAllList = new System.Collections.Hashtable(); 
        /// <summary>
        /// Each hashtable maps a block record name to its ObjectId and is replaced with a new
        /// instance on every GetBlocks call, so a table fetched earlier keeps the old scan.
        /// </summary>
        private System.Collections.Hashtable _BlocksNormalList = new System.Collections.Hashtable();
        private System.Collections.Hashtable _BlocksAnonymList = new System.Collections.Hashtable();
        private System.Collections.Hashtable _BlocksDynamicList = new System.Collections.Hashtable();
        private System.Collections.Hashtable _BlocksXrefsList = new System.Collections.Hashtable();
        private System.Collections.Hashtable _BlocksXrefOverlaysList = new System.Collections.Hashtable();
        private System.Collections.Hashtable _BlocksProxysList = new System.Collections.Hashtable();
        private System.Collections.Hashtable _BlocksLayoutsList = new System.Collections.Hashtable();

        string _Ixlano = "";
        // AutoCAD Entities
        private Editor    _ed;
        private Document  _doc;
        /// <summary>
        /// Used for block table lookups, inserts and imports; it can be replaced through DB and
        /// then differ from _doc.Database, which GetBlocks reads instead.
        /// </summary>
        private Database  _db;

        /// <summary>
        /// When true, BlockExist and ImportBlockDWG write their found or not-found lines to _ed;
        /// ImportBlockFromDrawing writes its messages whatever this flag holds.
        /// </summary>
        private bool _MessagesShow = false;

        #region Properties
        /// <summary>
        /// The getters hand out the live collection instances. Callers see the scan that was
        /// current when they fetched them, because GetBlocks swaps in new objects rather than
        /// refilling these.
        /// </summary>
        public ObjectIdCollection BlocksAll
        {
            get { return _BlocksAll; }
        }
        public ObjectIdCollection BlocksNormal
        {
            get { return _BlocksNormal; }
        }
        public ObjectIdCollection BlocksAnonym
        {
            get { return _BlocksAnonym; }
        }
        public ObjectIdCollection BlocksDynamic
        {
            get { return _BlocksDynamic; }
        }
        public ObjectIdCollection BlocksXrefs
        {
            get { return _BlocksXrefs; }
        }
        public ObjectIdCollection BlocksXrefOverlays
        {
            get { return _BlocksXrefOverlays; }
        }
        public ObjectIdCollection BlocksProxys
        {
            get { return _BlocksProxys; }
        }
        public ObjectIdCollection BlocksLayouts
        {
            get { return _BlocksLayouts; }
        }
        public string[] BlocksAllNamen
        {
            get { return _BlocksAllNamen; }
        }
        public string[] BlocksNormalNamen
        {
            get { return _BlocksNormalNamen; }
        }
        public string[] BlocksAnonymNamen
        {
            get { return _BlocksAnonymNamen; }
        }
        public string[] BlocksDynamicNamen
        {
            get { return _BlocksDynamicNamen; }
        }
        public string[] BlocksXrefsNamen
        {
            get { return _BlocksXrefsNamen; }
        }
        public string[] BlocksXrefOverlaysNamen
        {
            get { return _BlocksXrefOverlaysNamen; }
        }
        public string[] BlocksProxysNamen
        {
            get { return _BlocksProxysNamen; }
        }
        public string[] BlocksLayoutsNamen
        {
            get { return _BlocksLayoutsNamen; }
        }
        public Hashtable BlocksAllList
        {
            get { return _BlocksAllList; }
        }
        public Hashtable BlocksNormalList
        {
            get { return _BlocksNormalList; }
        }
        public Hashtable BlocksAnonymList
        {
            get { return _BlocksAnonymList; }
        }
        public Hashtable BlocksDynamicList
        {
            get { return _BlocksDynamicList; }
        }
        public Hashtable BlocksXrefsList
        {
            get { return _BlocksXrefsList; }
        }
        public Hashtable BlocksXrefOverlaysList
        {
            get { return _BlocksXrefOverlaysList; }
        }
        public Hashtable BlocksProxysList
        {
            get { return _BlocksProxysList; }
        }
        public Hashtable BlocksLayoutsList
        {
            get { return _BlocksLayoutsList; }
        }

        //
        public bool MessagesShow
        {
            get { return _MessagesShow; }
            set { _MessagesShow = value; }
        }
        //
        public Database DB
        {
            // Setting DB redirects lookups, inserts and imports, but the cached block lists come
            // from _doc.Database and are not rebuilt here.
            get { return _db; }
            set { _db = value; }
        }
        public Document Doc
        {
            // Setting Doc leaves _ed and _FF as they were; Refresh rebuilds _FF and the block
            // lists from the new document, while messages still go to the editor captured at
            // construction.
            get { return _doc; }
            set { _doc = value; }
        }
        #endregion Properties

        #region konstruktor

        /// <summary>
        /// Scans the block table right away, so the collection properties are filled after
        /// construction; messages stay off. The doc argument is dereferenced at once for its Editor
        /// and Name, so a null document throws here.
        /// </summary>
        public Blockfunctions(Document doc, Database db)
        {
            _doc = doc;
            _db = db;
            _ed = _doc.Editor;

            _FF = new FileFunctions(_doc.Name);
            _DwgSubs = new SubFunction();

            GetBlocks();

            ZeichnungBaseName = _FF.DateiBaseName;
            ZeichnungName = _FF.DateiName;
            ZeichnungVerzeichnis = _FF.DateiPath;
        }

        /// <summary>
        /// Same as the two-argument constructor, with the message flag set after the scan;
        /// GetBlocks writes no messages, so the order does not change any output.
        /// </summary>
        public Blockfunctions(Document doc, Database db, bool ShowStatusMessages)
        {

            _doc = doc;
            _db = db;
            _ed = _doc.Editor;

            _FF = new FileFunctions(_doc.Name);
            _DwgSubs = new SubFunction();

            GetBlocks();

            ZeichnungBaseName = _FF.DateiBaseName;
            ZeichnungName = _FF.DateiName;
            ZeichnungVerzeichnis = _FF.DateiPath;

            _MessagesShow = ShowStatusMessages;
        }

        /// <summary>
        /// With ReadAllBlocks false no scan runs: the ObjectIdCollection properties return null and
        /// the hashtables and name arrays stay empty until Refresh or RefreshBlockDaten is called.
        /// </summary>
        public Blockfunctions(Document doc, Database db, bool ShowStatusMessages, bool ReadAllBlocks)
        {
            _doc = doc;
            _db = db;
            _ed = _doc.Editor;

            _FF = new FileFunctions(_doc.Name);
            _DwgSubs = new SubFunction();
            if (ReadAllBlocks)
            {
                GetBlocks();
            }

            ZeichnungBaseName = _FF.DateiBaseName;
            ZeichnungName = _FF.DateiName;
            ZeichnungVerzeichnis = _FF.DateiPath;

            _MessagesShow = ShowStatusMessages;
        }
        #endregion konstruktor

        #region public functions
        /// <summary>
        /// Rebuilds _FF from the current document name before rescanning, so both the file values
        /// and the block lists reflect a renamed drawing or a replaced Doc; _DwgSubs and _ed are
        /// kept.
        /// </summary>
        public void Refresh()
        {
            _FF = new FileFunctions(_doc.Name);
            GetBlocks();

            ZeichnungBaseName = _FF.DateiBaseName;
            ZeichnungName = _FF.DateiName;
            ZeichnungVerzeichnis = _FF.DateiPath;
        }

        /// <summary>
        /// Updates only the file-derived values; the block lists keep their last scan.
        /// </summary>
        public void RefreshZeichnung()
        {
            _FF = new FileFunctions(_doc.Name);

            ZeichnungBaseName = _FF.DateiBaseName;
            ZeichnungName = _FF.DateiName;
            ZeichnungVerzeichnis = _FF.DateiPath;
        }

        /// <summary>
        /// Rescans without touching the file values; imports and inserts never refresh the cached
        /// lists themselves, so call this after them when the lists are needed.
        /// </summary>
        public void RefreshBlockDaten()
        {
            GetBlocks();
        }

        // BlocksFunktionen
        public bool BlockExist(string Blockname)
        {
            // Reads the block table directly instead of the cached lists, so definitions imported
            // since the last scan are found. Both names are upper-cased before comparing, so
            // "Door" matches "DOOR"; the loop keeps going after a match and closes each record
            // after reading it.
            string _Ausgabe = "\nBlock \"" + Blockname + "\" ";
            bool _Exist = false;

            // Get the block table from the drawing
            BlockTable _acBlkTbl = null;
            // Records are opened with Open and closed explicitly rather than through moTrans. Any
            // exception inside, including one from a null Blockname at ToUpper, is swallowed and
            // leaves the result false.
            using (Transaction moTrans = _db.TransactionManager.StartTransaction())
            {
                try
                {
                    ObjectId TableId = _db.BlockTableId;
                    _acBlkTbl = (BlockTable)TableId.Open(OpenMode.ForRead);
                    SymbolTableEnumerator acBlkTblEnm = _acBlkTbl.GetEnumerator();

                    ObjectId acBlkTblRecId;
                    BlockTableRecord acBlkTblRec;

                    while (acBlkTblEnm.MoveNext())
                    {
                        acBlkTblRecId = acBlkTblEnm.Current;
                        acBlkTblRec = (BlockTableRecord)acBlkTblRecId.Open(OpenMode.ForRead);
                        if (acBlkTblRec.Name.ToUpper() == Blockname.ToUpper())
                        {
                            _Exist = true;
                        }
                        acBlkTblRec.Close();
                    }
                }
                catch
                {
                }
                finally
                {
                    // Closing the table in finally keeps it from staying open for read when
                    // opening a record fails partway through the loop.
                    if (_acBlkTbl != null) {  _acBlkTbl.Close(); }
                }
            }
            if (!_Exist) { _Ausgabe = _Ausgabe + " NICHT "; }
            _Ausgabe = _Ausgabe + "gefunden.";

            if (_MessagesShow)
            {
                _ed.WriteMessage(_Ausgabe);
            }
            return _Exist;
        }

        /// <summary>
        /// Checks the drawing first; only when the block is missing does it build a FileFunctions
        /// from Blockname, ImportPath and "dwg" and, if that reports Exist, import its
        /// DateiFullName. Returns true if the block was already there or the import ran. With
        /// messages on, the inner BlockExist and ImportBlockDWG calls print their own lines before
        /// this one.
        /// </summary>
        public bool BlockExist(string Blockname, string ImportPath)
        {
            string _Ausgabe = "\nBlock \"" + Blockname + "\" ";
            bool _Exist = false;

            // Do we have such a block in the file?
            bool flag = BlockExist(Blockname);
            if (!flag)
            {
                // This local _FF shadows the field of the same name, so the drawing's stored file
                // values are left untouched.
                FileFunctions _FF = new FileFunctions(Blockname,ImportPath,"dwg");
                string file = _FF.DateiFullName;

                if (_FF.Exist)
                {
                    _Exist = ImportBlockDWG(_FF.DateiFullName);
                }
            }
            else
            {
                _Exist = true;
            }
            if (!_Exist) { _Ausgabe = _Ausgabe + "NICHT "; }
            if (_MessagesShow)
            {
                _ed.WriteMessage(_Ausgabe + "gefunden.");
            }
            return _Exist;
        }

        /// <summary>
        /// If the target layer does not exist, the reference goes to the layer returned by
        /// GetCurrentLayer. BlockName may carry a path: its DateiBaseName is looked up or imported
        /// from DateiPath, and the full BlockName is passed on so InsertBlockSub reduces it the
        /// same way. Returns a default ObjectId when the definition could not be found or imported.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, double ScaleX, double ScaleY, double ScaleZ, double Rotation, string _TargetLayer)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            if (!_LF.layer_exists(_TargetLayer))
            {
                _TargetLayer = _LF.GetCurrentLayer();
            }

            ObjectId _ObjektID = new ObjectId();

            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
            {
                _ObjektID = InsertBlockSub(BlockName, _TargetPoint, ScaleX, ScaleY, ScaleZ, Rotation, _TargetLayer, true);
            }
            return _ObjektID;
        }

        /// <summary>
        /// Works inside the caller's transaction: no existence check, import, layer fallback or
        /// document lock happens here, so the block must already be defined and the reference lasts
        /// only if the caller commits _t. Scale is used on all three axes, e.g. 2 gives factors
        /// (2,2,2); _errorMsg receives the step trail from InsertBlockSub.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, double Scale, double Rotation, string _TargetLayer, Transaction _t, out string _errorMsg)
        {
            ObjectId _ObjektID = new ObjectId();
            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            string _err = "||XXX||" + BlockName;
            _ObjektID = InsertBlockSub(BlockName, _TargetPoint, Scale, Scale, Scale, Rotation, _TargetLayer, _t, out _err, true);
            _errorMsg = _err;
            return _ObjektID;
        }

        /// <summary>
        /// Uniform scale 1 with the given rotation, which goes straight to BlockReference.Rotation
        /// and is therefore in radians; the layer fallback works as in the first overload.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, double Rotation, string _TargetLayer)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            if (!_LF.layer_exists(_TargetLayer))
            {
                _TargetLayer = _LF.GetCurrentLayer();
            }

            ObjectId _ObjektID = new ObjectId();

            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
            {
                _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, Rotation, _TargetLayer, true);
            }
            return _ObjektID;
        }

        /// <summary>
        /// Defaults to scale 1,1,1 and rotation 0, with the same layer fallback and import path as
        /// the first overload.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, string _TargetLayer)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            if (!_LF.layer_exists(_TargetLayer))
            {
                _TargetLayer = _LF.GetCurrentLayer();
            }

            ObjectId _ObjektID = new ObjectId();

            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
            {
                _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, 0, _TargetLayer, true);
            }
            return _ObjektID;
        }

        /// <summary>
        /// Without a layer argument the reference goes on the layer returned by GetCurrentLayer;
        /// the scale factors may differ per axis.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, double ScaleX, double ScaleY, double ScaleZ, double Rotation)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            string _TargetLayer = _LF.GetCurrentLayer();

            ObjectId _ObjektID = new ObjectId();

            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
            {
                _ObjektID = InsertBlockSub(BlockName, _TargetPoint, ScaleX, ScaleY, ScaleZ, Rotation, _TargetLayer, true);
            }
            return _ObjektID;
        }

        /// <summary>
        /// One scale value is used for X, Y and Z; the layer is the current one.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, double Scale, double Rotation)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            string _TargetLayer = _LF.GetCurrentLayer();

            ObjectId _ObjektID = new ObjectId();

            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
            {
                _ObjektID = InsertBlockSub(BlockName, _TargetPoint, Scale, Scale, Scale, Rotation, _TargetLayer, true);
            }
            return _ObjektID;
        }

        /// <summary>
        /// Scale 1 on every axis, the given rotation in radians, current layer.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, double Rotation)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            string _TargetLayer = _LF.GetCurrentLayer();

            ObjectId _ObjektID = new ObjectId();

            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
            {
                _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, Rotation, _TargetLayer, true);
            }
            return _ObjektID;
        }

        /// <summary>
        /// Simplest form: scale 1, rotation 0, current layer, attribute references always created.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            string _TargetLayer = _LF.GetCurrentLayer();

            ObjectId _ObjektID = new ObjectId();

            FileFunctions _BlocksFF = new FileFunctions(BlockName);
            if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
            {
                _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, 0, _TargetLayer, true);
            }
            return _ObjektID;
        }

        /// <summary>
        /// Names starting with "*" are used as they stand: BlockExist(BlockName, "") finds them in
        /// the drawing and tries a file import from an empty path only when they are missing. Other
        /// names go through the base-name and path split as in the other overloads. _WithAttribs
        /// decides whether attribute references are created from the definition.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, bool _WithAttribs)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);
            string _TargetLayer = _LF.GetCurrentLayer();

            ObjectId _ObjektID = new ObjectId();
            if (BlockName.StartsWith("*"))
            {
                if (BlockExist(BlockName, ""))
                {
                    _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, 0, _TargetLayer, _WithAttribs);
                }
            }
            else
            {
                FileFunctions _BlocksFF = new FileFunctions(BlockName);
                if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
                {
                    _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, 0, _TargetLayer, _WithAttribs);
                }

            }
            return _ObjektID;
        }
        /// <summary>
        /// Copies one named definition out of another drawing file; returns true when the block
        /// already exists or a matching record was cloned. The cached lists are not rescanned.
        /// </summary>
        public bool ImportBlock(string fileName, string BlockName)
        {           
            bool _ok = ImportBlockFromDrawing(fileName, BlockName);
            return _ok;
        }

        /// <summary>
        /// The empty table made first is replaced by the AttributesValues of an InsertAttributes
        /// built from the reference id, so the caller gets that object's table.
        /// </summary>
        public Hashtable GetAttributes(ObjectId _BlockRef)
        {
            Hashtable _Hash = new Hashtable();

            InsertAttributes _Att = new InsertAttributes(_BlockRef);
            _Hash = _Att.AttributesValues;
            
            return _Hash;
        }
        #endregion public methods



        #region private methods

        /// <summary>
        /// Replaces every collection and hashtable first, so a rescan never mixes with old results.
        /// Each record goes into All; it then lands in at most one category. With none of the six
        /// flags anonymous, proxy, dynamic, xref, overlay and layout set it is Normal; with exactly
        /// one set it goes to that flag's list. A record with two or more flags set appears only in
        /// All.
        /// </summary>
        private void GetBlocks()
        {
            _BlocksAll = new ObjectIdCollection();
            _BlocksNormal = new ObjectIdCollection();
            _BlocksAnonym = new ObjectIdCollection();
            _BlocksDynamic = new ObjectIdCollection();
            _BlocksXrefs = new ObjectIdCollection();
            _BlocksXrefOverlays = new ObjectIdCollection();
            _BlocksProxys = new ObjectIdCollection();
            _BlocksLayouts = new ObjectIdCollection();

            _BlocksAllList = new System.Collections.Hashtable();
            _BlocksNormalList = new System.Collections.Hashtable();
            _BlocksAnonymList = new System.Collections.Hashtable();
            _BlocksDynamicList = new System.Collections.Hashtable();
            _BlocksXrefsList = new Hashtable();
            _BlocksXrefOverlaysList = new Hashtable();
            _BlocksLayoutsList = new Hashtable();
            _BlocksProxysList = new System.Collections.Hashtable();

            // Get the block table from the drawing
            BlockTable _acBlkTbl = null;
            try
            {
                // Reads _doc.Database, not _db, without a transaction. If this open fails nothing
                // is added and the name arrays come out empty.
                _acBlkTbl = (BlockTable)_doc.Database.BlockTableId.Open(OpenMode.ForRead);

                // Loop through the blocks of the collection
                foreach (ObjectId _BlockID in _acBlkTbl)
                {
                    BlockTableRecord _BlockRecord = null;
                    try
                    {
                        _BlockRecord = (BlockTableRecord)_BlockID.Open(OpenMode.ForRead);

                        // Added before the flag checks, so a record whose classification throws
                        // midway is still in All.
                        BlocksAll.Add(_BlockID);
                        BlocksAllList.Add(_BlockRecord.Name, _BlockID);
                        // is it a "normal" block
                        if (!_BlockRecord.IsAnonymous) // Abragen anonyme Blöcke
                        {
                            if (!_BlockRecord.IsAProxy) // Abfragen wegen Proxy Fehler
                            {
                                if (!_BlockRecord.IsDynamicBlock)  // Abfragen ob es kein "dynamischer" Block ist
                                {
                                    if (!_BlockRecord.IsFromExternalReference) // Abfragen nach Xreferenzen
                                    {
                                        if (!_BlockRecord.IsFromOverlayReference) // Abfragen nach Overlay Referenzen
                                        {
                                            if (!_BlockRecord.IsLayout) // Abfragen nach Layoutblöcken
                                            {
                                                BlocksNormal.Add(_BlockID);
                                                BlocksNormalList.Add(_BlockRecord.Name, _BlockID);
                                            }
                                            else
                                            {
                                                BlocksLayouts.Add(_BlockID);
                                                BlocksLayoutsList.Add(_BlockRecord.Name, _BlockID);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Anonymous records are listed only when no other flag is set.
                        if (_BlockRecord.IsAnonymous) // Abragen anonyme Blöcke
                        {
                            if (!_BlockRecord.IsAProxy) // Abfragen wegen Proxy Fehler
                            {
                                if (!_BlockRecord.IsDynamicBlock)  // Abfragen ob es kein "dynamischer" Block ist
                                {
                                    if (!_BlockRecord.IsFromExternalReference) // Abfragen nach Xreferenzen
                                    {
                                        if (!_BlockRecord.IsFromOverlayReference) // Abfragen nach Overlay Referenzen
                                        {
                                            if (!_BlockRecord.IsLayout) // Abfragen nach Layoutblöcken
                                            {
                                                BlocksAnonym.Add(_BlockID);
                                                BlocksAnonymList.Add(_BlockRecord.Name, _BlockID);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Proxy records are listed only when they are not anonymous and carry no
                        // other flag.
                        if (!_BlockRecord.IsAnonymous) // Abragen anonyme Blöcke
                        {
                            if (_BlockRecord.IsAProxy) // Abfragen wegen Proxy Fehler
                            {
                                if (!_BlockRecord.IsDynamicBlock)  // Abfragen ob es kein "dynamischer" Block ist
                                {
                                    if (!_BlockRecord.IsFromExternalReference) // Abfragen nach Xreferenzen
                                    {
                                        if (!_BlockRecord.IsFromOverlayReference) // Abfragen nach Overlay Referenzen
                                        {
                                            if (!_BlockRecord.IsLayout) // Abfragen nach Layoutblöcken
                                            {
                                                BlocksProxys.Add(_BlockID);
                                                BlocksProxysList.Add(_BlockRecord.Name, _BlockID);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Dynamic definitions are listed only when none of the other five flags is
                        // set.
                        if (!_BlockRecord.IsAnonymous) // Abragen anonyme Blöcke
                        {
                            if (!_BlockRecord.IsAProxy) // Abfragen wegen Proxy Fehler
                            {
                                if (_BlockRecord.IsDynamicBlock)  // Abfragen ob es ein "dynamischer" Block ist
                                {
                                    if (!_BlockRecord.IsFromExternalReference) // Abfragen nach Xreferenzen
                                    {
                                        if (!_BlockRecord.IsFromOverlayReference) // Abfragen nach Overlay Referenzen
                                        {
                                            if (!_BlockRecord.IsLayout) // Abfragen nach Layoutblöcken
                                            {
                                                BlocksDynamic.Add(_BlockID);
                                                BlocksDynamicList.Add(_BlockRecord.Name, _BlockID);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        // Xref records are listed only when no other flag, overlay included, is
                        // set.
                        if (!_BlockRecord.IsAnonymous) // Abragen anonyme Blöcke
                        {
                            if (!_BlockRecord.IsAProxy) // Abfragen wegen Proxy Fehler
                            {
                                if (!_BlockRecord.IsDynamicBlock)  // Abfragen ob es kein "dynamischer" Block ist
                                {
                                    if (_BlockRecord.IsFromExternalReference) // Abfragen nach Xreferenzen
                                    {
                                        if (!_BlockRecord.IsFromOverlayReference) // Abfragen nach Overlay Referenzen
                                        {
                                            if (!_BlockRecord.IsLayout) // Abfragen nach Layoutblöcken
                                            {
                                                BlocksXrefs.Add(_BlockID);
                                                BlocksXrefsList.Add(_BlockRecord.Name, _BlockID);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Overlay records are listed only when the external-reference flag and
                        // every other flag are clear.
                        if (!_BlockRecord.IsAnonymous) // Abragen anonyme Blöcke
                        {
                            if (!_BlockRecord.IsAProxy) // Abfragen wegen Proxy Fehler
                            {
                                if (!_BlockRecord.IsDynamicBlock)  // Abfragen ob es kein "dynamischer" Block ist
                                {
                                    if (!_BlockRecord.IsFromExternalReference) // Abfragen nach Xreferenzen
                                    {
                                        if (_BlockRecord.IsFromOverlayReference) // Abfragen nach Overlay Referenzen
                                        {
                                            if (!_BlockRecord.IsLayout) // Abfragen nach Layoutblöcken
                                            {
                                                BlocksXrefOverlays.Add(_BlockID);
                                                BlocksXrefOverlaysList.Add(_BlockRecord.Name, _BlockID);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Closing in finally, wrapped in its own try, keeps one unreadable record
                        // from leaving it open or ending the loop.
                        if (_BlockRecord != null) { try { _BlockRecord.Close(); } catch { } }
                    }
                }

            }
            catch
            {
            }
            finally
            {
                // Nameskeys
                ICollection _Coll = BlocksAllList.Keys;
                // The arrays are copied from the hashtable keys in finally, so they match the
                // hashtables even after a failure. CopyTo writes through the property, which
                // returns the array allocated on the line before. Hashtable key order is
                // unspecified, so the arrays are unsorted.
                _BlocksAllNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksAllNamen, 0);

                _Coll = BlocksNormalList.Keys;
                _BlocksNormalNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksNormalNamen, 0);

                _Coll = BlocksAnonymList.Keys;
                _BlocksAnonymNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksAnonymNamen, 0);

                _Coll = BlocksDynamicList.Keys;
                _BlocksDynamicNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksDynamicNamen, 0);

                _Coll = BlocksXrefsList.Keys;
                _BlocksXrefsNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksXrefsNamen, 0);

                _Coll = BlocksXrefOverlaysList.Keys;
                _BlocksXrefOverlaysNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksXrefOverlaysNamen, 0);

                _Coll = BlocksProxysList.Keys;
                _BlocksProxysNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksProxysNamen, 0);

                _Coll = BlocksLayoutsList.Keys;
                _BlocksLayoutsNamen = new string[_Coll.Count];
                _Coll.CopyTo(BlocksLayoutsNamen, 0);

                // The block table is closed only after the arrays are built, and only if its open
                // succeeded.
                if (_acBlkTbl != null) { _acBlkTbl.Close(); }
            }
        }

        /// <summary>
        /// Imports a whole drawing file as a block definition named after its DateiBaseName, but
        /// only if no block of that name exists yet. Returns true only when the import ran: an
        /// existing block, a missing file or a failed read all give false.
        /// </summary>
        private bool ImportBlockDWG(string Blockdatei)
        {
            string _Ausgabe = "\nDatei \"" + Blockdatei + "\" ";
            bool _Exist = false;

            if (File.Exists(Blockdatei))
            {
                FileFunctions _BlockDateiFF = new FileFunctions(Blockdatei);
                string blockName = _BlockDateiFF.DateiBaseName;

                // The transaction wraps the document lock, and Commit runs inside the lock
                // whichever path was taken.
                Transaction tr = _db.TransactionManager.StartTransaction();

                using (tr)
                {
                    using (DocumentLock lk = _doc.LockDocument())
                    {
                        BlockTable bt = null;
                        try
                        {
                            BlockTableRecord bltrec = null;
                            try
                            {
                                bt = (BlockTable)_db.BlockTableId.Open(OpenMode.ForRead);
                                // The BlockTable indexer throws for an absent name; that exception
                                // routes control to the catch block, which does the import. If the
                                // name exists, both objects are closed and nothing is imported.
                                bltrec = (BlockTableRecord)tr.GetObject(bt[blockName], OpenMode.ForRead);

                                bltrec.Close();
                                bt.Close();
                            }
                            catch
                            {
                                if (bt != null) { bt.Close(); }

                                // The side database is built with no default drawing and
                                // noDocument true; ReadDwgFile opens the file with FileShare.Read
                                // and code-page conversion allowed. Database.Insert then copies
                                // the file's model space into _db as a definition named blockName,
                                // and the using block disposes extDb afterwards.
                                using (Database extDb = new Database(false, true))
                                {
                                    extDb.ReadDwgFile(Blockdatei, FileShare.Read, true, null);
                                    _db.Insert(blockName, extDb, false);
                                    _Exist = true;
                                }
                            }
                        }
                        catch
                        {
                        }
                        tr.Commit();
                    }
                }
            }
            else { _Ausgabe = _Ausgabe + "NICHT "; }

            if (_MessagesShow)
            {
                _ed.WriteMessage(_Ausgabe + "gefunden.");
            }
            return _Exist;
        }

        /// <summary>
        /// Builds the full file path from name and folder through FileFunctions and delegates, so
        /// the return rules of the single-argument overload apply.
        /// </summary>
        private bool ImportBlockDWG(string _name, string _path)
        {
            FileFunctions _BlockPathFF = new FileFunctions(_name, _path);
            return ImportBlockDWG(_BlockPathFF.DateiFullName);
        }

        /// <summary>
        /// Unlike ImportBlockDWG, this copies one named definition out of the file instead of
        /// turning the whole file into a block.
        /// </summary>
        private bool ImportBlockFromDrawing(string fileName, string BlockName)
        {
            bool _ok = false;

            if (BlockExist(BlockName))
            {
                _ok = true;
            }
            else if (File.Exists(Convert.ToString(fileName)))
            {
                // This is the way to lock a document, do not forget
                // to unlock your document or you will experience
                // problems after the operation is completed.
                DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
                // Start a new database and read some content from an external drawing.
                Database blockDb = new Database(false, false);
                // Our destination database
                Database destDb = HostApplicationServices.WorkingDatabase;
                // Write some information about what we are doing to the AutoCAD command line
                _ed.WriteMessage(fileName + ".. gefunden.");
                // The lock is taken on the active document and the destination is the working
                // database, which need not be _doc or _db; blockDb is created with both
                // constructor flags false.
                try
                {
                    // Here is the code to import the block.
                    blockDb.ReadDwgFile(fileName, FileShare.Read, true, "");
                    // Only non-anonymous, non-layout records whose name equals BlockName ignoring
                    // case are collected; since block names are unique in a table, at most one id
                    // results.
                    ObjectIdCollection blockIds = new ObjectIdCollection();
                    using (Transaction tr = blockDb.TransactionManager.StartTransaction())
                    {
                        BlockTable bt = (BlockTable)tr.GetObject(blockDb.BlockTableId,
                                                                 OpenMode.ForRead, false);
                        foreach (ObjectId btrId in bt)
                        {
                            BlockTableRecord btr =
                                (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead, false);

                            // Check the block name, to see if it is not
                            if (!btr.IsAnonymous && !btr.IsLayout)
                            {
                                // Example of how to find a specific block name
                                if (btr.Name.ToUpper() == BlockName.ToUpper())
                                {
                                    blockIds.Add(btrId);
                                }
                            }
                            btr.Dispose();
                        }
                    }
                    // With nothing matched, _ok stays false and the message reports 0 copied
                    // definitions.
                    if (blockIds.Count > 0)
                    {
                        // Copy the blocks from the block table in the source database
                        // to the block table of the destination database
                        IdMapping mapping = new IdMapping();
                        // Replace overwrites a same-named definition in the destination, and false
                        // for deferTranslation translates the cloned references within this call.
                        blockDb.WblockCloneObjects(blockIds,
                                                   destDb.BlockTableId,
                                                   mapping,
                                                   DuplicateRecordCloning.Replace,
                                                   false);
                        _ok = true;
                    }
                    // Show the amount of blocks imported:
                    _ed.WriteMessage(
                        "\nCopied " + blockIds.Count.ToString() +
                        " block definitions from " + fileName +
                        " to the current drawing.");
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    // Only AutoCAD runtime exceptions are caught; their text goes to the command
                    // line and the method returns false.
                    _ok = false;
                    _ed.WriteMessage(("\nError during copy: " + ex.Message));
                }
                // Disposing the side database and the lock after the try releases both on the
                // normal path and the caught-error path.
                blockDb.Dispose();
                docLock.Dispose();
            }
            return _ok;
        }

        /// <summary>
        /// Performs the insert in its own transaction and document lock: opens the current space
        /// for write, resolves the block id, builds the reference with the given rotation, scale
        /// and layer, appends it and optionally adds attribute references. Names starting with "*"
        /// are looked up verbatim; other names are reduced to their DateiBaseName first.
        /// </summary>
        private ObjectId InsertBlockSub(string BlockName, Point3d _TargetPoint, double ScaleX, double ScaleY, double ScaleZ, double Rotation, string _TargetLayer, bool _AddAttribs)
        {
            ObjectId _RefObj = new ObjectId();

            //// Start a transaction
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                // The lock is taken inside the transaction and Commit runs before the lock is
                // released.
                DocumentLock docLock = _doc.LockDocument();
                using (docLock)
                {
                    // Open the Block table for read
                    BlockTable _BT = null;
                    // Open the current space for write
                    BlockTableRecord _BTR = null;
                    try
                    {
                        _BTR = _DwgSubs.GetCurrentSpace(OpenMode.ForWrite);
                        string _blockName = "";

                        if (!BlockName.StartsWith("*"))
                        {
                            FileFunctions _BlocksFF = new FileFunctions(BlockName);
                            _BT = (BlockTable)_db.BlockTableId.Open(OpenMode.ForRead);
                            _blockName = _BlocksFF.DateiBaseName;
                        }
                        else
                        {
                            _BT = (BlockTable)_db.BlockTableId.Open(OpenMode.ForRead);
                            _blockName = BlockName;
                        }
                        // Create a block reference
                        BlockReference _BlockRef = new BlockReference(_TargetPoint, _BT[_blockName]);
                        // If the block table has no entry for the name, the indexer above throws
                        // before this try; the exception is caught below and the method returns
                        // the default ObjectId.
                        try
                        {
                            // Set the block reference's properties
                            // (for example: rotation and scale)
                            _BlockRef.Rotation = Rotation;
                            Scale3d _BRScale = new Scale3d(ScaleX, ScaleY, ScaleZ);
                            _BlockRef.ScaleFactors = _BRScale;
                            // The layer is set by name. Several public overloads substitute the
                            // current layer when the requested one does not exist; overloads
                            // without a layer pass the current one.
                            _BlockRef.Layer = _TargetLayer;

                            // Add the block reference to the current space
                            _BTR.AppendEntity(_BlockRef);

                            // Add the new object to the transaction
                            tr.AddNewlyCreatedDBObject(_BlockRef, true);
                            //
                            // Add Blockattributes
                            if (_AddAttribs)
                            {
                                // Attributes are added only after the reference is appended and
                                // registered, because each attribute reference goes into this
                                // reference's collection and is registered with the top
                                // transaction.
                                addBlockAttributes(_BlockRef, _db.TransactionManager);
                            }

                            // The id is read before the finally disposes the managed wrapper, so
                            // the caller still gets a usable ObjectId.
                            _RefObj = _BlockRef.Id;
                        }
                        finally
                        {
                            if (_BlockRef != null) { _BlockRef.Dispose(); }
                        }
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception Fehler)
                    {
                        // Only AutoCAD runtime exceptions are caught and shown in a message box;
                        // the transaction below still commits, keeping whatever was appended
                        // before the failure.
                        System.Windows.Forms.MessageBox.Show(Fehler.Message);
                    }
                    finally
                    {
                        // Both objects were opened with Open, not through tr, so they are closed
                        // here in either case.
                        if (_BTR != null) { _BTR.Close(); }
                        if (_BT != null) { _BT.Close(); }
                    }
                    tr.Commit();
                }
            }
            return _RefObj;
        }

        /// <summary>
        /// Variant for a caller-owned transaction: it neither locks the document nor commits.
        /// _dbgerr collects step markers that end up in _err, so the last marker shows how far the
        /// insert got. A trail ending with the block's base name means the lookup in the block
        /// table failed; one ending with |USING means the reference was created.
        /// </summary>
        private ObjectId InsertBlockSub(string BlockName, Point3d _TargetPoint, double ScaleX, double ScaleY, double ScaleZ, double Rotation, string _TargetLayer, Transaction tr, out string _err, bool _AddAttribs)
        {
            string _dbgerr = ""; //Sonst Fehlermeldungen falls beim einfügne eines Blocks ein Fehler auftritt
            ObjectId _RefObj = new ObjectId();

            _dbgerr = _dbgerr + "|Transaction";

            _dbgerr = _dbgerr + "|Lock";
            // Open the Block table for read
            BlockTable _BT = null;
            // Open the current space for write
            BlockTableRecord _BTR = null;
            try
            {
                _dbgerr = _dbgerr + "|Try";

                _BTR = _DwgSubs.GetCurrentSpace(OpenMode.ForWrite);
                _dbgerr = _dbgerr + "|" + _BTR.Name.ToString();
                // Unlike the other InsertBlockSub, names starting with "*" get no special case
                // here; every name passes through DateiBaseName.
                FileFunctions _BlocksFF = new FileFunctions(BlockName);

                _BT = (BlockTable)_db.BlockTableId.Open(OpenMode.ForRead);
                _dbgerr = _dbgerr + "|" + _BT.ToString();
                _dbgerr = _dbgerr + "|" + _BlocksFF.DateiBaseName;


                // Create a block reference
                BlockReference _BlockRef = new BlockReference(_TargetPoint, _BT[_BlocksFF.DateiBaseName]);
                try
                {
                    _dbgerr = _dbgerr + "|USING";
                    // Set the block reference's properties
                    // (for example: rotation and scale)
                    _BlockRef.Rotation = Rotation;
                    Scale3d _BRScale = new Scale3d(ScaleX, ScaleY, ScaleZ);
                    _BlockRef.ScaleFactors = _BRScale;
                    _BlockRef.Layer = _TargetLayer;

                    // Add the block reference to the current space
                    _BTR.AppendEntity(_BlockRef);

                    // Add the new object to the transaction
                    tr.AddNewlyCreatedDBObject(_BlockRef, true);
                    // Add Blockattributes
                    if (_AddAttribs)
                    {
                        // Attribute references are registered through _db.TransactionManager,
                        // which adds them to its top transaction; that is the same as tr only when
                        // tr is the top one.
                        addBlockAttributes(_BlockRef, _db.TransactionManager);
                    }
                    _RefObj = _BlockRef.Id;
                }
                finally
                {
                    if (_BlockRef != null) { _BlockRef.Dispose(); }
                }

            }
            catch (Autodesk.AutoCAD.Runtime.Exception Fehler)
            {
                System.Windows.Forms.MessageBox.Show(Fehler.Message);
            }
            finally
            {
                if (_BTR != null) { _BTR.Close(); }
                if (_BT != null) { _BT.Close(); }
            }
            // _err is assigned after the finally, so the trail also reaches the caller when a
            // runtime exception was caught; other exception types leave the method without it.
            _err = _dbgerr;
            return _RefObj;
        }

        /// <summary>
        /// Same routing as the three-argument _WithAttribs overload, except that the target layer
        /// is passed through without an existence check.
        /// </summary>
        public ObjectId InsertBlockReference(string BlockName, Point3d _TargetPoint, bool _WithAttribs, string _TargetLayer)
        {
            Layerfunctions _LF = new Layerfunctions(_doc, _db);

            ObjectId _ObjektID = new ObjectId();
            if (BlockName.StartsWith("*"))
            {
                if (BlockExist(BlockName, ""))
                {
                    _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, 0, _TargetLayer, _WithAttribs);
                }
            }
            else
            {
                FileFunctions _BlocksFF = new FileFunctions(BlockName);
                if (BlockExist(_BlocksFF.DateiBaseName, _BlocksFF.DateiPath))
                {
                    _ObjektID = InsertBlockSub(BlockName, _TargetPoint, 1, 1, 1, 0, _TargetLayer, _WithAttribs);
                }

            }
            return _ObjektID;
        }

        // Blockattribute aus der Blockdefinition an die Blockreferenz anhängen
        private void addBlockAttributes(BlockReference blockRef, TransactionManager CurrentTransaction)
        {
            // Get the block table record from id
            BlockTable _BlockTable;
            BlockTableRecord btr;

            // Looks the definition up by blockRef.Name; the table is closed as soon as the record
            // id is known, and the record stays open until the loop ends.
            ObjectId _blockTableId = _db.BlockTableId;
            _BlockTable = (BlockTable)_blockTableId.Open(OpenMode.ForRead);

            ObjectId id = _BlockTable[blockRef.Name];
            btr = (BlockTableRecord)id.Open(OpenMode.ForRead);

            _BlockTable.Close();

            // BlockTransform carries insertion point, scale and rotation: a definition attribute
            // at (1,0,0) in a reference at (10,5,0) with scale 2 and rotation 0 ends up at
            // (12,5,0).
            Matrix3d matrix = blockRef.BlockTransform;

            // Now we look at the block and check to see if it has
            // attribute declarations in it's block table record
            IEnumerator bri = btr.GetEnumerator();
            bri.Reset();
            while (bri.MoveNext())
            {
                // The exact type comparison below admits only objects whose runtime type is
                // AttributeDefinition itself.
                DBObject obj = ((ObjectId)bri.Current).Open(OpenMode.ForRead, false);
                //check if is attribute definition
                if (typeof(AttributeDefinition) == obj.GetType())
                {
                    AttributeDefinition ad = (AttributeDefinition)obj;
                    //check if is constant attribute
                    if (!ad.Constant)
                    {
                        // Constant attributes are skipped, since their value is fixed in the
                        // definition; every other definition yields one new AttributeReference on
                        // this reference.
                        AttributeReference ar = new AttributeReference();
                        ar.SetAttributeFromBlock(ad, blockRef.BlockTransform);
                        ar.Position = ad.Position.TransformBy(matrix);
                        // Only a non-origin alignment point is transformed and assigned; an origin
                        // value is left as SetAttributeFromBlock produced it.
                        if (ad.AlignmentPoint != new Point3d())
                        {
                            ar.AlignmentPoint = ad.AlignmentPoint.TransformBy(matrix);
                        }
                        // Both InsertBlockSub variants append and register the reference before
                        // calling here, so the attribute goes to a reference that is already in
                        // the database.
                        blockRef.AttributeCollection.AppendAttribute(ar);
                        CurrentTransaction.AddNewlyCreatedDBObject(ar, true);
                    }
                }
                //close obj, a db object either way
                obj.Close();
            }

            // Close the block table record
            btr.Close();
        }

        /// <summary>
        /// Returns the corners of GeometricExtents and true; when reading the extents throws, it
        /// returns false with both points left at the origin.
        /// </summary>
        private bool GetBoundingBoxFromBlockReference(BlockReference _br, out Point3d _minPoint, out Point3d _maxPoint)
        {
            bool _ok = false;
            _minPoint = new Point3d();
            _maxPoint = new Point3d();

            try
            {
                Extents3d _extKoordBlock = _br.GeometricExtents;
                _minPoint = _extKoordBlock.MinPoint;
                _maxPoint = _extKoordBlock.MaxPoint;
                _ok = true;
            }
            catch
            {
            }

            return _ok;
        }
        #endregion private methodes
    }

}
