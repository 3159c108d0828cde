using System;
using System.Collections.Generic;
using System.Linq;
using AcObjectExtensions;
using csExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcCr = Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;
using acadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcObjectExtensions
{
    public static class _Polyline
    {
        public static Region dtConvertToRegion(this Polyline2d _pl)
        {
            // returns a polyline as a planar object, i.e. Region
            DBObjectCollection objs = new DBObjectCollection();
            objs.Add(_pl);
            DBObjectCollection res = Region.CreateFromCurves(objs);
            return (Region)res[0];
        }

        /// <summary>
        /// Walks the polyline one parameter per vertex, from 0 up to and including EndParam, so the
        /// last vertex is also collected. A closed polyline's EndParam equals its vertex count, so
        /// its start point appears again at the end.
        /// </summary>
        public static Point3dCollection dtGetPoints(this Polyline _pl, bool _ArcInLines)
        {
            // multiple segments of a polyline as points
            double endParam = _pl.EndParam;
            double startParam = 0;

            Point3dCollection pnts = new Point3dCollection();
            while (startParam <= endParam)
            {
                double bulge = 0;
                // GetBulgeAt fails past the last vertex index, for example at EndParam on an open
                // polyline. The exception is swallowed and that point is treated as straight.
                try { bulge = _pl.GetBulgeAt(Convert.ToInt16(startParam)); } catch { }
                Point3d pt = _pl.GetPointAtParameter(startParam);
                pnts.Add(pt);
                // A straight segment, or any segment when _ArcInLines is false, adds only its
                // start vertex. An arc is sampled in steps of 0.01 parameter, about 100 points per
                // arc segment.
                if (_Double.dtEqual(bulge, 0, 0.000005) || _ArcInLines == false)
                {
                    startParam += 1;
                }
                else
                {
                    double maxStepSegment = (startParam + 1);
                    double stepParam = 0.01d;
                    while (startParam < maxStepSegment)
                    {
                        startParam += stepParam;
                        try
                        {
                            pt = _pl.GetPointAtParameter(startParam);

                            // Skips a sample that coincides with the previous point, so repeated
                            // points are never added in a row.
                            if (!pnts[pnts.Count - 1].dtIsEqualTo(pt, 0.00000000005))
                            {
                                pnts.Add(pt);
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Snaps back to the whole segment boundary, because adding 0.01 a hundred
                    // times does not land exactly on startParam + 1.
                    startParam = maxStepSegment;
                }
            }
            return pnts;
        }

        /// <summary>
        /// One entry per segment between consecutive integer parameters. A closed polyline gets one
        /// more entry for the closing segment, because its EndParam is one higher.
        /// </summary>
        public static List<PolyLineSegmentInfo> dtGetSegmentInfo(this Polyline _pl)
        {
            // Liste der Segmente im Polyline
            List<PolyLineSegmentInfo> res = new List<PolyLineSegmentInfo>();
            double endParam = _pl.EndParam;
            double startParam = 0;

            while (startParam < endParam)
            {
                PolyLineSegmentInfo psi = new PolyLineSegmentInfo(_pl, Convert.ToInt32(startParam),Convert.ToInt32(startParam + 1));
                res.Add(psi);
                startParam += 1;
            }
            return res;
        }

        /// <summary>
        /// Orientation is taken from vertices only, with arcs not sampled, so bulges do not affect
        /// the result.
        /// </summary>
        public static bool dtIsClockwise(this Polyline _pl)
        {
            // Returns true if polyline clockwise oriented
            Point3dCollection pnts = _pl.dtGetPoints(false);
            return _PointCollection.dtIsClockwise(pnts);
        }

        /// <summary>
        /// Removes all start, end and middle points of direct Autocad lines (excluding lines of polyline due to arc's.
        /// Does not remove any Arc related points
        /// </summary>
        /// <param name="_pl"></param>
        public static void dtOptimizeVertizies(this Polyline _pl)
        {
            // For a closed polyline, endParam is lowered so it indexes the last vertex. Indices
            // that run past it wrap to 0, and the closing segment runs from the last vertex back
            // to vertex 0.
            double startParam = _pl.StartParam;
            double endParam = _pl.EndParam;

            bool isClosed = _pl.Closed;
            if (isClosed)
                endParam -= 1; // Last Segment is from endparam-1 to 0

            double currentParam = startParam;
            // Looks at the vertex triple start, middle, end. The middle vertex is removed when
            // either adjacent segment has zero length, or when both have the same direction within
            // 1e-7. The triple is only tested when the bulge at the start vertex is zero and the
            // bulges at the middle and end vertices are zero, or when that vertex is the last one.
            while (currentParam <= endParam)
            {
                double startValue = currentParam;
                if (!isClosed && startValue + 2 > endParam)
                    break;
                double middleValue = startValue + 1;
                if (middleValue > endParam)
                    middleValue = 0;
                double endValue = middleValue + 1;
                if (endValue > endParam)
                    endValue = 0;

                // Check if Bulge is zero
                bool remove = false;
                if (_pl.GetBulgeAt(Convert.ToInt16(startValue)) == 0 && (middleValue == endParam || _pl.GetBulgeAt(Convert.ToInt16(middleValue)) == 0))
                {
                    if (endValue == endParam || _pl.GetBulgeAt(Convert.ToInt16(endValue)) == 0)
                    {
                        Point3d pStart = _pl.GetPointAtParameter(currentParam);
                        Point3d pMiddle = _pl.GetPointAtParameter(middleValue);
                        Point3d pEnd = _pl.GetPointAtParameter(endValue);

                        double dist1 = pStart.DistanceTo(pMiddle);
                        double dist2 = pMiddle.DistanceTo(pEnd);

                        if (_Double.dtEqual(dist1, 0, 0.000005) || _Double.dtEqual(dist2, 0, 0.000005))
                            remove = true;

                        // Same direction
                        if (!remove)
                        {
                            Vector3d v1 = pStart.GetVectorTo(pMiddle);
                            Vector3d n1 = v1.GetNormal();
                            Vector3d v2 = pMiddle.GetVectorTo(pEnd);
                            Vector3d n2 = v2.GetNormal();
                            if (n1.IsEqualTo(n2, new Tolerance(0.0000001, 0.0000001)))
                                remove = true;
                        }
                    }
                }
                // After a removal, currentParam stays where it is, so the new next vertex is
                // tested against the same start vertex.
                if (!remove)
                {
                    currentParam += 1;
                    continue;
                }

                try
                {
                    // On a closed polyline, the vertex at endParam is not removed. The loop moves
                    // past it instead, and endParam is raised by one here so that the shared
                    // decrement below leaves it unchanged.
                    if (isClosed && middleValue == endParam)
                    {
                        currentParam += 1;
                        endParam += 1;
                    }
                    else
                    {
                        _pl.RemoveVertexAt(Convert.ToInt16(middleValue));
                    }
                    // One vertex fewer, so the last index moves down by one. This keeps the loop
                    // bound in step with RemoveVertexAt.
                    endParam -= 1;
                }
                catch
                {
                    currentParam += 1;
                }
            }
        }

        /// <summary>
        /// Extrudes an polyline to a Solid3d
        /// </summary>
        /// <param name="_polyline">the Polyline</param>
        /// <param name="_Length">the extrude height </param>
        /// <param name="_Verjüngungswinkel">Angle in degree for conict extrusion</param>
        /// <returns>A 3d solid</returns>
        public static Solid3d dtExtrude(this Polyline _polyline, double _Length, double _Verjüngungswinkel)
        {
            // The temporary region is disposed once Extrude has run. The caller owns the returned
            // solid.
            Solid3d res = new Solid3d();
            Region reg = _Region.dtConvertToRegion(_polyline);
            res.Extrude(reg, _Length, _Verjüngungswinkel * Math.PI / 180.0);
            reg.Dispose();
            return res;
        }

        /// <summary>
        /// Extrudes an polyline to a Solid3d
        /// </summary>
        /// <param name="_polyline">the Polyline</param>
        /// <param name="_Length">the extrude height </param>        
        /// <returns>A 3d solid</returns>
        public static Solid3d dtExtrude(this Polyline _polyline, double _Length)
        {
            return dtExtrude(_polyline, _Length, 0);
        }

        public static SweptSurface dtExtrudeAsSurface(this Polyline _circ, double _Length)
        {
            SweptSurface res = new SweptSurface();
            Region reg = _Region.dtConvertToRegion(_circ);
            // The sweep path is a straight line from the start point, along the polyline's normal,
            // with length _Length.
            Line pathReg = new Line(_circ.StartPoint, _circ.StartPoint.Add(_circ.Normal.MultiplyBy(_Length)));
            res.CreateSweptSurface(reg, pathReg, new SweepOptions());
            reg.Dispose();
            pathReg.Dispose();
            return res;
        }


        /// <summary>
        /// Extrudes an polyline to a Solid3d
        /// </summary>
        /// <param name="_polyline">the Polyline</param>
        /// <param name="_Length">the extrude height </param>
        /// <param name="_Verjüngungswinkel">Angle in degree for conict extrusion</param>
        /// <returns>A 3d solid</returns>
        public static Solid3d dtExtrude(this Solid _polyline, double _Length, double _Verjüngungswinkel)
        {
            Solid3d res = new Solid3d();
            Region reg = _Region.dtConvertToRegion(_polyline);
            res.Extrude(reg, _Length, _Verjüngungswinkel * Math.PI / 180.0);
            reg.Dispose();
            return res;
        }

        /// <summary>
        /// Extrudes an polyline to a Solid3d
        /// </summary>
        /// <param name="_polyline">the Polyline</param>
        /// <param name="_Length">the extrude height </param>        
        /// <returns>A 3d solid</returns>
        public static Solid3d dtExtrude(this Solid _polyline, double _Length)
        {
            return dtExtrude(_polyline, _Length, 0);
        }


        /// <summary>
        /// Creates an offset curve to a polyline corresponding to its own plane
        /// </summary>
        /// <param name="_pl">the polyline</param>
        /// <param name="_offset">the offset distance</param>
        /// <returns></returns>
        public static Polyline dtOffset(this Polyline _pl, double _offset, bool _DisposePolyline)
        {
            // GetOffsetCurves can return several curves. All of them are turned into one region,
            // and only the first rebuilt polyline is returned.
            DBObjectCollection offsetCrvs = _pl.GetOffsetCurves(_offset);
            Region reg = _Region.dtConvertToRegion(offsetCrvs);
            // in case you would like to delete the original polyline:
            if (_DisposePolyline)
                _pl.Dispose();
            // _pl is reassigned to the new polyline. If _DisposePolyline is true, the original has
            // already been disposed at this point.
            _pl = (Polyline)_Region.dtConvertToPolylines(reg)[0];  //uses the first offset polyline, of course you could also implement another method to determine which one is appropriate
            reg.Dispose();
            foreach (DBObject obj in offsetCrvs)
            {
                obj.Dispose();
            }
            return _pl;
        }

        /// <summary>
        /// Creates an offset curve to a polyline corresponding to its own plane
        /// </summary>
        /// <param name="_pl">the polyline</param>
        /// <param name="_offset">the offset distance</param>
        /// <returns></returns>
        public static Polyline dtOffset(this Polyline _pl, double _offset)
        {
            return dtOffset(_pl, _offset, false);
        }

        public static Hatch dtHatchIt(this Polyline _pl)
        {
            Hatch result = new Hatch();
            // The boundary loop is built from the polyline's ObjectId, so the polyline must
            // already be in a database. The hatch takes over its layer, color, linetype, weight,
            // transparency and plot style.
            result.AppendLoop(HatchLoopTypes.External, new ObjectIdCollection() { _pl.ObjectId });
            result.LayerId = _pl.LayerId;
            result.Color = _pl.Color;
            result.LinetypeId = _pl.LinetypeId;
            result.LineWeight = _pl.LineWeight;
            result.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
            result.Origin = _pl.GetPointAtParameter(0).dtToPoint2d();
            result.Visible = true;
            result.Transparency = _pl.Transparency;
            result.PlotStyleNameId = _pl.PlotStyleNameId;
            result.EvaluateHatch(true);
            return result;
        }
    }
}
