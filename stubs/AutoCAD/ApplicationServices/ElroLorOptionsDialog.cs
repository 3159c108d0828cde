// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): the OPTIONS dialog's tab
// extension (Application.DisplayingOptionDialog, TabbedDialogExtension). RaiseDisplayingOptionDialog
// gathers the tabs the plug-ins add, as AutoCAD does when OPTIONS opens.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void TabbedDialogAction();
    public delegate void TabbedDialogEventHandler(object sender, TabbedDialogEventArgs e);

    public partial class TabbedDialogExtension
    {
        public TabbedDialogExtension(Control control, TabbedDialogAction onOK, TabbedDialogAction onCancel, TabbedDialogAction onHelp, TabbedDialogAction onApply)
        {
            Control = control; OnOK = onOK; OnCancel = onCancel; OnHelp = onHelp; OnApply = onApply;
        }
        public Control Control { get; }
        public TabbedDialogAction OnOK { get; }
        public TabbedDialogAction OnCancel { get; }
        public TabbedDialogAction OnHelp { get; }
        public TabbedDialogAction OnApply { get; }
    }

    public partial class TabbedDialogEventArgs : EventArgs
    {
        public Dictionary<string, TabbedDialogExtension> Tabs { get; } = new Dictionary<string, TabbedDialogExtension>();
        public void AddTab(string displayName, TabbedDialogExtension extension) => Tabs[displayName] = extension;
    }

    public static partial class Application
    {
        public static event TabbedDialogEventHandler DisplayingOptionDialog;
        /// <summary>The tabs the plug-ins add when the OPTIONS dialog opens.</summary>
        public static Dictionary<string, TabbedDialogExtension> RaiseDisplayingOptionDialog()
        {
            var e = new TabbedDialogEventArgs();
            DisplayingOptionDialog?.Invoke(null, e);
            return e.Tabs;
        }
    }
}
