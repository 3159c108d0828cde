// Stand-in for the AutoCAD .NET API: PlotSettings and Layout (a layout names its block table record; plot values as plain data).
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class PlotSettings : DBObject
    {
        public PlotSettings(bool modelType) { Props["ModelType"] = modelType; }
        internal PlotSettings() { }
        public bool ModelType => Get("ModelType", false);
        public string PlotSettingsName { get => Get("PlotSettingsName", ""); set => Set("PlotSettingsName", value); }
        public Point2d PlotPaperSize => Get("PlotPaperSize", new Point2d(297, 210));
        public Extents2d PlotPaperMargins => Get("PlotPaperMargins", new Extents2d(0, 0, 0, 0));
    }

    public partial class Layout : PlotSettings
    {
        public Layout() { }
        public string LayoutName { get => Get("LayoutName", ""); set => Set("LayoutName", value); }
        public int TabOrder { get => Get("TabOrder", 0); set => Set("TabOrder", value); }
        public ObjectId BlockTableRecordId => Get("BlockTableRecordId", ObjectId.Null);
        public bool ModelSpace => BlockTableRecordId.Target is BlockTableRecord b && b.Name == BlockTableRecord.ModelSpace;
        public Extents2d Limits { get => Get("Limits", new Extents2d(0, 0, 420, 297)); set => Set("Limits", value); }
    }
}
