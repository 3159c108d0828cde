/*
 * Lets the user pick one or several strings from a list and returns the choice through public
 * fields. The constructor stores the entries, Load fills the list box and sets single or extended
 * selection, and the accept button stays disabled until the selection first changes. Clicking it
 * copies the first selected item into _StyleName. Closing the dialog by any route copies every
 * selected item into _MultiSelectedEntries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace frmsExtensions
{
    public partial class SelectListItemDialog : Form
    {

        public List<string> _MultiSelectedEntries = new List<string>();
        private Boolean _AsMultiselect = false;
        /// <summary>
        /// Stays "Standard" when the dialog closes without the accept button or with nothing
        /// selected.
        /// </summary>
        public string _StyleName = "Standard";
        private List<string> _Items = new List<string>();

        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries)
        {
            mInit(_Title, _Description, _Entries, false);
        }


        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries, Boolean _MultiSelect)
        {
            mInit(_Title, _Description, _Entries, _MultiSelect);
        }


        private void mInit (string _Title, string _Description, List<string> _Entries, Boolean _MultiSelect)
        {
            InitializeComponent();
            this.Text = _Title;
            this.lbl_ListDescription.Text = _Description;
            // Holds the caller's list itself; its items are read only in Load, so changes made to
            // it before the dialog is shown still appear.
            _Items = _Entries;
            _AsMultiselect = _MultiSelect;
        }

        /// <summary>
        /// An empty string leaves the current text unchanged; the two setters below follow the same
        /// rule.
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



        private void SelectListItemDialog_Load(object sender, EventArgs e)
        {
            foreach (string _ in _Items)
            {
                this.lst_TableStyles.Items.Add(_);
            }

            if (_AsMultiselect)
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
            if (this.lst_TableStyles.SelectedItems.Count > 0)
            {
                // In multi-select mode only the first selected item is stored here; the full set
                // is collected in FormClosing.
                this._StyleName = (String)this.lst_TableStyles.SelectedItems[0];
            }
            this.Close();
        }

        private void lst_TableStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cmd_selected.Enabled = true;
        }



        /// <summary>
        /// Runs on every close, including closing through the window button, so this list can be
        /// filled even when DialogResult is not OK.
        /// </summary>
        private void SelectListItemDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (string _ in lst_TableStyles.SelectedItems)
            {
                _MultiSelectedEntries.Add(_);
            }

        }
    }
}
