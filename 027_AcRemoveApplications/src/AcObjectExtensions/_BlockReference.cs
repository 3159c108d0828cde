/*
 * Breaks block references into their parts, finds and applies their clip frames, and keeps their
 * attributes and dynamic properties in line with the block definition, all as extension methods on
 * BlockReference. A burst either clones the definition's entities through the reference's
 * transform or, for a non-uniform scale, falls back to Explode; the recursive burst and the clip
 * split are built on that single-level burst. The clip split reads the spatial filter first and
 * then bursts with erase and append switched on, so it works on ObjectIds and the reference is
 * gone afterwards. Attribute sync finds the missing tags and passes them as a wildcard pattern to
 * the attribute-adding helper before it realigns every existing attribute. Most methods work
 * through the caller's Transaction, which must stay open while the returned objects are used.
 */
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;

// AutoCAD

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.DatabaseServices.Filters;

// Extensions
using csExtensions;
using AcMain;

namespace AcObjectExtensions
{
    /// <summary>
    /// Most members take the caller's Transaction and open objects through it. Several of them also
    /// close or dispose those objects themselves.
    /// </summary>
    static class _BlockReference
    {
        #region Block auflösen, einmal

        #region dtBurst

        /// <summary>
        /// Löst den Block einmal auf
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_EraseBlockReference"></param>
        /// <param name="_CreateNewObjects"></param>
        /// <returns></returns>
        internal static List<object> dtBurst(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects)
        {
            Database db = _br.Database;
            string blkRefLayer = _br.Layer;
            // The list holds ObjectIds when new objects are appended to the owner and Entity
            // instances otherwise, so callers must cast according to _CreateNewObjects. In the
            // Explode branch with no owner, entities are returned even when ObjectIds were asked
            // for.
            List<object> _return = new List<object>();
            List<Entity> cloneEnts = new List<Entity>();
            // IsProportional is true only when X, Y and Z agree. For example, (2,2,2) takes the
            // clone branch, while (2,1,1) takes the Explode branch.
            Scale3d blockScale = _br.ScaleFactors;
            // A non-uniform scale cannot be applied to every entity type by TransformBy, so this
            // branch uses Explode and lets AutoCAD convert the geometry. The reference is erased
            // only once Explode has given its parts.
            if (!blockScale.IsProportional())
            {
                // ungleichmäßig skaliert 
                ErrorHandler.PrintError(new Exception(_br.Name + " ungleichmäßig (" + blockScale.X.ToString("#0.###") + " " + blockScale.Y.ToString("#0.###") + " " + blockScale.Z.ToString("#0.###") + ") skaliert. Auflösen nicht vollständig möglich!"));
                try
                {
                    // Explode fills the collection with new in-memory entities that are not yet in
                    // the database. A part only gets an ObjectId once it is appended below.
                    DBObjectCollection dbc = new DBObjectCollection();
                    _br.Explode(dbc);
                    foreach (DBObject obj in dbc)
                    {
                        Entity ent = (Entity)obj;
                        // A reference without an owner, such as one built in memory by an earlier
                        // burst, has no record to append its parts to. Its parts are therefore
                        // handed back as plain entities.
                        if (_br.OwnerId == ObjectId.Null)
                        {
                            try
                            {
                                _return.Add(ent);
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Each exploded part is appended to the block table record that
                                // owns the reference, so it lands in the same space as the
                                // reference. If one part fails, only that part is dropped from the
                                // result.
                                BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(_br.OwnerId, OpenMode.ForWrite);
                                btr.dtAppendEntity(_tr, ent);
                                btr.Close();
                                _return.Add(_CreateNewObjects ? (object)ent.ObjectId : ent);
                            }
                            catch
                            {
                            }
                        }
                    }
                    // The reference is erased only after all parts have been processed. Any
                    // exception here is swallowed by the outer catch together with Explode
                    // failures.
                    if (_EraseBlockReference)
                    {
                        _br.Erase(true);
                    }
                }
                catch
                {
                }
            }
            else
            {
                // normal prop skaliert
                ObjectId blockId = _br.BlockTableRecord;
                // The definition is opened ForWrite, although its entities are only read and
                // cloned below.
                BlockTableRecord btrObj = (BlockTableRecord)_tr.GetObject(blockId, OpenMode.ForWrite);
                foreach (ObjectId id in btrObj)
                {
                    // Erased entries of the definition are skipped before anything is opened.
                    if (!id.IsErased)
                    {
                        DBObject obj = _tr.GetObject(id, OpenMode.ForRead);
                        // Attribute definitions are left out because each reference's values come
                        // from its AttributeCollection, which is converted further down. The check
                        // is an exact type comparison.
                        if (obj.GetType() != typeof(AttributeDefinition))
                        {
                            // Clone gives a copy outside the database, so the definition's own
                            // entities are never changed by the transform or layer change below.
                            Entity ent = (Entity)obj.Clone();
                            // Entities whose Visible flag is false are not carried over, and their
                            // clones are discarded.
                            if (ent.Visible)
                            {
                                try
                                {
                                    // Entities on layer "0" take the reference's layer, as they
                                    // appear when drawn inside the block; all other layers are
                                    // kept as they are.
                                    if (ent.Layer == "0")
                                        ent.Layer = blkRefLayer;
                                    // BlockTransform maps definition coordinates to the
                                    // reference's insertion point, rotation and scale. For
                                    // example, with an insertion at (10,20,0) and uniform scale 2,
                                    // a definition point (1,1,0) ends at (12,22,0).
                                    ent.TransformBy(_br.BlockTransform);
                                    cloneEnts.Add(ent);
                                }
                                catch (Exception ex)
                                {
                                    ErrorHandler.PrintError(ex);
                                }
                            }
                        }
                        obj.Close();
                    }
                }
                btrObj.Close();
                ObjectId ownId = _br.OwnerId;
                // Attributes are converted and results are produced only when the owner id is Null
                // or not erased. Otherwise the cloned entities are neither appended nor returned,
                // and the list stays empty.
                if (!ownId.IsErased || ownId == ObjectId.Null)
                {
                    // dtConvertToText turns the reference's attributes into text entities and
                    // receives _EraseBlockReference as well. The resulting texts follow the same
                    // layer-0 rule as the clones.
                    foreach (Entity ent in _br.AttributeCollection.dtConvertToText(_tr, _EraseBlockReference))
                    {
                        if (ent.Layer == "0")
                        {
                            ent.Layer = blkRefLayer;
                        }
                        cloneEnts.Add(ent);
                    }
                    // Neue DBObjekte angelegt
                    if (_CreateNewObjects)
                    {
                        // All clones are appended to the reference's owner in one call. The new
                        // ObjectIds returned by that call are what the caller gets back.
                        BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(ownId, OpenMode.ForWrite);
                        List<ObjectId> newIds = btr.dtAppendEntity(_tr, cloneEnts);
                        btr.Close();
                        foreach (ObjectId ent in newIds)
                        {
                            _return.Add(ent);
                        }
                    }
                    // DbObjekte der BlockReference übergeben
                    else
                    {
                        foreach (Entity ent in cloneEnts)
                        {
                            _return.Add(ent);
                        }
                    }
                }
                // The reference is erased last, after its definition and attributes have been
                // read. Erase errors are swallowed so that the collected result is still returned.
                if (_EraseBlockReference)
                {
                    try
                    {
                        _br.Erase(true);
                    }
                    catch
                    {
                    }
                }
            }
            return _return;
        }

