// Stand-in for the AutoCAD .NET API: attached files — underlay definitions/references (PDF, DWF, DGN) and raster image definitions/images (sized by their image file).
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract partial class UnderlayDefinition : DBObject
    {
        public string SourceFileName { get => Get("SourceFileName", ""); set => Set("SourceFileName", value); }
        /// <summary>The named objects dictionary entry that holds definitions of this kind.</summary>
        public static string GetDictionaryKey(Type underlayDefinitionType) =>
            "ACAD_" + underlayDefinitionType.Name.Replace("Definition", "").ToUpperInvariant() + "DEFINITIONS";
    }
    public partial class PdfDefinition : UnderlayDefinition { }
    public partial class DwfDefinition : UnderlayDefinition { }
    public partial class DgnDefinition : UnderlayDefinition { }

    public abstract partial class UnderlayReference : Entity
    {
        public ObjectId DefinitionId { get => Get("DefinitionId", ObjectId.Null); set => Set("DefinitionId", value); }
        public Point3d Position { get => Get("Position", Point3d.Origin); set => Set("Position", value); }
        internal override IEnumerable<Point3d> ExtentPoints() { yield return Position; }
        internal override void Transform(Matrix3d m) => Props["Position"] = Position.TransformBy(m);
    }
    public partial class PdfReference : UnderlayReference { }
    public partial class DwfReference : UnderlayReference { }
    public partial class DgnReference : UnderlayReference { }

    public partial class RasterImageDef : DBObject
    {
        public string SourceFileName { get => Get("SourceFileName", ""); set => Set("SourceFileName", value); }
        /// <summary>Width and height in pixels, read from the image file (0,0 without one).</summary>
        public Vector2d Size
        {
            get
            {
                if (!System.IO.File.Exists(SourceFileName)) return new Vector2d(0, 0);
                using (var image = System.Drawing.Image.FromFile(SourceFileName)) return new Vector2d(image.Width, image.Height);
            }
        }
    }

    public partial class RasterImage : Entity
    {
        public ObjectId ImageDefId { get => Get("ImageDefId", ObjectId.Null); set => Set("ImageDefId", value); }
        public Point3d Position { get => Get("Position", Point3d.Origin); set => Set("Position", value); }
        /// <summary>Bottom and left edge from Position: one drawing unit a pixel of the image file unless the drawing gives U and V.</summary>
        private Vector3d U => Get("U", new Vector3d((ImageDefId.Target as RasterImageDef)?.Size.X ?? 0, 0, 0));
        private Vector3d V => Get("V", new Vector3d(0, (ImageDefId.Target as RasterImageDef)?.Size.Y ?? 0, 0));
        internal override IEnumerable<Point3d> ExtentPoints() => new[] { Position, Position + U, Position + V, Position + U + V };
        internal override void Transform(Matrix3d m)
        {
            Props["U"] = U.TransformBy(m); Props["V"] = V.TransformBy(m);
            Props["Position"] = Position.TransformBy(m);
        }
    }
}
