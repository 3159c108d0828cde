/*
 * Lets the user drag an existing block reference to a new insertion point. AutoCAD calls Sampler
 * for each cursor sample and calls Update after a sample that reports a change. Sampler keeps the
 * point in _ActualPoint, and Update copies it into the reference's Position.
 */
using acMain;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using AcAttributeTools.Resources;

namespace AcAttributeTools
{
    class BlockRefMoveJig : EntityJig
    {
        Point3d _ActualPoint;
        public BlockRefMoveJig(BlockReference br)
            : base(br)
        {
            _ActualPoint = br.Position;
        }
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jigOpts = new JigPromptPointOptions();
            jigOpts.UserInputControls = (UserInputControls.Accept3dCoordinates | UserInputControls.NoNegativeResponseAccepted | UserInputControls.NoZeroResponseAccepted);
            jigOpts.Message = "\n" + Res.edInsertPoint;
            PromptPointResult pointRes =
                prompts.AcquirePoint(jigOpts);
            if (pointRes.Status == PromptStatus.Cancel)
                return SamplerStatus.Cancel;

            // Reporting NoChange for an unchanged point skips Update and the redraw. The
            // constructor seeds _ActualPoint with the current position, so a first sample at that
            // spot counts as unchanged.
            if (_ActualPoint == pointRes.Value)
                return SamplerStatus.NoChange;

            _ActualPoint = pointRes.Value;
            return SamplerStatus.OK;
        }

        protected override bool Update()
        {
            try
            {
                ((BlockReference)Entity).Position = _ActualPoint;
                return true;
            }
            catch (System.Exception)
            {
                // A failed position assignment is reported to the jig as false rather than thrown.
                return false;
            }
        }
    }
}
