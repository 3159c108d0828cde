using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace frmsExtensions
{
	/// <summary>
	/// Eingabe eines Textes mit Titel, Aufforderung und Vorgabe. Result ist nach OK der eingegebene Text.
	/// </summary>
	internal class GetString : Form
	{
		protected TextBox	txt_Input	= new TextBox();
		private Label		lbl_Prompt	= new Label();
		private Button		cmd_OK		= new Button();
		private Button		cmd_Cancel	= new Button();

		internal string Result;

		internal GetString(string _title, string _prompt, string _default, int _MaxStringLength) : this(_title, _prompt, _default)
		{
			txt_Input.MaxLength = _MaxStringLength;
		}

		protected GetString(string _title, string _prompt, string _default)
		{
			Text						= _title;
			FormBorderStyle				= FormBorderStyle.FixedDialog;
			StartPosition				= FormStartPosition.CenterScreen;
			MaximizeBox					= false;
			MinimizeBox					= false;
			ShowInTaskbar				= false;
			ClientSize					= new Size(300, 100);
			lbl_Prompt.Text				= _prompt;
			lbl_Prompt.SetBounds(12, 9, 276, 17);
			txt_Input.Text				= _default;
			txt_Input.SetBounds(12, 29, 276, 20);
			cmd_OK.Text					= "OK";
			cmd_OK.SetBounds(132, 65, 75, 25);
			cmd_OK.Click				+= new EventHandler(cmd_OK_Click);
			cmd_Cancel.Text				= "Abbrechen";
			cmd_Cancel.DialogResult		= DialogResult.Cancel;
			cmd_Cancel.SetBounds(213, 65, 75, 25);
			AcceptButton				= cmd_OK;
			CancelButton				= cmd_Cancel;
			Controls.AddRange(new Control[] { lbl_Prompt, txt_Input, cmd_OK, cmd_Cancel });
		}

		/// <summary>
		/// Prüft die Eingabe; null heißt gültig, sonst der Hinweis für den Anwender.
		/// </summary>
		protected virtual string Check(string _input)
		{
			return null;
		}

		protected virtual string ToResult(string _input)
		{
			return _input;
		}

		private void cmd_OK_Click(object sender, EventArgs e)
		{
			string _message = Check(txt_Input.Text);
			if (_message != null)
			{
				MessageBox.Show(this, _message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			Result			= ToResult(txt_Input.Text);
			DialogResult	= DialogResult.OK;
		}
	}

	/// <summary>
	/// Mehrzeilige Texteingabe.
	/// </summary>
	internal class Editbox : GetString
	{
		internal Editbox(string _title, string _prompt, string _default) : base(_title, _prompt, _default)
		{
			txt_Input.Multiline		= true;
			txt_Input.ScrollBars	= ScrollBars.Vertical;
			txt_Input.Height		= 120;
			ClientSize				= new Size(300, 200);
			foreach (Control _c in Controls)
			{
				if (_c is Button) _c.Top = 165;
			}
			AcceptButton			= null;
		}
	}

	/// <summary>
	/// Eingabe einer Zahl; Result ist die Zahl als Text, oder null, wenn leer erlaubt ist und nichts eingegeben wurde.
	/// </summary>
	internal class GetReal : GetString
	{
		private bool	_CanEmpty, _CanZero, _CanNegative, _Integer;
		private double	_MinValue, _MaxValue;

		internal GetReal(string _title, string _prompt, string _default, bool _canEmpty, bool _canZero, bool _canNegative, double _minValue, double _maxValue)
			: this(_title, _prompt, _default, _canEmpty, _canZero, _canNegative, _minValue, _maxValue, false)
		{
		}

		protected GetReal(string _title, string _prompt, string _default, bool _canEmpty, bool _canZero, bool _canNegative, double _minValue, double _maxValue, bool _integer)
			: base(_title, _prompt, _default)
		{
			_CanEmpty		= _canEmpty;
			_CanZero		= _canZero;
			_CanNegative	= _canNegative;
			_MinValue		= _minValue;
			_MaxValue		= _maxValue;
			_Integer		= _integer;
		}

		protected override string Check(string _input)
		{
			if (_input.Trim() == "")
				return _CanEmpty ? null : "Bitte einen Wert eingeben.";
			double _value;
			NumberStyles _style = _Integer ? NumberStyles.Integer : NumberStyles.Float;
			if (!double.TryParse(_input, _style, CultureInfo.CurrentCulture, out _value))
				return _Integer ? "Bitte eine ganze Zahl eingeben." : "Bitte eine Zahl eingeben.";
			if (_value == 0 && !_CanZero)
				return "Der Wert darf nicht 0 sein.";
			if (_value < 0 && !_CanNegative)
				return "Der Wert darf nicht negativ sein.";
			if (_value < _MinValue || _value > _MaxValue)
				return "Der Wert muss zwischen " + _MinValue + " und " + _MaxValue + " liegen.";
			return null;
		}

		protected override string ToResult(string _input)
		{
			return _input.Trim() == "" ? null : _input;
		}
	}

	/// <summary>
	/// Eingabe einer ganzen Zahl.
	/// </summary>
	internal class GetInt : GetReal
	{
		internal GetInt(string _title, string _prompt, string _default, bool _canEmpty, bool _canZero, bool _canNegative, int _minValue, int _maxValue)
			: base(_title, _prompt, _default, _canEmpty, _canZero, _canNegative, _minValue, _maxValue, true)
		{
		}
	}
}