        #endregion

        #region dtBurstRecursiv

        /// <summary>
        /// Löst den Block rekursiv auf.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_EraseBlockReference"></param>
        /// <param name="_CreateNewObjects"></param>
        /// <param name="_return"></param>
        /// <returns></returns>
        internal static List<object> dtBurstRecursiv(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects, ref List<object> _return)
        {
            Database db = _br.Database;
            // Bursts one level with the same flags. Every part that is exactly a BlockReference is
            // burst again, depth first, and all other parts are collected in _return.
            List<object> DBObjekte = dtBurst(_br, _tr, _EraseBlockReference, _CreateNewObjects);
            // With _CreateNewObjects the burst result holds ObjectIds, so each part has to be
            // opened to test its type. Otherwise the entities are inspected directly.
            if (_CreateNewObjects)
            {
                foreach (object _obj in DBObjekte)
                {
                    // The part is opened ForWrite because a nested reference may be erased by the
                    // recursive call.
                    DBObject obj = _tr.GetObject((ObjectId)_obj, OpenMode.ForWrite);
                    if (obj.GetType() == typeof(BlockReference))
                    {
                        ((BlockReference)obj).dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        // Nested references never reach _return themselves; only their leaf parts
                        // are added, as ObjectIds here and as entities in the other branch.
                        _return.Add(_obj);
                    }
                    obj.Close();
                }
            }
            else
            {
                foreach (object _obj in DBObjekte)
                {
                    Entity obj = (Entity)_obj;
                    if (obj.GetType() == typeof(BlockReference))
                    {
                        ((BlockReference)obj).dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        _return.Add(_obj);
                    }
                }
            }
            // Only this level's parts are returned. The fully flattened list is in the ref
            // _return, which the caller must create before the first call.
            return DBObjekte;
        }

