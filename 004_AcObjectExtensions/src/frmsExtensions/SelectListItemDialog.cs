/*
 * A dialog that shows a list of strings for single or multiple selection. The constructors store
 * the entries and the mode, and the Load handler fills the list box and sets its selection mode.
 * The confirm button is enabled after the first selection change. Clicking it stores the first
 * selected item in _StyleName and closes the form. FormClosing then appends every selected item to
 * _MultiSelectedEntries, however the form was closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace frmsExtensions
{
    public partial class SelectListItemDialog : Form
    {
        /// <summary>
        /// Items are appended on each close and never cleared here, so reusing one instance
        /// accumulates entries.
        /// </summary>
        public List<string> _MultiSelectedEntries = new List<string>();
         private bool _AsMultiselect;
         private List<string> _Items = new List<string>();
         /// <summary>
         /// Keeps "Standard" if the dialog closes with nothing selected.
         /// </summary>
         public string _StyleName = "Standard";

         #region Constructors

         public SelectListItemDialog(string _Title, string _Description, List<string> _Entries)
        {
            this.mInit(_Title, _Description, _Entries, false);
        }

        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
        {
            this.mInit(_Title, _Description, _Entries, _MultiSelect);
        }

         #endregion
         #region Methods

         private void mInit(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
        {
            InitializeComponent();
            this.Text = _Title;
            this.lbl_ListDescription.Text = _Description;
            // The caller's list is kept by reference and read only when the form loads.
            _Items = _Entries;
            _AsMultiselect = _MultiSelect;
        }

        /// <summary>
        /// An empty string leaves the current text in place.
        /// </summary>
        public void SetButtenText(string _newText)
        {
            if (_newText != "")
            {
                cmd_selected.Text = _newText;
            }
        }

        public void SetListDescription(string _newDescription)
        {
            if (_newDescription != "")
            {
                lbl_ListDescription.Text = _newDescription;
            }
        }

        public void SetFormTitle(string _newTitle)
        {
            if (_newTitle != "")
            {
                this.Text = _newTitle;
            }
        }

        #endregion

        private void SelectListItemDialog_Load(object sender, EventArgs e)
        {

            foreach (string _nStyle in _Items)
            {
                this.lst_TableStyles.Items.Add(_nStyle);
            }

            if (_AsMultiselect == true)
            {
                this.lst_TableStyles.SelectionMode = SelectionMode.MultiExtended;
            }
            else
            {
                this.lst_TableStyles.SelectionMode = SelectionMode.One;
            }
        }                

        private void cmd_selected_Click(object sender, EventArgs e)
        { 
            this.DialogResult = DialogResult.OK;
            if (lst_TableStyles.SelectedItems.Count > 0)
            {
                // Even in multi-select mode, only the first selected item goes into _StyleName,
                // and the full set is collected in FormClosing.
                this._StyleName = (string)lst_TableStyles.SelectedItems[0]; 
            }

            this.Close();
        }
         
        private void lst_TableStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmd_selected.Enabled = true;
        }

        private void SelectListItemDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (string _nSel in lst_TableStyles.SelectedItems)
            {
                this._MultiSelectedEntries.Add(_nSel);
            }
        }

    }
}
