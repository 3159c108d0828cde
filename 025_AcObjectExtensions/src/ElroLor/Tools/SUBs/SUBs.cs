/*
 * Two EntityJig subclasses let the user drag a block reference on screen. BlockRefJig reads a
 * point and moves the block's Position to it, while BlockJigScale reads a distance from the
 * block's position and applies it as a uniform scale. In both, Sampler takes the input and returns
 * NoChange when it equals the last sample, which skips Update. Update writes the sample to the
 * entity. GetEntity returns the jigged block so the caller can use it after dragging.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;


namespace ElroLor.Tools.SUBs
{
    class BlockRefJig : EntityJig
    {
        Point3d _btPt;
        /// <summary>
        /// This holds the last sampled point, which Sampler compares against and Update copies into
        /// _btPt.
        /// </summary>
        Point3d ActualPoint;

        public BlockRefJig(BlockReference br) : base(br)
        {
            _btPt = br.Position;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {

            JigPromptPointOptions jigOpts = new JigPromptPointOptions();
            // Negative and zero responses are refused, and 3D coordinates are accepted as typed.
            jigOpts.UserInputControls = UserInputControls.Accept3dCoordinates |
                                        UserInputControls.NoNegativeResponseAccepted |
                                        UserInputControls.NoZeroResponseAccepted;
            jigOpts.Message = "\nEinfügepunkt: ";
            PromptPointResult PPR = prompts.AcquirePoint(jigOpts);
            // When the cursor has not moved, NoChange prevents a needless Update and redraw.
            if (ActualPoint == PPR.Value) return SamplerStatus.NoChange;
            ActualPoint = PPR.Value;
            return SamplerStatus.OK;
        }

        protected override bool Update()
        {
            _btPt = ActualPoint;
            // If setting Position throws, Update reports false instead of letting the exception
            // escape the jig.
            try
            {
                ((BlockReference)Entity).Position = _btPt;
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        public Entity GetEntity()
        {
            return Entity;
        }
    }

    public class BlockJigScale : EntityJig
    {

        public double mScale = 0;
        /// <summary>
        /// mActualScale is the last sampled distance and mScale is the value last applied, so the
        /// two differ only between Sampler and Update.
        /// </summary>
        public double mActualScale = 0;
        public string mMessage = "\nSkalierfaktor: ";
        /// <summary>
        /// Only the three-argument constructor assigns a transaction here; the other constructors
        /// leave it null.
        /// </summary>
        public Transaction _tr = null;
        public Scale3d _brScale = new Scale3d();
        public Point3d _brBasePoint = new Point3d();

        public BlockJigScale(BlockReference br) : base(br)
        {
            _brScale = br.ScaleFactors;
            _brBasePoint = br.Position;
            // The block's current X scale seeds mScale, so the first default offered in the
            // prompt is the existing scale.
            mScale =  br.ScaleFactors.X;
        }
        /// <summary>
        /// This overload and the next set _brBasePoint to the block position, so the distance is
        /// measured from the block.
        /// </summary>
        public BlockJigScale(BlockReference br, string _message) : base(br)
        {
            _brScale = br.ScaleFactors;
            _brBasePoint = br.Position;
            mScale = br.ScaleFactors.X;
            mMessage = _message;
        }
        public BlockJigScale(BlockReference br, string _message, Transaction tr) : base(br)
        {
            _tr = tr;
            _brScale = br.ScaleFactors;
            _brBasePoint = br.Position;
            mScale = br.ScaleFactors.X;
            mMessage = _message;
        }


        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptDistanceOptions jigOpts = new JigPromptDistanceOptions();
            // With the base point at the block's insertion point, the distance from there to the
            // cursor becomes the scale: a cursor 2.5 units away gives a scale of 2.5.
            jigOpts.BasePoint = _brBasePoint;
            jigOpts.UseBasePoint = true;
            // The default is whatever mScale holds: the scale from the constructor, or the last
            // value applied by Update.
            jigOpts.DefaultValue = mScale;
            jigOpts.UserInputControls = UserInputControls.Accept3dCoordinates;
            jigOpts.Message = mMessage;
            PromptDoubleResult PPR = prompts.AcquireDistance(jigOpts);
            if (mActualScale == PPR.Value) return SamplerStatus.NoChange;
            mActualScale = PPR.Value;
            return SamplerStatus.OK;
        }

        protected override bool Update()
        {
            mScale = mActualScale;
            try
            {
                // The same factor goes on all three axes, so an original scale of (1, 2, 1) is
                // replaced by (2.5, 2.5, 2.5) rather than multiplied.
                Scale3d scale = new Scale3d(mScale, mScale, mScale);
                ((BlockReference)Entity).ScaleFactors = scale;
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        public Entity GetEntity()
        {
            return Entity;
        }
    }

}
