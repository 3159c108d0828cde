namespace frmsExtensions
{
    partial class DirectorySelector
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectorySelector));
            this.lbl1 = new System.Windows.Forms.Label();
            this.chbSubdirec = new System.Windows.Forms.CheckBox();
            this.btnSelectFolder = new System.Windows.Forms.Button();
            this.txtSelectFolder = new System.Windows.Forms.TextBox();
            this.folderBrowseDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl1
            // 
            this.lbl1.AutoSize = true;
            this.lbl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl1.Location = new System.Drawing.Point(12, 9);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(116, 13);
            this.lbl1.TabIndex = 1;
            this.lbl1.Text = "Verzeichnis wählen";
            // 
            // chbSubdirec
            // 
            this.chbSubdirec.AutoSize = true;
            this.chbSubdirec.Checked = true;
            this.chbSubdirec.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbSubdirec.Location = new System.Drawing.Point(25, 25);
            this.chbSubdirec.Name = "chbSubdirec";
            this.chbSubdirec.Size = new System.Drawing.Size(178, 17);
            this.chbSubdirec.TabIndex = 2;
            this.chbSubdirec.Text = "Unterverzeichnisse untersuchen";
            this.chbSubdirec.UseVisualStyleBackColor = true;
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectFolder.Image")));
            this.btnSelectFolder.Location = new System.Drawing.Point(25, 48);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(26, 25);
            this.btnSelectFolder.TabIndex = 3;
            this.btnSelectFolder.UseVisualStyleBackColor = true;
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // txtSelectFolder
            // 
            this.txtSelectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectFolder.Enabled = false;
            this.txtSelectFolder.Location = new System.Drawing.Point(57, 51);
            this.txtSelectFolder.Name = "txtSelectFolder";
            this.txtSelectFolder.ReadOnly = true;
            this.txtSelectFolder.Size = new System.Drawing.Size(300, 20);
            this.txtSelectFolder.TabIndex = 4;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(212, 108);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(145, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "übernehmen";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // DirectorySelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 143);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtSelectFolder);
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.chbSubdirec);
            this.Controls.Add(this.lbl1);
            this.Name = "DirectorySelector";
            this.Text = "Startverzeichnis festlegen";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl1;
        private System.Windows.Forms.CheckBox chbSubdirec;
        private System.Windows.Forms.Button btnSelectFolder;
        private System.Windows.Forms.TextBox txtSelectFolder;
        private System.Windows.Forms.FolderBrowserDialog folderBrowseDlg;
        private System.Windows.Forms.Button btnOK;
    }
}
