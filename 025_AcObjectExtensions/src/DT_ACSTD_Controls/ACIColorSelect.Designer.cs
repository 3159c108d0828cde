namespace DT_ACSTD_Controls
{
    partial class ACIColorSelect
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
            this.colorbox = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // colorbox
            // 
            this.colorbox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorbox.Location = new System.Drawing.Point(0, 0);
            this.colorbox.Name = "colorbox";
            this.colorbox.Size = new System.Drawing.Size(57, 21);
            this.colorbox.TabIndex = 0;
            this.colorbox.Click += new System.EventHandler(this.colorbox_Click);
            // 
            // ACIColorSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.colorbox);
            this.Name = "ACIColorSelect";
            this.Size = new System.Drawing.Size(57, 21);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel colorbox;

    }
}
