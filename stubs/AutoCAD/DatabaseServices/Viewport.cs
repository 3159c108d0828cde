// Stand-in for the AutoCAD .NET API: Viewport (a paper space window onto model space, with its frozen layers).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Viewport : Entity
    {
        public Point3d CenterPoint { get => Get("CenterPoint", Point3d.Origin); set => Set("CenterPoint", value); }
        public double Width { get => Get("Width", 100.0); set => Set("Width", value); }
        public double Height { get => Get("Height", 100.0); set => Set("Height", value); }
        public Point2d ViewCenter { get => Get("ViewCenter", Point2d.Origin); set => Set("ViewCenter", value); }
        public double ViewHeight { get => Get("ViewHeight", 100.0); set => Set("ViewHeight", value); }
        public Point3d ViewTarget { get => Get("ViewTarget", Point3d.Origin); set => Set("ViewTarget", value); }
        public Vector3d ViewDirection { get => Get("ViewDirection", Vector3d.ZAxis); set => Set("ViewDirection", value); }
        public bool On { get => Get("On", true); set => Set("On", value); }
        public bool Locked { get => Get("Locked", false); set => Set("Locked", value); }
        public int Number => Get("Number", 1);
        /// <summary>Paper space units per model space unit.</summary>
        public double CustomScale { get => Height / ViewHeight; set => ViewHeight = Height / value; }
        internal List<ObjectId> Frozen => List<ObjectId>("FrozenLayers");
        public ObjectIdCollection GetFrozenLayers() => new ObjectIdCollection(Frozen.ToArray());
        public void FreezeLayersInViewport(IEnumerator layerIds)
        {
            AssertWriteEnabled();
            while (layerIds.MoveNext()) if (!Frozen.Contains((ObjectId)layerIds.Current)) Frozen.Add((ObjectId)layerIds.Current);
        }
        internal override IEnumerable<Point3d> ExtentPoints()
        {
            yield return CenterPoint - new Vector3d(Width / 2, Height / 2, 0);
            yield return CenterPoint + new Vector3d(Width / 2, Height / 2, 0);
        }
        internal override void Transform(Matrix3d m)
        {
            Props["CenterPoint"] = CenterPoint.TransformBy(m);
            Props["Width"] = Width * m.Scale;
            Props["Height"] = Height * m.Scale;
        }
    }
}
