using Teigha.DatabaseServices;
using Teigha.Geometry;

using System;
using System.Collections.Generic;
using System.Linq;

namespace AcObjectExtensions
{
    /// <summary>
    /// Extension helpers for Teigha point collections; every method returns a new collection or
    /// entity and leaves its input unchanged, except GetIsClockwise, which may append to the list
    /// it is given.
    /// </summary>
    internal static class _PointCollection
    {
        /// <summary>
        /// Wandelt eine 3D-Punktliste in eine 2D-Punktliste um.
        /// </summary>
        /// <param name="_PointCollection">Zu verwandelnde Point3dCollection.</param>
        /// <returns>Point2dCollection.</returns>
        internal static Point2dCollection dtToPoint2dCollection(this Point3dCollection _PointCollection)
        {
            Point2dCollection _p2c = new Point2dCollection();
            foreach (Point3d _point in _PointCollection)
                _p2c.Add(new Point2d(_point.X, _point.Y));

            return _p2c;
        }

        /// <summary>
        /// Wandelt eine 2D-Punktliste in eine 3D-Punktliste um.
        /// </summary>
        /// <param name="_PointCollection">zu verwandelnde Point2dCollection.</param>
        /// <returns>Point3dCollection.</returns>
        internal static Point3dCollection dtToPoint2dCollection(this Point2dCollection _PointCollection)
        {
            Point3dCollection _p2c = new Point3dCollection();
            foreach (Point2d _point in _PointCollection)
                _p2c.Add(new Point3d(_point.X, _point.Y, 0));

            return _p2c;
        }

        /// <summary>
        /// Liefert eine Liste der X-, Y- und Z-Koordinaten.
        /// </summary>
        /// <param name="_PointCollection">Zu verwendende Point3dCollection.</param>
        /// <param name="_XCoos">Liste der X-Koordinaten.</param>
        /// <param name="_YCoos">Liste der Y-Koordinaten.</param>
        /// <param name="_ZCoos">Liste der Z-Koordinaten.</param>
        internal static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos, out double[] _ZCoos)
        {
            // Arrays are sized from Count, so an empty collection yields three empty arrays, not
            // null.
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            _ZCoos = new double[_PointCollection.Count];
            int i = 0;
            foreach (Point3d _point in _PointCollection)
            {
                _XCoos[i] = _point.X;
                _YCoos[i] = _point.Y;
                _ZCoos[i] = _point.Z;
                i++;
            }
        }
        
