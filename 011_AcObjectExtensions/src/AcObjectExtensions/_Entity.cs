namespace AcObjectExtensions
{
    using System;
    using System.Collections.Generic;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.DatabaseServices.Filters;
    using Teigha.Geometry;
    using Teigha.GraphicsInterface;
    using Teigha.Runtime;

    using Bricscad.Internal;
    using Bricscad.PlottingServices;
    using Bricscad.Windows;

    using Bricscad.ApplicationServices;
    using Bricscad.EditorInput;

    /// <summary>
    /// DevTools entity helpers. Internal extension methods on Teigha.DatabaseServices.Entity.
    /// </summary>
    internal static class _Entity
    {
        /// <summary>
        /// Checks if a Entity is within a polygon an touches the polygon-sides only at one Edge
        /// </summary>
        /// <param name="_ent">the entity</param>
        /// <param name="_tr">the transaction</param>
        /// <param name="_PolygonPoints">the 3d-polygon</param>
        /// <returns></returns>
        internal static bool dtIsInside(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints)
        {
            bool blnIsinside = false;
            Point2dCollection apt2 = _PolygonPoints.dtToPoint2dCollection();
            double[] Xvalues = new double[_PolygonPoints.Count];
            double[] Yvalues = new double[_PolygonPoints.Count];
            apt2.dtToCoordinatenListe(out Xvalues, out Yvalues);

            SpatialFilterDefinition newDefinition = new SpatialFilterDefinition(apt2, Vector3d.ZAxis, 0.0, 0.0, 0.0, true);
            SpatialFilter filt = new SpatialFilter();
            filt.Definition = newDefinition;
            blnIsinside = _ent.dtIsInside(_tr, _PolygonPoints, filt);
            return blnIsinside;
        }
        /// <summary>
        /// Checks if a Entity is within a polygon an touches the polygon-sides only at one Edge
        /// </summary>
        /// <param name="_ent">the entity</param>
        /// <param name="_tr">the transaction</param>
        /// <param name="_PolygonPoints">the 3d-polygon</param>
        /// <param name="_SpatialFilter">the spatial filter</param>
        /// <returns></returns>
        internal static bool dtIsInside(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints, SpatialFilter _SpatialFilter)
        {
            Extents3d extEnt = new Extents3d();
            try
            {
                // Extents are read by reflection, so entity types exposing either property name
                // work. Both attempts run, and GeomExtents overwrites GeometricExtents when
                // present. If neither exists, the default Extents3d is used.
                System.Reflection.PropertyInfo propInfo = _ent.GetType().GetProperty("GeometricExtents");
                extEnt = (Extents3d)propInfo.GetValue(_ent, null);
            }
            catch { };
            try
            {
                System.Reflection.PropertyInfo propInfo = _ent.GetType().GetProperty("GeomExtents");
                extEnt = (Extents3d)propInfo.GetValue(_ent, null);
            }
            catch { }
            return _SpatialFilter.ClipVolumeIntersectsExtents(extEnt);//by crossing or window in the polygon
        }
        /// <summary>
        /// Splits a Entity into two Lists of Entities: _EntitiesInnen und _EntitiesAussen
        /// Lines, Polylines, Arcs, Circles and Spline are splitted
        /// Text-Objects are not splitted
        /// </summary>
        /// <param name="_ent">the entity</param>
        /// <param name="_tr">the transaction</param>
        /// <param name="_PolygonPoints">the 3d-polygon</param>
        /// <param name="_EntitiesInnen">The content of these Entities is within the polygon</param>
        /// <param name="_EntitiesAussen">The content of these Entities is outside the polygon</param>
        internal static void dtSplitInsideOutSide(this Entity _ent, Transaction _tr, Point3dCollection _PolygonPoints,
            out List<Entity> _EntitiesInnen, out List<Entity> _EntitiesAussen)
        {
            _EntitiesInnen = new List<Entity>();
            _EntitiesAussen = new List<Entity>();
            //feststellen ob dieses Objekt in der Auswahl liegt
            DoubleCollection bulges = new DoubleCollection();
            // One zero bulge per vertex makes every polygon side a straight segment.
            foreach (Point3d point in _PolygonPoints)
            {
                bulges.Add(0);
            }
            // The closed flag lets the last point connect back to the first point.
            Polyline2d Polygon2d = new Polyline2d(Poly2dType.SimplePoly, _PolygonPoints, 0, true, 0, 0, bulges);
            Point2dCollection apt2 = _PolygonPoints.dtToPoint2dCollection();
            double[] Xvalues = new double[_PolygonPoints.Count];
            double[] Yvalues = new double[_PolygonPoints.Count];
            apt2.dtToCoordinatenListe(out Xvalues, out Yvalues);

            SpatialFilterDefinition newDefinition = new SpatialFilterDefinition(apt2, Vector3d.ZAxis, 0.0, 0.0, 0.0, true);
            SpatialFilter filt = new SpatialFilter();
            filt.Definition = newDefinition;
            Extents3d extEnt = new Extents3d();

            // GeomExtents is tried only when reading GeometricExtents throws. If both fail, extEnt
            // keeps its default value.
            try {
                System.Reflection.PropertyInfo propInfo = _ent.GetType().GetProperty("GeometricExtents");
                extEnt = (Extents3d)propInfo.GetValue(_ent, null);
            }
            catch {
                try
                {
                    System.Reflection.PropertyInfo propInfo = _ent.GetType().GetProperty("GeomExtents");
                    extEnt = (Extents3d)propInfo.GetValue(_ent, null);
                }
                catch { }
            }

            Point3d pMin = extEnt.MinPoint;
            Point3d pMax = extEnt.MaxPoint;
            Point3d p1 = new Point3d(pMax.X, pMin.Y, 0);
            Point3d p2 = new Point3d(pMin.X, pMax.Y, 0);
            double dblPMax1 = pMin.X;
            double dblPMax2 = p1.X;
            double dblPMax3 = pMax.X;
            double dblPMax4 = p2.X;
            double dblPmin1 = pMin.Y;
            double dblPmin2 = p1.Y;
            double dblPmin3 = pMax.Y;
            double dblPmin4 = p2.Y;


            // The split is done only when the bounding box meets the polygon. Otherwise the entity
            // is classified whole in the else branch below.
            if (filt.ClipVolumeIntersectsExtents(extEnt))//obj crossing or window in the polygon
            {
                _ent.GetType();
                //Ist ein Kurventyp? -> splitten
                if (_ent.GetType().IsSubclassOf(typeof(Curve)))
                {
                    try
                    {
                        // The split works on a clone, so the pieces are new objects. The original
                        // is erased only when it has an owner, that is, when it is stored in a
                        // database.
                        Curve aCurv = (Curve)_ent.Clone();
                        DBObjectCollection EntColl = aCurv.dtSplitAt(_tr, Polygon2d);
                        foreach (DBObject _obj in EntColl)
                        {
                            Entity EntInPolygon = (Entity)_obj;
                            Curve ZwCurv = (Curve)EntInPolygon;
                            // The parameter midway along each piece picks a point that is not on
                            // the polygon edge. For example, start 2.0 and end 3.0 test the point
                            // at 2.5. Pieces whose mid-parameter is 0 or less are put in neither
                            // list.
                            double dZGarbage = (ZwCurv.EndParam + ZwCurv.StartParam) / 2;
                            if (dZGarbage > 0)
                            {
                                try
                                {
                                    Point3d pointInMiddle = ZwCurv.GetPointAtParameter(dZGarbage);
                                    if (pointInMiddle.dtIsInside(_PolygonPoints)) { _EntitiesInnen.Add(EntInPolygon); }
                                    else { _EntitiesAussen.Add(EntInPolygon); }
                                }
                                catch { _EntitiesAussen.Add(EntInPolygon); }
                            }
                        }
                        if (_ent.OwnerId != ObjectId.Null) { _ent.Erase(true); _ent.Close(); }
                    }
                    catch { _EntitiesAussen.Add(_ent); };
                }
                else
                    //is a Text:only separate in _EntitiesInnen und _EntitiesAussen, do not split
                    if (_ent.GetType() == typeof(DBText))
                    {
                        OrderTextInnenAußen((DBText)_ent, _PolygonPoints, ref _EntitiesInnen, ref _EntitiesAussen);
                    }
                    else
                        //is a Hatch: do the boolen intercection and subtraction
                        if (_ent.GetType() == typeof(Hatch))
                        {
                            // The polygon becomes a temporary polyline in the current space so it
                            // can be converted to a region. It is erased right after conversion.
                            BlockTableRecord btr = _ent.Database.dtGetCurrentSpace(_tr);
                            Polyline2d aPoly2d = _PolygonPoints.dtCreatePolyline2dBy();
                            btr.dtAppendEntity(_tr, aPoly2d);
                            Region polyRegion = aPoly2d.dtConvertToRegion();
                            aPoly2d.Erase(true); aPoly2d.Close();
                            Hatch aHatch = (Hatch)_ent;
                            Hatch aHatch2 = (Hatch)aHatch.Clone();
                            btr.dtAppendEntity(_tr, aHatch2);
                            DBObjectCollection coll = new DBObjectCollection();
                            int countInnen = _EntitiesInnen.Count;
                            int countAussen = _EntitiesAussen.Count;
                            try
                            {
                                Region aHatchRegion = aHatch2.dtConvertToRegion();
                                // The intersection runs on a clone, so polyRegion keeps the full
                                // polygon for the second intersection further down.
                                Region aHatchRegionClone = (Region)polyRegion.Clone();
                                //intersect the hatch with the region, happens if polygon and hatch is overlaying
                                aHatchRegionClone.BooleanOperation(BooleanOperationType.BoolIntersect, aHatchRegion);
                                coll = aHatchRegionClone.dtConvertToPolylines();
                                foreach (DBObject item in coll)
                                {
                                    ObjectIdCollection objidcoll = new ObjectIdCollection();
                                    btr.dtAppendEntity(_tr, (Entity)item);
                                    objidcoll.Add(item.ObjectId);
                                    aHatch2.AppendLoop(HatchLoopTypes.Outermost, objidcoll);
                                }
                                // The loops from the first intersection are appended to the clone
                                // aHatch2. Its clone then goes to the outside list.
                                aHatch2.Associative = false;
                                aHatch2.EvaluateHatch(true);
                                _EntitiesAussen.Add((Hatch)aHatch2.Clone());
                                aHatch2.Erase(true); aHatch2.Close();

                                btr.dtAppendEntity(_tr, aHatchRegion);
                                Region zwRegion = aHatch.dtConvertToRegion();
                                polyRegion.BooleanOperation(BooleanOperationType.BoolIntersect, zwRegion);
                                aHatch.dtGetBoundaryAsPolylines();
                                Hatch aHatch3 = (Hatch)aHatch.Clone();
                                // All loops of aHatch3 are removed, so only the intersection
                                // boundaries appended below define its area.
                                while (aHatch3.NumberOfLoops > 0) { aHatch3.RemoveLoopAt(aHatch3.NumberOfLoops - 1); }
                                btr.dtAppendEntity(_tr, aHatch3);
                                DBObjectCollection innerColl = polyRegion.dtConvertToPolylines();
                                foreach (DBObject item in innerColl)
                                {
                                    ObjectIdCollection objidcoll = new ObjectIdCollection();
                                    btr.dtAppendEntity(_tr, (Entity)item);
                                    objidcoll.Add(item.ObjectId);
                                    aHatch3.AppendLoop(HatchLoopTypes.Outermost, objidcoll);
                                }
                                aHatch3.EvaluateHatch(true);
                                _EntitiesInnen.Add((Hatch)aHatch3.Clone());
                                aHatch3.Erase(true); aHatch3.Close();
                                foreach (DBObject item in innerColl) { item.Erase(true); item.Close(); }
                                aHatchRegion.Erase(true); aHatchRegion.Close();
                            }
                            catch
                            {
                                // If any region or boolean step throws, an unmodified clone of the
                                // hatch goes to the outside list.
                                if (!aHatch2.IsErased) { aHatch2.Erase(true); aHatch2.Close(); }
                                _EntitiesInnen.RemoveRange(countInnen, _EntitiesInnen.Count - countInnen);
                                _EntitiesAussen.RemoveRange(countAussen, _EntitiesAussen.Count - countAussen);
                                _EntitiesAussen.Add((Hatch)aHatch.Clone());
                            }
                            finally { foreach (DBObject item in coll) { item.Erase(true); item.Close(); } }
                            aHatch.Erase(true); aHatch.Close();
                            btr.Close();
                        }
                        else
                        {
                            // Any other entity type is classified as a whole by the centre of its
                            // bounding box. For example, extents (0,0) to (4,2) test the point
                            // (2,1).
                            Extents3d extAllgemein = _ent.GeometricExtents;
                            Point3d DiagonalEcke1 = extAllgemein.MinPoint;
                            Point3d DiagonalEcke2 = extAllgemein.MaxPoint;
                            Line aLine = new Line(DiagonalEcke1, DiagonalEcke2);
                            Point3d pInMiddle = DiagonalEcke1.Add(DiagonalEcke1.GetVectorTo(DiagonalEcke2).MultiplyBy(0.5));
                            DBPoint aPointMiddle = new DBPoint(pInMiddle);
                            Extents3d extPointMiddle = new Extents3d(pInMiddle, pInMiddle);
                            if (pInMiddle.dtIsInside(_PolygonPoints))
                            {
                                _EntitiesInnen.Add(_ent);

                            }
                            else { _EntitiesAussen.Add(_ent); }

                        }
            }
            else
                if (_ent.GetType() == typeof(DBText))
                {
                    //kommt gar nicht vor: dieses Objekt ist umschlossen da die MInpoint-Maxpoint-Logik abgearbeitet wird
                    if (_ent.GetType() == typeof(DBText))
                    {
                        // Text outside the polygon's clip volume is still tested by its centre
                        // rather than being put straight into the outside list.
                        OrderTextInnenAußen((DBText)_ent, _PolygonPoints, ref _EntitiesInnen, ref _EntitiesAussen);
                    }
                }
                else { _EntitiesAussen.Add(_ent); }//if no Curve then external, else intersected
        }
        /// <summary>
        /// If the middle-point of the text is inside the Polygon then in-Collection else out-collection
        /// </summary>
        /// <param name="_text">this text</param>
        /// <param name="_PointCollection">the Polygon-Collection</param>
        /// <param name="_EntitiesInnen">The text is within the polygon</param>
        /// <param name="_EntitiesAussen">The text is outside the polygon</param>
        private static void OrderTextInnenAußen(DBText _text, Point3dCollection _PointCollection, ref List<Entity> _EntitiesInnen, ref List<Entity> _EntitiesAussen)
        {
            // The test point is the midpoint of the extents diagonal, which is the same as the box
            // centre. Any failure leaves the text in neither list.
            try
            {
                Extents3d ext = _text.GeometricExtents;
                Line aLine = new Line(ext.MinPoint, ext.MaxPoint);
                var aCurv = (Curve)aLine;
                double dZwischen = (aCurv.StartParam + aCurv.EndParam) / 2;
                Point3d pointInMiddle = aLine.GetPointAtParameter(dZwischen);
                aLine.Dispose();
                bool blnIsInside = pointInMiddle.dtIsInside(_PointCollection);
                if (blnIsInside) { _EntitiesInnen.Add(_text); }
                else { _EntitiesAussen.Add(_text); }
            }
            catch { }
        }
        /// <summary>
        /// Returns the DXF-Name of this entity (Type Teigha.DatabaseServices.Entity!)
        /// </summary>
        /// <param name="_ent">This entity</param>
        /// <returns></returns>
        internal static string dtGetDxfName(this Entity _ent)
        {
            var aRXClass = _ent.GetRXClass();
            return aRXClass.DxfName;
        }
        /// <summary>
        /// Returns the DXF-Name of this entity-type (Type Teigha.DatabaseServices.Entity!)
        /// </summary>
        /// <param name="_entType">This entity-type of Type Teigha.DatabaseServices.Entity</param>
        /// <returns></returns>
        internal static string dtGetDxfName(this Type _entType)
        {
            string dxfName = "";
            try
            {
                if (_entType.IsSubclassOf(typeof(Entity)))
                {
                    RXClass aRXClass = RXClass.GetClass(_entType);
                    dxfName = aRXClass.DxfName;
                }
            }
            catch { }
            return dxfName;
        }
        /// <summary>
        /// Returns a dictionary{of key, List of TypedValue-List}.
        /// Each key is one or a group of EED Values which are not vector3d
        /// </summary>
        /// <param name="_ent"></param>
        /// <returns></returns>
        internal static Dictionary<string, List<TypedValue>> dtGetEEDs(this Entity _ent)
        {
            Dictionary<string, List<TypedValue>> dicRet = new Dictionary<string, List<TypedValue>>();
            if (_ent.XData != null)
            {
                TypedValue[] values = _ent.XData.AsArray();
                List<TypedValue> li = new List<TypedValue>();
                string key = "";
                foreach (TypedValue value in values)
                {
                    if (value.TypeCode == (int)DxfCode.ExtendedDataRegAppName)
                    {
                        // The previous group is stored only when a name has already been seen. The
                        // last group is added after the loop.
                        if (key != "") { dicRet.Add(key, li); }//aufnehmen, da keyVal = Regname(block)
                        key = (string)value.Value;
                        li = new List<TypedValue>();
                    }
                    else { li.Add(value); }
                }
                dicRet.Add(key, li);
            }
            return dicRet;
        }
        /// <summary>
        /// Works with the Outputs of dtGetEEds
        /// </summary>
        /// <param name="_ent"></param>
        /// <param name="_newVals"></param>
        /// <returns></returns>
        internal static bool dtSetEEDs(this Entity _ent, Dictionary<string, List<TypedValue>> _newVals)
        {
            bool blnRet = true;
            ResultBuffer aRBuf = new ResultBuffer();
            foreach (var item in _newVals)
            {
                //Part 1: Register the Key to use EED on the Application's behalf
                aRBuf.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, item.Key));
                foreach (TypedValue value in item.Value)
                {
                    aRBuf.Add(value);
                }
            }
            try { _ent.XData = aRBuf; }
            catch { blnRet = false; }
            return blnRet;
        }
        /// <summary>
        /// Erases a eed lit
        /// </summary>
        /// <param name="_ent">this entity</param>
        /// <param name="_key">the key or groupname of  the eed. This is the ResgAppName</param>
        /// <returns></returns>
        internal static bool dtEraseEEDs(this Entity _ent, string _key)
        {
            bool blnRet = true;
            ResultBuffer aRBuf = new ResultBuffer();
            //Part 1: Register the Key to use EED on the Application's behalf
            aRBuf.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _key));
            try { _ent.XData = aRBuf; }
            catch { blnRet = false; }
            return blnRet;
        }
        /// <summary>
        /// Returns the name of an Entity. if in paperspace then the name of the layout is returned otherwise null
        /// </summary>
        /// <param name="_ent">This Entity</param>
        /// <param name="_tr">The transaction</param>
        /// <returns></returns>
        internal static string dtGetOwnerLayoutName(this Entity _ent, Transaction _tr)
        {
            string ret = "";
            ObjectId aOID = _ent.OwnerId;
            BlockTableRecord aBTR = (BlockTableRecord)_tr.GetObject(aOID, OpenMode.ForRead);
            if (aBTR.LayoutId != ObjectId.Null)
            {
                Layout l = (Layout)_tr.GetObject(aBTR.LayoutId, OpenMode.ForRead);

                ret = l.LayoutName;
                l.Close();
            }
            aBTR.Close();
            return ret;
        }
    }
}
