#region NameSpace-Aliases
using AcRx = Autodesk.AutoCAD.Runtime;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using AcEd = Autodesk.AutoCAD.EditorInput;
using AcDb = Autodesk.AutoCAD.DatabaseServices;
using AcGe = Autodesk.AutoCAD.Geometry;
using AcMain = Autodesk.AutoCAD.Internal.Utils;
using AcWnd = Autodesk.AutoCAD.Windows;
#endregion

namespace AcObjectExtensions
{
    /// <summary>
    /// Jig that rotates a block reference around its fixed insertion point.
    /// </summary>
    public class BlockJigRotate : Autodesk.AutoCAD.EditorInput.EntityJig
    {
        /// <summary>
        /// Mit Jigg ein Block einfügen
        /// </summary>
        /// <param name="_br">Die BlockReference die Gejiggt wird</param>

        public BlockJigRotate(AcDb.BlockReference br) : base(br)
        {
            // The base point is captured once; moving the reference later does not change the
            // rotation center.
            _brPosition = br.Position;
            mRotation = br.Rotation;
        }
        #region Variables
        public double mRotation;
        public double mActualRotation;
        public string mMessage = "\nEnter insert point: ";

        public AcDb.Transaction _tr;
        #endregion

        /// <summary>
        /// Mit Jigg ein Block einfügen
        /// </summary>
        /// <param name="_br">Die BlockReference die Gejiggt wird</param>
        /// /// <param name="_message">Schreibtafel Message im CAD</param>
        public BlockJigRotate(AcDb.BlockReference br, string _message) : base(br)
        {
            _brPosition = br.Position;
            mRotation = br.Rotation;
            mMessage = _message;
        }

        /// <summary>
        /// Mit Jigg ein Block einfügen
        /// </summary>
        /// <param name="_br">Die BlockReference die Gejiggt wird</param>
        /// /// <param name="_message">Schreibtafel Message im CAD</param>
        /// <param name="tr">Tranzaction der akt. Datenbank</param>
        public BlockJigRotate(AcDb.BlockReference br, string _message, AcDb.Transaction tr) : base(br)
        {
            _tr = tr;
            _brPosition = br.Position;
            mRotation = br.Rotation;
            mMessage = _message;
        }

        public AcGe.Point3d _brPosition = new AcGe.Point3d();

        /// <summary>
        /// Methode für den Drehwinkel beim Jiggen einer BlockReference
        /// </summary>
        /// <param name="prompts">JiggPrompts</param>
        /// <returns>TRUE wenn OK</returns>
        protected override AcEd.SamplerStatus Sampler(AcEd.JigPrompts prompts)
        {
            AcEd.JigPromptAngleOptions jigOpts = new AcEd.JigPromptAngleOptions();

            jigOpts.BasePoint = _brPosition;
            jigOpts.UseBasePoint = true;
            // An empty response gives the default angle of 0.
            jigOpts.DefaultValue = 0.0;
            jigOpts.UserInputControls = (AcEd.UserInputControls.Accept3dCoordinates |
                                                AcEd.UserInputControls.NullResponseAccepted);
            jigOpts.Message = mMessage;

            AcEd.PromptDoubleResult jigRes = null;
            jigRes = prompts.AcquireAngle(jigOpts);

            // Returning NoChange for an equal angle skips needless redraws.
            if (mActualRotation == jigRes.Value)
            {
                return AcEd.SamplerStatus.NoChange;
            }
            else
            {
                mActualRotation = jigRes.Value;
                return AcEd.SamplerStatus.OK;
            }
        }

        /// <summary>
        /// Update der Zeichnung beim Jigg
        /// </summary>
        /// <returns>True wenn OK</returns>
        protected override bool Update()
        {
            // Update applies the last sampled angle to the dragged reference.
            mRotation = mActualRotation;
            try
            {
                ((AcDb.BlockReference)Entity).Rotation = mRotation;
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rückgabe der Entity
        /// </summary>
        /// <returns></returns>
        public AcDb.Entity GetEntity()
        {
            // Returns the jigged reference itself, not a copy, so changes seen during the drag are
            // kept.
            return Entity;
        }
    }

    /// <summary>
    /// Ein Block verschieben
    /// </summary>

    class BlockRefJig : Autodesk.AutoCAD.EditorInput.EntityJig
    {
        #region Variables
        /// <summary>
        /// Jig that drags a block reference to its insertion point.
        /// </summary>
        AcGe.Point3d mCenterPt;
        AcGe.Point3d mActualPoint = new AcGe.Point3d();
        #endregion

        /// <summary>
        /// Ein Block verschieben
        /// </summary>
        /// <param name="br">die zu verschiebende BlockReference</param>

        public BlockRefJig(AcDb.BlockReference br) : base(br)
        {
            mCenterPt = br.Position;
        }

        /// <summary>
        /// Methode des Samplings beim Verschieben
        /// </summary>
        /// <param name="prompts">übergebene Jigg Prompt</param>
        /// <returns>SamplerStatus OK</returns>
        protected override AcEd.SamplerStatus Sampler(AcEd.JigPrompts prompts)
        {
            AcEd.JigPromptPointOptions jigOpts = new AcEd.JigPromptPointOptions();
            jigOpts.UserInputControls = (AcEd.UserInputControls.Accept3dCoordinates |
                                                AcEd.UserInputControls.NoZeroResponseAccepted |
                                                AcEd.UserInputControls.NoNegativeResponseAccepted);
            jigOpts.Message = "\nEinfügepunkt: ";

            AcEd.PromptPointResult jigRes = null;
            jigRes = prompts.AcquirePoint(jigOpts);

            // The start value is the origin, so a first sample exactly at the origin reports
            // NoChange.
            if (mActualPoint == jigRes.Value)
            {
                return AcEd.SamplerStatus.NoChange;
            }
            else
            {
                mActualPoint = jigRes.Value;
                return AcEd.SamplerStatus.OK;
            }
        }

        /// <summary>
        /// Update der Verschiebung per Jigg
        /// </summary>
        /// <returns>True wenn OK</returns>
        protected override bool Update()
        {
            // The reference's position follows the last sampled point, and the rotation is left
            // unchanged.
            mCenterPt = mActualPoint;
            try
            {
                ((AcDb.BlockReference)Entity).Position = mCenterPt;
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rückgabe der Entity
        /// </summary>
        /// <returns></returns>
        public AcDb.Entity GetEntity()
        {
            return Entity;
        }
    }
}
