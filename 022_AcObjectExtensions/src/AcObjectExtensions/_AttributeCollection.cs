using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using AcMain;

namespace AcObjectExtensions
{
  /// <summary>
  /// Extension methods over a block's attribute collection; all of them need an open transaction
  /// from the caller.
  /// </summary>
  public   static class _AttributeCollection
    {
        #region Methods

          /// <summary> Convert an AttributeCollection to a list of Texts</summary>
          /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
          /// <param name="_tr">Current Transaction</param>
          /// <param name="_DeleteAttribute">Delete AttributeReference after convert</param>
          /// <returns>true if ok</returns>
          public static List<DBText> dtConvertToText(this AttributeCollection _atts, Transaction _tr,bool _DeleteAttribute)
          {
            List<DBText> _ret = new List<DBText>();
            // Any exception ends the loop silently and returns the texts converted so far.
            try
            {
                foreach (ObjectId _ItemId in _atts)
                {
                    if (!_ItemId.IsErased)
                    {
                        AttributeReference _att = (AttributeReference)_tr.GetObject(_ItemId, OpenMode.ForRead);
                        // Attributes whose owning block is erased are skipped.
                        if (!_att.OwnerId.IsErased)
                        {
                            // The returned DBText is not added to any database; the caller must
                            // append it.
                            _ret.Add(_AttributReference.dtConvertToText(_att, _tr,_DeleteAttribute));
                }
                _att.Close();
            }
        }
    }
            catch { }
            


            return _ret;
        }

        /// <summary> Erase all Attributes</summary>
        /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
        /// <param name="_tr">Current Transaction</param>
        public static void dtDeleteAll(this AttributeCollection _atts,Transaction _tr)
        {
            foreach (ObjectId _attid in _atts)
            {
                if (!_attid.IsErased)
                {
                    AttributeReference _att = (AttributeReference)_tr.GetObject(_attid, OpenMode.ForRead);
                    if (!_att.OwnerId.IsErased)
                    {
                        // Unlocks the attribute's layer if needed, because Erase fails on a locked
                        // layer; the layer is locked again afterwards.
                        bool _lockstate = _Layer.dtLayerIsLocked(_att.LayerId, true, _tr);
                        // The attribute must be opened for write before Erase can be called on it.
                        _att.UpgradeOpen();
                        _att.Erase(true);
                        if  (_lockstate)
                        {
                            _Layer.dtLayerLockUnlock(_att.LayerId, true, _tr);
                        }
                    }
                    _att.Close();
                }
            }
        }

        /// <summary> Moves the Attributes relative from the current position</summary>
        /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
        /// <param name="_tr">Current Transaction</param>
        /// <param name="_moveVector">Dimension and direction between old and new Position</param>
        public static void dtMoveAttributes(this AttributeCollection _atts, Transaction _tr, Vector3d _moveVector)
        {
            // A displacement matrix, so only the position changes; rotation and scale stay the
            // same.
            Matrix3d _matexp = Matrix3d.Displacement(_moveVector);
            _atts.dtTransformAttributes(_tr, _matexp);

        }

        /// <summary> Transform the Attributes with Matrix3d</summary>
        /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
        /// <param name="_tr">Current Transaction</param>
        /// <param name="_TransMatrix">Autodesk.AutoCAD.Geometry.Matrix3d</param>
        public static void dtTransformAttributes(this AttributeCollection _atts, Transaction _tr, Matrix3d _TransMatrix)
        {
            foreach (ObjectId _ItemId in _atts)
            {
                // Erased ids are skipped, as in the readers.
                if (_ItemId.IsErased) continue;
                AttributeReference _sourceref = (AttributeReference)_tr.GetObject(_ItemId, OpenMode.ForWrite);

                _sourceref.TransformBy(_TransMatrix);
                _sourceref.Close();
            }
        }
        /// <summary> Reads all Attributes of a Block</summary>
        /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
        /// <param name="_tr">Current Transaction</param>
        /// <returns>Dictionary of Attributes</returns>
        public static Dictionary<string,string> dtGetAttributes(this AttributeCollection _atts, Transaction _tr)
        {
            Dictionary<string, string> _ret = new Dictionary<string, string>();
            foreach (ObjectId _ItemId in _atts)
            {
                AttributeReference _sourceref = (AttributeReference)_tr.GetObject(_ItemId, OpenMode.ForRead);
                // Keys are case-sensitive and taken as stored; with duplicate tags the first one
                // wins.
                if (!_ret.ContainsKey(_sourceref.Tag))
                {
                    _ret.Add(_sourceref.Tag, _sourceref.TextString);
                }
                _sourceref.Close();
            }
            return _ret;
        }

