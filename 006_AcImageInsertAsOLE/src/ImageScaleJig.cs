using System;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;

namespace AcImageInsertAsOLE
{
    /// <summary>
    /// Jig-Methode zum Verkleinern im Model (Extens-Box-Größe für das Einfügen von z.b. sehr großen OLE-Objekten)
    /// Bloc in jig einfügen + BlockReference in Jig-Methode Bloc-Skallierung setzen
    /// </summary>
    class ImageScaleJig : EntityJig
    {
        /// <summary>
        /// Base point for the drag; it is the block's lower-left insertion point.
        /// </summary>
        private Point3d mCenterPt;
        private double mScale = 1.0;
        private Point3d mActualPoint;

        /// <summary>
        /// The block geometry has a unit diagonal, so the scale factor directly becomes the
        /// diagonal length.
        /// </summary>
        public ImageScaleJig(BlockReference br):base(br)
        {
            mCenterPt = br.Position;
            mScale = 1;
        }

        /// <summary>
        /// This is the sampler for user input.  It's up to
        /// the application to do whatever is necessary to
        /// obtain user input.  In this case, we just pass off
        /// to a standard point prompt.
        /// </summary>
        /// <param name="prompts">The jig prompt object for this jig</param>
        /// <returns>The result of the prompt process</returns>
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jppo = new JigPromptPointOptions();
            // Zero and negative responses are rejected, so a prompt value cannot collapse the
            // block to nothing.
            jppo.UserInputControls = (UserInputControls.Accept3dCoordinates | UserInputControls.NoZeroResponseAccepted | UserInputControls.NoNegativeResponseAccepted);
            jppo.Message = "\nZweiter Punkt: ";
            jppo.BasePoint = mCenterPt;
            // A rubber band is drawn from the insertion point to the cursor.
            jppo.UseBasePoint = true;

            //Point result gibt die Benutzereingabe
            PromptPointResult ppr = prompts.AcquirePoint(jppo);
            if (ppr.Status != PromptStatus.OK)
            {
                return SamplerStatus.Cancel;
            }

            // An unchanged point returns NoChange, which avoids redrawing.
            if (mActualPoint == ppr.Value)
            {
                //leere Eingabe
                return SamplerStatus.NoChange;
            }
            //wenn Wert anders ist = mActualPoint = ppr.Point;
            mActualPoint = ppr.Value;
            return SamplerStatus.OK;
        }

        /// <summary>
        /// Entity reading wird ausgelagert, da sonst sehr fehleranfällig
        /// </summary>
        public Entity GetEntity()
        {
            return (this.Entity);
        }

        protected override bool Update()
        {
            //Catch falls fehlerhafte Eingabe
            try
            {
                //hier wird der kritische Teil gehandhabt, der bei schnellen Bewegungen über Bildschirm zu
                //RXObjects-Fehlern und Abbruch des Programms AutoCAD führt
                //mCenterPt = BlockReference -Position
                double scale = mCenterPt.DistanceTo(mActualPoint);
                //Update des EntityJig - Einbindung von Centerpt in Entity
                ((BlockReference)this.Entity).ScaleFactors = new Scale3d(scale);
            }
            catch (System.Exception)
            {
                //Unterdrückung Expection Call - Fehler - wird nicht gebraucht
                return (false);
            }
            // Returning false on an exception tells the jig that the entity was not updated.
            return (true);
        }
    }
}
