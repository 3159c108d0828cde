// Stand-in for the AutoCAD .NET API: DBText, MText, AttributeDefinition and AttributeReference (text as plain data, extents from height and length).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }

    public partial class DBText : Entity
    {
        public string TextString { get => Get("TextString", ""); set => Set("TextString", value); }
        public Point3d Position { get => Get("Position", Point3d.Origin); set => Set("Position", value); }
        public Point3d AlignmentPoint { get => Get("AlignmentPoint", Position); set => Set("AlignmentPoint", value); }
        public double Height { get => Get("Height", 2.5); set => Set("Height", value); }
        public double Rotation { get => Get("Rotation", 0.0); set => Set("Rotation", value); }
        public double WidthFactor { get => Get("WidthFactor", 1.0); set => Set("WidthFactor", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public TextHorizontalMode HorizontalMode { get => Get("HorizontalMode", TextHorizontalMode.TextLeft); set => Set("HorizontalMode", value); }
        public TextVerticalMode VerticalMode { get => Get("VerticalMode", TextVerticalMode.TextBase); set => Set("VerticalMode", value); }
        public ObjectId TextStyleId
        {
            get => _db?.Record(_db.TextStyleTableId, TextStyleName)?.ObjectId ?? ObjectId.Null;
            set => Set("TextStyle", ((TextStyleTableRecord)value.Target).Name);
        }
        public string TextStyleName => Get("TextStyle", "Standard");

        internal override IEnumerable<Point3d> ExtentPoints()
        {
            double w = TextString.Length * Height * WidthFactor * 0.9;
            Matrix3d m = Matrix3d.Rotation(Rotation, Normal, Position);
            foreach (var p in new[] { new Point3d(0, 0, 0), new Point3d(w, 0, 0), new Point3d(w, Height, 0), new Point3d(0, Height, 0) })
                yield return (Position + p.GetAsVector()).TransformBy(m);
        }
        internal override void Transform(Matrix3d m)
        {
            Vector3d dir = Vector3d.XAxis.RotateBy(Rotation, Normal).TransformBy(m);
            Set("Position", Position.TransformBy(m));
            if (Props.ContainsKey("AlignmentPoint")) Set("AlignmentPoint", AlignmentPoint.TransformBy(m));
            Set("Height", Height * m.Scale);
            Set("Normal", Normal.TransformBy(m).GetNormal());
            Set("Rotation", Seg.Norm(Math.Atan2(dir.DotProduct(Normal.CrossProduct(Normal.GetPerpendicularVector())), dir.DotProduct(Normal.GetPerpendicularVector()))));
        }
    }

    public partial class MText : Entity
    {
        public string Contents { get => Get("Contents", ""); set => Set("Contents", value); }
        /// <summary>The contents without formatting codes.</summary>
        public string Text => Regex.Replace(Regex.Replace(Contents, @"\\[A-Za-z][^;\\{}]*;|\\[A-Za-z]|[{}]", ""), @"\\P", "\n");
        public Point3d Location { get => Get("Location", Point3d.Origin); set => Set("Location", value); }
        public double TextHeight { get => Get("TextHeight", 2.5); set => Set("TextHeight", value); }
        public double Width { get => Get("Width", 0.0); set => Set("Width", value); }
        public double Rotation { get => Get("Rotation", 0.0); set => Set("Rotation", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public bool BackgroundFill { get => Get("BackgroundFill", false); set => Set("BackgroundFill", value); }
        public ObjectId TextStyleId
        {
            get => _db?.Record(_db.TextStyleTableId, Get("TextStyle", "Standard"))?.ObjectId ?? ObjectId.Null;
            set => Set("TextStyle", ((TextStyleTableRecord)value.Target).Name);
        }
        internal override IEnumerable<Point3d> ExtentPoints()
        {
            string[] lines = Text.Split('\n');
            double w = Width > 0 ? Width : lines.Max(l => l.Length) * TextHeight * 0.9, h = lines.Length * TextHeight * 1.67;
            Matrix3d m = Matrix3d.Rotation(Rotation, Normal, Location);
            foreach (var p in new[] { new Point3d(0, 0, 0), new Point3d(w, 0, 0), new Point3d(w, -h, 0), new Point3d(0, -h, 0) })
                yield return (Location + p.GetAsVector()).TransformBy(m);
        }
        internal override void Transform(Matrix3d m)
        {
            Set("Location", Location.TransformBy(m));
            Set("TextHeight", TextHeight * m.Scale);
            Set("Width", Width * m.Scale);
            Vector3d dir = Vector3d.XAxis.RotateBy(Rotation, Normal).TransformBy(m);
            Set("Rotation", Seg.Norm(Math.Atan2(dir.Y, dir.X)));
        }
    }

    public partial class AttributeDefinition : DBText
    {
        public string Tag { get => Get("Tag", ""); set => Set("Tag", value.ToUpperInvariant()); }
        public string Prompt { get => Get("Prompt", ""); set => Set("Prompt", value); }
        public bool Constant { get => Get("Constant", false); set => Set("Constant", value); }
        public bool Invisible { get => Get("Invisible", false); set => Set("Invisible", value); }
        public bool LockPositionInBlock { get => Get("LockPositionInBlock", false); set => Set("LockPositionInBlock", value); }
    }

    public partial class AttributeReference : DBText
    {
        public string Tag { get => Get("Tag", ""); set => Set("Tag", value.ToUpperInvariant()); }
        public bool Invisible { get => Get("Invisible", false); set => Set("Invisible", value); }
        public bool IsConstant { get => Get("IsConstant", false); set => Set("IsConstant", value); }
        public bool LockPositionInBlock { get => Get("LockPositionInBlock", false); set => Set("LockPositionInBlock", value); }
        /// <summary>Takes tag, text, style and geometry of the definition, placed by the block transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition definition, Matrix3d blockTransform)
        {
            AssertWriteEnabled();
            foreach (var p in definition.Props.Where(p => !p.Key.StartsWith("_") && p.Key != "XData" && p.Key != "Prompt" && p.Key != "Constant"))
                Props[p.Key] = CloneValue(p.Value);
            Props["IsConstant"] = definition.Constant;
            Transform(blockTransform);
        }
    }
}
