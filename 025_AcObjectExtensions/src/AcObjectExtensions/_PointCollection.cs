using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;


namespace AcObjectExtensions
{
    static class _PointCollection
    {
        #region Point2d/Point3d
        /// <summary>
        /// Konvertiert die übergebene Point3dCollection in eine Point2dCollection
        /// </summary>
        /// <param name="_PointCollection">Point3dCollection</param>
        /// <returns>Point2dCollection</returns>
        internal static Point2dCollection dtToPoint2dCollection(this Point3dCollection _PointCollection)
        {
            Point2dCollection pcReturn = new Point2dCollection();
            foreach (Point3d pt3D in _PointCollection)
            {
                // Z is discarded. Points that differ only in Z become identical.
                pcReturn.Add(new Point2d(pt3D.X, pt3D.Y));
            }
            return pcReturn;
        }
        /// <summary>
        /// Konvertiert die übergebene Point2dCollection in eine Point3dCollection
        /// </summary>
        /// <param name="_PointCollection">Point2dCollection</param>
        /// <returns>Point3dCollection</returns>
        internal static Point3dCollection dtToPoint2dCollection(this Point2dCollection _PointCollection)
        {
            Point3dCollection pcReturn = new Point3dCollection();
            foreach (Point2d pt2D in _PointCollection)
            {
                // Z is set to 0, so a 2D-to-3D-to-2D round trip keeps X and Y unchanged.
                pcReturn.Add(new Point3d(pt2D.X, pt2D.Y, 0));
            }
            return pcReturn;
        }
        /// <summary>
        /// Zerlegt eine Punktliste in ihre X-, Y- und Z-Koordinaten
        /// </summary>
        /// <param name="_PointCollection">zu zerlegende Punktliste</param>
        /// <param name="_XCoos">X-Koordinaten</param>
        /// <param name="_YCoos">Y-Koordinaten</param>
        /// <param name="_ZCoos">Z-Koordinaten</param>
        internal static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos, out double[] _ZCoos)
        {
            // All arrays have Count entries and share indices, so index i describes the i-th
            // point. An empty collection gives empty arrays.
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            _ZCoos = new double[_PointCollection.Count];
            int i = 0;
            foreach (Point3d pt in _PointCollection)
            {
                _XCoos[i] = pt.X;
                _YCoos[i] = pt.Y;
                _ZCoos[i] = pt.Z;
                i++;
            }
        }
        /// <summary>
        /// Zerlegt eine Punktliste in ihre X- und Y-Koordinaten
        /// </summary>
        /// <param name="_PointCollection">zu zerlegende Punktliste</param>
        /// <param name="_XCoos">X-Koordinaten</param>
        /// <param name="_YCoos">Y-Koordinaten</param>
        internal static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            int i = 0;
            foreach (Point3d pt in _PointCollection)
            {
                _XCoos[i] = pt.X;
                _YCoos[i] = pt.Y;
                i++;
            }
        }
        /// <summary>
        /// Zerlegt eine Punktliste in ihre X- und Y-Koordinaten
        /// </summary>
        /// <param name="_PointCollection">zu zerlegende Punktliste</param>
        /// <param name="_XCoos">X-Koordinaten</param>
        /// <param name="_YCoos">Y-Koordinaten</param>
        internal static void dtToCoordinatenListe(this Point2dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            int i = 0;
            foreach (Point2d pt in _PointCollection)
            {
                _XCoos[i] = pt.X;
                _YCoos[i] = pt.Y;
                i++;
            }
        }
        #endregion
        #region Enthalten von Punkt
        /// <summary>
        /// Kontrolle, ob der Punkt innerhalb der Punkcollection liegt
        /// </summary>
        /// <param name="_PointCollection">zu untersuchende Punktcollection</param>
        /// <param name="_Point">Punkt</param>
        /// <returns>true, wenn der Punkt innerhalb liegt</returns>
        internal static bool dtPointIsInside(this Point3dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        /// <summary>
        /// Kontrolle, ob der Punkt innerhalb der Punkcollection liegt
        /// </summary>
        /// <param name="_PointCollection">zu untersuchende Punktcollection</param>
        /// <param name="_Point">Punkt</param>
        /// <returns>true, wenn der Punkt innerhalb liegt</returns>
        internal static bool dtPointIsInside(this Point2dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        /// <summary>
        /// Kontrolle, ob der Punkt innerhalb der Punkcollection liegt
        /// </summary>
        /// <param name="_PointCollection">zu untersuchende Punktcollection</param>
        /// <param name="_Point">Punkt</param>
        /// <returns>true, wenn der Punkt innerhalb liegt</returns>
        internal static bool dtPointIsInside(this Point3dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        /// <summary>
        /// Kontrolle, ob der Punkt innerhalb der Punkcollection liegt
        /// </summary>
        /// <param name="_PointCollection">zu untersuchende Punktcollection</param>
        /// <param name="_Point">Punkt</param>
        /// <returns>true, wenn der Punkt innerhalb liegt</returns>
        internal static bool dtPointIsInside(this Point2dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        #endregion
        #region Polylines erstellen
        /// <summary>
        /// Generierung einer Polyline2d (zweidimensionale Polyline) anhatd einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <returns>Polyline2d</returns>
        internal static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection)
        {
            // Polyline2d needs one bulge per vertex. Zeros give straight segments. This overload
            // is always closed.
            DoubleCollection bulges = new DoubleCollection();
            foreach (Point3d pt in _PointCollection) 
                bulges.Add(0);
            return new Polyline2d(Poly2dType.SimplePoly,
                _PointCollection,
                0,
                true,
                0,
                0,
                bulges);
        }
        /// <summary>
        /// Generierung einer Polyline2d (zweidimensionale Polyline) anhatd einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <param name="_Closing">Polyline geschlossen? Ja, wenn true</param>
        /// <returns>Polyline2d</returns>
        internal static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            DoubleCollection bulges = new DoubleCollection();
            foreach (Point3d pt in _PointCollection)
                bulges.Add(0);
            return new Polyline2d(Poly2dType.SimplePoly,
                _PointCollection,
                0,
                _Closing,
                0,
                0,
                bulges);
        }
        /// <summary>
        /// Generierung einer Polyline3d anhatd einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <param name="_Closing">Polyline geschlossen? Ja, wenn true</param>
        /// <returns>Polyline3d</returns>
        internal static Polyline3d dtCreatePolyline3dBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            return new Polyline3d(Poly3dType.SimplePoly,
                _PointCollection,
                _Closing);
        }
        /// <summary>
        /// Generierung einer Polyline anhand einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <returns>Polyline</returns>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection)
        {
            // Z is dropped. Every bulge is 0, giving straight segments, and the polyline stays
            // open.
            Point2dCollection p2c = new Point2dCollection();
            DoubleCollection dblColl = new DoubleCollection();
            foreach (Point3d p in _PointCollection)
            {
                dblColl.Add(0);
                p2c.Add(p.dtToPoint2d()); 
            }
            return dtCreatePolylineBy(p2c, dblColl, false);
        }
        /// <summary>
        /// Generierung einer Polyline anhand einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <returns>Polyline</returns>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection)
        {
            DoubleCollection dblColl = new DoubleCollection();
            foreach (Point2d p in _PointCollection)
            {
                dblColl.Add(0);
            }
            return dtCreatePolylineBy(_PointCollection, dblColl, false);
        }
        /// <summary>
        /// Generierung einer Polyline anhand einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <param name="_Closing">Polyline geschlossen? Ja, wenn true</param>
        /// <returns>Polyline</returns>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            Point2dCollection p2c = new Point2dCollection();
            DoubleCollection dblColl = new DoubleCollection();
            foreach (Point3d p in _PointCollection) 
            {
                dblColl.Add(0);
                p2c.Add(p.dtToPoint2d());
            }
            return dtCreatePolylineBy(p2c, dblColl, _Closing);
        }
        /// <summary>
        /// Generierung einer Polyline anhand einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <param name="_Closing">Polyline geschlossen? Ja, wenn true</param>
        /// <returns>Polyline</returns>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, bool _Closing)
        {
            DoubleCollection dblColl = new DoubleCollection();
            foreach (Point2d p in _PointCollection)
            {
                dblColl.Add(0);
            }
            return dtCreatePolylineBy(_PointCollection, dblColl, _Closing);
        }

        /// <summary>
        /// Generierung einer Polyline anhand einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <param name="_bulges">Aufweitungen für die Polylinesegmente</param>
        /// <param name="_Closing">Polyline geschlossen? Ja, wenn true</param>
        /// <returns>Polyline</returns>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {
            Point2dCollection p2c = new Point2dCollection();
            foreach (Point3d p in _PointCollection) 
                p2c.Add(p.dtToPoint2d());
            return dtCreatePolylineBy(p2c, _bulges, _Closing);
        }
        /// <summary>
        /// Generierung einer Polyline anhand einer Punktliste
        /// </summary>
        /// <param name="_PointCollection">Punktliste</param>
        /// <param name="_bulges">Aufweitungen für die Polylinesegmente</param>
        /// <param name="_Closing">Polyline geschlossen? Ja, wenn true</param>
        /// <returns>Polyline</returns>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {
            Polyline pl = new Polyline();
            // The bulges must hold at least as many entries as there are points, or indexing
            // throws. Vertices are appended in order, so index i is also the next free position.
            for (int i = 0; i < _PointCollection.Count; i++)
                pl.AddVertexAt(i, _PointCollection[i], _bulges[i], 0, 0);
            // Closed is set after the vertices are added, so the closing segment uses the last
            // vertex's bulge.
            pl.Closed = _Closing;
            return pl;
        }
        #endregion
        #region Typen in List<> konvertieren
        /// <summary>
        /// konvertiert eine Point3dCollection in eine Liste von Point3d
        /// </summary>
        /// <param name="_PointCollection">übergebene Point3dCollection</param>
        /// <returns>Liste von Point3d</returns>
        internal static List<Point3d> dtToList (this Point3dCollection _PointCollection)
        {
            List<Point3d> _Liste = new List<Point3d>();
            foreach (Point3d pt in _PointCollection)
                _Liste.Add(pt);

            return _Liste;
        }
        /// <summary>
        /// konvertiert eine Point2dCollection in eine Liste von Point2d
        /// </summary>
        /// <param name="_PointCollection">übergebene Point2dCollection</param>
        /// <returns>Liste von Point2d</returns>
        internal static List<Point2d> dtToList(this Point2dCollection _PointCollection)
        {
            List<Point2d> _Liste = new List<Point2d>();
            foreach (Point2d pt in _PointCollection)
                _Liste.Add(pt);

            return _Liste;
        }
        #endregion
        #region List<> in PointX Collection konvertieren
        /// <summary>
        /// konvertiert eine Liste von Point3d in eine Point3dCollection
        /// </summary>
        /// <param name="_plist">Liste, die zu konvertieren ist</param>
        /// <returns>Point3dCollection</returns>
        internal static Point3dCollection dtToPoint3dCollection (this List<Point3d> _plist)
        {
            Point3dCollection pc = new Point3dCollection();
            foreach (Point3d pt in _plist)
                pc.Add(pt);
            return pc;
        }
        /// <summary>
        /// konvertiert eine Liste von Point2d in eine Point2dCollection
        /// </summary>
        /// <param name="_plist">Liste, die zu konvertieren ist</param>
        /// <returns>Point2dCollection</returns>
        internal static Point2dCollection dtToPoint3dCollection(this List<Point2d> _plist)
        {
            Point2dCollection pc = new Point2dCollection();
            foreach (Point2d pt in _plist)
                pc.Add(pt);
            return pc;
        }
        #endregion
        #region Doops rausfiltern
        /// <summary>
        /// entfernt doppelte Punkte die aufeinander folgen aus der übergebenen Punktliste
        /// </summary>
        /// <param name="_pcs">übergebene Punktliste</param>
        /// <returns>bereinigte Punktliste</returns>
        internal static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs) {
            Point3dCollection pcsRet = new Point3dCollection();
            foreach (Point3d pt in _pcs)
                if (pcsRet.Count == 0) pcsRet.Add(pt);
                else if (! pcsRet[pcsRet.Count - 1].dtIsEqualTo(pt, 0.000005)) pcsRet.Add(pt);
            return pcsRet;
        }
        /// <summary>
        /// entfernt doppelte Punkte aus der übergebenen Punktliste
        /// </summary>
        /// <param name="_pcs">übergebene Punktliste</param>
        /// <param name="_AuchWennNichtAufeinanderFolgend">falls true: doppelte Punkte werden auch entfernt, wenn sie nicht aufeinander folgen</param>
        /// <returns>bereinigte Punktliste</returns>
        internal static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs, bool _AuchWennNichtAufeinanderFolgend)
        {
            Point3dCollection pcsRet = new Point3dCollection();
            foreach (Point3d pt in _pcs)
                if (pcsRet.Count == 0) pcsRet.Add(pt);
                else if (!_AuchWennNichtAufeinanderFolgend && !pcsRet[pcsRet.Count - 1].dtIsEqualTo(pt, 0.000005)) pcsRet.Add(pt);
                else
                {
                    bool löschen = false;
                    // A linear scan over all points kept so far, so cost grows quadratically with
                    // the point count. The first occurrence wins.
                    foreach (Point3d pt2 in pcsRet)
                    if (pt2.dtIsEqualTo(pt, 0.000005)) {
                        löschen = true;
                        break;
                    }
                    if (!löschen) pcsRet.Add(pt);
                }
            return pcsRet;
        }
        #endregion
        #region Line.cs-ÄquivalenteMethoden
        /// <summary>
        /// Bestimmung, ob das Polygon im Uhrzeigersinn oder entgegen des Uhrzeigersinns ist 
        /// </summary>
        /// <param name="_p2c">übergebene Kollektion von Punkten (muss geschlossen sein)</param>
        /// <returns>stimmt (true) / stimmt nicht (false)</returns>
        internal static bool dtIsClockwise(this Point2dCollection _p2c) {
            // Converts to Point3d with Z = 0 before the check. GetIsClockwise may append a closing
            // point, but only to this temporary list.
            return GetIsClockwise(_p2c.dtToPoint2dCollection().dtToList());
        }
        /// <summary>
        /// Bestimmung, ob das Polygon im Uhrzeigersinn oder entgegen des Uhrzeigersinns ist 
        /// </summary>
        /// <param name="_p3c">übergebene Kollektion von Punkten (muss geschlossen sein, Z wird nicht beachtet)</param>
        /// <returns>stimmt (true) / stimmt nicht (false)</returns>
        internal static bool dtIsClockwise(this Point3dCollection _p3c) {
            // The list is a fresh copy, so the closing point GetIsClockwise may append does not
            // reach the caller's collection.
            return GetIsClockwise(_p3c.dtToList());
        }

        /// <summary>
        /// Bestimmung, ob das Polygon im Uhrzeigersinn oder entgegen des Uhrzeigersinns ist 
        /// </summary>
        /// <param name="_points">zu prüfende Punkte (bilden ein Polygon, muss geschlossen sein)</param>
        /// <returns>stimmt (true) / stimmt nicht (false)</returns>
        internal static bool GetIsClockwise(List<Point3d> _points)
        {

            // Closes the polygon by appending the first point when first and last differ by more
            // than 0.000001. This changes the caller's list, and it throws on an empty list.
            if (!_points[0].dtIsEqualTo(_points[_points.Count - 1], 0.000001))
            {
                _points.Add(_points[0]);
            }

            List<Vector3d> edges = new List<Vector3d>();
            bool clocwise = true;
            float two_pi = (float)(2 * Math.PI);
            //Copy list because Last Point is the same. Because of Asociative Source
            int length = _points.Count;

            // Same tolerance as the check above, so after it the list counts as closed and no
            // extra slot is added.
            if (!_points[0].dtIsEqualTo(_points[length - 1], 0.000001))
            {
                length += 1;
            }
            // When the list is open, the array gets one extra slot, which is then filled with the
            // first point so the last edge returns to the start.
            Point3d[] workList = new Point3d[length];
            _points.CopyTo(workList);
            if (length != _points.Count)
            {
                workList[length - 1] = workList[0];
            }

            // One edge per consecutive pair. For a closed square of 5 points this gives 4 edges.
            for (int i = 0; i < length - 1; i++)
            {
                Point3d currPoint = workList[i];
                Point3d nextPoint = workList[i + 1];
                edges.Add(currPoint.GetVectorTo(nextPoint));
            }
            int edgesCn = edges.Count;
            float sum = 0;
            // The modulo pairs the last edge with the first, so every corner's turn angle is
            // counted exactly once.
            for (int i = 0; i < edges.Count; i++)
            {
                // GetAngleTo returns an unsigned angle in radians, despite the variable name. The
                // sign comes from the cross product below.
                float angleBetweenToedgesDeg = (float)(edges[i].GetAngleTo(edges[(i + 1) % edgesCn]));
                //determinieren ob rechts oder links
                var z = edges[i].CrossProduct(edges[(i + 1) % edgesCn]);
                // A positive Z of the cross product means a left (counter-clockwise) turn, which
                // is counted negative. Z coordinates of the points still affect the edge vectors.
                if (z.Z > 0)
                {
                    angleBetweenToedgesDeg = -angleBetweenToedgesDeg;
                }

                sum += angleBetweenToedgesDeg;
            }

            // Turns the summed turning angle into a count of full turns. A clockwise square sums
            // to +2π, which gives 1. A counter-clockwise square gives -1.
            sum = sum / two_pi;

            // Checks whether the turn count is close to a whole number, within 0.005 on either
            // side of it. Float precision is the reason this tolerance is larger than in the
            // double variant below.
            float toCompare = (float)Math.Floor(sum);
            float st = 0.005f;
            if (!((sum - toCompare < st) || (toCompare + 1 - sum < st)))
            {
                clocwise = false;
            }
            // A negative total means counter-clockwise. A sum near 0, for example when all points
            // are collinear, still returns true.
            if (sum < 0)
            {
                clocwise = false;
            }

            return clocwise;
        }
        /// <summary>
        /// Bestimmung, ob das Polygon im Uhrzeigersinn oder entgegen des Uhrzeigersinns ist 
        /// </summary>
        /// <param name="_points">zu prüfende Punkte (bilden ein Polygon, muss geschlossen sein)</param>
        /// <returns>stimmt (true) / stimmt nicht (false)</returns>
        internal static bool GetIsClockwiseALT(List<Point3d> _points)
        {
            List<Vector3d> edges = new List<Vector3d>();
            bool clocwise = true;
            double two_pi = 2 * Math.PI;
            //Copy list because Last Point is the same. Because of Asociative Source
            int length = _points.Count;

            if (_points[0] != _points[length - 1])
            {
                length += 1;
            }
            Point3d[] workList = new Point3d[length];
            _points.CopyTo(workList);
            if (length != _points.Count)
            {
                workList[length - 1] = workList[0];
            }

            for (int i = 0; i < length - 1; i++)
            {
                Point3d currPoint = workList[i];
                Point3d nextPoint = workList[i + 1];
                edges.Add(currPoint.GetVectorTo(nextPoint));
            }
            int edgesCn = edges.Count;
            double sum = 0;
            for (int i = 0; i < edges.Count; i++)
            {
                double angleBetweenToedgesDeg = edges[i].GetAngleTo(edges[(i + 1) % edgesCn]);
                //determinieren ob rechts oder links
                var z = edges[i].CrossProduct(edges[(i + 1) % edgesCn]);
                if (z.Z > 0)
                {
                    angleBetweenToedgesDeg = -angleBetweenToedgesDeg;
                }

                sum += angleBetweenToedgesDeg;
            }
            sum = sum / two_pi;

            double toCompare = Math.Floor(sum);
            double st = .000001;
            if (!((sum - toCompare < st) || (toCompare + 1 - sum < st)))
            {
                clocwise = false;
            }
            if (sum < 0)
            {
                clocwise = false;
            }

            return clocwise;
        }
        #endregion
    }
}
