using System.Drawing;
using System.Windows.Forms;

namespace GEABreader.ColorHandling
{
    /// <summary>
    /// Grid of the AutoCAD index colours 1 to 255; one click selects a colour.
    /// </summary>
    public class AcIndexColorUI : UserControl
    {
        private frmsExtensions.AcIndexColors _aci = new frmsExtensions.AcIndexColors();
        private Label lblSelected;

        /// <summary>
        /// The selected colour, null until one is chosen.
        /// </summary>
        public AcIndexColor SelectedColor { get; set; }

        public AcIndexColorUI()
        {
            for (int i = 1; i <= 255; i++)
            {
                Button btnColor = new Button();
                btnColor.FlatStyle = FlatStyle.Flat;
                btnColor.BackColor = _aci.GetColorBy(i);
                btnColor.Bounds = new Rectangle(3 + (i - 1) % 24 * 14, 3 + (i - 1) / 24 * 14, 13, 13);
                btnColor.Name = i.ToString();
                btnColor.Click += (s, e) => SelectIndex(int.Parse(((Control)s).Name));
                Controls.Add(btnColor);
            }
            lblSelected = new Label();
            lblSelected.Dock = DockStyle.Bottom;
            Controls.Add(lblSelected);
        }

        /// <summary>
        /// Grid with the given index colour selected.
        /// </summary>
        public AcIndexColorUI(int _InitialIndex)
            : this()
        {
            SelectIndex(_InitialIndex);
        }

        private void SelectIndex(int _index)
        {
            Color col = _aci.GetColorBy(_index);
            SelectedColor = new AcIndexColor(_index, col.A, col.R, col.G, col.B);
            lblSelected.BackColor = col;
            lblSelected.ForeColor = col.GetBrightness() > 0.5 ? Color.Black : Color.White;
            lblSelected.Text = "Farbe " + _index + " (" + col.R + ", " + col.G + ", " + col.B + ")";
        }
    }
}
