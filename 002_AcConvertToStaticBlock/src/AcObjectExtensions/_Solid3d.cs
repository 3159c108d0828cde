using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.BoundaryRepresentation;
using System;
using System.Collections.Generic;


/// <summary>
/// ... die Funktioned GetIntersectWithLine() prüft ob eine Line das Volumen eins Solids schneidet
/// Ergebnis= {x,y,z} der Punkt
/// 
/// </summary>

namespace AcObjectExtensions
{

    /// <summary>
    /// Extension helpers on Solid3d that work on the solid's boundary representation; both methods
    /// swallow every exception and return their default result instead.
    /// </summary>
    static class _Solid3d
    {

        /// <summary>
        /// Funktioned GetIntersectWithLine() prüft ob eine Line das Volumen eins Solids schneidet
        /// </summary>
        /// <param name="_solid"></param>
        /// <param name="_tr"></param>
        /// <param name="_LinEnt"></param>
        /// <returns> Ergebnis= {x,y,z} der Punkt, Vector3d des KollisionsPunktes</returns>
        internal static KeyValuePair<Point3d, Vector3d> dtGetIntersectWithLine(this Solid3d _solid, Transaction _tr, Line _LinEnt)
        {
            // Default result with zero point and zero direction; a caller gets this back when both
            // ends lie on the same side, when the search throws, or when the Brep cannot be built.
            var _Result = new KeyValuePair<Point3d, Vector3d>(new Point3d(0, 0, 0), new Vector3d(0, 0, 0));

            // Diagonale des Solids holen
            var _DiagonalLenght = _solid.GeometricExtents.MinPoint.GetVectorTo(_solid.GeometricExtents.MaxPoint).Length;
            // Any exception, including the one thrown for two ends on the same side, lands in the
            // empty catch, so failure is only visible as the zero result.
            try
            {
                // Boundary holen
                using (var _Brep = new Brep(_solid))
                {
                    // Temporäre Werte

                    // Aufteilung in 10-Schritten --> wie genau soll der Suche sein
                    double _AufteilungsSchritt = 1;

                    // Letzter Status der Suchschleife
                    var _lastPointContainment = PointContainment.OnBoundary;

                     // Start- und Endpunkt der zu prüfende Linie
                    var _HitPoint = _LinEnt.StartPoint;

                    // _Point is the end that lies inside the solid and _EndPoint the end being
                    // walked; after the swap below the inside end is always _Point.
                    var _Point = _LinEnt.StartPoint;
                    var _EndPoint = _LinEnt.EndPoint;

                    // Lage von Start- und Endpunkt
                    var _StartPointContainment = PointContainment.Inside;
                    // These initial values are overwritten right away by GetPointContainment and
                    // only matter if that call throws.
                    var _EndPointContainment = PointContainment.Inside;
                   
                    // Prüfen beide Werte, ob der Start- und -EndPoint außerhalb 
                    _Brep.GetPointContainment(_Point, out _StartPointContainment);
                    // Exactly one end must be inside and one outside; equal states throw, and an
                    // end already on the boundary passes this check and is caught by the first
                    // loop pass.
                    _Brep.GetPointContainment(_EndPoint, out _EndPointContainment);

                    // Vertauschen von Start- und EndPkt, wenn Startpunkt außerhalb 
                    if (_StartPointContainment == PointContainment.Outside && _EndPointContainment == PointContainment.Inside)
                    { _Point = _EndPoint; _EndPoint = _HitPoint; }

                    else if (_StartPointContainment == _EndPointContainment) throw new System.Exception(String.Format("beide Punkte {0} des Polygons ist nicht zulässig!",
                        _StartPointContainment == PointContainment.Inside ? "innerhalb" :"außerhalb"));

                    // Richtung der Linie
                    var _Direction = _Point.GetVectorTo(_EndPoint).GetNormal();
                

                    // Vergrößern, then Vektor zu LinienRichtung hinzufügen
                    var _VectorToDirection = new Vector3d();
                    // Kept outside the loop so the step vector of the last pass is still
                    // available; each pass recomputes it before use.
                    var _VectorToDirectionToStart = new Vector3d();

                    // Status des gefundenen Punktes
                    var _PointContainment = PointContainment.Inside;

                    // Refinement search: _EndPoint moves toward the surface, and each time the
                    // state of _EndPoint flips between inside and outside the step shrinks
                    // tenfold. Example: step 1, then 0.1, then 0.01, in drawing units along the
                    // line direction.
                    while (_PointContainment != PointContainment.OnBoundary)
                    {
                        // Stop-Wert - Error je nach Körper ist die Linie zu Lang
                        if (_AufteilungsSchritt >= 1e10) break;
                        
                        // Holds the state of _EndPoint from the previous pass so a flip can be
                        // detected before it is re-measured.
                        _lastPointContainment = _EndPointContainment;
                        
                        // _Point never moves inside the loop, so this only reports OnBoundary when
                        // the inside end already sits on the surface.
                        _Brep.GetPointContainment(_Point, out _StartPointContainment);
                        // abbrechen, wenn es ein Treffer auf der Outline des Solids findet
                        if (_StartPointContainment != PointContainment.OnBoundary)
                        {
                            // Only measured when _Point is not on the boundary; otherwise the
                            // stale value from the previous pass stays.
                            _Brep.GetPointContainment(_EndPoint, out _EndPointContainment);
                        }
                        
                        // Wenn es Treffer gibt dann Abbruch
                        if (_StartPointContainment == PointContainment.OnBoundary || _EndPointContainment == PointContainment.OnBoundary)
                        {
                            // Übergabe des Kollisionspunktes
                            if (_StartPointContainment == PointContainment.OnBoundary) 
                                {
                                    // Setting OnBoundary ends the while loop at its next test;
                                    // continue skips the step logic.
                                    _PointContainment = _StartPointContainment;
                                    _HitPoint = _Point; }
                            else
                                {
                                    _PointContainment = _EndPointContainment;
                                    _HitPoint = _EndPoint; }
                            // The hit point is written here, before continue, because the
                            // assignment at the bottom of the loop is skipped.
                            continue;
                        }

                        // Bei einem Wechsel der Wertekombination wird die Schrittweite um das 10-fache verkleinert
                        if (_StartPointContainment == PointContainment.Inside
                              && _EndPointContainment == PointContainment.Inside)
                        {
                            // The step only shrinks on a change from outside to inside, so the
                            // first pass keeps step 1 when the last state was the initial Inside.
                            if (_lastPointContainment != _EndPointContainment)
                                _AufteilungsSchritt *= 10;

                            // Inside: move _EndPoint further away from _Point by one step length.
                            _VectorToDirection = _Point.GetVectorTo(_EndPoint).GetNormal().MultiplyBy(1/_AufteilungsSchritt);
                            _EndPoint = _EndPoint.Add(_VectorToDirection);
                        }
                        else if (_StartPointContainment == PointContainment.Inside
                              && _EndPointContainment == PointContainment.Outside)
                        {
                            // A change from inside to outside also shrinks the step, so the walk
                            // overshoots the surface by ever smaller amounts.
                            if (_lastPointContainment != _EndPointContainment)
                                _AufteilungsSchritt *= 10;
                        
                            // Outside: move _EndPoint back toward _Point by one step length.
                            _VectorToDirectionToStart = _EndPoint.GetVectorTo(_Point).GetNormal().MultiplyBy(1/_AufteilungsSchritt);

                            // An OnBoundary point is only found if a step lands on the surface
                            // within the Brep tolerance; otherwise the loop runs until the step
                            // reaches 1e10 and the last _EndPoint is returned.
                            _EndPoint = _EndPoint.Add(_VectorToDirectionToStart);
                        }

                        _HitPoint = _EndPoint;
                    }
               
                    // The direction points from the inside end toward the outside end, whichever
                    // of the line's ends that is.
                    _Result =new KeyValuePair<Point3d, Vector3d>(_HitPoint,_Direction) ;
                }
            }
           
            catch (System.Exception)
            {
            }

            // Returns the zero default when the search failed; the _tr parameter is not used.
            return _Result;
        }

