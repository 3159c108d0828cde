using System.Windows.Forms;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Hinweis zur Zählung dynamischer Blöcke in Stückliste und Legende.
    /// </summary>
    internal class InfoDynBlocks : Form
    {
        public InfoDynBlocks()
        {
            Text = "Dynamische Blöcke";
            ClientSize = new System.Drawing.Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label()
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(8),
                Text = "Referenzen dynamischer Blöcke mit geänderten Eigenschaften verweisen auf unbenannte Blöcke (*U...).\n\n" +
                       "\"dyn. Blöcke splitten\" aus: alle Varianten werden unter dem Namen des dynamischen Blocks gezählt.\n" +
                       "\"dyn. Blöcke splitten\" an: jede Variante erhält eine eigene Zeile \"Name(*U...)\"."
            });
        }
    }
}
