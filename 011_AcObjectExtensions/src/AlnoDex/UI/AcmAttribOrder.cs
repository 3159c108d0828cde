/*
 * Dialog that lists strings and lets the user move the selected one up or down; on OK,
 * ReturnValues receives the texts in their displayed order. Moves exchange the Text of two
 * neighbouring items, and the selection follows the moved text.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace AlnoDex.UI
{
	public partial class AcmAttribOrder : Form
	{
		public List<String> ReturnValues
		{ 
			get { return _ReturnValues; } 
			set { _ReturnValues = value; }
		}
		private List<string> _ReturnValues = new List<string>();
		
		public AcmAttribOrder()
		{
			InitializeComponent();
		}
		public AcmAttribOrder(string _HeaderText, List<string> _Values)
		{
			InitializeComponent();

			lvw_Header.Text = _HeaderText;
			foreach (string _val in _Values)
			{
				lvw.Items.Add(_val);
			}
		}
		/// <summary>
		/// Swaps the selected text with the one above; on the top row j is -1 and nothing changes.
		/// Focus returns to the list so the next click or key acts on the still-selected row.
		/// </summary>
		void Cmd_upClick(object sender, EventArgs e)
		{
			if (lvw.SelectedIndices.Count > 0)
			{
				int i = lvw.SelectedIndices[0];
				int j = i - 1;
				if (j >= 0)
				{
					lvw.SelectedItems.Clear();
					string _old = lvw.Items[i].Text;
					string _new = lvw.Items[j].Text;
					lvw.Items[j].Text = _old;
					lvw.Items[j].Selected = true;
					lvw.Items[i].Text = _new;
				}
			}
			lvw.Select();
		}
		void Cmd_downClick(object sender, EventArgs e)
		{
			if (lvw.SelectedIndices.Count > 0)
			{
				int i = lvw.SelectedIndices[0];
				int j = i + 1;
				// On the last row j equals Items.Count and the swap is skipped.
				if (j < lvw.Items.Count)
				{
					lvw.SelectedItems.Clear();
					string _old = lvw.Items[i].Text;
					string _new = lvw.Items[j].Text;
					lvw.Items[j].Text = _old;
					lvw.Items[j].Selected = true;
					lvw.Items[i].Text = _new;
				}
			}
			lvw.Select();
		}
		void Cmd_okClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;

			_ReturnValues.Clear();
			foreach (ListViewItem _item in lvw.Items)
			{
				_ReturnValues.Add(_item.Text);
			}

			this.Hide();
			this.Close();			
		}
		void Cmd_cancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
