using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Factory for labelled input controls. Most builders return {label, input}; the label's name
    /// is "lbl" + the property name so the pair can be matched later.
    /// </summary>
    public class ControlSamples
    {

        /// <summary>
        /// Präfix für die Bezeichnung.
        /// </summary>
        private static string _labelPrefix = "lbl";
        /// <summary>
        /// Präfix für Text Boxen.
        /// </summary>
        private static string _textBoxPrefix = "txt";
        /// <summary>
        /// Präfix für Combo Boxen.
        /// </summary>
        private static string _comboBoxPrefix = "cmb";

        /// <summary>
        /// Breite eines Textfeldes.
        /// </summary>
        public static int DefaultFieldWidth = 270;
        /// <summary>
        /// Per-character width for buttons; getButton reads it but relies on AutoSize for the
        /// actual size.
        /// </summary>
        public static int WidthPerLetter = 10;
        public static int DefautlListViewItemHeight = 20;



        /// <summary> 
        /// Ziel: Gibt eine TableLayoutPanel zurück als Container.
        /// </summary>
        private static Control getSimpleTable(string _name)
        {
            // Two columns at 20/80 percent for label and value, with a fixed 25-pixel first row
            // and auto-sized rows after it.
            return new TableLayoutPanel()
            {
                ColumnStyles = { new ColumnStyle(SizeType.Percent, 20F), new ColumnStyle(SizeType.Percent, 80F) },
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                Name = _name,
                RowStyles = { new RowStyle(SizeType.Absolute, 25F), new RowStyle(SizeType.AutoSize, 20F) },
                Size = new Size(825, 500),
                TabIndex = 0
            };
        }


        /// <summary> 
        /// Ziel: Gibt eine TableLayoutPanel zurück als Container.
        /// </summary>
        private static Control getSimpleTableOnlyColumns(string _name)
        {
            return new TableLayoutPanel()
            {
                ColumnStyles = { new ColumnStyle(SizeType.Percent, 30F), new ColumnStyle(SizeType.Percent, 70F) },
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                Name = _name,
                Size = new Size(825, 500),
                TabIndex = 0
            };
        }

        /// <summary> 
        /// Ziel: Gibt eine TableLayoutPanel zurück als Container.
        /// </summary>
        private static Control getSimpleTableBlank(string _name)
        {
            return new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                Name = _name,
                Size = new Size(825, 500),
                TabIndex = 0
            };
        }

        /// <summary>
        /// Ziel: Gibt eine eine Bezeichnung und eine leere Combobox.
        /// </summary>
        private static Control[] getComboBox(string _label, PropertyInfo _pi)
        {
            string _name = _pi.Name;
            Control[] _res = new Control[2];

            // Bezeichnung.
            Control _l = getLabel(_label, _name);
            _res[0] = _l;

            // Textfeld.
            ComboBox _cb = new ComboBox();
            // Created disabled; it is expected to be enabled elsewhere once editing is allowed.
            _cb.Enabled = false;
            _cb.FormattingEnabled = true;
            _cb.Name = _name;
            _cb.Size = new Size(DefaultFieldWidth, 21);
            _res[1] = _cb;

            // Fills the items and Tag from the property's ElementSet, if it has one.
            addElementSet(_cb, _pi);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt eine eine Bezeichnung und eine mit den Werten der ElementSet gefüllte ListView.
        /// </summary>
        private static Control[] getListView(string _label, PropertyInfo _pi)
        {
            string _name = _pi.Name;
            Control[] _res = new Control[2];

            // Bezeichnung.
            Control _l = getLabel(_label, _name);
            _res[0] = _l;

            // Listenansicht.
            ListView _lv = new ListView();
            _lv.Enabled = false;
            _lv.Name = _name;
            _lv.CheckBoxes = true;
            _lv.View = View.Details;
            _lv.Size = new Size(350, 300);
            _res[1] = _lv;

            // Returns the pair with an empty list view when there is no ElementSet or the named
            // set property is missing.
            ElementSet _eles = ControlSamples.getElementSet(_pi);
            if (_eles == null)
                return _res;
            string _propName = _eles.SetName;
            PropertyInfo _eleSetProp = _pi.DeclaringType.GetProperty(_propName);
            if (_eleSetProp == null)
                return _res;
            // The set property is read with a null target, so it must be static on the declaring
            // type.
            object _values = _eleSetProp.GetValue(null, null);
            // Assumes the set property is a generic collection; its first type argument defines
            // the columns.
            Type _cType = _eleSetProp.PropertyType.GetGenericArguments()[0];
            
            ClBuilder.createListViewColumn(_lv, _cType);

            IEnumerable<object> _collection = ((System.Collections.IEnumerable)_values).Cast<Object>();
            int _rowCount = ClBuilder.createListViewItems(_lv, _collection.ToList());

            // One row height per item plus one for the header: 5 rows at 20 give 120 pixels.
            _lv.Height = DefautlListViewItemHeight * (_rowCount+1);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Combobox mit Bezeichnung zurück. Wenn die Auswahl leer ist, dann wird dem Validator darüber informiert.
        /// </summary>
        private static Control[] getSimpleComboBox(string _label, PropertyInfo _pi, Validator _val)
        {
            Control[] _res = getComboBox(_label, _pi);

            _res[1].TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateTrue((Control)_sender);
            };

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt ListView mit Bezeichnung zurück. Beim Anhaken eines Eintrags wird der Validator informiert.
        /// </summary>
        private static Control[] getSimpleListView(string _label, PropertyInfo _pi, Validator _val)
        {
            Control[] _res = getListView(_label, _pi);

            ((ListView)_res[1]).ItemChecked += delegate(object _sender, ItemCheckedEventArgs _e)
            {
                _val.validateTrue((Control)_sender);
            };

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt die Combobox mit Bezeichnung zurück. Die Auswahl muss aus dem Datensatz stammen. 
        /// </summary>
        private static Control[] getInSetSimpleComboBox(string _label, PropertyInfo _pi, Validator _val)
        {
            Control[] _res = getComboBox(_label, _pi);

            _res[1].TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateIsInSet((Control)_sender);
            };
            // Validates once at build time so the initial empty state is already reported before
            // any typing.
            _val.validateIsInSet(_res[1]);

            return _res;
        }


        

        /// <summary>
        /// Ziel: Gibt eine eine Bezeichnung und eine leere Textbox.
        /// </summary>
        private static Control[] getText(string _label, string _name)
        {
            Control[] _res = new Control[2];

            // Bezeichnung.
            Control _l = getLabel(_label, _name);
            _res[0] = _l;

            // Textfeld.
            TextBox _t = new TextBox();
            _t.Name = _name;
            // Every text box starts read-only; validation handlers are attached either way.
            _t.ReadOnly = true;
            _t.Size = new Size(DefaultFieldWidth, 20);
            _res[1] = _t;

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt einen Knopf zurück. Initial ist der Knopf deaktiviert.
        /// </summary>
        private static Button getButton(string _label, string _name)
        {
            Button _b = new Button();
            _b.Enabled = false;
            _b.Name = _name;
            _b.Text = _label;
            int _l = _label.Length;
            int _wid = WidthPerLetter;
            _b.AutoSize = true;
            int _s = _b.Width;
            return _b;
        }

        /// <summary>
        /// Ziel: Gibt einen Knopf mit Bezeichnung zurück. 
        /// Der Knopf ist mit einem Click-Event verbunden und startet die entsprechende Methode (_m).
        /// </summary>
        private static Control getSimpleButtonClick(string _label, MethodInfo _mi, object _data, Validator _val)
        {
            // The button is named after the method so it can be found by name.
            Button _b = getButton(_label, _mi.Name);

            _b.Click += delegate(object sender, EventArgs e)
            {
                // Invokes a parameterless instance method on _data; exceptions arrive wrapped in
                // TargetInvocationException.
                _mi.Invoke(_data, null);
            };

            return _b;
        }
        
        /// <summary>
        /// Ziel: Gibt Textbox mit Bezeichnung zurück. Die Textbox enthält keinerlei Validierung.
        /// </summary>
        private static Control[] getSimpleText(string _label, string _name, Validator _val)
        {
            Control[] _res = getText(_label, _name);

            _res[1].TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateTrue((Control)_sender);
            };

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Textbox mit Bezeichnung zurück. Die Textbox muss eine Zahl sein, die nicht unter 0 sein darf. 
        /// </summary>
        private static Control[] getPositiveNumberSimpleText(string _label, string _name, Validator _val)
        {
            Control[] _res = getText(_label, _name);

            ((TextBox)_res[1]).TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validatePositiveNumber((Control)_sender);
            };
            // Initial check so the validator knows the state before the first edit.
            _val.validatePositiveNumber(_res[1]);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Textbox mit Bezeichnung zurück. Die Textbox muss nicht leer sein. 
        /// </summary>
        private static Control[] getNotEmptySimpleText(string _label, string _name, Validator _val)
        {
            Control[] _res = getText(_label, _name);

            ((TextBox)_res[1]).TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateEmptyInput((Control)_sender);
            };
            _val.validateEmptyInput(_res[1]);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Textbox mit Bezeichnung zurück. Die Textbox muss nicht leer sein.
        /// Zudem wird festgestellt ob bei abweichung der Eingabe der entsprechende Datensatz nicht bereits vorhanden ist.
        /// </summary>
        private static Control[] getNotEmptyNewSimpleText(string _label, PropertyInfo _pi, Validator _val)
        {
            string _name = _pi.Name;
            Control[] _res = getText(_label, _name);
            // For a TextBox, addElementSet stores only the set in Tag, which validateEmptyInputNew
            // can compare against.
            addElementSet(_res[1], _pi);
            ((TextBox)_res[1]).TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateEmptyInputNew((Control)_sender);
            };
            _val.validateEmptyInputNew(_res[1]);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Textbox mit Bezeichnung zurück. Die Textbox muss nicht leer sein.
        /// Zudem wird festgestellt ob bei abweichung der Eingabe der entsprechende Datensatz nicht bereits vorhanden ist.
        /// </summary>
        private static Control[] getNotEmptyNewSimpleText(string _label, string _name, Validator _val)
        {
            Control[] _res = getText(_label, _name);
            ((TextBox)_res[1]).TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateEmptyInputNew((Control)_sender);
            };
            _val.validateEmptyInputNew(_res[1]);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Passwortfeld mit Bezeichnung zurück. Die Eingabe muss nicht leer sein.
        /// </summary>
        private static Control[] getNotEmptySimplePassword(string _label, string _name, Validator _val)
        {
            Control[] _res = getText(_label, _name);
            TextBox _txt = (TextBox)_res[1];
            // Masks input only; the text is still held in plain form in Text.
            _txt.PasswordChar = '*';
            _txt.TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateEmptyInput((Control)_sender);
            };
            _val.validateEmptyInput(_res[1]);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Textbox mit Bezeichnung zurück. Die Texbox muss ein Kalenderformat haben.
        /// </summary>
        private static Control[] getSimpleCalenderText(string _label, string _name, Validator _val)
        {
            Control[] _res = getText(_label, _name);

            ((TextBox)_res[1]).TextChanged += delegate(object _sender, EventArgs _e)
            {
                // Edits run the date check, but the initial state is checked only for emptiness.
                _val.validateDateInput((Control)_sender);
            };
            _val.validateEmptyInput(_res[1]);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt Textbox mit Bezeichnung zurück. Die Textbox darf auch leer sein oder muss eine Zahl sein die nicht unter 0 ist.
        /// </summary>
        private static Control[] getEmptyOrPositiveNumberSimpleText(string _label, string _name, Validator _val)
        {
            Control[] _res = getText(_label, _name);

            ((TextBox)_res[1]).TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateEmptyOrPositiveNumber((Control)_sender);
            };
            _val.validateEmptyOrPositiveNumber(_res[1]);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt ein Textfeld zurück, das einen nicht editierbaren Text beinhaltet.
        /// </summary>
        private static Control[] getTextArea(string _label, string _name)
        {
            Control[] _res = getText(_label, _name);

            ((TextBox)_res[1]).Multiline = true;
            // Rückabwickeln, da es wie Control und nicht wie TextBox behandelt wird.
            int _h = ((TextBox)_res[1]).Height;
            ((TextBox)_res[1]).Height = _h * 4;

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt eine CheckBox zurück.
        /// </summary>
        private static Control[] getCheckBox(string _label, string _name)
        {
            Control[] _res = new Control[2];

            // Bezeichnung.
            Control _l = getLabel(_label, _name);
            _res[0] = _l;

            // Textfeld.
            Control _t = new CheckBox();
            _t.Name = _name;
            _t.Enabled = false;
            _res[1] = _t;

            return _res;
        }
        

        /// <summary>
        /// Ziel: Gibt eine Textbox mit Bezeichnung zurück. Die Texbox ist ein Textfeld, das einen nicht bearbeitbaren Text enthält.
        /// </summary>
        private static Control[] getSimpleTextArea(string _label, string _name, Validator _val)
        {
            Control[] _res = getTextArea(_label, _name);

            _res[1].TextChanged += delegate(object _sender, EventArgs _e)
            {
                _val.validateTrue((Control)_sender);
            };

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt die Checkbox mit Bezeichnung zurück.
        /// </summary>
        private static Control[] getSimpleCheckBox(string _label, string _name, Validator _val)
        {
            Control[] _res = getCheckBox(_label, _name);

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt eine Control für einen komplexen Fall zurück. Das Steuerelement beinhaltet mehrere Eingabeunterfelder.
        /// Hierfür werden die InputProperities der js Attribut verwendet.
        /// </summary>
        private static Control[] getComplexObjectControl(string _label, PropertyInfo _p, Validator _val)
        {
            // Sub-properties come from ClBuilder.getOrderedPrperties and are built into a nested
            // table.
            return getComplexObjectControl(_label, _p.Name, ((IEnumerable<object>)ClBuilder.getOrderedPrperties(_p)).ToList<object>(), _val);
        }

        /// <summary>
        /// Ziel: Gibt eine Control für einen komplexen Fall zurück. Das Steuerelement beinhaltet mehrere Eingabeunterfelder.
        /// </summary>
        private static Control[] getComplexObjectControl(string _label, string _name, List<object> _pis, Validator _val)
        {
            Control[] _res = new Control[2];

            // Bezeichnung.
            Control _l = getLabel(_label, _name);

            // ComObjControl, die die Informationen der neuen Validator_Klasse speichert.
            ComObjControl _cObj = new ComObjControl(_name, null, null);
            // Container-Element.
            TableLayoutPanel _tCon = ClBuilder.buildTableInputs(_cObj.MainGroup, _name, _val, _pis, 0, TableLayoutPanelCellBorderStyle.None, null);

            // Registers the inner table with the control's data before setDimension, so the sizing
            // can see it.
            _cObj.TableContainers.Add(_tCon, _cObj.Data);
            _cObj.setDimension();

            _res[0] = _l;
            _res[1] = _cObj;

            return _res;
        }

        /// <summary>
        /// Ziel: Gibt eine Control für einen komplexen Fall zurück. Das Steuerelement beinhaltet mehrere Eingabeunterfelder.
        /// Hierfür werden die InputProperities des Datenobjekts verwendet.
        /// </summary>
        private static Control[] getComplexObjectControl(string _label, string _name, object _o, Validator _val)
        {
            Control[] _res = new Control[2];

            // Bezeichnung.
            Control _l = getLabel(_label, _name);

            // Here ComObjControl builds its own inner inputs from the data object _o with the
            // given validator.
            ControlBuilder.UI.ComObjControl _cObj = new ControlBuilder.UI.ComObjControl(_name, _val, _o);

            _res[0] = _l;
            _res[1] = _cObj;

            return _res;
        }





        

        /// <summary>
        /// Ziel: Gibt eine Bezeichnungsfeld mit dem angegeben Namen, um mit einem anderen Steuerlement verbunden zu werden, zurück. 
        /// </summary>
        private static Control getLabel(string _label, string _name)
        {
            Control _l = new Label();

            _l.AutoSize = true;
            // Prefix keeps label names distinct from input names, which use the bare property
            // name.
            _l.Name = _labelPrefix + _name;
            _l.Size = new Size(16, 13);
            _l.Text = _label;

            return _l;
        }

        /// <summary>
        /// Ziel: Soll die Liste der Combobox mit Elemente füllen.
        /// </summary>
        private static void addItems(ComboBox _c, string[] _values)
        {
            foreach (string _item in _values)
            {
                _c.Items.Add(_item);
            }
        }

        /// <summary>
        /// Ziel: Gibt das Eigenschaft vom Typ ElementSet zurück, falls es von der Eigenschaft unterstützt wird. Bei Misserfolg ist es null.
        /// </summary>
        private static ElementSet getElementSet(PropertyInfo _p)
        {

            object[] _customAttributes = _p.GetCustomAttributes(typeof(ElementSet), false);

            if (_customAttributes.Length == 0)
            {
                return null;
            }


            // Only the first ElementSet counts.
            return (ElementSet)_customAttributes[0];
        }

        /// <summary>
        /// Ziel: Veranlasst das bei einer Texteingabe das Steuerlement das Validator informiert.
        /// Dabei wird der Schlüselwert _vk zur Validierung vom Validator der entsprechenden Methode zurück gibt ob die
        /// eingabe gültig ist oder nicht und der Eingabefeldschlüssle _em für den Eingabefehler. 
        /// </summary>
        private static void addOnTextChanged(Control _c, Validator _v, ValidatorsKey _vk, ErrorMessageKey _em)
        {
            _c.TextChanged += delegate(object _sender, EventArgs _e)
            {
                _v.validate(_c, _vk, _em);
            };
        }

           
        /// <summary>
        /// Ziel: Gibt ein Array mit Bezeichnungsteil und Inputteil zum Datenfeld anhand des Typs der Eigenschaft zurück.
        /// </summary>
        public static Control[] getSample(CSamplesKey _cs, PropertyInfo _pi, string _label = null, Validator _val = null)
        {
            // Unknown keys return null. SimpleTable returns a one-element array, not a label/input
            // pair.
            switch (_cs)
            {
                case CSamplesKey.SimpleText:
                    return getSimpleText(_label, _pi.Name, _val);
                case CSamplesKey.PositiveNumberSimpleText:
                    return getPositiveNumberSimpleText(_label, _pi.Name, _val);
                case CSamplesKey.EmptyOrPositiveNumberSimpleText:
                    return getEmptyOrPositiveNumberSimpleText(_label, _pi.Name, _val);
                case CSamplesKey.NotEmptySimpleText:
                    return getNotEmptySimpleText(_label, _pi.Name, _val);
                case CSamplesKey.SimpleCalenderText:
                    return getSimpleCalenderText(_label, _pi.Name, _val);
                case CSamplesKey.NotEmptyNewSimpleText:
                    return getNotEmptyNewSimpleText(_label, _pi, _val);
                case CSamplesKey.NotEmptySimplePassword:
                    return getNotEmptySimplePassword(_label, _pi.Name, _val);
                case CSamplesKey.SimpleTextArea:
                    return getSimpleTextArea(_label, _pi.Name, _val);
                case CSamplesKey.SimpleComboBox:
                    return getSimpleComboBox(_label, _pi, _val);
                case CSamplesKey.InSetSimpleComboBox:
                    return getInSetSimpleComboBox(_label, _pi, _val);
                case CSamplesKey.SimpleListView:
                    return getSimpleListView(_label, _pi, _val);
                case CSamplesKey.SimpleCheckBox:
                    return getSimpleCheckBox(_label, _pi.Name, _val);
                case CSamplesKey.ComplexObjectControl:
                    return getComplexObjectControl(_label, _pi, _val);
                case CSamplesKey.SimpleTable:
                    Control[] _tt = new Control[1] { getSimpleTable(_pi.Name) };
                    return _tt;
            }
            return null;
        }

        /// <summary>
        /// Ziel: Gibt ein Control zurück, die mit einer Mehode des _data-Objekts verknüpft ist. 
        /// </summary>
        public static Control getSample(CSamplesKey _cs, MethodInfo _mi, string _label, object _data, Validator _val=null)
        {
            switch (_cs)
            {
                case CSamplesKey.SimpleButtonClick:
                    return getSimpleButtonClick(_label, _mi, _data, _val);

            }
            return null;
        }

        /// <summary>
        /// Ziel: Gibt ein Control nur anhand der Container_Schlüssel _cs und dem Namen des Containers _name zurück.
        /// </summary>
        public static Control getSample(CSamplesKey _cs, string _name)
        {
            switch (_cs)
            {
                case CSamplesKey.SimpleTable:
                    return getSimpleTable(_name);
                case CSamplesKey.SimpleTableOnlyColumns:
                    return getSimpleTableOnlyColumns(_name);
                case CSamplesKey.SimpleTableBlank:
                    return getSimpleTableBlank(_name);
            }
            return null;
        }

        /// <summary>
        /// Ziel - Reagiert auf die Art des Validerungsevents _ve im jeweiligen Steuerelement _c. Die Validierung _vk wird mithilfe des Validators
        /// _v überprüft. Dabei wird der eventuelle Eingabefehler mit _em mitgenommmen. 
        /// </summary>
        public static void addValidation(Control _c, Validator _v, ValidatorsKey _vk, ValidationsEvent _ve, ErrorMessageKey _em)
        {
            switch (_ve)
            {
                case ValidationsEvent.OnTextChanged:
                    addOnTextChanged(_c, _v, _vk, _em);
                    break;
            }
        }

        /// <summary>
        /// Ziel: Setzt ein Control auf die Werte der ElementSet, falls vorhanden, die vom Control _c zur Eigenschung _p.
        /// </summary>
        public static void addElementSet(Control _c, PropertyInfo _p)
        {
            ElementSet _eles = getElementSet(_p);
            if (_eles == null)
                return;
            string _propName = _eles.SetName;
            PropertyInfo _eleSetProp = _p.DeclaringType.GetProperty(_propName);
            if (_eleSetProp == null)
                return;
            // Reads the static set and stores it in Tag for validators; ComboBoxes also receive
            // the display strings.
            object _values = _eleSetProp.GetValue(null, null);

            Type _type = _p.ReflectedType;
            Type _eletype = typeof(List<>);
            // The result of MakeGenericType is discarded, so these lines have no effect on _c.
            _eletype.MakeGenericType(_type);

            _c.Tag = _values;

            // An exact type check: TextBox subclasses fall through to the ComboBox cast.
            if (_c.GetType() == typeof(TextBox))
                return;

            // Any control that is neither a TextBox nor a ComboBox makes the cast throw.
            string[] _valueInText = getElementSetValues(_values);
            addItems((ComboBox)_c, _valueInText);
        }

        /// <summary>
        /// Ziel: Gibt die Werte der ElementSet als Array zurück.
        /// </summary>
        public static string[] getElementSetValues(object _o)
        {
            // Returns an empty array for an empty set, for non-string elements whose type lacks a
            // Key attribute, or when Key names no member.
            string[] _res = new string[0];

            IEnumerable<object> _oe = ((System.Collections.IEnumerable)_o).Cast<Object>();
            int _cnt = _oe.Count();
            if (_cnt == 0)
                return _res;

            int _i = 0;
            Type _fType = null;
            PropertyInfo _nameP = null;
            MethodInfo _nameM = null;
            bool _IsString = false;

            foreach (object _e in ((System.Collections.IEnumerable)_o))
            {
                // Type, Key and accessor are resolved from the first element only; later elements
                // must share that type.
                if (_i == 0)
                {
                    _fType = _e.GetType();
                    if (_fType != typeof(string))
                    {
                        // Key.Name names a property or a parameterless method that returns the
                        // display string.
                        object[] _customAttributes = _fType.GetCustomAttributes(typeof(Key), false);

                        if (_customAttributes.Length == 0)
                            return _res;

                        Key _k = (Key)_customAttributes[0];
                        string _name = _k.Name;

                        _nameP = _fType.GetProperty(_name);
                        if (_nameP == null)
                        {
                            _nameM = _fType.GetMethod(_name);
                            if (_nameM == null)
                                return _res;
                        }
                    }
                    else
                        _IsString = true;
                    _res = new string[_cnt];
                }
                string _value = "";

                if(!_IsString)
                    _value = _nameP != null ? (string)_nameP.GetValue(_e, null) : (string)_nameM.Invoke(_e, null);
                else
                    _value = (string)_e;
                _res[_i] = _value;

                _i++;
            }

            return _res;
        }

        public static  Control[] buildComplexObjectControl(string _label, string _name, object _o, Validator _val)
        {
            return getComplexObjectControl(_label, _name, _o, _val);
        }
    }
}
