/*
 * Exposes the plug-in's AutoCAD commands: one removes the demand-loading registration, one shows
 * license information, and two run the single-drawing and batch tools. Where a localized name id
 * such as cmdAcRemoveApplications is given, AutoCAD looks that id up in the command resources. The
 * two tool commands run only while the license flag held by mInitialize is true; otherwise they
 * show the license error instead.
 */
using acMain;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

namespace AcRemoveApplications.ToolMain
{
    public class Commands
    {
        [CommandMethod("AcRemoveApplications", "_Unregister-AcRemoveApplications", "cmdAcRemoveApplicationsUnregister", CommandFlags.Modal)]
        public void UNREGISTER()
        {
            RegistryUpdate.UnregisterForDemandLoading();
        }

        [CommandMethod("LizenzInfo-AcRemoveApplications")]
        public void LizenzInfo()
        {
            PrisaLor.License.showLicenseInfo("AcRemoveApplications");
        }

        [CommandMethod("AcRemoveApplications", "_AcRemoveApplications", "cmdAcRemoveApplications", CommandFlags.Modal)]
        public void cmdCommand()
        {
            // The flag is read on each call, so the check happens every time the command runs, not
            // once at load.
            if (mInitialize._IsLizensiert == true)
            {
                AcRemoveApplications.Tool.RunTool();
            }
            else
            {
                PrisaLor.License.showLicenseError("AcRemoveApplications");
            }
        }

        [CommandMethod("AcRemoveApplications", "_AcRemoveApplications-Batch", "cmdAcRemoveApplicationsBatch", CommandFlags.Modal)]
        public void cmdBatchCommand()
        {
            if (mInitialize._IsLizensiert == true)
            {
                AcRemoveApplications.BatchTool.RunToolBatch(false);
            }
            else
            {
                PrisaLor.License.showLicenseError("AcRemoveApplications");
            }
        }
    }
}
