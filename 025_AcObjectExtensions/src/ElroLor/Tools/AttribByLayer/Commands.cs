/*
 * Registers an AutoCAD command that runs the attribute update in Tool only when the license flag
 * is set; otherwise it shows a license error and returns.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using ElroLor.PrisaLor;


namespace ElroLor.Tools.AttribByLayer
{
    /// <summary>
    /// Commands der Toolklasse
    /// </summary>
    public class Commands
    {
        [CommandMethod("PELVAVEL-AttsByLayer")]
        public void cmdAttsByLayer()
        {
            // abbruch wenn nicht lizenziert
            if (!ElroLor.ToolMain.mInitialize._IsLizensiert)
            {
                License.showLicenseError("PELVAVEL-TOOLS");
                return;
            }
            
            Tool.RunTool();
        }
    }
}
