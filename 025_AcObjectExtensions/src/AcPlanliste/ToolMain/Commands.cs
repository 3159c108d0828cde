/*
 * Registers three AutoCAD commands that share one pattern: read the licence flag
 * mInitialize._IsLizensiert and, if it is set, hand off to a single Tool method. The three targets
 * are Tool.ToProperties, Tool.ToBlockRefs and Tool.createNewPlanlistenKopfConfig. If the flag is
 * not set, the command changes nothing and shows the licence error for "PELVAVEL-TOOLS".
 */
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;

using Microsoft.Win32;

using ElroLor;
using ElroLor.ToolMain;
using PrisaLor = ElroLor.PrisaLor;

using AcPlanliste;

namespace AcPlanliste.ToolMain
{
    public class Commands
	    {
		    [CommandMethod("PELVAVEL-PlanlistenInZeichnungseigenschaften")]
            public void cmdAcBlocks2Properties()
            {
                // The flag is read on each invocation, not cached when the command loads, so the
                // current licence state decides every call.
                if (mInitialize._IsLizensiert == true)
                {
                    // Both boolean arguments are passed as false, matching the reverse command
                    // below.
                    Tool.ToProperties(false, false);
                }
                else
                {
                    // Unlicensed calls end here with only the error dialog.
                    PrisaLor.License.showLicenseError("PELVAVEL-TOOLS");
                }
            }

            [CommandMethod("PELVAVEL-ZeichnungseigenschaftenInPlanlisten")]
            public void cmdAcProperties2Blocks()
            {
                if (mInitialize._IsLizensiert == true)
                {
                    Tool.ToBlockRefs(false, false);
                }
                else
                {
                    PrisaLor.License.showLicenseError("PELVAVEL-TOOLS");
                }
            }
            
            [CommandMethod("PELVAVEL-PlanlisteKonfig")]
            public void cmdAcPlanlisteKonfig()
            {
                if (mInitialize._IsLizensiert == true)
                {
                    Tool.createNewPlanlistenKopfConfig();
                }
                else
                {
                    PrisaLor.License.showLicenseError("PELVAVEL-TOOLS");
                }
            }
    }
}
