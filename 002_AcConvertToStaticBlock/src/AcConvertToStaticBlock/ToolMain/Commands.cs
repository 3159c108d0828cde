/*
 * Declares the AutoCAD commands of the add-in. Each tool command first checks
 * mInitialize._IsLizensiert: when it is set, the command runs the conversion or batch; otherwise
 * it shows the license error for the tool name. The unregister and license-info commands run
 * without that check.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms;

namespace AcConvertToStaticBlock.ToolMain
{
    public class Commands
    {
        // Commands
        #region [Unregister Tool]

        [CommandMethod("Unregister-AcConvertToStaticBlock")]
        public void UNREGISTER()
        {
            // Removes the add-in's demand-loading registration from the registry.
            RegistryUpdate.UnregisterForDemandLoading();
        }
        #endregion

        #region [information for tool]

        [CommandMethod("LizenzInfo-AcConvertToStaticBlock")]
        public void LizenzInfo()
        {
            // Shows license information for the tool name.
            AcConvertToStaticBlock.PrisaLor.License.showLicenseInfo("AcConvertToStaticBlock");
        }
        #endregion
        
        #region [Main Program, to use the program]

        [CommandMethod("AcConvertToStaticBlock")]
        public void cmdCommand()
        {
            // Runs on the current drawing with the selection dialog, so the user chooses which
            // dynamic blocks to convert.
            if (mInitialize._IsLizensiert) Tool.RunTool(false, false, true);
            else AcConvertToStaticBlock.PrisaLor.License.showLicenseError("AcConvertToStaticBlock");
        }

        [CommandMethod("AcConvertToStaticBlockAll")]
        public void cmdCommandAll()
        {
            // Runs without the dialog, so every referenced dynamic block in the drawing is
            // converted.
            if (mInitialize._IsLizensiert) Tool.RunTool(false, false, false);
            else AcConvertToStaticBlock.PrisaLor.License.showLicenseError("AcConvertToStaticBlock");
        }

        #endregion

        #region [Run Tool Batch]
        [CommandMethod("AcConvertToStaticBlock-Batch")]
        public void cmdBatchCommand()
        {
            // Runs the background batch with saving on, so each converted drawing is written back
            // over its file.
            if (mInitialize._IsLizensiert) BatchTool.RunToolBatch(true);
            else AcConvertToStaticBlock.PrisaLor.License.showLicenseError("AcConvertToStaticBlock");
        }
        #endregion

        #region [configuration files and standards]
        /// <summary>
        /// Builds a ConfigTemplate with true when licensed.
        /// </summary>
        public void cmdCreateStandardConfig()
        {
            if (mInitialize._IsLizensiert) new ConfigTemplate(true);
            else AcConvertToStaticBlock.PrisaLor.License.showLicenseError("AcConvertToStaticBlock");
        }
        #endregion
    }
}
