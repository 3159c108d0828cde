using System;
using System.Linq;
using System.Runtime;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace ControlBuilder.UI
{
    /// <summary>
    /// Central class that handles all the building of controls based
    /// on the given data
    /// </summary>
    public class ClBuilder
    {
        public static string EmptyString = "";

        #region <ControlBuilding>

        /// <summary>
        /// Creates a Form, that shows a dialog with default Label of when its logic is
        /// to create an error and show it to the user
        /// </summary>
        public static Form buildCustomDialogForm(string _label, object _data)
        {
            Form _sdf = new SampleDialogForm(_label, _data);
            return _sdf;
        }
        /// <summary>
        /// Replaces the input control named _name with one rebuilt from _dataProperty, keeping its
        /// cell. The result is (new height, old height), and (0, 0) when no control with that name
        /// exists, so a caller can resize the surrounding layout by the difference.
        /// </summary>
        public static Tuple<int,int> rebuildTableInputs(TableLayoutPanel _table, string _name, object _data, PropertyInfo _dataProperty, Validator _val)
        {
            // rebuild the control in the table with the given new Type as PropertyInfo
            int _hO = 0;int _hn= 0;
            object o = handleClassType(_dataProperty, _data);
            Control[] cs = _table.Controls.Find(_name, true);
            if (cs.Length == 0)
                return new Tuple<int, int>(_hn, _hO); 
            _hO = cs[0].Height; // take old height
            int _column = _table.GetColumn(cs[0]);
            int _row = _table.GetRow(cs[0]);
            if (_table.InvokeRequired)
            {
                // The control and the table can live on different threads, so each one is disposed
                // or removed through its own Invoke when needed.
                if (cs[0].InvokeRequired)
                {
                    cs[0].Invoke((MethodInvoker)delegate { cs[0].Dispose(); });
                }
                else
                    cs[0].Dispose();
                _table.Invoke((MethodInvoker)delegate { _table.Controls.Remove(cs[0]); });
            }
            else
            {
                cs[0].Dispose();
                _table.Controls.Remove(cs[0]);
            }
            // handleClassType returns a Tuple only for a ClassType property whose value is not
            // null. Any other property comes back as the PropertyInfo and gets a simple control.
            bool _isComplex = o.GetType() == typeof(Tuple<string, string, object>);
            if(_isComplex)
            {
                Tuple<string, string, object> to = (Tuple<string, string, object>)o;
                cs = buildComplexControl(to.Item1, to.Item2, to.Item3, _val);
            }
            else
            {
                PropertyInfo _p = (PropertyInfo)o;
                cs = buildSimpleControl(_val, _p);
            }
            // Index 1 of the built pair is the input; the label at index 0 is not added here
            // because only the input cell is replaced.
            if(_table.InvokeRequired)
                _table.Invoke((MethodInvoker)delegate { _table.Controls.Add(cs[1],_column,_row); });
            else
                _table.Controls.Add(cs[1], _column, _row);
            _hn = cs[1].Height;
            return new Tuple<int, int>(_hn, _hO);
        }
        /// <summary>
        /// Builds a two-column table: labels in column 0, inputs in column 1. An optional button
        /// strip goes first and spans both columns.
        /// </summary>
        public static TableLayoutPanel buildTableInputs(Control _parentControl, string _tableName, Validator _val, List<object> _pInfos,
                                                               int _rowCounterStart, TableLayoutPanelCellBorderStyle _s,
                                                        Control _buttons)
        {
            TableLayoutPanel t = (TableLayoutPanel)ControlSamples.getSample(CSamplesKey.SimpleTableOnlyColumns, _tableName);
            t.CellBorderStyle = _s;
            int _rowCounter;
            if (_buttons != null)
            {
                // A nested TableLayoutPanel is measured with estimateTableHeight rather than its
                // own Height, because the button row uses an absolute height.
                int _bh = _buttons.GetType() == typeof(TableLayoutPanel) ? 
                          estimateTableHeight((TableLayoutPanel)_buttons) : _buttons.Height;
                int i = t.RowStyles.Add(new RowStyle(SizeType.Absolute));
                t.RowStyles[i].Height = _bh;
                t.RowCount++;
                t.Controls.Add(_buttons, 0, _rowCounterStart);
                t.SetColumnSpan(_buttons, 2);
                _rowCounterStart++;
            }
            int _tabCounter = _pInfos.Count;
            // _rowCounter is set once and never advanced in the loop. Every input gets TabIndex
            // _pInfos.Count + _rowCounter. For example, 3 properties starting at row 0 give every
            // input TabIndex 4, while the labels get 0, 1 and 2.
            _rowCounter = _rowCounterStart == 0 ? _rowCounterStart + 1 : _rowCounterStart;
            // RowCount is reset to the start row, and the loop adds one row per property on top of
            // it.
            t.RowCount = _rowCounterStart;
            foreach(object _pO in _pInfos)
            {
                t.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                t.RowCount++;
                Control[] cs = null;
                // Entries are either a PropertyInfo or a (label, name, value) Tuple as produced by
                // getOrderedPrperties(object). No other entry type is handled.
                bool _isComplex = _pO.GetType() == typeof(Tuple<string, string, object>);
                if (_isComplex)
                {
                    Tuple<string, string, object> _cc = (Tuple<string, string, object>)_pO;
                    cs = buildComplexControl(_cc.Item1, _cc.Item2, _cc.Item3, _val);
                }
                else
                {
                    PropertyInfo _pi = (PropertyInfo)_pO;
                    cs = buildSimpleControl(_val, _pi);
                }
                cs[0].TabIndex = _rowCounterStart;
                cs[1].TabIndex = _tabCounter + _rowCounter;
                t.Controls.Add(cs[0], 0, _rowCounterStart);
                t.Controls.Add(cs[1], 1, _rowCounterStart);
                _rowCounterStart++;
            }
            if (_parentControl != null)
                _parentControl.Controls.Add(t);
            return t;
        }

        private static void tableLayoutPanel1_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            e.Graphics.DrawRectangle(new Pen(Color.Blue), e.CellBounds);
        }
        /// <summary>
        /// Doesnt use the param _pInfo. In this case the task is to create a table that is filled with da prepared
        /// control samples (e.g. Sample with a Image that contains empty space on the left and right side of the picture-
        /// Size in a table the width of the table )
        /// </summary>
        public static TableLayoutPanel buildTableInputs(Control _parentControl, string _tableName, Validator _val, List<Control> _csList,
                                                              int _rowCounterStart, TableLayoutPanelCellBorderStyle _s)
        {
            TableLayoutPanel t = (TableLayoutPanel)ControlSamples.getSample(CSamplesKey.SimpleTableOnlyColumns, _tableName);
            t.CellBorderStyle = _s;
            t.RowCount = _rowCounterStart;
            int _c = _csList.Count;
            // start from bottom to top
            for(int i = _c - 1; i > -1;i--)
            {
                Control _cs = _csList[i];
                // Each row gets an absolute height taken from the control, or from
                // estimateTableHeight for nested tables, so rows do not collapse to zero.
                int _cH = _cs.GetType() == typeof(TableLayoutPanel) ? estimateTableHeight((TableLayoutPanel)_cs) : _cs.Height;
                int rowIndex = t.RowStyles.Add(new RowStyle(SizeType.Absolute));
                t.RowStyles[rowIndex].Height = _cH;
                t.RowCount++;
                t.SetColumnSpan(_cs, 2);
                t.Controls.Add(_cs, 0, _rowCounterStart);
                _rowCounterStart++;
            }
            // _parentControl is dereferenced without a null check here, unlike the other
            // buildTableInputs overload.
            _parentControl.Controls.Add(t);
            return t;
        }
        /// <summary>
        /// Lays out one button per method in a single row 30 pixels high, each in its own AutoSize
        /// column. Returns null for a null or empty list. editButtons and freezeButtons later find
        /// these buttons by method name.
        /// </summary>
        public static TableLayoutPanel buildButtons(Control _parentControl, string _tableName, object _data,
                                                    Validator _val, List<MethodInfo> _mInfos)
        {
            if (_mInfos == null || _mInfos.Count == 0)
                return null;
            TableLayoutPanel t = (TableLayoutPanel)ControlSamples.getSample(CSamplesKey.SimpleTableBlank, _tableName);
            int _rowIndex = t.RowStyles.Add(new RowStyle(SizeType.Absolute));
            t.RowStyles[_rowIndex].Height = 30;
            foreach (MethodInfo mi in _mInfos)
            {
                int i = t.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                Tuple<Control, ButtonConfig> t2 = buildControl(_val, mi, _data);
                t.Controls.Add(t2.Item1, i, 0);
            }
            if (_parentControl !=null)
                _parentControl.Controls.Add(t);
            return t;
        }

        public static Control[] buildSimpleControl(Validator _val, PropertyInfo _p)
        {
            return buildControl(_val, _p);
        }
        /// <summary>
        /// Builds a compound control, which consists either of a two labels or a label and a button
        /// over a custom tag e.g. _label="ComObj Configuration", that might be prefilled with object text
        /// </summary>
        /// <param name="_label">The default text on the label1- also a tag, dedicated to create a prefilled string when copying data from class 1 to class 2</param>
        /// <param name="_name">The control name</param>
        /// <param name="_o">The object that inits the basic different constructors.</param>
        /// <param name="_val">The validator for the inputs</param>
        /// <returns>An array with the matching controls</returns>
        public static Control[] buildComplexControl(string _label, string _name, object _o, Validator _val)
        {
            return ControlSamples.buildComplexObjectControl(_label, _name, _o, _val);
        }
        #endregion
        #region <PrivateMethods>

        private static Control[] buildControl(Validator _val, PropertyInfo _p)
        {
            // Requires a ControlConfig attribute on the property; indexing [0] throws if it is
            // absent. A ControlKey of None gives null instead of a control pair.
            ControlConfig _c = (ControlConfig)_p.GetCustomAttributes(typeof(ControlConfig), false)[0];
            if(_c.ControlKey != CSamplesKey.None)
            {
                Control[] csControlKey = ControlSamples.getSample(_c.ControlKey, _p, _c.Label, _val);
                return csControlKey;
            }
            return null;
        }
        private static Tuple<Control, ButtonConfig> buildControl(Validator _val, MethodInfo _mi, object _data)
        {
            // Requires a ButtonConfig attribute on the method. A None key gives a null Tuple,
            // which buildButtons would then dereference.
            ButtonConfig _bC = (ButtonConfig)_mi.GetCustomAttributes(typeof(ButtonConfig), false)[0];
            ControlConfig _cC = _bC.Config;
            if (_cC.ControlKey == CSamplesKey.None)
                return null;
            return new Tuple<Control, ButtonConfig>(ControlSamples.getSample(_cC.ControlKey, _mi, _cC.Label, _data), _bC);
        }
        #endregion
        #region <PrivClassUtil>

        private static string getControlConfigLabel(PropertyInfo _p)
        {
            object[] _o = _p.GetCustomAttributes(typeof(ControlConfig), false);
            if (_o == null || _o.Length == 0)
                return EmptyString;
            ControlConfig _c = (ControlConfig)_o[0];
            return _c.Label;
        }
        private static void addValidations(Control _c, Validator _v, List<ValidationsUnit> _validations)
        {
            foreach(ValidationsUnit _vUnit in _validations)
            {
                ControlSamples.addValidation(_c, _v, _vUnit.ValKey, _vUnit.ValEvent, _vUnit.ErrKey);
            }
        }

        #endregion

        #region <GetAttributesMethods>

        /// <summary>
        /// Comparison for List.Sort. Properties with AttOrder sort before those without, and two
        /// properties without AttOrder are ordered by name.
        /// </summary>
        public static int sortPropertyInfo(PropertyInfo _p1, PropertyInfo _p2)
        {
            object[] _o1 = _p1.GetCustomAttributes(typeof(AttOrder), false);
            object[] _o2 = _p2.GetCustomAttributes(typeof(AttOrder), false);
            if (_o1.Length == 0 && _o2.Length == 0)
                return _p1.Name.CompareTo(_p2.Name);
            if (_o1.Length == 0)
                return 1;
            if (_o2.Length == 0)
                return -1;
            AttOrder _ao1 = (AttOrder)_o1[0];
            AttOrder _ao2 = (AttOrder)_o2[0];
            return _ao1.CompareTo(_ao2);
        }
        /// <summary>
        /// The AttOrder check decides presence, but the attribute objects are then cast to
        /// ButtonConfig, so ordering by Column holds only when those attribute instances are
        /// ButtonConfig.
        /// </summary>
        public static int sortMethodInfo(MethodInfo _mi1, MethodInfo _mi2)
        {
            object[] _o1 = _mi1.GetCustomAttributes(typeof(AttOrder), false);
            object[] _o2 = _mi2.GetCustomAttributes(typeof(AttOrder), false);
            if (_o1.Length == 0 && _o2.Length == 0)
                return _mi1.Name.CompareTo(_mi2.Name);
            if (_o1.Length == 0)
                return 1;
            if (_o2.Length == 0)
                return -1;
            ButtonConfig _bc1 = (ButtonConfig)_o1[0];
            ButtonConfig _bc2 = (ButtonConfig)_o2[0];
            return _bc1.Column.CompareTo(_bc2.Column);
        }
        public static List<MethodInfo> getButtonMethods(Type _t)
        {
            MethodInfo[] _mis = _t.GetMethods();
            List<MethodInfo> _retList = new List<MethodInfo>();
            foreach (MethodInfo _mi in _mis)
            {
                object[] _att = _mi.GetCustomAttributes(typeof(ButtonConfig), false);
                if (_att.Length != 0)
                {
                    _retList.Add(_mi);
                }
            }
            _retList.Sort(sortMethodInfo);
            return _retList;
        }
        
        /// <returns>An ordered list of all attributes by the attrOrder attribute</returns>
        public static List<PropertyInfo> getOrderedPrperties(Type _t)
        {
            PropertyInfo[] _ps = _t.GetProperties();
            List<PropertyInfo> _retList = new List<PropertyInfo>();
            foreach (PropertyInfo p in _ps)
            {
                object[] _att = p.GetCustomAttributes(typeof(AttOrder), false);
                if (_att.Length != 0)
                {
                    // 1. check if it has subclasses - if so it must have a parent property 
                    // - first add parent property to make parent control first
                    // - if no parent property is given use none basetype;
                    string _name = p.Name;
                    // GetProperty by name throws AmbiguousMatchException if the type has more than
                    // one public property with this name (for example, through hiding).
                    if(_t.GetProperty(_name) != null)
                    {
                        string _dependendName = getDependentProperty(p);
                        if(_dependendName != null)
                        {
                            PropertyInfo _pBase = _t.GetProperty(_dependendName);
                            if(_pBase != null && !_retList.Contains(_pBase))
                                _retList.Add(_pBase);
                        }
                        if (!_retList.Contains(p))
                            _retList.Add(p);
                    }
                }
            }
            _retList.Sort(sortPropertyInfo);
            return _retList;
        }
        public static List<PropertyInfo> getOrderedPrperties(PropertyInfo _p)
        {
            return getOrderedPrperties(_p.PropertyType);
        }

        /// <summary>
        /// Since there might be situations where some properties of _o (or properties of the class derived from _o)
        /// are classes themselves, that dont inherit from NotifyPropertiesBase, but instead implement their own ShowData
        /// method - they have to be represented as complex types of string, string, object, where the first string is
        /// the label placed on the first label, the second the name of the increased control/the complex control sample
        /// and the object is the object itself from which the complex control sample is build.
        /// </summary>
        public static List<object> getOrderedPrperties(object _o)
        {
            // Converts the ordered properties into the mixed list of PropertyInfo and (label,
            // name, value) tuples used by the show, edit, freeze and update methods.
            return handleClassTypes(getOrderedPrperties(_o.GetType()), _o);
        }

        #region <Lists>
        public static void createListViewColumn(ListView _lv, Type _type)
        {
            List<PropertyInfo> _pis = getOrderedPrperties(_type);
            if (_pis == null || _pis.Count == 0)
                return;
            List<string> _listViewColumns = getListViewColumns(_pis);
            if (_listViewColumns.Count == 0)
                return;
            foreach(string _v in _listViewColumns)
            {
                ColumnHeader _ch = _lv.Columns.Add(_v);
                // A width of -1 makes WinForms size the column to its longest item text.
                _ch.Width = -1;
            }

        }
        /// <summary>
        /// Returns the number of items added, or 1 when there are no objects or no property has a
        /// list view column. The type of the first object decides the columns for all of them.
        /// </summary>
        public static int createListViewItems(ListView _lv, List<object> _objs)
        {
            if (_objs == null || _objs.Count == 0)
                return 1;
            Type _type = _objs[0].GetType();
            List<PropertyInfo> _pis = getPropertyInfosByListViewColumn(_type);
            if (_pis == null || _pis.Count == 0)
                return 1;
            int _c = _objs.Count;
            ListViewItem[] _items = new ListViewItem[_c];
            for (int i = 0; i < _c; i++)
            {
                _items[i] = createListViewItem(_lv, _objs[i], _pis, false);
            }
            _lv.Items.AddRange(_items);
            return _c;
        }
        /// <summary>
        /// Creates a single list view item, that contains properties ordered as given by the sorted list of Ordered Property
        /// and if given, added to the list view
        /// </summary>
        public static ListViewItem createAndAddListViewItem(ListView _lv, object _o)
        {
            ListViewItem _retItem = null;
            List<PropertyInfo> _pis = getPropertyInfosByListViewColumn(_o.GetType());
            foreach (PropertyInfo _p in _pis)
            {
                string _name = EmptyString;
                object _valueO = _p.GetValue(_o);
                // A value whose conversion throws is shown as an empty string. The first property
                // becomes the item Text and Name, and later ones become sub-items in order.
                try {_name = Convert.ToString(_valueO);} catch{}
                if (_retItem == null)
                {
                    _retItem = new ListViewItem();
                    _retItem.Text = _name;
                    _retItem.Name = _name;
                }
                else
                {
                    _retItem.SubItems.Add(_name);

                }
            }
            // Throws NullReferenceException when no property qualifies, because _retItem is still
            // null. Tag keeps the source object so checked items can be mapped back in getValue
            // and setValue.
            _retItem.Tag = _o;
            _lv.Items.Add(_retItem);
            return _retItem;
        }
        
        /// <summary>
        /// Creates a single list view item depending, that contains properties ordered as given by the sorted list of Ordered Property
        /// and if given, added to the list view
        /// </summary>
        public static ListViewItem createListViewItem(ListView _lv, object _o, List<PropertyInfo> _pis, bool _addToListView)
        {
            ListViewItem _retItem = null;
            foreach (PropertyInfo _p in _pis)
            {
                string _name="";
                object _valueO = _p.GetValue(_o);
                try{ _name = Convert.ToString(_valueO); } catch { }
                if (_retItem == null)
                {
                    _retItem = new ListViewItem();
                    _retItem.Text = _name;
                    _retItem.Name = _name;
                }
                else
                {
                    _retItem.SubItems.Add(_name);

                }
            }
            _retItem.Tag = _o;
            if(_addToListView)
                _lv.Items.Add(_retItem);
            return _retItem;
        }
        /// <summary>
        /// Returns null rather than an empty list when the type has no ordered properties. Only
        /// properties whose ControlConfig has a ListViewColumn other than -1 are kept, sorted by
        /// that column.
        /// </summary>
        public static List<PropertyInfo> getPropertyInfosByListViewColumn(Type _type)
        {
            List<PropertyInfo> _pis = getOrderedPrperties(_type);
            if (_pis == null || _pis.Count == 0)
                return null;
            List<PropertyInfo> _retList = new List<PropertyInfo>(); 
            // first copy all property infos that have richtigen listviewcolumnconfig
            foreach(PropertyInfo _pi in _pis)
            {
                object[] _oA = _pi.GetCustomAttributes(typeof(ControlConfig), false);
                if(_oA!=null && _oA.Length!=0)
                {
                    // copy if it has the right list view column
                    ControlConfig _cC = (ControlConfig)_oA[0];
                    if (_cC.ListViewColumn != -1)
                        _retList.Add(_pi);
                }
            }
            // sort by listview column
            _retList.Sort(ControlConfig.sortProperityInfosByListViewColumn);
            return _retList; 
        }
        /// <summary>
        /// Extracts the List<> of Strings that should be shown in the list view headers in the right order
        /// </summary>
        private static List<string> getListViewColumns(List<PropertyInfo> _pis)
        {
            List<string> _retList = new List<string>();
            List<ControlConfig> _ccs = new List<ControlConfig>();
            foreach(PropertyInfo _pi in _pis)
            {
                object[] _oA = _pi.GetCustomAttributes(typeof(ControlConfig), false);
                if (_oA != null && _oA.Length != 0)
                {
                    ControlConfig _cc = (ControlConfig)_oA[0];
                    if(_cc.ListViewColumn != -1)
                    {
                        _ccs.Add(_cc);
                    }
                }
            }
            // Headers are sorted by the same ListViewColumn key as
            // getPropertyInfosByListViewColumn, so header order and sub-item order match.
            _ccs.Sort(ControlConfig.sortControlConfigByListViewColumn);
            foreach(ControlConfig _cc in _ccs)
            {
                _retList.Add(_cc.Label);
            }
            return _retList;
        }
        #endregion
        #region <HandleClassTypes>
        private static List<object> handleClassTypes(List<PropertyInfo> _pis, object _o)
        {
            // With no object, every entry stays a PropertyInfo, so no complex controls are
            // produced.
            if (_o == null)
                return _pis.ToList<object>();
            List<object> _retList = new List<object>();
            foreach (PropertyInfo _pi in _pis)
            {
                _retList.Add(handleClassType(_pi, _o));
            }
            return _retList;
        }
        private static object handleClassType(PropertyInfo _pi, object _o)
        {
            if (_o == null)
                return _pi;
            if(hasClassTypeAttribute(_pi))
            {
                object _objValue = null;
                // A getter that throws is treated like a null value, and the property falls back
                // to a simple control.
                try { _objValue = _pi.GetValue(_o, null); } catch { }
                if(_objValue != null)
                {
                    string _label = getControlConfigLabel(_pi);
                    string _name = _pi.Name;
                    return new Tuple<string, string, object>(_label, _name, _objValue);
                }
            }
            return _pi;
        }
        private static bool hasClassTypeAttribute(PropertyInfo _p)
        {
            object[] _oA = _p.GetCustomAttributes(typeof(ClassType), false);
            if (_oA.Length != 0)
                return true;
            return false;
        }
        #endregion
        #endregion

        #region <CommonMethods>
        #region <Properties>
        /// <summary>
        /// Extracts all PropertyInfos of an object with a given attribute (if given a type)
        /// </summary>
        public static List<PropertyInfo> getProperties(object _obj, Type _attributeType = null)
        {
            // Returns null, not an empty list, both when the type has no public properties and
            // when none carry _attributeType.
            PropertyInfo[] _pis = _obj.GetType().GetProperties();
            if (_pis.Length == 0)
                return null;
            if (_attributeType == null)
                return new List<PropertyInfo>(_pis);
            List<PropertyInfo> _piList = new List<PropertyInfo>();
            foreach (PropertyInfo _pi in _pis)
            {
                object[] _oarr = _pi.GetCustomAttributes(_attributeType, false);
                if (_oarr.Length != 0)
                    _piList.Add(_pi);
            }
            if (_piList.Count != 0)
                return _piList;
            return null;
        }
        #endregion
        #region <UIUtil>
        /// <summary>
        /// Sums, per table row, the tallest control in that row, counting each control as at least
        /// 30, plus a base of 10. For example, row 0 with heights 20 and 45 and row 1 with 25 gives
        /// 10 + 45 + 30 = 85. Nested tables are measured recursively and are not raised to the
        /// minimum.
        /// </summary>
        public static int estimateTableHeight(TableLayoutPanel _t)
        {
            int _minCnt = 30;
            int _tBaseHeight = 10;
            Dictionary<int, int> _maxHeightByRow = new Dictionary<int, int>();
            foreach (Control _c in _t.Controls)
            {
                int _cH = 0;
                if (_c.GetType() == typeof(TableLayoutPanel))
                    _cH = estimateTableHeight((TableLayoutPanel)_c);
                else
                {
                    try
                    {
                        _cH = _c.Height > _minCnt ? _c.Height : _minCnt;
                    }
                    catch
                    {
                        _cH += _minCnt;
                    }
                }
                int _row = _t.GetRow(_c);
                if (!_maxHeightByRow.ContainsKey(_row))
                    _maxHeightByRow.Add(_row, _cH);
                else
                if (_maxHeightByRow[_row] < _cH)
                    _maxHeightByRow[_row] = _cH;
            }
            foreach (KeyValuePair<int, int> _kvu in _maxHeightByRow)
            {
                _tBaseHeight += _kvu.Value;
            }
            return _tBaseHeight;
        }
        #endregion
        #region <DataUtil>
        /// <summary>
        /// Allows to copy single data to some predetermined elements in the _data object - that arent accessable in the class
        /// like Checkboxes - these extra elements are given to the handling class in the _toBeShownElements dictionary
        /// where the key has to be the name of the control and the value the standard object that could yield the control or
        /// the information from the control
        /// </summary>
        public static void showData(Control _parentControl, object _data, Dictionary<string, object> _toBeShownElements,
                                    bool _showValue = true)
        {
            // Only controls whose Name equals the property name, or the Tuple name for complex
            // properties, are filled. Properties without a matching control are skipped.
            List<object> _pOs = getOrderedPrperties(_data);
            foreach (object _pO in _pOs)
            {
                string _name;
                object _value = null;
                bool _isComplex = _pO.GetType() == typeof(Tuple<string, string, object>);
                if (!_isComplex)
                {
                    PropertyInfo _pI = (PropertyInfo)_pO;
                    _name = _pI.Name;
                    // if _toBeShownElements is null - show all is assumed
                    // or if dictionary contains the name explicitly
                    if (_toBeShownElements == null || _toBeShownElements.ContainsKey(_name))
                    {
                        Control[] cs = _parentControl.Controls.Find(_name, true);
                        if (cs.Length != 0)
                        {
                            // get Value - either use the dictionary or the given object
                            Control _ct = cs[0];
                            // A dictionary entry overrides the property value for that control.
                            _value = _toBeShownElements != null && _toBeShownElements.ContainsKey(_name) ?
                                     _toBeShownElements[_name] : _pI.GetValue(_data, null);
                            if (_ct.InvokeRequired)
                                _ct.Invoke((MethodInvoker)delegate { setValue(_ct, _pI, _value, _showValue); });
                            else
                                setValue(_ct, _pI, _value, _showValue);
                        }
                    }
                }
                else
                {
                    MethodInvoker _invoker = null;
                    Tuple<string, string, object> _t = (Tuple<string, string, object>)_pO;
                    _name = _t.Item2;
                    // if _toBeShownElements is null - show all is assumed
                    // otherwise show only the ones directly in the dictionary 
                    if (_toBeShownElements == null || _toBeShownElements.ContainsKey(_name))
                    {
                        Control[] cs = _parentControl.Controls.Find(_name, true);
                        if (cs.Length != 0)
                        {
                            // Complex entries must be ComObjControl instances; they fill
                            // themselves and ignore the dictionary value.
                            if (cs[0].InvokeRequired)
                                cs[0].Invoke(_invoker = delegate { ((ComObjControl)cs[0]).showData(_showValue); });
                            else
                                ((ComObjControl)cs[0]).showData(_showValue);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This methods makes all inputs that are marked as editable (see also user administration).
        /// Please note: Editablility does not mean that one of the editable inputs contains some changed values
        /// Editability does also depend on an application state
        /// </summary>
        public static void editData(Control _parentControl, object _data, AppState _as, bool _isAdmin)
        {
            // Simple inputs are only unlocked here, never locked, so freezeData is expected to run
            // first to set the locked starting state.
            List<object> _pOs = getOrderedPrperties(_data);
            foreach (object _pO in _pOs)
            {
                bool _isComplex = _pO.GetType() == typeof(Tuple<string, string, object>);
                if (_isComplex)
                {
                    Tuple<string, string, object> _t = (Tuple<string, string, object>)_pO;
                    Control[] _cs = _parentControl.Controls.Find(_t.Item2, true);
                    if (_cs.Length != 0)
                    {
                        ((ComObjControl)_cs[0]).editData(_as);
                    }
                }
                else
                {
                    // this process uses the classspecific Editable State of the control - so its beginning with a
                    // invalid state - the input must turned editable for allowed users in a second run
                    editSimpleData(_parentControl, (PropertyInfo)_pO, _isAdmin);
                }
            }
            editButtons(_parentControl, _data, _as);
        }
        #region <EditingMethods>
        public static void editSimpleData(Control _parentControl, PropertyInfo _p, bool _isAdmin)
        {
            ControlConfig _cc = (ControlConfig)_p.GetCustomAttributes(typeof(ControlConfig), false)[0];
            // A ControlConfig whose Editable is null falls back to the user's admin flag. An
            // explicit false keeps the input locked even for admins.
            bool? _editable = _cc.Editable ?? _isAdmin;
            if (_editable ?? false)
            {
                string _name = _p.Name;
                Control[] cs = _parentControl.Controls.Find(_name, true);
                if (cs.Length != 0)
                {
                    Control _c = cs[0];
                    // Controls that have ReadOnly are made writable through it. Controls without
                    // ReadOnly are enabled instead, so a TextBox stays enabled and only loses
                    // read-only mode.
                    PropertyInfo _p2 = _c.GetType().GetProperty("ReadOnly"); // not defined in all controls
                    if (_c.InvokeRequired)
                    {
                        if (_p2 != null)
                        {
                            _c.Invoke((MethodInvoker)delegate { _p2.SetValue(_c, false, null); });
                        }
                        else
                        {
                            PropertyInfo _p3 = _c.GetType().GetProperty("Enabled"); // not defined in all controls
                            if (_p3 != null)
                                _c.Invoke((MethodInvoker)delegate { _p3.SetValue(_c, true, null); });
                        }
                    }
                    else
                    {
                        if (_p2 != null)
                            _p2.SetValue(_c, false, null);
                        else
                        {
                            PropertyInfo _p3 = _c.GetType().GetProperty("Enabled"); // not defined in all controls
                            if (_p3 != null)
                                _p3.SetValue(_c, true, null);
                        }
                    }
                }
            }
        }
        public static void editButtons(Control _parentControl, object _data, AppState _as)
        {
            List<MethodInfo> _mis = getButtonMethods(_data.GetType());
            if (_mis.Count != 0)
            {
                foreach (MethodInfo _mi in _mis)
                {
                    // Only buttons whose ButtonConfig allows the current AppState are enabled.
                    // Others keep their current state.
                    ButtonConfig _bC = (ButtonConfig)_mi.GetCustomAttributes(typeof(ButtonConfig), false)[0];
                    if (_bC.isEditable(_as))
                    {
                        string _name = _mi.Name;
                        Control[] cs = _parentControl.Controls.Find(_name, true);
                        if (cs.Length != 0)
                        {
                            Control _c = cs[0];
                            if (_c.InvokeRequired)
                            {
                                // The found control must be a Button; any other control with the
                                // method's name makes this cast throw.
                                _c.Invoke((MethodInvoker)delegate { ((Button)_c).Enabled = true; });
                            }
                            else
                                ((Button)_c).Enabled = true;
                        }
                    }
                }
            }
        }
        public static void freezeData(Control _parentControl, object _data)
        {
            List<object> _pOs = getOrderedPrperties(_data);
            foreach (object _pO in _pOs)
            {
                bool _isComplex = _pO.GetType() == typeof(Tuple<string, string, object>);
                if (_isComplex)
                {
                    Tuple<string, string, object> _t = (Tuple<string, string, object>)_pO;
                    Control[] _cs = _parentControl.Controls.Find(_t.Item2, true);
                    if (_cs.Length != 0)
                    {
                        ((ComObjControl)_cs[0]).freezeData();
                    }
                }
                // simple props
                else
                {
                    freezeSimpleData(_parentControl, (PropertyInfo)_pO);
                }
            }
            freezeButtons(_parentControl, _data);
        }
        public static void freezeSimpleData(Control _parentControl, PropertyInfo _p)
        {
            ControlConfig _cc = (ControlConfig)_p.GetCustomAttributes(typeof(ControlConfig), false)[0];
            // A null Editable counts as editable here, so every input is locked except those
            // explicitly marked Editable = false. Those are left untouched.
            bool? _editable = _cc.Editable ?? true;
            if (_editable ?? true)
            {
                string _name = _p.Name;
                Control[] cs = _parentControl.Controls.Find(_name, true);
                if (cs.Length != 0)
                {
                    Control _c = cs[0];
                    PropertyInfo _p2 = _c.GetType().GetProperty("ReadOnly"); // not defined in all controls
                    if (_p2 != null)
                    {
                        _p2.SetValue(_c, true, null);
                    }
                    else
                    {
                        PropertyInfo _p3 = _c.GetType().GetProperty("Enabled"); // not defined in all controls
                        if (_p3 != null)
                            _p3.SetValue(_c, false, null);
                    }
                }
            }
        }
        public static void freezeButtons(Control _parentControl, object _data)
        {
            List<MethodInfo> _mis = getButtonMethods(_data.GetType());
            if (_mis.Count != 0)
            {
                foreach (MethodInfo _mi in _mis)
                {
                    ButtonConfig _bC = (ButtonConfig)_mi.GetCustomAttributes(typeof(ButtonConfig), false)[0];
                    string _name = _mi.Name;
                    Control[] cs = _parentControl.Controls.Find(_name, true);
                    if (cs.Length != 0)
                    {
                        Control _c = cs[0];
                        ((Button)_c).Enabled = false;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// The updateInput elements iterate over all used inputs in the complex form they represent and
        /// update the values in the data class they represent since all copyable elements within the class contain
        /// a Config Attribut and must be equal in name to the PropertyName set in the control sample in the GetConfigClass
        /// method. Invisible elements (like checkboxes) that represent and doe derive from base class ComObjectFormPanel
        /// must implement their own GetConfigClass and GetType methods (see sample in Example)
        /// </summary>
        public static object updateDataFromInputs(Control _parentControl, object _data)
        {
            // Writes edited values back into _data in the order of the ordered properties and
            // returns the same instance. Complex controls write their own values.
            List<object> _pOs = getOrderedPrperties(_data);
            foreach (object _pO in _pOs)
            {
                bool _isComplex = _pO.GetType() == typeof(Tuple<string, string, object>);
                if (_isComplex)
                {
                    Tuple<string, string, object> _t = (Tuple<string, string, object>)_pO;
                    Control[] _cs = _parentControl.Controls.Find(_t.Item2, true);
                    if (_cs.Length != 0)
                    {
                        ((ComObjControl)_cs[0]).updateDataFromInputs();
                    }
                }
                // simple props
                else
                {
                    updateSimpleDataFromInputs(_parentControl, (PropertyInfo)_pO, _data);
                }
            }
            return _data;
        }
        /// <summary>
        /// Updates a single PropertyInfo - Class in class that is represented by a element with the name of that PropertyInfo - Class
        /// </summary>
        public static object updateSimpleDataFromInputs(Control _parentControl, PropertyInfo _p, object _data)
        {
            // suppose editable=true as default - but not over the string value
            ControlConfig _cc = (ControlConfig)_p.GetCustomAttributes(typeof(ControlConfig), false)[0];
            // Editable null counts as editable. Inputs marked Editable = false are never written
            // back.
            bool? _editable = _cc.Editable ?? true;
            if (_editable ?? true)
            {
                string _name = _p.Name;
                Control[] cs = _parentControl.Controls.Find(_name, true);
                if (cs.Length != 0)
                {
                    var _c = cs[0];
                    object _oValue = getValue(_c, _p);
                    // handle decimals different due to culture setting comma-dot- both sides
                    if (_p.PropertyType == typeof(decimal))
                    {
                        // Dots and commas are turned into the current culture's decimal separator
                        // before parsing with the current culture. For example, "12.5" and "12,5"
                        // both parse as 12.5. A failed parse stores 0, because TryParse sets the
                        // out value to 0.
                        string _temp = _oValue.ToString();
                        string _sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        _temp = _temp.Replace(".", _sep).Replace(",", _sep);
                        decimal _dec = -1;
                        decimal.TryParse(_temp, out _dec);
                        _p.SetValue(_data, _dec, null);
                    }
                    else
                    if (_p.PropertyType == typeof(Int64))
                    {
                        string _temp = _oValue.ToString();
                        long _l = 0;
                        // Input that does not parse as Int64 is stored as 0.
                        long.TryParse(_temp, out _l);
                        _p.SetValue(_data, _l, null);
                    }
                    else
                    if (_p.PropertyType == typeof(int))
                    {
                        string _temp = _oValue.ToString();
                        int _l = 0;
                        // Input that does not parse as int, including values beyond its range, is
                        // stored as 0.
                        int.TryParse(_temp, out _l);
                        _p.SetValue(_data, _l, null);
                    }
                    else
                    if (_oValue is List<object> && !_p.PropertyType.IsInstanceOfType(_oValue))
                    {
                        // The checked items of a list view are copied into a list of the property's type.
                        IList _l = (IList)Activator.CreateInstance(_p.PropertyType);
                        foreach (object _o in (List<object>)_oValue)
                            _l.Add(_o);
                        _p.SetValue(_data, _l, null);
                    }
                    else
                        // Text is converted to the property's type (for example DateTime or double) with the current culture.
                        _p.SetValue(_data, _oValue is string ? Convert.ChangeType(_oValue, _p.PropertyType) : _oValue, null);
                }
            }
            return _data;
        }
        #endregion
        #region <ControlConfig in PropertyInfo attributes>
        public static string getDefaultValue(PropertyInfo _pi)
        {
            // DefaultValue here is the attribute type of this library, read through its string
            // Value. Returns an empty string when absent.
            object[] _objDefault = _pi.GetCustomAttributes(typeof(DefaultValue), false);
            if (_objDefault == null || _objDefault.Length == 0)
                return EmptyString;
            DefaultValue _ClassDefault = (DefaultValue)_objDefault[0];
            return _ClassDefault.Value;
        }
        public static string getDependentProperty(PropertyInfo _pi)
        {
            object[] _objDependency = _pi.GetCustomAttributes(typeof(Dependency), false);
            if (_objDependency == null || _objDependency.Length == 0)
                return null;
            Dependency _cDependency = (Dependency)_objDependency[0];
            return _cDependency.PropertyName;
        }
        private static string formatValue(string _value, PropertyInfo _pi)
        {
            // Null becomes empty and values are trimmed. A Formatter attribute is applied only to
            // non-empty text.
            if (_value == null)
                return EmptyString;
            _value = _value.Trim();
            if (_value == EmptyString)
                return _value;
            object[] _objFormatter = _pi.GetCustomAttributes(typeof(Formatter), false);
            if (_objFormatter == null || _objFormatter.Length == 0)
                return _value;
            Formatter _cFormatter = (Formatter)_objFormatter[0];
            _value = _cFormatter.formatString(_value);
            return _value;
        }
        #endregion
        #region <SetValueIntoControlSample>
        /// <summary>
        /// ListView Items are only checked if they are listed as properities in the _value object
        /// </summary>
        private static void setValue(Control _c, PropertyInfo _p, object _value, bool _showValue)
        {
            // show value if marked via ControlConfig attribute
            object[] cfgO = _p.GetCustomAttributes(typeof(ControlConfig), false);
            // GetCustomAttributes returns an empty array rather than null, so a property without
            // ControlConfig fails at [0].
            if (cfgO != null)
            {
                ControlConfig cfg = (ControlConfig)cfgO[0];
                // AlwaysFill forces the value to be shown even when the caller passed _showValue =
                // false.
                _showValue = _showValue || cfg.AlwaysFill;
            }
            // A CheckBox is set to the bool value. A null or non-bool value throws on the cast.
            if (_c.GetType() == typeof(CheckBox))
            {
                bool _b = (bool)_value;
                ((CheckBox)_c).Checked = _b;
            }
            else
            if (_c.GetType() == typeof(ListView))
            {
                ListView _lv = _c as ListView;
                // ListView items are checked when their Tag is in the value collection, and
                // existing checks are never removed.
                IEnumerable __c = (IEnumerable)_value;
                List<object> _objs = __c.Cast<object>().ToList();
                int _objSize = _objs.Count();
                if (_objSize > 0)
                {
                    foreach (ListViewItem _lvi in _lv.Items)
                    {
                        if (_objs.Contains(_lvi.Tag))
                            _lvi.Checked = true;
                    }
                }
            }
            else
            {
                string _s = EmptyString;
                if(_value!=null) // handle where DateTime as datatype
                {
                    _s = _value.ToString();
                    _s = formatValue(_s, _p);
                }
                string _d = getDefaultValue(_p);
                // A value equal to the property's default is shown as empty text, and getValue
                // turns empty text back into the default, so the default survives a round trip.
                bool _diff = _s != _d;
                string _set = _showValue && _diff ? _s : EmptyString;
                // When the control carries a Tag list, the shown text is removed from it, for
                // example from a combo's list of choices.
                if(_c.Tag != null)
                    updateControlsTag(_c, _set);
                _c.Text = _set;
            }
        }
        private static void updateControlsTag(Control _c, string _text)
        {
            // Empty text leaves the Tag unchanged. Otherwise the Tag must be enumerable and is
            // replaced by a new list without the first entry equal to _text.
            if (_text == "")
                return;
            object _tag = _c.Tag;
            if (_tag == null)
                return;
            IEnumerable _cUnknownTag = (IEnumerable)_tag;
            var _newTag = _cUnknownTag.Cast<object>().ToList();
            _newTag.Remove(_text);
            _c.Tag = _newTag;
        }
        # endregion
        #region <UpdateDataFromControlSamples>
        /// <summary>
        /// Listview Items are only Checked when they appears in the values PropertyInfo - some nullUnchecked ListViewItems
        /// are not changed (this is important for a correct hidden of some results like ComObj)
        /// </summary>
        private static object getValue(Control _c, PropertyInfo _p)
        {
            // Matching uses the exact type, so subclasses of CheckBox or ListView are read through
            // their Text.
            Type _type = _c.GetType(); ;
            if (_type == typeof(CheckBox))
                return ((CheckBox)_c).Checked;
            else
            if (_type == typeof(ListView))
            {
                // Only checked items with a non-null Tag are returned, so items without a source
                // object are never written back.
                List<object> _os = new List<object>();
                ListView _lv = _c as ListView;
                foreach (ListViewItem _lvi in _lv.Items)
                {
                    if (_lvi.Checked)
                    {
                        object _o = _lvi.Tag;
                        if (_o != null)
                            _os.Add(_o);
                    }
                }
                return _os;
            }
            else
            {
                // Whitespace-only text counts as empty and yields the property's default string.
                if (_c.Text.Trim() != EmptyString)
                    return formatValue(_c.Text, _p);
                else
                    return getDefaultValue(_p);
            }
        }
        #endregion
        #endregion
    }
}
