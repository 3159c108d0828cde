/*
 * Looks up layers in a LayerTable by name, giving either the record opened for write through the
 * transaction or just its ObjectId, with null or ObjectId.Null when the lookup throws. The
 * dictionary overloads all end in the four-argument form, which walks every record and filters on
 * whether the name contains a pipe, the character it treats as marking xref layers.
 */
using acObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;

namespace AcObjectExtensions
{
    //------------------------------------------------------------------------------
    // Erweiterungsmethoden für die Klasse 'LayerTable'
    //------------------------------------------------------------------------------
    public static class _LayerTable
    {
        public static LayerTableRecord dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, string _Name)
        {
            LayerTableRecord _LTR = null;

            try
            {
                // The indexer throws when no record has that name, and the empty catch turns that,
                // or a failing GetObject, into a null result.
                _LTR = (LayerTableRecord)(_tr.GetObject(_lt[_Name], OpenMode.ForWrite));
            }
            catch { }

            return _LTR;
        }

        public static ObjectId dtGetLayerTableRecordId(this LayerTable _lt, Transaction _tr, string _Name)
        {
            ObjectId _LTR = ObjectId.Null;

            try
            {
                _LTR = _lt[_Name];
            }
            catch { }

            return _LTR;
        }

        #region dtGetLayerTableRecord()-Überladungen

        public static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr)
        {
            // The defaults include=true and only=false keep every layer.
            return dtGetLayerTableRecord(_lt, _tr, true, false);
        }

        public static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _OhneXRefLayer)
        {
            // The flag is inverted, so true here means leave xref layers out.
            return dtGetLayerTableRecord(_lt, _tr, !_OhneXRefLayer, false);
        }

        public static Dictionary<string, ObjectId> dtGetLayerTableRecord(this LayerTable _lt, Transaction _tr, bool _IncludeXRefLayers, bool _OnlyXRefLayers)
        {
            Dictionary<string, ObjectId> _Layers = new Dictionary<string, ObjectId>();
            LayerTableRecord _LT;

            foreach (ObjectId _LtId in _lt)
            {
                _LT = (LayerTableRecord)(_tr.GetObject(_LtId, OpenMode.ForRead));

                // Traced by flags: (true,false) keeps all names; (false,either) keeps only names
                // without "|"; (true,true) keeps only names with "|". So "X|Walls" passes the
                // first and third and "Walls" passes the first and second.
                if ((_IncludeXRefLayers && !_OnlyXRefLayers) ||
                    (!_IncludeXRefLayers && !_LT.Name.Contains("|")) ||
                    (_IncludeXRefLayers && _OnlyXRefLayers == true && _LT.Name.Contains("|")))
                {
                    // Dictionary.Add throws if a name repeats.
                    _Layers.Add(_LT.Name, _LtId);
                }

                _LT.Close();
            }

            return _Layers;
        }

        #endregion
    }
}
