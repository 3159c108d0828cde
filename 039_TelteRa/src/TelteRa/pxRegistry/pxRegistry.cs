using System.Collections.Generic;

namespace TelteRa.pxRegistry
{
    /// <summary>
    /// Beschreibung eines Layerm
    /// </summary>
    public class PX_RegLayer
    {
        private int _Nummer;
        private int _Color;
        private string _Name;
        private string _Description;

        /// <summary>
        /// Nummer des Layer
        /// </summary>
        public int Nummer
        {
            get { return _Nummer; }
            set { _Nummer = value; }
        }

        /// <summary>
        /// Farbe des Layer
        /// </summary>
        public int Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        /// <summary>
        /// Name des Layer
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Beschreibung des Layer
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PX_RegLayer()
        {
            _Nummer = 0;
            // All constructors that take no colour use this same default value.
            _Color = -14247680;
            _Description = "Leitungslayer 0";
            // Only this constructor gives a name, and it matches number 0 with the "L-01" name
            // rather than "L-00".
            _Name = "L-01";
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PX_RegLayer(int _No)
        {
            _Nummer = _No;
            _Color = -14247680;
            // The format "00" pads to two digits, so 3 gives "Leitungslayer 03" and 12 gives
            // "Leitungslayer 12", while negative numbers keep their sign, as in "-03".
            _Description = "Leitungslayer " + _No.ToString("00"); ;
            // With the number alone the name stays empty, so layers created through
            // GetOrCreateLayerByNummer have no name until SetLayerName is called.
            _Name = "";
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PX_RegLayer(int _No, string _Prefix)
        {
            _Nummer = _No;
            _Color = -14247680;
            _Description = "Leitungslayer " + _No.ToString("00"); ;
            // The name is the prefix plus the two-digit number, so prefix "L-" with number 5 gives
            // "L-05".
            _Name = _Prefix + _No.ToString("00");
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PX_RegLayer(int _No, string _Prefix, int _col)
        {
            _Nummer = _No;
            _Color = _col;
            _Description = "Leitungslayer " + _No.ToString("00"); ;
            _Name = _Prefix + _No.ToString("00");
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PX_RegLayer(int _No, string _Bezeichnung, int _col, string _descr)
        {
            _Nummer = _No;
            _Color = _col;
            _Description = _descr;
            _Name = _Bezeichnung;
        }


    }
    /// <summary>
    /// A plain list does not enforce unique numbers, so AddLayer and Add can put a number in twice,
    /// and lookups then return the first match.
    /// </summary>
    public class PX_RegLayers : System.Collections.Generic.List<PX_RegLayer>
    {

        public PX_RegLayers()
        { }

        /// <summary>
        /// Hinzufügen eines Layers zur Liste
        /// </summary>
        /// <param name="_No">Nummer des Layers</param>
        public void AddLayer(int _No)
        {
            // AddLayer always appends and never checks whether the number already exists.
            Add(new PX_RegLayer(_No));
        }

        /// <summary>
        /// Setzt Name des Layers
        /// Erzeugt den  Layer, wenn noch nicht vorhanden
        /// </summary>
        public void SetLayerName(int _No, string _Name)
        {
            // SetLayerName, SetLayerColor and SetLayerDescription each create the layer with
            // defaults if the number is missing, so calling any of them for an unknown number
            // grows the list.
            PX_RegLayer l = GetOrCreateLayerByNummer(_No);
            l.Name = _Name;
        }
        /// <summary>
        /// Setzt Farbe des Layers
        /// Erzeugt den  Layer, wenn noch nicht vorhanden
        /// </summary>
        public void SetLayerColor(int _No, int _col)
        {
            PX_RegLayer l = GetOrCreateLayerByNummer(_No);
            l.Color = _col;
        }

        /// <summary>
        /// Setzt Beschreibung des Layers
        /// Erzeugt den  Layer, wenn noch nicht vorhanden
        /// </summary>
        public void SetLayerDescription(int _No, string _decr)
        {
            PX_RegLayer l = GetOrCreateLayerByNummer(_No);
            l.Description = _decr;
        }

        /// <summary>
        /// Gibt eine Referenz eines Layers
        /// Erzeugt den  Layer, (mit Standardwerten) wenn noch nicht vorhanden 
        /// </summary>
        /// <param name="_No">Nummer des Layers</param>
        public PX_RegLayer GetOrCreateLayerByNummer(int _No)
        {
            // This is a linear search by Nummer that returns the first match in list order.
            foreach (PX_RegLayer _l in this)
                if (_l.Nummer == _No)
                    return _l;
            // The new layer gets the one-argument defaults: the default colour, the description
            // "Leitungslayer NN" and an empty name.
            PX_RegLayer __l = new PX_RegLayer(_No);
            // The returned reference is the element held in the list, so changes made through it
            // show up in the list.
            Add(__l);
            return __l;
        }

    }

}
