using System;
using System.Windows.Forms;

namespace ElroLor.PrisaLor
{
    /// <summary>
    /// Registrierung: Firmendaten und Wahl zwischen Testlizenz und gekaufter Lizenz mit Seriennummer.
    /// Eine Seriennummer, die nicht aus 19 Ziffern besteht, ergibt SN = 0.
    /// </summary>
    public class Register : Form
    {
        TextBox _company = new TextBox(), _location = new TextBox(), _consultant = new TextBox(), _email = new TextBox(), _sn = new TextBox();
        RadioButton _test = new RadioButton { Text = "Testlizenz", Checked = true, AutoSize = true };
        RadioButton _bought = new RadioButton { Text = "Gekaufte Lizenz", AutoSize = true };

        public Register(bool _showBoughtLicenseOnly, string _toolName)
        {
            Text = _toolName + " - Produktaktivierung";
            TableLayoutPanel t = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            void Row(Control _left, Control _right) { t.Controls.Add(_left); t.Controls.Add(_right); }
            Row(new Label { Text = "Firma", AutoSize = true }, _company);
            Row(new Label { Text = "Ort", AutoSize = true }, _location);
            Row(new Label { Text = "Ansprechpartner", AutoSize = true }, _consultant);
            Row(new Label { Text = "E-Mail", AutoSize = true }, _email);
            Row(_test, _bought);
            Row(new Label { Text = "Seriennummer", AutoSize = true }, _sn);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK }, cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            Row(ok, cancel);
            foreach (TextBox _box in new[] { _company, _location, _consultant, _email, _sn }) _box.Width = 250;

            // Nach einer Testlizenz kann nur noch eine gekaufte Lizenz aktiviert werden.
            if (_showBoughtLicenseOnly)
            {
                _test.Enabled = false;
                _bought.Checked = true;
            }
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(t);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public string company { get { return _company.Text; } set { _company.Text = value; } }
        public string location { get { return _location.Text; } set { _location.Text = value; } }
        public string consultant { get { return _consultant.Text; } set { _consultant.Text = value; } }
        public string email { get { return _email.Text; } set { _email.Text = value; } }
        public long SN { get { return Helper.isValidSerialNumber(_sn.Text.Trim()) ? Helper.getSerialnumber(_sn.Text.Trim()) : 0; } }
        public bool IsTestLicense { get { return _test.Checked; } }
    }
}
