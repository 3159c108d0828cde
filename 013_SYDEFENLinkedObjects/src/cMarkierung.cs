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
        /// <summary>
        /// Single shared instance; created lazily by GetInstance and kept for the life of the
        /// process.
        /// </summary>
        private static cMarkierung _usedInstance;

        public cMarkierung() : base()
        {}

        public static cMarkierung GetInstance
        {
            get
            {
                // Not locked, so two threads reaching this at once could each create an instance.
                if (_usedInstance == null)
                {
                    _usedInstance = new cMarkierung();
                }
                return _usedInstance;
            }
        }

        public override bool OtherEnts(Type _ObjectType, WorldDraw wd, object _dimObject, double _txtSize, string _ozValue, TextStyle _normal, short _UseHighlightColor, Drawable drawable)
        {
            // Every Civil 3D entity type derives from the Civil entity base type.
            if (typeof(Autodesk.Civil.DatabaseServices.Entity).IsAssignableFrom(_ObjectType))
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("CivilEntity");
                return true;
            }
            else if (typeof(Entity).IsAssignableFrom(_ObjectType))
            {
                Extents3d _ext = ((Entity)_dimObject).GeometricExtents;

                //Rectangle

                Point3d _ptMin = _ext.MinPoint;
                // The two derived corners take Z = 0, while the min and max corners keep the
                // extents' Z, so the polygon is flat only when the extents lie at Z = 0.
                Point3d _ptMax = new Point3d(_ext.MaxPoint.X, _ext.MinPoint.Y, 0);
                Point3d _ptMax1 = _ext.MaxPoint;
                Point3d _ptMin1 = new Point3d(_ext.MinPoint.X, _ext.MaxPoint.Y, 0);

                Point3dCollection p = new Point3dCollection();
                p.Add(_ptMin);
                p.Add(_ptMax);
                p.Add(_ptMax1);
                p.Add(_ptMin1);

                wd.SubEntityTraits.FillType = FillType.FillAlways;
                wd.Geometry.Polygon(p);

                wd.SubEntityTraits.Color = this.TextColor;

                //Centered Text

                Point3d _txtPos = AcObjectExtensions._Point.dtGetMidPointTo(_ptMin, _ptMax1);
                // Y axis scaled to half the text height; for a size of 2.5 the text moves up 1.25
                // from the centre.
                Vector3d v = Vector3d.XAxis.RotateBy(Math.PI / 2.0, Vector3d.ZAxis).MultiplyBy(_txtSize / 2);
                _txtPos = _txtPos.Add(v);

                wd.Geometry.Text(_txtPos, Vector3d.ZAxis, Vector3d.XAxis, _ozValue,
                                  false, _normal);

                // Restores the highlight colour so geometry drawn after this call does not inherit
                // the text colour.
                wd.SubEntityTraits.Color = _UseHighlightColor;

                return false;
            }
            else
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(_ObjectType.Name);
                return false;
            }

        }

    }

}
