/*
 * Layers licensing and update checks on top of mInitialize, sharing its static tool and AutoCAD
 * fields. DoLicenseHandling derives the AutoCAD version from the host's current-user registry key
 * and records the assembly path in a per-version folder under local application data. It then asks
 * the PrisaLor license classes for a tool id and license state. ShowUpdateInfo asks
 * PrisaLor.Update for update text and, if there is any, raises an InfoCenter balloon whose click
 * starts the update. Initialize calls DoLicenseHandling before ShowUpdateInfo, so the version and
 * id both rely on are set first.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Runtime.InteropServices;
using AcLockDrawing.ToolMain;
using System.Data;
using System.ServiceModel;
using Autodesk.AutoCAD.AcInfoCenterConn;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Internal.InfoCenter;


namespace acMain
{
    /// <summary>
    /// Hauptklasse, entweder mit Lizenz oder ohne.
    /// </summary>
    class acMain: mInitialize
    {

        /// <summary>
        /// This is the one shared status window, created and used by StatusDialogByLisp through
        /// inheritance.
        /// </summary>
        protected static AcObjectExtensions.StatusDialog.StatusWindow _StatusDialog;

        /// <summary>
        /// Refreshes the shared AutoCAD references. It throws if no document is active, since
        /// _doc.Editor is read without a check.
        /// </summary>
        internal static void _myInit()
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
        }

        #region UpdateManager

        public static void ShowUpdateInfo()
        {
            String _updateInformation = AcLockDrawing.PrisaLor.Update.checkUpdate(_ToolLizenzId, _ToolVersion);

            // Any text that is non-blank after trimming triggers the balloon; the text itself is
            // not shown, only the fixed title and tooltip.
            if (_updateInformation.Trim() != "")
            {
                InfoCenterManager _icm = new InfoCenterManager();
                ResultItem _ri = new ResultItem();
                _ri.Category = _Company;
                _ri.Title = "AcLockDrawing - Neue Version verfügbar";
                _ri.Uri = new System.Uri("http://www.vendor.example/");
                _ri.TooltipText = "Zur Installation klicken";
                _ri.IsFavorite = true;
                _ri.IsNew = true;

                // Event einkanalisieren ...
                _ri.ResultClicked += new EventHandler<ResultClickEventArgs>(_ri_ResultClicked);

                _icm.PaletteManager.ShowBalloon(_ri);
            }
        }

        /// <summary>
        /// Ignores the clicked item's data and calls loadAndExecuteUpdate with the static id, tool
        /// version, tool name and AutoCAD version.
        /// </summary>
        private static void _ri_ResultClicked(object sender, ResultClickEventArgs e)
        {
            ResultItem _ri = (ResultItem)sender;

            AcLockDrawing.PrisaLor.Update.loadAndExecuteUpdate(_ToolLizenzId, _ToolVersion, _ToolName, _AutoCADVersion);
        }
        #endregion
        #region Lizensierung

        /// <summary>
        /// Eingliedern der Lizensierung,
        /// Frameworkteil bereits sortiert.
        /// </summary>
        public static void DoLicenseHandling()
        {
            RegistryKey regkey = Registry.CurrentUser;
            String _ProductKeyName = "";

            // The property is looked up by reflection, so the call works with whichever of the two
            // properties the running host type exposes; RegistryProductRootKey is preferred when
            // present.
            if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                _ProductKeyName = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            }
            else
            {
                _ProductKeyName = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            }

            // The key is opened writable under HKEY_CURRENT_USER, but only its Name is used below,
            // and only while the version is still the placeholder.
            RegistryKey _productKey = regkey.OpenSubKey(_ProductKeyName, true);

            if (_AutoCADVersion == "R##.###")
            {
                string[] _split1 = _productKey.Name.Split(new char[] { '\\' });
                string[] _split = _split1[_split1.Length - 2].Split(new char[] { '.' });
                // Example: a key name ending in \R19.1\X gives the segment R19.1, split into R19
                // and 1, which yields R19 + "." + "100" = R19.100. A segment without a dot, such
                // as R20, yields R20.000.
                _AutoCADVersion = _split[0].PadLeft(3, '0') + '.' + (_split.Length == 1 ? "000" : _split[1].PadRight(3, '0'));
            }

            string _localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\";
            string _toolDataDir = _localAppData + "NWT\\" + _ToolName + "_" + _AutoCADVersion + "\\";
            string _pathFileName = "mypath.dat";

            // _relPath is the part below local application data, NWT\<tool>_<version>\. When the
            // tool folder is missing, it is split into folder names and created one level at a
            // time from _di.
            string _relPath = _toolDataDir.Substring(_localAppData.Length);
            Assembly _executingAssembly = Assembly.GetExecutingAssembly();
            string[] _relSplit = _relPath.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
            DirectoryInfo _di = new DirectoryInfo(_localAppData);

            if (!Directory.Exists(_toolDataDir))
            {
                foreach (string _relElem in _relSplit)
                {
                    _di = _di.CreateSubdirectory(_relElem);
                }
            }

            try
            {
                // Stores the loaded DLL's full path in mypath.dat; write errors are swallowed so
                // licensing still runs.
                File.WriteAllText(_toolDataDir + _pathFileName, _executingAssembly.Location);
            }
            catch { }

            _ToolLizenzId = AcLockDrawing.PrisaLor.License.getToolId(_ToolName, _AutoCADVersion);
            // An id of -1 skips all license checks and leaves _IsLizensiert at its current value.
            if (_ToolLizenzId != -1)
            {
                _IsLizensiert = AcLockDrawing.PrisaLor.License.checkLicense(_ToolLizenzId, _AutoCADVersion, _ToolName);

                // licenseType is read again after updateLicense, so the reminder appears only if
                // the license is still a test license after the update and checkLicense reported
                // it as licensed.
                if (AcLockDrawing.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    //Abfrage, ob zwischenzeitlich verlängert ...
                    AcLockDrawing.PrisaLor.License.updateLicense(_ToolName, _AutoCADVersion);

                    // nur dann das Dialog, wenn TestLizenz abgelaufen, aber dennoch Lizensiert (Interner Aufbau bedingt ja hier einige Ergänzungen, die notwendig waren, u.a. LocalLizenzierung
                    if (AcLockDrawing.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && _IsLizensiert)
                    {
                        AcLockDrawing.PrisaLor.License.showTestLicenseReminder(_ToolName, _AutoCADVersion);
                    }
                }

                if (!_IsLizensiert)
                {
                    // Only an unlicensed result leads to doLicenseProcess, whose return value
                    // becomes the final license state.
                    _IsLizensiert = AcLockDrawing.PrisaLor.License.doLicenseProcess(_ToolName, _AutoCADVersion);
                }
            }
        }
        #endregion
    }
}
