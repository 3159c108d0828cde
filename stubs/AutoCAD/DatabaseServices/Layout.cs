// Stand-in for the AutoCAD .NET API: PlotSettings, Layout and PlotSettingsValidator (plot values as plain data;
// the paper size follows the chosen media name, e.g. ISO_full_bleed_A4_(297.00_x_210.00_MM)).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum PlotPaperUnit { Inches = 0, Millimeters = 1, Pixels = 2 }
    public enum PlotRotation { Degrees000 = 0, Degrees090 = 1, Degrees180 = 2, Degrees270 = 3 }
    public enum PlotType { Display = 0, Extents = 1, Limits = 2, View = 3, Window = 4, Layout = 5 }
    public enum StdScaleType { ScaleToFit = 0, StdScale1To128InchAnd1Ft = 1, StdScale1To1 = 16, StdScale1To2 = 17, StdScale1To4 = 18, StdScale1To5 = 19, StdScale1To8 = 20, StdScale1To10 = 21, StdScale1To16 = 22, StdScale1To20 = 23, StdScale1To30 = 24, StdScale1To40 = 25, StdScale1To50 = 26, StdScale1To100 = 27, StdScale2To1 = 28, StdScale4To1 = 29, StdScale8To1 = 30, StdScale10To1 = 31, StdScale100To1 = 32, StdScale1000To1 = 33 }

    public partial struct CustomScale
    {
        public CustomScale(double numerator, double denominator) { Numerator = numerator; Denominator = denominator; }
        public double Numerator { get; }
        public double Denominator { get; }
        public double GetScale() => Numerator / Denominator;
        internal string Format(Database db) => Numerator.ToString("R", CultureInfo.InvariantCulture) + "/" + Denominator.ToString("R", CultureInfo.InvariantCulture);
        internal static CustomScale Parse(string text, Database db) { string[] p = text.Split('/'); return new CustomScale(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)); }
    }

    public partial class PlotSettings : DBObject
    {
        public PlotSettings(bool modelType) { Props["ModelType"] = modelType; }
        internal PlotSettings() { }
        public bool ModelType => Get("ModelType", false);
        public string PlotSettingsName { get => Get("PlotSettingsName", ""); set => Set("PlotSettingsName", value); }
        public string PlotConfigurationName => Get("PlotConfigurationName", "None");
        public string CanonicalMediaName => Get("CanonicalMediaName", PlotSettingsValidator.Media[4]);
        public string CurrentStyleSheet => Get("CurrentStyleSheet", "");
        public string PlotViewName => Get("PlotViewName", "");
        public Point2d PlotOrigin => Get("PlotOrigin", Point2d.Origin);
        public Extents2d PlotWindowArea => Get("PlotWindowArea", new Extents2d(0, 0, 0, 0));
        public PlotPaperUnit PlotPaperUnits => Get("PlotPaperUnits", PlotPaperUnit.Millimeters);
        public PlotRotation PlotRotation => Get("PlotRotation", PlotRotation.Degrees000);
        public PlotType PlotType => Get("PlotType", PlotType.Layout);
        public StdScaleType StdScaleType => Get("StdScaleType", StdScaleType.StdScale1To1);
        public CustomScale CustomPrintScale => Get("CustomPrintScale", new CustomScale(1, 1));
        /// <summary>The size (width, height in mm) named by the media.</summary>
        public Point2d PlotPaperSize
        {
            get
            {
                Match m = Regex.Match(CanonicalMediaName, @"\((\d+(?:\.\d+)?)_x_(\d+(?:\.\d+)?)_MM\)");
                return m.Success ? new Point2d(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)) : new Point2d(297, 210);
            }
        }
        /// <summary>Full bleed media print to the edge; other media keep 5 mm.</summary>
        public Extents2d PlotPaperMargins => CanonicalMediaName.Contains("full_bleed") ? new Extents2d(0, 0, 0, 0) : new Extents2d(5, 5, 5, 5);
        public void CopyFrom(PlotSettings other)
        {
            AssertWriteEnabled();
            foreach (var p in other.Props.Where(p => !p.Key.StartsWith("_") && p.Key != "ModelType")) Props[p.Key] = CloneValue(p.Value);
        }
        /// <summary>Adds the settings to the drawing's plot settings dictionary under their name.</summary>
        public void AddToPlotSettingsDictionary(Database toDatabase)
        {
            DBDictionary d = (DBDictionary)toDatabase.PlotSettingsDictionaryId.Target;
            d.SetAt(PlotSettingsName, this);
        }
    }

    public partial class Layout : PlotSettings
    {
        public Layout() { }
        public string LayoutName { get => Get("LayoutName", ""); set => Set("LayoutName", value); }
        public int TabOrder { get => Get("TabOrder", 0); set => Set("TabOrder", value); }
        public ObjectId BlockTableRecordId => Get("BlockTableRecordId", ObjectId.Null);
        public bool ModelSpace => BlockTableRecordId.Target is BlockTableRecord b && b.Name == BlockTableRecord.ModelSpace;
        public Extents2d Limits { get => Get("Limits", new Extents2d(0, 0, 420, 297)); set => Set("Limits", value); }
        /// <summary>Adds the layout to the drawing's layout dictionary, tied to its paper space block.</summary>
        public ObjectId AddToLayoutDictionary(Database towhichDb, ObjectId blockTableRecordId)
        {
            ObjectId id = ((DBDictionary)towhichDb.LayoutDictionaryId.Target).SetAt(LayoutName, this);
            Props["BlockTableRecordId"] = blockTableRecordId;
            ((BlockTableRecord)blockTableRecordId.Target).Set("LayoutId", id);
            return id;
        }
        /// <summary>The viewports on the layout (the first is the paper space viewport itself).</summary>
        public ObjectIdCollection GetViewports() =>
            new ObjectIdCollection(((BlockTableRecord)BlockTableRecordId.Target).Cast<ObjectId>().Where(id => id.Target is Viewport).ToArray());
    }

    public partial class PlotSettingsValidator
    {
        internal static readonly string[] Media =
        {
            "ISO_full_bleed_A0_(841.00_x_1189.00_MM)", "ISO_full_bleed_A1_(841.00_x_594.00_MM)", "ISO_full_bleed_A2_(594.00_x_420.00_MM)",
            "ISO_full_bleed_A3_(420.00_x_297.00_MM)", "ISO_full_bleed_A4_(297.00_x_210.00_MM)", "ISO_full_bleed_A4_(210.00_x_297.00_MM)",
            "ISO_A4_(297.00_x_210.00_MM)", "ISO_A3_(420.00_x_297.00_MM)"
        };
        private static readonly string[] Devices = { "None", "DWG To PDF.pc3" };
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();
        public StringCollection GetPlotDeviceList() { var s = new StringCollection(); s.AddRange(Devices); return s; }
        public StringCollection GetCanonicalMediaNameList(PlotSettings plotSet) { var s = new StringCollection(); s.AddRange(Media); return s; }
        public StringCollection GetPlotStyleSheetList() { var s = new StringCollection(); s.AddRange(new[] { "acad.ctb", "monochrome.ctb" }); return s; }
        public void RefreshLists(PlotSettings plotSet) { }
        /// <summary>Sets the device (it must be one of the device list) and the media (null keeps the current one).</summary>
        public void SetPlotConfigurationName(PlotSettings plotSet, string plotDeviceName, string mediaName)
        {
            if (!Devices.Contains(plotDeviceName, StringComparer.OrdinalIgnoreCase)) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Unknown plot device " + plotDeviceName);
            plotSet.Set("PlotConfigurationName", plotDeviceName);
            if (mediaName != null) SetCanonicalMediaName(plotSet, mediaName);
        }
        public void SetCanonicalMediaName(PlotSettings plotSet, string mediaName)
        {
            if (!Media.Contains(mediaName)) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Unknown media " + mediaName);
            plotSet.Set("CanonicalMediaName", mediaName);
        }
        public void SetCurrentStyleSheet(PlotSettings plotSet, string styleSheetName) => plotSet.Set("CurrentStyleSheet", styleSheetName);
        public void SetCustomPrintScale(PlotSettings plotSet, CustomScale scale) => plotSet.Set("CustomPrintScale", scale);
        public void SetPlotOrigin(PlotSettings plotSet, Point2d origin) => plotSet.Set("PlotOrigin", origin);
        public void SetPlotPaperUnits(PlotSettings plotSet, PlotPaperUnit units) => plotSet.Set("PlotPaperUnits", units);
        public void SetPlotRotation(PlotSettings plotSet, PlotRotation rotation) => plotSet.Set("PlotRotation", rotation);
        public void SetPlotType(PlotSettings plotSet, PlotType plotType) => plotSet.Set("PlotType", plotType);
        public void SetPlotViewName(PlotSettings plotSet, string viewName) => plotSet.Set("PlotViewName", viewName);
        public void SetPlotWindowArea(PlotSettings plotSet, Extents2d window) => plotSet.Set("PlotWindowArea", window);
        public void SetStdScaleType(PlotSettings plotSet, StdScaleType scaleType) => plotSet.Set("StdScaleType", scaleType);
    }
}
