using System;
using System.Windows.Forms;

namespace ElroLor.PrisaLor
{
    /// <summary>
    /// Erinnerung an das Ende der Testlizenz; Ja (DialogResult.Yes) startet die Lizenzierung.
    /// </summary>
    public class Reminder : Form
    {
        public Reminder(string _toolName, DateTime _validTo)
        {
            Text = _toolName + " - Testlizenz";
            FlowLayoutPanel p = new FlowLayoutPanel { AutoSize = true, Padding = new Padding(10) };
            Label text = new Label { AutoSize = true, Text = "Die Testlizenz ist gültig bis " + _validTo.ToShortDateString() + ".\n\nJetzt lizenzieren?" };
            p.Controls.Add(text);
            p.Controls.Add(new Button { Text = "Ja", DialogResult = DialogResult.Yes });
            p.Controls.Add(new Button { Text = "Nein", DialogResult = DialogResult.No });
            p.SetFlowBreak(text, true);
            Controls.Add(p);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
