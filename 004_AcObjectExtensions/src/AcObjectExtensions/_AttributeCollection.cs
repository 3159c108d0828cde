using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;


namespace AcObjectExtensions {
    ///<summary>
    /// Extends the instances of the AttributeCollection Class of the AutoCAD managed object model.
    ///</summary>
    internal static class _AttributeCollection {
        ///<summary>
        ///Converts these Bl(o)ock attributes to real TEXT-Entities. Returns the TEXT Objects as List
        ///Everything has to be done inside of a transaction
        ///</summary>
        ///<param name="_atts">Instance of this Class!</param>
        ///<param name="_tr">Managed transaction object.</param>
        ///<param name="_DeleteAttribute">If true, the Attribute will be deleted from the DB</param>
        ///<returns>List(Of DBText) with new texts.</returns>
        internal static List<DBText> dtConvertToText(this AttributeCollection _atts, Transaction _tr, bool _DeleteAttribute) {
            // Texts are collected in enumeration order; erased attributes and attributes whose
            // owner is erased add no entry.
            List<DBText> _retVal = new List<DBText>();
            try {
                // Any exception ends the loop silently and returns the texts converted so far, so
                // a failure part way yields a shorter list instead of an error.
                foreach (ObjectId _attID in _atts) {
                    if (!_attID.IsErased) {
                        AttributeReference _attRef = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForRead);
                        if (!_attRef.OwnerId.IsErased) {
                            // When deletion is requested, the attribute is erased here while this
                            // loop still enumerates the collection.
                            _retVal.Add(_AttributReference.dtConvertToText(_attRef, _tr, _DeleteAttribute));
                        }
                        // Close is called although the object was opened through the transaction,
                        // which already manages it.
                        _attRef.Close();
                    }
                }
            }
            catch { }
            return _retVal;
        }

