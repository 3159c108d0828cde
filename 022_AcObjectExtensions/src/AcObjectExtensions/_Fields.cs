/*
 * Extension methods attach a custom drawing property field to attribute references, single-line
 * text and multiline text, and read field links back from objects. Each setter fills the property
 * name into the field code template, sets the field on the object, registers it with the caller's
 * transaction and evaluates it against the object's database, so the object must already belong to
 * a database and a transaction must be open. dtGetField walks the attribute's extension dictionary
 * to the ACAD_FIELD subdictionary and its TEXT entry. dtFindLinkedObjectId cuts an object id
 * number out of a field code and turns it into an ObjectId, using the process pointer width to
 * choose the parse.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
  public static class _Fields
  {

    private const string fldDictName = "ACAD_FIELD";

    private const string fldEntryName = "TEXT";

    /// <summary>
    /// The #PROPERTYNAME# placeholder is replaced by the setters, so "Author" gives %&lt;\AcVar
    /// CustomDP.Author&gt;%.
    /// </summary>
    public const string _CustomDwgProperty = @"%<\AcVar CustomDP.#PROPERTYNAME#>%";

    public static void dtSetField_CustomDwgProperty(
      this AttributeReference _att, Transaction _tr, string _PropertyName)
    {
      string FieldCode = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
      Field fld = new Field(FieldCode);
      _att.SetField(fld);
      // Registering the new field with the caller's transaction lets it be committed or rolled
      // back together with the text object it was set on.
      _tr.AddNewlyCreatedDBObject(fld, true);
      fld.Evaluate(63, _att.Database);
      return;
    }

    public static void dtSetField_CustomDwgProperty(
      this DBText _att, Transaction _tr, string _PropertyName)
    {
      string FieldCode = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
      Field fld = new Field(FieldCode);
      _att.SetField(fld);
      _tr.AddNewlyCreatedDBObject(fld, true);
      fld.Evaluate(63, _att.Database);
      return;
    }

    public static void dtSetField_CustomDwgProperty(
      this MText _att, Transaction _tr, string _PropertyName)
    {
      string FieldCode = _CustomDwgProperty.Replace("#PROPERTYNAME#", _PropertyName);
      Field fld = new Field(FieldCode);
      _att.SetField(fld);
      _tr.AddNewlyCreatedDBObject(fld, true);
      fld.Evaluate(63, _att.Database);
      return;
    } // METHOD

    /// <summary>
    /// Returns ObjectId.Null when the attribute has no extension dictionary or no field entry.
    /// </summary>
    public static ObjectId dtGetField(this AttributeReference _att)
    {
      ObjectId rObjId = ObjectId.Null;
      if (_att.ExtensionDictionary.IsNull) return rObjId;
      // Objects are opened directly, not through a transaction, so each one is closed before the
      // method returns.
      DBDictionary dict = (DBDictionary)_att.ExtensionDictionary.Open(OpenMode.ForRead);
      if (dict.Contains(fldDictName))
      {
        ObjectId fldDictId = dict.GetAt(fldDictName);
        // A present key with a null id is treated the same as a missing entry.
        if (fldDictId != ObjectId.Null)
        {
          DBDictionary fldDict = (DBDictionary)fldDictId.Open(OpenMode.ForRead);
          if (fldDict.Contains(fldEntryName))
          {
            ObjectId fldTextObjId = fldDict.GetAt(fldEntryName);
            if (fldTextObjId != ObjectId.Null)
            {
              rObjId = fldTextObjId;
            }
          }
          fldDict.Close();
          fldDict.Dispose();
        }
      }
      dict.Close();
      return rObjId;
    }

    private static int GetDllArchitecture()
    {
      // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, giving 64 or 32.
      return IntPtr.Size * 8;
    }

    public static ObjectId dtFindLinkedObjectId(this Field _Field)
    {
      ObjectId rObjId = ObjectId.Null;
      string FieldCode = _Field.GetFieldCode();
      int idxLocation = FieldCode.IndexOf(@"%<\_ObjId ");
      // When the id marker is not found, the result stays ObjectId.Null.
      if (idxLocation > 0)
      {
        int idxValueStart = idxLocation + @"%<\_ObjId ".Length;
        string TmpStr1 = FieldCode.Substring(idxValueStart);
        int idxValueEnd = TmpStr1.IndexOf(">%");
        // For a code containing %<\_ObjId 2130567432>%, TmpStr1 starts with 2130567432>%,
        // idxValueEnd is 10 and TheId becomes 2130567432.
        string TheId = TmpStr1.Remove(idxValueEnd);
        IntPtr ptr;
        // GetDllArchitecture reports the pointer width of the host process, which selects the parse.
        if (64 == GetDllArchitecture())
        {
          // Convert throws a FormatException on non-numeric text and an OverflowException when the
          // number does not fit the chosen width.
          ptr = new IntPtr(System.Convert.ToInt64(TheId));
        }
        else
        {
          ptr = new IntPtr(System.Convert.ToInt32(TheId));
        }
        rObjId = new ObjectId(ptr);
        return rObjId;
      }
      return rObjId;
    }



  }
}
