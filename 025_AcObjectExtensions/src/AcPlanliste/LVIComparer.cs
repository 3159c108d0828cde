/*
 * Orders ListViewItem objects by the text of one sub-item column, chosen at construction and
 * defaulting to column 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace AcPlanliste
{
    class LVIComparer : IComparer
    {
        private int _col;

        public LVIComparer()
        {
            _col = 0;
        }

        public LVIComparer(int _column)
        {
            _col = _column;
        }

        public int Compare(object _x, object _y)
        {
            int returnVal = -1;
            // Culture-sensitive comparison of SubItems[_col].Text; a column index beyond either
            // item's sub-items throws, as does an argument that is not a ListViewItem.
            returnVal = String.Compare(((ListViewItem)_x).SubItems[_col].Text,
                                       ((ListViewItem)_y).SubItems[_col].Text);
            return returnVal;
        }
    }
}
