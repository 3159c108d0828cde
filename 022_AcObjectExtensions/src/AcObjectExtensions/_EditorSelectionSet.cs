using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
    {
    /// <summary>
    /// Extension helpers on the AutoCAD Editor that build type filters, run window, polygon and
    /// fence selections, and move between selection results and ObjectIdCollections.
    /// </summary>
    public static class _EditorSelectionSet
        {
        /// <summary>
        /// Selektiert Inserts
        /// </summary>
        /// <param name="_ed">Editor Instanz</param>
        /// <param name="_Message">Meldung die bei Auswahl angezeigt werden soll</param>
        /// <param name="_SelectByUser">bei true wird dem User ein Abfenster angezeigt unten denen er die Werte auswählen kann, bei false werden die Werte selbst gefunden</param>
        /// <returns>Gibt das Ergebnis der Auswahl zurück die weiterverarbeitet werden kann</returns>
        public static PromptSelectionResult dtSelectInserts(this Editor _ed, string _Message, bool _SelectByUser)
            {
            // Forwards to the DXF-name overload with "INSERT", which is the DXF name of block
            // references.
            return _ed.dtSelectObjects("INSERT", _Message, _SelectByUser);
            }
        /// <summary>
        /// Selektiert eine bestimmte Type
        /// </summary>
        /// <param name="_ed">Editor Instanz</param>
        /// <param name="_TypeofObjects">Gesuchter Typ</param>
        /// <param name="_Message">Meldung die bei Auswahl angezeigt werden soll</param>
        /// <param name="_SelectByUser">bei true wird dem User ein Abfenster angezeigt unten denen er die Werte auswählen kann, bei false werden die Werte selbst gefunden</param>
        /// <returns>Gibt das Ergebnis der Auswahl zurück die weiterverarbeitet werden kann</returns>
        public static PromptSelectionResult dtSelectObjects(this Editor _ed, List<Type> _TypeofObjects, string _Message, bool _SelectByUser)
            {
            // The names are joined into one comma-separated string, which a DXF group 0 filter
            // accepts as a list of alternatives, e.g. Line and Circle give "LINE,CIRCLE".
            string _dxfNames = "";
            foreach (Type _type in _TypeofObjects)
                {
                _dxfNames += "," + _Entity.dtGetDxfName(_type);
                }
            // Each name was added with a leading comma, so the first character is removed; an
            // empty list leaves "", which the next overload treats as no type filter.
            if (_dxfNames != "")
                {
                _dxfNames = _dxfNames.Substring(1);
                }
            return dtSelectObjects(_ed, _dxfNames, _Message, _SelectByUser);
            }
        /// <summary>
        /// Selektiert eine bestimmte Type
        /// </summary>
        /// <param name="_ed">Editor Instanz</param>
        /// <param name="_TypeofObjects">Gesuchter Typ</param>
        /// <param name="_Message">Meldung die bei Auswahl angezeigt werden soll</param>
        /// <param name="_SelectByUser">bei true wird dem User ein Abfenster angezeigt unten denen er die Werte auswählen kann, bei false werden die Werte selbst gefunden</param>
        /// <returns>Gibt das Ergebnis der Auswahl zurück die weiterverarbeitet werden kann</returns>
        public static PromptSelectionResult dtSelectObjects(this Editor _ed, Type _TypeofObjects, string _Message, bool _SelectByUser)
            {
            // Types that are not Entity subclasses give "" here, so the selection then runs
            // without a type filter.
            string _dxfName = _Entity.dtGetDxfName(_TypeofObjects);
            return dtSelectObjects(_ed, _dxfName, _Message, _SelectByUser);
            }
        /// <summary>
        /// Selektiert eine bestimmte Type
        /// </summary>
        /// <param name="_ed">Editor Instanz</param>
        /// <param name="_dxfName">"" für alle Typen</param>
        /// <param name="_Message">Meldung die bei Auswahl angezeigt werden soll</param>
        /// <param name="_SelectByUser">bei true wird dem User ein Abfenster angezeigt unten denen er die Werte auswählen kann, bei false werden die Werte selbst gefunden</param>
        /// <returns>Gibt das Ergebnis der Auswahl zurück die weiterverarbeitet werden kann</returns>
        public static PromptSelectionResult dtSelectObjects(this Editor _ed, string _dxfName, string _Message, bool _SelectByUser)
            {
            // Group code 0 filters on the DXF object type; this filter is only used when a name
            // was given.
            SelectionFilter _selfilterValue = new SelectionFilter(new TypedValue[] { new TypedValue(0, _dxfName) });
            PromptSelectionResult _psr = null;
            _ed.WriteMessage(_Message);
            if (_SelectByUser == true)
                {
                // With a name the user picks from matching objects only; with "" any object may be
                // picked.
                _psr = (_dxfName != "") ? _ed.GetSelection(_selfilterValue) : _ed.GetSelection();
                }
            else
                {
                // SelectAll searches the whole drawing without any user interaction.
                _psr = (_dxfName != "") ? _ed.SelectAll(_selfilterValue) : _ed.SelectAll();
                }
            // The status is not checked, so callers must test it or the Value before use.
            return _psr;
            }
        /// <summary>
        /// Forwards with no filter, so every object type in the window is returned.
        /// </summary>
        public static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing)
            {
            return dtSelectWindow(_ed, _p1, _p2, _Crossing, null);
            }
        public static ObjectIdCollection dtSelectWindow(this Editor _ed, Point3d _p1, Point3d _p2, bool _Crossing, SelectionFilter _sf)
            {
            // A crossing window also picks objects that only touch the window border, while a
            // plain window needs them to lie fully inside.
            if (_Crossing == true)
                {
                if (_sf == null)
                    {
                    PromptSelectionResult _psrCrossingWindow = _ed.SelectCrossingWindow(_p1, _p2);
                    if (_psrCrossingWindow.Value != null)
                        {
                        return _psrCrossingWindow.dtToObjectIdCollection();
                        }
                    }
                else
                    {
                    PromptSelectionResult _psrCrossingWindowFilter = _ed.SelectCrossingWindow(_p1, _p2, _sf);
                    if (_psrCrossingWindowFilter.Value != null)
                        {
                        return _psrCrossingWindowFilter.dtToObjectIdCollection();
                        }
                    }
                // Null, not an empty collection, is returned when nothing is found, so callers
                // must check for null.
                return null;
                }
            if (_sf == null)
                {
                PromptSelectionResult _psrWindow = _ed.SelectWindow(_p1, _p2);
                if (_psrWindow.Value != null)
                    {
                    return _psrWindow.dtToObjectIdCollection();
                    }
                }
            else
                {
                PromptSelectionResult _psrWindowFilter = _ed.SelectWindow(_p1, _p2, _sf);
                if (_psrWindowFilter.Value != null)
                    {
                    return _psrWindowFilter.dtToObjectIdCollection();
                    }
                }
            // Also null when the plain window finds nothing.
            return null;
            }
        /// <summary>
        ///Selects a collection of points that are within a crossing (lasso) selection polygon.
        /// </summary>
        /// <param name="_ed">Editor Instanz</param>
        /// <param name="_points">Das Auswahlpolygon</param>
        /// <param name="_Message">Mitteilung an Bediener</param>
        /// <returns>Das Promselectionresult (ggf Objectids herausholen)</returns>
        public static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message)
            {
            // Duplicate points are removed before the call, since repeated vertices can make the
            // polygon selection fail.
            _points = _PointCollection.dtRemoveDoops(_points);
            _ed.WriteMessage(_Message);
            return _ed.SelectCrossingPolygon(_points);
            }
        /// <summary>
        /// Selects a collection of points that are within a crossing (lasso) selection polygon.
        /// </summary>
        /// <param name="_ed">Editor Instanz</param>
        /// <param name="_points">Das Auswahlpolygon</param>
        /// <param name="_Message">Mitteilung an Bediener</param>
        /// <param name="_dxfName">Gesuchtes Objekttype (Z.B. Insert)</param>
        /// <returns>Das Promselectionresult (ggf Objectids herausholen)</returns>
        public static PromptSelectionResult dtSelectCrossingPolygon(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName)
            {
            // As in the overload above, duplicates are removed before building the filter.
            _points = _PointCollection.dtRemoveDoops(_points);
            // Group code 0 restricts the result to the given DXF type, e.g. "INSERT".
            SelectionFilter _selFilter = new SelectionFilter(new TypedValue[] { new TypedValue(0, _dxfName) });
            _ed.WriteMessage(_Message);
            return _ed.SelectCrossingPolygon(_points, _selFilter);
            }
        /// <summary>
        /// Selects a collection of points that cross a fence (a connected sequence of select points).
        /// </summary>
        /// <param name="_ed">Editor Instanz</param>
        /// <param name="_points">Das Auswahlpolygon</param>
        /// <param name="_Message">Mitteilung an Bediener</param>
        /// <param name="_dxfName">Gesuchtes Objekttype (Z.B. Insert)</param>
        /// <returns>Das Promselectionresult (ggf Objectids herausholen)</returns>
        public static PromptSelectionResult dtSelectFence(this Editor _ed, Point3dCollection _points, string _Message, string _dxfName)
            {
            // A fence is an open line of points, so unlike a polygon it is not closed back to the
            // first point.
            _points = _PointCollection.dtRemoveDoops(_points);
            SelectionFilter _selFilter = new SelectionFilter(new TypedValue[] { new TypedValue(0, _dxfName) });
            _ed.WriteMessage(_Message);
            return _ed.SelectFence(_points, _selFilter);
            }
        /// <summary>
        /// Konvertiert das Ergebnis der Abfrage
        /// </summary>
        /// <param name="_psr">Promselectresult</param>
        /// <returns>ObjectIdCollection</returns>
        public static ObjectIdCollection dtToObjectIdCollection(this PromptSelectionResult _psr)
            {
            ObjectIdCollection _oids = new ObjectIdCollection();
            SelectionSet _selset = _psr.Value;
            // A failed or cancelled selection gives a null Value, and the method then returns an
            // empty collection, never null.
            if (_selset != null && _selset.Count > 0)
                {
                for (int i = 0; i < _selset.Count; i++)
                    {
                    ObjectId _id = _selset[i].ObjectId;
                    _oids.Add(_id);
                    }
                }
            return _oids;
            }
        /// <summary>
        /// Deselects all currently selected entities.
        /// </summary>
        public static void dtDeselectObjects(this Editor _ed)
            {
            // An empty implied selection clears the current pickfirst set.
            ObjectId[] _objekti = new ObjectId[0];
            _ed.SetImpliedSelection(_objekti);
            }
        /// <summary>
        /// Selektiert OIDC
        /// </summary>
        /// <param name="_oids">ObjektIDs</param>
        public static void dtSelectObjects(this Editor _ed, ObjectIdCollection _oids)
            {
            // Null or empty input returns without touching the current selection, so it is not
            // cleared.
            if (_oids == null || _oids.Count == 0)
                {
                return;
                }
            // SetImpliedSelection takes an array, so the collection is copied into one first.
            ObjectId[] _ids = new ObjectId[_oids.Count];
            _oids.CopyTo(_ids, 0);
            _ed.SetImpliedSelection(_ids);
            }
		}
    }
