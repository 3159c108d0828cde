using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace AcAttributeTools.Tests
{
    /// <summary>The geometry helpers of the AcObjectExtensions library: hatch and region conversion, polyline clean-up, winding; MText clean-up; dictionary copy.</summary>
    public class GeometryTests
    {
        static Point2dCollection Square(double x, double y, double size) =>
            new Point2dCollection(new[] { new Point2d(x, y), new Point2d(x + size, y), new Point2d(x + size, y + size), new Point2d(x, y + size) });

        static Polyline Open(params Point2d[] points)
        {
            Polyline pl = new Polyline();
            foreach (Point2d p in points) pl.AddVertexAt(pl.NumberOfVertices, p, 0, 0, 0);
            return pl;
        }

        [Fact]
        public void HatchWithIsland_BecomesRegionWithHole()
        {
            // The outer loop as the library's own hatch split appends it (Outermost), and as a picked boundary (External).
            foreach (HatchLoopTypes outer in new[] { HatchLoopTypes.Outermost, HatchLoopTypes.External })
            {
                Hatch hatch = new Hatch();
                hatch.AppendLoop(outer, Square(0, 0, 10), new DoubleCollection(new double[] { 0, 0, 0, 0 }));
                hatch.AppendLoop(HatchLoopTypes.Default, Square(2, 2, 4), new DoubleCollection(new double[] { 0, 0, 0, 0 }));

                Region region = _Hatch.dtConvertToRegion(hatch);

                Assert.NotNull(region);
                Assert.Equal(84, region.Area, 6);
            }
        }

        [Fact]
        public void RegionAboveTheOrigin_GivesPolylinesInItsOwnPlane()
        {
            Polyline outline = Open(new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10));
            outline.Closed = true;
            outline.Elevation = 5;
            Region region = (Region)Region.CreateFromCurves(new DBObjectCollection { outline })[0];

            DBObjectCollection polylines = _Region.dtConvertToPolylines(region);

            Assert.NotEmpty(polylines);
            foreach (DBObject o in polylines)
                Assert.Equal(5, ((Curve)o).StartPoint.Z, 6);
        }

        [Fact]
        public void OptimizeVertices_KeepsTheEndsOfAnOpenPolylineAndItsArcs()
        {
            // The last vertex lies on the line from the one before to the first: an open polyline keeps it.
            Polyline hook = Open(new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10), new Point2d(0, 5));
            _Polyline.dtOptimizeVertizies(hook);
            Assert.Equal(5, hook.NumberOfVertices);

            // A half circle followed by a straight segment in line with its chord.
            Polyline arc = Open(new Point2d(0, 0), new Point2d(10, 0), new Point2d(20, 0));
            arc.SetBulgeAt(0, 1);
            _Polyline.dtOptimizeVertizies(arc);
            Assert.Equal(3, arc.NumberOfVertices);

            // A vertex in the middle of a straight run still goes.
            Polyline run = Open(new Point2d(0, 0), new Point2d(5, 0), new Point2d(10, 0), new Point2d(10, 10));
            _Polyline.dtOptimizeVertizies(run);
            Assert.Equal(3, run.NumberOfVertices);
        }

        [Fact]
        public void IsClockwise_OutlineClosedWithinTolerance()
        {
            // Counter-clockwise, the last point 5e-7 beside the first.
            Point3dCollection ccw = new Point3dCollection(new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0), new Point3d(5e-7, 0, 0) });
            Assert.False(_PointCollection.dtIsClockwise(ccw));
        }

        [Fact]
        public void RemoveFormatsTakesTheBackgroundOnlyWhenAsked()
        {
            MText text = new MText { Contents = @"{\fArial;Wand}", BackgroundFill = true };
            text.dtRemoveFormats(false);
            Assert.Equal("Wand", text.Contents);
            Assert.True(text.BackgroundFill);
            text.dtRemoveFormats(true);
            Assert.False(text.BackgroundFill);
        }

        [Fact]
        public void DictionaryClone_ReturnsTheDictionaryHoldingTheCopies()
        {
            Database db = new Database(true, true);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                DBDictionary source = new DBDictionary(), target = new DBDictionary();
                nod.SetAt("Quelle", source);
                nod.SetAt("Ziel", target);
                source.SetAt("Eintrag", new Xrecord());

                DBDictionary copy = source.dtClone(tr, target);

                Assert.True(copy.Contains("Eintrag"));
                Assert.NotEqual(source.GetAt("Eintrag"), copy.GetAt("Eintrag"));
            }
        }
    }
}
