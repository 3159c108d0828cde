using System.Collections.Generic;
using System.Windows.Forms;

namespace frmsExtensions.PopupMenu
{
	/// <summary>
	/// Kontextmenü an der Mausposition als Dialog: ein Klick auf einen Eintrag gibt OK mit seinem Text
	/// in SelectedItem, ein Klick daneben oder Escape gibt Cancel.
	/// </summary>
	internal class frmPopUp : Form
	{
		internal string SelectedItem;

		private ToolStrip _menu = new ToolStrip();

		internal frmPopUp(List<ToolStripItem> _Items)
		{
			FormBorderStyle		= FormBorderStyle.None;
			StartPosition		= FormStartPosition.Manual;
			ShowInTaskbar		= false;
			KeyPreview			= true;
			_menu.LayoutStyle	= ToolStripLayoutStyle.VerticalStackWithOverflow;
			_menu.GripStyle		= ToolStripGripStyle.Hidden;
			_menu.Dock			= DockStyle.Fill;
			_menu.Items.AddRange(_Items.ToArray());
			foreach (ToolStripItem _item in _Items)
			{
				_item.Click		+= (s, e) =>
				{
					SelectedItem	= ((ToolStripItem)s).Text;
					DialogResult	= DialogResult.OK;
				};
			}
			Controls.Add(_menu);
			ClientSize			= _menu.PreferredSize;
			Location			= Control.MousePosition;
			Deactivate			+= (s, e) => { if (DialogResult == DialogResult.None) DialogResult = DialogResult.Cancel; };
			KeyDown				+= (s, e) => { if (e.KeyCode == Keys.Escape) DialogResult = DialogResult.Cancel; };
		}
	}
}