        #endregion

        #endregion

        #region Clipped

        /// <summary>
        /// Ermittelt den Clip-Rahmen für eine Block (Extension Dictionary > SpatialFilter
        /// </summary>
        /// <param name="_br">BlockReference</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_SpatialFilterId">ObjectId des Spatial Filters</param>
        /// <returns></returns>
        internal static bool dtIsClippedBlockreference(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            // The out id stays Null and the result stays false unless every link of the lookup
            // chain exists.
            _SpatialFilterId = ObjectId.Null;
            bool _return = false;
            // The clip is found along the chain extension dictionary → "AcAD_FILTER" dictionary →
            // "SPATIAL" entry. A missing link at any point ends the search with false.
            ObjectId edictId = _br.ExtensionDictionary;
            if (edictId != ObjectId.Null)
            {
                DBDictionary edict = (DBDictionary)_tr.GetObject(edictId, OpenMode.ForRead);
                if (edict.Contains("AcAD_FILTER"))
                {
                    ObjectId filterDictId = edict.GetAt("AcAD_FILTER");
                    // On each path the dictionary is closed and disposed right after its entry has
                    // been read.
                    edict.Close();
                    edict.Dispose();
                    if (filterDictId != ObjectId.Null)
                    {
                        DBDictionary filterDict = (DBDictionary)_tr.GetObject(filterDictId, OpenMode.ForRead);
                        if (filterDict.Contains("SPATIAL"))
                        {
                            ObjectId spatialId = filterDict.GetAt("SPATIAL");
                            filterDict.Close();
                            filterDict.Dispose();
                            if (spatialId != ObjectId.Null)
                            {
                                // Only the id is handed out; callers open the SpatialFilter
                                // themselves, as dtGetClippFramePoints does.
                                _SpatialFilterId = spatialId;
                                _return = true;
                            }
                        }
                        else
                        {
                            filterDict.Close();
                            filterDict.Dispose();
                        }
                    }
                }
                else
                {
                    edict.Close();
                    edict.Dispose();
                }
            }
            return _return;
        }

