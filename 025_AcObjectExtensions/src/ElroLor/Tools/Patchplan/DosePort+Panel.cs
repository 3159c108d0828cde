/*
 * Serializable data holders. A DosePort keeps four location strings and a list of label/value
 * detail pairs, while a Panel keeps five strings and a dictionary of DosePort objects keyed by
 * string. DosePortdetails has the same Bezeichnung field as Portdetails in Config, but a string
 * Value in place of a column number. The constructors create empty collections, so Details and
 * Port are non-null right after construction, though their setters accept null.
 */
using System;
using System.Collections.Generic;

namespace ElroLor.Tools.Patchplan
{
    /// <summary>
    /// The Serializable attribute lets runtime serializers write all fields, including the nested
    /// Details list, whose element type is marked as well.
    /// </summary>
    [Serializable]
    public class DosePort
    {
        private string _Gebaeude;
        private string _Etage;
        private string _Raumnr;
        private string _Port;

        private List<DosePortdetails> _Details;

        public string Gebaeude
        {
            get { return _Gebaeude; }
            set { _Gebaeude = value; }
        }

        public string Etage
        {
            get { return _Etage; }
            set { _Etage = value; }
        }

        public string Raumnr
        {
            get { return _Raumnr; }
            set { _Raumnr = value; }
        }

        public string Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public List<DosePortdetails> Details
        {
            get { return _Details; }
            set { _Details = value; }
        }

        public DosePort()
        {
            // Created here so callers can add details at once, and the setter can still replace
            // the list.
            _Details = new List<DosePortdetails>();
        }
    }

    [Serializable]
    public class DosePortdetails
    {
        private string _Bezeichnung;
        private string _Value;

        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { _Bezeichnung = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public DosePortdetails()
        {
        }

        public DosePortdetails( string _bez, string _val )
        {
            _Bezeichnung = _bez;
            _Value = _val;
        }
    }

    [Serializable]
    public class Panel
    {
        private string _Gebaeude;
        private string _Etage;
        private string _Raumnr;
        private string _Schrank;
        private string _HE;

        /// <summary>
        /// Dictionary keys are unique: Add with a key already present throws, while the indexer
        /// replaces the earlier DosePort.
        /// </summary>
        private Dictionary<string,DosePort> _Port;

        public string Gebaeude
        {
            get { return _Gebaeude; }
            set { _Gebaeude = value; }
        }

        public string Etage
        {
            get { return _Etage; }
            set { _Etage = value; }
        }

        public string Raumnr
        {
            get { return _Raumnr; }
            set { _Raumnr = value; }
        }

        public string Schrank
        {
            get { return _Schrank; }
            set { _Schrank = value; }
        }

        public string HE
        {
            get { return _HE; }
            set { _HE = value; }
        }

        public Dictionary<string, DosePort> Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public Panel()
        {
            // Starts empty so ports can be added right after construction.
            _Port = new Dictionary<string, DosePort>();
        }

    }
}
