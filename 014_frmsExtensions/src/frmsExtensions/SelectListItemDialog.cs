/*
 * A list-picking dialog. The constructors only store the entries and the multi-select flag. The
 * entries are added to the list box on Load, where the selection mode is also set. The accept
 * button starts disabled and is enabled by the first selection change. Clicking it stores the
 * first selected entry in _StyleName. On any kind of closing, every selected entry is appended to
 * _MultiSelectedEntries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace frmsExtensions
{
    /// <summary>
    /// Dialog zur Auswahl eines oder mehrerer Listeneinträge
    /// </summary>
    public class SelectListItemDialog : Form
    {
        #region Deklarationen
        /// <summary>
        /// Read on Load to choose between MultiExtended and One selection mode.
        /// </summary>
        private bool _AsMultiselect;
        private System.ComponentModel.IContainer components;
        private ListBox lst_TableStyles;
        private Label lbl_ListDescription;
        private Button cmd_selected;

        /// <summary>
        /// Filled in FormClosing with all entries still selected at that moment, however the form
        /// was closed.
        /// </summary>
        public List<string> _MultiSelectedEntries = new List<string>();
        /// <summary>
        /// The single-selection result. It keeps this default when the button is clicked with
        /// nothing selected.
        /// </summary>
        public string _StyleName = "Standard";
        private List<string> _Items = new List<string>();
        #endregion

        #region Konstruktoren
        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries)
        {
            mInit(_Title, _Description, _Entries, false);
        }

        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
        {
            mInit(_Title, _Description, _Entries, _MultiSelect);
        }

        /// <summary>
        /// Both constructors route here. The caller's list reference itself is kept and only read
        /// on Load, so changes made to that list before the dialog is shown still appear.
        /// </summary>
        private void mInit(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
        {
            InitializeComponent();
            this.Text = _Title;
            lbl_ListDescription.Text = _Description;
            _Items = _Entries;
            _AsMultiselect = _MultiSelect;
        }
        #endregion

        #region Texte setzen
        /// <summary>
        /// An empty argument leaves the current text unchanged. The two setters below follow the
        /// same rule.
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

        #region Ereignisse
        /// <summary>
        /// Entries are added on Load rather than in the constructor. Multi-select uses
        /// MultiExtended, which allows Shift and Ctrl ranges; otherwise only one entry can be
        /// selected.
        /// </summary>
        private void SelectListItemDialog_Load(object sender, EventArgs e)
        {
            foreach (string _Item in _Items)
            {
                lst_TableStyles.Items.Add(_Item);
            }
            if (_AsMultiselect)
            {
                lst_TableStyles.SelectionMode = SelectionMode.MultiExtended;
                return;
            }
            lst_TableStyles.SelectionMode = SelectionMode.One;
        }

        /// <summary>
        /// Only the first entry of SelectedItems becomes _StyleName. Close then raises FormClosing,
        /// which collects the full selection.
        /// </summary>
        private void cmd_selected_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            if (lst_TableStyles.SelectedItems.Count > 0)
            {
                _StyleName = (string)lst_TableStyles.SelectedItems[0];
            }
            Close();
        }

        /// <summary>
        /// Enabled on any selection change and never disabled again, even when the selection is
        /// later cleared.
        /// </summary>
        private void lst_TableStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmd_selected.Enabled = true;
        }

        /// <summary>
        /// The cast to string holds because only strings are ever added to the list.
        /// </summary>
        private void SelectListItemDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (string _Item in lst_TableStyles.SelectedItems)
            {
                _MultiSelectedEntries.Add(_Item);
            }
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectListItemDialog));
            this.lst_TableStyles = new System.Windows.Forms.ListBox();
            this.lbl_ListDescription = new System.Windows.Forms.Label();
            this.cmd_selected = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lst_TableStyles
            // 
            this.lst_TableStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst_TableStyles.FormattingEnabled = true;
            this.lst_TableStyles.Location = new System.Drawing.Point(12, 27);
            this.lst_TableStyles.Name = "lst_TableStyles";
            this.lst_TableStyles.Size = new System.Drawing.Size(175, 212);
            this.lst_TableStyles.TabIndex = 0;
            this.lst_TableStyles.SelectedIndexChanged += new System.EventHandler(this.lst_TableStyles_SelectedIndexChanged);
            // 
            // lbl_ListDescription
            // 
            this.lbl_ListDescription.AutoSize = true;
            this.lbl_ListDescription.Location = new System.Drawing.Point(12, 9);
            this.lbl_ListDescription.Name = "lbl_ListDescription";
            this.lbl_ListDescription.Size = new System.Drawing.Size(97, 13);
            this.lbl_ListDescription.TabIndex = 1;
            this.lbl_ListDescription.Text = "Tabellenstil wählen";
            // 
            // cmd_selected
            // 
            this.cmd_selected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_selected.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmd_selected.Enabled = false;
            this.cmd_selected.Location = new System.Drawing.Point(99, 245);
            this.cmd_selected.Name = "cmd_selected";
            this.cmd_selected.Size = new System.Drawing.Size(88, 31);
            this.cmd_selected.TabIndex = 2;
            this.cmd_selected.Text = "Übernehmen";
            this.cmd_selected.UseVisualStyleBackColor = true;
            this.cmd_selected.Click += new System.EventHandler(this.cmd_selected_Click);
            // 
            // SelectListItemDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(199, 282);
            this.Controls.Add(this.cmd_selected);
            this.Controls.Add(this.lbl_ListDescription);
            this.Controls.Add(this.lst_TableStyles);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(215, 321);
            this.Name = "SelectListItemDialog";
            this.ShowInTaskbar = false;
            this.Text = "Wählen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectListItemDialog_FormClosing);
            this.Load += new System.EventHandler(this.SelectListItemDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
