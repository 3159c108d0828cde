/*
 * Works on a 3D solid's boundary representation. One method moves a probe along a line from a
 * point inside the solid toward one outside until the probe lies on the surface, then returns that
 * point with the line's unit direction. The other meshes the surface and turns each triangle or
 * quad into a Face. Both build a Brep from the solid and swallow every exception, returning a
 * default pair or the faces gathered so far.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Face = Autodesk.AutoCAD.DatabaseServices.Face;


namespace AcObjectExtensions
{
    internal static class _Solid3d
    {
        /// <summary>
        /// Returns the origin with a zero vector if the endpoints fail the check below or anything
        /// throws. If the search gives up, it returns the last probe point instead.
        /// </summary>
        internal static KeyValuePair<Point3d, Vector3d> dtGetIntersectWithLine(this Solid3d _solid, Transaction _tr, Line _LinEnt)
        {
            KeyValuePair<Point3d, Vector3d> Result = new KeyValuePair<Point3d, Vector3d>(new Point3d(0, 0, 0), new Vector3d(0, 0, 0));

            Extents3d ext = _solid.GeometricExtents;
            Point3d pt = ext.MinPoint;
            Vector3d v = pt.GetVectorTo(_solid.GeometricExtents.MaxPoint);
            double x = v.Length;

            try
            {
                using (Brep brep = new Brep(_solid))
                {
                    PointContainment _Faktor = PointContainment.Inside;
                    double _LenP1P2 = 1;

                    PointContainment lastpoint = PointContainment.OnBoundary;
                    Point3d startPoint = _LinEnt.StartPoint;
                    Point3d startTemp;
                    Point3d endTemp;
                    PointContainment containmentStart = PointContainment.Inside;
                    PointContainment containmentEnd = PointContainment.Inside;

                    startPoint = _LinEnt.StartPoint;
                    startTemp = _LinEnt.StartPoint;
                    endTemp = _LinEnt.EndPoint;
                    containmentStart = PointContainment.Inside;
                    containmentEnd = PointContainment.Inside;

                    brep.GetPointContainment(startTemp, out containmentStart);
                    brep.GetPointContainment(endTemp, out containmentEnd);

                    // Orders the points so that startTemp is the inner one. startTemp stays fixed
                    // for the whole search, and only endTemp moves.
                    if (containmentStart == PointContainment.Outside && containmentEnd == PointContainment.Inside)
                    {
                        startTemp = endTemp;
                        endTemp = startPoint;
                    }
                    else
                    {
                        // Two endpoints that are both inside or both outside raise an exception,
                        // which the outer catch turns into the default result.
                        if (containmentStart == containmentEnd)
                        {
                            throw new Exception(String.Format("beide Punkte {0} des Polygons ist nicht zulässig!", containmentStart == PointContainment.Inside ? "innerhalb" : "außerhalb"));
                        }
                    }


                    Vector3d vTemp = startTemp.GetVectorTo(endTemp);
                    // The returned direction runs from startTemp toward endTemp as ordered above,
                    // so it points outward whatever order the line had.
                    Vector3d vNorm = vTemp.GetNormal();

                    // The step is 1/_LenP1P2, and the divisor grows tenfold each time endTemp
                    // crosses the surface, so the probe steps back and forth with ever finer
                    // steps. For example, with a line running inside to 5 units out, endTemp moves
                    // inward by 1 until it is inside, then outward by 0.1, then inward by 0.01,
                    // and so on. The loop stops at a step of 1e-10.
                    while (_Faktor != PointContainment.OnBoundary)
                    {
                        /// MinAbstand?
                        if (_LenP1P2 >= 10000000000)
                        {
                            break;
                        }

                        // On the first pass this holds the value from the initial check, which
                        // after a swap belongs to the other point. That makes the first step
                        // already finer.
                        lastpoint = containmentEnd;
                        brep.GetPointContainment(startTemp, out containmentStart);
                        // If startTemp already lies on the surface, endTemp is not probed and
                        // startTemp becomes the result.
                        if (containmentStart != PointContainment.OnBoundary)
                        {
                            brep.GetPointContainment(endTemp, out containmentEnd);
                        }
                        ///Punkt auf Flaeche ?
                        if (containmentStart == PointContainment.OnBoundary || containmentEnd == PointContainment.OnBoundary)
                        {
                            if (containmentStart == PointContainment.OnBoundary)
                            {
                                _Faktor = containmentStart;
                                startPoint = startTemp;
                            }
                            else
                            {
                                _Faktor = containmentEnd;
                                startPoint = endTemp;
                            }
                            continue;
                        }
                        else
                        {
                            ///Beide Innerhalb => Verlaengern
                            if (containmentStart == PointContainment.Inside && containmentEnd == PointContainment.Inside)
                            {
                                // When both points are inside, endTemp moves further out along the
                                // line. The divisor grows only when endTemp has just come back
                                // inside.
                                if (lastpoint != containmentEnd)
                                {
                                    _LenP1P2 = _LenP1P2 * 10;
                                }

                                Vector3d v2 = startTemp.GetVectorTo(endTemp);
                                Vector3d v3 = v2.GetNormal();
                                Vector3d vTempNorm = v3.MultiplyBy(1 / (_LenP1P2));
                                endTemp = endTemp.Add(vTempNorm);
                            }
                            ///Punkt innerhalb => am Punkt verlängern
                            else if (containmentStart == PointContainment.Inside && containmentEnd == PointContainment.Outside)
                            {
                                if (lastpoint != containmentEnd)
                                {
                                    _LenP1P2 = _LenP1P2 * 10;
                                }
                                Vector3d v2 = endTemp.GetVectorTo(startTemp);
                                // Shrinks the step until it is shorter than the remaining
                                // distance, so endTemp cannot jump past the inner point.
                                while (1 / _LenP1P2 >= v2.Length)
                                {
                                    _LenP1P2 = _LenP1P2 * 10;
                                }
                                Vector3d v3 = v2.GetNormal().MultiplyBy(1 / (_LenP1P2));
                                endTemp = endTemp.Add(v3);
                            }
                            // Keeps the latest probe as the result in case the divisor cap ends
                            // the loop.
                            startPoint = endTemp;
                        }
                    }
                    Result = new KeyValuePair<Point3d, Vector3d>(startPoint, vNorm);
                }
            }
            catch (Exception)
            {

            }
            return Result;
        }

        /// <summary>
        /// The faces are created in memory only. This method adds none of them to a database, so
        /// the caller owns them.
        /// </summary>
        internal static List<Face> dtConvertToFaces(this Solid3d _solid, Transaction _tr)
        {
            List<Face> Result = new List<Face>();
            Extents3d ext = _solid.GeometricExtents;
            Point3d pt = ext.MinPoint;

            Vector3d v = pt.GetVectorTo(_solid.GeometricExtents.MaxPoint);
            double x = v.Length;

            try
            {
                using (Brep brep = new Brep(_solid))
                {
                    using (Mesh2dControl mesh2dCtrl = new Mesh2dControl())
                    {
                        // The node spacing is a ten-thousandth of the bounding-box diagonal; for
                        // example, a diagonal of 50 gives 0.005.
                        mesh2dCtrl.MaxNodeSpacing = x / 10000;
                        mesh2dCtrl.MaxSubdivisions = 100000000;

                        using (Mesh2dFilter filter = new Mesh2dFilter())
                        {
                            filter.Insert(brep, mesh2dCtrl);
                            using (Mesh2d mesh2d = new Mesh2d(filter))
                            {
                                foreach (Element2d e2d in mesh2d.Element2ds)
                                {
                                    Point3dCollection p3Col = new Point3dCollection();
                                    // Each node and element is disposed once its point has been
                                    // copied.
                                    foreach (Node node in e2d.Nodes)
                                    {
                                        p3Col.Add(node.Point);
                                        node.Dispose();
                                    }
                                    e2d.Dispose();
                                    Face f = null;
                                    // Only three- and four-node elements become faces, and all
                                    // others are dropped. All four edge-visibility flags are set.
                                    if (p3Col.Count == 3)
                                    {
                                        f = new Face(p3Col[0], p3Col[1], p3Col[2], true, true, true, true);
                                    }
                                    else if (p3Col.Count == 4)
                                    {
                                        f = new Face(p3Col[0], p3Col[1], p3Col[2], p3Col[3], true, true, true, true);
                                    }
                                    if (f != null)
                                    {
                                        Result.Add(f);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return Result;
        }
    }
}
