/*
 * Splits a curve at the places where another curve meets it. dtSplitAt gets the crossing points
 * from dtIntersectWith and passes them to dtOrderPointsOnCurve, which turns them into curve
 * parameters sorted in ascending order. Those parameters go to GetSplitCurves. If no usable
 * crossing is found, the result holds the input curve itself rather than pieces.
 */
#region Using
using System;
using System.Collections;
using System.Collections.Generic;

using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
#endregion // Using


namespace AcObjectExtensions
{
	internal static class _Curve
    {
        internal static DBObjectCollection dtSplitAt(this Curve _cc, Transaction _tr, Curve _SplitAtElement)
        {
            DBObjectCollection rc = new DBObjectCollection();

            // OnBothOperands counts only points where the elements themselves meet.
            Point3dCollection pntC = _SplitAtElement.dtIntersectWith(_cc, Intersect.OnBothOperands);
            if (pntC.Count > 0)
            {
                DoubleCollection _paramsCollection;
                Point3dCollection _pntCollection = _cc.dtOrderPointsOnCurve(pntC, out _paramsCollection);

                // This list can be empty even when intersections exist, because
                // dtOrderPointsOnCurve drops points that do not lie on this curve.
                if (_paramsCollection.Count > 0)
                {
                    rc = _cc.GetSplitCurves(_paramsCollection);
                }
                else
                {
                    rc.Add(_cc);
                }
            }
            else
            {
                rc.Add(_cc);
            }
            return rc;
        }

        internal static Point3dCollection dtOrderPointsOnCurve(this Curve _cc, Point3dCollection _pc, out DoubleCollection _paramsCollection)
        {
            _paramsCollection = new DoubleCollection();
            Point3dCollection _pntCollection = new Point3dCollection();
            List<double> _parameters = new List<double>();
            Hashtable _parameterPointHashtable = new Hashtable();

            double _currentParameter;
            foreach (Point3d currentPoint in _pc)
            {
                try
                {
                    _currentParameter = _cc.GetParameterAtPoint(currentPoint);
                    // The table is filled before the list, so a point whose parameter is already
                    // present makes Add throw and is left out of both. Points off the curve throw
                    // in GetParameterAtPoint and are skipped the same way.
                    _parameterPointHashtable.Add(_currentParameter, currentPoint);
                    _parameters.Add(_currentParameter);
                }
                catch
                {
                }
            }
            // Ascending order, e.g. parameters 3.0 and 1.5 become 1.5, 3.0, with their points
            // looked up from the table in that order.
            _parameters.Sort();

            foreach (double item in _parameters)
            {
                _currentParameter = (double)item;
                _paramsCollection.Add(_currentParameter);
                _pntCollection.Add((Point3d)_parameterPointHashtable[_currentParameter]);
            }

            return _pntCollection;
        }

        internal static Point3dCollection dtIntersectWith(this Entity _Entity1, Entity _Entity2, Intersect _Wie)
        {
            Point3dCollection rc = new Point3dCollection();
            // Both graphics-system marker arguments are zero, and the results are written into the
            // new collection.
            _Entity1.IntersectWith(_Entity2, _Wie, rc, IntPtr.Zero, IntPtr.Zero);
            return rc;
        }



	}


}
