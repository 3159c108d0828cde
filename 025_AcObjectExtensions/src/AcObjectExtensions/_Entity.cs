/*
 * Provides entity helpers for testing containment in a polygon, splitting an entity at a polygon,
 * looking up DXF names, reading and writing extended data, and finding the owner layout.
 * Containment and splitting both build a SpatialFilter from the polygon's 2D points. Both test
 * only the entity's extents box, which is read by reflection from a GeometricExtents or
 * GeomExtents property. dtSplitInsideOutSide sorts curves, text, hatches and other entities into
 * inside and outside lists, cutting curves and hatches and erasing the originals. The XData
 * methods pack and unpack the buffer as groups keyed by each 1001 application name.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using System.Reflection;

namespace AcObjectExtensions {
	internal static class _Entity {

		/// <summary>
		/// Tests the entity's extents, not its exact geometry, against the polygon.
		/// </summary>
		internal static bool dtIsInside(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints) {
			// Builds a Z-normal filter from the polygon's 2D points and disposes it through using
			// after the overload's test.
			bool containedWithin = false;
			Point2dCollection pointcoll2D = _PointCollection.dtToPoint2dCollection(_PolygonPoints);
			SpatialFilterDefinition spatDef;
			double[] xcoord = new double[_PolygonPoints.Count];
			double[] ycoord = new double[_PolygonPoints.Count];
			_PointCollection.dtToCoordinatenListe(pointcoll2D, out xcoord, out ycoord);
			spatDef = new SpatialFilterDefinition(pointcoll2D, new Vector3d(0, 0, 1), 0, 0, 0, true);
			SpatialFilter sFilter = new SpatialFilter();
			sFilter.Definition = spatDef;
			using (sFilter) {
				containedWithin = _ent.dtIsInside(_tr, _PolygonPoints, sFilter);
			}
			return containedWithin;
		}

		/// <summary>
		/// Both reflection lookups run in turn, and the second overwrites the first when a
		/// GeomExtents property exists. Any failure is swallowed, leaving a default Extents3d. Only
		/// the extents box is intersected, so any box overlap counts.
		/// </summary>
		internal static bool dtIsInside(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints, SpatialFilter _SpatialFilter) {
			bool intersects = false;

			Extents3d ext3d = new Extents3d();
			try {
				PropertyInfo propInfoEntSize = _ent.GetType().GetProperty("GeometricExtents");
				ext3d = (Extents3d)propInfoEntSize.GetValue(_ent, null);
			} catch { }
			try {
				PropertyInfo propInfoEntSize = _ent.GetType().GetProperty("GeomExtents");
				ext3d = (Extents3d)propInfoEntSize.GetValue(_ent, null);
			} catch { }
			intersects = _SpatialFilter.ClipVolumeIntersectsExtents(ext3d);
			return intersects;
		}

		/// <summary>
		/// Fills two new lists. Depending on the entity type, each list receives cut pieces or
		/// clones, with the original erased, or else the original itself.
		/// </summary>
		internal static void dtSplitInsideOutSide(this Entity _ent, Transaction _tr, 
			Point3dCollection _PolygonPoints, 
			out List<Entity> _EntitiesInnen, out List<Entity> _EntitiesAussen) {

			_EntitiesInnen = new List<Entity>();
			_EntitiesAussen = new List<Entity>();

			// Supplies one zero bulge per vertex, so the boundary polyline has only straight
			// segments.
			DoubleCollection level = new DoubleCollection();
			foreach (Point3d pts3D in _PolygonPoints) {
				level.Add(0);
			}
			Polyline2d boundingPoly = new Polyline2d(Poly2dType.SimplePoly, _PolygonPoints, 0, true, 0, 0, level);

			Point2dCollection pointcoll2D = _PointCollection.dtToPoint2dCollection(_PolygonPoints);
			double[] xcoord = new double[_PolygonPoints.Count];
			double[] ycoord = new double[_PolygonPoints.Count];
			_PointCollection.dtToCoordinatenListe(pointcoll2D, out xcoord, out ycoord);
			SpatialFilterDefinition spatDef = new SpatialFilterDefinition(pointcoll2D, new Vector3d(0, 0, 1), 0, 0, 0, true);
			SpatialFilter sFilter = new SpatialFilter();
			sFilter.Definition = spatDef;

			Extents3d ext3d = new Extents3d();
			// Unlike the overload above, GeomExtents is only tried when reading GeometricExtents
			// throws.
			try {
				PropertyInfo propInfoEntSize = _ent.GetType().GetProperty("GeometricExtents");
				ext3d = (Extents3d)propInfoEntSize.GetValue(_ent, null);
			} catch {
				try {
					PropertyInfo propInfoEntSize = _ent.GetType().GetProperty("GeomExtents");
					ext3d = (Extents3d)propInfoEntSize.GetValue(_ent, null);
				} catch {}
			}
			
			Point3d pkt3d1 = ext3d.MinPoint;
			Point3d pkt3d2 = ext3d.MaxPoint;
			Point3d pkt3d1a = new Point3d(pkt3d2.X, pkt3d1.Y, 0.0);
			Point3d pkt3d1b = new Point3d(pkt3d1.X, pkt3d2.Y, 0.0);

			bool intersects;
			intersects = sFilter.ClipVolumeIntersectsExtents(ext3d);

			if (intersects == true) {
				if (_ent.GetType().IsSubclassOf(typeof(Curve))) {
					try {
						Curve cE = ((Curve)_ent.Clone());
						DBObjectCollection colOfCurves = cE.dtSplitAt(_tr, boundingPoly);
						foreach (Entity ent in colOfCurves) {
							Curve curve = (Curve)ent;
							// Each split piece is classified by its mid-parameter point: a piece
							// spanning parameters 2 to 6 is tested at 4. Pieces whose mid
							// parameter is not above 0 go into neither list. A piece whose point
							// cannot be evaluated counts as outside.
							double parameterInBetween = (curve.EndParam + curve.StartParam) / 2;
							if (parameterInBetween > 0) {
								try {
									Point3d pktZuET = curve.GetPointAtParameter(parameterInBetween);
									if (_Point.dtIsInside(pktZuET, _PolygonPoints)) {
										_EntitiesInnen.Add(ent);
									} else {
										_EntitiesAussen.Add(ent);
									}
								} catch { _EntitiesAussen.Add(ent); }
							}
						}
						// Only an original that has an owner is erased. A failure anywhere in this
						// branch adds the original to the outside list.
						if (_ent.OwnerId != ObjectId.Null) {
							_ent.Erase(true);
							_ent.Close();
						}
					} catch { _EntitiesAussen.Add(_ent); }
				} else {
					if (_ent.GetType() == typeof(DBText)) {
						OrderTextInnenAußen((DBText)_ent, _PolygonPoints, ref _EntitiesInnen, ref _EntitiesAussen);
					} else {
						if (_ent.GetType() == typeof(Hatch)) {
							// The polygon becomes a temporary polyline in the current space; it is
							// converted to the cutting region and then erased.
							BlockTableRecord btr = _ent.Database.dtGetCurrentSpace(_tr);

							//Schnittgeometrien in Hatchgeometrie setzen
							Polyline2d polyLine = _PolygonPoints.dtCreatePolyline2dBy();
							btr.dtAppendEntity(_tr, polyLine);
							Region regCutting = polyLine.dtConvertToRegion();
							polyLine.Erase(true);
							polyLine.Close();

							//Eck- und zielFL
							Hatch hacZiel = (Hatch)_ent;
							Hatch hacAussen = (Hatch)_ent.Clone();
							btr.dtAppendEntity(_tr, hacAussen);
							DBObjectCollection dboColl = new DBObjectCollection();
							// The counts are recorded so that the catch block can remove whatever
							// this branch added before failing.
							int countInnen = _EntitiesInnen.Count;
							int countAussen = _EntitiesAussen.Count;
							try {
								//Rgn
								Region rgnHatchAußen = hacAussen.dtConvertToRegion();
								// The cutting region intersected with the hatch region gives an
								// outline. That outline is appended as extra outermost loops to
								// the clone, which keeps its own loops, and a clone of the result
								// goes to the outside list.
								Region rgnHatchInnen = (Region)regCutting.Clone();
								rgnHatchInnen.BooleanOperation(BooleanOperationType.BoolIntersect, rgnHatchAußen);

								dboColl = rgnHatchInnen.dtConvertToPolylines();
								foreach (DBObject entPoly in dboColl) {
									ObjectIdCollection osaoid = new ObjectIdCollection();
									btr.dtAppendEntity(_tr, (Entity)entPoly);
									osaoid.Add(entPoly.ObjectId);
									hacAussen.AppendLoop(HatchLoopTypes.Outermost, osaoid);
								}
								hacAussen.Associative = false;
								hacAussen.EvaluateHatch(true);
								_EntitiesAussen.Add((Hatch)hacAussen.Clone());
								hacAussen.Erase(true);
								hacAussen.Close();

								btr.dtAppendEntity(_tr, rgnHatchAußen);

								//Hatchcontent
								Region rgnOriginal = hacZiel.dtConvertToRegion();
								regCutting.BooleanOperation(BooleanOperationType.BoolIntersect, rgnOriginal);

								hacZiel.dtGetBoundaryAsPolylines();
								// A clone stripped of all loops, removed from the last index down,
								// takes the cut region's outlines as its only loops to form the
								// inside hatch.
								Hatch hacInnen = (Hatch)hacZiel.Clone();
								while (hacInnen.NumberOfLoops > 0) {
									hacInnen.RemoveLoopAt(hacInnen.NumberOfLoops - 1);
								}
								btr.dtAppendEntity(_tr, hacInnen);

								DBObjectCollection dboCollInnen = regCutting.dtConvertToPolylines();
								foreach (DBObject entPoly in dboCollInnen) {
									ObjectIdCollection osaoid = new ObjectIdCollection();
									btr.dtAppendEntity(_tr, (Entity)entPoly);
									osaoid.Add(entPoly.ObjectId);
									hacInnen.AppendLoop(HatchLoopTypes.Outermost, osaoid);
								}
								hacInnen.EvaluateHatch(true);
								_EntitiesInnen.Add((Hatch)hacInnen.Clone());
								hacInnen.Erase(true);
								hacInnen.Close();

								foreach (DBObject dbo in dboCollInnen) {
									dbo.Erase(true);
									dbo.Close();
								}
								rgnHatchAußen.Erase(true);
								rgnHatchAußen.Close();
							} catch {
								if (!hacAussen.IsErased) {
									hacAussen.Erase(true);
									hacAussen.Close();
								}
								_EntitiesInnen.RemoveRange(countInnen, _EntitiesInnen.Count - countInnen);
								_EntitiesAussen.RemoveRange(countAussen, _EntitiesAussen.Count - countAussen);
								_EntitiesAussen.Add((Hatch)hacZiel.Clone());
							} finally {
								foreach (DBObject dbo in dboColl) {
									dbo.Erase(true);
									dbo.Close();
								}
							}

							hacZiel.Erase(true);
							hacZiel.Close();
							btr.Close();
						} else {
							// Other entities are not cut: the whole entity goes to one list by the
							// midpoint of its extents diagonal. For example, extents
							// (0,0,0)-(10,4,0) test the point (5,2,0).
							Extents3d ext3dE = _ent.GeometricExtents;
							Point3d p1E = ext3dE.MinPoint;
							Point3d p2E = ext3dE.MaxPoint;
							Line lE = new Line(p1E, p2E);
							Point3d pktZuET = p1E.Add(p1E.GetVectorTo(p2E).MultiplyBy(0.5));
							DBPoint dbPktET = new DBPoint(pktZuET);
							Extents3d ext3dPkt = new Extents3d(pktZuET, pktZuET);

							if (_Point.dtIsInside(pktZuET, _PolygonPoints)) {
								_EntitiesInnen.Add(_ent);
								return;
							}
							_EntitiesAussen.Add(_ent);
							return;
						}
					}
				}
			} else {
				// Text is still sorted by its own point test; any other entity whose extents miss
				// the polygon is outside.
				if (_ent.GetType() == typeof(DBText)) {
					if (_ent.GetType() == typeof(DBText)) {
						OrderTextInnenAußen((DBText)_ent, _PolygonPoints, ref _EntitiesInnen, ref _EntitiesAussen);
					}
				} else {
					_EntitiesAussen.Add(_ent);
				}
			}
		}
		
		/// <summary>
		/// Tests the midpoint of the text's extents diagonal, taken at a temporary Line's mid
		/// parameter. If that throws, the text is added to neither list.
		/// </summary>
		private static void OrderTextInnenAußen(DBText _text, Point3dCollection _PointCollection, ref List<Entity> _EntitiesInnen, ref List<Entity> _EntitiesAussen) {
			try {
				Extents3d ext3d = _text.GeometricExtents;
				Line l = new Line(ext3d.MinPoint, ext3d.MaxPoint);
				Curve c = l;
				double dParam = (c.StartParam + c.EndParam) / 2;
				Point3d p3dAnchordPoint = l.GetPointAtParameter(dParam);
				l.Dispose();
				bool isInside = p3dAnchordPoint.dtIsInside(_PointCollection);
				if (isInside) {
					_EntitiesInnen.Add(_text);
				} else {
					_EntitiesAussen.Add(_text);
				}
			} catch { }
		}

		internal static string dtGetDxfName(this Entity _ent) {
			return _ent.GetRXClass().DxfName;
		}

		/// <summary>
		/// Returns an empty string for types that are not Entity subclasses or whose class lookup
		/// throws.
		/// </summary>
		internal static string dtGetDxfName(this Type _entType) {
			string dxfName = "";
			try {
				if (_entType.IsSubclassOf(typeof(Entity))) {
					Autodesk.AutoCAD.Runtime.RXClass rxc = Autodesk.AutoCAD.Runtime.RXObject.GetClass(_entType);
					dxfName = rxc.DxfName;
				}
			} catch { }
			return dxfName;
		}

		/// <summary>
		/// Groups the XData by each 1001 application name. For [1001 "A", 1000 "x", 1001 "B", 1040
		/// 2.5] it returns {A: [x], B: [2.5]}. A group is stored when the next name starts, and the
		/// last group after the loop. An entity without XData gives an empty dictionary.
		/// </summary>
		internal static Dictionary<string, List<TypedValue>> dtGetEEDs(this Entity _ent) {
			Dictionary<string, List<TypedValue>> dicRetEED = new Dictionary<string,List<TypedValue>>();

			if (_ent.XData != null) {
				TypedValue[]tpvEEDs = _ent.XData.AsArray();
				List<TypedValue> lstTmp = new List<TypedValue>();
				string strKey = "";
				foreach (TypedValue tpv in tpvEEDs) {
					if (tpv.TypeCode == 1001) {
						if (strKey != "") {
							dicRetEED.Add(strKey, lstTmp);
						}
						strKey = (string)tpv.Value;
						lstTmp = new List<TypedValue>();
					} else {
						lstTmp.Add(tpv);
					}
				}
				dicRetEED.Add(strKey, lstTmp);
			}
			return dicRetEED;
		}

		/// <summary>
		/// Rebuilds the whole buffer from the dictionary, each key as a 1001 entry followed by its
		/// values. A false result means the assignment threw, for example because an application
		/// name is not registered in the drawing.
		/// </summary>
		internal static bool dtSetEEDs(this Entity _ent, Dictionary<string, List<TypedValue>> _newVals) {
			bool ret = true;
			ResultBuffer rbNew = new ResultBuffer();
			foreach (KeyValuePair<string, List<TypedValue>> _newVal in _newVals) {
				rbNew.Add(new TypedValue(1001, _newVal.Key));
				foreach (TypedValue tpv in _newVal.Value) {
					rbNew.Add(tpv);
				}
			}
			try {
				_ent.XData = rbNew;
			} catch {
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Assigns a buffer holding only the application name, which AutoCAD treats as removing
		/// that application's XData.
		/// </summary>
		internal static bool dtEraseEEDs(this Entity _ent, string _key) {
			bool ret = true;
			ResultBuffer rbNew = new ResultBuffer();
			rbNew.Add(new TypedValue(1001, _key));
			try {
				_ent.XData = rbNew;
			} catch {
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Returns the owning record's layout name, or an empty string when the record has no
		/// layout.
		/// </summary>
		internal static string dtGetOwnerLayoutName(this Entity _ent, Transaction _tr) {
			string retName = "";
			ObjectId bTR = _ent.OwnerId;
			BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(bTR, OpenMode.ForRead);
			if (btr.LayoutId != ObjectId.Null) {
				Layout lt = (Layout)_tr.GetObject(btr.LayoutId, OpenMode.ForRead);
				retName = lt.LayoutName;
				lt.Close();
			}
			btr.Close();
			return retName;
		}
	}
}
