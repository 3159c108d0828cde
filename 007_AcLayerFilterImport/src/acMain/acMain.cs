/*
 * Handles the licensing and update side of plug-in start-up and holds the status window that the
 * LISP status functions share. DoLicenseHandling derives a version string from the host's registry
 * product key and creates a per-version folder under local application data. It records the
 * assembly path there, then runs the license checks, which set the tool id and the licensed flag.
 * ShowUpdateInfo relies on those values: it asks Update.checkUpdate and, on a non-blank answer,
 * shows an InfoCenter balloon whose click starts the update.
 */
using AcLayerFilterImport.PrisaLor;
using AcLayerFilterImport.ToolMain;
using Autodesk.AutoCAD.AcInfoCenterConn;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Internal.InfoCenter;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;

using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using AcObjectExtensions;

namespace acMain
{
    class acMain:mInitialize
    {
        /// <summary>
        /// Static and shared by all subclasses, so only one status window is tracked at a time;
        /// each new initialization replaces the reference.
        /// </summary>
        protected static AcObjectExtensions.StatusDialog.StatusWindow _StatusDialog;

        //Für Befehlaufruf zum Festlegen von $data_dir$
        internal static void _myInit()         
        {
            _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // Reading the editor requires an active document.
            _ed = _doc.Editor;
        }

        //Lizenzbereich
        public static void ShowUpdateInfo()
        {
            // Any non-blank answer counts as an available update; the returned text is not used
            // beyond this test.
            if (Update.checkUpdate(_ToolLizenzId, _ToolVersion).Trim() != "")
            {
                InfoCenterManager _icm = new InfoCenterManager();
                ResultItem _ri = new ResultItem();
                _ri.Category = _Company;
                _ri.Title =  "AcLayerFilterImport - Neue Version verfügbar";

                _ri.Uri = new Uri("http://www.vendor.example/");
                _ri.TooltipText = "Zur Installation klicken";
                _ri.IsFavorite = true;
                _ri.IsNew = true;
                _ri.ResultClicked += _ri_ResultClicked;
                _icm.PaletteManager.ShowBalloon(_ri);
            }
            
        }

        private static void _ri_ResultClicked(object sender, ResultClickEventArgs e)
        {
            ResultItem _ri = (ResultItem)sender;
            // Uses the static tool id, version and name as they stand when the balloon is clicked.
            Update.loadAndExecuteUpdate(_ToolLizenzId, _ToolVersion, _ToolName, _AutoCADVersion);
        }

        public static void DoLicenseHandling()
        {
            RegistryKey _a = Microsoft.Win32.Registry.CurrentUser;
            string _pc = "";

            // The product root key is read through reflection, trying RegistryProductRootKey first
            // and falling back to MachineRegistryProductRootKey when the host type lacks that
            // property.
            if (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            { _pc = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(
                Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString(); }
            else
            {
                _pc = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(
                Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            // Opened writable under the current-user hive; the key's Name, which includes the hive
            // prefix, is what the version is parsed from.
            RegistryKey _prodRootKey = _a.OpenSubKey(_pc, true);

            #region AutoCADVersion ermitteln
            if (_AutoCADVersion != "R##.###")
            {
                char[] _delim = new char[] { '.' };
                bool _IsBricsCAD = _prodRootKey.Name.ToUpper().Contains("BRICSCAD"); 
                if(_IsBricsCAD)
                {
                    _delim = new char[] { 'x' };//z.B.: BricsCAD-V20_1_15X64
                }

                string[] _part = _prodRootKey.Name.Split(new char[] { '\\' });
                // The second-to-last path segment holds the release. For example, R24.1 splits
                // into R24 and 1, giving R24.100, while R23 with no dot gives R23.000. For
                // BricsCAD only the part before the first x is kept, with .000 appended.
                string[] _version = _part[_part.Length - 2].Split(_delim);
                _AutoCADVersion = _IsBricsCAD ? 
                    _version[0].PadLeft(3, '0') + ".000"
                    :
                    _version[0].PadLeft(3, '0') + "." + ((_version.Length == 1) ? "000" : _version[1].PadRight(3, '0'));
            }
            #endregion

            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";
            // For the version above this gives
            // LocalApplicationData\Vendor\AcLayerFilterImport_R24.100\, so each host version gets
            // its own folder.
            string _myAppFolderPath = localData + @"Vendor\" + _ToolName + @"_" + _AutoCADVersion +@"\";

            string _Exefile = "mypath.dat";
            string part= _myAppFolderPath.Substring(localData.Length);

            // get assembly we are chatting about
            Assembly assembly = Assembly.GetExecutingAssembly();
            
            // create the sub directories
            string[] _Assemblypath = part.Split(new string[] { @"\" },
                                     StringSplitOptions.RemoveEmptyEntries);
            DirectoryInfo curDI = new DirectoryInfo(localData);
            if (!Directory.Exists(_myAppFolderPath))
            {
                // Each segment after the local data root is created in turn, building the nested
                // path one level at a time.
                foreach (string name in _Assemblypath)
                    curDI = curDI.CreateSubdirectory(name);
            }

            //Versuchen die Exe-Datei zu finden...schreibt die Pfadangabe in die dat-Datei...
            try
            {   
                // Write failures are ignored, so start-up continues without the path file.
                File.WriteAllText(_myAppFolderPath + _Exefile, assembly.Location );
            }
            catch { }

            ///Lizenzkontrolle.....
            _ToolLizenzId = License.getToolId(_ToolName, _AutoCADVersion);

            // A tool id of -1 skips all license checks and leaves the licensed flag unchanged.
            if (_ToolLizenzId != -1)
            {           
                _IsLizensiert = License.checkLicense(_ToolLizenzId, _AutoCADVersion, _ToolName);

                // For a test license the license is updated first and its type is read again; the
                // reminder shows only if it is still a test license and the earlier check passed.
                if (LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    License.updateLicense(_ToolName, _AutoCADVersion); 
                    //Nach dem Testupdate nochmal prüfen!!
                    if (LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && _IsLizensiert)
                    {
                        License.showTestLicenseReminder(_ToolName, _AutoCADVersion);
                    }
                }

                // The interactive license process runs only when the checks above left the tool
                // unlicensed, and its result becomes the licensed flag.
                if (!_IsLizensiert) { _IsLizensiert = License.doLicenseProcess(_ToolName, _AutoCADVersion); }
            }
        }
        
    }
}
