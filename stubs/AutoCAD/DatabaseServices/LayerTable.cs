// Stand-in for the AutoCAD .NET API: LayerTable and LayerTableRecord.
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class LayerTable : SymbolTable { }

    public partial class LayerTableRecord : SymbolTableRecord
    {
        public Color Color { get => Get("Color", Color.FromColorIndex(ColorMethod.ByAci, 7)); set => Set("Color", value); }
        public ObjectId LinetypeObjectId
        {
            get { ObjectId id = Get("Linetype", ObjectId.Null); return id.IsNull && _db != null ? ((SymbolTable)_db.LinetypeTableId.Target)["Continuous"] : id; }
            set => Set("Linetype", value);
        }
        public LineWeight LineWeight { get => Get("LineWeight", LineWeight.ByLineWeightDefault); set => Set("LineWeight", value); }
        public Transparency Transparency { get => Get("Transparency", new Transparency((byte)255)); set => Set("Transparency", value); }
        public bool IsOff { get => Get("IsOff", false); set => Set("IsOff", value); }
        public bool IsFrozen { get => Get("IsFrozen", false); set => Set("IsFrozen", value); }
        public bool IsLocked { get => Get("IsLocked", false); set => Set("IsLocked", value); }
        public bool IsHidden { get => Get("IsHidden", false); set => Set("IsHidden", value); }
        public bool IsPlottable { get => Get("IsPlottable", true); set => Set("IsPlottable", value); }
        public string Description { get => Get("Description", ""); set => Set("Description", value); }
        /// <summary>Whether any entity uses the layer (set by GenerateUsageData).</summary>
        public bool IsUsed => _db != null && System.Linq.Enumerable.Any(_db.AllObjects, o => o is Entity e && !e.IsErased && string.Equals(e.Layer, Name, System.StringComparison.OrdinalIgnoreCase));
    }
}
