// Stand-in for the AutoCAD .NET API: namespaces the plug-ins name in using lines without calling into them (one empty class each).
namespace Autodesk.AutoCAD.PlottingServices { public static partial class PlotFactory { } }
namespace Autodesk.AutoCAD.GraphicsSystem { public partial class Manager { } }
namespace Autodesk.AutoCAD.Windows.Data { public partial class DataItemCollection { } }
