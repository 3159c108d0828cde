/*
 * Extends the AutoCAD MenuItem so a click handler also receives the item's name and an arbitrary
 * tag object. Each constructor builds one MenuItemWithTagEventArgs from the name and tag,
 * subscribes the given handler to OnClick and routes the base Click event to iAcContextMenu_Click,
 * which raises OnClick with that stored argument object, so every click delivers the same
 * instance. The four-argument constructor also appends the item to its owner's MenuItems, building
 * a submenu entry.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace AcObjectExtensions.MenuExtensions
{
    public class MenuItemWithTag : MenuItem
    {
        #region Member
        public delegate void OnClickEvent(object sender, MenuItemWithTagEventArgs e);
        public event OnClickEvent OnClick;
        private MenuItemWithTagEventArgs _cea;

        #endregion

        #region Funktionen
        public MenuItemWithTag(string _Name, object _Tag, OnClickEvent _Event)
            : base(_Name)
        {
            _cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            OnClick += _Event;
            Click += iAcContextMenu_Click;
        }

        public MenuItemWithTag(MenuItem _Owner, string _Name, object _Tag, OnClickEvent _Event)
            : base(_Name)
        {
            _cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            OnClick += _Event;
            _Owner.MenuItems.Add(this);
            Click += iAcContextMenu_Click;
        }

        void iAcContextMenu_Click(object sender, EventArgs e)
        {
            OnClick(sender, _cea);
        }
        #endregion

        public class MenuItemWithTagEventArgs : EventArgs
        {
            public readonly string Name;
            public readonly object Tag;

            public MenuItemWithTagEventArgs(string _Name, object Tag)
            {
                this.Name = _Name;
                this.Tag = Tag;
            }
        }    // end class MenuItemWithTagEventArgs

    }
}
