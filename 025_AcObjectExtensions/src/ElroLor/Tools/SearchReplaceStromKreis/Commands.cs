/*
 * Registers three AutoCAD commands. Each one calls a single static method of Tool and adds no
 * arguments, prompts or error handling of its own.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = Autodesk.AutoCAD.Runtime.Exception;
using System;
using System.Windows.Forms;


namespace ElroLor.Tools.SearchReplaceStromKreis
{
    public class Commands
    {
        /// <summary>
        /// The attribute string is the name typed at the command line, so changing it changes what
        /// users must type, not which method runs.
        /// </summary>
        [CommandMethod("PELVAVEL-UV-ListeConfig")]
        public void cmdUVListeConfig()
        {
            Tool.CreateConfigByObjects();
        }

        [CommandMethod("PELVAVEL-UV-AuslesungBezeichnung")]
        public void cmdUVSetDatenBy()
        {
            Tool.CreateDatenByContent();
        }

        [CommandMethod("PELVAVEL-UV-AustauschBezeichnung")]
        public void cmdUVReplaceDatenBy()
        {
            Tool.ReplaceObjectsContent();
        }

    }

}
