using System;
using System.Reflection;

namespace ControlBuilder.UI
{
    /// <summary>
    /// ControlConfig ist eine Klasse die als Attribut von Properities dient und grundlegende Informationen
    /// speichert, die für das Bauen des Steuerlements unverzichtbar sind.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ControlConfig:Attribute
    {
        //AttributTyp der Daten
        private Type _type;
        //Schlüssel hilft bei der Erstellung einer speziellen Steuerlemente
        private CSamplesKey _controlKey;
        //Das Steuerlement ist entweder beschreibbar oder nur lesbar.
        private bool? _editable;
        //Das Steuerlement wird die Breite gestreckt. Betrifft nur Zeilen mit einer Spalte
        private bool _alwaysFill;
        //Bezeichnungstext vor dem Steuerlement.
        private string _label;
        //Breite der Bezeichnung. Aktuell nicht in Benutzung.
        private int _labelWidth;
        //Breite des Wertfeldes. Aktuell nicht in Benutzung.
        private int _valueWidth;
        //Höhe des Steuerelementes.
        private int _height;
        //Lage des Werts in einem ListView.
        private int _listViewColumn;

        /// <summary>
        /// Position used by sortControlConfigByListViewColumn to order properties; lower values
        /// come first.
        /// </summary>
        public int ListViewColumn { get { return _listViewColumn; } set { _listViewColumn = value; } }

        /// <summary>
        /// Fixed spacing of 5; there is no setter, so every configuration shares it.
        /// </summary>
        private int _xMargin = 5;
        public int XMargin
        {
            get
            {
                return _xMargin;
            }
        }

        private int _yMargin = 5;
        public int YMargin { get { return _yMargin; } }
        
        public Type Type { get { return _type; } set { _type = value; } }
        public CSamplesKey ControlKey { get { return _controlKey; } set { _controlKey = value; } }
        public bool? Editable { get { return _editable; } set { _editable = value; } }
        public bool AlwaysFill { get { return _alwaysFill; } set { _alwaysFill = value; } }

        public string Label { get { return _label; } set { _label = value; } }
        public int LabelWidth { get { return _labelWidth; } set { _labelWidth = value; } }
        public int ValueWidth { get { return _valueWidth; } set { _valueWidth = value; } }
        public int Height { get { return _height; } set { _height = value; } }

        /// <summary>
        /// Regardsloser Konstruktor, der unter der Annahme verwendet wird, dass es automatisch von dem Datentyp
        /// abgeleitet wird.
        /// </summary>
        /// <param name="_t">Datentyp.</param>
        /// <param name="_l">Bezeichnung.</param>
        /// <param name="_e">Editierbar.</param>
        /// <param name="_af">Allways fill.</param>
        /// <param name="_lw">Label-Width.</param>
        /// <param name="_vw">Value-Width.</param>
        /// <param name="_h">Höhe.</param>
        public ControlConfig(Type _t, string _l, bool _af, short _e, int _lvColumn, int _lw = 30, int _vw = 70, int _h = 20)
        {
            // This constructor leaves the control key as None, so the control is chosen from the
            // data type.
            _type = _t;

            _label = _l;

            // Tri-state mapping: 1 gives true, -1 gives false, any other short leaves null
            // (undecided).
            _editable = null;
            switch(_e)
            {
                case (short)1:
                    _editable = true;
                    break;
                case (short)-1:
                    _editable = false;
                    break;
            }

            _alwaysFill = _af;
            _listViewColumn = _lvColumn;

            _labelWidth = _lw;
            _valueWidth = _vw;
            _height = _h;

            _controlKey = CSamplesKey.None;
        }

        /// <summary>
        /// Key-driven constructor: the control comes from _sk and Type stays null. _editable is not
        /// reset here, so it keeps its default null for values other than 1 and -1.
        /// </summary>
        public ControlConfig(string _l, CSamplesKey _sk, bool _af, short _e, int _lvColumn, int _lw = 30, int _vw = 70, int _h = 20)
        {
            _label = _l;

            _controlKey = _sk;

            switch (_e)
            {
                case (short)1:
                    _editable = true;
                    break;
                case (short)-1:
                    _editable = false;
                    break;
            }

            _listViewColumn = _lvColumn;

            _alwaysFill = _af;
            _labelWidth = _lw;
            _valueWidth = _vw;
            _height = _h;

            _type = null;
        }


        public static int sortControlConfigByListViewColumn(ControlConfig _cc1, ControlConfig _cc2)
        {
            return _cc1.ListViewColumn.CompareTo(_cc2.ListViewColumn);
        }

        /// <summary>
        /// Comparison for List.Sort over properties. Properties without ControlConfig sort after
        /// marked ones, two unmarked ones sort by name, and two marked ones sort by ListViewColumn.
        /// </summary>
        public static int sortProperityInfosByListViewColumn(PropertyInfo _pi1, PropertyInfo _pi2)
        {

            object[] _pi1CustomAttributes = _pi1.GetCustomAttributes(typeof(ControlConfig), false);
            object[] _pi2CustomAttributes = _pi2.GetCustomAttributes(typeof(ControlConfig), false);

            // Non-short-circuit &; both sides are plain length checks, so the result matches &&.
            if (_pi1CustomAttributes.Length == 0 & _pi2CustomAttributes.Length == 0)
            {
                return _pi1.Name.CompareTo(_pi2.Name);
            }
            else if (_pi1CustomAttributes.Length == 0)
            {
                return 1;
            }
            else if (_pi2CustomAttributes.Length == 0)
            {
                return -1;
            }
            else
            {
                // Only the first ControlConfig is used; AttributeUsage does not allow multiples
                // anyway.
                return sortControlConfigByListViewColumn((ControlConfig)_pi1CustomAttributes[0], (ControlConfig)_pi2CustomAttributes[0]);
            }
        }

    }
}
