/*
 * Provides a context-menu item that keeps a name and a caller-supplied tag, and passes both to its
 * own OnClick subscribers. Each constructor subscribes to the base Click event, and the item's
 * private handler forwards each click as one stored MenuItemWithTagEventArgs. The second
 * constructor also adds the item to an owner's MenuItems.
 */
using Autodesk.AutoCAD.Windows;
using System;
namespace AcObjectExtensions.MenuExtensions
{


    public class MenuItemWithTag : MenuItem
    {
    /// <summary>
    /// Backing delegate for OnClick, which the Click handler reads.
    /// </summary>
    private OnClickEvent _onClickHandlers;

        public event OnClickEvent OnClick
        {
            add
            {
                if(_onClickHandlers is null)
                {
                    _onClickHandlers = value;
                }
                else _onClickHandlers += value;
            }
            remove
            {
                _onClickHandlers -= value;
            }
        }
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




        public delegate void OnClickEvent(object sender, MenuItemWithTagEventArgs e);

        /// <summary>
        /// Built once in the constructor, so every click passes the same Name and Tag instance.
        /// </summary>
        MenuItemWithTagEventArgs _cea;
        public MenuItemWithTag(string _Name, object _Tag, OnClickEvent _Event) : base(_Name)
        {
            _cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            OnClick += _Event;
            this.Click += new System.EventHandler(iAcContextMenu_Click);
        }
        public MenuItemWithTag(MenuItem _Owner,string _Name, object _Tag, OnClickEvent _Event) : base(_Name)
        {
            _cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            OnClick += _Event;
            _Owner.MenuItems.Add(this);

            this.Click += new System.EventHandler(iAcContextMenu_Click);
        }

        private void iAcContextMenu_Click(object sender, EventArgs e)
        {

            // Forwards the sender of the base Click event. Nothing happens if no handler is
            // attached.
            _onClickHandlers?.Invoke(sender, _cea);
        }
    }

}
