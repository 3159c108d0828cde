/*
 * A WPF user control shows a GAEB item tree in tvGAEBviewer and lets the user give Position items
 * a highlight colour. The colours are kept in two dictionaries: one is keyed by RNoPartComplete
 * and holds ARGB values, the other is keyed by ID and holds colour indexes. Both are stored in a
 * binary file next to xmlFile. loadColors reads that file and then walks the tree from its
 * DataContext to apply the colours, so xmlFile and the DataContext must be set before it is
 * called. Picking a colour updates the item and both dictionaries and saves at once, and unloading
 * the control saves again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Linq;

using System.IO;

using System.Xml.Serialization;

namespace GEABreader
{
    /// <summary>
    /// Interaction logic for GAEBwpfControl.xaml
    /// </summary>
    public partial class GAEBwpfControl : UserControl
    {
        public BindingModel.GenericGaebItem selectedTaskItem;
        public System.Windows.Controls.ContextMenu mnuTaskitemMenu;

        public string xmlFile;
        /// <summary>
        /// Derived by cutting xmlFile at its last dot, so "C:\p\job.v1.xml" becomes
        /// "C:\p\job.v1.color".
        /// </summary>
        private string colorFile
        {
            get
            {
                return xmlFile.Substring(0, xmlFile.LastIndexOf('.')) + ".color";
            }
        }
        /// <summary>
        /// A scratch list that holds both dictionaries while they are read or written; index 0 is
        /// the RNoPart map and index 1 is the ID map.
        /// </summary>
        private List<Dictionary<string, int>> colorMapping;   
        /// <summary>
        /// The key is RNoPartComplete and the value is a packed ARGB int that becomes the item's
        /// DisplayHighlightColor.
        /// </summary>
        private Dictionary<string, int> colorMapping_RNoPart;
        /// <summary>
        /// The key is the item ID and the value is the colour dialog's index, which becomes the
        /// item's HighlightColor.
        /// </summary>
        public Dictionary<string, int> colorMapping_ID;

        public static int Accuracy = 3;
        public static bool ShowUnassignedItems = true;
        public static int HighlightBorderThickness = 1;

        
        public GAEBwpfControl()
        {
            InitializeComponent();

            // Both maps start empty, so colour lookups and the colour dialog work even if
            // loadColors never runs or fails to read the file.
            colorMapping_RNoPart = new Dictionary<string, int>();       
            colorMapping_ID = new Dictionary<string, int>();
        }

        public void loadColors()
        {
            try
            {
                // The file layout is an Int32 count of maps, then for each map an Int32 entry
                // count followed by pairs of a length-prefixed string and an Int32, in the same
                // order saveColors writes them.
                FileStream _colorFile = new FileStream(colorFile, FileMode.Open); 
                BinaryReader reader = new BinaryReader(_colorFile);
                colorMapping = new List<Dictionary<string, int>>();
                int mappingCount = reader.ReadInt32();
                for (int i = 0; i < mappingCount; i++)
                {
                    Dictionary<string, int> mapping = new Dictionary<string, int>();
                    int entryCount = reader.ReadInt32();
                    for (int j = 0; j < entryCount; j++)
                    {
                        string key = reader.ReadString();
                        mapping[key] = reader.ReadInt32();
                    }
                    colorMapping.Add(mapping);
                }
                _colorFile.Close();

                // These assignments run only after the whole loop has finished, so a missing or
                // truncated file leaves the maps as they were before the call.
                colorMapping_RNoPart = colorMapping[0];
                colorMapping_ID = colorMapping[1];
            }
            catch
            {
                //irgendwas schief gelaufen, ist aber egal 
            }
            // This runs after the try/catch whether or not the read succeeded, so the tree is
            // recoloured from whatever the maps now hold.
            updateColorSelection((BindingModel.GenericGaebItem)tvGAEBviewer.DataContext);
        }
        //rekursiver Aufruf
        private void updateColorSelection(BindingModel.GenericGaebItem _theItem)
        {
            // Walks the tree depth first and sets the index colour and the display colour
            // separately, each only when its own map has the key, so an item may get just one of
            // the two.
            if (colorMapping_ID.ContainsKey(_theItem.ID))
            {
                _theItem.HighlightColor = colorMapping_ID[_theItem.ID];
            }
            if (colorMapping_RNoPart.ContainsKey(_theItem.RNoPartComplete))
            {
                // Unpacks the stored int through System.Drawing.Color into a WPF Color; for
                // example, 0xFF00FF00 gives A=255, R=0, G=255, B=0.
                _theItem.DisplayHighlightColor = Color.FromArgb(
                    System.Drawing.Color.FromArgb(colorMapping_RNoPart[_theItem.RNoPartComplete]).A,
                    System.Drawing.Color.FromArgb(colorMapping_RNoPart[_theItem.RNoPartComplete]).R,
                    System.Drawing.Color.FromArgb(colorMapping_RNoPart[_theItem.RNoPartComplete]).G,
                    System.Drawing.Color.FromArgb(colorMapping_RNoPart[_theItem.RNoPartComplete]).B);
            }
            if (_theItem.Items.Count() > 0)
            {
                foreach(BindingModel.GenericGaebItem gaebItem in _theItem.Items)
                {
                    updateColorSelection(gaebItem);
                }
            }
        }

        private void tvGAEBviewer_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            if(tvGAEBviewer.SelectedItem == null)
                return;
            // Menge-level items can be selected in the tree but never become the task item, so
            // selectedTaskItem keeps the last non-Menge selection.
            BindingModel.GenericGaebItem _item = (BindingModel.GenericGaebItem)tvGAEBviewer.SelectedItem;
            if (_item.Level != BindingModel.GenericGaebItem.LevelType.Menge)
            {
                selectedTaskItem = _item;
            }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            BindingModel.GenericGaebItem _item = (BindingModel.GenericGaebItem)tvGAEBviewer.SelectedItem;
            if (_item != null)
            {
                // There are three menu states. With no selection, every entry is off. With a
                // selection whose Level is not the enum's zero value and a task item present,
                // every entry is on. In any other case only selecting a colour and assigning are
                // off.
                if (_item.Level != default(BindingModel.GenericGaebItem.LevelType) && selectedTaskItem != null)
                {
                    miSelectColor.IsEnabled = true;
                    miAssign.IsEnabled = true;
                    miUnAssign.IsEnabled = true;
                    miHighlight.IsEnabled = true;
                    miUnHighlight.IsEnabled = true;
                    miCreateThemeplan.IsEnabled = true;
                }
                else
                {
                    miSelectColor.IsEnabled = false;
                    miAssign.IsEnabled = false;
                    miUnAssign.IsEnabled = true;
                    miHighlight.IsEnabled = true;
                    miUnHighlight.IsEnabled = true;
                    miCreateThemeplan.IsEnabled = true;
                }
            }
            else
            {
                miSelectColor.IsEnabled = false;
                miAssign.IsEnabled = false;
                miUnAssign.IsEnabled = false;
                miHighlight.IsEnabled = false;
                miUnHighlight.IsEnabled = false;
                miCreateThemeplan.IsEnabled = false;
            }
        }

        private void saveColors()
        {
            try
            {
                // Rebuilds the list from the two live maps in RNoPart then ID order, which matches
                // the indexes loadColors reads back.
                this.colorMapping = new List<Dictionary<string, int>>();
                this.colorMapping.Clear();
                this.colorMapping.Add(colorMapping_RNoPart);
                this.colorMapping.Add(colorMapping_ID);

                // FileMode.Create replaces any existing colour file, and any I/O error is
                // swallowed, so saving never interrupts the UI.
                FileStream _colorFile = new FileStream(colorFile, FileMode.Create);
                BinaryWriter writer = new BinaryWriter(_colorFile);
                writer.Write(colorMapping.Count);
                foreach (Dictionary<string, int> mapping in colorMapping)
                {
                    writer.Write(mapping.Count);
                    foreach (KeyValuePair<string, int> entry in mapping)
                    {
                        writer.Write(entry.Key);
                        writer.Write(entry.Value);
                    }
                }
                writer.Flush();
                _colorFile.Close();
            }
            catch
            {
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Saves on unload so the current maps outlive the control even if no colour was picked
            // in this session.
            saveColors();
        }

        private void miSelectColor_Click(object sender, RoutedEventArgs e)
        {
            BindingModel.GenericGaebItem gaebItem = (BindingModel.GenericGaebItem)tvGAEBviewer.SelectedItem;
            int actualColor = 0;

            // Only Position items can be coloured; a null or non-Position selection does nothing.
            if (gaebItem != null && gaebItem.Level == BindingModel.GenericGaebItem.LevelType.Position)
            {
                GEABreader.ColorHandling.AcColorSelectDialog colorSelectDialog = new GEABreader.ColorHandling.AcColorSelectDialog();
                if (colorSelectDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The ARGB value drives the on-screen colour and the RNoPart map, while the
                    // dialog's index value drives HighlightColor and the ID map.
                    actualColor = colorSelectDialog.SelectedARGBColor;
                    gaebItem.DisplayHighlightColor = Color.FromArgb(
                        System.Drawing.Color.FromArgb(actualColor).A,
                        System.Drawing.Color.FromArgb(actualColor).R,
                        System.Drawing.Color.FromArgb(actualColor).G,
                        System.Drawing.Color.FromArgb(actualColor).B);
                    gaebItem.HighlightColor = colorSelectDialog.SelectedAcIndexColor.Index;

                    if (colorMapping_RNoPart.ContainsKey(gaebItem.RNoPartComplete))
                    {
                        colorMapping_RNoPart[gaebItem.RNoPartComplete] = actualColor;
                    }
                    else
                    {
                        colorMapping_RNoPart.Add(gaebItem.RNoPartComplete, actualColor);
                    }

                    if (colorMapping_ID.ContainsKey(gaebItem.ID))
                    {
                        colorMapping_ID[gaebItem.ID] =
                            colorSelectDialog.SelectedAcIndexColor.Index;
                    }
                    else
                    {
                        colorMapping_ID.Add(gaebItem.ID,
                            colorSelectDialog.SelectedAcIndexColor.Index);
                    }
                    
                    // Writes the file right away instead of waiting for unload.
                    saveColors();
                }
            }

        }

        /// <summary>
        /// expand all nodes of a treeview
        /// </summary>
        public void ExpandAll()
        {
            this.ExpandRecursively(tvGAEBviewer, true);
        }

        /// <summary>
        /// collapse all nodes of a treeview
        /// </summary>
        public void CollapseAll()
        {
            this.ExpandRecursively(tvGAEBviewer, false);
        }

        private void ExpandRecursively(ItemsControl items, Boolean expand)
        {
            // UpdateLayout makes the generator create containers for the current items; without
            // it, ContainerFromItem can return null for newly expanded levels and the walk would
            // stop early.
            items.UpdateLayout();
            ItemsControl childControl;
            TreeViewItem childTreeNode;
            foreach (object item in items.Items)
            {
                childControl = items.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
                // Leaf items, and items with no container yet, are skipped.
                if (childControl != null && childControl.Items.Count > 0)
                {
                    childTreeNode = childControl as TreeViewItem;
                    // The level is read from the node's first child and decides whether to expand
                    // it, so a node whose first child is Menge stays untouched along with its
                    // subtree.
                    BindingModel.GenericGaebItem.LevelType level = ((BindingModel.GenericGaebItem)childControl.Items[0]).Level;
                    if (level != BindingModel.GenericGaebItem.LevelType.Menge)
                    {
                        // The node is expanded before recursing so that its children get
                        // containers on the next level's UpdateLayout.
                        childTreeNode.IsExpanded = expand;
                        this.ExpandRecursively(childControl, expand);
                    }
                }               
            }
        }
    }
}
