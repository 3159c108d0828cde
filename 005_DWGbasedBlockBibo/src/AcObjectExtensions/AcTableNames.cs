namespace AcObjectExtensions
{
    /// <summary>
    /// Struktur enthaelt die Namen der Tables, aufrufbar als AcTableNames.Layer
    /// </summary>
    public struct AcTableNames
    {
        /// <summary>
        /// These strings name symbol tables; the values are fixed and do not follow the member
        /// names, e.g. LTyp is "LTYP".
        /// </summary>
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
