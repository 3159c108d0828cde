// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): ProgressMeter is a
// DisposableWrapper in AutoCAD, which gives it IsDisposed.
namespace Autodesk.AutoCAD.Runtime
{
    public partial class ProgressMeter : DisposableWrapper
    {
    }
}
