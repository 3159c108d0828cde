/*
 * Wraps Editor selection calls as extension methods that prompt the user, select the whole
 * drawing, or select by window, polygon or fence, optionally restricted by entity DXF name. The
 * Type overloads turn types into DXF names through _Entity.dtGetDxfName and pass them to the
 * string overload, which builds a group-0 SelectionFilter. dtToObjectIdCollection converts results
 * to ids, and the window and deselect helpers use it. The last three methods rewrite the implied
 * (pickfirst) selection instead of prompting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;


namespace AcObjectExtensions {
	internal static class _EditorSelectionSet {

		/// <summary>
		/// Uses the fixed DXF name INSERT, so only block references pass the filter.
		/// </summary>
		internal static PromptSelectionResult dtSelectInserts(this Editor _ed, string _Message, bool _SelectByUser) {
			return dtSelectObjects(_ed, "INSERT", _Message, _SelectByUser);
		}

		/// <summary>
		/// Joins the DXF names with commas, which a group-0 filter treats as alternatives. For
		/// [Line, Circle] the loop builds ",LINE,CIRCLE" and Substring drops the leading comma. An
		/// empty list leaves the string empty, so the call runs unfiltered.
		/// </summary>
		internal static PromptSelectionResult dtSelectObjects(this Editor _ed, List<Type> _TypeofObjects, string _Message, bool _SelectByUser) {
			string strDXF = "";
			foreach (Type ent in _TypeofObjects) {
				strDXF += "," + _Entity.dtGetDxfName(ent);
			}
			if (strDXF != "") { strDXF = strDXF.Substring(1); }
			return dtSelectObjects(_ed, strDXF, _Message, _SelectByUser);
		}

		internal static PromptSelectionResult dtSelectObjects(this Editor _ed, Type _TypeofObjects, string _Message, bool _SelectByUser) {
			string strDXF = _Entity.dtGetDxfName(_TypeofObjects);
			return dtSelectObjects(_ed, strDXF, _Message, _SelectByUser);
		}

		/// <summary>
		/// The message is written whether or not the user is prompted. _SelectByUser chooses an
		/// interactive GetSelection over SelectAll. The filter is only applied when _dxfName is
		/// non-empty.
		/// </summary>
		internal static PromptSelectionResult dtSelectObjects(this Editor _ed, string _dxfName, string _Message, bool _SelectByUser) {
			SelectionFilter filter = new SelectionFilter(new TypedValue[] { new TypedValue(0, _dxfName) });
			PromptSelectionResult prSelResult = null;
			_ed.WriteMessage(_Message);
			if (_SelectByUser) {
				if (_dxfName != "") {
					prSelResult = _ed.GetSelection(filter);
				} else {
					prSelResult = _ed.GetSelection();
				}
			} else {
				if (_dxfName != "") {
					prSelResult = _ed.SelectAll(filter);
				} else {
					prSelResult = _ed.SelectAll();
				}
			}
			return prSelResult;
		}

		internal static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing) {
			return dtSelectWindow(_ed, _p1, _p2, _Crossing, null);
		}

		/// <summary>
		/// There are four branches: crossing or strict window, each with or without _sf. Every
		/// branch returns null when the result has no selection set, so callers must check for null
		/// rather than for an empty collection.
		/// </summary>
		internal static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing, SelectionFilter _sf) {
			if (_Crossing) {
				if (_sf == null) {
					PromptSelectionResult prSelResult = _ed.SelectCrossingWindow(_p1, _p2);
					if (prSelResult.Value != null) {
						return dtToObjectIdCollection(prSelResult);
					} else {
						return null;
					}
				} else {
					PromptSelectionResult prSelResult = _ed.SelectCrossingWindow(_p1, _p2, _sf);
					if (prSelResult.Value != null) {
						return dtToObjectIdCollection(prSelResult);
					} else {
						return null;						
					}
				}
			} else {
				if (_sf == null) {
					PromptSelectionResult prSelResult = _ed.SelectWindow(_p1, _p2);
					if (prSelResult.Value != null) {
						return dtToObjectIdCollection(prSelResult);
					} else {
						return null;						
					}
				} else {
					PromptSelectionResult prSelResult = _ed.SelectWindow(_p1, _p2, _sf);
					if (prSelResult.Value != null) {
						return dtToObjectIdCollection(prSelResult);
					} else {
						return null;						
					}
				}
			}
		}

		/// <summary>
		/// The points are replaced by the result of _PointCollection.dtRemoveDoops, and that
		/// collection defines the polygon sent to the editor.
		/// </summary>
		internal static PromptSelectionResult dtSelectWindowPolygon(this Editor _ed, Point3dCollection _points, string _Message) {			
			_points = _PointCollection.dtRemoveDoops(_points);
			_ed.WriteMessage(_Message);
			PromptSelectionResult prSelResult = _ed.SelectWindowPolygon(_points);
			return prSelResult;
		}

		internal static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message) {
			_points = _PointCollection.dtRemoveDoops(_points);
			_ed.WriteMessage(_Message);
			PromptSelectionResult prSelResult = _ed.SelectCrossingPolygon(_points);
			return prSelResult;
		}

		/// <summary>
		/// Unlike dtSelectObjects, this method always applies the group-0 filter, even when
		/// _dxfName is empty.
		/// </summary>
		internal static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName) {
			_points = _PointCollection.dtRemoveDoops(_points);
			SelectionFilter filter = new SelectionFilter(new TypedValue[] { new TypedValue(0, _dxfName) });
			_ed.WriteMessage(_Message);
			PromptSelectionResult prSelResult = _ed.SelectCrossingPolygon(_points, filter);
			return prSelResult;
		}

		internal static PromptSelectionResult dtSelectFence(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName) {
			_points = _PointCollection.dtRemoveDoops(_points);
			SelectionFilter filter = new SelectionFilter(new TypedValue[] { new TypedValue(0, _dxfName) });
			_ed.WriteMessage(_Message);
			PromptSelectionResult prSelResult = _ed.SelectFence(_points, filter);
			return prSelResult;
		}

		/// <summary>
		/// Never returns null. A missing or empty selection set gives an empty collection, so this
		/// can be called directly on a result whose Value is null.
		/// </summary>
		internal static ObjectIdCollection dtToObjectIdCollection(this PromptSelectionResult _psr) {
			ObjectIdCollection oids = new ObjectIdCollection();
			SelectionSet ss = _psr.Value;
			if (ss != null) {
				if (ss.Count > 0) {
					for (int i = 0; i < ss.Count; i++) {
						ObjectId oid = ss[i].ObjectId;
						oids.Add(oid);
					}
				}
			}
			return oids;
		}

		internal static void dtDeselectObjects(this Editor _ed) {
			ObjectId[] emptyOIDs = new ObjectId[] {};
			_ed.SetImpliedSelection(emptyOIDs);
		}

		/// <summary>
		/// Snapshots the implied selection, clears it, drops the listed ids and re-applies the
		/// rest. For {A,B,C} and _oids {B,D}, D is ignored and {A,C} is reselected. If nothing
		/// remains, emptyOIDs is still the empty array and the selection stays cleared.
		/// </summary>
		internal static void dtDeselectObjects(this Editor _ed, ObjectIdCollection _oids) {
			PromptSelectionResult psr = _ed.SelectImplied();
			ObjectIdCollection actualPre = psr.dtToObjectIdCollection();
			
			//Deselect all
			ObjectId[] emptyOIDs = new ObjectId[] {};
			_ed.SetImpliedSelection(emptyOIDs);

			foreach (ObjectId oid in _oids) {
				if (actualPre.Contains(oid)) {
					actualPre.Remove(oid);
				}
			}

			if (actualPre.Count > 0) {
				emptyOIDs = new ObjectId[actualPre.Count];
				actualPre.CopyTo(emptyOIDs, 0);
			}
			_ed.SetImpliedSelection(emptyOIDs);
		}

		/// <summary>
		/// A null or empty collection returns early and leaves the current selection untouched.
		/// </summary>
		internal static void dtSelectObjects(this Editor _ed, ObjectIdCollection _oids) {
			if (_oids == null || _oids.Count == 0) { return; }
			ObjectId[] oids = new ObjectId[_oids.Count];
			_oids.CopyTo(oids, 0);
			_ed.SetImpliedSelection(oids);
		}
	}
}