        /// <summary>
        /// Ermittelt den Cliprahmen (Spatialfilter) einer BlockReference.
        /// Es werden die Koordinaten im Modellbereich zurückgegeben.
        /// </summary>
        /// <param name="_br">BlockReference</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_SpatialFilterId">ObjectId des Spatial Filters</param>
        /// <returns></returns>
        internal static Point3dCollection dtGetClippFramePoints(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            // An empty collection is returned when the reference is not clipped or any step fails,
            // so callers should check Count.
            _SpatialFilterId = ObjectId.Null;
            Point3dCollection _return = new Point3dCollection();
            try
            {
                if (_br.dtIsClippedBlockreference(_tr, out _SpatialFilterId))
                {
                    SpatialFilter sf = (SpatialFilter)_tr.GetObject(_SpatialFilterId, OpenMode.ForRead);
                    Matrix3d m = new Matrix3d();
                    Matrix3d m1 = new Matrix3d();
                    try
                    {
                        // Both matrices are read by reflection using their property names. If a
                        // read fails, an error is printed, that matrix keeps the value it was
                        // created with, and the points are still computed.
                        System.Reflection.PropertyInfo pi = sf.GetType().GetProperty("ClipSpaceToWorldCoordinateSystemTransform");
                        m = (Matrix3d)pi.GetValue(sf, null);
                    }
                    catch
                    {
                        ErrorHandler.PrintError(new Exception("Fehler bei der Ermittlung von ClipSpaceToWorldCoordinateSystemTransform!"));
                    }
                    try
                    {
                        System.Reflection.PropertyInfo pi = sf.GetType().GetProperty("OriginalInverseBlockTransform");
                        m1 = (Matrix3d)pi.GetValue(sf, null);
                    }
                    catch
                    {
                        ErrorHandler.PrintError(new Exception("Fehler bei der Ermittlung von OriginalInverseBlockTransform!"));
                    }
                    SpatialFilterDefinition sfd = sf.Definition;
                    Point2dCollection _points = sfd.GetPoints();

                    // PostMultiplyBy multiplies on the right, so bm = BlockTransform ×
                    // OriginalInverseBlockTransform × ClipSpaceToWorld. A clip point is taken from
                    // clip space, then undone against the block transform that applied when the
                    // clip was made, and finally placed by the current BlockTransform, so the
                    // frame follows a moved or rotated reference.
                    Matrix3d bm = _br.BlockTransform;
                    bm = bm.PostMultiplyBy(m1);
                    bm = bm.PostMultiplyBy(m);

                    // A rectangular clip is stored as two opposite corners and is expanded to four
                    // in order. For example, (0,0) and (10,5) give (0,0), (10,0), (10,5), (0,5).
                    // With fewer than two points, the indexing throws and the catch below reports
                    // the error.
                    if (_points.Count < 3)
                    {
                        // Clip mit Rechteck
                        Point2d minPoint = _points[0];
                        Point2d maxPoint = _points[1];
                        Point2d pnt1 = new Point2d(maxPoint.X, minPoint.Y);
                        Point2d pnt2 = new Point2d(minPoint.X, maxPoint.Y);
                        _points = new Point2dCollection();
                        _points.Add(minPoint);
                        _points.Add(pnt1);
                        _points.Add(maxPoint);
                        _points.Add(pnt2);
                    }
                    foreach (Point2d pnt2d in _points)
                    {
                        // The 2D clip points are lifted with z 0 in clip space before bm places
                        // them in world coordinates.
                        Point3d pnt = new Point3d(pnt2d.X, pnt2d.Y, 0.0);
                        pnt = pnt.TransformBy(bm);
                        _return.Add(pnt);
                    }
                }
            }
            catch
            {
                ErrorHandler.PrintError(new Exception("Es konnte kein Cliprahmen ermittelt werden!"));
            }
            return _return;
        }

        /// <summary>
        /// Liefert alle Objekte, die, wenn eine BlockReference geclippt ist, innerhalb und außerhalb des
        /// Clip-Rahmens liegen.
        /// </summary>
        /// <param name="_br">BlockReference</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_EntitiesInnen">Entitäten innerhalb des Clip-Rahmens</param>
        /// <param name="_EntitiesAussen">Entitäten außerhalb des Clip-Rahmens</param>
        internal static void dtGetClippedObjects(this BlockReference _br, Transaction _tr, out List<Entity> _EntitiesInnen, out List<Entity> _EntitiesAussen, bool _recursiv)
        {
            _EntitiesInnen = new List<Entity>();
            _EntitiesAussen = new List<Entity>();
            ObjectId spatialId;
            // The frame is read before the burst, because the burst erases the reference.
            Point3dCollection clippFrame = _br.dtGetClippFramePoints(_tr, out spatialId);
            List<object> _Entities = new List<object>();
            if (_recursiv)
            {
                // Both branches burst one level with erase and append switched on, so _Entities
                // holds ObjectIds of new entities in the reference's owner.
                _Entities = _br.dtBurst(_tr, true, true);
                foreach (ObjectId id in _Entities)
                {
                    Entity ent = (Entity)_tr.GetObject(id, OpenMode.ForWrite);
                    // Nested references are split by a recursive call against their own clip
                    // frame, and those results are added here. That call erases the nested
                    // reference, so the loops below skip it through IsErased.
                    if (ent.GetType() == typeof(BlockReference))
                    {
                        List<Entity> innen, aussen;
                        ((BlockReference)ent).dtGetClippedObjects(_tr, out innen, out aussen, _recursiv);
                        _EntitiesInnen.AddRange(innen);
                        _EntitiesAussen.AddRange(aussen);
                    }
                }
            }
            else
            {
                // Without recursion, nested references stay whole and are split as single entities
                // against this reference's frame.
                _Entities = _br.dtBurst(_tr, true, true);
            }
            // A Null spatial id means no clip was found, so every part counts as inside and the
            // outside list stays empty.
            if (spatialId == ObjectId.Null)
            {
                // Wenn der Block nicht geclippt ist, werden alle Objekte zurückgegeben
                foreach (object id in _Entities)
                {
                    if (((ObjectId)id).IsErased) continue;
                    Entity ent = (Entity)_tr.GetObject((ObjectId)id, OpenMode.ForWrite);
                    _EntitiesInnen.Add(ent);
                }
            }
            else
            {
                // The meter's limit is the part count, and it advances once per part, including
                // erased parts that are skipped.
                ProgressMeter pm = new ProgressMeter();
                pm.SetLimit(_Entities.Count);
                pm.Start("Clip Objects (" + _Entities.Count.ToString() + ")");
                foreach (object id in _Entities)
                {
                    if (((ObjectId)id).IsErased) { pm.MeterProgress(); continue; }
                    Entity ent = (Entity)_tr.GetObject((ObjectId)id, OpenMode.ForWrite);
                    List<Entity> innen = new List<Entity>();
                    List<Entity> aussen = new List<Entity>();
                    // dtSplitInsideOutSide divides the entity against the frame polygon and fills
                    // the two lists, which are then merged into the totals.
                    ent.dtSplitInsideOutSide(_tr, clippFrame, out innen, out aussen);

                    foreach (Entity entInnen in innen)
                    {
                        _EntitiesInnen.Add(entInnen);
                    }
                    foreach (Entity entAussen in aussen)
                    {
                        _EntitiesAussen.Add(entAussen);
                    }
                    pm.MeterProgress();
                }
                pm.Stop();
            }
        }
        #endregion

