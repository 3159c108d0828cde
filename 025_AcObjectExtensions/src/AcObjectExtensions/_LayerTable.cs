using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.LayerManager;

namespace AcObjectExtensions
{
    internal static class _LayerTable
    {
        #region LayerTable
        /// <summary>
        /// gibt die Record der angegebenen Layer zurück
        /// </summary>
        /// <param name="_lt">Layertable des vorhandenen Symboltables</param>
        /// <param name="_tr">aktive Transaktion</param>
        /// <param name="_Name">Name des Layer(table)</param>
        /// <returns>LayerTableRecord or null</returns>
        internal static LayerTableRecord dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, string _Name)
        {
            LayerTableRecord _ltr = null;
            try
            {
                // A missing name makes the indexer throw, and the empty catch turns that into a
                // null result. The record is opened for write, which needs a transaction that
                // allows changes.
                _ltr = (LayerTableRecord)_tr.GetObject(_lt[_Name], OpenMode.ForWrite);
            }
            catch { }
            return _ltr;
        }
        internal static ObjectId dtGetLayerTableRecordId(this LayerTable _lt, Transaction _tr, string _Name)
        {
            ObjectId _tloId = ObjectId.Null;
            try
            {
                // The indexer throws for an unknown name; the catch makes that return
                // ObjectId.Null instead.
                _tloId = _lt[_Name];
            }
            catch { }
            return _tloId;
        }
        /// <summary>
        /// gibt die ObjectID der layer zurück
        /// </summary>
        /// <param name="_lt">Symboltable</param>
        /// <param name="_tr">active transaction</param>
        /// <returns>Collection(Name, ObjectId)</returns>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr)
        {
            // The default includes both own and referenced layers.
            return _lt.dtGetLayerTableRecord(_tr, true, false);
        }
        /// <summary>
        /// gibt die ObjectID der layer zurück
        /// </summary>
        /// <param name="_lt">Symboltable</param>
        /// <param name="_tr">active transaction</param>
        /// <param name="_OhneXRefLayer">true nur eigene Layer ohne XRef</param>
        /// <returns>Collection({XRefName|}Name, ObjectId)</returns>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _OhneXRefLayer)
        {
            return _lt.dtGetLayerTableRecord(_tr, !_OhneXRefLayer, false);
        }
        /// <summary>
        /// gibt die ObjectID der layer zurück
        /// </summary>
        /// <param name="_lt">Symboltable</param>
        /// <param name="_tr">active transaction</param>
        /// <param name="_IncludeXRefLayers">true == XRef Layer werden im Collection aufgenommen</param>
        /// <param name="_OnlyXRefLayers">true == nur XRef Layer werden im Collection aufgenommen</param>
        /// <returns>Collection({XRefName|}Name, ObjectId)</returns>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            Dictionary<string, ObjectId> _CollOut = new Dictionary<string, ObjectId>();
            foreach (ObjectId loId in _lt)
            {
                LayerTableRecord ltr = (LayerTableRecord)_tr.GetObject(loId, OpenMode.ForRead);
                try
                {
                    // The "|" in a name marks a layer from a referenced drawing. The three cases
                    // are: all layers; only the drawing's own layers; only referenced layers.
                    // Passing false for include and true for only-XRef selects own layers, not
                    // XRef layers.
                    if ( (_IncludeXRefLayers && !_OnlyXRefLayers) || (!_IncludeXRefLayers && !ltr.Name.Contains("|")) || (_IncludeXRefLayers && _OnlyXRefLayers != false && ltr.Name.Contains("|")) )
                    {
                        // Add throws on a duplicate key, but names in one layer table are unique.
                        _CollOut.Add(ltr.Name, loId);
                    }
                }
                finally
                {
                    // Disposing the record inside the transaction closes it early; the ObjectId in
                    // the dictionary stays valid.
                    ltr.Dispose();
                }
            }
            return _CollOut;
        }
        #endregion

        #region LayerManager
        /// <summary>
        /// erstellt ein Layer Filter nach NAME="NameFiltern"
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_ParentName">Name des ParentFilter</param>
        /// <param name="_NameFilterString">[Name]="string" string</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, string _ParentName, string _NameFilterString)
        {
            LayerFilter lf = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (lf == null)
            {
                return false;
            }
            else
            {
                return _db.dtLayerFilterByNameAdd(_Name, lf, _NameFilterString);
            }
        }
        /// <summary>
        /// erstellt ein Layer Filter nach NAME="NameFiltern" OR NAME="NameFiltern" ...
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_ParentName">Name des ParentFilter</param>
        /// <param name="_NameFilterStrings">List<[Name]="string"> string's</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, string _ParentName, List<string> _NameFilterStrings)
        {
            LayerFilter lf = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (lf == null)
            {
                return false;
            }
            else
            {
                return _db.dtLayerFilterByNameAdd(_Name, lf, _NameFilterStrings);
            }
        }
        /// <summary>
        /// erstellt ein Layer Filter nach NAME="NameFiltern" OR NAME="NameFiltern" ...
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_ParentNames">List<"Parentname"> string's</param>
        /// <param name="_NameFilterStrings">List<[Name]="string"> string's</param>
        internal static void dtLayerFilterByNameAdd(this Database _db, string _Name, List<string> _ParentNames, List<string> _NameFilterStrings)
        {
            LayerFilterTree lfTree = _db.LayerFilters;
            LayerFilter lfPfilter = lfTree.Root;
            foreach (string item in _ParentNames)
            {
                // If a path element is missing, nothing is added.
                lfPfilter = dtLayerFilterSearch(lfPfilter, item, false);
                if (lfPfilter == null) return;
            }
            // Only an existing direct child blocks creation; a filter with the same name elsewhere
            // in the tree does not.
            LayerFilter lf = dtLayerFilterSearch(lfPfilter, _Name, false);
            if (lf == null)
            {
                // The filter is added directly to a node of lfTree, which is the same tree written
                // back on the next line.
                lfPfilter.dtLayerFilterByNameAdd(_Name, lfPfilter, _NameFilterStrings); 
            }
            _db.LayerFilters = lfTree;
        }
        /// <summary>
        /// erstellt ein Layer Filter nach NAME="NameFiltern"
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_Parent">ParentFilter</param>
        /// <param name="_NameFilterString">[Name]="string" string</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, LayerFilter _Parent, string _NameFilterString)
        {
            try
            {
                LayerFilterTree _lft = _db.LayerFilters;
                // Both lookups run against this fresh copy of the tree. The existing filter and
                // the passed parent must be found again here by name, because changes only persist
                // on the tree that is written back.
                LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _Name);
                // The parent is matched by name anywhere in the tree, so a parent whose name
                // occurs twice resolves to the first match found.
                LayerFilter _p = dtLayerFilterSearch(_lft.Root, _Parent);
                if (_lf == null)
                { // also noch nicht vorhanden
                    var _lfNeu = new LayerFilter();
                    _lfNeu.Name = _Name;
                    _lfNeu.FilterExpression = "NAME==\"" + _NameFilterString + "\"";
                    // If the parent name is not in this tree, _p is null, this line throws, and
                    // the catch turns that into false.
                    _p.NestedFilters.Add(_lfNeu);
                }
                else if (_lf.GetType() == typeof(LayerFilter))
                {
                    _lf.FilterExpression = "NAME==\"" + _NameFilterString + "\"";
                }
                else
                { // kein LayerFilter also was anderes
                    return false;
                }
                // Assigning the tree back is what stores the change; returning before this line
                // leaves the drawing's filters unchanged.
                _db.LayerFilters = _lft;
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// erstellt ein Layer Filter nach NAME="NameFiltern" OR NAME="NameFiltern" ...
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_Parent">ParentFilter</param>
        /// <param name="_NameFilterStrings">List<[Name]="string"> string's</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, LayerFilter _Parent, List<string> _NameFilterStrings)
        {
            try
            {
                LayerFilterTree _lft = _db.LayerFilters;
                LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _Name);
                LayerFilter _p = dtLayerFilterSearch(_lft.Root, _Parent);

                // Builds one NAME clause per entry joined by OR. For example, ["A*", "B"] gives
                // NAME=="A*" OR NAME=="B". An empty list gives an empty expression.
                string _FilterExpression = "";
                bool _first = true;
                foreach (var item in _NameFilterStrings)
                {
                    if (!_first) { _FilterExpression += " OR "; }
                    _FilterExpression += "NAME==\"" + item + "\"";
                    _first = false;
                }

                if (_lf == null)
                { // also noch nicht vorhanden
                    var _lfNeu = new LayerFilter();
                    _lfNeu.Name = _Name;
                    _lfNeu.FilterExpression = _FilterExpression;
                    _p.NestedFilters.Add(_lfNeu);
                }
                else if (_lf.GetType() == typeof(LayerFilter))
                {
                    _lf.FilterExpression = _FilterExpression;
                }
                else
                { // kein LayerFilter also was anderes
                    return false;
                }
                _db.LayerFilters = _lft;
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// erstellt ein Layer Filter nach NAME="NameFiltern" OR NAME="NameFiltern" ...
        /// </summary>
        /// <param name="_parentFilterFounded">übergeordneter LayerFilter</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_Parent">ParentFilter</param>
        /// <param name="_NameFilterStrings">List<[Name]="string"> string's</param>
        /// <returns>LayerFilter oder null</returns>
        internal static LayerFilter dtLayerFilterByNameAdd(this LayerFilter _parentFilterFounded, string _Name, LayerFilter _Parent, List<string> _NameFilterStrings)
        {
            try
            {
                // Only direct children of _parentFilterFounded are checked. _Parent is not read;
                // the new filter always goes under _parentFilterFounded.
                LayerFilter _lf = _parentFilterFounded.dtLayerFilterSearch(_Name, false);

                string _FilterExpression = "";
                bool _first = true;
                foreach (var item in _NameFilterStrings)
                {
                    if (!_first) { _FilterExpression += " OR "; }
                    _FilterExpression += "NAME==\"" + item + "\"";
                    _first = false;
                }

                if (_lf == null)
                { // also noch nicht vorhanden
                    var _lfNeu = new LayerFilter();
                    _lfNeu.Name = _Name;
                    _lfNeu.FilterExpression = _FilterExpression;
                    _parentFilterFounded.NestedFilters.Add(_lfNeu);
                    // Returns the filter that was created or updated, so callers can nest further
                    // filters under it. Null means a non-LayerFilter already has that name, or an
                    // exception occurred.
                    return _lfNeu;
                }
                else if (_lf.GetType() == typeof(LayerFilter))
                {
                    _lf.FilterExpression = _FilterExpression;
                    return _lf;
                }
                else
                { // kein LayerFilter also was anderes
                    return null;
                }
            }
            catch { return null; }
        }
        /// <summary>
        /// löscht ein LayerFilter und alle untergeordnetenen LayerFilter
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filters</param>
        internal static void dtLayerFilterByNameDelete(this Database _db, string _Name)
        {
            dtLayerFilterByNameDelete(_db, _Name, true);
        }
        /// <summary>
        /// löscht ein LayerFilter und alle untergeordnetenen LayerFilter
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filters</param>
        /// <param name="_DeleteIfHasNestedFilters">true == auch filter löschen die ein nested filter haben }false lösche nur filter ohne nested filter</param>
        internal static void dtLayerFilterByNameDelete(this Database _db, string _Name, bool _DeleteIfHasNestedFilters)
        {
            // The whole tree is written back even when nothing matched, which leaves the filters
            // as they were.
            LayerFilterTree _lft = _db.LayerFilters;
            LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _Name);
            if (_lf != null)
            {
                // With false, only a filter that has no nested filters is removed; otherwise
                // nothing is removed.
                _lf.dtLayerFilterDelete(_DeleteIfHasNestedFilters);
            }
            _db.LayerFilters = _lft;
        }
        /// <summary>
        /// ReName Layerfilter
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_NameVon">alter name</param>
        /// <param name="_NameNach">neuer name</param>
        internal static void dtLayerFilterReName(this Database _db, string _NameVon, string _NameNach)
        {
            LayerFilterTree _lft = _db.LayerFilters;
            LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _NameVon);
            if (_lf != null)
            {
                // The rename is not checked against existing names, so two filters can end up with
                // the same name. Later searches then return only the first one found.
                _lf.Name = _NameNach;
            }
            _db.LayerFilters = _lft;
        }
        /// <summary>
        /// Löschen LayerFilter
        /// </summary>
        /// <param name="_lf">Layerfilter</param>
        /// <param name="_DeleteIfHasNestedFilters">true == auch filter löschen die ein nested filter haben }false lösche nur filter ohne nested filter</param>
        internal static void dtLayerFilterDelete(this LayerFilter _lf, bool _DeleteIfHasNestedFilters)
        {
            if (_DeleteIfHasNestedFilters)
            {
                // The children are copied first, so removing them does not disturb the loop.
                foreach (LayerFilter lf in _lf.NestedFilters.Cast<LayerFilter>().ToList())
                {
                    lf.dtLayerFilterDelete(_DeleteIfHasNestedFilters);
                }
            }
            // The filter goes only once its children are gone. With recursion enabled, a leaf is
            // removed first and then its now-empty parent. Calling this on the root throws,
            // because Parent is null there.
            if (_lf.NestedFilters.Count == 0)
            { // gelöscht werden LayerFilter ohne NestedFilter
                _lf.Parent.NestedFilters.Remove(_lf);
            }
        }
        /// <summary>
        /// erstellt ein Layer Filter als LayerGroup ohne LayerIds. (LayerIds können über das Palettenmenü im Layermanager übergeben werden.
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name)
        {
            // With no parent given, the group is placed directly under the root filter.
            return dtLayerFilterGroupAdd(_db, _Name, _db.LayerFilters.Root);
        }
        /// <summary>
        /// erstellt ein Layer Filter als LayerGroup mit LayerIds.
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_ToAddLayerIds">LayerIds</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, ObjectIdCollection _ToAddLayerIds)
        {
            return dtLayerFilterGroupAdd(_db, _Name, _db.LayerFilters.Root, _ToAddLayerIds);
        }
        /// <summary>
        /// erstellt ein Layer Filter als LayerGroup ohne LayerIds. (LayerIds können über das Palettenmenü im Layermanager übergeben werden.
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_ParentName">Name des ParentFilters</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, string _ParentName)
        {
            LayerFilter _lf = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (_lf == null)
            {
                return false;
            }
            else
            {
                return _db.dtLayerFilterGroupAdd(_Name, _lf);
            }
        }
        /// <summary>
        /// erstellt ein Layer Filter als LayerGroup mit LayerIds.
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_ParentName">Name des ParentFilters</param>
        /// <param name="_ToAddLayerIds">LayerIds</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, string _ParentName, ObjectIdCollection _ToAddLayerIds)
        {
            LayerFilter _lf = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (_lf == null)
            {
                return false;
            }
            else
            {
                return _db.dtLayerFilterGroupAdd(_Name, _lf, _ToAddLayerIds);
            }
        }
        /// <summary>
        /// erstellt ein Layer Filter als LayerGroup ohne LayerIds. (LayerIds können über das Palettenmenü im Layermanager übergeben werden.
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_Parent">ParentFilter</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, LayerFilter _Parent)
        {
            // An empty collection creates the group with no layers, or leaves the layers of an
            // existing group unchanged.
            return dtLayerFilterGroupAdd(_db, _Name, _Parent, new ObjectIdCollection());
        }
        /// <summary>
        /// erstellt ein Layer Filter als LayerGroup mit LayerIds.
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des Filter</param>
        /// <param name="_Parent">ParentFilter</param>
        /// <param name="_ToAddLayerIds">LayerIds</param>
        /// <returns>true == ok || false == error</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, LayerFilter _Parent, ObjectIdCollection _ToAddLayerIds)
        {
            try
            {
                LayerFilterTree _lft = _db.LayerFilters;
                LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _Name);
                LayerFilter _p = dtLayerFilterSearch(_lft.Root, _Parent);
                if (_lf == null)
                { // also noch nicht vorhanden
                    // LayerIds are added before the group is inserted into the tree.
                    var _lfNeu = new LayerGroup();
                    _lfNeu.Name = _Name;
                    foreach (ObjectId item in _ToAddLayerIds)
                    {
                        _lfNeu.LayerIds.Add(item);
                    }
                    _p.NestedFilters.Add(_lfNeu);
                }
                else if (_lf.GetType() == typeof(LayerGroup))
                {
                    LayerGroup _lg = (LayerGroup)_lf;
                    foreach (ObjectId item in _ToAddLayerIds)
                    {
                        if (!_lg.LayerIds.Contains(item))
                        {
                            _lg.LayerIds.Add(item);
                        }
                    }
                }
                else
                { // keine LayerGroup also was anderes
                    return false;
                }
                _db.LayerFilters = _lft;
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Suche nach einen Filterentry
        /// </summary>
        /// <param name="_lffilter">ParentFilter</param>
        /// <param name="_Name">Suchbchriff</param>
        /// <returns>LayerFilter mit Name oder null</returns>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _lffilter, string _Name)
        {
            return RecurseSearchLayerFilter(_lffilter, _Name);
        }
        /// <summary>
        /// Suche in untergeordneten LayerFiltern
        /// </summary>
        /// <param name="_parentFilter">über geordneter LayerFilter</param>
        /// <param name="_Name">zu suchender LayerFilter Name</param>
        /// <param name="_Recursive">true == auch unter geordneter LayerFilter durchsuchen}false nur in Filtern die direkt unter _parentFilter liegen</param>
        /// <returns>null oder LayerFilter</returns>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _parentFilter, string _Name, bool _Recursive)
        {
            if (_Recursive)
            {
                // The recursive variant also compares the start filter itself, unlike the
                // direct-child search below.
                return _parentFilter.dtLayerFilterSearch(_Name);
            }
            LayerFilter lfOut = null;
            LayerFilterCollection lfc = _parentFilter.NestedFilters;
            foreach (var _lfItem in lfc)
            {
                LayerFilter _lf = (LayerFilter)_lfItem;
                // The comparison uses ToUpper, so it is case-insensitive under the current
                // culture. A null _Name throws here.
                if (_lf.Name.ToUpper() == _Name.ToUpper())
                {
                    lfOut = _lf;
                    break;
                }
            }
            return lfOut;
        }
        /// <summary>
        /// Suche nach einen Filterentry
        /// </summary>
        /// <param name="_lffilter">ParentFilter</param>
        /// <param name="_ToSearchFilter">Filtername zum suchen</param>
        /// <returns>LayerFilter mit Name des _ToSearchFilter, oder null</returns>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _lffilter, LayerFilter _ToSearchFilter)
        {
            // Only the name of _ToSearchFilter is used, so this finds the filter with that name in
            // the tree it is given, which may be a different object.
            return RecurseSearchLayerFilter(_lffilter, _ToSearchFilter.Name);
        }
        private static LayerFilter RecurseSearchLayerFilter(LayerFilter _LF, string _Name)
        {
            // The start filter itself is compared first, so searching the root by the root's own
            // name returns the root.
            if (_LF.Name.ToUpper() == _Name.ToUpper())
                return _LF;
            LayerFilterCollection lfc = _LF.NestedFilters;
            foreach (var _lfItem in lfc)
            {
                LayerFilter _lf = (LayerFilter)_lfItem;
                if (_lf.Name.ToUpper() == _Name.ToUpper())
                {
                    return _lf;
                }
                else
                {
                    LayerFilter lfOut = RecurseSearchLayerFilter(_lf, _Name);
                    if (lfOut != null)
                    {
                        return lfOut;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// löscht ein ganzen LayerFilterTree
        /// </summary>
        /// <param name="_db">Datenbank</param>
        internal static void dtLayerFilterDeleteAll(this Database _db)
        {
            LayerFilterTree _lft = _db.LayerFilters;
            // Replaces the tree with one made from two new, empty filters, discarding all existing
            // filters and groups.
            _lft = new LayerFilterTree(new LayerFilter(), new LayerFilter());
            _db.LayerFilters = _lft;
        }
        /// <summary>
        /// löscht ein LayerFilter
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_Name">Name des zu löschenden LayerFilters</param>
        /// <returns>true == ok|false == error wenn bei finden des layerfilters}parentfilters ein Problem auftritt</returns>
        internal static bool dtLayerFilterDelete(this Database _db, string _Name)
        { // es kann immer nur ein 'LayerFilter' gelöscht werden
            // The first search only checks that the name exists before the tree is fetched again
            // for editing.
            LayerFilter lfSearch = dtLayerFilterSearch(_db.LayerFilters.Root, _Name);
            if (lfSearch == null)
            {
                return false;
            }
            else
            {
                LayerFilterTree _lft = _db.LayerFilters;
                try
                {
                    // The filter is looked up again in _lft so that the removal happens on the
                    // tree that is written back below.
                    lfSearch = dtLayerFilterSearch(_lft.Root, _Name);
                    // If the name matches the root, Parent is null, the removal throws, and the
                    // method returns false.
                    var lft_pfilter = lfSearch.Parent;
                    lft_pfilter.NestedFilters.Remove(lfSearch);
                }
                catch { return false; }
                _db.LayerFilters = _lft;
                return true;
            }
        }
        #endregion
    }
}
