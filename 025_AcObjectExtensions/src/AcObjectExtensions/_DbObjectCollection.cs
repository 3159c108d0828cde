/*
 * Chains open curves whose end points meet into polylines and returns them together with the
 * closed curves and the polylines made from regions. Each pass of the outer loop moves closed
 * curves straight into the result. It then starts a polyline at the first open curve and keeps
 * appending any remaining curve that touches the chain's current end, removing each consumed item
 * from the input collection. Arc segments get bulge values from the helper below, and vertices are
 * built in the XY plane through the origin.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    internal static class _DbObjectCollection
    {
        /// <summary>
        /// Verknüpft alle Linien mit der anderen Linie deren Start- oder Endpunkt übereinstimmt.
        /// </summary>
        /// <remarks>Nach dem Zusammenfügen die Linien im DBObjectCollection gelöscht.</remarks>
        internal static DBObjectCollection dtJoinToPolyLine(this DBObjectCollection cvs)
        {
            DBObjectCollection Result = new DBObjectCollection();
            using (Plane p = new Plane(new Point3d(0.0, 0.0, 0.0), Vector3d.ZAxis))
            {
                bool blnFertig = false;
                while (!blnFertig && cvs.Count > 0)
                {
                    int intUbrig = 0;
                    // Counts items that are not curves; chaining stops once only these are left in
                    // the input.
                    int intErrCount = 0;
                    int intStart = -1;
                    // Suchen nach einer Linie ohne Verbindung
                    for (int i = 0; i < cvs.Count; i++)
                    {
                        Curve cv = cvs[i] as Curve;
                        if (cv == null)
                        { intErrCount++;
                        }
                        else if (cv.Closed)
                        { 
                            Result.Add(cv);
                            cvs.Remove(cv);
                            // Removing shifts later items down one slot, so the index steps back
                            // to revisit the item now at i.
                            --i;
                        }
                        else
                        {
                            ++intUbrig;
                            if (intStart == -1) intStart = i;
                        }
                    }
                    if (intStart >= 0)
                    {
                        Curve CvStart = (Curve)cvs[intStart];
                        Polyline pl = new Polyline();
                        // The first segment's bulge is read with the arc in its own direction; a
                        // non-arc gives 0, a straight segment.
                        pl.AddVertexAt(pl.NumberOfVertices, CvStart.StartPoint.Convert2d(p), BulgeFromCurve(CvStart, false), 0.0, 0.0);
                        pl.AddVertexAt(pl.NumberOfVertices, CvStart.EndPoint.Convert2d(p), 0.0, 0.0, 0.0);
                        cvs.Remove(CvStart);
                        Point3d ptEnd = CvStart.EndPoint;
                        // Starting one above the count makes the first inner pass run; later
                        // passes run only while the previous pass removed a curve and more items
                        // remain than the non-curve count.
                        int intUbrig1 = cvs.Count + 1;
                        while (cvs.Count > intErrCount && cvs.Count < intUbrig1)
                        {
                            intUbrig1 = cvs.Count;
                            foreach (DBObject dbo in cvs)
                            {
                                Curve cv = dbo as Curve;
                                if (cv != null)
                                {
                                    // Suche Pkt. durch Vergleich StartPkt. bzw. EndPkt.
                                    if (cv.StartPoint == ptEnd || cv.EndPoint == ptEnd)
                                    {
                                        // letzten Vertex aktualisieren
                                        double dblNeuesBulge = BulgeFromCurve(cv, cv.EndPoint == ptEnd);
                                        // A bulge belongs to the vertex where its segment starts,
                                        // which is the chain's current last vertex; an arc met at
                                        // its end point is walked backwards, so its bulge is
                                        // negated.
                                        if (dblNeuesBulge != 0.0) pl.SetBulgeAt(pl.NumberOfVertices - 1, dblNeuesBulge);

                                        // Vertex hinzufügen
                                        if (cv.StartPoint == ptEnd) ptEnd = cv.EndPoint;
                                        else ptEnd = cv.StartPoint;
                                        pl.AddVertexAt(pl.NumberOfVertices, ptEnd.Convert2d(p), 0.0, 0.0, 0.0);

                                        cvs.Remove(cv);
                                        // The foreach stops after each removal because the
                                        // collection just changed; the while loop then rescans
                                        // from the start.
                                        break;
                                    }
                                }
                            }
                        }
                        // Vertices were converted into plane coordinates, so the finished polyline
                        // is mapped back into world coordinates.
                        pl.TransformBy(Matrix3d.PlaneToWorld(p));
                        Result.Add(pl);
                        if (cvs.Count == intErrCount) blnFertig = true;
                    }
                    else blnFertig = true;

                    // Regions among the leftover items are converted and their polylines go into
                    // the result; other non-curve items stay in the input collection.
                    if (intErrCount > 0 && cvs.Count > 0)
                    {
                        for (int j = cvs.Count - 1; j >= 0; j--)
                        {
                            Region reArc = cvs[j] as Region;
                            if (reArc != null)
                            {
                                DBObjectCollection colDBO = reArc.dtConvertToPolylines();
                                foreach (DBObject dbo1 in colDBO) Result.Add(dbo1);
                                // The collection is walked backwards, so removing the region
                                // does not disturb the items still to visit.
                                cvs.Remove(reArc);
                            }
                        }
                    }

                    if (cvs.Count == 0) blnFertig = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns an arc's bulge, the tangent of a quarter of its sweep, and 0 for any other
        /// curve.
        /// </summary>
        private static double BulgeFromCurve(Curve cv, bool clockwise)
        {
            double dblBulge = 0;
            Arc arc = cv as Arc;
            if (arc != null)
            {
                double StAng;
                if (arc.StartAngle > arc.EndAngle)
                {
                    // 8·atan(1) is 2π; when the start angle is larger the arc crosses angle 0, so
                    // 2π is taken off the start to keep the sweep positive. Example: start 3π/2,
                    // end π/2 gives start −π/2, sweep π, bulge tan(π/4) = 1 for a half circle.
                    StAng = arc.StartAngle - 8.0 * Math.Atan(1.0);
                }
                else
                {
                    StAng = arc.StartAngle;
                }
                dblBulge = Math.Tan((arc.EndAngle - StAng) / 4.0);
                if (clockwise) dblBulge = -dblBulge;
            }
            return dblBulge;
        }
    }
}
