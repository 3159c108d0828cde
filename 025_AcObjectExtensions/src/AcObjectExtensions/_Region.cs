/*
 * Converts between regions and planar curves. A region is exploded, closed curves from the explode
 * are kept as they are, and open curves are chained end to end by matching points into lightweight
 * polylines that carry arc bulges. Nested regions from the explode are converted recursively. In
 * the other direction, objects are gathered into a collection and Region.CreateFromCurves builds
 * the region, with only the first one returned and null on any failure.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;


using System;
using System.Collections.Generic;
using System.Linq;

namespace AcObjectExtensions
{
	internal static class _Region
	{	
		/// <summary>
		/// Convert a Region to a collection of planar polylines
		/// </summary>
		/// <param name="reg"></param>
		/// <returns></returns>
		internal static DBObjectCollection dtConvertToPolylines(this Region reg)
		{
		 
			// Exploded objects that are not curves, such as nested regions, are counted in
			// numClosed and stay in objSet, so chaining ends once only they remain.
			DBObjectCollection csPlines = new DBObjectCollection();
			DBObjectCollection objSet = new DBObjectCollection();
			reg.Explode(objSet);

			Plane plane = reg.GetPlane();
			using (plane)
			{
				bool complete = false;
				while (!complete && objSet.Count > 0)
				{
					int numOpen = 0;
					int numClosed = 0;
					int firstOpen = -1;
					for (int i = 0; i < objSet.Count; i++)
					{
						Curve cv = objSet[i] as Curve;
						if (cv == null)
						{
							numClosed++;
							continue;

						}
						if (cv.Closed)
						{
							csPlines.Add(cv);
							objSet.Remove(cv);
							// Stepping i back makes up for the removal, so the object that slides
							// into slot i is not skipped.
							i--;
							continue;
						}
						numOpen++;
						
						if (firstOpen == -1) 
							firstOpen = i;
						
					}

					// A new polyline starts from the first open curve and grows by finding curves
					// that touch its current end point.
					if (firstOpen >= 0)
					{
						Curve cv = (Curve)objSet[firstOpen];
						Polyline pl = new Polyline();
						pl.SetPropertiesFrom(reg);
						// Vertices are 2D in the plane of the region;
						// TransformBy below maps them back to world coordinates.
						pl.AddVertexAt(pl.NumberOfVertices, cv.StartPoint.Convert2d(plane), BulgeFromCurve(cv, false), 0.0, 0.0);
						pl.AddVertexAt(pl.NumberOfVertices, cv.EndPoint.Convert2d(plane), 0.0, 0.0, 0.0);
						objSet.Remove(cv);

						Point3d lookingFor = cv.EndPoint;
						int lastRemaining = objSet.Count + 1;
						// The loop stops when only non-curve objects are left or when a full pass
						// joins nothing, meaning the count did not drop.
						while (objSet.Count > numClosed && objSet.Count < lastRemaining)
						{
							lastRemaining = objSet.Count;
							foreach (DBObject obj in objSet)
							{
								Curve cvx = obj as Curve;
								if (cvx != null)
								{
									if (cvx.StartPoint == lookingFor || cvx.EndPoint == lookingFor)
									{
										// A curve met at its end point is walked backwards, so its
										// bulge is negated. The bulge is stored on the current
										// last vertex, which starts that segment.
										double bulge = BulgeFromCurve(cvx, cvx.EndPoint == lookingFor);
										if (bulge != 0)
										{
											pl.SetBulgeAt(pl.NumberOfVertices - 1, bulge);
										}
										if (cvx.StartPoint == lookingFor)
										{
											lookingFor = cvx.EndPoint;
										}
										else
										{
											lookingFor = cvx.StartPoint;
										}
										pl.AddVertexAt(pl.NumberOfVertices, lookingFor.Convert2d(plane), 0.0, 0.0, 0.0);
										objSet.Remove(cvx);
										break;
									}
								}
							}
						}

						pl.TransformBy(Matrix3d.PlaneToWorld(plane));
						csPlines.Add(pl);
						if (objSet.Count == numClosed)
						{
							complete = true;
						}
					}
					// Nested regions are converted by recursion, and their polylines are added to
					// the same output.
					if (numClosed > 0 && objSet.Count > 0)
					{
						foreach (DBObject obj in objSet.Cast<DBObject>().ToList())
						{
							Region r = obj as Region;
							if (r != null)
							{
								DBObjectCollection dummy = dtConvertToPolylines(r);
								foreach (DBObject objaux in dummy)
								{
									csPlines.Add(objaux);
								}
								objSet.Remove(r);
							}
						}
					}
					if (objSet.Count == 0)
					{
						complete = true;
					}
				}
			}
			return csPlines;
		}

		/// <summary>
		/// Bulge is tan(sweep/4). When StartAngle exceeds EndAngle the arc crosses angle 0, so 2π
		/// is subtracted. For example, start 3π/2 and end π/2 give start -π/2, sweep π, and bulge
		/// tan(π/4)=1, a semicircle. Curves that are not arcs give 0.
		/// </summary>
		private static double BulgeFromCurve(Curve cv, bool clockwise)
		{

			double bulge = 0.0;
			Arc arc = cv as Arc;
			if (arc != null)
			{
				double startAngle;
				if (arc.StartAngle > arc.EndAngle)
				{
					startAngle = arc.StartAngle - (4.0 * Math.Atan(1.0) * 2.0);
				}
				else
				{
					startAngle = arc.StartAngle;
				}
				bulge = Math.Tan((arc.EndAngle - startAngle) / 4.0);
				if (clockwise)
				{
					bulge = -bulge;
				}
			}
			return bulge;
		}

		internal static Region dtConvertToRegion(this DBObject _obj)
		{
			DBObjectCollection col = new DBObjectCollection();
			col.Add(_obj);
			return col.dtConvertToRegion();
		}

		/// <summary>
		/// Null, empty or failing input gives null, because any exception from CreateFromCurves is
		/// swallowed.
		/// </summary>
		internal static Region dtConvertToRegion(this DBObjectCollection _col)
		{
			if(_col != null && _col.Count > 0)
			{
				try
				{
					DBObjectCollection objcol = Region.CreateFromCurves(_col);

				
					if(objcol != null && objcol.Count > 0)
					{
						Region reg = objcol[0] as Region;
						return reg;
					}
				}
				catch (Exception) { }

				return null;
				
			}
		
			return null;
		}


	}
}
