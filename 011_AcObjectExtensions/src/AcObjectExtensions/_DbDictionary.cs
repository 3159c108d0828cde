/*
 * Copies, creates, lists and empties DBDictionary entries inside a transaction supplied by the
 * caller. The copy methods open each entry's object for read, clone it, store the clone under the
 * same key in the target dictionary and register it with the transaction. An entry whose type is
 * exactly DBDictionary is cloned and then filled by a recursive dtClone call, so nested levels are
 * copied to any depth. dtGetOrCreateDictionary looks up or adds a keyed dictionary in the
 * database's named objects dictionary. dtRemoveAll takes a key snapshot from dtGetKeys before it
 * removes anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;



using Teigha.DatabaseServices;

using Teigha.Geometry;
using Teigha.Runtime;


namespace AcObjectExtensions
{
    internal static class _DbDictionary
    {


        /// <summary>
        /// Runs the same loop as dtClone but returns nothing. Top-level clones land in
        /// _ToDictionary, and nested levels are filled through dtClone.
        /// </summary>
        internal static void dtCopyTo(this DBDictionary _dbdict, Transaction _tr, DBDictionary _ToDictionary)
        {
            foreach (DBDictionaryEntry newde in _dbdict)
            {
                string _Key = newde.Key;
                ObjectId _IdValue = newde.Value;

                DBObject _o = _tr.GetObject(_IdValue, OpenMode.ForRead);
                // This is an exact runtime type test, so an object of a type derived from
                // DBDictionary is cloned as a single object and is not walked.
                if (_o.GetType() == typeof(DBDictionary))
                {
                    DBDictionary _cloneDict = (DBDictionary)_o.Clone();
                    _ToDictionary.SetAt(_Key, _cloneDict);
                    // SetAt places the clone in the database under _Key, and registering it ties
                    // it to _tr, so the clone is committed or discarded together with the
                    // transaction.
                    _tr.AddNewlyCreatedDBObject(_cloneDict, true);
                    // The recursion copies the source dictionary's own entries into the fresh
                    // clone, each with the same set-then-register steps.
                    dtClone((DBDictionary)_o, _tr, _cloneDict);
                }
                else
                {
                    DBObject _kv = (DBObject)_o.Clone();
                    _ToDictionary.SetAt(_Key, _kv);
                    _tr.AddNewlyCreatedDBObject(_kv, true);
                }
                _o.Close();
            }
        }

        /// <summary>
        /// Copies the entries of _dbdict into _OwnerDictionary and returns it.
        /// </summary>
        internal static DBDictionary dtClone(this DBDictionary _dbdict, Transaction _tr, DBDictionary _OwnerDictionary)
        {
            // retD and _OwnerDictionary are the same object, so the caller gets back the
            // dictionary it passed in, now holding the clones.
            DBDictionary retD = _OwnerDictionary;

            foreach (DBDictionaryEntry newde in _dbdict)
            {
                string _Key = newde.Key;
                ObjectId _IdValue = newde.Value;

                DBObject _o = _tr.GetObject(_IdValue, OpenMode.ForRead);

                if (_o.GetType() == typeof(DBDictionary))
                {
                    DBDictionary _cloneDict = (DBDictionary)_o.Clone();
                    _OwnerDictionary.SetAt(_Key, _cloneDict);
                    _tr.AddNewlyCreatedDBObject(_cloneDict, true);
                    dtClone((DBDictionary)_o, _tr, _cloneDict);
                }
                else
                {
                    DBObject _kv = (DBObject)_o.Clone();
                    _OwnerDictionary.SetAt(_Key, _kv);
                    _tr.AddNewlyCreatedDBObject(_kv, true);
                }
                _o.Close();
            }
            return retD;
        }

        /// <summary>
        /// Returns the id stored under _DictKey in the named objects dictionary, or first adds an
        /// empty DBDictionary there if the key is missing. Any exception is caught, and the id set
        /// so far is returned, which is ObjectId.Null if nothing was found or created.
        /// </summary>
        internal static ObjectId dtGetOrCreateDictionary(this Database _db, Transaction _tr, string _DictKey)
        {
            ObjectId retID = ObjectId.Null;

            try
            {
                using (var nod = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead))
                {

                    if (nod.Contains(_DictKey))
                    {
                        retID = nod.GetAt(_DictKey);
                    }
                    else
                    {
                        // UpgradeOpen switches the dictionary from read to write only on this
                        // path, because SetAt needs it open for write.
                        nod.UpgradeOpen();
                        DBDictionary _d = new DBDictionary();
                        nod.SetAt(_DictKey, _d);
                        _tr.AddNewlyCreatedDBObject(_d, true);
                        retID = _d.ObjectId;
                        _d.Close();
                    }
                    nod.Close();
                }
            }
            catch
            {

            }
            return retID;
        }

        /// <summary>
        /// Collects the keys in the order the dictionary enumerates them. An empty dictionary gives
        /// an empty list.
        /// </summary>
        internal static List<string> dtGetKeys(this DBDictionary _dbd)
        {
            List<string> _Keys = new List<string>();
            foreach (DBDictionaryEntry _item in _dbd)
            {
                _Keys.Add(_item.Key);
            }
            return _Keys;
        }

        /// <summary>
        /// The keys are gathered into a separate list first, so Remove runs while that list is
        /// enumerated and not the dictionary itself.
        /// </summary>
        internal static void dtRemoveAll(this DBDictionary _dbd)
        {
            foreach (string _item in dtGetKeys(_dbd))
            {
                _dbd.Remove(_item);
            }
        }



    }
}
