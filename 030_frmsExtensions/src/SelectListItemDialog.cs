/*
 * A small modal picker built from a title, a description and a list of strings. The constructors
 * only store the entries and the selection mode. The Load handler fills the list box from them,
 * and the first selection change enables the confirm button. Confirming writes the first selected
 * entry to _StyleName. Closing copies all selected entries into _MultiSelectedEntries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace frmsExtensions
{
	public class SelectListItemDialog : Form
	{
		IContainer components;
		ListBox lst_TableStyles;
		Label lbl_ListDescription;
		Button cmd_selected;
		/// <summary>
		/// Filled only by the FormClosing handler.
		/// </summary>
		public List<String> _MultiSelectedEntries = new List<string>();
		/// <summary>
		/// Replaced by the first selected entry on confirmation; otherwise keeps "Standard".
		/// </summary>
		public string _StyleName = "Standard";
		/// <summary>
		/// mInit stores the caller's list itself, so changes the caller makes before the form loads
		/// still show up.
		/// </summary>
		List<String> _Items = new List<string>();
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}
		/// <summary>
		/// The confirm button starts disabled and carries DialogResult.OK. The Load and FormClosing
		/// handlers wired here do the data work.
		/// </summary>
		void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectListItemDialog));
			this.lst_TableStyles = new System.Windows.Forms.ListBox();
			this.lbl_ListDescription = new System.Windows.Forms.Label();
			this.cmd_selected = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lst_TableStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lst_TableStyles.FormattingEnabled = true;
			this.lst_TableStyles.Location = new System.Drawing.Point(12, 27);
			this.lst_TableStyles.Name = "lst_TableStyles";
			this.lst_TableStyles.Size = new System.Drawing.Size(175, 212);
			this.lst_TableStyles.TabIndex = 0;
			this.lst_TableStyles.SelectedIndexChanged += new System.EventHandler(this.lst_TableStyles_SelectedIndexChanged);
			this.lbl_ListDescription.AutoSize = true;
			this.lbl_ListDescription.Location = new System.Drawing.Point(12, 9);
			this.lbl_ListDescription.Name = "lbl_ListDescription";
			this.lbl_ListDescription.Size = new System.Drawing.Size(97, 13);
			this.lbl_ListDescription.TabIndex = 1;
			this.lbl_ListDescription.Text = "Tabellenstil wählen";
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

		public SelectListItemDialog (string _Title, string _Description, List<string> _Entries)
		{
			mInit (_Title, _Description, _Entries, false);
		}

		public SelectListItemDialog(String _Title, String _Description, List<String> _Entries, Boolean _MultiSelect)
		{
            mInit(_Title, _Description, _Entries, _MultiSelect);
		}

		/// <summary>
		/// The controls must exist before the title and description can be set. Entries are only
		/// stored here, because the Load handler fills the list.
		/// </summary>
		private void mInit(String _Title, String _Description, List<String> _Entries, Boolean _MultiSelect)
		{
			InitializeComponent ();
			this.Text = _Title;
			lbl_ListDescription.Text = _Description;
			this._Items = _Entries;
			this._AsMultiselect = _MultiSelect;
		}
        /// <summary>
        /// Each of these setters ignores an empty string and keeps the current text.
        /// </summary>
        public void SetButtenText(String _newText)
        {
            if (_newText != "")
                cmd_selected.Text = _newText;
        }
        public void SetListDescription(String _newDescription)
        {
            if (_newDescription != "")
                lbl_ListDescription.Text = _newDescription;
        }
        public void SetFormTitle(String _newTitle)
        {
            if (_newTitle != "")
                this.Text = _newTitle;
        }



		Boolean _AsMultiselect;
		/// <summary>
		/// Copies each stored entry into the list on first show, then picks multi-extended
		/// selection (Shift and Ctrl ranges) or single selection.
		/// </summary>
		void SelectListItemDialog_Load(object sender, EventArgs e)
		{
			foreach (String entry in _Items)
			{
				lst_TableStyles.Items.Add (entry);
			}
			if (_AsMultiselect) {
				lst_TableStyles.SelectionMode = SelectionMode.MultiExtended;
			} else {
				lst_TableStyles.SelectionMode = SelectionMode.One;
			}
		}

		/// <summary>
		/// Only the first of SelectedItems goes to _StyleName. If a multi-selection was cleared
		/// again before clicking, nothing is selected, and _StyleName keeps its earlier value,
		/// "Standard" on first use.
		/// </summary>
		void cmd_selected_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			if (lst_TableStyles.SelectedItems.Count > 0)
				_StyleName = (String)lst_TableStyles.SelectedItems[0];
			this.Close ();
		}

		/// <summary>
		/// Enables the button on the first selection change; nothing here disables it again.
		/// </summary>
		void lst_TableStyles_SelectedIndexChanged(object sender, EventArgs e)
		{
			cmd_selected.Enabled = true;
		}

		/// <summary>
		/// Runs on every close, including the window's close box, so entries are appended whatever
		/// the DialogResult is. Entries from earlier closes are kept.
		/// </summary>
		void SelectListItemDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			foreach (String item in lst_TableStyles.SelectedItems) {
				_MultiSelectedEntries.Add (item);
			}
		}

	}
}
