namespace DWGbasedBlockBibo
{
    partial class DWGbasedBlockBiBo_Panel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DWGbasedBlockBiBo_Panel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.trv_Struktur = new System.Windows.Forms.TreeView();
            this.ils_Icons = new System.Windows.Forms.ImageList(this.components);
            this.lvw_Search = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.img_Preview = new System.Windows.Forms.PictureBox();
            this.cmd_insert = new System.Windows.Forms.Button();
            this.cmd_refresh = new System.Windows.Forms.Button();
            this.cmd_Verwaltung = new System.Windows.Forms.Button();
            this.lbl_Selected = new System.Windows.Forms.Label();
            this.ttip = new System.Windows.Forms.ToolTip(this.components);
            this.cmd_ShowDetails = new System.Windows.Forms.Button();
            this.txt_Search = new System.Windows.Forms.TextBox();
            this.cmd_Search = new System.Windows.Forms.Button();
            this.chk_Preview = new System.Windows.Forms.CheckBox();
            this.chk_GrossKlein = new System.Windows.Forms.CheckBox();
            this.cmd_settings = new System.Windows.Forms.Button();
            this.ils_BigIcons = new System.Windows.Forms.ImageList(this.components);
            this.ils_Icons24 = new System.Windows.Forms.ImageList(this.components);
            this.ils_Icons32 = new System.Windows.Forms.ImageList(this.components);
            this.ils_Icons256 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.img_Preview)).BeginInit();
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
            this.splitContainer1.Panel1.Controls.Add(this.trv_Struktur);
            this.splitContainer1.Panel1.Controls.Add(this.lvw_Search);
            this.ttip.SetToolTip(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.ToolTip"));
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.img_Preview);
            this.ttip.SetToolTip(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.ToolTip"));
            this.ttip.SetToolTip(this.splitContainer1, resources.GetString("splitContainer1.ToolTip"));
            // 
            // trv_Struktur
            // 
            resources.ApplyResources(this.trv_Struktur, "trv_Struktur");
            this.trv_Struktur.FullRowSelect = true;
            this.trv_Struktur.HideSelection = false;
            this.trv_Struktur.ImageList = this.ils_Icons;
            this.trv_Struktur.Name = "trv_Struktur";
            this.ttip.SetToolTip(this.trv_Struktur, resources.GetString("trv_Struktur.ToolTip"));
            this.trv_Struktur.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trv_Struktur_AfterSelect);
            this.trv_Struktur.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trv_Struktur_NodeMouseClick);
            this.trv_Struktur.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trv_Struktur_NodeMouseDoubleClick);
            // 
            // ils_Icons
            // 
            this.ils_Icons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ils_Icons, "ils_Icons");
            this.ils_Icons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lvw_Search
            // 
            resources.ApplyResources(this.lvw_Search, "lvw_Search");
            this.lvw_Search.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvw_Search.FullRowSelect = true;
            this.lvw_Search.HideSelection = false;
            this.lvw_Search.Name = "lvw_Search";
            this.lvw_Search.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ttip.SetToolTip(this.lvw_Search, resources.GetString("lvw_Search.ToolTip"));
            this.lvw_Search.UseCompatibleStateImageBehavior = false;
            this.lvw_Search.View = System.Windows.Forms.View.Details;
            this.lvw_Search.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvw_Search_ColumnClick);
            this.lvw_Search.SelectedIndexChanged += new System.EventHandler(this.lvw_Search_SelectedIndexChanged);
            this.lvw_Search.DoubleClick += new System.EventHandler(this.lvw_Search_DoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // img_Preview
            // 
            resources.ApplyResources(this.img_Preview, "img_Preview");
            this.img_Preview.Name = "img_Preview";
            this.img_Preview.TabStop = false;
            this.ttip.SetToolTip(this.img_Preview, resources.GetString("img_Preview.ToolTip"));
            // 
            // cmd_insert
            // 
            resources.ApplyResources(this.cmd_insert, "cmd_insert");
            this.cmd_insert.Name = "cmd_insert";
            this.ttip.SetToolTip(this.cmd_insert, resources.GetString("cmd_insert.ToolTip"));
            this.cmd_insert.UseVisualStyleBackColor = true;
            this.cmd_insert.Click += new System.EventHandler(this.cmd_insert_Click);
            // 
            // cmd_refresh
            // 
            resources.ApplyResources(this.cmd_refresh, "cmd_refresh");
            this.cmd_refresh.Name = "cmd_refresh";
            this.ttip.SetToolTip(this.cmd_refresh, resources.GetString("cmd_refresh.ToolTip"));
            this.cmd_refresh.UseVisualStyleBackColor = true;
            this.cmd_refresh.Click += new System.EventHandler(this.cmd_refresh_Click_1);
            // 
            // cmd_Verwaltung
            // 
            resources.ApplyResources(this.cmd_Verwaltung, "cmd_Verwaltung");
            this.cmd_Verwaltung.Name = "cmd_Verwaltung";
            this.ttip.SetToolTip(this.cmd_Verwaltung, resources.GetString("cmd_Verwaltung.ToolTip"));
            this.cmd_Verwaltung.UseVisualStyleBackColor = true;
            this.cmd_Verwaltung.Click += new System.EventHandler(this.cmd_Verwaltung_Click);
            // 
            // lbl_Selected
            // 
            resources.ApplyResources(this.lbl_Selected, "lbl_Selected");
            this.lbl_Selected.Name = "lbl_Selected";
            this.ttip.SetToolTip(this.lbl_Selected, resources.GetString("lbl_Selected.ToolTip"));
            // 
            // cmd_ShowDetails
            // 
            resources.ApplyResources(this.cmd_ShowDetails, "cmd_ShowDetails");
            this.cmd_ShowDetails.Name = "cmd_ShowDetails";
            this.ttip.SetToolTip(this.cmd_ShowDetails, resources.GetString("cmd_ShowDetails.ToolTip"));
            this.cmd_ShowDetails.UseVisualStyleBackColor = true;
            this.cmd_ShowDetails.Click += new System.EventHandler(this.cmd_ShowDetails_Click);
            // 
            // txt_Search
            // 
            resources.ApplyResources(this.txt_Search, "txt_Search");
            this.txt_Search.Name = "txt_Search";
            this.ttip.SetToolTip(this.txt_Search, resources.GetString("txt_Search.ToolTip"));
            this.txt_Search.TextChanged += new System.EventHandler(this.txt_Search_TextChanged);
            this.txt_Search.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_Search_KeyPress);
            // 
            // cmd_Search
            // 
            resources.ApplyResources(this.cmd_Search, "cmd_Search");
            this.cmd_Search.Name = "cmd_Search";
            this.ttip.SetToolTip(this.cmd_Search, resources.GetString("cmd_Search.ToolTip"));
            this.cmd_Search.UseVisualStyleBackColor = true;
            this.cmd_Search.Click += new System.EventHandler(this.cmd_Search_Click);
            // 
            // chk_Preview
            // 
            resources.ApplyResources(this.chk_Preview, "chk_Preview");
            this.chk_Preview.Name = "chk_Preview";
            this.ttip.SetToolTip(this.chk_Preview, resources.GetString("chk_Preview.ToolTip"));
            this.chk_Preview.UseVisualStyleBackColor = true;
            // 
            // chk_GrossKlein
            // 
            resources.ApplyResources(this.chk_GrossKlein, "chk_GrossKlein");
            this.chk_GrossKlein.Name = "chk_GrossKlein";
            this.ttip.SetToolTip(this.chk_GrossKlein, resources.GetString("chk_GrossKlein.ToolTip"));
            this.chk_GrossKlein.UseVisualStyleBackColor = true;
            this.chk_GrossKlein.CheckedChanged += new System.EventHandler(this.chk_GrossKlein_CheckedChanged);
            // 
            // cmd_settings
            // 
            resources.ApplyResources(this.cmd_settings, "cmd_settings");
            this.cmd_settings.Name = "cmd_settings";
            this.ttip.SetToolTip(this.cmd_settings, resources.GetString("cmd_settings.ToolTip"));
            this.cmd_settings.UseVisualStyleBackColor = true;
            this.cmd_settings.Click += new System.EventHandler(this.cmd_settings_Click);
            // 
            // ils_BigIcons
            // 
            this.ils_BigIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ils_BigIcons, "ils_BigIcons");
            this.ils_BigIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ils_Icons24
            // 
            this.ils_Icons24.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ils_Icons24, "ils_Icons24");
            this.ils_Icons24.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ils_Icons32
            // 
            this.ils_Icons32.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ils_Icons32, "ils_Icons32");
            this.ils_Icons32.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ils_Icons256
            // 
            this.ils_Icons256.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ils_Icons256, "ils_Icons256");
            this.ils_Icons256.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DWGbasedBlockBiBo_Panel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_Selected);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmd_settings);
            this.Controls.Add(this.chk_GrossKlein);
            this.Controls.Add(this.chk_Preview);
            this.Controls.Add(this.cmd_ShowDetails);
            this.Controls.Add(this.cmd_Search);
            this.Controls.Add(this.txt_Search);
            this.Controls.Add(this.cmd_refresh);
            this.Controls.Add(this.cmd_insert);
            this.Controls.Add(this.cmd_Verwaltung);
            this.Name = "DWGbasedBlockBiBo_Panel";
            this.ttip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.DWGbasedBlockBiBo_Panel_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.img_Preview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TreeView trv_Struktur;
        private System.Windows.Forms.Button cmd_refresh;
        private System.Windows.Forms.Button cmd_insert;
        private System.Windows.Forms.Button cmd_Verwaltung;
        private System.Windows.Forms.ImageList ils_Icons;
        private System.Windows.Forms.PictureBox img_Preview;
        private System.Windows.Forms.Label lbl_Selected;
        private System.Windows.Forms.ToolTip ttip;
        private System.Windows.Forms.ListView lvw_Search;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TextBox txt_Search;
        private System.Windows.Forms.Button cmd_Search;
        private System.Windows.Forms.Button cmd_ShowDetails;
        private System.Windows.Forms.CheckBox chk_Preview;
        private System.Windows.Forms.ImageList ils_BigIcons;
        private System.Windows.Forms.CheckBox chk_GrossKlein;
        private System.Windows.Forms.Button cmd_settings;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ImageList ils_Icons24;
        private System.Windows.Forms.ImageList ils_Icons32;
        private System.Windows.Forms.ImageList ils_Icons256;
    }
}
