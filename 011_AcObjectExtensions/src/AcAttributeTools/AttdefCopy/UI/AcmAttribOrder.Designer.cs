namespace AcAttributeTools.AttdefCopy.UI
{
    partial class AcmAttribOrder
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcmAttribOrder));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvw = new System.Windows.Forms.ListView();
            this.lvw_Header = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.com_Von = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lvw_Nach = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.com_Nach = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cmd_Left = new System.Windows.Forms.Button();
            this.cmd_Right = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmd_down = new System.Windows.Forms.Button();
            this.cmd_up = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cmd_ok = new System.Windows.Forms.Button();
            this.cmd_cancel = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.lvw);
            this.splitContainer1.Panel1.Controls.Add(this.com_Von);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.lvw_Nach);
            this.splitContainer1.Panel2.Controls.Add(this.com_Nach);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Controls.Add(this.panel4);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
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
            // com_Von
            // 
            resources.ApplyResources(this.com_Von, "com_Von");
            this.com_Von.FormattingEnabled = true;
            this.com_Von.Name = "com_Von";
            this.com_Von.SelectedIndexChanged += new System.EventHandler(this.com_Von_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lvw_Nach
            // 
            resources.ApplyResources(this.lvw_Nach, "lvw_Nach");
            this.lvw_Nach.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvw_Nach.FullRowSelect = true;
            this.lvw_Nach.MultiSelect = false;
            this.lvw_Nach.Name = "lvw_Nach";
            this.lvw_Nach.UseCompatibleStateImageBehavior = false;
            this.lvw_Nach.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // com_Nach
            // 
            resources.ApplyResources(this.com_Nach, "com_Nach");
            this.com_Nach.FormattingEnabled = true;
            this.com_Nach.Name = "com_Nach";
            this.com_Nach.SelectedIndexChanged += new System.EventHandler(this.com_Nach_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.cmd_Left);
            this.panel4.Controls.Add(this.cmd_Right);
            this.panel4.Name = "panel4";
            // 
            // cmd_Left
            // 
            resources.ApplyResources(this.cmd_Left, "cmd_Left");
            this.cmd_Left.Image = global::AcAttributeTools.Properties.Resources.Pfeil_left;
            this.cmd_Left.Name = "cmd_Left";
            this.cmd_Left.UseVisualStyleBackColor = true;
            this.cmd_Left.Click += new System.EventHandler(this.cmd_Left_Click);
            // 
            // cmd_Right
            // 
            resources.ApplyResources(this.cmd_Right, "cmd_Right");
            this.cmd_Right.Image = global::AcAttributeTools.Properties.Resources.Pfeil_right;
            this.cmd_Right.Name = "cmd_Right";
            this.cmd_Right.UseVisualStyleBackColor = true;
            this.cmd_Right.Click += new System.EventHandler(this.cmd_Right_Click);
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
            this.cmd_down.Click += new System.EventHandler(this.cmd_down_Click);
            // 
            // cmd_up
            // 
            resources.ApplyResources(this.cmd_up, "cmd_up");
            this.cmd_up.Image = global::AcAttributeTools.Properties.Resources.Pfeil_up;
            this.cmd_up.Name = "cmd_up";
            this.cmd_up.UseVisualStyleBackColor = true;
            this.cmd_up.Click += new System.EventHandler(this.cmd_up_Click);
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
            this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
            // 
            // cmd_cancel
            // 
            resources.ApplyResources(this.cmd_cancel, "cmd_cancel");
            this.cmd_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmd_cancel.Name = "cmd_cancel";
            this.cmd_cancel.UseVisualStyleBackColor = true;
            this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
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
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Name = "AcmAttribOrder";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvw;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cmd_up;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmd_down;
        private System.Windows.Forms.Button cmd_ok;
        private System.Windows.Forms.Button cmd_cancel;
        private System.Windows.Forms.ColumnHeader lvw_Header;
        private System.Windows.Forms.ListView lvw_Nach;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button cmd_Left;
        private System.Windows.Forms.Button cmd_Right;
        private System.Windows.Forms.ComboBox com_Von;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox com_Nach;
        private System.Windows.Forms.Label label3;
    }
}
