/*
 * String constants naming AutoCAD symbol tables, kept in a struct so callers refer to each table
 * by a fixed uppercase name.
 */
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
}
