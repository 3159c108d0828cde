using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    /// <summary>
    /// Names of the drawing's symbol tables as used by the name-based table helpers.
    /// </summary>
    public struct AcTableNames
    {
        /// <summary>
        /// Liste der Layer
        /// </summary>
        public const string Layer = "LAYER";

        /// <summary>
        /// Liste der Blöcke
        /// </summary>
        public const string Block = "BLOCK";

        /// <summary>
        /// Liste der Schriften
        /// </summary>
        public const string Style = "STYLE";

        /// <summary>
        /// Liste der Linientypen
        /// </summary>
        public const string LTyp = "LTYP";

        /// <summary>
        /// Liste der Applikationen
        /// </summary>
        public const string Appid = "APPID";

        /// <summary>
        /// Liste der Bemaßungsstile
        /// </summary>
        public const string DimStyle = "DIMSTYLE";

        /// <summary>
        /// Liste der Ansichtsfenster im Layout
        /// </summary>
        public const string ViewPort = "VIEWPORT";

        /// <summary>
        /// Liste der Ansichtsfenster im Licht/Skizzenmodus
        /// </summary>
        public const string View = "VIEW";

        /// <summary>
        /// Liste der User Koordinaten System
        /// </summary>
        public const string Ucs = "UCS";

    }

    /// <summary>
    /// Enumeration of LISP Data Types in XRecords
    /// </summary>
    public enum LispDataTypeXRecord : short
    {
        /// <summary>
        /// Numbers at or above 5000 mark LISP-specific values in the record, distinct from the
        /// standard DXF group codes below.
        /// </summary>
        T_atom = 5021,
        Nil = 5019,
        ListBegin = 5016,
        ListEnd = 5017,
        DottedPair = 5018,

        /// <summary>
        /// Long -> ACHTUNG: eine Zahl OHNE Dezimalpunkt in LISP ist vom Typ int
        /// </summary>
        Int16 = 5003,

        /// <summary>
        /// String
        /// </summary>
        Text = 1000,

        /// <summary>
        /// Real -> ACHTUNG: Eine Zahl MIT Dezimalpunkt in LISP ist vom Typ real
        /// </summary>
        Double = 1040,

        /// <summary>
        /// Long Integer
        /// </summary>
        Int32 = 1070,

        /// <summary>
        /// Object Id
        /// </summary>
        ObjetcId = 1005,

        /// <summary>
        /// Point 2D
        /// </summary>
        Point2D = 1010,

        /// <summary>
        /// Point 3D
        /// </summary>
        Point3D = 1011,

        /// <summary>
        /// The String member shares its value with DxfCode.Text, so it always follows the library's
        /// definition.
        /// </summary>
        LayerName = 1003,

        /// <summary>
        /// String
        /// </summary>
        String = (short)DxfCode.Text
    }

}
