/*
 * Lets the user move the cursor over the drawing and shows, live, how the Dosen of the room under
 * the cursor would be numbered if counting started at the polygon point closest to the cursor.
 * Sampler records each new cursor point, and WorldDraw uses it. WorldDraw takes the first room in
 * _CurrentData._Räume that contains the point and rotates the order numbers that SortDosen stored
 * earlier. It draws the room number, a line to the polygon and one label per Dose. The shifted
 * number is written back into each Dose's _OrderNrByUser, so the values left after the jig ends
 * belong to the last point drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using AcObjectExtensions;
using ElroLor.Tools.Dosenbeschriftung.Logik;

namespace ElroLor.Tools.Dosenbeschriftung
{
    public class DosenNummerieren_Jigg : DrawJig
    {
        /// <summary>
        /// Set to null at the start of every WorldDraw and filled only when the cursor lies in a
        /// room, so after the jig it holds that room's Dosen or null.
        /// </summary>
        internal List<Dose_Raum_Zuordnung> _ProcessedDosen;

        Editor _ed;
        cDwgDBSData _CurrentData;

        Point3d _ActualPoint;

        TextStyle _style;

        /// <summary>
        /// Last point accepted by Sampler, for reading after the jig has ended.
        /// </summary>
        public Point3d Position
        {
            get { return _ActualPoint; }
        }

        /// <summary>
        /// Jig zum dynamischen nummerieren der Dosen pro Raum, bis der User endet. Das aktuelle Raumpolygon wird ermittelt und der Start (=0) ermittelt. Die in dem Polygon vorhanden Dosen werden bezüglich ihrer Entfernung srotiert und der Reihe nach nummeriert.
        /// </summary>
        /// <param name="_cData">Overall-Dose-Räume así as the "List to run through" - but one by one!!!!
        /// 
        /// </param>
        public DosenNummerieren_Jigg(cDwgDBSData _cData, Editor _editor)
        {
            _ed = _editor;
            _CurrentData = _cData;

            // FontDescriptor arguments are typeface, bold, italic, charset and pitch, so labels
            // are italic Calibri; WorldDraw replaces the size of 10 on every redraw.
            _style = new TextStyle();
            _style.Font = new FontDescriptor("Calibri", false, true, 0, 0);
            _style.TextSize = 10;

        }

        #region Overrides

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {

            JigPromptPointOptions jigOpts = new JigPromptPointOptions();
            jigOpts.UserInputControls =
            (UserInputControls.Accept3dCoordinates);

            jigOpts.Message = "\nPunkt wählen: ";
            PromptPointResult res = prompts.AcquirePoint(jigOpts);

            // Cancel ends the jig; an unchanged point returns NoChange, which lets AutoCAD skip
            // the redraw.
            if (res.Status == PromptStatus.Cancel)
                return SamplerStatus.Cancel;

            if (_ActualPoint == res.Value)
                return SamplerStatus.NoChange;
            else
            {
                _ActualPoint = res.Value;
                return SamplerStatus.OK;
            }
        }

        protected override bool WorldDraw(WorldDraw draw /*World To Display*/)
        {
            WorldGeometry g = draw.Geometry;
            if (g != null)
            {

                // Cleared first so a cursor outside every room leaves no Dosen from an earlier
                // position.
                _ProcessedDosen = null;

                g.PushOrientationTransform(OrientationBehavior.World);
                // Everything drawn until the matching pops is placed relative to a point 5 units
                // right of and above the cursor.
                g.PushPositionTransform(PositionBehavior.World, new Point3d(_ActualPoint.X + 5.0, _ActualPoint.Y + 5.0, 0.0));

                ViewTableRecord viewr = _ed.GetCurrentView();
                // View height divided by screen pixel height gives drawing units per pixel, so
                // text is about 15 pixels tall at any zoom; Convert.ToInt32 rounds the size to a
                // whole number, which is 0 when it is under half a unit.
                double _relsize = viewr.Height / (Screen.PrimaryScreen.Bounds.Height);
                _style.TextSize = Convert.ToInt32(_relsize * 15);

                // Containing rooms are found by IsInside, and only the first one is used from here
                // on.
                List<Raum_Polygon_Zuordnung> _przs = _CurrentData._Räume.Where(r => r.IsInside(_ActualPoint)).ToList();
                if (_przs.Count > 0)
                {
                    // den aktuellen Raum haben wir herausgefunden, alle zugehörigen Dosen holen
                    // die auf dem Viewport aktuell befindliche Raum-Polyline holen
                    int anzAlleDosen = 0;
                    Point3d _straightlinepoint = Point3d.Origin;
                    string _RnrMinusDist = _przs[0].RaumNummer;
                    int _ordnirOffsetMinDist = 0;

                    using (Polyline _raumpoly = _przs[0]._UmgrenzungPfad.dtCreatePolylineBy(true))
                    {
                        // nun den PLpoint herausfinden - wichtig => Nur ein Raum wird hier mit der Polyline verglichen!!!
                        _straightlinepoint = _raumpoly.GetClosestPointTo(_ActualPoint, false);
                        // Length along the room polygon from its start to the closest point;
                        // SortDosen stored each Dose's _DistAtRaumPolygon on the same scale.
                        double _distAtPl = _raumpoly.GetDistAtPoint(_straightlinepoint);

                        List<Dose_Raum_Zuordnung> _dosenMinDist = new List<Dose_Raum_Zuordnung>();

                        // alle Dosen, die diesem Raum zugeordnet wurden
                        _ProcessedDosen = _CurrentData._DosenInRaum.Where(d => d.Raum == _przs[0]).ToList();
                        anzAlleDosen = _ProcessedDosen.Count;

                        // Only clockwise rooms get a start offset; otherwise _dosenMinDist stays
                        // empty, the offset stays 0 and the numbering from SortDosen is shown
                        // unchanged.
                        if (_przs[0]._IsClockWise)
                        {
                            _dosenMinDist = _CurrentData._DosenInRaum.Where(d => d.Raum == _przs[0] && d._DistAtRaumPolygon >= _distAtPl).ToList();
                        }

                        if (_dosenMinDist != null && _dosenMinDist.Count > 0)
                        {
                            _dosenMinDist.Sort((p1, p2) => p1._OrderNrAbPLStart.CompareTo(p2._OrderNrAbPLStart));
                            // The smallest order number at or beyond the cursor's polygon distance
                            // becomes number 0.
                            _ordnirOffsetMinDist = _dosenMinDist.First()._OrderNrAbPLStart;
                        }
                    }

                    // draw raum text at current position
                    draw.SubEntityTraits.Color = 7;
                    // Origin in the pushed transform, which is the cursor point plus (5,5).
                    g.Text(new Point3d(0, 0, 0), new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), _RnrMinusDist, true, _style);

                    // jetzt alle Bemassungen zu den anderen Räumen anzeigen
                    g.PushPositionTransform(PositionBehavior.World, new Point3d(0.0, 0.0, 0.0));

                    foreach (Dose_Raum_Zuordnung _dRz in _CurrentData._DosenInRaum.Where(d => d.Raum == _przs[0]))
                    {
                        int _corrOrdingNR = 0;

                        // Rotates the numbering so the offset Dose comes first: with 5 Dosen and
                        // offset 3, order numbers 3,4,0,1,2 become 0,1,2,3,4.
                        if (_dRz._OrderNrAbPLStart >= _ordnirOffsetMinDist)
                        { _corrOrdingNR = _dRz._OrderNrAbPLStart - _ordnirOffsetMinDist; }
                        else
                        { _corrOrdingNR = _dRz._OrderNrAbPLStart + (anzAlleDosen - _ordnirOffsetMinDist); }

                        // Draw connection-line:
                        draw.SubEntityTraits.Color = 3;
                        // Drawn once per Dose, always from the cursor to the same polygon point.
                        g.WorldLine(_ActualPoint, _straightlinepoint);

                        draw.SubEntityTraits.Color = 1;
                        // Label value is (n+1)*Schrittweite-1: with Schrittweite 2, the Dose with
                        // corrected number 0 shows 1 and the next shows 3.
                        int _firstOrderNR = (_corrOrdingNR + 1) * _CurrentData.Schrittweite - 1;
                        string _OrderNRString = _firstOrderNR.ToString();
                        if (_CurrentData.Dose_NrAttribut_2_Fill)
                        {
                            // total string with 2 numbers eg. "11 / 13"
                            _OrderNRString = _OrderNRString + " / " + ((_corrOrdingNR + 1) * _CurrentData.Schrittweite).ToString();
                        }
                        // The label sits one text size to the left of the Dose position.
                        g.Text(_dRz.Position.Add(new Vector3d(_style.TextSize, 0, 0).Negate()), new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), _OrderNRString, true, _style);
                        _dRz._OrderNrByUser = _corrOrdingNR;
                    }
                    // Removes the zero-offset transform pushed just before the loop; the two pops
                    // below undo the orientation and position pushes made at the start.
                    g.PopModelTransform();

                }
               
                g.PopModelTransform();
                g.PopModelTransform();
            }
            return true;
        }

        #endregion

    }
}
