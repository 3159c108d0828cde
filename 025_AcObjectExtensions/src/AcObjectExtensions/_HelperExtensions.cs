/*
 * Small copying helpers: a name-to-id dictionary with its keys upper-cased, and an
 * ObjectIdCollection turned into a List in enumeration order.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;

namespace AcObjectExtensions
{
    internal static class _HelperExtensions
    {
        internal static Dictionary<string, ObjectId> dtKeyToUpper(this Dictionary<string, ObjectId> _InputDictionary)
        {
            Dictionary<string, ObjectId> _ReturnValue = new Dictionary<string, ObjectId>();
            foreach(KeyValuePair<string, ObjectId> KVP in _InputDictionary)
            {
                // ToUpper follows the current culture, and keys differing only in case collide,
                // making Add throw an ArgumentException.
                _ReturnValue.Add(KVP.Key.ToUpper(), KVP.Value);
            }
            return _ReturnValue;
        }

        internal static List<ObjectId> dtToList(this ObjectIdCollection _oids)
        {
            List<ObjectId> _result = new List<ObjectId>();
            foreach(ObjectId _curObjectId in _oids)
            {
                _result.Add(_curObjectId);
            }
            return _result;
        }
    }
}
