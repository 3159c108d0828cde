using System;
using System.IO;

namespace DWGbasedBlockBibo
{
    //---------------------------------------------------------------
    /// <summary>
    /// Einstellungen der Blockbibliothek, als XML neben der Assembly: Bibliotheksverzeichnis,
    /// Symbolgröße ("16", "24", "32"), Größe der Vorschau und Skalierung ("0" ohne Abfrage, "1" abfragen).
    /// </summary>
    public class ConfigTemplate
    {
        private const String _FileName = "DWGbasedBlockBibo_config.xml";
        private string _CurrentFileName;

        public string DwgPath = "";
        public string ImageSize = "16";
        public string ImagePreviewSize = "256";
        public string InstallPath = "";
        public string Scaling = "0";

        internal string CurrentFileName
        {
            get { return _CurrentFileName; }
            set { _CurrentFileName = value; }
        }

        public static string StandardConfigFullName
        {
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
            //Aufruf Standardinstanz: schreibt die Standarddatei (eine vorhandene wird überschrieben)
            _CurrentFileName = StandardConfigFullName;
            Interop.Serialize.ToXMLfile(this, _CurrentFileName);
        }

        //-----------------------------------------------------------
        public void Save()
        {
            Interop.Serialize.ToXMLfile(this, _CurrentFileName);
        }

        //-----------------------------------------------------------
        /// <summary>
        /// Lädt die Standarddatei. Fehlt sie, wird sie mit Standardwerten erzeugt und null
        /// zurückgegeben (mit _ShowMessage zusammen mit einem Hinweis).
        /// </summary>
        public static ConfigTemplate Load(Boolean _ShowMessage)
        {
            if (File.Exists(StandardConfigFullName))
            {
                ConfigTemplate _cfg = (ConfigTemplate)Interop.Deserialize.FromXMLfile(typeof(ConfigTemplate), StandardConfigFullName);
                _cfg.CurrentFileName = StandardConfigFullName;
                return _cfg;
            }

            //Datei existiert nicht
            new ConfigTemplate(true);
            if (_ShowMessage)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("Die Konfiguration wurde unter Verwendung von Standardwerten erzeugt:" + "\n" + StandardConfigFullName);
            }
            return null;
        }

        //------------------------------------------------------------------------------
        private static string GetAssemblyPath()
        {
            //Gibt das Verzeichnis der Assembly wieder, die gerade ausgeführt wird
            FileInfo _fi = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return _fi.DirectoryName.EndsWith("\\") ? _fi.DirectoryName : _fi.DirectoryName + "\\";
        }
    }
}
