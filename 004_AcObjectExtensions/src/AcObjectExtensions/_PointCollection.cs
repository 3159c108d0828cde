/*
 * Extension helpers for AutoCAD point collections. They convert between Point2dCollection,
 * Point3dCollection and List forms, split points into parallel coordinate arrays, build Polyline,
 * Polyline2d and Polyline3d entities, drop duplicate points and test the winding direction. Every
 * Polyline builder ends in the Point2dCollection overload that takes explicit bulges, with the
 * other overloads first projecting 3D points to 2D and/or supplying one zero bulge per point.
 * dtIsClockwise turns either collection type into a fresh List<Point3d> and hands it to
 * GetIsClockwise, which sums the signed turns between successive edges. The conversion and builder
 * methods keep no state and leave their input collections untouched.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;

namespace AcObjectExtensions
{
    static class _PointCollection
    {
        /// <summary>
        /// Drops Z and keeps X and Y, so points that differ only in height become equal 2D points.
        /// Order and count are kept.
        /// </summary>
        internal static Point2dCollection dtToPoint2dCollection(this Point3dCollection _PointCollection)
        {
            Point2dCollection _p2c = new Point2dCollection();
            foreach (Point3d _pnt in _PointCollection)
            {
                _p2c.Add(new Point2d(_pnt.X, _pnt.Y));
            }
            return _p2c;
        }

        /// <summary>
        /// Lifts each 2D point to 3D at Z = 0. Although it shares the name of the overload above,
        /// this one takes a Point2dCollection and returns a Point3dCollection, which dtIsClockwise
        /// relies on.
        /// </summary>
        internal static Point3dCollection dtToPoint2dCollection(this Point2dCollection _PointCollection)
        {
            Point3dCollection _p3c = new Point3dCollection();
            foreach (Point2d _p2d in _PointCollection)
            {
                _p3c.Add(new Point3d(_p2d.X, _p2d.Y, 0));
            }
            return _p3c;
        }

        /// <summary>
        /// Fills three arrays of the collection's length so that index i of each holds the
        /// coordinates of the i-th enumerated point. An empty collection gives three empty arrays.
        /// </summary>
        internal static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos, out double[] _ZCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            _ZCoos = new double[_PointCollection.Count];
            Int32 _zähler = 0;
            foreach (Point3d _Punkt in _PointCollection)
            {
                _XCoos[_zähler] = _Punkt.X;
                _YCoos[_zähler] = _Punkt.Y;
                _ZCoos[_zähler] = _Punkt.Z;
                _zähler++;
            }
        }
        /// <summary>
        /// Same as the three-array overload, but Z is not collected.
        /// </summary>
        internal static void dtToCoordinatenListe(this Point3dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            Int32 _zähler = 0;
            foreach (Point3d _Punkt in _PointCollection)
            {
                _XCoos[_zähler] = _Punkt.X;
                _YCoos[_zähler] = _Punkt.Y;
                _zähler++;
            }
        }
        /// <summary>
        /// 2D counterpart: the X and Y of each point land at the same index in both arrays.
        /// </summary>
        internal static void dtToCoordinatenListe(this Point2dCollection _PointCollection, out double[] _XCoos, out double[] _YCoos)
        {
            _XCoos = new double[_PointCollection.Count];
            _YCoos = new double[_PointCollection.Count];
            Int32 _zähler = 0;
            foreach (Point2d _Punkt in _PointCollection)
            {
                _XCoos[_zähler] = _Punkt.X;
                _YCoos[_zähler] = _Punkt.Y;
                _zähler++;
            }
        }

        /// <summary>
        /// Swaps receiver and argument so the containment test can be called on the collection. The
        /// test itself is done by the point's dtIsInside overload for this type pairing.
        /// </summary>
        internal static bool dtPointIsInside(this Point3dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        internal static bool dtPointIsInside(this Point2dCollection _PointCollection, Point3d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        internal static bool dtPointIsInside(this Point3dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }
        internal static bool dtPointIsInside(this Point2dCollection _PointCollection, Point2d _Point)
        {
            return _Point.dtIsInside(_PointCollection);
        }

        /// <summary>
        /// Builds a SimplePoly Polyline2d at elevation 0 with zero widths and one zero bulge per
        /// vertex, so every segment is straight. This overload always closes the polyline.
        /// </summary>
        internal static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection)
        {
            DoubleCollection _bulges = new DoubleCollection();
            foreach (Point3d _pnt in _PointCollection)
            {
                _bulges.Add(0);
            }
            Polyline2d _pl2d = new Polyline2d(Autodesk.AutoCAD.DatabaseServices.Poly2dType.SimplePoly, _PointCollection, 0, true, 0, 0, _bulges);
            return _pl2d;
        }
        /// <summary>
        /// Same as the overload above, but _Closing decides whether the last vertex joins back to
        /// the first.
        /// </summary>
        internal static Polyline2d dtCreatePolyline2dBy(this Point3dCollection _PointCollection, Boolean _Closing)
        {
            DoubleCollection _bulges = new DoubleCollection();
            foreach (Point3d _pnt in _PointCollection)
            {
                _bulges.Add(0);
            }
            Polyline2d _pl2d = new Polyline2d(Autodesk.AutoCAD.DatabaseServices.Poly2dType.SimplePoly, _PointCollection, 0, _Closing, 0, 0, _bulges);
            return _pl2d;
        }

        /// <summary>
        /// Creates a SimplePoly Polyline3d through the points in their order, open or closed as
        /// _Closing says.
        /// </summary>
        internal static Polyline3d dtCreatePolyline3dBy(this Point3dCollection _PointCollection, Boolean _Closing)
        {
            DoubleCollection _bulges = new DoubleCollection();
            foreach (Point3d _pnt in _PointCollection)
            {
                _bulges.Add(0);
            }
            Polyline3d _pl3d = new Polyline3d(Autodesk.AutoCAD.DatabaseServices.Poly3dType.SimplePoly, _PointCollection, _Closing);
            return _pl3d;
        }

        /// <summary>
        /// Projects each point to 2D and supplies zero bulges, then defers to the explicit-bulge
        /// builder with an open result. The Z values of the input are not carried over.
        /// </summary>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection)
        {
            Point2dCollection _Point2dCollection = new Point2dCollection();
            DoubleCollection _bulges = new DoubleCollection();
            foreach (Point3d _Point in _PointCollection)
            {
                _bulges.Add(0);
                _Point2dCollection.Add(_Point.dtToPoint2d());
            }
            return _Point2dCollection.dtCreatePolylineBy(_bulges, false);
        }

        /// <summary>
        /// One zero bulge per point and an open polyline, so every segment is a straight line.
        /// </summary>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection)
        {
            DoubleCollection _bulges = new DoubleCollection();
            foreach (Point2d _Point in _PointCollection)
            {
                _bulges.Add(0);
            }
            return _PointCollection.dtCreatePolylineBy(_bulges, false);
        }

        /// <summary>
        /// Same as the open 3D overload, but passes _Closing through.
        /// </summary>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, bool _Closing)
        {
            Point2dCollection _Point2dCollection = new Point2dCollection();
            DoubleCollection _bulges = new DoubleCollection();
            foreach (Point3d _Point in _PointCollection)
            {
                _bulges.Add(0);
                _Point2dCollection.Add(_Point.dtToPoint2d());
            }
            return _Point2dCollection.dtCreatePolylineBy(_bulges, _Closing);
        }
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, bool _Closing)
        {
            DoubleCollection _bulges = new DoubleCollection();
            foreach (Point2d _Point in _PointCollection)
            {
                _bulges.Add(0);
            }
            return _PointCollection.dtCreatePolylineBy(_bulges, _Closing);
        }

        /// <summary>
        /// Projects to 2D but keeps the caller's bulges. _bulges must hold at least one value per
        /// point, matched by index.
        /// </summary>
        internal static Polyline dtCreatePolylineBy(this Point3dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {
            Point2dCollection _Point2dCollection = new Point2dCollection();
            foreach (Point3d _Point in _PointCollection)
            {
                _Point2dCollection.Add(_Point.dtToPoint2d());
            }
            return _Point2dCollection.dtCreatePolylineBy(_bulges, _Closing);
        }
        /// <summary>
        /// Core builder: vertex i gets point i and bulge i with start and end width 0, inserted at
        /// index i so the vertices keep the collection order. Closed is set only after all vertices
        /// exist. A bulges collection shorter than the point collection makes the indexer throw.
        /// The new Polyline is in no database; the caller must append it to one or dispose it.
        /// </summary>
        internal static Polyline dtCreatePolylineBy(this Point2dCollection _PointCollection, DoubleCollection _bulges, bool _Closing)
        {
            Polyline _Polyline = new Polyline();
            for (Int32 _i = 0; _i < _PointCollection.Count; _i++)
            {
                _Polyline.AddVertexAt(_i, _PointCollection[_i], _bulges[_i], 0, 0);
            }
            _Polyline.Closed = _Closing;
            return _Polyline;
        }

        /// <summary>
        /// Copies the points in enumeration order into a new list, so later edits to the list do
        /// not touch the collection.
        /// </summary>
        internal static List<Point3d> dtToList(this Point3dCollection _PointCollection)
        {
            List<Point3d> _result = new List<Point3d>();
            foreach (Point3d _pnt in _PointCollection)
            {
                _result.Add(_pnt);
            }
            return _result;
        }

        internal static List<Point2d> dtToList(this Point2dCollection _PointCollection)
        {
            List<Point2d> _result = new List<Point2d>();
            foreach (Point2d _pnt in _PointCollection)
            {
                _result.Add(_pnt);
            }
            return _result;
        }

        /// <summary>
        /// Reverse of dtToList, keeping list order.
        /// </summary>
        internal static Point3dCollection dtToPoint3dCollection(this List<Point3d> _plist)
        {
            Point3dCollection _result = new Point3dCollection();
            foreach (Point3d _pnt in _plist)
            {
                _result.Add(_pnt);
            }
            return _result;
        }
        /// <summary>
        /// Despite its name, this overload returns a Point2dCollection. It copies the 2D points in
        /// list order.
        /// </summary>
        internal static Point2dCollection dtToPoint3dCollection(this List<Point2d> _plist)
        {
            Point2dCollection _result = new Point2dCollection();
            foreach (Point2d _pnt in _plist)
            {
                _result.Add(_pnt);
            }
            return _result;
        }

        /// <summary>
        /// Removes only consecutive repeats: each point is compared with the last kept one using a
        /// 0.000005 tolerance. Points P, P, Q, P come out as P, Q, P, because the final P follows
        /// Q. The first point is always kept, and an empty input gives an empty result.
        /// </summary>
        internal static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs)
        {
            Point3dCollection _neuePc = new Point3dCollection();

            foreach (Point3d _p3d in _pcs)
            {
                if (_neuePc.Count == 0)
                {
                    _neuePc.Add(_p3d);
                }
                else if (!_neuePc[_neuePc.Count - 1].dtIsEqualTo(_p3d, 0.000005))
                {
                    _neuePc.Add(_p3d);
                }
            }
            return _neuePc;
        }
        /// <summary>
        /// With _AuchWennNichtAufeinanderFolgend true, every point after the first reaches the else
        /// branch and is scanned against all kept points, so P, Q, P gives P, Q; that scan makes
        /// the cost quadratic in the point count. With false, a point equal to the last kept one
        /// falls into the same scan and is dropped there, so the result matches the one-argument
        /// overload.
        /// </summary>
        internal static Point3dCollection dtRemoveDoops(this Point3dCollection _pcs, bool _AuchWennNichtAufeinanderFolgend)
        {
            Point3dCollection _neuePc = new Point3dCollection();

            foreach (Point3d _p3d in _pcs)
            {
                if (_neuePc.Count == 0)
                {
                    _neuePc.Add(_p3d);
                }
                else if (!_AuchWennNichtAufeinanderFolgend && !_neuePc[_neuePc.Count - 1].dtIsEqualTo(_p3d, 0.000005))
                {
                    _neuePc.Add(_p3d);
                }
                else
                {
                    Boolean _ExPunkt = false;
                    foreach (Point3d _zPkt in _neuePc)
                    {
                        if (_zPkt.dtIsEqualTo(_p3d, 0.000005))
                        {
                            _ExPunkt = true;
                            break;
                        }
                    }
                    if (!_ExPunkt)
                    {
                        _neuePc.Add(_p3d);
                    }
                }
            }
            return _neuePc;
        }

        /// <summary>
        /// Lifts the 2D points to Z = 0, then copies them into a fresh list, so the closing append
        /// in GetIsClockwise never touches the caller's collection.
        /// </summary>
        internal static bool dtIsClockwise(this Point2dCollection _p2c)
        {
            return GetIsClockwise(_p2c.dtToPoint2dCollection().dtToList());
        }
        /// <summary>
        /// Copies into a fresh list for the same reason as the 2D overload.
        /// </summary>
        internal static bool dtIsClockwise(this Point3dCollection _p3c)
        {
            return GetIsClockwise(_p3c.dtToList());
        }

        /// <summary>
        /// Returns true when the summed signed turning angles make a non-negative whole number of
        /// full turns, within 0.005. For the square (0,0),(0,1),(1,1),(1,0), each corner is a right
        /// turn whose cross product has Z = -1, so each adds +π/2. The total of 2π divides to 1.0
        /// and the result is true. The reverse order sums to -1.0 and gives false. An empty list
        /// fails at the first index access.
        /// </summary>
        static internal bool GetIsClockwise(List<Point3d> _points)
        {
            // Closes the ring by appending the first point to the passed list itself when the ends
            // differ by more than 0.000001, so a caller's own list grows by one element.
            if (!_points[0].dtIsEqualTo(_points[_points.Count - 1], 0.000001))
            {
                _points.Add(_points[0]);
            }

            //Create the Plane in the xy-Planeory plot the points
            Plane _Plane = new Plane(new Point3d(0.0, 0.0, 0.0), new Vector3d(0, 0, 1));
            List<float> _angles = new List<float>();
            List<Vector3d> _vectors = new List<Vector3d>();

            bool _isCounterclockwise = true;
            //this amount must be added to all negative angles to arrive at the real interior angle
            //6.28318531 = 360 imdeg
            float _toadd = (float)(2 * Math.PI);

            //zwischenge PunktCollection anlegen und not Closed Puntke schließen
            Int32 _i = _points.Count;
            // This check uses the same tolerance as the one above, so a closing point within
            // 0.000001 of the start adds no further edge back to the start.
            if (!_points[0].dtIsEqualTo(_points[_i - 1], 0.000001))
            {
                _i++;
            }

            // Copies the closed points. The last slot is overwritten with the first point only if
            // the check above still found the ends apart.
            Point3d[] _Punkte = new Point3d[_i];
            _points.CopyTo(_Punkte);
            if (_i != _points.Count)
            {
                _Punkte[_i - 1] = _Punkte[0];
            }
            // Builds one edge vector per consecutive pair, so n distinct vertices plus the closing
            // point give n edges.
            for (Int32 _a = 0; _a < _i - 1; _a++)
            {
                Point3d _u = _Punkte[_a];
                Point3d _v = _Punkte[_a + 1];
                _vectors.Add(_u.GetVectorTo(_v));
            }

            //first calculate all interior angles
            Int32 _anz = _vectors.Count;
            float _real = 0.0f;
            for (Int32 _i1 = 0; _i1 < _vectors.Count; _i1++)
            {
                Vector3d _vec = _vectors[_i1];
                Vector3d _vec2 = _vec.GetNormal();
                float _offset = (float)_vec2.AngleOnPlane(_Plane);
                Vector3d _vec3 = _vectors[_i1];
                Vector3d _vec4 = _vec3.GetNormal();
                Vector3d _newvec = _vec4.RotateBy((float)-1 * _offset, new Vector3d(0, 0, 1));
                Vector3d _vec5 = _newvec.GetNormal();
                float _angle = (float)(_vec5.AngleOnPlane(_Plane));
                Vector3d _vec0 = new Vector3d();
                float _previous = 0;
                //for the last vertex take the first angle
                if (_i1 + 1 == _vectors.Count)
                {
                    Vector3d _vec1 = _vectors[0];
                    Vector3d _vec21 = _vec1.GetNormal();
                    _previous = (float)_vec21.AngleOnPlane(_Plane);
                    _vec0 = _vectors[0].RotateBy((float)-1 * _offset, new Vector3d(0, 0, 1));
                }
                else
                {
                    Vector3d _vec1 = _vectors[_i1 + 1];
                    Vector3d _vec21 = _vec1.GetNormal();
                    _previous = (float)_vec21.AngleOnPlane(_Plane);
                    _vec0 = _vectors[_i1 + 1].RotateBy((float)-1 * _offset, new Vector3d(0, 0, 1));
                }
                Vector3d _vec11 = _vec0.GetNormal();
                float _newprevious = (float)_vec11.AngleOnPlane(_Plane);
                float _Iangle = (float)(_toadd - _vec0.AngleOnPlane(_Plane));
                // This is the unsigned angle between this edge and the next, from 0 to π. The
                // modulo wraps the last edge onto the first, so the turn at the start vertex is
                // counted too.
                float _realAngle = (float)(_vectors[_i1].GetAngleTo(_vectors[(_i1 + 1) % _anz]));
                Vector3d _vec51 = _vectors[_i1].CrossProduct(_vectors[(_i1 + 1) % _anz]);
                // A positive Z in the cross product means a left turn in XY, and left turns are
                // counted negative while right turns count positive. A simple ring therefore sums
                // to +2π when its vertices run clockwise and to -2π when they run
                // counterclockwise.
                if (_vec51.Z > 0.0)
                {
                    _realAngle = -_realAngle;
                }
                float _angleToDegree = (float)(_Iangle * 180 / Math.PI);
                _angles.Add(_Iangle);
                _real += _realAngle;
            }
            // Divides by 2π so the total reads in full turns; for example, 2π becomes 1.0.
            _real = _real / _toadd;
            float _round = (float)Math.Floor(_real);
            float _accuracy = 0.005f;

            //allow some inaccuracy
            if ((_real - _round >= _accuracy) && (_round + 1 - _real >= _accuracy))
            {
                // Reached only when _real lies at least 0.005 away from both neighbouring whole
                // numbers, for example at 0.5 turns.
                _isCounterclockwise = false;
            }
            // Negative totals, such as -1 from a counterclockwise ring, also give false.
            if (_real < 0)
            {
                _isCounterclockwise = false;
            }
            return _isCounterclockwise;
        }

        /// <summary>
        /// Double-precision variant of GetIsClockwise that uses the same signed-turn sum. It never
        /// appends to the passed list, because an open ring is closed only in the local array. The
        /// ends count as apart when the Point3d != operator says so, rather than by an explicit
        /// 0.000001 tolerance. The whole-turn tolerance is 0.000001 instead of 0.005.
        /// </summary>
        static internal bool GetIsClockwiseALT(List<Point3d> _points)
        {
            //Create the Plane in the xy-Planeory plot the points
            Plane _Plane = new Plane(new Point3d(0.0, 0.0, 0.0), new Vector3d(0, 0, 1));
            List<double> _angles = new List<double>();
            List<Vector3d> _vectors = new List<Vector3d>();

            bool _isCounterclockwise = true;
            //this amount must be added to all negative angles to arrive at the real interior angle
            //6.28318531 = 360 grd
            double _toadd = 2 * Math.PI;

            //zwischenge PunktCollection anlegen und not Closed Puntke schließen
            Int32 _i = _points.Count;
            if (_points[0] != _points[_i - 1])
            {
                _i++;
            }

            Point3d[] _Punkte = new Point3d[_i];
            _points.CopyTo(_Punkte);
            if (_i != _points.Count)
            {
                // Closes the ring in the local copy only, so _points stays unchanged.
                _Punkte[_i - 1] = _Punkte[0];
            }
            for (Int32 _a = 0; _a < _i - 1; _a++)
            {
                Point3d _u = _Punkte[_a];
                Point3d _v = _Punkte[_a + 1];
                _vectors.Add(_u.GetVectorTo(_v));
            }

            //first calculate all interior angles
            Int32 _anz = _vectors.Count;
            double _real = 0.0;
            for (Int32 _i1 = 0; _i1 < _vectors.Count; _i1++)
            {
                Vector3d _vec = _vectors[_i1];
                Vector3d _vec2 = _vec.GetNormal();
                double _offset = _vec2.AngleOnPlane(_Plane);
                Vector3d _vec3 = _vectors[_i1];
                Vector3d _vec4 = _vec3.GetNormal();
                Vector3d _newvec = _vec4.RotateBy(-1 * _offset, new Vector3d(0, 0, 1));
                Vector3d _vec5 = _newvec.GetNormal();
                double _angle = _vec5.AngleOnPlane(_Plane);
                Vector3d _vec0 = new Vector3d();
                double _previous = 0;
                //for the last vertex take the first angle
                if (_i1 + 1 == _vectors.Count)
                {
                    Vector3d _vec1 = _vectors[0];
                    Vector3d _vec21 = _vec1.GetNormal();
                    _previous = _vec21.AngleOnPlane(_Plane);
                    _vec0 = _vectors[0].RotateBy(-1 * _offset, new Vector3d(0, 0, 1));
                }
                else
                {
                    Vector3d _vec1 = _vectors[_i1 + 1];
                    Vector3d _vec21 = _vec1.GetNormal();
                    _previous = _vec21.AngleOnPlane(_Plane);
                    _vec0 = _vectors[_i1 + 1].RotateBy(-1 * _offset, new Vector3d(0, 0, 1));
                }
                Vector3d _vec11 = _vec0.GetNormal();
                double _newprevious = _vec11.AngleOnPlane(_Plane);
                double _Iangle = (_toadd - _vec0.AngleOnPlane(_Plane));
                double _realAngle = _vectors[_i1].GetAngleTo(_vectors[(_i1 + 1) % _anz]);
                Vector3d _vec51 = _vectors[_i1].CrossProduct(_vectors[(_i1 + 1) % _anz]);
                if (_vec51.Z > 0.0)
                {
                    _realAngle = -_realAngle;
                }
                double _angleToDegree = (_Iangle * 180 / Math.PI);
                _angles.Add(_Iangle);
                _real += _realAngle;
            }
            _real = _real / _toadd;
            Double _round = (Double)Math.Floor(_real);
            // This tolerance is much tighter: a turn total more than a millionth of a full turn
            // away from every whole number returns false.
            Double _accuracy = 0.000001;

            //allow some inaccuracy
            if ((_real - _round >= _accuracy) && (_round + 1 - _real >= _accuracy))
            {
                _isCounterclockwise = false;
            }
            if (_real < 0)
            {
                _isCounterclockwise = false;
            }
            return _isCounterclockwise;
        }
    }
}
