/*
 * Runs the licence, version and update steps that mInitialize calls during load. DoLicenseHandling
 * derives the host version string from the product registry key while the placeholder is still
 * set. It then records the assembly location in a per-version folder under local application data
 * and resolves the tool id and licence state into the shared mInitialize statics. ShowUpdateInfo
 * asks the update service whether a newer version exists and, if so, shows an InfoCenter balloon
 * whose click starts the update. The class also holds the _StatusDialog field that
 * StatusDialogByLisp uses.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Windows;
using Autodesk.AutoCAD.AcInfoCenterConn;
using AcObjectExtensions;
using AcObjectExtensions.StatusDialog;
using Autodesk.Internal.InfoCenter;
using CyveLio = global::AcConvertToStaticBlock.PrisaLor;
using Microsoft.Win32;
using AcConvertToStaticBlock;
using AcConvertToStaticBlock.ToolMain;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace acMain
{
    internal class acMain : mInitialize
    {

        #region Variablen

        protected static StatusWindow _StatusDialog;
        #endregion

        #region Initialisierung der Datenbankvariablen

        /// <summary>
        /// Refreshes the shared database, document and editor fields; with no active document,
        /// reading _doc.Editor throws.
        /// </summary>
        internal static void _myInit()
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
        }

        #endregion

        #region Lizenzinfos

        public static void ShowUpdateInfo()
        {
            // Any reply that is non-blank after trimming counts as an available update, and a
            // blank reply shows nothing.
            if (CyveLio.Update.checkUpdate(mInitialize._ToolLizenzId, mInitialize._ToolVersion).Trim() != "")
            {
                InfoCenterManager ic = new InfoCenterManager();
                ResultItem _ri = new ResultItem();
                _ri.Category = mInitialize._Company;
                _ri.Title = mInitialize._ToolName + " - Neue Version verfügbar";
                _ri.Uri = new Uri(@"http://www.vendor.example/");
                _ri.TooltipText = "Zur Installation klicken";
                _ri.IsFavorite = true;
                _ri.IsNew = true;
                _ri.ResultClicked += _ri_ResultClicked;
                ic.PaletteManager.ShowBalloon(_ri);
            }
        }

        /// <summary>
        /// The clicked item is not used further. The shared id, version, tool name and host version
        /// are what the update loader receives.
        /// </summary>
        private static void _ri_ResultClicked(object sender, ResultClickEventArgs e)
        {
            ResultItem _ri = (ResultItem)sender;
            CyveLio.Update.loadAndExecuteUpdate(mInitialize._ToolLizenzId, mInitialize._ToolVersion, mInitialize._ToolName, mInitialize._AutoCADVersion);
        }

        public static void DoLicenseHandling()
        {
            #region _AutoCADVersion

            RegistryKey _HKCU = Registry.CurrentUser;

            string _RegKeyBase = "";
            // The root key is read by property name through reflection. RegistryProductRootKey is
            // used when the host object exposes it, otherwise MachineRegistryProductRootKey.
            if ((Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current).GetType().GetProperty("RegistryProductRootKey") != null)
            {
                _RegKeyBase = (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current).GetType().GetProperty("RegistryProductRootKey").GetValue((Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current), null).ToString();
            }
            else
            {
                _RegKeyBase = (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current).GetType().GetProperty("MachineRegistryProductRootKey").GetValue((Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current), null).ToString();
            }

            // Opened under HKEY_CURRENT_USER with write access; the key's Name, used below, is the
            // full path including the hive.
            RegistryKey _RegKeyAutoCAD = _HKCU.OpenSubKey(_RegKeyBase, true);

            // Derived from the registry path while the placeholder is still set.
            if (mInitialize._AutoCADVersion == "R##.###")
            {
                // Upper-casing makes the name test case-insensitive, and the result chooses both
                // the separator and the output format.
                bool IsbricsCAD = _RegKeyAutoCAD.Name.ToUpper().Contains("BRICSCAD");
                char[] _trenner = new char[] { '.' };
                if (IsbricsCAD)
                {
                    _trenner = new char[] { 'x' };
                }
                // The second-to-last path segment carries the version. With '.', R18.1 splits into
                // R18 and 1; R18 is already three characters and 1 pads right to 100, giving
                // R18.100, while a segment with no '.' ends in .000. When IsbricsCAD is true, the
                // segment splits at 'x' and only the first part is kept, so 12x3 gives 012.000.
                string[] _pathStack = _RegKeyAutoCAD.Name.Split('\\');
                string[] _Version = _pathStack[_pathStack.Length - 2].Split(_trenner);
                mInitialize._AutoCADVersion = IsbricsCAD ? 
                 _Version[0].PadLeft(3, '0') + ".000" :
                 _Version[0].PadLeft(3, '0') + "." + ((_Version.Length == 1) ? "000" : _Version[1].PadRight(3, '0'));
            }
            #endregion

            #region Merken des Programmnamens im Localappdataordner

            // The folder is local application data, then a vendor folder, then the tool name
            // joined by '_' to the host version string.
            string _UserProfil = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";
            string _GenericPath = _UserProfil + @"Musterfirma\" + mInitialize._ToolName;
            #region Merken des Programmnamens und seines Speicherortes

            string fileName = @"mypath.dat";
            var versionGenericPath = _GenericPath + @"_" + mInitialize._AutoCADVersion + @"\";
            // Strips the local application data prefix, so only the relative segments remain for
            // creating the folders one level at a time.
            var versionPath = versionGenericPath.Substring(_UserProfil.Length);

            Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            var subDirectories = versionPath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
            DirectoryInfo di = new DirectoryInfo(_UserProfil);
            // Creates each segment in turn, each under the previous one. CreateSubdirectory
            // returns an existing folder as is, so this also works when only the last level is
            // missing.
            if (!Directory.Exists(versionGenericPath))
            {
                foreach (var _dir in subDirectories)
                {
                    di = di.CreateSubdirectory(_dir);
                }
            }

            try
            {
                // Stores the full path of the loaded assembly in mypath.dat; any write failure is
                // ignored and loading continues.
                File.WriteAllText(versionGenericPath + fileName, thisAssembly.Location);
            }
            catch { }
            #endregion
            #endregion

            #region Lizenzprüfung

            // A result of -1 skips every licence step, and _IsLizensiert keeps its current value,
            // which is false on a first load.
            mInitialize._ToolLizenzId = CyveLio.License.getToolId(mInitialize._ToolName, mInitialize._AutoCADVersion);
            if (mInitialize._ToolLizenzId != -1)
            {
                mInitialize._IsLizensiert = CyveLio.License.checkLicense(mInitialize._ToolLizenzId, mInitialize._AutoCADVersion, mInitialize._ToolName);
                // A test licence is refreshed first. The reminder appears only if it is still a
                // test licence after the refresh and the earlier check passed.
                if (CyveLio.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    CyveLio.License.updateLicense(mInitialize._ToolName, mInitialize._AutoCADVersion);
                    if (CyveLio.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && mInitialize._IsLizensiert)
                    {
                        CyveLio.License.showTestLicenseReminder(mInitialize._ToolName, mInitialize._AutoCADVersion);
                    }
                }
                // Any unlicensed result, test licence or not, ends in doLicenseProcess, whose
                // return value becomes the final licence state.
                if (!mInitialize._IsLizensiert)
                {
                    mInitialize._IsLizensiert = CyveLio.License.doLicenseProcess(mInitialize._ToolName, mInitialize._AutoCADVersion);
                }
            }
            #endregion
        }
        #endregion
    }
}
