/*
 * Registers the add-in's start-up and shutdown work with AutoCAD through IExtensionApplication.
 * Initialize writes demand-loading registry entries, runs the license and update checks from the
 * derived acMain class, builds the command list and prints a banner. Terminate reports the end of
 * license use. Ribbon buttons are not built during Initialize; an Idle handler builds them once a
 * document is active and then detaches itself. The static fields hold tool identity, version and
 * license state shared with acMain and StatusDialogByLisp, and _ToolLizenzId and _AutoCADVersion
 * are replaced by DoLicenseHandling before the update check and Terminate read them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
#region AutoCAD-Usings
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.AcInfoCenterConn;

using Autodesk.Internal.InfoCenter;

using System.Windows.Interop;
using WinForms = System.Windows.Forms;
#endregion

#region coallAssemblyInfo

[assembly: AssemblyTitle("Northwind Tools AG")]
[assembly: AssemblyDescription("Dieses Programm ist Freeware zur Softwaregestützten Ordnung von AutoCAD-Zeichnungen.")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Northwind Tools AG, www.vendor.example")]
[assembly: AssemblyProduct("AcLockDrawing - Zeichnung gegen Bearbeitung schützen")]
[assembly: AssemblyCopyright("Copyright ©  Northwind Tools AG, www.vendor.example")]
[assembly: AssemblyTrademark("Wir akzeptieren keine Minuskelmarken!")]
[assembly: System.Runtime.InteropServices.ComVisible(false)]
[assembly: System.Runtime.InteropServices.Guid("8e1eb785-edb5-4f02-b808-b9a305384117")]
[assembly: AssemblyFileVersion("1.0.0.0")]

#endregion

namespace AcLockDrawing.ToolMain
{
    /// <summary>
    /// Initialisation of the tool AcLockDrawing
    /// </summary>
    public class mInitialize : IExtensionApplication
    {
        // 1. Programmvariablen
        protected const String _Company = "Northwind Tools AG";
        protected const String _ApplicationNameDisplayed = "AcLockDrawing - Zeichnung gegen Bearbeitung schützen";
        /// <summary>
        /// Name of the Tool
        /// </summary>
        public const String _ToolName = "AcLockDrawing";

        /// <summary>
        /// true: Programm ist Freeware, false: Programm ist Kommerziell
        /// </summary>
        public const Boolean IsFreeware = false;
        /// <summary>
        /// Tool-Version
        /// </summary>
        public const String _ToolVersion = "1";
        /// <summary>
        /// Entsprechend Testlizenzdialoge anzeigen?
        /// </summary>
        public const Boolean _ShowTestLizenzDialogs = true;

        /// <summary>
        /// Initialize passes these to RegistryUpdate: the first as the application name, the other
        /// two joined with ".dll" as the assembly path.
        /// </summary>
        protected static String ApplicationName = "";
        protected static String ApplicationLocation = "";
        protected static String ApplicationFilenBaseName = "";

        /// <summary>
        /// These lists are passed unchanged to CreateDemandLoadingEntries together with the group
        /// list.
        /// </summary>
        protected static List<String> CommandsGlobal = new List<string>();
        protected static List<String> CommandsLocal = new List<string>();
        protected static List<String> CommandGroups = new List<string>();

        /// <summary>
        /// Holds the banner lines: one LoadMessage per command plus a separator, appended in
        /// Initialize and printed at its end. Because the list is static, a second Initialize in
        /// the same session would append the lines again.
        /// </summary>
        private static List<String> _CommandsDisplayed = new List<string>();
        private const String _RibbonTabName = "FSP-Tools";
        private const String _RibbonPanelName = "ProgrammKategorie";
        /// <summary>
        /// Starts at 1, but DoLicenseHandling overwrites it with the id from getToolId, which may
        /// be -1. The update calls and Terminate use whatever value it holds at that point.
        /// </summary>
        protected static int _ToolLizenzId = 1;
        /// <summary>
        /// This is the placeholder that DoLicenseHandling recognises and replaces with a value read
        /// from the host's registry key, such as R19.100.
        /// </summary>
        public static String _AutoCADVersion = "R##.###";
        public static Boolean _IsLizensiert = false;

        // 2. AutoCAD-Variablen
        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;
 
        // 3. Kommandozeilen
        EventHandler _Application_Idle = null;
        /// <summary>
        /// Filled in Initialize and read by Application_Idle. That order holds because the Idle
        /// handler is attached only after all Add calls.
        /// </summary>
        List<CommandInfo> _commands = new List<CommandInfo>();

        // 4. Lizensierungsskript (kommt jeweils in acMain, da im Dll eingebunden.

        /// <summary>
        /// Starten des Programms, aber nicht abgrtrennt
        /// </summary>
        public void Initialize()
        {
            if (_AutoCADVersion == "")
            {
                _AutoCADVersion = "R19.100";
            }

            AssemblyInfo.AssemblyInfo _AssemblyInfo = new AssemblyInfo.AssemblyInfo();

            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName,
                                                      ApplicationLocation + ApplicationFilenBaseName + ".dll",
                                                      CommandsGlobal, CommandsLocal, CommandGroups,
                                                      2, true);

            // Must run before ShowUpdateInfo, because it sets _AutoCADVersion and _ToolLizenzId,
            // which the update check and its click handler pass on.
            acMain.acMain.DoLicenseHandling();
            acMain.acMain.ShowUpdateInfo();

            // Recreated here, so a repeated Initialize does not accumulate commands, unlike the
            // static _CommandsDisplayed.
            _commands = new List<CommandInfo>();

            // The first four entries are built with true and the shared command icon, the last two
            // with false and no image. Application_Idle adds ribbon buttons only for entries whose
            // CreateRibbonButton is set.
            _commands.Add(new CommandInfo(_ToolName, 
                                          "Aktuelle Zeichnung gegen Bearbeitung schützen", 
                                          true,
                                          AcLockDrawing.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo("AcLockDrawing-Batch",
                                          "Zeichnungsverzeichnis gegen Bearbeitung schützen",
                                          true,
                                          AcLockDrawing.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo("AcUnlockDrawing",
                                          "Aktuelle Zeichnung für Bearbeitung freischalten",
                                          true,
                                          AcLockDrawing.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo("AcUnlockDrawing-Batch",
                                          "Zeichnungsverzeichnis für Bearbeitung freischalten",
                                          true,
                                          AcLockDrawing.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo("LizenzInfo-AcLockDrawing",
                                          "Lizenzinformationen anzeigen",
                                          false));

            _commands.Add(new CommandInfo("Unregister-AcLockDrawing",
                                          "Automatisches Laden abschalten",
                                          false));

            for (int i = 0; i < _commands.Count; i++)
            {
                _CommandsDisplayed.Add(_commands[i].LoadMessage);
            }
            // This is the closing separator; the opening one is written directly before the
            // company line.
            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

            // The delegate is kept in a field so the same instance can be removed with -= in
            // Application_Idle; a newly created delegate would not match the attached one.
            _Application_Idle = new EventHandler(Application_Idle);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += _Application_Idle;

            // These locals shadow the static _db, _doc and _ed fields, which this method leaves
            // unset.
            Database _db = HostApplicationServices.WorkingDatabase;
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // If no document is active when the add-in loads, the banner below is not written.
            if (_doc == null)
            {
                return;
            }
            Editor _ed = _doc.Editor;

            // Banner order: separator, company, displayed application name, each command's line,
            // the separator stored in _CommandsDisplayed, then one more separator.
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            _ed.WriteMessage("\n" + _Company);
            _ed.WriteMessage("\n" + _ApplicationNameDisplayed);
            foreach (String _message in _CommandsDisplayed)
            {
             _ed.WriteMessage("\n" + _message);
            }
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
        }

        /// <summary>
        /// Initialmeldungen und Ribbonknopferzeugung, wird im Idle aufgerufen
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // This runs on every idle event until the handler detaches itself below. Without an
            // active document it returns and waits for a later idle event.
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (_doc == null)
            {
                return;
            }
            Editor _ed = _doc.Editor;

            // This is written on every idle pass that finds a document, including passes where
            // button creation then fails.
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            Assembly _executingAssembly = Assembly.GetExecutingAssembly();

            try
            {
                // Each flagged command gets one button on the single tab and panel named by
                // _RibbonTabName and _RibbonPanelName.
                foreach (CommandInfo _commandInfo in _commands)
                {
                    if (_commandInfo.CreateRibbonButton)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(
                            _executingAssembly,
                            _RibbonTabName,
                            _RibbonPanelName,
                            _commandInfo.Name,
                            _commandInfo.Command,
                            _commandInfo.Description,
                            _commandInfo.ImageData);
                        _ed.WriteMessage("\nRibbon-Button erzeugt für: " + _commandInfo.Name);
                    }
                }
                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                // The handler detaches only after every button succeeded. If an exception skips
                // this line, the empty catch swallows it and the handler runs again on the next
                // idle event, calling dtAddRibbonButton again for commands handled before the
                // failure.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= _Application_Idle;
            }
            catch
            {
            }
        }

        public void Terminate()
        {
            // Uses the id and version that DoLicenseHandling left in the static fields.
            PrisaLor.License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
        }
    }
}
