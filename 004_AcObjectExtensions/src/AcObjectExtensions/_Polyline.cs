using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;

using csExtensions;

namespace AcObjectExtensions
{
    /// <summary>
    /// Alle Eigenschaften, die einer Polylinie eigen sind
    /// </summary>
    internal static class _Polyline
    {
        /// <summary>
        /// Konvertiert eine Polylinie in eine Region
        /// </summary>
        /// <param name="_pl">Polylinie</param>
        /// <returns>die aus der Polylinie erzeugte Region</returns>
        internal static Region dtConvertToRegion(this Polyline2d _pl)
        {
            DBObjectCollection dbCol = new DBObjectCollection();
            dbCol.Add(_pl);
            DBObjectCollection regCol = Autodesk.AutoCAD.DatabaseServices.Region.CreateFromCurves(dbCol);

            // CreateFromCurves builds one region per closed loop, and only the first is returned.
            // If the polyline forms no closed planar loop, the result is empty and the index
            // throws. The region is not in any database and belongs to the caller.
            return (Region)regCol[0];
        }

        /// <summary>
        /// Erstellt aus den Eckpunkten einer Polylinie eine Liste der Eckpunkte
        /// </summary>
        /// <param name="_pl">Polylinie</param>
        /// <param name="_ArcInLines">Kreisbögen in Linien umwandeln</param>
        /// <returns>eine Liste der Eckpunkte einer Polylinie</returns>
        internal static Point3dCollection dtGetPoints(this Polyline _pl, bool _ArcInLines)
        {
            double dEndParamCorrector = 0;

            // Prüfung, ob eine doppelte Punkteingabe vorliegt
            if (_pl.Closed && _pl.GetPointAtParameter(_pl.StartParam).dtIsEqualTo(_pl.GetPointAtParameter(_pl.EndParam), 0.00001))
            {
                dEndParamCorrector = 1;
            }


            // A closed polyline's end parameter comes back to the start point, so the last
            // parameter is dropped to keep the start point from being listed twice. Example: 4
            // closed vertices give EndParam 4, so parameters 0 to 3 are read.
            double endParam = _pl.EndParam - dEndParamCorrector;
            double dPunkt;
            dPunkt = 0;

            // Initialisierung der Liste
            Point3dCollection _DesiredPointCollection = new Point3dCollection();

            while (dPunkt <= endParam)
            {
                double dBulge = 0;
                try
                {
                    // dPunkt is a whole number here, because arc sampling resets it to the next
                    // integer. If the call throws, the bulge stays 0 and the vertex is treated as
                    // the start of a straight segment.
                    dBulge = _pl.GetBulgeAt(Convert.ToInt16(dPunkt));
                }
                catch
                {
                    // Ausnahme geworfen, wenn ein Versatz zur Parameteranfangszahl aufkommt
                }

                Point3d actuellPoint = _pl.GetPointAtParameter(dPunkt);

                // Punkt übergeben
                _DesiredPointCollection.Add(actuellPoint);
                #region Kreisbogen in Linien umwandeln

                if (!dBulge.dtEqual(0, 0.000005) && _ArcInLines != false)
                {
                    // Abbruchkriterien für innere Schleife
                    double dNextParam = dPunkt + 1;
                    // Each arc segment is sampled in parameter steps of 0.01, which adds about 99
                    // points between two vertices. Any point within 0.00001 of the previous one is
                    // skipped.
                    double dAnnäherung = 0.01;

                    // Vorbereitung der inneren Schleife
                    dPunkt += dAnnäherung;

                    while (dPunkt < dNextParam)
                    {
                        try
                        {
                            // Parameters past EndParam throw and are skipped by the catch. This
                            // happens, for example, with a bulge on the last vertex of an open
                            // polyline.
                            actuellPoint = _pl.GetPointAtParameter(dPunkt);

                            // prüfen, ob der letzte Punkt vorher nicht das gleich Koordinatenpaar hat

                            if (!_DesiredPointCollection[_DesiredPointCollection.Count - 1].dtIsEqualTo(actuellPoint, 0.00001))
                            {
                                // Punkt übergeben
                                _DesiredPointCollection.Add(actuellPoint);
                            }
                        }
                        catch
                        {
                        }
                        dPunkt += dAnnäherung;
                    } // Ende innere Schleife

                    // Snaps back to the whole parameter so the error accumulated over the 0.01
                    // steps cannot shift the next vertex.
                    dPunkt = dNextParam;
                    // Ende Abbruchkriterium innere Schleife
                }
                #endregion
                else
                {
                    dPunkt += 1;
                }
            } // Ende äußere Schleife


            return _DesiredPointCollection;
        }

