using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    /// <summary>
    /// Klasse zum Schreiben, Finden und Auslesen von XDict-Inhalten an einer in der Datenbank gespeicherten Entität, die konform dem TopTransactionModell von AutoCAD ist.
    /// 2017-05-16
    /// </summary>
    public static class XDictionary
    {
        /// <summary>
        /// gibt, falls vorhanden, die Xdict-Information einer im OD-Dictionary hinterlegten Entität
        /// </summary>
        /// <param name="_oid">Entität, dessen ExtensionDictionary-Informationen herausgefunden werden sollen</param>
        /// <param name="_ApplicationNameDisplayed">Suchbegriff des Eintrags innerhalb des ExtensionDictionary</param>
        public static System.Collections.Generic.List<TypedValue> GetXdata(ObjectId _oid, string _ApplicationNameDisplayed)
        {
            System.Collections.Generic.List<TypedValue> _XdataExt = new System.Collections.Generic.List<TypedValue>();

            // Sicherstellen, dass _oid nicht ungültig geworden ist, Vorgehensweise TopTransaction
            if (_oid != ObjectId.Null)
            {


                Database _cdb = _oid.Database;

                // Relies on a transaction the caller has already started; without one,
                // TopTransaction is null and GetObject throws.
                Transaction _ctx = _cdb.TransactionManager.TopTransaction;
                {

                    // The object is opened through the caller's transaction, which then owns it.
                    DBObject _edb = _ctx.GetObject(_oid, OpenMode.ForRead); // entObjekt suchen und lesen

                    if (_edb.ExtensionDictionary != ObjectId.Null)
                    {
                        ObjectId _xid = _edb.ExtensionDictionary;
                        // The false argument refuses erased dictionaries, so GetObject throws when
                        // the extension dictionary is erased.
                        DBObject _xdictObj = _ctx.GetObject(_xid, OpenMode.ForRead, false);
                        DBDictionary _xdict = _xdictObj as DBDictionary;

                        // nach passendem Eintrag im Erweiterungsdictionary suchen, falls gefunden, wird später erst die Liste in den AutoCAD-Datentyp umgewandelt.
                        if (_xdict.Contains(_ApplicationNameDisplayed))
                        {
                            ObjectId _oidXData = _xdict.GetAt(_ApplicationNameDisplayed);
                            Xrecord _Xdata = (Xrecord)(_ctx.GetObject(_oidXData, OpenMode.ForRead));

                            // Only the contents of the Xrecord are copied out; an empty list means
                            // no entry, a null id or no extension dictionary.
                            ResultBuffer _rb = _Xdata.Data;

                            if (_rb != null)
                            foreach (TypedValue _tval in _rb)
                            {
                                _XdataExt.Add(_tval);
                            }
                        }
                    }
                }
            }

            return _XdataExt;
        }



        //------------------------------------------------------------------------------------------------- anhängen
        /// <summary>
        ///  Diese Methode schreibt oder überschreibt den ApplicationNameDisplayed-Eintrag(ApplicationNameDisplayed _ApplicationNameDisplayed) mit den zugewiesenen Daten (Object[] _Datas) im ExtensionDictionary des Objekts (ObjectId _oid).
        /// Tipp: zur Identifizierbarkeit empfehle ich der hinterlegten Funktion
        ///  ObjectId _NachbarOid = XDictionary.Handle2ObjectID(Handle als String );  den entsprechenden Handle des naheliegendsten Objektes an der Methode zu übergeben.
        /// Das Stringelement füge ich einzig und allein deshalb hinzu, um eine einfache Lesbarkeit auch an anderen Stellen zu ermöglichen.
        /// </summary>

        public static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, object[] _Datas)
        {
            if (_oid != ObjectId.Null)
            {
                Database _cdb = _oid.Database;

                Transaction _ctx = _cdb.TransactionManager.TopTransaction;
                {
                    // Opened for write because the extension dictionary may have to be created.
                    DBObject _edb = _ctx.GetObject(_oid, OpenMode.ForWrite);
                    Xrecord _hrec = MakeXRecord(_Datas);



                    // Only this overload checks for an existing dictionary; the TypedValue and
                    // ResultBuffer overloads call CreateExtensionDictionary every time.
                    if (_edb.ExtensionDictionary == ObjectId.Null)
                    {

                        _edb.CreateExtensionDictionary();

                    }

                    ObjectId _xid = _edb.ExtensionDictionary;
                    // The false argument refuses erased dictionaries, so GetObject throws when the
                    // extension dictionary is erased.
                    DBObject _xdictObj = _ctx.GetObject(_xid, OpenMode.ForWrite, false);
                    DBDictionary _xdict = _xdictObj as DBDictionary;





                    // == setAt
                    _xdict.SetAt(_ApplicationNameDisplayed, _hrec); // fügt den Eintrag hinzu
                    // The new Xrecord has to be registered with the transaction after SetAt, so it
                    // is committed or rolled back with it.
                    _ctx.AddNewlyCreatedDBObject(_hrec, true);   // fügt den Eintrag hinzu

                }

            }
        }

        //------------------------------------------------------------------------------------------------- anhängen  überladen
        /// <summary>
        /// Diese Methode schreibt oder überschreibt den ApplicationNameDisplayed-Eintrag(ApplicationNameDisplayed _ApplicationNameDisplayed) mit den zugewiesenen Daten (TypedValue[] _Datas) im ExtensionDictionary des Objekts (ObjectId _oid).
        /// Tipp: zur Identifizierbarkeit empfehle ich der hinterlegten Funktion
        ///  ObjectId _NachbarOid = XDictionary.Handle2ObjectID(Handle als String );  den entsprechenden Handle des naheliegendsten Objektes an der Methode zu übergeben.
        /// Das Stringelement füge ich einzig und allein deshalb hinzu, um eine einfache Lesbarkeit auch an anderen Stellen zu ermöglichen.
        /// </summary>
        public static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, TypedValue[] _Datas)
        {
            Database _cdb = _oid.Database;

            Transaction _ctx = _cdb.TransactionManager.TopTransaction;
            {
                DBObject _edb = _ctx.GetObject(_oid, OpenMode.ForWrite);

                Xrecord _hrec = MakeXRecord(_Datas);
                _edb.CreateExtensionDictionary();
                ObjectId _xid = _edb.ExtensionDictionary;
                DBObject _xdictObj = _ctx.GetObject(_xid, OpenMode.ForWrite, false);
                DBDictionary _xdict = _xdictObj as DBDictionary;



                // == setAt
                _xdict.SetAt(_ApplicationNameDisplayed, _hrec); // fügt den Eintrag hinzu
                _ctx.AddNewlyCreatedDBObject(_hrec, true);   // fügt den Eintrag hinzu

            }
        }

        //------------------------------------------------------------------------------------------------ anhängen  überladen
        /// <summary>
        /// Diese Methode schreibt oder überschreibt den ApplicationNameDisplayed-Eintrag(ApplicationNameDisplayed _ApplicationNameDisplayed) mit den zugewiesenen Daten (ResultBuffer _Datas) im ExtensionDictionary des Objekts (ObjectId _oid).
        /// Tipp: zur Identifizierbarkeit empfehle ich der hinterlegten Funktion
        ///  ObjectId _NachbarOid = XDictionary.Handle2ObjectID(Handle als String );  den entsprechenden Handle des naheliegendsten Objektes an der Methode zu übergeben.
        /// Das Stringelement füge ich einzig und allein deshalb hinzu, um eine einfache Lesbarkeit auch an anderen Stellen zu ermöglichen.
        /// </summary>
        public static void AppendXDictAt(ObjectId _oid, string _ApplicationNameDisplayed, ResultBuffer _Datas)
        {

            Database _cdb = _oid.Database;

            Transaction _ctx = _cdb.TransactionManager.TopTransaction;
            {
                DBObject _edb = _ctx.GetObject(_oid, OpenMode.ForWrite);

                Xrecord _hrec = MakeXRecord(_Datas);
                _edb.CreateExtensionDictionary();
                ObjectId _xid = _edb.ExtensionDictionary;
                DBObject _xdictObj = _ctx.GetObject(_xid, OpenMode.ForWrite, false);
                DBDictionary _xdict = _xdictObj as DBDictionary;



                // == setAt
                _xdict.SetAt(_ApplicationNameDisplayed, _hrec); // fügt den Eintrag hinzu
                _ctx.AddNewlyCreatedDBObject(_hrec, true);   // fügt den Eintrag hinzu
            }


        }

        //------------------------------------------------------------------------------------------------

        /// <summary>
        /// Fermtanweisung zum Erstellen eines Xrecord aus einer Array von Datenbankobjekstypen
        /// </summary>
        /// <param name="_datas">Objekt[] Array aus Datanbankobjekten</param>
        public static Xrecord MakeXRecord(object[] _datas)
        {
            Xrecord _rec = new Xrecord();
            ResultBuffer _rb = new ResultBuffer();
            foreach (object _d in _datas)
            {
                // Null elements are dropped, so the record may hold fewer values than the array.
                if (_d != null)
                {
                    // Strings are stored as DXF Text (1) and ints with group code 90, since the
                    // asXData flag is false.
                    _rb.Add(GetTypedValue(_d, false, 90));
                }
            }

            _rec.Data = _rb;
            return _rec;
        }

        /// <summary>
        /// gibt aus dem zugewiesenen ResultBuffer  den als Xrecord-aufgebauten 
        /// Datenbereich aus, der weiterverarbeitet werden kann.
        /// </summary>
        public static Xrecord MakeXRecord(ResultBuffer _rb)
        {
            return new Xrecord { Data = _rb };
        }

        // -------------------------------------------------------------------------
        /// <summary>
        /// gibt aus dem zugewiesenen TypedValue[]-Datenbereich  
        /// den als Xrecord-aufgebauten Datenbereich aus, der weiterverarbeitet 
        /// werden kann.
        /// </summary>
        public static Xrecord MakeXRecord(TypedValue[] _datas)
        {
            Xrecord _rec = new Xrecord();
            ResultBuffer _rb = new ResultBuffer();
            foreach (TypedValue _d in _datas)
            {
                _rb.Add(_d);
            }

            _rec.Data = _rb;
            return _rec;
        }







        /// <summary>
        /// Unlike the plain object overload, a null element here throws on GetType instead of being
        /// skipped.
        /// </summary>
        public static Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
        {
            Xrecord _rec = new Xrecord();
            ResultBuffer _rb = new ResultBuffer();
            foreach (object _d in _datas)
            {
                _rb.Add(GetTypedValue(_d, false, _IntAsDxfCode));
            }

            _rec.Data = _rb;
            return _rec;
        }

        // gibt für die übergebenen Programmierelemente den von AutoCAD
        //verwendeten Datentyp aus
        public static TypedValue GetTypedValue(object _obj)
        {
            Type _t = _obj.GetType();

            if (_t == typeof(string))
            {
                return new TypedValue((int)DxfCode.ExtendedDataAsciiString, (string)_obj);
            }

            if (_t == typeof(double))
            {
                return new TypedValue((int)DxfCode.ExtendedDataReal, (Double)_obj);
            }

            if (_t == typeof(int))
            {
                // Group 1070 holds a 16-bit integer, so Int32 values outside the Int16 range do
                // not fit.
                return new TypedValue((int)DxfCode.ExtendedDataInteger16, (Int32)_obj);
            }

            if (_t == typeof(ObjectId))
            {
                // An ObjectId is stored as its handle string, which stays the same across save and
                // reload, unlike the ObjectId.
                return new TypedValue((int)DxfCode.ExtendedDataHandle, ObjectID2Handle((ObjectId)_obj));
            }

            if (_t == typeof(Point2d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point2d)_obj);
            }

            if (_t == typeof(Point3d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point3d)_obj);
            }

            if (_t == typeof(LayerTableRecord))
            {
                return new TypedValue((int)DxfCode.ExtendedDataLayerName, ((LayerTableRecord)_obj).Name);
            }

            return new TypedValue();
        }




        // 20120119 Overload
        public static TypedValue GetTypedValue(object _obj, bool _asXData, int _IntegerAsDxfCode)
        {
            int _i = 0;
            if (_asXData)
            {
                _i = 1000;
            }
            Type _t = _obj.GetType();

            if (_t == typeof(string))
            {
                if (_asXData)
                {
                    return new TypedValue((int)DxfCode.ExtendedDataAsciiString, (string)_obj);
                }
                else
                {
                    return new TypedValue((int)DxfCode.Text, (string)_obj);
                }
            }

            if (_t == typeof(double))
            {
                return new TypedValue((int)DxfCode.ExtendedDataReal, (Double)_obj);
            }

            if (_t == typeof(int))
            {
                // E.g. 90 for a visibility value or 280 for flags, as the caller chooses.
                return new TypedValue((int)_IntegerAsDxfCode + _i, (Int32)_obj); // typischerweise für Sichtbarkeit "90", aber z.B auch 280 für Flags
            }
            if (_t == typeof(System.Int16))
            {
                return new TypedValue((int)LispDataType.Int16, (System.Int16)_obj);
            }


            if (_t == typeof(ObjectId))
            {
                return new TypedValue((int)DxfCode.ExtendedDataHandle, ObjectID2Handle((ObjectId)_obj));
            }

            if (_t == typeof(Point2d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point2d)_obj);
            }

            if (_t == typeof(Point3d))
            {
                // Point3d is written with code 1011 here, one above the 1010 used for Point2d.
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate + 1, (Point3d)_obj);
            }

            if (_t == typeof(bool))
            {
                if ((bool)_obj)
                {
                    // A Lisp T atom or nil carries no value of its own; -1 only fills the value
                    // slot.
                    return new TypedValue((int)LispDataType.T_atom, (int)(-1));
                }
                else
                {
                    return new TypedValue((int)LispDataType.Nil, (int)(-1));

                }
            }


            if (_t == typeof(LayerTableRecord))
            {
                return new TypedValue((int)DxfCode.ExtendedDataLayerName, ((LayerTableRecord)_obj).Name);
            }

            // An unlisted type yields a default TypedValue instead of an exception.
            return new TypedValue();
        }





        // wenn AutoCAD-Handle benötigt wird für z.B. XRecord-Eintrag
        public static string ObjectID2Handle(ObjectId _oID)
        {
            string _tH = "";
            Transaction _ctx = _oID.Database.TransactionManager.TopTransaction;
            {
                // Any database object is accepted, including dictionaries or table records.
                DBObject _ent = _ctx.GetObject(_oID, OpenMode.ForRead);
                // The handle is written in hexadecimal, which is the form Handle2ObjectID reads
                // back.
                _tH = _ent.Handle.ToString();
            }
            return _tH;
        }

        /// <summary>
        /// Nummer zu ObjectId nach Command-Aufruf
        /// </summary>
        public static ObjectId Handle2ObjectID(string _handleStr)
        {
            // Looks up the handle only in the current working database.
            Database _db = HostApplicationServices.WorkingDatabase;

            try
            {
                // Expects a hexadecimal handle such as "2A3"; malformed or unknown handles give
                // ObjectId.Null instead of an exception.
                Int64 _hD = Convert.ToInt64(_handleStr, 16);
                Handle _h = new Handle(_hD);
                ObjectId _oID = _db.GetObjectId(false, _h, 0);
                return _oID;
            }
            catch
            {

            }
            return new ObjectId();
        }



    }
}
