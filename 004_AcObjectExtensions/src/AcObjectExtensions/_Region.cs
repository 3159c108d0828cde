/*
 * Turns regions into polylines and curves into regions. dtConvertToPolylines explodes a region and
 * keeps each closed curve as it is. It chains open curves end to end into one polyline, built in
 * the region's plane, and recurses into nested regions. The dtConvertToRegion overloads pass one
 * object or a collection to Region.CreateFromCurves and return the first result.
 * _Polyline.dtOffset relies on both directions to rebuild an offset outline as a single polyline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;

using csExtensions;

using System.Security;

namespace AcObjectExtensions
{
    /// <summary>
    /// Enthält alle für das Regionoject spezifischen Methoden
    /// </summary>
    internal static class _Region
    {
        /// <summary>
        /// Konvertiert eine Region in eine Sammlung von Polylinien.
        /// </summary>
        /// <param name="reg"></param>
        /// <returns></returns>
        internal static DBObjectCollection dtConvertToPolylines(this Region reg)
        {
            // Objektauflistung für die Ausgabe der Ergebnisse
            DBObjectCollection outCol = new DBObjectCollection();

            // Region auflösen
            DBObjectCollection exRegCol = new DBObjectCollection();
            // Explode fills exRegCol with the region's boundary pieces; every later step consumes
            // this collection by removing items from it.
            reg.Explode(exRegCol);
            using (Plane plane = reg.GetPlane())
            {
                bool foundLoop = false;
                // The loop ends once a chain has used up every curve (foundLoop) or nothing is
                // left to process.
                while (!foundLoop && 0 < exRegCol.Count)
                {
                    int open = 0;
                    int closed = 0;
                    int openIndex = -1;
                    #region exRegCol auswerten

                    for (int i = 0; i < exRegCol.Count; i++)
                    {
                        Curve cv = exRegCol[i] as Curve;
                        // Items that are not curves, such as nested regions, are counted in closed
                        // and left in place. The chaining loop treats that count as the number of
                        // items it must leave behind.
                        if (null == cv) { closed++; continue; }
                        if (cv.Closed)
                        {
                            outCol.Add(cv);
                            exRegCol.Remove(cv);
                            // Removing the current item shifts the later items down one index, so
                            // i is stepped back to avoid skipping one.
                            i--;
                        }
                        else
                        {
                            open++;
                            if (openIndex == -1) { openIndex = i; }
                        }
                    }
                    #endregion
                    #region suchen, verbinden der restlichen Kurven

                    // openIndex is the first open curve found, which becomes the starting piece of
                    // the chain.
                    if (openIndex >= 0)
                    {
                        Curve cvCurrent = exRegCol[openIndex] as Curve;
                        Polyline pline = new Polyline();
                        pline.SetPropertiesFrom(reg);
                        // Points are flattened into the region's plane. The transform below moves
                        // the finished polyline back to world coordinates.
                        pline.AddVertexAt(pline.NumberOfVertices, cvCurrent.StartPoint.Convert2d(plane),
                            BulgeFromCurve(cvCurrent, false), 0, 0);
                        // The end vertex gets bulge 0 for now; if the next joined piece is an arc,
                        // its bulge is set on this vertex.
                        pline.AddVertexAt(pline.NumberOfVertices, cvCurrent.EndPoint.Convert2d(plane), 0, 0, 0);
                        exRegCol.Remove(cvCurrent);
                        Point3d lastPoint = cvCurrent.EndPoint;

                        // Starting one above the current count lets the first pass run. After
                        // that, a pass that removes nothing stops the loop, so a gap in the chain
                        // cannot make it spin forever.
                        int exRegColCntChk = exRegCol.Count + 1;
                        while (exRegCol.Count > closed && exRegCol.Count < exRegColCntChk)
                        {
                            exRegColCntChk = exRegCol.Count;
                            foreach (var item in exRegCol)
                            {
                                Curve next = item as Curve;
                                if (next != null)
                                {
                                    if (next.StartPoint == lastPoint || next.EndPoint == lastPoint)
                                    {
                                        // true is passed when the piece meets lastPoint at its
                                        // end, so it is walked backwards and its bulge sign must
                                        // flip.
                                        var bulge = BulgeFromCurve(next, (next.EndPoint == lastPoint));
                                        // A bulge belongs to the segment that starts at a vertex,
                                        // so it goes on the last vertex already added.
                                        if (bulge != 0)
                                            pline.SetBulgeAt(pline.NumberOfVertices - 1, bulge);

                                        if (next.StartPoint == lastPoint)
                                            lastPoint = next.EndPoint;
                                        else
                                            lastPoint = next.StartPoint;

                                        pline.AddVertexAt(pline.NumberOfVertices, lastPoint.Convert2d(plane), 0, 0, 0);
                                        exRegCol.Remove(next);
                                        // Each pass joins at most one piece and then breaks out.
                                        // Enumeration must not continue after exRegCol has been
                                        // changed, and the outer while starts a fresh search.
                                        break;
                                    }
                                }
                            }
                        }

                        // transform to UCS
                        pline.TransformBy(Matrix3d.PlaneToWorld(plane));

                        // Ergebnis hinzufügen
                        outCol.Add(pline);

                        // Progress
                        if (exRegCol.Count == closed)
                        { foundLoop = true; }
                    }


                    // Search for Suberegions
                    if ((closed > 0) && (exRegCol.Count > 0))
                    {
                        // The collection is copied with ToList so subregions can be removed from
                        // exRegCol while it is being iterated.
                        foreach (DBObject item in exRegCol.Cast<DBObject>().ToList())
                        {

                            Region subreg = item as Region;
                            if (subreg != null)
                            {

                                // Nested regions are converted the same way, and their polylines
                                // are added to the same output.
                                DBObjectCollection subcol = dtConvertToPolylines(subreg);

                                foreach (DBObject pline in subcol)
                                {
                                    outCol.Add(pline);
                                }
                                exRegCol.Remove(subreg);
                            }
                        }
                    }
                    if (exRegCol.Count == 0)
                    { foundLoop = true; }


                    #endregion
                } //while
            }

            return outCol;
        }

        private static double BulgeFromCurve(Curve cv, bool clockwise)
        {
            double bulge = 0;

            Arc _arc = cv as Arc;
            if (null != _arc)
            {
                double? startAngle;
                if (_arc.StartAngle > _arc.EndAngle)
                    startAngle = _arc.StartAngle - (8 * Math.Atan(1));
                else
                    startAngle = _arc.StartAngle;

                // The bulge is the tangent of a quarter of the included angle. With a start of
                // 350° and an end of 10°, the start is moved to -10° (8·atan(1) is 2π), giving 20°
                // and a bulge of tan(5°) ≈ 0.0875. Curves that are not arcs keep a bulge of 0.
                bulge = Math.Tan((_arc.EndAngle - startAngle.Value) / 4);

                if (clockwise)
                    bulge = -bulge;
            }

            return bulge;

        }

        /// <summary>
        /// Erstellt aus einem Objekt ein Set und übergibt es an dtConvertToRegion
        /// </summary>
        /// <param name="_obj">ein Objekt, das von einer Region umschlossen werden kann</param>
        /// <returns></returns>
        internal static Autodesk.AutoCAD.DatabaseServices.Region dtConvertToRegion(this Autodesk.AutoCAD.DatabaseServices.DBObject _obj)
        {
            // Wraps the single object in a collection so the collection overload can do the work.
            DBObjectCollection dbCol = new DBObjectCollection();
            dbCol.Add(_obj);

            return dbCol.dtConvertToRegion();
        }
        /// <summary>
        /// Überführt eine Sammlung von Kurven in eine Region
        /// </summary>
        /// <param name="_col">Eine Sammlung von zu umschließenden Objekten</param>
        /// <returns></returns>
        internal static Autodesk.AutoCAD.DatabaseServices.Region dtConvertToRegion(this Autodesk.AutoCAD.DatabaseServices.DBObjectCollection _col)
        {
            DBObjectCollection EntitysFromCurve = Region.CreateFromCurves(_col);
            // Only the first region created is returned; if that entry is not a Region, the
            // as-cast yields null.
            Autodesk.AutoCAD.DatabaseServices.Region retRegion = EntitysFromCurve[0] as Autodesk.AutoCAD.DatabaseServices.Region;
            return retRegion;
        }
    }




}
