using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using GEABreader.BindingModel;

namespace GEABreader
{
    /// <summary>
    /// Palette content: toolbar, the GAEB tree (WPF, hosted in an ElementHost) and a status line.
    /// Derived controls do the work of the context menu and toolbar actions.
    /// </summary>
    public class GEABtreeControl : System.Windows.Forms.UserControl
    {
        protected ToolStrip toolStrip1;
        protected ToolStripButton tsbtnRefresh;
        protected ToolStripButton tsbtnRemoveHighlighted;
        protected ToolStripButton tsbtnHighlightAll;
        protected ToolStripButton tsbtnThemenplanAll;
        protected ElementHost elementHost1;
        public GAEBwpfControl gaeBwpfControl;
        protected StatusStrip statusStrip1;
        public ToolStripStatusLabel toolStripStatusLabel1;

        public GEABtreeControl()
        {
            gaeBwpfControl = new GAEBwpfControl();
            elementHost1 = new ElementHost();
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Child = gaeBwpfControl;
            tsbtnRefresh = new ToolStripButton("Aktualisieren", null, tsbtnRefresh_Click);
            tsbtnRemoveHighlighted = new ToolStripButton("Markierungen entfernen", null, tsbtnRemoveHighlighted_Click);
            tsbtnHighlightAll = new ToolStripButton("Alle markieren", null, tsbtnHighlightAll_Click);
            tsbtnThemenplanAll = new ToolStripButton("Themenplan (alle)", null, tsbtnThemenplanAll_Click);
            toolStrip1 = new ToolStrip(tsbtnRefresh, tsbtnRemoveHighlighted, tsbtnHighlightAll, tsbtnThemenplanAll);
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            statusStrip1 = new StatusStrip();
            statusStrip1.Items.Add(toolStripStatusLabel1);
            Controls.Add(elementHost1);
            Controls.Add(toolStrip1);
            Controls.Add(statusStrip1);

            gaeBwpfControl.miAssign.Click += miAssign_Click;
            gaeBwpfControl.miUnAssign.Click += miUnAssign_Click;
            gaeBwpfControl.miHighlight.Click += miHighlight_Click;
            gaeBwpfControl.miUnHighlight.Click += miUnHighlight_Click;
            gaeBwpfControl.miCreateThemeplan.Click += miCreateThemePlan_Click;
        }

        /// <summary>
        /// The item the actions work on: the last selected item that is not a Menge item.
        /// </summary>
        public GenericGaebItem SelectedItem
        {
            get { return gaeBwpfControl.selectedTaskItem; }
        }

        public virtual void ReplaceContent(object _newContentObject)
        {
        }

        /// <summary>
        /// Shows the item tree of a GAEB file with the colours saved beside it.
        /// </summary>
        public void ReplaceTree(GenericGaebItem _rootItem, string _xmlFile)
        {
            gaeBwpfControl.selectedTaskItem = null;
            gaeBwpfControl.xmlFile = _xmlFile;
            gaeBwpfControl.tvGAEBviewer.DataContext = _rootItem;
            gaeBwpfControl.loadColors();
        }

        public virtual void miHighlight_Click(object sender, RoutedEventArgs e) { }
        public virtual void miAssign_Click(object sender, RoutedEventArgs e) { }
        public virtual void miUnAssign_Click(object sender, RoutedEventArgs e) { }
        public virtual void miUnHighlight_Click(object sender, RoutedEventArgs e) { }
        public virtual void miCreateThemePlan_Click(object sender, RoutedEventArgs e) { }
        public virtual void tsbtnRefresh_Click(object sender, EventArgs e) { }
        public virtual void tsbtnRemoveHighlighted_Click(object sender, EventArgs e) { }
        public virtual void tsbtnHighlightAll_Click(object sender, EventArgs e) { }
        public virtual void tsbtnThemenplanAll_Click(object sender, EventArgs e) { }
    }
}
