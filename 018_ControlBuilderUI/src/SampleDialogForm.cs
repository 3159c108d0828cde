/*
 * Shows an editing dialog for any object. The constructor links the object to the form through the
 * object's setParent method, if it has one. ClBuilder then builds an input table for the object's
 * ordered properties in the upper split panel, fills it with the object's values and runs the edit
 * pass with AppState.None. OK copies the inputs back into the object before closing, while Cancel
 * only closes. The caller reads the result through getValue, which calls the object's own getValue
 * method by reflection, and update runs the optional callback passed to the constructor.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
// ReSharper disable UnusedMember.Local

namespace ControlBuilder.UI
{
    //Sample Dialog Window
    public class SampleDialogForm : Form
    {
        //Variables
        private object _dataObject;
        private Control _container;
        private Validator _validatorObject;
        private readonly Func<bool> _updateFunc;

        //Constructors for Form
        public SampleDialogForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// _uf may be left out; update then does nothing.
        /// </summary>
        public SampleDialogForm(string _label, object _d, Func<bool> _uf = null)
        {
            InitializeComponent();

            _dataObject = _d;
            
            //Set the datas Parent           
            if (_dataObject != null)
            {
                // This runs before any ClBuilder step, so the object already holds this form by
                // the time its table is built and shown.
                setParent(_dataObject);
            }


            _updateFunc = _uf;

            Text = _label;
            Name = _label;

            // The same validator is later passed to buildTableInputs, which ties input checks to
            // this form's error provider.
            _validatorObject = new Validator(_errorProviderObject);

            // With a null object, no table is built and _container stays null. showData and
            // editData would skip their work anyway, because they check _dataObject.
            if (_dataObject != null)
            {
                //Build table
                buildPanel1();
                //show and edit data
                showData();
                // buildPanel1 must run first, because both calls pass _container to ClBuilder.
                editData();
            }
        }

        //Constructs the Dialog GUI, positions all the elements by bringing in a container
        private void buildPanel1()
        {
            //Builds the Tables and Container, refer to ClBuilder for the list of contruction methods
            _container = ClBuilder.buildTableInputs(_splitContainerObject.Panel1, "", _validatorObject,
                ClBuilder.getOrderedPrperties(_dataObject), 1, TableLayoutPanelCellBorderStyle.None, null);
        }

        //Builds the Datauodate, refer to ClBuilder for the list of contruction methods
        private void updateDataFromInputs()
        {
            // The object that ClBuilder returns replaces _dataObject, so getValue later reads from
            // that object.
            _dataObject = ClBuilder.updateDataFromInputs(_container, _dataObject);
        }

        //Shows the Datashowing method, refer to ClBuilder for the list of contruction methods
        public void showData(bool _showValue = true)
        {
            if (_dataObject != null)
            {
                // Null is passed where ComObjControl passes its pending modified values, so only
                // the object's own property values are shown.
                ClBuilder.showData(_container, _dataObject, null, _showValue);
            }
        }


        //Uses the Databuilding method, refer to ClBuilder for the list of contruction methods
        public void editData()
        {
            if (_dataObject != null)
            {
                ClBuilder.editData(_container, _dataObject, AppState.None, false);
            }
        }

        //Cancel Button
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        //OK Button
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only OK copies the inputs into the object. Cancel closes without this step.
            updateDataFromInputs();
            Close();
        }

        //Gets the value of the Data
        public object getValue()
        {
            // The method is looked up by name. If the object has no public method called getValue,
            // the result is null. Otherwise the method is called with no arguments.
            MethodInfo _getValueMethod = _dataObject.GetType().GetMethod("getValue");

            return _getValueMethod == null ? null : _getValueMethod.Invoke(_dataObject, null);
        }

        //Update the update function
        public void update()
        {
            if (_updateFunc != null)
            {
                // The callback's bool result is not used here.
                _updateFunc.Invoke();
            }
        }

        //Sets the parent for the object
        public void setParent(object _o)
        {
            //Get the setParent method
            MethodInfo _setParentMethod = _o.GetType().GetMethod("setParent");

            // An object without a public setParent method is left alone. An object with one
            // receives this form as its only argument.
            if (_setParentMethod != null)
            {
                //Set its parent
                _setParentMethod.Invoke(_o, new object[] {this});
            }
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider _errorProviderObject;
        private System.Windows.Forms.SplitContainer _splitContainerObject;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._errorProviderObject = new System.Windows.Forms.ErrorProvider(this.components);
            this._splitContainerObject = new System.Windows.Forms.SplitContainer();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._errorProviderObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerObject)).BeginInit();
            this._splitContainerObject.Panel2.SuspendLayout();
            this._splitContainerObject.SuspendLayout();
            this.SuspendLayout();
            // 
            // _errorProviderObject
            // 
            this._errorProviderObject.ContainerControl = this;
            // 
            // _splitContainerObject
            // 
            this._splitContainerObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainerObject.Location = new System.Drawing.Point(0, 0);
            this._splitContainerObject.Name = "_splitContainerObject";
            this._splitContainerObject.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _splitContainerObject.Panel2
            // 
            this._splitContainerObject.Panel2.Controls.Add(this.btnCancel);
            this._splitContainerObject.Panel2.Controls.Add(this.btnOK);
            this._splitContainerObject.Size = new System.Drawing.Size(354, 167);
            this._splitContainerObject.SplitterDistance = 109;
            this._splitContainerObject.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(12, 17);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(135, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(207, 17);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(135, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SampleDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 167);
            this.Controls.Add(this._splitContainerObject);
            this.Name = "SampleDialogForm";
            this.Text = "SampleForm";
            ((System.ComponentModel.ISupportInitialize)(this._errorProviderObject)).EndInit();
            this._splitContainerObject.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerObject)).EndInit();
            this._splitContainerObject.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
