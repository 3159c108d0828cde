/*
 * Registers an AutoCAD add-in at load time and keeps its working state in static fields.
 * Initialize writes the demand-load registry entries and runs license handling before the update
 * check, because the check reads the tool id that license handling sets. It then prints a command
 * banner and hooks the idle, options-dialog and document-created events. When a named drawing
 * opens next to a .plki file, that file's lines are copied into the drawing's custom properties
 * and title blocks, and the next save under the drawing's own name deletes the file. acMain and
 * StatusDialogByLisp inherit the static fields, so they share one database, document, editor and
 * status window.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using AcObjectExtensions;
using PELVAVEL.PlanlistenPatterns;

namespace ElroLor.ToolMain
{
    public class mInitialize : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        protected static string ApplicationName="";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = ""; 
        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();

        /// <summary>
        /// Collects the LoadMessage of each command plus a closing separator for the banner.
        /// Because it is static, each further call to Initialize appends the whole list again.
        /// </summary>
        private static List<string> _CommandsDisplayed = new List<string>(); 
        
        protected const string _Company = "Beispiel Software AG";
        protected const string _ApplicationNameDisplayed = "PELVAVEL-TOOLS - AutoCAD-Erweiterungen für die PELVAVEL GmbH";
        public const string _ToolName = "PELVAVEL-TOOLS";
        public const string _ToolVersion = "14";
        /// <summary>
        /// Starts at 1 and is overwritten by getToolId in DoLicenseHandling, which must run before
        /// ShowUpdateInfo uses it; -1 there means no tool id, and the license check is then
        /// skipped.
        /// </summary>
        protected static int _ToolLizenzId = 1;
        /// <summary>
        /// Compared against its initial text in DoLicenseHandling, and passed to every license and
        /// update call and into the per-version settings folder name.
        /// </summary>
        public static string _AutoCADVersion = "R##.###";
        /// <summary>
        /// Set only in DoLicenseHandling, and stays false when no tool id is found.
        /// </summary>
        public static bool _IsLizensiert = false;
        public const bool _ShowTestLizenzDialogs = true ;

        /// <summary>
        /// These three are set by the _myInit overloads and shared through inheritance by acMain
        /// and StatusDialogByLisp.
        /// </summary>
        protected static Database _db = null;
        protected static Autodesk.AutoCAD.ApplicationServices.Document _doc = null;
        protected static Autodesk.AutoCAD.EditorInput.Editor _ed = null;

        /// <summary>
        /// Called by AutoCAD when the assembly loads. The order matters: registry, then license,
        /// then update check, then the command list, which must be filled before the idle handler
        /// that reads it is subscribed.
        /// </summary>
        public void Initialize()
        {
            AssemblyInfo.AssemblyInfo ai = new AssemblyInfo.AssemblyInfo();
            // Writes the demand-load entries from the static name, location and command lists,
            // which the AssemblyInfo constructor above fills from this assembly.
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);

            acMain.acMain.DoLicenseHandling();
            acMain.acMain.ShowUpdateInfo();

            _commands = new List<CommandInfo>();
            _commands.Add(new CommandInfo("SAV_DXF", "Dxf2Layout starten", false));
            _commands.Add(new CommandInfo("PELVAVEL-AttsByLayer", "Attribut-Eigenschaften auf VONLAYER setzen", false));
            _commands.Add(new CommandInfo("PELVAVEL-RaumdatenZuFarbe", "Räume farbig hinterlegen", false));
            _commands.Add(new CommandInfo("PELVAVEL-Raumdaten-ConfigDialog", "AcRaumdaten konfigurieren", false));
            _commands.Add(new CommandInfo("PELVAVEL-Raumdaten-KonvertFromGarteNia", "Räume UNI-Gießen konvertieren", false));
            _commands.Add(new CommandInfo("DT-ScreenShotByCurrentJPG", "LISP: (DT-ScreenShotByCurrentJPG \"Bilddateiname\" GROESSE QUALITY)", false));
            _commands.Add(new CommandInfo("DT-ScreenShotByCurrentBMP", "LISP: (DT-ScreenShotByCurrentBMP \"Bilddateiname\" GROESSE)", false));
            // An entry with an empty command name; it goes into the banner list like the others,
            // between the screenshot and progress-bar entries.
            _commands.Add(new CommandInfo("", "Fortschritsbalken in der Statuszeile steuern", false));
            _commands.Add(new CommandInfo("DT-ProgressbarInit", "LISP: (DT-ProgressbarInit \"Text\" SCHRITTE)", false));
            _commands.Add(new CommandInfo("DT-ProgressbarStep", "LISP: (DT-ProgressbarStep)", false));
            _commands.Add(new CommandInfo("DT-ProgressbarClose", "LISP: (DT-ProgressbarClose)", false));
            _commands.Add(new CommandInfo("PELVAVEL-INSERT", "Blockhandling-Panel öffnen", false));
            _commands.Add(new CommandInfo("PELVAVEL-PlanlistenInZeichnungseigenschaften", "Planinfos in Zeichnungseigenschaften übertragen", false));
            _commands.Add(new CommandInfo("PELVAVEL-ZeichnungseigenschaftenInPlanlisten", "Planinfos aus Zeichnungseigenschaften in Planköpfe übertragen", false));
            _commands.Add(new CommandInfo("PELVAVEL-PlanlisteKonfig", "Planinfos konfigurieren", false));
            _commands.Add(new CommandInfo("PELVAVEL-RingleitungConfig", "Konfiguration für Ringleitung erstellen", false));
            _commands.Add(new CommandInfo("PELVAVEL-Ringleitung", "Ringleitung aus Excel erstellen", false));
            _commands.Add(new CommandInfo("PELVAVEL-SymboleToRaum", "Symbole aus Excel in Raum einfügen", false));
            _commands.Add(new CommandInfo("PELVAVEL-MoveSymbols", "Symbole aus Raum verschieben", false));
            _commands.Add(new CommandInfo("PELVAVEL-UV-ListeConfig", "Programmteil UV-Bezeichnungen konfigurieren", false));
            _commands.Add(new CommandInfo("LizenzInfo-PELVAVEL", "Lizenzinformationen anzeigen", false));
            _commands.Add(new CommandInfo("Unregister-PELVAVEL-Tools", "Automatisches Laden der PELVAVEL-Tools abschalten", false));

            foreach (CommandInfo ci in _commands)
            {
                _CommandsDisplayed.Add(ci.LoadMessage);
            }
            _CommandsDisplayed.Add("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                
            Database workingDb = HostApplicationServices.WorkingDatabase;
            Autodesk.AutoCAD.ApplicationServices.Document pDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // With no active document when the add-in loads, pDoc is null and the banner is
            // skipped.
            Autodesk.AutoCAD.EditorInput.Editor pEd = pDoc != null ? pDoc.Editor : null;

            
                if (pEd != null)
                {
                pEd.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                pEd.WriteMessage("\n" + _Company);
                pEd.WriteMessage("\n" + _ApplicationNameDisplayed);

                foreach (string command in _CommandsDisplayed)
                {
                    pEd.WriteMessage("\n" + command);
                }
                pEd.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                }
                // The delegate is kept in a field so that Application_Idle can unsubscribe the
                // same instance once it has finished.
                _Application_Idle = new System.EventHandler(Application_Idle);
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += _Application_Idle;

                Autodesk.AutoCAD.ApplicationServices.Application.DisplayingOptionDialog += new TabbedDialogEventHandler(ElroLor.Tools.DXF2Layout.OptionDialogLoader.Application_DisplayingOptionDialog);
                // From here on, every drawing opened later in the session goes through the .plki
                // import in DocumentManager_DocumentCreated.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated += new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(DocumentManager_DocumentCreated);

                //Dosenbeschriftung
                Tools.Dosenbeschriftung.Commands.Initialize();
        }

        private void DocumentManager_DocumentCreated(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            // Unnamed new drawings have no real file path, so no .plki file is looked for.
            if (e.Document.IsNamedDrawing)
            {
                Autodesk.AutoCAD.ApplicationServices.Document NewDoc = e.Document;
                // Replaces the last three characters of the drawing name, for example "C:\p\A.dwg"
                // becomes "C:\p\A.plki", so this assumes a three-letter extension.
                string planlistenFile = NewDoc.Name.Substring(0, NewDoc.Name.Length - 3) + "plki";
                if (System.IO.File.Exists(planlistenFile))
                {
                    Database NewDB = NewDoc.Database;
                    System.IO.StreamReader sr = new System.IO.StreamReader(planlistenFile);
                    while (!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();
                        // Each line is parsed into a header/value pair and becomes one custom
                        // drawing property named by the rebuilt header string.
                        PlanlistenKopfInfo pi = PlanlistenKopfPattern.buildPlanlistenKopfInfoIncludeValue(line);
                        string header = PlanlistenKopfPattern.buildPlanlistenKopfString(pi);
                        NewDB.dtSetCostumProperties(header, pi.Value, true);
                    }
                    sr.Close();
                    // ToBlockRefs works on the working drawing, which is the new one only while set here.
                    Database previousDb = HostApplicationServices.WorkingDatabase;
                    HostApplicationServices.WorkingDatabase = NewDB;
                    AcPlanliste.Tool.ToBlockRefs(false, false);
                    HostApplicationServices.WorkingDatabase = previousDb;
                    // Keyed by the Database object, so the save handler can find the .plki path
                    // that belongs to this drawing.
                    _plkiZuordnung.Add(NewDB, planlistenFile);
                    NewDB.SaveComplete += new DatabaseIOEventHandler(_db_SaveComplete);
                }
            }
        }

        /// <summary>
        ///     Vergleicht ob der Dateiname mit der Zuordnung (.plki) in der Liste übereinstimmt.
        ///     Ist dies der Fall wird die .plki-Datei gelöscht
        /// </summary>
        private static Dictionary<Database, string> _plkiZuordnung = new Dictionary<Database, string>();
        /// <summary>
        /// Runs after a tracked drawing is saved and deletes its .plki only when the file written
        /// is the drawing's own .dwg.
        /// </summary>
        private void _db_SaveComplete(object sender, DatabaseIOEventArgs e)
        {
            Database savedDb = (Database)sender;
            if (_plkiZuordnung.ContainsKey(savedDb))
            {
                string planlistenFile = _plkiZuordnung[savedDb];
                // Reverses the naming from DocumentManager_DocumentCreated by dropping "plki" and
                // adding "dwg", for example "C:\p\A.plki" becomes "C:\p\A.dwg".
                string dwgFile = planlistenFile.Substring(0, planlistenFile.Length - 4) + "dwg";
                // Compared case-insensitively because Windows file paths ignore case.
                if (e.FileName.ToUpper() == dwgFile.ToUpper())
                {
                    if (System.IO.File.Exists(planlistenFile))
                    {
                        try
                        {
                            System.IO.File.Delete(planlistenFile);
                        }
                        catch { }
                    }
                }
                // The entry is removed after the first save whether or not the names matched. A
                // Save As to another name therefore ends tracking and leaves the .plki in place.
                _plkiZuordnung.Remove(savedDb);
            }
            // Detaching here makes the handler fire at most once for each opened drawing.
            savedDb.SaveComplete -= _db_SaveComplete;
        }

        /// <summary>
        /// Idle fires repeatedly, and this handler stays subscribed until a pass with an active
        /// document gets through the loop without an exception. Each attempt writes a separator
        /// line.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Document pDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // With no document open yet, it returns still subscribed and tries again on the next
            // idle event.
            if (pDoc == null) return;
            Autodesk.AutoCAD.EditorInput.Editor pEd = pDoc.Editor;

            pEd.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");

            System.Reflection.Assembly asb = System.Reflection.Assembly.GetExecutingAssembly();



            try
            {
                foreach (CommandInfo info in _commands)
                {
                    // Only entries flagged for a ribbon button are added, to the tab and panel
                    // named by the constants below.
                    if (info.CreateRibbonButton)
                    {
                        AcObjectExtensions._Ribbon.dtAddRibbonButton(asb,_RibbonTabName, _RibbonPanelName, info.Name, info.Command, info.Description, info.ImageData);
                        pEd.WriteMessage("\nRibbon-Button erzeugt für: " + info.Name);
                    }
                }
                
                
                pEd.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
                // The unsubscribe is inside the try block, so if a ribbon call throws, the empty
                // catch keeps the handler attached and the whole loop runs again on the next idle
                // event.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= _Application_Idle;
            }
            catch
            { }
        }

        private List<CommandInfo> _commands = new List<CommandInfo>();

        #region Ribbon-Vars
        private const string _RibbonTabName = "FSP-Tools";
        private const string _RibbonPanelName = "ProgrammKategorie";
        
        private EventHandler _Application_Idle;
        #endregion

        public void Terminate()
        {
            
        }
    }
}

namespace acMain
{
    /// <summary>
    /// Inherits the static fields and constants of mInitialize, so the values it sets are the ones
    /// the rest of the add-in reads.
    /// </summary>
    internal class acMain : ElroLor.ToolMain.mInitialize
    {
        #region gm-methoden aus .tbl-Dateien!

        protected static AcObjectExtensions.StatusDialog.StatusWindow _StatusDialog;

        #endregion
        #region sonst-init-methoden,..
        /// <summary>
        /// Needs an active document: with none, _doc is null and reading its Editor throws.
        /// </summary>
        internal static void _myInit()
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
        }
        #endregion

        #region Updates per RenlaDexService
        /// <summary>
        /// Uses the tool id from DoLicenseHandling. A balloon with a click handler is shown only
        /// when the returned text is not blank after trimming.
        /// </summary>
        public static void ShowUpdateInfo()
        {
            string ResponseUpdate = ElroLor.PrisaLor.Update.checkUpdate(_ToolLizenzId, _ToolVersion);
            if (ResponseUpdate.Trim() != "")
            {
                Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager dt = new Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager();
                Autodesk.Internal.InfoCenter.ResultItem ht = new Autodesk.Internal.InfoCenter.ResultItem();
                ht.Category = _Company;
                ht.Title = "PELVAVEL-TOOLS - Neue Version verfügbar";
                ht.Uri = new Uri("http://www.vendor.example/");
                ht.TooltipText = "Zur Installation klicken";
                ht.IsFavorite = true;
                ht.IsNew = true;
                ht.ResultClicked += new EventHandler<Autodesk.Internal.InfoCenter.ResultClickEventArgs>(_ri_ResultClicked);
                dt.PaletteManager.ShowBalloon(ht);
            }
        }
        /// <summary>
        /// Clicking the balloon starts the update download and run with the current tool id,
        /// version, name and AutoCAD version.
        /// </summary>
        private static void _ri_ResultClicked(object sender, Autodesk.Internal.InfoCenter.ResultClickEventArgs e)
        {
            Autodesk.Internal.InfoCenter.ResultItem v = (Autodesk.Internal.InfoCenter.ResultItem)sender;
            ElroLor.PrisaLor.Update.loadAndExecuteUpdate(_ToolLizenzId, _ToolVersion, _ToolName, _AutoCADVersion);
        }
        #endregion

        #region Lizenzhandling über RenlaDex
        //Lizenzhandling RenlaDex
        public static void DoLicenseHandling()
        {
            // Resolves the AutoCAD registry root, derives the version string, creates a
            // per-version folder under local application data, records this assembly's path there,
            // and then works out the license state.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
            string rkPathToAutoCADRoot = "";
            // Reads whichever root-key property the host services object exposes, falling back to
            // the machine root key. If neither exists, GetProperty returns null and the GetValue
            // call throws.
            if (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                rkPathToAutoCADRoot = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            else
            {
                rkPathToAutoCADRoot = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }


            // Opens the product key under the current user with write access; if it does not
            // exist, rkAcVer is null.
            Microsoft.Win32.RegistryKey rkAcVer = rk.OpenSubKey(rkPathToAutoCADRoot, true);
            if (_AutoCADVersion != "R##.###")
            {
                // Takes the second-to-last segment of the key path and pads both parts, for
                // example "R19.1" becomes "R19.100" and "R18" becomes "R18.000".
                string[] Val = rkAcVer.Name.Split('\\');
                string[] ValVer = Val[Val.Length - 2].Split('.');
                _AutoCADVersion = ValVer[0].PadLeft(3, '0') + "." + (ValVer.Length == 1 ? "000" : ValVer[1].PadRight(3, '0')); // aus 2015.001 2015.0 wird 2015.001 2015.000 // 2006 && 2007 auch ok!
            }

            string base1 = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\";
            // The folder name embeds the version string, so each AutoCAD version gets its own
            // settings folder.
            string specificPath = base1 + "ToolVendor\\PELVAVEL-TOOLS_" + _AutoCADVersion + "\\";
            string fileNameMyPath = "mypath.dat";

            //Ordner erstellen falls nicht vorhanden
            string relativPath = specificPath.Substring(base1.Length);
            System.Reflection.Assembly myRunningAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string[] relatvePaths = relativPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            System.IO.DirectoryInfo Folder1 = new System.IO.DirectoryInfo(base1);
            // Builds the path one segment at a time under base1, for example "ToolVendor" and then
            // "PELVAVEL-TOOLS_R##.###". CreateSubdirectory returns an existing folder rather than
            // failing, so a partly present path is fine.
            if (!System.IO.Directory.Exists(specificPath))
            {
                foreach (string relativFolder in relatvePaths)
                {
                    Folder1 = Folder1.CreateSubdirectory(relativFolder);
                }
            }

            try
            {
                // Write errors are swallowed so that license handling still runs.
                System.IO.File.WriteAllText(specificPath + fileNameMyPath, myRunningAssembly.Location);
            }
            catch
            {
            }

            _ToolLizenzId = ElroLor.PrisaLor.License.getToolId(_ToolName, _AutoCADVersion);
            if (_ToolLizenzId != -1)
            {
                _IsLizensiert = ElroLor.PrisaLor.License.checkLicense(_ToolLizenzId, _AutoCADVersion, _ToolName);
                // A test license is refreshed first and its type read again; the reminder appears
                // only if it is still a test license and the check passed.
                if (ElroLor.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    ElroLor.PrisaLor.License.updateLicense(_ToolName, _AutoCADVersion);
                    if (ElroLor.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && _IsLizensiert)
                    {
                        ElroLor.PrisaLor.License.showTestLicenseReminder(_ToolName, _AutoCADVersion);
                    }
                }
                // A failed check, including an expired test license, leads into the interactive
                // license process, whose result becomes the final state.
                if (!_IsLizensiert)
                {
                    _IsLizensiert = ElroLor.PrisaLor.License.doLicenseProcess(_ToolName, _AutoCADVersion);
                }
            }
        }
        #endregion
    }
}

namespace AcObjectExtensions
{
    /// <summary>
    /// Drives one shared modeless StatusWindow through the static _StatusDialog field. Each SD_
    /// method reports success as a bool instead of throwing.
    /// </summary>
    internal class StatusDialogByLisp : acMain.acMain
    {
        /// <summary>
        /// Like acMain._myInit, each overload needs an active document before it builds a new
        /// window in _StatusDialog.
        /// </summary>
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_DialogTitle, _Title, _tabTitle);
        }
        internal static void _myInit(List<string> _StatusEntries)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;

            // ohne alles (Standardtitel der Anwendung)
            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_ApplicationNameDisplayed);

            // einfache Items
            foreach (string item in _StatusEntries)
            {
                _StatusDialog.AddItem(item);
            }
        }
        /// <summary>
        /// Each value is passed with its key to AddItem, one item per dictionary entry.
        /// </summary>
        internal static void _myInit(Dictionary<string, int> _StatusEntries)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;

            // ohne alles (Standardtitel der Anwendung)
            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_ApplicationNameDisplayed);

            // Items mit fester Durchführungszeit
            foreach (var item in _StatusEntries)
            {
                _StatusDialog.AddItem(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Returns false when creating or showing the window throws, for example with no active
        /// document.
        /// </summary>
        internal static bool SD_Initialize(string _DialogTitle, string _Title, string _tabTitle)
        {
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);
            }
            catch { return false; }
            return true;
        }
        internal static bool SD_Initialize(List<string> _Items)
        {
            try
            {
                _myInit(_Items);
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);
            }
            catch { return false; }
            return true;
        }
        /// <summary>
        /// Returns true even if adding a single item failed, because the per-item results are
        /// ignored.
        /// </summary>
        internal static bool SD_AddItem(List<string> _Items)
        {
            foreach (string item in _Items)
            {
                SD_AddItem(item);
            }
            return true;
        }
        /// <summary>
        /// A missing or disposed window is replaced by a new one that holds just this item and is
        /// shown at once.
        /// </summary>
        internal static bool SD_AddItem(string _Item)
        {
            if (_StatusDialog != null && !(_StatusDialog.IsDisposed))
            {
                _StatusDialog.AddItem(_Item);
                return true;
            }
            else
            {
                try
                {
                    _myInit(new List<string>() { _Item });
                    Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);
                    return true;
                }
                catch { return false; }
            }
        }
        /// <summary>
        /// Returns false and does nothing when no live window exists.
        /// </summary>
        internal static bool SD_PerformStep(bool _EndWithError)
        {

            if (_StatusDialog != null && !(_StatusDialog.IsDisposed))
            {
                _StatusDialog.PerformStep(_EndWithError);
                return true;
            }
            return false;
        }
        /// <summary>
        /// With _Closing true the window is closed and disposed, so later calls see it as disposed.
        /// Otherwise Finish is called and the window stays open.
        /// </summary>
        internal static bool SD_Close(bool _Closing)
        {
            if (_StatusDialog != null && !(_StatusDialog.IsDisposed))
            {
                if (_Closing)
                {
                    _StatusDialog.Close();
                    _StatusDialog.Dispose();
                }
                else
                {
                    _StatusDialog.Finish();
                }
                return true; ;
            }
            return false;
        }
    }
}
