/*
 * Highlights drawing items by ID through one shared marking object kept in _or. Each SetMarkierung
 * call first resets any current overrule and starts a new one only for a non-empty ID list, so
 * passing an empty list just clears the marking. The overload with a color map narrows that map to
 * the requested IDs and gives the rest the default entity color. ResetMarkierung resets and drops
 * the object.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using SYDEFEN.LinkedObjects;

namespace SYDEFEN.Palette
{
    class OverrulingFunktions : acMain.acMain
    {
        internal static cMarkierung _or;

        public static void SwitchMarkierung(string _ToMarkGeabID)
        {
            SetMarkierung(new List<string>() { _ToMarkGeabID });
        }

        public static void SetMarkierung(List<string> _ToMarkGeabIDs)
        {
            // The reset flag is true only when no new marking follows.
            if (_or != null) _or.ResetOverrule(_ToMarkGeabIDs.Count == 0);
            if (_ToMarkGeabIDs.Count > 0)
            {
                _or = cMarkierung.GetInstance;
                _or.StartOverruling(Constants.EntityHighlightColor, Constants.TextHighlightColor, _ToMarkGeabIDs, Constants.LineWidth, Constants.TextSize);
            }
        }
        public static void SetMarkierung(List<string> _ToMarkGeabIDs, Dictionary<string, int> _IdColorZuordnung)
        {
            if (_or != null) _or.ResetOverrule(_ToMarkGeabIDs.Count == 0);
            if (_ToMarkGeabIDs.Count > 0)
            {
                // Example: the map {A:3, B:5} with the IDs [A, C] gives {A:3, C:default highlight
                // color}, and B is dropped.
                List<KeyValuePair<string, int>> dummy = _IdColorZuordnung.Where(to => _ToMarkGeabIDs.Contains(to.Key)).ToList();
                Dictionary<string, int> _IdColorZuordnung1 = new Dictionary<string, int>();
                foreach (KeyValuePair<string, int> item in dummy)
                {
                    _IdColorZuordnung1.Add(item.Key, item.Value);
                }

                foreach (string item in _ToMarkGeabIDs)
                {
                    // The key check also keeps a duplicate ID in the list from throwing on Add.
                    if (!_IdColorZuordnung1.ContainsKey(item))
                    {
                        _IdColorZuordnung1.Add(item, (int)Constants.EntityHighlightColor);
                    }
                }

                _or = cMarkierung.GetInstance;
                _or.StartOverruling(Constants.EntityHighlightColor, Constants.TextHighlightColor, _IdColorZuordnung1, Constants.LineWidth, Constants.TextSize);
            }
        }

        public static void ResetMarkierung()
        {
            if (_or != null)
            {
                _or.ResetOverrule(true);
                _or = null;
            }
        }

    }
}
