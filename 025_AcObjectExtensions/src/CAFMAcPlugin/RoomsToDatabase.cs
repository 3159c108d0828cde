/*
 * Turns block references in the current space into rooms. Each matching block is exploded, and
 * polylines on the given room layer are moved to a target layer and appended to the current space.
 * The largest of them becomes the room boundary and the rest become islands, and a dwgRaum records
 * the block's attribute texts with these polygons. All of this happens in one transaction: locked
 * layers are unlocked first and locked again before the commit. Only after that commit does each
 * dwgRaum draw itself, each in its own transaction.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using System;
using System.Collections.Generic;
using System.Linq;

using CAFMAcPlugin.Objects;

using csExtensions;
using AcObjectExtensions;

namespace CAFMAcPlugin
{
    class RoomsToDatabase : acMain.acMain
    {
        public static void ReadRaumstempel(string _BlockName,
                                           Dictionary<string, string> _RST_Attribute,
                                           string _RoomPolygonLayer,
                                           string _RoomPolygonMoveToLayer,
                                           bool _PolygonIsInsideBlockReference)
        {

            _myInit();

            List<dwgRaum> _rooms = new List<dwgRaum>();

            using (Transaction _tr = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                // The names returned here are locked again at the end, so layers that were locked
                // before the command stay locked afterwards.
                List<string> _lockedLayerNames = _Database.dtLayerUnlockAll(ElroLor.ToolMain.mInitialize._db, _tr);

                ObjectId _roomPolygonMoveToLayerId = _Database.dtAddLayer(ElroLor.ToolMain.mInitialize._db, _tr, _RoomPolygonMoveToLayer);

                BlockTableRecord BTRSpace = ElroLor.ToolMain.mInitialize._db.dtGetCurrentSpace(_tr);

                // Filled before any block is exploded; maps each block id to its attribute tags
                // and attribute ids.
                Dictionary<ObjectId, Dictionary<string, ObjectId>> _BlockId_AttributeNameId = new Dictionary<ObjectId, Dictionary<string, ObjectId>>();

                //  Attribute aller Blöcke mit dem übergebenen Namen im aktuellen Bereich ermitteln.
                foreach (ObjectId id in BTRSpace)
                {
                    if (id.dtIsTypeOf(_tr, typeof(BlockReference)))
                    {
                        var _BR = (BlockReference)_tr.GetObject(id, OpenMode.ForWrite);

                        // Only the block name is upper-cased, so _BlockName must be given in upper
                        // case unless it is "*".
                        if (_BR.Name.ToUpper() == _BlockName || _BlockName == "*")
                        {
                            Dictionary<string, ObjectId> _attributes_Id = new Dictionary<string, ObjectId>();
                            Dictionary<string, object> _Attributes = _BR.dtGetAttributes(_tr, true);

                            bool _MoveToLayer = true;

                            foreach (KeyValuePair<string, object> _Attdef in _Attributes)
                            {
                                _attributes_Id.Add(_Attdef.Key, (ObjectId)_Attdef.Value);
                            }

                            if (_MoveToLayer)
                                _BlockId_AttributeNameId.Add(id, _attributes_Id);
                        }
                        _BR.Close();
                    }
                }

                {
                    int i = 0;
                    ProgressMeter ProgMeter = new ProgressMeter();
                    ProgMeter.SetLimit(_BlockId_AttributeNameId.Count);
                    ProgMeter.Start("Processing Blocks");

                    foreach (ObjectId _blkId in _BlockId_AttributeNameId.Keys)
                    {
                        ProgMeter.MeterProgress();
                        i++;
                        // "\r" returns to the start of the line, so the counter overwrites itself
                        // instead of adding a new line.
                        ElroLor.ToolMain.mInitialize._ed.WriteMessage("\rProcessing Block " + i.ToString() + "/" + _BlockId_AttributeNameId.Count.ToString());

                        var _attributes_to_Ids = _BlockId_AttributeNameId[_blkId];

                        BlockReference _br = (BlockReference)_tr.GetObject(_blkId, OpenMode.ForWrite);

                        DBObjectCollection _entitys = new DBObjectCollection();

                        // Explode yields new entities that are not in the database; the block
                        // reference itself stays in the drawing.
                        _br.Explode(_entitys);

                        Matrix3d ms2ps = _br.BlockTransform;

                        _br.Close();

                        if (_entitys.Count > 0)
                        {
                            var _PolygonsId_Area = new Dictionary<ObjectId, double>();

                            foreach (DBObject _ent in _entitys)
                            {
                                var _e = (Entity)_ent;

                                // Only objects whose exact type is Polyline qualify, and the layer
                                // name comparison ignores case.
                                if (_ent.GetType() == typeof(Polyline) && _e.Layer.ToUpper() == _RoomPolygonLayer.ToUpper())
                                {
                                    _e.LayerId = _roomPolygonMoveToLayerId;
                                    // Appending gives the copy an ObjectId, which serves as the
                                    // dictionary key below. Entities that are not kept are
                                    // disposed, since they never join the database.
                                    BTRSpace.dtAppendEntity(_tr, _e);
                                    _PolygonsId_Area.Add(_e.ObjectId, ((Polyline)_e).Area);
                                    _e.Close();
                                }
                                else
                                {
                                    _ent.Dispose();
                                }
                            }
                            if (_PolygonsId_Area.Count > 0)
                            {
                                List<double> _areaList = new List<double>();
                                foreach (double _area in _PolygonsId_Area.Values)
                                    _areaList.Add(_area);

                                // Sorted in descending order, so the first entry is the largest
                                // area. Example: areas 50, 12 and 3 make the 50 polygon the
                                // boundary and the 12 and 3 polygons islands.
                                _areaList.Sort();
                                _areaList.Reverse();

                                double _bigestArea = _areaList[0];
                                ObjectId _umgrenzungId = ObjectId.Null;

                                foreach (ObjectId _polyId in _PolygonsId_Area.Keys)
                                {
                                    // The largest area came from this dictionary, so a match
                                    // within 0.000005 is always found. Among equal areas, the
                                    // first in iteration order wins.
                                    if (_PolygonsId_Area[_polyId].dtEqual(_bigestArea, 0.000005))
                                    {
                                        _umgrenzungId = _polyId;
                                        break;
                                    }
                                }
                                // Removing the boundary leaves only the islands in the dictionary.
                                _PolygonsId_Area.Remove(_umgrenzungId);
                                List<ObjectId> _inseln = new List<ObjectId>();
                                _inseln.AddRange(_PolygonsId_Area.Keys);
                                // dwgRaum reads the polylines within this same transaction, so it
                                // must be built before the commit.
                                dwgRaum _raum = new dwgRaum(_tr, _RST_Attribute, _blkId, _attributes_to_Ids, _umgrenzungId, _inseln);
                                _rooms.Add(_raum);
                            }
                        }
                    }
                    ProgMeter.Stop();
                    BTRSpace.Close(); 

                    BTRSpace.Dispose();
                    // Locking happens inside the transaction so that it is committed together with
                    // the moved polygons.
                    _Database.dtLayerLock(ElroLor.ToolMain.mInitialize._db, _tr, _lockedLayerNames);

                    ElroLor.ToolMain.mInitialize._ed.WriteMessage("\n" + _rooms.Count.ToString() + " Räume gefunden.");

                    _tr.Commit();
                    _tr.Dispose();
                }
            }

            // Drawing runs after the commit because each Draw starts its own transaction on the
            // same database. A block with no polyline on the room layer produces no room.
            foreach (var _r in _rooms)
            {
                _r.Draw(ElroLor.ToolMain.mInitialize._db);
            }
        }
    }
}
