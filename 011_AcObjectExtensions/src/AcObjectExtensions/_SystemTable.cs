/*
 * Looks up records in a symbol table inside a transaction, either one by name or all as
 * name-to-ObjectId dictionaries. The dictionaries can filter by whether a name contains "|". A
 * failed single lookup gives null or ObjectId.Null instead of an exception. Records opened for
 * reading are closed once their name is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using @RXC = Teigha.Runtime.RXClass;
using csExtensions;
using Teigha.Geometry;

namespace AcObjectExtensions
{
    /// <summary>
    /// Erweiterungsklasse für SystemTable-Objekte
    /// </summary>
    static class _SystemTable
    {
        //***********************************
        // SymbolTable
        //***********************************
        internal static SymbolTableRecord dtGetTableRecord(this SymbolTable _lt, Transaction _tr, string _Name)
        {   
            // The record is opened ForWrite. A missing name or any other exception gives null.
            SymbolTableRecord _Ret = null;
            try
            {
                _Ret = (SymbolTableRecord)_tr.GetObject(_lt[_Name], OpenMode.ForWrite);
            }
            catch { }
            return _Ret;           
        }
        internal static ObjectId dtGetTableRecordId(this SymbolTable _lt, Transaction _tr, string _Name)
        {
            // A name not in the table gives ObjectId.Null.
            ObjectId _Ret = ObjectId.Null;
            try
            {
                _Ret = _lt[_Name];
            }
            catch { }
            return _Ret;
        }
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this SymbolTable _lt, Transaction _tr)
        {
            // Passes (true, false), which keeps every record.
            return dtGetTableRecord(_lt, _tr, true, false);
        }
        internal static Dictionary<string, ObjectId> dtGetTableRecord(this SymbolTable _lt, Transaction _tr, bool _OhneXRefLayer)
        {
            // The flag is inverted: true here means names containing "|" are excluded.
            return dtGetTableRecord(_lt, _tr, !_OhneXRefLayer, false);
        }
        internal static Dictionary<string, ObjectId> dtGetTableRecord(this SymbolTable _lt, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            var _Ret = new Dictionary<string, ObjectId>();
            SymbolTableRecord _Rec;
            foreach (ObjectId _id in _lt)
            {
                // The filter works like this. Include without only keeps all records. Not include
                // keeps names without "|". Include with only keeps just names that contain "|".
                _Rec = (SymbolTableRecord)_tr.GetObject(_id, OpenMode.ForRead);
                // alle Layer außer XREF | Layer
                // oder nur die XREF | Layer oder alle Layer
                if ((_IncludeXRefLayers == true && _OnlyXRefLayers == false)
                    |
                    ((_IncludeXRefLayers == false && _Rec.Name.Contains("|") == false)
                    |
                    (_IncludeXRefLayers == true && _OnlyXRefLayers == true && _Rec.Name.Contains("|") == true)))
                    _Ret.Add(_Rec.Name, _id);
                _Rec.Close();
            }
            return _Ret;
        }

        internal static Dictionary<string, ObjectId> dtGetTableRecords(this SymbolTable _lt, Transaction _tr)
        {
            var _Ret = new Dictionary<string, ObjectId>();
            SymbolTableRecord _Rec;
            foreach (ObjectId _id in _lt)
            {
                _Rec = (SymbolTableRecord)_tr.GetObject(_id, OpenMode.ForRead);
                // Dictionary.Add throws ArgumentException if a name appears twice.
                _Ret.Add(_Rec.Name, _id);
                _Rec.Close();
            }
            return _Ret;
        }       
    }
}
