using System;
using System.Collections;
using System.Windows.Forms;

namespace DWGbasedBlockBibo
{
    // Compares the ListViewItems based on their image index and text.
    public class ImageTextComparer : IComparer
    {
        /// <summary>
        /// Typed as the derived class so its own Compare runs instead of the base one.
        /// </summary>
        private NumberCaseInsensitiveComparer ObjectCompare;

        public ImageTextComparer()
        {
            // Initialize the CaseInsensitiveComparer object that performs the string comparison.
            ObjectCompare = new NumberCaseInsensitiveComparer();
        }

        // Compares the image index and text of two ListItems.
        public int Compare(object x, object y)
        {
            int imageColumnX, imageColumnY;

            // Get the image index of the items.
            ListViewItem lvx = ((ListViewItem)x);
            imageColumnX = lvx.ImageIndex;
            ListViewItem lvy = ((ListViewItem)y);
            imageColumnY = lvy.ImageIndex;

            if (imageColumnX < imageColumnY)
                return -1;
            else if (imageColumnX == imageColumnY)
                return ObjectCompare.Compare(lvx.Text, lvy.Text);
            else
                return 1;
        }
    }

    // A comparer that is numeric aware.
    public class NumberCaseInsensitiveComparer : CaseInsensitiveComparer
    {
        public NumberCaseInsensitiveComparer()
        {
        }
        
        /// <summary>
        /// Hides the base Compare rather than overriding it. The numeric rule applies only when
        /// called through a NumberCaseInsensitiveComparer reference, not through IComparer.
        /// Numerically "9" sorts before "10". Digit strings beyond int range throw
        /// OverflowException.
        /// </summary>
        public int Compare(object x, object y)
        {
            //   If both values are whole numbers, then convert them
            //   to integers to compare them.  Otherwise, perform a
            //   case insensitive string comparison.
            if ((x is string) && (IsWholeNumber((string)x)) && (y is string) && (IsWholeNumber((string)y)) && ((string)x != "") && ((string)y != ""))
                return base.Compare(Convert.ToInt32(x), Convert.ToInt32(y));
            else
                return base.Compare(x, y);
        }

        private bool IsWholeNumber(String strNumber)
        {
            // A sign, space or decimal point makes a string not whole. An empty string has no
            // non-digit, so it passes here; the empty checks in Compare exclude it.
            System.Text.RegularExpressions.Regex objNotWholePattern = new System.Text.RegularExpressions.Regex("[^0-9]");
            return !objNotWholePattern.IsMatch(strNumber);
        }
    }
}
