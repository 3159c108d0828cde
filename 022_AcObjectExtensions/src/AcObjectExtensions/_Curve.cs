using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;


namespace AcObjectExtensions
{
    public static class _Curve
    {
        /// <summary>
        /// Intersections are taken only where both curves themselves cross.
        /// </summary>
        public static DBObjectCollection dtSplitAt(this Curve _cc, Transaction _tr, Curve _SplitAtElement)
        {
            DBObjectCollection _Out = new DBObjectCollection();
            Point3dCollection _pnt3d_TMP = dtIntersectWith(_SplitAtElement, _cc, Autodesk.AutoCAD.DatabaseServices.Intersect.OnBothOperands);
            if (_pnt3d_TMP.Count >0)
            {
                DoubleCollection _docCollParam = new DoubleCollection();
                _pnt3d_TMP = dtOrderPointsOnCurve(_cc, _pnt3d_TMP,out _docCollParam);
                // If no crossing point lies on this curve, the curve itself is returned as the
                // only item instead of a split.
                if (_docCollParam.Count > 0)
                {
                    _Out = _cc.GetSplitCurves(_docCollParam);
                }
                else
                {
                    _Out.Add(_cc);
                }
            }
            else
            {
                _Out.Add(_cc);
            }
            return _Out;
        }

        /// <summary>
        /// The returned points and the parameters given out are in the same order, from lowest to
        /// highest parameter.
        /// </summary>
        public static Point3dCollection dtOrderPointsOnCurve(this Curve _cc, Point3dCollection _pc, out DoubleCollection _paramsCollection)
        {
            _paramsCollection = new DoubleCollection();
            Point3dCollection _OutPnts = new Point3dCollection();
            /// Idea -> Go Thru all Points and ask the Parameter at this Point put this into a List.
            /// Make a Hashtable from the Parameter and the Point.
            /// Sort the Parameter in the List (From lowest to highest Number).
            /// Get the Points from the Hashtable in the order from lowest to highest Number.
            List<Double> _lPARAM = new List<double>();
            System.Collections.Hashtable _PNT_PARAM = new System.Collections.Hashtable();
            foreach (Point3d pnt in _pc)
            {
                Double pnt_TMP_PARAM = new double();
                try
                {
                    // A point that is not on the curve makes this call throw, and that point is
                    // skipped.
                    pnt_TMP_PARAM = _cc.GetParameterAtPoint(pnt);
                    // Hashtable.Add throws on a key that is already present, so two points with
                    // the same parameter throw here and the catch skips the second one. This also
                    // keeps the list free of repeated parameters.
                    _PNT_PARAM.Add(pnt_TMP_PARAM, pnt);
                    _lPARAM.Add(pnt_TMP_PARAM);
                }
                catch
                {
                }
            }
            _lPARAM.Sort();
            foreach (Double _d in _lPARAM)
            {
                _paramsCollection.Add(_d);
                _OutPnts.Add((Point3d)_PNT_PARAM[_d]);
            }
            return _OutPnts;
        }

        public static Point3dCollection dtIntersectWith(this Entity _Entity1, Entity _Entity2, Intersect _Wie)
        {
            Point3dCollection _Out = new Point3dCollection();
            _Entity1.IntersectWith(_Entity2, _Wie, _Out, 0, 0);
            return _Out;
        }
    }
}
