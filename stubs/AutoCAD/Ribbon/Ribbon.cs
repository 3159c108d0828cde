// Stand-in for the AutoCAD .NET API: the ribbon object model of Autodesk.Windows (AdWindows) and Autodesk.AutoCAD.Ribbon.RibbonServices; nothing is drawn.
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.Windows
{
    public enum RibbonItemResizeStyles { None = 0, HideText = 1, ResizeWidth = 2, Collapse = 4, NoResize = 8, HideInOverflow = 16 }

    public partial class RibbonControl
    {
        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();
    }

    public partial class RibbonTab
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();
    }

    public partial class RibbonPanel
    {
        public string UID { get; set; }
        public RibbonPanelSource Source { get; set; }
    }

    public partial class RibbonPanelSource
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }

    public partial class RibbonItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public object ToolTip { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; } = true;
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>An image (a WPF ImageSource in the real API).</summary>
        public object Image { get; set; }
        public RibbonItemResizeStyles ResizeStyle { get; set; }
    }

    public partial class RibbonCommandItem : RibbonItem
    {
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }
    }

    public partial class RibbonButton : RibbonCommandItem { }

    public partial class RibbonRowPanel : RibbonItem
    {
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }

    public partial class RibbonRowBreak : RibbonItem { }
    public partial class RibbonPanelBreak : RibbonItem { }
}

namespace Autodesk.AutoCAD.Ribbon
{
    public partial class RibbonPaletteSet
    {
        public Autodesk.Windows.RibbonControl RibbonControl { get; } = new Autodesk.Windows.RibbonControl();
    }

    public static partial class RibbonServices
    {
        public static RibbonPaletteSet RibbonPaletteSet { get; } = new RibbonPaletteSet();
    }
}
