/*
 * Stores and reads lists of typed values as Xrecords in an object's extension dictionary under a
 * string key, and converts ObjectIds to and from hexadecimal handle strings. GetXdata, the
 * AppendXDictAt overloads and ObjectID2Handle open objects through the database's TopTransaction,
 * so the caller must already have started a transaction and later commits or aborts it. The
 * MakeXRecord overloads wrap values into a ResultBuffer, and GetTypedValue chooses the DXF group
 * code for each value from its runtime type. Handle2ObjectID resolves handles against the working
 * database.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;


namespace AcObjectExtensions
{
    public static class XDictionary
    {
        /// <summary>
        /// Returns the values of the Xrecord stored under the key, in stored order. It returns an
        /// empty list when the id is ObjectId.Null, the object has no extension dictionary, the key
        /// is absent or the record holds no data.
        /// </summary>
        public static List<TypedValue> GetXdata(ObjectId _oid, string _ApplicationNameDisplayed)
        {
            List<TypedValue> _returnValues = new List<TypedValue>();
            if (_oid != ObjectId.Null)
            {
                Database _db = _oid.Database;
                // TopTransaction is null when the caller has not started a transaction, and
                // GetObject on it then throws.
                Transaction _oTransaction = _db.TransactionManager.TopTransaction;
                // Works in the caller's top transaction and leaves it open.
                {
                    DBObject _dbo = _oTransaction.GetObject(_oid, OpenMode.ForRead);
                    if (_dbo.ExtensionDictionary != ObjectId.Null)
                    {
                        ObjectId extDic = _dbo.ExtensionDictionary;
                        DBObject dboxDic = _oTransaction.GetObject(extDic, OpenMode.ForRead);

                        DBDictionary dbDict = dboxDic as DBDictionary;

                        if (dbDict.Contains(_ApplicationNameDisplayed))
                        {
                            // GetAt yields the entry's ObjectId, which must be opened separately
                            // to reach the Xrecord contents.
                            ObjectId oXRecordID = (ObjectId)dbDict.GetAt(_ApplicationNameDisplayed);
                            Xrecord oXRecord = (Xrecord)_oTransaction.GetObject(oXRecordID, OpenMode.ForRead);

                            ResultBuffer rb = oXRecord.Data;
                            if (rb != null)
                            foreach (TypedValue tv in rb)
                            {
                                _returnValues.Add(tv);
                            }
                            oXRecord.Close();
                        }
                        dboxDic.Close();
                        _dbo.Close();
                    }
                }
            }
            return _returnValues;
        }

        /// <summary>
        /// Converts the values with MakeXRecord(object[]), so nulls are dropped and ints get code
        /// 90. Creates the extension dictionary only when it is missing, and returns without effect
        /// for ObjectId.Null.
        /// </summary>
        public static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, object[] _Datas)
        {
            if (_oid != ObjectId.Null)
            {
                Database _db = _oid.Database;
                Transaction _oTransaction = _db.TransactionManager.TopTransaction;
                {
                    DBObject _dbo = _oTransaction.GetObject(_oid, OpenMode.ForWrite);

                    Xrecord oXRecord = MakeXRecord(_Datas);

                    if (_dbo.ExtensionDictionary == ObjectId.Null)
                    {
                        _dbo.CreateExtensionDictionary();
                    }
                    ObjectId extDic = _dbo.ExtensionDictionary;
                    DBObject dboxDic = _oTransaction.GetObject(extDic, OpenMode.ForWrite);

                    DBDictionary dbDict = dboxDic as DBDictionary;
                    // SetAt puts the new record into the dictionary under the key, replacing any
                    // entry already stored under it.
                    dbDict.SetAt(_ApplicationNameDisplayed, oXRecord);

                    // Registers the new record with the transaction, so it is committed or rolled
                    // back with the caller's work.
                    _oTransaction.AddNewlyCreatedDBObject(oXRecord, true);

                    dboxDic.Close();
                    _dbo.Close();
                }
            }
        }
        /// <summary>
        /// Unlike the object[] overload, this does not test for ObjectId.Null and calls
        /// CreateExtensionDictionary without first checking for an existing one; the values are
        /// stored exactly as given.
        /// </summary>
        public static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, TypedValue[] _Datas)
        {
            Database _db = _oid.Database;
            Transaction _oTransaction = _db.TransactionManager.TopTransaction;
            {

                DBObject _dbo = _oTransaction.GetObject(_oid, OpenMode.ForWrite);

                Xrecord oXRecord = MakeXRecord(_Datas);

                _dbo.CreateExtensionDictionary();
                ObjectId extDic = _dbo.ExtensionDictionary;
                DBObject dboxDic = _oTransaction.GetObject(extDic, OpenMode.ForWrite);

                DBDictionary dbDict = dboxDic as DBDictionary;
                dbDict.SetAt(_ApplicationNameDisplayed, oXRecord);

                _oTransaction.AddNewlyCreatedDBObject(oXRecord, true);

                dboxDic.Close();
                _dbo.Close();
            }
        }
        /// <summary>
        /// Same steps as the TypedValue[] overload, but the caller's ResultBuffer becomes the
        /// record's data unchanged.
        /// </summary>
        public static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, ResultBuffer _Datas)
        {
            Database _db = _oid.Database;
            Transaction _oTransaction = _db.TransactionManager.TopTransaction;
            {

                DBObject _dbo = _oTransaction.GetObject(_oid, OpenMode.ForWrite);

                Xrecord oXRecord = MakeXRecord(_Datas);

                _dbo.CreateExtensionDictionary();
                ObjectId extDic = _dbo.ExtensionDictionary;
                DBObject dboxDic = _oTransaction.GetObject(extDic, OpenMode.ForWrite);

                DBDictionary dbDict = dboxDic as DBDictionary;
                dbDict.SetAt(_ApplicationNameDisplayed, oXRecord);

                _oTransaction.AddNewlyCreatedDBObject(oXRecord, true);

                dboxDic.Close();
                _dbo.Close();
            }
        }

        /// <summary>
        /// Null entries are skipped, and each other value is coded by GetTypedValue in non-xdata
        /// mode with ints on code 90. For example {"A", 2.5, 7} gives (1,"A"), (1040,2.5), (90,7).
        /// </summary>
        public static Xrecord MakeXRecord(object[] _datas)
        {
            Xrecord returnRecord = new Xrecord();

            ResultBuffer rb = new ResultBuffer();
            foreach (object _item in _datas)
            {
                if (_item != null)
                {
                    rb.Add(GetTypedValue(_item, false, 90));
                }
            }
            returnRecord.Data = rb;
            return returnRecord;
        }
        public static Xrecord MakeXRecord(ResultBuffer _rb)
        {
            Xrecord returnRecord = new Xrecord();
            // Wraps the caller's buffer as the record's data without copying its values.
            returnRecord.Data = _rb;
            return returnRecord;
        }
        public static Xrecord MakeXRecord(TypedValue[] _datas)
        {
            Xrecord returnRecord = new Xrecord();

            ResultBuffer rb = new ResultBuffer();
            foreach (TypedValue tv in _datas)
            {
                rb.Add(tv);
            }

            returnRecord.Data = rb;
            return returnRecord;
        }
        /// <summary>
        /// Unlike the single-argument object[] overload, this skips no entries: a null item makes
        /// GetType throw. Ints get the given code, for example 70 turns 5 into (70,5).
        /// </summary>
        public static Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
        {
            Xrecord returnRecord = new Xrecord();

            ResultBuffer rb = new ResultBuffer();
            foreach (object _item in _datas)
            {
                rb.Add(GetTypedValue(_item, false, _IntAsDxfCode));
            }

            returnRecord.Data = rb;
            return returnRecord;
        }

        /// <summary>
        /// Xdata-style coding by exact runtime type, so derived or unlisted types fall through.
        /// Point2d and Point3d both get 1010, and an ObjectId is stored as its handle string under
        /// 1005. A null argument throws on GetType.
        /// </summary>
        public static TypedValue GetTypedValue(object _obj)
        {
            System.Type _type = _obj.GetType();
            if (_type == typeof(string))
            {
                return new TypedValue(1000, (string)_obj);
            }
            else if (_type == typeof(double))
            {
                return new TypedValue(1040, (double)_obj);
            }
            else if (_type == typeof(int))
            {
                return new TypedValue(1070, (int)_obj);
            }
            else if (_type == typeof(ObjectId))
            {
                return new TypedValue(1005, ObjectID2Handle((ObjectId)_obj));
            }
            else if (_type == typeof(Point2d))
            {
                return new TypedValue(1010, (Point2d)_obj);
            }
            else if (_type == typeof(Point3d))
            {
                return new TypedValue(1010, (Point3d)_obj);
            }
            else if (_type == typeof(LayerTableRecord))
            {
                return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
            }
            // Unmatched types, such as long or float, yield a default TypedValue instead of an
            // error.
            return new TypedValue();
        }
        public static TypedValue GetTypedValue(object _obj, bool _asXData, int _IntegerAsDxfCode)
        {
            // Only ints and strings depend on _asXData; the codes for every other type stay fixed.
            // With _IntegerAsDxfCode 70, an int becomes code 1070 in xdata mode and code 70
            // otherwise.
            int Helper = 0;
            if (_asXData)
                Helper = 1000;

            System.Type _type = _obj.GetType();
            if (_type == typeof(string))
            {
                if (_asXData)
                {
                    return new TypedValue(1000, (string)_obj);
                }
                else
                {
                    return new TypedValue(1, (string)_obj);
                }
            }
            else if (_type == typeof(double))
            {
                return new TypedValue(1040, (double)_obj);
            }
            else if (_type == typeof(int))
            {
                return new TypedValue(_IntegerAsDxfCode + Helper, (int)_obj);
            }
            else if (_type == typeof(short))
            {
                // Shorts always use 5003 and are not affected by _IntegerAsDxfCode.
                return new TypedValue(5003, (short)_obj);
            }
            else if (_type == typeof(ObjectId))
            {
                return new TypedValue(1005, ObjectID2Handle((ObjectId)_obj));
            }
            else if (_type == typeof(Point2d))
            {
                return new TypedValue(1010, (Point2d)_obj);
            }
            else if (_type == typeof(Point3d))
            {
                // Here Point3d takes 1011, while the single-argument overload gives it 1010.
                return new TypedValue(1011, (Point3d)_obj);
            }
            else if (_type == typeof(bool))
            {
                // Both bool cases store the value -1; only the group code, 5021 or 5019, tells
                // true from false.
                if ((bool)_obj == true)
                {
                    return new TypedValue(5021, -1);
                }
                else
                {
                    return new TypedValue(5019, -1);
                }
            }
            else if (_type == typeof(LayerTableRecord))
            {
                return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
            }
            // Unmatched types yield a default TypedValue.
            return new TypedValue();
        }


        /// <summary>
        /// Gibt die ObjectID als Handle im String Format zurück
        /// </summary>
        /// <param name="_oID">ObjetctID der Entität</param>
        /// <returns>Handle als String</returns>
        /// <remarks>Handle als Hexadezimalzahl: a#...</remarks> 
        public static string ObjectID2Handle(ObjectId _oID)
        {
            // Opens the object for reading in the caller's top transaction, so a transaction must
            // be active.
            string _returnSt = "";
            // Works in the caller's top transaction and leaves it open.
            Transaction _oTransaction = _oID.Database.TransactionManager.TopTransaction;
            {
                // Zeichnungsobjekt lesend öffnen
                DBObject _myentity = _oTransaction.GetObject(_oID, OpenMode.ForRead);
                // Handle.ToString gives the handle as hexadecimal digits, the same form
                // Handle2ObjectID parses back.
                _returnSt = _myentity.Handle.ToString();
                _myentity.Close();
                _myentity.Dispose();
            }
            return _returnSt;
        }
        /// <summary>
        /// Gibt die ObjectId anahnd des Handles in der gegebenen Zeichnung zurück
        /// </summary>
        /// <param name="_handleStr">zu konvertierendes Handle</param>
        /// <returns>die Entitäts-ID</returns>
        public static ObjectId Handle2ObjectID(string _handleStr)
        {
            // Parses the string as base-16, for example "1A3" becomes 419, and looks it up in the
            // working database, not necessarily the drawing the handle came from.
            try
            {
                Database _db = HostApplicationServices.WorkingDatabase;
                Int64 _HEXnummer = Convert.ToInt64(_handleStr, 16);
                Handle _myhandle = new Handle(_HEXnummer);
                // The false argument asks for an existing id only, so no new id is created for an
                // unknown handle.
                ObjectId _moid = _db.GetObjectId(false, _myhandle, 0);
                return _moid;
            }
            catch { }
            return new ObjectId();
        }

    }
}
