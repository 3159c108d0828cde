// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): further members of drawing
// objects the tools call (current text style, ByLayer linetype, DXF import, viewport scale, layout
// manager, sub-entity paths, text justification, stretch points).
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum StandardScaleType { ScaleToFit = 0, CustomScale = 1, Scale1To1 = 2 }
    public enum SubentityType { Null = 0, Face = 1, Edge = 2, Vertex = 3 }
    public enum AttachmentPoint { TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9 }

    public partial class Database
    {
        /// <summary>The current text style (TEXTSTYLE), "Standard" unless set.</summary>
        public ObjectId Textstyle
        {
            get { ObjectId id = GetHeader("Textstyle", ObjectId.Null); return id.IsNull || id.IsErased ? ((SymbolTable)TextStyleTableId.Target)["Standard"] : id; }
            set => SetHeader("Textstyle", value);
        }
        public ObjectId ByLayerLinetype => ((SymbolTable)LinetypeTableId.Target)["ByLayer"];
        /// <summary>Reads an exchange file; here a drawing in the stand-in's text format.</summary>
        public void DxfIn(string fileName, string logFilename) => ReadDwgFile(fileName, FileShare.Read, true, "");
    }

    public partial class AttributeDefinition
    {
        public AttributeDefinition() { }
        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        {
            Props["Position"] = position; Props["TextString"] = text; Props["Tag"] = tag.ToUpperInvariant(); Props["Prompt"] = prompt;
            if (style.Target is TextStyleTableRecord r) Props["TextStyle"] = r.Name;
        }
    }

    public partial class BlockTableRecord
    {
        /// <summary>The stand-in's drawings carry no preview images.</summary>
        public bool HasPreviewIcon => false;
        public bool HasAttributeDefinitions => Entities.Any(id => id.Target is AttributeDefinition a && !a.IsErased);
    }

    public partial class TextStyleTableRecord
    {
        public string FileName { get => Get("FileName", "txt"); set => Set("FileName", value); }
    }

    public partial class BlockReference
    {
        public Matrix3d CompoundObjectTransform => BlockTransform;
    }

    public partial class Viewport
    {
        public StandardScaleType StandardScale { get => Get("StandardScale", StandardScaleType.ScaleToFit); set => Set("StandardScale", value); }
    }

    public partial class Layout
    {
        public void CloseAndPage(bool doIt) => Close();
    }

    public partial class LayoutManager
    {
        public static LayoutManager Current { get; } = new LayoutManager();
        /// <summary>The current layout of the working drawing.</summary>
        public string CurrentLayout
        {
            get => HostApplicationServices.WorkingDatabase.CurrentLayoutName;
            set => HostApplicationServices.WorkingDatabase.CurrentLayoutName = value;
        }
    }

    public partial struct SubentityId
    {
        public SubentityId(SubentityType type, int index) { Type = type; Index = index; }
        public SubentityType Type { get; }
        public int Index { get; }
    }

    public partial class FullSubentityPath
    {
        public FullSubentityPath(ObjectId[] objectIds, SubentityId subentId) { ObjectIds = objectIds; SubentId = subentId; }
        public ObjectId[] ObjectIds { get; }
        public SubentityId SubentId { get; }
    }

    public partial class Entity
    {
        /// <summary>Highlighting shows nothing in the stand-in.</summary>
        public void Highlight(FullSubentityPath path, bool highlightAll) { }
        /// <summary>Moves the given vertices of a polyline; other entities move as a whole.</summary>
        public void MoveStretchPointsAt(IntegerCollection indexList, Vector3d offset)
        {
            AssertWriteEnabled();
            if (this is PolylineBase)
            {
                var vertices = List<PolyVertex>("Vertices");
                foreach (int i in indexList.Cast<int>().Where(i => i < vertices.Count)) vertices[i].P = vertices[i].P + offset;
            }
            else Transform(Matrix3d.Displacement(offset));
        }
    }

    public partial class DBText
    {
        /// <summary>Sets the horizontal and vertical modes that match the attachment point.</summary>
        public AttachmentPoint Justify
        {
            get => Get("Justify", AttachmentPoint.BottomLeft);
            set
            {
                Set("Justify", value);
                int i = (int)value - 1;
                HorizontalMode = (TextHorizontalMode)(i % 3);
                VerticalMode = (TextVerticalMode)(3 - i / 3);
            }
        }
    }
}
