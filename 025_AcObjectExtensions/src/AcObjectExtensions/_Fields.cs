/*
 * Extension methods that attach a custom drawing property field to attributes, single-line text
 * and multiline text, find the field id stored under an attribute's extension dictionary, and read
 * the object id written into a field code. The three setters share one expression template and run
 * the same create, attach, register and evaluate steps inside the caller's transaction. The two
 * readers need no transaction, because they open and close dictionaries directly or only parse
 * text.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AcObjectExtensions
{
    internal static class _Fields
    {
        #region "Fields"
        private const  string fldDictName = "ACAD_FIELD";    //--Database dictionary;
        private const  string fldEntryName = "TEXT"; 		//--Field Dictionary
        /// <summary>
        /// The placeholder #PROPERTYNAME# is replaced by the property name, so "Client" gives
        /// %&lt;\AcVar CustomDP.Client&gt;%.
        /// </summary>
        public const string _CustomDwgProperty = @"%<\AcVar CustomDP.#PROPERTYNAME#>%";
        #endregion
        #region "Custom Extensions"

        /// <summary>
        /// The object must be open for write in _tr and belong to a database, since SetField
        /// changes it and its Database is passed to Evaluate; the field is attached first, then
        /// registered with _tr so it commits or aborts with the transaction.
        /// </summary>
        internal static void dtSetField_CustomDwgProperty(this AttributeReference _att, Transaction _tr, string _PropertyName)
        {
            string _Expression = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
            Field _field = new Field(_Expression);
            _att.SetField(_field);
            _tr.AddNewlyCreatedDBObject(_field, true);
            _field.Evaluate(63, _att.Database);
        }

        internal static void dtSetField_CustomDwgProperty(this DBText _att, Transaction _tr, string _PropertyName)
        {
            string _Expression = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
            Field _field = new Field(_Expression);
            _att.SetField(_field);
            _tr.AddNewlyCreatedDBObject(_field, true);
            _field.Evaluate(63, _att.Database);
        }

        internal static void dtSetField_CustomDwgProperty(this MText _att, Transaction _tr, string _PropertyName)
        {
            string _Expression = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
            Field _field = new Field(_Expression);
            _att.SetField(_field);
            _tr.AddNewlyCreatedDBObject(_field, true);
            _field.Evaluate(63, _att.Database);
        }

        #endregion

        #region "Standard Extensions"
        /// <summary>
        /// Walks extension dictionary, then ACAD_FIELD, then TEXT, and returns that entry's id, or
        /// ObjectId.Null as soon as any link in the chain is missing; dictionaries are opened with
        /// Open and closed here rather than through a transaction.
        /// </summary>
        internal static ObjectId dtGetField(this AttributeReference _att)
        {
            ObjectId _field = ObjectId.Null;

            if (_att.ExtensionDictionary.IsNull)
                return _field;

            DBDictionary _fieldDictID = (DBDictionary)_att.ExtensionDictionary.Open(OpenMode.ForRead);

            if (_fieldDictID.Contains(fldDictName)) //--Check to see if the Field dictionary exists
            {
                ObjectId _fieldId = _fieldDictID.GetAt(fldDictName);
                if (_fieldId != ObjectId.Null) //--Check to see if the Field dictionary exists
                {
                    DBDictionary _fieldDictObject = (DBDictionary)_fieldId.Open(OpenMode.ForRead);
                    if (_fieldDictObject.Contains(fldEntryName)) //--Check to see if the field has a TEXT object
                    {
                        ObjectId _textObjectnId = _fieldDictObject.GetAt(fldEntryName);
                        if (_textObjectnId != ObjectId.Null) //--If there is a field add it to the list
                        {
                            _field = _textObjectnId;
                        }
                    }
                    _fieldDictObject.Close();
                    _fieldDictObject.Dispose();
                }
            }
            _fieldDictID.Close();
            return _field;
        }

        static private int GetDllArchitecture()
        {
            return IntPtr.Size * 8;
        }

        /// <summary>
        /// Takes the text between the "%&lt;\_ObjId " marker and the next "&gt;%" in the field code
        /// and builds an ObjectId from it, so a code holding %&lt;\_ObjId 12345&gt;% yields 12345;
        /// without the marker the result is ObjectId.Null.
        /// </summary>
        internal static ObjectId dtFindLinkedObjectId(this Field _Field)
        {
            ObjectId _objid = ObjectId.Null;
            string _FieldCode = _Field.GetFieldCode();

            int _startPos = _FieldCode.IndexOf(@"%<\_ObjId ");

            if (_startPos > 0)
            {
                int _charStart = _startPos + @"%<\_ObjId ".Length;
                string _str_1 = _FieldCode.Substring(_charStart);

                // If no ">%" follows the marker, IndexOf gives -1 and Remove throws.
                int _charEnd = _str_1.IndexOf(">%");
                string _str_2 = _str_1.Remove(_charEnd);

                IntPtr _pnt;

                // The number is parsed at the pointer width of the running process, 64 or 32 bits;
                // text that is not a number makes Convert throw a FormatException.
                if (64 == GetDllArchitecture())
                {
                    _pnt = new IntPtr(Convert.ToInt64(_str_2));
                }
                else
                {
                    _pnt = new IntPtr(Convert.ToInt32(_str_2));
                }

                _objid = new ObjectId(_pnt);
            }
            return _objid;
        }
        #endregion
    }
}
