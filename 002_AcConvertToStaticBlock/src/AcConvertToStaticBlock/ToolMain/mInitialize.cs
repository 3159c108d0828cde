/*
 * Runs when the add-in loads. It sets up language resources and writes the demand-loading registry
 * entries, then runs the licence and update steps in acMain. It prints the command list to the
 * command line and leaves ribbon button creation to the first idle event. The command list built
 * in Initialize is kept in _commands so the idle handler can read it later, and the handler
 * removes itself once the buttons are added. The protected statics are shared with the derived
 * acMain and StatusDialogByLisp classes, so version and licence state set during loading is
 * visible there. Terminate releases licence usage with the same id, name and version.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;


using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.AcInfoCenterConn;


using System.ServiceModel;
using Microsoft.Win32;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcConvertToStaticBlock.ToolMain
{
    /// <summary>
    /// Implementing IExtensionApplication makes the host call Initialize when the assembly loads
    /// and Terminate when it unloads.
    /// </summary>
    public class mInitialize : IExtensionApplication
    {
        #region Variablen

        protected const string _Company = "Musterfirma AG";
        protected const string _ApplicationNameDisplayed = "AcConvertToStaticBlock - Alle dyn. Blöcke in statische Blöcke konvertieren";
        public const string _ToolName = "AcConvertToStaticBlock";
        public const bool IsFreeware = false;
        public const string _ToolVersion = "3";
        public const bool _ShowTestLizenzDialogs = true;

        private static List<string> _CommandsDisplayed = new List<string>();
        protected static string ApplicationName = "";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = "";
        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();
        protected static int _ToolLizenzId = 1;
        /// <summary>
        /// DoLicenseHandling replaces this value with one derived from the registry only while it
        /// still equals this exact string, so it must stay untouched until that call.
        /// </summary>
        public static string _AutoCADVersion = "R##.###";
        public static bool _IsLizensiert = false;

        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;

        private List<CommandInfo> _commands = new List<CommandInfo>();

        private const string _RibbonTabName = "FSP-Tools";
        private const string _RibbonPanelName = "ProgrammKategorie";

        private EventHandler _Application_Idle;

        #endregion

        #region IExtensionApplication Member

        public void Initialize()
        {
            #region _AutoCADVersion

            if (_AutoCADVersion == "")
            {
                _AutoCADVersion = "R18.100";
            }
            #endregion

            LanguageHandling.SetCurrentLanguageRessources();

            AssemblyInfo.AssemblyInfo Info = new AssemblyInfo.AssemblyInfo();

            #region Eintragen der Demand-Loading-Einträge in der Registry

            // Runs before the licence steps, so the demand-loading entries are written whatever
            // the licence result turns out to be.
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);
            #endregion

            #region Lizenzinfos

            // Must run before ShowUpdateInfo and Terminate, because it fills _AutoCADVersion and
            // _ToolLizenzId, which both of them pass on.
            acMain.acMain.DoLicenseHandling();

            acMain.acMain.ShowUpdateInfo();
            #endregion

            #region Programminitialisierung

            #region Ribbonmenu

            // Each entry holds the command name, a description, whether it gets a ribbon button,
            // and an optional icon. The three conversion commands get buttons; the licence and
            // unregister commands do not.
            _commands = new List<CommandInfo>();

            _commands.Add(new CommandInfo(_ToolName, "Dyn. Blöcke in statische Blöcke konvertieren", true, AcConvertToStaticBlock.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo(_ToolName + "All", "Alle dyn. Blöcke in statische Blöcke konvertieren", true, AcConvertToStaticBlock.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo(_ToolName + "-Batch", "Alle dyn. Blöcke in statische Blöcke konvertieren in allen Dateien in einem Verzeichnis", true, AcConvertToStaticBlock.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo("LizenzInfo-" + _ToolName, "Lizenzinformationen anzeigen", false));
            _commands.Add(new CommandInfo("Unregister-" + _ToolName, "Automatisches Laden abschalten", false));

            #endregion

            #region Load-Message

            // The list is static and appended on each Initialize call, and the banner below prints
            // every entry between two separator lines.
            foreach (CommandInfo cmd in _commands)
            {
                _CommandsDisplayed.Add(cmd.LoadMessage);
            }

            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

            Database db = HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            ed.WriteMessage("\n" + "-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            ed.WriteMessage("\nMusterfirma AG");
            ed.WriteMessage("\nAcConvertToStaticBlock - Alle dyn. Blöcke in statische Blöcke konvertieren");
            foreach (string cmd in _CommandsDisplayed)
            {
                ed.WriteMessage("\n" + cmd);
            }
            ed.WriteMessage("\n" + "-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            // The delegate is kept in a field so the handler can later remove this same instance
            // from Application.Idle.
            _Application_Idle = new System.EventHandler(Application_Idle);
            Application.Idle += _Application_Idle;
            #endregion

            #endregion
        }

        /// <summary>
        /// On idle, adds a ribbon button for each command flagged for one, then unsubscribes so
        /// this runs once. If anything in the try block throws, the exception is swallowed before
        /// the unsubscribe, so the handler stays attached and runs again on the next idle event.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            ed.WriteMessage("\n" + "-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

            Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // Hinzufügen von Button-Buttons und Menübefehlen,
            // wenn das entsprechende Attribut gesetzt ist
            try
            {
                foreach (CommandInfo AppCmd in this._commands)
                {
                    if (AppCmd.CreateRibbonButton == true)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(thisAssembly, _RibbonTabName, _RibbonPanelName, AppCmd.Name, AppCmd.Command, AppCmd.Description, AppCmd.ImageData);
                        ed.WriteMessage("\nRibbon-Button erzeugt für: " + AppCmd.Name);
                    }
                }
                ed.WriteMessage("\n" + "-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                Application.Idle -= this._Application_Idle;
            }
            catch { }
        }

        /// <summary>
        /// Ends licence usage for the id, tool name and version held in the shared statics, which
        /// DoLicenseHandling set during Initialize.
        /// </summary>
        public void Terminate()
        {
            AcConvertToStaticBlock.PrisaLor.License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
        }

        #endregion
    }
}
