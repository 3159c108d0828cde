/*
 * Shared constants: the names of the drawing's symbol tables as strings (Tool passes Block to
 * dtPurgeTable), and an enum of numeric type codes for LISP and XRecord data.
 */
using System;

namespace AcObjectExtensions
{
    #region table names (enum is difficult to implement)
    /// <summary>
    /// A struct holding only constant strings, so it is used by name and never instantiated.
    /// </summary>
    public struct AcTableNames
    {
        public const string Layer = "LAYER";
        public const string Block = "BLOCK";
        public const string Style = "STYLE";
        public const string LTyp = "LTYP";
        public const string Appid = "APPID";
        public const string DimStyle = "DIMSTYLE";
        public const string ViewPort = "VIEWPORT";
        public const string View = "VIEW";
        public const string Ucs = "UCS";
    }
    #endregion

    #region database object types
    /// <summary>
    /// Backed by short; the members are not listed in numeric order, and each keeps its fixed code.
    /// </summary>
    public enum LispDataTypeXRecord : short
    {
        T_atom = 5021,
        Nil = 5019,
        ListBegin = 5016,
        ListEnd = 5017,
        DottedPair = 5018,
        Int16 = 5003,
        Text = 1000,
        Double = 1040,
        Int32 = 1070,
        ObjetcId = 1005,
        Point2D = 1010,
        Point3D = 1011,
        LayerName = 1003,
        String = 1
    }
    #endregion
}