        /// <summary>
        /// Liefert eine Liste der X- und Y-Koordinaten.
        /// </summary>
        /// <param name="_PointCollection">Zu verwendende Point3dCollection.</param>
        /// <param name="_XCoos">Liste der X-Koordinaten.</param>
        /// <param name="_YCoos">Liste der Y-Koordinaten.</param>
        internal static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            int i = 0;
            foreach (Point3d _point in _PointCollection)
            {
                _XCoos[i] = _point.X;
                _YCoos[i] = _point.Y;
                i++;
            }
        }

        /// <summary>
        /// Liefert eine Liste der X- und Y-Koordinaten.
        /// </summary>
        /// <param name="_PointCollection">Zu verwendende Point2dCollection.</param>
        /// <param name="_XCoos">Liste der X-Koordinaten.</param>
        /// <param name="_YCoos">Liste der Y-Koordinaten.</param>
        internal static void dtToCoordinatenListe(this Point2dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            int i = 0;
            foreach (Point2d _point in _PointCollection)
            {
                _XCoos[i] = _point.X;
                _YCoos[i] = _point.Y;
                i++;
            }
        }

        /// <summary>
        /// Prüft, ob ein Punkt innerhalb (einschließlich Rand) der Punktliste liegt.
        /// </summary>
        /// <param name="_PointCollection">Zu verwendende Point3dCollection.</param>
        /// <param name="_Point">zu verwendeder Prüfpunkt.</param>
        /// <returns>True, wenn Punkt innerhalb der Punktliste liegt, andernfalls False.</returns>
        internal static bool dtPointIsInside(this Point3dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }

        /// <summary>
        /// Prüft, ob ein Punkt innerhalb (einschließlich Rand) der Punktliste liegt.
        /// </summary>
        /// <param name="_PointCollection">Zu verwendende Point2dCollection.</param>
        /// <param name="_Point">zu verwendeder Prüfpunkt.</param>
        /// <returns>True, wenn Punkt innerhalb der Punktliste liegt, andernfalls False.</returns>
        internal static bool dtPointIsInside(this Point2dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }

        /// <summary>
        /// Prüft, ob ein Punkt innerhalb (einschließlich Rand) der Punktliste liegt.
        /// </summary>
        /// <param name="_PointCollection">Zu verwendende Point3dCollection.</param>
        /// <param name="_Point">zu verwendeder Prüfpunkt.</param>
        /// <returns>True, wenn Punkt innerhalb der Punktliste liegt, andernfalls False.</returns>
        internal static bool dtPointIsInside(this Point3dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }

        /// <summary>
        /// Prüft, ob ein Punkt innerhalb (einschließlich Rand) der Punktliste liegt.
        /// </summary>
        /// <param name="_PointCollection">Zu verwendende Point2dCollection.</param>
        /// <param name="_Point">zu verwendeder Prüfpunkt.</param>
        /// <returns>True, wenn Punkt innerhalb der Punktliste liegt, andernfalls False.</returns>
        internal static bool dtPointIsInside(this Point2dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Vortliegenhöhe, ohne Sofffithöhe (gültig für alle Vertices) und ohne Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <returns>Polyline2d.</returns>
        internal static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection)
        {
            DoubleCollection _DblCol = new DoubleCollection();
            foreach (Point3d _p3d in _PointCollection)
                _DblCol.Add(0.0);

            // Always closed, with one zero bulge per point; the DoubleCollection length must match
            // the point count.
            return new Polyline2d(Poly2dType.SimplePoly, _PointCollection, 0.0, true, 0.0, 0.0, _DblCol);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Vortliegenhöhe, ohne Sofffithöhe (gültig für alle Vertices) und ohne Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <param name="_Closing">ist die Polylinie geschlossen.</param>
        /// <returns>Polyline2d.</returns>
        internal static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            DoubleCollection _DblCol = new DoubleCollection();
            foreach (Point3d _p3d in _PointCollection)
                _DblCol.Add(0.0);

            return new Polyline2d(Poly2dType.SimplePoly, _PointCollection, 0.0, _Closing, 0.0, 0.0, _DblCol);
        }

        /// <summary>
        /// Erstellt eine 3D-Polylinie ohne Vortliegenhöhe, ohne Sofffithöhe (gültig für alle Vertices) und ohne Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <param name="_Closing">ist die Polylinie geschlossen.</param>
        /// <returns>Polyline3d.</returns>
        internal static Polyline3d dtCreatePolyline3dBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            DoubleCollection _DblCol = new DoubleCollection();
            foreach (Point3d _p3d in _PointCollection)
                _DblCol.Add(0.0);

            // The bulge collection built above is not passed on; Polyline3d takes only the points
            // and the closed flag.
            return new Polyline3d(Poly3dType.SimplePoly, _PointCollection, _Closing);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Startbreite, ohne Endbreite (gültig für alle Vertices) und ohne Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <returns>Polyline.</returns>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection)
        {
            Point2dCollection _p2c = new Point2dCollection();
            DoubleCollection _dc = new DoubleCollection();
            foreach (Point3d _p3d in _PointCollection)
            {
                _dc.Add(0.0);
                // Z is dropped; the lightweight Polyline stores 2D vertices only.
                _p2c.Add(_p3d.dtToPoint2d());
            }

            return _p2c.dtCreatePolylineBy(_dc, false);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Startbreite, ohne Endbreite (gültig für alle Vertices) und ohne Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <returns>Polyline.</returns>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection)
        {
            DoubleCollection _dc = new DoubleCollection();
            foreach (Point2d _p2d in _PointCollection)
                _dc.Add(0.0);

            return _PointCollection.dtCreatePolylineBy(_dc, false);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Startbreite, ohne Endbreite (gültig für alle Vertices) und ohne Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <param name="_Closing">ist die Polylinie geschlossen.</param>
        /// <returns>Polyline.</returns>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            Point2dCollection _p2c = new Point2dCollection();
            DoubleCollection _dc = new DoubleCollection();
            foreach (Point3d _p3d in _PointCollection)
            {
                _dc.Add(0.0);
                _p2c.Add(_p3d.dtToPoint2d());
            }

            return _p2c.dtCreatePolylineBy(_dc, _Closing);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Startbreite, ohne Endbreite (gültig für alle Vertices) und ohne Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <param name="_Closing">ist die Polylinie geschlossen.</param>
        /// <returns>Polyline.</returns>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, bool _Closing)
        {
            DoubleCollection _dc = new DoubleCollection();
            foreach (Point2d _p3d in _PointCollection)
                _dc.Add(0.0);

            return _PointCollection.dtCreatePolylineBy(_dc, _Closing);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Startbreite, ohne Endbreite (gültig für alle Vertices) mit den angegebenen Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <param name="_Closing">ist die Polylinie geschlossen.</param>
        /// <returns>Polyline.</returns>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {
            Point2dCollection _p2c = new Point2dCollection();
            foreach (Point3d _p3d in _PointCollection)
                _p2c.Add(_p3d.dtToPoint2d());

            return _p2c.dtCreatePolylineBy(_bulges, _Closing);
        }

        /// <summary>
        /// Erstellt eine 2D-Polylinie ohne Startbreite, ohne Endbreite (gültig für alle Vertices) mit den angegebenen Bulges.
        /// Reihenfolge der Vertices wird in der Reihenfolge der Punkte erstellt.
        /// </summary>
        /// <param name="_Closing">ist die Polylinie geschlossen.</param>
        /// <returns>Polyline.</returns>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {
            Polyline _Polyline = new Polyline();
            for (int i = 0; i < _PointCollection.Count; i++)
            {
                // _bulges must hold at least as many entries as there are points, otherwise
                // indexing throws; widths are always zero.
                _Polyline.AddVertexAt(i, _PointCollection[i], _bulges[i], 0.0, 0.0);
            }
            // Closing adds the segment from last to first vertex; the bulge at the last index
            // applies to it only when closed.
            _Polyline.Closed = _Closing;
            return _Polyline;
        }

        /// <summary>
        /// Wandelt eine Punktcollection in eine Liste um.
        /// </summary>
        /// <returns>Liste.</returns>
        internal static List<Point3d> dtToList(this Point3dCollection _PointCollection)
        {
            List<Point3d> _pl = new List<Point3d>();
            foreach (Point3d _p3d in _PointCollection)
                _pl.Add(_p3d);

            return _pl;
        }

        /// <summary>
        /// Wandelt eine Point2dCollection in eine Liste um.
        /// </summary>
        /// <returns>Liste.</returns>
        internal static List<Point2d> dtToList(this Point2dCollection _PointCollection)
        {
            List<Point2d> _pl = new List<Point2d>();
            foreach (Point2d _p2d in _PointCollection)
                _pl.Add(_p2d);

            return _pl;
        }
        
        /// <summary>
        /// Wandelt eine Liste in eine Point3dCollection um.
        /// </summary>
        /// <returns>Point3dCollection.</returns>
        internal static Point3dCollection dtToPoint3dCollection(this List<Point3d> _plist)
        {
            Point3dCollection pcol = new Point3dCollection();
            foreach (var item in _plist)
            {
                pcol.Add(item);
            }
            return pcol;
        }

        /// <summary>
        /// Wandelt eine Liste in eine Point2dCollection um.
        /// </summary>
        /// <returns>Point2dCollection.</returns>
        internal static Point2dCollection dtToPoint3dCollection(this List<Point2d> _plist)
        {
            Point2dCollection pcol = new Point2dCollection();
            foreach (var item in _plist)
            {
                pcol.Add(item);
            }
            return pcol;
        }

        /// <summary>
        /// Löscht alle Punkte, die identisch oder sehr nah an einem Vorgänger liegen (aufeinanderfolgenden).
        /// </summary>
        internal static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs)
        {
            Point3dCollection _pcsNeu = new Point3dCollection();
            foreach (Point3d _p in _pcs)
            {
                if (_pcsNeu.Count==0)
                {
                    _pcsNeu.Add(_p);
                    continue;
                }
                
                // Compares only with the last kept point, so A,B,A keeps all three; tolerance is
                // 5e-6 per dtIsEqualTo.
                if (!_pcsNeu[_pcsNeu.Count-1].dtIsEqualTo(_p, 5e-06))
                    _pcsNeu.Add(_p);
            }
            return _pcsNeu;
        }

        /// <summary>
        /// Löscht alle Punkte, die identisch oder sehr nah an einem Vorgänger liegen. Mit Schalter, ob nur aufeinanderfolgende oder alle.
        /// </summary>
        internal static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs, bool _AuchWennNichtAufeinanderFolgend)
        {
            Point3dCollection _pcsNeu = new Point3dCollection();
            foreach (Point3d _p in _pcs)
            {
                if (_pcsNeu.Count == 0)
                {       
                    _pcsNeu.Add(_p);
                    continue;
                }

                // In consecutive mode a point differing from the last kept one is added directly;
                // one equal to it falls through to the full scan, finds a match and is dropped.
                if (!_AuchWennNichtAufeinanderFolgend && !_pcsNeu[_pcsNeu.Count - 1].dtIsEqualTo(_p, 5e-06))
                {
                    _pcsNeu.Add(_p);
                    continue;
                }

                bool _pdabei = false;
                // Quadratic scan over all kept points when non-consecutive duplicates must be
                // removed; the first occurrence wins and the original order is kept.
                foreach (Point3d _pn in _pcsNeu)
                {
                    if (_pn.dtIsEqualTo(_p, 5e-06))
                    {
                        _pdabei = true;
                        break;
                    }
                }
                if (!_pdabei)
                    _pcsNeu.Add(_p);
            }
            return _pcsNeu;
        }

        /// <summary>
        /// Prüft, ob die Vertexreihenfolge im Uhrzeigersinn ist. Die erste Koordinate ist X, die zweite ist Y.
        /// </summary>
        /// <param name="_p2c">statt Point3dCollection wird hier eine Point2dCollection verwendet.</param>
        /// <returns>True, wenn Punktreihenfolge im Uhrzeigersinn ist.</returns>
        internal static bool dtIsClockwise(this Point2dCollection _p2c)
        {
            // The Point2dCollection is lifted to Z=0 3D points so the shared 3D routine can be
            // used.
            return GetIsClockwise(_p2c.dtToPoint2dCollection().dtToList());
        }

        /// <summary>
        /// Prüft, ob die Vertexreihenfolge im Uhrzeigersinn ist. Die erste Koordinate ist X, die zweite ist Y.
        /// </summary>
        /// <param name="_p3c">Point3dCollection wird verwendet.</param>
        /// <returns>True, wenn Punktreihenfolge im Uhrzeigersinn ist.</returns>
        internal static bool dtIsClockwise(this Point3dCollection _p3c)
        {
            return GetIsClockwise(_p3c.dtToList());
        }

        /// <summary>
        /// Sums the signed turning angles between consecutive edge vectors; a closed polygon turns
        /// by a whole multiple of 2π, and a negative sum counts as counter-clockwise. Needs at
        /// least one point, or indexing _points[0] throws.
        /// </summary>
        internal static bool GetIsClockwise(List<Point3d> _points)
        {
            //http://stackoverflow.com/questions/4776173/find-if-polyline-is-clockwise-or-counterclockwise
            if (!_points[0].dtIsEqualTo(_points[_points.Count - 1], 1e-06))
            {
                // This appends to the caller's list, so a List<Point3d> passed in directly comes
                // back with the start point repeated at the end.
                _points.Add(_points[0]);
            }

            Plane _pl = new Plane(new Point3d(0, 0, 0), new Vector3d(0.0, 0.0, 1.0));

            List<Single> angles = new List<Single>();
            List<Vector3d> Vectors = new List<Vector3d>();
            bool isClockwise = true;
            const Single _2pi = (float)(Math.PI * 2.0);

            Single _angle = 0;
            // Polygon mit Identischer End- und Startcoo erzwingen
            int n = _points.Count;
            // Same tolerance as the check above, so after it n stays at Count.
            if (!_points[0].dtIsEqualTo(_points[n-1], 1e-06))
            {
                n += 1;
            }
            Point3d[] Scoos = new Point3d[n];
            // CopyTo fills only the first _points.Count slots; the extra slot, if any, is filled
            // with the start point just below.
            _points.CopyTo(Scoos);
            if (n != _points.Count)
            {
                Scoos[n-1] = Scoos[0];
            }

            // Vektoren aus den Punkten ermitteln
            for (int i = 0; i < n-1; i++)
            {
                Point3d V1 = Scoos[i];
                Point3d V2 = Scoos[i + 1];

                Vectors.Add(V1.GetVectorTo(V2));
            }

            // Vektoranzahl bestimmen
            int VectorCount = Vectors.Count;

            // Gesamtwinkel und Einzelwinkel ermitteln
            for (int i = 0; i < VectorCount; i++)
            {
                // Winkel Vektor zu X-Achse bestimmen
                Single angle1 = (Single)Vectors[i].GetNormal().AngleOnPlane(_pl);

                //Vektor um diesen Winkel drehen: dann liegt er nah an der X-Achse, der Drehwinkel ist dann angle1 
                Vector3d Vector1 = Vectors[i].GetNormal().RotateBy((-1 * angle1), new Vector3d(0, 0, 1));
                // Die Koos sind nicht ganz genau: bei 1E-6 (rad) bekommt man immer eine passende Zahl von angle2 (Arcos bekommt keine zu große Zahl). Trotzdem dann immer noch einige geringe (1E-16) Abweichungen von der x-achse, sind aber 5 Größenordnungen kleiner.
                Vector1 = Vector1.GetNormal();

                // Winkel X-Achse zu Vektor auf Planarität in x-y-Ebene bestimmen. normalerweise passt er nach Drehung sowieso schon
                Single angle2 = (Single)Vector1.GetNormal().AngleOnPlane(_pl);

                // Einzelwinkel direkt ermitteln
                Single Angle1 = 0;
                Vector3d vToDeck = new Vector3d();

                if (i + 1 == Vectors.Count)
                {
                    Angle1 = (Single)Vectors[0].GetNormal().AngleOnPlane(_pl);
                    vToDeck = Vectors[0].RotateBy((-1 * angle1), new Vector3d(0, 0, 1));
                }
                else
                {
                    Angle1 = (Single)Vectors[i + 1].GetNormal().AngleOnPlane(_pl);
                    vToDeck = Vectors[i + 1].RotateBy((-1 * angle1), new Vector3d(0, 0, 1));
                }
                vToDeck = vToDeck.GetNormal();

                Single Angle2 = (Single)vToDeck.AngleOnPlane(_pl);

                // Winkel Vektor zu X-Achse bestimmen
                Single Angle3 = _2pi - (Single)vToDeck.AngleOnPlane(_pl);

                // GetAngleTo is unsigned (0..π); the cross product sign below supplies the
                // direction, so left turns count negative and right turns positive.
                Single Angle = (Single)Vectors[i].GetAngleTo(Vectors[(i + 1) % VectorCount]);

                Vector3d Vtest = Vectors[i].CrossProduct(Vectors[(i + 1) % VectorCount]);

                // Only Z of the cross product is used, so the turn direction is judged in the XY
                // plane regardless of Z coordinates.
                if (Vtest.Z > 0)
                {
                    // Winkel ist im Gegensinn
                    Angle = -Angle;
                }

                Single grad = (Single)(Angle3 * 180.0 / Math.PI);

                angles.Add(Angle3);

                _angle += Angle;
            }

            // Gesamtwinkel auf 2Pi normieren
            _angle = _angle / _2pi;
            Single f1 = (Single)Math.Floor(_angle);
            Single f2 = 0.005f;
            // Float tolerance of 0.005 turns: a sum not within that of a whole number, e.g. from
            // an open or self-overlapping path, yields false.
            if (!((_angle - f1 < f2) || ((f1 + 1) - _angle < f2)))
            {
                isClockwise = false;
            }

            // Wenn die  Summe negativ ist, die Punkte sind entgegen dem Uhrzeigersinn verlaufend.
            if (_angle < 0)
            {
                isClockwise = false;
            }
            return isClockwise;
        }

        /// <summary>
        /// Same turning-angle test in double precision with a tolerance of 1e-6 turns; unlike
        /// GetIsClockwise it does not append the start point to the caller's list.
        /// </summary>
        internal static bool GetIsClockwiseALT(List<Point3d> _points)
        {
            //http://stackoverflow.com/questions/4776173/find-if-polyline-is-clockwise-or-counterclockwise

            Plane _pl = new Plane(new Point3d(0, 0, 0), new Vector3d(0.0, 0.0, 1.0));

            List<double> angles = new List<double>();
            List<Vector3d> Vectors = new List<Vector3d>();
            bool isClockwise = true;
            const double _2pi = Math.PI * 2;

            double _angle = 0;
            // Polygon mit Identischer End- und Startcoo erzwingen
            int n = _points.Count;
            if (_points[0] != _points[n - 1])
            {
                n += 1;
            }

            Point3d[] Scoos = new Point3d[n];
            _points.CopyTo(Scoos);
            if (n != _points.Count)
            {
                Scoos[n - 1] = Scoos[0];
            }

            // Vektoren aus den Punkten ermitteln
            for (int i = 0; i < n - 1; i++)
            {
                Point3d V1 = Scoos[i];
                Point3d V2 = Scoos[i + 1];

                Vectors.Add(V1.GetVectorTo(V2));
            }

            // Vektoranzahl bestimmen
            int vc = Vectors.Count;

            // Gesamtwinkel und Einzelwinkel ermitteln
            for (int i = 0; i < vc; i++)
            {
                // Winkel Vektor zu X-Achse bestimmen
                double angle1 = Vectors[i].GetNormal().AngleOnPlane(_pl);

                //Vector to Origin 
                Vector3d _VectorURS = Vectors[i].GetNormal().RotateBy((-1 * angle1), new Vector3d(0, 0, 1));
                // Die Koos sind nicht ganz genau: bei 1E-6 (rad) bekommt man immer eine passende Zahl von angle2 (Arcos bekommt keine zu große Zahl). Trotzdem dann immer noch einige geringe (1E-16) Abweichungen von der x-achse, sind aber 5 Größenordnungen kleiner.
                _VectorURS = _VectorURS.GetNormal();

                // Winkel X-Achse zu Vektor auf Planarität in x-y-Ebene bestimmen. normalerweise passt er nach Drehung sowieso schon
                double angle2 = _VectorURS.GetNormal().AngleOnPlane(_pl);

                // Einzelwinkel direkt ermitteln
                double Angle1 = 0;
                Vector3d vToDeck = new Vector3d();

                if (i + 1 == Vectors.Count)
                {
                    Angle1 = Vectors[0].GetNormal().AngleOnPlane(_pl);
                    vToDeck = Vectors[0].RotateBy((-1 * angle1), new Vector3d(0, 0, 1));
                }
                else
                {
                    Angle1 = Vectors[i + 1].GetNormal().AngleOnPlane(_pl);
                    vToDeck = Vectors[i + 1].RotateBy((-1 * angle1), new Vector3d(0, 0, 1));
                }
                vToDeck = vToDeck.GetNormal();

                double Angle2 = vToDeck.AngleOnPlane(_pl);

                // Winkel Vektor zu X-Achse bestimmen
                double Angle3 = _2pi - vToDeck.AngleOnPlane(_pl);

                double Angle = Vectors[i].GetAngleTo(Vectors[(i + 1) % vc]);

                Vector3d Vtest = Vectors[i].CrossProduct(Vectors[(i + 1) % vc]);

                if (Vtest.Z > 0)
                {
                    // Winkel ist im Gegensinn
                    Angle = -Angle;
                }

                double grad = Angle3 * 180.0 / Math.PI;

                angles.Add(Angle3);

                _angle += Angle;
            }

            // Gesamtwinkel auf 2Pi normieren
            _angle = _angle / _2pi;
            double f1 = Math.Floor(_angle);
            // Much tighter than the 0.005 used in the float variant, so rounding noise in nearly
            // collinear edges can flip the result to false.
            double f2 = 0.000001;
            if (!((_angle - f1 < f2) || ((f1 + 1) - _angle < f2)))
            {
                isClockwise = false;
            }

            // Wenn die  Summe negativ ist, die Punkte sind entgegen dem Uhrzeigersinn verlaufend.
            if (_angle < 0)
            {
                isClockwise = false;
            }
            return isClockwise;
        }
    }
}
