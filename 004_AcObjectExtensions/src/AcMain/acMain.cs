/*
 * Holds the static helpers that Initialize calls. DoLicenseHandling derives a compact version
 * string from the host's product registry key and records the assembly location in a per-tool,
 * per-version folder under local application data. It then resolves the tool's license id and
 * license state into the shared static fields of mInitialize. ShowUpdateInfo queries the update
 * service with that id and the tool version, and on a non-blank reply shows an InfoCenter balloon
 * whose click starts the update. _myInit copies the working database, the active document and its
 * editor into the shared fields.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.BoundaryRepresentation;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.ServiceModel;

using Autodesk.AutoCAD.AcInfoCenterConn;
using Autodesk.Internal.InfoCenter;
using System.ServiceModel.Channels;
using AcObjectExtensions.StatusDialog;
using AcDeleteInvisibleObjects.ToolMain;

namespace acMain
{
    class acMain : AcDeleteInvisibleObjects.ToolMain.mInitialize
    {
        protected static StatusWindow _StatusDialog;

        /// <summary>
        /// Throws a NullReferenceException when no drawing is open, because the active document is
        /// null when its Editor is read.
        /// </summary>
        internal static void _myInit()
        {
            AcDeleteInvisibleObjects.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._doc = Application.DocumentManager.MdiActiveDocument;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._ed = AcDeleteInvisibleObjects.ToolMain.mInitialize._doc.Editor;
        }

        public static void ShowUpdateInfo()
        {
            // A reply that is empty after trimming means no update, so whitespace alone also shows
            // nothing.
            if (AcDeleteInvisibleObjects.PrisaLor.Update.checkUpdate(AcDeleteInvisibleObjects.ToolMain.mInitialize._ToolLizenzId, _ToolVersion).Trim() != "")
            {
                InfoCenterManager _ICM = new InfoCenterManager();

                //Create a ResultItem object.
                ResultItem _ri = new ResultItem();

                // SET THE PROPERTIES OF THE RESULT ITEM.
                _ri.Category = _Company;
                _ri.Title = _ToolName + " - Neue Version verfügbar";
                _ri.Uri = new Uri(@"http://www.northwind-tools.example/");

                _ri.TooltipText = "Zur Installation klicken";
                _ri.IsFavorite = true;
                _ri.IsNew = true;

                // SUBSCRIBE TO THE RESULT CLICKED EVENT.
                _ri.ResultClicked += new EventHandler<ResultClickEventArgs>(_ri_ResultClicked);
                // SHOW THE RESULT ITEM AT THE BOTTOM-RIGHT.
                _ICM.PaletteManager.ShowBalloon(_ri);
            }
            
            

        }

        /// <summary>
        /// Ignores the clicked item and the event data; it starts the update with the license id
        /// and host version held in mInitialize.
        /// </summary>
        static void _ri_ResultClicked(object sender, ResultClickEventArgs e)
        {
           ResultItem _result = (ResultItem)sender;
           AcDeleteInvisibleObjects.PrisaLor.Update.loadAndExecuteUpdate(AcDeleteInvisibleObjects.ToolMain.mInitialize._ToolLizenzId, _ToolVersion, _ToolName, AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion);
        }

        public static void DoLicenseHandling()
        {

            RegistryKey _CU = Registry.CurrentUser;
            //For AutoCAD 2012/BricsCAD 13.2
            //HKEY_CURRENT_USER\\Software\\Autodesk\\AutoCAD\R18.2\\PlatformRoot\\AutoCAD\ -- RENAMEDE_DLL_PATH
            //HKEY_CURRENT_USER\\Software\\Autodesk\\AutoCAD\R18.0\\PlatformRoot\\AutoCAD\ -- RENAMEDE_DLL_PATH
            //a normal installationpath looks like
            //"HKEY_CURRENT_USER\\Software\\Autodesk\\AutoCAD\\R17.2\\ACAD-4001:409\\Profiles", _build);


            //----------------------------
            //AutoCAD-Versions-Unterstützung
            //----------------------------
            String _hostProductRootKey = "";
            //R18.2+
            if (((HostApplicationServices)HostApplicationServices.Current).GetType().GetProperty("RegistryProductRootKey") != null)
            {
                // The property is looked up by name at runtime, so the same build runs on hosts
                // whose services object lacks it; on those hosts the machine-level root key
                // property is read instead.
                _hostProductRootKey = ((HostApplicationServices)HostApplicationServices.Current)
                    .GetType()
                    .GetProperty("RegistryProductRootKey")
                    .GetValue(((HostApplicationServices)HostApplicationServices.Current), null).ToString();
            }

            //R18.0
            else
            {
                _hostProductRootKey = ((HostApplicationServices)HostApplicationServices.Current)
                    .GetType()
                    .GetProperty("MachineRegistryProductRootKey")
                    .GetValue(((HostApplicationServices)HostApplicationServices.Current), null).ToString();
            }

            // Opened writable under the current user hive; only its Name is read below.
            RegistryKey _acad = _CU.OpenSubKey(_hostProductRootKey, true);

            // Recomputes the version whenever it differs from this placeholder; because Initialize
            // sets a default first, the value derived from the registry replaces that default.
            if (AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion != "R##.###")
            {
                // A key name containing this marker switches the split character from '.' to 'x',
                // and the minor part is then dropped.
                bool _isBrics = _acad.Name.ToUpper().Contains("BRICSCAD");

                char[] _splitters = new char[] { '.' };
                if (_isBrics)
                    _splitters = new char[] { 'x' };

                //rawstring inkl pfad
                // /ACAD-4000:407
                // /ACAD-4000:407/Profiles
                // /ACAD-4000:407/
                //\r17.0
                // /ACAD-9:413.1
                string[] _path = _acad.Name.Split('\\');
                // The version comes from the second-to-last segment of the key path. For a name
                // ending in "\AutoCAD\R18.2\ACAD-A001:409" the segment is "R18.2", split into
                // "R18" and "2". "R18" already has three characters, so PadLeft keeps it, and "2"
                // padded right becomes "200", which gives "R18.200". A segment with no dot gets
                // ".000", and the 'x' path always ends in ".000".
                string[] _versions = _path[_path.Length - 2].Split(_splitters);

                //Berechnen des RegistryEintrags
                AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion = _isBrics ? _versions[0].PadLeft(3, '0') + ".000" : _versions[0].PadLeft(3, '0') + "." + (_versions.Length == 1 ? "000" : _versions[1].PadRight(3, '0'));


            }

            //file locations
            string appfolder = Environment.GetFolderPath
                ((Environment.SpecialFolder.LocalApplicationData));
            // The trailing backslash lets the tool folder be appended, and lets the Substring
            // below strip exactly this base folder.
            appfolder += @"\";

            //---------------------------------------
            //updatehandling
            //---------------------------------------

            string _fspappfolder = appfolder + @"NorthwindTools\" + _ToolName + "_" + AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion + @"\";
            // This file receives the full path of the loaded assembly.
            string _filename = @"mypath.dat";

            //anwendungsname, evtl. laufwerk, pfad, filename
            string _appnamepath = _fspappfolder.Substring((appfolder).Length);

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            // The relative path is split into folder levels: the vendor folder, then a folder
            // named from the tool name, an underscore and the version, such as
            // AcDeleteInvisibleObjects_R18.200.
            string[] arrPath = _appnamepath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);

            DirectoryInfo dir = new DirectoryInfo(appfolder);

            // Each level is created in turn below local application data; CreateSubdirectory does
            // nothing for a level that already exists, so a partly present path is also completed.
            if (!Directory.Exists(_fspappfolder))
            {
                foreach (string d in arrPath)
                {
                    dir = dir.CreateSubdirectory(d);
                }
            }

            // A write failure is swallowed, so license handling still runs.
            try
            {
                File.WriteAllText(_fspappfolder + _filename, assembly.Location);
            }
            catch { }

            #region license checking
            //licensehandling
            AcDeleteInvisibleObjects.ToolMain.mInitialize._ToolLizenzId = AcDeleteInvisibleObjects.PrisaLor.License.getToolId(_ToolName, AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion);

            // A -1 from getToolId leaves _IsLizensiert unchanged and skips every license step
            // below.
            if (AcDeleteInvisibleObjects.ToolMain.mInitialize._ToolLizenzId != -1)
            {
                AcDeleteInvisibleObjects.ToolMain.mInitialize._IsLizensiert = AcDeleteInvisibleObjects.PrisaLor.License.checkLicense(AcDeleteInvisibleObjects.ToolMain.mInitialize._ToolLizenzId, AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion, _ToolName);
                //Ggf Testlizenz verlängern 
                if (AcDeleteInvisibleObjects.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    // A test license is updated first and its type is read again, so the reminder
                    // shows only while it is still a test license and the earlier check passed.
                    AcDeleteInvisibleObjects.PrisaLor.License.updateLicense(_ToolName, AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion);
                    if (AcDeleteInvisibleObjects.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && AcDeleteInvisibleObjects.ToolMain.mInitialize._IsLizensiert)
                    {
                        AcDeleteInvisibleObjects.PrisaLor.License.showTestLicenseReminder(_ToolName, AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion);
                    }
                }

                // Falls back to doLicenseProcess only when the checks above left the tool
                // unlicensed.
                if (!AcDeleteInvisibleObjects.ToolMain.mInitialize._IsLizensiert)
                {
                    AcDeleteInvisibleObjects.ToolMain.mInitialize._IsLizensiert = AcDeleteInvisibleObjects.PrisaLor.License.doLicenseProcess(_ToolName, AcDeleteInvisibleObjects.ToolMain.mInitialize._AutoCADVersion);
                }
            }
            #endregion
        }

    }
}
