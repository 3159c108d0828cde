/*
 * Captures one room from an exploded room block and redraws it as separate objects. The
 * constructor runs inside the caller's transaction. It copies the boundary polyline's points
 * (closed and made clockwise), the island polylines' points and the block's attribute texts, and
 * picks out room number and name through a name mapping. Draw then opens its own transaction, adds
 * the boundary and islands as polylines on fixed layers, and creates the stamp block definition if
 * it is missing. It inserts one reference at the centre of the boundary's extents carrying the
 * stored attribute values. Only plain points and strings are kept, so Draw needs none of the
 * source objects.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

using AcObjectExtensions;

namespace CAFMAcPlugin.Objects
{
    public class dwgRaum
    {
        /// <summary>
        /// Draw uses this name both for the stamp block definition and for the layer its reference
        /// is placed on.
        /// </summary>
        private const string _RaumstempelName = "00_RST";
        private const string _RaumUmgrenzungLayer = "00_UMGRENZUNG";
        private const string _RaumUmgrenzungInselLayer = "00_UMGRENZUNG_INSEL";
        /// <summary>
        /// This is the height of each attribute definition when Draw creates the stamp block; the
        /// rows are 0.15 apart.
        /// </summary>
        const double _TextHeight = 0.125;        

        private string _RSTHandle = "";
        private string _RaumNummer = "";
        private string _RaumName = "";
        private Dictionary<string, string> _Attributes = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the handle string of the source polyline. The constructor adds exactly one
        /// boundary, so Draw takes its centre point from that entry.
        /// </summary>
        private Dictionary<string, List<Point2d>> _UmgrenzungPoints = new Dictionary<string, List<Point2d>>();
        private Dictionary<string, List<Point2d>> _InselPoints = new Dictionary<string, List<Point2d>>();


        public dwgRaum(Transaction _tr,
                       Dictionary<string, string> _Rst_AttributNames,
                       ObjectId _Rst_ObjectId,
                       Dictionary<string, ObjectId> _RST_Attributes, 
                       ObjectId _UmgrenzungPlId, 
                       List<ObjectId> _InselIds)
        {
            //  Werte ermitteln
            _RSTHandle = _Rst_ObjectId.dtToHandleString();

            Polyline _pl = (Polyline)_tr.GetObject(_UmgrenzungPlId, OpenMode.ForWrite);
            Point3dCollection _points = _pl.dtGetPoints(true);
            // When the last point differs from the first by more than 0.00005, the first point is
            // appended to close the ring. For example, a square given as four corners becomes five
            // points.
            Point3d _startPoint = _points[0];
            Point3d _endPoint = _points[_points.Count - 1];
            if (!_startPoint.dtIsEqualTo(_endPoint, 0.00005))
            {
                _points.Add(_startPoint);
            }

            // Counter-clockwise rings are reversed, so the stored boundary always runs clockwise.
            if (!_points.dtIsClockwise())
            {
                List<Point3d> _ptList = _points.dtToList();
                _ptList.Reverse();
                _points = _ptList.dtToPoint3dCollection();
            }

            List<Point2d> _ptlist = new List<Point2d>();
            foreach (Point2d _p in _points.dtToPoint2dCollection())
            {
                _ptlist.Add(_p);
            }
            _UmgrenzungPoints.Add(_UmgrenzungPlId.dtToHandleString(), _ptlist);

            // Every attribute text is stored under its tag. In addition, a tag that matches a
            // mapped value sets the room number or the room name.
            foreach (string AttName in _RST_Attributes.Keys)
            {
                AttributeReference _attr = (AttributeReference)_tr.GetObject(_RST_Attributes[AttName], OpenMode.ForRead);
                string _attr_tekst = _attr.TextString;
                _attr.Close();

                if (!_Attributes.ContainsKey(AttName))
                {
                    _Attributes.Add(AttName, _attr_tekst);
                }

                // The mapping is searched by value. With RAUMNUMMER → ROOM_NUMBER, an attribute
                // tagged room_number in any case sets _RaumNummer. Keys other than RAUMNUMMER and
                // RAUMNAME are ignored.
                foreach (string _refAttName in _Rst_AttributNames.Keys)
                {
                    if (_Rst_AttributNames[_refAttName].ToUpper() == AttName.ToUpper())
                    {
                        switch (_refAttName)
                        {
                            case "RAUMNUMMER":
                                {
                                    _RaumNummer = _attr_tekst;
                                }
                                break;
                            case "RAUMNAME":
                                {
                                    _RaumName = _attr_tekst;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            _pl.Close();

            // Islands are copied as read, without the closing or clockwise steps applied to the
            // boundary.
            foreach (ObjectId _inselId in _InselIds)
            {
                var _pts = new List<Point2d>();
                Polyline _Inselpl = (Polyline)_tr.GetObject(_inselId, OpenMode.ForWrite);
                var _inselPoints = _Inselpl.dtGetPoints(true);

                _pts = new List<Point2d>();
                foreach (Point2d _p in _inselPoints.dtToPoint2dCollection())
                {
                    _pts.Add(_p);
                }
                _InselPoints.Add(_inselId.dtToHandleString(), _pts);
                _Inselpl.Close();
            }

        }

        /// <summary>
        /// Everything is added in one transaction on _db, separate from the transaction the
        /// constructor used. The ids for the boundary, island and stamp layers all come from
        /// dtAddLayer.
        /// </summary>
        public void Draw(Database _db)
        {
            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                ObjectId _RoomsTempPolygonLayerId = _Database.dtAddLayer(_db, _tr, _RaumUmgrenzungLayer);
                ObjectId _RoomsTempPolygonINSLayerId = _Database.dtAddLayer(_db, _tr, _RaumUmgrenzungInselLayer);
                ObjectId _RSTempLayerId = _Database.dtAddLayer(_db, _tr, _RaumstempelName);
                BlockTableRecord _btr = _Database.dtGetModelSpace(_db, _tr);
                // One point buffer is reused for every polygon and cleared after each append.
                Point2dCollection _newPoints = new Point2dCollection();
                Point3d _midPoint = Point3d.Origin;
                foreach (string _umgrenzungId in _UmgrenzungPoints.Keys)
                {
                    foreach (Point2d _point in _UmgrenzungPoints[_umgrenzungId])
                    {
                        _newPoints.Add(_point);
                    }
                    Polyline _pl = _newPoints.dtCreatePolylineBy(true);
                    _pl.LayerId = _RoomsTempPolygonLayerId;
                    {
                        var _extents = _pl.GeometricExtents;
                        // The stamp goes at the centre of the boundary's bounding box. For
                        // example, extents from (0,0) to (10,4) give (5,2).
                        _midPoint = _extents.MinPoint.dtGetMidPointTo(_pl.GeometricExtents.MaxPoint);
                    }
                    _btr.dtAppendEntity(_tr, _pl);
                    _pl.Close();
                    _newPoints.Clear();
                }

                foreach (string _inselId in _InselPoints.Keys)
                {
                    foreach (Point2d _point in _InselPoints[_inselId])
                    {
                        _newPoints.Add(_point);
                    }
                    Polyline _pl = _newPoints.dtCreatePolylineBy(true);
                    _pl.LayerId = _RoomsTempPolygonINSLayerId;
                    _btr.dtAppendEntity(_tr, _pl);
                    _pl.Close();
                    _newPoints.Clear();
                }

                // The definition is built only when no block of that name exists, so an existing
                // definition's attribute layout is used as it is.
                ObjectId _RoomstempelBlockRootDefId = _db.dtGetBlockTableRecordId(_tr, _RaumstempelName);

                if (_RoomstempelBlockRootDefId == ObjectId.Null)
                {
                    List<Entity> _ents = new List<Entity>();
                    Point3d _TextInsertPoint = Point3d.Origin;
                    foreach (string _key in _Attributes.Keys)
                    {
                        // Creates one attribute definition per stored tag, with tag, prompt and
                        // default all set to the tag, stacked downward from the origin.
                        AttributeDefinition _attdef = new AttributeDefinition(_TextInsertPoint, _key, _key, _key, _db.Textstyle);
                        _attdef.Height = _TextHeight;
                        _ents.Add(_attdef);
                        _TextInsertPoint = _TextInsertPoint.Add(new Vector3d(0, -0.15, 0));
                    }
                    _RoomstempelBlockRootDefId = _db.dtAddNamedBlock(_tr, _RaumstempelName, _ents, Point3d.Origin);
                }
                {
                    // Uses _midPoint from the last boundary processed; if there was no boundary,
                    // it stays at the origin.
                    BlockReference _br = new BlockReference(_midPoint, _RoomstempelBlockRootDefId);
                    _br.LayerId = _RSTempLayerId;

                    _btr.dtAppendEntity(_tr, _br);
                    // Attribute references are first added from the definition, and only then are
                    // the stored texts written into them by tag.
                    _br.dtAddBlockAttributes(_tr);
                    _br.AttributeCollection.dtSetAttributes(_tr, _Attributes);
                    _br.Close();
                    _tr.Commit();
                    _tr.Dispose();
                }
            }
        }
    }
}