        /// <summary> Reads all Attributes of a Block</summary>
        /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
        /// <param name="_tr">Current Transaction</param>
        /// <param name="_AsObjectId">if true the value will be the ObjectId of the attribute reference if false the text of the attribute</param>
        /// <returns>Dictionary of Attributes</returns>
        public static Dictionary<string, object> dtGetAttributes(this AttributeCollection _atts, Transaction _tr,bool _AsObjectId)
        {
            // Keys are upper-cased; with duplicate tags the first one wins because the Add
            // exception is swallowed.
            Dictionary<string, object> _ret = new Dictionary<string, object>();
            foreach (ObjectId _ItemId in _atts)
            {
                if (!_ItemId.IsErased)
                {
                    AttributeReference _sourceref = (AttributeReference)_tr.GetObject(_ItemId, OpenMode.ForRead);
                    if (_AsObjectId)
                    {
                        try
                        {
                            try
                            {
                                _ret.Add(_sourceref.Tag.ToUpper(), _ItemId);
                            }
                            catch { }
                        }
                        finally
                        {
                            // Close runs even if Add fails.
                            _sourceref.Close();
                        }
                    }
                    else
                    {
                        try
                        {
                            try
                            {
                                _ret.Add(_sourceref.Tag.ToUpper(), _sourceref.TextString);
                            }
                            catch { }
                        }
                        finally
                        {
                            _sourceref.Close();
                        }
                    }
                }
            }
            return _ret;
        }



        /// <summary> Change the Attribute Values in a collection</summary>
        /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
        /// <param name="_tr">Current Transaction</param>
        /// <param name="_NewValues">Dictionary of new Values</param>
        public static void dtSetAttributes(this AttributeCollection _atts, Transaction _tr, Dictionary<string,string> _NewValues)
        {

            foreach (ObjectId _ItemId in _atts)
            {
                AttributeReference _sourceref = (AttributeReference)_tr.GetObject(_ItemId, OpenMode.ForWrite);
                // First tries an exact key match, then the upper-cased tag, so upper-case
                // dictionaries from dtGetAttributes also match. Tags with no entry are left
                // unchanged.
                if (_NewValues.ContainsKey(_sourceref.Tag))
                {
                    _sourceref.TextString = _NewValues[_sourceref.Tag];
                }
                else if (_NewValues.ContainsKey(_sourceref.Tag.ToUpper()))
                {
                    _sourceref.TextString = _NewValues[_sourceref.Tag.ToUpper()];

                }
                    _sourceref.Close();
            }
        }



        /// <summary> Change the Attribute Values in a collection</summary>
        /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
        /// <param name="_tr">Current Transaction</param>
        /// <param name="_NewWidths">Dictionary of new Values</param>
        public static void dtSetAttributesWidthFactors(this AttributeCollection _atts, Transaction _tr, Dictionary<string, double> _NewWidths)
        {

            foreach (ObjectId _ItemId in _atts)
            {
                AttributeReference _sourceref = (AttributeReference)_tr.GetObject(_ItemId, OpenMode.ForWrite);
                // Only exact-case tag matches are applied.
                if (_NewWidths.ContainsKey(_sourceref.Tag))
                {
                    _sourceref.WidthFactor = _NewWidths[_sourceref.Tag];
                }

                _sourceref.Close();
            }
        }

   /// <summary> Removes the field links from the Attribute</summary>
   /// <param name="_atts">Autodesk.AutoCAD.DatabaseServices.AttributeCollection</param>
   /// <param name="_tr">Current Transaction</param>
        public static void dtRemoveFieldLinks(this AttributeCollection _atts, Transaction _tr)
        {
            //fix HasFields Bug
            Dictionary<ObjectId, string> _oldvals = new Dictionary<ObjectId, string>();
            // Each value is read before its field is removed, and written back afterwards, so the
            // attribute keeps its displayed text as plain text. Reading after RemoveField would
            // lose the value.
            foreach (ObjectId _ItemId in _atts)
            {
                AttributeReference _sourceref = (AttributeReference)_tr.GetObject(_ItemId, OpenMode.ForWrite);
                _oldvals[_ItemId] = _sourceref.TextString;
                if (_sourceref.HasFields)
                {
                    _sourceref.RemoveField();
                }
            _sourceref.Close();
        }
        // Each attribute gets its own text back, also where tags repeat.
        foreach (KeyValuePair<ObjectId, string> _kv in _oldvals)
            ((AttributeReference)_tr.GetObject(_kv.Key, OpenMode.ForWrite)).TextString = _kv.Value;
        }
        #endregion

    }
}
