/*
 * Starts the plug-in when AutoCAD loads it and handles its one-time setup. Initialize first lets
 * an AssemblyInfo instance fill the shared static fields with the assembly's name, folder and
 * command names, and passes these to the demand-loading registry entries. It then runs licensing
 * and the update check, prints a banner to the command line and subscribes to two application
 * events. Because AssemblyInfo and acMain derive from this class, all of them read and write the
 * same protected statics. Ribbon buttons are added later, on the first idle pass, and the Options
 * dialog gets an extra tab each time it opens.
 */
using System.Collections.Generic;
using System.Reflection;
using acMain;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using SYDEFEN;
using ZENVEVEX.Utility.LanguageManagement;


namespace SYDEFEN.ToolMain
{
    /// <summary>
    /// AutoCAD calls Initialize when the assembly loads and Terminate when it unloads, through
    /// IExtensionApplication.
    /// </summary>
    public class mInitialize : IExtensionApplication
    {

        #region Eigenschaften

        protected const string _Company = "Contoso Software";
        protected const string _ApplicationNameDisplayed = "civil+plus - Applikation zum Verknüpfen von Leistungsverzeichnissen mit AutoCAD-Objekten";
        protected const string _Kennung = "civil+plus";
        /// <summary>
        /// Tool name and version are passed to the license and update calls in acMain.
        /// </summary>
        public const string _ToolName = "CivilPLUS";
        public const string _ToolVersion = "2";
        public const bool _ShowTestLizenzDialogs = true;

        /// <summary>
        /// Filled by the AssemblyInfo constructor, which always gives ApplicationLocation a
        /// trailing backslash so that a file name can be appended directly.
        /// </summary>
        protected static string ApplicationName = "";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = "";
        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();
        private static List<string> _CommandsDisplayed = new List<string>();

        /// <summary>
        /// Starts at 1 and is replaced in DoLicenseHandling by the id the license service returns;
        /// a value of -1 there skips all license checks.
        /// </summary>
        protected static int _ToolLizenzId = 1;
        public static string _AutoCADVersion = "";
        public static bool _IsLizensiert = false;

        private List<CommandInfo> _commands = new List<CommandInfo>();

        // DB-Objekte deklarieren
        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;

        //my IDLE-Listner
        private System.EventHandler _Application_Idle;

        //a simple Language Resource Dictionary
        protected static LanguageManagement _LanguageManagement;
        protected static string _cLanguage;
        /// <summary>
        /// Cached so that the same options control is reused every time the Options dialog opens.
        /// </summary>
        private static UCOptions _uc = null;


        #endregion

        #region Methoden

        // Ist beim Start abzuarbeiten
        public void Initialize()
        {

            //falls die Acad-Version nicht korrekt erkannt wurde: auf AutoCAD 2012:f
            if (_AutoCADVersion == "")
            {
                // Fallback used when no version was set; DoLicenseHandling normally replaces it
                // with a value read from the registry key name.
                _AutoCADVersion = "R18.200";
            }

            // The constructor fills ApplicationName, ApplicationLocation, ApplicationFilenBaseName
            // and the three command lists, so it must run before the registry call below; for
            // example, an assembly at C:\X\Tool.dll gives "C:\X\" plus "Tool" plus ".dll" as the
            // module path.
            AssemblyInfo.AssemblyInfo _myAsm = new AssemblyInfo.AssemblyInfo();

            //Eintraege fuer DemandLoading in Registry setzen (lokaler Rechner)
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);


            // Must run before ShowUpdateInfo, which sends the _ToolLizenzId set here.
            acMain.acMain.DoLicenseHandling();



            acMain.acMain.ShowUpdateInfo();

