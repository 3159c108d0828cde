/*
 * Pairs a table row index with the ObjectId of a block table record; mTableSymbols is a plain list
 * of these pairs and adds nothing.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace DT_Insert_Atts
{
    internal struct mTableSymbol
    {
        public int Row;
        public ObjectId BlockTableRecordObjectId;

        public mTableSymbol(int _row, ObjectId _btid)
        {
            Row = _row;
            BlockTableRecordObjectId = _btid;
        }
    }

    internal class mTableSymbols : List<mTableSymbol>
    {

    }
}
