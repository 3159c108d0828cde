/*
 * Finds where a line running from inside a solid leaves its boundary by stepping along the line
 * and testing Brep point containment. The two endpoints must differ in containment. Otherwise an
 * exception is raised and swallowed, and the default zero point with a zero vector is returned.
 * The result pairs the exit point with the unit direction of travel.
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
    /// Erweiterungsklasse für Solid3d-Objekte
    /// </summary>    
    static class _Solid3d
    {
        internal static KeyValuePair<Point3d, Vector3d> dtGetIntersectWithLine(this Solid3d _solid, Transaction _tr, Line _LinEnt)
        {                         
            // Default result for any failure: the origin with a zero vector.
            var _SchnittPtn = new KeyValuePair< Point3d , Vector3d>(new Point3d(0,0,0), new Vector3d(0,0,0));
            var _ExtMax = _solid.GeometricExtents; var _PMax = _ExtMax.MinPoint;
            var _ExtMin = _solid.GeometricExtents; var _PMin = _ExtMin.MaxPoint;
            var _BodyLength = _PMax.GetVectorTo(_PMin).Length;
            try
            {
                using (Brep _SolidEntBrep = new Brep((Entity)_solid))
                {
                    double _FirstTimeDist = 1;
                    PointContainment _PtC = PointContainment.Outside;
                    var p0 = _LinEnt.StartPoint;
                    var p1 = _LinEnt.StartPoint;
                    var p2 = _LinEnt.EndPoint;                    
                    PointContainment _PointContainment0 = PointContainment.Inside;
                    PointContainment _PointContainment1 = PointContainment.Inside;
                    _SolidEntBrep.GetPointContainment(p1, out _PointContainment0);
                    _SolidEntBrep.GetPointContainment(p2, out _PointContainment1);
                    // A start on the boundary with an end inside swaps the roles, so marching
                    // starts from the inside point back toward the boundary point.
                    if (_PointContainment0 == PointContainment.OnBoundary && _PointContainment1 == PointContainment.Inside)
                    {
                        p1 = p2;
                        p2 = p0;
                    }
                    else if (_PointContainment0 == _PointContainment1)
                    {                        
                        // Endpoints with equal containment end the search. The exception is caught
                        // below and the default is returned.
                        throw new System.Exception($"beide Punkte {(_PointContainment0 == PointContainment.Inside ? "innerhalb" : "außerhalb")} des Polygons ist nicht zulässig!");
                    }
                    // The direction is fixed before marching moves p2.
                    var _SollRichtung = p1.GetVectorTo(p2).GetNormal();
                    PointContainment _lastPointContainment = PointContainment.Inside;
                    // p2 moves forward while inside and back toward p1 once on the boundary. Each
                    // change of p2's containment multiplies _FirstTimeDist by 10, so the step
                    // shrinks from 1 to 0.1 to 0.01. The loop ends when a probe reports Outside.
                    while (_lastPointContainment != PointContainment.Outside)
                    {
                        // Stops refining once the step would fall to 1e-10, returning the last
                        // probe held in p0.
                        if (_FirstTimeDist >= 10000000000)
                            break;
                        _PtC = _PointContainment1;
                        _SolidEntBrep.GetPointContainment(p1, out _PointContainment0);
                        if (_PointContainment0 != PointContainment.Outside)
                            _SolidEntBrep.GetPointContainment(p2, out _PointContainment1);
                        // The first point reported outside becomes the result. If the end point
                        // starts outside, the first pass returns it unchanged.
                        if (_PointContainment0 == PointContainment.Outside || _PointContainment1 == PointContainment.Outside)
                        {
                            if (_PointContainment0 == PointContainment.Outside)
                            {
                                _lastPointContainment = _PointContainment0;
                                p0 = p1;
                            }
                            else
                            {
                                _lastPointContainment = _PointContainment1;
                                p0 = p2;
                            }
                        }
                        else
                        {
                            if (_PointContainment0 == PointContainment.Inside && _PointContainment1 == PointContainment.Inside)
                            {
                                if (_PtC != _PointContainment1)
                                    _FirstTimeDist *= 10;
                                var _Schritt = p1.GetVectorTo(p2).GetNormal();
                                p2 = p2.Add(_Schritt.MultiplyBy(1d / _FirstTimeDist));
                            }
                            else if (_PointContainment0 == PointContainment.Inside && _PointContainment1 == PointContainment.OnBoundary)
                            {
                                if (_PtC != _PointContainment1)
                                    _FirstTimeDist *= 10;
                                var _Schritt = p2.GetVectorTo( p1).GetNormal().MultiplyBy(1d / _FirstTimeDist);
                                p2 = p2.Add(_Schritt);
                            }
                            // p0 follows the latest probe, so an exit at the step limit still
                            // returns a position.
                            p0 = p2;
                        }
                    }
                    _SchnittPtn = new KeyValuePair<Point3d,Vector3d>(p0, _SollRichtung);
                }
            }
            catch (System.Exception)
            {
            }
            return _SchnittPtn;
        }        
    }
}
