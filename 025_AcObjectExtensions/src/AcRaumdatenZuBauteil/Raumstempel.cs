/*
 * Captures a room stamp block reference: its attribute values, its insertion point and an enlarged
 * quadrilateral around its extents. CheckInsertPointByLine can move the insertion point to the far
 * end of a line that touches the box. CheckRaumpolygon then assigns the stamp to a room using the
 * same inside-but-not-in-an-island rule as RaumPolygon. The line check must come first, because it
 * changes the point the polygon test uses.
 */
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;

namespace AcRaumdatenZuBauteil
{
	class Raumstempel
	{
		private ObjectId _oid;

		public Point3d _InsertPoint;
		public Dictionary<string, string> _AttributDaten;
		private RaumPolygon _RaumPolygon;

		public bool _HasRaumPolygon;

		/// <summary>
		/// BoundingBox des RaumStempel, um Wände mit Inset abzufangen...
		/// </summary>
		public Point3dCollection _BoundingBox;
		/// <summary>
		/// Builds a quadrilateral around the stamp from its world extents, which already include
		/// rotation and scale, grown by 10 % about the extents centre.
		/// </summary>
		public Raumstempel(Transaction _tr, BlockReference _br, BlockTableRecord _ms)
		{
			_AttributDaten = _br.dtGetAttributes(_tr);
			_InsertPoint = _br.Position;
			Extents3d _Extent = _br.GeometricExtents;
			Point3d cpt = _Extent.MinPoint.dtGetMidPointTo(_Extent.MaxPoint);
			Matrix3d _Mat = Matrix3d.Scaling(1.1, cpt);
			Point3d _p1 = _Extent.MinPoint.TransformBy(_Mat);
			// The two derived corners get Z = 0, while the min and max corners keep their Z.
			Point3d _p2 = new Point3d(_Extent.MaxPoint.X,_Extent.MinPoint.Y,0).TransformBy(_Mat);
			Point3d _p3 = _Extent.MaxPoint.TransformBy(_Mat);
			Point3d _p4 = new Point3d(_Extent.MinPoint.X, _Extent.MaxPoint.Y, 0).TransformBy(_Mat);
			// Each corner is pushed outward along its diagonal by 25 % of that diagonal. Extents
			// (0,0)-(10,10) scale to (-0.5,-0.5)-(10.5,10.5), and p1 then moves by (-11,-11)*0.25
			// to (-3.25,-3.25), giving a box (-3.25,-3.25)-(13.25,13.25). The points are added in
			// order around the rectangle.
			double inc = 0.25;
			_BoundingBox = new Point3dCollection();
			_BoundingBox.Add(_p1.Add(_p3.GetVectorTo(_p1).MultiplyBy(inc)));
			_BoundingBox.Add(_p2.Add(_p4.GetVectorTo(_p2).MultiplyBy(inc)));
			_BoundingBox.Add(_p3.Add(_p1.GetVectorTo(_p3).MultiplyBy(inc)));
			_BoundingBox.Add(_p4.Add(_p2.GetVectorTo(_p4).MultiplyBy(inc)));
		}
		/// <summary>
		/// When the start point lies in the box, the insertion point moves to the end point, and
		/// otherwise the reverse applies. The start point wins when both lie inside. Returns
		/// whether the point moved.
		/// </summary>
		public bool CheckInsertPointByLine(Point3d _lap, Point3d _lep)
		{
			bool r = false;
			if (_BoundingBox.dtPointIsInside(_lap))
			{
				_InsertPoint = _lep;
				r = true;
			}
			else if (_BoundingBox.dtPointIsInside(_lep))
			{
				_InsertPoint = _lap;
				r = true;
			}
			return r;
		}
		public bool CheckRaumpolygon(RaumPolygon _rp)
		{
			bool r = false;
			if (_rp.Points.dtPointIsInside(_InsertPoint))
			{
				if (_rp.HasInseln)
				{
					bool b = false;
					foreach (RaumPolygon rp in _rp.Inseln)
					{
						if (rp.Points.dtPointIsInside(_InsertPoint))
						{
							b = true;
							break;
						}
					}
					if (!b)
					{
						_RaumPolygon = _rp;
						r = true;
					}
				}
				else
				{
					_RaumPolygon = _rp;
					r = true;
				}
			}
			// A failing check resets the flag to false, but _RaumPolygon keeps any earlier match.
			_HasRaumPolygon = r;
			return r;
		}
	}
}
