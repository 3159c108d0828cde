namespace DWGbasedBlockBibo
{
    partial class DWGbasedBlockBiBo_Panel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DWGbasedBlockBiBo_Panel));
            this.trv_Struktur = new System.Windows.Forms.TreeView();
            this.ils_Icons = new System.Windows.Forms.ImageList(this.components);
            this.cmd_insert = new System.Windows.Forms.Button();
            this.cmd_refresh = new System.Windows.Forms.Button();
            this.cmd_Verwaltung = new System.Windows.Forms.Button();
            this.img_Preview = new System.Windows.Forms.PictureBox();
            this.lbl_Selected = new System.Windows.Forms.Label();
            this.ttip = new System.Windows.Forms.ToolTip(this.components);
            this.cmd_ShowDetails = new System.Windows.Forms.Button();
            this.lvw_Search = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ils_BigIcons = new System.Windows.Forms.ImageList(this.components);
            this.txt_Search = new System.Windows.Forms.TextBox();
            this.cmd_Search = new System.Windows.Forms.Button();
            this.chk_Preview = new System.Windows.Forms.CheckBox();
            this.chk_GrossKlein = new System.Windows.Forms.CheckBox();
            this.cmd_settings = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ils_Icons24 = new System.Windows.Forms.ImageList(this.components);
            this.ils_Icons32 = new System.Windows.Forms.ImageList(this.components);
            this.ils_Icons256 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.img_Preview)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // trv_Struktur
            // 
            this.trv_Struktur.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trv_Struktur.FullRowSelect = true;
            this.trv_Struktur.HideSelection = false;
            this.trv_Struktur.ImageIndex = 0;
            this.trv_Struktur.ImageList = this.ils_Icons;
            this.trv_Struktur.Location = new System.Drawing.Point(0, 0);
            this.trv_Struktur.Name = "trv_Struktur";
            this.trv_Struktur.SelectedImageIndex = 0;
            this.trv_Struktur.Size = new System.Drawing.Size(719, 447);
            this.trv_Struktur.TabIndex = 30;
            this.trv_Struktur.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trv_Struktur_NodeMouseDoubleClick);
            this.trv_Struktur.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trv_Struktur_AfterSelect);
            this.trv_Struktur.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trv_Struktur_NodeMouseClick);
            // 
            // ils_Icons
            // 
            this.ils_Icons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ils_Icons.ImageSize = new System.Drawing.Size(16, 16);
            this.ils_Icons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmd_insert
            // 
            this.cmd_insert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_insert.Location = new System.Drawing.Point(643, 656);
            this.cmd_insert.Name = "cmd_insert";
            this.cmd_insert.Size = new System.Drawing.Size(88, 25);
            this.cmd_insert.TabIndex = 31;
            this.cmd_insert.Text = "Einfügen";
            this.cmd_insert.UseVisualStyleBackColor = true;
            this.cmd_insert.Click += new System.EventHandler(this.cmd_insert_Click);
            // 
            // cmd_refresh
            // 
            this.cmd_refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmd_refresh.Image = ((System.Drawing.Image)(resources.GetObject("cmd_refresh.Image")));
            this.cmd_refresh.Location = new System.Drawing.Point(3, 652);
            this.cmd_refresh.Name = "cmd_refresh";
            this.cmd_refresh.Size = new System.Drawing.Size(29, 29);
            this.cmd_refresh.TabIndex = 34;
            this.cmd_refresh.UseVisualStyleBackColor = true;
            this.cmd_refresh.Visible = false;
            this.cmd_refresh.Click += new System.EventHandler(this.cmd_refresh_Click_1);
            // 
            // cmd_Verwaltung
            // 
            this.cmd_Verwaltung.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmd_Verwaltung.Location = new System.Drawing.Point(3, 656);
            this.cmd_Verwaltung.Name = "cmd_Verwaltung";
            this.cmd_Verwaltung.Size = new System.Drawing.Size(76, 21);
            this.cmd_Verwaltung.TabIndex = 35;
            this.cmd_Verwaltung.Text = "Aktualisieren";
            this.cmd_Verwaltung.UseVisualStyleBackColor = true;
            this.cmd_Verwaltung.Visible = false;
            this.cmd_Verwaltung.Click += new System.EventHandler(this.cmd_Verwaltung_Click);
            // 
            // img_Preview
            // 
            this.img_Preview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.img_Preview.Location = new System.Drawing.Point(0, 0);
            this.img_Preview.Name = "img_Preview";
            this.img_Preview.Size = new System.Drawing.Size(719, 153);
            this.img_Preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.img_Preview.TabIndex = 36;
            this.img_Preview.TabStop = false;
            // 
            // lbl_Selected
            // 
            this.lbl_Selected.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lbl_Selected.AutoSize = true;
            this.lbl_Selected.Location = new System.Drawing.Point(3, 637);
            this.lbl_Selected.Name = "lbl_Selected";
            this.lbl_Selected.Size = new System.Drawing.Size(63, 13);
            this.lbl_Selected.TabIndex = 37;
            this.lbl_Selected.Text = "SELECTED";
            // 
            // cmd_ShowDetails
            // 
            this.cmd_ShowDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_ShowDetails.Image = ((System.Drawing.Image)(resources.GetObject("cmd_ShowDetails.Image")));
            this.cmd_ShowDetails.Location = new System.Drawing.Point(696, 4);
            this.cmd_ShowDetails.Name = "cmd_ShowDetails";
            this.cmd_ShowDetails.Size = new System.Drawing.Size(29, 21);
            this.cmd_ShowDetails.TabIndex = 41;
            this.ttip.SetToolTip(this.cmd_ShowDetails, "Ansicht wechseln");
            this.cmd_ShowDetails.UseVisualStyleBackColor = true;
            this.cmd_ShowDetails.Click += new System.EventHandler(this.cmd_ShowDetails_Click);
            // 
            // lvw_Search
            // 
            this.lvw_Search.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvw_Search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvw_Search.FullRowSelect = true;
            this.lvw_Search.HideSelection = false;
            this.lvw_Search.Location = new System.Drawing.Point(0, 0);
            this.lvw_Search.Name = "lvw_Search";
            this.lvw_Search.Size = new System.Drawing.Size(719, 447);
            this.lvw_Search.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvw_Search.TabIndex = 38;
            this.lvw_Search.UseCompatibleStateImageBehavior = false;
            this.lvw_Search.View = System.Windows.Forms.View.Details;
            this.lvw_Search.SelectedIndexChanged += new System.EventHandler(this.lvw_Search_SelectedIndexChanged);
            this.lvw_Search.DoubleClick += new System.EventHandler(this.lvw_Search_DoubleClick);
            this.lvw_Search.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvw_Search_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Blockname";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Pfad";
            this.columnHeader2.Width = 180;
            // 
            // ils_BigIcons
            // 
            this.ils_BigIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ils_BigIcons.ImageSize = new System.Drawing.Size(256, 256);
            this.ils_BigIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // txt_Search
            // 
            this.txt_Search.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_Search.Location = new System.Drawing.Point(3, 4);
            this.txt_Search.Name = "txt_Search";
            this.txt_Search.Size = new System.Drawing.Size(525, 20);
            this.txt_Search.TabIndex = 39;
            this.txt_Search.TextChanged += new System.EventHandler(this.txt_Search_TextChanged);
            // 
            // cmd_Search
            // 
            this.cmd_Search.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_Search.Location = new System.Drawing.Point(633, 4);
            this.cmd_Search.Name = "cmd_Search";
            this.cmd_Search.Size = new System.Drawing.Size(57, 21);
            this.cmd_Search.TabIndex = 40;
            this.cmd_Search.Text = "Suchen";
            this.cmd_Search.UseVisualStyleBackColor = true;
            this.cmd_Search.Click += new System.EventHandler(this.cmd_Search_Click);
            // 
            // chk_Preview
            // 
            this.chk_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chk_Preview.AutoSize = true;
            this.chk_Preview.Location = new System.Drawing.Point(6, 659);
            this.chk_Preview.Name = "chk_Preview";
            this.chk_Preview.Size = new System.Drawing.Size(76, 17);
            this.chk_Preview.TabIndex = 42;
            this.chk_Preview.Text = "Voransicht";
            this.chk_Preview.UseVisualStyleBackColor = true;
            // 
            // chk_GrossKlein
            // 
            this.chk_GrossKlein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chk_GrossKlein.AutoSize = true;
            this.chk_GrossKlein.Location = new System.Drawing.Point(534, 0);
            this.chk_GrossKlein.Name = "chk_GrossKlein";
            this.chk_GrossKlein.Size = new System.Drawing.Size(93, 30);
            this.chk_GrossKlein.TabIndex = 43;
            this.chk_GrossKlein.Text = "Groß-Klein\r\nunterscheiden";
            this.chk_GrossKlein.UseVisualStyleBackColor = true;
            this.chk_GrossKlein.CheckedChanged += new System.EventHandler(this.chk_GrossKlein_CheckedChanged);
            // 
            // cmd_settings
            // 
            this.cmd_settings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_settings.Image = ((System.Drawing.Image)(resources.GetObject("cmd_settings.Image")));
            this.cmd_settings.Location = new System.Drawing.Point(600, 656);
            this.cmd_settings.Name = "cmd_settings";
            this.cmd_settings.Size = new System.Drawing.Size(38, 25);
            this.cmd_settings.TabIndex = 44;
            this.cmd_settings.UseVisualStyleBackColor = true;
            this.cmd_settings.Click += new System.EventHandler(this.cmd_settings_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(6, 30);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.trv_Struktur);
            this.splitContainer1.Panel1.Controls.Add(this.lvw_Search);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.img_Preview);
            this.splitContainer1.Size = new System.Drawing.Size(719, 604);
            this.splitContainer1.SplitterDistance = 447;
            this.splitContainer1.TabIndex = 45;
            // 
            // ils_Icons24
            // 
            this.ils_Icons24.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ils_Icons24.ImageSize = new System.Drawing.Size(24, 24);
            this.ils_Icons24.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ils_Icons32
            // 
            this.ils_Icons32.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ils_Icons32.ImageSize = new System.Drawing.Size(32, 32);
            this.ils_Icons32.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ils_Icons256
            // 
            this.ils_Icons256.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ils_Icons256.ImageSize = new System.Drawing.Size(256, 256);
            this.ils_Icons256.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DWGbasedBlockBiBo_Panel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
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
            this.Size = new System.Drawing.Size(734, 687);
            this.Load += new System.EventHandler(this.DWGbasedBlockBiBo_Panel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.img_Preview)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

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
