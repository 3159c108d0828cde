using System;
using System.Windows.Forms;

namespace ElroLor.PrisaLor
{
    /// <summary>
    /// Lizenzinformationen eines Tools: Lizenztyp, Seriennummer und Gültigkeit.
    /// </summary>
    public class Info : Form
    {
        public Info(string _toolName, string _licenseType, string _serialNumber, string _validTo)
        {
            Text = _toolName + " - Lizenzinformationen";
            FlowLayoutPanel p = new FlowLayoutPanel { AutoSize = true, Padding = new Padding(10) };
            Label text = new Label { AutoSize = true, Text = "Tool: " + _toolName + "\nLizenztyp: " + _licenseType + "\nSeriennummer: " + _serialNumber + "\nGültig bis: " + _validTo };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            p.Controls.Add(text);
            p.Controls.Add(ok);
            p.SetFlowBreak(text, true);
            Controls.Add(p);
            AcceptButton = ok;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
