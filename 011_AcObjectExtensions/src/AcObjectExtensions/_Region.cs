/*
 * Converts regions into curves and curves into regions. dtConvertToPolylines explodes a region and
 * keeps closed curves as they are. It chains open line and arc pieces end to end into polylines
 * built in the region's plane, and recurses into nested regions. BulgeFromCurve supplies the bulge
 * for each arc piece. The dtConvertToRegion overloads wrap Region.CreateFromCurves, and the
 * polyline extensions call them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using @RXC = Teigha.Runtime.RXClass;
using csExtensions;
using Teigha.Geometry;
using Teigha.BoundaryRepresentation;

namespace AcObjectExtensions
{
    /// <summary>
    /// Erweiterungsklasse für Region-Objekte
    /// </summary>
    static class _Region
    {
        internal static DBObjectCollection dtConvertToPolylines(this Region reg)
        {
            DBObjectCollection dbObjCol = new DBObjectCollection();
            DBObjectCollection dbObjColEx = new DBObjectCollection();
            reg.Explode(dbObjColEx);
            // Vertices are stored as 2D coordinates in the region's plane, and each finished
            // polyline is mapped back with PlaneToWorld.
            using (Plane basePlane = new Plane(reg.GetPlane().PointOnPlane, reg.Normal))
            {
                bool bDone = false;
                while (!bDone && dbObjColEx.Count > 0)
                {
                    int nLines = 0;
                    int nOthers = 0;
                    int nFirst = -1;
                    // Sorting pass. Non-curves are counted in nOthers, and closed curves go
                    // straight to the output. The i-- makes up for the removal so the next item is
                    // not skipped. nFirst is the first open curve.
                    for (int i = 0; i < dbObjColEx.Count; i++)
                    {
                        Curve seg = dbObjColEx[i] as Curve;
                        if (seg == null)
                        {
                            nOthers++;
                            continue;
                        }
                        else if (seg.Closed)
                        {
                            dbObjCol.Add(seg);
                            dbObjColEx.Remove(seg);
                            i--;
                            continue;
                        }
                        // other curves might be closed, continue
                        nLines++;
                        if (nFirst == -1)
                            nFirst = i;
                    }
                    if (nFirst >= 0)
                    {
                        Curve cvFirst = (Curve)dbObjColEx[nFirst];

                        Polyline pl = new Polyline();
                        pl.SetPropertiesFrom(reg);
                        // The first open curve supplies the first two vertices, using its stored
                        // direction for the bulge.
                        pl.AddVertexAt(pl.NumberOfVertices, cvFirst.StartPoint.Convert2d(basePlane), BulgeFromCurve(cvFirst, false), 0, 0);
                        pl.AddVertexAt(pl.NumberOfVertices, cvFirst.EndPoint.Convert2d(basePlane), 0, 0, 0);
                        dbObjColEx.Remove(cvFirst);

                        Point3d currentPoint = cvFirst.EndPoint;
                        // nLastCount stops the chaining when a whole pass finds no segment
                        // touching currentPoint, for example when the pieces don't join.
                        int nLastCount = dbObjColEx.Count + 1;
                        while (dbObjColEx.Count > nOthers && dbObjColEx.Count < nLastCount)
                        {
                            nLastCount = dbObjColEx.Count;
                            foreach (DBObject dbObj in dbObjColEx)
                            {
                                Curve seg = dbObj as Curve;
                                if (seg == null)
                                    continue;

                                if (seg.StartPoint == currentPoint || seg.EndPoint == currentPoint)
                                {
                                    // A segment reached at its end point is walked backwards, so
                                    // its bulge is negated. The bulge goes on the last vertex,
                                    // where this segment starts in the chain.
                                    double bulge = BulgeFromCurve(seg, seg.EndPoint == currentPoint);
                                    if (bulge != 0)
                                        pl.SetBulgeAt(pl.NumberOfVertices - 1, bulge);

                                    if (seg.StartPoint == currentPoint)
                                        currentPoint = seg.EndPoint;
                                    else
                                        currentPoint = seg.StartPoint;

                                    pl.AddVertexAt(pl.NumberOfVertices, currentPoint.Convert2d(basePlane), 0, 0, 0);

                                    dbObjColEx.Remove(seg);
                                    // The collection was just changed, so the foreach restarts
                                    // from the top.
                                    break;
                                }
                            }
                        }

                        pl.TransformBy(Matrix3d.PlaneToWorld(basePlane));

                        dbObjCol.Add(pl);
                        // The work ends when only non-curve items remain.
                        if (dbObjColEx.Count == nOthers)
                            bDone = true;
                    }
                    // Regions left among the exploded items are converted recursively, and their
                    // polylines are added to the output.
                    if (nOthers > 0 && dbObjColEx.Count > 0)
                    {
                        foreach (DBObject dbObj in dbObjColEx.Cast<DBObject>().ToList())
                        {
                            Region reg1 = dbObj as Region;
                            if (reg1 == null)
                                continue;

                            DBObjectCollection dbObjCol1 = reg1.dtConvertToPolylines();
                            foreach (DBObject dbObj1 in dbObjCol1)
                            {
                                dbObjCol.Add(dbObj1);
                            }
                            dbObjColEx.Remove(reg1);
                        }
                    }
                    if (dbObjColEx.Count == 0)
                        bDone = true;
                }
            }
            return dbObjCol;
        }

        /// <summary>
        /// Bulge is the tangent of a quarter of the included angle, and non-arcs give 0. 8*atan(1)
        /// is 2π, taken off a start angle above the end angle. With start 350° and end 10°, start
        /// becomes -10°, the angle is 20°, and the bulge is tan 5°, about 0.0875.
        /// </summary>
        private static double BulgeFromCurve(Curve cv, bool clockwise)
        {
            double dBulge = 0.0;

            Arc arc = cv as Arc;
            if (arc != null)
            {
                double dStart;
                if (arc.StartAngle > arc.EndAngle)
                    dStart = arc.StartAngle - 8.0 * Math.Atan(1);
                else
                    dStart = arc.StartAngle;
                dBulge = Math.Tan((arc.EndAngle - dStart) / 4.0);

                if (clockwise)
                    dBulge = -dBulge;
            }

            return dBulge;
        }
        /// <summary>
        /// Wraps one object in a collection for the collection overload.
        /// </summary>
        internal static Region dtConvertToRegion(this DBObject _obj)
        {
            DBObjectCollection dbColl = new DBObjectCollection();
            dbColl.Add(_obj);
            return dtConvertToRegion(dbColl);
        }


        /// <summary>
        /// Returns the first created region, or null if that item is not a Region.
        /// </summary>
        internal static Region dtConvertToRegion(this DBObjectCollection _col)
        {
            DBObjectCollection acDbObjOut = Region.CreateFromCurves(_col);
            Region _Reg = acDbObjOut[0] as Region;
            return _Reg;
        }


    }
}
