using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows.Forms;

namespace AlnoDex.UI
{
	partial class AcmAttribOrder
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Single-select, full-row list. The up and down handlers act only on the first selected
		/// index.
		/// </summary>
		private System.Windows.Forms.ListView lvw;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button cmd_up;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmd_down;
		/// <summary>
		/// AcceptButton, so Enter runs Cmd_okClick.
		/// </summary>
		private System.Windows.Forms.Button cmd_ok;
		/// <summary>
		/// CancelButton, so Esc also returns Cancel.
		/// </summary>
		private System.Windows.Forms.Button cmd_cancel;
		private System.Windows.Forms.ColumnHeader lvw_Header;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcmAttribOrder));
			this.lvw = new System.Windows.Forms.ListView();
			this.lvw_Header = new System.Windows.Forms.ColumnHeader();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmd_down = new System.Windows.Forms.Button();
			this.cmd_up = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.cmd_ok = new System.Windows.Forms.Button();
			this.cmd_cancel = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvw
			// 
			resources.ApplyResources(this.lvw, "lvw");
			this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvw_Header});
			this.lvw.FullRowSelect = true;
			this.lvw.MultiSelect = false;
			this.lvw.Name = "lvw";
			this.lvw.UseCompatibleStateImageBehavior = false;
			this.lvw.View = System.Windows.Forms.View.Details;
			// 
			// lvw_Header
			// 
			resources.ApplyResources(this.lvw_Header, "lvw_Header");
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.cmd_down);
			this.panel1.Controls.Add(this.cmd_up);
			this.panel1.Name = "panel1";
			// 
			// cmd_down
			// 
			resources.ApplyResources(this.cmd_down, "cmd_down");
			this.cmd_down.Image = global::AcAttributeTools.Properties.Resources.Pfeil_down;
			this.cmd_down.Name = "cmd_down";
			this.cmd_down.UseVisualStyleBackColor = true;
			this.cmd_down.Click += new System.EventHandler(this.Cmd_downClick);
			// 
			// cmd_up
			// 
			resources.ApplyResources(this.cmd_up, "cmd_up");
			this.cmd_up.Image = global::AcAttributeTools.Properties.Resources.Pfeil_up;
			this.cmd_up.Name = "cmd_up";
			this.cmd_up.UseVisualStyleBackColor = true;
			this.cmd_up.Click += new System.EventHandler(this.Cmd_upClick);
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.cmd_ok);
			this.panel2.Controls.Add(this.cmd_cancel);
			this.panel2.Name = "panel2";
			// 
			// cmd_ok
			// 
			resources.ApplyResources(this.cmd_ok, "cmd_ok");
			this.cmd_ok.Name = "cmd_ok";
			this.cmd_ok.UseVisualStyleBackColor = true;
			this.cmd_ok.Click += new System.EventHandler(this.Cmd_okClick);
			// 
			// cmd_cancel
			// 
			resources.ApplyResources(this.cmd_cancel, "cmd_cancel");
			this.cmd_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmd_cancel.Name = "cmd_cancel";
			this.cmd_cancel.UseVisualStyleBackColor = true;
			this.cmd_cancel.Click += new System.EventHandler(this.Cmd_cancelClick);
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.label1);
			this.panel3.Name = "panel3";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// AcmAttribOrder
			// 
			this.AcceptButton = this.cmd_ok;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmd_cancel;
			this.ControlBox = false;
			this.Controls.Add(this.lvw);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Name = "AcmAttribOrder";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
