/*
 * Acts as the plug-in's load entry point: Initialize sets a default version string when none is
 * set, loads language resources and registers demand-loading entries. It then runs license
 * handling before the update check, because the update call reads the tool id that license
 * handling stores. It builds the command list, prints a banner with each command's load message to
 * the active drawing's command line, and hooks the host's Idle event. The idle handler adds ribbon
 * buttons for flagged commands and unhooks itself once a pass ends without an exception. Terminate
 * releases license usage with the id and version kept in static fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Internal;

using System.ServiceModel;
using Microsoft.Win32;
using Autodesk.AutoCAD.Runtime;

namespace AcDeleteInvisibleObjects.ToolMain
{
    public class mInitialize : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        //initialize data
        protected const string _Company = "Northwind Tools";
        protected const string _ApplicationNameDisplayed = "AcDeleteInvisibleObjects - Löscht alle unsichtbaren Zeichnungsobjekte";
        public const string _ToolName = "AcDeleteInvisibleObjects";
        public const bool IsFreeware = false;

        //enter the built tool version
        public const string _ToolVersion = "1";
        public const bool _ShowTestLizenzDialogs = true;
        protected static string ApplicationName = "";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = "";

        /// <summary>
        /// Passed, together with the name and location fields, to the demand-loading registration
        /// in Initialize.
        /// </summary>
        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();

        /// <summary>
        /// Static list that collects the load message of each entry in _commands, plus a closing
        /// separator, for the startup banner.
        /// </summary>
        static List<string> _CommandsDisplayed = new List<string>();


        /// <summary>
        /// Replaced by the id that license handling looks up, and then passed to the update check
        /// and to Terminate.
        /// </summary>
        protected static int _ToolLizenzId = 1;
        /// <summary>
        /// Empty until Initialize sets a default; license handling then recomputes it from the
        /// host's registry key name, and the result becomes part of the per-version data folder and
        /// of each license call.
        /// </summary>
        public static string _AutoCADVersion = "";
        /// <summary>
        /// Set by license handling from checkLicense and, when that gives false, from
        /// doLicenseProcess.
        /// </summary>
        public static bool _IsLizensiert = false;

        //--------------

        private List<CommandInfo> _commands = new List<CommandInfo>();

        private const string _RibbonTabName = "CALVEREX-Tools";        
        private const string _RibbonPanelName = "ProgrammKategorie";

        /// <summary>
        /// Shared drawing context that the _myInit methods of derived classes fill; Initialize and
        /// the idle handler use locals instead.
        /// </summary>
        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;
        /// <summary>
        /// Kept so that the idle handler can detach the same delegate instance it was attached
        /// with.
        /// </summary>
        EventHandler _Application_Idle;
        public void Initialize()
        {            
            #region non important code until           

            // Only an empty value is replaced, so a version already held in this static field is
            // kept.
            if (_AutoCADVersion == "")
            {
                _AutoCADVersion = "R18.200";
            }

            #region language handling

            AcDeleteInvisibleObjects.ToolMain.LanguageHandling.SetCurrentLanguageRessources();
            #endregion
            AcDeleteInvisibleObjects.AssemblyInfo.AssemblyInfo myassinfo = new AcDeleteInvisibleObjects.AssemblyInfo.AssemblyInfo();
            // Registers the application name, the dll path built from location plus base name, and
            // the three command lists.
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);

            //----------------------------------
            //liz check
            //----------------------------------
            acMain.acMain.DoLicenseHandling();

            //----------------------------------
            //updatecheck
            //----------------------------------
            acMain.acMain.ShowUpdateInfo();
            #endregion

            //list of commands, displayed in autocad console and the buttons created in the ribbon
            #region Commands-List

            _commands = new List<CommandInfo>();
            // Only this entry asks for a ribbon button and carries an icon; the other two are only
            // listed on the console.
            _commands.Add(new CommandInfo(_ToolName, "Löscht alle unsichtbaren Zeichnungsobjekte", true, AcDeleteInvisibleObjects.Properties.Resources.cmdIcon));
            _commands.Add(new CommandInfo("LizenzInfo-AcDeleteInvisibleObjects", "Lizenzinformationen anzeigen", false));
            _commands.Add(new CommandInfo("Unregister-" + _ToolName, "Automatisches Laden abschalten", false));

            foreach (CommandInfo c in _commands)
            {
                _CommandsDisplayed.Add(c.LoadMessage);
            }
            // Separator that closes the command list, matching the banner's opening line.
            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            #endregion

            _Application_Idle = new EventHandler(Application_Idle);
            // Ribbon buttons are not created here; they come from the first idle pass that finds
            // an active drawing.
            Application.Idle += _Application_Idle;

            // These locals hide the static fields of the same names, so the statics stay unset
            // unless _myInit runs. MdiActiveDocument can be null when no drawing is open, and then
            // the console output is skipped.
            Database _db = HostApplicationServices.WorkingDatabase;
            Document _doc = Application.DocumentManager.MdiActiveDocument;
            if (_doc == null) return;

            Editor _ed = _doc.Editor;

            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            _ed.WriteMessage("\nNorthwind Tools");
            _ed.WriteMessage("\nAcDeleteInvisibleObjects - Löscht alle unsichtbaren Zeichnungsobjekte");

            foreach (string cmd in _CommandsDisplayed)
            {
                _ed.WriteMessage("\n" + cmd);
            }
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
        }


        /// <summary>
        /// Runs on each idle event until one pass completes. With no active drawing it returns and
        /// stays attached, and an exception while adding buttons is swallowed before the detach, so
        /// the next idle event tries again.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {

            Document _doc = Application.DocumentManager.MdiActiveDocument;
            if (_doc == null) return;
            Editor _ed = _doc.Editor;
            _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

            System.Reflection.Assembly _Assembly = System.Reflection.Assembly.GetExecutingAssembly();
            #region Create Ribbon-Symbols
            //Ribbon-Button-creation
            try
            {
                //do not create ribbon button if only commands are for loading autocad or disabling of autoloading
                foreach (CommandInfo c in _commands)
                {
                    if (c.CreateRibbonButton)
                    {
                        // Uses the executing assembly, the fixed tab and panel names, and the
                        // command's name, command, description and image.
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(_Assembly, _RibbonTabName, _RibbonPanelName, c.Name, c.Command, c.Description, c.ImageData);
                        _ed.WriteMessage("\nRibbon-Button erzeugt für: " + c.Name);
                    }
                }
                _ed.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

                // Reached only after every button call has returned, so the handler is removed
                // after the first pass that succeeds.
                Application.Idle -= _Application_Idle;
            }
            catch { }
            #endregion
        }
                       
        /// <summary>
        /// Called by the host when it unloads extension applications; releases license usage with
        /// the id and version that license handling stored.
        /// </summary>
        public void Terminate()
        {
            //LizenzUsage freigeben beim Beenden

            AcDeleteInvisibleObjects.PrisaLor.License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
        }
    }
}
