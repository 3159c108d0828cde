/*
 * AutoCAD command class whose instance methods pass straight on to the static Tool methods, and
 * only AttachPanelDirectory carries a CommandMethod attribute.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Forms;

namespace ElroLor.Tools.Patchplan
{
    public class Commands
    {

        /// <summary>
        /// Writes "&lt;name&gt; button pressed." to the active document's editor, so it needs an
        /// open document.
        /// </summary>
        private static void ButtonPressedMessage(string name)
        {
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            ed.WriteMessage(name + " button pressed.\n");
        }

      
        public void CreatePlanlistConfig()
        {
            // Calls CreatePlanlistConfig with false.
            Tool.CreatePlanlistConfig(false);
        }

        public void ReadPortlistXL()
        {
            // Calls ReadPortlistXL with true.
            Tool.ReadPortlistXL(true);
        }

        [CommandMethod("PELVAVEL-AttachPanelDirectory")]
        public void AttachPanelDirectory()
        {
            Tool.AttachPanelDirectory();
        }
    }
}
