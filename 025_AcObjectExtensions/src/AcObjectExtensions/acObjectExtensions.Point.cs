/*
 * Extension methods for AutoCAD points: conversion between Point2d and Point3d, an XY
 * point-in-polygon test, tolerance equality, midpoints, and lifting a point from a nested block
 * definition up to a given space. The polygon overloads flatten their collection into separate X
 * and Y arrays and share one even-odd ray test. The transform path wraps the point in a
 * NestedObject, then repeatedly replaces each wrapper by one transformed copy per block reference
 * of its owning block until every copy is owned by the target space. A block inserted several
 * times therefore turns one input point into several results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Forms;
using AcObjectExtensions;
using csExtensions;


namespace AcObjectExtensions
{
    internal static class _Point
    {
        #region Class

        /// <summary>
        /// Carries one point through the block hierarchy: Position is in the coordinate system of
        /// the block table record named by OwnerId, and both change together at each level that is
        /// lifted.
        /// </summary>
        private class NestedObject
        {

            public NestedObject()
            {

            }

            /// <summary>
            /// OwnerId must be the record that directly contains the point, because it selects
            /// which block references are used in the next transform step.
            /// </summary>
            public NestedObject(ObjectId _oOid, Point3d _p, ObjectId _oOwnerId)
            {
                _OriginalObjectId = _oOid;
                _ownerId = _oOwnerId;
                _Position = _p;
            }


            Point3d _Position;
            public Point3d Position
            {
                get { return _Position; }
                set { _Position = value; }
            }

            /// <summary>
            /// Id des ersten Objektes (i.d. meist der Polyline) bzw. Blockreferenzen die Point3d position erzeugt hat.
            /// </summary>
            ObjectId _OriginalObjectId;
            /// <summary>
            /// Id des ersten Objektes (i.d. meist der Polyline) bzw. Blockreferenzen die Point3d position erzeugt hat.
            /// </summary>
            public ObjectId OriginalObjectId
            {
                get { return _OriginalObjectId; }
                set { _OriginalObjectId = value; }
            }

            /// <summary>
            /// feststellen ob ObjectId valide ist
            /// </summary>
            public bool IsValid { get { return _OriginalObjectId != ObjectId.Null; } }

            /// <summary>
            /// Diese Id gibt Aufschluss in welcher ... Polyline im ModelSpace die position zu finden ist.
            /// </summary>
            ObjectId _ownerId;
            /// <summary>
            /// Diese Id gibt Aufschluss in welcher ... Polyline im ModelSpace die position zu finden ist.
            /// </summary>
            public ObjectId OwnerId { get { return _ownerId; } set { _ownerId = value; } }
            bool _IsVisible = true;
            public bool IsVisible { get { return this._IsVisible; } set { this._IsVisible = value; } }

            /// <summary>
            /// Set once, from the first block table record the point is lifted out of, so it keeps
            /// the innermost block name and is then copied unchanged to every outer copy.
            /// </summary>
            string _OriginalOwnerName;
            public string OriginalOwnerName
            {
                get { return this._OriginalOwnerName; }
                set { this._OriginalOwnerName = value; }
            }
            /// <summary>
            /// Taken from the part before '|' in a dependent block name, or from the xref block
            /// when the owner lives in an attached database.
            /// </summary>
            string _XRefName;
            public string XRefName
            {
                get { return this._XRefName; }
                set { this._XRefName = value; }
            }

            ObjectId _OriginalOwnerId;
            public ObjectId OriginalOwnerId
            {
                get { return this._OriginalOwnerId; }
                set { this._OriginalOwnerId = value; }
            }
        }
        #endregion


        #region ConvertIt
        /// <summary>
        /// Convert Point2d to Point3d
        /// </summary>
        /// <param name="_p">Point2d with (X,Y) coordinate</param>
        /// <returns>Point3d with (X,Y,0) coordinate</returns>
        internal static Point3d dtToPoint3d(this Point2d _p)
        {
            // Z is always 0, so the planar overloads below work in the XY plane.
            return new Point3d(_p.X, _p.Y, 0.0);
        }
        internal static Point3d dtToPoint3d(this Point2d _p, double _z)
        {
            return new Point3d(_p.X, _p.Y, _z);
        }

        internal static Point2d dtToPoint2d(this Point3d _p)
        {
            return new Point2d(_p.X, _p.Y);
        }
        #endregion

        /// <summary>
        /// Pointx ist innerhalb dees Polygons (_PointCollection) Contains wandelt das Point3d auf Point2d um und pr,aft ob der Punct im Polygon ist.
        /// </summary>
        /// <param name="_p"></param>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        internal static Boolean dtIsInside(this Point2d _p, Point3dCollection _PointCollection)
        {
            Double[] _xValues = new Double[0];
            Double[] _yValues = new Double[0];
            // Only X and Y of each vertex reach the test, so vertex Z values and the point's Z are
            // ignored.
            _PointCollection.dtToCoordinatenListe(out _xValues, out _yValues);
            return isPointInsidePolygon(_xValues, _yValues, _p.X, _p.Y);
        }
        /// <summary>
        /// Pointx ist innerhalb dees Polygons (_PointCollection) Contains wandelt das Point3d auf Point2d um und pr,aft ob der Punct im Polygon ist.
        /// </summary>
        /// <param name="_p"></param>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        internal static Boolean dtIsInside(this Point3d _p, Point3dCollection _PointCollection)
        {
            Double[] _xValues = new Double[0];
            Double[] _yValues = new Double[0];
            _PointCollection.dtToCoordinatenListe(out _xValues, out _yValues);
            return isPointInsidePolygon(_xValues, _yValues, _p.X, _p.Y);
        }
        /// <summary>
        /// Pointx ist innerhalb dees Polygons (_PointCollection) Contains wandelt das Point3d auf Point2d um und pr,aft ob der Punct im Polygon ist.
        /// </summary>
        /// <param name="_p"></param>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        internal static Boolean dtIsInside(this Point3d _p, Point2dCollection _PointCollection)
        {
            Double[] _xValues = new Double[0];
            Double[] _yValues = new Double[0];
            _PointCollection.dtToCoordinatenListe(out _xValues, out _yValues);
            return isPointInsidePolygon(_xValues, _yValues, _p.X, _p.Y);
        }
        /// <summary>
        /// Pointx ist innerhalb dees Polygons (_PointCollection) Contains wandelt das Point3d auf Point2d um und pr,aft ob der Punct im Polygon ist.
        /// </summary>
        /// <param name="_p"></param>
        /// <param name="_PointCollection"></param>
        /// <returns></returns>
        internal static Boolean dtIsInside(this Point2d _p, Point2dCollection _PointCollection)
        {
            Double[] _xValues = new Double[0];
            Double[] _yValues = new Double[0];
            _PointCollection.dtToCoordinatenListe(out _xValues, out _yValues);
            return isPointInsidePolygon(_xValues, _yValues, _p.X, _p.Y);
        }


        /// <summary>
        /// Even-odd ray test: counts how many polygon edges cross a horizontal ray running left
        /// from the point, and an odd count means inside. The polygon is closed implicitly from the
        /// last vertex back to the first; with no vertices the loop does not run and the result is
        /// false.
        /// </summary>
        private static bool isPointInsidePolygon(double[] x, double[] y, double pointX, double pointY)
        {
            var oddNodes = false;
            int polyCorners = x.Length;
            int j = 0;

            for (int i = 0; i < polyCorners; i++)
            {
                // j is the vertex after i and wraps to 0 at the last corner, so the closing edge
                // is tested as well.
                j++; if (j == polyCorners) j = 0;
                // The half-open test (< on one end, >= on the other) counts a vertex that lies
                // exactly at pointY for only one of its two edges, and it skips horizontal edges,
                // so the division below never has equal y values.
                if (y[i] < pointY && y[j] >= pointY || y[j] < pointY && y[i] >= pointY)
                {
                    // X where the edge meets the line y = pointY; the count toggles only for
                    // crossings to the left of the point. Example: square (0,0),(4,0),(4,4),(0,4)
                    // and point (1,2): edge x=4 gives 4, not < 1; closing edge x=0 gives 0 < 1,
                    // one crossing, so inside.
                    if (x[i] + (pointY - y[i]) / (y[j] - y[i]) * (x[j] - x[i]) < pointX)
                    {
                        oddNodes = !oddNodes;
                    }
                }
            }

            return oddNodes;

        }


        internal static bool dtIsEqualTo(this Point3d _p, Point3d _p2)
        {
            // A tolerance of 0 is passed, so the result depends on how _Double.dtEqual treats a
            // zero tolerance together with the distance check being exactly 0.
            return dtIsEqualTo(_p,_p2,0);
        }
        internal static bool dtIsEqualTo(this Point2d _p, Point2d _p2)
        {
            return dtIsEqualTo(_p, _p2, 0);
        }
        internal static bool dtIsEqualTo(this Point2d _p,Point2d _p2,double _Fuzzy)
        {
            // Requires both per-axis comparisons and the straight-line distance to be within
            // _Fuzzy.
            return _Double.dtEqual(_p.X,_p2.X,_Fuzzy) && _Double.dtEqual(_p.Y, _p2.Y, _Fuzzy) && _Fuzzy >= _p.GetDistanceTo(_p2);
        }
        internal static bool dtIsEqualTo(this Point3d _p,Point3d _p2,double _Fuzzy)
        {
            return _Double.dtEqual(_p.X, _p2.X, _Fuzzy) && _Double.dtEqual(_p.Y, _p2.Y, _Fuzzy) && _Double.dtEqual(_p.Z, _p2.Z, _Fuzzy) && _Fuzzy >= _p.DistanceTo(_p2);
        }

        internal static Point3d dtGetMidPointTo(this Point3d _FromPoint,Point3d _ToPoint)
        {
            // From + 0.5·(To − From); for (0,0,0) and (4,2,0) this gives (2,1,0).
            return _FromPoint.Add(_FromPoint.GetVectorTo(_ToPoint).MultiplyBy(0.5));
        }
        internal static List<Point3d> dtTransformToModellSpace(this Point3d _ToTransformPoint, Transaction _tr, ObjectId _CurrentSpaceId, ObjectId _OwnerId)
        {
            // No source object id is known here, so the wrappers carry ObjectId.Null and their
            // IsValid is false.
            return TransformToModellSpace(_ToTransformPoint, _tr, _CurrentSpaceId, ObjectId.Null, _OwnerId);
        }

        static List<Point3d> TransformToModellSpace(this Point3d _ToTransformPoint, Transaction _tr, ObjectId _CurrentSpaceId, ObjectId _ObjectIdByNestedObject, ObjectId _OwnerId)
        {
            List<NestedObject> _NestedObjects = new List<NestedObject>();
            _NestedObjects.Add(new NestedObject(_ObjectIdByNestedObject, _ToTransformPoint, _OwnerId));
            // The list is rebuilt in place; afterwards it holds one entry per path from the owner
            // up to the target space, and none if the owner has no references.
            TransformToModeslSpace(_tr, _CurrentSpaceId, ref _NestedObjects);
            List<Point3d> _Ret = new List<Point3d>();
            foreach (NestedObject _o in _NestedObjects)
            {
                _Ret.Add(_o.Position);
            }
            return _Ret;
        }

        /// <summary>
        /// Each pass lifts every point not yet owned by the target space by one nesting level, and
        /// the loop repeats while any copy landed in a record other than the target.
        /// </summary>
        private static bool TransformToModeslSpace(Transaction _tr, ObjectId _currentModelSpaceID, ref List<NestedObject> _nestedObjects)
        {
            Boolean _again = true;
            while (_again)
            {
                _again = false;

                // Distinct owners of this pass; entries already owned by the target space are left
                // untouched.
                List<ObjectId> _l = _nestedObjects.ConvertAll<ObjectId>(delegate(NestedObject _t) { return _t.OwnerId; });
                List<ObjectId> _liste = new List<ObjectId>();

                foreach (ObjectId _i in _l)
                {
                    if (!_liste.Contains(_i)) _liste.Add(_i);
                }
                _liste.RemoveAll(delegate(ObjectId _o) { return _o == _currentModelSpaceID; });

                foreach (ObjectId _oid in _liste)
                {
                    // Snapshot taken before the list is changed, so removals and additions below
                    // do not disturb the iteration over this owner's points.
                    List<NestedObject> _NestedObjectsByObjectId = _nestedObjects.Where(delegate(NestedObject _to) { return _to.OwnerId == _oid; }).ToList();

                    DBObject _dbo = _tr.GetObject(_oid, OpenMode.ForRead);
                    // Exact type comparison: owners that are not block table records are skipped
                    // and their points stay in the list unchanged.
                    if (_dbo.GetType() == typeof(BlockTableRecord))
                    {
                        BlockTableRecord _btrOwner = (BlockTableRecord)_dbo;
                        String _ownerName = ((BlockTableRecord)_dbo).Name;
                        String _xRefName = "";
                        // A dependent block name has the form xref|block; the last part becomes
                        // the block name and the first part the xref name.
                        if (_ownerName.Contains("|"))
                        {
                            String[] splitName = _ownerName.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            _ownerName = splitName.Last();
                            _xRefName = splitName.First();

                        }




                        // A non-null XrefBlockId marks the owner's database as an attached xref,
                        // and the xref block's name replaces the name from the split.
                        if (_btrOwner.Database.XrefBlockId != ObjectId.Null)
                        {
                            BlockTableRecord _x = (BlockTableRecord)_tr.GetObject(_btrOwner.Database.XrefBlockId, OpenMode.ForRead);
                            _xRefName = _x.Name;
                            _x.Close();
                        }


                        // A layout of the target's own database is the top of the hierarchy, so
                        // its points are kept as they are.
                        if (_btrOwner.IsLayout && _btrOwner.Database == _currentModelSpaceID.Database)
                        {
                            _dbo.Close();
                            continue;
                        }


                        // A layout of another database is referenced through the xref block, so
                        // its references are fetched with the second call instead.
                        ObjectIdCollection _brIds = _btrOwner.GetBlockReferenceIds(true, true);
                        if (_btrOwner.IsLayout) _brIds = _btrOwner.GetBlockReferenceIds(false, true);
                        // With no references the points cannot be placed anywhere, so they are
                        // dropped from the result.
                        if (_brIds.Count == 0)
                        {
                            foreach (NestedObject _o in _NestedObjectsByObjectId)
                            {
                                _nestedObjects.Remove(_o);
                            }
                        }

                        // Each reference yields its own copy of every point, so a block inserted
                        // twice doubles the points coming from it.
                        foreach (ObjectId _bid in _brIds)
                        {
                            BlockReference _br = (BlockReference)_tr.GetObject(_bid, OpenMode.ForRead);

                            List<NestedObject> _Add = new List<NestedObject>();
                            foreach (NestedObject _o in _NestedObjectsByObjectId)
                            {
                                if (_o.OriginalOwnerName == null || _o.OriginalOwnerName.Trim() == "")
                                {
                                    _o.OriginalOwnerName = _ownerName;
                                    _o.XRefName = _xRefName;
                                }

                                NestedObject _objectToAdd = new NestedObject();
                                _objectToAdd.Position = _o.Position;
                                _objectToAdd.OriginalObjectId = _o.OriginalObjectId;
                                // BlockTransform maps block coordinates into the coordinates of
                                // the record that holds the reference, which becomes the new
                                // owner.
                                _objectToAdd.Position = _objectToAdd.Position.TransformBy(_br.BlockTransform);
                                _objectToAdd.OwnerId = _br.OwnerId;

                                _objectToAdd.OriginalOwnerId = _o.OriginalOwnerId;
                                _objectToAdd.OriginalOwnerName = _o.OriginalOwnerName;
                                _objectToAdd.XRefName = _o.XRefName;
                                _Add.Add(_objectToAdd);
                                // The originals are removed once all copies for this reference
                                // exist; for later references the snapshot still supplies them.
                                _nestedObjects.Remove(_o);
                            }

                            foreach (NestedObject _o in _Add)
                            {
                                _nestedObjects.Add(_o);
                            }

                            foreach (NestedObject _o in _NestedObjectsByObjectId)
                            {
                                _nestedObjects.Remove(_o);
                            }

                            ObjectId _newOwnerId = _br.OwnerId;


                            // A reference placed inside another block forces another pass so the
                            // copy is lifted again.
                            if (_newOwnerId != _currentModelSpaceID)
                            {
                                _again = true;
                            }
                            _br.Close();
                        }
                        _dbo.Close();
                    }
                }
            }
            return _again;
        }


    }
}
