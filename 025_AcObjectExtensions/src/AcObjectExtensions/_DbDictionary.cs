using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    /// <summary>
    ///     <para>Erweiterung eines <see cref="Autodesk.AutoCAD.DatabaseServices.DBDictionary">DBDictionary</see>-Objekts.</para>
    /// </summary>
    internal static class _DbDictionary
    {
        /// <summary>
        /// Kopiert die Eintragungen eines Dictionaries in ein anderes
        /// </summary>
        /// <param name="_dbdict">Kopiervorlage</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_ToDictionary">Ziel - Dictionary</param>
        internal static void dtCopyTo(this DBDictionary _dbdict, Transaction _tr, DBDictionary _ToDictionary)
        {
            // Each entry of the source is cloned under the same key into the target; keys already
            // present in the target are replaced by SetAt.
            foreach (DBDictionaryEntry DictEntry in _dbdict)
            {
                string DictKey = DictEntry.Key;
                ObjectId LayoutID = DictEntry.Value;
                DBObject Dbo = _tr.GetObject(LayoutID, OpenMode.ForRead);
                // Only the exact type DBDictionary is treated as a sub-dictionary; derived
                // dictionary types take the plain clone path below.
                if (Dbo.GetType() == typeof(DBDictionary))
                {
                    DBDictionary dictclone = (DBDictionary)Dbo.Clone();
                    // The cloned sub-dictionary is added to the target before recursing, so its
                    // children are set on an object that already has an owner.
                    _ToDictionary.SetAt(DictKey, dictclone);
                    _tr.AddNewlyCreatedDBObject(dictclone, true);
                    // Recursion fills the clone with copies of the source sub-dictionary's
                    // entries; the value it returns is discarded.
                    dtClone((DBDictionary)Dbo, _tr, dictclone);
                }
                else
                {
                    DBObject dboNew = (DBObject)Dbo.Clone();
                    _ToDictionary.SetAt(DictKey, dboNew);
                    // Non-dictionary clones are registered with the transaction so they are
                    // committed with it.
                    _tr.AddNewlyCreatedDBObject(dboNew, true);
                }
                // Dbo was obtained from the transaction, which handles closing it.
            }
        }

        /// <summary>
        /// Kopiert Cloned ein Dictionary mit allen Unterkategorien
        /// </summary>
        internal static DBDictionary dtClone(this DBDictionary _dbdict, Transaction _tr, DBDictionary _OwnerDictionary)
        {
            // The entries below are written into _OwnerDictionary, which is returned.
            DBDictionary dictclone = _OwnerDictionary;
            foreach (DBDictionaryEntry DictEntry in _dbdict)
            {
                string DictKey = DictEntry.Key;
                ObjectId LayoutID = DictEntry.Value;
                DBObject Dbo = _tr.GetObject(LayoutID, OpenMode.ForRead);
                // Same exact-type test as dtCopyTo: nested DBDictionary entries recurse,
                // everything else is cloned flat.
                if (Dbo.GetType() == typeof(DBDictionary))
                {
                    // Unter DB-Dictionaries Wiederhohlt diese Funktion antreffen
                    DBDictionary newkey = (DBDictionary)Dbo.Clone();
                    _OwnerDictionary.SetAt(DictKey, newkey);
                    _tr.AddNewlyCreatedDBObject(newkey, true);
                    dtClone((DBDictionary)Dbo, _tr, newkey);
                }
                else
                {
                    DBObject dboNew = (DBObject)Dbo.Clone();
                    _OwnerDictionary.SetAt(DictKey, dboNew);
                    _tr.AddNewlyCreatedDBObject(dboNew, true);
                }
            }
            return dictclone;
        }

        /// <summary>
        /// Falls noch keine Unterliste mit dem angegeben Namen vorliegt, wird diese angelegt (DBDictionary)
        /// </summary>
        /// <param name="_db">Betroffene Datenbank</param>
        /// <param name="_tr">Transaction-Objekt der Datenbank</param>
        /// <param name="_DictKey">Schlüssel der Unterliste, falls nicht vorhanden, wird diese angelegt</param>
        /// <returns>ObjectId eines DBDictionary</returns>
        internal static ObjectId dtGetOrCreateDictionary(this Database _db, Transaction _tr, string _DictKey)
        {
            ObjectId DictId = ObjectId.Null;
            try
            {
                // Opened for read first so that an existing key costs no write lock; the upgrade
                // happens only when an entry must be added.
                using (DBDictionary NamedObjectsDictionary = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead))
                {
                    if (NamedObjectsDictionary.Contains(_DictKey))
                    {
                        DictId = NamedObjectsDictionary.GetAt(_DictKey);
                    }
                    else
                    {
                        // UpgradeOpen is required before SetAt, which modifies the named objects
                        // dictionary.
                        NamedObjectsDictionary.UpgradeOpen();
                        DBDictionary NewDictionary = new DBDictionary();
                        NamedObjectsDictionary.SetAt(_DictKey, NewDictionary);
                        // Without registering the new dictionary with the transaction it would not
                        // be committed together with the named objects dictionary entry.
                        _tr.AddNewlyCreatedDBObject(NewDictionary, true);
                        DictId = NewDictionary.ObjectId;
                    }
                }
            }
            catch
            {
            }
            // Any exception is swallowed, so callers receive ObjectId.Null on failure and must
            // check for it.
            return DictId;
        }

        /// <summary>
        ///     <para>
        ///         Gibt die Strings der Dictionaryeinträge dieses Objektes zurück
        ///     </para>
        /// </summary>
        /// <param name="_dbd">Diese DBDictionary</param>
        internal static List<string> dtGetKeys(this DBDictionary _dbd)
        {
            List<string> DictKeys = new List<string>();
            foreach (DBDictionaryEntry DBKey in _dbd)
            {
                DictKeys.Add(DBKey.Key);
            }
            return DictKeys;
        }

        /// <summary>
        ///     <para>
        ///         Löscht alls DBDictionaryEntries aus diesem Dictionary
        ///     </para>
        /// </summary>
        /// <param name="_dbd">DBDictionary</param>
        internal static void dtRemoveAll(this DBDictionary _dbd)
        {
            // Keys are collected into a separate list first, because removing entries while
            // enumerating the dictionary itself would invalidate the enumeration.
            foreach (string DictKey in _dbd.dtGetKeys())
            {
                _dbd.Remove(DictKey);
            }
        }
    }
}
