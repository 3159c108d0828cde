namespace AcObjectExtensions.StatusDialog
{
    partial class StatusWindow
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusWindow));
            this.lvw = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.smallIcons = new System.Windows.Forms.ImageList(this.components);
            this.pnl_Header = new System.Windows.Forms.Panel();
            this.lbl_Tool = new System.Windows.Forms.Label();
            this.pnl_Steps = new System.Windows.Forms.Panel();
            this.pnl_progress = new System.Windows.Forms.Panel();
            this.prg = new System.Windows.Forms.ProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.Status_Gesamt = new System.Windows.Forms.ToolStripStatusLabel();
            this.Status_Finished = new System.Windows.Forms.ToolStripStatusLabel();
            this.Status_FinishedError = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnl_Header.SuspendLayout();
            this.pnl_Steps.SuspendLayout();
            this.pnl_progress.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvw
            // 
            this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvw.Location = new System.Drawing.Point(0, 0);
            this.lvw.Name = "lvw";
            this.lvw.Size = new System.Drawing.Size(184, 179);
            this.lvw.SmallImageList = this.smallIcons;
            this.lvw.TabIndex = 0;
            this.lvw.UseCompatibleStateImageBehavior = false;
            this.lvw.UseWaitCursor = true;
            this.lvw.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Bearbeitung - Steps";
            this.columnHeader1.Width = 403;
            // 
            // smallIcons
            // 
            this.smallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIcons.ImageStream")));
            this.smallIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIcons.Images.SetKeyName(0, "wait");
            this.smallIcons.Images.SetKeyName(1, "done");
            this.smallIcons.Images.SetKeyName(2, "error");
            this.smallIcons.Images.SetKeyName(3, "work");
            // 
            // pnl_Header
            // 
            this.pnl_Header.Controls.Add(this.lbl_Tool);
            this.pnl_Header.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Header.Location = new System.Drawing.Point(0, 0);
            this.pnl_Header.Name = "pnl_Header";
            this.pnl_Header.Size = new System.Drawing.Size(184, 32);
            this.pnl_Header.TabIndex = 1;
            this.pnl_Header.UseWaitCursor = true;
            // 
            // lbl_Tool
            // 
            this.lbl_Tool.AutoSize = true;
            this.lbl_Tool.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Tool.Location = new System.Drawing.Point(7, 7);
            this.lbl_Tool.Name = "lbl_Tool";
            this.lbl_Tool.Size = new System.Drawing.Size(196, 20);
            this.lbl_Tool.TabIndex = 0;
            this.lbl_Tool.Text = "FSP-Schriftfeld-Tausch";
            this.lbl_Tool.UseWaitCursor = true;
            // 
            // pnl_Steps
            // 
            this.pnl_Steps.Controls.Add(this.lvw);
            this.pnl_Steps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Steps.Location = new System.Drawing.Point(0, 32);
            this.pnl_Steps.Name = "pnl_Steps";
            this.pnl_Steps.Size = new System.Drawing.Size(184, 179);
            this.pnl_Steps.TabIndex = 2;
            this.pnl_Steps.UseWaitCursor = true;
            // 
            // pnl_progress
            // 
            this.pnl_progress.Controls.Add(this.prg);
            this.pnl_progress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_progress.Location = new System.Drawing.Point(0, 211);
            this.pnl_progress.Name = "pnl_progress";
            this.pnl_progress.Size = new System.Drawing.Size(184, 18);
            this.pnl_progress.TabIndex = 3;
            this.pnl_progress.UseWaitCursor = true;
            // 
            // prg
            // 
            this.prg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prg.Location = new System.Drawing.Point(0, 0);
            this.prg.Name = "prg";
            this.prg.Size = new System.Drawing.Size(184, 18);
            this.prg.TabIndex = 0;
            this.prg.UseWaitCursor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Status_Gesamt,
            this.Status_Finished,
            this.Status_FinishedError});
            this.statusStrip1.Location = new System.Drawing.Point(0, 229);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(184, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.UseWaitCursor = true;
            // 
            // Status_Gesamt
            // 
            this.Status_Gesamt.Name = "Status_Gesamt";
            this.Status_Gesamt.Size = new System.Drawing.Size(53, 17);
            this.Status_Gesamt.Text = "GESAMT";
            // 
            // Status_Finished
            // 
            this.Status_Finished.Name = "Status_Finished";
            this.Status_Finished.Size = new System.Drawing.Size(60, 17);
            this.Status_Finished.Text = "Bearbeitet";
            // 
            // Status_FinishedError
            // 
            this.Status_FinishedError.Name = "Status_FinishedError";
            this.Status_FinishedError.Size = new System.Drawing.Size(57, 17);
            this.Status_FinishedError.Text = "MitFehler";
            // 
            // StatusWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(184, 251);
            this.ControlBox = false;
            this.Controls.Add(this.pnl_Steps);
            this.Controls.Add(this.pnl_progress);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.pnl_Header);
            this.Name = "StatusWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Programm-Status";
            this.UseWaitCursor = true;
            this.pnl_Header.ResumeLayout(false);
            this.pnl_Header.PerformLayout();
            this.pnl_Steps.ResumeLayout(false);
            this.pnl_progress.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView lvw;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList smallIcons;
        private System.Windows.Forms.Panel pnl_Header;
        private System.Windows.Forms.Label lbl_Tool;
        private System.Windows.Forms.Panel pnl_Steps;
        private System.Windows.Forms.Panel pnl_progress;
        private System.Windows.Forms.ProgressBar prg;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel Status_Gesamt;
        private System.Windows.Forms.ToolStripStatusLabel Status_Finished;
        private System.Windows.Forms.ToolStripStatusLabel Status_FinishedError;
    }
}
