using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace frmsExtensions
{
	/// <summary>
	/// Auswahl-Dialog in drei Formen: Vorschaubilder (ResultValue ist der Pfad des gewählten Bildes),
	/// Werteliste (ResultValue ist der gewählte Wert) und Eigenschaftsliste (ResultDic sind die bearbeiteten Werte).
	/// </summary>
	internal class DefaultDialog : Form
	{
		internal object						ResultValue;
		internal Dictionary<string, object>	ResultDic;

		private Panel	pnl_Content	= new Panel();
		private Label	lbl_Prompt	= new Label();
		private Button	cmd_OK		= new Button();

		/// <summary>
		/// Vorschau der Bilder; ein Klick wählt ein Bild.
		/// </summary>
		internal DefaultDialog(string _title, List<string> _paths) : this(_title, "")
		{
			FlowLayoutPanel _flow = new FlowLayoutPanel();
			_flow.Dock			= DockStyle.Fill;
			_flow.AutoScroll	= true;
			foreach (string _path in _paths)
			{
				PictureBox _pb	= new PictureBox();
				_pb.Size		= new Size(128, 128);
				_pb.SizeMode	= PictureBoxSizeMode.Zoom;
				_pb.BorderStyle	= BorderStyle.FixedSingle;
				_pb.Tag			= _path;
				if (System.IO.File.Exists(_path)) _pb.Image = Image.FromFile(_path);
				_pb.Click		+= (s, e) =>
				{
					foreach (Control _c in _flow.Controls) _c.BackColor = SystemColors.Control;
					_pb.BackColor	= SystemColors.Highlight;
					ResultValue		= _pb.Tag;
				};
				_flow.Controls.Add(_pb);
			}
			if (_paths.Count == 1) ResultValue = _paths[0];
			pnl_Content.Controls.Add(_flow);
		}

		/// <summary>
		/// Auswahl eines Wertes aus der Liste, mit Vorgabe.
		/// </summary>
		internal DefaultDialog(string _title, string _prompt, List<object> _valuelist, string _default) : this(_title, _prompt)
		{
			ComboBox _cbo		= new ComboBox();
			_cbo.DropDownStyle	= ComboBoxStyle.DropDownList;
			_cbo.Dock			= DockStyle.Top;
			_cbo.Items.AddRange(_valuelist.ToArray());
			_cbo.SelectedIndex	= _valuelist.FindIndex(o => Convert.ToString(o) == _default);
			_cbo.SelectedIndexChanged += (s, e) => ResultValue = _cbo.SelectedItem;
			ResultValue			= _cbo.SelectedItem;
			pnl_Content.Controls.Add(_cbo);
			ClientSize			= new Size(300, 110);
		}

		/// <summary>
		/// Bearbeitung der Werte; ein Wert behält seinen Typ.
		/// </summary>
		internal DefaultDialog(string _title, string _prompt, Dictionary<string, object> _keyvaluelist) : this(_title, _prompt)
		{
			DataGridView _dgv				= new DataGridView();
			_dgv.Dock						= DockStyle.Fill;
			_dgv.AllowUserToAddRows			= false;
			_dgv.RowHeadersVisible			= false;
			_dgv.AutoSizeColumnsMode		= DataGridViewAutoSizeColumnsMode.Fill;
			_dgv.Columns.Add("Key", "Eigenschaft");
			_dgv.Columns.Add("Value", "Wert");
			_dgv.Columns[0].ReadOnly		= true;
			foreach (KeyValuePair<string, object> _kvp in _keyvaluelist)
				_dgv.Rows.Add(_kvp.Key, Convert.ToString(_kvp.Value));
			pnl_Content.Controls.Add(_dgv);
			cmd_OK.Click += (s, e) =>
			{
				_dgv.EndEdit();
				ResultDic = new Dictionary<string, object>();
				foreach (DataGridViewRow _row in _dgv.Rows)
				{
					string _key		= (string)_row.Cells[0].Value;
					object _old		= _keyvaluelist[_key];
					string _text	= Convert.ToString(_row.Cells[1].Value);
					try
					{
						ResultDic.Add(_key, _old == null ? _text : Convert.ChangeType(_text, _old.GetType()));
					}
					catch (FormatException)
					{
						MessageBox.Show(this, _key + ": " + _text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						DialogResult = DialogResult.None;
						return;
					}
				}
			};
		}

		private DefaultDialog(string _title, string _prompt)
		{
			Text					= _title;
			StartPosition			= FormStartPosition.CenterScreen;
			MinimizeBox				= false;
			ShowInTaskbar			= false;
			ClientSize				= new Size(420, 300);
			lbl_Prompt.Text			= _prompt;
			lbl_Prompt.Dock			= DockStyle.Top;
			lbl_Prompt.Visible		= _prompt != "";
			pnl_Content.Dock		= DockStyle.Fill;
			pnl_Content.Padding		= new Padding(6);
			Panel _buttons			= new Panel();
			_buttons.Dock			= DockStyle.Bottom;
			_buttons.Size			= new Size(ClientSize.Width, 36);
			cmd_OK.Text				= "OK";
			cmd_OK.DialogResult		= DialogResult.OK;
			cmd_OK.Anchor			= AnchorStyles.Top | AnchorStyles.Right;
			cmd_OK.SetBounds(ClientSize.Width - 168, 6, 75, 25);
			Button _cancel			= new Button();
			_cancel.Text			= "Abbrechen";
			_cancel.DialogResult	= DialogResult.Cancel;
			_cancel.Anchor			= AnchorStyles.Top | AnchorStyles.Right;
			_cancel.SetBounds(ClientSize.Width - 87, 6, 75, 25);
			_buttons.Controls.AddRange(new Control[] { cmd_OK, _cancel });
			AcceptButton			= cmd_OK;
			CancelButton			= _cancel;
			Controls.AddRange(new Control[] { pnl_Content, lbl_Prompt, _buttons });
		}
	}
}
