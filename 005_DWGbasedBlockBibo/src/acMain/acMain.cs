/*
 * Extends mInitialize with helpers for the tool's commands: storing the working database, document
 * and editor, showing an InfoCenter balloon when an update is available, and running the license
 * check. DoLicenseHandling builds a version tag from the host's registry product key and stores it
 * in _AutoCADVersion. It then writes the assembly location into a per-version folder under local
 * application data, looks up the tool id, and checks, refreshes or requests a license. The update
 * helpers pass _ToolLizenzId and _AutoCADVersion, the same values DoLicenseHandling sets.
 */
using Environment = System.Environment;
using Exception = System.Exception;
using File = System.IO.File;
using Directory = System.IO.Directory;
using DirectoryInfo = System.IO.DirectoryInfo;
using Assembly = System.Reflection.Assembly;
using ToolMain = DWGbasedBlockBibo.ToolMain;
using DWGbasedBlockBibo;
using DWGbasedBlockBibo.PrisaLor;

namespace acMain
{
    internal class acMain : ToolMain.mInitialize
    {
        /// <summary>
        /// The single status window shared by derived classes; StatusDialogByLisp creates, replaces
        /// and disposes it.
        /// </summary>
        protected static AcObjectExtensions.StatusDialog.StatusWindow _StatusDialog;

        /// <summary>
        /// Throws when no document is active, because the editor is read from the null document.
        /// </summary>
        internal static void _myInit()
        {
            ToolMain.mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            ToolMain.mInitialize._ed = ToolMain.mInitialize._doc.Editor;
        }

        #region "Hilfstools"

        /// <summary>
        /// Anzeige des Hinweises zu neuen Programmversionen
        /// </summary>
        public static void ShowUpdateInfo()
        {
            // Any non-blank result from the update check counts as an available update; a blank or
            // whitespace-only result shows nothing.
            if (Update.checkUpdate(_ToolLizenzId, _ToolVersion).Trim() != "")
            {
                Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager ICM = new Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager();

                Autodesk.Internal.InfoCenter.ResultItem _ri = new Autodesk.Internal.InfoCenter.ResultItem();
                _ri.Category = _Company;
                _ri.Title = _ToolName + " - Neue Version verfügbar";
                _ri.Uri = new System.Uri("http://www.northwind.example/");
                _ri.TooltipText = "Zur Installation klicken";
                _ri.IsFavorite = true;
                _ri.IsNew = true;
                // Clicking the balloon starts the update through _ri_ResultClicked.
                _ri.ResultClicked += new System.EventHandler<Autodesk.Internal.InfoCenter.ResultClickEventArgs>(_ri_ResultClicked);
                ICM.PaletteManager.ShowBalloon(_ri);
            }
        }

        /// <summary>
        /// Works like the parameterless overload but reuses a caller-supplied InfoCenterManager.
        /// Passing any other type makes the cast throw InvalidCastException.
        /// </summary>
        public static void ShowUpdateInfo(object _ICM)
        {
            if (Update.checkUpdate(_ToolLizenzId, _ToolVersion).Trim() != "")
            {
                Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager ICM = (Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager)_ICM;

                Autodesk.Internal.InfoCenter.ResultItem _ri = new Autodesk.Internal.InfoCenter.ResultItem();
                _ri.Category = _Company;
                _ri.Title = _ToolName + " - Neue Version verfügbar";
                _ri.Uri = new System.Uri("http://www.northwind.example/");
                _ri.TooltipText = "Zur Installation klicken";
                _ri.IsFavorite = true;
                _ri.IsNew = true;
                _ri.ResultClicked += new System.EventHandler<Autodesk.Internal.InfoCenter.ResultClickEventArgs>(_ri_ResultClicked);
                ICM.PaletteManager.ShowBalloon(_ri);
            }
        }
        /// <summary>
        /// Does not care which item was clicked; every click runs the update for this tool's id,
        /// version and name.
        /// </summary>
        private static void _ri_ResultClicked(object sender, Autodesk.Internal.InfoCenter.ResultClickEventArgs e)
        {
            Autodesk.Internal.InfoCenter.ResultItem _ri = (Autodesk.Internal.InfoCenter.ResultItem)sender;
            Update.loadAndExecuteUpdate(_ToolLizenzId, _ToolVersion, _ToolName, _AutoCADVersion);
        }


