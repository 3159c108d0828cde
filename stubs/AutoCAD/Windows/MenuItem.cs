// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Windows.MenuItem and ContextMenuExtension (context menus as a plain object model).
using System;
using System.Collections.ObjectModel;

namespace Autodesk.AutoCAD.Windows
{
    public partial class MenuItem
    {
        public MenuItem(string value) { Text = value; }
        public string Text { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public bool Visible { get; set; } = true;
        public System.Drawing.Icon Icon { get; set; }
        public Collection<MenuItem> MenuItems { get; } = new Collection<MenuItem>();
        public event EventHandler Click;
    }

    public partial class ContextMenuExtension
    {
        public string Title { get; set; } = "";
        public Collection<MenuItem> MenuItems { get; } = new Collection<MenuItem>();
    }
}
