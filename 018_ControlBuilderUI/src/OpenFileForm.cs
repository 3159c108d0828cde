/*
 * Lets the user pick a file through an OpenFileDialog and hands the chosen path back to the
 * caller. The select button copies the dialog's file name into a text box the user cannot edit,
 * Cancel clears that box before closing, and OK closes it unchanged. After the form closes, the
 * caller reads the result through getValue, which turns a blank box into null.
 */
using System;
using System.Windows.Forms;
// ReSharper disable UnusedMember.Local

namespace ControlBuilder.UI
{
    //Dialog Window to Open Files via openfiledialog
    public class OpenFileForm : Form
    {
        //Variables
        private Control _container;
        private Validator _validatorObject;

        //Constructors for Form
        public OpenFileForm()
        {
            InitializeComponent();
        }

        public OpenFileForm(string _label)
        {
            InitializeComponent();

            Text = _label;
            Name = _label;

            // The validator wraps this form's ErrorProvider, which InitializeComponent has just
            // created and attached to this form.
            _validatorObject = new Validator(_errorProviderObject);
        }

        //If cancel button clicked set all current stuff to empty and close the dialog
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the box is what makes getValue return null, which tells the caller a cancel
            // apart from a chosen file.
            txtFile.Text = "";
            Close();
        }

        //Bring up the open file dialog
        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            //Show the selector
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //Ok get the file name and close the selector
                txtFile.Text = openFileDialog1.FileName;
            }
        }

        //Just close it when ok is called
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The text box keeps the chosen path, so getValue still returns it after the form has
            // closed.
            Close();
        }

        //Return the value stored in the txt box when the form is closed
        public string getValue()
        {
            //Get the selected file if it's not nothing. (AKA the user didn't quit out of the selector)
            string retVal = txtFile.Text.Trim();
            // The text is trimmed first, so a box holding only spaces, such as "  ", also gives
            // null.
            if (retVal == "")
            {
                retVal = null;
            }
            return retVal;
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
        /// <summary>
        /// InitializeComponent disables this box, so the user can fill it only through the select
        /// button.
        /// </summary>
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._errorProviderObject = new System.Windows.Forms.ErrorProvider(this.components);
            this._splitContainerObject = new System.Windows.Forms.SplitContainer();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this._errorProviderObject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerObject)).BeginInit();
            this._splitContainerObject.Panel1.SuspendLayout();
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
            // _splitContainerObject.Panel1
            // 
            this._splitContainerObject.Panel1.Controls.Add(this.btnSelectFile);
            this._splitContainerObject.Panel1.Controls.Add(this.txtFile);
            // 
            // _splitContainerObject.Panel2
            // 
            this._splitContainerObject.Panel2.Controls.Add(this.btnCancel);
            this._splitContainerObject.Panel2.Controls.Add(this.btnOK);
            this._splitContainerObject.Size = new System.Drawing.Size(514, 119);
            this._splitContainerObject.SplitterDistance = 63;
            this._splitContainerObject.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(22, 17);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(135, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(367, 17);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(135, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtFile
            // 
            this.txtFile.Enabled = false;
            this.txtFile.Location = new System.Drawing.Point(12, 12);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(359, 20);
            this.txtFile.TabIndex = 2;
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(377, 10);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(125, 23);
            this.btnSelectFile.TabIndex = 3;
            this.btnSelectFile.Text = "Datei wählen";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // OpenFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 119);
            this.Controls.Add(this._splitContainerObject);
            this.Name = "OpenFileForm";
            this.Text = "OpenFileForm";
            ((System.ComponentModel.ISupportInitialize)(this._errorProviderObject)).EndInit();
            this._splitContainerObject.Panel1.ResumeLayout(false);
            this._splitContainerObject.Panel1.PerformLayout();
            this._splitContainerObject.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerObject)).EndInit();
            this._splitContainerObject.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
