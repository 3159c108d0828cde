/*
 * Splits a curve at every point where a second curve crosses it. dtSplitAt gets the crossings from
 * dtIntersectWith and sorts them into parameter order with dtOrderPointsOnCurve. It then passes
 * the sorted parameters to GetSplitCurves. When nothing crosses the curve, or no crossing maps to
 * a parameter, the result holds the original curve object itself.
 */
using System;
using System.ServiceModel;
using System.Collections;
using System.Collections.Generic;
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

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.GraphicsSystem;

namespace AcObjectExtensions
{
    static class _Curve
    {
        internal static DBObjectCollection dtSplitAt(this Curve _cc, Transaction _tr, Curve _SplitAtElement)
        {
            DBObjectCollection _DBObjectCollection = new DBObjectCollection();
            // OnBothOperands returns only crossings that lie on both curves.
            Point3dCollection _Point3dCollection = _SplitAtElement.dtIntersectWith(_cc, Intersect.OnBothOperands);
            if (_Point3dCollection.Count > 0)
            {
                DoubleCollection _ParamsCollection = new DoubleCollection();
                // The parameters come back in ascending order. For example, crossings found at
                // parameters 2.5 and then 0.7 reach GetSplitCurves as 0.7, 2.5.
                _Point3dCollection = _cc.dtOrderPointsOnCurve(_Point3dCollection, out _ParamsCollection);
                if (_ParamsCollection.Count > 0)
                {
                    _DBObjectCollection = _cc.GetSplitCurves(_ParamsCollection);
                }
                else
                {
                    // Every crossing was dropped during ordering, so the unsplit curve is
                    // returned.
                    _DBObjectCollection.Add(_cc);
                }
            }
            else
            {
                _DBObjectCollection.Add(_cc);
            }
            return _DBObjectCollection;
        }
        internal static Point3dCollection dtOrderPointsOnCurve(this Curve _cc, Point3dCollection _pc, out DoubleCollection _paramsCollection)
        {
            _paramsCollection = new DoubleCollection();
            Point3dCollection _Point3dCollection = new Point3dCollection();
            List<double> _Params = new List<double>();
            // Maps each parameter to its point, so the points can follow the parameters after
            // sorting.
            Hashtable _ParamsToPoint = new Hashtable();
            double _anZ;
            foreach (Point3d anZ in _pc)
            {
                try
                {
                    // A point that yields no parameter throws and is skipped. A second crossing
                    // with an identical parameter makes Hashtable.Add throw before _Params.Add
                    // runs, so duplicates are dropped as well.
                    _anZ = _cc.GetParameterAtPoint(anZ);
                    _ParamsToPoint.Add(_anZ, anZ);
                    _Params.Add(_anZ);
                }
                catch { }
            }
            _Params.Sort();
            foreach (double x in _Params)
            {
                _paramsCollection.Add(x);
                _Point3dCollection.Add((Point3d)_ParamsToPoint[x]);
            }
            return _Point3dCollection;
        }
        internal static Point3dCollection dtIntersectWith(this Entity _Entity1, Entity _Entity2, Intersect _Wie)
        {
            Point3dCollection _Point3dCollection = new Point3dCollection();
            // Points are collected into a new collection, so an empty result means the two
            // entities do not meet under the chosen Intersect mode.
            _Entity1.IntersectWith(_Entity2, _Wie, _Point3dCollection, 0, 0);
            return _Point3dCollection;
        }
    }
}
