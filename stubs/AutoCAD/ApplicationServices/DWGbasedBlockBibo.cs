// Stand-in for the AutoCAD .NET API (part used by DWGbasedBlockBibo, 005): what a preview image of a drawing shows —
// the visible entities of the current space, fitted into the image: curves (lines, arcs, circles, polylines) as
// drawn, block references through their block and attributes, any other entity (texts, ...) as the outline of its
// extents.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class Document
    {
        private void DrawPreview(Graphics g, int width, int height)
        {
            var lines = new List<Point3d[]>();
            foreach (ObjectId id in (BlockTableRecord)Database.CurrentSpaceId.Target)
                if (!id.IsErased) AddLines((Entity)id.Target, Matrix3d.Identity, lines);
            if (lines.Count == 0) return;
            double minX = lines.SelectMany(l => l).Min(p => p.X), maxX = lines.SelectMany(l => l).Max(p => p.X);
            double minY = lines.SelectMany(l => l).Min(p => p.Y), maxY = lines.SelectMany(l => l).Max(p => p.Y);
            double scale = Math.Min((width - 2) / Math.Max(maxX - minX, 1e-9), (height - 2) / Math.Max(maxY - minY, 1e-9));
            PointF Px(Point3d p) => new PointF((float)(width / 2.0 + (p.X - (minX + maxX) / 2) * scale), (float)(height / 2.0 - (p.Y - (minY + maxY) / 2) * scale));
            foreach (Point3d[] l in lines) g.DrawLines(Pens.Black, l.Select(Px).ToArray());
        }

        private static void AddLines(Entity e, Matrix3d m, List<Point3d[]> lines)
        {
            if (!e.Visible || e is AttributeDefinition ad && ad.Invisible) return;
            if (e is BlockReference br)
            {
                if (br.Block != null)
                    foreach (ObjectId id in br.Block) if (!id.IsErased) AddLines((Entity)id.Target, m * br.BlockTransform, lines);
                foreach (ObjectId id in br.Attributes) if (!id.IsErased) AddLines((Entity)id.Target, m, lines);
            }
            else if (e is Curve c)
                foreach (Seg s in c.Segs())
                    lines.Add(Enumerable.Range(0, s.IsArc ? 33 : 2).Select(i => s.At(i / (s.IsArc ? 32.0 : 1.0)).TransformBy(m)).ToArray());
            else if (e.Bounds is Extents3d x)
                lines.Add(new[] { x.MinPoint, new Point3d(x.MaxPoint.X, x.MinPoint.Y, 0), x.MaxPoint, new Point3d(x.MinPoint.X, x.MaxPoint.Y, 0), x.MinPoint }
                    .Select(p => p.TransformBy(m)).ToArray());
        }
    }
}
