/*
 * Lets the user rotate a block reference interactively about its insertion point. Sampler asks for
 * an angle measured from the stored position and keeps it. Update then writes that angle to the
 * reference's Rotation. AutoCAD calls Sampler and then Update on each cursor move, and it redraws
 * only after Sampler returns OK.
 */
using System;
using System.ServiceModel;
using System.Web;
using System.Windows.Forms;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Windows.Data;

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.GraphicsSystem;

namespace AcObjectExtensions
{
    public class BlockJigRotate : EntityJig
    {
        /// <summary>
        /// The default prompt; the second and third constructors replace it.
        /// </summary>
        public string mMessage = "\nEnter insert point: ";
        /// <summary>
        /// Starts at the reference's current rotation and is overwritten by every Update.
        /// </summary>
        public double mRotation;
        /// <summary>
        /// The last angle acquired by Sampler. It starts at 0, so a first sample of exactly 0
        /// counts as no change.
        /// </summary>
        public double mActualRotation;
        /// <summary>
        /// Only the third constructor sets this; the other two leave it null.
        /// </summary>
        public Transaction _tr;
        /// <summary>
        /// Copied once at construction, so it stays fixed as the jig's base point while the angle
        /// changes.
        /// </summary>
        public Point3d _brPosition = new Point3d();
        public BlockJigRotate(BlockReference br)
            : base(br)
        {
            _brPosition = br.Position;
            mRotation = br.Rotation;
        }
        public BlockJigRotate(BlockReference br, string _message)
            : base(br)
        {
            _brPosition = br.Position;
            mRotation = br.Rotation;
            mMessage = _message;
        }
        public BlockJigRotate(BlockReference br, string _message, Transaction tr)
            : base(br)
        {
            _tr = tr;
            _brPosition = br.Position;
            mRotation = br.Rotation;
            mMessage = _message;
        }
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptAngleOptions jigOpts = new JigPromptAngleOptions();
            jigOpts.BasePoint = _brPosition;
            jigOpts.UseBasePoint = true;
            jigOpts.DefaultValue = 0;
            // NullResponseAccepted lets the user press Enter without picking an angle.
            jigOpts.UserInputControls = UserInputControls.NullResponseAccepted | UserInputControls.Accept3dCoordinates;
            jigOpts.Message = mMessage;
            PromptDoubleResult pdrrotation = prompts.AcquireAngle(jigOpts);
            // An exact match with the previous angle returns NoChange, so AutoCAD skips Update and
            // the redraw.
            if (mActualRotation == pdrrotation.Value)
            {
                return SamplerStatus.NoChange;
            }
            else
            {
                mActualRotation = pdrrotation.Value;
                return SamplerStatus.OK;
            }
        }
        protected override bool Update()
        {
            mRotation = mActualRotation;
            try
            {
                ((BlockReference)this.Entity).Rotation = mRotation;
            }
            catch (System.Exception)
            {
                // If setting Rotation throws, Update reports failure instead of passing the
                // exception on.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lets the caller read the rotated reference after the drag has finished.
        /// </summary>
        public Entity GetEntity()
        {
            return this.Entity;
        }
    }
}
