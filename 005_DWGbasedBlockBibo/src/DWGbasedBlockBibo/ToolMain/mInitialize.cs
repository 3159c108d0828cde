/*
 * Serves as the AutoCAD extension entry point: Initialize runs when the assembly loads and
 * Terminate when it unloads. Initialize sets language resources and writes demand-loading registry
 * entries. It then starts the license worker, prints the command list, loads the configuration and
 * builds the block panel. Ribbon buttons are added later, on the first idle event that finds an
 * active document. Static fields hold the database, document, editor, license state and current
 * configuration shared with the derived acMain and StatusDialogByLisp classes, and the path and
 * size properties forward straight to the loaded ConfigTemplate.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using acMain;
using DWGbasedBlockBibo;

namespace DWGbasedBlockBibo.ToolMain
{
    public class mInitialize : IExtensionApplication
    {
        //-----Definitionsbereich-----

        protected static string ApplicationName = "";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = "";
        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();
        private static List<string> _CommandsDisplayed = new List<string>();

        internal static ConfigTemplate _CurrentConfig;
        internal static DWGbasedBlockBiBo_Panel _control;
        /// <summary>
        /// License id passed to the license and update calls. DoLicenseHandling overwrites the
        /// initial 1 with the looked-up id, where -1 means none was found.
        /// </summary>
        protected static volatile int _ToolLizenzId = 1;
        /// <summary>
        /// Initialize fills in a default only while this is empty, and DoLicenseHandling rebuilds
        /// it from the registry key name.
        /// </summary>
        public static volatile string _AutoCADVersion = "";
        /// <summary>
        /// Marked volatile so reads see the latest written value across threads. Initialize raises
        /// this flag just before showing the license worker.
        /// </summary>
        public static volatile bool _LizenzInProgress = false;
        public static volatile bool _IsLizensiert = false;
        /// <summary>
        /// Set by the _myInit methods of the derived classes, not by Initialize.
        /// </summary>
        protected static Autodesk.AutoCAD.DatabaseServices.Database _db = null;
        protected static Autodesk.AutoCAD.ApplicationServices.Document _doc = null;
        protected static Autodesk.AutoCAD.EditorInput.Editor _ed = null;

        protected const string _Company = "Northwind Software";
        protected const string _ApplicationNameDisplayed = "DWGbasedBlockBibo - Drawing based block library";
        public const string _ToolName = "DWGbasedBlockBibo";
        public const bool IsFreeware = false;
        public const string _ToolVersion = "1";
        public const bool _ShowTestLizenzDialogs = true;

        internal static Autodesk.AutoCAD.Windows.Palette MyPaletteSet;
        internal static Autodesk.AutoCAD.Windows.PaletteSet mySet;

        internal static bool PaletteIsSet = false;

        /// <summary>
        /// These properties read and write _CurrentConfig directly, so they throw while it is null.
        /// Initialize uses them only after a config has been loaded.
        /// </summary>
        internal static string _DwgPath
        {
            set
            {
                _CurrentConfig.DwgPath = value;
            }
            get
            {
                return _CurrentConfig.DwgPath;
            }
        }

        internal static string _ImageSize
        {
            set
            {
                _CurrentConfig.ImageSize = value;
            }
            get
            {
                return _CurrentConfig.ImageSize;
            }
        }

        internal static string _ImagePreviewSize
        {
            set
            {
                _CurrentConfig.ImagePreviewSize = value;
            }
            get
            {
                return _CurrentConfig.ImagePreviewSize;
            }
        }

        /// <summary>
        /// Read-only here; Initialize writes InstallPath on the config object itself.
        /// </summary>
        internal static string _InstallPath => _CurrentConfig.InstallPath;

        internal static string _Scaling
        {
            set
            {
                _CurrentConfig.Scaling = value;
            }
            get
            {
                return _CurrentConfig.Scaling;
            }
        }

        private const string _RibbonTabName = "FSP-Tools";
        private const string _RibbonPanelName = "ProgrammKategorie";

        /// <summary>
        /// Kept in a field so Application_Idle can unsubscribe the same delegate it was added with.
        /// </summary>
        private EventHandler _Application_Idle;

        /// <summary>
        /// Die Initialize-Methode des IExtensionApplication-Interfaces überschreiben.
        /// Wird von AutoCAD zum Laden der Applikation aufgerufen.
        /// Fügt eigene Initialisierungsroutine hinzu.
        /// </summary>
        //-----Initialize-Code-----
        public void Initialize()
        {
            // Keeps a version already set elsewhere; the fixed value is only a fallback.
            if (_AutoCADVersion == "")
            {
                _AutoCADVersion = "R18.100";
            }


            //Sprache setzen
            LanguageHandling.SetCurrentLanguageRessources();

            //AssemblyInfo updaten
            AssemblyInfo.AssemblyInfo ai = new AssemblyInfo.AssemblyInfo();

            //Registry updaten
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, (ApplicationLocation + ApplicationFilenBaseName + ".dll"), CommandsGlobal, CommandsLocal, CommandGroups, 2, true);


            //Lizenz vom Server holen
            PrisaLor.LicenseWorker _lw = new PrisaLor.LicenseWorker(new Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager());
            _LizenzInProgress = true;
            _lw.Show();

            //Kurzreferenz Commands
            _commands = new List<CommandInfo>();


            // The two entries flagged true get ribbon buttons in Application_Idle. The license
            // info and unregister commands only appear in the printed list.
            _commands.Add(
                new CommandInfo(commands.cmdDWGbasedBlockBibo, commands.cmdDWGbasedBlockBibo_Description, true, DWGbasedBlockBibo.Properties.Resources.cmdIcon)
                );
            _commands.Add(
                new CommandInfo(commands.cmdDWGbasedBlockBiboCreateImages, commands.cmdDWGbasedBlockBiboCreateImages_desc, true, DWGbasedBlockBibo.Properties.Resources.cmdIcon)
                );
            _commands.Add(new CommandInfo("LizenzInfo-DWGbasedBlockBibo", "Lizenzinformationen anzeigen", false));
            _commands.Add(new CommandInfo(commands.cmdDWGbasedBlockBiboUnregister, commands.cmdDWGbasedBlockBiboUnregister_Description, false));

            // Ribbon creation is left to the idle handler, which returns early while no document
            // is active and so tries again on later idle events.
            _Application_Idle = new EventHandler(Application_Idle);
            Application.Idle += _Application_Idle;


            foreach (CommandInfo ci in _commands)
            {
                _CommandsDisplayed.Add(ci.LoadMessage);
            }

            // Separator that ends the list printed below.
            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

            Database db = HostApplicationServices.WorkingDatabase;
            // With no document open at load time, doc is null and the messages are skipped.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc != null)
            {
                Editor ed = doc.Editor;
                ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                ed.WriteMessage("\nNorthwind Software");
                ed.WriteMessage("\nDWGbasedBlockBibo - Drawing based block library");
                foreach (string cd in _CommandsDisplayed)
                {
                    ed.WriteMessage("\n" + cd);
                }
                ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            }


            {
                // The last-config-file setting is reset to the standard config path and saved
                // before ConfigTemplate.Load runs.
                DWGbasedBlockBibo.Properties.Settings config = DWGbasedBlockBibo.Properties.Settings.Default;
                config.LastConfigFile = ConfigTemplate.StandardConfigFullName;
                config.Save();
                _CurrentConfig = ConfigTemplate.Load(false);
                // Load is tried a second time when the first call returns null. If both return
                // null, no panel is built and _control stays null.
                if (_CurrentConfig == null)
                {
                    _CurrentConfig = ConfigTemplate.Load(false);
                }

                if (_CurrentConfig != null)
                {
                    // Set before the panel is built, because the panel receives it through
                    // _InstallPath.
                    _CurrentConfig.InstallPath = ApplicationLocation;
                    try
                    {
                        // An exception from the panel constructor is swallowed, leaving _control
                        // null without stopping the load.
                        _control = new DWGbasedBlockBiBo_Panel(_DwgPath, _ImageSize, _InstallPath, _Scaling, _ImagePreviewSize);
                    }
                    catch
                    {

                    }
                }

            }
        }


        /// <summary>
        /// Instance field; Initialize replaces this list and Application_Idle reads it on the same
        /// instance.
        /// </summary>
        List<CommandInfo> _commands = new List<CommandInfo>();

        private void Application_Idle(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // With no active document, returns while staying subscribed, so the next idle event
            // tries again.
            if (doc == null) return;
            Editor _ed = doc.Editor;
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            try
            {
                System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Only commands with CreateRibbonButton set get a button on the fixed tab and
                // panel, each with a confirmation line.
                foreach (CommandInfo c in this._commands)
                {
                    if (c.CreateRibbonButton)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(currentAssembly, _RibbonTabName, _RibbonPanelName, c.Name, c.Command, c.Description, c.ImageData);
                        _ed.WriteMessage("\nRibbon-Button erzeugt für: " + c.Name);
                    }
                }

                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

                // Unsubscribing only after every button succeeded makes this a one-time run. If an
                // exception is thrown, the handler stays attached, and the separator and buttons
                // are tried again on the next idle event.
                Application.Idle -= _Application_Idle;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Die Terminate-Methode des IExtensionApplication-Interfaces überschreiben.
        /// Wird von AutoCAD zum Entladen der Applikation aufgerufen.
        /// Fügt eigene Abschlusssequenz hinzu.
        /// </summary>
        public void Terminate()
        {
            // Releases license usage under the tool id, name and version tag that acMain's license
            // calls use.
            PrisaLor.License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
        }
    }
}
