/*
 * Startup code for an AutoCAD extension. Initialize registers the demand-loading entries, runs
 * license handling and the update notice, builds the command list, and echoes that list to the
 * command line of the active document. It then hooks the Idle event and the Options dialog. On the
 * first Idle callback, ribbon buttons are created for the flagged commands, and the handler
 * unsubscribes itself only after that loop completes. If any step throws, the empty catch keeps
 * the handler attached, so the loop runs again on the next Idle event. The options tab reuses one
 * static control across every opening of the dialog.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using ZENVEVEX.GeneralToolkit;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace SYDEFEN.ToolMain
{
    /// <summary>
    /// Diese Klasse initialisiert für das Tool
    /// - Demand-Loading-Einträge
    /// - Lizenzprüfung und Update-Hinweis
    /// - Befehlsliste und Ribbon-Buttons
    /// - Registerkarte im Optionen-Dialog
    /// </summary>
    public class mInitialize : IExtensionApplication
    {
        #region Deklarationen
        protected const string _Company = "Musterplan Software GmbH";
        protected const string _ApplicationNameDisplayed = "civil+plus - Applikation zum Verknüpfen von Leistungsverzeichnissen mit AutoCAD-Objekten";
        /// <summary>
        /// Used as the title of the tab this tool adds to the AutoCAD Options dialog.
        /// </summary>
        protected const string _Kennung = "civil+plus";
        public const string _ToolName = "CivilPLUS";
        public const string _ToolVersion = "2";

        public const bool _ShowTestLizenzDialogs = true; // False für Release-Fassungen

        /// <summary>
        /// Keeps the exact delegate that was attached to Application.Idle, so Application_Idle can
        /// detach the same instance once the buttons exist.
        /// </summary>
        private System.EventHandler _Application_Idle;
        #endregion

        #region Initialiserung
        /// <summary>
        /// Called by AutoCAD when the assembly loads. The command list is filled here, before the
        /// Idle handler is attached, because Application_Idle iterates _commands.
        /// </summary>
        public void Initialize()
        {
            // The default applies only while the value is still empty. The field is public static,
            // so a value assigned before Initialize runs is kept.
            if (_AutoCADVersion == "")
            {
                _AutoCADVersion = "R19.100";
            }

            AssemblyInfo.AssemblyInfo AI = new AssemblyInfo.AssemblyInfo();
            // The DLL path is built by plain string concatenation, so ApplicationLocation has to
            // end with a path separator for the path to be valid.
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);
            acMain.acMain.DoLicenseHandling();
            acMain.acMain.ShowUpdateInfo();

            // The boolean marks which commands get a ribbon button in Application_Idle. Here that
            // is the first two, which also carry icons.
            _commands = new List<CommandInfo>();
            _commands.Add(new CommandInfo("CP-Palette", "Palette anzeigen", true, Properties.Resources.LVIcon));
            _commands.Add(new CommandInfo("CP-LinkDocumentToLV", "LV verknüpfen", true, Properties.Resources.LVlinkIcon));
            _commands.Add(new CommandInfo("CPSV-AskForLinkNewDocuments", "CP-Systemvariable: Autoverknüpfen neuer Zeichnungen", false));
            _commands.Add(new CommandInfo("Unregister-COMMAND", "Automatisches Laden abschalten", false));

            // Each command's load message is collected for the banner, and a separator line is
            // appended after them.
            foreach (CommandInfo ci in _commands)
            {
                _CommandsDisplayed.Add(ci.LoadMessage);
            }
            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            #region Editor-Meldung
            Database _db = HostApplicationServices.WorkingDatabase;
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor _ed = _doc.Editor;
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            _ed.WriteMessage("\nMusterplan Software GmbH");
            _ed.WriteMessage("\ncivil+plus - Applikation zum Verknüpfen von Leistungsverzeichnissen mit AutoCAD-Objekten");
            foreach (string s in _CommandsDisplayed)
            {
                _ed.WriteMessage("\n" + s);
            }
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            // The handler is stored in the field before subscribing, which is what lets
            // Application_Idle remove it later.
            _Application_Idle = new EventHandler(Application_Idle);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += _Application_Idle;
            #endregion
            // Constants supplies the ribbon tab and group names that Application_Idle reads when
            // it creates the buttons.
            Constants.LoadConfig();
            pInitialize pInit = new pInitialize();

            // Fires each time AutoCAD opens its Options dialog, so the tool's tab is added on
            // every opening.
            Autodesk.AutoCAD.ApplicationServices.Application.DisplayingOptionDialog += new TabbedDialogEventHandler(Application_DisplayingOptionDialog);
        }

        /// <summary>
        /// Ribbon-Buttons erzeugen
        /// </summary>

        private void Application_Idle(object sender, System.EventArgs e)
        {
            #region Editor-Meldung
            // The separator lines written here bracket the list of created buttons on the command
            // line.
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor _ed = _doc.Editor;
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            #endregion
            Assembly _Ass = Assembly.GetExecutingAssembly();
            try
            {
                // Only commands with CreateRibbonButton set get a button in the configured tab and
                // group, and each created button is echoed.
                foreach (CommandInfo ci in _commands)
                {
                    if (ci.CreateRibbonButton)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(_Ass, Constants.RibbonTabName, Constants.RibbonGroupName, ci.Name, ci.Command, ci.Description, ci.ImageData);
                        _ed.WriteMessage("\nRibbon-Button erzeugt für: " + ci.Name);
                    }
                }
                #region Editor-Meldung
                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                #endregion
                // Reached only when every button was created without an exception. A failure skips
                // this line, so the whole loop repeats on the next Idle event, including buttons
                // already added.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= _Application_Idle;
            }
            catch { }
        }
        #endregion

        #region Obligatorische Methode (Anweisung: "EXTENSIONAPPLICATION terminate_zenvevex")
        /// <summary>
        /// Required by IExtensionApplication; it performs no cleanup.
        /// </summary>
        public void Terminate()
        {
        }
        #endregion

        #region Options-Dialog
        /// <summary>
        /// Created lazily on the first opening of the Options dialog and then reused, so whatever
        /// the control holds persists between openings.
        /// </summary>
        private static UCOptions _uc;

        /// <summary>
        /// The OK, Cancel, Help and Apply callbacks passed to the tab are all empty, so none of
        /// them stores anything from the control.
        /// </summary>
        private static void Application_DisplayingOptionDialog(object sender, TabbedDialogEventArgs e)
        {
            if (_uc == null)
            {
                _uc = new UCOptions();
            }
            TabbedDialogExtension tde =
              new TabbedDialogExtension(_uc, OnOK, OnCancel, OnHelp, OnApply);
            e.AddTab(_Kennung, tde);
        }

        private static void OnOK() { }
        private static void OnCancel() { }
        private static void OnHelp() { }
        private static void OnApply() { }
        #endregion
        #region Kommandoblock
        /// <summary>
        /// Replaced with a fresh list in Initialize and read by Application_Idle.
        /// </summary>
        private List<CommandInfo> _commands = new List<CommandInfo>();
        #endregion
        #region Constants and readonly
        /// <summary>
        /// Name, folder and base file name passed to the demand-loading registration. They start
        /// empty here.
        /// </summary>
        protected static string ApplicationName = "";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = "";

        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();
        /// <summary>
        /// Lines echoed at load: one per command, followed by a separator line.
        /// </summary>
        private static List<string> _CommandsDisplayed = new List<string>();

        protected static int _ToolLizenzId = 1;
        /// <summary>
        /// Left empty until Initialize, which then sets the default.
        /// </summary>
        public static string _AutoCADVersion = "";

        public static bool _IsLizensiert = false;
        protected static Autodesk.AutoCAD.DatabaseServices.Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;
        protected static ZENVEVEX.Utility.LanguageManagement.LanguageManagement _LanguageManagement;
        protected static string _cLanguage;
        #endregion
    }
}
