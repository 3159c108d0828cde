/*
 * A colour swatch control that holds an AutoCAD colour as two linked values, an ACI index in
 * ColorIndex and an ARGB integer in ARGB, and paints its panel from ARGB. The constructors and
 * SetColorByArgb turn whichever value is given into both. Clicking the panel opens AutoCAD's
 * colour dialog on its ACI tab and writes the choice back. ByBlock and ByLayer are kept as index 0
 * or 256 with ARGB set to -16777216, which the panel shows as opaque black. SetColorByArgb paints
 * the panel, so it may run only after InitializeComponent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DT_ACSTD_Controls
{
    public partial class ACIColorSelect : UserControl
    {
        #region Eigenschaften
        /// <summary>
        /// When true, the colour dialog also offers ByBlock and ByLayer; it is read on each click,
        /// so a change takes effect with the next dialog.
        /// </summary>
        bool _ShowByBlockByLayerButtons = false;
        public bool ShowByBlockByLayerButtons
        {
            get { return _ShowByBlockByLayerButtons; }
            set { _ShowByBlockByLayerButtons = value; }
        }

        /// <summary>
        /// Starts at 256, so a control built with the parameterless constructor opens the dialog on
        /// that index while its panel keeps the designer colour.
        /// </summary>
        int _ColorIndex = 256;
        public int ColorIndex
        {
            get { return _ColorIndex; }
            set { _ColorIndex = value; }
        }
        /// <summary>
        /// SetColorByArgb reads a non-negative value as an ACI index and a negative one as a real
        /// ARGB colour; setting this property alone does not repaint the panel.
        /// </summary>
        int _ARGB;
        public int ARGB
        {
            get { return _ARGB; }
            set { _ARGB = value; }
        }
        #endregion

        #region Konstruktoren
        public ACIColorSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ARGBcolor may be a non-negative ACI index or a negative ARGB value; SetColorByArgb sorts
        /// them out once the panel exists.
        /// </summary>
        public ACIColorSelect(int ARGBcolor)
        {
            InitializeComponent();
            ARGB = ARGBcolor;
            SetColorByArgb();
        }

        /// <summary>
        /// Looks up the index's colour before the controls exist. For an opaque colour the index
        /// itself is passed to SetColorByArgb, which keeps it (0 ByBlock, 256 ByLayer).
        /// </summary>
        public ACIColorSelect(short ColorIndexNr)
        {
            int colorValue;
            Autodesk.AutoCAD.Colors.ColorMethod method = Autodesk.AutoCAD.Colors.ColorMethod.ByAci;
            Autodesk.AutoCAD.Colors.Color colornew = Autodesk.AutoCAD.Colors.Color.FromColorIndex(method, ColorIndexNr);
            colorValue = colornew.ColorValue.ToArgb();
            InitializeComponent();
            // A non-negative ToArgb result means the looked-up colour's alpha byte is below 128;
            // the black marker is then stored, and SetColorByArgb takes its negative branch and
            // sets ColorIndex from that colour.
            if (colorValue >= 0)
            {
                if (colorValue == 0)
                {
                    ColorIndex = 0;
                }
                if (colorValue == 256)
                {
                    ColorIndex = 256;
                }
                ARGB = -16777216;
            }
            else
            {
                ARGB = ColorIndexNr;
                ColorIndex = ColorIndexNr;
            }
            SetColorByArgb();
        }
        #endregion

        /// <summary>
        /// The dialog is preset from the stored ColorIndex and shows only the ACI tab; on OK the
        /// choice is stored and painted, and on cancel nothing changes.
        /// </summary>
        private void colorbox_Click(object sender, EventArgs e)
        {
            Panel colorbox;
            Color acolor;
            colorbox = (Panel)sender;
            acolor = colorbox.BackColor;
            int iacolor = acolor.ToArgb();

            Autodesk.AutoCAD.Windows.ColorDialog cd = new Autodesk.AutoCAD.Windows.ColorDialog();
            cd.IncludeByBlockByLayer = ShowByBlockByLayerButtons;
            cd.SetDialogTabs(Autodesk.AutoCAD.Windows.ColorDialog.ColorTabs.ACITab);
            if (iacolor == -16777216)
            {
                cd.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)ColorIndex);
            }
            else
            {
                Autodesk.AutoCAD.Colors.Color TruColor = Autodesk.AutoCAD.Colors.Color.FromColor(acolor);
                cd.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)ColorIndex);
            }

            DialogResult result = cd.ShowDialog();

            if (result == DialogResult.OK)
            {
                // ByBlock and ByLayer both store the black marker and take their index from the
                // dialog colour, so only ColorIndex tells them apart.
                if (cd.Color.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByBlock)
                {
                    colorbox.BackColor = System.Drawing.Color.FromArgb(-16777216);
                    this.ARGB = -16777216;
                    this.ColorIndex = (int)cd.Color.ColorIndex;
                }
                else if (cd.Color.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByLayer)
                {
                    colorbox.BackColor = System.Drawing.Color.FromArgb(-16777216);
                    this.ARGB = -16777216;
                    this.ColorIndex = (int)cd.Color.ColorIndex;

                }
                else
                {
                    // Any other choice stores the dialog colour's ARGB and index and paints the
                    // panel with that colour.
                    this.ARGB = cd.Color.ColorValue.ToArgb();
                    this.ColorIndex = (int)cd.Color.ColorIndex;
                    colorbox.BackColor = cd.Color.ColorValue;
                }
            }
        }

        /// <summary>
        /// Worked cases: ARGB 0 gives ColorIndex 0 and ARGB -16777216; ARGB 256 gives ColorIndex
        /// 256 and the same ARGB; ARGB 5 gives ColorIndex 5, and ARGB becomes the colour AutoCAD
        /// assigns to index 5. A negative ARGB is kept, and ColorIndex comes from Color.FromColor.
        /// </summary>
        public void SetColorByArgb()
        {
            if (this.ARGB >= 0)
            {
                if (this.ARGB == 0)
                {
                    this.ColorIndex = 0;
                    this.ARGB = -16777216;
                }
                else if (this.ARGB == 256)
                {
                    this.ARGB = -16777216;
                    this.ColorIndex = 256;
                }
                else
                {
                    this.ColorIndex = this.ARGB;
                    this.ARGB = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)this.ARGB).ColorValue.ToArgb();
                }
            }
            else
            {
                Color vcolor = Color.FromArgb(ARGB);
                Autodesk.AutoCAD.Colors.Color TruColor = Autodesk.AutoCAD.Colors.Color.FromColor(Color.FromArgb(ARGB));
                this.ColorIndex = TruColor.ColorIndex;
            }
            // Runs after every branch, so the panel always shows the final ARGB.
            colorbox.BackColor = Color.FromArgb(ARGB);
        }
    }
}
