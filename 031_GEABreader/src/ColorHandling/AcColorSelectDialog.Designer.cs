namespace GEABreader.ColorHandling
{
    partial class AcColorSelectDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._acIndexColorUI = new AcIndexColorUI();
            this.pnlColorUI = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlColorUI.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _acIndexColorUI
            // 
            this._acIndexColorUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this._acIndexColorUI.Location = new System.Drawing.Point(0, 0);
            this._acIndexColorUI.Name = "_acIndexColorUI";
            this._acIndexColorUI.SelectedColor = null;
            this._acIndexColorUI.Size = new System.Drawing.Size(346, 262);
            this._acIndexColorUI.TabIndex = 0;
            // 
            // pnlColorUI
            // 
            this.pnlColorUI.Controls.Add(this._acIndexColorUI);
            this.pnlColorUI.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlColorUI.Location = new System.Drawing.Point(0, 0);
            this.pnlColorUI.Name = "pnlColorUI";
            this.pnlColorUI.Size = new System.Drawing.Size(346, 262);
            this.pnlColorUI.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 271);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(346, 30);
            this.panel2.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOK.Location = new System.Drawing.Point(266, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 30);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnCancel.Location = new System.Drawing.Point(0, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AcColorSelectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 301);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pnlColorUI);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(362, 340);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(362, 340);
            this.Name = "AcColorSelectDialog";
            this.Text = "AcColorSelectDialog";
            this.pnlColorUI.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private AcIndexColorUI _acIndexColorUI;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.Panel pnlColorUI;
    }
}
