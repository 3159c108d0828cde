namespace DTInsertAttribute.Tools.Ringleitung
{
    partial class SettingsManagementControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grp_displaysettings = new System.Windows.Forms.GroupBox();
            this.txt_SymAbstandVer = new System.Windows.Forms.TextBox();
            this.txt_LayerName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lbl_TextH = new System.Windows.Forms.Label();
            this.txt_SymAbstandHor = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lbl_colDachkante = new System.Windows.Forms.Label();
            this.txt_SymAnzahlinReihe = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txt_SymGroesse = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmd_save = new System.Windows.Forms.Button();
            this.pic_zenvevex = new System.Windows.Forms.PictureBox();
            this.lbl_zenvevex = new System.Windows.Forms.TextBox();
            this.err_provider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txt_TextLayerName = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txt_xls_SymbolName = new System.Windows.Forms.TextBox();
            this.txt_DatenAbZeile = new System.Windows.Forms.TextBox();
            this.txt_xls_Haus = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txt_xls_Symbol = new System.Windows.Forms.TextBox();
            this.txt_ÜSpalte = new System.Windows.Forms.TextBox();
            this.txt_ÜZeile = new System.Windows.Forms.TextBox();
            this.txt_xls_Bezeichnung = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txt_xls_Position = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txt_xls_Adresse = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txt_xls_Anzahl = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txt_xls_Gruppe = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lbl_xls_Raumnummer = new System.Windows.Forms.Label();
            this.txt_xls_Raumnummer = new System.Windows.Forms.TextBox();
            this.col_TextLayer = new DT_ACSTD_Controls.ACIColorSelect();
            this.col_dachkante = new DT_ACSTD_Controls.ACIColorSelect();
            this.acDrawingSelect_Attsatz = new DT_ACSTD_Controls.AcDrawingSelect();
            this.acDrawingSelect = new DT_ACSTD_Controls.AcDrawingSelect();
            this.grp_displaysettings.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_zenvevex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.err_provider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp_displaysettings
            // 
            this.grp_displaysettings.Controls.Add(this.txt_SymAbstandVer);
            this.grp_displaysettings.Controls.Add(this.txt_LayerName);
            this.grp_displaysettings.Controls.Add(this.label5);
            this.grp_displaysettings.Controls.Add(this.lbl_TextH);
            this.grp_displaysettings.Controls.Add(this.txt_SymAbstandHor);
            this.grp_displaysettings.Controls.Add(this.label4);
            this.grp_displaysettings.Controls.Add(this.lbl_colDachkante);
            this.grp_displaysettings.Controls.Add(this.txt_SymAnzahlinReihe);
            this.grp_displaysettings.Controls.Add(this.label1);
            this.grp_displaysettings.Controls.Add(this.col_dachkante);
            this.grp_displaysettings.Controls.Add(this.txt_SymGroesse);
            this.grp_displaysettings.Controls.Add(this.label3);
            this.grp_displaysettings.Controls.Add(this.acDrawingSelect_Attsatz);
            this.grp_displaysettings.Controls.Add(this.label6);
            this.grp_displaysettings.Controls.Add(this.acDrawingSelect);
            this.grp_displaysettings.Controls.Add(this.label2);
            this.grp_displaysettings.Location = new System.Drawing.Point(5, 3);
            this.grp_displaysettings.Name = "grp_displaysettings";
            this.grp_displaysettings.Size = new System.Drawing.Size(508, 131);
            this.grp_displaysettings.TabIndex = 0;
            this.grp_displaysettings.TabStop = false;
            this.grp_displaysettings.Text = "Symbol - Einstellungen";
            // 
            // txt_SymAbstandVer
            // 
            this.txt_SymAbstandVer.Location = new System.Drawing.Point(240, 100);
            this.txt_SymAbstandVer.Name = "txt_SymAbstandVer";
            this.txt_SymAbstandVer.Size = new System.Drawing.Size(56, 20);
            this.txt_SymAbstandVer.TabIndex = 20;
            this.txt_SymAbstandVer.TextChanged += new System.EventHandler(this.txt_TextH_TextChanged);
            this.txt_SymAbstandVer.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // txt_LayerName
            // 
            this.txt_LayerName.Location = new System.Drawing.Point(388, 73);
            this.txt_LayerName.Name = "txt_LayerName";
            this.txt_LayerName.Size = new System.Drawing.Size(114, 20);
            this.txt_LayerName.TabIndex = 20;
            this.txt_LayerName.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_LayerName.Leave += new System.EventHandler(this.txt_ValidName_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(134, 102);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 13);
            this.label5.TabIndex = 19;
            this.label5.Text = "Abstand (vertikal):";
            // 
            // lbl_TextH
            // 
            this.lbl_TextH.AutoSize = true;
            this.lbl_TextH.Location = new System.Drawing.Point(302, 76);
            this.lbl_TextH.Name = "lbl_TextH";
            this.lbl_TextH.Size = new System.Drawing.Size(73, 13);
            this.lbl_TextH.TabIndex = 19;
            this.lbl_TextH.Text = "Symbol-Layer:";
            // 
            // txt_SymAbstandHor
            // 
            this.txt_SymAbstandHor.Location = new System.Drawing.Point(240, 73);
            this.txt_SymAbstandHor.Name = "txt_SymAbstandHor";
            this.txt_SymAbstandHor.Size = new System.Drawing.Size(56, 20);
            this.txt_SymAbstandHor.TabIndex = 20;
            this.txt_SymAbstandHor.TextChanged += new System.EventHandler(this.txt_TextH_TextChanged);
            this.txt_SymAbstandHor.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(134, 76);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(103, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Abstand (horizontal):";
            // 
            // lbl_colDachkante
            // 
            this.lbl_colDachkante.AutoSize = true;
            this.lbl_colDachkante.Location = new System.Drawing.Point(302, 103);
            this.lbl_colDachkante.Name = "lbl_colDachkante";
            this.lbl_colDachkante.Size = new System.Drawing.Size(37, 13);
            this.lbl_colDachkante.TabIndex = 0;
            this.lbl_colDachkante.Text = "Farbe:";
            // 
            // txt_SymAnzahlinReihe
            // 
            this.txt_SymAnzahlinReihe.Location = new System.Drawing.Point(76, 99);
            this.txt_SymAnzahlinReihe.Name = "txt_SymAnzahlinReihe";
            this.txt_SymAnzahlinReihe.Size = new System.Drawing.Size(52, 20);
            this.txt_SymAnzahlinReihe.TabIndex = 20;
            this.txt_SymAnzahlinReihe.TextChanged += new System.EventHandler(this.txt_TextH_TextChanged);
            this.txt_SymAnzahlinReihe.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 94);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 26);
            this.label1.TabIndex = 19;
            this.label1.Text = "Anzahl\r\nin Reihe:";
            // 
            // txt_SymGroesse
            // 
            this.txt_SymGroesse.Location = new System.Drawing.Point(76, 73);
            this.txt_SymGroesse.Name = "txt_SymGroesse";
            this.txt_SymGroesse.Size = new System.Drawing.Size(52, 20);
            this.txt_SymGroesse.TabIndex = 20;
            this.txt_SymGroesse.TextChanged += new System.EventHandler(this.txt_TextH_TextChanged);
            this.txt_SymGroesse.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Größe:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 47);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "Attributsatz";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Vorlagedatei";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.cmd_save);
            this.panel1.Controls.Add(this.pic_zenvevex);
            this.panel1.Controls.Add(this.lbl_zenvevex);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 292);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(524, 45);
            this.panel1.TabIndex = 14;
            // 
            // cmd_save
            // 
            this.cmd_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_save.Location = new System.Drawing.Point(371, 14);
            this.cmd_save.Name = "cmd_save";
            this.cmd_save.Size = new System.Drawing.Size(146, 24);
            this.cmd_save.TabIndex = 14;
            this.cmd_save.Text = "Einstellungen speichern";
            this.cmd_save.UseVisualStyleBackColor = true;
            this.cmd_save.Click += new System.EventHandler(this.cmd_save_Click);
            // 
            // pic_zenvevex
            // 
            this.pic_zenvevex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pic_zenvevex.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_zenvevex.Image = global::DTInsertAttribute.Properties.Resources.zenvevex;
            this.pic_zenvevex.Location = new System.Drawing.Point(3, 12);
            this.pic_zenvevex.Name = "pic_zenvevex";
            this.pic_zenvevex.Size = new System.Drawing.Size(64, 26);
            this.pic_zenvevex.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_zenvevex.TabIndex = 0;
            this.pic_zenvevex.TabStop = false;
            this.pic_zenvevex.Click += new System.EventHandler(this.pic_zenvevex_Click);
            // 
            // lbl_zenvevex
            // 
            this.lbl_zenvevex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbl_zenvevex.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_zenvevex.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl_zenvevex.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_zenvevex.Location = new System.Drawing.Point(73, 14);
            this.lbl_zenvevex.Multiline = true;
            this.lbl_zenvevex.Name = "lbl_zenvevex";
            this.lbl_zenvevex.ReadOnly = true;
            this.lbl_zenvevex.Size = new System.Drawing.Size(138, 24);
            this.lbl_zenvevex.TabIndex = 11;
            this.lbl_zenvevex.Text = "Beispielsoft AG\r\n+00 (0) 000 / 000 000 00";
            // 
            // err_provider
            // 
            this.err_provider.ContainerControl = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txt_TextLayerName);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.txt_xls_SymbolName);
            this.groupBox1.Controls.Add(this.txt_DatenAbZeile);
            this.groupBox1.Controls.Add(this.txt_xls_Haus);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.col_TextLayer);
            this.groupBox1.Controls.Add(this.txt_xls_Symbol);
            this.groupBox1.Controls.Add(this.txt_ÜSpalte);
            this.groupBox1.Controls.Add(this.txt_ÜZeile);
            this.groupBox1.Controls.Add(this.txt_xls_Raumnummer);
            this.groupBox1.Controls.Add(this.txt_xls_Bezeichnung);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.lbl_xls_Raumnummer);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.txt_xls_Position);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txt_xls_Adresse);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txt_xls_Anzahl);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txt_xls_Gruppe);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Location = new System.Drawing.Point(5, 140);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(508, 146);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Excel - Spaltenzuordnung";
            // 
            // txt_TextLayerName
            // 
            this.txt_TextLayerName.Location = new System.Drawing.Point(388, 95);
            this.txt_TextLayerName.Name = "txt_TextLayerName";
            this.txt_TextLayerName.Size = new System.Drawing.Size(114, 20);
            this.txt_TextLayerName.TabIndex = 20;
            this.txt_TextLayerName.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_TextLayerName.Leave += new System.EventHandler(this.txt_ValidName_TextChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(302, 98);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(60, 13);
            this.label16.TabIndex = 19;
            this.label16.Text = "Text-Layer:";
            // 
            // txt_xls_SymbolName
            // 
            this.txt_xls_SymbolName.Location = new System.Drawing.Point(240, 120);
            this.txt_xls_SymbolName.Name = "txt_xls_SymbolName";
            this.txt_xls_SymbolName.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_SymbolName.TabIndex = 20;
            this.txt_xls_SymbolName.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_SymbolName.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // txt_DatenAbZeile
            // 
            this.txt_DatenAbZeile.Location = new System.Drawing.Point(409, 69);
            this.txt_DatenAbZeile.Name = "txt_DatenAbZeile";
            this.txt_DatenAbZeile.Size = new System.Drawing.Size(56, 20);
            this.txt_DatenAbZeile.TabIndex = 20;
            this.txt_DatenAbZeile.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_DatenAbZeile.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // txt_xls_Haus
            // 
            this.txt_xls_Haus.Location = new System.Drawing.Point(240, 70);
            this.txt_xls_Haus.Name = "txt_xls_Haus";
            this.txt_xls_Haus.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Haus.TabIndex = 20;
            this.txt_xls_Haus.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Haus.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(302, 124);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(37, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "Farbe:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(302, 72);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(80, 13);
            this.label18.TabIndex = 19;
            this.label18.Text = "Daten ab Zeile:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(134, 123);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(72, 13);
            this.label14.TabIndex = 19;
            this.label14.Text = "SymbolName:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(134, 73);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(35, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "Haus:";
            // 
            // txt_xls_Symbol
            // 
            this.txt_xls_Symbol.Location = new System.Drawing.Point(240, 94);
            this.txt_xls_Symbol.Name = "txt_xls_Symbol";
            this.txt_xls_Symbol.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Symbol.TabIndex = 20;
            this.txt_xls_Symbol.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Symbol.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // txt_ÜSpalte
            // 
            this.txt_ÜSpalte.Location = new System.Drawing.Point(409, 45);
            this.txt_ÜSpalte.Name = "txt_ÜSpalte";
            this.txt_ÜSpalte.Size = new System.Drawing.Size(56, 20);
            this.txt_ÜSpalte.TabIndex = 20;
            this.txt_ÜSpalte.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_ÜSpalte.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // txt_ÜZeile
            // 
            this.txt_ÜZeile.Location = new System.Drawing.Point(409, 19);
            this.txt_ÜZeile.Name = "txt_ÜZeile";
            this.txt_ÜZeile.Size = new System.Drawing.Size(56, 20);
            this.txt_ÜZeile.TabIndex = 20;
            this.txt_ÜZeile.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_ÜZeile.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // txt_xls_Bezeichnung
            // 
            this.txt_xls_Bezeichnung.Location = new System.Drawing.Point(240, 45);
            this.txt_xls_Bezeichnung.Name = "txt_xls_Bezeichnung";
            this.txt_xls_Bezeichnung.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Bezeichnung.TabIndex = 20;
            this.txt_xls_Bezeichnung.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Bezeichnung.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(302, 48);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(94, 13);
            this.label19.TabIndex = 19;
            this.label19.Text = "Überschrift Spalte:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(302, 22);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(87, 13);
            this.label17.TabIndex = 19;
            this.label17.Text = "Überschrift Zeile:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(134, 97);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(44, 13);
            this.label13.TabIndex = 19;
            this.label13.Text = "Symbol:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(134, 48);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 13);
            this.label11.TabIndex = 19;
            this.label11.Text = "Bezeichnung:";
            // 
            // txt_xls_Position
            // 
            this.txt_xls_Position.Location = new System.Drawing.Point(72, 95);
            this.txt_xls_Position.Name = "txt_xls_Position";
            this.txt_xls_Position.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Position.TabIndex = 20;
            this.txt_xls_Position.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Position.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 93);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(67, 26);
            this.label10.TabIndex = 19;
            this.label10.Text = "Ring-\r\nReihenfolge:";
            // 
            // txt_xls_Adresse
            // 
            this.txt_xls_Adresse.Location = new System.Drawing.Point(72, 69);
            this.txt_xls_Adresse.Name = "txt_xls_Adresse";
            this.txt_xls_Adresse.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Adresse.TabIndex = 20;
            this.txt_xls_Adresse.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Adresse.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 64);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(48, 26);
            this.label9.TabIndex = 19;
            this.label9.Text = "Ring-\r\nAdresse:";
            // 
            // txt_xls_Anzahl
            // 
            this.txt_xls_Anzahl.Location = new System.Drawing.Point(72, 43);
            this.txt_xls_Anzahl.Name = "txt_xls_Anzahl";
            this.txt_xls_Anzahl.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Anzahl.TabIndex = 20;
            this.txt_xls_Anzahl.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Anzahl.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 46);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(42, 13);
            this.label8.TabIndex = 19;
            this.label8.Text = "Melder:";
            // 
            // txt_xls_Gruppe
            // 
            this.txt_xls_Gruppe.Location = new System.Drawing.Point(72, 19);
            this.txt_xls_Gruppe.Name = "txt_xls_Gruppe";
            this.txt_xls_Gruppe.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Gruppe.TabIndex = 20;
            this.txt_xls_Gruppe.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Gruppe.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(45, 13);
            this.label7.TabIndex = 19;
            this.label7.Text = "Gruppe:";
            // 
            // lbl_xls_Raumnummer
            // 
            this.lbl_xls_Raumnummer.AutoSize = true;
            this.lbl_xls_Raumnummer.Location = new System.Drawing.Point(134, 22);
            this.lbl_xls_Raumnummer.Name = "lbl_xls_Raumnummer";
            this.lbl_xls_Raumnummer.Size = new System.Drawing.Size(80, 13);
            this.lbl_xls_Raumnummer.TabIndex = 19;
            this.lbl_xls_Raumnummer.Text = "Raum-Nummer:";
            // 
            // txt_xls_Raumnummer
            // 
            this.txt_xls_Raumnummer.Location = new System.Drawing.Point(240, 19);
            this.txt_xls_Raumnummer.Name = "txt_xls_Raumnummer";
            this.txt_xls_Raumnummer.Size = new System.Drawing.Size(56, 20);
            this.txt_xls_Raumnummer.TabIndex = 20;
            this.txt_xls_Raumnummer.TextChanged += new System.EventHandler(this.txt_ValidName_TextChanged);
            this.txt_xls_Raumnummer.Leave += new System.EventHandler(this.txt_TextH_Leave);
            // 
            // col_TextLayer
            // 
            this.col_TextLayer.ARGB = -65281;
            this.col_TextLayer.ColorIndex = 1;
            this.col_TextLayer.Location = new System.Drawing.Point(388, 121);
            this.col_TextLayer.Name = "col_TextLayer";
            this.col_TextLayer.ShowByBlockByLayerButtons = false;
            this.col_TextLayer.Size = new System.Drawing.Size(114, 20);
            this.col_TextLayer.TabIndex = 16;
            // 
            // col_dachkante
            // 
            this.col_dachkante.ARGB = -65281;
            this.col_dachkante.ColorIndex = 1;
            this.col_dachkante.Location = new System.Drawing.Point(388, 99);
            this.col_dachkante.Name = "col_dachkante";
            this.col_dachkante.ShowByBlockByLayerButtons = false;
            this.col_dachkante.Size = new System.Drawing.Size(114, 21);
            this.col_dachkante.TabIndex = 16;
            // 
            // acDrawingSelect_Attsatz
            // 
            this.acDrawingSelect_Attsatz.FileName = "";
            this.acDrawingSelect_Attsatz.Location = new System.Drawing.Point(76, 44);
            this.acDrawingSelect_Attsatz.Name = "acDrawingSelect_Attsatz";
            this.acDrawingSelect_Attsatz.Size = new System.Drawing.Size(426, 19);
            this.acDrawingSelect_Attsatz.TabIndex = 25;
            // 
            // acDrawingSelect
            // 
            this.acDrawingSelect.FileName = "";
            this.acDrawingSelect.Location = new System.Drawing.Point(76, 19);
            this.acDrawingSelect.Name = "acDrawingSelect";
            this.acDrawingSelect.Size = new System.Drawing.Size(426, 19);
            this.acDrawingSelect.TabIndex = 25;
            // 
            // SettingsManagementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grp_displaysettings);
            this.Name = "SettingsManagementControl";
            this.Size = new System.Drawing.Size(524, 337);
            this.grp_displaysettings.ResumeLayout(false);
            this.grp_displaysettings.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_zenvevex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.err_provider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grp_displaysettings;
        private System.Windows.Forms.Label lbl_colDachkante;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pic_zenvevex;
        private System.Windows.Forms.TextBox lbl_zenvevex;
        private System.Windows.Forms.Button cmd_save;
        private DT_ACSTD_Controls.ACIColorSelect col_dachkante;
        private System.Windows.Forms.TextBox txt_LayerName;
        private System.Windows.Forms.Label lbl_TextH;
        private System.Windows.Forms.ErrorProvider err_provider;
        private DT_ACSTD_Controls.AcDrawingSelect acDrawingSelect;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_SymAbstandVer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txt_SymAbstandHor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt_SymAnzahlinReihe;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txt_SymGroesse;
        private System.Windows.Forms.Label label3;
        private DT_ACSTD_Controls.AcDrawingSelect acDrawingSelect_Attsatz;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txt_xls_SymbolName;
        private System.Windows.Forms.TextBox txt_xls_Haus;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txt_xls_Symbol;
        private System.Windows.Forms.TextBox txt_xls_Bezeichnung;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txt_xls_Position;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txt_xls_Adresse;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txt_xls_Anzahl;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txt_xls_Gruppe;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txt_TextLayerName;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private DT_ACSTD_Controls.ACIColorSelect col_TextLayer;
        private System.Windows.Forms.TextBox txt_DatenAbZeile;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txt_ÜZeile;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txt_ÜSpalte;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txt_xls_Raumnummer;
        private System.Windows.Forms.Label lbl_xls_Raumnummer;
    }
}
