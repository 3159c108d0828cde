/*
 * Extension methods over the Teigha layer table and the layer filter tree. The layer-table methods
 * look up one layer or build name-to-id dictionaries, and they sort layers into xref and non-xref
 * by the "|" in the name. The filter methods build, update, rename and delete name filters and
 * layer groups. Each one finds its nodes through the case-insensitive search helpers near the end
 * of the file, changes the tree fetched from Database.LayerFilters, and then assigns that tree
 * back to the property. A change is stored only once that write-back happens, so any new method
 * that edits the tree has to end the same way.
 */
using System.Collections.Generic;

using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.LayerManager;

namespace AcObjectExtensions
{
    static class _LayerTable
    {
        /// <summary>
        /// Get a Layer as Record
        /// </summary>
        /// <param name="_lt">a valid layertable</param>
        /// <returns>LayerTableRecord or null</returns>

        internal static LayerTableRecord dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, string _Name)
        {
            LayerTableRecord _ltr = null;
            try
            {
                _ltr = _tr.GetObject(_lt[_Name], OpenMode.ForWrite) as LayerTableRecord;

            }
            catch {
            }

            return _ltr;
        }

        /// <summary>
        /// Get a LayerId from the Layertable
        /// </summary>
        internal static ObjectId dtGetLayerTableRecordId(this LayerTable _lt, Transaction _tr, string _Name)
        {
            ObjectId _Id = ObjectId.Null;
            try
            {
                _Id = _lt[_Name];
            }
            catch
            {
            }

            return _Id;
        }


        /// <summary>
        /// Get Dictionary Layername/layerId including Xref Layers
        /// </summary>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr)
        {
            return dtGetLayerTableRecord(_lt, _tr, true, false);
        }

        /// <summary>
        /// Get Dictionary Layername/layerId
        /// </summary>
        /// <param name="_OhneXRefLayer">true to leave out Xref Layers</param>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _OhneXRefLayer)
        {
            return dtGetLayerTableRecord(_lt, _tr, !_OhneXRefLayer, false);
        }

        /// <summary>
        /// Get Dictionary Layername/layerId with and without Xref, and only Xref
        /// </summary>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            Dictionary<string, ObjectId> _TableContent = new Dictionary<string, ObjectId>();

            foreach (ObjectId _Id in _lt)
            {
                // Each record is opened for read and disposed at once, so no record stays open
                // after the loop.
                using (LayerTableRecord _ltr = _tr.GetObject(_Id, OpenMode.ForRead) as LayerTableRecord)
                {
                    // Trace of the three cases: (true,false) adds every layer. (false,any) adds
                    // "Walls" but skips "Base|Walls". (true,true) adds "Base|Walls" only.
                    if ((_IncludeXRefLayers && !_OnlyXRefLayers) ||
                        (!_IncludeXRefLayers && !_ltr.Name.Contains("|")) ||
                        (_IncludeXRefLayers && _OnlyXRefLayers != false && _ltr.Name.Contains("|")))
                    {
                        // The keys keep the layer names as stored, so a later lookup in this
                        // dictionary is case-sensitive. Add would throw on a repeated key.
                        _TableContent.Add(_ltr.Name, _Id);
                    }
                }
            }

