/*
 * Extension methods for Teigha polylines and 2D solids that sample points, describe segments,
 * merge redundant vertices and build derived geometry. dtGetPoints walks the curve parameter in
 * whole steps, and dtIsClockwise uses it to judge orientation. The extrude, sweep and offset
 * methods first turn the curve into a temporary Region through the dtConvertToRegion helpers, then
 * dispose that region once the result exists. dtOffset goes from offset curves to a region and
 * back to a polyline with the region helpers. dtHatchIt refers to the polyline by ObjectId, so the
 * polyline must already be in a database.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using @RXC = Teigha.Runtime.RXClass;
using csExtensions;
using Teigha.Geometry;
using Teigha.BoundaryRepresentation;

namespace AcObjectExtensions
{
    /// <summary>
    /// Erweiterungsklasse für Polyline-Objekte
    /// </summary>
    static class _Polyline
    {
        /// <summary>
        /// Puts the single polyline into a collection for Region.CreateFromCurves and returns only
        /// the first region it produces.
        /// </summary>
        internal static Region dtConvertToRegion(this Polyline2d _pl)
        {
            DBObjectCollection _Col = new DBObjectCollection();
            _Col.Add(_pl);
            DBObjectCollection _regCol = Region.CreateFromCurves(_Col);
            return (Region)_regCol[0];
        }

        /// <summary>
        /// Adds the point at each whole parameter. When _ArcInLines is true, a bulged segment is
        /// also sampled every 0.01 of parameter, so an arc from parameter 1 to 2 adds about 99
        /// extra points between the two vertices.
        /// </summary>
        internal static Point3dCollection dtGetPoints(this Polyline _pl, bool _ArcInLines)
        {

            double _XCorrection = 0d;
            // On a closed polyline whose end point meets its start point within 0.00001, the final
            // parameter is left out so the start point is not emitted twice. For EndParam 4, Stopp
            // becomes 3.
            if (_pl.Closed)
            {
                if (_Point.dtIsEqualTo(_pl.GetPointAtParameter(_pl.StartParam), _pl.GetPointAtParameter(_pl.EndParam), 0.00001))
                    _XCorrection = 1d;
            }

            double Stopp = _pl.EndParam - _XCorrection;
            double cp = 0d;
            var _Points = new Point3dCollection();
            while (cp <= Stopp)
            {
                double bulge = 0;
                try
                {
                    // If reading the bulge throws, the bulge stays 0 and the segment is treated as
                    // straight.
                    bulge = _pl.GetBulgeAt((int)Convert.ToInt16(cp));
                }
                catch { }
                Point3d p1 = _pl.GetPointAtParameter(cp);
                _Points.Add(p1);
                if (!_Double.dtEqual(bulge, 0d, 0.000005) & _ArcInLines != false)
                {
                    double cpend = cp + 1;
                    double rund = 0.01;
                    // Interior points are added only if they differ from the last stored point by
                    // more than 0.00001.
                    cp = cp + rund;
                    while (cp < cpend)
                    {
                        try
                        {
                            p1 = _pl.GetPointAtParameter(cp);
                            if (!_Points[_Points.Count - 1].dtIsEqualTo(p1, 0.00001))
                                _Points.Add(p1);
                        }
                        catch { }
                        cp = cp + rund;
                    }
                    // Jumps to the exact next whole parameter, so rounding from repeatedly adding
                    // 0.01 cannot shift later vertices.
                    cp = cpend;
                }
                else
                {
                    cp++;
                }
            }
            return _Points;
        }


        /// <summary>
        /// Builds one PolyLineSegmentInfo per whole-parameter span. EndParam 3 gives the spans 0-1,
        /// 1-2 and 2-3, and EndParam 0 gives an empty list.
        /// </summary>
        internal static List<PolyLineSegmentInfo> dtGetSegmentInfo(this Polyline _pl)
        {
            var _Res = new List<PolyLineSegmentInfo>();
            double Stopp = _pl.EndParam;
            double cp = 0d;
            while (cp < Stopp)
            {
                PolyLineSegmentInfo _Info = new PolyLineSegmentInfo(_pl, (int)cp, (int)(cp + 1));
                _Res.Add(_Info);
                cp++;
            }
            return _Res;
        }

        internal static bool dtIsClockwise(this Polyline _pl)
        {
            // Orientation is judged from the vertices alone, with arcs not sampled.
            var _Points = dtGetPoints(_pl, false);
            return _Points.dtIsClockwise();
        }
                
        /// <summary>
        /// Removes, in place, the middle vertex of three when either neighbouring distance is about
        /// zero or both steps have the same direction. The bulges at the current and next two
        /// indices must also be zero.
        /// </summary>
        internal static void dtOptimizeVertizies(this Polyline _pl)
        {
            double _Start = _pl.StartParam;
            double _Ende = _pl.EndParam;
            bool _Closed = _pl.Closed;
            // On a closed polyline the last parameter repeats vertex 0, so the highest vertex
            // index is EndParam minus one.
            if (_Closed)
                _Ende--;
            double cp = _Start;            
            while (cp <= _Ende)
            {
                // cpN and cpNE are the next two vertex indices. An open polyline stops when they
                // would pass the end, and a closed one wraps them to vertex 0.
                double cpN = cp + 1;
                if (cpN > _Ende)
                {
                    if (!_Closed)
                        break;
                    cpN = 0;
                }
                double cpNE = cpN + 1;
                if (cpNE > _Ende)
                {
                    if (!_Closed)
                        break;
                    cpNE = 0;
                }
                bool del = false;
                // Only straight segments qualify. The bulge test is skipped for an index equal to
                // _Ende.
                if (_pl.GetBulgeAt((int)Convert.ToInt16(cp)) == 0d && (cpN == _Ende || _pl.GetBulgeAt((int)Convert.ToInt16(cpN)) == 0d))
                {
                    if (cpNE == _Ende || _pl.GetBulgeAt((int)Convert.ToInt16(cpNE)) == 0d)
                    {
                        var p1 = _pl.GetPointAtParameter(cp);
                        var p2 = _pl.GetPointAtParameter(cpN);
                        var p3 = _pl.GetPointAtParameter(cpNE);
                        var DTmp1 = p1.DistanceTo(p2);
                        var DTmp2 = p2.DistanceTo(p3);
                        // A neighbouring distance under 0.000005 means the middle vertex
                        // duplicates a neighbour.
                        if (_Double.dtEqual(DTmp1, 0d, 0.000005) || _Double.dtEqual(DTmp2, 0d, 0.000005))
                        {
                            del = true;
                        }
                        if (!del)
                        {
                            var ve1 = p1.GetVectorTo(p2);
                            var nia = ve1.GetNormal();
                            var ve2 = p2.GetVectorTo(p3);
                            var nib = ve2.GetNormal();
                            // Unit directions equal within 1e-7 mean the middle vertex lies on a
                            // straight run. A reversal has opposite directions and is kept.
                            if (nia.IsEqualTo(nib, new Tolerance(0.0000001, 0.0000001)))
                            {
                                del = true;
                            }
                        }
                    }
                }
                // After a deletion cp does not advance, so the same vertex is tested again against
                // its new neighbours while _Ende shrinks by one.
                if (!del)
                {
                    cp++;
                }
                else
                {
                    try
                    {
                        // When the closed polyline's middle vertex is the last one, nothing is
                        // removed. cp moves on, and the increment cancels the decrement that
                        // follows, so _Ende stays the same.
                        if (_Closed && cpN == _Ende)
                        {
                            cp++;
                            _Ende++;
                        }
                        else
                        {
                            _pl.RemoveVertexAt((int)Convert.ToInt16(cpN));
                        }
                        _Ende--;
                    }
                    catch { cp++; }
                }
            }
            return;
        }
        
        /// <summary>
        /// Extrudes the region made from the polyline by _Length with the taper angle
        /// _Verjüngungswinkel. The caller owns the returned solid.
        /// </summary>
        internal static Solid3d dtExtrude(this Polyline _polyline, double _Length, double _Verjüngungswinkel)
        {
            Solid3d _Body = new Solid3d();
            Region _pl = _polyline.dtConvertToRegion();            
            _Body.Extrude(_pl, _Length, _Verjüngungswinkel);
            _pl.Dispose();
            return _Body;
        }

        /// <summary>
        /// Extrudes with a taper angle of 0.
        /// </summary>
        internal static Solid3d dtExtrude(this Polyline _polyline, double _Length)
        {
            return _polyline.dtExtrude( _Length, 0);
        }


        /// <summary>
        /// Sweeps the region along a straight line that runs from the start point along Normal for
        /// _Length. Both temporaries are disposed once the surface exists.
        /// </summary>
        internal static SweptSurface dtExtrudeAsSurface(this Polyline _circ, double _Length)
        {
            SweptSurface _Body = new SweptSurface();
            Region _pl = _circ.dtConvertToRegion();
            Line _Path = new Line(_circ.StartPoint, _circ.StartPoint.Add( _circ.Normal.MultiplyBy( _Length)));            
            _Body.CreateSweptSurface(_pl, _Path , new SweepOptions());            
            _pl.Dispose();
            _Path.Dispose();
            return _Body;
        }
        
        /// <summary>
        /// Same as the polyline extrude, but the region comes from a 2D Solid entity.
        /// </summary>
        internal static Solid3d dtExtrude(this Solid _polyline, double _Length, double _Verjüngungswinkel)
        {
            Solid3d _Body = new Solid3d();
            Region _pl = _polyline.dtConvertToRegion();
            _Body.Extrude(_pl, _Length, _Verjüngungswinkel);
            _pl.Dispose();
            return _Body;
        }

        internal static Solid3d dtExtrude(this Solid _polyline, double _Length)
        {
            return _polyline.dtExtrude(_Length, 0);
        }

        /// <summary>
        /// GetOffsetCurves can return several curves, so they are merged into one region and only
        /// the first polyline from that region is returned. The input is disposed only when
        /// _DisposePolyline is true, and the offset curves are always disposed.
        /// </summary>
        internal static Polyline dtOffset(this Polyline _pl, double _offset, bool _DisposePolyline)
        {
            var _ColCurve = _pl.GetOffsetCurves(_offset);
            Region _ergReg =  _ColCurve.dtConvertToRegion();
            if (_DisposePolyline == true)
                _pl.Dispose();
            _pl = (Polyline)_ergReg.dtConvertToPolylines()[0];
            _ergReg.Dispose();
            foreach (DBObject _obj in _ColCurve)
                _obj.Dispose();
            return _pl;
        }

        internal static Polyline dtOffset(this Polyline _pl, double _offset)
        {
            return _pl.dtOffset(_offset, false);
        }

        /// <summary>
        /// The hatch copies layer, colour, linetype, lineweight, transparency and plot style from
        /// the polyline and uses the predefined SOLID pattern. Its origin is the point at parameter
        /// 0. The hatch is not added to any database here.
        /// </summary>
        internal static Hatch dtHatchIt(this Polyline _pl)
        {
            Hatch _Hatch = new Hatch();
            _Hatch.AppendLoop(HatchLoopTypes.External, new ObjectIdCollection() { _pl.ObjectId });
            _Hatch.LayerId = _pl.LayerId;
            _Hatch.Color = _pl.Color;
            _Hatch.LinetypeId = _pl.LinetypeId;
            _Hatch.LineWeight = _pl.LineWeight;
            _Hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
            _Hatch.Origin = _pl.GetPointAtParameter(0).dtToPoint2d();
            _Hatch.Visible = true;
            _Hatch.Transparency = _pl.Transparency;
            _Hatch.PlotStyleNameId = _pl.PlotStyleNameId;
            // Evaluates the hatch so the fill is computed from its loop.
            _Hatch.EvaluateHatch(true);
            return _Hatch;
        }

    }
}