        /// <summary>
        /// Ergibt die Liste aller im Dialog editierbaren Eigenschaften einer Polylinien-Kante
        /// </summary>
        /// <param name="_pl">Polylinie</param>
        /// <returns></returns>
        internal static List<PolyLineSegmentInfo> dtGetSegmentInfo(this Polyline _pl)
        {
            List<PolyLineSegmentInfo> returnList = new List<PolyLineSegmentInfo>();

            double endParam = _pl.EndParam;
            double dPunkt;
            dPunkt = 0;

            // Punktinfo des aktuellen Segments
            Point3dCollection ActuallSegment = new Point3dCollection();
            // Gives one entry per segment, from vertex i to i+1. Example: an open polyline with 5
            // vertices has EndParam 4 and gives 4 entries. A closed one with 5 vertices gives 5
            // entries, the last ending at parameter 5.
            for (; dPunkt < endParam; dPunkt++)
            {
                PolyLineSegmentInfo SegInfoItem = new PolyLineSegmentInfo(_pl, (int)dPunkt, (int)(dPunkt + 1));



                returnList.Add(SegInfoItem);
            }

            return returnList;
        }




        /// <summary>
        /// Ermittelt, ob eine Polyline im Uhrzeigersinn definiert ist.
        /// </summary>
        /// <param name="_pl">Die zu untersuchende Polyline</param>
        /// <returns></returns>
        internal static bool dtIsClockwise(this Polyline _pl)
        {
            // Only the vertices are used and arc bulges are not sampled, so the result is the
            // orientation of the vertex polygon.
            return _pl.dtGetPoints(false).dtIsClockwise();
        }

