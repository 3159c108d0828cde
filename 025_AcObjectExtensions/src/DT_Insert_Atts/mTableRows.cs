/*
 * A list of table rows that also carries option flags and the column indexes used when filling a
 * table; OrderByName sorts the rows in place.
 */
using System;
using System.Collections.Generic;

namespace DT_Insert_Atts
{
    internal class mTableRows : List<mTableRow>
    {
        public bool AsStückliste;
        public bool IncludeNested;
        public bool DifferenceAttribValues;
        public bool SplitDynamics;

        public int ColumnName;
        public int ColumnNameDynamic;
        public int ColumnSymbol;
        public int ColumnDescription;
        public int ColumnAnzahl;

        public void OrderByName()
        {
            // List.Sort is not stable, so rows with equal OrderName can change their relative
            // order.
            this.Sort((p1, p2) => p1.OrderName.CompareTo(p2.OrderName));
        }
    }
}
