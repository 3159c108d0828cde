/*
 * Gives the commands a shared setup and runs the license handling. _myInit stores the working
 * database, the active document and its editor in the static fields inherited from mInitialize,
 * which the command methods then use. DoLicenseHandling finds the host's registry root key by
 * reflection and derives a padded version string from the key path, unless the version already
 * equals a fixed pattern. It then writes the assembly location to a file in a per-tool folder
 * under local application data. Finally it asks the license classes for a tool id and a license
 * check and, when needed, a test-license update or the full license process.
 */
using System;
using TD = Teigha.DatabaseServices;
using TG = Teigha.Geometry;
using Teigha.Runtime;
using AC = Bricscad;


namespace acMain
{
    class acMain : AcAttributeTools.ToolMain.mInitialize
    {
        #region LIZENZVERWALTUNG

        // Lizenzprüfung
        protected static AcObjectExtensions.StatusDialog.StatusWindow _StatusDialog = null;

        /// <summary>
        /// A document must be open, since _doc.Editor is read without a null check.
        /// </summary>
        internal static void _myInit()
        {
            _db = TD.HostApplicationServices.WorkingDatabase;
            _doc = AC.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
        }


        /// <summary>
        /// Hinweis: Die Methode prüft bei einem TestLizenzmodus, den Zeitpunkt der letzten Lizenzanfrage und bestimmt ggf. eine erneute Anfrage an den Server
        /// </summary>
        public static void DoLicenseHandling()
        {




            // Problem - Registry - Parameter unterschiedlich bei BricsCAD und AutoCAD
            //-------------------------------------------------------------------------
            Microsoft.Win32.RegistryKey localKey = Microsoft.Win32.Registry.CurrentUser;
            string HostAppRegName = "";
            // GetProperty returns null when RegistryProductRootKey does not exist on the host
            // services object, and MachineRegistryProductRootKey is then read instead.
            if (Teigha.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                HostAppRegName = Teigha.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(Teigha.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            else
            {
                HostAppRegName = Teigha.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Teigha.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }

            // The relative key path is opened under HKEY_CURRENT_USER with write access.
            Microsoft.Win32.RegistryKey rKey = localKey.OpenSubKey(
                HostAppRegName, true
            );
            // EndOf - Problem - Registry - Parameter unterschiedlich bei BricsCAD und AutoCAD
            //-------------------------------------------------------------------------
            //
            //
            if( AcAttributeTools.ToolMain.mInitialize._AutoCADVersion != "R##.###")
            {   
                // Versionsnummer im Format Vxx.xxx
                //--------------------------------------------------------
                bool IsBricsCad = rKey.Name.ToUpper().Contains("BRICSCAD");
                char[] cToSplit = new char[] { '.' };
                if (IsBricsCad)
                {
                    cToSplit = new char[] { 'x' };

                }
                string[] _split = rKey.Name.Split(new char[] { '\\' });
                // The second-to-last path segment carries the version. Example: segment "12.5"
                // splits on '.' into 12 and 5, giving "012.500"; "12" alone gives "012.000"; on
                // the BricsCAD path "21x64" splits on 'x' and gives "021.000", whose minor part is
                // always zeros.
                string[] _split2 = _split[_split.Length - 2].Split(cToSplit);
                string tmpStr = (IsBricsCad ? _split2[0].PadLeft(3, '0') + ".000" : _split2[0].PadLeft(3, '0') + "." + (_split2.Length == 1 ? "000" : _split2[1].PadRight(3, '0')));
                AcAttributeTools.ToolMain.mInitialize._AutoCADVersion = tmpStr;
                // EndOf - Versionsnummer im Format Vxx.xxx
                //--------------------------------------------------------
            }
                //
                // Path Refernez LocalApplikationDAta
                //--------------------------------------------------------
                string LocalAppPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";
                // Root
                  string strGenToolPath = LocalAppPath + @"NWT\" + AcAttributeTools.ToolMain.mInitialize._ToolName + "_" + AcAttributeTools.ToolMain.mInitialize._AutoCADVersion + @"\";
                  // Datei zu den Dlls wo ggf. noch Bilder .. liegen
                  string FileName = "mypath.dat";

                  // Only the part below LocalAppData is created, one segment at a time;
                  // CreateSubdirectory returns the existing directory for segments already
                  // present.
                  string cadSpeceficPat = strGenToolPath.Substring(LocalAppPath.Length);
                  System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                  string[] pathParts = cadSpeceficPat.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);

                  System.IO.DirectoryInfo CurrentDirectoryPath = new System.IO.DirectoryInfo(LocalAppPath);

                  if (!System.IO.Directory.Exists(strGenToolPath))
                  {
                      foreach (String _path in pathParts)
                      {
                          CurrentDirectoryPath = CurrentDirectoryPath.CreateSubdirectory(_path);
                      }
                  }

                  try
                  {
                      // Records where this assembly was loaded from; any write error is ignored,
                      // so licensing still proceeds.
                      System.IO.File.WriteAllText(strGenToolPath + FileName, myAssembly.Location);
                  }
                  catch
                  { }
                  // EndOf - Path Refernez LocalApplikationDAta
                  //--------------------------------------------------------


            // Lizenz holen
            //--------------------------------------------------------

            AcAttributeTools.ToolMain.mInitialize._ToolLizenzId   = AcAttributeTools.PrisaLor.License.getToolId(AcAttributeTools.ToolMain.mInitialize._ToolName, AcAttributeTools.ToolMain.mInitialize._AutoCADVersion);


            if (AcAttributeTools.ToolMain.mInitialize._ToolLizenzId != -1)
            {
                // Prüfung, ob bereits eine Lizenz für den Arbeitsplatz vorliegt    
                AcAttributeTools.ToolMain.mInitialize._IsLizensiert = AcAttributeTools.PrisaLor.License.checkLicense(AcAttributeTools.ToolMain.mInitialize._ToolLizenzId, AcAttributeTools.ToolMain.mInitialize._AutoCADVersion, _ToolName);

                // Testlizenz
                if (AcAttributeTools.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE")
                {
                    // Prüfung, wenn noch keine Internetprüfung stattgefunden hat, wird hier nichts bewirkt
                    AcAttributeTools.PrisaLor.License.updateLicense(AcAttributeTools.ToolMain.mInitialize._ToolName, AcAttributeTools.ToolMain.mInitialize._AutoCADVersion);

                    if ((AcAttributeTools.PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE") && (AcAttributeTools.ToolMain.mInitialize._IsLizensiert == true))
                        AcAttributeTools.PrisaLor.License.showTestLicenseReminder(AcAttributeTools.ToolMain.mInitialize._ToolName, AcAttributeTools.ToolMain.mInitialize._AutoCADVersion);
                }

                // Only an unlicensed seat starts the license process, and its result becomes the
                // new license state.
                if (!AcAttributeTools.ToolMain.mInitialize._IsLizensiert)
                {
                    // ggf. Lizenzprozess anstoßen 
                    AcAttributeTools.ToolMain.mInitialize._IsLizensiert = AcAttributeTools.PrisaLor.License.doLicenseProcess(AcAttributeTools.ToolMain.mInitialize._ToolName, AcAttributeTools.ToolMain.mInitialize._AutoCADVersion);
                }
            }
        }

        #endregion LIZENZVERWALTUNG

    }
}