        /// <summary>
        /// Optimiert eine Polylinie, in dem sie unnötige Eckpunkte entfernt
        /// </summary>
        /// <param name="_pl">Polylinie</param>
        internal static void dtOptimizeVertizies(this Polyline _pl)
        {
            // Polylinie optimieren. Sie besteht aus unnötigen Eckpunkten. 
            // Doppelte Eckpunkte und Eckpunkte auf einer Geraden werden entfernt.

            double startParam = _pl.StartParam;
            double endParam = _pl.EndParam;

            // Prüfen, ob eine geschlossene Polylinie vorliegt
            bool closed = _pl.Closed;
            if (closed)
            {
                // For a closed polyline EndParam equals the vertex count. Subtracting 1 makes
                // endParam the index of the last vertex, as it already is for an open one.
                endParam = endParam - 1;
            }


            double dAnkPunkt = startParam;



            // Each pass tests an anchor, middle and end vertex, with indices past the last one
            // wrapping to 0 on a closed polyline. After a removal the anchor stays put so it is
            // tested against its new neighbour; otherwise it moves on by one.
            while (dAnkPunkt <= endParam)
            {
                // nächster Punkt in der Polylinie
                double middlePoint = dAnkPunkt + 1;

                // Wenn der letzte Punkte der Polyline erreicht worden ist, auf 0 (Startpunkt) setzen
                if (middlePoint > endParam)
                { if (!closed) break; middlePoint = 0; }

                // nächster Punkt in der Polylinie
                double endPoint = middlePoint + 1;
                if (endPoint > endParam)
                { if (!closed) break; endPoint = 0; }

                // Abbruchvariable
                bool RemoveObject = false;

                // Wenn die Punkte Linien bilden nur dann weiter
                if (_pl.GetBulgeAt(Convert.ToInt16(dAnkPunkt)) == 0 && (middlePoint == endParam || _pl.GetBulgeAt(Convert.ToInt16(middlePoint)) == 0))
                {
                    // The middle and end vertices must carry no bulge, unless they are the last
                    // vertex, whose bulge is not read.
                    if (endPoint == endParam || _pl.GetBulgeAt(Convert.ToInt16(endPoint)) == 0)
                    {
                        // Konstruktion des ersten Segmentes
                        Point3d anker3d = _pl.GetPointAtParameter(dAnkPunkt);
                        Point3d middle3d = _pl.GetPointAtParameter(middlePoint);
                        Point3d end3d = _pl.GetPointAtParameter(endPoint);

                        // Berechnung der Streckenlängen
                        double dDistanceAnkerMittel = anker3d.DistanceTo(middle3d);
                        double dDistanceMittelEnd = middle3d.DistanceTo(end3d);

                        // A segment shorter than 0.000005 marks the middle vertex as a duplicate.
                        if (dDistanceAnkerMittel.dtEqual(0, 0.000005) || dDistanceMittelEnd.dtEqual(0, 0.000005))
                        {
                            RemoveObject = true;
                        }

                        // Schon geprüfte Abstände sind doppelt
                        if (!RemoveObject)
                        {


                            // Richtungsvektoren aufstellen                        
                            Vector3d vektAnkerMitte = anker3d.GetVectorTo(middle3d);
                            // Directions are compared as unit vectors, so only the same direction
                            // counts. A reversal back along the line has the opposite normal, and
                            // its vertex is kept.
                            Vector3d normAnkerMitte = vektAnkerMitte.GetNormal();

                            Vector3d vektMitteEnd = middle3d.GetVectorTo(end3d);
                            Vector3d normMitteEnd = vektMitteEnd.GetNormal();

                            // Vergleich der Richtungsvektoren des untersuchten Abschnittes
                            // prüfen, ob der Vektor zwischen Anker und Mitte und der Vektor zwischen Mitte und Ende
                            // das gleiche sind.

                            if (normAnkerMitte.IsEqualTo(normMitteEnd, new Tolerance(0.0000001, 0.0000001)))
                            {
                                RemoveObject = true;
                            }
                        }
                    }
                }


                if (!RemoveObject)
                {
                    // Abbruch, das Optimieren macht keinen Sinn
                    dAnkPunkt = dAnkPunkt + 1;
                }
                else
                {
                    // Optimieren

                    // Catch läuft manchmal auf: Die verwendete nicht-befähigte Transaktion ist veraltet
                    try
                    {
                        // On a closed polyline the vertex at the last index is not removed; the
                        // anchor moves on instead. The increment cancels the decrement below, so
                        // endParam stays the same.
                        if (closed && middlePoint == endParam)
                        {

                            dAnkPunkt++;

                            endParam++;

                        }
                        else
                        {
                            _pl.RemoveVertexAt(Convert.ToInt16(middlePoint));
                        }
                        // After a removal there is one vertex fewer, so the last index drops by 1.
                        endParam -= 1;
                    }
                    catch { dAnkPunkt = dAnkPunkt + 1; }


                }
            }
        }


        /// <summary>
        /// Erstellt aus einer geschlossenen, planaren Polyline ein 3DSolid.
        /// </summary>
        /// <param name="_polyline">Polylinie</param>
        /// <param name="_Length">extrudierte Länge</param>
        internal static Solid3d dtExtrude(this Polyline _polyline, double _Length, double _Verjüngungswinkel)
        {
            Solid3d retSolid = new Solid3d();
            // The cast selects the DBObject overload, which wraps the polyline in a collection.
            // The region only serves as the extrusion profile and is disposed. The returned solid
            // is not in any database and belongs to the caller.
            Region a_Region = (_polyline as DBObject).dtConvertToRegion();
            retSolid.Extrude(a_Region, _Length, _Verjüngungswinkel);
            a_Region.Dispose();


            return retSolid;
        }

        /// <summary>
        /// Erstellt aus einer geschlossenen, planaren Polyline ein 3DSolid.
        /// </summary>
        /// <param name="_polyline">Polylinie</param>
        /// <param name="_Length">extrudierte Länge</param>
        internal static Solid3d dtExtrude(this Polyline _polyline, double _Length)
        {
            // A taper angle of 0 gives straight walls.
            return _polyline.dtExtrude(_Length, 0);
        }

