/*
 * Small ObjectId helpers: an exact runtime-type test through a transaction, the handle as a
 * string, and copying a List into an ObjectIdCollection in list order.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;

namespace AcObjectExtensions
{
    //------------------------------------------------------------------------------
    // Erweiterungsmethoden für die Klasse 'ObjectId'
    //------------------------------------------------------------------------------
    public static class _ObjectId
    {
        public static bool dtIsTypeOf(this ObjectId _oid, Transaction _tr, Type _CheckType)
        {
            bool _R = false;

            Autodesk.AutoCAD.DatabaseServices.DBObject _DBO = _tr.GetObject(_oid, OpenMode.ForRead);

            // Exact type equality, so subclasses fail: testing a Line's id against typeof(Curve)
            // gives false.
            _R = _DBO.GetType() == _CheckType;

            return _R;
        }

        public static string dtToHandleString(this ObjectId _oid)
        {
            string _hs = "";

            _hs = _oid.Handle.ToString();

            return _hs;
        }

        public static ObjectIdCollection dtToObjectIdCollection(this List<ObjectId> _oids)
        {
            ObjectIdCollection _oidCol = new ObjectIdCollection();
            foreach (ObjectId _oid in _oids)
            {
                _oidCol.Add(_oid);
            }
            return _oidCol;
        }
    }
}
