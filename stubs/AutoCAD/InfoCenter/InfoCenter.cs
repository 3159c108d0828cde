// Stand-in for the AutoCAD .NET API: InfoCenter balloons (Autodesk.AutoCAD.AcInfoCenterConn, Autodesk.Internal.InfoCenter) — a balloon is printed on the command line.
using System;

namespace Autodesk.Internal.InfoCenter
{
    public partial class ResultItem
    {
        public string Category { get; set; }
        public string Title { get; set; }
        public Uri Uri { get; set; }
        public string TooltipText { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsNew { get; set; }
        public event EventHandler<ResultClickEventArgs> ResultClicked;
        /// <summary>Clicking the balloon.</summary>
        public void Click() => ResultClicked?.Invoke(this, new ResultClickEventArgs());
    }

    public partial class ResultClickEventArgs : EventArgs { }
}

namespace Autodesk.AutoCAD.AcInfoCenterConn
{
    public partial class InfoCenterManager
    {
        public PaletteManager PaletteManager { get; } = new PaletteManager();
    }

    public partial class PaletteManager
    {
        public void ShowBalloon(Autodesk.Internal.InfoCenter.ResultItem resultItem)
        {
            Console.WriteLine("[InfoCenter] " + resultItem.Category + ": " + resultItem.Title + " (" + resultItem.TooltipText + ")");
        }
    }
}
