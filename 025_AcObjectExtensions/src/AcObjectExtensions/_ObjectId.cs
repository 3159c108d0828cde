/*
 * Small ObjectId helpers: an exact type test through a transaction, the handle as text, and
 * conversion of a list of ids to an ObjectIdCollection.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    internal static class _ObjectId
    {
        /// <summary>
        /// Compares the runtime type exactly, so a Line tested against Curve gives false; the
        /// object is opened for read in the caller's transaction.
        /// </summary>
        internal static bool dtIsTypeOf(this ObjectId _oid, Transaction _tr, Type _CheckType)
        {
            bool nCheck = false;
            DBObject ent = _tr.GetObject(_oid, OpenMode.ForRead);
            nCheck = ent.GetType() == _CheckType;
            return nCheck;
        }
        internal static string dtToHandleString(this ObjectId _oid)
        {
            string oString = "";
            oString = _oid.Handle.ToString();
            return oString;
        }

        /// <summary>
        /// Copies ids in list order, duplicates included.
        /// </summary>
        internal static ObjectIdCollection dtToObjectIdCollection(this List<ObjectId> _oids )
        {
            ObjectIdCollection nIds = new ObjectIdCollection();
            foreach (ObjectId _oid in _oids) nIds.Add(_oid);
            return nIds;
        }
    }
}
