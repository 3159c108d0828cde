/*
 * Holds the settings of the ring-line tool and saves them to, or loads them from, an XML file. The
 * settings are symbol and text colour, two layer names, horizontal and vertical spacing, number
 * per row, symbol size, heading column and row, and two DWG paths. The XmlSerializer writes the
 * public properties and the public lists of identity fields and attribute fields, but not the
 * private file name. The reflection constructor fills the properties from a PropertyInfo-to-value
 * map, so settings can be copied in without naming each one.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using System.Xml.XPath;
using System.Xml;

using AcMgd = Autodesk.AutoCAD.ApplicationServices.Application;


using AcExt = AcObjectExtensions;
using AcExtBDW = AcObjectExtensions._Database;


using System.ServiceModel;

using ElroLor;
using ElroLor.ToolMain;


using System.IO;
using System.Xml.Serialization;

namespace ElroLor.Tools.Ringleitung.ConfigUI
{
    public class Config
    {
        [System.Xml.Serialization.XmlIgnore]
        public const string DwgPropertyName = "RingleitungConfig";

        private string _fileName;

        /// <summary>
        /// Public fields, so the XmlSerializer writes them along with the public properties.
        /// </summary>
        public List<IdentityField> _identityFields;
        public List<string> _attributFields;

        private int _SymbolColor;
        private int _TextColor;

        private string _LayerName;
        private string _LayerNameText;

        private int _AbstandHorizontal;
        private int _AbstandVertical;
        private int _AnzahlInReihe;
        private int _SymbolGröße;
        private int _ÜberschriftSpalte;
        private int _ÜberschriftZeile;

        private string _DWG_Symbole;
        private string _DWG_Attributsatz;

        public int SymbolColor { get { return _SymbolColor; } set { _SymbolColor = value; } }
        public int TextColor { get { return _TextColor; } set { _TextColor = value; } }

        public string LayerName { get { return _LayerName; } set { _LayerName = value; } }
        public string LayerNameText { get { return _LayerNameText; } set { _LayerNameText = value; } }

        public int AbstandHorizontal { get { return _AbstandHorizontal; } set { _AbstandHorizontal = value; } }
        public int AbstandVertical { get { return _AbstandVertical; } set { _AbstandVertical = value; } }
        public int AnzahlInReihe { get { return _AnzahlInReihe; } set { _AnzahlInReihe = value; } }
        public int SymbolGröße { get { return _SymbolGröße; } set { _SymbolGröße = value; } }
        public int ÜberschriftSpalte { get { return _ÜberschriftSpalte; } set { _ÜberschriftSpalte = value; } }
        public int ÜberschriftZeile { get { return _ÜberschriftZeile; } set { _ÜberschriftZeile = value; } }

        public string DWG_Symbole { get { return _DWG_Symbole; } set { _DWG_Symbole = value; } }
        public string DWG_Attributsatz { get { return _DWG_Attributsatz; } set { _DWG_Attributsatz = value; } }

        /// <summary>
        /// The XmlSerializer needs this parameterless constructor to create the instance in
        /// deserialize.
        /// </summary>
        public Config()
        {
        }
        /// <summary>
        /// Each PropertyInfo must be a writable property of Config and its value of a fitting type,
        /// or SetValue throws; e.g. {SymbolColor: 3} sets SymbolColor to 3.
        /// </summary>
        public Config(string _fn, List<IdentityField> _ifs, List<string> _atf, Dictionary<System.Reflection.PropertyInfo, object> _AppProperties)
        {
            _fileName = _fn;
            _identityFields = _ifs;
            _attributFields = _atf;

            foreach (KeyValuePair<System.Reflection.PropertyInfo, object> kvp in _AppProperties)
            {
                kvp.Key.SetValue(this, kvp.Value, null);
            }
        }

        /// <summary>
        /// Writes to the file name given to the constructor; returns true on success, or false
        /// after showing the error.
        /// </summary>
        public bool serialize()
        {
            FileStream fwStream = null;
            bool success = true;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Config));
                // FileMode.Create overwrites an existing file, or creates it if missing.
                fwStream = new FileStream(_fileName, FileMode.Create, FileAccess.Write);
                serializer.Serialize(fwStream, this);
                fwStream.Flush();

            }
            catch (Exception ex)
            {
                String errorString = "Die Konfiguration konnte nicht serialisiert werden. \n";
                errorString += ex.Message;
                MessageBox.Show(errorString);
                success = false;
            }
            finally
            {
                // Closes the stream on both the success and the error path.
                if (fwStream != null)
                {
                    fwStream.Close();
                    fwStream = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Returns null on any error, such as a missing file or invalid XML, after showing a
        /// message, so callers must check for null.
        /// </summary>
        public static Config deserialize(string _fn)
        {
            Config c = null;
            StreamReader sReader = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Config));

                sReader = new StreamReader(_fn);
                // _fileName is private and not in the XML, so it stays null on the returned
                // instance.
                c = (Config)serializer.Deserialize(sReader);
            }
            catch (Exception ex)
            {
                String errorString = "Die Konfiguration konnte nicht deserialisiert werden. \n";
                errorString += ex.Message;
                MessageBox.Show(errorString);
            }
            finally
            {
                if (sReader != null)
                {
                    sReader.Close();
                    sReader = null;
                }
            }

            return c;
        }
    }
}
