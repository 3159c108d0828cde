/*
 * Keeps a list of progress entries, each with an icon, a text and an optional progress bar, and
 * shows it in lstProgress. Each public method edits an entry by its position in the list and then
 * rebinds lstProgress so the display follows. Removing an entry shifts every later index down by
 * one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace frmsExtensions.ProgressViewer
{
    /// <summary>
    /// Interaktionslogik für ProgressWindow.xaml
    /// </summary>
    public partial class ProgressWindow : Window
    {
        List<ProgressItem> progressItems;

        public ProgressWindow()
        {
            InitializeComponent();
            progressItems = new List<ProgressItem>();
            done = new Image();
            busy = new Image();
            error = new Image();
        }

        public Image done;
        public Image busy;
        public Image error;

        public void AddItem(Image _icon, String _item)
        {
            ProgressItem pi = new ProgressItem();
            pi.icon = _icon;
            pi.item = _item;
            pi.max = 0;
            pi.progress = 0;
            pi.progressVisibility = Visibility.Hidden;
            progressItems.Add(pi);
            // List<T> sends no change notifications, so ItemsSource is cleared and set again to
            // force the list to rebuild its rows.
            lstProgress.ItemsSource = null;
            lstProgress.ItemsSource = progressItems;
        }

        public void RemoveItem(int _index)
        {
            progressItems.RemoveAt(_index);
            lstProgress.ItemsSource = null;
            lstProgress.ItemsSource = progressItems;
        }

        public void RemoveAllItems()
        {
            progressItems.Clear();
            lstProgress.ItemsSource = null;
            lstProgress.ItemsSource = progressItems;
        }

        /// <summary>
        /// A _max above 0 shows the bar with that maximum and value, 0 hides the bar and resets it,
        /// and -1 (the default) only sets the value; other negative numbers change nothing. E.g.
        /// (1, 10, 3) shows 3 of 10, then (1, -1, 4) shows 4 of 10.
        /// </summary>
        public void ShowProgress(int _index, int _max = -1, int _value = 0)
        {
            ProgressItem pi = progressItems[_index];
            if (_max > 0)
            {
                pi.progressVisibility = Visibility.Visible;
                pi.max = _max;
                pi.progress = _value;
            }
            if (_max == 0)
            {
                pi.progressVisibility = Visibility.Hidden;
                pi.max = 0;
                pi.progress = 0;
            }
            if (_max == -1)
            {
                pi.progress = _value;
            }
            progressItems[_index] = pi;
            lstProgress.ItemsSource = null;
            lstProgress.ItemsSource = progressItems;
        }

        /// <summary>
        /// An empty _item keeps the current text, but the icon is always replaced. Only the done
        /// instance itself hides the bar, compared by reference; max and progress are left as they
        /// were.
        /// </summary>
        public void ModifyItem(int _index, Image _icon, String _item = "")
        {
            ProgressItem pi = progressItems[_index];
            if (_item != "")
                pi.item = _item;
            pi.icon = _icon;
            if (pi.icon == done)
            {
                pi.progressVisibility = Visibility.Hidden;
            }
            progressItems[_index] = pi;
            lstProgress.ItemsSource = null;
            lstProgress.ItemsSource = progressItems;
        }

    }
}
