namespace frmsExtensions
{
    partial class SelectListItemDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectListItemDialog));
            this.lst_TableStyles = new System.Windows.Forms.ListBox();
            this.lbl_ListDescription = new System.Windows.Forms.Label();
            this.cmd_selected = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lst_TableStyles
            // 
            this.lst_TableStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst_TableStyles.FormattingEnabled = true;
            this.lst_TableStyles.Location = new System.Drawing.Point(12, 27);
            this.lst_TableStyles.Name = "lst_TableStyles";
            this.lst_TableStyles.Size = new System.Drawing.Size(175, 212);
            this.lst_TableStyles.TabIndex = 0;
            this.lst_TableStyles.SelectedIndexChanged += new System.EventHandler(this.lst_TableStyles_SelectedIndexChanged);
            // 
            // lbl_ListDescription
            // 
            this.lbl_ListDescription.AutoSize = true;
            this.lbl_ListDescription.Location = new System.Drawing.Point(12, 9);
            this.lbl_ListDescription.Name = "lbl_ListDescription";
            this.lbl_ListDescription.Size = new System.Drawing.Size(97, 13);
            this.lbl_ListDescription.TabIndex = 1;
            this.lbl_ListDescription.Text = "Tabellenstil wählen";
            // 
            // cmd_selected
            // 
            this.cmd_selected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_selected.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmd_selected.Enabled = false;
            this.cmd_selected.Location = new System.Drawing.Point(99, 245);
            this.cmd_selected.Name = "cmd_selected";
            this.cmd_selected.Size = new System.Drawing.Size(88, 31);
            this.cmd_selected.TabIndex = 2;
            this.cmd_selected.Text = "Übernehmen";
            this.cmd_selected.UseVisualStyleBackColor = true;
            this.cmd_selected.Click += new System.EventHandler(this.cmd_selected_Click);
            // 
            // SelectListItemDialog
            // 
            this.AcceptButton = this.cmd_selected;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(199, 282);
            this.Controls.Add(this.cmd_selected);
            this.Controls.Add(this.lbl_ListDescription);
            this.Controls.Add(this.lst_TableStyles);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(215, 321);
            this.Name = "SelectListItemDialog";
            this.ShowInTaskbar = false;
            this.Text = "Wählen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectListItemDialog_FormClosing);
            this.Load += new System.EventHandler(this.SelectListItemDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox lst_TableStyles;
        private System.Windows.Forms.Label lbl_ListDescription;
        private System.Windows.Forms.Button cmd_selected;
    }
}