        #region Attribute

        /// <summary>
        /// Alle gesetzten Attribute in eine Dictionary
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static Dictionary<string, string> dtGetAttributes(this BlockReference _br, Transaction _tr)
        {
            // Delegates to the AttributeCollection helper, which reads each attribute through the
            // transaction.
            return _br.AttributeCollection.dtGetAttributes(_tr);
        }

        /// <summary>
        /// Alle gesetzten Attribute in eine Dictionary
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AsObjectId"></param>
        /// <returns></returns>
        internal static Dictionary<string, object> dtGetAttributes(this BlockReference _br, Transaction _tr, bool _AsObjectId)
        {
            return _br.AttributeCollection.dtGetAttributes(_tr, _AsObjectId);
        }

        /// <summary>
        /// Gibt das Attribut-Objekt mit der angegebenen Bezeichnung aus
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AttributeName"></param>
        /// <returns></returns>
        internal static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, string _AttributeName)
        {
            // This overload opens the found attribute ForWrite.
            return _br.dtGetAttributeObject(_tr, _AttributeName, false);
        }
        internal static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, string _AttributeName, bool _OpenForRead)
        {
            // The tag is looked up as an exact key in the dictionary returned with _AsObjectId
            // true, whose values are ObjectIds. When no attribute has that tag, null is returned.
            Dictionary<string, object> atts = _br.AttributeCollection.dtGetAttributes(_tr, true);
            if (atts.ContainsKey(_AttributeName))
            {
                ObjectId id = (ObjectId)atts[_AttributeName];
                return (AttributeReference)_tr.GetObject(id, _OpenForRead ? OpenMode.ForRead : OpenMode.ForWrite);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fehlende Attribute in ein bereits eingefügte BlockReference übertragen, eventuell vorhandene überflüssige
        /// Attribute bleiben erhalten! Nur Anzuwenden, wenn der Datumsobjekt !!!bereits!!! BlockReference ist und an der
        /// richtigen Position steht. Alle aktuellen Attribut-Textstrings bleiben erhalten.
        /// </summary>
        /// <param name="_br"></param>
        internal static void dtAttsync(this BlockReference _br, Transaction _tr)
        {
            // Delegates with _delete false, so attributes that have no matching definition are
            // kept.
            _br.dtAttsync(_tr, false);
        }

        /// <summary>
        /// Fehlende Attribute in ein bereits eingefügte BlockReference übertragen, eventuell vorhandene überflüssige
        /// Attribute bleiben erhalten! Nur Anzuwenden, wenn der Datumsobjekt !!!bereits!!! BlockReference ist und an der
        /// richtigen Position steht. Alle aktuellen Attribut-Textstrings bleiben erhalten.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_delete">Ersessen Attribut löschen?</param>
        internal static void dtAttsync(this BlockReference _br, Transaction _tr, bool _delete)
        {
            Dictionary<ObjectId, string> btrAttDefs = new Dictionary<ObjectId, string>();
            // For dynamic blocks the definitions come from DynamicBlockTableRecord rather than the
            // record the reference points at directly. dtAddBlockAttributes resolves its
            // definitions the same way, through dtGetName.
            using (BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(_br.IsDynamicBlock ? _br.DynamicBlockTableRecord : _br.BlockTableRecord, OpenMode.ForRead))
            {
                // The result maps each attribute definition's ObjectId to its tag.
                btrAttDefs = btr.dtGetAttributeDefinitions(_tr);
            }

            #region Fehlende Attributinstanzen hinzufügen

            Dictionary<string, ObjectId> blkrefAtts = new Dictionary<string, ObjectId>();
            // Existing attributes are keyed by tag, with their ObjectIds as values.
            foreach (KeyValuePair<string, object> kvp in _br.dtGetAttributes(_tr, true))
            {
                blkrefAtts.Add(kvp.Key, (ObjectId)kvp.Value);
            }

            List<string> missingAtts = new List<string>();
            foreach (KeyValuePair<ObjectId, string> kvp in btrAttDefs)
            {
                // A tag counts as missing when no attribute of the reference carries it. The
                // comparison is exact, so a tag that differs only in case counts as missing.
                if (!blkrefAtts.ContainsKey(kvp.Value))
                {
                    missingAtts.Add(kvp.Value);
                }
            }

            if (missingAtts.Count > 0)
            {
                // The missing tags are joined into one wildcard pattern, so dtAddBlockAttributes
                // adds only those definitions and does not duplicate existing attributes.
                string missingAttsWcMatchString = missingAtts.dtToWcmatchString();
                dtAddBlockAttributes(_br, _tr, missingAttsWcMatchString);
            }

            #endregion

            // This loop runs after the adding step, so newly appended attributes are realigned as
            // well.
            foreach (ObjectId id in _br.AttributeCollection)
            {
                if (!id.IsErased)
                {
                    using (AttributeReference attref = (AttributeReference)_tr.GetObject(id, OpenMode.ForWrite))
                    {
                        // The text is saved before SetAttributeFromBlock, which copies the
                        // definition's settings including its text. It is written back afterwards,
                        // so current values survive.
                        string attValue = attref.TextString;
                        if (btrAttDefs.ContainsValue(attref.Tag))
                        {
                            foreach (KeyValuePair<ObjectId, string> kvp in btrAttDefs)
                            {
                                if (kvp.Value == attref.Tag)
                                {
                                    using (AttributeDefinition attdef = (AttributeDefinition)_tr.GetObject(kvp.Key, OpenMode.ForRead))
                                    {
                                        // Only the first definition with a matching tag is
                                        // applied, with the reference's transform so the attribute
                                        // follows its insertion, rotation and scale.
                                        attref.SetAttributeFromBlock(attdef, _br.BlockTransform);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An attribute with no matching definition is erased only when _delete
                            // is set. Its text is then not written back.
                            if (_delete)
                            {
                                attref.Erase(true);
                            }
                        }

                        if (!attref.IsErased) attref.TextString = attValue;
                    }
                }
            }
        }

        /// <summary>
        /// Überträgt die Einstellungen der Attribut-Definitionen auf die angegebenen Attribute der BlockReference.
        /// Alle aktuellen Attribut-Textstrings bleiben erhalten.
        /// </summary>
        /// <param name="_br"></param>
        internal static void dtAttsync(this BlockReference _br, Transaction _tr, List<string> _ToSyncAttributeTags)
        {
            // The wanted tags are upper-cased and compared with the upper-cased attribute tag, so
            // the selection ignores case. The definition lookup below still compares tags exactly.
            _ToSyncAttributeTags = _String.dtToUpper(_ToSyncAttributeTags);
            // Unlike the other overload, this one reads definitions from BlockTableRecord even for
            // dynamic blocks, and it adds no missing attributes.
            BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead);
            Dictionary<ObjectId, string> btrAttDefs = btr.dtGetAttributeDefinitions(_tr);
            btr.Close();

            foreach (ObjectId id in _br.AttributeCollection)
            {
                // Every attribute is opened ForWrite and closed at the end of the loop, even when
                // its tag is not in the list.
                AttributeReference attref = (AttributeReference)_tr.GetObject(id, OpenMode.ForWrite);
                if (_ToSyncAttributeTags.Contains(attref.Tag.ToUpper()))
                {
                    string attValue = attref.TextString;
                    if (btrAttDefs.ContainsValue(attref.Tag))
                    {
                        foreach (KeyValuePair<ObjectId, string> kvp in btrAttDefs)
                        {
                            if (kvp.Value == attref.Tag)
                            {
                                AttributeDefinition attdef = (AttributeDefinition)_tr.GetObject(kvp.Key, OpenMode.ForRead);
                                attref.SetAttributeFromBlock(attdef, _br.BlockTransform);
                                attdef.Close();
                                break;
                            }
                        }
                    }
                    attref.TextString = attValue;
                }
                attref.Close();
            }
        }
        #endregion

        #region Name (für Dynamische Block BTR)

        /// <summary>
        /// Gibt den Namen der BlockReference aus, bei einem Dynamischen Block den Namen der BlockTableRecord zurück
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static string dtGetName(this BlockReference _br, Transaction _tr)
        {
            // For a dynamic block, the name of DynamicBlockTableRecord is returned in place of the
            // reference's own Name.
            string _return = _br.Name;
            if (_br.IsDynamicBlock)
            {
                using (BlockTableRecord btrDyn = (BlockTableRecord)_tr.GetObject(_br.DynamicBlockTableRecord, OpenMode.ForRead))
                {
                    _return = btrDyn.Name;
                }
            }
            return _return;
        }

        #endregion

        #region Dynamische Property

        /// <summary>
        /// Setzt eine dynamische Property e
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_propName"></param>
        /// <param name="_propValue"></param>
        /// <returns></returns>
        internal static bool dtSetDynamicProperty(this BlockReference _br, string _propName, object _propValue)
        {
            // The result is false for non-dynamic blocks and when no property name matches.
            bool _return = false;
            if (_br.IsDynamicBlock)
            {
                foreach (DynamicBlockReferenceProperty dbrp in _br.DynamicBlockReferencePropertyCollection)
                {
                    // Names are compared case-insensitively, and only the first matching property
                    // is tried. If the setter throws, for example for a value it rejects, the
                    // method stops and returns false.
                    if (dbrp.PropertyName.ToUpper() == _propName.ToUpper())
                    {
                        try
                        {
                            dbrp.Value = _propValue;
                            _return = true;
                            break;
                        }
                        catch
                        {
                            _return = false;
                            break;
                        }
                    }
                }
            }
            return _return;
        }

        /// <summary>
        /// List aller dynamischen Properties mit deren Namen und aktuellen Einstelung
        /// </summary>
        /// <param name="_br"></param>
        /// <returns></returns>
        internal static Dictionary<string, object> dtGetDynamicProperty(this BlockReference _br)
        {
            Dictionary<string, object> _return = new Dictionary<string, object>();
            if (_br.IsDynamicBlock)
            {
                foreach (DynamicBlockReferenceProperty dbrp in _br.DynamicBlockReferencePropertyCollection)
                {
                    // When property names repeat, only the first occurrence and its value are
                    // kept.
                    if (!_return.ContainsKey(dbrp.PropertyName))
                    {
                        _return.Add(dbrp.PropertyName, dbrp.Value);
                    }
                }
            }
            return _return;
        }
        #endregion

        #region HelperScripte

        /// <summary>
        /// An der Position des Blockinserts werden die Attribute einzeln hinzugefügt.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        internal static void dtAddBlockAttributes(this BlockReference _br, Transaction _tr)
        {
            // The pattern "*" matches every tag, so all non-constant definitions are added whether
            // or not the reference already has them.
            _br.dtAddBlockAttributes(_tr, "*");
        }

        /// <summary>
        /// An der Position des Blockinserts werden die Attribute der AttributeNamePattern hinzugefügt.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AttNamePattern"></param>
        internal static void dtAddBlockAttributes(this BlockReference _br, Transaction _tr, string _AttNamePattern)
        {
            Database db = _br.Database;
            // The definition is resolved by name through dtGetName, so dynamic blocks take their
            // attribute definitions from the dynamic definition.
            using (BlockTableRecord btr = db.dtGetBlockTableRecord(_tr, _br.dtGetName(_tr)))
            {
                Matrix3d m = _br.BlockTransform;
                // Attribute auf den Block setzen
                System.Collections.IEnumerator btrListEnum = btr.GetEnumerator();
                btrListEnum.Reset();
                while (btrListEnum.MoveNext())
                {
                    ObjectId idEnt = (ObjectId)btrListEnum.Current;
                    // Entries are opened directly with Open rather than through the transaction,
                    // skipping erased ones, and the using block closes each one.
                    using (DBObject ent = idEnt.Open(OpenMode.ForRead, false))
                    {
                        if (typeof(AttributeDefinition) == ent.GetType())
                        {
                            AttributeDefinition attDef = (AttributeDefinition)ent;
                            // Constant definitions are skipped because they get no
                            // AttributeReference. The other definitions are added only when their
                            // tag matches the WcMatch pattern.
                            if (!attDef.Constant && Autodesk.AutoCAD.Internal.Utils.WcMatch(attDef.Tag, _AttNamePattern))
                            {
                                AttributeReference attRef = new AttributeReference();
                                attRef.SetAttributeFromBlock(attDef, _br.BlockTransform);

                                if (attRef.HasFields)
                                {
                                    // The placeholder "?BlockRefId" is replaced by an object-id
                                    // field code for this reference. For example, an id that
                                    // prints as "(1234)" becomes "%<\_ObjId 1234>%". The field is
                                    // then evaluated so the attribute shows its value.
                                    String txt = attRef.getTextWithFieldCodes();
                                    if (txt.Contains("?BlockRefId"))
                                    {
                                        string objid = _br.ObjectId.ToString().Replace("(", "").Replace(")", "");
                                        txt = txt.Replace("?BlockRefId", "%<\\_ObjId " + objid.ToString() + ">%");
                                        Field fld = new Field(txt);
                                        attRef.SetField(fld);
                                        fld.Evaluate();
                                    }
                                }
                                // Position
                                Point3d _p = attDef.Position;

                                // The position is set again from the definition's position, mapped
                                // through the reference's transform.
                                attRef.Position = _p.TransformBy(m);
                                // Erweiterte Ausrichtungspunkt
                                try
                                {
                                    // The alignment point is copied only when the definition's
                                    // point is not the default origin. Failures are ignored so
                                    // that the attribute is still appended.
                                    if (attDef.AlignmentPoint != default(Point3d))
                                    {
                                        attRef.AlignmentPoint = attDef.AlignmentPoint.TransformBy(_br.BlockTransform);
                                    }
                                }
                                catch { }
                                try
                                {
                                    // The attribute must be both appended to the collection and
                                    // registered with the transaction to become part of the
                                    // database. If that fails, it is silently left out.
                                    _br.AttributeCollection.AppendAttribute(attRef);
                                    _tr.AddNewlyCreatedDBObject(attRef, true);
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Ermittelt das minimal/maximal BoundingBox das, <b>ohne</b> Berücksichtigung von Vertikal umgekippte Blöcke, aufspannt. BoundingBox skaliert sich mit den Blockreferenz-Skalierungwerten.
        /// </summary>
        /// <param name="_br">Die Blockreferenz</param>
        /// <param name="_minPoint">Wenn vorhanden, der Eckpunkt BLinks sonst default(Point3d)</param>
        /// <param name="_maxPoint">Wenn vorhanden, der Eckpunkt BRechts sonst default(Point3d)</param>
        /// <returns>true wenn BoundingBox stimmt, sonst false.</returns>      
        internal static bool dtGetBoundingBoxFromBlockReference(this BlockReference _br, out Point3d _minPoint, out Point3d _maxPoint)
        {
            bool _returnValue = false;
            _minPoint = default(Point3d);
            _maxPoint = default(Point3d);
            try
            {
                // The extents come from GeometryExtentsBestFit on the reference. If it throws, the
                // result is false and both points stay default(Point3d).
                Extents3d ext = _br.GeometryExtentsBestFit();
                _minPoint = ext.MinPoint;
                _maxPoint = ext.MaxPoint;
                _returnValue = true;
            }
            catch { }
            return _returnValue;
        }
    }
}
