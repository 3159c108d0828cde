// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Windows.PaletteSet — a WinForms window holding its palettes as tabs.
using System;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    public enum StateEventIndex { Show = 0, Hide = 1, ThemeChange = 2 }

    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    public partial class PaletteSetStateEventArgs : EventArgs
    {
        internal PaletteSetStateEventArgs(StateEventIndex state) { NewState = state; }
        public StateEventIndex NewState { get; }
    }

    public partial class Palette
    {
        internal Palette(string name, TabPage page) { Name = name; Page = page; }
        public string Name { get; }
        internal TabPage Page { get; }
    }

    public partial class PaletteSet : IDisposable
    {
        private readonly Form _form;
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };

        public PaletteSet(string name) : this(name, "", Guid.Empty) { }
        public PaletteSet(string name, Guid toolId) : this(name, "", toolId) { }
        public PaletteSet(string name, string cmd, Guid toolId)
        {
            Name = name;
            _form = new Form { Text = name, Width = 300, Height = 600, ShowInTaskbar = false, FormBorderStyle = FormBorderStyle.SizableToolWindow };
            _form.Controls.Add(_tabs);
            _form.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Visible = false; } };
        }
        public string Name { get; set; }
        public int Count => _tabs.TabPages.Count;
        public event PaletteSetStateEventHandler StateChanged;

        /// <summary>Adds the control as a palette (a tab of the window).</summary>
        public Palette Add(string name, Control control)
        {
            TabPage page = new TabPage(name);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            _tabs.TabPages.Add(page);
            return new Palette(name, page);
        }
        public bool Visible
        {
            get => _form.Visible;
            set
            {
                if (value == _form.Visible) return;
                if (value) _form.Show(); else _form.Hide();
                System.Windows.Forms.Application.DoEvents();
                StateChanged?.Invoke(this, new PaletteSetStateEventArgs(value ? StateEventIndex.Show : StateEventIndex.Hide));
            }
        }
        public System.Drawing.Size Size { get => _form.Size; set => _form.Size = value; }
        public System.Drawing.Size MinimumSize { get => _form.MinimumSize; set => _form.MinimumSize = value; }
        public void Activate(int index) => _tabs.SelectedIndex = index;
        public void Dispose() => _form.Dispose();
    }
}
