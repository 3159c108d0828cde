/*
 * Turns an AutoCAD Region into polylines, and builds regions from curves with
 * Region.CreateFromCurves. The region is exploded into boundary wires; closed curves go to the
 * result unchanged, and open segments are chained end to end into new lightweight polylines. The
 * polylines are built in the region's plane, and BulgeFromCurve turns arcs into vertex bulges.
 * Nested regions from the explode are converted recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    public static class _Region
    {
        public static DBObjectCollection dtConvertToPolylines(this Region reg)
        {
            DBObjectCollection res = new DBObjectCollection();
            // Turn the region into loop wires.
            DBObjectCollection wires = new DBObjectCollection();
            reg.Explode(wires);
            // The plane converts the 3D wire points to 2D vertices, and later maps the finished
            // polyline back to world coordinates; the using block disposes it.
            Plane p1 = reg.GetPlane();
            using (p1)
            {
                bool finished = false;
                while (!finished && wires.Count > 0)
                {
                    int oc = 0;
                    // Counts wires that are not curves, such as nested regions, so the chaining
                    // loop can tell when only those remain.
                    int empty = 0;
                    int startWire = -1;
                    for (int i = 0; i < wires.Count; i++)
                    {
                        Curve cv = wires[i] as Curve;
                        if (cv == null)
                        {
                            empty++;
                            continue;
                        }
                        else if (cv.Closed)
                        {
                            res.Add(cv);
                            wires.Remove(cv);
                            // Steps the index back after the removal, so the element that moved
                            // into this slot is not skipped.
                            i--;
                            continue;
                        }
                        oc++;
                        if (startWire == -1) startWire = i;
                    }
                    if (startWire >= 0)
                    {
                        Curve firstSeg = (Curve)wires[startWire];
                        Polyline ptmp = new Polyline();
                        ptmp.SetPropertiesFrom(reg);
                        // Fill the first two points of the polyline with the first two
                        // points of the first segment
                        ptmp.AddVertexAt(ptmp.NumberOfVertices, firstSeg.StartPoint.Convert2d(p1), BulgeFromCurve(firstSeg, false), 0, 0);
                        // The second vertex gets bulge zero for now; SetBulgeAt fills it in if the
                        // next segment found is an arc.
                        ptmp.AddVertexAt(ptmp.NumberOfVertices, firstSeg.EndPoint.Convert2d(p1), 0, 0, 0);
                        // And remove the first one, to prevent being capable to find it again.
                        wires.Remove(firstSeg);
                        // Now try to find remaining segments in the remaining wires
                        Point3d end = firstSeg.EndPoint;
                        // Starts one above the current count so the loop runs at least once. The
                        // loop then stops when a pass removes nothing (no segment touches the open
                        // end) or when only non-curves are left.
                        int oldWireCount = wires.Count + 1;
                        while (wires.Count > empty && wires.Count < oldWireCount)
                        {
                            oldWireCount = wires.Count;
                            foreach (DBObject obj in wires)
                            {
                                Curve cvSeg = obj as Curve;
                                if (cvSeg != null)
                                {
                                    // Points are compared exactly, with no tolerance, so segments
                                    // must share identical endpoints to be chained.
                                    if ((cvSeg.StartPoint == end) || (cvSeg.EndPoint == end))
                                    {
                                        // A segment whose end point touches the chain is walked
                                        // backwards, so its arc bulge is negated.
                                        double bulge = BulgeFromCurve(cvSeg, (cvSeg.EndPoint == end));
                                        if (bulge != 0) ptmp.SetBulgeAt(ptmp.NumberOfVertices - 1, bulge);
                                        if (cvSeg.StartPoint == end)
                                            end = cvSeg.EndPoint;
                                        else
                                            end = cvSeg.StartPoint;
                                        ptmp.AddVertexAt(ptmp.NumberOfVertices, end.Convert2d(p1),
                                                0, 0, 0);
                                        wires.Remove(cvSeg);
                                        // Leaves the foreach after modifying the collection and
                                        // rescans from the new end point.
                                        break;
                                    }
                                }
                            }
                        }
                        ptmp.TransformBy(Matrix3d.PlaneToWorld(p1));
                        res.Add(ptmp);
                        if (wires.Count == empty)
                            finished = true;
                    }
                    if (empty > 0 && wires.Count > 0)
                    {
                        // Iterates a snapshot because nested regions are removed from wires inside
                        // the loop.
                        foreach (DBObject obj in wires.Cast<DBObject>().ToArray())
                        {
                            Region regTmp = obj as Region;
                            if (regTmp != null)
                            {
                                DBObjectCollection col = dtConvertToPolylines(regTmp);
                                foreach (DBObject objTmp in col)
                                {
                                    res.Add(objTmp);
                                }
                                wires.Remove(regTmp);
                            }
                        }
                    }
                    if (wires.Count == 0)
                        finished = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Bulge is tan(sweep/4). For example, StartAngle 4.712 and EndAngle 1.571 give start =
        /// 4.712 - 2π = -1.571, a sweep of π, and a bulge of 1 (a semicircle). Curves other than
        /// Arc give 0.
        /// </summary>
        private static double BulgeFromCurve(Curve cv, bool clockwise)
        {
            double bulge = 0.0;
            Arc arc = cv as Arc;
            if (arc != null)
            {
                double start;
                // An arc crossing angle zero has StartAngle > EndAngle; shifting the start down by
                // 2π keeps the sweep positive.
                if (arc.StartAngle > arc.EndAngle)
                    start = arc.StartAngle - (2.0 * Math.Atan(1.0) * 4.0);
                else
                    start = arc.StartAngle;

                bulge = Math.Tan((arc.EndAngle - start) / 4.0);
                if (clockwise)
                    bulge = -bulge;
            }
            return bulge;
        }

        public static Region dtConvertToRegion(this DBObject _obj)
        {
            DBObjectCollection col = new DBObjectCollection();
            col.Add(_obj);
            return col.dtConvertToRegion();
        }

        /// <summary>
        /// Converts a DBObjectCollection of Polylines to a Region    
        /// </summary>
        /// <param name="_col"></param>
        /// <returns></returns>
        public static Region dtConvertToRegion(this DBObjectCollection _col)
        {
            // Only the first region created is returned, even when the curves form several.
            DBObjectCollection res = Region.CreateFromCurves(_col);
            Region regElem = res[0] as Region;
            return regElem;
        }
    }
}
