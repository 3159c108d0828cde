using System;

using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    /// <summary>
    /// Erweiterung der Systemtabellenklasse
    /// </summary>
    static class _SystemTable
    {
        /// <summary>
        /// Erstellt das SymbolTableRecord anhand der Eingabe
        /// </summary>
        /// <param name="_lt"></param>
        /// <param name="_tr"></param>
        /// <param name="_Name"></param>
        /// <returns></returns>
        internal static SymbolTableRecord dtGetTableRecord(this SymbolTable _lt, Transaction _tr, string _Name)
        {
            // Null is returned when the name is missing, invalid, or the record cannot be opened
            // for write.
            SymbolTableRecord _tableRecord = null;

            // Extrahieren der SymboolTableRecord wenn es vorhanden ist
            try
            {
                // The record is opened ForWrite, which needs a transaction that allows writing and
                // can fail on locked or erased records.
                _tableRecord = (SymbolTableRecord)_tr.GetObject(_lt[_Name], OpenMode.ForWrite);
            }
            catch {  }

            // Rückgabewert
            return _tableRecord;
        }

        /// <summary>
        /// Ruft den ObjectId aus einem SystemTableRecord ab
        /// </summary>
        /// <param name="_lt"></param>
        /// <param name="_tr"></param>
        /// <param name="_Name"></param>
        /// <returns></returns>
        internal static ObjectId dtGetTableRecordId(this SymbolTable _lt, Transaction _tr, string _Name)
        {
            // ObjectId.Null is returned when the name is missing or invalid; the _tr parameter is
            // not used here.
            ObjectId _tableRecord = ObjectId.Null;

            try
            {
                _tableRecord = _lt[_Name];
            }
            catch {  }
            return _tableRecord;
        }

        /// <summary>
        /// Liste aller vorhandenen LayerTableRecords mit der ObjectId
        /// </summary>
        /// <param name="_lt"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static Dictionary<string, ObjectId> dtGetLayerTableRecord(this SymbolTable _lt, Transaction _tr)
        {
            // Includes every record, including names that contain the "|" separator.
            return _lt.dtGetTableRecord(_tr, true, false);
        }

        /// <summary>
        /// Liste aller vorhandenen LayerTableRecords mit der ObjectId
        /// </summary>
        /// <param name="_lt"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static Dictionary<string, ObjectId> dtGetTableRecord(this SymbolTable _lt, Transaction _tr, bool _OhneXRefLayer)
        {
            // true excludes names containing "|", false includes them.
            return _lt.dtGetTableRecord(_tr, !_OhneXRefLayer, false);
        }


        /// <summary>
        /// Keys:=Name...Values:=ObjectId ObjectId (_OnlyXRefLayers muss immer an sein wenn _IncludeXRefLayers an ist)
        /// </summary>
        /// <param name="_lt"></param>
        /// <param name="_tr"></param>
        /// <param name="_IncludeXRefLayers"></param>
        /// <param name="_OnlyXRefLayers"></param>
        /// <returns></returns>
        internal static Dictionary<string, ObjectId> dtGetTableRecord(this SymbolTable _lt, Transaction _tr,
            bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            // Names containing "|" are treated as XRef records. With include off only those
            // without "|" are kept; with include and only on, only those with "|"; with include on
            // and only off, all.
            Dictionary<string, ObjectId> _NameIdPair = new Dictionary<string, ObjectId>();

            // Prüfen aller LayerTableRecords
            foreach (ObjectId Id in _lt)
            {
                // extrahieren des TableRecords
                SymbolTableRecord _objectTableRecord =
                    (SymbolTableRecord)_tr.GetObject(Id, OpenMode.ForRead);

                // Prüfen, ob der XRef-Layer in der Liste mit aufgenommen werden soll
                if ((_IncludeXRefLayers && !_OnlyXRefLayers) ||
                    (!_IncludeXRefLayers && !_objectTableRecord.Name.Contains("|")) ||
                    (_IncludeXRefLayers && _OnlyXRefLayers && _objectTableRecord.Name.Contains("|")))
                {
                    // Add throws on a duplicate name, which aborts the whole enumeration.
                    _NameIdPair.Add(_objectTableRecord.Name, Id);
                }

                // ObjectTableRecord freigeben
                _objectTableRecord.Close();
            }

            // Passing include off with only on yields the same set as include off.
            return _NameIdPair;
        }

        /// <summary>
        /// Mit dieser Funktion können die Tabelleninhalte ausgelesen werden. 
        /// Ergebnis: Key = Name, Value= ObjectId
        /// </summary>
        /// <param name="_lt"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static Dictionary<string, ObjectId> dtGetTableRecords(this SymbolTable _lt, Transaction _tr)
        {
            // Same enumeration as above without any filter on the record name.
            Dictionary<string, ObjectId> _NameIdPair = new Dictionary<string, ObjectId>();

            // Prüfen aller LayerTableRecords
            foreach (ObjectId Id in _lt)
            {
                // extrahieren des TableRecords
                SymbolTableRecord _objectTableRecord =
                    (SymbolTableRecord)_tr.GetObject(Id, OpenMode.ForRead);

                // Add throws on a duplicate name.
                _NameIdPair.Add(_objectTableRecord.Name, Id);

                // ObjectTableRecord freigeben
                _objectTableRecord.Close();
            }

            // An empty table gives an empty dictionary.
            return _NameIdPair;
        }

    }
}
