/*
 * Describes one segment of a polyline between two vertex parameters. Its lengths, widths and
 * bulges are read from a start and an end VertexInfo built in the constructor. GetAsCurve splits
 * the stored polyline at the two parameters to get the segment as its own curve. GetCurvesByWidth
 * uses that curve to build the two edge curves of the segment's drawn width: straight lines for a
 * zero-bulge segment, or point-sampled Polyline2d edges for an arc. The polyline is held by
 * reference and read again on each call to these two methods.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;
using acadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcObjectExtensions
{
    /// <summary>
    /// Segment વિશેની માહિતી. શરૂઆતની પોઝિશન, છેલ્લી પોઝિશન, કુલ લંબાઇ વગેરે પ્રદાન કરે છે. 
    /// </summary>
    public class PolyLineSegmentInfo
    {
        Polyline _pl;
        VertexInfo _StartVertex;
        VertexInfo _EndVertex;

        public double Length
        {
            // Difference of the two vertices' distances from the polyline start, e.g. 40 − 25
            // gives 15.
            get { return _EndVertex.DistFromPolylineStart - _StartVertex.DistFromPolylineStart; }
        }
        public double DistFromPolylineStart
        {
            get { return _StartVertex.DistFromPolylineStart; }
        }

        public double DistToPolyLineEnd
        {
            get { return _EndVertex.DistToPolyLineEnd; }
        }

        public int StartParam
        {
            get { return _StartVertex.Param; }
        }
        public int EndParam
        {
            get { return _EndVertex.Param; }
        }
        public double StartWith
        {
            get { return _StartVertex.Width; }
        }
        public double EndWith
        {
            get { return _EndVertex.Width; }
        }
        public double StartBulge
        {
            get { return _StartVertex.Bulge; }
        }

        public double EndBulge
        {
            get { return _EndVertex.Bulge; }
        }

        /// <summary>
        /// Determines whether the segment is a line segment
        /// </summary>
        /// <returns></returns>
        public bool IsLineSegment
        {
            // Only the start vertex bulge decides, since a polyline stores a segment's bulge on
            // its starting vertex; the test is exact, so any nonzero bulge counts as an arc.
            get { return _StartVertex.Bulge == 0; }
        }


        /// <summary>
        /// Determines whether the segment is an arc segment
        /// </summary>
        /// <returns></returns>
        public bool IsArcSegment
        {
            get { return !IsLineSegment; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_polyline"></param>
        /// <param name="_StartParameter"></param>
        /// <param name="_EndParameter"></param>
        public PolyLineSegmentInfo(Polyline _polyline, int _StartParameter, int _EndParameter)
        {
            _pl = _polyline;
            // The start vertex gets false and the end vertex true; GetAsCurve reads the start
            // vertex's IsStartParam to choose a split piece.
            _StartVertex = new VertexInfo(_polyline, _StartParameter, false);
            _EndVertex = new VertexInfo(_polyline, _EndParameter, true);
        }


        /// <summary>
        /// Segment ને વાસ્તવિક વળાંક તરીકે આઉટપુટ કરવા માટે.
        /// This method helps to get the actual curve of the segment.
        /// </summary>
        /// <returns></returns>
        public Curve GetAsCurve()
        {
            DoubleCollection _params = new DoubleCollection();
            _params.Add(_StartVertex.Param);
            _params.Add(_EndVertex.Param);
            // The split pieces come back in order along the polyline, so the segment is the piece
            // that begins at the start parameter.
            var _splits = _pl.GetSplitCurves(_params);
            // When IsStartParam is set, the first piece is returned; otherwise the second, which
            // follows the piece ending at the start parameter.
            if (_StartVertex.IsStartParam) return _splits[0] as Curve;
            else return _splits[1] as Curve;

        }

        /// <summary>
        /// Method 2 : To get curves on the sides acurately with width
        /// </summary>
        /// <returns></returns>
        public KeyValuePair<Curve,Curve> GetCurvesByWidth()
        {
            KeyValuePair<Curve, Curve> _retval = new KeyValuePair<Curve, Curve>();
            var _curve = GetAsCurve();

            bool valid = true;

            // Exact type checks, so only these three types are length-checked; any other curve
            // type, such as an arc, stays valid.
            if (_curve.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Line))
            {
                if (double.IsNaN((_curve as Autodesk.AutoCAD.DatabaseServices.Line).Length) || (_curve as Autodesk.AutoCAD.DatabaseServices.Line).Length == 0)
                {
                    valid = false;
                }
            }
            else if (_curve.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Polyline2d))
            {
                if (double.IsNaN((_curve as Autodesk.AutoCAD.DatabaseServices.Polyline2d).Length) || (_curve as Autodesk.AutoCAD.DatabaseServices.Polyline2d).Length == 0)
                {
                    valid = false;
                }
            }
            else if (_curve.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Polyline))
            {
                if (double.IsNaN((_curve as Autodesk.AutoCAD.DatabaseServices.Polyline).Length) || (_curve as Autodesk.AutoCAD.DatabaseServices.Polyline).Length == 0)
                {
                    valid = false;
                }
            }

            // A zero or NaN length returns the unoffset curve as both edges, so callers still
            // receive a pair.
            if (!valid)
                return new KeyValuePair<Curve, Curve>(_curve, _curve);

            // If it is a Line only Curve
            if (this.IsLineSegment)
            {
                //Offset 1

                var _offset1 = _curve.GetOffsetCurves(_StartVertex.Width / 2);
                // Offsetting by the start and end half-widths and joining the first offset's start
                // to the second's end gives a tapered edge; widths 2 and 4 put it 1 unit off at
                // the start and 2 at the end.
                var _offset2 = _curve.GetOffsetCurves(_EndVertex.Width / 2);

                var _Line1 = new Line((_offset1[0] as Curve).StartPoint, (_offset2[0] as Curve).EndPoint);

                //Offset 2
                _offset1 = _curve.GetOffsetCurves(-_StartVertex.Width / 2);
                // Negated distances put the second edge on the opposite side of the segment.
                _offset2 = _curve.GetOffsetCurves(-_EndVertex.Width / 2);

                var _Line2 = new Line((_offset1[0] as Curve).StartPoint, (_offset2[0] as Curve).EndPoint);

                _retval = new KeyValuePair<Curve, Curve>(_Line1, _Line2);
            }
            else
            {
                // First derivatives give the tangent at parameters 0 and 1 of the split curve;
                // second derivatives give the bending direction at each end.
                Vector3d _Nor1First = _curve.GetFirstDerivative(0);
                Vector3d _Vector1 = _Nor1First.GetNormal();
                Vector3d _Nor2First = _curve.GetSecondDerivative(0);
                Vector3d _Vector2 = _Nor2First.GetNormal();
                Vector3d _NorMid = _curve.GetSecondDerivative(0.5);
                _NorMid.GetNormal();
                Vector3d _Nor1Last = _curve.GetFirstDerivative(1d);
                Vector3d _Vector1Last = _Nor1Last.GetNormal();
                Vector3d _Nor2Last = _curve.GetSecondDerivative(1d);
                Vector3d _Vector2Last = _Nor2Last.GetNormal();

                var _p1 = _StartVertex.Position;
                var _p1n = _p1.Add(_Vector2);

                var _p2 = _EndVertex.Position;
                var _p2n = _p2.Add(_Vector2Last);

                var _org = _p1;

                // Lines from each end point along its bending direction; where they meet, with
                // both extended, becomes the origin that sample points are pushed away from.
                Line _l1 = new Line(_p1, _p1n);
                Line _l2 = new Line(_p2, _p2n);

                var _intP = _Curve.dtIntersectWith(_l1, _l2, Intersect.ExtendBoth);

                Vector3d _toOrg;

                // With no intersection, as with parallel lines, the midpoint of the chord between
                // the end vertices is used instead.
                if (_intP.Count == 0)
                {
                    _toOrg = _p1.GetVectorTo(_p2);
                    _org = _p1.Add(_toOrg.MultiplyBy(0.5));
                }
                else _org = _intP[0];

                Vector3d _vecToOrg = _org.GetVectorTo(_p1);
                var _normToOrgDir = _vecToOrg.GetNormal();

                // True when the direction from the origin to the start point is not codirectional
                // with the start bending direction; it swaps which side's points go into each
                // list.
                bool _needReverse = !_normToOrgDir.IsCodirectionalTo(_Vector2, new Tolerance(0.0005, 0.00005));

                // A plane through the flattened start tangent, the origin and the flattened start
                // bending direction; the end directions are measured on it to get the turn angle.
                var _plane = new Plane(new Point3d(_Vector1.X, _Vector1.Y, 0), new Point3d(0, 0, 0), new Point3d(_Vector2.X, _Vector2.Y, 0));

                var _ang1 = _Vector1Last.AngleOnPlane(_plane);
                var _degang1 = _ang1 * 180 / Math.PI;

                var _ang2 = _Vector2Last.AngleOnPlane(_plane);

                // An end bending angle past π means the turn runs the other way, so the tangent
                // angle is replaced by 2π minus it.
                if (_ang2 > Math.PI)
                    _ang1 = 2 * Math.PI - _ang1;

                _degang1 = _ang1 * 180 / Math.PI;
                // One step per whole degree plus one, e.g. 90.0° gives 91 steps and 45.7° gives
                // 46; the loop samples steps + 1 points.
                var _NoOfSegments = (int)Math.Floor(_degang1) + 1;
                var _angleParam = 1d / _NoOfSegments;
                var _forLoop = _NoOfSegments;

                var _Curve1Pts = new Point3dCollection();
                var _Curve2Pts = new Point3dCollection();


                double _width1 = _StartVertex.Width / 2;
                double _width2 = _EndVertex.Width / 2;

                var _widthAbsDiff = Math.Abs(_width1 - _width2);

                // Half-width change per step, so the last point reaches the end half-width: 1 and
                // 3 with 4 steps give 1, 1.5, 2, 2.5, 3.
                var _widInc = _widthAbsDiff / _NoOfSegments;


                // Counts down to zero, so the index _forLoop − _NoOfSegments runs from 0 up to the
                // step count.
                while (_NoOfSegments >= 0)
                {
                    try
                    {
                        // Method 1 : Simple direct offset.
                        var _param = _StartVertex.Param + (_forLoop - _NoOfSegments) * _angleParam ;

                        // Samples the stored polyline in equal parameter steps from the start
                        // parameter to the start parameter plus one.
                        Point3d _ptExp = _pl.GetPointAtParameter(_param);
                        // Radial direction from the origin through the sample point; the
                        // interpolated half-width is applied along it and along its negation.
                        var _nor=_org.GetVectorTo(_ptExp).GetNormal();

                        var _ntoadd=_nor.MultiplyBy( _width1<_width2 ? _width1+ (_forLoop - _NoOfSegments)*_widInc : _width1 - (_forLoop - _NoOfSegments) * _widInc) ;
                        var _p = _ptExp.Add(_ntoadd);
                        var _ntoadd2 = _nor.Negate().MultiplyBy(_width1<_width2 ? _width1 + (_forLoop - _NoOfSegments)*_widInc : _width1 - (_forLoop - _NoOfSegments) * _widInc);
                        var _p3 = _ptExp.Add(_ntoadd2);


                        _Curve1Pts.Add(_needReverse ? _p : _p3);

                        _Curve2Pts.Add(_needReverse ? _p3 : _p);
                    }

                    catch 
                    {
                    }
                    // A sample that throws is skipped, so a list can hold fewer than steps + 1
                    // points.
                    _NoOfSegments--;
                }

                // Each point list becomes one edge Polyline2d, with false passed to the helper.
                Polyline2d _pl2d1 = _PointCollection.dtCreatePolyline2dBy(_Curve1Pts, false);
                Polyline2d _pl2d2 = _PointCollection.dtCreatePolyline2dBy(_Curve2Pts, false);
                _retval = new KeyValuePair<Curve, Curve>(_pl2d1, _pl2d2);
            }
            return _retval;
        }






    }




}
