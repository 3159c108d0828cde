/*
 * Loads and saves a configuration object as XML and lets the AutoCAD user choose which
 * configuration file to use. SelectConfig is the entry point. It reads the last used path from the
 * application settings and asks at the command line whether to reuse it, or opens a file dialog
 * for a new one. It stores the choice back into the settings and then calls Load. Load
 * deserializes an existing file through Interop.Deserialize; if the file is missing, it writes a
 * default instance through the bool constructor and alerts the user. SelectConfig turns every
 * cancel and every failure into a null result, so callers must check for null.
 */
using System;
using System.IO;
//AutoCAD
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
//AcExtensions
using csExtensions;

namespace AcDeleteInvisibleObjects
{
    //---------------------------------------------------------------
    public class ConfigTemplate
    {
        /// <summary>
        /// Holds only the file name; StandardConfigFullName puts the assembly directory in front of
        /// it.
        /// </summary>
        private const String _FileName = "AcDeleteInvisibleObjects_config.xml";
        private string _CurrentFileName;

        /// <summary>
        /// This static field is shared by all calls; SelectConfig assigns it to the default
        /// settings instance before it reads or saves LastConfigFile.
        /// </summary>
        static Properties.Settings _Settings;

        /// <summary>
        /// The property is internal, and XmlSerializer handles only public members, so the path is
        /// never written to the XML; Load sets it again after deserializing.
        /// </summary>
        internal string CurrentFileName
        {
            get { return _CurrentFileName; }
            set { _CurrentFileName = value; }
        }

        public static string StandardConfigFullName
        {
            // GetAssemblyPath always ends with a backslash, so an assembly in C:\Tools gives
            // C:\Tools\AcDeleteInvisibleObjects_config.xml.
            get { return ConfigTemplate.GetAssemblyPath() + _FileName; }
        }

        //-----------------------------------------------------------
        public ConfigTemplate()
        {
            //Aufruf Instanz über Deserialisierung
        }

        //-----------------------------------------------------------
        public ConfigTemplate(Boolean _CreateStandard)
        {
            //Aufruf Standardinstanz
            InitializeNew(true, StandardConfigFullName);
        }

        //-----------------------------------------------------------
        public ConfigTemplate(Boolean _CreateStandard, String _CurrentFileName)
        {
            //Aufruf Standardinstanz
            InitializeNew(true, _CurrentFileName);
        }

        //-----------------------------------------------------------
        private void InitializeNew(Boolean _CreateStandard, String _cFileName)
        {
            _CurrentFileName = _cFileName;
            // Creating an instance through a bool constructor writes the file at once;
            // FileMode.Create inside ToXMLfile overwrites any existing file at that path.
            Interop.Serialize.ToXMLfile(this, _CurrentFileName);
        }

        //-----------------------------------------------------------
        public void Save()
        {
            // Uses the path set by Load or a bool constructor; an instance built by the
            // parameterless constructor needs CurrentFileName set first.
            SaveAs(this.CurrentFileName);
        }

        //-----------------------------------------------------------
        public void SaveAs(String _SaveAsFileName)
        {
            Interop.Serialize.ToXMLfile(this, _SaveAsFileName);
        }

        //-----------------------------------------------------------
        public static ConfigTemplate Load()
        {
            //Defaultnamen laden
            return ConfigTemplate.Load(ConfigTemplate.StandardConfigFullName);
        }

        //-----------------------------------------------------------
        public static ConfigTemplate Load(String _cFileName)
        {
            // An existing file is deserialized. A missing file is replaced by defaults and the
            // method returns null, so the command stops and the user can edit the file before
            // running it again.
            if (File.Exists(_cFileName))
            {
                ConfigTemplate _cfg = (ConfigTemplate)Interop.Deserialize.FromXMLfile(typeof(ConfigTemplate), _cFileName);
                // Records where the instance came from, so Save writes back to the same file.
                _cfg.CurrentFileName = _cFileName;
                return _cfg;
            }
            else
            {
                //Datei existiert nicht
                ConfigTemplate cfgNew = new ConfigTemplate(true);

                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("Die Konfiguration wurde nicht gefunden!" + "\n\n" +
                                                                                 "Die Konfiguration wurde unter Verwendung von Standardwerten erzeugt:" + "\n" +
                                                                                 _cFileName + "\n\n" +
                                                                                 "Passen Sie Konfiguration an, und starten den Befehl erneut!");
                // Null here means defaults were written and the caller should abort.
                return null;
            }
        }



