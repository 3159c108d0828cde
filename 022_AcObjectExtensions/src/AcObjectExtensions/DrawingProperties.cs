/*
 * Reads, adds, overwrites and deletes the custom properties kept in a drawing's summary info.
 * Reading walks the CustomProperties enumerator into a key-to-value string dictionary, and the
 * overload with an out parameter also builds a map from each upper-case key to its stored
 * spelling. Setting and deleting first replace disallowed characters in the key, then look it up
 * case-insensitively through that map. Changes are made on a DatabaseSummaryInfoBuilder copied
 * from the current summary info and take effect only when the rebuilt info is assigned back to the
 * database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

//in erw9 behandelt

namespace AcObjectExtensions
{
    public static class DrawingProperties
    {
        #region Eigenschaften

        /// <summary>
        /// Costum properties of DWG polemized to keys and values
        /// </summary>
        /// <param name="_db"></param>
        /// <returns></returns>
        public static Dictionary<string, string> dtGetCostumProperties(this Database _db)
        {
            Dictionary<string, string> rdict = new Dictionary<string, string>();

            IDictionaryEnumerator enumerator = _db.SummaryInfo.CustomProperties;

            while (enumerator.MoveNext())
            {
                // Both key and value are turned into strings with ToString, so the result holds
                // text only.
                rdict.Add(enumerator.Key.ToString(), enumerator.Value.ToString());
            }
            return rdict;
        }
        /// <summary>
        /// Kostum properties inclusive a search function for Uppercase
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_NamenZuordnung"></param>
        /// <returns></returns>
        public static Dictionary<string, string> dtGetCostumProperties(this Database _db, out Dictionary<string, string> _NamenZuordnung)
        {
            _NamenZuordnung = new Dictionary<string, string>();
            Dictionary<string, string> rdict = new Dictionary<string, string>();

            IDictionaryEnumerator enumerator = _db.SummaryInfo.CustomProperties;
            while (enumerator.MoveNext())
            {
                // Maps the upper-case form back to the exact spelling stored in the drawing; for
                // example, "TITLE" maps to "Title".
                _NamenZuordnung.Add(enumerator.Key.ToString().ToUpper(), enumerator.Key.ToString());
                rdict.Add(enumerator.Key.ToString(), enumerator.Value.ToString());
            }
            return rdict;
        }
        /// <summary>
        /// Alle Zeichen, die im Kostum-Key nicht zugelassen sind, werden durch '_' ersetzt
        /// </summary>
        /// <param name="_Key"></param>
        /// <returns></returns>
        public static string RemoveZeichenFromKey(string _Key)
        {
            //unzulässige Zeichen ersetzen
            while (_Key.Contains("\\") ||
                _Key.Contains("<") ||
                _Key.Contains(">") ||
                _Key.Contains("/") ||
                _Key.Contains("?") ||
                _Key.Contains("\"") ||
                _Key.Contains(":") ||
                _Key.Contains(";") ||
                _Key.Contains("*") ||
                _Key.Contains("|") ||
                _Key.Contains(",") ||
                _Key.Contains("=") ||
                _Key.Contains("`")
                )
            {
                // Replace swaps every occurrence at once and '_' is not one of the checked
                // characters, so the loop body runs at most once; for example, "a/b:c" becomes
                // "a_b_c".
                _Key = _Key.Replace("\\", "_");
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
        /// <summary>
        /// sets a costum property of DWG or overwrites it
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Key"></param>
        /// <param name="_Value"></param>
        /// <param name="_Overwrite"></param>
        public static void dtSetCostumProperties(this Database _db, string _Key, string _Value, bool _Overwrite)
        {
            // The key is cleaned before the lookup, so the lookup and any later add use the same
            // text that gets stored.
            _Key = RemoveZeichenFromKey(_Key);

            Dictionary<string, string> _NamenZuordnung = new Dictionary<string, string>();
            Dictionary<string, string> EigeneEigenschaften = dtGetCostumProperties(_db, out _NamenZuordnung);

            // The key counts as present only if its upper-case form is in the map and the mapped
            // spelling is also a key of the value dictionary; a caller's "title" therefore matches
            // a stored "Title".
            if (!_NamenZuordnung.ContainsKey(_Key.ToUpper()) || !EigeneEigenschaften.ContainsKey(_NamenZuordnung[_Key.ToUpper()]))
            { //Key nicht vorhanden
                DatabaseSummaryInfoBuilder infoBuilder = new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                infoBuilder.CustomPropertyTable.Add(_Key, _Value);
                // An exception while assigning the new summary info is caught and ignored, so the
                // property is then simply not added.
                try { _db.SummaryInfo = infoBuilder.ToDatabaseSummaryInfo(); }
                catch { }
            }
            else
            {
                // If the key already exists and _Overwrite is false, the drawing is left
                // unchanged.
                if (_Overwrite)
                {
                    DatabaseSummaryInfoBuilder infoBuilder = new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                    // Removing and re-adding under the stored spelling means an overwrite keeps
                    // the existing key's case, not the caller's.
                    infoBuilder.CustomPropertyTable.Remove(_NamenZuordnung[_Key.ToUpper()]);
                    infoBuilder.CustomPropertyTable.Add(_NamenZuordnung[_Key.ToUpper()], _Value);
                    _db.SummaryInfo = infoBuilder.ToDatabaseSummaryInfo();
                }
            }
        }
        /// <summary>
        /// deletes a costum property of DWG
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="_Key"></param>
        public static void dtDeleteCostumProperties(this Database _db, string _Key)
        {
            _Key = RemoveZeichenFromKey(_Key);

            Dictionary<string, string> _NamenZuordnung = new Dictionary<string, string>();
            Dictionary<string, string> EigeneEigenschaften = dtGetCostumProperties(_db, out _NamenZuordnung);

            // Uses the same case-insensitive test as dtSetCostumProperties; a key that is not
            // found leaves the drawing unchanged.
            if (_NamenZuordnung.ContainsKey(_Key.ToUpper()) && EigeneEigenschaften.ContainsKey(_NamenZuordnung[_Key.ToUpper()]))
            {
                DatabaseSummaryInfoBuilder infoBuilder = new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                // Removal goes through the stored spelling found via the map, so "title" deletes a
                // property named "Title".
                infoBuilder.CustomPropertyTable.Remove(_NamenZuordnung[_Key.ToUpper()]);
                _db.SummaryInfo = infoBuilder.ToDatabaseSummaryInfo();
            }
        }
        #endregion
    }
}
