/*
 * Extends Hatch with two conversions that rebuild its boundary loops as geometry. One returns only
 * the polyline loops as closed Polyline2d objects. The other turns each loop into a Region, unites
 * the outer loops and subtracts the rest.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;


namespace AcObjectExtensions
{
	static class _Hatch
	{
		/// <summary>
		/// Only polyline loops are converted and loops made of curves are skipped, so the result
		/// can be empty or hold fewer items than NumberOfLoops.
		/// </summary>
		internal static DBObjectCollection dtGetBoundaryAsPolylines (this Hatch _hatch)
		{
			DBObjectCollection resultDbObjCol = new DBObjectCollection() ;
			for(int _i =0 ; _i< _hatch.NumberOfLoops ; _i++)
			{
				HatchLoop _currLoop = _hatch.GetLoopAt(_i);
				if(_currLoop.IsPolyline)
				{
					Point3dCollection vertexCol = new Point3dCollection ();
					DoubleCollection bulgeCol = new DoubleCollection();
					// Each BulgeVertex adds its vertex and its bulge at the same index, which
					// keeps both collections aligned for the Polyline2d constructor.
					foreach (BulgeVertex _bulge in _currLoop.Polyline)
					{
						vertexCol.Add(_Point.dtToPoint3d(_bulge.Vertex));
						bulgeCol.Add(_bulge.Bulge);
					}
					// The arguments give elevation 0, a closed polyline, and zero start and end
					// widths.
					Polyline2d _poly = new Polyline2d(Poly2dType.SimplePoly,vertexCol , 0, true, 0, 0,bulgeCol);
					resultDbObjCol.Add(_poly);
					
				}
			}
			return resultDbObjCol ;
		}

		/// <summary>
		/// Returns null when no loop is classed as outer; otherwise it returns the first outer
		/// region after modifying it in place.
		/// </summary>
		internal static Region dtConvertToRegion (this Hatch _hatch)
		{
			List<Region> outerLoops = new List<Region>();
			List<Region> innerLoops = new List<Region>();
			for(int _i =0 ; _i< _hatch.NumberOfLoops ; _i++)
			{
				HatchLoop _currLoop = _hatch.GetLoopAt(_i);
				if(_currLoop.IsPolyline)
				{
					Point3dCollection vertexCol = new Point3dCollection ();
					DoubleCollection bulgeCol = new DoubleCollection();
					foreach (BulgeVertex _bulge in _currLoop.Polyline)
					{
						vertexCol.Add(_Point.dtToPoint3d(_bulge.Vertex));
						bulgeCol.Add(_bulge.Bulge);
					}
					Polyline2d _poly = new Polyline2d(Poly2dType.SimplePoly,vertexCol , 0, true, 0, 0,bulgeCol);
					Region _regPoly = _poly.dtConvertToRegion();
					// Loops whose LoopType carries the External or Outermost flag go to the united
					// set; all other loops go to the subtracted set.
					if((_currLoop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
					{
						outerLoops.Add(_regPoly);
					}else
					{
						innerLoops .Add(_regPoly);
					}
					
				}else  // Complex Loops
				{
					DBObjectCollection _col = new DBObjectCollection();
					foreach (Curve2d _curve in _currLoop.Curves)
					{
						// The exact type check keeps only lines and circular arcs, so other
						// Curve2d kinds are left out of the loop.
						if(_curve.GetType ()==typeof(LineSegment2d))
						{
							LineSegment2d _lnSeg = (LineSegment2d)_curve;
							Line _line = new Line (_Point.dtToPoint3d(_lnSeg.StartPoint) , _Point.dtToPoint3d(_lnSeg.EndPoint));
							_col.Add(_line);
						}else if(_curve.GetType ()== typeof(CircularArc2d)) 
						{
							CircularArc2d _circArc = (CircularArc2d)_curve;
							// An AutoCAD Arc runs counterclockwise from its start angle to its end
							// angle, so a clockwise arc is built from its end-point angle to its
							// start-point angle.
							Arc _arc = _circArc.IsClockWise
								? new Arc (_Point.dtToPoint3d(_circArc.Center), _circArc.Radius  , (_circArc.EndPoint - _circArc.Center).Angle ,(_circArc.StartPoint - _circArc.Center).Angle)
								: new Arc (_Point.dtToPoint3d(_circArc.Center), _circArc.Radius  , _circArc.StartAngle ,_circArc.EndAngle);
							_col.Add(_arc);
						}
					}
					
					DBObjectCollection _joinedCol = _col.dtJoinToPolyLine();

					try{
						// Only the first created region is used, and a loop whose region creation
						// throws is left out of both sets.
						DBObjectCollection _regCols  = Region.CreateFromCurves(_joinedCol);
						Region regCIrc  = (Region)_regCols[0];
						if((_currLoop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
							outerLoops.Add(regCIrc);
						else
							innerLoops.Add(regCIrc);
					}catch{}

				}
			}

			if(outerLoops.Count > 0)
			{
				Region _result =  outerLoops[0];
				outerLoops.RemoveAt(0);
				foreach (Region _Reg in outerLoops)
				{
					// All outer loops are united before any inner loop is subtracted. For example,
					// outers A and B with inner C give (A ∪ B) − C.
					_result.BooleanOperation(BooleanOperationType.BoolUnite,_Reg);
				}

				foreach (Region _Reg in innerLoops)
				{
					_result.BooleanOperation(BooleanOperationType.BoolSubtract,_Reg);

				}
				return _result;
				}else
				{
					return null;
				}

			
		}
	}
}
