/*
 * Defines data holders for gathering block attribute tags with their distinct values, and for
 * describing table rows to update. AttribValues keeps one mAttributes entry per tag, matched
 * case-insensitively, plus a TagList of tag names. AddAttribute with a value first calls
 * GetOrCreate for the tag's entry, then appends the value only if no stored value matches it
 * case-insensitively. mTableRows carries column indexes and option flags alongside its rows and
 * can sort them by OrderName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Block Reference which contains all Attributes and Tags
    /// </summary>
    class mBr : mBlockReference
    {
        public bool Checked = false;
        public string SelectedItem = "";
    }

    /// <summary>
    /// Class to create list
    /// </summary>
    class AttribValues : List<mAttributes>
    {
        public List<string> TagList;

        /// <summary>
        /// Add tag if not present
        /// </summary>
        /// <param name="Tag">Tag</param>
        public void AddAttribute(string Tag)
        {
            // Only registers the tag; the returned entry is discarded, so a tag can exist with an
            // empty value list.
            GetOrCreate(Tag);
        }

        /// <summary>
        /// Add value to tag if not present
        /// </summary>
        /// <param name="Tag">Tag</param>
        /// <param name="Value">Value</param>
        public void AddAttribute(string Tag, string Value)
        {
            if (TagList == null) TagList = new List<string>();
            if (!TagList.Contains(Tag)) TagList.Add(Tag);
            bool check = false;
            // v is the very list held in the tag's entry, so adding to it updates this collection
            // in place.
            List<mAttributeValue> v = GetOrCreate(Tag).AttributValue.Value;
            for (int i = 0; i < v.Count; i++)
            {
                // Values compare through ToUpper, so with "Red" stored, adding "RED" leaves the
                // list unchanged.
                if (v[i].ValueCount.Key.ToUpper() == Value.ToUpper())
                { 
                    check = true; 
                }
            }
            if (!check)
            {
                // New values start with a count of 0; SetValue replaces that count.
                mAttributeValue av = new mAttributeValue(Value, 0);
                v.Add(av);
            }
        }

        /// <summary>
        /// Get entry of tag or create it
        /// </summary>
        /// <param name="Tag">Tag</param>
        public mAttributes GetOrCreate(string Tag)
        {
            if (TagList == null) TagList = new List<string>();
            if (!TagList.Contains(Tag)) TagList.Add(Tag);
            // receive starts as a new object and is added only when no tag matches, so each call
            // appends at most one entry.
            bool check = false; mAttributes receive = new mAttributes();
            foreach (mAttributes Attrib in this)
            {
                // If several entries matched, the loop would keep the last one, but entries
                // created here never repeat a tag ignoring case.
                if (Attrib.AttributValue.Key.ToUpper() == Tag.ToUpper())
                { 
                    receive = Attrib; check = true; 
                }
            }
            if (!check)
            {
                receive.AttributValue = new KeyValuePair<string, List<mAttributeValue>>(Tag, new List<mAttributeValue>());
                this.Add(receive);
            }
            return receive;
        }
    }

    /// <summary>
    /// Include sums
    /// </summary>
    class mAttributeValue
    {
        public List<string> ValueList;
        public KeyValuePair<string, int> ValueCount;
        public mAttributeValue(string _key, int _val)
        {
            // ValueList is always null at this point in the constructor, so every instance gets a
            // new list holding just _key.
            if (ValueList == null) ValueList = new List<string>();
            ValueList.Add(_key);
            ValueCount = new KeyValuePair<string, int>(_key, _val);
        }
        public void SetValue(int _NewValue)
        {
            // KeyValuePair is immutable, so changing the count builds a new pair with the same
            // key.
            ValueCount = new KeyValuePair<string, int>(ValueCount.Key, _NewValue);
        }
    }

    /// <summary>
    /// Symbols in the cell
    /// </summary>
    struct mTableSymbol
    {
        public int Row;
        public ObjectId BlockTableRecordObjectId;

        public mTableSymbol(int _row, ObjectId _btid)
        {
            Row = _row;
            BlockTableRecordObjectId = _btid;
        }
    }

    class mTableSymbols : List<mTableSymbol>
    { }

    /// <summary>
    /// List of rows to update
    /// </summary>
    class mTableRows : List<mTableRow>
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

        /// <summary>
        /// Sorting method
        /// </summary>
        public void OrderByName()
        {
            // Sorts in place by comparing OrderName; List.Sort is not stable, so rows with equal
            // names may swap order.
            this.Sort(delegate(mTableRow p1, mTableRow p2)
            { return p1.OrderName.CompareTo(p2.OrderName); });
        }
    }
}
