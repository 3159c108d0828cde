/*
 * Converts between Point2d and Point3d, tests whether a point lies inside a polygon, compares
 * points within a tolerance, and finds midpoints. Each dtIsInside overload flattens its collection
 * into X and Y arrays with dtToCoordinatenListe and passes them to one even-odd crossing test, so
 * any Z values are ignored. The equality checks combine per-axis _Double.dtEqual tests with a
 * straight-line distance limit.
 */
using Autodesk.AutoCAD.Geometry;
using _Double = csExtensions._Double;

namespace AcObjectExtensions
{
    //------------------------------------------------------------------------------
    // Erweiterungsmethoden für Objekte der Klasse 'Point2d'
    //------------------------------------------------------------------------------
    public static class _Point
    {
        #region Point2dExtensions

        public static Point3d dtToPoint3d(this Point2d _p)
        {
            return new Point3d(_p.X, _p.Y, 0);
        }

        public static Point3d dtToPoint3d(this Point2d _p, double _z)
        {
            return new Point3d(_p.X, _p.Y, _z);
        }
        #endregion

        #region Point3dExtensions

        public static Point2d dtToPoint2d(this Point3d _p)
        {
            return new Point2d(_p.X, _p.Y);
        }

        #endregion

        #region isInsideUeberladungen

        public static bool dtIsInside(this Point2d _p, Point3dCollection _PointCollection)
        {
            // Double Arrays mit x- und y-Koordinaten der Polygonpunkte
            double[] aPolyX = new double[0]; double[] aPolyY = new double[0];
            _PointCollection.dtToCoordinatenListe(out aPolyX, out aPolyY);

            return isPointInsidePolygon(aPolyX, aPolyY, _p.X, _p.Y);
        }

        public static bool dtIsInside(this Point3d _p, Point3dCollection _PointCollection)
        {
            // Double Arrays mit x- und y-Koordinaten der Polygonpunkte
            double[] aPolyX = new double[0]; double[] aPolyY = new double[0];
            _PointCollection.dtToCoordinatenListe(out aPolyX, out aPolyY);

            return isPointInsidePolygon(aPolyX, aPolyY, _p.X, _p.Y);
        }

        public static bool dtIsInside(this Point3d _p, Point2dCollection _PointCollection)
        {
            // Double Arrays mit x- und y-Koordinaten der Polygonpunkte
            double[] aPolyX = new double[0]; double[] aPolyY = new double[0];
            _PointCollection.dtToCoordinatenListe(out aPolyX, out aPolyY);

            return isPointInsidePolygon(aPolyX, aPolyY, _p.X, _p.Y);
        }

        public static bool dtIsInside(this Point2d _p, Point2dCollection _PointCollection)
        {
            // Double Arrays mit x- und y-Koordinaten der Polygonpunkte
            double[] aPolyX = new double[0]; double[] aPolyY = new double[0];
            _PointCollection.dtToCoordinatenListe(out aPolyX, out aPolyY);

            return isPointInsidePolygon(aPolyX, aPolyY, _p.X, _p.Y);
        }

        // Private Funktion
        private static bool isPointInsidePolygon(double[] x, double[] y, double pointX, double pointY)
        {
            bool result = false;
            int polyCorners = x.Length;
            int j = 0;

            for (int i = 0; i < polyCorners; i++)
            {
                j++;
                if (j == polyCorners)
                    j = 0;
                if (((y[i] < pointY) && (y[j] >= pointY)) || ((y[j] < pointY) && (y[i] >= pointY)))
                {
                    if (x[i] + (pointY - y[i]) / (y[j] - y[i]) * (x[j] - x[i]) < pointX)
                    {
                        result = !result;
                    }
                }
            }
            return result;
        }

        #endregion

        #region isEqual

        /// <summary>
        /// With a tolerance of 0 the distance test passes only for coincident points.
        /// </summary>
        public static bool dtIsEqualTo(this Point3d _p, Point3d _p2)
        {
            return _p.dtIsEqualTo(_p2, 0);
        }

        public static bool dtIsEqualTo(this Point2d _p, Point2d _p2)
        {
            return _p.dtIsEqualTo(_p2, 0);
        }

        public static bool dtIsEqualTo(this Point2d _p, Point2d _p2, double _Fuzzy)
        {
            // The distance limit is stricter than the per-axis tests for diagonal offsets: an
            // offset of (0.8,0.8) with tolerance 1 is about 1.13 away, so the result is false.
            return _Double.dtEqual(_p.X, _p2.X, _Fuzzy) && _Double.dtEqual(_p.Y, _p2.Y, _Fuzzy) && _Fuzzy >= _p.GetDistanceTo(_p2);
        }

        public static bool dtIsEqualTo(this Point3d _p, Point3d _p2, double _Fuzzy)
        {
            return _Double.dtEqual(_p.X, _p2.X, _Fuzzy) && _Double.dtEqual(_p.Y, _p2.Y, _Fuzzy) && _Double.dtEqual(_p.Z, _p2.Z, _Fuzzy) && _Fuzzy >= _p.DistanceTo(_p2);
        }

        #endregion

        public static Point3d dtGetMidPointTo(this Point3d _FromPoint, Point3d _ToPoint)
        {
            // Half the vector added to the start point: (0,0,0) to (4,2,0) gives (2,1,0).
            return _FromPoint.Add(_FromPoint.GetVectorTo(_ToPoint).MultiplyBy(0.5));
        }
    }
}
