namespace DT_ACSTD_Controls
{
    partial class AcDrawingSelect
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.txt_SelectedFile = new System.Windows.Forms.TextBox();
            this.dlg_openFile = new System.Windows.Forms.OpenFileDialog();
            this.cmd_SelctFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txt_SelectedFile
            // 
            this.txt_SelectedFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_SelectedFile.Location = new System.Drawing.Point(0, 0);
            this.txt_SelectedFile.Margin = new System.Windows.Forms.Padding(0);
            this.txt_SelectedFile.Name = "txt_SelectedFile";
            this.txt_SelectedFile.Size = new System.Drawing.Size(171, 20);
            this.txt_SelectedFile.TabIndex = 3;
            this.txt_SelectedFile.TextChanged += new System.EventHandler(this.txt_SelectedFile_TextChanged);
            // 
            // dlg_openFile
            // 
            this.dlg_openFile.DefaultExt = "dwg";
            this.dlg_openFile.Filter = "AutoCAD Drawing|*.dwg|AutoCAD Template|*.dwt";
            // 
            // cmd_SelctFile
            // 
            this.cmd_SelctFile.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmd_SelctFile.Image = global::ElroLor.Properties.Resources._open;
            this.cmd_SelctFile.Location = new System.Drawing.Point(171, 0);
            this.cmd_SelctFile.Name = "cmd_SelctFile";
            this.cmd_SelctFile.Size = new System.Drawing.Size(28, 20);
            this.cmd_SelctFile.TabIndex = 4;
            this.cmd_SelctFile.UseVisualStyleBackColor = true;
            this.cmd_SelctFile.Click += new System.EventHandler(this.cmd_SelctFile_Click);
            // 
            // AcDrawingSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txt_SelectedFile);
            this.Controls.Add(this.cmd_SelctFile);
            this.Name = "AcDrawingSelect";
            this.Size = new System.Drawing.Size(199, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txt_SelectedFile;
        private System.Windows.Forms.OpenFileDialog dlg_openFile;
        private System.Windows.Forms.Button cmd_SelctFile;
    }
}
