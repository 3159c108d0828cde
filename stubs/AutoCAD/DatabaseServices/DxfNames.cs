// Stand-in for the AutoCAD .NET API: the DXF names of the drawing object classes (used by RXClass.DxfName and selection filters).
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal static partial class DxfNames
    {
        private static readonly Dictionary<string, string> Names = new Dictionary<string, string>
        {
            { "Polyline", "LWPOLYLINE" }, { "Polyline2d", "POLYLINE" }, { "Polyline3d", "POLYLINE" }, { "DBText", "TEXT" },
            { "BlockReference", "INSERT" }, { "MInsertBlock", "INSERT" }, { "AttributeReference", "ATTRIB" }, { "AttributeDefinition", "ATTDEF" },
            { "DBPoint", "POINT" }, { "Solid3d", "3DSOLID" }, { "Face", "3DFACE" }, { "RasterImage", "IMAGE" }, { "Table", "ACAD_TABLE" },
            { "MLeader", "MULTILEADER" }, { "DBDictionary", "DICTIONARY" }, { "BlockTableRecord", "BLOCK_RECORD" },
            { "LayerTableRecord", "LAYER" }, { "TextStyleTableRecord", "STYLE" }, { "LinetypeTableRecord", "LTYPE" }, { "RegAppTableRecord", "APPID" },
            { "RotatedDimension", "DIMENSION" }, { "AlignedDimension", "DIMENSION" }, { "PdfReference", "PDFUNDERLAY" }, { "PdfDefinition", "PDFDEFINITION" },
            { "RasterImageDef", "IMAGEDEF" }
        };
        internal static string Of(Type t) => Names.TryGetValue(t.Name, out string n) ? n : t.Name.ToUpperInvariant();
    }
}
