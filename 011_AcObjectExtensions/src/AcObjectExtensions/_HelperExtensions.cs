/*
 * Converts common collections: it copies a dictionary into a new one with upper-cased keys, and
 * copies an ObjectIdCollection into a List in enumeration order.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace AcObjectExtensions
{
    static class _HelperExtensions

    {
        internal static Dictionary<string, ObjectId> dtKeyToUpper(this  Dictionary<string, ObjectId> _InputDictionary)
        {
            Dictionary<string, ObjectId> _newDict = new Dictionary<string, ObjectId>();
            foreach (KeyValuePair<string, ObjectId> _kv in _InputDictionary)
            {
                // Dictionary.Add throws ArgumentException if two keys become equal once
                // upper-cased, such as "a" and "A".
                _newDict.Add(_kv.Key.ToUpper(), _kv.Value);

            }
            return _newDict;
        }

        internal static List<ObjectId> dtToList(this  ObjectIdCollection _oids)
        {
            List<ObjectId> _oidsList = new List<ObjectId>();
            foreach (ObjectId _oid in _oids)
            {
                _oidsList.Add(_oid);
            }
            return _oidsList;
        }
    }
}
