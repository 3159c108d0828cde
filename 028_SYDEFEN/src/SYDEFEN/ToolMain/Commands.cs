using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace SYDEFEN.ToolMain
{
    public class Commands
    {
        /// <summary>
        /// Eintrag im ACAD-CommandStack entfernen
        /// </summary>
        [CommandMethod("Unregister-COMMAND")]
        public void UNREGISTER()
        {
            RegistryUpdate.UnregisterForDemandLoading();
        }

        /// <summary>
        /// Zeichnung mit einem Leistungsverzeichnis verknüpfen
        /// </summary>
        [CommandMethod("CP-LinkDocumentToLV")]
        public void cmdLinkDocumentToLV()
        {
            Tool.LinkDocumentToLV();
        }

        /// <summary>
        /// CP-Systemvariable: neue Zeichnungen zum Verknüpfen anbieten (0 = nein, 1 = ja)
        /// </summary>
        [CommandMethod("CPSV-AskForLinkNewDocuments")]
        public void cmdAskForLinkNewDocuments()
        {
            Editor _ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptIntegerOptions _pio = new PromptIntegerOptions("\nNeue Zeichnungen mit einem Leistungsverzeichnis verknüpfen (0/1)");
            _pio.LowerLimit = 0;
            _pio.UpperLimit = 1;
            _pio.DefaultValue = Constants.AskForLinkNewDocuments ? 1 : 0;
            _pio.UseDefaultValue = true;
            PromptIntegerResult _pir = _ed.GetInteger(_pio);
            if (_pir.Status != PromptStatus.OK)
                return;

            Constants.AskForLinkNewDocuments = (_pir.Value == 1);
            Constants.SaveConfig();
        }
    }
}
