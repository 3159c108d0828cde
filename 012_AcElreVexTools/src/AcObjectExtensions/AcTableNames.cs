/*
 * Groups the names of AutoCAD symbol tables as string constants, so callers can refer to a table
 * without repeating its literal.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    public struct AcTableNames
    {
        public const string Layer = "LAYER", Block = "BLOCK", Style = "STYLE", 
            LTyp = "LTYP", Appid = "APPID", DimStyle = "DIMSTYLE", 
            ViewPort = "VIEWPORT", View = "VIEW", Ucs = "UCS";
    }
}
