using System;
using System.Windows.Forms;
using System.Drawing;

using ElroLor.Tools.DwgBasedBibo;

namespace DWGbasedBlockBibo
{
	partial class frmDWGBasedBiboSettings
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.GroupBox grp_ImageSize;
		private System.Windows.Forms.RadioButton rdb_32;
		private System.Windows.Forms.RadioButton rdb_24;
		private System.Windows.Forms.RadioButton rdb_16;
		private System.Windows.Forms.GroupBox grp_Scaling;
		private System.Windows.Forms.RadioButton rdb_ScaleNo;
		private System.Windows.Forms.RadioButton rdb_ScaleYes;
		private System.Windows.Forms.TextBox txt_path;
		private System.Windows.Forms.GroupBox grp_Path;
		private System.Windows.Forms.Button cmd_SelectPath;
		private System.Windows.Forms.Button cmd_cancel;
		private System.Windows.Forms.Button cmd_ok;
		private System.Windows.Forms.FolderBrowserDialog sel_Folder;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDWGBasedBiboSettings));
			this.grp_ImageSize = new System.Windows.Forms.GroupBox();
			this.rdb_32 = new System.Windows.Forms.RadioButton();
			this.rdb_24 = new System.Windows.Forms.RadioButton();
			this.rdb_16 = new System.Windows.Forms.RadioButton();
			this.grp_Scaling = new System.Windows.Forms.GroupBox();
			this.rdb_ScaleNo = new System.Windows.Forms.RadioButton();
			this.rdb_ScaleYes = new System.Windows.Forms.RadioButton();
			this.txt_path = new System.Windows.Forms.TextBox();
			this.grp_Path = new System.Windows.Forms.GroupBox();
			this.cmd_SelectPath = new System.Windows.Forms.Button();
			this.cmd_cancel = new System.Windows.Forms.Button();
			this.cmd_ok = new System.Windows.Forms.Button();
			this.sel_Folder = new System.Windows.Forms.FolderBrowserDialog();
			this.grp_ImageSize.SuspendLayout();
			this.grp_Scaling.SuspendLayout();
			this.grp_Path.SuspendLayout();
			this.SuspendLayout();
			// 
			// grp_ImageSize
			// 
			this.grp_ImageSize.Controls.Add(this.rdb_32);
			this.grp_ImageSize.Controls.Add(this.rdb_24);
			this.grp_ImageSize.Controls.Add(this.rdb_16);
			this.grp_ImageSize.Location = new System.Drawing.Point(12, 12);
			this.grp_ImageSize.Name = "grp_ImageSize";
			this.grp_ImageSize.Size = new System.Drawing.Size(80, 109);
			this.grp_ImageSize.TabIndex = 0;
			this.grp_ImageSize.TabStop = false;
			this.grp_ImageSize.Text = "Bildgröße";
			// 
			// rdb_32
			// 
			this.rdb_32.AutoSize = true;
			this.rdb_32.Location = new System.Drawing.Point(16, 74);
			this.rdb_32.Name = "rdb_32";
			this.rdb_32.Size = new System.Drawing.Size(46, 17);
			this.rdb_32.TabIndex = 2;
			this.rdb_32.TabStop = true;
			this.rdb_32.Text = "groß";
			this.rdb_32.UseVisualStyleBackColor = true;
			// 
			// rdb_24
			// 
			this.rdb_24.AutoSize = true;
			this.rdb_24.Location = new System.Drawing.Point(16, 51);
			this.rdb_24.Name = "rdb_24";
			this.rdb_24.Size = new System.Drawing.Size(50, 17);
			this.rdb_24.TabIndex = 1;
			this.rdb_24.TabStop = true;
			this.rdb_24.Text = "Mittel";
			this.rdb_24.UseVisualStyleBackColor = true;
			// 
			// rdb_16
			// 
			this.rdb_16.AutoSize = true;
			this.rdb_16.Location = new System.Drawing.Point(16, 28);
			this.rdb_16.Name = "rdb_16";
			this.rdb_16.Size = new System.Drawing.Size(47, 17);
			this.rdb_16.TabIndex = 0;
			this.rdb_16.TabStop = true;
			this.rdb_16.Text = "klein";
			this.rdb_16.UseVisualStyleBackColor = true;
			// 
			// grp_Scaling
			// 
			this.grp_Scaling.Controls.Add(this.rdb_ScaleNo);
			this.grp_Scaling.Controls.Add(this.rdb_ScaleYes);
			this.grp_Scaling.Location = new System.Drawing.Point(98, 12);
			this.grp_Scaling.Name = "grp_Scaling";
			this.grp_Scaling.Size = new System.Drawing.Size(158, 109);
			this.grp_Scaling.TabIndex = 1;
			this.grp_Scaling.TabStop = false;
			this.grp_Scaling.Text = "Skalierung";
			// 
			// rdb_ScaleNo
			// 
			this.rdb_ScaleNo.AutoSize = true;
			this.rdb_ScaleNo.Location = new System.Drawing.Point(17, 51);
			this.rdb_ScaleNo.Name = "rdb_ScaleNo";
			this.rdb_ScaleNo.Size = new System.Drawing.Size(104, 17);
			this.rdb_ScaleNo.TabIndex = 1;
			this.rdb_ScaleNo.TabStop = true;
			this.rdb_ScaleNo.Text = "keine Skalierung";
			this.rdb_ScaleNo.UseVisualStyleBackColor = true;
			// 
			// rdb_ScaleYes
			// 
			this.rdb_ScaleYes.AutoSize = true;
			this.rdb_ScaleYes.Location = new System.Drawing.Point(17, 28);
			this.rdb_ScaleYes.Name = "rdb_ScaleYes";
			this.rdb_ScaleYes.Size = new System.Drawing.Size(120, 17);
			this.rdb_ScaleYes.TabIndex = 0;
			this.rdb_ScaleYes.TabStop = true;
			this.rdb_ScaleYes.Text = "Skalierung abfragen";
			this.rdb_ScaleYes.UseVisualStyleBackColor = true;
			// 
			// txt_path
			// 
			this.txt_path.Enabled = false;
			this.txt_path.Location = new System.Drawing.Point(6, 19);
			this.txt_path.Name = "txt_path";
			this.txt_path.Size = new System.Drawing.Size(199, 20);
			this.txt_path.TabIndex = 2;
			// 
			// grp_Path
			// 
			this.grp_Path.Controls.Add(this.cmd_SelectPath);
			this.grp_Path.Controls.Add(this.txt_path);
			this.grp_Path.Location = new System.Drawing.Point(12, 127);
			this.grp_Path.Name = "grp_Path";
			this.grp_Path.Size = new System.Drawing.Size(243, 49);
			this.grp_Path.TabIndex = 3;
			this.grp_Path.TabStop = false;
			this.grp_Path.Text = "Bibliotheksverzeichnis";
			// 
			// cmd_SelectPath
			// 
			this.cmd_SelectPath.Image = ((System.Drawing.Image)(resources.GetObject("cmd_SelectPath.Image")));
			this.cmd_SelectPath.Location = new System.Drawing.Point(211, 16);
			this.cmd_SelectPath.Name = "cmd_SelectPath";
			this.cmd_SelectPath.Size = new System.Drawing.Size(26, 24);
			this.cmd_SelectPath.TabIndex = 3;
			this.cmd_SelectPath.UseVisualStyleBackColor = true;
			this.cmd_SelectPath.Click += new System.EventHandler(this.Cmd_SelectPathClick);
			// 
			// cmd_cancel
			// 
			this.cmd_cancel.Location = new System.Drawing.Point(12, 182);
			this.cmd_cancel.Name = "cmd_cancel";
			this.cmd_cancel.Size = new System.Drawing.Size(100, 26);
			this.cmd_cancel.TabIndex = 4;
			this.cmd_cancel.Text = "Abbrechen";
			this.cmd_cancel.UseVisualStyleBackColor = true;
			this.cmd_cancel.Click += new System.EventHandler(this.Cmd_cancelClick);
			// 
			// cmd_ok
			// 
			this.cmd_ok.Location = new System.Drawing.Point(160, 182);
			this.cmd_ok.Name = "cmd_ok";
			this.cmd_ok.Size = new System.Drawing.Size(94, 26);
			this.cmd_ok.TabIndex = 5;
			this.cmd_ok.Text = "Speichern";
			this.cmd_ok.UseVisualStyleBackColor = true;
			this.cmd_ok.Click += new System.EventHandler(this.Cmd_okClick);
			// 
			// frmDWGBasedBiboSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(267, 218);
			this.Controls.Add(this.cmd_ok);
			this.Controls.Add(this.cmd_cancel);
			this.Controls.Add(this.grp_Path);
			this.Controls.Add(this.grp_Scaling);
			this.Controls.Add(this.grp_ImageSize);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDWGBasedBiboSettings";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Einstellungen";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FrmDWGBasedBiboSettingsLoad);
			this.grp_ImageSize.ResumeLayout(false);
			this.grp_ImageSize.PerformLayout();
			this.grp_Scaling.ResumeLayout(false);
			this.grp_Scaling.PerformLayout();
			this.grp_Path.ResumeLayout(false);
			this.grp_Path.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
