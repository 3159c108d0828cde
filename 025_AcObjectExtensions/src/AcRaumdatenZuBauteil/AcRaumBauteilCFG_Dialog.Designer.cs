namespace AcRaumdatenZuBauteil
{
    partial class AcRaumBauteilCFG_Dialog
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
            // InitializeComponent never assigns components, so this branch runs only if something
            // else sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs on both paths and releases the controls created in InitializeComponent.
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcRaumBauteilCFG_Dialog));
            this.lblLayerRaumPol = new System.Windows.Forms.Label();
            this.lblRaumStempVerbindung = new System.Windows.Forms.Label();
            this.lblRaumStempelname = new System.Windows.Forms.Label();
            this.txtLayerRaumPol = new System.Windows.Forms.TextBox();
            this.txtRaumStempVerbindung = new System.Windows.Forms.TextBox();
            this.txtRaumStempelname = new System.Windows.Forms.TextBox();
            this.btnLayerRaumPol = new System.Windows.Forms.Button();
            this.btnRaumStempVerbindung = new System.Windows.Forms.Button();
            this.btnRaumStempelname = new System.Windows.Forms.Button();
            this.btnBauteil = new System.Windows.Forms.Button();
            this.lvRaumstempel = new System.Windows.Forms.ListView();
            this.headerName = new System.Windows.Forms.ColumnHeader();
            this.lvBauteil = new System.Windows.Forms.ListView();
            this.hName = new System.Windows.Forms.ColumnHeader();
            this.lvVonNach = new System.Windows.Forms.ListView();
            this.headerVon = new System.Windows.Forms.ColumnHeader();
            this.headerNach = new System.Windows.Forms.ColumnHeader();
            this.lblLayerRastPol = new System.Windows.Forms.Label();
            this.lblRasterBezeichnung = new System.Windows.Forms.Label();
            this.txtLayerRastPol = new System.Windows.Forms.TextBox();
            this.txtRasterBezeichnung = new System.Windows.Forms.TextBox();
            this.btnLayerRastPol = new System.Windows.Forms.Button();
            this.btnRasterBeziehung = new System.Windows.Forms.Button();
            this.lbxTargetAtts = new System.Windows.Forms.ListBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDeleteAtt = new System.Windows.Forms.Button();
            this.btnSelectAtt = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.txtConfigFile = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPageAtts = new System.Windows.Forms.TabPage();
            this.tabPageFarbe = new System.Windows.Forms.TabPage();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cmbStempelAtts = new System.Windows.Forms.ComboBox();
            this.btnFarbzuweisungen = new System.Windows.Forms.Button();
            this.dgwFarbzuweisung = new System.Windows.Forms.DataGridView();
            this.clWert = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clColor = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dgv_Farbe = new System.Windows.Forms.DataGridView();
            this.lblSchraffurLayer = new System.Windows.Forms.Label();
            this.txtSchraffurLayer = new System.Windows.Forms.TextBox();
            this.btnSchraffurLayer = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabPageAtts.SuspendLayout();
            this.tabPageFarbe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgwFarbzuweisung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Farbe)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLayerRaumPol
            // 
            this.lblLayerRaumPol.AutoSize = true;
            this.lblLayerRaumPol.Location = new System.Drawing.Point(10, 63);
            this.lblLayerRaumPol.Name = "lblLayerRaumPol";
            this.lblLayerRaumPol.Size = new System.Drawing.Size(110, 13);
            this.lblLayerRaumPol.TabIndex = 0;
            this.lblLayerRaumPol.Text = "Layer Raumpolygon : ";
            // 
            // lblRaumStempVerbindung
            // 
            this.lblRaumStempVerbindung.AutoSize = true;
            this.lblRaumStempVerbindung.Location = new System.Drawing.Point(10, 93);
            this.lblRaumStempVerbindung.Name = "lblRaumStempVerbindung";
            this.lblRaumStempVerbindung.Size = new System.Drawing.Size(162, 13);
            this.lblRaumStempVerbindung.TabIndex = 1;
            this.lblRaumStempVerbindung.Text = "Layer Raumstempelverbindung : ";
            // 
            // lblRaumStempelname
            // 
            this.lblRaumStempelname.AutoSize = true;
            this.lblRaumStempelname.Location = new System.Drawing.Point(10, 123);
            this.lblRaumStempelname.Name = "lblRaumStempelname";
            this.lblRaumStempelname.Size = new System.Drawing.Size(106, 13);
            this.lblRaumStempelname.TabIndex = 2;
            this.lblRaumStempelname.Text = "Raumstempelname : ";
            // 
            // txtLayerRaumPol
            // 
            this.txtLayerRaumPol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLayerRaumPol.Location = new System.Drawing.Point(210, 63);
            this.txtLayerRaumPol.Name = "txtLayerRaumPol";
            this.txtLayerRaumPol.ReadOnly = true;
            this.txtLayerRaumPol.Size = new System.Drawing.Size(533, 20);
            this.txtLayerRaumPol.TabIndex = 4;
            // 
            // txtRaumStempVerbindung
            // 
            this.txtRaumStempVerbindung.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRaumStempVerbindung.Enabled = false;
            this.txtRaumStempVerbindung.Location = new System.Drawing.Point(210, 93);
            this.txtRaumStempVerbindung.Name = "txtRaumStempVerbindung";
            this.txtRaumStempVerbindung.ReadOnly = true;
            this.txtRaumStempVerbindung.Size = new System.Drawing.Size(533, 20);
            this.txtRaumStempVerbindung.TabIndex = 5;
            // 
            // txtRaumStempelname
            // 
            this.txtRaumStempelname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRaumStempelname.Enabled = false;
            this.txtRaumStempelname.Location = new System.Drawing.Point(210, 124);
            this.txtRaumStempelname.Name = "txtRaumStempelname";
            this.txtRaumStempelname.ReadOnly = true;
            this.txtRaumStempelname.Size = new System.Drawing.Size(533, 20);
            this.txtRaumStempelname.TabIndex = 6;
            // 
            // btnLayerRaumPol
            // 
            this.btnLayerRaumPol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLayerRaumPol.Location = new System.Drawing.Point(749, 60);
            this.btnLayerRaumPol.Name = "btnLayerRaumPol";
            this.btnLayerRaumPol.Size = new System.Drawing.Size(25, 25);
            this.btnLayerRaumPol.TabIndex = 7;
            this.btnLayerRaumPol.Text = "...";
            this.btnLayerRaumPol.UseVisualStyleBackColor = true;
            this.btnLayerRaumPol.Click += new System.EventHandler(this.btnLayerRaumPol_Click);
            // 
            // btnRaumStempVerbindung
            // 
            this.btnRaumStempVerbindung.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRaumStempVerbindung.Location = new System.Drawing.Point(749, 90);
            this.btnRaumStempVerbindung.Name = "btnRaumStempVerbindung";
            this.btnRaumStempVerbindung.Size = new System.Drawing.Size(25, 25);
            this.btnRaumStempVerbindung.TabIndex = 8;
            this.btnRaumStempVerbindung.Text = "...";
            this.btnRaumStempVerbindung.UseVisualStyleBackColor = true;
            this.btnRaumStempVerbindung.Click += new System.EventHandler(this.btnRaumStempVerbindung_Click);
            // 
            // btnRaumStempelname
            // 
            this.btnRaumStempelname.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRaumStempelname.Location = new System.Drawing.Point(749, 120);
            this.btnRaumStempelname.Name = "btnRaumStempelname";
            this.btnRaumStempelname.Size = new System.Drawing.Size(25, 25);
            this.btnRaumStempelname.TabIndex = 9;
            this.btnRaumStempelname.Text = "...";
            this.btnRaumStempelname.UseVisualStyleBackColor = true;
            this.btnRaumStempelname.Click += new System.EventHandler(this.btnRaumStempelname_Click);
            // 
            // btnBauteil
            // 
            this.btnBauteil.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBauteil.Location = new System.Drawing.Point(36, 3);
            this.btnBauteil.Name = "btnBauteil";
            this.btnBauteil.Size = new System.Drawing.Size(151, 23);
            this.btnBauteil.TabIndex = 10;
            this.btnBauteil.Text = "Wählen";
            this.btnBauteil.UseVisualStyleBackColor = true;
            this.btnBauteil.Click += new System.EventHandler(this.btnBauteil_Click);
            // 
            // lvRaumstempel
            // 
            this.lvRaumstempel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvRaumstempel.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headerName});
            this.lvRaumstempel.FullRowSelect = true;
            this.lvRaumstempel.HideSelection = false;
            this.lvRaumstempel.Location = new System.Drawing.Point(3, 35);
            this.lvRaumstempel.MultiSelect = false;
            this.lvRaumstempel.Name = "lvRaumstempel";
            this.lvRaumstempel.Size = new System.Drawing.Size(246, 107);
            this.lvRaumstempel.TabIndex = 11;
            this.lvRaumstempel.UseCompatibleStateImageBehavior = false;
            this.lvRaumstempel.View = System.Windows.Forms.View.Details;
            this.lvRaumstempel.SelectedIndexChanged += new System.EventHandler(this.lvRaumstempel_SelectedIndexChanged);
            // 
            // headerName
            // 
            this.headerName.Text = "Raumstempel";
            this.headerName.Width = 150;
            // 
            // lvBauteil
            // 
            this.lvBauteil.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvBauteil.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hName});
            this.lvBauteil.FullRowSelect = true;
            this.lvBauteil.HideSelection = false;
            this.lvBauteil.Location = new System.Drawing.Point(3, 35);
            this.lvBauteil.MultiSelect = false;
            this.lvBauteil.Name = "lvBauteil";
            this.lvBauteil.Size = new System.Drawing.Size(223, 107);
            this.lvBauteil.TabIndex = 12;
            this.lvBauteil.UseCompatibleStateImageBehavior = false;
            this.lvBauteil.View = System.Windows.Forms.View.Details;
            this.lvBauteil.SelectedIndexChanged += new System.EventHandler(this.lvBauteil_SelectedIndexChanged);
            // 
            // hName
            // 
            this.hName.Text = "Beispiel-Bauteil";
            this.hName.Width = 150;
            // 
            // lvVonNach
            // 
            this.lvVonNach.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvVonNach.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headerVon,
            this.headerNach});
            this.lvVonNach.Location = new System.Drawing.Point(45, 35);
            this.lvVonNach.MultiSelect = false;
            this.lvVonNach.Name = "lvVonNach";
            this.lvVonNach.Size = new System.Drawing.Size(213, 107);
            this.lvVonNach.TabIndex = 13;
            this.lvVonNach.UseCompatibleStateImageBehavior = false;
            this.lvVonNach.View = System.Windows.Forms.View.Details;
            this.lvVonNach.SelectedIndexChanged += new System.EventHandler(this.lvVonNach_SelectedIndexChanged);
            // 
            // headerVon
            // 
            this.headerVon.Text = "Von";
            this.headerVon.Width = 100;
            // 
            // headerNach
            // 
            this.headerNach.Text = "Nach";
            this.headerNach.Width = 150;
            // 
            // lblLayerRastPol
            // 
            this.lblLayerRastPol.AutoSize = true;
            this.lblLayerRastPol.Location = new System.Drawing.Point(3, 10);
            this.lblLayerRastPol.Name = "lblLayerRastPol";
            this.lblLayerRastPol.Size = new System.Drawing.Size(113, 13);
            this.lblLayerRastPol.TabIndex = 14;
            this.lblLayerRastPol.Text = "Layer Rasterpolygon : ";
            // 
            // lblRasterBezeichnung
            // 
            this.lblRasterBezeichnung.AutoSize = true;
            this.lblRasterBezeichnung.Location = new System.Drawing.Point(3, 40);
            this.lblRasterBezeichnung.Name = "lblRasterBezeichnung";
            this.lblRasterBezeichnung.Size = new System.Drawing.Size(137, 13);
            this.lblRasterBezeichnung.TabIndex = 15;
            this.lblRasterBezeichnung.Text = "Layer Rasterbezeichnung : ";
            // 
            // txtLayerRastPol
            // 
            this.txtLayerRastPol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLayerRastPol.Enabled = false;
            this.txtLayerRastPol.Location = new System.Drawing.Point(142, 7);
            this.txtLayerRastPol.Name = "txtLayerRastPol";
            this.txtLayerRastPol.ReadOnly = true;
            this.txtLayerRastPol.Size = new System.Drawing.Size(329, 20);
            this.txtLayerRastPol.TabIndex = 16;
            // 
            // txtRasterBezeichnung
            // 
            this.txtRasterBezeichnung.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRasterBezeichnung.Enabled = false;
            this.txtRasterBezeichnung.Location = new System.Drawing.Point(142, 37);
            this.txtRasterBezeichnung.Name = "txtRasterBezeichnung";
            this.txtRasterBezeichnung.ReadOnly = true;
            this.txtRasterBezeichnung.Size = new System.Drawing.Size(329, 20);
            this.txtRasterBezeichnung.TabIndex = 17;
            // 
            // btnLayerRastPol
            // 
            this.btnLayerRastPol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLayerRastPol.Location = new System.Drawing.Point(477, 4);
            this.btnLayerRastPol.Name = "btnLayerRastPol";
            this.btnLayerRastPol.Size = new System.Drawing.Size(25, 25);
            this.btnLayerRastPol.TabIndex = 18;
            this.btnLayerRastPol.Text = "...";
            this.btnLayerRastPol.UseVisualStyleBackColor = true;
            this.btnLayerRastPol.Click += new System.EventHandler(this.btnLayerRastPol_Click);
            // 
            // btnRasterBeziehung
            // 
            this.btnRasterBeziehung.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRasterBeziehung.Location = new System.Drawing.Point(477, 34);
            this.btnRasterBeziehung.Name = "btnRasterBeziehung";
            this.btnRasterBeziehung.Size = new System.Drawing.Size(25, 25);
            this.btnRasterBeziehung.TabIndex = 19;
            this.btnRasterBeziehung.Text = "...";
            this.btnRasterBeziehung.UseVisualStyleBackColor = true;
            this.btnRasterBeziehung.Click += new System.EventHandler(this.btnRasterBeziehung_Click);
            // 
            // lbxTargetAtts
            // 
            this.lbxTargetAtts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxTargetAtts.FormattingEnabled = true;
            this.lbxTargetAtts.Location = new System.Drawing.Point(0, 0);
            this.lbxTargetAtts.Name = "lbxTargetAtts";
            this.lbxTargetAtts.Size = new System.Drawing.Size(208, 95);
            this.lbxTargetAtts.TabIndex = 20;
            this.lbxTargetAtts.SelectedIndexChanged += new System.EventHandler(this.lbxTargetAtts_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvRaumstempel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(748, 142);
            this.splitContainer1.SplitterDistance = 252;
            this.splitContainer1.TabIndex = 21;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.lvBauteil);
            this.splitContainer2.Panel1.Controls.Add(this.btnBauteil);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panel2);
            this.splitContainer2.Panel2.Controls.Add(this.lvVonNach);
            this.splitContainer2.Size = new System.Drawing.Size(492, 142);
            this.splitContainer2.SplitterDistance = 230;
            this.splitContainer2.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDeleteAtt);
            this.panel2.Controls.Add(this.btnSelectAtt);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(35, 142);
            this.panel2.TabIndex = 14;
            // 
            // btnDeleteAtt
            // 
            this.btnDeleteAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteAtt.Enabled = false;
            this.btnDeleteAtt.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteAtt.Image")));
            this.btnDeleteAtt.Location = new System.Drawing.Point(2, 79);
            this.btnDeleteAtt.Name = "btnDeleteAtt";
            this.btnDeleteAtt.Size = new System.Drawing.Size(31, 22);
            this.btnDeleteAtt.TabIndex = 6;
            this.btnDeleteAtt.UseVisualStyleBackColor = true;
            this.btnDeleteAtt.Click += new System.EventHandler(this.btnDeleteAtt_Click);
            // 
            // btnSelectAtt
            // 
            this.btnSelectAtt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectAtt.Enabled = false;
            this.btnSelectAtt.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectAtt.Image")));
            this.btnSelectAtt.Location = new System.Drawing.Point(2, 51);
            this.btnSelectAtt.Name = "btnSelectAtt";
            this.btnSelectAtt.Size = new System.Drawing.Size(32, 22);
            this.btnSelectAtt.TabIndex = 3;
            this.btnSelectAtt.UseVisualStyleBackColor = true;
            this.btnSelectAtt.Click += new System.EventHandler(this.btnSelectAtt_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.splitContainer3);
            this.groupBox1.Location = new System.Drawing.Point(11, 364);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(765, 114);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Raster-Einstellungen";
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(3, 16);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.lblLayerRastPol);
            this.splitContainer3.Panel1.Controls.Add(this.txtLayerRastPol);
            this.splitContainer3.Panel1.Controls.Add(this.btnLayerRastPol);
            this.splitContainer3.Panel1.Controls.Add(this.lblRasterBezeichnung);
            this.splitContainer3.Panel1.Controls.Add(this.txtRasterBezeichnung);
            this.splitContainer3.Panel1.Controls.Add(this.btnRasterBeziehung);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.lbxTargetAtts);
            this.splitContainer3.Size = new System.Drawing.Size(759, 95);
            this.splitContainer3.SplitterDistance = 547;
            this.splitContainer3.TabIndex = 21;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 482);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(794, 50);
            this.panel1.TabIndex = 23;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(656, 13);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(122, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Speichern";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(794, 25);
            this.toolStrip1.TabIndex = 24;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::ElroLor.Properties.Resources._open;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Konfigurationsdatei wählen";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // txtConfigFile
            // 
            this.txtConfigFile.AutoSize = true;
            this.txtConfigFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtConfigFile.Location = new System.Drawing.Point(0, 0);
            this.txtConfigFile.Name = "txtConfigFile";
            this.txtConfigFile.Size = new System.Drawing.Size(122, 13);
            this.txtConfigFile.TabIndex = 0;
            this.txtConfigFile.Text = "<Aktuelle Konfiguration>";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel3.Controls.Add(this.txtConfigFile);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 25);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(794, 17);
            this.panel3.TabIndex = 25;
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tabPageAtts);
            this.tabMain.Controls.Add(this.tabPageFarbe);
            this.tabMain.Location = new System.Drawing.Point(14, 189);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(762, 174);
            this.tabMain.TabIndex = 26;
            // 
            // tabPageAtts
            // 
            this.tabPageAtts.Controls.Add(this.splitContainer1);
            this.tabPageAtts.Location = new System.Drawing.Point(4, 22);
            this.tabPageAtts.Name = "tabPageAtts";
            this.tabPageAtts.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAtts.Size = new System.Drawing.Size(754, 148);
            this.tabPageAtts.TabIndex = 0;
            this.tabPageAtts.Text = "Attribute zuordnen";
            this.tabPageAtts.UseVisualStyleBackColor = true;
            // 
            // tabPageFarbe
            // 
            this.tabPageFarbe.Controls.Add(this.splitContainer4);
            this.tabPageFarbe.Location = new System.Drawing.Point(4, 22);
            this.tabPageFarbe.Name = "tabPageFarbe";
            this.tabPageFarbe.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFarbe.Size = new System.Drawing.Size(754, 148);
            this.tabPageFarbe.TabIndex = 1;
            this.tabPageFarbe.Text = "Farbe zuweisen";
            this.tabPageFarbe.UseVisualStyleBackColor = true;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(3, 3);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.panel4);
            this.splitContainer4.Panel1.Controls.Add(this.dgwFarbzuweisung);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.dgv_Farbe);
            this.splitContainer4.Size = new System.Drawing.Size(748, 142);
            this.splitContainer4.SplitterDistance = 483;
            this.splitContainer4.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.cmbStempelAtts);
            this.panel4.Controls.Add(this.btnFarbzuweisungen);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(483, 27);
            this.panel4.TabIndex = 3;
            // 
            // cmbStempelAtts
            // 
            this.cmbStempelAtts.FormattingEnabled = true;
            this.cmbStempelAtts.Location = new System.Drawing.Point(3, 3);
            this.cmbStempelAtts.Name = "cmbStempelAtts";
            this.cmbStempelAtts.Size = new System.Drawing.Size(302, 21);
            this.cmbStempelAtts.TabIndex = 1;
            // 
            // btnFarbzuweisungen
            // 
            this.btnFarbzuweisungen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFarbzuweisungen.Location = new System.Drawing.Point(311, 4);
            this.btnFarbzuweisungen.Name = "btnFarbzuweisungen";
            this.btnFarbzuweisungen.Size = new System.Drawing.Size(169, 20);
            this.btnFarbzuweisungen.TabIndex = 0;
            this.btnFarbzuweisungen.Text = "Aus aktueller Zeichnung lesen";
            this.btnFarbzuweisungen.UseVisualStyleBackColor = true;
            this.btnFarbzuweisungen.Click += new System.EventHandler(this.btnFarbzuweisungen_Click);
            // 
            // dgwFarbzuweisung
            // 
            this.dgwFarbzuweisung.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgwFarbzuweisung.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwFarbzuweisung.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clWert,
            this.clColor});
            this.dgwFarbzuweisung.Location = new System.Drawing.Point(-3, 27);
            this.dgwFarbzuweisung.Name = "dgwFarbzuweisung";
            this.dgwFarbzuweisung.Size = new System.Drawing.Size(483, 114);
            this.dgwFarbzuweisung.TabIndex = 2;
            // 
            // clWert
            // 
            this.clWert.HeaderText = "Wert";
            this.clWert.Name = "clWert";
            this.clWert.Width = 150;
            // 
            // clColor
            // 
            this.clColor.HeaderText = "Farbe";
            this.clColor.Name = "clColor";
            this.clColor.Width = 150;
            // 
            // dgv_Farbe
            // 
            this.dgv_Farbe.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Farbe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Farbe.Location = new System.Drawing.Point(0, 0);
            this.dgv_Farbe.Name = "dgv_Farbe";
            this.dgv_Farbe.Size = new System.Drawing.Size(261, 142);
            this.dgv_Farbe.TabIndex = 0;
            this.dgv_Farbe.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgv_Farbe_CellFormatting);
            this.dgv_Farbe.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_Farbe_CellMouseDoubleClick);
            this.dgv_Farbe.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_Farbe_DataError);
            this.dgv_Farbe.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgv_Farbe_UserDeletingRow);
            // 
            // lblSchraffurLayer
            // 
            this.lblSchraffurLayer.AutoSize = true;
            this.lblSchraffurLayer.Location = new System.Drawing.Point(10, 153);
            this.lblSchraffurLayer.Name = "lblSchraffurLayer";
            this.lblSchraffurLayer.Size = new System.Drawing.Size(85, 13);
            this.lblSchraffurLayer.TabIndex = 27;
            this.lblSchraffurLayer.Text = "Layer Schraffur :";
            // 
            // txtSchraffurLayer
            // 
            this.txtSchraffurLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSchraffurLayer.Enabled = false;
            this.txtSchraffurLayer.Location = new System.Drawing.Point(210, 153);
            this.txtSchraffurLayer.Name = "txtSchraffurLayer";
            this.txtSchraffurLayer.ReadOnly = true;
            this.txtSchraffurLayer.Size = new System.Drawing.Size(533, 20);
            this.txtSchraffurLayer.TabIndex = 28;
            // 
            // btnSchraffurLayer
            // 
            this.btnSchraffurLayer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSchraffurLayer.Location = new System.Drawing.Point(749, 153);
            this.btnSchraffurLayer.Name = "btnSchraffurLayer";
            this.btnSchraffurLayer.Size = new System.Drawing.Size(25, 25);
            this.btnSchraffurLayer.TabIndex = 29;
            this.btnSchraffurLayer.Text = "...";
            this.btnSchraffurLayer.UseVisualStyleBackColor = true;
            this.btnSchraffurLayer.Click += new System.EventHandler(this.btnSchraffurLayer_Click);
            // 
            // AcRaumBauteilCFG_Dialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(794, 532);
            this.Controls.Add(this.btnSchraffurLayer);
            this.Controls.Add(this.txtSchraffurLayer);
            this.Controls.Add(this.lblSchraffurLayer);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnRaumStempelname);
            this.Controls.Add(this.btnRaumStempVerbindung);
            this.Controls.Add(this.btnLayerRaumPol);
            this.Controls.Add(this.txtRaumStempelname);
            this.Controls.Add(this.txtRaumStempVerbindung);
            this.Controls.Add(this.txtLayerRaumPol);
            this.Controls.Add(this.lblRaumStempelname);
            this.Controls.Add(this.lblRaumStempVerbindung);
            this.Controls.Add(this.lblLayerRaumPol);
            this.MinimumSize = new System.Drawing.Size(647, 510);
            this.Name = "AcRaumBauteilCFG_Dialog";
            this.Text = "Konfiguration Raumdaten zu Bauteil";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tabPageAtts.ResumeLayout(false);
            this.tabPageFarbe.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgwFarbzuweisung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Farbe)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblLayerRaumPol;
        private System.Windows.Forms.Label lblRaumStempVerbindung;
        private System.Windows.Forms.Label lblRaumStempelname;
        private System.Windows.Forms.TextBox txtLayerRaumPol;
        private System.Windows.Forms.TextBox txtRaumStempVerbindung;
        private System.Windows.Forms.TextBox txtRaumStempelname;
        private System.Windows.Forms.Button btnLayerRaumPol;
        private System.Windows.Forms.Button btnRaumStempVerbindung;
        private System.Windows.Forms.Button btnRaumStempelname;
        private System.Windows.Forms.Button btnBauteil;
        private System.Windows.Forms.ListView lvRaumstempel;
        private System.Windows.Forms.ColumnHeader headerName;
        private System.Windows.Forms.ListView lvBauteil;
        private System.Windows.Forms.ColumnHeader hName;
        private System.Windows.Forms.ListView lvVonNach;
        private System.Windows.Forms.ColumnHeader headerVon;
        private System.Windows.Forms.ColumnHeader headerNach;
        private System.Windows.Forms.Label lblLayerRastPol;
        private System.Windows.Forms.Label lblRasterBezeichnung;
        private System.Windows.Forms.TextBox txtLayerRastPol;
        private System.Windows.Forms.TextBox txtRasterBezeichnung;
        private System.Windows.Forms.Button btnLayerRastPol;
        private System.Windows.Forms.Button btnRasterBeziehung;
        private System.Windows.Forms.ListBox lbxTargetAtts;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDeleteAtt;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        /// <summary>
        /// Despite its prefix this is a Label; the constructor and toolStripButton1_Click write the
        /// config path into it.
        /// </summary>
        private System.Windows.Forms.Label txtConfigFile;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// The only control field declared public, so code outside the class can reach it. Within
        /// the class, updateBtnSelectAtt sets its enabled state.
        /// </summary>
        public System.Windows.Forms.Button btnSelectAtt;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabPageAtts;
        private System.Windows.Forms.TabPage tabPageFarbe;
        private System.Windows.Forms.SplitContainer splitContainer4;
        /// <summary>
        /// Has no DataSource; addDgwRow clones its rows from the new-row placeholder.
        /// </summary>
        private System.Windows.Forms.DataGridView dgwFarbzuweisung;
        private System.Windows.Forms.DataGridViewTextBoxColumn clWert;
        /// <summary>
        /// DataSource, ValueMember and DisplayMember are set in initDtFarben, so the choices come
        /// from the colour table at runtime.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn clColor;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnFarbzuweisungen;
        private System.Windows.Forms.ComboBox cmbStempelAtts;
        /// <summary>
        /// Bound to _dtFarben in initDtFarben, which supplies its columns; none are declared here.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Farbe;
        private System.Windows.Forms.Label lblSchraffurLayer;
        private System.Windows.Forms.TextBox txtSchraffurLayer;
        private System.Windows.Forms.Button btnSchraffurLayer;
    }
}
