/*
 * Reads symbol tables inside a transaction. It looks up one record or its id by name, falling back
 * to null or ObjectId.Null when the lookup throws. It also builds name-to-id dictionaries,
 * optionally filtered by whether a name contains '|'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
   internal static class _SystemTable
    {
        internal static SymbolTableRecord dtGetTableRecord(this SymbolTable _lt, Transaction _tr, string _Name)
        {
            SymbolTableRecord Result = null;
            try
            {
                // The record is opened for write. Any exception, such as one from the name
                // indexer, gives null.
                Result = _tr.GetObject(_lt[_Name], OpenMode.ForWrite) as SymbolTableRecord;
            }
            catch
            {

            }
            return Result;
        }
       internal static ObjectId dtGetTableRecordId(this SymbolTable _lt, Transaction _tr, string _Name)
        {
            ObjectId Result = ObjectId.Null;
            try
            {
                Result = _lt[_Name];
            }
            catch
            {

            }
            return Result;
        }
       internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this SymbolTable _lt, Transaction _tr)
       {

           // Passes include=true and only=false, which keeps every record whatever the table
           // holds.
           return dtGetTableRecord(_lt, _tr, true, false);
       }

       internal static Dictionary<string, ObjectId> dtGetTableRecord(this SymbolTable _lt, Transaction _tr, bool _OhneXRefLayer)
       {
           // true drops names that contain '|', and false keeps them all.
           return dtGetTableRecord(_lt, _tr, !_OhneXRefLayer, false);
       }

       internal static Dictionary<string, ObjectId> dtGetTableRecord(this Autodesk.AutoCAD.DatabaseServices.SymbolTable _lt, Autodesk.AutoCAD.DatabaseServices.Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
       {
           Dictionary<string, ObjectId> Result = new Dictionary<string, ObjectId>();
           foreach (ObjectId _OId in _lt)
           {
               SymbolTableRecord _STR = _tr.GetObject(_OId, OpenMode.ForRead) as SymbolTableRecord;
               // Three cases: include without only keeps every name; no include keeps names
               // without '|' and ignores only; include with only keeps names that contain '|'.
               if (_IncludeXRefLayers && !_OnlyXRefLayers || (!_IncludeXRefLayers && !_STR.Name.Contains("|") || _IncludeXRefLayers && _OnlyXRefLayers != false && _STR.Name.Contains("|")))
               {
                   Result.Add(_STR.Name, _OId);
               }
                   _STR.Close();
           }
           return Result;
       }
       /// <summary>
       /// Gives the same result as the filtered overload with include=true and only=false.
       /// </summary>
       internal static Dictionary<string, ObjectId> dtGetTableRecords(this SymbolTable _lt, Transaction _tr)
       {
           Dictionary<string, ObjectId> Result = new Dictionary<string, ObjectId>();
           foreach (ObjectId _OId in _lt)
           {
               SymbolTableRecord _STR = _tr.GetObject(_OId, OpenMode.ForRead) as SymbolTableRecord;
               Result.Add(_STR.Name, _OId);
               _STR.Close();
           }
           return Result;
       }

    }
}
