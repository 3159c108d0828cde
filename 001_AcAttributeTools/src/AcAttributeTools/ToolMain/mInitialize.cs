/*
 * Serves as the AutoCAD extension entry point and holds the static state shared by the tool's
 * commands. Initialize sets a default version string and the language resources, writes
 * demand-loading registry entries, opens the license dialog and builds the command list. It then
 * prints that list to the command line and subscribes to Application.Idle, whose handler adds
 * ribbon buttons once and then unsubscribes. Terminate releases the license using _ToolLizenzId,
 * _ToolName and _AutoCADVersion. Derived classes such as acMain reach the protected static fields
 * for the database, document, editor and license state.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using csExtensions;
using Autodesk.AutoCAD.Runtime;

namespace AcAttributeTools.ToolMain {
        /// <summary>
        /// AutoCAD calls Initialize when the assembly loads and Terminate when it unloads; acMain
        /// derives from this class to share its static fields.
        /// </summary>
        public class mInitialize : IExtensionApplication {
                // Herstellerinformationen
                protected const string _Company = "Beispiel Software AG";
                protected const string _ApplicationNameDisplayed = "AcAttributeTools - ... ";

                // Toolinformationen
                public const string _ToolName = "AcAttributeTools";

                public const bool IsFreeware = false;
                public const string _ToolVersion = "1";
                public const bool _ShowTestLizenzDialogs = true;

                // Programmname, Ribbonbezeichnung-Bezeichnung, Ribbon-Panel, Verwendete Assemblies / Programmpfad / Dateiname
                protected static string ApplicationName = "";
                /// <summary>
                /// Empty unless assigned elsewhere; Initialize joins location, base name and ".dll"
                /// into the assembly path given to the demand-loading entries.
                /// </summary>
                protected static string ApplicationLocation = "";
                protected static string ApplicationFilenBaseName = "";

                // Kommandos
                protected static List<string> CommandsGlobal = new List<string>();
                protected static List<string> CommandsLocal = new List<string>();
                protected static List<string> CommandGroups = new List<string>();
                /// <summary>
                /// Filled in Initialize and read later by the Idle handler to create ribbon
                /// buttons.
                /// </summary>
                private List<CommandInfo> _commands = new List<CommandInfo>();
                /// <summary>
                /// Text lines echoed to the command line at load, ending with a separator line.
                /// </summary>
                private static List<string> _CommandsDisplayed = new List<string>();
                
                // Ribbon
                private const string _RibbonTabName = "CALVEREX-Tools";
                private const string _RibbonPanelName = "ProgrammKategorie";

                // Lizenz-Variablen
                protected static volatile int _ToolLizenzId = 1;
                public static volatile string _AutoCADVersion = "";
                public static volatile bool _LizenzInProgress = false;
                public static volatile bool _IsLizensiert = false;

                // Database, Document, Editor
                protected static Autodesk.AutoCAD.DatabaseServices.Database _db = null;
                protected static Autodesk.AutoCAD.ApplicationServices.Document _doc = null;
                protected static Autodesk.AutoCAD.EditorInput.Editor _ed = null;

                public void Initialize() {
                        // A default is used only if nothing has set the version yet;
                        // DoLicenseHandling can replace it with a value built from the host's
                        // registry key.
                        if (_AutoCADVersion == "") {
                                _AutoCADVersion = "R18.100";
                        }
                        // Language resources are chosen first so later resource lookups use the
                        // right language.
                        LanguageHandling.SetCurrentLanguageRessources();

                        // Sicherstellen, dass die Assembly-Informationen erzeugt werden
                        new AssemblyInfo.AssemblyInfo();

                        // Registers the commands for demand loading; the 2 and true are passed
                        // through to RegistryUpdate as they stand.
                        RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);

                        // Lizenzdialog öffnen
                        PrisaLor.LicenseWorker _lw = new PrisaLor.LicenseWorker(
                                new Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager()
                                );
                        // The flag is raised before the license dialog is shown.
                        _LizenzInProgress = true;
                        _lw.Show();

                        // Kommandos definieren
                        #region Kommandoinitialisierung
                        _commands = new List<CommandInfo>();



                        // Seven commands are marked true for a ribbon button, each using the same
                        // icon resource.
                        _commands.Add(new CommandInfo(commands.cmdAttAdd, commands.cmdAttAdd_desc, true, Properties.Resources.cmdIcon));
                        _commands.Add(new CommandInfo(commands.cmdAttdefCopy, commands.cmdAttdefCopy_desc, true, Properties.Resources.cmdIcon));
                        _commands.Add(new CommandInfo(commands.cmdAttDelete, commands.cmdAttDelete_desc, true, Properties.Resources.cmdIcon));
                        _commands.Add(new CommandInfo(commands.cmdAttMove, commands.cmdAttMove_desc, true, Properties.Resources.cmdIcon));
                        _commands.Add(new CommandInfo(commands.cmdAttOrder, commands.cmdAttOrder_desc, true, Properties.Resources.cmdIcon));
                        _commands.Add(new CommandInfo(commands.cmdAttToText, commands.cmdAttToText_desc, true, Properties.Resources.cmdIcon));
                        _commands.Add(new CommandInfo(commands.cmdAcAttsyncX, commands.cmdAcAttsyncX_desc, true, Properties.Resources.cmdIcon));

                        // The last two entries pass false, so the Idle handler creates no button
                        // for them.
                        _commands.Add(new CommandInfo("LizenzInfo-AcAttributeTools", "Lizenzinformationen anzeigen", false));
                        _commands.Add(new CommandInfo(commands.cmdAcAttributeToolsUnregister, commands.cmdAcAttributeToolsUnregister_Description, false));

                        #endregion

                        // Liste von angezeigten Befehlen
                        foreach (CommandInfo _ci in _commands) {
                                // Each command contributes its LoadMessage text to the startup
                                // listing.
                                _CommandsDisplayed.Add(_ci.LoadMessage);
                        }
                        _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

                        // The delegate is kept in a field so the Idle handler can remove exactly
                        // this subscription after it has run.
                        _Application_Idle = new EventHandler(Application_Idle);
                        Autodesk.AutoCAD.ApplicationServices.Application.Idle += _Application_Idle;

                        // These are locals; the static fields of the same names are not assigned
                        // here.
                        Autodesk.AutoCAD.DatabaseServices.Database _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
                        // Document holen
                        Autodesk.AutoCAD.ApplicationServices.Document _doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                        // With no active document the method returns before printing, but the Idle
                        // handler is already subscribed.
                        if (_doc == null) return;
                        // Editor objekt
                        Autodesk.AutoCAD.EditorInput.Editor _ed = _doc.Editor;
                        _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                        _ed.WriteMessage("\nBeispiel Software AG");
                        _ed.WriteMessage("\nAcAttributeTools - ... ");
                        // Alle Kommandonachrichtenweiterleiten
                        foreach (string _msg in _CommandsDisplayed) {
                                _ed.WriteMessage("\n" + _msg);
                        }



                        _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                }

                private EventHandler _Application_Idle;
                /// <summary>
                /// Runs on each idle event until it succeeds; if there is no document, or creating
                /// a button throws, it stays subscribed and runs again at the next idle event.
                /// </summary>
                private void Application_Idle(object sender, EventArgs e) {
                        #region Try.. Ribbon-Elemente hinzufügen
                        //  Wird einmalig ausgeführt (bei Idle)
                        // Document holen
                        Autodesk.AutoCAD.ApplicationServices.Document _doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                        if (_doc == null) return;
                        // Editor objekt
                        Autodesk.AutoCAD.EditorInput.Editor _ed = _doc.Editor;
                        _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                        // The executing assembly is passed to each ribbon button so the button is
                        // tied to this assembly's commands.
                        System.Reflection.Assembly _Executing_Assembly = System.Reflection.Assembly.GetExecutingAssembly();
                        try {

                                // Unsubscribing from Idle comes after this loop, so it happens
                                // only when every requested button was created without an
                                // exception.
                                foreach (CommandInfo _ci in _commands) {
                                        if (_ci.CreateRibbonButton) {
                                                AcObjectExtensions._Ribbon.dtAddRibbonButton(_Executing_Assembly, _RibbonTabName, _RibbonPanelName, _ci.Name, _ci.Command, _ci.Description, _ci.ImageData);
                                                _ed.WriteMessage("\nRibbon-Button erzeugt für: " + _ci.Name);
                                        }
                                }
                                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

                                // Das Ereignis entfernen - da wir den Code ja nur einmal ausführen wollen
                                Autodesk.AutoCAD.ApplicationServices.Application.Idle -= _Application_Idle;
                        }
                        catch {
                        }
                        #endregion
                }

                /// <summary>
                /// Releases the license use recorded under the current tool id, tool name and
                /// AutoCAD version.
                /// </summary>
                public void Terminate() {
                        #region Freigabe der Lizenz
                        PrisaLor.License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
                        #endregion
                }

        }
}
