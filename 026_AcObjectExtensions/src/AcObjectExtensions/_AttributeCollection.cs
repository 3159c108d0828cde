/*
 * Extension methods that walk the ObjectIds of an AttributeCollection inside a caller-supplied
 * transaction to read, write, move, convert or delete the attributes. Attributes are opened one at
 * a time through _tr.GetObject, and most methods call Close on each before moving to the next.
 * Conversion and deletion share the AttributeReference helpers and the _Layer lock helpers, and
 * dtMoveAttributes is a thin wrapper over dtTransformAttributes. Tag lookups differ between
 * methods: some match tags exactly, others upper-case them.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{

    /// <summary>
    /// Extension dtMethodes on AttributeCollection
    /// </summary>
    public static class _AttributeCollection
    {
        /// <summary>
        /// Convert an AttributeCollection to DBText-List
        /// </summary>
        /// <param name="_atts"></param>
        /// <param name="_tr">Transaction in wich the Blockreference is opened</param>
       /// <param name="_DeleteAttribute">Delete the attribute in block after convert to DBText</param>
        /// <returns></returns>
        public static List<DBText> dtConvertToText(this AttributeCollection _atts, Transaction _tr, bool _DeleteAttribute)
        {
            List<DBText> retTextList = new List<DBText>();
            // Any exception ends the loop, but the texts converted before it are still returned.
            try
            {
                AttributeReference _Att;
                foreach (ObjectId _attId in _atts)
                {
                    if (!_attId.IsErased)
                    {
                        _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForRead);
                        if (!_Att.OwnerId.IsErased)
                        {
                            retTextList.Add(_Att.dtConvertToText(_tr, _DeleteAttribute));
                        }   // Only if OwnerId = valid (Fixed Crash after deleting INSERT)

                        _Att.Close();
                    }
                } // end foreach AttributeReference
            }
            catch { }   // Iteration failed by deleting attributes
            return retTextList;
        }

        /// <summary>
        /// Erases each attribute whose id and owner are not already erased, with the same lock
        /// handling as the single-attribute conversion.
        /// </summary>
        public static void dtDeleteAll(this AttributeCollection _atts, Transaction _tr)
        {
            AttributeReference _Att;
            bool LayerIsLocked;
            foreach (ObjectId _attId in _atts)
            {
                if (!_attId.IsErased)
                {
                    _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForRead);
                    if (!_Att.OwnerId.IsErased)
                    {
                        LayerIsLocked = _Layer.dtLayerIsLocked(_Att.LayerId, true, _tr);
                        _Att.UpgradeOpen();
                        _Att.Erase(true);
                        if (LayerIsLocked) _Layer.dtLayerLockUnlock(_Att.LayerId, true, _tr);
                    }
                    _Att.Close();
                }
            }
        }

        public static void dtMoveAttributes(this AttributeCollection _atts, Transaction _tr, Vector3d _moveVector)
        {
            // E.g. the vector (10, 0, 0) gives a displacement that shifts every non-erased
            // attribute 10 units along X.
            Matrix3d transMatrix = Matrix3d.Displacement(_moveVector);
            dtTransformAttributes(_atts, _tr, transMatrix);
        }

        public static void dtTransformAttributes(this AttributeCollection _atts, Transaction _tr, Matrix3d _TransMatrix)
        {
            AttributeReference _Att;
            foreach (ObjectId _attId in _atts)
            {
                if (_attId.IsErased) continue;
                // Only the attributes are transformed; the owning block reference is not opened,
                // so its own position stays as it was.
                _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForWrite);
                _Att.TransformBy(_TransMatrix);
                _Att.Close();
            }
        }

        public static Dictionary<string, string> dtGetAttributes(this AttributeCollection _atts, Transaction _tr)
        {
            Dictionary<string, string> returnDict = new Dictionary<string, string>();

            AttributeReference _Att;
            foreach (ObjectId _attId in _atts)
            {
                _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForRead);
                // Keys are the tags as stored, so matching is case-sensitive, and with a repeated
                // tag only the first attribute's text is kept.
                if (!returnDict.ContainsKey(_Att.Tag))
                {
                    returnDict.Add(_Att.Tag, _Att.TextString);
                }
                _Att.Close();


            }
            return returnDict;
        }

        public static Dictionary<string, object> dtGetAttributes(this AttributeCollection _atts, Transaction _tr, bool _AsObjectId)
        {
            Dictionary<string, object> returnDict = new Dictionary<string, object>();

            AttributeReference _Att;
            foreach (ObjectId _attId in _atts)
            {
                if (!_attId.IsErased)
                {
                    _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForRead);
                    // _AsObjectId chooses the value stored for each tag: the attribute's ObjectId,
                    // or its current text.
                    if (_AsObjectId)
                    {
                        try
                        {
                            // Tags are upper-cased, so 'Name' and 'NAME' collide; Add throws on
                            // the second, the empty catch swallows it, and the first value stays.
                            returnDict.Add(_Att.Tag.ToUpper(), _attId);
                        }
                        catch { }
                        _Att.Close();
                    }
                    else
                    {
                        try
                        {
                            returnDict.Add(_Att.Tag.ToUpper(), _Att.TextString);
                        }
                        catch { }
                        finally
                        {
                            _Att.Close();
                        }
                    }
                }

            }
            return returnDict;
        }

        public static void dtSetAttributes(this AttributeCollection _atts, Transaction _tr, Dictionary<string, string> _NewValues)
        {
            AttributeReference _Att;
            foreach (ObjectId _attId in _atts)
            {
                _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForWrite);
                // The exact tag is tried first, then the upper-cased tag, so a key 'TITLE' still
                // updates tag 'Title'; attributes with no key keep their text and extra keys are
                // ignored.
                if (_NewValues.ContainsKey(_Att.Tag))
                {
                    _Att.TextString = _NewValues[_Att.Tag];
                }
                else if (_NewValues.ContainsKey(_Att.Tag.ToUpper()))
                {
                    _Att.TextString = _NewValues[_Att.Tag.ToUpper()];
                }
                _Att.Close();
            }
        }

        public static void dtSetAttributesWidthFactors(this AttributeCollection _atts, Transaction _tr, Dictionary<string, double> _NewWidths)
        {
            AttributeReference _Att;
            foreach (ObjectId _attId in _atts)
            {
                _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForWrite);
                // Only an exact, case-sensitive tag match changes the width factor.
                if (_NewWidths.ContainsKey(_Att.Tag))
                {
                    _Att.WidthFactor = _NewWidths[_Att.Tag];
                }
                _Att.Close();
            }
        }

        public static void dtRemoveFieldLinks(this AttributeCollection _atts, Transaction _tr)
        {
            // Text is captured before RemoveField and written back afterwards, so each attribute
            // keeps the value it displayed while the field was attached.
            Dictionary<ObjectId, string> curValues = new Dictionary<ObjectId, string>();

            AttributeReference _Att;
            foreach (ObjectId _attId in _atts)
            {
                _Att = (AttributeReference)_tr.GetObject(_attId, OpenMode.ForWrite);
                curValues[_attId] = _Att.TextString;
                if (_Att.HasFields) _Att.RemoveField();
                _Att.Close();
            }

            // Reopens each attribute by its id and restores the recorded text.
            foreach (KeyValuePair<ObjectId, string> kv in curValues)
                ((AttributeReference)_tr.GetObject(kv.Key, OpenMode.ForWrite)).TextString = kv.Value;
        }
    }
}
