using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Shows one object, or each item of a generic list, as tables of inputs inside _mainGroup.
    /// Each table is stored in TableContainers together with the object it edits.
    /// </summary>
    public class ComObjControl : UserControl
    {
        //Validator Object
        private Validator _validatorObject;

        //Main Group
        public Control MainGroup
        {
            get { return _mainGroup; }
        }

        //table containers dictionary where objects are stored togethter with its table containers.
        public Dictionary<TableLayoutPanel, object> TableContainers;

        //this is the actual object bind to this control
        public object Data; //Object to be handled by this control

        //indicates it is generic (it's type is List<>)
        private bool _isGeneric;

        //Dictionary where temporary contents are stored to be updated in the interface.
        private Dictionary<string, object> _tempModifiedContents;

        //boolean if content must be updated in the thread called when content is modified.
        private bool _doContentUpdate;
        private Thread _thread;
        private bool _closeControl;

        public ComObjControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tables are built only when both data and a validator are given. The update thread starts
        /// either way and runs until the Disposed handler stops it.
        /// </summary>
        public ComObjControl(string _name, Validator _v, object _d)
        {
            InitializeComponent();

            //Handle close event
            Disposed += closeControl;

            //assign Object Variables
            _validatorObject = _v;
            Data = _d;
            Name = _name;

            if (Data != null & _validatorObject != null)
            {
                //if type is generic
                if (Data.GetType().IsGenericType && Data is IList)
                {
                    // A constructed generic type that is a list sets this flag, and build then reads
                    // Data as an IList.
                    _isGeneric = true;
                }

                build();
            }

            //start content update thread
            _thread = new Thread(() => updateContentThread());
            // This thread watches for redraws queued through updateModifiedContents and passes
            // them to the UI thread.
            _thread.Start();
        }

        private void closeControl(object _sender, EventArgs _e)
        {
            _closeControl = true;
        }

        //update when content is changed. multithreading.
        private void updateContentThread()
        {
            // The loop ends only after Disposed sets _closeControl. Until then it checks for
            // queued changes about once a second.
            while (!_closeControl)
            {
                if (!_doContentUpdate)
                {
                    //if update is set to false..
                    Thread.Sleep(1000);
                }
                else
                {
                    // The flag is cleared before updating, so a change queued during the update
                    // starts another pass.
                    _doContentUpdate = false;
                    if (IsHandleCreated)
                        BeginInvoke(new MethodInvoker(updateContent));
                }
            }
        }

        //update (rebuild gui) contents
        private void updateContent()
        {
            // Null means no change has been queued since the last redraw, because
            // updateDataTemporarily resets it.
            if (_tempModifiedContents != null)
            {
                updateDataTemporarily();
            }
        }

        //Builds the control
        private void build()
        {
            //Initialize container dictionary.
            TableContainers = new Dictionary<TableLayoutPanel, object>();

            if (_isGeneric)
            {
                //build from generic list
                buildListItems();
            }
            else
            {

                // The button table is built first because it is handed to the input table, which
                // places it with that object's inputs.
                TableLayoutPanel buttonContainer = ClBuilder.buildButtons(null, "", Data, _validatorObject,
                    ClBuilder.getButtonMethods(Data.GetType()));
                var container = ClBuilder.buildTableInputs(_mainGroup, "", _validatorObject, ClBuilder.getOrderedPrperties(Data), 0, TableLayoutPanelCellBorderStyle.None,
                    buttonContainer);

                // The object is given this control only after its table exists.
                setParent(Data);

                // Keyed by table, so show, edit, save and freeze find each object through its own
                // table.
                TableContainers.Add(container, Data);
            }

            //set dimensions
            setDimension();
        }
        
        //builds a database table equivalent gui using generic list objects
        private TableLayoutPanel buildListItems()
        {
            //Contains new Tablelayout panels.
            List<Control> _controlsList = new List<Control>();

            IList _items = Data as IList;
            
            // Each item gets its own table and buttons. An empty list yields an outer table with
            // no rows.
            foreach (object _o in _items)
            {
                TableLayoutPanel buttonContainer = ClBuilder.buildButtons(null, "", _o, _validatorObject,
                    ClBuilder.getButtonMethods(_o.GetType()));
                var container = ClBuilder.buildTableInputs(null, "", _validatorObject, ClBuilder.getOrderedPrperties(_o), 0, TableLayoutPanelCellBorderStyle.None,
                    buttonContainer);
                setParent(_o);
                TableContainers.Add(container, _o);

                _controlsList.Add(container);
            }

            // Only the per-item tables go into TableContainers. The outer table that stacks them
            // is placed in _mainGroup and is not recorded.
            return ClBuilder.buildTableInputs(_mainGroup, "", _validatorObject, _controlsList, 0, TableLayoutPanelCellBorderStyle.None);
        }

        //show data in screen.
        public void showData(bool _showValue)
        {
            if (Data != null && TableContainers != null)
            {
                foreach (KeyValuePair<TableLayoutPanel, object> _item in TableContainers)
                {
                    // Pending changes are passed along, so the inputs show unsaved values.
                    ClBuilder.showData(_item.Key, _item.Value, _tempModifiedContents, _showValue);
                }
            }
        }

        //Edit Data.
        public void editData(AppState _as)
        {
            if (Data != null && TableContainers != null)
            {
                foreach (KeyValuePair<TableLayoutPanel, object> _item in TableContainers)
                {
                    ClBuilder.editData(_item.Key, _item.Value, _as,false);
                }
            }
        }

        public void updateDataFromInputs()
        {
            if (Data != null && TableContainers != null)
            {
                foreach (KeyValuePair<TableLayoutPanel, object> _item in TableContainers)
                {
                    ClBuilder.updateDataFromInputs(_item.Key, _item.Value);
                }
            }
        }

        public void freezeData()
        {
            if (Data != null && TableContainers != null)
            {
                foreach (KeyValuePair<TableLayoutPanel, object> _item in TableContainers)
                {
                    ClBuilder.freezeData(_item.Key, _item.Value);
                }
            }
        }

        //just for getting width and height based of content.
        //sets dimensions so scrollbar is easy to implement.
        public void setDimension()
        {
            // The width is fixed. The height is the sum of the estimated table heights plus a 10
            // pixel margin, e.g. tables of 120 and 80 give 210.
            Width = 450;
            Height = 0;
            foreach (var keyValuePair in TableContainers)
            {
                Height += ClBuilder.estimateTableHeight(keyValuePair.Key);
            }
            Height += 10; 
        }

        //sets parent control to object calling this method.
        public void setParent(object _o)
        {
            //get method info
            MethodInfo _setParentMethod = _o.GetType().GetMethod("setParent");

            //if setParent method exists..
            if (_setParentMethod != null)
            {
                _setParentMethod.Invoke(_o, new object[]{this});
            }
        }

        //update contents when called. useful when one progression affects another property but data is saved only when saved.
        public void updateModifiedContents(string _name, object _obj)
        {
            if (_tempModifiedContents == null)
            {
                _tempModifiedContents = new Dictionary<string, object>();
            }

            //if contains key..
            if (_tempModifiedContents.ContainsKey(_name))
            {
                //update element
                _tempModifiedContents[_name] = _obj;
            }
            else
            {
                _tempModifiedContents.Add(_name, _obj);
            }

            // The redraw is passed to the UI thread within about a second.
            _doContentUpdate = true;
        }

        //use temporarily modified contents to variable changes real time.
        //then use editData to validate input and throw exception
        public bool updateDataTemporarily()
        {
            //_height of fields of rebuilt tables
            int _heightDiff = rebuildTable();

            //if there was a difference
            if (_heightDiff != 0)
            {
                // If this runs off the UI thread, the resize is sent to the UI thread.
                MethodInvoker method;
                if (InvokeRequired)
                {
                    method = () => { Height += _heightDiff; };
                    Invoke(method);
                }
                else
                {
                    Height += _heightDiff;
                }
            }
            
            //Data inputs are updated in tables and with tempModifiedContents
            showData(true);

            //edit data is used to for display of correct validations.
            editData(AppState.None);

            // Cleared only after showData, which still reads the pending values.
            _tempModifiedContents = null;
            return true;
        }

        //rebuilds controls in order to update data.
        public int rebuildTable()
        {
            int _oldHeight = 0;
            int _newHeight = 0;

            //if object and containers are set..
            if (Data != null && TableContainers != null)
            {
                foreach (KeyValuePair<TableLayoutPanel, object> _item in TableContainers)
                {
                    // Every pending change is checked against every table. GetProperty yields null
                    // when that object has no such property.
                    foreach (KeyValuePair<string, object> _tmc in _tempModifiedContents)
                    {
                        //check if setting has been changed somewhere and rebuild table if necessary.
                        Tuple<int, int> _heightPair = ClBuilder.rebuildTableInputs(_item.Key, _tmc.Key, _item.Value,
                            _item.Value.GetType().GetProperty(_tmc.Key), _validatorObject);

                        // Item1 is the new height and Item2 the old one. E.g. one table growing
                        // from 40 to 65 and one staying at 30 gives 95 - 70 = 25.
                        _newHeight += _heightPair.Item1;
                        _oldHeight += _heightPair.Item2;
                    }
                }
            }

            // A positive result grows the control and a negative one shrinks it.
            return _newHeight - _oldHeight;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Dispose can be reached from another thread, so base disposal is sent to the UI
            // thread.
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { base.Dispose(disposing); }));
            }
            else
            {
                base.Dispose(disposing);
            }
        }
        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private GroupBox _mainGroup;

        private void InitializeComponent()
        {
            this._mainGroup = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // _mainGroup
            // 
            this._mainGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGroup.Location = new System.Drawing.Point(0, 0);
            this._mainGroup.Name = "_mainGroup";
            this._mainGroup.Size = new System.Drawing.Size(418, 365);
            this._mainGroup.TabIndex = 0;
            this._mainGroup.TabStop = false;
            // 
            // ComObjControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGroup);
            this.Name = "ComObjControl";
            this.Size = new System.Drawing.Size(418, 365);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
