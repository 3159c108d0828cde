using System.Windows.Forms;

namespace ElroLor.Tools.DXF2Layout
{
    /// <summary>
    /// Registerkarte "Dxf2Layout" im Optionen-Dialog: zeigt die gemerkte Vorlagenzeichnung und das
    /// Vorlagen-Layout (HKCU\Software\ZENVEVEX-Tools\ElroLor.Tools.DXF2Layout).
    /// </summary>
    public class DXF2LayoutOptionsDialog : UserControl
    {
        public DXF2LayoutOptionsDialog()
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\ZENVEVEX-Tools\\ElroLor.Tools.DXF2Layout");
            string[,] values = { { "Vorlage", "Vorlagenzeichnung:" }, { "Layout", "Layout:" } };
            for (int i = 0; i < 2; i++)
            {
                Controls.Add(new Label() { Text = values[i, 1], Left = 10, Top = 15 + i * 30, Width = 120 });
                Controls.Add(new TextBox() { Text = rk == null ? "" : (string)rk.GetValue(values[i, 0], ""), ReadOnly = true, Left = 130, Top = 12 + i * 30, Width = 300 });
            }
        }
    }
}
