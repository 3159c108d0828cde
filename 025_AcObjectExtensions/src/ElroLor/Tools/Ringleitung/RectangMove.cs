using System;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;

using acadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ElroLor.Tools.Ringleitung
{
    /// <summary>
    /// Stellt die Klasse RectangMove (mit Vererbung von EntityJig) zur Verfügung, welche das 
    /// Verschieben einer Polylinie (entwicklungsbedingt auf REchteckzüge beschränkt) mit Vorschau ermöglicht
    /// </summary>
    public class RectangMove : EntityJig
    {
        /// <summary>
        /// Diese Variabale steht für das Argument einer Jig-Message
        /// </summary>
        public string mMessage = "\nEinfügepunkt: ";
        /// <summary>
        /// Punkt, an dem sich die Polylinie zu Beginn des Jigs befindet
        /// </summary>
        public Point3d _mActuelPoint = new Point3d();

        /// <summary>
        /// Not set by the single-argument constructor, so it stays null there; nothing in this
        /// class reads it.
        /// </summary>
        public Transaction _tr;

        public Point3d _brBasePoint = new Point3d();
        /// <summary>
        /// Konstruktor für das Verschieben
        /// </summary>
        /// <param name="_pl">Die Polylinie, für die dieser Jig gilt</param>
        public RectangMove(Polyline2d _pl)
            : base(_pl)
        {
            // The start point is both the base for the rubber-band line and the reference from
            // which each cursor offset is measured.
            _brBasePoint = _pl.StartPoint;
        }


        /// <summary>
        /// Konstruktor für das Verschieben, bei welchem gleichzeitig der 
        /// Text dynamisch geändert werden kann
        /// </summary>
        /// <param name="_pl">Die Polylinie, für die dieser Jig gilt</param>
        /// <param name="_message">Der Prompt für die PromptPointOptions</param>
        public RectangMove(Polyline2d _pl, string _message, Transaction tr)
            : base(_pl)
        {
            _tr = tr;
         _brBasePoint = _pl.StartPoint;
            mMessage = _message;
        }

        /// <summary>
        /// Jig, die durch das Verändern der Cursor-Position die ursprünglich übergebene Polylinie verschiebt
        /// </summary>
        /// <param name="prompts"></param>
        /// <returns></returns>
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            // A new options object on every call, because Sampler runs once per cursor movement.
            JigPromptPointOptions jigOpts = new JigPromptPointOptions();
            jigOpts.BasePoint = _brBasePoint;
            jigOpts.UseBasePoint = true;
            // If the user accepts without picking, the result is the start point, so the outline
            // does not move.
            jigOpts.DefaultValue = _brBasePoint;

            jigOpts.UserInputControls = (UserInputControls.Accept3dCoordinates);
            jigOpts.Message = mMessage;

            PromptPointResult dres = prompts.AcquirePoint(jigOpts);

            //Die Auswertung von Sampler() sollte so einfach wie möglich gehalten werden 
            //(um Probleme mit der AutoCAD-internen Listenauswertung zu vermeiden)
            if (_mActuelPoint == dres.Value)
            {
                return SamplerStatus.NoChange;
            }
            else
            {
                // Remembered so the next Sampler call can tell whether the cursor actually moved.
                _mActuelPoint = dres.Value;
                return SamplerStatus.OK;
            }
        }

        /// <summary>
        /// Update der Jig-Entität
        /// </summary>
        /// <returns></returns>
        protected override bool Update()
        {
            try
            {
                //Für dien Rechtseckzug werden die Eckpunkte verändert
                IntegerCollection _ic = new IntegerCollection();
                _ic.Add(0);
                _ic.Add(1);
                _ic.Add(2);
                _ic.Add(3);
                // The vector is taken from the entity's current start point, not the original one,
                // because Update keeps moving the same entity. Example: start (0,0), cursor (5,2)
                // gives (5,2); if the cursor then moves to (6,2), the vector is only (1,0).
                Vector3d _vec3d = ((Polyline2d)base.Entity).StartPoint.GetVectorTo(_mActuelPoint);
                base.Entity.MoveStretchPointsAt(_ic, _vec3d);
            }
            catch (System.Exception)
            {
                // False tells the jig the preview could not be updated; the exception is
                // swallowed.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gibt die Jig-Entität zurück
        /// </summary>
        /// <returns>Die verschobene Entity</returns>
        public Entity GetEntity()
        {
            return base.Entity;
        }

    }
}
