using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    /// <summary>
    /// Erweiterung von Punketlisten im AutoCAD
    /// </summary>
    public static class _PointCollection
    {
        public static Point2dCollection dtToPoint2dCollection(this Point3dCollection _PointCollection)
        {
            Point2dCollection pc = new Point2dCollection();
            foreach (Point3d p in _PointCollection)
            {
                pc.Add(new Point2d(p.X, p.Y));
            }

            return pc;
        }

        /// <summary>
        /// Despite its name, this overload returns 3D points with Z set to 0.
        /// </summary>
        public static Point3dCollection dtToPoint2dCollection(this Point2dCollection _PointCollection)
        {
            Point3dCollection pc = new Point3dCollection();
            foreach (Point2d p in _PointCollection)
            {
                pc.Add(new Point3d(p.X, p.Y, 0));
            }

            return pc;
        }

        /// <summary>
        /// Gibt die X,Y,Z Koordinaten als double Listen aus
        /// </summary>
        /// <param name="_XCoos"></param>
        /// <param name="_YCoos"></param>
        /// <param name="_ZCoos"></param>
        public static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos, out double[] _ZCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            _ZCoos = new double[_PointCollection.Count];


            int i = 0;
            foreach (Point3d p in _PointCollection)
            {
                _XCoos[i] = p.X;
                _YCoos[i] = p.Y;
                _ZCoos[i] = p.Z;

                i++;
            }
        }

        public static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
           


            int i = 0;
            foreach (Point3d p in _PointCollection)
            {
                _XCoos[i] = p.X;
                _YCoos[i] = p.Y;
               

                i++;
            }
        }

        public static void dtToCoordinatenListe(this Point2dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];



            int i = 0;
            foreach (Point2d p in _PointCollection)
            {
                _XCoos[i] = p.X;
                _YCoos[i] = p.Y;


                i++;
            }
        }

        /// <summary>
        /// Prüft ob ein Punkt innerhalb oder auf der Linie ist 
        /// </summary>
        /// <param name="_Punkt"></param>
        /// <returns></returns>
        public static bool dtPointIsInside(this Point3dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        /// <summary>
        /// Prüft ob ein Punkt innerhalb oder auf der Linie ist 
        /// </summary>
        /// <param name="_Punkt"></param>
        /// <returns></returns>
        public static bool dtPointIsInside(this Point2dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }


        /// <summary>
        /// Prüft ob ein Punkt innerhalb oder auf der Linie ist 
        /// </summary>
        /// <param name="_Punkt"></param>
        /// <returns></returns>
        public static bool dtPointIsInside(this Point3dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        /// <summary>
        /// Prüft ob ein Punkt innerhalb oder auf der Linie ist 
        /// </summary>
        /// <param name="_Punkt"></param>
        /// <returns></returns>
        public static bool dtPointIsInside(this Point2dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }



        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// Geschlossene Linie
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection)
        {
            DoubleCollection Bulges = new DoubleCollection();
            foreach (Point3d _Punkt in _PointCollection)
            {
                // One zero bulge per vertex keeps every segment straight; the bulge list must
                // match the vertex count.
                Bulges.Add(0.0);
            }
            // This overload always builds a closed polyline with zero start and end width and zero
            // elevation.
            return new Polyline2d(Poly2dType.SimplePoly, _PointCollection, 0.0, true, 0.0,0.0, Bulges);
         
        }



        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            DoubleCollection Bulges = new DoubleCollection();
            foreach (Point3d _Punkt in _PointCollection)
            {
                Bulges.Add(0.0);
            }
            return new Polyline2d(Poly2dType.SimplePoly, _PointCollection, 0.0, _Closing, 0.0, 0.0, Bulges);
        }

        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline3d dtCreatePolyline3dBy(this Point3dCollection _PointCollection ,bool _Closing)
        {
            // These bulges are never passed on, because Polyline3d takes no bulge values.
            DoubleCollection Bulges = new DoubleCollection();
            foreach (Point3d _Punkt in _PointCollection)
            {
                Bulges.Add(0.0);
            }
            return new Polyline3d(Poly3dType.SimplePoly, _PointCollection,_Closing);
        }


        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// Offene Linie
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection)
        {
            Point2dCollection p2dc = new Point2dCollection();
            DoubleCollection bulges = new DoubleCollection();
            foreach (Point3d p in _PointCollection)
            {
                bulges.Add(0.0);
                // Z is dropped, so the lightweight polyline lies at elevation 0 whatever the input
                // heights are.
                p2dc.Add(p.dtToPoint2d());
            }

            return p2dc.dtCreatePolylineBy(bulges, false);
        }

        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// Offene Linie
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection)
        {

            DoubleCollection bulges = new DoubleCollection();
            foreach (Point2d p in _PointCollection)
            {
                bulges.Add(0.0);
            }

            return _PointCollection.dtCreatePolylineBy(bulges, false);
        }


        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            Point2dCollection p2dc = new Point2dCollection();
            DoubleCollection bulges = new DoubleCollection();
            foreach (Point3d p in _PointCollection)
            {
                bulges.Add(0.0);
                p2dc.Add(p.dtToPoint2d());
            }

            return p2dc.dtCreatePolylineBy(bulges, _Closing);
        }


        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, bool _Closing)
        {

            DoubleCollection bulges = new DoubleCollection();
            foreach (Point2d p in _PointCollection)
            {
                bulges.Add(0.0);
            }

            return _PointCollection.dtCreatePolylineBy(bulges, _Closing);
        }


        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {


            Point2dCollection p2dc = new Point2dCollection();
            foreach (Point3d p in _PointCollection)
            {

                p2dc.Add(p.dtToPoint2d());
            }

            return p2dc.dtCreatePolylineBy(_bulges, _Closing);
        }


        /// <summary>
        /// Erstellt aus einer Punktliste ein Polylineobjekt und Bulgewerte
        /// </summary>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        public static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {
            Polyline pl = new Polyline();

            for (var i = 0; i < _PointCollection.Count; i++)
            {
                // _bulges must have at least as many entries as there are points, or the index
                // throws; extra bulges are ignored. Widths are 0.
                pl.AddVertexAt(i, _PointCollection[i], _bulges[i], 0, 0);
            }

            // Closed is set after the vertices are added, so a closing segment with the last
            // vertex's bulge joins the end to the start.
            pl.Closed = _Closing;

            return pl;
        }


        public static List<Point3d> dtToList(this Point3dCollection _PointCollection)
        {
            List<Point3d> pl = new List<Point3d>();
            foreach (Point3d p in _PointCollection)
            {

                pl.Add(p);
            }

            return pl;
        }

        public static List<Point2d> dtToList(this Point2dCollection _PointCollection)
        {
            List<Point2d> pl = new List<Point2d>();
            foreach (Point2d p in _PointCollection)
            {

                pl.Add(p);
            }

            return pl;
        }

        public static Point3dCollection dtToPoint3dCollection(this List<Point3d> _plist)
        {
            Point3dCollection pl = new Point3dCollection();
            foreach (Point3d p in _plist)
            {
                pl.Add(p);
            }

            return pl;
        }

        public static Point2dCollection dtToPoint3dCollection(this List<Point2d> _plist)
        {
            Point2dCollection pl = new Point2dCollection();
            foreach (Point2d p in _plist)
            {
                pl.Add(p);
            }

            return pl;
        }

        /// <summary>
        /// Entfernt doppelte Punkte in der Kollektion
        /// </summary>
        /// <param name="_pcs"></param>
        /// <returns></returns>
        public static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs)
        {
            Point3dCollection _npcs = new Point3dCollection();
            foreach (Point3d p in _pcs)
            {
                if (_npcs.Count == 0)
                {
                    _npcs.Add(p);
                }
                else if (!_npcs[_npcs.Count - 1].dtIsEqualTo(p, 5e-06))
                {
                    _npcs.Add(p);
                }
            }
            return _npcs;
        }



        /// <summary>
        /// Entfernt doppelte Punkte in der Kollektion
        /// </summary>
        /// <param name="_pcs"></param>
        /// <returns></returns>
        public static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs, bool _AuchWennNichtAufeinanderFolgend)
        {
            Point3dCollection _npcs = new Point3dCollection();
            foreach (Point3d p in _pcs)
            {
                if (_npcs.Count == 0)
                {
                    _npcs.Add(p);
                }
                else if (!_AuchWennNichtAufeinanderFolgend && !_npcs[_npcs.Count - 1].dtIsEqualTo(p, 5e-06))
                {
                    _npcs.Add(p);
                }
                else
                {
                    bool enthalten = false;
                    foreach (Point3d op in _npcs)
                    {
                        if (op.dtIsEqualTo(p, 5e-06))
                        {
                            enthalten = true;
                            break;
                        }
                    }
                    if (!enthalten)
                    {
                        _npcs.Add(p);
                    }
                }
            }
            return _npcs;
        }



        public static bool dtIsClockwise(this Point2dCollection _p2c)
        {
            // The 2D points are converted to 3D with Z = 0 before the winding test.
            return GetIsClockwise(_p2c.dtToPoint2dCollection().dtToList());
        }

        public static bool dtIsClockwise(this Point3dCollection _p3c)
        {
            return GetIsClockwise(_p3c.dtToList());
        }

        /// <summary>
        /// gibt zurück ob die punktliste im oder gegenuhrzeigersinn verläuft
        /// ab 1.02.136 nun auch wirklich im Gegenuhrzeigersinn- vorher wurde es falsch abgegfragt 
        /// ist eigene Funktion
        /// </summary>
        /// <param name="_points"></param>
        /// <returns></returns>
        public static bool GetIsClockwise(List<Point3d> _points)
        {

            // GetIsClockwise closes the ring by appending the first point to the caller's list, so
            // the passed list is changed; an empty list throws on index 0.
            if (!_points[0].dtIsEqualTo(_points[_points.Count - 1], 1e-06))
            {
                _points.Add(_points[0]);
            }

            // The plane is the world XY plane, so only turning seen from +Z decides the result and
            // Z differences between points are ignored.
            Plane plane = new Plane(new Point3d(0, 0, 0), new Vector3d(0, 0, 1));
            List<float> angle = new List<float>();

            List<Vector3d> vectors = new List<Vector3d>();

            bool Gegen = true;

            float RADIANS = (float)(2.0 * Math.PI);

            int count = _points.Count;

            // There should be a first and last point that is the same.  If not, make it so.

            if (!_points[0].dtIsEqualTo(_points[count - 1], 1e-06)) count++;

            // Take the poLine and adds the first point to its last vertext

            Point3d[] pts = new Point3d[count];

            _points.CopyTo(pts);

            // After the closing point is appended in the step above, count equals _points.Count,
            // so this copy branch does not run.
            if (count != _points.Count) pts[count - 1] = pts[0];

            // Take the array and make it into a vector array that represents
            // directions of each line segment.


            for (int i = 0; i < count - 1; i++)
            {
                Point3d pt0 = pts[i];
                Point3d pt1 = pts[i + 1];

                Vector3d segment = pt0.GetVectorTo(pt1);

                vectors.Add(segment);
            }

            int numsegments = vectors.Count;

            float sum = 0;

            // Compute the angles between the vectors OnPlane parallel to XY plane
            // in a counterclockwise fashion (returning a negative angle for clockwise)


            for (int i = 0; i < vectors.Count; i++)
            {

                Vector3d v = vectors[i];


                // Project v1 on XY plane
                float a = (float)v.GetNormal().AngleOnPlane(plane);


                // Rotate v1 XY plane by a
                Vector3d v1 = vectors[i];

                Vector3d vv = v1.GetNormal().RotateBy(-1 * a, new Vector3d(0, 0, 1));


                // Project v1 on XY plane
                float b = (float)vv.GetNormal().AngleOnPlane(plane);


                // Get the angle between v and v1

                float c = 0;
                Vector3d nextRotated = new Vector3d();
                if (i + 1 == vectors.Count)
                {
                    c = (float)vectors[0].GetNormal().AngleOnPlane(plane);

                    nextRotated = vectors[0].RotateBy(-1 * a, new Vector3d(0, 0, 1));
                }
                else
                {
                    c = (float)vectors[i + 1].GetNormal().AngleOnPlane(plane);

                    nextRotated = vectors[i + 1].RotateBy(-1 * a, new Vector3d(0, 0, 1));
                }

                float d = (float)nextRotated.GetNormal().AngleOnPlane(plane);






                // diff is only stored in angle, and angle is never read for the result.
                float diff = (float)(RADIANS - nextRotated.AngleOnPlane(plane));


                // Find angle from v to v1
                float tmp = (float)vectors[i].GetAngleTo(vectors[(i + 1) % numsegments]);


                // Find the direction of rotation with cross product
                Vector3d xprod = vectors[i].CrossProduct(vectors[(i + 1) % numsegments]);

                // A positive Z in the cross product means a left turn in the XY plane, and the
                // angle is negated to count it as counterclockwise.
                if (xprod.Z > 0)
                    tmp = 0 - tmp;

                float degrees = (float)(diff * (180 / Math.PI));
                angle.Add(diff);

                sum += tmp;

            }


            sum /= RADIANS;

            // Sum is the total turning divided by a full turn; a closed simple outline gives close
            // to a whole number, for example -1 or 1.
            float zahl = (float)(Math.Floor(sum));

            float Gueltigkeit = 0.00500f;

            // A sum within 0.005 of a whole number counts as closed; anything else, such as an
            // open or self-overlapping path, returns false.
            if (!((sum - zahl < Gueltigkeit) || ((zahl + 1) - sum < Gueltigkeit)))
                Gegen = false;

            // The cross product sign is flipped, so counterclockwise turns add negative angles and
            // a negative sum returns false.
            if (sum < 0)
                Gegen = false;

            return Gegen;
        }

        /// <summary>
        /// gibt zurück ob die punktliste im oder gegenuhrzeigersinn verläuft
        /// ab 1.02.136 nun auch wirklich im Gegenuhrzeigersinn- vorher wurde es falsch abgegfragt 
        /// ist eigene Funktion
        /// </summary>
        /// <param name="_points"></param>
        /// <returns></returns>
        public static bool GetIsClockwiseALT(List<Point3d> _points)
        {


            Plane plane = new Plane(new Point3d(0, 0, 0), new Vector3d(0, 0, 1));
            List<double> angle = new List<double>();

            List<Vector3d> vectors = new List<Vector3d>();

            bool Gegen = true;

            double RADIANS = Math.PI * 2.0;

            int count = _points.Count;

            // There should be a first and last point that is the same.  If not, make it so.

            if (_points[0] != _points[count - 1]) count++;

            // Take the polyline and adds the first point to its last vertext

            Point3d[] pts = new Point3d[count];

            _points.CopyTo(pts);

            if (count != _points.Count) pts[count - 1] = pts[0];

            // Take the array and make it into a vector array that represents
            // directions of each line segment.


            for (int i = 0; i < count - 1; i++)
            {
                Point3d pt0 = pts[i];
                Point3d pt1 = pts[i + 1];

                Vector3d segment = pt0.GetVectorTo(pt1);

                vectors.Add(segment);
            }

            int numsegments = vectors.Count;

            double sum = 0;

            // Compute the angles between the vectors OnPlane parallel to XY plane
            // in a counterclockwise fashion (returning a negative angle for clockwise)


            for (int i = 0; i < vectors.Count; i++)
            {

                Vector3d v = vectors[i];


                // Project v1 on XY plane
                double a = v.GetNormal().AngleOnPlane(plane);


                // Rotate v1 XY plane by a
                Vector3d v1 = vectors[i];

                Vector3d vv = v1.GetNormal().RotateBy(-1 * a, new Vector3d(0, 0, 1));


                // Project v1 on XY plane
                double b = vv.GetNormal().AngleOnPlane(plane);


                // Get the angle between v and v1

                double c = 0;
                Vector3d nextRotated = new Vector3d();
                if (i + 1 == vectors.Count)
                {
                    c = vectors[0].GetNormal().AngleOnPlane(plane);

                    nextRotated = vectors[0].RotateBy(-1 * a, new Vector3d(0, 0, 1));
                }
                else
                {
                    c = vectors[i + 1].GetNormal().AngleOnPlane(plane);

                    nextRotated = vectors[i + 1].RotateBy(-1 * a, new Vector3d(0, 0, 1));
                }

                double d = nextRotated.GetNormal().AngleOnPlane(plane);






                double diff = RADIANS - nextRotated.AngleOnPlane(plane);


                // Find angle from v to v1
                double tmp = vectors[i].GetAngleTo(vectors[(i + 1) % numsegments]);


                // Find the direction of rotation with cross product
                Vector3d xprod = vectors[i].CrossProduct(vectors[(i + 1) % numsegments]);

                if (xprod.Z > 0)
                    tmp = 0 - tmp;

                double degrees = diff * (180 / Math.PI);
                angle.Add(diff);

                sum += tmp;

            }


            sum /= RADIANS;

            double zahl = Math.Floor(sum);

            double Gueltigkeit = 0.000001;

            if (!((sum - zahl < Gueltigkeit) || ((zahl + 1) - sum < Gueltigkeit)))
                Gegen = false;

            if (sum < 0)
                Gegen = false;

            return Gegen;
        }

    } // class
} // ns
