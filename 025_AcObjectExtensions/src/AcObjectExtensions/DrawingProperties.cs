/*
 * Reads, adds, overwrites and deletes the custom properties stored in a drawing database's summary
 * info. One read overload also returns a map from each upper-cased name to the name as stored. The
 * setter and deleter use that map to find an existing property regardless of letter case, after
 * replacing a fixed set of punctuation characters in the key with underscores. Writes go through a
 * builder seeded from the current summary info, and the rebuilt info is assigned back to the
 * database.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    internal static class DrawingProperties
    {
        /// <summary>
        ///     <para>Liefert die am Drawing gespeicherten Custom - Properties als Dictionary</para>
        /// </summary>
        internal static Dictionary<string, string> dtGetCostumProperties(this Database _db)
        {
            Dictionary<string, string> PropertyList = new Dictionary<string, string>();

            // The custom property table is enumerated entry by entry and keys and values are
            // turned into strings; an empty table yields an empty dictionary.
            IDictionaryEnumerator iD = _db.SummaryInfo.CustomProperties;
            while (iD.MoveNext())
            {
                PropertyList.Add(iD.Key.ToString(), iD.Value.ToString());
            }
            return PropertyList;
        }

        /// <summary>
        /// Hilfsfunktion
        /// </summary>
        internal static Dictionary<string, string> dtGetCostumProperties(this Database _db, out Dictionary<string, string> _NamenZuordnung)
        {
            _NamenZuordnung = new Dictionary<string, string>();
            Dictionary<string, string> PropertyList = new Dictionary<string, string>();

            IDictionaryEnumerator iD = _db.SummaryInfo.CustomProperties;
            while (iD.MoveNext())
            {
                // Maps the upper-cased name to the name as stored, for example "PROJEKT" to
                // "Projekt", so callers can look a property up ignoring case.
                _NamenZuordnung.Add(iD.Key.ToString().ToUpper(), iD.Key.ToString());
                PropertyList.Add(iD.Key.ToString(), iD.Value.ToString());
            }
            return PropertyList;
        }

        internal static string RemoveZeichenFromKey(string _Key)
        {
            // Each Replace swaps every occurrence of its character, so one pass clears all listed
            // characters and the condition then ends the loop; for example "A/B:C" becomes
            // "A_B_C".
            while (_Key.Contains(@"\") || _Key.Contains("<") || _Key.Contains(">") || _Key.Contains("/") ||
                   _Key.Contains("?") || _Key.Contains("\"") || _Key.Contains(":") || _Key.Contains(";") ||
                   _Key.Contains("*") || _Key.Contains("|") || _Key.Contains(",") || _Key.Contains("=") ||
                   _Key.Contains("`"))
            {
                _Key = _Key.Replace(@"\", "_");
                _Key = _Key.Replace("<", "_");
                _Key = _Key.Replace(">", "_");
                _Key = _Key.Replace("/", "_");
                _Key = _Key.Replace("?", "_");
                _Key = _Key.Replace("\"", "_");
                _Key = _Key.Replace(":", "_");
                _Key = _Key.Replace(";", "_");
                _Key = _Key.Replace("*", "_");
                _Key = _Key.Replace("|", "_");
                _Key = _Key.Replace(",", "_");
                _Key = _Key.Replace("=", "_");
                _Key = _Key.Replace("`", "_");
            }

            return _Key;
        }

        internal static void dtSetCostumProperties(this Database _db, string _Key, string _Value, bool _Overwrite)
        {
            _Key = RemoveZeichenFromKey(_Key);

            Dictionary<string, string> SchatzListe;
            Dictionary<string, string> CostumPropertyList = _db.dtGetCostumProperties(out SchatzListe);

            // The key counts as present only when its upper-cased form is in the name map and the
            // stored name it maps to is in the property list; otherwise a new entry is added under
            // the sanitized key as given.
            if (!SchatzListe.ContainsKey(_Key.ToUpper()) || !CostumPropertyList.ContainsKey(SchatzListe[_Key.ToUpper()]))
            {
                // Wenn dieser Key noch nicht enthalten ist, wird ein neuer Eintrag zur Datenbank hinzugefügt.
                DatabaseSummaryInfoBuilder NameAndComments =
                    new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                NameAndComments.CustomPropertyTable.Add(_Key, _Value);
                try
                {
                    // If building or assigning the new summary info throws, the exception is
                    // swallowed and the database keeps its previous properties.
                    _db.SummaryInfo = NameAndComments.ToDatabaseSummaryInfo();
                }
                catch
                {
                }
            }
            else
            {
                if (_Overwrite)
                {
                    // Wenn der Key schon enthalten ist, wird der Eintrag überschrieben.
                    DatabaseSummaryInfoBuilder NameAndComments =
                        new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                    // Removing and re-adding under the stored spelling replaces the value but
                    // keeps the existing letter case, e.g. key "projekt" updates "Projekt"; with
                    // overwriting off an existing property is left untouched.
                    NameAndComments.CustomPropertyTable.Remove(SchatzListe[_Key.ToUpper()]);
                    NameAndComments.CustomPropertyTable.Add(SchatzListe[_Key.ToUpper()], _Value);
                    _db.SummaryInfo = NameAndComments.ToDatabaseSummaryInfo();
                }
            }
            return;
        }

        internal static void dtDeleteCostumProperties(this Database _db, string _Key)
        {
            _Key = RemoveZeichenFromKey(_Key);

            Dictionary<string, string> SchatzListe;
            Dictionary<string, string> CostumPropertyList = _db.dtGetCostumProperties(out SchatzListe);
            // Uses the same case-insensitive lookup as the setter; a key that is not present
            // leaves the database unchanged.
            if (SchatzListe.ContainsKey(_Key.ToUpper()) && CostumPropertyList.ContainsKey(SchatzListe[_Key.ToUpper()]))
            {
                // Wenn der Key schon enthalten ist, wird der Schlüssel gelöscht.
                DatabaseSummaryInfoBuilder NameAndComments =
                    new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                NameAndComments.CustomPropertyTable.Remove(SchatzListe[_Key.ToUpper()]);
                _db.SummaryInfo = NameAndComments.ToDatabaseSummaryInfo();
            }
        }
    }
}
