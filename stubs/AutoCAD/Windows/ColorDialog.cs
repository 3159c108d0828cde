// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Windows.ColorDialog — a real WinForms color choice (by index, ByLayer/ByBlock, or true color).
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.Windows
{
    public partial class ColorDialog
    {
        [Flags]
        public enum ColorTabs { ACITab = 1, TrueColorTab = 2, ColorBookTab = 4 }

        private ColorTabs _tabs = ColorTabs.ACITab | ColorTabs.TrueColorTab | ColorTabs.ColorBookTab;
        public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(ColorMethod.ByLayer, 256);
        public bool IncludeByBlockByLayer { get; set; }
        public void SetDialogTabs(ColorTabs value) => _tabs = value;

        /// <summary>A list of the index colors (with ByLayer/ByBlock when included) and, with the true color tab, a "True color..." choice.</summary>
        public DialogResult ShowDialog()
        {
            using (Form f = new Form { Text = "Select Color", Width = 320, Height = 420, StartPosition = FormStartPosition.CenterScreen, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed };
                if (IncludeByBlockByLayer) { list.Items.Add("ByLayer"); list.Items.Add("ByBlock"); }
                for (short i = 1; i < 256; i++) list.Items.Add(i);
                if ((_tabs & ColorTabs.TrueColorTab) != 0) list.Items.Add("True color...");
                list.DrawItem += (s, e) =>
                {
                    if (e.Index < 0) return;
                    e.DrawBackground();
                    object it = list.Items[e.Index];
                    if (it is short idx)
                    {
                        int[] rgb = Colors.Color.AciToRgb(idx);
                        using (var b = new SolidBrush(System.Drawing.Color.FromArgb(rgb[0], rgb[1], rgb[2]))) e.Graphics.FillRectangle(b, e.Bounds.X + 2, e.Bounds.Y + 2, 24, e.Bounds.Height - 4);
                    }
                    TextRenderer.DrawText(e.Graphics, it.ToString(), e.Font, new Point(e.Bounds.X + 30, e.Bounds.Y), e.ForeColor);
                };
                object current = Color.IsByLayer ? (object)"ByLayer" : Color.IsByBlock ? "ByBlock" : Color.ColorIndex;
                if (list.Items.Contains(current)) list.SelectedItem = current;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                f.Controls.Add(list); f.Controls.Add(ok); f.Controls.Add(cancel);
                f.AcceptButton = ok; f.CancelButton = cancel;
                DialogResult r = f.ShowDialog();
                if (r != DialogResult.OK || list.SelectedItem == null) return DialogResult.Cancel;
                object sel = list.SelectedItem;
                if (sel is short aci) Color = Colors.Color.FromColorIndex(ColorMethod.ByAci, aci);
                else if ((string)sel == "ByLayer") Color = Colors.Color.FromColorIndex(ColorMethod.ByLayer, 256);
                else if ((string)sel == "ByBlock") Color = Colors.Color.FromColorIndex(ColorMethod.ByBlock, 0);
                else
                {
                    using (var cd = new System.Windows.Forms.ColorDialog { Color = Color.ColorValue })
                    {
                        if (cd.ShowDialog() != DialogResult.OK) return DialogResult.Cancel;
                        Color = Colors.Color.FromColor(cd.Color);
                    }
                }
                return DialogResult.OK;
            }
        }
    }
}
