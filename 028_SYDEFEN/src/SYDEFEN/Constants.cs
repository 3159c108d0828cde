/*
 * Keeps the plug-in's settings in static fields of Constants and stores them as XML files in a
 * per-user folder, with ConfigStore as the serializable snapshot. LoadConfig reads defaults.dat
 * for the name of the last-used configuration and then deserializes "<name>.xml" into the statics
 * through AttachConfig. On first run, when defaults.dat is absent, built-in values are attached
 * and SaveConfig writes both files. SaveConfig copies the statics back into a ConfigStore, writes
 * "<configName>.xml", then records configName in defaults.dat.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;

namespace SYDEFEN
{
  //Jedwede Änderung hier muss bei Internal_GlobalVars.cs ATTACHVALUES= einmal nachgepflegt werden!
 

    public class ConfigStore
    {
        /// <summary>
        /// Configuration name without folder or extension; AttachConfig copies it into configName,
        /// which SaveConfig turns into "&lt;name&gt;.xml" and writes to defaults.dat.
        /// </summary>
        public string filename;
        /// <summary>
        /// Colour index held as int; AttachConfig casts it to short for EntityHighlightColor.
        /// </summary>
        public int highlightColor;
        public int textColor;
        public double width;
        public double size;
        public int ColorMaskWidth;
        public string RibbonTabName;
        public string RibbonGroupName;
        public int MengenNachkommastellen;

        public bool askForLinkNewDocuments;
        public bool useElementSelectionFilter;
        public bool UseFaktorTolerance;
        public bool useDifferentLVPositionColors;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object before filling
        /// its public fields.
        /// </summary>
        public ConfigStore() { }

        /// <summary>
        /// Parameter order differs from field order: _ask, _elementFilter and _useColors map to
        /// askForLinkNewDocuments, useElementSelectionFilter and useDifferentLVPositionColors, so
        /// callers must pass the flags in that sequence.
        /// </summary>
        public ConfigStore(string _filename, int _highlightColorIndex, int _textColorIndex, double _width, double _size, bool _ask, bool _elementFilter, bool _useColors, int _ColorMaskWidth, string _RibbonTabName, string _RibbonGroupName, int _MengenNachkommastellen, bool _UseFaktorTolerance)
        {
            filename = _filename;
            highlightColor = _highlightColorIndex;
            textColor = _textColorIndex;
            width = _width;
            size = _size;
            askForLinkNewDocuments = _ask;
            useElementSelectionFilter = _elementFilter;
            useDifferentLVPositionColors = _useColors;
            ColorMaskWidth = _ColorMaskWidth;
            RibbonTabName = _RibbonTabName;
            RibbonGroupName = _RibbonGroupName;
            MengenNachkommastellen = _MengenNachkommastellen;
            UseFaktorTolerance = _UseFaktorTolerance;
        }
        public ConfigStore(string _filename, Color _highlightColor, Color _textColor, double _width, double _size, bool _ask, bool _elementFilter, bool _useColors, int _ColorMaskWidth, string _RibbonTabName, string _RibbonGroupName, int _MengenNachkommastellen, bool _UseFaktorTolerance)
        {
            filename = _filename;
            // Colors are stored as the nearest colour index, as AttachConfig reads them; Color.White
            // gives 7.
            highlightColor = AcObjectExtensions._Color.dtConvertToAcColor(_highlightColor).ColorIndex;
            textColor = AcObjectExtensions._Color.dtConvertToAcColor(_textColor).ColorIndex;
            width = _width;
            size = _size;
            askForLinkNewDocuments = _ask;
            useElementSelectionFilter = _elementFilter;
            useDifferentLVPositionColors = _useColors;
            ColorMaskWidth = _ColorMaskWidth;
            RibbonTabName = _RibbonTabName;
            RibbonGroupName = _RibbonGroupName;
            MengenNachkommastellen = _MengenNachkommastellen;
            UseFaktorTolerance = _UseFaktorTolerance;
        }
    }


    /// <summary>
    /// Global settings as mutable statics; the initializers apply only until LoadConfig attaches a
    /// configuration, and the fallback in LoadConfig uses other values, e.g. TextSize 12.0 here
    /// versus 1.0 there.
    /// </summary>
    class Constants
    {

        public static short EntityHighlightColor = 1;
        public static short TextHighlightColor = 7;
        public static string EEDsTrennzeichen = "|";
        /// <summary>
        /// Not part of ConfigStore, so SaveConfig never persists it.
        /// </summary>
        public static bool GaebDataSplitted = false;

        public static bool AskForLinkNewDocuments = true;
        public static bool UseElementSelectionFilter = true;
        public static bool UseFaktorTolerance = true;
        public static bool UseDifferentLVPositionColors = false;

        public static double LineWidth = 1;
        public static double TextSize = 12.0;
        public static int ColorMaskWidth = 1;
        public static string RibbonTabName = "civil+plus";
        public static string RibbonGroupName = "AcD";
        
        public static int MengenNachkommastellen=2;

        /// <summary>
        /// Wraps the separator for the string[] overload of String.Split; a new array on each get
        /// picks up any later change to EEDsTrennzeichen.
        /// </summary>
        public static string[] EEDsTrennzeichenAsSplitParam
        {
            get
            {
                return new string[] { EEDsTrennzeichen };
            }
        }
        public const string CustomPropertyName = "CIVLIPLUS-LEISTUNGSVERZEICHNIS";
        public const string RegAppTableName = "CIVILPLUSGEABEXTENSION";
        public const string RegAppCivilPlusTableName = "CIVILPLUS";

        /// <summary>
        /// Name of the active configuration; set by AttachConfig and used by SaveConfig as the XML
        /// file name.
        /// </summary>
        public static string configName = "Default";

        #region ConfigHandling

        public static string CODfilePath
        {
            get
            {
                // The trailing backslash lets callers append a file name directly, e.g.
                // CODfilePath + "defaults.dat".
                string filePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\ZENVEVEX\CIVILPLUS\config\";
                // Checked on every access, so any read or write through this path finds the folder
                // in place, at the cost of a file-system call each time.
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                return filePath;
            }
        }

        /// <summary>
        /// Copies every ConfigStore field into the statics. The short casts are unchecked, so an
        /// index beyond short range wraps, e.g. 70000 becomes 4464.
        /// </summary>
        private static void AttachConfig(ConfigStore _currentConfig)
        {
            configName = _currentConfig.filename;
            EntityHighlightColor = (short) _currentConfig.highlightColor;
            TextHighlightColor = (short) _currentConfig.textColor;
            LineWidth = _currentConfig.width;
            TextSize = _currentConfig.size;
            UseDifferentLVPositionColors = _currentConfig.useDifferentLVPositionColors;
            UseElementSelectionFilter = _currentConfig.useElementSelectionFilter;
            AskForLinkNewDocuments = _currentConfig.askForLinkNewDocuments;
            ColorMaskWidth = _currentConfig.ColorMaskWidth;
            RibbonTabName = _currentConfig.RibbonTabName;
            RibbonGroupName = _currentConfig.RibbonGroupName;
            MengenNachkommastellen = _currentConfig.MengenNachkommastellen;
            UseFaktorTolerance = _currentConfig.UseFaktorTolerance;
        
        }


        /// <summary>
        /// LoadConfig holt sich dabei den letztgenutzten Dateinamen
        /// </summary>
        public static void LoadConfig()
        {
            // defaults.dat holds only the name of the last saved configuration, not the settings
            // themselves.
            if (!File.Exists(CODfilePath + @"defaults.dat"))
            {
                AttachConfig(new ConfigStore("Default", 
                                             7, 
                                             7, 
                                             1.0, 
                                             1.0, 
                                             false, 
                                             false, 
                                             false, 
                                             1, 
                                             "civil+plus", 
                                             "AcD",
                                             2,
                                             false));
                // Writes Default.xml and a defaults.dat containing "Default", so the next
                // LoadConfig takes the else branch.
                SaveConfig();
            }
            else
            {
                // The whole file content is used verbatim as the configuration name, with no
                // trimming.
                String _currentConfigFile = File.ReadAllText(CODfilePath + @"defaults.dat");
                LoadConfig(_currentConfigFile);
            }
        }

        /// <summary>
        /// Takes a configuration name without extension and can switch to another saved
        /// configuration; defaults.dat is left unchanged, since only SaveConfig writes it.
        /// </summary>
        public static void LoadConfig(string currentConfigFile)
        {
            XmlSerializer _formatter = new XmlSerializer(typeof(ConfigStore));
            ConfigStore _currentConfig;

            try
            {
                // Any failure, such as a missing file, bad XML or a read error, falls back to the
                // defaults below. The reader is closed in either case.
                using (StreamReader _reader = new StreamReader(CODfilePath + currentConfigFile + @".xml"))
                    _currentConfig = (ConfigStore)_formatter.Deserialize(_reader);
            }
            catch
            {
                // The fallback is attached but not saved, so configName becomes "Default" and the
                // next SaveConfig writes Default.xml rather than overwriting the file that failed
                // to load.
                _currentConfig = new ConfigStore("Default",
                                      7,
                                      7,
                                      1.0,
                                      1.0,
                                      false,
                                      false,
                                      false,
                                      1,
                                      "civil+plus",
                                      "AcD",
                                      2,
                                      false);
            }
            AttachConfig(_currentConfig);
        }

        public static void SaveConfig()
        {
          
            // Snapshot of the current statics in the constructor's parameter order.
            ConfigStore _currentConfig = new ConfigStore(configName,
                                           (int)EntityHighlightColor,
                                           (int)TextHighlightColor,
                                           LineWidth,
                                           TextSize,
                                           AskForLinkNewDocuments,
                                           UseElementSelectionFilter,
                                           UseDifferentLVPositionColors,
                                           ColorMaskWidth,
                                           RibbonTabName,
                                           RibbonGroupName,
                                           MengenNachkommastellen,
                                           UseFaktorTolerance);

            XmlSerializer _formatter = new XmlSerializer(typeof(ConfigStore));
            // FileMode.Create truncates an existing file of the same name, so saving always
            // replaces the previous XML.
            FileStream _fileStream = new FileStream(CODfilePath + configName +".xml", FileMode.Create);
            _formatter.Serialize(_fileStream, _currentConfig);
            _fileStream.Close();

            // Runs after the XML is written, so defaults.dat names a file that SaveConfig has just
            // produced.
            File.WriteAllText(CODfilePath + @"defaults.dat", configName);
        }


        #endregion



    }
}
