/*
 * Provides the tool's shared startup steps: it caches the active drawing's database, document and
 * editor, offers an update through an InfoCenter balloon, and runs the license check.
 * DoLicenseHandling has to run before ShowUpdateInfo, because it sets _ToolLizenzId and
 * _AutoCADVersion, and the update check and the update download both read them.
 * mInitialize.Initialize calls the two methods in that order. The version string comes from the
 * registry key of the running product. It is stored in an inherited static field and then used
 * both for a per-version working folder and for every license call.
 */
using System;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using AcObjectExtensions.StatusDialog;
using DTInsertAttribute.AssemblyInfo;
using Autodesk.Internal.InfoCenter;
using Autodesk.AutoCAD.AcInfoCenterConn;
using DTInsertAttribute.ToolMain;
using DTInsertAttribute.PrisaLor;


namespace acMain
{
    class acMain : DTInsertAttribute.ToolMain.mInitialize
    {

        /// <summary>
        /// A single status window shared by all static callers; StatusDialogByLisp creates,
        /// replaces and closes it through this field.
        /// </summary>
        protected static StatusWindow _StatusDialog;

        #region **********************   INITIALISIERUNG  *******************

        /// <summary>
        /// Fills the inherited static _db, _doc and _ed from the working database and the active
        /// document; only this call sets them, so they stay as they are until it runs again.
        /// </summary>
        internal static void _myInit()
        {
            _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
        }

        #endregion





        #region ***********************   Update-Methoden   ******************

        public static void ShowUpdateInfo()
        {
            // If the update check replies with a blank or whitespace-only string, no balloon is
            // shown.
            if (Update.checkUpdate(_ToolLizenzId, mInitialize._ToolVersion).Trim() != "")
            {

                InfoCenterManager _ICManager = new InfoCenterManager();
                ResultItem _ri = new ResultItem();

                _ri.Category = _Company;
                _ri.Title = "DTInsertAttribute - Neue Version verfügbar";
                _ri.Uri = new Uri("http://www.vendor.example/");

                _ri.TooltipText = "Zur Installation klicken";

                _ri.IsFavorite = true;
                _ri.IsNew = true;

                // The click handler starts the update through Update.loadAndExecuteUpdate.
                _ri.ResultClicked += new EventHandler<ResultClickEventArgs>(_ri_ResultClicked);

                _ICManager.PaletteManager.ShowBalloon(_ri);
            }
        }



        static void _ri_ResultClicked(object sender, ResultClickEventArgs e)
        {
            ResultItem ri = sender as ResultItem;

            // Uses the license id and the version set by the last DoLicenseHandling run.
            Update.loadAndExecuteUpdate(_ToolLizenzId, _ToolVersion, mInitialize._ToolName, mInitialize._AutoCADVersion);
        }



        #endregion





        #region  ********************  Lizenz-Methoden   *********************

        public static void DoLicenseHandling()
        {

            Microsoft.Win32.RegistryKey rk2;
            {
                Microsoft.Win32.RegistryKey rkCurrentUser = Microsoft.Win32.Registry.CurrentUser;

                String productKey;
                // Reflection takes RegistryProductRootKey if the running host exposes it and falls
                // back to MachineRegistryProductRootKey otherwise.
                if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
                {

                    productKey = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
                }
                else
                {

                    productKey = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();

                }

                // Opens the product key under the current user hive with write access; only its
                // Name is read below.
                rk2 = rkCurrentUser.OpenSubKey(productKey, true);
                // Unless _AutoCADVersion equals the literal compared here, it is rebuilt from the
                // key path.
                if (_AutoCADVersion != "R##.###")
                {
                    string[] _KeySegments;
                    _KeySegments = rk2.Name.Split(new char[] { '\\' });
                    string[] _subString;
                    // The second-to-last path segment is split at the dot, so "R19.1" gives "R19"
                    // and "1".
                    _subString = _KeySegments[_KeySegments.Length - 2].Split(new char[] { '.' }); ;
                    // The first part is padded left to three characters and the second part padded
                    // right to three digits, so "R19.1" becomes "R19.100" and "R24.0" becomes
                    // "R24.000"; a segment without a dot gets ".000".
                    _AutoCADVersion = _subString[0].PadLeft(3, '0') + '.' + (_subString.Length == 1 ? "000" : _subString[1].PadRight(3, '0'));

                }
            }

            // sichern Sessionpfadangabe fürs KommaufrufTool falls betrofffen
            String _CommandCallsdir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";
            // A per-version folder below LocalApplicationData, such as
            // ...\Vendor\DTInsertAttribute_R19.100\, so each host version keeps its own
            // mypath.dat.
            String _Myworkingdir = _CommandCallsdir + @"Vendor\" + mInitialize._ToolName + "_" + _AutoCADVersion + "\\";
            String _MyworkingFile = @"mypath.dat";

            String _Myworkingdir2 = _Myworkingdir.Substring(_CommandCallsdir.Length);
            System.Reflection.Assembly _asm = System.Reflection.Assembly.GetExecutingAssembly();



            // The relative part is split into folder names, e.g. "Vendor" and
            // "DTInsertAttribute_R19.100", which are then created one level at a time starting at
            // LocalApplicationData.
            string[] sPathBits = _Myworkingdir2.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            DirectoryInfo dir = new DirectoryInfo(_CommandCallsdir);
            if (!System.IO.Directory.Exists(_Myworkingdir))
            {
                foreach (var p in sPathBits)
                {
                    dir = dir.CreateSubdirectory(p);
                }
            }
            try
            {
                // Records where this assembly was loaded from; any write error is swallowed so
                // that licensing still runs.
                System.IO.File.WriteAllText(_Myworkingdir + _MyworkingFile, _asm.Location);
            }
            catch
            {
            }

            _ToolLizenzId = License.getToolId(_ToolName, mInitialize._AutoCADVersion);

            // bei -1 entweder keine Lizenz für ausgewählte Version oder falsches Paar Werkzeug/AutoCAD-Version übergeben
            if (_ToolLizenzId != -1)
            {
                // Sets _IsLizensiert; the test-license branch below reads the license type again
                // after updating it.
                _IsLizensiert = License.checkLicense(_ToolLizenzId, mInitialize._AutoCADVersion, mInitialize._ToolName);

                if (DTInsertAttribute.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    License.updateLicense(mInitialize._ToolName, mInitialize._AutoCADVersion);
                    // The reminder appears only if the license is still a test license after the
                    // update and the check passed.
                    if (DTInsertAttribute.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && _IsLizensiert)
                    {
                        License.showTestLicenseReminder(mInitialize._ToolName, mInitialize._AutoCADVersion);
                    }

                }

                if (!_IsLizensiert)
                {
                    // Any failed check leads into the license process.
                    License.doLicenseProcess(mInitialize._ToolName, mInitialize._AutoCADVersion);
                }
            }
        }


        #endregion
    }
}
