/*
 * Entry point that AutoCAD calls when the assembly is loaded. It registers demand loading, runs
 * licensing and the update check, and prints a banner of the tool's commands on the command line.
 * It then leaves ribbon-button creation to the first Idle event after loading. Its static fields
 * are shared with acMain and StatusDialogByLisp through inheritance: the license id, the host
 * version string, the license state and the cached database, document and editor. The command
 * descriptions are built in Initialize into _commands, and the Idle handler reuses them.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using AcObjectExtensions;


namespace DTInsertAttribute.ToolMain
{
    public class mInitialize : IExtensionApplication
    {
        #region Variablen
        /// <summary>
        /// Filled in Initialize; the Idle handler reads it to decide which commands get ribbon
        /// buttons.
        /// </summary>
        System.Collections.Generic.List<CommandInfo> _commands = new System.Collections.Generic.List<CommandInfo>();

        protected const string _Company = "Beispiel Software GmbH";
        protected const string _ApplicationNameDisplayed = "DT-Insert-Attribut - Erweiterung für Block und AttributHandling";
        public const string _ToolName = "DTInsertAttribute";

        public const string _ToolVersion = "3";
        public const bool _ShowTestLizenzDialogs = true;

        // Variablen, die in Hauptanwendung bei Bedarf aktualisiert werden sollen
        protected static String ApplicationName = "";
        protected static String ApplicationLocation = "";
        protected static String ApplicationFilenBaseName = "";
        protected static System.Collections.Generic.List<String> CommandsGlobal = new System.Collections.Generic.List<string>();
        protected static System.Collections.Generic.List<String> CommandsLocal = new System.Collections.Generic.List<string>();
        protected static System.Collections.Generic.List<String> CommandGroups = new System.Collections.Generic.List<string>();
        private static System.Collections.Generic.List<string> _CommandsDisplayed = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Starting value only; DoLicenseHandling replaces it with the id from License.getToolId,
        /// and -1 there skips the license checks.
        /// </summary>
        protected static int _ToolLizenzId = 1;
        /// <summary>
        /// DoLicenseHandling replaces this with the version taken from the product registry key,
        /// e.g. "R24.000".
        /// </summary>
        public static string _AutoCADVersion = "R19.100";
        /// <summary>
        /// Set only by the license check in DoLicenseHandling; stays false when the tool id is -1.
        /// </summary>
        public static bool _IsLizensiert = false;




        /// <summary>
        /// Static cache filled by the _myInit methods of the derived classes.
        /// </summary>
        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;

        private const string _RibbonTabName = "CALVEREX-Tools";
        private const string _RibbonPanelName = "ProgrammKategorie";
        /// <summary>
        /// Kept so that the handler can unsubscribe the same delegate from Application.Idle.
        /// </summary>
        private EventHandler _Application_Idle;

        private static Dictionary<Database, string> _plkiZuordnung = new Dictionary<Database, string>();
        #endregion


        #region <<<--------------------------------------- Initialisierung IExtensionApplication ------------------------------->>>
        public mInitialize()
        {
        }

        /// <summary>
        /// es muss IExtensionApplication geerbt werden, um das Tool im Verzeichnis des Programms für das Laden der Assembly zu registrieren
        /// </summary>
        public void Initialize()
        {
            DTInsertAttribute.AssemblyInfo.AssemblyInfo AI;
            AI = new DTInsertAttribute.AssemblyInfo.AssemblyInfo();
            // Writes the demand-loading registration from the static name, path and command lists;
            // with their initial values these are empty strings and empty lists.
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);
            // Licensing runs first because it sets _ToolLizenzId and _AutoCADVersion, which
            // ShowUpdateInfo passes to the update check.
            acMain.acMain.DoLicenseHandling();
            acMain.acMain.ShowUpdateInfo();







            _commands = new System.Collections.Generic.List<CommandInfo>();
            _commands.Add(new CommandInfo("DT-INSERT", "Blockhandling-Panel öffnen", false));
            _commands.Add(new CommandInfo("LizenzInfo-DT-Insert-Attribut", "Lizenzinformationen anzeigen", false));
            _commands.Add(new CommandInfo("Unregister-DT-Insert-Attribut", "Automatisches Laden der PELVAVEL-Tools abschalten", false));



            foreach (CommandInfo _c in _commands)
            {
                // Each command's LoadMessage becomes one banner line, and the separator added next
                // ends the list.
                _CommandsDisplayed.Add(_c.LoadMessage);
            }
            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");


            // Meldung am Kommandozeileninterpreter ausgeben

            Database _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            {
                // These locals hide the static _db, _doc and _ed, so the shared fields are not
                // filled here.
                Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                {
                    Editor _ed = _doc.Editor;
                    _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                    _ed.WriteMessage("\n" + _Company);
                    _ed.WriteMessage("\n" + _ApplicationNameDisplayed);
                    foreach (string _s in _CommandsDisplayed)
                    {
                        _ed.WriteMessage("\n" + _s);
                    }

                    _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                    _Application_Idle = new System.EventHandler(Application_Idle);
                    // Button creation waits for the Idle event; the handler removes itself after
                    // creating the buttons.
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += _Application_Idle;

                }
            }
        }

        private void Application_Idle(Object sender, EventArgs e)
        {
            // Runs on each Idle event for as long as it stays subscribed.
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor _ed = _doc.Editor;
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

            System.Reflection.Assembly _asm = System.Reflection.Assembly.GetExecutingAssembly();



            try
            {
                // diese Buttons erscheinen im Reiter CALVEREX-Tools auf der eigenen Karteikarte
                foreach (CommandInfo _c in _commands)
                {
                    // Only commands flagged with CreateRibbonButton get a button on the fixed tab
                    // and panel named in the constants.
                    if (_c.CreateRibbonButton)
                    {
                        // The executing assembly is passed along with the command's name, command,
                        // description and image data.
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(_asm, _RibbonTabName, _RibbonPanelName, _c.Name, _c.Command, _c.Description, _c.ImageData);
                        _ed.WriteMessage("\nRibbon-Button erzeugt für: " + _c.Name);
                    }
                }
                // The unsubscribe comes after the loop inside the try, so if creating a button
                // throws, the handler stays attached and runs again on the next Idle event,
                // printing its separator lines again.
                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                // nach dem Initialisieren muss der Idle-Event gelöscht werden

                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= _Application_Idle;

            }
            catch
            {
            }




        }

        /// <summary>
        /// Called by AutoCAD when the application shuts down; nothing is released here.
        /// </summary>
        public void Terminate()
        {
        }
        #endregion



    }
}
