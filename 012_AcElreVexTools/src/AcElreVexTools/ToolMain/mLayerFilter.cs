/*
 * Lists, selects, clears and rebuilds the layer filters of the drawing held by mInitialize._db.
 * LayerFilterTree objects are read from the database, changed, and assigned back to
 * Database.LayerFilters. Searches go through SearchLayerFilter, which writes its result into the
 * static _FoundedLayerFilter. SetCurrent and CreateLayerFilter read that field right after
 * searching, so a search must run before each read. Listing walks the tree recursively and counts
 * every nested filter in _LayerFiltersExist. The other recursive helpers collect filters into
 * lists or pass them to CreateLayerFilter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Autodesk.AutoCAD.Runtime;
using acMain;
using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.AutoCAD.EditorInput;

using Autodesk.AutoCAD.LayerManager;

namespace AcElreVexTools.ToolMain
{
    class mLayerFilter:acMain.acMain
    {

        #region Layerfilter
        /// <summary>
        /// Count of filters visited by the listing recursion. Liste resets it to zero first, while
        /// SetCurrent does not, so each SetCurrent call adds to the previous total.
        /// </summary>
        private static int _LayerFiltersExist = 0;
        /// <summary>
        /// Result slot of the last search, null when nothing matched. CreateLayerFilter also moves
        /// it up the ancestor chain while rebuilding.
        /// </summary>
        private static LayerFilter _FoundedLayerFilter;

        /// <summary>
        /// Prints the current filter tree, then prompts for a name (default XREF, spaces allowed).
        /// When that filter is found anywhere in the tree, it becomes current: a new
        /// LayerFilterTree is built from the existing root and the found filter and assigned to the
        /// database.
        /// </summary>
        public static void SetCurrent()
        {
            acMain.acMain._myInit();
            LayerFilterTree _lft = mInitialize._db.LayerFilters;
            RecurseLayerFilter(_lft.Root, 0);
            PromptStringOptions _pso = new PromptStringOptions("\nLayerfilter aktuell setzen. Nam: ");
            _pso.AllowSpaces = true;
            _pso.DefaultValue = "XREF";
            _pso.UseDefaultValue = true;
            PromptResult _pr = mInitialize._ed.GetString(_pso);
            if (_pr.Status == PromptStatus.OK)
            {
                string _name = _pr.StringResult;
                LayerFilterTree _lft2 = mInitialize._db.LayerFilters;

                SearchLayerFilter(_name, _lft2.Root);
                if (_FoundedLayerFilter != null)
                {
                    mInitialize._ed.WriteMessage("\nFilter " + _pr.StringResult + " gefunden.");

                    _lft2 = new LayerFilterTree(_lft2.Root, _FoundedLayerFilter);
                    
                    mInitialize._db.LayerFilters = _lft2;
                                        
                    // The answer Ja sets InvertLayerFilter. Any other answer, or a prompt result
                    // other than OK, clears it.
                    PromptKeywordOptions _pko = new PromptKeywordOptions("\nLayerfilter invertieren?");
                    _pko.Keywords.Add("Ja");
                    _pko.Keywords.Add("Nein");
                    _pko.Keywords.Default = "Ja";
                    PromptResult _prkey = mInitialize._ed.GetKeywords(_pko);
                    if (_prkey.Status == PromptStatus.OK && _prkey.StringResult == "Ja")
                    {
                        Autodesk.AutoCAD.Internal.LayerUtilities.InvertLayerFilter = true;
                    }
                    else
                    {
                        Autodesk.AutoCAD.Internal.LayerUtilities.InvertLayerFilter = false;
                    }
                }
                else
                {
                    mInitialize._ed.WriteMessage("\nFilter " + _pr.StringResult + " existiert nicht!");
                }
            }

        }

        /// <summary>
        /// Replaces the whole filter tree with one built from two new, empty filters as root and
        /// current filter, dropping every existing filter.
        /// </summary>
        public static void Delete()
        {
            acMain.acMain._myInit();            
            using (Transaction _tr = mInitialize._db.TransactionManager.StartTransaction())
            {
                    
                LayerFilterTree _lft = mInitialize._db.LayerFilters;
                LayerFilterTree _lftNeu = new LayerFilterTree(new LayerFilter(), new LayerFilter());
                                
                mInitialize._db.LayerFilters = _lftNeu;
                _tr.Commit();
            }
        }

        public static void Liste()
        {
            acMain.acMain._myInit();
            LayerFilterTree _lft = mInitialize._db.LayerFilters;
            LayerFilter _lf = _lft.Root;
            LayerFilterCollection _lfc = _lf.NestedFilters;
            _LayerFiltersExist = 0;
            RecurseLayerFilter(_lft.Root, 0);
        }

        /// <summary>
        /// Groups filters by parent. Each pass takes the first filter left, collects every filter
        /// that shares its Parent, removes them from _deepestLF, and stores the group under that
        /// parent. The input list ends empty, and because a parent's whole group is removed at
        /// once, Hashtable.Add never sees the same parent twice. Example: [A1, B1, A2] with parents
        /// A, B, A gives {A: [A1, A2], B: [B1]}.
        /// </summary>
        private static Hashtable GetStructure(List<LayerFilter> _deepestLF, List<LayerFilter> _ListALL)
        {
            Hashtable _Hashtable = new Hashtable();
            while (_deepestLF.Count > 0)
            {
                LayerFilter _ParentFilter = _deepestLF[0].Parent;
                List<LayerFilter> _lstLF = new List<LayerFilter>();
                _lstLF.Add(_deepestLF[0]);
                for (int i = 1; i < _deepestLF.Count; i++)
                {
                    if (_deepestLF[i].Parent == _ParentFilter)
                    {
                        _lstLF.Add(_deepestLF[i]);
                    }
                }
                foreach (LayerFilter _lf in _lstLF)
                {
                    _deepestLF.Remove(_lf);
                }
                _Hashtable.Add(_ParentFilter, _lstLF);
            }
            return _Hashtable;
        }
        /// <summary>
        /// Appends every descendant of _LF to _LSTLF and returns it: all direct children first,
        /// then each child's subtree in turn. Example: a root with children A and B, where A has
        /// child A1, yields A, B, A1.
        /// </summary>
        private static List<LayerFilter> LayerFilterRecurse(LayerFilter _LF, List<LayerFilter> _LSTLF)
        {
            List<LayerFilter> _lst = new List<LayerFilter>();
            LayerFilterCollection _LFC = _LF.NestedFilters;
            IEnumerator _enum = _LFC.GetEnumerator();
            while (_enum.MoveNext())
            {
                LayerFilter _lfl = (LayerFilter)_enum.Current;
                _lst.Add(_lfl);
                _LSTLF.Add(_lfl);
            }
            foreach (LayerFilter _lf in _lst)
            {
                _LSTLF=LayerFilterRecurse(_lf, _LSTLF);
            }
            return _LSTLF;
        }

        /// <summary>
        /// Prints each nested filter's name and passes its name, expression and parent to
        /// CreateLayerFilter before descending into it.
        /// </summary>
        private static void RecurseLayerFilter(LayerFilter _LF, LayerFilter _PLF)
        {
            LayerFilterCollection _childLF = _LF.NestedFilters;
            int _childcount=_childLF.Count;
            IEnumerator _childenum = _childLF.GetEnumerator();
            for (int i = 0; i <_childcount; i++)
            {
                LayerFilter _JuniorLF = _childLF[i];
                mInitialize._ed.WriteMessage("\n" + _JuniorLF.Name);

                mLayerFilter.CreateLayerFilter(_JuniorLF.Name, _JuniorLF.FilterExpression, _JuniorLF.Parent);
                
                RecurseLayerFilter(_JuniorLF, _JuniorLF.Parent);
            }
        }

        /// <summary>
        /// Prints the tree depth-first. Direct children of the starting filter get "-&gt;" with no
        /// tab, their children one tab before it, the next level two tabs, and so on.
        /// </summary>
        private static void RecurseLayerFilter(LayerFilter _LF, int _level)
        {
            LayerFilterCollection _childLF = _LF.NestedFilters;
            IEnumerator _childenum = _childLF.GetEnumerator();
            while (_childenum.MoveNext())
            {
                _LayerFiltersExist++;
                object _objAcD = _childenum.Current;
                LayerFilter _JuniorLF = (LayerFilter)_objAcD;
                string _Indent = "->";
                for (int i = 0; i < _level; i++)
                {
                    _Indent = "\t" + _Indent;
                }
                mInitialize._ed.WriteMessage("\n" + _Indent + _JuniorLF.Name);
                RecurseLayerFilter(_JuniorLF, _level + 1);
            }
        }

        /// <summary>
        /// Adds a filter with the given name and expression to the tree. An empty expression adds
        /// nothing, and any exception inside is caught and ignored.
        /// </summary>
        private static void CreateLayerFilter(string _Name, string _FilterExpression, LayerFilter _ParentLFilter)
        {
            if (_FilterExpression != "")
            {
                try
                {
                    LayerFilter _lf = new LayerFilter();
                    _lf.Name = _Name;                    
                    _lf.FilterExpression = _FilterExpression;
                    // A null parent, or a parent that has no parent itself (the root), sends the
                    // new filter straight into the root's nested filters in the else branch.
                    if (_ParentLFilter != null && _ParentLFilter.Parent!=null)
                    {
                        LayerFilterTree _lft2 = mInitialize._db.LayerFilters;
                        // The parent is found again by name in a freshly read tree. When several
                        // filters share that name, the last match from SearchLayerFilter is used.
                        mLayerFilter.SearchLayerFilter(_ParentLFilter.Name, _lft2.Root);
                        if (_FoundedLayerFilter != null)
                        {
                            LayerFilterCollection _LFC = _lft2.Root.NestedFilters;
                            List<LayerFilter> _allLF = new List<LayerFilter>();
                            int _count = 0;
                            // _allLF collects the found filter followed by each ancestor up to the
                            // top, and _count is the number of ancestors. Example: root R > A > B
                            // with B found gives [B, A, R] and _count 2.
                            LayerFilter _LFTest = _FoundedLayerFilter;
                            _allLF.Add(_LFTest);
                            while (_LFTest.Parent != null)
                            {
                                _count += 1;
                                _LFTest = _LFTest.Parent;
                                _allLF.Add(_LFTest);
                            }
                            // Step f = 0 adds the new filter to the found one. Each later step
                            // removes the previous chain member from its parent, adds the updated
                            // one back, and moves _FoundedLayerFilter up. For [B, A, R]: B gets
                            // the filter, A re-adds B, and R re-adds A, leaving
                            // _FoundedLayerFilter and _LFTest both at R.
                            for (int f = 0; f <= _count; f++)
                            {
                                if (f == 0)
                                {
                                    _FoundedLayerFilter.NestedFilters.Add(_lf);
                                }
                                else
                                {
                                    _LFTest = _allLF[f];
                                    string _name = _allLF[f].Name;
                                    _allLF[f].NestedFilters.Remove(_allLF[f - 1]);
                                    _allLF[f].NestedFilters.Add(_FoundedLayerFilter);
                                    _FoundedLayerFilter = _allLF[f];
                                }
                            }
                            //einmal alle FoundedLayerfilter subfilter löschen und neu anlegen
                            int _subfilters = _LFC.Count;
                            for (int ll = 0; ll < _subfilters; ll++)
                            {
                                LayerFilter _lfdel = _LFC[ll];
                                try
                                {
                                    _LFC.Remove(_lfdel);
                                }
                                catch
                                {
                                }
                            }
                            // The root collection is then refilled from the top chain member's
                            // nested filters. A failed single add or remove is ignored, so the
                            // loop continues.
                            _subfilters = _LFTest.NestedFilters.Count;
                            for (int ll = 0; ll < _subfilters; ll++)
                            {
                                LayerFilter _lfdel = _LFTest.NestedFilters[ll];
                                try
                                {
                                    _LFC.Add(_lfdel);
                                }
                                catch
                                {
                                }
                            }
                        }
                        // The changed tree is assigned back to the database in both branches.
                        mInitialize._db.LayerFilters = _lft2;
                    }
                    else
                    {
                        LayerFilterTree _lft2 = mInitialize._db.LayerFilters;
                        LayerFilterCollection _lfc = _lft2.Root.NestedFilters;
                        _lfc.Add(_lf);
                        mInitialize._db.LayerFilters = _lft2;
                    }
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Clears the previous result before searching, so a null _FoundedLayerFilter afterwards
        /// means no match below _lffilter. The filter passed in is not compared itself.
        /// </summary>
        private static void SearchLayerFilter(string _Name, LayerFilter _lffilter)
        {
            _FoundedLayerFilter = null;
            RecurseSearchLayerFilter(_lffilter, _Name);
        }

        /// <summary>
        /// Compares names case-insensitively and descends only into filters that do not match, so a
        /// match's own subtree is not searched. Later matches overwrite earlier ones, leaving the
        /// last one in enumeration order.
        /// </summary>
        private static void RecurseSearchLayerFilter(LayerFilter _LF, string _Name)
        {
            LayerFilterCollection _childLF = _LF.NestedFilters;
            IEnumerator _childenum = _childLF.GetEnumerator();
            while (_childenum.MoveNext())
            {
                object _objAcD = _childenum.Current;
                LayerFilter _JuniorLF = (LayerFilter)_objAcD;
                if (_JuniorLF.Name.ToUpper() == _Name.ToUpper())
                {
                    _FoundedLayerFilter = _JuniorLF;
                }
                else
                {
                    RecurseSearchLayerFilter(_JuniorLF, _Name);
                }
            }
        }

        #endregion
    }
}
