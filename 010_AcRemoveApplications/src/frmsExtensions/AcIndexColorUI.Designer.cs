using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using frmsExtensions.acColorHandling.TrueColorUI;

namespace frmsExtensions
{
    /// <summary>
    /// Dieses Control zeigt einzele ACI Farben in einem Raster an. Man kann diese mit einem einfachen Klick auswählen.
    /// </summary>
    public class AcIndexColorUI : System.Windows.Forms.UserControl
    {
        AcIndexColors _aci;

        private AcIndexColor _SelectedColor;
        public AcIndexColor SelectedColor
        {
            get { return _SelectedColor; }
            set { _SelectedColor = value; }
        }

        private string _SelectedColorString;

        public string SelectedColorString
        {
            get { return _SelectedColorString; }
            set { _SelectedColorString = value; }
        }

        TrueColorPicker _TrueColorUI;
        /// <summary>
        /// Intensität auswählen.
        /// </summary>
        public AcIndexColorUI()
        {
            _SelectedColorMode = SelectedColorMode.Nothing;

            InitializeComponent();
            _aci = new AcIndexColors();

            _TrueColorUI = new TrueColorPicker(System.Windows.Media.Color.FromRgb(0xff, 0, 0));
            _TrueColorUI.txtAll.TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtAll_TextChanged);
            elementHost1.Child = _TrueColorUI;