            //my Commands
            _commands = new List<CommandInfo>();
            _commands.Add(new CommandInfo("CP-Palette", "Palette anzeigen", true, SYDEFEN.Properties.Resources.LVIcon));
            _commands.Add(new CommandInfo("CP-LinkDocumentToLV", "LV verknüpfen", true, SYDEFEN.Properties.Resources.LVlinkIcon));
            _commands.Add(new CommandInfo("CPSV-AskForLinkNewDocuments", "CP-Systemvariable: Autoverknüpfen neuer Zeichnungen", false));
            _commands.Add(new CommandInfo("Unregister-COMMAND", "Automatisches Laden abschalten", false));

            // _CommandsDisplayed is static, so each call to Initialize appends to the lines
            // already there.
            foreach (CommandInfo _CI in _commands)
            {
                _CommandsDisplayed.Add(_CI.LoadMessage);
            }

            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");


            // DB-Objekte holen
            Database _db = HostApplicationServices.WorkingDatabase;
            Document _doc = Application.DocumentManager.MdiActiveDocument;
            Editor _ed = _doc.Editor;

            // Alle DWGs Hinweis
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            _ed.WriteMessage("\nContoso Software");
            _ed.WriteMessage("\ncivil+plus - Applikation zum Verknüpfen von Leistungsverzeichnissen mit AutoCAD-Objekten");
            foreach (string _Command in _CommandsDisplayed)
            {
                _ed.WriteMessage("\n" + _Command);
            }
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");


            // Kept in a field so that the same delegate instance can be removed again inside the
            // handler.
            _Application_Idle = new System.EventHandler(Application_Idle); // dieses nachstehende Event "haengt" am eigenen Listener 
            Application.Idle += _Application_Idle;

            Constants.LoadConfig();

            pInitialize _pInitialize = new pInitialize();
            
            // get notified when the Options dialog is displayed
            Application.DisplayingOptionDialog += new TabbedDialogEventHandler(Application_DisplayingOptionDialog);
  


        }

        /// <summary>
        /// Adds a ribbon button for each command flagged for one, then unsubscribes itself so that
        /// the work happens once.
        /// </summary>
        private void Application_Idle(object sender, System.EventArgs e)
        {
            Document _doc = Application.DocumentManager.MdiActiveDocument;
            Editor _ed = _doc.Editor;


            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            Assembly _asm = Assembly.GetExecutingAssembly();


            try
            {
                foreach (CommandInfo _CI in _commands)
                {
                    if (_CI.CreateRibbonButton)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(_asm,
                            Constants.RibbonTabName,
                            Constants.RibbonGroupName,
                            _CI.Name,
                            _CI.Command,
                            _CI.Description,
                            _CI.ImageData);

                        _ed.WriteMessage("\nRibbon-Button erzeugt für: " + _CI.Name);
                    }
                }
                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

                // Reached only after every button was added; if any call throws, the catch leaves
                // the handler attached, and the whole pass, separator lines included, repeats on
                // the next idle event.
                Application.Idle -= _Application_Idle;
            }
            catch
            {
                //nix
            }
        }

        // Ist zum Beenden abzuarbeiten
        public void Terminate()
        {
            // nothing to do yet
        }

        /// <summary>----- das hier ist für das Einbinden eines eigenen Tab in das Optionsmenü</summary>
        private static void Application_DisplayingOptionDialog(
            object sender, TabbedDialogEventArgs e
        )
        {
            if (_uc == null)
            {
                _uc = new UCOptions();
            }

            // create a TabbedDialogExtension that uses the custom Toolbox control
            TabbedDialogExtension tde =
                new TabbedDialogExtension(
                    _uc,
                    new TabbedDialogAction(OnOK)
                , new TabbedDialogAction(OnCancel)
                , new TabbedDialogAction(OnHelp)
                , new TabbedDialogAction(OnApply)
                );

            // register the TabbedDialogExtension with the event args
            e.AddTab(_Kennung, tde);
        }


        /// <summary>
        /// The four dialog actions have empty bodies, so OK, Cancel, Help and Apply on the added
        /// tab start no work in this class.
        /// </summary>
        private static void OnOK()
        {
        }

        private static void OnCancel()
        {
        }

        private static void OnHelp()
        {
        }

        private static void OnApply()
        {
        }

        #endregion
    }

}
