using System;

namespace JALMEFEN.Daten
{

    #region Attribute

    /// <summary>
    /// Klasse für Filter-Attribut (wird verwendet für einen Filter über eine Class)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class FilterAttribute : System.Attribute
    {
        /// <summary>
        /// Gibt an, ob trotz _Position die Eigenschaft im Dialog überschrieben werden kann
        /// </summary>
        public bool CanOverwriteByJig;
        /// <summary>
        /// Sequenznummer des Parameters im Lisp-Aufruf
        /// </summary>
        public int Position;
        /// <summary>
        /// Filtername
        /// </summary>
        public string AbfrageMessage;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="_Position">Sequenznummer des Parameters im Lisp-Aufruf</param>
        /// <param name="_AbfrageMessage">Filtername</param>
        /// <param name="_CanOverwriteByJig">gibt an, ob trotz _Position die Eigenschaft im Dialog überschrieben werden kann</param>
        public FilterAttribute(int _Position, string _AbfrageMessage, bool _CanOverwriteByJig = false)
        {
            // CanOverwriteByJig only has meaning together with Position, since it lets the dialog
            // override a property that already gets its value from the Lisp call.
            CanOverwriteByJig = _CanOverwriteByJig;
            Position = _Position;
            AbfrageMessage = _AbfrageMessage;
        }
    }

    /// <summary>
    /// Kasse für das LispParameterPosition-Attribut
    /// Gibt die Sequenznummer im Lisp_Aufruf an
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LispParameterPositionAttribute : System.Attribute
    {
        /// <summary>
        /// Sequenznummer in der ein Lisp-Arg einen bestimmten Wert enthält
        /// </summary>
        public int Position;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="_Position">Sequenznummer in der der Parameter im Lisp-Aufruf verwendet wird</param>
        public LispParameterPositionAttribute(int _Position)
        {
            // Position is the sequence number of the argument in the Lisp call, so two properties
            // of one data class should not share a number.
            Position = _Position;
        }
    }

    /// <summary>
    /// Klasse für Attribut x,y,z-Position
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Position : System.Attribute
    {
        /// <summary>
        /// Typ des Positionsvektors
        /// </summary>
        public PositionFor UsePositionFor;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Position(PositionFor _pfor)
        {
            // The role decides which of the three start points (LineLine, Line or Block) this
            // property supplies.
            UsePositionFor = _pfor;
        }

        /// <summary>
        /// Auflistung des Vektortyps
        /// </summary>
        public enum PositionFor : short
        {
            /// <summary>
            /// Anfangslinie in der Lage
            /// </summary>
            LineLine,
            /// <summary>
            /// Rahmen Anfangslinie
            /// </summary>
            Line,
            /// <summary>
            /// Block 
            /// </summary>
            Block
        };
    }

    /// <summary>
    /// Klasse für Attribut x,y,z-Vektor
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Vector : System.Attribute
    {
        /// <summary>
        /// Typ des Positionsvektors
        /// </summary>
        public VectorFor UseVectorFor;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Vector(VectorFor _vfor)
        {
            UseVectorFor = _vfor;
        }

        /// <summary>
        /// Auflistung des Vektortyps
        /// </summary>
        public enum VectorFor : short
        {
            /// <summary>
            /// Each member names one axis of one of the three vectors, matching the three roles of
            /// Position.PositionFor, so LineLine_X to Block_Z cover three vectors of three
            /// components each.
            /// </summary>
            LineLine_X,
            LineLine_Y,
            LineLine_Z,
            Line_X,
            Line_Y,
            Line_Z,
            Block_X,
            Block_Y,
            Block_Z
        };
    }

    /// <summary>
    /// Klasse für das BlockName-Attribut
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class BlockNameAttribute : System.Attribute
    {
        /// <summary>
        /// Position de Attributes im Lisp-Aufruf
        /// </summary>
        public int Position;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="_Position">Sequenznummer</param>
        public BlockNameAttribute(int _Position)
        {
            // Position is the sequence number of the block name within the Lisp call.
            Position = _Position;
        }
    }

    /// <summary>
    /// Klasse für Spools-Attribut 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UseForAttributAttribute : System.Attribute
    {
        /// <summary>
        /// This holds the part field that the marked property fills.
        /// </summary>
        public UseForAttributName _UseFor;

        /// <summary>
        /// Konstruktor für Aufruf mit Spools
        /// </summary>
        public UseForAttributAttribute(UseForAttributName _fuer)
        {
            _UseFor = _fuer;
        }

        /// <summary>
        /// Haupt-Attribute in der Dataclass
        /// </summary>
        public enum UseForAttributName
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 of this enum never names a field, and
            /// a zero read back from a cast or from default(UseForAttributName) stands for no
            /// field.
            /// </summary>
            BENENNUNG = 1,
            LAENGE,
            LAENGE2,
            LTGNR,
            DN,
            DN2,
            PN,
            NORM,
            WERKSTOFF,
            MKL,
            S1,
            S2,
            DA1,
            DA2,
            HERSTELLER,
            BESTELLNR,
            GEWICHT,
            FREI1,
            FREI2,
            FREI3,
            FREI4,
            FREI5,
            FREI6,
            FREI7,
            FREI8,
            FREI9
        }
    }
}
#endregion
