using System.Windows.Forms;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Info-Fenster der Blockhandling-Palette.
    /// </summary>
    internal class DT_Insert_About : Form
    {
        public DT_Insert_About()
        {
            Text = "über...";
            ClientSize = new System.Drawing.Size(300, 100);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label()
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(8),
                Text = DTInsertPanelAtts._AppName + " - Blockhandling\n" + DTInsertPanelAtts._Company + "\n" +
                       "Version " + typeof(DT_Insert_About).Assembly.GetName().Version
            });
        }
    }
}
