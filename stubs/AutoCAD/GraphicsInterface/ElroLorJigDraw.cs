// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): the drawing interface a DrawJig
// draws its preview with (WorldDraw, WorldGeometry, TextStyle, FontDescriptor). Drawn geometry is
// collected as plain data, as there is no screen.
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum OrientationBehavior { Screen = 0, World = 1, Eye = 2 }
    public enum PositionBehavior { Screen = 0, World = 1, Eye = 2 }

    public partial class FontDescriptor
    {
        public FontDescriptor(string typeFace, bool bold, bool italic, int charset, int pitchAndFamily)
        {
            TypeFace = typeFace; Bold = bold; Italic = italic;
        }
        public string TypeFace { get; }
        public bool Bold { get; }
        public bool Italic { get; }
    }

    public partial class TextStyle
    {
        public FontDescriptor Font { get; set; }
        public double TextSize { get; set; } = 1.0;
    }

    public partial class SubEntityTraits
    {
        public short Color { get; set; }
    }

    /// <summary>The preview: each text and line with the colour set when it was drawn; transforms are a stack.</summary>
    public partial class WorldGeometry
    {
        internal readonly List<string> Drawn = new List<string>();
        internal readonly Stack<Matrix3d> Transforms = new Stack<Matrix3d>();
        internal SubEntityTraits Traits;
        public bool PushOrientationTransform(OrientationBehavior behavior) { Transforms.Push(Matrix3d.Identity); return true; }
        public bool PushPositionTransform(PositionBehavior behavior, Point3d offset) { Transforms.Push(Matrix3d.Displacement(offset.GetAsVector())); return true; }
        public bool PopModelTransform() { Transforms.Pop(); return true; }
        public bool Text(Point3d position, Vector3d normal, Vector3d direction, string message, bool raw, TextStyle textStyle)
        {
            Drawn.Add(Traits.Color + " text " + position + " " + message);
            return true;
        }
        public bool WorldLine(Point3d startPoint, Point3d endPoint)
        {
            Drawn.Add(Traits.Color + " line " + startPoint + " " + endPoint);
            return true;
        }
    }

    public partial class WorldDraw
    {
        public WorldDraw() { Geometry = new WorldGeometry() { Traits = SubEntityTraits }; }
        public WorldGeometry Geometry { get; }
        public SubEntityTraits SubEntityTraits { get; } = new SubEntityTraits();
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public abstract partial class DrawJig
    {
        protected virtual bool WorldDraw(GraphicsInterface.WorldDraw draw) => true;
    }
}
