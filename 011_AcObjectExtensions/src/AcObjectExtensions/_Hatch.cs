/*
 * Rebuilds a hatch's boundary loops as geometry. Each polyline loop's bulge vertices become a
 * closed Polyline2d. dtGetBoundaryAsPolylines returns only those polylines. dtConvertToRegion also
 * turns loops made of lines and circular arcs into regions, sorts every region into an outer list
 * or a hole list by loop type, then unites the outer regions and subtracts the holes from them.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace AcObjectExtensions
{
    static class _Hatch
    {
        /// <summary>
        /// Returns one closed Polyline2d per polyline loop, in loop-index order; loops made of
        /// separate curves are skipped, so the collection can be shorter than NumberOfLoops or
        /// empty.
        /// </summary>
        internal static DBObjectCollection dtGetBoundaryAsPolylines(this Hatch _hatch)
        {
           DBObjectCollection _PolylineColl = new DBObjectCollection();
            for (int i = 0; i < _hatch.NumberOfLoops; i++)
            {
                HatchLoop _loop = _hatch.GetLoopAt(i);
                if (_loop.IsPolyline)
                {
                    Point3dCollection p3dC = new Point3dCollection();
                    DoubleCollection dbc = new DoubleCollection();
                    // Vertices and bulges are added in step, so bulge k belongs to the segment
                    // that starts at vertex k.
                    foreach (BulgeVertex _bulgeVertex in _loop.Polyline)
                    {
                        p3dC.Add(_bulgeVertex.Vertex.dtToPoint3d());
                        dbc.Add(_bulgeVertex.Bulge);
                    }
                    {
                        // Arguments: simple polyline, the points, elevation 0.0, closed so the
                        // last vertex joins the first, zero start and end widths, and the matching
                        // bulges.
                        Polyline2d _pl2D = new Polyline2d(Poly2dType.SimplePoly, p3dC, 0.0, true, 0, 0, dbc);
                        _PolylineColl.Add(_pl2D);
                    }

                }
            }
            
            return _PolylineColl;
        }

        /// <summary>
        /// Returns the outer loops united, minus every hole loop, or null when no loop counts as
        /// outer; in that case the holes are dropped too.
        /// </summary>
        internal static Region dtConvertToRegion(this Hatch _hatch)
        {
            List<Region> _regionColl = new List<Region>();
            List<Region> _regionCollHole = new List<Region>();
            for (int i = 0; i < _hatch.NumberOfLoops; i++)
            {
                HatchLoop _loop = _hatch.GetLoopAt(i);
                if (_loop.IsPolyline)
                {
                    Point3dCollection p3dC = new Point3dCollection();
                    DoubleCollection dbc = new DoubleCollection();
                    foreach (BulgeVertex _bulgeVertex in _loop.Polyline)
                    {
                        p3dC.Add(_bulgeVertex.Vertex.dtToPoint3d());
                        dbc.Add(_bulgeVertex.Bulge);
                    }
                    {
                        Polyline2d _pl2D = new Polyline2d(Poly2dType.SimplePoly, p3dC, 0.0, true, 0, 0, dbc);
                        {
                            Region _myReg = _pl2D.dtConvertToRegion();
                            // Loop types flagged External or Outermost count as outer; all
                            // others count as holes.
                            if ((_loop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
                            {
                                _regionColl.Add(_myReg);
                            }
                            else
                            {
                                _regionCollHole.Add(_myReg);
                            }


                        }
                    }
                }
                else
                {

                    DBObjectCollection _entitysToJoinColl = new DBObjectCollection();
                    foreach (Curve2d _curve2d in _loop.Curves)
                    {

                        // The exact type is compared, so only LineSegment2d and CircularArc2d
                        // become entities; any other Curve2d type is left out of the loop's
                        // boundary.
                        if (_curve2d.GetType() == typeof(LineSegment2d))
                        {

                            LineSegment2d ls2d = (LineSegment2d)_curve2d;
                            Line _lineSegment = new Line(ls2d.StartPoint.dtToPoint3d(), ls2d.EndPoint.dtToPoint3d());
                            _entitysToJoinColl.Add(_lineSegment);

                        }

                        else if (_curve2d.GetType() == typeof(CircularArc2d))
                        {

                            {

                                CircularArc2d _arcSegment = (CircularArc2d)_curve2d;
                                // An Arc runs counterclockwise from its start angle to its end
                                // angle, so a clockwise segment is built from its end point's
                                // angle to its start point's angle, covering the same points; for
                                // example, clockwise from 90° to 0° becomes 0° to 90°.
                                Arc _arc = _arcSegment.IsClockWise
                                    ? new Arc(_arcSegment.Center.dtToPoint3d(), _arcSegment.Radius, (_arcSegment.EndPoint - _arcSegment.Center).Angle, (_arcSegment.StartPoint - _arcSegment.Center).Angle)
                                    : new Arc(_arcSegment.Center.dtToPoint3d(), _arcSegment.Radius, _arcSegment.StartAngle, _arcSegment.EndAngle);
                                _entitysToJoinColl.Add(_arc);
                            }

                        }

                    }
                    // The loose lines and arcs are handed over as one collection, and the joined
                    // result is what Region.CreateFromCurves receives.
                    DBObjectCollection _joinedPolyLine = _entitysToJoinColl.dtJoinToPolyLine();
                    try
                    {
                        DBObjectCollection _regColl = Region.CreateFromCurves(_joinedPolyLine);
                        // Only the first region created is kept; if creation throws, the empty
                        // catch below leaves this loop out of the result.
                        Region _region = (Region)_regColl[0];
                        if ((_loop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
                        {
                            _regionColl.Add(_region);
                        }
                        else
                        {
                            _regionCollHole.Add(_region);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            {
               
                if (_regionColl.Count> 0)
                {
                    // The first outer region becomes the result, and it is removed from the list
                    // so that it is not united with itself.
                    Region _myReg = _regionColl[0];
                    _regionColl.RemoveAt(0);
                    foreach (Region _reg in _regionColl)
                    {
                        _myReg.BooleanOperation(BooleanOperationType.BoolUnite, _reg);
                    }
                    // Holes are subtracted only after all outer regions are united, so a hole cuts
                    // through every outer area it overlaps.
                    foreach (Region _reg in _regionCollHole)
                    {
                        _myReg.BooleanOperation(BooleanOperationType.BoolSubtract, _reg);
                    }
                    return _myReg;
                    
                }
                return null;
              
            }
        }
    }


}
