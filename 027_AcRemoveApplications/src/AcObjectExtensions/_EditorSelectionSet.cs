/*
 * Builds entity selections for the AutoCAD Editor, either by user pick or over the whole drawing,
 * filtered by DXF type names that are derived from .NET types through _Entity.dtGetDxfName. The
 * filtered overloads funnel into one string-based method that uses an empty name to mean no
 * filter. Polygon and fence selections first pass their points through
 * _PointCollection.dtRemoveDoops. The remaining helpers turn a selection result into an
 * ObjectIdCollection and read, clear or replace the editor's implied (pickfirst) selection.
 */
namespace AcObjectExtensions
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Extensionklasse für Autodesk.AutoCAD.EditorInput.Editor
    /// </summary>
    internal static class _EditorSelectionSet
    {
        internal static PromptSelectionResult dtSelectInserts(this Editor _ed, string _Message, bool _SelectByUser)
        {
            // "INSERT" is the DXF name used in the filter to select block references.
            return dtSelectObjects(_ed, "INSERT", _Message, _SelectByUser);
        }
        /// <summary>
        /// The loop builds a list with a leading comma, so for names A and B it builds ",A,B", and
        /// Substring(1) makes it "A,B"; an empty type list stays "" and gives an unfiltered
        /// selection.
        /// </summary>
        internal static PromptSelectionResult dtSelectObjects(this Editor _ed, List<Type> _TypeofObjects, string _Message, bool _SelectByUser)
        {
            string DXFName = "";
            foreach (Type t in _TypeofObjects)
            {
                DXFName = DXFName + "," + _Entity.dtGetDxfName(t);
            }
            if (DXFName != "")
                DXFName = DXFName.Substring(1);
            return dtSelectObjects(_ed, DXFName, _Message, _SelectByUser);
        }
        internal static PromptSelectionResult dtSelectObjects(this Editor _ed, Type _TypeofObjects, string _Message, bool _SelectByUser)
        {
            string DXFName = _Entity.dtGetDxfName(_TypeofObjects);
            return dtSelectObjects(_ed, DXFName, _Message, _SelectByUser);
        }
        internal static PromptSelectionResult dtSelectObjects(this Editor _ed, string _dxfName, string _Message, bool _SelectByUser)
        {
            // A DxfCode.Start value with comma-separated names matches any one of them.
            SelectionFilter PromptFilter = new SelectionFilter(
                new TypedValue[] {
                    new TypedValue((int)DxfCode.Start,
                    _dxfName)
                });
            PromptSelectionResult pss = null;
            // The message is written before selecting, since GetSelection and SelectAll take no
            // prompt text here.
            _ed.WriteMessage(_Message);
            // True prompts the user to pick; false selects every matching entity in the drawing
            // without interaction.
            if (_SelectByUser)
            {
                if (_dxfName != "")
                {
                    pss = _ed.GetSelection(PromptFilter);
                }
                else
                {
                    pss = _ed.GetSelection();
                }
            }
            else
            {
                if (_dxfName != "")
                {
                    pss = _ed.SelectAll(PromptFilter);
                }
                else
                {
                    pss = _ed.SelectAll();
                }
            }
            return pss;
        }
        /// <summary>
        /// Shorthand for a window selection without a filter.
        /// </summary>
        internal static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing)
        {
            return dtSelectWindow(_ed, _p1, _p2, _Crossing, null);
        }

        /// <summary>
        /// Returns null when the selection has no value (for example nothing inside the window) and
        /// an ID collection otherwise; the crossing flag also takes objects that only touch the
        /// window.
        /// </summary>
        internal static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing, SelectionFilter _sf)
        {
            if (_Crossing)
            {
                if (_sf == null)
                {
                    PromptSelectionResult pss = _ed.SelectCrossingWindow(_p1, _p2);
                    if (pss.Value != null)
                        return dtToObjectIdCollection(pss);
                    else
                        return null;
                }
                else
                {
                    PromptSelectionResult pss = _ed.SelectCrossingWindow(_p1, _p2, _sf);
                    if (pss.Value != null)
                        return dtToObjectIdCollection(pss);
                    else
                        return null;
                }
            }
            else
            {
                if (_sf == null)
                {
                    PromptSelectionResult pss = _ed.SelectWindow(_p1, _p2);
                    if (pss.Value != null)
                        return dtToObjectIdCollection(pss);
                    else
                        return null;
                }
                else
                {
                    PromptSelectionResult pss = _ed.SelectWindow(_p1, _p2, _sf);
                    if (pss.Value != null)
                        return dtToObjectIdCollection(pss);
                    else
                        return null;
                }
            }
        }

        internal static PromptSelectionResult dtSelectWindowPolygon(this Editor _ed, Point3dCollection _points, string _Message)
        {
            // The points are passed through dtRemoveDoops before they are used for the polygon.
            _points = _PointCollection.dtRemoveDoops(_points);
            _ed.WriteMessage(_Message);
            return _ed.SelectWindowPolygon(_points);
        }

        internal static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message)
        {
            _points = _PointCollection.dtRemoveDoops(_points);
            _ed.WriteMessage(_Message);
            return _ed.SelectCrossingPolygon(_points);
        }
        /// <summary>
        /// Same as the polygon crossing selection above, but limited to entities whose DXF name
        /// matches _dxfName.
        /// </summary>
        internal static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName)
        {
            _points = _PointCollection.dtRemoveDoops(_points);

            SelectionFilter PromptFilter = new SelectionFilter(
                new TypedValue[] {
                    new TypedValue((int)DxfCode.Start,
                    _dxfName)
                });
            _ed.WriteMessage(_Message);
            return _ed.SelectCrossingPolygon(_points, PromptFilter);
        }
        /// <summary>
        /// Fence selection takes entities crossed by the open polyline through the points, limited
        /// by _dxfName.
        /// </summary>
        internal static PromptSelectionResult dtSelectFence(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName)
        {
            _points = _PointCollection.dtRemoveDoops(_points);

            SelectionFilter PromptFilter = new SelectionFilter(
                new TypedValue[] {
                    new TypedValue((int)DxfCode.Start,
                    _dxfName)
                });
            _ed.WriteMessage(_Message);
            return _ed.SelectFence(_points, PromptFilter);
        }

        /// <summary>
        /// Never returns null: a result without a value, or with zero items, gives an empty
        /// collection.
        /// </summary>
        internal static ObjectIdCollection dtToObjectIdCollection(this PromptSelectionResult _psr)
        {
            ObjectIdCollection objIds = new ObjectIdCollection();
            SelectionSet ss = _psr.Value;
            if (ss != null)
            {
                if (ss.Count > 0)
                {
                    for (int i = 0; i < ss.Count; i++)
                    {
                        ObjectId id = ss[i].ObjectId;
                        objIds.Add(id);
                    }
                }
            }
            return objIds;
        }
        /// <summary>
        /// Passing an empty array to SetImpliedSelection clears the pickfirst selection.
        /// </summary>
        internal static void dtDeselectObjects(this Editor _ed)
        {
            ObjectId[] ids = new ObjectId[0];
            _ed.SetImpliedSelection(ids);
        }
        /// <summary>
        /// Removes only the given IDs from the current pickfirst selection and keeps the rest; IDs
        /// that were not selected are ignored.
        /// </summary>
        internal static void dtDeselectObjects(this Editor _ed, ObjectIdCollection _oids)
        {
            PromptSelectionResult pss = _ed.SelectImplied();
            ObjectIdCollection oids = dtToObjectIdCollection(pss);

            // The selection is cleared first; if nothing remains, this same empty array is passed
            // again at the end.
            ObjectId[] ids = new ObjectId[0];
            _ed.SetImpliedSelection(ids);
            foreach (ObjectId id in _oids)
            {
                if (oids.Contains(id)) oids.Remove(id);
            }
            if (oids.Count > 0)
            {
                ids = new ObjectId[oids.Count];
                oids.CopyTo(ids, 0);
            }
            _ed.SetImpliedSelection(ids);
        }
        /// <summary>
        /// A null or empty collection returns early and leaves the current selection untouched;
        /// otherwise the given IDs replace it.
        /// </summary>
        internal static void dtSelectObjects(this Editor _ed, ObjectIdCollection _oids)
        {
            if (_oids == null || _oids.Count == 0)
                return;
            ObjectId[] ids = new ObjectId[_oids.Count];
            _oids.CopyTo(ids, 0);
            _ed.SetImpliedSelection(ids);
        }
    }
}
