/*
 * Provides the base for the tool's command classes, built on mInitialize's shared statics. _myInit
 * refreshes the database, document and editor from the active drawing before a command runs.
 * ShowUpdateInfo asks the update service for news and, on a non-empty answer, shows an InfoCenter
 * balloon whose click starts the update. DoLicenseHandling derives a version string from the
 * host's registry product key and records the assembly location in a per-user data folder. It then
 * looks up the tool's license id and checks, refreshes or acquires a license, leaving the result
 * in _IsLizensiert.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using microsoft = Microsoft.Win32;
using System.IO;

using System.Linq;
using PrisaLor = AcAttributeTools.PrisaLor;

using Autodesk.AutoCAD.ApplicationServices;

namespace acMain {
        /// <summary>
        /// Command classes such as AddAttribute derive from this class to reach _myInit and the
        /// shared static fields.
        /// </summary>
        class acMain:AcAttributeTools.ToolMain.mInitialize {
#region Eigene Variablen
                protected static AcObjectExtensions.StatusDialog.StatusWindow _StatusDialog; // Er muss einmalig sich beenden
#endregion

                /// <summary>
                /// Initialisierungsfunktion, da nicht immer alle Variablen global verfügbar sind
                /// </summary>
                internal static void _myInit() {
                        // schnellere Ausführung - bei gegebener Technik
                        _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
                        // With no active document this is null, and the next line throws a
                        // NullReferenceException.
                        _doc = Application.DocumentManager.MdiActiveDocument;
                        _ed = _doc.Editor;
                }

                /// <summary>
                /// Creates its own InfoCenterManager; the overload below uses one supplied by the
                /// caller instead.
                /// </summary>
                public static void ShowUpdateInfo() {
                        // Any answer that is non-blank after trimming counts as an available
                        // update.
                        if (PrisaLor.Update.checkUpdate(_ToolLizenzId, _ToolVersion).Trim() != "") {
                                Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager _myICM = new Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager();
                                Autodesk.Internal.InfoCenter.ResultItem _ri = new Autodesk.Internal.InfoCenter.ResultItem();
                                #region Erzeugung und Anzeige des Balloontips
                                _ri.Category = _Company;
                                _ri.Title = "AcAttributeTools - Neue Version verfügbar";
                                _ri.Uri = new Uri("http://www.vendor.example/");
                                _ri.TooltipText = "Zur Installation klicken";
                                _ri.IsFavorite = true;
                                _ri.IsNew = true;
                                // The click handler is attached before the balloon appears, so a
                                // click at any time starts the update.
                                _ri.ResultClicked += new EventHandler<Autodesk.Internal.InfoCenter.ResultClickEventArgs>(_ri_ResultClicked);
                                _myICM.PaletteManager.ShowBalloon(_ri);
                                #endregion
                        }
                }
                /// <summary>
                /// Takes the manager as object and casts it, so passing any other type throws
                /// InvalidCastException.
                /// </summary>
                public static void ShowUpdateInfo(object _ICM) {
                        // Nun mit object
                        if (PrisaLor.Update.checkUpdate(_ToolLizenzId, _ToolVersion).Trim() != "") {
                                Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager _myICM = (Autodesk.AutoCAD.AcInfoCenterConn.InfoCenterManager)_ICM;
                                Autodesk.Internal.InfoCenter.ResultItem _ri = new Autodesk.Internal.InfoCenter.ResultItem();
                                #region Erzeugung und Anzeige des Balloontips
                                _ri.Category = _Company;
                                _ri.Title = "AcAttributeTools - Neue Version verfügbar";
                                _ri.Uri = new Uri("http://www.vendor.example/");
                                _ri.TooltipText = "Zur Installation klicken";
                                _ri.IsFavorite = true;
                                _ri.IsNew = true;
                                _ri.ResultClicked += new EventHandler<Autodesk.Internal.InfoCenter.ResultClickEventArgs>(_ri_ResultClicked);
                                _myICM.PaletteManager.ShowBalloon(_ri);
                                #endregion
                        }
                }



                /// <summary>
                /// Starts the update download and run with the current tool id, version, tool name
                /// and AutoCAD version.
                /// </summary>
                private static void _ri_ResultClicked(object sender, Autodesk.Internal.InfoCenter.ResultClickEventArgs e) {
                        Autodesk.Internal.InfoCenter.ResultItem _ri = (Autodesk.Internal.InfoCenter.ResultItem)sender;

                        PrisaLor.Update.loadAndExecuteUpdate(_ToolLizenzId, _ToolVersion,
                                _ToolName, _AutoCADVersion
                                );
                }

                /// <summary>
                /// Bestimmt die Registry-Variablen für die Lizenzierung. Wird im Mainprogramm aufgerufen wenn der UserData-Pfad benötigt wird.
                /// </summary>
                public static void DoLicenseHandling() {
                        // The product key is opened under the current user's registry hive.
                        microsoft.RegistryKey _HKCU = microsoft.Registry.CurrentUser;
                        string _productRootKeysubKey = "";
                        // Looks up the property by name through reflection, using
                        // RegistryProductRootKey when the host type exposes it and
                        // MachineRegistryProductRootKey otherwise.
                        if (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null) {
                                _productRootKeysubKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
                        }
                        else {
                                _productRootKeysubKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
                        }
                        microsoft.RegistryKey _ProductRoot = _HKCU.OpenSubKey(_productRootKeysubKey, true);
                        // The version is rebuilt from the registry key unless it holds the literal
                        // "R##.###".
                        if (_AutoCADVersion != "R##.###") {
                                // A case-insensitive test on the key name picks the host-specific
                                // separator used below.
                                bool _IsBricsCAD = (_ProductRoot.Name).ToUpper().Contains("BRICSCAD");
                                char[] _trennzeichen = { '.' };
                                if (_IsBricsCAD) {
                                        _trennzeichen = new char[] { 'x' };
                                }
                                // The version sits in the second-to-last path segment; for a key
                                // ending "...\R18.1\X" the segment is "R18.1", which the dot
                                // splits into "R18" and "1".
                                string[] _t = _ProductRoot.Name.Split('\\');
                                string[] _t2 = _t[_t.Length - 2].Split(_trennzeichen);


                                string _R18_xxx;

                                if (!_IsBricsCAD) {
                                        // Pads to three characters each side: "R18" and "1" give
                                        // "R18.100", and a segment with no dot gives a ".000"
                                        // suffix.
                                        _R18_xxx = _t2[0].PadLeft(3, '0') + '.' + (_t2.Length == 1 ? "000" : _t2[1].PadRight(3, '0'));
                                }
                                else {
                                        // For the other host only the part before the first 'x' is
                                        // kept, so a segment "A12xB" gives "A12.000".
                                        _R18_xxx = _t2[0].PadLeft(3, '0') + ".000";
                                }
                                _AutoCADVersion = _R18_xxx;
                        }

                        #region Einrichten der LocalApplicationData-Registry-Einträge
                        // The per-user local application data folder, ending in a backslash.
                        string _LocalApplicationDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)+"\\";
                        // The folder name combines tool name and version, so each host version
                        // gets its own folder.
                        string _reg_path = _LocalApplicationDataFolder + "Vendor\\" + _ToolName + "_" + _AutoCADVersion + "\\";
                        string _reg_lizenzinfodatafile = "mypath.dat";
                        // Strips the base folder to leave only the relative part, "Vendor\" plus
                        // the tool folder.
                        string _reg_subfolders = _reg_path.Substring(_LocalApplicationDataFolder.Length);

                        System.Reflection.Assembly _Executing_Assembly = System.Reflection.Assembly.GetExecutingAssembly();

                        // RemoveEmptyEntries drops the empty piece produced by the trailing
                        // backslash.
                        string[] _dirs = _reg_subfolders.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                        System.IO.DirectoryInfo _d = new System.IO.DirectoryInfo(_LocalApplicationDataFolder);
                        // Creates the folders one level at a time below the base folder; existing
                        // levels are reused.
                        if (!System.IO.Directory.Exists(_reg_path)) {
                                foreach (string _s in _dirs) {
                                        _d = _d.CreateSubdirectory(_s);
                                }
                        }

                        try {
                                // Records the assembly's location in the data file; write failures
                                // are ignored and licensing continues.
                                System.IO.File.WriteAllText(_reg_path + _reg_lizenzinfodatafile, _Executing_Assembly.Location);
                        }
                        catch {
                        }

                        #endregion

                        // Lizenz-Id aus Webservice holen
                        _ToolLizenzId = PrisaLor.License.getToolId(_ToolName, _AutoCADVersion);
                        // Wenn wir eine Lizenz-Id haben prüfen ob es Lizenzinformationen gibt
                        if (_ToolLizenzId != -1) {
                                // um weiter das Programm zu nutzen müssen wir eine gültige oder aktualisierte Lizenz haben
                                // Wird eine Lizenz gefunden, dann wir die Nutzung dieser Lizenz eingetragen
                                _IsLizensiert = PrisaLor.License.checkLicense(_ToolLizenzId, _AutoCADVersion, _ToolName);
                                // License prüfen&ggf verlängern. 
                                // Wenn es eine aktualisierte Lizenz gibt, dann holen sie diese ab und installieren sie lokal (und sie ist trotzdem ungültig,
                                // da sie im webservice belegt ist falls sie auf zwei maschinen installieren....probiert haben)

                                if (PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE") {
                                        // Bisherige Lizenz freigeben
                                        PrisaLor.License.updateLicense(_ToolName, _AutoCADVersion);

                                        // Prüfen ob die Lizenz aufgefrischt wurde
                                        if (PrisaLor.LicenseInfo.licenseType.ToUpper() == "TESTLICENSE" && _IsLizensiert) {
                                                // das heisst es gab keine aktuellere Lizenz, trotzdem handelt es sich noch um eine demolizenz
                                                PrisaLor.License.showTestLicenseReminder(_ToolName, _AutoCADVersion);
                                        }
                                }

                                // Wenn es noch keine gültige Lizenz gibt, dann muss der Nutzer eine an diesen Rechner gebundene Lizenz aufspielen...
                                if (!_IsLizensiert) {
                                        // Reached when a tool id exists but no valid license
                                        // remains after the check and the test-license refresh;
                                        // the interactive process's result becomes the license
                                        // state.
                                        _IsLizensiert = PrisaLor.License.doLicenseProcess(_ToolName, _AutoCADVersion);
                                }
                        }
                }
        }
}
