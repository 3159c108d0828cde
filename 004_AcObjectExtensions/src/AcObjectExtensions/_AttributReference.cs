using System;
using System.Linq;
using System.Reflection;

using Autodesk.AutoCAD.DatabaseServices;


namespace AcObjectExtensions {
    ///<summary>
    /// Extends the instances of the AttributeReference Class of the AutoCAD managed object model.
    ///</summary>
    internal static class _AttributReference {
        ///<summary>
        ///Converts this attribut to one single, real TEXT-Entity
        ///</summary>
        ///<remarks>All readable attribute properties that the text entity can take are copied.
        ///</remarks>
        ///<param name="_att">Instance of this class</param>
        ///<returns>DBText, the new text entity. The properties are taken over from the attribute.</returns>
        internal static DBText dtConvertToText(this AttributeReference _att) {
            // Produces a text entity that is not yet in any database; the caller must append it to
            // a space to keep it.
            DBText _retVal = new DBText();
            //The following lines of code uses reflexion to entirely copy the proerties values!
            object _Source = _att;
            object _Target = _retVal;
            // Properties are matched by name, so a DBText gets every same-named writable property
            // that the attribute can read.
            CopyObjectProperties(ref _Source, ref _Target);
            return _retVal;
        }// function

        ///<summary>
        /// Converts this attribut to one single, real TEXT-Entity
        /// Everything has to be done inside of a transaction
        ///</summary>
        ///<remarks>All readable attribute properties that the text entity can take are copied.
        ///</remarks>
        ///<param name="_att">Instance of this class</param>
        ///<param name="_tr">Managed transaction object.</param>
        ///<param name="_DeleteAttrib">If true, the attribute will be deleted</param>
        ///<returns>DBText, the new text entity. The properties are taken over from the attribute.</returns>
        internal static DBText dtConvertToText(this AttributeReference _att, Transaction _tr, bool _DeleteAttrib) {
            DBText _retVal = new DBText();
            bool _layerLockHasBeenChanged;

            // If the owner is erased, an empty new text with default properties is returned
            // instead of a copy.
            if (!_att.OwnerId.IsErased) {
                _retVal = _att.dtConvertToText();
                if (_DeleteAttrib) {
                    // A locked layer is unlocked only around the erase and relocked right after.
                    _layerLockHasBeenChanged = _Layer.dtLayerIsLocked(_att.LayerId, true, _tr);
                    // The caller may pass the attribute open for read, so it is upgraded before
                    // erasing.
                    _att.UpgradeOpen();
                    _att.Erase(true);
                    if (_layerLockHasBeenChanged) _Layer.dtLayerLockUnlock(_att.LayerId, true, _tr);
                }
            }
            return _retVal;
        }

        // copie the propertis
        private static void CopyObjectProperties(ref object _entSource, ref object _entTarget) {

            PropertyInfo[] destProps = _entTarget.GetType().GetProperties();
            PropertyInfo[] src = _entSource.GetType().GetProperties();

            // Matching is case-insensitive by name, and only the first matching source property is
            // used for each target property.
            foreach (PropertyInfo destProp in destProps) {

                foreach (PropertyInfo _srcP in src) {

                    if ((_srcP.CanRead) && (_srcP.Name.ToUpper() == destProp.Name.ToUpper())) {

                        // A read-only target property is skipped entirely, without looking for
                        // other source matches.
                        if (!destProp.CanWrite) break;

                        // Any property whose getter or setter throws, such as one invalid on a
                        // non-database-resident text, is silently left at its default.
                        try {
                            destProp.SetValue(_entTarget, _srcP.GetValue(_entSource, null), null);
                        }
                        catch { }

                        break;
                    } //if
                } //for 
            } //for 

        } //func
    } //class
} //namespace
