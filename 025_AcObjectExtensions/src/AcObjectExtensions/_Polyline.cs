/*
 * Extension methods on AutoCAD polylines that sample their points, split them into segments, test
 * orientation, drop redundant vertices, and turn them into regions, extruded solids, swept
 * surfaces, offset polylines and solid hatches. Extrusion and offset both build a Region first
 * through the conversion helpers in _Region. Offset then turns that region back into a polyline.
 * The intermediate regions, lines and offset curves are disposed inside each method, while every
 * returned entity belongs to the caller.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using csExtensions;
 
using System;
using System.Collections.Generic;

namespace AcObjectExtensions
{
	internal static class _Polyline
	{

		/// <summary>
		/// Wraps the polyline in a collection and returns the first region built by
		/// Region.CreateFromCurves; unlike the DBObjectCollection overload, nothing here catches a
		/// failure or checks for an empty result.
		/// </summary>
		internal static Region dtConvertToRegion(this Polyline2d _pl)
		{
			DBObjectCollection col = new DBObjectCollection();
			col.Add(_pl);

			DBObjectCollection objcol = Region.CreateFromCurves(col);

			return (Region)objcol[0];
		}

		/// <summary>
		/// Vertex i sits at parameter i, so the loop walks whole parameters from 0 to maxInt. A
		/// closed polyline whose end point equals its start drops that repeated point: a closed
		/// rectangle has EndParam 4, so maxInt is 3 and four points come back.
		/// </summary>
		internal static Point3dCollection dtGetPoints(this Polyline _pl,bool _ArcInLines = false)
		{
			double diff = 0;
			if (_pl.Closed && _Point.dtIsEqualTo(_pl.GetPointAtParameter(_pl.StartParam), _pl.GetPointAtParameter(_pl.EndParam), 0.00001))
				diff = 1;

			double maxInt = _pl.EndParam - diff;
			double pos = 0;

			Point3dCollection _col = new Point3dCollection();
			while (pos <= maxInt)
			{
				double buldge = 0;
				try
				{ 
						// If GetBulgeAt throws, bulge stays 0 and the vertex is handled as the
						// start of a straight segment.
						buldge = _pl.GetBulgeAt((int)Convert.ToInt16(pos)); 
				}
				catch { }

				Point3d _p = _pl.GetPointAtParameter(pos);
				_col.Add(_p);

	            // For a curved segment with arc sampling on, points are read every 0.01 of a
	            // parameter, about 99 per arc, and each is added only if it differs from the
	            // previous point by more than 1e-5.
	            if (_Double.dtEqual(buldge,0, 0.0000050) == false && _ArcInLines == true)
				{
					double nexInt = pos + 1;
					double step = 0.01; // Steps for all curves
					pos += step;
					while (pos < nexInt)
					{
						try
						{
							 _p = _pl.GetPointAtParameter(pos);
	                         if (!_Point.dtIsEqualTo(_col[_col.Count - 1], _p, 0.00001))
	                                 _col.Add(_p);
						}
						catch { }
						pos += step;
					}
					// Snapping back to the whole parameter discards the rounding built up by the
					// 0.01 steps, so the next vertex is read exactly.
					pos = nexInt;
				}
				else pos++;		
			}
			return _col;
		}

	    /// <summary>
	    /// Builds one PolyLineSegmentInfo per segment, from parameter i to i+1; an open polyline
	    /// with 3 vertices has EndParam 2 and gives 2 segments, and a closed one gives 3 because
	    /// the closing segment is included.
	    /// </summary>
	    internal static List<PolyLineSegmentInfo> dtGetSegmentInfo(this Polyline _pl)
	    {
	        List<PolyLineSegmentInfo> _ps = new List<PolyLineSegmentInfo>();

	        double maxInt = _pl.EndParam;
	        
	        double pos = 0;

	        while (pos < maxInt)
	        {
	            PolyLineSegmentInfo ps = new PolyLineSegmentInfo(_pl, (int)pos, (int)(pos + 1));
	            _ps.Add(ps);
	            pos++;
	        }
	        return _ps;
	    }

		/// <summary>
		/// Only vertex points are used (arcs are not sampled), and the orientation test is left to
		/// _PointCollection.dtIsClockwise.
		/// </summary>
		internal static bool dtIsClockwise(this Polyline _pl)
		{
			return _PointCollection.dtIsClockwise(dtGetPoints(_pl,false));
		}

		/// <summary>
		/// Edits the polyline in place, so it must be open for write for RemoveVertexAt. For each
		/// run of three straight vertices it removes the middle one when it coincides with a
		/// neighbour or lies on a straight line between them.
		/// </summary>
		internal static void dtOptimizeVertizies(this Polyline _pl)
		{
			double StartParam = _pl.StartParam;
			double EndParam = _pl.EndParam;
			bool closed = _pl.Closed;
			// For a closed polyline EndParam becomes the last vertex index, and the look-ahead
			// positions below wrap to vertex 0.
			if (closed)
				EndParam =EndParam - 1;
			
			double pos = StartParam;
			while(pos  <= EndParam)
			{
				double nextPos = pos + 1;
				// An open polyline stops once fewer than two vertices follow pos.
				if (!closed && nextPos + 1 > EndParam) break;
				if(nextPos > EndParam) nextPos = 0;

				double nextNextPos = nextPos + 1;
				if (nextNextPos > EndParam) nextNextPos = 0;

				bool _delete = false;
				if (_pl.GetBulgeAt((int)Convert.ToInt16(pos)) == 0 &&
					(nextPos == EndParam || _pl.GetBulgeAt((int)Convert.ToInt16(nextPos)) == 0) &&
					(nextNextPos == EndParam || _pl.GetBulgeAt((int)Convert.ToInt16(nextNextPos)) == 0))
				{
					Point3d _last = _pl.GetPointAtParameter(pos);
					Point3d _akt = _pl.GetPointAtParameter(nextPos);
					Point3d _next = _pl.GetPointAtParameter(nextNextPos);


					double diff1 = _last.DistanceTo(_akt);
					double diff2 = _akt.DistanceTo(_next);
					// A zero-length segment on either side makes the middle vertex redundant.
					if (_Double.dtEqual(diff1, 0, 0.000005) || _Double.dtEqual(diff2, 0, 0.000005))
						_delete = true;

					// Entferne Grad-Punkte
					if (_delete == false)
					{
						Vector3d _vector= _last.GetVectorTo(_akt);
						Vector3d _nextvector = _akt.GetVectorTo(_next);

						// Equal unit directions within 1e-7 mean the three points run straight on;
						// a path that turns back gives opposite normals, so its vertex is kept.
						if (_vector.GetNormal().IsEqualTo(_nextvector.GetNormal(), new Tolerance(0.000000100, 0.000000100)))
							_delete = true;
					}
				}


				if (_delete)
				{
					try
					{
						// The last vertex of a closed polyline is not removed: pos moves on, and
						// the +1 and -1 leave EndParam unchanged.
						if (closed && nextPos == EndParam)
						{
							pos++;
							EndParam += 1;
						}
						else
							_pl.RemoveVertexAt((int)Convert.ToInt16(nextPos));
						// After a removal pos stays put, so the new triple starting at pos is
						// checked on the next pass.
						EndParam = EndParam - 1;
					}
					catch { pos += 1; }
				}
				else
				pos += 1;			
			}
		}

		/// <summary>
		/// The region comes from the DBObject overload in _Region and is null when no region could
		/// be built. A failed Extrude returns null instead of throwing.
		/// </summary>
		internal static Solid3d dtExtrude(this Polyline _polyline, double _Length, double _Verjüngungswinkel)
		{
			using (Region _reg = _polyline.dtConvertToRegion())
			{
				if (_reg != null)
				{
					Solid3d solid = new Solid3d();
					try
					{
						solid.Extrude(_reg, _Length, _Verjüngungswinkel);
					}
					catch
					{
						solid.Dispose();
						solid = null;
					}
					_reg.Dispose();

					return solid;
				}

			}
			return null;
		}
		internal static Solid3d dtExtrude(this Polyline _polyline, double _Length)
		{
			return _polyline.dtExtrude(_Length, 0);
		}

		/// <summary>
		/// The region is swept along a line from the start point, running _Length along the
		/// polyline normal.
		/// </summary>
		internal static SweptSurface dtExtrudeAsSurface(this Polyline _circ, double _Length)
		{
			SweptSurface _ss = new SweptSurface();
			Region _reg = _circ.dtConvertToRegion();
			Line _l = new Line(_circ.StartPoint, _circ.StartPoint.Add(_circ.Normal.MultiplyBy(_Length)));
			_ss.CreateSweptSurface(_reg, _l, new SweepOptions());
			_reg.Dispose();
			_l.Dispose();
			return _ss;
		}

		/// <summary>
		/// Works like the Polyline overload but for a 2D Solid entity. This overload has no null
		/// check on the region.
		/// </summary>
		internal static Solid3d dtExtrude(this Solid _polyline, double _Length, double _Verjüngungswinkel)
		{
			using (Region _reg = _polyline.dtConvertToRegion())
			{
				Solid3d solid = new Solid3d();
				try
				{
					solid.Extrude(_reg, _Length, _Verjüngungswinkel);
				}
				catch
				{
					solid.Dispose();
					solid = null;
				}
				_reg.Dispose();

				return solid;
			}
		}
		internal static Solid3d dtExtrude(this Solid _polyline, double _Length)
		{
			return _polyline.dtExtrude(_Length, 0);
		}

		/// <summary>
		/// Takes the offset curves, joins them into one region, and returns the first polyline that
		/// region converts back into. The offset curves and the region are disposed here, and the
		/// input is disposed only when asked.
		/// </summary>
		internal static Polyline dtOffset(this Polyline _pl, double _offset, bool _DisposePolyline)
		{
			DBObjectCollection objSets = _pl.GetOffsetCurves(_offset);
			Region _reg = null;
			_reg = objSets.dtConvertToRegion();

			if (_DisposePolyline)
				_pl.Dispose();

			_pl = (Polyline)_reg.dtConvertToPolylines()[0];
			_reg.Dispose();

			foreach (DBObject _obj in objSets)
			{
				_obj.Dispose();
			}

			return _pl;
		}

		internal static Polyline dtOffset(this Polyline _pl, double _offset)
		{
			return _pl.dtOffset(_offset, false);
		}

		/// <summary>
		/// The external loop refers to the polyline by ObjectId, so the polyline must already be in
		/// a database. The hatch copies its display properties and its origin at the first vertex,
		/// and is returned without being added to any database.
		/// </summary>
		internal static Hatch dtHatchIt(this Polyline _pl)
		{
			Hatch hatch = new Hatch();
			hatch.AppendLoop(
				HatchLoopTypes.External,
				new ObjectIdCollection(new ObjectId[] { _pl.ObjectId })
	      );

			// Hatch Eigenschafter aus der Polylinie übernehmen
			hatch.LayerId = _pl.LayerId;
			hatch.Color = _pl.Color;
			hatch.LinetypeId = _pl.LinetypeId;
			hatch.LineWeight = _pl.LineWeight;
			hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");

			hatch.Origin = _pl.GetPointAtParameter(0).dtToPoint2d();
			hatch.Visible = true;
			hatch.Transparency = _pl.Transparency;
			hatch.PlotStyleNameId = _pl.PlotStyleNameId;
			// EvaluateHatch computes the solid fill from the loop after all properties are set.
			hatch.EvaluateHatch(true);
			return hatch;
		}
	}
}
