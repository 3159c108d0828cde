using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.LayerManager;
using Autodesk.AutoCAD.Geometry;
using _Ed = Autodesk.AutoCAD.EditorInput.Editor;

namespace AcObjectExtensions
{
    /// <summary>
    /// Extensions für Layers
    /// </summary>
    static class _LayerTable
    {
       
        #region Layers
                        
        /// <summary>
        /// Gibt den Layer nach dem Layer-Namen zurück
        /// </summary>
        /// <param name="_lt">LayerTable</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_Name">String: Name des Layers, X-Ref-Layers durch Pipe °|° getrennt</param>
        /// <returns>LayerTableRecord</returns>
        internal static LayerTableRecord dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, string _Name)
        {
            LayerTableRecord Result = null;
            try
            {
                Result = (LayerTableRecord)_tr.GetObject(_lt[_Name], OpenMode.ForWrite);
            }
            catch
            {

            }
            return Result;
        }

        /// <summary>
        /// Gibt die Layer-Id nach dem Layer-Namen zurück
        /// </summary>
        /// <param name="_lt">LayerTable</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_Name">String: Name des Layers, X-Ref-Layers durch Pipe °|° getrennt</param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtGetLayerTableRecordId(this LayerTable _lt, Transaction _tr, string _Name)
        {
            ObjectId Result = ObjectId.Null;
            try
            {
                Result = _lt[_Name];
            }
            catch
            {

            }
            return Result;
        }

