/*
 * Decides how a marking pass treats an object type, and keeps one shared instance of the class. A
 * single instance is created lazily and handed out through GetInstance. The OtherEnts override
 * sends each type one of three ways: Civil entity types raise an alert, other AutoCAD entities go
 * to the base Markierung handler, and any other type raises an alert with its name.
 */
#region Namespaces
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using AcWin = Autodesk.AutoCAD.Windows;

#endregion // namespaces

namespace SYDEFEN.LinkedObjects
{
    public class cMarkierung : Markierung
    {
        private static cMarkierung _usedInstance;

        public cMarkierung() : base()
        {}

        /// <summary>
        /// Creates the instance on the first read and returns that same object afterwards. The
        /// public constructor can still make separate instances.
        /// </summary>
        public static cMarkierung GetInstance
        {
            get
            {
                if (_usedInstance == null)
                {
                    _usedInstance = new cMarkierung();
                }
                return _usedInstance;
            }
        }

        /// <summary>
        /// The branch is chosen from _ObjectType alone; the drawing arguments are used only when
        /// the call goes to the base class.
        /// </summary>
        public override bool OtherEnts(Type _ObjectType, WorldDraw wd, object _dimObject, double _txtSize, string _ozValue, TextStyle _normal, short _UseHighlightColor, Drawable drawable)
        {
            // Every Civil 3D entity type derives from the Civil entity base type.
            if (typeof(Autodesk.Civil.DatabaseServices.Entity).IsAssignableFrom(_ObjectType))
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("CivilEntity");
                // Returns true after the alert, so the type counts as handled even though nothing
                // is drawn here.
                return true;
            }
            else if (typeof(Entity).IsAssignableFrom(_ObjectType))
            {
                // The Civil test must stay first. Civil entities are also AutoCAD entities, so
                // swapping the order would send them here.
                return base.OtherEnts(_ObjectType, wd, _dimObject, _txtSize, _ozValue, _normal, _UseHighlightColor, drawable);
            }
            else
            {
                // The object is not an entity, so its plain type name is shown and false is
                // returned.
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(_ObjectType.Name);
                return false;
            }

        }

    }

}
