/*
 * Lets an AutoCAD context menu entry carry a tag chosen by the caller and hand it to the click
 * handler. When MenuItemWithTag is built, it stores the name and tag in one event-args object and
 * hooks the base Click event. On each click it raises OnClick with that stored object.
 * MenuExtensions wraps an item in a new ContextMenuExtension and registers it either for one
 * object class or for the default context menu.
 */
using Autodesk.AutoCAD.Windows;
using System;

// Code based on these two Threadreferences

//1) https://forums.autodesk.com/t5/objectarx/proper-way-to-create-context-menu-extension-with-argument/m-p/806312/highlight/true#M77815
//Message 2 of 2

//2) https://forums.autodesk.com/t5/net/wk-adndn-proper-way-to-create-context-menu-extension-with/m-p/2553415#M67825

namespace AcObjectExtensions.MenuExtensions
{
   
    public class MenuItemWithTag : MenuItem
    {
        public class MenuItemWithTagEventArgs : EventArgs
        {
            public readonly string Name;

            public readonly object Tag;

            public MenuItemWithTagEventArgs(string _Name, object Tag)
            {
                Name = _Name;
                this.Tag = Tag;
            }
        }

        public delegate void OnClickEvent(object sender, MenuItemWithTagEventArgs e);

        // <summary>
        // The OnClick event to intercepts every click on entity
        // </summary>
        public event OnClickEvent OnClick;

        /// <summary>
        /// This object is built once per item and reused for every click, so every handler sees the
        /// same name and tag.
        /// </summary>
        private MenuItemWithTagEventArgs _cea;

        public MenuItemWithTag(string _Name, object _Tag, OnClickEvent _Event) : base(_Name)
        {
            this._cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            OnClick += _Event;
            Click += iAcContextMenu_Click;
        }

        /// <summary>
        /// This constructor also adds the new item to _Owner's submenu items.
        /// </summary>
        public MenuItemWithTag(MenuItem _Owner, string _Name, object _Tag, OnClickEvent _Event) : base(_Name)
        {
            this._cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            OnClick += _Event;
            _Owner.MenuItems.Add(this);
            base.Click += iAcContextMenu_Click;
        }

        private void iAcContextMenu_Click(object sender, System.EventArgs e)
        {
            // The base event's arguments are dropped. _Event must be non-null, because raising an
            // OnClick that has no handlers throws here.
            OnClick(sender, _cea);
        }
    }

    static class MenuExtensions
    {
        /**
         * insert a new context menu item
         * 
         * _mnuItem : the menu item to be inserted
         * _AddToItemType : the types where the menu item should appear
         */

        internal static void ContextMenuInsert(MenuItem _mnuItem, Autodesk.AutoCAD.Runtime.RXClass _AddToItemType)
        {
            // Each call makes its own extension, so inserting two items registers two separate
            // extensions.
            ContextMenuExtension extension = new Autodesk.AutoCAD.Windows.ContextMenuExtension();
            extension.MenuItems.Add(_mnuItem);

            Autodesk.AutoCAD.ApplicationServices.Application.
                AddObjectContextMenuExtension(_AddToItemType, extension);
        }

        internal static void ContextMenuInsert(MenuItem _mnuItem)
        {
            ContextMenuExtension extension = new Autodesk.AutoCAD.Windows.ContextMenuExtension();
            extension.MenuItems.Add(_mnuItem);

            Autodesk.AutoCAD.ApplicationServices.Application.
                AddDefaultContextMenuExtension(extension);
        }
    }
}
