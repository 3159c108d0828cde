/*
 * Stores two string lists, SearchInAttributes and SearchTextOnLayers, as XML through
 * Interop.Serialize and Interop.Deserialize; this class only holds and persists them. SelectDaten
 * chooses the file from the SR_LastConfigFile setting, a yes/no prompt and an open-file dialog,
 * falling back to PELVAVEL_SearchReplace_config.xml beside the executing assembly. When a file is
 * missing, Load writes an empty default and returns null. A caller must stop on null, and the
 * command is run again after the file is edited.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    public class SearchReplaceConfig
    {
        /// <summary>
        /// Holds only the file name. StandardConfigFullName puts it after the assembly folder,
        /// which already ends in a backslash.
        /// </summary>
        private const string _FileName = "PELVAVEL_SearchReplace_config.xml";

        private string _CurrentFileName;
        private List<string> _SearchInAttributes;
        private List<string> _SearchTextOnLayers;

        private static ElroLor.Properties.Settings _Settings;

        #region Properties
        internal string CurrentFileName
        {
            get { return _CurrentFileName; }
            set { _CurrentFileName = value; }
        }

        public static string StandardConfigFullName
        {
            get { return GetAssemblyPath() + _FileName; }
        }

        public List<string> SearchInAttributes
        {
            get { return _SearchInAttributes; }
            set { _SearchInAttributes = value; }
        }

        public List<string> SearchTextOnLayers
        {
            get { return _SearchTextOnLayers; }
            set { _SearchTextOnLayers = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves both lists and CurrentFileName null. Load fills in CurrentFileName after
        /// deserializing, so Save needs an instance from Load or from one of the other
        /// constructors.
        /// </summary>
        public SearchReplaceConfig()
        {
        }

        /// <summary>
        /// Writing happens during construction, so building an object with either of these two
        /// constructors writes a file at once.
        /// </summary>
        public SearchReplaceConfig(bool _CreateStandard)
        {
            InitializeNew(true, StandardConfigFullName);
        }

        public SearchReplaceConfig(bool _CreateStandard, string _CurrentFileName)
        {
            InitializeNew(true, _CurrentFileName);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Both lists are created empty, so a freshly written default file has no entries and
        /// searches nothing.
        /// </summary>
        private void InitializeNew(bool _CreateStandard, string _cFileName)
        {
            _CurrentFileName = _cFileName;
            _SearchInAttributes = new List<string>();
            _SearchTextOnLayers = new List<string>();

            // Writes to the path just stored, so a later Save goes to the same file.
            Interop.Serialize.ToXMLfile(this, _CurrentFileName);
        }

        public void Save()
        {
            SaveAs(CurrentFileName);
        }

        public void SaveAs(string _SaveAsFileName)
        {
            Interop.Serialize.ToXMLfile(this, _SaveAsFileName);
        }

        public static SearchReplaceConfig Load()
        {
            return Load(StandardConfigFullName);
        }

        /// <summary>
        /// Errors while reading an existing file propagate; SelectDaten turns them into alerts.
        /// </summary>
        public static SearchReplaceConfig Load(string _cFileName)
        {
            if (File.Exists(_cFileName))
            {
                SearchReplaceConfig _result = (SearchReplaceConfig)Interop.Deserialize.FromXMLfile(typeof(SearchReplaceConfig), _cFileName);
                // Set after deserializing so that Save writes back to the file the object came
                // from.
                _result.CurrentFileName = _cFileName;
                return _result;
            }
            else
            {
                // The empty default is written, yet null is returned, because the alert tells the
                // user to edit the file and rerun the command.
                SearchReplaceConfig _result = new SearchReplaceConfig(true, _cFileName);

                acApp.ShowAlertDialog("Die Konfiguration wurde nicht gefunden!\n\nDie Konfiguration wurde unter Verwendung von Standardwerten erzeugt:\n" + _cFileName + "\n\nPassen Sie Konfiguration an, und starten den Befehl erneut!");

                return null;
            }
        }

        /// <summary>
        /// Handles three cases from SR_LastConfigFile. An existing remembered file is offered for
        /// reuse, a remembered but missing file is recreated and returned, and an empty setting
        /// switches to the standard path. Null means the user cancelled, loading failed, or Load
        /// has just written a default.
        /// </summary>
        public static SearchReplaceConfig SelectDaten(Editor _ed)
        {
            SearchReplaceConfig _result = null;
            _Settings = ElroLor.Properties.Settings.Default;
            string _fileName;

            if (_Settings.SR_LastConfigFile != "" && File.Exists(_Settings.SR_LastConfigFile) == true)
            {
                
                _ed.WriteMessage("\n" + _Settings.SR_LastConfigFile);
                // The remembered path is printed first so the user sees which file the question
                // refers to.
                PromptResult _pr = _ed.dtGetYesNo("\nConfig-Datei erneut verwenden?", true);
                if (_pr.Status != PromptStatus.OK)
                    return null;

                // Only the exact answer "Ja" reuses the file; anything else opens the dialog at
                // the remembered file.
                if (_pr.StringResult != "Ja")
                {
                    _fileName = StandardDialogs.dtOpenFileDialog(Assembly.GetExecutingAssembly(), StandardFileExtensions.XMLDatei, _Settings.SR_LastConfigFile);
                    // No choice, or a file that does not exist, ends with null and leaves the
                    // setting as it was.
                    if (_fileName == "" || (_fileName != "" && File.Exists(_fileName) == false))
                        return null;
                    else
                    {
                        // Stored and saved before loading, so the pick is remembered even if
                        // loading then fails.
                        _Settings.SR_LastConfigFile = _fileName;
                        _Settings.Save();
                    }
                }

                // Both catch blocks show the error message with the file path and leave _result
                // null.
                try
                {
                    _result = SearchReplaceConfig.Load(_Settings.SR_LastConfigFile);
                }
                catch (Autodesk.AutoCAD.Runtime.Exception AcEx)
                {
                    acApp.ShowAlertDialog("Fehler (" + AcEx.Message + ") beim Laden der Konfiguration!\n\n" + _Settings.SR_LastConfigFile + "\n\nBitte prüfen Sie die Datei und starten den Befehl erneut!");
                }
                catch (System.Exception ex)
                {
                    acApp.ShowAlertDialog("Fehler (" + ex.Message + ") beim Laden der Konfiguration!\n\n" + _Settings.SR_LastConfigFile + "\n\nBitte prüfen Sie die Datei und starten den Befehl erneut!");
                }

                if (_result == null)
                    return null;
            }
            else if (_Settings.SR_LastConfigFile != "" && File.Exists(_Settings.SR_LastConfigFile) == false)
            {
                // The remembered file has gone: a default is written there and returned directly,
                // with both lists empty.
                _result = new SearchReplaceConfig(true, _Settings.SR_LastConfigFile);
            }
            else
            {
                // The standard path is saved before Load, so the next call takes the first branch
                // once that file exists.
                _Settings.SR_LastConfigFile = StandardConfigFullName;
                _Settings.Save();

                _result = SearchReplaceConfig.Load();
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

            // D:\Cad becomes D:\Cad\, while a root such as D:\ is kept, so the file name can be
            // appended directly.
            if (!fi.DirectoryName.EndsWith("\\"))
                return fi.DirectoryName + "\\";
            else
                return fi.DirectoryName;
        }

        #endregion 
    }
}
