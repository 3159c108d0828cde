/*
 * Plugs the tool into the host as an extension application: the host calls Initialize on load and
 * Terminate on unload. Initialize sets a default version string, loads language resources, writes
 * demand-loading entries, shows the license worker and builds the command list. It prints that
 * list to the command line of the active document if there is one, then subscribes to Idle, where
 * ribbon buttons are created once a document exists before the handler unsubscribes itself. Static
 * fields here (the version string, the license state, and _db, _doc and _ed) are shared with
 * derived classes, which fill and use them.
 */
namespace AcAttributeTools.ToolMain
{
    /// <summary>
    /// Derived classes reach the protected static fields declared here and share one set of their
    /// values per process.
    /// </summary>
    public class mInitialize : Teigha.Runtime.IExtensionApplication
    {
        //#####################################################################################################
        // Hier Projektbezogene Konstanten und Attribute eintragen
        protected static string ApplicationName              = "";
        protected static string ApplicationLocation          = "";
        protected static string ApplicationFilenBaseName     = "";
        // Hier Projektbezogene Konstanten und Attribute eintragen
        //#####################################################################################################
        // Ab hier keine Änderungen
        // Eingebundene Commands                
        protected const string _Company = "Northwind Tools Ltd";
        protected const string _ApplicationNameDisplayed = "AcAttributeTools - ... ";
   
        /// <summary>
        /// Instance list, filled by Initialize and read later by the Idle handler on the same
        /// instance, so the handler sees the commands built at load.
        /// </summary>
        private System.Collections.Generic.List<CommandInfo> _commands = new System.Collections.Generic.List<CommandInfo>();

        protected static System.Collections.Generic.List<string> CommandsGlobal = new System.Collections.Generic.List<string>();
        protected static System.Collections.Generic.List<string> CommandsLocal = new System.Collections.Generic.List<string>();
        protected static System.Collections.Generic.List<string> CommandGroups = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Static and only ever appended to, so each run of Initialize adds its load messages and a
        /// separator after those already there.
        /// </summary>
        private static System.Collections.Generic.List<string> _CommandsDisplayed = new System.Collections.Generic.List<string>();

        //---------------------------------------------------------------
        // Lizenzparameter fuer Demand - Lizenzverwaltung
        //---------------------------------------------------------------
        public const string _ToolName = "AcAttributeTools";
        public const bool IsFreeware = false;
        /// <summary>
        /// Starts at 1; DoLicenseHandling in acMain replaces it with the id from getToolId, and
        /// Terminate passes the current value back.
        /// </summary>
        protected static volatile int _ToolLizenzId = 1;
        /// <summary>
        /// Empty until Initialize or DoLicenseHandling sets it; it forms part of the local data
        /// folder name and is passed to every license call.
        /// </summary>
        public static volatile string _AutoCADVersion = ""; // Bearbeitung für Brics. Hier Versionsnummer ermitteln.
        public const string _ToolVersion = "1";
        /// <summary>
        /// Set to true by Initialize just before the license worker is shown and not reset in this
        /// class; _IsLizensiert is set by DoLicenseHandling.
        /// </summary>
        public static volatile bool _LizenzInProgress = false;
        public static volatile bool _IsLizensiert = false;

        
        // Mode um die Lizenzdilaoge speziell zu behandeln
        public const bool _ShowTestLizenzDialogs = true;
        //---------------------------------------------------------------
        // EndOf Lizenzparameter fuer Demand - Lizenzverwaltung
        //---------------------------------------------------------------

        private const string _RibbonTabName = "FSP-Tools";
        /// <summary>
        /// Tab and panel names passed to every ribbon button the Idle handler creates, so all
        /// buttons go to one panel.
        /// </summary>
        private const string _RibbonPanelName = "ProgrammKategorie";

        // event handler for kick-starting things after autocad window is shown
        private System.EventHandler _Application_Idle;

        // Initialize method..
        //--------------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Wird bei Assembly Load durch AutoCad ausgelöst
        /// </summary>
        public void Initialize()
        {
            // A value set earlier is kept; only an empty string is replaced by the fixed default.
            if (_AutoCADVersion == "")
            {
                _AutoCADVersion = "V14.000";
            }

            // Runs before any resource text below is read for the command descriptions.
            LanguageHandling.SetCurrentLanguageRessources();


            AcAttributeTools.AssemblyInfo.AssemblyInfo ai = new AcAttributeTools.AssemblyInfo.AssemblyInfo();
            // The file path is ApplicationLocation plus ApplicationFilenBaseName plus ".dll"; the
            // three static command lists are passed as they stand at this point.
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);


            
            // Iniitalize Lizenz - Tool
            //-----------------------------------
            AcAttributeTools.PrisaLor.LicenseWorker License2 = new AcAttributeTools.PrisaLor.LicenseWorker();
            // The flag is set before Show is called.
            _LizenzInProgress = true;
            License2.Show();

            // ------------------------------------------------------------------
            // Get the -+-+-+-+-+- Command list
            //-----------------------------------
                _commands = new System.Collections.Generic.List<CommandInfo>();

