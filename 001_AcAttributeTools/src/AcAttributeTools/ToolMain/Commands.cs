using Autodesk.AutoCAD.Runtime;

namespace AcAttributeTools.ToolMain
{
    /// <summary>
    /// Befehle der Attributwerkzeuge; jeder Werkzeugbefehl prüft zuerst die Lizenz.
    /// </summary>
    public class Commands
    {
        [CommandMethod("Unregister-AcAttributeTools")]
        public void UNREGISTER()
        {
            RegistryUpdate.UnregisterForDemandLoading();
        }

        [CommandMethod("LizenzInfo-AcAttributeTools")]
        public void LizenzInfo()
        {
            PrisaLor.License.showLicenseInfo(mInitialize._ToolName);
        }

        [CommandMethod("AcAttributeAdd")]
        public void cmdAttAdd()
        {
            if (mInitialize._IsLizensiert) AddAttribute.AddAttributes();
            else PrisaLor.License.showLicenseError(mInitialize._ToolName);
        }

        [CommandMethod("AcAttdefCopy")]
        public void cmdAttdefCopy()
        {
            if (mInitialize._IsLizensiert) OrderAttribs.RunToolDialog();
            else PrisaLor.License.showLicenseError(mInitialize._ToolName);
        }

        [CommandMethod("AcAttributeDelete")]
        public void cmdAttDelete()
        {
            if (mInitialize._IsLizensiert) DeleteAttribute.AttributeDelete();
            else PrisaLor.License.showLicenseError(mInitialize._ToolName);
        }

        [CommandMethod("AcAttributesMove")]
        public void cmdAttMove()
        {
            if (mInitialize._IsLizensiert) Tool.moveAttributes();
            else PrisaLor.License.showLicenseError(mInitialize._ToolName);
        }

        [CommandMethod("AcAttributesOrder")]
        public void cmdAttOrder()
        {
            if (mInitialize._IsLizensiert) AttributesOrder.OrderAttribs.RunToolDialog();
            else PrisaLor.License.showLicenseError(mInitialize._ToolName);
        }

        [CommandMethod("AcAttributesToText")]
        public void cmdAttToText()
        {
            if (mInitialize._IsLizensiert) AttributeToText.AttributesToText();
            else PrisaLor.License.showLicenseError(mInitialize._ToolName);
        }

        [CommandMethod("AcAttsyncX")]
        public void cmdAcAttsyncX()
        {
            if (mInitialize._IsLizensiert) Tool.AttSyncX_RunTool(false, false);
            else PrisaLor.License.showLicenseError(mInitialize._ToolName);
        }
    }
}
