using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

namespace AcObjectExtensions
{
  /// <summary>
  /// Reads and writes Xrecords stored under a key in an object's extension dictionary, and converts
  /// values to TypedValue entries for them.
  /// </summary>
  internal static class XDictionary
  {
    /// <summary>
    /// Returns the entries of the Xrecord stored under the given key, or an empty list when the id
    /// is null, the object has no extension dictionary or the key is absent. Needs an open top
    /// transaction.
    /// </summary>
    internal static List<TypedValue> GetXdata(ObjectId _oid, string _ApplicationNameDisplayed)
    {
      List<TypedValue> DataOld = new List<TypedValue>();
      if (_oid != ObjectId.Null)
      {
        Database db = _oid.Database;
        Transaction tr = db.TransactionManager.TopTransaction;
        // Works in the caller's top transaction and leaves it open.
        {
          DBObject dbo = tr.GetObject(_oid, OpenMode.ForRead);
          if (dbo.ExtensionDictionary != ObjectId.Null)
          {
            ObjectId xID = dbo.ExtensionDictionary;
            DBObject dBObject = tr.GetObject(xID, OpenMode.ForRead);
            DBDictionary xDict = (DBDictionary)dBObject; //Get the Extension dictionary
            if (xDict.Contains(_ApplicationNameDisplayed) == true)
            {
              ObjectId oID = xDict.GetAt(_ApplicationNameDisplayed); //Get the XRecord
              Xrecord xRecord = (Xrecord)tr.GetObject(oID, OpenMode.ForRead);
              ResultBuffer Data = xRecord.Data;
              // Entries are copied one by one so the returned list does not depend on the
              // Xrecord's own buffer.
              if (Data != null)
              foreach (TypedValue value in Data)
              {
                DataOld.Add(value);
              }
              xRecord.Close();
            }
            dBObject.Close();
            dbo.Close();
          }
        }
      }
      return DataOld;
    }

    /// <summary>
    /// Écrire et ajouter des informations d'extension
    /// </summary>
    /// <param name="_oid"></param>
    /// <param name="_ApplicationNameDisplayed"></param>
    /// <param name="_Datas"></param>
    internal static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, object[] _Datas)
    {
      if (_oid != ObjectId.Null)
      {
        Database db = _oid.Database;
        Transaction tr = db.TransactionManager.TopTransaction;
        {
          DBObject dboWall = tr.GetObject(_oid, OpenMode.ForWrite);
          //Create an Xrecord with the informations
          Xrecord xRecord = MakeXRecord(_Datas);
          // The dictionary is created only when missing, so records stored under other keys are
          // kept.
          if (dboWall.ExtensionDictionary == ObjectId.Null)
          {
            dboWall.CreateExtensionDictionary();
          }
          ObjectId xID = dboWall.ExtensionDictionary;
          DBObject dBObject = tr.GetObject(xID, OpenMode.ForWrite);
          DBDictionary xDict = (DBDictionary)dBObject; //Get the Extension dictionary                          
          // SetAt replaces an entry with the same key, so writing twice under one key keeps only
          // the last record.
          xDict.SetAt(_ApplicationNameDisplayed, xRecord); //Set the XRecord in the xdictionary
          // The new Xrecord must be registered with the transaction after it is added to the
          // dictionary, or it is not committed with it.
          tr.AddNewlyCreatedDBObject(xRecord, true);

          dBObject.Close();
          dboWall.Close();
        }
      }
    }