            return _TableContent;
        }



        #region LayerFilterByName
        /// <summary>
        /// The parent is found by name anywhere in the tree. The method returns false without
        /// changes if no filter matches.
        /// </summary>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, string _ParentName, string _NameFilterString)
        {
            LayerFilter _ParentFilter = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (_ParentFilter == null) return false;
            return dtLayerFilterByNameAdd(_db, _Name, _ParentFilter, _NameFilterString);
        }

        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, string _ParentName, List<string> _NameFilterStrings)
        {
            LayerFilter _ParentFilter = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (_ParentFilter == null) return false;
            return dtLayerFilterByNameAdd(_db, _Name, _ParentFilter, _NameFilterStrings);
        }

        /// <summary>
        /// The parent list is a path from the root. An empty list means the new filter goes
        /// directly under the root.
        /// </summary>
        internal static void dtLayerFilterByNameAdd(this Database _db, string _Name, List<string> _ParentNames, List<string> _NameFilterStrings)
        {
            LayerFilterTree _LayerFilterTree = _db.LayerFilters;
            LayerFilter _ParentFilter = _LayerFilterTree.Root;
            foreach (string _ParentName in _ParentNames)
            {
                // Each name descends exactly one level, so the list is a path from the root. A
                // missing step yields null and nothing is added.
                _ParentFilter = dtLayerFilterSearch(_ParentFilter, _ParentName, false);
                if (_ParentFilter == null) return;
            }
            // Only the direct children of the found parent are checked. If a child with that name
            // already exists, nothing is created or changed.
            LayerFilter _FilterFounded = dtLayerFilterSearch(_ParentFilter, _Name, false);
            if (_FilterFounded == null)
            {
                // The parent is passed both as the target and as the parent argument. The filter
                // is created or updated in place inside the fetched tree.
                dtLayerFilterByNameAdd(_ParentFilter, _Name, _ParentFilter, _NameFilterStrings);
            }
            _db.LayerFilters = _LayerFilterTree;
        }

        /// <summary>
        /// The name is searched in the whole tree, not only under the parent. The parent is looked
        /// up again by its name in this tree, so a parent object from another fetch still works.
        /// Any exception returns false, including a parent name missing from this tree.
        /// </summary>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, LayerFilter _Parent, string _NameFilterString)
        {
            try    
            {
                LayerFilterTree _lft = _db.LayerFilters;
                LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _Name);
                LayerFilter _lfParent = dtLayerFilterSearch(_lft.Root, _Parent);

                if (_lf == null)
                {
                    LayerFilter _cLF = new LayerFilter();
                    _cLF.Name = _Name;
                    // Example: the pattern "A*" gives the expression NAME=="A*".
                    _cLF.FilterExpression = "NAME==\"" + _NameFilterString + "\"";
                    _lfParent.NestedFilters.Add(_cLF);
                }
                else if (_lf.GetType() == typeof(LayerFilter))
                {
                    _lf.FilterExpression = "NAME==\"" + _NameFilterString + "\"";
                }
                else
                {
                    return false;
                }

                _db.LayerFilters = _lft;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a new filter or replaces the expression of an existing plain filter. It shares
        /// the lookup and failure rules of the single-pattern overload.
        /// </summary>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, LayerFilter _Parent, List<string> _NameFilterStrings)
        {
            try
            {
                LayerFilterTree _lft = _db.LayerFilters;
                LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _Name);
                LayerFilter _lfParent = dtLayerFilterSearch(_lft.Root, _Parent);
                string _sExpression = "";

                bool _add = true;
                // The first term has no leading " OR ". For example, ["A*","B"] gives NAME=="A*"
                // OR NAME=="B". An empty list gives an empty expression.
                foreach (string _Filter in _NameFilterStrings)
                {
                    if (!_add)
                    {
                        _sExpression += " OR ";
                    }
                    _sExpression += "NAME==\"" + _Filter + "\"";
                    _add = false;
                }

                if (_lf == null)
                {
                    LayerFilter _cLF = new LayerFilter();
                    _cLF.Name = _Name;
                    _cLF.FilterExpression = _sExpression;
                    _lfParent.NestedFilters.Add(_cLF);
                }
                else if (_lf.GetType() == typeof(LayerFilter))
                {
                    _lf.FilterExpression = _sExpression;
                }
                else
                {
                    return false;
                }

                _db.LayerFilters = _lft;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This variant works on an in-memory filter and does not write anything back to the
        /// database. It returns the created or updated filter. It returns null when a same-named
        /// direct child has a derived type, or when an exception occurs.
        /// </summary>
        internal static LayerFilter dtLayerFilterByNameAdd(this LayerFilter _parentFilterFounded, string _Name, LayerFilter _Parent, List<string> _NameFilterStrings)
        {
            try
            {
                // Non-recursive, so only the direct children of the target are compared.
                LayerFilter _lf = dtLayerFilterSearch(_parentFilterFounded, _Name, false);
                string _sExpression = "";

                bool _add = true;
                foreach (string _Filter in _NameFilterStrings)
                {
                    if (!_add)
                    {
                        _sExpression += " OR ";
                    }
                    _sExpression += "NAME==\"" + _Filter + "\"";
                    _add = false;
                }

                if (_lf == null)
                {
                    LayerFilter _cLF = new LayerFilter();
                    _cLF.Name = _Name;
                    _cLF.FilterExpression = _sExpression;
                    _parentFilterFounded.NestedFilters.Add(_cLF);
                    return _cLF;
                }
                else if (_lf.GetType() == typeof(LayerFilter))
                {
                    _lf.FilterExpression = _sExpression;
                    return _lf;
                }
      
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The default is a cascading delete, which also removes all nested filters.
        /// </summary>
        internal static void dtLayerFilterByNameDelete(this Database _db, string _Name)
        {
            dtLayerFilterByNameDelete(_db, _Name, true);
        }
        internal static void dtLayerFilterByNameDelete(this Database _db, string _Name, bool _DeleteIfHasNestedFilters)
        {
            LayerFilterTree _lft = _db.LayerFilters;
            // The first case-insensitive match in the depth-first search is the filter that gets
            // deleted.
            LayerFilter _lfToDelete = dtLayerFilterSearch(_lft.Root, _Name);
            if (_lfToDelete != null)
            {
                dtLayerFilterDelete(_lfToDelete, _DeleteIfHasNestedFilters);
            }
            _db.LayerFilters = _lft;
        }

        /// <summary>
        /// Nothing checks whether the new name is already taken. An unknown old name writes back an
        /// unchanged tree.
        /// </summary>
        internal static void dtLayerFilterReName(this Database _db, string _NameVon, string _NameNach)
        {
            LayerFilterTree _lft = _db.LayerFilters;
            LayerFilter _lfToRename = dtLayerFilterSearch(_lft.Root, _NameVon);
            if (_lfToRename != null)
            {
                _lfToRename.Name = _NameNach;
            }
            _db.LayerFilters = _lft;
        }

        /// <summary>
        /// Works bottom-up. When cascading, the children are removed first, so this filter empties
        /// and can then be detached. Without cascading, a filter that has children is kept.
        /// </summary>
        internal static void dtLayerFilterDelete(this LayerFilter _lf, bool _DeleteIfHasNestedFilters)
        {
            if (_DeleteIfHasNestedFilters)
            {
                // The loop runs from the last index down, so each removal does not shift the
                // children not yet visited.
                for (int _i = _lf.NestedFilters.Count - 1; _i >= 0; _i--)
                {
                    dtLayerFilterDelete(_lf.NestedFilters[_i], _DeleteIfHasNestedFilters);
                }
            }
            if (_lf.NestedFilters.Count == 0)
            {
                _lf.Parent.NestedFilters.Remove(_lf);
            }
        }

        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name)
        {
            return dtLayerFilterGroupAdd(_db, _Name, _db.LayerFilters.Root);
        }

        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, ObjectIdCollection _ToAddLayerIds)
        {
            return dtLayerFilterGroupAdd(_db, _Name, _db.LayerFilters.Root, _ToAddLayerIds);
        }

        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, string _ParentName)
        {
            LayerFilter _ParentFilter = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (_ParentFilter == null) return false;
            return dtLayerFilterGroupAdd(_db, _Name, _ParentFilter);
        }

        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, string _ParentName, ObjectIdCollection _ToAddLayerIds)
        {
            LayerFilter _ParentFilter = dtLayerFilterSearch(_db.LayerFilters.Root, _ParentName);
            if (_ParentFilter == null) return false;
            return dtLayerFilterGroupAdd(_db, _Name, _ParentFilter, _ToAddLayerIds);
        }

        /// <summary>
        /// Passes an empty id collection, so a new group starts with no layers and an existing
        /// group is left unchanged.
        /// </summary>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, LayerFilter _Parent)
        {
            return dtLayerFilterGroupAdd(_db, _Name, _Parent, new ObjectIdCollection());
        }

        /// <summary>
        /// Creates a LayerGroup with the given layer ids, or adds ids to an existing group of that
        /// name. The name and the parent are resolved in this tree the same way as in the
        /// name-filter overloads.
        /// </summary>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, LayerFilter _Parent, ObjectIdCollection _ToAddLayerIds)
        {
            try
            {
                LayerFilterTree _lft = _db.LayerFilters;
                LayerFilter _lf = dtLayerFilterSearch(_lft.Root, _Name);
                LayerFilter _lfParent = dtLayerFilterSearch(_lft.Root, _Parent);

                if (_lf == null)
                {
                    LayerGroup _cLG = new LayerGroup();
                    _cLG.Name = _Name;
                    foreach (ObjectId _Id in _ToAddLayerIds)
                    {
                        _cLG.LayerIds.Add(_Id);
                    }
                    _lfParent.NestedFilters.Add(_cLG);
                }
                else if (_lf.GetType() == typeof(LayerGroup))
                {
                    LayerGroup _lg = (LayerGroup)_lf;
                    foreach (ObjectId _Id in _ToAddLayerIds)
                    {
                        // Ids already in the group are skipped, so repeated calls do not create
                        // duplicate entries.
                        if (!_lg.LayerIds.Contains(_Id))
                        {
                            _lg.LayerIds.Add(_Id);
                        }
                    }
                }
                else
                {
                    return false;
                }

                _db.LayerFilters = _lft;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Alias RecurseSearchLayerFilter
        /// </summary>
        /// <param name="_lffilter">Starting Point</param>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _lffilter, string _Name)
        {
            return RecurseSearchLayerFilter(_lffilter, _Name);
        }

        /// <summary>
        /// With the recursive flag set, the search behaves like the two-argument overload.
        /// Otherwise it returns the first direct child whose name matches, ignoring case, or null.
        /// </summary>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _parentFilter, string _Name, bool _Recursive)
        {
            if (_Recursive)
            {
                return dtLayerFilterSearch(_parentFilter, _Name);
            }
            else
            {
                LayerFilter _lfFounded = null;

                LayerFilterCollection _lfcCollection = _parentFilter.NestedFilters;
                foreach (LayerFilter _lfFilter in _lfcCollection)
                {
                    if (_lfFilter.Name.ToUpper() == _Name.ToUpper())
                    {
                        _lfFounded = _lfFilter;
                        break;
                    }
                }
                return _lfFounded;
            }
         }
        /// <summary>
        /// Alias RecurseSearchLayerFilter
        /// </summary>
        /// <param name="_lffilter">Starting Point</param>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _lffilter, LayerFilter _ToSearchFilter)
        {
            return RecurseSearchLayerFilter(_lffilter, _ToSearchFilter.Name);
        }

        /// <summary>
        /// Recursively search by LayerFilterName
        /// </summary>
        private static LayerFilter RecurseSearchLayerFilter(LayerFilter _LF, string _Name)
        {
            // Pre-order, depth-first, ignoring case, and the start node itself counts. Example:
            // the root has "Walls" (with child "Doors") and then a sibling "Doors". Searching
            // "doors" returns the child under "Walls", because that branch is searched before the
            // next sibling.
            if (_LF.Name.ToUpper() == _Name.ToUpper())
            {
                return _LF;
            }

            LayerFilterCollection _lfcCollection = _LF.NestedFilters;
            foreach (LayerFilter _lfFilter in _lfcCollection)
            {
                if (_lfFilter.Name.ToUpper() == _Name.ToUpper())
                {
                    return _lfFilter;
                }

                LayerFilter _lfReturn = RecurseSearchLayerFilter(_lfFilter, _Name);
                if (_lfReturn != null) 
                {
                    return _lfReturn;
                }

            }

            return null;
        }

        /// <summary>
        /// Wider Null-Assignment
        /// </summary>
        internal static void dtLayerFilterDeleteAll(this Database _db)
        {
            LayerFilterTree _lft = _db.LayerFilters;
            LayerFilterTree _RemoveAllSubNodes = new LayerFilterTree(new LayerFilter(), new LayerFilter());
            _db.LayerFilters = _RemoveAllSubNodes;
        }

        /// <summary>
        /// Wider Null Assignment
        /// </summary>
        internal static bool dtLayerFilterDelete(this Database _db, string _Name)
        {
            // This first lookup only decides whether the method returns false right away.
            LayerFilter _lf = dtLayerFilterSearch(_db.LayerFilters.Root, _Name);
            if (_lf == null) return false;
            LayerFilterTree _lft = _db.LayerFilters;
            
            try
            {
                // The filter is found again in the tree that is written back below, so the removal
                // happens in that tree. Its nested filters go with it, and a null parent ends in
                // the catch, which returns false.
                _lf = dtLayerFilterSearch(_lft.Root, _Name);
                LayerFilter _lfParent = _lf.Parent;
                _lfParent.NestedFilters.Remove(_lf);
            }
            catch
            {
                return false;
            }

            _db.LayerFilters = _lft;

            return true;
        }

        #endregion
    }
}
