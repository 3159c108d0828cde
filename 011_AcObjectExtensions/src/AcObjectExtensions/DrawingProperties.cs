/*
 * Reads, adds, overwrites and deletes a drawing's custom summary properties. The readers copy the
 * database's custom-property enumerator into a name-to-value dictionary. The overload with an out
 * parameter also maps each upper-cased name to its stored spelling, which the setter and the
 * deleter use to match keys regardless of case. Before a write, the key is passed through
 * RemoveZeichenFromKey. The write then copies the current summary info into a
 * DatabaseSummaryInfoBuilder, edits its custom property table and assigns the rebuilt summary info
 * back to the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.DatabaseServices;


namespace AcObjectExtensions
{
    internal static class DrawingProperties
    {

        /// <summary>
        /// Copies every custom property into a new dictionary, turning key and value into strings
        /// with ToString. Add throws if two keys give the same string.
        /// </summary>
        internal static Dictionary<string, string> dtGetCostumProperties(this Database _db)
        {
            Dictionary<string, string> _Properties = new Dictionary<string, string>();

            System.Collections.IDictionaryEnumerator _Enumerator = _db.SummaryInfo.CustomProperties;
            while (_Enumerator.MoveNext())
            {
                _Properties.Add(_Enumerator.Key.ToString(), _Enumerator.Value.ToString());
            }

            return _Properties;


        }

        /// <summary>
        /// Works like the overload above and also fills _NamenZuordnung from upper-cased name to
        /// stored name, for example "Author" gives the entry "AUTHOR" -&gt; "Author". Two stored
        /// names that differ only by case make the second Add throw.
        /// </summary>
        internal static Dictionary<string, string> dtGetCostumProperties(this Database _db, out Dictionary<string, string> _NamenZuordnung)
        {
            _NamenZuordnung = new Dictionary<string, string>();

            Dictionary<string, string> _Properties = new Dictionary<string, string>();

            System.Collections.IDictionaryEnumerator _Enumerator = _db.SummaryInfo.CustomProperties;
            while (_Enumerator.MoveNext())
            {
                _NamenZuordnung.Add(_Enumerator.Key.ToString().ToUpper(), _Enumerator.Key.ToString());
                _Properties.Add(_Enumerator.Key.ToString(), _Enumerator.Value.ToString());
            }

            return _Properties;
        }

        /// <summary>
        /// Replaces each of thirteen characters with an underscore, for example "a/b:c=d" becomes
        /// "a_b_c_d". An underscore is not one of the thirteen, so one pass clears them all and the
        /// next while check ends the loop.
        /// </summary>
        internal static string RemoveZeichenFromKey(string _Key)
        {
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
                _Key.Contains("`"))
            {
                _Key = _Key.Replace(@"\", "_");
                _Key = _Key.Replace(@"<", "_");
                _Key = _Key.Replace(@">", "_");
                _Key = _Key.Replace(@"/", "_");
                _Key = _Key.Replace(@"?", "_");
                _Key = _Key.Replace(@"""", "_");
                _Key = _Key.Replace(@":", "_");
                _Key = _Key.Replace(@";", "_");
                _Key = _Key.Replace(@"*", "_");
                _Key = _Key.Replace(@"|", "_");
                _Key = _Key.Replace(@",", "_");
                _Key = _Key.Replace(@"=", "_");
                _Key = _Key.Replace(@"`", "_");


            }
            return _Key;
        }

        /// <summary>
        /// The sanitized key is matched against the stored names ignoring case. If there is no
        /// match, the property is added under the sanitized key. If there is a match, the value is
        /// replaced only when _Overwrite is true, and the stored spelling is kept. Example: stored
        /// "Author" and key "AUTHOR" with _Overwrite true rewrites the entry named "Author".
        /// </summary>
        internal static void dtSetCostumProperties(this Database _db, string _Key, string _Value, bool _Overwrite)
        {
            _Key = RemoveZeichenFromKey(_Key);

            Dictionary<string, string> _Namen;
            Dictionary<string, string> _Properties = dtGetCostumProperties(_db, out _Namen);

            // Both maps come from the same enumeration, so the second test holds whenever the
            // first one does.
            if (!_Namen.ContainsKey(_Key.ToUpper()) ||  !_Properties.ContainsKey(_Namen[_Key.ToUpper()]))
            {
                DatabaseSummaryInfoBuilder _InfoBuilder = new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                _InfoBuilder.CustomPropertyTable.Add(_Key, _Value);
                try
                {
                    // An exception from this assignment is caught and ignored here. The overwrite
                    // branch below has no catch, so its exceptions reach the caller.
                    _db.SummaryInfo = _InfoBuilder.ToDatabaseSummaryInfo();
                }
                catch 
                {

                }
            }
            else if (_Overwrite)
            {
                DatabaseSummaryInfoBuilder _InfoBuilder = new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                // Remove and then Add under the stored name, so the name keeps its original case
                // and only the value changes.
                _InfoBuilder.CustomPropertyTable.Remove(_Namen[_Key.ToUpper()]);
                _InfoBuilder.CustomPropertyTable.Add(_Namen[_Key.ToUpper()], _Value);
                _db.SummaryInfo = _InfoBuilder.ToDatabaseSummaryInfo();
            }
        }

        /// <summary>
        /// Removes the property whose stored name matches the sanitized key ignoring case. If no
        /// name matches, the database is left unchanged.
        /// </summary>
        internal static void dtDeleteCostumProperties(this Database _db, string _Key)
        {
            _Key = RemoveZeichenFromKey(_Key);
            Dictionary<string, string> _Namen;
            Dictionary<string, string> _Properties = dtGetCostumProperties(_db, out _Namen);
            if (_Namen.ContainsKey(_Key.ToUpper()) && _Properties.ContainsKey(_Namen[_Key.ToUpper()]))
            {
                DatabaseSummaryInfoBuilder _InfoBuilder = new DatabaseSummaryInfoBuilder(_db.SummaryInfo);
                _InfoBuilder.CustomPropertyTable.Remove(_Namen[_Key.ToUpper()]);
                _db.SummaryInfo = _InfoBuilder.ToDatabaseSummaryInfo();
            }
        }

    }
}
