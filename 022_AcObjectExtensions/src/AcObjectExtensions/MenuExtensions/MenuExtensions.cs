using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace AcObjectExtensions.MenuExtensions {
    public static class MenuExtensions {
        /// <summary>
        /// Add Menu to ContextMenu for a specific ItemType
        /// </summary>
        /// <param name="_mnuItem">Menu to add</param>
        /// <param name="_AddToItemType">RXClass for ContextMenu. Example pr_Attdef</param>
        public static void ContextMenuInsert(MenuItem _mnuItem, RXClass _AddToItemType) {
            // Each call creates a separate extension holding just this one item, so repeated calls
            // add separate entries.
            ContextMenuExtension cmx = new ContextMenuExtension();
            cmx.MenuItems.Add(_mnuItem);
            // Shows the item only when objects of the given RXClass are selected.
            Application.AddObjectContextMenuExtension(_AddToItemType, cmx);

        }
        /// <summary>
        /// Add Menu to DefaultContextMenu
        /// </summary>
        /// <param name="_mnuItem">Menu to add</param>
        public static void ContextMenuInsert(MenuItem _mnuItem) {
            ContextMenuExtension cmx = new ContextMenuExtension();
            cmx.MenuItems.Add(_mnuItem);
            // Shows the item in the default context menu, used when nothing is selected.
            Application.AddDefaultContextMenuExtension(cmx);

        }
    }
}