        /// <summary>
        /// Lizenzhandling für das Gesamttool
        /// </summary>
        public static void DoLicenseHandling()
        {
            Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.CurrentUser;
            string strProductRootKey = "";

            // Reads the product root key by reflection. RegistryProductRootKey is preferred, and
            // MachineRegistryProductRootKey is used when the host services type lacks that
            // property.
            if ((Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current).GetType().GetProperty("RegistryProductRootKey") != null)
            {
                strProductRootKey = (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current).GetType().GetProperty("RegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            else
            {
                strProductRootKey = (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current).GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            // Opened writable under the current user hive; the name of this key is parsed below.
            Microsoft.Win32.RegistryKey softwareKey = root.OpenSubKey(strProductRootKey, true);

            //BricsCAD_20.0_1_de_DE
            if (_AutoCADVersion != "R##.###")
            {
                // Upper-casing makes the name check case-insensitive. A match switches the version
                // separator from '.' to 'x' and forces the minor part to 000.
                bool isBricsCAD = softwareKey.Name.ToUpper().Contains("BRICSCAD");
                char[] trennzeichen = { '.' };
                if (isBricsCAD) { trennzeichen = new char[] { 'x', }; }

                string[] zerlegung = softwareKey.Name.Split('\\');
                // The second-to-last path segment holds the version. For a key name A\B\R18.1\C
                // that segment is R18.1, split into R18 and 1, giving R18.100. A segment without a
                // separator gets .000. A first part shorter than three characters is zero-padded
                // on the left, so 8 becomes 008.
                string[] version = zerlegung[zerlegung.Length - 2].Split(trennzeichen);
                _AutoCADVersion = version[0].PadLeft(3, '0') + "." + ((isBricsCAD) ? "000" : ((version.Length == 1) ? "000" : version[1].PadRight(3, '0')));
            }

            string fileExtension = ".dat";
            string user = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\";

            // Folder under local application data, one per tool and version tag.
            string userbase = user + "Northwind\\" + _ToolName + "_" + _AutoCADVersion + "\\";
            string relativeldir = "mypath.dat";
            // The part of userbase after the local application data path, split into segments so
            // CreateSubdirectory can make each missing folder level in turn.
            string toplevelDirRelative = userbase.Substring(user.Length);
            Assembly myApp = Assembly.GetExecutingAssembly();
            string[] createLocationStringArray = toplevelDirRelative.Split(new string[] { "\\" }, System.StringSplitOptions.RemoveEmptyEntries);

            System.IO.DirectoryInfo currentDir = new DirectoryInfo(user);

            if (!Directory.Exists(userbase))
            {
                foreach (string newDir in createLocationStringArray)
                {
                    currentDir = currentDir.CreateSubdirectory(newDir);
                }
            }
            try
            {
                // Writes the running assembly's location to mypath.dat. A write failure is ignored
                // and licensing goes on.
                File.WriteAllText(userbase + relativeldir, myApp.Location);
            }
            catch (Exception ex)
            {
            }

            // A result of -1 means no tool id was found; then no license check runs and
            // _IsLizensiert keeps its earlier value.
            _ToolLizenzId = License.getToolId(_ToolName, _AutoCADVersion);
            if (_ToolLizenzId != -1)
            {

                _IsLizensiert = License.checkLicense(_ToolLizenzId, _AutoCADVersion, _ToolName);
                // A test license is refreshed first. The reminder shows only if, after the update,
                // it is still a test license and valid.
                if (LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    License.updateLicense(_ToolName, _AutoCADVersion);
                    if (LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && _IsLizensiert)
                    {
                        License.showTestLicenseReminder(_ToolName, _AutoCADVersion);
                    }
                }

                // If the checks above leave the tool unlicensed, the interactive license process
                // decides the final state.
                if (!_IsLizensiert)
                {
                    _IsLizensiert = License.doLicenseProcess(_ToolName, _AutoCADVersion);
                }
            }
        }

        #endregion

    }
}