                // Each entry bundles a name, a description, a flag and an icon; the seven tool
                // commands all pass true and share one icon resource.
                _commands.Add(new CommandInfo("AcAttributeAdd", commands.cmdAttAdd_desc, true, AcAttributeTools.Properties.Resources.cmdIcon));
                _commands.Add(new CommandInfo("AcAttdefCopy", commands.cmdAttdefCopy_desc, true, AcAttributeTools.Properties.Resources.cmdIcon));
                _commands.Add(new CommandInfo("AcAttributeDelete", commands.cmdAttDelete_desc, true, AcAttributeTools.Properties.Resources.cmdIcon));
                _commands.Add(new CommandInfo("AcAttributesMove", commands.cmdAttMove_desc, true, AcAttributeTools.Properties.Resources.cmdIcon));
                _commands.Add(new CommandInfo("AcAttributesOrder", commands.cmdAttOrder_desc, true, AcAttributeTools.Properties.Resources.cmdIcon));
                _commands.Add(new CommandInfo("AcAttributesToText", commands.cmdAttToText_desc, true, AcAttributeTools.Properties.Resources.cmdIcon));
                _commands.Add(new CommandInfo("AcAttsyncX", commands.cmdAcAttsyncX_desc, true, AcAttributeTools.Properties.Resources.cmdIcon));

                //
                // operational commands - make no glyph
                //
                _commands.Add(new CommandInfo("LizenzInfo-" + _ToolName, "Lizenzinformationen anzeigen", false));
                // Built from _ToolName, so the command name is "Unregister-AcAttributeTools".
                _commands.Add(new CommandInfo("Unregister-" + _ToolName, commands.cmdAcAttributeToolsUnregister_Description, false));

                // Collects each command's load message; with nine commands the display list gains
                // nine lines and then a closing separator.
                foreach (CommandInfo ci in _commands)
                {
                    _CommandsDisplayed.Add(ci.LoadMessage);
                }
                _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                // ------------------------------------------------------------------
                // EndOf - Get the -+-+-+-+-+- Command list
                //-----------------------------------

                
                
                // ------------------------------------------------------------------
                // Commandlist wird im Commandline ausgegeben
                //-----------------------------------
                //
                // statt TopLevelDrawing => WorkingDatabase
                Teigha.DatabaseServices.Database db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;

                // Needs an open document; with none, doc is null and the list is not written.
                Bricscad.ApplicationServices.Document doc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                if (doc != null)
                {
                    Bricscad.EditorInput.Editor ed = doc.Editor;
                    // Output order: separator, two header lines, every collected message, then one
                    // more separator, so the list ends with two separator lines because
                    // _CommandsDisplayed already ends with one.
                    ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                    ed.WriteMessage("\nNorthwind Tools Ltd");
                    ed.WriteMessage("\nAcAttributeTools - ... ");
                  
                    foreach (string disp in _CommandsDisplayed)
                    {
                        ed.WriteMessage("\n" + disp); 
                    }

                    ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                }
                // Keeping the delegate in a field lets the handler remove exactly this
                // subscription later.
                _Application_Idle = new System.EventHandler(Application_Idle);
                // Subscribed even when no document is open, so ribbon creation waits for the first
                // Idle event that has a document.
                Bricscad.ApplicationServices.Application.Idle += _Application_Idle;
        }

        // Ribbon-Buttons werden einmalig bei Idle erzeugt
        private void Application_Idle(object sender, System.EventArgs e)
        {
            // Without a document the handler returns and stays subscribed, so it tries again on
            // the next Idle event.
            Bricscad.ApplicationServices.Document doc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            if (doc == null) return;
            Bricscad.EditorInput.Editor ed = doc.Editor;
            ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            try
            {
                foreach (CommandInfo ci in _commands)
                {
                    // Only commands flagged for a button get one, and each created button is
                    // echoed on the command line.
                    if (ci.CreateRibbonButton)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(System.Reflection.Assembly.GetExecutingAssembly(), _RibbonTabName, _RibbonPanelName, ci.Name, ci.Command, ci.Description, ci.ImageData);
                        ed.WriteMessage("\nRibbon-Button erzeugt für: " + ci.Name);
                    }
                }
                ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                // Reached only when every button call succeeded; if any call throws, the empty
                // catch keeps the subscription and the whole loop runs again on the next Idle
                // event.
                Bricscad.ApplicationServices.Application.Idle -= _Application_Idle;
            }
            catch
            {
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Wird bei Assembly Unload durch AutoCad ausgelöst
        /// </summary>
        public void Terminate()
        {
            // ggf. Lizenz freigeben
             AcAttributeTools.PrisaLor.License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
        }

        /// <summary>
        /// Null until acMain._myInit assigns the working database, the active document and its
        /// editor; commands must call it before using them.
        /// </summary>
        protected static Teigha.DatabaseServices.Database _db = null;
        protected static Bricscad.ApplicationServices.Document _doc = null;
        protected static Bricscad.EditorInput.Editor _ed = null;


    }
}