        ///<summary>
        ///Deletes all attributes in this collection
        /// System.Exception will be thrown
        ///</summary>
        ///<param name="_atts">Instance of this Class!</param>
        ///<param name="_tr">Managed transaction object.</param>
        internal static void dtDeleteAll(this AttributeCollection _atts, Transaction _tr) {
            // Unlike the conversion loop, nothing here is caught, so a failure on one attribute
            // stops the rest from being erased.
            foreach (ObjectId _attID in _atts) {
                if (!_attID.IsErased) {
                    AttributeReference _attRef = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForRead);
                    if (!_attRef.OwnerId.IsErased) {
                        // Unlocks the attribute's layer when it is locked and reports whether it
                        // did, so the lock can be restored after erasing.
                        bool _layerLockHasBeenChanged = _Layer.dtLayerIsLocked(_attRef.LayerId, true, _tr);
                        // Opened for read above and upgraded only for attributes that are actually
                        // erased.
                        _attRef.UpgradeOpen();
                        _attRef.Erase(true);
                        // Relocks only a layer that was unlocked here, leaving layers that were
                        // already unlocked as they were.
                        if (_layerLockHasBeenChanged) _Layer.dtLayerLockUnlock(_attRef.LayerId, true, _tr);
                    }
                    _attRef.Close();
                }
            }
        }

        ///<summary>
        ///Moves these attributes by 'MoveVector'.
        ///Everything has to be done inside of a transaction.
        ///</summary>
        ///<param name="_atts">Instance of this Class!</param>
        ///<param name="_tr">Managed transaction object.</param>
        ///<param name="_moveVector">The translation along with the axes.</param>
        internal static void dtMoveAttributes(this AttributeCollection _atts, Transaction _tr, Autodesk.AutoCAD.Geometry.Vector3d _moveVector) {
            // A pure translation matrix, so attributes keep their rotation and size. For example,
            // vector (10,0,0) moves every attribute 10 units along X.
            Autodesk.AutoCAD.Geometry.Matrix3d _displaceMat = Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(_moveVector);
            dtTransformAttributes(_atts, _tr, _displaceMat);
        }

        ///<summary>
        ///Transforms these attributes with the given transformation matrix.
        ///All changes have to be done inside of a transaction.
        ///</summary>
        ///<param name="_atts">Instance of this Class!</param>
        ///<param name="_tr">Managed transaction object.</param>
        ///<param name="_TransMatrix">TransformationMatrix.</param>
        internal static void dtTransformAttributes(this AttributeCollection _atts, Transaction _tr, Autodesk.AutoCAD.Geometry.Matrix3d _TransMatrix) {
            // Erased attributes are skipped; there is no layer unlock, so one on a locked layer
            // makes this throw.
            foreach (ObjectId _attID in _atts) {
                if (_attID.IsErased) continue;
                AttributeReference _attRef = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForWrite);
                _attRef.TransformBy(_TransMatrix);
                _attRef.Close();
            }
        }

        ///<summary>
        ///Returns a Dictionary with the names (upper case) and the corresponding values of these attributes.
        ///Everything has to be done inside of a transaction.
        /// System.Exception will be thrown
        ///</summary>
        ///<returns>Attribute name  (upper case)and value String dictionary</returns>
        internal static Dictionary<string, string> dtGetAttributes(this AttributeCollection _atts, Transaction _tr) {
            // Keys are the tags exactly as stored, not upper-cased. On a duplicate tag the first
            // value wins and later ones are skipped.
            Dictionary<string, string> _retval = new Dictionary<string, string>();
            foreach (ObjectId _attID in _atts) {
                AttributeReference _attr = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForRead);
                if (!_retval.ContainsKey(_attr.Tag)) _retval.Add(_attr.Tag, _attr.TextString);
                _attr.Close();
            }
            return _retval;
        }

        ///<summary>
        ///Returns a Dictionary with the names (upper case) and the corresponding object ids of these attributes.
        ///Everything has to be done inside of a transaction.
        /// System.Exception will be thrown
        ///</summary>
        ///<param name="_AsObjectId">Must be true, to use with this overload</param>
        ///<returns>Attribute name  (upper case)and ObjectId dictionary</returns>
        internal static Dictionary<string, object> dtGetAttributes(this AttributeCollection _atts, Transaction _tr, bool _AsObjectId) {
            // Both branches do the same thing, so the flag only selects this overload and does not
            // change the result.
            Dictionary<string, object> _retval = new Dictionary<string, object>();
            foreach (ObjectId _attID in _atts) {
                if (!_attID.IsErased) {
                    AttributeReference _attr = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForRead);
                    if (_AsObjectId) {
                        try {
                            // Keys are upper-cased, and a duplicate tag throws inside Add and is
                            // swallowed, so the first id wins.
                            _retval.Add(_attr.Tag.ToUpper(), _attID);
                        }
                        catch { }
                        _attr.Close();
                    }
                    else {
                        try {
                            _retval.Add(_attr.Tag.ToUpper(), _attID);
                        }
                        catch { }
                        _attr.Close();
                    } //if
                } //if
            } //for
            return _retval;
        } //func

        ///<summary>
        ///Sets the values of the collection attributes to the corresponding value of the new values.
        ///Everything has to be done inside of a transaction.
        /// System.Exception will be thrown
        ///</summary>
        ///<remarks>The desired new values are identified by the attribute name.
        ///The name matching is case insensitive.</remarks>
        ///<param name="_atts">Attribute Collection.</param>
        ///<param name="_tr">Managed transaction object.</param>
        ///<param name="_NewValues">Dictionary, in which the keys are upper case.</param>
        internal static void dtSetAttributes(this AttributeCollection _atts, Transaction _tr, Dictionary<string, string> _NewValues) {
            // Lookup tries the exact tag first and then its upper-case form. For example, tag "Nr"
            // matches key "Nr" or "NR" but not "nr".
            foreach (ObjectId _attID in _atts) {
                // Every attribute is opened for write, even those with no new value, so a locked
                // layer makes this throw.
                AttributeReference _attr = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForWrite);
                if (_NewValues.ContainsKey(_attr.Tag)) {
                    // Attributes with no matching key keep their current value.
                    _attr.TextString = _NewValues[_attr.Tag];
                }
                else if (_NewValues.ContainsKey(_attr.Tag.ToUpper())) {
                    _attr.TextString = _NewValues[_attr.Tag.ToUpper()];
                }
                _attr.Close();
            } //for
        }

        ///<summary>
        ///Sets the width factors of the collection attributes to the corresponding value of the new width dictionary.
        ///Everything has to be done inside of a transaction.
        /// System.Exception will be thrown
        ///</summary>
        ///<remarks>The desired new width factor values are identified by the attribute name (upper case).</remarks>
        ///<param name="_atts">Attribute Collection.</param>
        ///<param name="_tr">Managed transaction object.</param>
        ///<param name="_NewWidths">Dictionary, in which the keys are upper case.</param>
        internal static void dtSetAttributesWidthFactors(this AttributeCollection _atts, Transaction _tr, Dictionary<string, double> _NewWidths) {
            foreach (ObjectId _attID in _atts) {
                AttributeReference _attr = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForWrite);
                // Only an exact tag match counts here, with no upper-case fallback, so mixed-case
                // tags need keys in the same case.
                if (_NewWidths.ContainsKey(_attr.Tag)) _attr.WidthFactor = _NewWidths[_attr.Tag];
                _attr.Close();
            } //for
        } //func

        ///<summary>
        ///Removes the Field that the Attribute may represent.
        /// Everything has to be done inside of a transaction.
        /// System.Exception will be thrown
        ///</summary>
        ///<param name="_atts">Attribute Colleciton.</param>
        ///<param name="_tr">Managed transaction object.</param>
        internal static void dtRemoveFieldLinks(this AttributeCollection _atts, Transaction _tr) {
            // Reads the displayed values before the fields are removed, per attribute, so they can
            // be written back afterwards.
            Dictionary<ObjectId, string> _oldAttValue = new Dictionary<ObjectId, string>();

            foreach (ObjectId _attID in _atts) {
                AttributeReference _attr = (AttributeReference)_tr.GetObject(_attID, OpenMode.ForWrite);
                _oldAttValue[_attID] = _attr.TextString;
                // Only attributes that actually carry a field are changed.
                if (_attr.HasFields) _attr.RemoveField();
                _attr.Close();
            } //for

            // Writing the saved text back keeps what was displayed.
            foreach (KeyValuePair<ObjectId, string> _kv in _oldAttValue)
                ((AttributeReference)_tr.GetObject(_kv.Key, OpenMode.ForWrite)).TextString = _kv.Value;
        } //func
    } //class
} //namespace
