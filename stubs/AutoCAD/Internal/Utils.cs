// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Internal.Utils and LayerUtilities.
namespace Autodesk.AutoCAD.Internal
{
    public static partial class Utils
    {
        /// <summary>Ends the running command line input and runs the given commands.</summary>
        public static void CancelAndRunCmds(string commands) { if (commands != "") AcadStub.CommandLine.Send(commands); }
    }
}