        /// <summary>
        /// ... erstellt aus einem Solid3D eine Collection der BRep Faces
        /// </summary>
        /// <param name="_solid"></param>
        /// <param name="_tr"></param>
        /// <returns>List Faces</returns>
        internal static List<Face> dtConvertToFaces(this Solid3d _solid, Transaction _tr)
        {
            // Leere Liste 
            var _Result = new List<Face>();

            // Boundary
            var _OBBRadius = _solid.GeometricExtents.MinPoint.GetVectorTo(_solid.GeometricExtents.MaxPoint).Length;

            // Any mesher or Face constructor error is swallowed and the faces collected so far are
            // lost, since _Result is only filled inside the try.
            try
            {
                // Boundary holen
                 using (var _Brep = new Brep(_solid))
                {
                    // Controls für den Wireframe
                    using (var _control = new Mesh2dControl())
                    {
                        // Großzügige Werte für die Konvertierung der Seiten
                        _control.MaxNodeSpacing = _OBBRadius / 10000;
                        // The node spacing is one ten-thousandth of the extents diagonal; example,
                        // a diagonal of 500 gives 0.05. Large solids can produce very many faces.
                        _control.MaxSubdivisions = 100000000;

                        // Zeichenschleife
                        using (var _filter = new Mesh2dFilter())
                        {
                            // The filter applies these control settings to the whole Brep.
                            _filter.Insert(_Brep, _control);
                            using (var _meshFaces = new Mesh2d(_filter))
                            {
                                // erstellen aller Zeichnungsobjekte
                                foreach (var _Face in _meshFaces.Element2ds)
                                {
                                    // Corners of one mesh element; only 3 or 4 of them can become
                                    // a Face.
                                    var _Pts = new Point3dCollection();

                                    // Extrahieren der Nodes aus den Faces
                                    foreach (var _Node in _Face.Nodes)
                                    {
                                        _Pts.Add(_Node.Point);
                                        // Each node is disposed once its point has been copied
                                        // into the collection.
                                        _Node.Dispose();
                                    }
                                    _Face.Dispose();

                                    // Kreiiren eines FaceObjektes
                                    Face _Fac = null;

                                     // Elements with any other node count are dropped without
                                     // notice.
                                     if (_Pts.Count == 3)
                                    {
                                        // The four true flags make every edge visible; the
                                        // triangle form repeats the third corner as the fourth.
                                        _Fac = new Face(_Pts[0], _Pts[1], _Pts[2], true, true, true, true);
                                    }
                                    else if (_Pts.Count == 4)
                                    {
                                        _Fac = new Face(_Pts[0], _Pts[1], _Pts[2], _Pts[3], true, true, true, true);
                                    }

                                    // Hinzufügen des Faces
                                    if (_Fac != null)
                                    {
                                        // The new Face objects are not added to any database, so
                                        // the caller owns them and must add or dispose them.
                                        _Result.Add(_Fac);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // An empty list means either no mesh elements or a failure.
            return _Result;
        }
    }
}