    /// <summary>
    /// Écrire et ajouter des informations d'extension
    /// </summary>
    /// <param name="_oid"></param>
    /// <param name="_ApplicationNameDisplayed"></param>
    /// <param name="_Datas"></param>
    internal static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, TypedValue[] _Datas)
    {
      Database db = _oid.Database;
      Transaction tr = db.TransactionManager.TopTransaction;
      {
        DBObject dboWall = tr.GetObject(_oid, OpenMode.ForWrite);
        //Create an Xrecord with the informations
        Xrecord xRecord = MakeXRecord(_Datas);
        // CreateExtensionDictionary is called without first checking whether the object already
        // has one.
        dboWall.CreateExtensionDictionary();
        ObjectId xID = dboWall.ExtensionDictionary;
        DBObject dBObject = tr.GetObject(xID, OpenMode.ForWrite);
        DBDictionary xDict = (DBDictionary)dBObject; //Get the Extension dictionary                          
        xDict.SetAt(_ApplicationNameDisplayed, xRecord); //Set the XRecord in the xdictionary
        tr.AddNewlyCreatedDBObject(xRecord, true);

        dBObject.Close();
        dboWall.Close();
      }
    }

    /// <summary>
    /// Écrire et ajouter des informations d'extension
    /// </summary>
    /// <param name="_oid"></param>
    /// <param name="_ApplicationNameDisplayed"></param>
    /// <param name="_Datas"></param>
    internal static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, ResultBuffer _Datas)
    {
      Database db = _oid.Database;
      Transaction tr = db.TransactionManager.TopTransaction;
      {
        DBObject dboWall = tr.GetObject(_oid, OpenMode.ForWrite);
        //Create an Xrecord with the informations
        Xrecord xRecord = MakeXRecord(_Datas);
        dboWall.CreateExtensionDictionary();
        ObjectId xID = dboWall.ExtensionDictionary;
        DBObject dBObject = tr.GetObject(xID, OpenMode.ForWrite);
        DBDictionary xDict = (DBDictionary)dBObject; //Get the Extension dictionary                          
        xDict.SetAt(_ApplicationNameDisplayed, xRecord); //Set the XRecord in the xdictionary
        tr.AddNewlyCreatedDBObject(xRecord, true);

        dBObject.Close();
        dboWall.Close();
      }
    }

    /// <summary>
    /// Make a Xrecord for AppendXDictAt from Object[]
    /// </summary>
    /// <param name="_datas"></param>
    /// <returns></returns>
    internal static Xrecord MakeXRecord(object[] _datas)
    {
      Xrecord xrec = new Xrecord();
      ResultBuffer resBuf = new ResultBuffer();
      foreach (object _data in _datas)
      {
        if (_data != null)
        {
          resBuf.Add(GetTypedValue(_data, false, 90));
        }
      }
      xrec.Data = resBuf;

      return xrec;
    }

    /// <summary>
    /// Make a Xrecord for AppendXDictAt from ResultBuffer
    /// </summary>
    /// <param name="_rb"></param>
    /// <returns></returns>
    internal static Xrecord MakeXRecord(ResultBuffer _rb)
    {
      Xrecord xrec = new Xrecord() { Data = _rb};
      return xrec;
    }

    /// <summary>
    /// Make a Xrecord for AppendXDictAt from TypedValue[]
    /// </summary>
    /// <param name="_datas"></param>
    /// <returns></returns>
    internal static Xrecord MakeXRecord(TypedValue[] _datas)
    {
      Xrecord xrec = new Xrecord();
      ResultBuffer resBuf = new ResultBuffer();
      foreach (TypedValue _data in _datas)
      {
        resBuf.Add(_data);
      }
      xrec.Data = resBuf;

      return xrec;
    }

    /// <summary>
    /// Like the object[] overload, but ints use the given group code and null items are not
    /// skipped, so a null item throws in GetTypedValue.
    /// </summary>
    internal static Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
    {
      Xrecord xrec = new Xrecord();
      ResultBuffer resBuf = new ResultBuffer();
      foreach (object _data in _datas)
      {
        resBuf.Add(GetTypedValue(_data, false, _IntAsDxfCode));
      }
      xrec.Data = resBuf;

      return xrec;
    }

    /// <summary>
    /// Find the AutoCAD acceptable DXF code for a given object type
    /// </summary>
    /// <param name="_obj"></param>
    /// <returns></returns>
    internal static TypedValue GetTypedValue(object _obj)
    {
      Type theType = _obj.GetType();

      if (theType == typeof(string))
      {
        return new TypedValue(1000, (string)_obj);
      }
      else if (theType == typeof(double))
      {
        return new TypedValue(1040, (double)_obj);
      }
      else if (theType == typeof(int))
      {
        return new TypedValue(1070, (int)_obj);
      }
      else if (theType == typeof(ObjectId))
      {
        // Ids are stored as handle strings, which stay the same between sessions, while ObjectIds
        // do not.
        return new TypedValue(1005, ObjectID2Handle((ObjectId)_obj));
      }
      else if (theType == typeof(Point2d))
      {
        // Point2d and Point3d both use code 1010 here, unlike the other overload, which uses 1011
        // for Point3d.
        return new TypedValue(1010, (Point2d)_obj);
      }
      else if (theType == typeof(Point3d))
      {
        return new TypedValue(1010, (Point3d)_obj);
      }
      else if (theType == typeof(LayerTableRecord))
      {
        return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
      }
      else { return new TypedValue(); }
    }

    /// <summary>
    /// Find the AutoCAD acceptable DXF code for a given object type
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="_IntegerAsDxfCode"></param>
    /// <returns></returns>
    internal static TypedValue GetTypedValue(object _obj, bool _asXData, int _IntegerAsDxfCode)
    {
      int _OffsetXData = 0;
      if (_asXData) _OffsetXData = 1000;
      Type theType = _obj.GetType();

      if (theType == typeof(string))
      {
        if (_asXData) return new TypedValue(1000, (string)_obj);
        return new TypedValue(1, (string)_obj); //normal data
      }
      else if (theType == typeof(double))
      {
        return new TypedValue(1040, (double)_obj);
      }
      else if (theType == typeof(int))
      {
        return new TypedValue(_IntegerAsDxfCode + _OffsetXData, (int)_obj);
      }
      else if (theType == typeof(short))
      {
        return new TypedValue(5003, (short)_obj);
      }
      else if (theType == typeof(ObjectId))
      {
        return new TypedValue(1005, ObjectID2Handle((ObjectId)_obj));
      }
      else if (theType == typeof(Point2d))
      {
        return new TypedValue(1010, (Point2d)_obj);
      }
      else if (theType == typeof(Point3d))
      {
        return new TypedValue(1011, (Point3d)_obj);
      }
      else if (theType == typeof(bool))
      {
        // A bool is written as code 5021 for true and 5019 for false, each with the value -1, so
        // the group code carries the value.
        if ((bool)_obj == true) return new TypedValue(5021, -1);
        return new TypedValue(5019, -1);
      }
      else if (theType == typeof(LayerTableRecord))
      {
        return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
      }
      else { return new TypedValue(); }
    }

    /// <summary>
    /// Return a element's objectID as string
    /// </summary>
    /// <param name="_oID"></param>
    /// <returns></returns>
    internal static string ObjectID2Handle(ObjectId _oID)
    {
      string _Handle = "";

      Transaction tr = _oID.Database.TransactionManager.TopTransaction;
      {
        DBObject ent = tr.GetObject(_oID, OpenMode.ForRead);
        _Handle = ent.Handle.ToString();
        ent.Close();
        ent.Dispose();
      }
      return _Handle;
    }

    /// <summary>
    /// Return a element's objectID as string from its handle string
    /// </summary>
    /// <param name="_handleStr"></param>
    /// <returns></returns>
    internal static ObjectId Handle2ObjectID(string _handleStr)
    {
      Database _db = Application.DocumentManager.MdiActiveDocument.Database;

      try
      {
        Handle _handle = new Handle();
        // Base 16 matches the form produced by Handle.ToString in ObjectID2Handle.
        long _longHandle = System.Convert.ToInt64(_handleStr, 16);
        _handle = new Handle(_longHandle);

        //it might return null
        ObjectId _oID = _db.GetObjectId(false, _handle, 0);
        return _oID;
      }
      catch
      {
      }
      return new ObjectId();
    }
  }
}
