/*
 * Builds string-keyed dictionaries from a dictionary or from key and value lists.
 */
using System.Collections.Generic;

namespace csExtensions
{
  public static class _Dictionary
  {
    public static Dictionary<string, object> dtKeyToUpper(this Dictionary<string, object> _InputDictionary)
    {
      var _d = new Dictionary<string, object>();
      foreach (KeyValuePair<string, object> kp in _InputDictionary)
      {
        // Keys differing only in case, like "a" and "A", collide and Add throws.
        _d.Add(kp.Key.ToUpper(), kp.Value);
      }
      return _d;
    }

    public static Dictionary<string, string> dtToDictionary(this List<string> _Keys)
    {
      var _d = new Dictionary<string, string>();

      foreach (string _s in _Keys)
      {
        _d.Add(_s, "");
      }
      return _d;
    }

    public static Dictionary<string, string> dtToDictionary(this List<string> _Keys, List<string> _Values)
    {
      var _d = new Dictionary<string, string>();
      for (int _i = 0; _i < _Keys.Count; _i++)
      {
        // Missing values become "": keys a, b, c with values [1] give a=1, b="", c=""; extra
        // values are ignored.
        string _s = _Values.Count > _i ? _Values[_i] : "";
        _d.Add(_Keys[_i], _s);
      }
      return _d;
    }
  }
}
