// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.Database, an in-memory drawing database
// (objects by handle, symbol tables, named objects dictionary, header values), read from and saved to the text format of DwgFile.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum DwgVersion { Current = 0, AC1015 = 23, AC1018 = 25, AC1021 = 27, AC1024 = 29, AC1027 = 31, AC1032 = 33, Newest = 33, MC0To0 = 0 }
    public enum FileOpenMode { OpenForReadAndReadShare = 1, OpenForReadAndWriteNoShare = 2, OpenForReadAndAllShare = 3, OpenTryForReadShare = 4 }

    public partial class Database : RXObject
    {
        private readonly Dictionary<long, DBObject> _objects = new Dictionary<long, DBObject>();
        private long _handSeed = 1;
        /// <summary>Header values (system variables kept in the drawing), written on the file's Database line.</summary>
        internal readonly Dictionary<string, object> Header = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public Database() : this(true, false) { }
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            if (buildDefaultDrawing) EnsureDefaults();
        }

        public TransactionManager TransactionManager { get; }
        public string Filename { get; internal set; } = "";
        internal long Handseed => _handSeed;
        /// <summary>Changed since read or saved (the DBMOD system variable).</summary>
        internal bool Modified { get; set; }

        #region Objects and handles

        internal DBObject Find(long handle) => _objects.TryGetValue(handle, out DBObject o) ? o : null;
        internal IEnumerable<DBObject> AllObjects => _objects.Values;
        /// <summary>Makes an object resident: gives it the next handle (or its own when read from a file) and an owner; raises ObjectAppended.</summary>
        internal ObjectId AddObject(DBObject o, ObjectId owner, long handle = 0)
        {
            if (o._db != null && o._db.Find(o._handle) == o) throw new Runtime.Exception(ErrorStatus.AlreadyInDb);
            if (handle == 0) handle = _handSeed;
            _handSeed = Math.Max(_handSeed, handle + 1);
            o._db = this; o._handle = handle; o._owner = owner; o._erased = false;
            _objects[handle] = o;
            TransactionManager.Created(o);
            RaiseObjectAppended(o);
            return o.ObjectId;
        }
        internal void SetHandSeed(long seed) => _handSeed = seed;
        /// <summary>The next free anonymous block name with this prefix (*U1, *U2, ...).</summary>
        internal string NextAnonymousName(string prefix)
        {
            BlockTable bt = (BlockTable)BlockTableId.Target;
            int i = 1;
            while (bt.Has(prefix + i)) i++;
            return prefix + i;
        }
        internal void Remove(DBObject o) { if (Find(o._handle) == o) _objects.Remove(o._handle); }

        public ObjectId GetObjectId(bool createIfNotFound, Handle handle, int reserved)
        {
            if (Find(handle.Value) != null) return new ObjectId(this, handle.Value);
            throw new Runtime.Exception(ErrorStatus.UnknownHandle);
        }
        public bool TryGetObjectId(Handle handle, out ObjectId id)
        {
            id = Find(handle.Value) != null ? new ObjectId(this, handle.Value) : ObjectId.Null;
            return !id.IsNull;
        }

        #endregion

        #region Header

        internal T GetHeader<T>(string key, T defaultValue)
        {
            if (!Header.TryGetValue(key, out object v)) return defaultValue;
            if (v is DwgFile.Raw raw) Header[key] = v = DwgFile.Parse(typeof(T), raw.Text, this);
            return (T)v;
        }
        internal void SetHeader(string key, object value) => Header[key] = value;

        internal ObjectId TableId(string key) => GetHeader(key, ObjectId.Null);
        public ObjectId BlockTableId => TableId("BlockTableId");
        public ObjectId LayerTableId => TableId("LayerTableId");
        public ObjectId TextStyleTableId => TableId("TextStyleTableId");
        public ObjectId LinetypeTableId => TableId("LinetypeTableId");
        public ObjectId RegAppTableId => TableId("RegAppTableId");
        public ObjectId DimStyleTableId => TableId("DimStyleTableId");
        public ObjectId ViewportTableId => TableId("ViewportTableId");
        public ObjectId ViewTableId => TableId("ViewTableId");
        public ObjectId UcsTableId => TableId("UcsTableId");
        public ObjectId NamedObjectsDictionaryId => TableId("NamedObjectsDictionaryId");
        public ObjectId LayoutDictionaryId => NamedEntry("ACAD_LAYOUT");
        public ObjectId PlotSettingsDictionaryId => NamedEntry("ACAD_PLOTSETTINGS");
        private ObjectId NamedEntry(string name) =>
            NamedObjectsDictionaryId.Target is DBDictionary nod && nod.Contains(name) ? nod.GetAt(name) : ObjectId.Null;

        internal ObjectId ModelSpaceId => ((BlockTable)BlockTableId.Target)[BlockTableRecord.ModelSpace];
        internal ObjectId PaperSpaceId => ((BlockTable)BlockTableId.Target)[BlockTableRecord.PaperSpace];
        internal SymbolTableRecord Record(ObjectId tableId, string name) =>
            tableId.Target is SymbolTable t && t.Has(name) ? (SymbolTableRecord)t[name].Target : null;
        internal bool HasRegApp(string name) => Record(RegAppTableId, name) != null;

        public ObjectId Clayer
        {
            get { ObjectId id = GetHeader("Clayer", ObjectId.Null); return id.IsNull || id.IsErased ? ((LayerTable)LayerTableId.Target)["0"] : id; }
            set => SetHeader("Clayer", value);
        }
        public bool TileMode { get => GetHeader("TileMode", true); set => SetHeader("TileMode", value); }
        /// <summary>Model space while TileMode is on, else the block of the current layout.</summary>
        public ObjectId CurrentSpaceId
        {
            get
            {
                if (TileMode) return ModelSpaceId;
                ObjectId btr = GetHeader("CurrentLayoutBlock", ObjectId.Null);
                return btr.IsNull || btr.IsErased ? PaperSpaceId : btr;
            }
        }

        /// <summary>The current layout ("Model" or a paper space layout); setting it switches TileMode.</summary>
        internal string CurrentLayoutName
        {
            get => TileMode ? "Model" : ((Layout)((BlockTableRecord)CurrentSpaceId.Target).LayoutId.Target).LayoutName;
            set
            {
                DBDictionary layouts = (DBDictionary)LayoutDictionaryId.Target;
                if (!layouts.Contains(value)) throw new Runtime.Exception(ErrorStatus.InvalidInput, "No layout " + value);
                Layout l = (Layout)layouts.GetAt(value).Target;
                TileMode = l.ModelSpace;
                if (!l.ModelSpace) SetHeader("CurrentLayoutBlock", l.BlockTableRecordId);
            }
        }

        #endregion

        /// <summary>Creates the tables, records and dictionaries every drawing has, where they are missing.</summary>
        internal void EnsureDefaults()
        {
            ObjectId Table<T>(string key) where T : SymbolTable, new()
            {
                if (TableId(key).Target is T) return TableId(key);
                ObjectId id = AddObject(new T(), ObjectId.Null);
                SetHeader(key, id);
                return id;
            }
            T Rec<T>(ObjectId table, string name) where T : SymbolTableRecord, new()
            {
                SymbolTable t = (SymbolTable)table.Target;
                if (t.Has(name)) return (T)t[name].Target;
                T r = new T { Name = name };
                t.Add(r);
                return r;
            }
            ObjectId bt = Table<BlockTable>("BlockTableId");
            Rec<LayerTableRecord>(Table<LayerTable>("LayerTableId"), "0");
            Rec<TextStyleTableRecord>(Table<TextStyleTable>("TextStyleTableId"), "Standard");
            ObjectId lt = Table<LinetypeTable>("LinetypeTableId");
            foreach (string n in new[] { "ByBlock", "ByLayer", "Continuous" }) Rec<LinetypeTableRecord>(lt, n);
            Rec<RegAppTableRecord>(Table<RegAppTable>("RegAppTableId"), "ACAD");
            Rec<DimStyleTableRecord>(Table<DimStyleTable>("DimStyleTableId"), "Standard");
            Rec<ViewportTableRecord>(Table<ViewportTable>("ViewportTableId"), "*Active");
            Table<ViewTable>("ViewTableId");
            Table<UcsTable>("UcsTableId");
            if (!(NamedObjectsDictionaryId.Target is DBDictionary)) SetHeader("NamedObjectsDictionaryId", AddObject(new DBDictionary(), ObjectId.Null));
            DBDictionary nod = (DBDictionary)NamedObjectsDictionaryId.Target;
            foreach (string n in new[] { "ACAD_GROUP", "ACAD_LAYOUT", "ACAD_PLOTSETTINGS", "ACAD_PLOTSTYLENAME" })
                if (!nod.Contains(n)) nod.SetAt(n, new DBDictionary());
            DBDictionary layouts = (DBDictionary)LayoutDictionaryId.Target;
            BlockTableRecord ms = Rec<BlockTableRecord>(bt, BlockTableRecord.ModelSpace);
            BlockTableRecord ps = Rec<BlockTableRecord>(bt, BlockTableRecord.PaperSpace);
            void LayoutFor(BlockTableRecord btr, string name, int tab)
            {
                if (!btr.LayoutId.IsNull && btr.LayoutId.Target is Layout) return;
                Layout l = new Layout { LayoutName = name, TabOrder = tab };
                layouts.SetAt(name, l);
                l.Set("BlockTableRecordId", btr.ObjectId);
                btr.Set("LayoutId", l.ObjectId);
            }
            LayoutFor(ms, "Model", 0);
            LayoutFor(ps, "Layout1", 1);
        }

        #region Files

        public void ReadDwgFile(string fileName, FileShare share, bool allowCPConversion, string password) =>
            ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, allowCPConversion, password);
        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password)
        {
            if (!File.Exists(fileName)) throw new Runtime.Exception(ErrorStatus.FileNotFound, "File not found: " + fileName);
            DwgFile.Read(this, fileName);
            Filename = Path.GetFullPath(fileName);
            EnsureDefaults();
            Modified = false;
        }
        public void CloseInput(bool closeInput) { }
        public void SaveAs(string fileName, DwgVersion version) => SaveAs(fileName, false, version, null);
        public void SaveAs(string fileName, bool bBakAndRename, DwgVersion version, SecurityParameters security)
        {
            DwgFile.Write(this, fileName);
            Filename = Path.GetFullPath(fileName);
            Modified = false;
            RaiseSaveComplete(Filename);
        }
        public void Save() => SaveAs(Filename, DwgVersion.Current);

        #endregion

        public override void Dispose() { base.Dispose(); }
    }

    public partial class SecurityParameters { }
}
