/*
 * Joins curves from a collection into polylines and returns them in a new collection. Closed
 * curves pass through as they are, and Regions are converted through _Region.dtConvertToPolylines.
 * Each outer pass moves closed curves to the result, starts a polyline at the first open curve and
 * appends any curve whose start or end point equals the chain's current end, until a sweep adds
 * nothing. The input collection is consumed: every item joined, passed through or converted is
 * removed from it. BulgeFromCurve supplies arc bulges, and the points are built in the XY plane
 * through the origin and mapped back to world coordinates at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Teigha.DatabaseServices;
using Teigha.Geometry;
using csExtensions;

namespace AcObjectExtensions
{
    internal static class _DbObjectCollection
    {
        /// <summary>
        /// The outer loop stops when the collection is empty, when no open curve was found in a
        /// pass, or when only non-curve items remain after a chain.
        /// </summary>
        internal static DBObjectCollection dtJoinToPolyLine(this DBObjectCollection cvs)
        {
            DBObjectCollection retDB = new DBObjectCollection();

            Plane plane = new Plane(new Point3d(0, 0, 0), Vector3d.ZAxis);
            using (plane)
            {
                bool complete = false;

                while (!complete && cvs.Count > 0)
                {
                    int totalCount = 0;
                    int completeCount = 0;
                    int firstCurveIndex = -1;

                    // In this pass, items that are not curves are counted in completeCount and
                    // stay in cvs. Closed curves move to retDB, and i-- revisits the index that
                    // the removal shifted. Open curves raise totalCount, and the first of them
                    // fixes firstCurveIndex.
                    for (int i = 0; i < cvs.Count; i++)
                    {
                        Curve curve = cvs[i] as Curve;
                        if (curve == null)
                            completeCount++;
                        else if (curve.Closed)
                        {
                            retDB.Add(curve);
                            cvs.Remove(curve);
                            i--;
                        }
                        else
                        {
                            totalCount++;
                            if (firstCurveIndex == -1)
                                firstCurveIndex = i;
                        }
                    }

                    if (firstCurveIndex >= 0)
                    {
                        Curve firstCurve = (Curve)cvs[firstCurveIndex];

                        Polyline poly = new Polyline();
                        // The first segment's bulge comes from the first curve walked start to
                        // end. The end vertex starts with bulge 0, and the next appended curve
                        // sets it.
                        poly.AddVertexAt(poly.NumberOfVertices,
                          firstCurve.StartPoint.Convert2d(plane),
                          BulgeFromCurve(firstCurve, false),
                          0, 0);

                        poly.AddVertexAt(poly.NumberOfVertices,
                          firstCurve.EndPoint.Convert2d(plane),
                          0, 0, 0);

                        cvs.Remove(firstCurve);

                        Point3d endPoint = firstCurve.EndPoint;
                        // previousCount starts one above Count so the inner loop runs at least
                        // once. It ends when a sweep removes no curve or when only non-curves are
                        // left.
                        int previousCount = cvs.Count + 1;

                        while (cvs.Count > completeCount && cvs.Count < previousCount)
                        {
                            previousCount = cvs.Count;

                            // Each sweep appends at most one curve. The break leaves the foreach
                            // right after cvs.Remove, and the while loop starts a fresh sweep.
                            foreach (DBObject o in cvs)
                            {
                                Curve curve = o as Curve;
                                if (curve != null
                                    &&
                                    (curve.StartPoint == endPoint || curve.EndPoint == endPoint)
                                )
                                {
                                    // If the chain meets the curve at its end point, the curve is
                                    // walked backwards, so its arc bulge is negated. The bulge
                                    // goes on the current last vertex, where this segment starts.
                                    double bulge = BulgeFromCurve(curve, curve.EndPoint == endPoint);
                                    if (bulge != 0)
                                    {
                                        poly.SetBulgeAt(poly.NumberOfVertices - 1, bulge);
                                    }

                                    // The curve's far point becomes the chain's new end and the
                                    // next vertex.
                                    if (curve.StartPoint == endPoint)
                                        endPoint = curve.EndPoint;
                                    else
                                        endPoint = curve.StartPoint;

                                    poly.AddVertexAt(poly.NumberOfVertices,
                                        endPoint.Convert2d(plane),
                                        0, 0, 0);
                                    cvs.Remove(curve);
                                    break;
                                }
                            }
                        }

                        // The vertices were stored as 2D coordinates in the XY plane through the
                        // origin, and PlaneToWorld maps the finished polyline back to world
                        // coordinates.
                        poly.TransformBy(Matrix3d.PlaneToWorld(plane));
                        retDB.Add(poly);
                        // If only non-curve items remain, the outer loop stops after the Region
                        // step below.
                        if (cvs.Count == completeCount)
                            complete = true;
                    }


                    // Region conversion only runs when non-curve objects exist. The collection is
                    // walked backwards so removing r does not disturb the items still to visit.
                    if (completeCount > 0 && cvs.Count > 0)
                    {
                        for (int j = cvs.Count - 1; j >= 0; j--)
                        {
                            DBObject item = cvs[j];
                            Region r = item as Region;
                            if (r != null)
                            {
                                DBObjectCollection regPLines = _Region.dtConvertToPolylines(r);
                                foreach (DBObject ri in regPLines)
                                {
                                    retDB.Add(ri);
                                }
                                cvs.Remove(r);
                            }
                        }
                    }

                    if (cvs.Count == 0) complete = true;
                    // No open curve was found, so nothing left can be joined.
                    if (firstCurveIndex == -1) complete = true;
                }
            }

            return retDB;
        }

        /// <summary>
        /// Returns tan(sweep/4) for an Arc and 0 for any other curve, which gives a straight
        /// segment. When StartAngle is greater than EndAngle, the arc passes angle 0, so 2π is
        /// taken off the start to get a positive sweep. Example: start 3π/2 and end π/2 give start
        /// −π/2 and a sweep of π, so tan(π/4) = 1, a half circle. clockwise flips the sign.
        /// </summary>
        private static double BulgeFromCurve(Curve cv, bool clockwise)
        {
            double result = 0;

            Arc arc = cv as Arc;

            if (arc != null)
            {
                double start;
                if (arc.StartAngle > arc.EndAngle)
                {
                    start = arc.StartAngle - 2 * Math.PI;
                }
                else
                {
                    start = arc.StartAngle;
                }

                result = Math.Tan(
                                   (arc.EndAngle - start)
                                   /
                                   4);

                if (clockwise)
                    result = -result;
            }

            return result;
        }


    }
}
