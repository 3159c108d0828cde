// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.Filters.SpatialFilter (a clip boundary, e.g. of XCLIP).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices.Filters
{
    public partial struct SpatialFilterDefinition
    {
        private readonly Point2d[] _points;
        public SpatialFilterDefinition(Point2dCollection points, Vector3d normal, double elevation, double frontClip, double backClip, bool enabled)
        {
            _points = points.ToArray(); Normal = normal; Elevation = elevation; Enabled = enabled;
        }
        public Vector3d Normal { get; }
        public double Elevation { get; }
        public bool Enabled { get; }
        public Point2dCollection GetPoints() => new Point2dCollection(_points ?? new Point2d[0]);
        internal string Format(Database db) => "(" + DwgFile.Format(_points.ToList(), db) + "," + DwgFile.Format(Normal, db) + "," + DwgFile.Format(Elevation, db) + "," + DwgFile.Format(Enabled, db) + ")";
        internal static SpatialFilterDefinition Parse(string text, Database db)
        {
            List<string> f = DwgFile.SplitTop(DwgFile.Inner(text), ',');
            return new SpatialFilterDefinition(new Point2dCollection(((List<Point2d>)DwgFile.Parse(typeof(List<Point2d>), f[0], db)).ToArray()),
                (Vector3d)DwgFile.Parse(typeof(Vector3d), string.Join(",", f.Skip(1).Take(3)), db), (double)DwgFile.Parse(typeof(double), f[4], db), 0, 0, bool.Parse(f[5]));
        }
    }

    public partial class SpatialFilter : DBObject
    {
        public SpatialFilterDefinition Definition { get => Get("Definition", new SpatialFilterDefinition()); set => Set("Definition", value); }
        public Matrix3d ClipSpaceToWorldCoordinateSystemTransform => Get("ClipSpaceToWorldCoordinateSystemTransform", Matrix3d.Identity);
        public Matrix3d OriginalInverseBlockTransform => Get("OriginalInverseBlockTransform", Matrix3d.Identity);
        /// <summary>Whether the extents meet the clip polygon (in plan): a corner inside, a boundary point inside, or crossing edges.</summary>
        public bool ClipVolumeIntersectsExtents(Extents3d extents)
        {
            Point2d[] poly = Definition.GetPoints().ToArray();
            if (poly.Length == 2) poly = new[] { poly[0], new Point2d(poly[1].X, poly[0].Y), poly[1], new Point2d(poly[0].X, poly[1].Y) };
            if (poly.Length < 3) return true;
            Point3d a = extents.MinPoint, c = extents.MaxPoint;
            var box = new[] { new Point2d(a.X, a.Y), new Point2d(c.X, a.Y), new Point2d(c.X, c.Y), new Point2d(a.X, c.Y) };
            bool In(Point2d p, Point2d[] pg)
            {
                bool inside = false;
                for (int i = 0, j = pg.Length - 1; i < pg.Length; j = i++)
                    if ((pg[i].Y > p.Y) != (pg[j].Y > p.Y) && p.X < (pg[j].X - pg[i].X) * (p.Y - pg[i].Y) / (pg[j].Y - pg[i].Y) + pg[i].X) inside = !inside;
                return inside;
            }
            if (box.Any(p => In(p, poly)) || poly.Any(p => p.X >= a.X && p.X <= c.X && p.Y >= a.Y && p.Y <= c.Y)) return true;
            Seg S(Point2d p, Point2d q) => Seg.Line(new Point3d(p.X, p.Y, 0), new Point3d(q.X, q.Y, 0));
            return Enumerable.Range(0, poly.Length).Any(i => Enumerable.Range(0, 4).Any(k =>
                S(poly[i], poly[(i + 1) % poly.Length]).Meet(S(box[k], box[(k + 1) % 4]), false, false, Vector3d.ZAxis).Any()));
        }
    }
}
