using Autodesk.AutoCAD.Runtime;

namespace AcLayerFilterImport.ToolMain
{
    public class Commands
    {
        [CommandMethod("Unregister-AcLayerFilterImport")]
        public void UNREGISTER()
        {
            RegistryUpdate.UnregisterForDemandLoading();
        }

        [CommandMethod("LizenzInfo-AcLayerFilterImport")]
        public void LizenzInfo()
        {
            PrisaLor.License.showLicenseInfo("AcLayerFilterImport");
        }

        [CommandMethod("AcLayerFilterImport")]
        public void cmdCommand()
        {
            if (mInitialize._IsLizensiert == true)
            {
                Tool.RunLayerFilterImport();
            }
            else
            {
                PrisaLor.License.showLicenseError("AcLayerFilterImport");
            }
        }

        [CommandMethod("AcLayerFilterList")]
        public void cmdListCommand()
        {
            if (mInitialize._IsLizensiert == true)
            {
                Tool.RunLayerFilterListe();
            }
            else
            {
                PrisaLor.License.showLicenseError("AcLayerFilterImport");
            }
        }
    }
}