        //-----------------------------------------------------------
        public static ConfigTemplate SelectConfig(Editor _ed)
        {
            //Datei in Config bestimmen und laden
            ConfigTemplate _cfg = null;

            _Settings = Properties.Settings.Default;

            // An empty setting and a file that no longer exists both fall through to the else
            // branch, which resets to the standard file.
            if (_Settings.LastConfigFile != "" && File.Exists(_Settings.LastConfigFile))
            {
                //Datei existiert
                _ed.WriteMessage("\n" + _Settings.LastConfigFile);
                // A cancel or any status other than OK aborts. Any answer other than Ja leads to
                // picking a different file.
                PromptResult pr = AcObjectExtensions._Editor.dtGetYesNo(_ed, "Möchten Sie die zuletzt gewählte Konfiguration erneut verwenden?", true);
                if (pr.Status != PromptStatus.OK) return null;

                //Wollen Sie die letzte verwenden
                //nein
                //   Konfiguration laden
                //   wird nix gewälht => Exit
                //   geladen und existiert => verwenden
                //   geladen, aber existiert nicht => Exit
                //ja
                //   verwenden !
                if (pr.StringResult != "Ja")
                {
                    // The dialog starts at the last file. An empty result or a path that does not
                    // exist aborts without changing the settings.
                    String _NewCfgDatei = frmsExtensions.StandardDialogs.dtOpenFileDialog(System.Reflection.Assembly.GetExecutingAssembly(), frmsExtensions.StandardFileExtensions.XMLDatei, _Settings.LastConfigFile);
                    if (_NewCfgDatei == "" || (_NewCfgDatei != "" && !File.Exists(_NewCfgDatei)))
                    {
                        return null;
                    }
                    // Only a valid new choice is saved, so the next run offers it as the last
                    // configuration.
                    _Settings.LastConfigFile = _NewCfgDatei;
                    _Settings.Save();
                }

                try
                {
                    // Exceptions thrown while reading the file are shown in an alert, AutoCAD ones
                    // and general ones alike, and the method returns null.
                    _cfg = ConfigTemplate.Load(_Settings.LastConfigFile);
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("Fehler (" + ex.Message + ") beim Laden der Konfiguration!" + "\n\n" +
                                                _Settings.LastConfigFile + "\n\n" +
                                                "Bitte prüfen Sie die Datei und starten den Befehl erneut!");
                    return null;
                }
                catch (System.Exception ex)
                {
                    Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("Fehler (" + ex.Message + ") beim Laden der Konfiguration!" + "\n\n" +
                                                _Settings.LastConfigFile + "\n\n" +
                                                "Bitte prüfen Sie die Datei und starten den Befehl erneut!");
                    return null;
                }

                // Load returns null only when the file was missing and defaults were written.
                if (_cfg == null)
                {
                    return null;
                }
            }
            else
            {
                //noch gar keine Datei gewählt oder Datei existiert nicht
                _Settings.LastConfigFile = ConfigTemplate.StandardConfigFullName;
                // Saved before loading, so the next run points at the standard file even if Load
                // only writes defaults.
                _Settings.Save();

                _cfg = ConfigTemplate.Load();
                if (_cfg == null)
                {
                    return null;
                }
            }
            return _cfg;
        }

        //------------------------------------------------------------------------------
        private static string GetAssemblyPath()
        {
            //Gibt das Verzeichnis der Assembly wieder, die gerade ausgeführt wird
            System.Reflection.Assembly _ass = System.Reflection.Assembly.GetExecutingAssembly();
            FileInfo _fi = new FileInfo(_ass.Location);

            // Adds the separator only when it is missing, so C:\Tools becomes C:\Tools\ and a
            // trailing separator is never doubled.
            if (!_fi.DirectoryName.EndsWith("\\"))
            {
                return _fi.DirectoryName + "\\";
            }
            else
            {
                return _fi.DirectoryName;
            }
        }

    }
}
