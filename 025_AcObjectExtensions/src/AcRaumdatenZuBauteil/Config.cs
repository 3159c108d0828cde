/*
 * Holds the tool's settings as an XML-serialized object: layer names, the RST block name, mappings
 * from RST attributes to component attributes, a colour palette and text-to-colour assignments.
 * ReadConfig deserializes a file and remembers its path, WriteXML serializes the object back to
 * that path, and changeConfigFile redirects later writes. GetFarbeByValue resolves a text to a
 * colour in two steps: first from text to colour name through Farbzuweisungen, then from name to
 * ARGB through Farben. The item classes keep parameterless constructors so XmlSerializer can
 * rebuild them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace AcRaumdatenZuBauteil
{
    /// <summary>
    /// Attributzuordnung für RST_To_Bauteil. Von RST-Attribut Nach Bauteil Attribut.
    /// </summary>
    [Serializable()]
    public class Attributzuordnung
    {
        private string _VonAttribut = "VONRSTATTRIBUT";
        public string VonAttribut
        {
            get { return _VonAttribut; }
            set { _VonAttribut = value; }
        }

        private string _NachAttribute = "NACHBAUTEILATTRIBUT";
        public string NachAttribute
        {
            get { return _NachAttribute; }
            set { _NachAttribute = value; }
        }

        public Attributzuordnung()
        { }
        public Attributzuordnung(string _Von, string _Nach)
        {
            _VonAttribut = _Von;
            _NachAttribute = _Nach;
        }
    }

    /// <summary>
    /// Farbe für Farbzuweisungen
    /// </summary>
    [Serializable()]
    public class Farbe
    {
        private int _aRGB;

        public int ARGB
        {
            get { return _aRGB; }
            set { _aRGB = value; }
        }
        private string _name = "";

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Farbe()
        { }
        public Farbe(string _n)
        {
            _name = _n;
        }

        /// <summary>
        /// Returns the first palette entry whose name matches exactly, case included. It returns
        /// null when nothing matches or the list is empty.
        /// </summary>
        public static Farbe findFarbe(string _n, List<Farbe> _fs)
        {
            foreach (Farbe _f in _fs)
            {
                if (_f.Name == _n) return _f;
            }
            return null;
        }
    }

    /// <summary>
    /// Farbzuweisung
    /// </summary>
    [Serializable()]
    public class Farbzuweisung
    {
        private string _text = "";
        public string Text 
        {
            get { return _text; }
            set { _text = value; }
        }

        private string _colorName = "";
        public string ColorName
        {
            get { return _colorName; }
            set { _colorName = value; }
        }

        public Farbzuweisung()
        {}
        public Farbzuweisung(string _t, string _cn)
        {
            _text = _t;
            _colorName = _cn;
        }
    }


    /// <summary>
    /// AppConfig für RaumdatenZuBauteil
    /// </summary>
    [Serializable()]
    public class Config
    {
        private string _SchraffurLayer = "Layer_Schraffur";

        public string SchraffurLayer
        {
            get { return _SchraffurLayer; }
            set { _SchraffurLayer = value; }
        }

        private string _LayerPolygon = "Layer_Raumpolygon";

        public string LayerPolygon
        {
            get { return _LayerPolygon; }
            set { _LayerPolygon = value; }
        }

        private string _LayerRSTVerbindung = "Layer_RSTVerindung";

        public string LayerRSTVerbindung
        {
            get { return _LayerRSTVerbindung; }
            set { _LayerRSTVerbindung = value; }
        }

        private string _RSTName = "RST";

        public string RSTName
        {
            get { return _RSTName; }
            set { _RSTName = value; }
        }

        /// <summary>
        /// This is the target path for WriteXML. It has no public property, so XmlSerializer
        /// neither writes nor reads it, and ReadConfig must set it after deserializing. It stays
        /// null after the parameterless constructor.
        /// </summary>
        private string _FileName;

        /// <summary>
        /// Zuordnungen von RST-Attributen zu Bauteil-Attributen
        /// </summary>
        private List<Attributzuordnung> _RSTAttributzuordnung = new List<Attributzuordnung>();
        public List<Attributzuordnung> RSTAttributzuordnung
        {
            get { return _RSTAttributzuordnung; }
            set { _RSTAttributzuordnung = value; }
        }

        private string _LayerRasterPolygone = "Layer_RasterPolygon";

        public string LayerRasterPolygone
        {
            get { return _LayerRasterPolygone; }
            set { _LayerRasterPolygone = value; }
        }
        private string _LayerRasterBezeichnung = "Layer_RasterText";

        public string LayerRasterBezeichnung
        {
            get { return _LayerRasterBezeichnung; }
            set { _LayerRasterBezeichnung = value; }
        }

        private string _RasterTargetAttribut = "TARGETATTRIBUT";

        public string RasterTargetAttribut
        {
            get { return _RasterTargetAttribut; }
            set { _RasterTargetAttribut = value; }
        }

        /// <summary>
        /// Liste aller Farben
        /// </summary>
        private List<Farbe> _farben = new List<Farbe>();
        public List<Farbe> Farben
        {
            get { return _farben; }
            set { _farben = value; }
        }

        private string _farbenAttribut = "";
        public string FarbenAttribut
        {
            get { return _farbenAttribut; }
            set { _farbenAttribut = value; }
        }
        private List<Farbzuweisung> _Farbzuweisungen = new List<Farbzuweisung>();

        public List<Farbzuweisung> Farbzuweisungen
        {
            get { return _Farbzuweisungen; }
            set { _Farbzuweisungen = value; }
        }


        /// <summary>
        /// XmlSerializer uses this constructor; it leaves _FileName unset.
        /// </summary>
        public Config()
        { }
        public Config(string _XMLFileName)
        {
            _FileName = _XMLFileName;
        }


        #region Methods
        /// <summary>
        /// Rückgabe der Farbe die für den Wert _Value in diesem Config verfügbar ist
        /// </summary>
        /// <param name="_Value">The Value</param>
        /// <returns>ARGB-Wert der Farbe, int.MaxValue wenn keine gefunden</returns>
        public int GetFarbeByValue(string _Value)
        {
            // int.MaxValue means "no colour". It is returned when no assignment text matches, or
            // when the assigned name is not found in Farben.
            int _ret = int.MaxValue;
            string _colName = "";

            // The comparison ignores case and scans the whole list, so the last matching
            // assignment wins; _Value must not be null. Example: with assignments ("Büro","Blau")
            // and ("BÜRO","Rot"), the value "büro" yields "Rot".
            foreach (Farbzuweisung _fz in Farbzuweisungen) if (_fz.Text.ToUpper() == _Value.ToUpper()) _colName = _fz.ColorName;
            // Colour names are compared case-sensitively, and a later Farbe with the same name
            // overrides an earlier one.
            if (_colName != "")
                foreach (Farbe _f in Farben) if (_f.Name == _colName)
                    _ret = _f.ARGB;

            return _ret;
        }

        public static Config ReadConfig(string _XMLfilename)
        {
            //Prüfen, ob Datei überhaupt vorhanden ist
            if (File.Exists(_XMLfilename))
            {

                // This is reached only if the file exists.
                StreamReader sr = new StreamReader(_XMLfilename);
                XmlSerializer xs = new XmlSerializer(typeof(Config));

                Config _r = (Config)xs.Deserialize(sr);
                // The path is not part of the XML, so it is restored here. A later WriteXML then
                // overwrites the file the settings came from.
                _r._FileName = _XMLfilename;
                sr.Close();

                return _r;
            }
            else
            {
                // A missing file yields null rather than an exception, so callers must check the
                // result before use.
                return null;
            }
        }

        public void changeConfigFile(string _newFileName)
        {
            _FileName = _newFileName;
        }

        public void WriteXML()
        {
            XmlSerializer xs = new XmlSerializer(typeof(Config));
            // Writes to _FileName, which must first be set by the string constructor, ReadConfig
            // or changeConfigFile; an existing file is overwritten.
            StreamWriter sw = new StreamWriter(_FileName);
            xs.Serialize(sw, this);
            sw.Close();
        }
        #endregion Methods
    }
}
