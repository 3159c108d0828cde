/*
 * Registers the plug-in with the host when it loads and releases its license when it unloads.
 * Initialize loads the language resources, writes demand-loading registry entries, runs license
 * handling and the update check, builds the command list and, when a document is active, prints a
 * load banner to the command line. It also subscribes Application_Idle, which adds ribbon buttons
 * on an idle tick once a document is active and then unsubscribes itself. The _commands list links
 * these two steps, and Terminate uses the tool id that license handling set.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using System.Reflection;
using Microsoft.Win32;

using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using AcObjectExtensions;
using AcLayerFilterImport.PrisaLor;

namespace AcLayerFilterImport.ToolMain
{
    public class mInitialize : IExtensionApplication
    {
        protected const string _Company = "PrireVio GmbH";
        public const string _ToolName = "AcLayerFilterImport";
        public const bool IsFreeware = false;
        public const string _ToolVersion = "1";
        public const bool _ShowTestLizenzDialogs = true;
        private const string _RibbonTabName = "FSP-Tools";
        private const string _RibbonPanelName = "ProgrammKategorie";

        /// <summary>
        /// Filled in Initialize and read later in Application_Idle, so ribbon buttons exist only
        /// for commands added here before the first successful idle pass.
        /// </summary>
        private List<CommandInfo> _commands = new List<CommandInfo>();
        protected static string ApplicationName = "";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = "";
        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();
        protected static string _ApplicationNameDisplayed =
            "AcLayerFilterImport - Layerfilter aus anderen Zeichnungen importieren";
        private static List<string> _CommandsDisplayed = new List<string>();

        /// <summary>
        /// Starts at 1 but is replaced by the id looked up during license handling, which may be
        /// -1; Terminate passes whatever value it holds at that point.
        /// </summary>
        protected static int _ToolLizenzId = 1;

        public static string _AutoCADVersion = "";
        public static bool _IsLizensiert = false;

        private System.EventHandler _Application_Idle;
        
        protected static Autodesk.AutoCAD.DatabaseServices.Database _db = null;
        protected static Autodesk.AutoCAD.ApplicationServices.Document _doc = null;
        protected static Autodesk.AutoCAD.EditorInput.Editor _ed = null;
     
        //IExtensionApplication Members
        public void Initialize()
        {
            //Set AutoCAD Version
            if (_AutoCADVersion == "") { _AutoCADVersion = "R20.000"; }

            //Language-Schnittstelle
            LanguageHandling.SetCurrentLanguageRessources();
            
            //Titel setzen
            _ApplicationNameDisplayed = Resources.Res.Title;

            //AssemblyInfo-initialisieren...
            AssemblyInfo.AssemblyInfo _AInfo = new AssemblyInfo.AssemblyInfo();

            //Demandloading-Einträge...
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName,
                         ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal,
                         CommandGroups, 2, true);


            //Initialisierung aufrufen (kommt vomLizenzbereich)...
            acMain.acMain.DoLicenseHandling();
            // Runs after license handling because the update check and its click handler read the
            // tool id and AutoCAD version that license handling has just set.
            acMain.acMain.ShowUpdateInfo();

            //Namen von Anwendungsbefehlen sichern...
          
            _commands = new List<CommandInfo>();
            // Only entries created with true get a ribbon button in Application_Idle; the last two
            // are passed false and get none.
            _commands.Add(new CommandInfo(_ToolName, Resources.Res.AcLayerFilterImport, true, Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo("AcLayerFilterList", Resources.Res.AcLayerFilterList, true, Properties.Resources.cmdIcon));
            //...für CommandsPage...
            _commands.Add(new CommandInfo("LizenzInfo-AcLayerFilterImport", "Lizenzinformationen anzeigen", false));
            _commands.Add(new CommandInfo("Unregister-AcLayerFilterImport", "Automatisches Laden abschalten", false));

            //...und für Konsoleausgabe...
            foreach( CommandInfo _c in _commands){ _CommandsDisplayed.Add(_c.LoadMessage); } 

            //Load-Nachricht ausgeben...
            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            // Ribbon buttons are added on an idle tick instead of here, and the delegate is kept
            // in a field so the same instance can be removed from Idle later.
            _Application_Idle = new System.EventHandler(Application_Idle);
            acApp.Idle += _Application_Idle;
            Database _db = HostApplicationServices.WorkingDatabase;
            Document _doc = acApp.DocumentManager.MdiActiveDocument;
            // This needs an active document at load time. Without one, MdiActiveDocument is null
            // and the load messages are skipped.
            if (_doc == null) { return; }
            Editor _ed = _doc.Editor;
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            _ed.WriteMessage("\n" + _Company);
            _ed.WriteMessage("\n" + _ApplicationNameDisplayed);
            // Prints one line per collected command message, ending with the separator added after
            // them.
            foreach (string _cmd in _CommandsDisplayed) { _ed.WriteMessage("\n" + _cmd); }
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
        }

        /// <summary>
        /// Runs on every idle tick until it completes once. It returns early while no document is
        /// active, and if adding a ribbon button throws, the empty catch leaves the handler
        /// subscribed, so the work is tried again on a later tick.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            Document _doc = acApp.DocumentManager.MdiActiveDocument;
            if (_doc == null) { return; }
            Editor _ed = _doc.Editor;

            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            Assembly _assembly = Assembly.GetExecutingAssembly();
            try
            {
                foreach (CommandInfo _c in _commands)
                {
                    if (_c.CreateRibbonButton)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(_assembly, _RibbonTabName, _RibbonPanelName,
                            _c.Name, _c.Command, _c.Description, _c.ImageData);
                        _ed.WriteMessage("\nRibbon-Button erzeugt für: " + _c.Name);
                    }
                }
                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                // Unsubscribing only after every flagged button is added makes this a one-time
                // step on success.
                acApp.Idle -= _Application_Idle;
            }
            catch
            { }

        }

        public void Terminate()
        {
            // Releases license usage for the tool id and AutoCAD version determined at load time.
            License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
        }
    }
}
