/*
 * Extension methods that read, change, move, erase or convert the attribute references of a
 * block's AttributeCollection through the caller's Transaction. Each method walks the collection's
 * ObjectIds and opens each one as an AttributeReference. For changes it opens the attribute
 * ForWrite or upgrades an existing ForRead open. Tag lookups differ between methods: some match
 * tags exactly, one uppercases them, and dtSetAttributes tries both.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    static class _AttributeCollection
    {
        /// <summary>
        /// Erased ids and attributes whose owner is erased are skipped. Any exception ends the loop
        /// silently and returns the texts gathered so far.
        /// </summary>
        internal static List<DBText> dtConvertToText(this AttributeCollection _atts, Transaction _tr, bool _DeleteAttribute)
        {
            List<DBText> ret = new List<DBText>();

            try
            {
                foreach (ObjectId attref in _atts)
                {
                    if (attref.IsErased == false)
                    {
                        AttributeReference tmp =
                            _tr.GetObject(attref, OpenMode.ForRead) as AttributeReference;
                        if (tmp.OwnerId.IsErased == false)
                        {
                            ret.Add(tmp.dtConvertToText(_tr, _DeleteAttribute));
                        }
                        tmp.Close();
                    }
                }
            }
            catch { }
            return (ret);
        }

        /// <summary>
        /// Each attribute is opened ForRead and upgraded to write only when its owner is still
        /// live.
        /// </summary>
        internal static void dtDeleteAll(this AttributeCollection _atts, Transaction _tr)
        {
            foreach (ObjectId attref in _atts)
            {
                if (attref.IsErased == false)
                {
                    using (AttributeReference tmp = _tr.GetObject(attref, OpenMode.ForRead) as AttributeReference)
                    {
                        if (tmp.OwnerId.IsErased == false)
                        {
                            // The layer lock state is read before the write-open. When it is true,
                            // _Layer.dtLayerLockUnlock is called again after the erase, as in
                            // _AttributReference.
                            bool ll = _Layer.dtLayerIsLocked(tmp.LayerId, true, _tr);
                            tmp.UpgradeOpen();
                            tmp.Erase(true);
                            if (ll == true)
                            {
                                _Layer.dtLayerLockUnlock(tmp.LayerId, true, _tr);
                            }
                        }
                    }
                }
            }
        }

        internal static void dtMoveAttributes(this AttributeCollection _atts, Transaction _tr, Vector3d _moveVector)
        {
            // Example: a vector of (10, 0, 0) gives a pure translation that shifts each attribute
            // 10 units along X.
            Matrix3d transfMatrix = Matrix3d.Displacement(_moveVector);
            dtTransformAttributes(_atts, _tr, transfMatrix);
        }

        internal static void dtTransformAttributes(this AttributeCollection _atts, Transaction _tr, Matrix3d _TransMatrix)
        {
            // Erased attribute ids are skipped, as in dtDeleteAll.
            foreach (ObjectId attref in _atts)
            {
                if (attref.IsErased == true) continue;
                AttributeReference tmp =
                    _tr.GetObject(attref, OpenMode.ForWrite) as AttributeReference;
                tmp.TransformBy(_TransMatrix);
                tmp.Close();
            }
        }

        /// <summary>
        /// Keys are the tags as written, so case matters, and for a repeated tag the first
        /// attribute's text wins. Erased ids are not skipped here.
        /// </summary>
        internal static Dictionary<string, string> dtGetAttributes(this AttributeCollection _atts, Transaction _tr)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            foreach (ObjectId ob in _atts)
            {
                AttributeReference ar = _tr.GetObject(ob, OpenMode.ForRead) as AttributeReference;

                if (!ret.ContainsKey(ar.Tag))
                {
                    ret.Add(ar.Tag, ar.TextString);
                }
                ar.Close();
            }
            return (ret);
        }
        
        /// <summary>
        /// Tags are uppercased, so tags Nr and NR collide: Add throws, the catch drops the second
        /// entry, and the first value stays. _AsObjectId chooses whether the value is the ObjectId
        /// or the text.
        /// </summary>
        internal static Dictionary<string, object> dtGetAttributes(this AttributeCollection _atts, Transaction _tr, bool _AsObjectId)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();

            foreach (ObjectId ob in _atts)
            {
                if (ob.IsErased == false)
                {
                    using (AttributeReference ar =
                        _tr.GetObject(ob, OpenMode.ForRead) as AttributeReference)
                    {
                        if (_AsObjectId == true)
                        {
                            try
                            {
                                ret.Add(ar.Tag.ToUpper(), ob);
                            }
                            catch { }
                        }
                        else
                        {
                            try
                            {
                                ret.Add(ar.Tag.ToUpper(), ar.TextString);
                            }
                            catch { }
                        }
                    }
                }
            }
            return (ret);
        }

        /// <summary>
        /// Attributes with no matching key keep their text. Example: tag Title with key TITLE fails
        /// the exact check and is set by the uppercase one, while key title matches neither.
        /// </summary>
        internal static void dtSetAttributes(this AttributeCollection _atts, Transaction _tr, Dictionary<string, string> _NewValues)
        {
            foreach (ObjectId ob in _atts)
            {
                AttributeReference ar = _tr.GetObject(ob, OpenMode.ForWrite) as AttributeReference;

                if (_NewValues.ContainsKey(ar.Tag))
                {
                    ar.TextString = _NewValues[ar.Tag];
                }
                else if (_NewValues.ContainsKey(ar.Tag.ToUpper()))
                {
                    ar.TextString = _NewValues[ar.Tag.ToUpper()];
                }
                ar.Close();
            }
        }

        /// <summary>
        /// Only tags that match exactly, case included, are applied here.
        /// </summary>
        internal static void dtSetAttributesWidthFactors(this AttributeCollection _atts, Transaction _tr, Dictionary<string, double> _NewWidths)
        {
            foreach (ObjectId ob in _atts)
            {
                // Every attribute is opened ForWrite, even when its tag has no entry in
                // _NewWidths.
                AttributeReference ar = _tr.GetObject(ob, OpenMode.ForWrite) as AttributeReference;

                if (_NewWidths.ContainsKey(ar.Tag))
                {
                    ar.WidthFactor = _NewWidths[ar.Tag];
                }
                ar.Close();
            }
        }
        
        internal static void dtSetAttributesRotation(this AttributeCollection _atts, Transaction _tr, Dictionary<string, double> _NewRotations, bool _Add)
        {
            foreach (ObjectId ob in _atts)
            {
                AttributeReference ar = _tr.GetObject(ob, OpenMode.ForWrite) as AttributeReference;

                if (_NewRotations.ContainsKey(ar.Tag))
                {
                    // With _Add, the value is added to the current angle, so 0.5 plus 0.25 gives
                    // 0.75 radians; without it, the value replaces the angle.
                    ar.Rotation = _Add == true ? ar.Rotation + _NewRotations[ar.Tag] : _NewRotations[ar.Tag];
                }
                ar.Close();
            }
        }

        /// <summary>
        /// Works in two passes. The first records each attribute's text and strips its field, and
        /// the second writes the recorded text back. Each attribute therefore keeps, as plain text,
        /// what it showed before its field was removed.
        /// </summary>
        internal static void dtRemoveFieldLinks(this AttributeCollection _atts, Transaction _tr)
        {
            Dictionary<ObjectId, string> tmp = new Dictionary<ObjectId, string>();

            foreach (ObjectId ob in _atts)
            {
                AttributeReference ar = _tr.GetObject(ob, OpenMode.ForWrite) as AttributeReference;
                tmp[ob] = ar.TextString;

                if (ar.HasFields == true)
                {
                    ar.RemoveField();
                }
                ar.Close();
            }

            foreach (KeyValuePair<ObjectId, string> kv in tmp)
            {
                AttributeReference ar = _tr.GetObject(kv.Key, OpenMode.ForWrite) as AttributeReference;
                ar.TextString = kv.Value;
                ar.Close();
            }
        }
    }
}
