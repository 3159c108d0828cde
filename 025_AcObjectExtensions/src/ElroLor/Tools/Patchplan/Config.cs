/*
 * Holds the plan settings. A Config groups a Portdaten and a Paneldaten of integer column
 * positions, a list of labelled Portdetails columns, and two file paths. Every class has a
 * parameterless constructor and get/set properties, so an instance can be created empty and filled
 * through its setters. Config's bool constructor fills in a fixed default set instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ElroLor.Tools.Patchplan
{
    public class Config
    {
        private Portdaten _Port;
        private Paneldaten _Panel;
        private List<Portdetails> _Portddetails;
        private string _Blockfile;
        private string _Excelfile;


        public Portdaten Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public Paneldaten Panel
        {
            get { return _Panel; }
            set { _Panel = value; }
        }

        public List<Portdetails> Portdetails
        {
            get { return _Portddetails; }
            set { _Portddetails = value; }
        }

        public string Blockfile
        {
            get { return _Blockfile; }
            set { _Blockfile = value; }
        }

        public string Excelfile
        {
            get { return _Excelfile; }
            set { _Excelfile = value; }
        }

         /// <summary>
         /// Leaves Port, Panel, Portdetails, Blockfile and Excelfile null, so code that reads them
         /// must set them first.
         /// </summary>
         public Config()
        {
        }
      
        /// <summary>
        /// The argument is never read, so passing false still fills in the defaults.
        /// </summary>
        public Config( bool _createDefaults )
        {
            // Default columns: ColGebaeude 14, ColEtage 15, ColRaumnr 16, ColPort 18.
            _Port = new Portdaten( 14, 15, 16, 18 );
            // The first four arguments go to the inherited columns (7, 8, 9, 12) and the last two
            // to ColSchrank 10 and ColPanel 11, so here the port column lies after the two
            // panel-only columns.
            _Panel = new Paneldaten( 7, 8, 9, 12, 10, 11 );
            _Portddetails = new List<Portdetails>();
            // Each detail pairs a label with its column, here 19 and 20, right after the Portdaten
            // columns.
            _Portddetails.Add( new Portdetails( "Kabelbezeichnung", 19 ) );
            _Portddetails.Add( new Portdetails( "Dosenbezeichnung", 20 ) );
            // Built by plain string joining with a backslash: an assembly loaded from
            // ...\Plugins\x.dll gives ...\Plugins\blocktemplate.dwg.
            _Blockfile = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ) + "\\blocktemplate.dwg";
            // Set to empty rather than null, so string calls on it don't fail before a file is
            // chosen.
            _Excelfile = "";
        }

      
    }

    public class Portdaten
    {
        /// <summary>
        /// These fields are internal so the Paneldaten constructor can assign them directly.
        /// </summary>
        internal int _colGebaeude;
        internal int _colEtage;
        internal int _colRaumnr;
        internal int _colPort;

        public int ColGebaeude
        {
            get { return _colGebaeude; }
            set { _colGebaeude = value; }
        }

        public int ColEtage
        {
            get { return _colEtage; }
            set { _colEtage = value; }
        }

        public int ColRaumnr
        {
            get { return _colRaumnr; }
            set { _colRaumnr = value; }
        }

        public int ColPort
        {
            get { return _colPort; }
            set { _colPort = value; }
        }

        public Portdaten()
        {
        }

        public Portdaten( int _cgebaeude, int _cetage, int _craumnr, int _cport )
        {
            _colGebaeude = _cgebaeude;
            _colEtage = _cetage;
            _colRaumnr = _craumnr;
            _colPort = _cport;
        }
    }

    /// <summary>
    /// Adds ColSchrank and ColPanel to the four Portdaten columns.
    /// </summary>
    public class Paneldaten : Portdaten
    {
        private int _colSchrank;
        private int _colPanel;

        public int ColSchrank
        {
            get { return _colSchrank; }
            set { _colSchrank = value; }
        }

        public int ColPanel
        {
            get { return _colPanel; }
            set { _colPanel = value; }
        }

        public Paneldaten()
        {
        }

        /// <summary>
        /// Sets the inherited fields itself rather than calling the base constructor, and the
        /// argument order puts port before the two panel columns.
        /// </summary>
        public Paneldaten( int _cgebaeude, int _cetage, int _craumnr, int _cport, int _cschrank, int _cpanel )
        {
            _colGebaeude = _cgebaeude;
            _colEtage = _cetage;
            _colRaumnr = _craumnr;
            _colPort = _cport;
            _colSchrank = _cschrank;
            _colPanel = _cpanel;
        }
    }

    /// <summary>
    /// Pairs a label (Bezeichnung) with a column number (Spalte).
    /// </summary>
    public class Portdetails
    {
        private string _Bezeichnung;
        private int _Spalte;

        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { _Bezeichnung = value; }
        }

        public int Spalte
        {
            get { return _Spalte; }
            set { _Spalte = value; }
        }

        public Portdetails()
        {
        }

        public Portdetails( string _bez, int _col )
        {
            _Bezeichnung = _bez;
            _Spalte = _col;
        }
    }
}
