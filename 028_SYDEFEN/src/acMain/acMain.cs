/*
 * Holds shared helpers for the plug-in's startup: it fills the static drawing handles, shows
 * translated errors and alerts, offers an update balloon and runs the license steps.
 * DoLicenseHandling derives the AutoCAD version code from the product registry key and writes the
 * assembly's path into a per-version folder under local application data. It then asks the license
 * service for a tool id and checks, renews or acquires a license. ShowUpdateInfo uses the tool id
 * that DoLicenseHandling stores, so the two must be called in that order. As a subclass of
 * mInitialize, this class shares that class's protected statics.
 */
using System;
using System.Resources;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;


using acMain;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Internal.InfoCenter;
using SYDEFEN.ToolMain;


//interne Berechnungsobjekte



namespace acMain
{
    class acMain : mInitialize
    {
        #region Methoden

        /// <summary>
        /// Sets the static database, document and editor that _PrintError writes to; call it before
        /// any method that uses _ed.
        /// </summary>
        internal static void _myInit()
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
        }




        #region Ausgaben


        /// <summary>
        /// Caption and message both go through _LanguageManagement with _cLanguage, so both fields
        /// must be set before any of these three output helpers runs.
        /// </summary>
        internal static void _ShowError(string _caption, string _Message)
        {
            System.Windows.Forms.MessageBox.Show(_LanguageManagement.getTranslation(_Message, true, _cLanguage, false), _LanguageManagement.getTranslation(_caption, true, _cLanguage, false), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        internal static void _PrintError(string _caption, string _Message)
        {
            _ed.WriteMessage("\n" + _LanguageManagement.getTranslation(_caption, true, _cLanguage, false) + ": " + _LanguageManagement.getTranslation(_Message, true, _cLanguage, false));
        }

        internal static void _ShowAlert(string _caption, string _Message)
        {
            //in very modern AutoCAD Versions
            Application.ShowAlertDialog(_LanguageManagement.getTranslation(_caption, true, _cLanguage, false) + ":\n" + _LanguageManagement.getTranslation(_Message, true, _cLanguage, false));
        }


        public static void ShowUpdateInfo()
        {
            // A non-blank reply from checkUpdate shows the balloon; a blank or whitespace-only
            // reply shows nothing.
            if (SYDEFEN.PrisaLor.Update.checkUpdate(mInitialize._ToolLizenzId, _ToolVersion).Trim() != "")
            {
                Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager _icm = new Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager();
                Autodesk.Internal.InfoCenter.ResultItem _ri = new Autodesk.Internal.InfoCenter.ResultItem();
                _ri.Category = _Company;
                _ri.Title = _ToolName + " - " + "Neue Version verfügbar";
                _ri.Uri = new Uri("http://www.contoso.example/");
                _ri.TooltipText = "Zur Installation klicken";
                _ri.IsFavorite = true;
                _ri.IsNew = true;
                // Clicking the balloon starts loading and running the update with the current tool
                // id, version and version code.
                _ri.ResultClicked += new EventHandler<Autodesk.Internal.InfoCenter.ResultClickEventArgs>(_ri_ResultClicked);
                _icm.PaletteManager.ShowBalloon(_ri);
            }
        }


        private static void _ri_ResultClicked(object sender, Autodesk.Internal.InfoCenter.ResultClickEventArgs e)
        {
            ResultItem result = (ResultItem)sender;
            SYDEFEN.PrisaLor.Update.loadAndExecuteUpdate(mInitialize._ToolLizenzId, _ToolVersion, _ToolName, mInitialize._AutoCADVersion);
        }




        public static void DoLicenseHandling()
        {
            #region herausfinden, ob in AutoCAD eine Lizenz existiert und diese verwenden

            //Lizenzpfad von AutoCAD herausfinden
            RegistryKey _CU = Registry.CurrentUser;
            string _st = "";

            // Reads RegistryProductRootKey by reflection if the host type has that property, and
            // MachineRegistryProductRootKey otherwise.
            if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                _st = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            }
            else
            {
                _st = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            }

            RegistryKey _PP = _CU.OpenSubKey(_st, true);


            // Unless the version is the literal "R##.###", it is rebuilt from the second-to-last
            // segment of the opened key's name: "R18.2" splits into "R18" and "2", the first
            // padded left and the second padded right to three characters, giving "R18.200"; a
            // segment with no dot, such as "R19", gives "R19.000".
            if (mInitialize._AutoCADVersion != "R##.###")
            {
                string[] _aPP = _PP.Name.Split('\\');
                string[] _acadversion = _aPP[_aPP.Length - 2].Split('.');

                mInitialize._AutoCADVersion = _acadversion[0].PadLeft(3, '0') + "." + (_acadversion.Length == 1 ? "000" : _acadversion[1].PadRight(3, '0'));
            }


            //In diesem Pfad liegt die Erwartung, die Lizenz-Datei zu finden
            string _mssp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\";
            // Per-version folder; its part below local application data is split at the
            // backslashes and created one level at a time, and only when the full path does not
            // yet exist.
            string _mycoppath = _mssp + "Contoso\\CivilPLUS_" + mInitialize._AutoCADVersion + "\\";

            //Pfad muss erreichbar sein, ggfs. anlegen.
            string fileName = "mypath.dat";
            string path = _mycoppath.Substring(_mssp.Length);
            Assembly _asm = Assembly.GetExecutingAssembly();

            string[] _paths = path.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

            DirectoryInfo _mydi = new DirectoryInfo(_mssp);

            if (!Directory.Exists(_mycoppath))
            {
                foreach (string _p in _paths)
                {
                    _mydi = _mydi.CreateSubdirectory(_p);
                }
            }

            // Records the assembly location in mypath.dat inside that folder; a failed write is
            // ignored and licensing goes on.
            try
            {
                File.WriteAllText(Path.Combine(_mycoppath, fileName), _asm.Location);
            }
            catch
            {
                //nix
            }


            #endregion

            // A result of -1 skips all checks and leaves _IsLizensiert unchanged.
            _ToolLizenzId = SYDEFEN.PrisaLor.License.getToolId(_ToolName, _AutoCADVersion);
            if (_ToolLizenzId != -1)
            {
                _IsLizensiert = SYDEFEN.PrisaLor.License.checkLicense(_ToolLizenzId, _AutoCADVersion, _ToolName);
                // For a test license, updateLicense runs first and the type is read again, so the
                // reminder appears only if the license is still a test license and was found
                // valid.
                if (SYDEFEN.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    SYDEFEN.PrisaLor.License.updateLicense(_ToolName, _AutoCADVersion);
                    if (SYDEFEN.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && _IsLizensiert)
                    {
                        SYDEFEN.PrisaLor.License.showTestLicenseReminder(_ToolName, _AutoCADVersion);
                    }
                }
                // The interactive license process runs only when no valid license was found, and
                // its result replaces _IsLizensiert.
                if (!_IsLizensiert)
                {
                    _IsLizensiert = SYDEFEN.PrisaLor.License.doLicenseProcess(_ToolName, _AutoCADVersion);
                }
            }
        }

        #endregion
        #endregion
    }
}
