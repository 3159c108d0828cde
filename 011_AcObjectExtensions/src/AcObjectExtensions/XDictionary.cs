/*
 * Stores named Xrecords in an object's extension dictionary and reads them back, using the Teigha
 * database API. GetXdata goes from the object to its extension dictionary to the Xrecord under the
 * given key, then copies its TypedValues into a list. The AppendXDictAt overloads build an Xrecord
 * with a MakeXRecord overload, open or create the extension dictionary, and store the record under
 * the key. GetTypedValue maps .NET values to DXF-coded TypedValues, turning an ObjectId into its
 * handle string through ObjectID2Handle; Handle2ObjectID turns a hex handle string back into an
 * id. Every method that opens objects works inside the caller's top transaction, except
 * Handle2ObjectID, which looks up the working database directly.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace AcObjectExtensions
{
    /// <summary>
    /// Stellt Klassenerweiterungen wie eigentliche Punktwerte, Werkzeuge wie spezifische Strecken uvm.
    /// Darstellung, 
    /// </summary>
    static class XDictionary
    {
        /// <summary>
        /// liest von einem Objekt die Daten des resultierenden Xrecords aus dem XDictionary(objekt b ezogen) aus und gibt diese zurück
        /// </summary>
        /// <param name="_oid">Objektid der Xrecords</param>
        /// <param name="_ApplicationNameDisplayed">Applikationsname im XDictionary</param>
        /// <returns>Datenlist von TypedValues</returns>
        internal static List<TypedValue> GetXdata(ObjectId _oid, string _ApplicationNameDisplayed)
        {
            // The list stays empty for a null id, for an object without an extension dictionary,
            // or when the key is missing.
            List<TypedValue> xdata = new List<TypedValue>();
            if (_oid != ObjectId.Null)
            {
                Database acCurDb = _oid.Database;
                // Requires an active transaction started by the caller. That transaction stays
                // open and remains owned by the caller.
                Transaction _trx = acCurDb.TransactionManager.TopTransaction;
                {
                    DBObject obj = _trx.GetObject(_oid, OpenMode.ForRead);
                    if (obj.ExtensionDictionary != ObjectId.Null)
                    {
                        ObjectId _extDicObjId = obj.ExtensionDictionary;
                        DBObject _extDicObj = _trx.GetObject(_extDicObjId, OpenMode.ForRead);
                        DBDictionary _acExtDic = _extDicObj as DBDictionary;
                        // Only the entry under this exact key is read; other entries in the
                        // dictionary are left alone.
                        if (_acExtDic.Contains(_ApplicationNameDisplayed))
                        {
                            ObjectId _xrecObjId = _acExtDic.GetAt(_ApplicationNameDisplayed);
                            Xrecord _xrec = (Xrecord)_trx.GetObject(_xrecObjId, OpenMode.ForRead);
                            ResultBuffer _rb = _xrec.Data;
                            // An Xrecord with no data gives a null buffer, which yields an empty
                            // list.
                            if (_rb != null)
                            foreach (TypedValue _tv in _rb)
                            {
                                xdata.Add(_tv);
                            }
                            _xrec.Close();
                        }
                        _extDicObj.Close();
                        obj.Close();
                    }
                }
            }
            return xdata;
        }

        internal static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, object[] _Datas)
        {
            if (_oid != ObjectId.Null)
            {
                Database acCurDb = _oid.Database;
                // Like GetXdata, this works in the caller's top transaction and leaves it open.
                Transaction _trx = acCurDb.TransactionManager.TopTransaction;
                {
                    // Opened for write because CreateExtensionDictionary and the later SetAt
                    // change the object.
                    DBObject _obj = _trx.GetObject(_oid, OpenMode.ForWrite);
                    // Null array elements are skipped, and ints get group code 90, through
                    // MakeXRecord(object[]).
                    Xrecord _xrec = MakeXRecord(_Datas);

                    // A dictionary is created only when the object has none, so existing entries
                    // under other keys are kept.
                    if (_obj.ExtensionDictionary == ObjectId.Null)
                    {
                        _obj.CreateExtensionDictionary();
                    }
                    ObjectId _extDicObjId = _obj.ExtensionDictionary;
                    DBObject _extDicObj = _trx.GetObject(_extDicObjId, OpenMode.ForWrite);
                    DBDictionary _acExtDic = _extDicObj as DBDictionary;

                    // SetAt stores the record under the key, replacing any entry already there
                    // with that key.
                    _acExtDic.SetAt(_ApplicationNameDisplayed, _xrec);
                    // The new Xrecord must be registered so it is committed or rolled back with
                    // the caller's transaction.
                    _trx.AddNewlyCreatedDBObject(_xrec, true);
                    _extDicObj.Close();
                    _obj.Close();
                }
            }
        }

        /// <summary>
        /// Same sequence as the object[] overload, but the TypedValues are stored as given, and
        /// CreateExtensionDictionary is called without first checking the id or an existing
        /// dictionary.
        /// </summary>
        internal static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, TypedValue[] _Datas)
        {
            Database acCurDb = _oid.Database;
            Transaction _trx = acCurDb.TransactionManager.TopTransaction;
            {
                DBObject _obj = _trx.GetObject(_oid, OpenMode.ForWrite);
                Xrecord _xrec = MakeXRecord(_Datas);

                _obj.CreateExtensionDictionary();
                ObjectId _extDicObjId = _obj.ExtensionDictionary;
                DBObject _extDicObj = _trx.GetObject(_extDicObjId, OpenMode.ForWrite);
                DBDictionary _acExtDic = _extDicObj as DBDictionary;

                _acExtDic.SetAt(_ApplicationNameDisplayed, _xrec);
                _trx.AddNewlyCreatedDBObject(_xrec, true);
                _extDicObj.Close();
                _obj.Close();
            }
        }

        internal static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, ResultBuffer _Datas)
        {
            Database acCurDb = _oid.Database;
            Transaction _trx = acCurDb.TransactionManager.TopTransaction;
            {
                DBObject _obj = _trx.GetObject(_oid, OpenMode.ForWrite);
                // The caller's buffer becomes the Xrecord's data as it is, with no conversion of
                // its values.
                Xrecord _xrec = MakeXRecord(_Datas);

                _obj.CreateExtensionDictionary();
                ObjectId _extDicObjId = _obj.ExtensionDictionary;
                DBObject _extDicObj = _trx.GetObject(_extDicObjId, OpenMode.ForWrite);
                DBDictionary _acExtDic = _extDicObj as DBDictionary;

                _acExtDic.SetAt(_ApplicationNameDisplayed, _xrec);
                _trx.AddNewlyCreatedDBObject(_xrec, true);
                _extDicObj.Close();
                _obj.Close();
            }
        }

        /// <summary>
        /// Example: {"A", 3, 2.5} gives (DxfCode.Text, "A"), (90, 3) and (ExtendedDataReal, 2.5),
        /// because _asXData is false and integers use code 90.
        /// </summary>
        internal static Xrecord MakeXRecord(object[] _datas)
        {
            Xrecord _ret = new Xrecord();
            ResultBuffer _rb = new ResultBuffer();
            foreach (object _data in _datas)
            {
                if (_data != null)
                {
                    _rb.Add(GetTypedValue(_data, false, 90));
                }
            }
            _ret.Data = _rb;
            return _ret;
        }

        internal static Xrecord MakeXRecord(ResultBuffer _rb)
        {
            Xrecord _ret = new Xrecord();
            _ret.Data = _rb;
            return _ret;
        }

        /// <summary>
        /// Each TypedValue is copied unchanged and in order.
        /// </summary>
        internal static Xrecord MakeXRecord(TypedValue[] _datas)
        {
            Xrecord _ret = new Xrecord();
            ResultBuffer _rb = new ResultBuffer();
            foreach (TypedValue _data in _datas)
            {
                _rb.Add(_data);
            }
            _ret.Data = _rb;
            return _ret;
        }

        /// <summary>
        /// Unlike MakeXRecord(object[]), null elements are not skipped, so a null reaches GetType
        /// in GetTypedValue and throws.
        /// </summary>
        internal static Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
        {
            Xrecord _ret = new Xrecord();
            ResultBuffer _rb = new ResultBuffer();
            foreach (object _data in _datas)
            {
                _rb.Add(GetTypedValue(_data, false, _IntAsDxfCode));
            }
            _ret.Data = _rb;
            return _ret;
        }

        /// <summary>
        /// Types are matched exactly; any other type, including Int16 or bool, falls through to an
        /// empty TypedValue. Int32 values are tagged ExtendedDataInteger16, and Point2d and Point3d
        /// both use ExtendedDataXCoordinate.
        /// </summary>
        internal static TypedValue GetTypedValue(object _obj)
        {
            Type _type = _obj.GetType();
            if (_type == typeof(System.String))
            {
                return new TypedValue((int)DxfCode.ExtendedDataAsciiString, (String)_obj);
            }
            else if (_type == typeof(System.Double))
            {
                return new TypedValue((int)DxfCode.ExtendedDataReal, (Double)_obj);
            }
            else if (_type == typeof(System.Int32))
            {
                return new TypedValue((int)DxfCode.ExtendedDataInteger16, (Int32)_obj);
            }
            else if (_type == typeof(ObjectId))
            {
                return new TypedValue((int)DxfCode.ExtendedDataHandle, ObjectID2Handle((ObjectId)_obj));
            }
            else if (_type == typeof(Point2d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point2d)_obj);
            }
            else if (_type == typeof(Point3d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point3d)_obj);
            }
            else if (_type == typeof(LayerTableRecord))
            {
                return new TypedValue((int)DxfCode.ExtendedDataLayerName, ((LayerTableRecord)_obj).Name);
            }
            else
            {
                return new TypedValue();
            }
        }

        internal static TypedValue GetTypedValue(object _obj, bool _asXData, int _IntegerAsDxfCode)
        {
            int _offset = 0;
            // In xdata mode, the offset equals the ExtendedDataAsciiString code, so an integer
            // code such as 70 becomes 70 plus that code.
            if (_asXData) { _offset = (int)DxfCode.ExtendedDataAsciiString; }
            Type _type = _obj.GetType();
            if (_type == typeof(System.String))
            {
                if (_asXData)
                {
                    return new TypedValue((int)DxfCode.ExtendedDataAsciiString, (String)_obj);
                }
                else
                {
                    // Outside xdata mode, strings use the plain Text group code.
                    return new TypedValue((int)DxfCode.Text, (String)_obj);
                }
            }
            else if (_type == typeof(System.Double))
            {
                return new TypedValue((int)DxfCode.ExtendedDataReal, (Double)_obj);
            }
            else if (_type == typeof(System.Int32))
            {
                // The integer's group code comes from the caller, shifted by _offset when _asXData
                // is true.
                return new TypedValue((int)_IntegerAsDxfCode + _offset, (Int32)_obj);
            }
            else if (_type == typeof(System.Int16))
            {
                return new TypedValue((int)LispDataType.Int16, (Int16)_obj);
            }
            else if (_type == typeof(Int32))
            {
                return new TypedValue((int)DxfCode.ExtendedDataInteger16, (Int32)_obj);
            }
            else if (_type == typeof(ObjectId))
            {
                return new TypedValue((int)DxfCode.ExtendedDataHandle, ObjectID2Handle((ObjectId)_obj));
            }
            else if (_type == typeof(Point2d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point2d)_obj);
            }
            else if (_type == typeof(Point3d))
            {
                // Unlike the one-argument overload, Point3d is tagged as a world coordinate here.
                return new TypedValue((int)DxfCode.ExtendedDataWorldXCoordinate, (Point3d)_obj);
            }
            else if (_type == typeof(bool))
            {
                // A bool becomes a Lisp T_atom or Nil entry, with -1 as the value in both cases.
                if ((bool)_obj)
                {
                    return new TypedValue((int)LispDataType.T_atom, -1);
                }
                else
                {
                    return new TypedValue((int)LispDataType.Nil, -1);
                }
            }
            else if (_type == typeof(LayerTableRecord))
            {
                return new TypedValue((int)DxfCode.ExtendedDataLayerName, ((LayerTableRecord)_obj).Name);
            }
            else
            {
                // Unmatched types give a default TypedValue, which is still added to the buffer.
                return new TypedValue();
            }
        }

        /// <summary>
        /// Errechnet der Handle-Wert als Zeichkette aus dem ObjectId der übergebenen Zeichnung
        /// </summary>
        /// <param name="_oID">ObjectId in der Zeichnung</param>
        /// <returns>Handle-String</returns>
        internal static String ObjectID2Handle(ObjectId _oID)
        {
            String _backStr = "";
            // Uses the caller's open transaction and leaves it open.
            Transaction _trx = _oID.Database.TransactionManager.TopTransaction;
            {
                // Any database object is accepted, including dictionaries or table records.
                DBObject _ent = _trx.GetObject(_oID, OpenMode.ForRead);
                // Handle.ToString gives the hexadecimal handle text, the form Handle2ObjectID
                // parses.
                _backStr = _ent.Handle.ToString();
                _ent.Close();
                _ent.Dispose();
            }
            return _backStr;
        }

        /// <summary>
        /// Ermittelt die Object-ID aus einem Handlewert (String) innerhalb der aktuellen Zeichnungsumgebung
        /// </summary>
        /// <remarks>
        /// Aufbau: 0xHandle
        /// Beispiel: Object("0x1b5"); bedeutet: Schlüssel =  Handle(0x1b5) [hex-Schreibweise] = Handle(437) [Dezimal-Darstellung]
        /// </remarks>
        /// <param name="_handleStr">Handle-Darstellung als ¢Zeichenkettenwert</param>
        /// <returns>die aktuell erreichte OID</returns>
        static internal ObjectId Handle2ObjectID(String _handleStr)
        {
            Handle _hX;
            ObjectId _oid;
            Database _cdb = HostApplicationServices.WorkingDatabase;
            try
            {
                // Parses base 16, so "2A" gives 42; Convert.ToInt64 also accepts a leading "0x".
                long _dec = Convert.ToInt64(_handleStr, 16);
                _hX = new Handle(_dec);
                // The lookup uses the working database, not the caller's transaction.
                _oid = _cdb.GetObjectId(false, _hX, 0);
                return _oid;
            }
            catch { }
            // Any failure, such as a non-hex string or a handle that cannot be resolved, ends here
            // with the default id, ObjectId.Null.
            return new ObjectId();
        }
    }
}
