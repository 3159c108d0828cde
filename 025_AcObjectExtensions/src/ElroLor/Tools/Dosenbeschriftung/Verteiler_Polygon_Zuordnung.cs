/*
 * Stores room boundaries as point collections and computes the numbering order of the Dosen inside
 * them. CheckIsInside assigns a room number to a boundary only when exactly one candidate contains
 * the number's position. SortDosen makes the boundary clockwise if it is not, then measures each
 * Dose's distance along the boundary from its first point and gives order numbers in that order.
 * The jig depends on it: it reads _IsClockWise, _DistAtRaumPolygon and _OrderNrAbPLStart, so
 * SortDosen has to run for a room before that room is numbered interactively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using AcObjectExtensions;
using ElroLor.Tools.Dosenbeschriftung.Logik;

namespace ElroLor.Tools.Dosenbeschriftung
{
    /// <summary>
    /// Has the same boundary fields and checks as Raum_Polygon_Zuordnung, but no SortDosen.
    /// </summary>
    class Verteiler_Polygon_Zuordnung
    {

        string _RaumNummer;
        internal Boolean _IsClockWise;
        // Absolutpunkte des Profils auf der Ebene!!!
        internal Point3dCollection _UmgrenzungPfad;
        List<Point3dCollection> _Inseln;

        public string RaumNummer
        {
            get { return _RaumNummer; }
            set { _RaumNummer = value; }
        }

        public Verteiler_Polygon_Zuordnung(string _nr, Point3dCollection _plPoints)
        {
            _RaumNummer = _nr;
            // Pfad extrahieren
            _UmgrenzungPfad = _plPoints;
        }

        /// <summary>
        /// Succeeds only when exactly one collection contains the position; none or several, as
        /// with nested outlines, give false and a null _RPZ.
        /// </summary>
        public static Boolean CheckIsInside(string _Rnr, Point3d _RnrPosition, List<Point3dCollection> _plPoints, out Raum_Polygon_Zuordnung _RPZ)
        {
            _RPZ = null;
            List<Point3dCollection> _insideBuildingPolylines = _plPoints.Where(p3cs => p3cs.dtPointIsInside(_RnrPosition)).ToList();
            if (_insideBuildingPolylines.Count == 1)
            {
                _RPZ = new Raum_Polygon_Zuordnung(_Rnr, _insideBuildingPolylines[0]);
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Point-in-polygon test against the stored boundary points.
        /// </summary>
        public bool IsInside(Point3d _p)
        {
            bool _retVal = _p.dtIsInside(this._UmgrenzungPfad);
            return _retVal;
        }

    }

    /// <summary>
    /// One room: its number, its boundary points in plane coordinates, and the orientation that
    /// SortDosen found.
    /// </summary>
    class Raum_Polygon_Zuordnung
    {

        string _RaumNummer;
        internal Boolean _IsClockWise;
        // Absolutpunkte des Profils auf der Ebene!!!
        internal Point3dCollection _UmgrenzungPfad;
        List<Point3dCollection> _Inseln;

        public string RaumNummer
        {
            get { return _RaumNummer; }
            set { _RaumNummer = value; }
        }

        public Raum_Polygon_Zuordnung(string _nr, Point3dCollection _plPoints)
        {
            _RaumNummer = _nr;
            // Pfad extrahieren
            _UmgrenzungPfad = _plPoints;
        }

        /// <summary>
        /// Same rule as above: exactly one containing outline, otherwise false with _RPZ null.
        /// </summary>
        public static Boolean CheckIsInside(string _Rnr, Point3d _RnrPosition, List<Point3dCollection> _plPoints, out Raum_Polygon_Zuordnung _RPZ)
        {
            _RPZ = null;
            List<Point3dCollection> _insideBuildingPolylines = _plPoints.Where(p3cs => p3cs.dtPointIsInside(_RnrPosition)).ToList();
            if (_insideBuildingPolylines.Count == 1)
            {
                _RPZ = new Raum_Polygon_Zuordnung(_Rnr, _insideBuildingPolylines[0]);
                return true;
            }
            else
            {
                return false;
            }

        }

        public bool IsInside(Point3d _p)
        {
            bool _retVal = _p.dtIsInside(this._UmgrenzungPfad);
            return _retVal;
        }

        /// <summary>
        /// Overwrites _UmgrenzungPfad when its orientation is reversed, and sets _IsClockWise,
        /// _DistAtRaumPolygon and _OrderNrAbPLStart.
        /// </summary>
        public void SortDosen(List<Dose_Raum_Zuordnung> _AllDosenInRaumData)
        {
            // Sorting this new list later does not change the order of the caller's list; only
            // fields on the shared Dose objects change.
            List<Dose_Raum_Zuordnung> _DosenHier = _AllDosenInRaumData.Where(d => d.Raum == this).ToList();
            using (Polyline _raumClockWise = _UmgrenzungPfad.dtCreatePolylineBy(true))
            {
                // pruefen, ob die Polyline im Uhrzeigersinn orientiert ist - wenn nicht, umkehren
                if (!_raumClockWise.dtIsClockwise())
                {
                    Point3dCollection _invertedCollection = new Point3dCollection();
                    // Copies the points from last to first, index Count-1 down to 0, so the
                    // polyline built next runs the other way.
                    for (int i = _UmgrenzungPfad.Count; i > 0; i--)
                    {
                        _invertedCollection.Add(_UmgrenzungPfad[i - 1]);
                    }
                    _UmgrenzungPfad = _invertedCollection;
                }
            }

            using (Polyline _raumPL = _UmgrenzungPfad.dtCreatePolylineBy(true))
            {
                foreach (Dose_Raum_Zuordnung _dRz in _DosenHier)
                {
                    // Each Dose is projected onto the boundary and its distance along it from the
                    // first vertex is stored.
                    Point3d _point = _raumPL.GetClosestPointTo(_dRz.Position, false);
                    double _paramDist = _raumPL.GetDistAtPoint(_point);
                    _dRz._DistAtRaumPolygon = _paramDist;
                }

                _DosenHier.Sort((p1, p2) => p1._DistAtRaumPolygon.CompareTo(p2._DistAtRaumPolygon));

                int _anz = _DosenHier.Count;

                // Punktenummern ab Startpunkt der ersten Dose
                int _ordernr = 0;

                this._IsClockWise = _raumPL.dtIsClockwise();
                // Clockwise rooms number by rising distance from 0; otherwise the order is
                // reversed, so with 3 Dosen the nearest to the start gets 2 and the farthest gets
                // 0.
                if (this._IsClockWise)
                {
                    foreach (Dose_Raum_Zuordnung _d in _DosenHier)
                    {
                        _d._OrderNrAbPLStart = _ordernr;
                        _ordernr++;
                    }
                }
                else
                {
                    foreach (Dose_Raum_Zuordnung _d in _DosenHier)
                    {
                        _d._OrderNrAbPLStart = _anz - _ordernr - 1;
                        _ordernr++;
                    }
                }

                // Leaves the local list ordered by order number.
                _DosenHier.Sort((p1, p2) => p1._OrderNrAbPLStart.CompareTo(p2._OrderNrAbPLStart));
            }

        }

    }

}
