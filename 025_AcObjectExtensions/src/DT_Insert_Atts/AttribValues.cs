/*
 * Gathers attribute tags and their distinct values: each entry pairs a tag with a list of values,
 * and tags and values are matched ignoring case. AddAttribute goes through GetOrCreate, which
 * records the tag in TagList and returns the matching entry or appends a new empty one. A value is
 * then appended with count zero unless an equal value is already listed. TagList.Contains is
 * case-sensitive, so "Tag" and "TAG" both enter TagList while sharing one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DT_Insert_Atts
{
    internal class AttribValues : List<mAttributes>
    {
        public List<string> TagList;

        public void AddAttribute(string Tag)
        {
            GetOrCreate(Tag);
        }
        
        public void AddAttribute(string Tag, string Value)
        {
            if (TagList == null) { TagList = new List<string>(); }
            if (!TagList.Contains(Tag)) { TagList.Add(Tag); }

            bool found = false;

            var mAttributes = this.GetOrCreate(Tag);

            var mValues = mAttributes.AttributValue.Value;

            for (int i = 0; i < mValues.Count; i++)
            {
                // Upper-casing both sides makes "ab" and "AB" equal, so a second call with "AB"
                // adds nothing.
                if (mValues[i].ValueCount.Key.ToUpper() == Value.ToUpper())
                {
                    found = true;
                }
            }

            if (found == false)
            {
                // New values start at count zero; SetValue replaces it later.
                var vNewAttribut = new mAttributeValue(Value, 0);
                mValues.Add(vNewAttribut);
            }
        }

        public mAttributes GetOrCreate(string Tag)
        {
            if (TagList == null) { TagList = new List<string>(); }
            if (!TagList.Contains(Tag)) { TagList.Add(Tag); }

            bool found = false;
            mAttributes vresult = new mAttributes();

            // The loop does not stop at a match, so if several entries match, the last one is
            // returned.
            foreach (var mAttr in this)
            {
                if (mAttr.AttributValue.Key.ToUpper() == Tag.ToUpper())
                {
                    vresult = mAttr;
                    found = true;
                }
            }

            if (found == false)
            {
                // The key keeps the casing of the first call that created it.
                vresult.AttributValue = new KeyValuePair<string, List<mAttributeValue>>(Tag, new List<mAttributeValue>());

                this.Add(vresult);
            }

            return vresult;
        }
    }

    /// <summary>
    /// Holds one value text with its count; ValueList starts out holding that same text.
    /// </summary>
    internal class mAttributeValue
    {
        public List<string> ValueList;
        public KeyValuePair<string, int> ValueCount;

        public mAttributeValue(string _key, int _val)
        {
            if (ValueList == null) { ValueList = new List<string>(); }
            ValueList.Add(_key);

            ValueCount = new KeyValuePair<string, int>(_key, _val);
        }

        public void SetValue(int _NewValue)
        {
            // A KeyValuePair cannot be changed in place, so a new pair is built that keeps the old
            // key.
            ValueCount = new KeyValuePair<string, int>(ValueCount.Key, _NewValue);
        }
    }
}
