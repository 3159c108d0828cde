namespace ZENVEVEXUpdateLauncher
{
    partial class frmMain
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pbCopyProcess = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(295, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bitte warten Sie einen Augenblick, das Update wird installiert.";
            // 
            // pbCopyProcess
            // 
            this.pbCopyProcess.Location = new System.Drawing.Point(13, 46);
            this.pbCopyProcess.Name = "pbCopyProcess";
            this.pbCopyProcess.Size = new System.Drawing.Size(365, 23);
            this.pbCopyProcess.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbCopyProcess.TabIndex = 1;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 94);
            this.ControlBox = false;
            this.Controls.Add(this.pbCopyProcess);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.Text = "CAD on demand - Tool Update";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar pbCopyProcess;
    }
}
