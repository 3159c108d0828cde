/*
 * Keeps a table of Zuordnung rows, each holding UVName, Von and Nach strings, and stores it as XML
 * through Interop.Serialize and Interop.Deserialize. SelectDaten decides which file is used: the
 * path remembered in the SR_LastDatenFile setting after a yes/no prompt, a file picked in an open
 * dialog, or PELVAVEL_SearchReplace_Daten.xml in the executing assembly's folder. When Load finds
 * no file, it writes a default table with one placeholder row, shows an alert and returns null.
 * Callers must therefore stop on null, and the user edits the file and runs the command again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

using frmsExtensions;

using AcObjectExtensions;

using ElroLor;

using Autodesk.AutoCAD;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ElroLor.Tools.SearchReplaceStromKreis
{
    /// <summary>
    /// One table row. Values are kept exactly as set, and Contains later calls ToUpper on UVName
    /// and Von, so a row with either left null throws there.
    /// </summary>
    public class Zuordnung
    {
        private string _UVName;
        private string _Von;
        private string _Nach;

        public string UVName
        {
            get { return _UVName; }
            set { _UVName = value; }
        }

        public string Von
        {
            get { return _Von; }
            set { _Von = value; }
        }

        public string Nach
        {
            get { return _Nach; }
            set { _Nach = value; }
        }

        public Zuordnung()
        { }

        public Zuordnung(string _uv, string _von, string _nach)
        {
            _UVName = _uv;
            _Von = _von;
            _Nach = _nach;
        }
    }

    public class SearchReplaceDaten
    {
        private const string _FileName = "PELVAVEL_SearchReplace_Daten.xml";
        private string _CurrentFileName;
        private List<Zuordnung> _Ersetzungstabelle;

        private static ElroLor.Properties.Settings _Settings;

        #region Properties
        public static string StandardConfigFullName
        {
            // GetAssemblyPath already ends in a backslash, so the file name is appended directly
            // to the assembly folder.
            get { return GetAssemblyPath() + _FileName; }
        }

        internal string CurrentFileName
        {
            get { return _CurrentFileName; }
            set { _CurrentFileName = value; }
        }

        public List<Zuordnung> Ersetzungstabelle
        {
            get { return _Ersetzungstabelle; }
            set { _Ersetzungstabelle = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves the table and CurrentFileName null. Load fills in CurrentFileName after
        /// deserializing, but Save on an instance built here has no path to write to.
        /// </summary>
        public SearchReplaceDaten()
        {
        }

        /// <summary>
        /// Writes a default table to the standard path as part of construction. The next
        /// constructor does the same for a given path, which Load and SelectDaten use when a file
        /// is missing.
        /// </summary>
        public SearchReplaceDaten(bool _CreateStandard)
        {
            InitializeNew(true, StandardConfigFullName);
        }

        public SearchReplaceDaten(bool _CreateStandard, string _CurrentFileName)
        {
            InitializeNew(true, _CurrentFileName);
        }
        #endregion

        #region Methods

        private void InitializeNew(bool _CreateStandard, string _cFileName)
        {
            _CurrentFileName = _cFileName;
            _Ersetzungstabelle = new List<Zuordnung>();

            _Ersetzungstabelle.Add(new Zuordnung("UV-Name", "SuchenNachText", "ErsetzenMitText"));

            Interop.Serialize.ToXMLfile(this, _CurrentFileName);
        }

        public bool Contains(string _uv, string _von)
        {
            // Compares case-insensitively by upper-casing both sides, and both fields must match.
            // For example, ("uv1", "abc") finds a row with UVName "UV1" and Von "ABC", but not one
            // with Von "ABD". A null argument throws.
            return (_Ersetzungstabelle.Where(to => to.UVName.ToUpper() == _uv.ToUpper() && to.Von.ToUpper() == _von.ToUpper()).Count() > 0);
        }

        public void Save()
        {
            SaveAs(CurrentFileName);
        }

        public void SaveAs(string _SaveAsFileName)
        {
            Interop.Serialize.ToXMLfile(this, _SaveAsFileName);
        }

        public static SearchReplaceDaten Load()
        {
            return Load(StandardConfigFullName);
        }

        /// <summary>
        /// Exceptions from reading an existing file pass to the caller. For a missing file, a
        /// default is written but null is returned, because the placeholder row has to be edited
        /// first.
        /// </summary>
        public static SearchReplaceDaten Load(string _cFileName)
        {
            if (File.Exists(_cFileName))
            {
                SearchReplaceDaten _result = (SearchReplaceDaten)Interop.Deserialize.FromXMLfile(typeof(SearchReplaceDaten), _cFileName);
                _result.CurrentFileName = _cFileName;

                return _result;
            }
            else
            {
                SearchReplaceDaten _result = new SearchReplaceDaten(true, _cFileName);

                acApp.ShowAlertDialog("Die Konfiguration wurde nicht gefunden!\n\nDie Konfiguration wurde unter Verwendung von Standardwerten erzeugt:\n" + _cFileName + "\n\nPassen Sie Konfiguration an, und starten den Befehl erneut!");

                return null;
            }
        }

        /// <summary>
        /// Returns null when the user cancels, when loading fails, or when Load has just written a
        /// default at the standard path. For a remembered path whose file is gone, it returns the
        /// fresh default table instead.
        /// </summary>
        public static SearchReplaceDaten SelectDaten(Editor _ed)
        {
            SearchReplaceDaten _result = null;
            _Settings = ElroLor.Properties.Settings.Default;
            string _fileName;

            if (_Settings.SR_LastDatenFile != "" && File.Exists(_Settings.SR_LastDatenFile) == true)
            {
                _ed.WriteMessage("\n" + _Settings.SR_LastDatenFile);
                PromptResult _pr = _ed.dtGetYesNo("\nAustauschlisten-Datei erneut verwenden?", true);
                if (_pr.Status != PromptStatus.OK)
                    return null;

                // Any answer other than the exact string "Ja" opens the file dialog, starting at
                // the remembered file.
                if (_pr.StringResult != "Ja")
                {
                    _fileName = StandardDialogs.dtOpenFileDialog(Assembly.GetExecutingAssembly(), StandardFileExtensions.XMLDatei, _Settings.SR_LastDatenFile);
                    // An empty result or a path that does not exist ends with null and leaves the
                    // setting unchanged.
                    if (_fileName == "" || (_fileName != "" && File.Exists(_fileName) == false))
                        return null;
                    else
                    {
                        // The setting is saved before loading, so the pick is remembered even if
                        // the file then fails to load.
                        _Settings.SR_LastDatenFile = _fileName;
                        _Settings.Save();
                    }
                }

                try
                {
                    _result = SearchReplaceDaten.Load(_Settings.SR_LastDatenFile);
                }
                catch (Autodesk.AutoCAD.Runtime.Exception AcEx)
                {
                    acApp.ShowAlertDialog("Fehler (" + AcEx.Message + ") beim Laden der Konfiguration!\n\n" + _Settings.SR_LastDatenFile + "\n\nBitte prüfen Sie die Datei und starten den Befehl erneut!");
                }
                catch (System.Exception ex)
                {
                    acApp.ShowAlertDialog("Fehler (" + ex.Message + ") beim Laden der Konfiguration!\n\n" + _Settings.SR_LastDatenFile + "\n\nBitte prüfen Sie die Datei und starten den Befehl erneut!");
                }

                if (_result == null)
                    return null;
            }
            else if (_Settings.SR_LastDatenFile != "" && File.Exists(_Settings.SR_LastDatenFile) == false)
            {
                // The remembered file has gone. A default table is written at that path and
                // returned directly, with no alert and no change to the setting.
                _result = new SearchReplaceDaten(true, _Settings.SR_LastDatenFile);
            }
            else
            {
                // No remembered path: the standard path is stored and saved first, then loaded. If
                // that file is missing, Load writes the default, alerts and returns null.
                _Settings.SR_LastDatenFile = StandardConfigFullName;
                _Settings.Save();

                _result = SearchReplaceDaten.Load();
                if (_result == null)
                    return null;
            }
            return _result;
        }

        /// <summary>
        /// Ermittelt den Pfad des ausgeführten Programms und gibt diesen zurück
        /// </summary>
        /// <returns>Verzeichnis des ausgeführten Programms</returns>
        private static String GetAssemblyPath()
        {
            Assembly thisProg = System.Reflection.Assembly.GetExecutingAssembly();
            FileInfo fi = new FileInfo(thisProg.Location);

            // D:\Tools becomes D:\Tools\, while a drive root such as D:\ is kept as it is, so a
            // file name can be appended directly.
            if (!fi.DirectoryName.EndsWith("\\"))
                return fi.DirectoryName + "\\";
            else
                return fi.DirectoryName;
        }

        #endregion 
    }
}
