/*
 * Small ObjectId helpers: an exact runtime type check through an open transaction, the handle as
 * text, and copying a List into an ObjectIdCollection.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace AcObjectExtensions
{
    static class _ObjectId
    {
        internal static bool dtIsTypeOf(this ObjectId _oid, Transaction _tr, Type _CheckType)
        {
            bool _reValue = false;
            DBObject _o = _tr.GetObject(_oid, OpenMode.ForRead);
            // Compares exact types, so an object whose type derives from _CheckType yields false;
            // the object is opened for read in the caller's transaction.
            _reValue = _o.GetType() == _CheckType;
            return _reValue;
        }

        internal static string dtToHandleString(this ObjectId _oid)
        {
            string _reValue = "";
            _reValue = _oid.Handle.ToString();
            return _reValue;
        }

        internal static ObjectIdCollection dtToObjectIdCollection(this List<ObjectId> _oids)
        {
            ObjectIdCollection _reValue = new ObjectIdCollection();

            foreach (ObjectId _oid in _oids)
            {
                _reValue.Add(_oid);
            }
            return _reValue;
        }
    }
}
