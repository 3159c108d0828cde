/*
 * Lets the user pick an AutoCAD drawing or template path, either by typing it in the text box or
 * through a file dialog opened by the button, and keeps FileName and the text box in step.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace DT_ACSTD_Controls
{
    public partial class AcDrawingSelect : UserControl
    {
        #region Eigenschaften
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        private string _FileName = "";

        #endregion

        #region Konstruktoren
        public AcDrawingSelect()
        {
            InitializeComponent();
        }
        #endregion

        #region Argumentsnahe Aktionen

        /// <summary>
        /// Setting FileName does not update the text box, so this pushes it across; the TextChanged
        /// event this raises writes the same value back.
        /// </summary>
        public void SetDataToControl()
        {
            this.txt_SelectedFile.Text = FileName;
        }

        #endregion

        #region Programmablauf

        private void cmd_SelctFile_Click(object sender, EventArgs e)
        {
            // The dialog is preset with the current path only if it is non-empty and the file
            // exists; cancelling leaves FileName unchanged.
            if (FileName != "")
            {
                if (File.Exists(FileName))
                {
                    this.dlg_openFile.FileName = this.FileName;
                }
            }
            if (this.dlg_openFile.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            this.FileName = this.dlg_openFile.FileName;
            this.txt_SelectedFile.Text = FileName;
        }

        private void txt_SelectedFile_TextChanged(object sender, EventArgs e)
        {
            FileName = txt_SelectedFile.Text;
        }
        #endregion

    }
}