        /// <summary>
        /// Erstellt aus einer geschlossenen, planaren Polyline eine extrudierte Fläche.
        /// </summary>
        /// <param name="_circ">Polylinie</param>
        /// <param name="_Length">extrudierte Länge</param>
        internal static SweptSurface dtExtrudeAsSurface(this Polyline _circ, double _Length)
        {
            SweptSurface retSweep = new SweptSurface();

            // Basisprofil erstellen: es sind nausführliche Parameter zu übergeben, deshalb die Variablen

            Region baseRegion = (_circ as DBObject).dtConvertToRegion();
            // The sweep path starts at the polyline's start point and runs _Length along its
            // normal. A negative length points it the other way.
            Line pathLine = new Line(_circ.StartPoint, _circ.StartPoint.Add(_circ.Normal.MultiplyBy(_Length)));
            retSweep.CreateSweptSurface(baseRegion, pathLine, new SweepOptions());

            // Löschen der üntermengen
            baseRegion.Dispose();
            pathLine.Dispose();

            return retSweep;
        }
        internal static Solid3d dtExtrude(this Solid _polyline, double _Length, double _Verjüngungswinkel)
        {
            Solid3d retSolid = new Solid3d();
            // A 2D solid is turned into a region the same way as a polyline before extruding.
            Region a_Region = (_polyline as DBObject).dtConvertToRegion();
            retSolid.Extrude(a_Region, _Length, _Verjüngungswinkel);
            a_Region.Dispose();


            return retSolid;
        }

        internal static Solid3d dtExtrude(this Solid _polyline, double _Length)
        {
            return _polyline.dtExtrude(_Length, 0);
        }


        /// <summary>
        /// Offset einer geschlossenen Polylinie
        /// </summary>
        /// <param name="_pl">Polylinie</param>
        /// <param name="_offset">Abstand zwischen 2 Linien, negative Werte führen zu einem Einschnitt</param>
        internal static Polyline dtOffset(this Polyline _pl, double _offset, bool _DisposePolyline)
        {

            DBObjectCollection offsetObj = _pl.GetOffsetCurves(_offset);
            // The offset curves are joined into a region, and the region is turned back into
            // polylines. Only the first resulting polyline is returned.
            Region offsetReg = offsetObj.dtConvertToRegion();

            if (_DisposePolyline)
            {
                // The input is disposed before the variable is reused for the result. When
                // _DisposePolyline is true, the caller must not touch the original afterwards.
                _pl.Dispose();
            }

            _pl = (Polyline)offsetReg.dtConvertToPolylines()[0];


            // The region and the raw offset curves are only intermediates. The returned polyline
            // is new and not in any database.
            offsetReg.Dispose();

            foreach (DBObject actObj in offsetObj)
            {
                actObj.Dispose();
            }

            return _pl;

        }

        /// <summary>
        /// Offset einer geschlossenen Polylinie.
        /// </summary>
        /// <param name="_pl">Polylinie</param>
        /// <param name="_offset">Abstand zwischen 2 Linien, negative Werte führen zu einem Einschnitt</param>
        internal static Polyline dtOffset(this Polyline _pl, double _offset)
        {
            return dtOffset(_pl, _offset, false);
        }

        /// <summary>
        /// Erstellt eine Schraffur der, von der Polyline vorgegebenen Fläche.
        /// </summary>
        /// <param name="_pl">Polylinie</param>
        /// <returns></returns>
        internal static Hatch dtHatchIt(this Polyline _pl)
        {
            Hatch schraffur = new Hatch();
            // The loop refers to the polyline by ObjectId, so the polyline must already be in a
            // database. The hatch itself is not added to one here.
            schraffur.AppendLoop(HatchLoopTypes.External, new ObjectIdCollection(new ObjectId[] { _pl.ObjectId }));
            // Layer, colour, linetype, lineweight, transparency and plot style are copied so the
            // fill matches its outline.
            schraffur.LayerId = _pl.LayerId;
            schraffur.Color = _pl.Color;
            schraffur.LinetypeId = _pl.LinetypeId;
            schraffur.LineWeight = _pl.LineWeight;
            schraffur.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
            schraffur.Origin = _pl.GetPointAtParameter(0).dtToPoint2d();
            schraffur.Visible = true;
            schraffur.Transparency = _pl.Transparency;
            schraffur.PlotStyleNameId = _pl.PlotStyleNameId;
            // Runs after all properties are set, so the hatch geometry is computed with them.
            schraffur.EvaluateHatch(true);

            return schraffur;
        }


    }
}
