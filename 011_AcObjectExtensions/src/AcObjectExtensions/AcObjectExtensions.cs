/*
 * Defines a struct of symbol table name constants and a short-backed enum of numeric type codes
 * for values kept in xrecords.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.BoundaryRepresentation;
using Teigha.Geometry;
using Teigha.Colors;

namespace AcObjectExtensions
{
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

    /// <summary>
    /// Each member's value is the numeric code itself, so casting a member to short yields the code
    /// to store or compare.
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
        String = 1,
    }
}
