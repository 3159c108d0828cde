/*
 * Wraps an AcIndexColorUI picker in a fixed-size form and exposes the chosen color in three forms.
 * On OK, the picked AcIndexColor is kept, its alpha, red, green and blue become a
 * System.Drawing.Color, and that color's packed ARGB integer is stored. Callers read the
 * properties after the form closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GEABreader.ColorHandling
{
    /// <summary>
    /// Form wrapper for "AcIndexColorUI"-window 
    /// <remarks>Accessible properties: "SelectedAcIndexColor", "SelectedSystemColor", "SelectedARGBColor"</remarks>
    /// </summary>
    public partial class AcColorSelectDialog : Form
    {
        #region "Variables"
        private AcIndexColor _SelectedAcIndexColor;
        private System.Drawing.Color _SelectedSystemColor;
        private int _SelectedARGBColor;
        #endregion //"Variables"

        #region "Properties"
        /// <summary>
        /// AcIndexColor object (before conversion to system color)
        /// </summary>
        public AcIndexColor SelectedAcIndexColor
        {
            get { return _SelectedAcIndexColor; }
            set { _SelectedAcIndexColor = value; }
        }

        /// <summary>
        /// Indicates highlight color that has been converted from ac color
        /// </summary>
        public System.Drawing.Color SelectedSystemColor
        {
            get { return _SelectedSystemColor; }
            set { _SelectedSystemColor = value; }
        }

        public int SelectedARGBColor
        {
            get { return _SelectedARGBColor; }
            set { _SelectedARGBColor = value; }
        }

        #endregion //"Properties"

        public AcColorSelectDialog()
        {
            InitializeComponent();
            this.Text = "Farbe wählen";
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            //Get ACI color
            _SelectedAcIndexColor = _acIndexColorUI.SelectedColor;
            // With no color picked, the field becomes null and the form stays open, while the
            // system and ARGB fields keep their earlier values.
            if (_SelectedAcIndexColor != null)
            {
                //Convert AC to system color
                _SelectedSystemColor = System.Drawing.Color.FromArgb(_SelectedAcIndexColor.Alpha, _SelectedAcIndexColor.Red, _SelectedAcIndexColor.Green, _SelectedAcIndexColor.Blue);
                // ToArgb packs the channels as 0xAARRGGBB in a signed int, so opaque red
                // (255,255,0,0) gives -65536.
                _SelectedARGBColor = _SelectedSystemColor.ToArgb();

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves every selection field as it was before.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
