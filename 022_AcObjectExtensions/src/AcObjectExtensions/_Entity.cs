/*
 * Sorts drawing entities against a polygon and reads or writes their extended data, DXF class
 * names and layout names. The polygon test builds a spatial filter from the polygon points and
 * checks it against an entity's bounding box. The split method uses that test as a first gate,
 * then cuts curves at the polygon, rebuilds hatches from region intersections, or places other
 * entities by the midpoint of their extents, filling two caller-visible lists. The XData helpers
 * map between the flat result buffer and a dictionary keyed by application name, and the
 * Type-based DXF lookup feeds the filter strings used by the editor selection helpers.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using dtAcSelectionSet = Autodesk.AutoCAD.EditorInput.SelectionSet;
using dtAcPromSelRes = Autodesk.AutoCAD.EditorInput.PromptSelectionResult;
using dtAcSelRes = Autodesk.AutoCAD.EditorInput.SelectionResult;
using dtAcEditor = Autodesk.AutoCAD.EditorInput.Editor;
using System.Windows;

namespace AcObjectExtensions
    {
    /// <summary>
    /// Stateless extension methods; the transaction-based methods expect the caller's transaction
    /// to be open and leave committing to the caller.
    /// </summary>
    public static class _Entity
        {
        /// <summary>
        /// Prüft ob das Ent innerhalb des Polygons liegt
        /// </summary>
        /// <param name="_ent">Zu prüfende Entity</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_PolygonPoints">Das zu prüfende Polygon</param>
        /// <returns>true wenn innerhalb, sonst false</returns>
        public static bool dtIsInside(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints)
            {
            bool _result = false;
            Point2dCollection _Points2d = _PointCollection.dtToPoint2dCollection(_PolygonPoints);
            double[] _x = new double[_PolygonPoints.Count];
            double[] _y = new double[_PolygonPoints.Count];
            _Points2d.dtToCoordinatenListe(out _x, out _y);
            // The clip boundary lies in the XY plane with a +Z normal, zero for the other numeric
            // arguments, and is switched on; the overload below then only compares it with the
            // entity's extents.
            SpatialFilterDefinition _sfd = new SpatialFilterDefinition(_Points2d, new Vector3d(0, 0, 1), 0.0, 0.0, 0.0, true);
            SpatialFilter _sf = new SpatialFilter();
            _sf.Definition = _sfd;
            // Hands over to the overload taking a ready-made filter, so callers that test many
            // entities can build the filter once and call that overload directly.
            _result = _ent.dtIsInside(_tr, _PolygonPoints, _sf);
            return _result;
            }
        /// <summary>
        /// Prüft ob das Ent innerhalb des Polygons liegt
        /// </summary>
        /// <param name="_ent">Zu prüfende Entity</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_PolygonPoints">Das zu prüfende Polygon</param>
        /// <param name="_SpatialFilter">Filter</param>
        /// <returns>true wenn innerhalb sonst false</returns>
        public static bool dtIsInside(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints, SpatialFilter _SpatialFilter)
            {
            // Stays a default Extents3d when neither property can be read, so the filter test then
            // runs on that empty box.
            Extents3d _gew = new Extents3d();
            try
                {
                // Read by reflection because the entity's runtime type decides which extents
                // property exists; when it is missing, GetProperty returns null and the resulting
                // exception is swallowed by the empty catch.
                System.Reflection.PropertyInfo propInfo = _ent.GetType().GetProperty("GeometricExtents");
                _gew = (Extents3d)propInfo.GetValue(_ent, null);
                }
            catch
                {
                }
            try
                {
                // Tried even when the first read succeeded, so on a type exposing both properties
                // the GeomExtents value wins.
                System.Reflection.PropertyInfo propInfo1 = _ent.GetType().GetProperty("GeomExtents");
                _gew = (Extents3d)propInfo1.GetValue(_ent, null);
                }
            catch
                {
                }

            // Returns true as soon as the bounding box meets the clip volume, so an entity that
            // only crosses the boundary also counts as inside.
            return _SpatialFilter.ClipVolumeIntersectsExtents(_gew);
            }
        /// <summary>
        /// Prüft ob das Ent innerhalb des Polygons liegt
        /// </summary>
        /// <param name="_ent">Zu prüfende Entity</param>
        /// <param name="_tr">Transaktion</param>
        /// <param name="_PolygonPoints">Das zu prüfende Polygon</param>
        /// <param name="_EntitiesInnen">Liste der Elemente die im Polygon liegen</param>
        /// <param name="_EntitiesAussen">Liste der Elemente die außerhalb des Polygons liegen</param>
        /// <remarks>
        /// Bei einem Hatch muss die Entity im Zweifel nicht einfach in 2 Hatches geteilt werden sondern das Hatch ist eigentlich einfach nur zu wandeln in Region.
        /// Da auf einer Region Boleansoperationen möglich sind. Hierzu müsste eine Transformation auf eine Operation auf Region geschaltet werden.
        /// </remarks>
        public static void dtSplitInsideOutSide(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints, out List<Entity> _EntitiesInnen, out List<Entity> _EntitiesAussen)
            {
            // Both lists are created fresh, so the caller always receives non-null lists even when
            // the entity ends up in neither of them.
            _EntitiesInnen = new List<Entity>();
            _EntitiesAussen = new List<Entity>();
            // One zero bulge per vertex keeps every segment of the cutting polyline straight.
            DoubleCollection _DoubleBulges = new DoubleCollection();
            foreach (Point3d _pt in _PolygonPoints)
                {
                _DoubleBulges.Add(0.0);
                }
            // Closed simple polyline through the polygon points; it serves as the cutting edge for
            // curves.
            Polyline2d _pline = new Polyline2d(Poly2dType.SimplePoly, _PolygonPoints, 0, true, 0, 0, _DoubleBulges);
            Point2dCollection _Points2d = _PointCollection.dtToPoint2dCollection(_PolygonPoints);
            double[] _x = new double[_PolygonPoints.Count];
            double[] _y = new double[_PolygonPoints.Count];
            _Points2d.dtToCoordinatenListe(out _x, out _y);
            // The same bounding-box gate as in dtIsInside, built inline here.
            SpatialFilterDefinition _sfd = new SpatialFilterDefinition(_Points2d, new Vector3d(0, 0, 1), 0.0, 0.0, 0.0, true);
            SpatialFilter _sf = new SpatialFilter();
            _sf.Definition = _sfd;
            Extents3d _gew = new Extents3d();
            // Unlike dtIsInside, GeomExtents is only tried when reading GeometricExtents throws.
            try
                {
                System.Reflection.PropertyInfo propInfo = _ent.GetType().GetProperty("GeometricExtents");
                _gew = (Extents3d)propInfo.GetValue(_ent, null);
                }
            catch
                {
                try
                    {
                    System.Reflection.PropertyInfo propInfo1 = _ent.GetType().GetProperty("GeomExtents");
                    _gew = (Extents3d)propInfo1.GetValue(_ent, null);
                    }
                catch
                    {
                    //Der Entity hat keine Extents z.B.: DBText
                    }
                }
            Point3d _minPoint = _gew.MinPoint;
            Point3d _maxPoint = _gew.MaxPoint;
            Point3d _newPoint1 = new Point3d(_maxPoint.X, _minPoint.Y, 0);
            Point3d _newPoint2 = new Point3d(_minPoint.X, _maxPoint.Y, 0);
            double _x1 = _minPoint.X;
            double _x2 = _newPoint1.X;
            double _x3 = _maxPoint.X;
            double _x4 = _newPoint2.X;
            double _y1 = _minPoint.Y;
            double _y2 = _newPoint1.Y;
            double _y3 = _maxPoint.Y;
            double _y4 = _newPoint2.Y;

            // Only entities whose box meets the polygon are split or examined in detail; outside
            // it, only DBText is still tested and everything else goes to the outside list.
            if (_sf.ClipVolumeIntersectsExtents(_gew))
                {
                // Curve-derived types are split into pieces and each piece is classified on its
                // own.
                if (_ent.GetType().IsSubclassOf(typeof(Curve)))
                    {
                    try
                        {
                        // The split works on a clone, so the pieces are new objects while the
                        // original is erased below.
                        Curve _clone = (Curve)_ent.Clone();
                        DBObjectCollection _NewEntities = _Curve.dtSplitAt(_clone, _tr, _pline);
                        // Erasing is only attempted when the entity has an owner, that is, when it
                        // lives in a database; a free-standing entity is left untouched.
                        if (_ent.OwnerId != ObjectId.Null)
                            {
                            _ent.Erase(true);
                            _ent.Close();
                            }
                        foreach (Entity _tmpEqual in _NewEntities)
                            {
                            Curve _Curve = (Curve)_tmpEqual;
                            // Example: a piece with StartParam 0 and EndParam 2 gives 1, and the
                            // point at parameter 1 decides its side.
                            double _midParam = (_Curve.EndParam + _Curve.StartParam) / 2;
                            // Pieces whose mid parameter is zero or negative are put in neither
                            // list.
                            if (_midParam > 0)
                                {
                                // A piece whose midpoint cannot be evaluated is dropped silently,
                                // and any failure in the whole curve branch leaves the lists as
                                // far as they were filled.
                                try
                                    {
                                    Point3d _mp = _Curve.GetPointAtParameter(_midParam);
                                    if (_mp.dtIsInside(_PolygonPoints))
                                        {
                                        _EntitiesInnen.Add(_tmpEqual);
                                        }
                                    else
                                        {
                                        _EntitiesAussen.Add(_tmpEqual);
                                        }
                                    }
                                catch
                                    {
                                    }
                                }
                            }
                        }
                    catch
                        {
                        }
                    }
                else // is not a subclass of curve
                    {
                    // Exact type comparison, so classes derived from DBText fall through to the
                    // last branch and are placed by their extents midpoint instead.
                    if (_ent.GetType() == typeof(DBText))
                        {
                        OrderTextInnenAußen((DBText)_ent, _PolygonPoints, ref _EntitiesInnen, ref _EntitiesAussen);
                        }
                    else if (_ent.GetType() == typeof(Hatch))
                        {
                        // Temporary objects are appended to the current space because region
                        // conversion and hatch loops need database-resident boundaries.
                        BlockTableRecord _owner = _Database.dtGetCurrentSpace(_ent.Database, _tr);
                        Polyline2d _PolygonPoly = _PointCollection.dtCreatePolyline2dBy(_PolygonPoints);
                        _owner.dtAppendEntity(_tr, _PolygonPoly);
                        // The polygon polyline is only needed to create the region and is erased
                        // right after.
                        Region _PolygonRegion = _PolygonPoly.dtConvertToRegion();
                        _PolygonPoly.Erase(true);
                        _PolygonPoly.Close();
                        Hatch _OldHatch = (Hatch)_ent;
                        Hatch _CloneHatch = (Hatch)_OldHatch.Clone();
                        _owner.dtAppendEntity(_tr, _CloneHatch);
                        DBObjectCollection _NewBoundaries = new DBObjectCollection();
                        // Remembers the list sizes so the catch block can drop anything this
                        // branch added before it failed.
                        int _InnenCount = _EntitiesInnen.Count;
                        int _AussenCount = _EntitiesAussen.Count;
                        try
                            {
                            // The hatch region comes from the appended clone; the polygon region
                            // is cloned so that it stays unchanged for the second intersection
                            // further down.
                            Region _HatchRegion = _CloneHatch.dtConvertToRegion();
                            Region _PolygonRegionClone = (Region)_PolygonRegion.Clone();
                            // BoolIntersect turns the polygon region clone into the area shared
                            // with the hatch; its outline polylines become the loops of the clone
                            // hatch.
                            _PolygonRegionClone.BooleanOperation(BooleanOperationType.BoolIntersect, _HatchRegion);
                            _NewBoundaries = _PolygonRegionClone.dtConvertToPolylines();
                            foreach (DBObject _newEntity in _NewBoundaries)
                                {
                                ObjectIdCollection _PathIds = new ObjectIdCollection();
                                // Each boundary polyline is appended before its ObjectId is taken,
                                // since AppendLoop takes ObjectIds and a new object only gets a
                                // valid id once it is in the database.
                                _owner.dtAppendEntity(_tr, (Entity)_newEntity);
                                _PathIds.Add(_newEntity.ObjectId);
                                _CloneHatch.AppendLoop(HatchLoopTypes.Outermost, _PathIds);
                                }
                            // Dropping associativity keeps the evaluated hatch independent of the
                            // temporary boundaries that are erased afterwards.
                            _CloneHatch.Associative = false;
                            _CloneHatch.EvaluateHatch(true);
                            // A copy of the re-evaluated clone goes to the outside list, and the
                            // database clone is then erased.
                            _EntitiesAussen.Add((Entity)_CloneHatch.Clone());
                            _CloneHatch.Erase(true);
                            _CloneHatch.Close();
                            _owner.dtAppendEntity(_tr, _HatchRegion);
                            Region _OldHatchRegion = _OldHatch.dtConvertToRegion();
                            // This intersection changes the original polygon region, which is why
                            // the earlier step worked on a clone.
                            _PolygonRegion.BooleanOperation(BooleanOperationType.BoolIntersect, _OldHatchRegion);
                            _OldHatch.dtGetBoundaryAsPolylines();
                            // A clone of the original hatch keeps its properties; its loops are
                            // removed from the last index down until none remain, and the new ones
                            // come from the intersection.
                            Hatch _NewInnerHatch = (Hatch)_OldHatch.Clone();
                            while (_NewInnerHatch.NumberOfLoops > 0)
                                {
                                _NewInnerHatch.RemoveLoopAt(_NewInnerHatch.NumberOfLoops - 1);
                                }
                            _owner.dtAppendEntity(_tr, _NewInnerHatch);
                            DBObjectCollection _NewInsideBoundaries = _PolygonRegion.dtConvertToPolylines();
                            foreach (
                                DBObject _newBoundary in
                                    _NewInsideBoundaries)
                                {
                                ObjectIdCollection _PathIds = new ObjectIdCollection();
                                _owner.dtAppendEntity(_tr, (Entity) _newBoundary);
                                _PathIds.Add(_newBoundary.ObjectId);
                                _NewInnerHatch.AppendLoop(HatchLoopTypes.Outermost, _PathIds);
                                }
                            _NewInnerHatch.EvaluateHatch(true);
                            // Only a copy goes to the inside list; the database-resident hatch and
                            // its boundary polylines are erased next.
                            _EntitiesInnen.Add((Entity)_NewInnerHatch.Clone());
                            _NewInnerHatch.Erase(true);
                            _NewInnerHatch.Close();
                            foreach (DBObject _newBoundary in _NewInsideBoundaries)
                                {
                                _newBoundary.Erase(true);
                                _newBoundary.Close();
                                }
                            _HatchRegion.Erase(true);
                            _HatchRegion.Close();
                            }
                        catch
                            {
                            // On any failure the temporary clone is removed if it is still alive,
                            // the lists are trimmed back to the sizes saved before, and the
                            // unsplit hatch goes to the outside list.
                            if (!_CloneHatch.IsErased)
                                {
                                _CloneHatch.Erase(true);
                                _CloneHatch.Close();
                                }
                            // Example: with 3 inside entries saved and 4 present, RemoveRange(3,
                            // 1) drops the single entry this branch added.
                            _EntitiesInnen.RemoveRange(_InnenCount, _EntitiesInnen.Count - _InnenCount);
                            _EntitiesAussen.RemoveRange(_AussenCount, _EntitiesAussen.Count - _AussenCount);
                            _EntitiesAussen.Add((Entity)_OldHatch.Clone());
                            }
                        finally
                            {
                            // Runs on success and failure, so the outline polylines of the first
                            // intersection never remain in the drawing.
                            foreach (DBObject _newBoundary in _NewBoundaries)
                                {
                                _newBoundary.Erase(true);
                                _newBoundary.Close();
                                }
                            }
                        // The original hatch is erased in every case; its parts, or a copy of it,
                        // now live only in the lists.
                        _OldHatch.Erase(true);
                        _OldHatch.Close();
                        _owner.Close();
                        }
                    else
                        {
                        // Any other entity type is placed whole by the midpoint of its bounding
                        // box; reading GeometricExtents here is not guarded.
                        Extents3d _WhetherFilter = _ent.GeometricExtents;
                        Point3d _WfMin = _WhetherFilter.MinPoint;
                        Point3d _WfMax = _WhetherFilter.MaxPoint;
                        Line _WfDiagonale = new Line(_WfMin, _WfMax);
                        Vector3d _WfDiagonaleVector = _WfMin.GetVectorTo(_WfMax);
                        // Midpoint is min plus half the diagonal; with extents (0,0,0)-(4,2,0)
                        // this gives (2,1,0).
                        Point3d _WfMid = _WfMin.Add(_WfDiagonaleVector.MultiplyBy(0.5));
                        DBPoint _WfPointII = new DBPoint(_WfMid);
                        Extents3d _ExtendedPoint = new Extents3d(_WfMid, _WfMid);
                        if (_WfMid.dtIsInside(_PolygonPoints))
                            {
                            _EntitiesInnen.Add(_ent);
                            }
                        else
                            {
                            _EntitiesAussen.Add(_ent);
                            }
                        }
                    }
                }
            else if (_ent.GetType() == typeof(DBText))
                {
                // Texts outside the filter gate are still sorted by their own extents midpoint
                // rather than sent straight to the outside list.
                if (_ent.GetType() == typeof(DBText))
                    {
                    OrderTextInnenAußen((DBText)_ent, _PolygonPoints, ref _EntitiesInnen, ref _EntitiesAussen);
                    }
                }
            else
                {
                // Entities whose box does not meet the polygon are returned unchanged as outside.
                _EntitiesAussen.Add(_ent);
                }
            }
        /// <summary>
        /// Sortiert Texte nach Innen oder Außen
        /// </summary>
        /// <param name="_text">Zu prüfender Text</param>
        /// <param name="_PointCollection">Zu prüfendes Polygon</param>
        /// <param name="_EntitiesInnen">Elemente im Polygon</param>
        /// <param name="_EntitiesAussen">Elemente außerhalb des Polygons</param>
        static private void OrderTextInnenAußen(DBText _text, Point3dCollection _PointCollection, ref List<Entity> _EntitiesInnen, ref List<Entity> _EntitiesAussen)
            {
            try
                {
                // The midpoint of the extents diagonal stands for the text's position, found as
                // the point at the mid parameter of a temporary line.
                Extents3d _extends = _text.GeometricExtents;
                Line _line = new Line(_extends.MinPoint, _extends.MaxPoint);

                Curve _curve = _line;
                // Example: extents (0,0)-(10,2) give a line whose mid parameter lies at (5,1),
                // which is then tested against the polygon.
                double _midParam = ((_curve.StartParam + _curve.EndParam) / 2);
                Point3d _mp = _line.GetPointAtParameter(_midParam);
                // The helper line is never added to a database, so it is disposed right after use.
                _line.Dispose();
                bool _ok = _mp.dtIsInside(_PointCollection);
                if (_ok)
                    {
                    _EntitiesInnen.Add(_text);
                    }
                else
                    {
                    _EntitiesAussen.Add(_text);
                    }
                }
            catch
                {
                }
            }

        /// <summary>
        /// O-Schreibweise-Dxfname im Spaceholder und Layoutholder
        /// </summary>
        /// <param name="_ent">Entity</param>
        /// <returns>Gibt den DxfNamen der Entity zurück</returns>
        public static string dtGetDxfName(this Entity _ent)
            {
            // Reads the DXF name from the entity's runtime class, so a derived entity reports its
            // own name.
            return _ent.GetRXClass().DxfName;
            }
        /// <summary>
        /// O-Schreibweise-Dxfname im Spaceholder und Layoutholder
        /// </summary>
        /// <param name="_entType">Type</param>
        /// <returns>Gibt den DxfNamen der Entity zurück</returns>
        public static string dtGetDxfName(this Type _entType)
            {
            // Returns an empty string for types that are not Entity subclasses or whose class
            // lookup fails; the editor selection helpers then treat an empty filter string as no
            // type filter.
            string _sReturn = "";
            try
                {
                if (_entType.IsSubclassOf(typeof(Entity)))
                    {
                    // RXObject.GetClass maps the managed type to its runtime class, from which the
                    // DXF name is read.
                    RXClass _rx = RXObject.GetClass(_entType);
                    _sReturn = _rx.DxfName;
                    }
                }
            catch
                {
                }
            return _sReturn;
            }
        /// <summary>
        /// Gibt die vorhanden Erweiterten Daten im Entity zurück
        /// </summary>
        /// <param name="_ent">Entity</param>
        /// <returns>Dictstring:AppName als Key, Inhalt jezweils TypedValue als Value</returns>
        public static Dictionary<string, List<TypedValue>> dtGetEEDs(this Entity _ent)
            {
            // Stays empty when the entity has no XData.
            Dictionary<string, List<TypedValue>> _Return=new Dictionary<string, List<TypedValue>>();

            if (_ent.XData != null)
                {
                TypedValue[] _xDataArray = _ent.XData.AsArray();

                List<TypedValue> _xDataCollection = new List<TypedValue>();
                string _appName = "";
                // Group code 1001 starts a new application block; every other value belongs to the
                // most recent application name.
                foreach (TypedValue _tv in _xDataArray)
                    {
                    if (_tv.TypeCode == 1001)
                        {
                        // The empty-name check keeps the very first 1001 from storing an empty
                        // collection; values standing before the first 1001 are discarded there.
                        if (_appName != "")
                            {
                            // Dictionary.Add throws when the same application name occurs twice.
                            _Return.Add(_appName, _xDataCollection);
                            }
                        _appName = (string)_tv.Value;
                        _xDataCollection = new List<TypedValue>();
                        }
                    else
                        {
                        _xDataCollection.Add(_tv);
                        }
                    }
                // Stores the last open block after the loop; with no 1001 at all, the values end
                // up under the key "".
                _Return.Add(_appName, _xDataCollection);
                }
            return _Return;
            }
        /// <summary>
        /// Setzt EED im Entity
        /// </summary>
        /// <param name="_ent">Entity</param>
        /// <param name="_newVals">Dictionary bestehend aus Namen der erweiterten Daten (Werten im 1001 Feld) und den einzelnen Zeilen der EEDs</param>
        public static bool dtSetEEDs(this Entity _ent, Dictionary<string, List<TypedValue>> _newVals)
            {
            bool _ok = true;
            ResultBuffer _NewRBuf = new ResultBuffer();
            // Writes each key as a 1001 entry followed by its values, the reverse of dtGetEEDs, so
            // a dictionary read there can be edited and written back.
            foreach (KeyValuePair<string, List<TypedValue>> _newAppNames in _newVals)
                {
                _NewRBuf.Add(new TypedValue(1001, _newAppNames.Key));
                foreach (TypedValue _tmp in _newAppNames.Value)
                    {
                    _NewRBuf.Add(_tmp);
                    }
                }
            try
                {
                // Assigning XData needs the entity to be open for writing; any failure is reported
                // as false instead of an exception.
                _ent.XData = _NewRBuf;
                }
            catch
                {
                _ok = false;
                }
            return _ok;
            }
        /// <summary>
        /// Setzt EED im Entity
        /// </summary>
        /// <param name="_ent">Entity</param>
        /// <param name="_key">AppName des zu löschenden Datensatzes</param>
        public static bool dtEraseEEDs(this Entity _ent, string _key)
            {
            bool _ok = true;
            ResultBuffer _NewRBuf = new ResultBuffer();
            // The buffer holds only the application name with no values after it.
            _NewRBuf.Add(new TypedValue(1001, _key));
            try
                {
                _ent.XData = _NewRBuf;
                }
            catch
                {
                _ok = false;
                }
            return _ok;
            }

        /// <summary>
        /// Der Owner des Blockrecords der Entity wird nach dem Layoutnamen befragt.
        /// </summary>
        /// <param name="_ent">Entity</param>
        /// <param name="_tr">Transaktion</param>
        /// <returns>Gibt den Layoutname als string zurück</returns>
        public static string dtGetOwnerLayoutName(this Entity _ent, Transaction _tr)
            {
            string _Name="";
            ObjectId _oid = _ent.OwnerId;
            // Only works for entities that live in a database, since OwnerId must name an
            // open-able BlockTableRecord.
            BlockTableRecord _owner = (BlockTableRecord)_tr.GetObject(_oid, OpenMode.ForRead);
            // Owners without a layout return an empty string.
            if (_owner.LayoutId != ObjectId.Null)
                {
                Layout _layout = (Layout)_tr.GetObject(_owner.LayoutId, OpenMode.ForRead);
                // LayoutName is read from the layout tied to the owner's space, such as model
                // space or a paper space.
                _Name = _layout.LayoutName;
                _layout.Close();
                }
            _owner.Close();
            return _Name;
            }
        }
    }
