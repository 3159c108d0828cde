using System;
using System.Collections.Generic;

namespace csExtensions
{
    static class _Dictionary
    {
        /// <summary>
        /// Generate dictionary with upper-case labels
        /// </summary>
        /// <param name="_InputDictionary"></param>
        /// <returns></returns>
        internal static
        Dictionary<string, object> dtKeyToUpper(this Dictionary<string, object> _InputDictionary)
        {
            // Keys that differ only in case collide after ToUpper, and Add then throws
            // ArgumentException.
            Dictionary<string, object> _OutputDictionary = new Dictionary<string, object>();
            foreach (var pair in _InputDictionary)
            {
                _OutputDictionary.Add(pair.Key.ToUpper(), pair.Value);
            }

            return _OutputDictionary;
        }
        /// <summary>
        /// Converts a List<String> to Dictionary<String, String>
        /// </summary>
        /// <param name="_Keys">List object to be converted</param>
        /// <returns></returns>
        internal static
        Dictionary<string, string> dtToDictionary(this List<string> _Keys)
        {
            Dictionary<string, string> _Values = new Dictionary<string, string>();

            // Every key gets an empty value. A duplicate key in the list throws.
            foreach (string _key in _Keys)
            {
                _Values.Add(_key, "");
            }

            return _Values;
        }
        /// <summary>
        /// Converts two List<String> to Dictionary<String, String>
        /// </summary>
        /// <param name="_Keys">List object containing the keys to write to the Dictionary entry once</param>
        /// <param name="_Values">List object containing the values of the Dictionary entry</param>
        /// <returns></returns>
        internal static
        Dictionary<string, string> dtToDictionary(this List<string> _Keys, List<string> _Values)
        {
            Dictionary<string, string> _KeyValues = new Dictionary<string, string>();

            // Extra values beyond the key count are ignored. Missing values become "", e.g. keys
            // [A,B,C] with values [1] give A=1, B="", C="".
            for (int i = 0; i < _Keys.Count; i++)
            {
                string _Value = _Values.Count > i ? _Values[i] : "";
                _KeyValues.Add(_Keys[i],_Value);
            }

            return _KeyValues;
        }
    }
}
