/*
 * Registers a single menu item with AutoCAD's context menus by wrapping it in a new
 * ContextMenuExtension, either for objects of a given RXClass or for the default context menu;
 * each call adds a separate extension.
 */
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;

namespace AcObjectExtensions.MenuExtensions
{
    public static class MenuExtensions
    {

        public static void ContextMenuInsert (MenuItem _mnuItem, RXClass _AddToItemType)
        {
            ContextMenuExtension cmenu = new ContextMenuExtension();
            cmenu.MenuItems.Add(_mnuItem);
            Application.AddObjectContextMenuExtension(_AddToItemType, cmenu);

        }

        public static void ContextMenuInsert(MenuItem _mnuItem)
        {
            ContextMenuExtension cmenu = new ContextMenuExtension();
            cmenu.MenuItems.Add(_mnuItem);
            Application.AddDefaultContextMenuExtension(cmenu);
        }
    }
}
