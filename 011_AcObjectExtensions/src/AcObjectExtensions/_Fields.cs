namespace AcObjectExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.GraphicsInterface;
    using Teigha.Runtime;

    using Bricscad.Internal;
    using Bricscad.PlottingServices;
    using Bricscad.Windows;

    using Bricscad.ApplicationServices;
    using Bricscad.EditorInput;


    /// <summary>
    /// Helpers for Fields on text-like objects (AttributeReference, DBText, MText).
    /// </summary>
    internal static class _Fields
    {
        private const string fldDictName = "ACAD_FIELD";
        private const string fldEntryName = "TEXT";
        /// <summary>
        /// The Text for a Field that displays a CustomDwgProperty
        /// </summary>
        public const string _CustomDwgProperty = @"%<\AcVar CustomDP.#PROPERTYNAME#>%";
        /// <summary>
        /// Sets the text of a attributeref to a field showing the given Macro
        /// </summary>
        /// <param name="_att">this AttributeReference</param>
        /// <param name="_tr">the transaction</param>
        /// <param name="_PropertyName">the name of the macro</param>
        internal static void dtSetField_CustomDwgProperty(this AttributeReference _att, Transaction _tr, string _PropertyName)
        {
            string aFieldText = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
            Field aField = new Field(aFieldText);
            // The field is attached to the attribute before it is added to the transaction. It is
            // evaluated afterwards so the displayed text is computed from the drawing's custom
            // properties.
            _att.SetField(aField);
            _tr.AddNewlyCreatedDBObject(aField, true);
            aField.Evaluate(63, _att.Database);
        }
        /// <summary>
        /// Sets the text of a attributeref to a field showing the given Macro
        /// </summary>
        /// <param name="_att">this AttributeReference</param>
        /// <param name="_tr">the transaction</param>
        /// <param name="_PropertyName">the name of the macro</param>
        internal static void dtSetField_CustomDwgProperty(this DBText _att, Transaction _tr, string _PropertyName)
        {
            string aFieldText = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
            Field aField = new Field(aFieldText);
            _att.SetField(aField);
            _tr.AddNewlyCreatedDBObject(aField, true);
            aField.Evaluate(63, _att.Database);
        }
        /// <summary>
        /// Sets the text of a attributeref to a field showing the given Macro
        /// </summary>
        /// <param name="_att">this AttributeReference</param>
        /// <param name="_tr">the transaction</param>
        /// <param name="_PropertyName">the name of the macro</param>
        internal static void dtSetField_CustomDwgProperty(this MText _att, Transaction _tr, string _PropertyName)
        {
            string aFieldText = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
            Field aField = new Field(aFieldText);
            _att.SetField(aField);
            _tr.AddNewlyCreatedDBObject(aField, true);
            aField.Evaluate(63, _att.Database);
        }
        /// <summary>
        /// Returns the field on a attribute
        /// </summary>
        /// <param name="_att"></param>
        /// <returns></returns>
        internal static ObjectId dtGetField(this AttributeReference _att)
        {
            // Returns ObjectId.Null when the extension dictionary, the ACAD_FIELD dictionary or
            // its TEXT entry is missing.
            ObjectId fieldsId = ObjectId.Null;
            if (_att.ExtensionDictionary.IsNull) return fieldsId;

            DBDictionary extDict = (DBDictionary)(((DBObject)_att).ExtensionDictionary.Open(OpenMode.ForRead));

            if (extDict.Contains(fldDictName))
            {
                ObjectId fldDictId = extDict.GetAt(fldDictName);
                if (fldDictId != ObjectId.Null)
                {
                    DBDictionary fldDict = (DBDictionary)fldDictId.Open(OpenMode.ForRead);
                    if (fldDict.Contains(fldEntryName))
                    {
                        ObjectId fldId = fldDict.GetAt(fldEntryName);
                        if (fldId != ObjectId.Null) fieldsId = fldId;
                    }
                    fldDict.Close();
                    fldDict.Dispose();
                }
            }
            extDict.Close();
            return fieldsId;
        }
        /// <summary>
        /// Returns 64 in a 64-bit process and 32 otherwise, so dtFindLinkedObjectId takes the matching branch.
        /// </summary>
        private static int GetDllArchitecture() //Gets the needed Dll Archiktecture
        {
            return IntPtr.Size * 8;
        }
        /// <summary>
        /// Returns the LinkedObjectId of a Field. Zero if not found
        /// </summary>
        /// <param name="_Field">The field</param>
        /// <returns></returns>
        internal static ObjectId dtFindLinkedObjectId(this Field _Field)
        {
            ObjectId aOID = ObjectId.Null;
            string code = _Field.GetFieldCode();
            int pos = code.IndexOf(@"%<\_ObjId ");//AcExtObjIdSearchString
            // A match at position 0 is ignored, so the tag is found only when some text precedes
            // it. A missing closing ">%" makes Remove throw, and a non-numeric value makes Convert
            // throw.
            if (pos > 0)
            {
                int start = pos + @"%<\_ObjId ".Length;
                string zw = code.Substring(start);
                int end = zw.IndexOf(">%");
                string str2 = zw.Remove(end);
                IntPtr id;
                id = new IntPtr();
                if (64 == GetDllArchitecture())
                {
                    id = (IntPtr)Convert.ToInt64(str2);
                }
                else
                {
                    id = (IntPtr)Convert.ToInt32(str2);
                }
                aOID = new ObjectId(id);
            }
            return aOID;
        }
    }
}
