namespace AcObjectExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.GraphicsInterface;
    using Teigha.Runtime;

    using Bricscad.Internal;
    using Bricscad.PlottingServices;
    using Bricscad.Windows;

    using Bricscad.ApplicationServices;
    using Bricscad.EditorInput;


    /// <summary>
    /// DevTools selection-set helpers. Internal extension methods on
    /// Bricscad.EditorInput.Editor.
    /// </summary>
    internal static class _EditorSelectionSet
    {
        /// <summary>
        /// Restricts the prompt or SelectAll to block references, which have the DXF name INSERT.
        /// </summary>
        internal static PromptSelectionResult dtSelectInserts(this Editor _ed, string _Message, bool _SelectByUser)
        {
            return dtSelectObjects(_ed, "INSERT", _Message, _SelectByUser);
        }
        /// <summary>
        /// Builds one comma-separated DXF filter from several types. For example, Line and Circle
        /// give "LINE,CIRCLE". An empty list gives "", which selects every object type.
        /// </summary>
        internal static PromptSelectionResult dtSelectObjects(this Editor _ed, List<Type> _TypeofObjects, string _Message, bool _SelectByUser)
        {
            string aDxfNames = "";
            foreach (Type aTypeofObject in _TypeofObjects)
            {
                // A type that is not an Entity subclass adds an empty name between the commas.
                aDxfNames += "," + aTypeofObject.dtGetDxfName();
            }
            // Drops the leading comma from the first append. The check keeps Substring from
            // running on an empty string.
            if (aDxfNames != "") { aDxfNames = aDxfNames.Substring(1); }
            return dtSelectObjects(_ed, aDxfNames, _Message, _SelectByUser);
        }
        internal static PromptSelectionResult dtSelectObjects(this Editor _ed, Type _TypeofObjects, string _Message, bool _SelectByUser)
        {
            string aDxfName = _TypeofObjects.dtGetDxfName();
            return dtSelectObjects(_ed, aDxfName, _Message, _SelectByUser);
        }
        /// <summary>
        /// Select by User or SelectAll
        /// </summary>
        /// <param name="_ed">The editor</param>
        /// <param name="_dxfName">when no dxfName is specified, all objects weare selected</param>
        /// <param name="_Message">A message for the command-line</param>
        /// <param name="_SelectByUser">user or selectall?</param>
        /// <returns></returns>
        internal static PromptSelectionResult dtSelectObjects(this Editor _ed, string _dxfName, string _Message, bool _SelectByUser)
        {
            SelectionFilter aSelectionFilter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, _dxfName) });
            PromptSelectionResult aSelResult = null;

            // The message is written before the prompt, so it appears ahead of the editor's own
            // selection prompt.
            _ed.WriteMessage(_Message);
            if (_SelectByUser)
            {
                aSelResult = (_dxfName != "") ? _ed.GetSelection(aSelectionFilter) : _ed.GetSelection();
            }
            else
            {
                aSelResult = (_dxfName != "") ? _ed.SelectAll(aSelectionFilter) : _ed.SelectAll();
            }
            return aSelResult;
        }
        internal static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing)
        {
            return dtSelectWindow(_ed, _p1, _p2, _Crossing, null);
        }
        /// <summary>
        /// Returns null when the editor produced no selection set. Otherwise it returns a
        /// collection, which may be empty. Callers must handle both cases.
        /// </summary>
        internal static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing, SelectionFilter _sf)
        {
            if (_Crossing)
            {
                if (_sf == null)
                {
                    var aPSR = _ed.SelectCrossingWindow(_p1, _p2);
                    if (aPSR.Value != null) { return aPSR.dtToObjectIdCollection(); }
                    else { return null; }
                }
                else
                {
                    var aPSR = _ed.SelectCrossingWindow(_p1, _p2, _sf);
                    if (aPSR.Value != null) { return aPSR.dtToObjectIdCollection(); }
                    else { return null; }
                }
            }
            else
            {
                if (_sf == null)
                {
                    var aPSR = _ed.SelectWindow(_p1, _p2);
                    if (aPSR.Value != null) { return aPSR.dtToObjectIdCollection(); }
                    else { return null; }

                }
                else
                {
                    var aPSR = _ed.SelectWindow(_p1, _p2, _sf);
                    if (aPSR.Value != null) { return aPSR.dtToObjectIdCollection(); }
                    else { return null; }

                }
            }
        }

        /// <summary>
        /// Select a objects inside or crossing a window-polygon. All objects types are considered!
        /// </summary>
        /// <param name="_ed">The editor</param>
        /// <param name="_points">the polygon</param>
        /// <param name="_Message">A message for the command-line</param>
        /// <returns></returns>
        internal static PromptSelectionResult dtSelectWindowPolygon(this Editor _ed, Point3dCollection _points, string _Message)
        {
            _points = _points.dtRemoveDoops();
            _ed.WriteMessage(_Message);
            return _ed.SelectWindowPolygon(_points);
        }
        /// <summary>
        /// Select a objects inside or crossing a crossing-polygon. All objects types are considered!
        /// </summary>
        /// <param name="_ed">The editor</param>
        /// <param name="_points">the polygon</param>
        /// <param name="_Message">A message for the command-line</param>
        /// <returns></returns>
        internal static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message)
        {
            _points = _points.dtRemoveDoops();
            _ed.WriteMessage(_Message);
            return _ed.SelectCrossingPolygon(_points);
        }
        /// <summary>
        /// Select a objects inside or crossing a crossing-polygon. Limited to the specified Type!
        /// </summary>
        /// <param name="_ed">The editor</param>
        /// <param name="_points">the polygon</param>
        /// <param name="_Message">A message for the command-line</param>
        /// <param name="_dxfName">the objecttype as dxfname</param>
        /// <returns></returns>
        internal static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName)
        {
            _points = _points.dtRemoveDoops();
            SelectionFilter aSelectionFilter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, _dxfName) });
            _ed.WriteMessage(_Message);
            return _ed.SelectCrossingPolygon(_points, aSelectionFilter);
        }
        /// <summary>
        /// Select a objects inside of a polyline-fence.  Limited to the specified Type!
        /// </summary>
        /// <param name="_ed">The editor</param>
        /// <param name="_points">the 2dpoints of the Polyline</param>
        /// <param name="_Message">A message for the command-line</param>
        /// <param name="_dxfName">the objecttype as dxfname</param>
        /// <returns></returns>
        internal static PromptSelectionResult dtSelectFence(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName)
        {
            _points = _points.dtRemoveDoops();
            SelectionFilter aSelectionFilter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, _dxfName) });
            _ed.WriteMessage(_Message);
            return _ed.SelectFence(_points, aSelectionFilter);
        }
        /// <summary>
        /// Never returns null. A missing or empty selection set yields an empty collection.
        /// </summary>
        internal static ObjectIdCollection dtToObjectIdCollection(this PromptSelectionResult _psr)
        {
            ObjectIdCollection aOIDs = new ObjectIdCollection();
            SelectionSet aSelSet = _psr.Value;

            if (aSelSet != null && aSelSet.Count > 0)
            {
                for (int i = 0; i < aSelSet.Count; i++)
                {
                    ObjectId aOID = aSelSet[i].ObjectId;
                    aOIDs.Add(aOID);
                }
            }
            return aOIDs;
        }
        /// <summary>
        /// Setting an empty array clears the implied (pickfirst) selection.
        /// </summary>
        internal static void dtDeselectObjects(this Editor _ed)
        {
            ObjectId[] _newIds = new ObjectId[0];
            _ed.SetImpliedSelection(_newIds);
        }
        /// <summary>
        /// Removes only the given ids from the current implied selection and keeps the rest
        /// selected. Ids that are not selected are ignored.
        /// </summary>
        internal static void dtDeselectObjects(this Editor _ed, ObjectIdCollection _oids)
        {
            // The current selection must be read before it is cleared on the next lines.
            var aImplPSR = _ed.SelectImplied();
            ObjectIdCollection aOIDs = aImplPSR.dtToObjectIdCollection();
            ObjectId[] _newIds = new ObjectId[0];
            _ed.SetImpliedSelection(_newIds);

            foreach (ObjectId _oid in _oids)
            {
                if (aOIDs.Contains(_oid)) { aOIDs.Remove(_oid); }
            }
            // When nothing remains, _newIds stays the empty array, so the final call leaves the
            // selection cleared.
            if (aOIDs.Count > 0)
            {
                _newIds = new ObjectId[aOIDs.Count];
                aOIDs.CopyTo(_newIds, 0);
            }
            _ed.SetImpliedSelection(_newIds);
        }
        /// <summary>
        /// A null or empty collection returns early and leaves the current implied selection
        /// unchanged. Otherwise the given ids replace it.
        /// </summary>
        internal static void dtSelectObjects(this Editor _ed, ObjectIdCollection _oids)
        {
            if (_oids == null || _oids.Count == 0) { return; }
            ObjectId[] _newIds = new ObjectId[_oids.Count];
            _oids.CopyTo(_newIds, 0);
            _ed.SetImpliedSelection(_newIds);

        }
    }
}