            mInitialize();
        }
        /// <summary>
        /// Intensität auswählen. Farbe vorbelegen.
        /// </summary>
        /// <param name="_InitialColor">Dieses wert wird als vorbelegter Wert gesetzt.</param>
        public AcIndexColorUI(System.Drawing.Color _InitialColor)
        {
            _SelectedColorMode = SelectedColorMode.ACI;
            InitializeComponent();
            _aci = new AcIndexColors();

            mInitialize();

            img_InitColor.BackColor = _InitialColor;
            _SelectedColor = new AcIndexColor(-1, _InitialColor.A, _InitialColor.R, _InitialColor.G, _InitialColor.B);
            System.Drawing.Color _Col = _InitialColor;
            img_SelColor.BackColor = _Col;
            img_SelColor.Tag = _SelectedColor;

            string alf = _SelectedColor.A.ToString("X2");
            string red = _SelectedColor.R.ToString("X2");
            string gre = _SelectedColor.G.ToString("X2");
            string blu = _SelectedColor.B.ToString("X2");

            string _hexString = String.Format("#{0}{1}{2}{3}", alf, red, gre, blu);
            txt_Color.Text = _hexString;


            _TrueColorUI = new TrueColorPicker(System.Windows.Media.Color.FromArgb(_Col.A, _Col.R, _Col.G, _Col.B));
            _TrueColorUI.txtAll.TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtAll_TextChanged);
            elementHost1.Child = _TrueColorUI;
        }

        SelectedColorMode _SelectedColorMode;
        /// <summary>
        /// Intensität auswählen. Index-Wert vorbelegen.
        /// </summary>
        /// <param name="_InitialIndex">Dieses wert wird als vorbelegter Wert gesetzt.</param>
        public AcIndexColorUI(int _InitialIndex)
        {
            _SelectedColorMode = SelectedColorMode.ACI;

            InitializeComponent();
            _aci = new AcIndexColors();

            mInitialize();

            img_InitColor.BackColor = _aci.GetColorBy(_InitialIndex);
            _SelectedColor = _aci.Get(_InitialIndex);
            _SelectedColorString = _InitialIndex.ToString();

            System.Drawing.Color _SelCol = _aci.GetColorBy(_SelectedColor.Index);
            img_SelColor.BackColor = _SelCol;
            img_SelColor.Tag = _SelectedColor;

            txt_Color.Text = _SelectedColor.Index.ToString();

            _TrueColorUI = new TrueColorPicker(System.Windows.Media.Color.FromArgb(_SelCol.A, _SelCol.R, _SelCol.G, _SelCol.B));
            _TrueColorUI.txtAll.TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtAll_TextChanged);
            elementHost1.Child = _TrueColorUI;
        }
        /// <summary>
        /// Intensität auswählen. Index-Wert vorbelegen.
        /// </summary>
        /// <param name="_InitialIndex">Dieses wert wird als vorbelegter Wert gesetzt.</param>
        public AcIndexColorUI(AcIndexColor _InitialIndex)
        {
            InitializeComponent();
            _aci = new AcIndexColors();

            mInitialize();

            System.Drawing.Color _SelCol;
            if (_InitialIndex.Index == -1)
            {
                _SelectedColor = _InitialIndex;
                _SelCol = System.Drawing.Color.FromArgb(_InitialIndex.A, _InitialIndex.R, _InitialIndex.G, _InitialIndex.B);
            }
            else
            {
                _SelectedColor = _aci.Get(_InitialIndex.Index);
                _SelCol = _aci.GetColorBy(_SelectedColor.Index);
            }
            img_InitColor.BackColor = _SelCol;

            img_SelColor.BackColor = _SelCol;
            img_SelColor.Tag = _SelectedColor;
            if (_SelectedColor.Index == -1)
                txt_Color.Text = String.Format("#{0}{1}{2}{3}", _SelectedColor.A.ToString("X2"), _SelectedColor.R.ToString("X2"), _SelectedColor.G.ToString("X2"), _SelectedColor.B.ToString("X2"));
            else
                txt_Color.Text = _SelectedColor.Index.ToString();

            _TrueColorUI = new TrueColorPicker(System.Windows.Media.Color.FromArgb(_SelCol.A, _SelCol.R, _SelCol.G, _SelCol.B));
            _TrueColorUI.txtAll.TextChanged += new System.Windows.Controls.TextChangedEventHandler(txtAll_TextChanged);
            elementHost1.Child = _TrueColorUI;
        }



        void mInitialize()
        {
            int rYpos = 18;
            int rXpos = 3;
            int pXpos = 3;

            int xPos = 0;
            for (int i = 0; i < 5; i++)
            {
                int fInbImd = rYpos - (2 * i);

                for (int it = 0; it < 24; it++)
                {
                    var ind = fInbImd + (it * 10);
                    System.Drawing.Color _col = _aci.GetColorBy(ind);

                    xPos = rXpos + (i * 12);
                    int _pbXpos = pXpos + (it * 14);

                    PictureBox _pb = new PictureBox();
                    _pb.Tag = _aci.Get(ind);
                    _pb.MouseEnter += new EventHandler(_pb_MouseEnter);
                    _pb.MouseClick += new MouseEventHandler(_pb_MouseClick);
                    _pb.Location = new Point(_pbXpos, xPos);
                    _pb.Size = new Size(12, 10);
                    _pb.BackColor = _col;
                    _pb.Name = ind.ToString();

                    pnl_colors.Controls.Add(_pb);
                }
            }

            rYpos = 11;
            rXpos = 66;
            pXpos = 3;

            xPos = 0;
            for (int i = 0; i < 5; i++)
            {
                int fInbImd = rYpos + (2 * i);

                for (int it = 0; it < 24; it++)
                {
                    var ind = fInbImd + (it * 10);
                    System.Drawing.Color _col = _aci.GetColorBy(ind);

                    xPos = rXpos + (i * 12);
                    int _pbXpos = pXpos + (it * 14);

                    PictureBox _pb = new PictureBox();
                    _pb.Tag = _aci.Get(ind);
                    _pb.MouseEnter += new EventHandler(_pb_MouseEnter);
                    _pb.MouseClick += new MouseEventHandler(_pb_MouseClick);
                    _pb.Location = new Point(_pbXpos, xPos);
                    _pb.Size = new Size(12, 10);
                    _pb.BackColor = _col;
                    _pb.Name = ind.ToString();

                    pnl_colors.Controls.Add(_pb);
                }
            }


            rYpos = 1;
            rXpos = 3;
            pXpos = 3;

            xPos = 0;
            for (int i = 0; i < 1; i++)
            {
                int fInbImd = rYpos + i;

                for (int it = 0; it < 9; it++)
                {
                    var ind = fInbImd + (it);
                    System.Drawing.Color _col = _aci.GetColorBy(ind);

                    xPos = rXpos + (i * 12);
                    int _pbXpos = pXpos + (it * 20);

                    PictureBox _pb = new PictureBox();
                    _pb.Tag = _aci.Get(ind);
                    _pb.MouseEnter += new EventHandler(_pb_MouseEnter);
                    _pb.MouseClick += new MouseEventHandler(_pb_MouseClick);
                    _pb.Location = new Point(_pbXpos, xPos);
                    _pb.Size = new Size(18, 18);
                    _pb.BackColor = _col;
                    _pb.Name = ind.ToString();

                    pnl_MainColors.Controls.Add(_pb);
                }
            }

            rYpos = 250;
            rXpos = 3;
            pXpos = 3;

            xPos = 0;
            for (int i = 0; i < 1; i++)
            {
                int fInbImd = rYpos + i;

                for (int it = 0; it < 6; it++)
                {
                    var ind = fInbImd + (it);
                    System.Drawing.Color _col = _aci.GetColorBy(ind);

                    xPos = rXpos + (i * 12);
                    int _pbXpos = pXpos + (it * 20);

                    PictureBox _pb = new PictureBox();
                    _pb.Tag = _aci.Get(ind);
                    _pb.MouseEnter += new EventHandler(_pb_MouseEnter);
                    _pb.MouseClick += new MouseEventHandler(_pb_MouseClick);
                    _pb.Location = new Point(_pbXpos, xPos);
                    _pb.Size = new Size(18, 18);
                    _pb.BackColor = _col;
                    _pb.Name = ind.ToString();

                    pnl_Grey.Controls.Add(_pb);
                }
            }
        }

        void txtAll_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (tabControl1.SelectedIndex == 1)
            {
                String _txt = _TrueColorUI.txtAll.Text;
                txt_Color.Text = _txt;

                System.Drawing.Color _Col = System.Drawing.Color.FromArgb(_TrueColorUI.SelectedColor.A, _TrueColorUI.SelectedColor.R, _TrueColorUI.SelectedColor.G, _TrueColorUI.SelectedColor.B);
                img_SelColor.BackColor = _Col;

                _SelectedColor = new AcIndexColor(-1, _TrueColorUI.SelectedColor.A, _TrueColorUI.SelectedColor.R, _TrueColorUI.SelectedColor.G, _TrueColorUI.SelectedColor.B);
                img_SelColor.Tag = _SelectedColor;
            }
        }

        /// <summary>
        /// Rückgabe einer einfachen ACI Farbe.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _pb_MouseClick(object sender, MouseEventArgs e)
        {
            _SelectedColor = (AcIndexColor)((PictureBox)sender).Tag;

            System.Drawing.Color _Col = _aci.GetColorBy(_SelectedColor.Index);
            img_SelColor.BackColor = _Col;
            img_SelColor.Tag = _SelectedColor;

            txt_Color.Text = _SelectedColor.Index.ToString();
            _SelectedColorString = _SelectedColor.Index.ToString();

            _TrueColorUI.SelectedColor = System.Windows.Media.Color.FromArgb(_Col.A, _Col.R, _Col.G, _Col.B);
        }

        /// <summary>
        /// REgION "INFO"
        /// MouseEnter Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _pb_MouseEnter(object sender, EventArgs e)
        {
            AcIndexColor _col = ((AcIndexColor)((PictureBox)sender).Tag);

            lbl_Index.Text = _col.Index.ToString();
            lbl_RGB.Text = _col.R.ToString() + ", " + _col.G.ToString() + ", " + _col.B.ToString();
        }

        /// <summary>
        /// Suchmechanismus nach ACI Farbe.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Color_TextChanged(object sender, EventArgs e)
        {
            string _txt = ((System.Windows.Forms.TextBox)sender).Text;
            _SelectedColorString = _txt;

            if (_txt.Trim() != "" && !_txt.StartsWith("#"))
            {
                _txt = _txt.Trim();
                bool _isOnlyNumber = true;

                int _txtLength = _txt.Length;
                List<string> _IAllowedLetters = new List<string>(new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" });

                for (int i = 0; i < _txtLength; i++)
                {
                    string _lvl = _txt.Substring(i, 1);
                    if (!_IAllowedLetters.Contains(_lvl))
                    {
                        _isOnlyNumber = false;
                        break;
                    }
                }

                short _number;
                if (_isOnlyNumber && Int16.TryParse(_txt, out _number) && _number > 0 && _number < 256)
                {
                    _SelectedColor = _aci.Get(_number);
                    System.Drawing.Color _SelCol = _aci.GetColorBy(_SelectedColor.Index);
                    img_SelColor.BackColor = _SelCol;
                    img_SelColor.Tag = _SelectedColor;
                }
            }
        }

        private void InitializeComponent()
        {
            this.pnl_colors = new System.Windows.Forms.Panel();
            this.pnl_MainColors = new System.Windows.Forms.Panel();
            this.pnl_Grey = new System.Windows.Forms.Panel();
            this.img_InitColor = new System.Windows.Forms.PictureBox();
            this.img_SelColor = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbl_RGB = new System.Windows.Forms.Label();
            this.lbl_Index = new System.Windows.Forms.Label();
            this.txt_Color = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            ((System.ComponentModel.ISupportInitialize)(this.img_InitColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.img_SelColor)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_colors
            // 
            this.pnl_colors.Location = new System.Drawing.Point(3, 3);
            this.pnl_colors.Name = "pnl_colors";
            this.pnl_colors.Size = new System.Drawing.Size(342, 130);
            this.pnl_colors.TabIndex = 0;
            // 
            // pnl_MainColors
            // 
            this.pnl_MainColors.Location = new System.Drawing.Point(3, 166);
            this.pnl_MainColors.Name = "pnl_MainColors";
            this.pnl_MainColors.Size = new System.Drawing.Size(253, 24);
            this.pnl_MainColors.TabIndex = 1;
            // 
            // pnl_Grey
            // 
            this.pnl_Grey.Location = new System.Drawing.Point(3, 196);
            this.pnl_Grey.Name = "pnl_Grey";
            this.pnl_Grey.Size = new System.Drawing.Size(253, 24);
            this.pnl_Grey.TabIndex = 2;
            // 
            // img_InitColor
            // 
            this.img_InitColor.Location = new System.Drawing.Point(303, 166);
            this.img_InitColor.Name = "img_InitColor";
            this.img_InitColor.Size = new System.Drawing.Size(42, 42);
            this.img_InitColor.TabIndex = 3;
            this.img_InitColor.TabStop = false;
            // 
            // img_SelColor
            // 
            this.img_SelColor.Location = new System.Drawing.Point(262, 183);
            this.img_SelColor.Name = "img_SelColor";
            this.img_SelColor.Size = new System.Drawing.Size(64, 64);
            this.img_SelColor.TabIndex = 4;
            this.img_SelColor.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Indexfarbe:";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(406, 136);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Rot, Grün, Blau:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbl_RGB
            // 
            this.lbl_RGB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_RGB.AutoSize = true;
            this.lbl_RGB.Location = new System.Drawing.Point(259, 136);
            this.lbl_RGB.Name = "lbl_RGB";
            this.lbl_RGB.Size = new System.Drawing.Size(73, 13);
            this.lbl_RGB.TabIndex = 5;
            this.lbl_RGB.Text = "255, 255, 255";
            this.lbl_RGB.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbl_Index
            // 
            this.lbl_Index.AutoSize = true;
            this.lbl_Index.Location = new System.Drawing.Point(69, 136);
            this.lbl_Index.Name = "lbl_Index";
            this.lbl_Index.Size = new System.Drawing.Size(25, 13);
            this.lbl_Index.TabIndex = 5;
            this.lbl_Index.Text = "255";
            // 
            // txt_Color
            // 
            this.txt_Color.Location = new System.Drawing.Point(46, 226);
            this.txt_Color.Name = "txt_Color";
            this.txt_Color.Size = new System.Drawing.Size(207, 20);
            this.txt_Color.TabIndex = 6;
            this.txt_Color.TextChanged += new System.EventHandler(this.txt_Color_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 229);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Farbe:";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(364, 302);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.txt_Color);
            this.tabPage1.Controls.Add(this.lbl_RGB);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.lbl_Index);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.img_SelColor);
            this.tabPage1.Controls.Add(this.img_InitColor);
            this.tabPage1.Controls.Add(this.pnl_Grey);
            this.tabPage1.Controls.Add(this.pnl_MainColors);
            this.tabPage1.Controls.Add(this.pnl_colors);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(356, 276);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "ACI";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.elementHost1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(356, 276);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "TrueColor";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(3, 3);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(350, 270);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // AcIndexColorUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "AcIndexColorUI";
            this.Size = new System.Drawing.Size(364, 302);
            ((System.ComponentModel.ISupportInitialize)(this.img_InitColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.img_SelColor)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Panel pnl_colors;
        private Panel pnl_MainColors;
        private Panel pnl_Grey;
        private PictureBox img_InitColor;
        /// <summary>
        /// "img_SelColor" ist öffentlich, um sie im SystemVariablesEditor oder einem anderen Editor verwenden zu können.
        /// </summary>
        public PictureBox img_SelColor;
        private Label label1;
        private Label label2;
        private Label lbl_RGB;
        private Label lbl_Index;
        private TextBox txt_Color;
        private Label label3;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private System.Windows.Forms.Integration.ElementHost elementHost1;

        private void tabControl1_TabIndexChanged(object sender, EventArgs e)
        {
        }

        void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0) // ACI Modus
            {
                if (_SelectedColorMode == SelectedColorMode.TrueColor)
                {
                    return;
                }
                else if (_SelectedColorMode == SelectedColorMode.ACI)
                {
                    return;
                }
            }
            else if (tabControl1.SelectedIndex == 1) // TrueColor Modus
            {
                if (_SelectedColorMode == SelectedColorMode.ACI)
                {
                    return;
                }
                else if (_SelectedColorMode == SelectedColorMode.TrueColor)
                {
                    return;
                }
            }
        }
    }
}
