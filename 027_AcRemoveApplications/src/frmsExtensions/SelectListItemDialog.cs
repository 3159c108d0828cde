/*
 * A modal picker that shows a list of strings. The constructors store the title, description,
 * entries and multiselect flag. Load fills the list box. The button, or a double-click, stores the
 * first selected item in _StyleName and closes the dialog. FormClosing then copies every selected
 * item into _MultiSelectedEntries, so callers read both public fields after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace frmsExtensions
{
	public partial class SelectListItemDialog : Form
	{
		private bool 						_AsMultiselect;
		
		/// <summary>
		/// mInit reads this field, so it must be assigned before mInit runs. Only the ShowStyle
		/// constructor does that; the others leave the enum's zero value.
		/// </summary>
		private ShowStyle 					_formStyle;

		public 	List<string> 				_MultiSelectedEntries 		= new List<string>();
		/// <summary>
		/// Stays "Standard" if the dialog closes without a selection.
		/// </summary>
		public 	string 						_StyleName 					= "Standard";
		
		private List<String>				_Items						= new List<string>();

		public SelectListItemDialog(string _Title, string _Description, List<string> _Entries)
		{
			mInit(_Title, _Description, _Entries, false);
		}

		public SelectListItemDialog(string _Title, string _Description, List<string> _Entries, ShowStyle _showstyle)
		{
			_formStyle = _showstyle;
			mInit(_Title, _Description, _Entries, false);
		}

		public SelectListItemDialog(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
		{
			mInit(_Title, _Description, _Entries, _MultiSelect);
		}
		
		private void mInit(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
		{
			InitializeComponent();
			if (_formStyle == ShowStyle.ListOnly)
			{
				// In list-only mode the dialog opens borderless at the mouse pointer, with the
				// label and button hidden.
				this.StartPosition 					= FormStartPosition.Manual;
				this.FormBorderStyle 				= FormBorderStyle.None;
				this.lbl_ListDescription.Visible 	= false;
				this.cmd_selected.Visible 			= false;
				this.lst_TableStyles.Dock 			= DockStyle.Fill;
				this.Location 						= Control.MousePosition;
			}
			this.Text 								= _Title;
			lbl_ListDescription.Text 				= _Description;
			// The caller's list is kept by reference and copied into the list box only at Load, so
			// changes made before showing still appear.
			_Items 									= _Entries;
			_AsMultiselect 							= _MultiSelect;
		}
		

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
			foreach (string _style in _Items)
			{
				lst_TableStyles.Items.Add(_style);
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

		private void cmd_selected_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			if (lst_TableStyles.SelectedItems.Count > 0)
			{
				// With multiselect, only the first selected item lands here; the full set is
				// collected in FormClosing.
				_StyleName = (string)lst_TableStyles.SelectedItems[0];
			}
			this.Close();
		}

		private void lst_TableStyles_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enabled on the first selection change and never disabled again.
			cmd_selected.Enabled = true;
		}

		private void SelectListItemDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Runs on every close, including a cancel with the window's close button. If the same
			// instance is shown again, the entries are appended.
			foreach (string _item in this.lst_TableStyles.SelectedItems)
			{
				_MultiSelectedEntries.Add(_item);
			}
		}

		private void lst_TableStyles_DoubleClick(object sender, EventArgs e)
		{
			// A double-click with nothing selected still closes with OK and leaves _StyleName
			// unchanged.
			this.cmd_selected_Click(null, null);
		}
	}
}
