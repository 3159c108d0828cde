/*
 * A modal WinForms list picker. The constructor stores the title, description and entries. The
 * Load handler fills the list box and chooses single or extended selection. The OK button becomes
 * usable only after the selection first changes. On close, every selected item is copied into
 * _MultiSelectedEntries; a button click also puts the first selected item into _StyleName. Callers
 * read these public fields after ShowDialog returns.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace frmsExtensions
{
    public partial class SelectListItemDialog : Form
    {
        /// <summary>
        /// Filled in FormClosing on every close, including a cancel through the title bar. It is
        /// never cleared, so showing the same instance twice appends the selection again.
        /// </summary>
        public List<string> _MultiSelectedEntries = new List<string>();
        /// <summary>
        /// Stays "Standard" unless the button is clicked with at least one item selected.
        /// </summary>
        public string _StyleName = "Standard";
        private List<string> _Items = new List<string>();
        private bool _AsMultiselect;

        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries)
        {
            mInit(_Title, _Description, _Entries);
        }
        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
        {
            mInit(_Title, _Description, _Entries, _MultiSelect);
        }

        private void mInit(string _Title, string _Description, List<string> _Entries, bool _MultiSelect = false)
        {
            InitializeComponent();
            this.Text = _Title;
            this.lbl_ListDescription.Text = _Description;
            // The list is kept by reference and read only in Load, so changes made to it before
            // the form is shown still appear.
            this._Items = _Entries;
            this._AsMultiselect = _MultiSelect;
        }

        /// <summary>
        /// An empty string is ignored so the current caption stays; the two setters below follow
        /// the same rule.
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

        private void SelectListItemDialog_Load(object sender, System.EventArgs e)
        {
            foreach (string str in _Items)
            {
                lst_TableStyles.Items.Add(str);
            }
            if (_AsMultiselect)
            {
                lst_TableStyles.SelectionMode = SelectionMode.MultiExtended;
            }
            else
            {
                lst_TableStyles.SelectionMode = SelectionMode.One;
            }
        }

        private void cmd_selected_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            if (lst_TableStyles.SelectedItems.Count > 0)
            {
                // When several items are selected, only the first in list order becomes
                // _StyleName.
                this._StyleName = (string)lst_TableStyles.SelectedItems[0];
            }
            this.Close();
        }

        private void lst_TableStyles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Enabled once and never disabled again, even if the selection later becomes empty,
            // which is why the click handler checks Count.
            this.cmd_selected.Enabled = true;
        }

        private void SelectListItemDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (string _i in lst_TableStyles.SelectedItems)
            {
                _MultiSelectedEntries.Add(_i);
            }
        }
    }
}
