/*
 * Makes a DBText from an AttributeReference by copying all public properties whose names match,
 * using reflection. The second overload runs only when the attribute's owner is not erased. When
 * asked, it also erases the attribute, and it checks the layer-lock state before erasing so that
 * it can call _Layer.dtLayerLockUnlock afterward. CopyObjectProperties does the matching for both
 * overloads.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System.Reflection;
using AcMain;

namespace AcObjectExtensions
{
    public   static class _AttributReference
    {
        #region Methods
        #region AttributeReference
        /// <summary>
        /// Convert an AttributeReference to a Text
        /// </summary>
        /// <param name="_att">AttributeReference to convert</param>
        /// <returns>New Text</returns>
        public static DBText dtConvertToText(this AttributeReference _att)
        {
            // The new text is not added to any database or transaction here.
            DBText _text = new DBText();
            {
                // The values are held as object variables because a ref parameter of type object
                // needs arguments declared as object.
                object _from = _att;
                object _to = _text;
                CopyObjectProperties(ref _from, ref _to);
            }
            return _text;
        }



        /// <summary> Converts a given AttributeReference to a DBText</summary>
        /// <param name="_att">Autodesk.AutoCAD.DatabaseServices.AttributeReference</param>
        /// <param name="_tr">Current Transaction</param>
        /// <param name="_DeleteAttrib">Erease Attribute Reference</param>
        /// <returns>DBText of Attribute</returns>
        public static DBText dtConvertToText(this AttributeReference _att, Transaction _tr,bool _DeleteAttrib)
        {


            DBText _ret = new DBText();
            // If the owner is erased, a blank new DBText is returned, and the attribute is left as
            // it is.
            if (!_att.OwnerId.IsErased)
            {
                _ret = _att.dtConvertToText();
                if (_DeleteAttrib)
                
                {
                    // Reads the lock state before the erase, so that _Layer.dtLayerLockUnlock is
                    // called afterward only when the layer reported locked.
                    bool _lockstate = _Layer.dtLayerIsLocked(_att.LayerId, true, _tr);
                    _att.UpgradeOpen();
                    _att.Erase(true);
                    if (_lockstate)
                    {
                        _Layer.dtLayerLockUnlock(_att.LayerId, true, _tr);
                    }
        }
            }
            return _ret;
        }
        /// <summary>
        /// Copy The Object Properties - if Exist - from _entSource to _entTarget
        /// </summary>
        /// <param name="_entSource">Entity Source</param>
        /// <param name="_entTarget">Entity Target</param>
        static void CopyObjectProperties(ref object _entSource, ref object _entTarget)
        {
            // For each target property, the source list is scanned for the first readable property
            // whose name matches without regard to case. For example, target "TextString" takes
            // the value of source "TextString".
            PropertyInfo[] _toProperty = _entTarget.GetType().GetProperties();
            PropertyInfo[] _fromProperty = _entSource.GetType().GetProperties();
            foreach (PropertyInfo _toPropertyItem in _toProperty)
            {
                foreach (PropertyInfo fromPropertyItem in _fromProperty)
                {
                    if (fromPropertyItem.CanRead && fromPropertyItem.Name.ToUpper() == _toPropertyItem.Name.ToUpper())
                    {
                        // A read-only target stops the search for that name, so no later source
                        // property is tried for it.
                        if (_toPropertyItem.CanWrite == false)
                        {
                            break;
                        }
            // Any getter or setter that throws is ignored, and that target property keeps its
            // current value.
            try
            {
                            _toPropertyItem.SetValue(_entTarget, fromPropertyItem.GetValue(_entSource, null), null);
            }
            catch { }
            break;
        }
    }
        }
        }
        #endregion
        #endregion
    }
}