        /// <summary>
        /// Gibt ein Dictionary mit Layer Name/Id aller Layers zurück
        /// einschließlich der X-Ref-Layers
        /// </summary>
        /// <param name="_lt">LayerTable</param>
        /// <param name="_tr">Transaction</param>
        /// <returns>Name/Id Dictionary</returns>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr)
        {
            return _lt.dtGetLayerTableRecord(_tr, true, false);
        }

        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _OhneXRefLayer)
        {
            return _lt.dtGetLayerTableRecord(_tr, !_OhneXRefLayer, false);
        }

        /// <summary>
        /// Gibt ein Dictionary mit Layer Name/Id der Layers zurück
        /// </summary>
        /// <param name="_lt">LayerTable</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_IncludeXRefLayers">mit oder ohne X-Ref-Layers</param>
        /// <param name="_OnlyXRefLayers">wenn _IncludeXRefLayers true - nur die Xref-Layers</param>
        /// <returns>Name/Id Dictionary</returns>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            Dictionary<string, ObjectId> Result = new Dictionary<string, ObjectId>();
            LayerTableRecord ltr;
            foreach (ObjectId li in _lt)
            {
                ltr = (LayerTableRecord)_tr.GetObject(li, OpenMode.ForRead);
                // Three cases: include xrefs without the only-flag gives every layer; exclude
                // xrefs gives names without a pipe; include with the only-flag gives names with a
                // pipe. Excluding xrefs while the only-flag is set falls into the second case, so
                // the only-flag is ignored then.
                if ((_IncludeXRefLayers && _OnlyXRefLayers == false) ||
                        (!_IncludeXRefLayers  && !ltr.Name.Contains("|")) ||
                        (_IncludeXRefLayers && _OnlyXRefLayers  && ltr.Name.Contains("|")))
                {
                    // Dictionary.Add throws on a duplicate key, but layer names in one table are
                    // unique, so each name is added once.
                    Result.Add(ltr.Name, li);
                }
                ltr.Close();
            }
            return Result;
        }

        #endregion

        #region LayerFilter - LayerGruppen etc.
        
        /// <summary>
        /// Gibt true - wenn der LayerFilter _Name unter dem LayerFilter _ParentName erstellt bzw geändert wurde
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der LayerFilter/LayerGruppe</param>
        /// <param name="_ParentName">Name der direkten Überordneten LayerFilter/LayerGruppe</param>
        /// <param name="_NameFilterString">Layer-Name für den Filterausdruck</param>
        /// <returns></returns>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, string _ParentName, string _NameFilterString)
        {
            LayerFilter Parent = _db.LayerFilters.Root.dtLayerFilterSearch(_ParentName);
            if (Parent == null)
                return false;
            return dtLayerFilterByNameAdd(_db, _Name, Parent, _NameFilterString);
        }
                
        /// <summary>
        /// Gibt true - wenn der LayerFilter _Name unter dem LayerFilter _ParentName erstellt bzw geändert wurde
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der LayerFilter/LayerGruppe</param>
        /// <param name="_ParentName">Name der direkten Überordneten LayerFilter/LayerGruppe</param>
        /// <param name="_NameFilterStrings">Layer-Namen für den Filterausdruck</param>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, string _ParentName, List<string> _NameFilterStrings)
        {
            LayerFilter Parent = _db.LayerFilters.Root.dtLayerFilterSearch(_ParentName);
            if (Parent == null)
                return false;
            return dtLayerFilterByNameAdd(_db, _Name, Parent, _NameFilterStrings);
        }
        
        /// <summary>
        /// Legt den LayerFilter _Name unter dem über _ParentNames erreichten LayerFilter an, wenn er dort noch nicht existiert
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der LayerFilter/LayerGruppe</param>
        internal static void dtLayerFilterByNameAdd(this Database _db, string _Name, List<string> _ParentNames, List<string> _NameFilterStrings)
        {
            LayerFilterTree lgt = _db.LayerFilters;
            
            LayerFilter lfparent = lgt.Root;
            foreach (string lfName in _ParentNames)
            {
                // Each name is looked up only among the direct children of the previous level, so
                // the list is a path from the root. If a name is missing nothing is added.
                lfparent = lfparent.dtLayerFilterSearch(lfName, false);
                if (lfparent == null) return;
            }
            
            var lf = lfparent.dtLayerFilterSearch(_Name, false);
            if (lf == null)
                 dtLayerFilterByNameAdd(lfparent, _Name, lfparent, _NameFilterStrings);
           
            // LayerFilters hands out a tree that must be assigned back for the changes to be
            // stored in the drawing; every method that edits the tree ends with this write-back.
            _db.LayerFilters = lgt;
        }
        
        /// <summary>
        /// Gibt true - wenn der LayerFilter _Name erstellt/geändert wurde
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der LayerFilter/LayerGruppe</param>
        /// <param name="_Parent">LayerFilter/LayerGruppe: enthält alle LayerIds</param>
        /// <param name="_NameFilterString">Layer-Name für den Filterausdruck</param>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, LayerFilter _Parent, string _NameFilterString)
        {
            try
            {
                LayerFilterTree lgt = _db.LayerFilters;
                // The search is case-insensitive over the whole tree, so a filter of this name
                // anywhere, not only under the parent, counts as existing and is updated in place.
                LayerFilter lf = lgt.Root.dtLayerFilterSearch(_Name);
                // The parent is looked up again by name in the freshly read tree, because only
                // nodes of this tree are stored by the write-back below. If two filters share the
                // parent's name, the first one found by the depth-first search is used.
                LayerFilter lfparent = lgt.Root.dtLayerFilterSearch(_Parent);
                
                if (lf == null)
                {
                    LayerFilter nlf = new LayerFilter();
                    nlf.Name = _Name;
                    // The name is inserted between quotes as given, so wildcards in the filter
                    // language still work. Example: "Wall*" gives NAME=="Wall*".
                    nlf.FilterExpression = "NAME==\"" + _NameFilterString + "\"";
                    lfparent.NestedFilters.Add(nlf);
                }
                else if (lf.GetType() == typeof(LayerFilter))
                {
                    lf.FilterExpression = "NAME==\"" + _NameFilterString + "\"";
                }
                else
                {
                    return false;
                }

                _db.LayerFilters = lgt;
                return true;

            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Gibt true - wenn der LayerFilter _Name erstellt/geändert wurde
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der LayerFilter/LayerGruppe</param>
        /// <param name="_Parent">LayerFilter/LayerGruppe: enthält alle LayerIds</param>
        /// <param name="_NameFilterStrings">Layer-Namen für den Filterausdruck</param>
        internal static bool dtLayerFilterByNameAdd(this Database _db, string _Name, LayerFilter _Parent, List<string> _NameFilterStrings)
        {
            try
            {
                LayerFilterTree lgt = _db.LayerFilters;
                LayerFilter lf = lgt.Root.dtLayerFilterSearch(_Name);
                LayerFilter lfparent = lgt.Root.dtLayerFilterSearch(_Parent);
                                  
                string sExpr = "";
                bool b = true;

                // Joins the terms with OR. Example: ["A","B"] gives NAME=="A" OR NAME=="B". An
                // empty list gives an empty expression.
                foreach (string str in _NameFilterStrings)
                {
                    if (!b)
                      sExpr += " OR "; 
                    sExpr += "NAME==" + '"' +(str) +  '"';
                    b = false;
                }

                if (lf == null)
                {
                    LayerFilter nlf = new LayerFilter();
                    nlf.Name = _Name;
                    nlf.FilterExpression = sExpr;

                    lfparent.NestedFilters.Add(nlf);
                }
                else if (lf.GetType() == typeof(LayerFilter))
                {
                    lf.FilterExpression = sExpr;

                }
                else
                {
                    return false;
                }


                _db.LayerFilters = lgt;
                return true;

            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Works on a filter already in hand without going through a database: only the direct
        /// children of the first argument are searched, and the new filter goes there. The third
        /// argument is not read. Returns the created or updated filter, or null for a name clash
        /// with a non-plain filter or any exception. Nothing is written back here; the caller has
        /// to reassign the tree.
        /// </summary>
        internal static LayerFilter dtLayerFilterByNameAdd(this LayerFilter _parentFilterFounded, string _Name, LayerFilter _Parent, List<string> _NameFilterStrings)
        {
            try
            {
                LayerFilter lf = _parentFilterFounded.dtLayerFilterSearch(_Name, false);
                LayerFilter lfparent = _parentFilterFounded;
                
                string sExpr = "";
                bool b = true;

                foreach (string str in _NameFilterStrings)
                {
                    if (!b)
                        sExpr += " OR ";
                    sExpr += "NAME==" + '"' + (str) + '"';
                    b = false;
                }

                if (lf == null)
                {
                    LayerFilter nlf = new LayerFilter();
                    nlf.Name = _Name;
                    nlf.FilterExpression = sExpr;
                    lfparent.NestedFilters.Add(nlf);
                    // The new filter is returned so the caller can nest further entries under it.
                    return nlf;
                }
                else if (lf.GetType() == typeof(LayerFilter))
                {
                    lf.FilterExpression = sExpr;
                    return lf;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Löscht eine LayerFilter / LayerGruppe mit dem Namen _Name
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name des LayerFilter/ LayerGruppe</param>
        internal static void dtLayerFilterByNameDelete(this Database _db, string _Name)
        {
            _db.dtLayerFilterByNameDelete(_Name, true);
        }

        /// <summary>
        /// Löscht eine LayerFilter / LayerGruppe mit dem Namen _Name
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der LayerFilter/LayerGruppe</param>
        internal static void dtLayerFilterByNameDelete(this Database _db, string _Name, bool _DeleteIfHasNestedFilters)
        {
            LayerFilterTree lgt = _db.LayerFilters;
            // Only the first case-insensitive match in a depth-first search is removed; further
            // filters with the same name remain.
            LayerFilter lf = lgt.Root.dtLayerFilterSearch(_Name);
            if (lf != null)
            {
                lf.dtLayerFilterDelete(_DeleteIfHasNestedFilters);
            }
            // The tree is written back even when nothing was found, which stores it unchanged.
            _db.LayerFilters = lgt;
                   
        }
        
        /// <summary>
        /// LayerFilter / LayerGruppe Titel geändert
        /// </summary>
        /// <param name="_db">Datenbank</param>
        /// <param name="_NameVon">aktuelle LayerFilter / LayerGruppe - Titel</param>
        /// <param name="_NameNach">zu ändernde LayerFilter / LayerGruppe - Titel</param>
        internal static void dtLayerFilterReName(this Database _db, string _NameVon, string _NameNach)
        {
            LayerFilterTree lgt = _db.LayerFilters;
            LayerFilter lf = lgt.Root.dtLayerFilterSearch(_NameVon);
            if (lf != null)
            {
                // No check for an existing filter with the new name, so two filters can end up
                // with the same name, and later name searches then return only the first one.
                lf.Name = _NameNach;
            }
            _db.LayerFilters = lgt;

        }

        /// <summary>
        /// Löscht einen LayerFilter / LayerGruppe (wenn diese keine NestedFilters mehr enthält)
        /// </summary>
        /// <param name="_lf">Der zu löschende LayerFilter/ LayerGruppe</param>
        /// <param name="_DeleteIfHasNestedFilters">Filter mit NestedFilters löschen oder nicht</param>
        internal static void dtLayerFilterDelete(this LayerFilter _lf, bool _DeleteIfHasNestedFilters)
        {
            if (_DeleteIfHasNestedFilters)
            {
                // The children are copied first, so removing them does not disturb the loop.
                // Children are deleted depth first so the count check below can then pass for the
                // parent.
                foreach(LayerFilter nlf in _lf.NestedFilters.Cast<LayerFilter>().ToList())
                    nlf.dtLayerFilterDelete(_DeleteIfHasNestedFilters);
            }
            
            // With nested filters left, for example when the flag is false, the filter stays and
            // no error is raised.
            if (_lf.NestedFilters.Count == 0)
                _lf.Parent.NestedFilters.Remove(_lf);
        }

        #region LayerGruppe
        
        /// <summary>
        /// Eine LayerGruppe mit dem NAMEN _Name anlegen - wenn diese noch nicht exisitieren
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der zu anzulegenden LayerGruppe (wird immer im Root-Filter erstellt)</param>
        /// <returns>Bool - true wenn erfolgreich</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name)
        {
            // The root is passed as a filter object and is found again by name in a new tree read
            // in the called method.
            return dtLayerFilterGroupAdd(_db, _Name, _db.LayerFilters.Root);
        }
        
        /// <summary>
        /// Eine LayerGruppe mit dem NAMEN _Name anlegen - wenn diese noch nicht exisitieren
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der zu anzulegenden LayerGruppe (wird immer im Root-Filter erstellt)</param>
        /// <param name="_ToAddLayerIds">ObjectIdCollection: welche Layers in dieser LayerGruppe enthalten sind</param>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, ObjectIdCollection _ToAddLayerIds)
        {
            return dtLayerFilterGroupAdd(_db, _Name, _db.LayerFilters.Root, _ToAddLayerIds);
        }
        
        /// <summary>
        /// Eine LayerGruppe mit dem NAMEN _Name anlegen - wenn diese noch nicht exisitieren
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der zu anzulegenden LayerGruppe</param>
        /// <param name="_ParentName">Name der direkten Überordneten LayerGruppe</param>
        /// <returns>Bool - true wenn erfolgreich</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, string _ParentName)
        {
            LayerFilter Parent = _db.LayerFilters.Root.dtLayerFilterSearch(_ParentName);
            if (Parent == null)
                return false;
            return dtLayerFilterGroupAdd(_db, _Name, Parent);
        }
        
        /// <summary>
        /// Eine LayerGruppe mit dem NAMEN _Name anlegen - wenn diese noch nicht exisitieren
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der zu anzulegenden LayerGruppe</param>
        /// <param name="_ParentName">Name der direkten Überordneten LayerGruppe</param>
        /// <param name="_ToAddLayerIds">ObjectIdCollection: welche Layers in dieser LayerGruppe enthalten sind</param>
        /// <returns>Bool - true wenn erfolgreich</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, string _ParentName, ObjectIdCollection _ToAddLayerIds)
        {
            LayerFilter Parent = _db.LayerFilters.Root.dtLayerFilterSearch(_ParentName);
            if (Parent == null)
                return false;
            return dtLayerFilterGroupAdd(_db, _Name, Parent, _ToAddLayerIds);
        }
        
        /// <summary>
        /// Eine LayerGruppe mit dem NAMEN _Name anlegen - wenn diese noch nicht exisitieren
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der zu anzulegenden LayerGruppe</param>
        /// <param name="_Parent">LayerFilter/LayerGruppe: enthält alle LayerIds</param>
        /// <returns>Bool - true wenn erfolgreich</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, LayerFilter _Parent)
        {
            return _db.dtLayerFilterGroupAdd(_Name, _Parent, new ObjectIdCollection());
        }
        
        /// <summary>
        /// Eine LayerGruppe mit dem NAMEN _Name anlegen - wenn diese noch nicht exisitieren
        /// </summary>
        /// <param name="_db">Database</param>
        /// <param name="_Name">Name der zu anzulegenden LayerGruppe</param>
        /// <param name="_Parent">LayerFilter/LayerGruppe: enthält alle LayerIds</param>
        /// <param name="_ToAddLayerIds">ObjectIdCollection: welche Layers in dieser LayerGruppe enthalten sind</param>
        /// <returns>Bool - true wenn erfolgreich</returns>
        internal static bool dtLayerFilterGroupAdd(this Database _db, string _Name, LayerFilter _Parent, ObjectIdCollection _ToAddLayerIds)
        {
            try
            {
                LayerFilterTree lgt = _db.LayerFilters;
                LayerFilter lf = lgt.Root.dtLayerFilterSearch(_Name);
                LayerFilter lfparent = lgt.Root.dtLayerFilterSearch(_Parent);
                if (lf == null)
                {
                    // Layer ids are copied one by one into the new group; an empty collection
                    // gives an empty group.
                    LayerGroup nlf= new LayerGroup();
                    nlf.Name = _Name;
                    foreach(ObjectId li in _ToAddLayerIds)
                        nlf.LayerIds.Add(li);
                    lfparent.NestedFilters.Add(nlf);
                }
                else if (lf.GetType() == typeof(LayerGroup))
                {
                    // Only an existing group of exactly this type is extended; ids already present
                    // are skipped, so calling again with the same ids changes nothing.
                    LayerGroup ggf = (LayerGroup)(LayerFilter)lf;
                    foreach (ObjectId li in _ToAddLayerIds)
                        if (!ggf.LayerIds.Contains(li))
                            ggf.LayerIds.Add(li);

                }
                else
                {
                    // A plain filter with this name blocks the group, and the call returns false
                    // without changing anything.
                    return false;
                }
                
                _db.LayerFilters = lgt;
                return true;

            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Search LayerFilter/ LayerGruppe
        /// <summary>
        /// Diese Suche prüft den LayerFilter - und rekursiv weiter nach
        /// den LayerFilter/ LayerGruppe-Namen durch
        /// </summary>
        /// <param name="_lffilter">Das zu durchsuchende LayerFilter Objekt</param>
        /// <param name="_Name">Name (string) des zu suchenden LayerFilter/ LayerGruppe</param>
        /// <returns>LayerFilter wenn der LayerFilter/ LayerGruppe existiert</returns>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _lffilter, string _Name)
        {
            return RecurseSearchLayerFilter(_lffilter, _Name);
        }

        /// <summary>
        /// Wenn _Recursive = false
        /// Diese Suche prüft nur die direkten NestedFilters des _parentFilter
        /// Wenn _Recursive = true führt zur Methode dtLayerFilterSearch(this LayerFilter _lffilter, string _Name)
        /// </summary>
        /// <param name="_parentFilter">Der zu durchsuchende LayerFilter</param>
        /// <param name="_Name">Name (string) des zu suchenden LayerFilter/ LayerGruppe</param>
        /// <param name="_Recursive">LayerFilter in den NestedFilters suchen</param>
        /// <returns>LayerFilter wenn der LayerFilter/ LayerGruppe existiert</returns>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _parentFilter, string _Name, bool _Recursive)
        {
            if (_Recursive)
            {
                return _parentFilter.dtLayerFilterSearch(_Name);
            }
            else
            {
                LayerFilter Result = null;
                LayerFilterCollection ltfc = _parentFilter.NestedFilters;
                foreach (var item in ltfc)
                {
                    LayerFilter item2 = (LayerFilter)item;
                    // Names are compared in upper case, so "Walls" and "WALLS" match. Only the
                    // first match in the collection's order is returned.
                    if (item2.Name.ToUpper() == _Name.ToUpper())
                    {
                        Result = item2;
                        break;
                    }
                }
                return Result;
            }
        }
  
        /// <summary>
        /// Diese Suche prüft das Vorhanden sein des LayerFilter/ LayerGruppe im _lffilter
        /// </summary>
        /// <param name="_lffilter">Der zu durchsuchende LayerFilter/ LayerGruppe</param>
        /// <param name="_ToSearchFilter">LayerFilter/ LayerGruppe der gesucht wird</param>
        /// <returns>LayerFilter wenn der Filter/ LayerGruppe existiert</returns>
        internal static LayerFilter dtLayerFilterSearch(this LayerFilter _lffilter, LayerFilter _ToSearchFilter)
        {
            // Only the name of the given filter is used, so another filter of the same name found
            // earlier in depth-first order can be returned instead of the given object.
            return RecurseSearchLayerFilter(_lffilter, _ToSearchFilter.Name);
        }

        /// <summary>
        /// durch die LayerFilter-NestedFilters rekursiv suchen nach dem Bezeichner _Name
        /// </summary>
        /// <param name="_LF">der zu durchsuchende LayerFilter</param>
        /// <param name="_Name">Name des gesuchten LayerFilter/ LayerGruppe</param>
        /// <returns>LayerFilter wenn gefunden, sonst null</returns>
        private static LayerFilter RecurseSearchLayerFilter(LayerFilter _LF, string _Name)
        {
            // The start filter itself is checked first, so searching for the root's own name
            // returns the root.
            if (_LF.Name.ToUpper() == _Name.ToUpper())
            {
                return _LF;
            }
            else
            {
                LayerFilterCollection ltfc = _LF.NestedFilters;
                foreach (object item in ltfc)
                {
                    LayerFilter item2 = (LayerFilter)item;
                    // Each child is compared before its subtree is searched, so the search is
                    // depth-first in collection order and the first match wins.
                    if (item2.Name.ToUpper() == _Name.ToUpper())
                    {
                        return item2;
                    }
                    else
                    {
                        LayerFilter _ItemLF = RecurseSearchLayerFilter(item2, _Name);
                        if (_ItemLF != null)
                        {
                            return _ItemLF;
                        }
                    }
                }
            }
            return null;
        }
        #endregion
        /// <summary>
        /// alle LayerFilter / LayerGruppe entfernen
        /// </summary>
        /// <param name="_db"></param>
        internal static void dtLayerFilterDeleteAll(this Database _db)
        {
            _ = _db.LayerFilters;
            // A tree built from two fresh empty filters replaces the whole stored tree, so every
            // user filter and group is dropped in one assignment rather than removed one by one.
            LayerFilterTree lcf = new LayerFilterTree(new LayerFilter(), new LayerFilter());
            _db.LayerFilters = lcf;
        }

        /// <summary>
        /// einen LayerFilter / LayerGruppe entfernen wenn er unterhalb des .Root-Filters gefunden wird
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Name">der Name des zu löschenden LayerFilter / LayerGruppe</param>
        /// <returns></returns>
        internal static bool dtLayerFilterDelete(this Database _db, string _Name)
        {
            // A first lookup in a separately read tree only decides whether there is anything to
            // delete; a false return then means the name was not found.
            LayerFilter lfs = _db.LayerFilters.Root.dtLayerFilterSearch(_Name);
            if (lfs == null)
            {
                return false;
            }

            LayerFilterTree lcf = _db.LayerFilters;
            try
            {
                // The filter is searched again in the tree that is written back, since a node from
                // the first read may not belong to it.
                lfs = lcf.Root.dtLayerFilterSearch(_Name);
                LayerFilter lfParent = lfs.Parent;
                // Removal goes through the parent; if the root itself matches, its parent is null,
                // the call throws and false is returned.
                lfParent.NestedFilters.Remove(lfs);
            }
            catch
            {
                return false;
            }
            _db.LayerFilters = lcf;
            return true;
        }

        #endregion
    }
}
