/*
 * Records a block reference's insertion point and its attribute ids keyed by upper-cased tag.
 * IsRelevant checks that a block has every requested attribute tag by counting matches of the
 * upper-cased tags against the target list.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

using AcObjectExtensions;

namespace AcRaumdatenZuBauteil
{
    class Bauteil
    {
        public Point3d _InsertPoint;
        public Dictionary<string, ObjectId> _Attributes = new Dictionary<string, ObjectId>();

        public Bauteil(Transaction _tr, BlockReference _br)
        {
            _InsertPoint = _br.Position;
            foreach (KeyValuePair<string, object> _b in _br.AttributeCollection.dtGetAttributes(_tr, true))
            {
                _Attributes.Add(_b.Key.ToUpper(), (ObjectId)_b.Value);
            }
        }

        /// <summary>
        /// Target names must already be upper case, because only the block's tags are upper-cased
        /// before the lookup. The result is true when the match count equals the list size, so an
        /// empty target list also gives true.
        /// </summary>
        public static bool IsRelevant(Transaction _tr, BlockReference _br, List<string> _TargetAttributes)
        {
            int _tarAttsInBR = 0;
            foreach (KeyValuePair<string, object> _b in _br.AttributeCollection.dtGetAttributes(_tr, true))
            {
                if (_TargetAttributes.Contains(_b.Key.ToUpper())) _tarAttsInBR += 1;
            }

            return (_tarAttsInBR == _TargetAttributes.Count);
        }
    }
}
