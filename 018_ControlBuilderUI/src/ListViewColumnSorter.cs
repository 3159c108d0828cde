using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ControlBuilder.UI
{
    /// <summary>
    /// Diese Klasse ist eine Implementierung vom System.Collections.IComparer um die Sortierung bei ListViews zu ermöglichen.
    /// </summary>
    public class ListViewColumnSorter : System.Collections.IComparer
    {
        /// <summary>
        /// Spalte, die sortiert werden soll.
        /// </summary>
        private int ColumnToSort;
        /// <summary>
        /// Richtung, in der sortiert werden soll.
        /// </summary>
        private SortOrder OrderOfSort;
        /// <summary>
        /// Einfache Vergleichsmaöglichkeit zwischen zwei Objecten.
        /// </summary>
        private System.Collections.CaseInsensitiveComparer ObjectCompare;
        /// <summary>
        /// When true, the SortColumn setter ignores assignments and sorting stays on column 0.
        /// </summary>
        private bool _sortColumnFix                 = true;

        /// <summary>
        /// Fragt gibt die Spalte zurück, die sortiert werden soll.
        /// </summary>
        public int SortColumn
        {
            get
            {
                return ColumnToSort;
            }
            set
            {
                if (!_sortColumnFix)
                    ColumnToSort = value;
            }
        }

        /// <summary>
        /// Fragt gibt die Netsortierungsrichtung zurück.
        /// </summary>
        public SortOrder Order
        {
            get
            {
                return OrderOfSort;
            }
            set
            {
                OrderOfSort = value;
            }
        }

        /// <summary>
        /// Konstruktor für eine Instange.
        /// </summary>
        /// <param name="_isColumFixed">Falls true, kann die Spalte nicht mehr geändert werden.</param>
        public ListViewColumnSorter(bool _isColumFixed)
        {
            ColumnToSort = 0;
            // Starts descending, so the first click on column 0 in sortListView switches to
            // ascending.
            OrderOfSort = SortOrder.Descending;
            ObjectCompare = new System.Collections.CaseInsensitiveComparer();
            _sortColumnFix = _isColumFixed;
        }

        /// <summary>
        /// Ermöglicht einen Vergleich Objekt x mit Objekt y und gibt einen Vergleichswert zurück dabei werden auch Zahlen unterstützt anhand der der Sortingrichtung.
        /// </summary>
        /// <param name="x">Bottom Vergleichsobjekt.</param>
        /// <param name="y">Top Vergleichsobjekt.</param>
        public int Compare(object x, object y)
        {
            int compareResult;  
            
            ListViewItem listviewX, listviewY;

            // X und Y Objekte werden als Itemobjekte gecastet.
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Prüfe ob die Objekte als Ganzzahl interpietiert werden können.
            try
            {
                // Erstelle einen Vergleichsinstanz.
                compareResult = ObjectCompare.Compare(Convert.ToInt32(listviewX.SubItems[ColumnToSort].Text), Convert.ToInt32(listviewY.SubItems[ColumnToSort].Text));
            }
            catch
            {
                // Erstelle einen normalen Vergleichsinstanz.
                compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);                
            }


            // Suche Sortierung.
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Aufsteigend.
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Absteigend.
                return (-compareResult);
            }
            else
            {
                // Keine Sortierung.
                return 0;
            }
       }
        public void sortListView(ListView _lv, int _column)
        {

            // Ermittle die Spalte die anzuordnen ist.
            if (_column == SortColumn)
            {
                // Kehre die Sortierungsache um.
                if (Order == SortOrder.Ascending)
                {
                    Order = SortOrder.Descending;
                }
                else
                {
                    Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Sortieren Sie das neue Protokoll in aufsteigender Reihenfolge.
                SortColumn = _column;
                Order = SortOrder.Ascending;
            }

            // Führen Sie den Sortiervorgang durch.
            _lv.Sort();
        }
    }
}
