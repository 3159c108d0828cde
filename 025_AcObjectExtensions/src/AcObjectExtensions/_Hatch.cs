/*
 * Rebuilds a hatch's boundary as new geometry that is not in any database: either as closed 2D
 * polylines from its polyline loops, or as one region combining every loop it can convert. Both
 * methods walk the loops by index, and polyline loops become Polyline2d objects built from their
 * vertices and bulges. The region path also turns loops of line and circular-arc edges into Line
 * and Arc entities, joins them and makes a region from them. Regions from external or outermost
 * loops are united, and all other regions are subtracted from that union.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using System.Collections.Generic;

namespace AcObjectExtensions
{
    internal static class _Hatch
    {
        /// <summary>
        /// Loops that are not polylines are skipped, so the result can hold fewer items than
        /// NumberOfLoops, or none; the polylines belong to no database, so the caller must dispose
        /// them or append them.
        /// </summary>
        internal static DBObjectCollection dtGetBoundaryAsPolylines(this Hatch _hatch)
        {
            DBObjectCollection _result = new DBObjectCollection();

            for (int _n = 0; _n < _hatch.NumberOfLoops; _n++)
            {
                HatchLoop _curHatchLoop = _hatch.GetLoopAt(_n);
                if (_curHatchLoop.IsPolyline) //--IsPolyline is true then it is made up of line segments and arcs
                {
                    Point3dCollection _points = new Point3dCollection();
                    DoubleCollection _bulges = new DoubleCollection();
                    foreach (BulgeVertex _BV in _curHatchLoop.Polyline)
                    {
                        _points.Add(_Point.dtToPoint3d(_BV.Vertex));
                        _bulges.Add(_BV.Bulge);
                    }
                    // Simple type, elevation 0, closed, zero start and end width, one bulge per
                    // vertex.
                    Polyline2d _plLoop = new Polyline2d(Poly2dType.SimplePoly, _points, 0, true, 0, 0, _bulges);
                    _result.Add(_plLoop);
                }
            }

            return _result;
        }

        /// <summary>
        /// Returns null when no loop flagged External or Outermost produced a region, even if other
        /// loops did.
        /// </summary>
        internal static Region dtConvertToRegion(this Hatch _hatch)
        {
            List<Region> _addRegions = new List<Region>();
            List<Region> _removeRegion = new List<Region>();
           
            for (int _n = 0; _n < _hatch.NumberOfLoops; _n++)
            {
                HatchLoop _curHatchLoop = _hatch.GetLoopAt(_n);
               
                if (_curHatchLoop.IsPolyline) //--IsPolyline is true then it is made up of line segments and arcs
                {
                    Point3dCollection _points = new Point3dCollection();
                    DoubleCollection _bulges = new DoubleCollection();
                    foreach(BulgeVertex _BV in _curHatchLoop.Polyline)
                    {
                        _points.Add(_Point.dtToPoint3d(_BV.Vertex));
                        _bulges.Add(_BV.Bulge);
                    }
                    Polyline2d _plLoop = new Polyline2d(Poly2dType.SimplePoly, _points, 0, true, 0, 0, _bulges);
                    Region _curRegion = _Polyline.dtConvertToRegion(_plLoop);

                    // Loop types flagged External or Outermost go to the union list; all others go
                    // to the subtract list.
                    if ((_curHatchLoop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
                    {
                        _addRegions.Add(_curRegion);
                    }
                    else
                    {
                        _removeRegion.Add(_curRegion);
                    }
                }
                else //--If it is not a polyline then it is made up of either a line or an arc
                {
                    DBObjectCollection _border = new DBObjectCollection();
                    // Only LineSegment2d and CircularArc2d edges are converted; any other curve
                    // type is left out of the border.
                    foreach(Curve2d _curve in _curHatchLoop.Curves)
                    {
                        if (_curve.GetType() == typeof(LineSegment2d))
                        {
                            LineSegment2d _edge = (LineSegment2d)_curve;
                            Line _line = new Line(_Point.dtToPoint3d(_edge.StartPoint), _Point.dtToPoint3d(_edge.EndPoint));
                            _border.Add(_line);
                        }
                        else if (_curve.GetType() == typeof(CircularArc2d))
                        {
                            CircularArc2d _edge = (CircularArc2d)_curve;
                            // CircularArc2d measures its angles from ReferenceVector and may run
                            // clockwise, while Arc runs counterclockwise from start to end angle,
                            // so a clockwise arc has its ends swapped and its angles negated: with
                            // a reference angle of π, start 0 and end π/2, the Arc runs from π/2
                            // to π, the same points traced the other way.
                            double _refAng = _edge.ReferenceVector.Angle;
                            double _startAng = _edge.IsClockWise ? _refAng - _edge.EndAngle : _refAng + _edge.StartAngle;
                            double _endAng = _edge.IsClockWise ? _refAng - _edge.StartAngle : _refAng + _edge.EndAngle;
                            Arc _arc = new Arc(_Point.dtToPoint3d(_edge.Center), _edge.Radius, _startAng, _endAng);
                            _border.Add(_arc);
                        }
                    }
                    DBObjectCollection _collection = _DbObjectCollection.dtJoinToPolyLine(_border);
                    // An exception while creating the region, including an empty result at index
                    // 0, drops this loop and the remaining loops are still processed; only the
                    // first region CreateFromCurves returns is kept.
                    try
                    {
                        DBObjectCollection _dbOCol = Region.CreateFromCurves(_collection);
                        Region _curRegion = (Region)(_dbOCol[0]);
                        if ((_curHatchLoop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
                        {
                            _addRegions.Add(_curRegion);
                        }
                        else
                        {
                            _removeRegion.Add(_curRegion);
                        }
                    }
                    catch{ }
                    
                }
            }
            if (_addRegions.Count > 0)
            {
                // The first additive region becomes the result and is changed in place; the others
                // are united into it, then each subtractive region is removed from it.
                Region _result = _addRegions[0];
                _addRegions.RemoveAt(0);
                foreach (Region _reg in _addRegions)
                {
                    _result.BooleanOperation(BooleanOperationType.BoolUnite, _reg);
                }
                foreach (Region _reg in _removeRegion)
                {
                    _result.BooleanOperation(BooleanOperationType.BoolSubtract, _reg);
                }
                return _result;
            }
            else
            {
                return null;
            }
        }
    }
}
