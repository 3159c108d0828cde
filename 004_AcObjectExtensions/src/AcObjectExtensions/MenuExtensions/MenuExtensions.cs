/*
 * Wraps AutoCAD context menu items so that their click handlers get back the item name and any tag
 * object. It also registers such items for one object class or for the default context menu.
 */
using System;

//AutoCAD
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions.MenuExtensions
{
    public class MenuItemWithTag : MenuItem
    {
        /// <summary>
        /// Built once in the constructor, so every click passes the same name and tag.
        /// </summary>
        private MenuItemWithTagEventArgs _cea;

        public MenuItemWithTag(String _Name, Object _Tag, OnClickEvent _Event): base(_Name)
        {
            this._cea = new MenuItemWithTagEventArgs(_Name, _Tag);

            // The caller's handler is subscribed here; the base Click handler below forwards each
            // click to it.
            OnClick += new OnClickEvent(_Event);

            //Das Click-Ding
            base.Click += new EventHandler(iAcContextMenu_Click);
        }

        /// <summary>
        /// Like the first constructor, but it also appends the item to the owner's submenu items.
        /// </summary>
        public MenuItemWithTag(MenuItem _Owner, String _Name, Object _Tag, OnClickEvent _Event) : base(_Name)
        {
            this._cea = new MenuItemWithTagEventArgs(_Name, _Tag);

            OnClick += new OnClickEvent(_Event);
            
            //Hinzufügen
            _Owner.MenuItems.Add(this);

            //Das Click-Ding
            base.Click += new EventHandler(iAcContextMenu_Click);
        }

        private void iAcContextMenu_Click(object sender, EventArgs e)
        {
            // Passes on the sender from the base Click event, together with the stored name and
            // tag.
            OnClick(sender, this._cea);
        }

        public delegate void OnClickEvent(object sender, MenuItemWithTagEventArgs e);

        public event OnClickEvent OnClick;

        public class MenuItemWithTagEventArgs : EventArgs
        {
            public readonly string Name;
            public readonly object Tag;

            public MenuItemWithTagEventArgs(string _Name, object Tag)
            {
                this.Name = _Name;
                this.Tag = Tag;
            }
        }
    }

    internal static class MenuExtensions
    {
        #region MenuEntries
        ///<summary>
        /// Fügt ein Kontextmenü-Element einem Objekttyp spezifisch hinzu
        ///</summary>
        internal static void ContextMenuInsert(MenuItem _mnuItem, RXClass _AddToItemType)
        {
            // Each call creates a separate extension that holds one item, so two calls register
            // two entries.
            ContextMenuExtension contextMenu = new ContextMenuExtension();
            contextMenu.MenuItems.Add(_mnuItem);

            //Hinzufügen
            Application.AddObjectContextMenuExtension(_AddToItemType, contextMenu);
        }

        /// <summary>
        /// Registers the item in the default context menu, not for a particular object class.
        /// </summary>
        internal static void ContextMenuInsert(MenuItem _mnuItem)
        {
            ContextMenuExtension contextMenu = new ContextMenuExtension();
            contextMenu.MenuItems.Add(_mnuItem);

            //Hinzufügen
            Application.AddDefaultContextMenuExtension(contextMenu);
        }
        #endregion
    }
}
