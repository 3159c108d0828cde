/*
 * Extension methods on Teigha BlockReference objects, each working inside a caller-supplied open
 * Transaction. dtBurst replaces a reference by separate entities: clones of its definition's
 * visible entities plus its attributes converted to text. dtBurstRecursiv and dtGetClippedObjects
 * build on dtBurst. dtGetClippedObjects also uses dtGetClippFramePoints, which relies on
 * dtIsClippedBlockreference to find the clip filter and turns the filter's boundary into world
 * points, so entities can be sorted into inside and outside. The remaining methods read or
 * synchronise attributes, resolve dynamic block names and properties, add missing attribute
 * references and return the reference's extents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;

using Teigha.DatabaseServices;
using Teigha.DatabaseServices.Filters;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;

using csExtensions;
namespace AcObjectExtensions
{
    internal static class _BlockReference
    {
        //*************************************************************************************
        // Methode - Auflösung eines Blockeintrages mit Hilfe der Methode Burst (auch ungleichmäßige Skalierung)
        internal static List<Object> dtBurst(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects)
        {
            Database db = _br.Database;
            String _Layer = _br.Layer;

            // The element type depends on the path taken. With _CreateNewObjects and a database
            // owner it holds ObjectIds of appended entities; otherwise it holds Entity objects
            // that are not in the database. Callers must cast to match.
            List<Object> _NewObjectIds = new List<object>();
            // Collects the transformed clones and the converted attribute texts so that they can
            // all be appended to the owner in one call later.
            List<Entity> _Erg = new List<Entity>();

            // A scale such as (2,2,2) is proportional and takes the clone path; a scale such as
            // (2,1,1) is not and goes to Explode.
            Scale3d _Scale = _br.ScaleFactors;
            // Non-uniformly scaled references cannot be rebuilt by cloning and transforming the
            // definition entities, so they go through Explode instead. The attributes are not
            // converted to text here.
            if (!_Scale.IsProportional())	// Ungleichmäßige Skalierung
            {
                // Only a warning is printed here; the method carries on with Explode.
                AcMain.ErrorHandler.PrintError(new System.Exception(_br.Name + " ungleichmäßig (" + _Scale.X.ToString("#0.###") + " " + _Scale.Y.ToString("#0.###") + " " + _Scale.Z.ToString("#0.###") + ") skaliert. Auflösen nicht vollständig möglich!"));
                try
                {
                    DBObjectCollection _ExplodeEntityColl = new DBObjectCollection();
                    // Explode fills the collection with new entities that are not yet in any
                    // database.
                    _br.Explode(_ExplodeEntityColl);

                    foreach (DBObject _ExplodeObject in _ExplodeEntityColl)
                    {
                        Entity _New = (Entity)_ExplodeObject;
                        // A reference without an owner has nowhere to append to, so the exploded
                        // entity is returned as a non-database object. Otherwise the entity is
                        // appended to the reference's owner and, with _CreateNewObjects, its
                        // ObjectId goes into the list, else the entity object.
                        if (_br.OwnerId == ObjectId.Null)
                        {
                            try
                            {
                                _NewObjectIds.Add(_New);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                // The owner is opened for write again for every exploded entity
                                // and closed after each append.
                                BlockTableRecord _btrOwner = (BlockTableRecord)_tr.GetObject(_br.OwnerId, OpenMode.ForWrite);
                                _btrOwner.dtAppendEntity(_tr, _New);
                                _btrOwner.Close();

                                // ObjectId is only valid once the entity has been appended, which
                                // is why this comes after dtAppendEntity. An entity whose append
                                // throws is not added to the result.
                                _NewObjectIds.Add(_CreateNewObjects ? (Object)_New.ObjectId : _New);
                            }
                            catch
                            {
                            }
                        }
                    }
                    // The reference is erased only once Explode has given its parts.
                    if (_EraseBlockReference)
                    {
                        // Any exception from Explode, including one thrown before this point, is
                        // swallowed, so the reference then stays and the result may be partial or
                        // empty.
                        _br.Erase(true);
                    }
                }
                catch
                {
                }

            }
            else
            {
                ObjectId _IdBtRecord = _br.BlockTableRecord;
                
                // The definition record is shared by every reference to this block; only clones of
                // its entities are changed below, so the definition itself stays as it is.
                BlockTableRecord _bt = (BlockTableRecord)_tr.GetObject(_IdBtRecord, OpenMode.ForWrite);
                foreach (ObjectId _IdEntity in _bt)
                {
                    // Erased ids can still be enumerated from the record, so they are skipped.
                    if (!_IdEntity.IsErased)
                    {
                        DBObject _dbo = (DBObject)_tr.GetObject(_IdEntity, OpenMode.ForRead);
                        // The type test is exact. Attribute definitions are left out here because
                        // the reference's own attribute values are taken from its
                        // AttributeCollection further down.
                        if (_dbo.GetType() != typeof(AttributeDefinition))
                        {
                            // Clone gives a copy outside the database, so colour, layer and
                            // transform changes do not affect the definition.
                            Entity _e = (Entity)_dbo.Clone();
                            // Invisible entities of the definition are dropped and do not appear
                            // in the result.
                            if (_e.Visible)
                            {
                                try
                                {
                                    // Colour index 256 is ByLayer, so every burst entity takes its
                                    // colour from its layer.
                                    _e.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
                                    // Only entities on layer "0" move to the reference's layer;
                                    // entities on any other layer keep it.
                                    if (_e.Layer == "0") { _e.Layer = _Layer; }
                                    // BlockTransform maps definition coordinates to the
                                    // reference's position, rotation and uniform scale in its
                                    // owner space.
                                    _e.TransformBy(_br.BlockTransform);
                                    _Erg.Add(_e);
                                }
                                catch (System.Exception _e1)
                                {
                                    // A clone that fails here is reported and left out of the
                                    // result; the loop continues with the next entity.
                                    AcMain.ErrorHandler.PrintError(_e1);
                                }
                            }
                        }

                        // The entity read from the definition is closed right away; only its clone
                        // is kept.
                        _dbo.Close();
                    }
                }
                _bt.Close();

                //Konvertierung von Attributen in Text

                ObjectId _ownerId = _br.OwnerId;
                // Attribute conversion and filling of the result only happen when this holds.
                // Otherwise this branch returns an empty list, even though the clones were made.
                if (!_ownerId.IsErased || _ownerId == ObjectId.Null)
                {
                    // The DBText objects are added without BlockTransform, unlike the clones
                    // above. They get the same ByLayer colour and layer "0" handling as the
                    // clones.
                    List<DBText> _DBTexts = _br.AttributeCollection.dtConvertToText(_tr, _EraseBlockReference);
                    foreach (DBText _dbt in _DBTexts)
                    {
                        _dbt.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
                        if (_dbt.Layer == "0") { _dbt.Layer = _Layer; }
                        _Erg.Add(_dbt);
                    }

                    // All collected entities are appended in one call, and the returned ids become
                    // the result in the order dtAppendEntity gives them.
                    if (_CreateNewObjects)
                    {
                        BlockTableRecord _btrOwner = (BlockTableRecord)_tr.GetObject(_ownerId, OpenMode.ForWrite);
                        List<ObjectId> _ids = _btrOwner.dtAppendEntity(_tr, _Erg);
                        _btrOwner.Close();
                        foreach (ObjectId _Id in _ids)
                        {
                            _NewObjectIds.Add(_Id);
                        }
                    }
                    else
                    {
                        // Without _CreateNewObjects the entities stay outside the database and the
                        // caller owns them.
                        foreach (Entity _E in _Erg)
                        {
                            _NewObjectIds.Add(_E);
                        }
                    }
                }

                // Erasing comes last, so the attributes have already been read and converted; a
                // failing erase is ignored.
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
            return _NewObjectIds;
        }
        //*************************************************************************************
        // Methode - Auflösung eines Blockeintrages mit Hilfe der Methode Burst (auch ungleichmäßige Skalierung)
        internal static List<Object> dtBurstRecursiv(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects, ref List<Object> _return)
        {
            Database _db = _br.Database;

            // Bursts only this level; the flags are passed on unchanged to every nested call.
            List<Object> _NewObjectIds = _br.dtBurst(_tr, _EraseBlockReference, _CreateNewObjects);
            // The flag tells which form dtBurst returned, so each branch casts the elements to
            // match.
            if (_CreateNewObjects)
            {
                foreach (Object _Id in _NewObjectIds)
                {
                    // The entity is opened for write because a nested reference may itself be
                    // burst and erased.
                    DBObject _dbo = (DBObject)_tr.GetObject((ObjectId)_Id, OpenMode.ForWrite);
                    // The type test is exact, so types derived from BlockReference are not burst
                    // and go into _return as they are.
                    if (_dbo.GetType() == typeof(BlockReference))
                    {
                        ((BlockReference)_dbo).dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        // _return is shared through ref across the whole recursion and collects
                        // only leaf entities, that is entities that are not block references.
                        _return.Add(_Id);
                    }
                    _dbo.Close();
                }
            }
            else
            {
                foreach (Object _o in _NewObjectIds)
                {
                    // Here the nested references are non-database entities, so their own dtBurst
                    // finds no owner and returns entity objects.
                    Entity _e = (Entity)_o;
                    if (_e.GetType() == typeof(BlockReference))
                    {
                        ((BlockReference)_e).dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        _return.Add(_o);
                    }
                }
            }

            // Returns only this level's direct results, including any nested references that were
            // burst; the flattened leaves are in _return.
            return _NewObjectIds;
        }

        //****************************************************************************
        // Methode - ermittelt ob ein Block geclipped wurde
        // return: true, wenn BlockReference ein Clipping enthällt
        // out: ObjectId des Clippingboudary 
        internal static bool dtIsClippedBlockreference(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            // The defaults mean "not clipped" and are kept whenever any step of the lookup is
            // missing.
            _SpatialFilterId = ObjectId.Null;
            bool _Erg = false;
            // A reference without an extension dictionary has a Null id here, which ends the check
            // right away.
            ObjectId _ExtId = _br.ExtensionDictionary;
            if (_ExtId != ObjectId.Null)
            {
                DBDictionary _Ext = (DBDictionary)_tr.GetObject(_ExtId, OpenMode.ForRead);
                foreach (DBDictionaryEntry _entry in _Ext)
                {
                }

                // The clip is found through two dictionary levels: the "AcAD_FILTER" entry of the
                // extension dictionary, then the "SPATIAL" entry of that filter dictionary.
                if (_Ext.Contains("AcAD_FILTER"))
                {
                    // Each dictionary is closed and disposed on every branch once its entry id has
                    // been read.
                    ObjectId _FilterId = _Ext.GetAt("AcAD_FILTER");
                    _Ext.Close();
                    _Ext.Dispose();

                    if (_FilterId != ObjectId.Null)
                    {
                        DBDictionary _Filter = (DBDictionary)_tr.GetObject(_FilterId, OpenMode.ForRead);
                        if (_Filter.Contains("SPATIAL"))
                        {
                            ObjectId _Id = _Filter.GetAt("SPATIAL");
                            _Filter.Close();
                            _Filter.Dispose();

                            if (_Id != ObjectId.Null)
                            {
                                // True only when both levels exist and the final id is not Null.
                                _SpatialFilterId = _Id;
                                _Erg = true;
                            }
                        }
                        else
                        {
                            _Filter.Close();
                            _Filter.Dispose();
                        }
                    }
                }
                else
                {
                    _Ext.Close();
                    _Ext.Dispose();
                }
            }
            return _Erg;
        }

        //*************************************
        // Methode - Liefert Collection zum Plotten
        internal static Point3dCollection dtGetClippFramePoints(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            // Reset here as well as by dtIsClippedBlockreference, so the out value is Null
            // whenever no clip is found.
            _SpatialFilterId = ObjectId.Null;
            // Stays empty for an unclipped reference or when an exception occurs before the final
            // loop.
            Point3dCollection _CloppingPts = new Point3dCollection();
            if (_br.dtIsClippedBlockreference(_tr, out _SpatialFilterId))
            {
                try
                {
                    // The id from dtIsClippedBlockreference is cast to SpatialFilter, and any
                    // failure falls through to the outer catch.
                    SpatialFilter _Filter = (SpatialFilter)_tr.GetObject(_SpatialFilterId, OpenMode.ForRead);

                    //Bei diesem Get handelt es sich um einen verdeckten Zugriff auf die Property, da diese nicht additiv gesetzt wird
                    Matrix3d _ClipSpaceToWorldCoordinateSystemTransform = new Matrix3d();
                    try
                    {
                        // Both matrices are read through reflection by property name. If a read
                        // fails, an error is printed, the matrix keeps its default value and the
                        // method continues.
                        PropertyInfo propInfo = _Filter.GetType().GetProperty("ClipSpaceToWorldCoordinateSystemTransform");
                        _ClipSpaceToWorldCoordinateSystemTransform = (Matrix3d)propInfo.GetValue(_Filter, null);
                    }
                    catch
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception("Fehler bei der Ermittlung von ClipSpaceToWorldCoordinateSystemTransform!"));
                    }
                    Matrix3d _OrgInverseBlockTransform = new Matrix3d();
                    try
                    {
                        PropertyInfo propInfo = _Filter.GetType().GetProperty("OriginalInverseBlockTransform");
                        _OrgInverseBlockTransform = (Matrix3d)propInfo.GetValue(_Filter, null);
                    }
                    catch
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception("Fehler bei der Ermittlung von OriginalInverseBlockTransform!"));
                    }

                    SpatialFilterDefinition _Def = (SpatialFilterDefinition)_Filter.Definition;
                    // The boundary comes back as 2D points in the filter's clip space.
                    Point2dCollection _CloppingPts2d = _Def.GetPoints();
                    Point3dCollection _BoundaryPoints = new Point3dCollection();
                    DoubleCollection _Bulges = new DoubleCollection();

                    // PostMultiplyBy appends on the right, so a clip point goes first through
                    // ClipSpaceToWorldCoordinateSystemTransform, then
                    // OriginalInverseBlockTransform into definition space, then BlockTransform
                    // into the reference's current placement.
                    Matrix3d _TransformationMatrix = _br.BlockTransform;
                    _TransformationMatrix = _TransformationMatrix.PostMultiplyBy(_OrgInverseBlockTransform);
                    _TransformationMatrix = _TransformationMatrix.PostMultiplyBy(_ClipSpaceToWorldCoordinateSystemTransform);

                    // Two points are opposite corners. For p1=(0,0) and p2=(10,5), p3=(10,0) and
                    // p4=(0,5), and the order p1,p3,p2,p4 goes round the rectangle. With fewer
                    // than two points the indexer throws and the outer catch reports it.
                    if (_CloppingPts2d.Count < 3)
                    {   //Wird der Cliprahmen mit 2 Punkten erzeugt, muss dieser für AutoCAD erst in einen vollständigen Rahmen gewandelt werden (mit 3 oder mehr Punkten)
                        Point2d _p1 = _CloppingPts2d[0];
                        Point2d _p2 = _CloppingPts2d[1];
                        Point2d _p3 = new Point2d(_p2.X, _p1.Y);
                        Point2d _p4 = new Point2d(_p1.X, _p2.Y);

                        _CloppingPts2d = new Point2dCollection();
                        _CloppingPts2d.Add(_p1);
                        _CloppingPts2d.Add(_p3);
                        _CloppingPts2d.Add(_p2);
                        _CloppingPts2d.Add(_p4);
                    }

                    foreach (Point2d _p in _CloppingPts2d)
                    {
                        // The clip points are set in the clip plane with Z=0 before they are
                        // transformed.
                        Point3d _p3d = new Point3d(_p.X, _p.Y, 0);
                        _p3d = _p3d.TransformBy(_TransformationMatrix);
                        _CloppingPts.Add(_p3d);

                        _BoundaryPoints.Add(_p3d);
                        _Bulges.Add(0);
                    }
                }
                catch
                {
                    // Returns whatever points were collected, which is empty when the failure
                    // happened before the final loop.
                    AcMain.ErrorHandler.PrintError(new System.Exception("Es konnte kein Cliprahmen ermittelt werden!"));
                }
            }
            return _CloppingPts;
        }

        //*************************************
        // Methode - Gibt alle zum Block gehörenden Objekte, getrennt nach innen und außen liegend aus
        internal static void dtGetClippedObjects(this BlockReference _br, Transaction _tr, out List<Entity> _EntitiesInnen, out List<Entity> _EntitiesAussen, bool _recursiv)
        {
            _EntitiesInnen = new List<Entity>();
            _EntitiesAussen = new List<Entity>();

            ObjectId _SpatialFilterId = ObjectId.Null;
            // The points are empty when the reference is not clipped; the filter id is what
            // decides the branch below.
            Point3dCollection _CloppingPts = _br.dtGetClippFramePoints(_tr, out _SpatialFilterId);


            List<Object> _ChildEntities = new List<object>();
            if (_recursiv)
            {
                // Bursting with both flags true erases this reference and makes every child a
                // database object, so the children can be cast to ObjectId.
                _ChildEntities = _br.dtBurst(_tr, true, true);
                // Nested references are handled first, so their results come before this
                // reference's own children. Each recursive call erases its nested reference.
                foreach (ObjectId _Child in _ChildEntities)
                {
                    Entity _ChildEntity = (Entity)_tr.GetObject(_Child, OpenMode.ForWrite);
                    if (_ChildEntity.GetType() == typeof(BlockReference))
                    {
                        List<Entity> _ChildInnen, _ChildAussen;
                        ((BlockReference)_ChildEntity).dtGetClippedObjects(_tr, out _ChildInnen, out _ChildAussen, _recursiv);
                        _EntitiesInnen.AddRange(_ChildInnen);
                        _EntitiesAussen.AddRange(_ChildAussen);
                    }
                }
            }
            else
            {
                // Without recursion, nested references stay whole and are sorted as single
                // entities.
                _ChildEntities = _br.dtBurst(_tr, true, true);
            }


            // For an unclipped reference every live child counts as inside and nothing counts as
            // outside.
            if (_SpatialFilterId == ObjectId.Null)
            {
                foreach (Object _Child in _ChildEntities)
                {
                    // Skips nested references that were already burst and erased by the recursion
                    // above.
                    if (((ObjectId)_Child).IsErased) continue;
                    Entity _e = (Entity)_tr.GetObject((ObjectId)_Child, OpenMode.ForWrite);

                    _EntitiesInnen.Add(_e);
                }
            }
            else
            {
                ProgressMeter _Meter = new ProgressMeter();
                // The limit counts every child, erased ones included; each one advances the meter
                // so that it reaches its limit.
                _Meter.SetLimit(_ChildEntities.Count);
                _Meter.Start("Clip Objects (" + _ChildEntities.Count.ToString() + ")");
                foreach (Object _Child in _ChildEntities)
                {
                    // The erased nested reference is skipped here, so its parts are sorted only by
                    // its own clip frame in the recursive call.
                    if (((ObjectId)_Child).IsErased) { _Meter.MeterProgress(); continue; }
                    Entity _e = (Entity)_tr.GetObject((ObjectId)_Child, OpenMode.ForWrite);

                    //Clip-Vorgang in die beiden Gruppen: innen und außen
                    List<Entity> _inside = new List<Entity>();
                    List<Entity> _outside = new List<Entity>();
                    // The entity is split against the clip polygon, which gives two lists that are
                    // appended to the results.
                    _e.dtSplitInsideOutSide(_tr, _CloppingPts, out _inside, out _outside);
                    foreach (Entity _ein in _inside)
                    {
                        _EntitiesInnen.Add(_ein);
                    }
                    foreach (Entity _aus in _outside)
                    {
                        _EntitiesAussen.Add(_aus);
                    }
                    _Meter.MeterProgress();
                }
                _Meter.Stop();
            }
            return;
        }

        //*************************************************************************************
        // Methode - Liefert die Attribute eines Blocks als Dictionary und ersetzt Feldnamen durch Feldinhalte
        internal static Dictionary<string, string> dtGetAttributes(this BlockReference _br, Transaction _tr)
        {
            // The tag-to-text dictionary is built by the AttributeCollection extension.
            return _br.AttributeCollection.dtGetAttributes(_tr);
        }
        
        //*************************************************************************************
        // Methode - Liefert die Attribute eines Blocks als Dictionary - statt Feldnamen wird die ObjectId genutzt
        internal static Dictionary<string, object> dtGetAttributes(this BlockReference _br, Transaction _tr, bool _AsObjectId)
        {
            // With _AsObjectId true the values are ObjectIds, which dtGetAttributeObject depends
            // on.
            return _br.AttributeCollection.dtGetAttributes(_tr, _AsObjectId);
        }
        
        //*************************************************************************************
        // Methode - Liefert das Attribut aus einem Block
        internal static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, String _AttributeName)
        {
            // By default the attribute is opened for write.
            return _br.dtGetAttributeObject(_tr, _AttributeName, false);
        }
        //*************************************************************************************
        // Methode - Liefert das Attribut aus einem Block
        internal static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, String _AttributeName, bool _OpenForRead)
        {
            Dictionary<String, Object> _atts = _br.AttributeCollection.dtGetAttributes(_tr, true);
            // The lookup uses the tag exactly as the attribute dictionary stores it; an unknown
            // tag gives null.
            if (_atts.ContainsKey(_AttributeName))
            {
                ObjectId _att = (ObjectId)_atts[_AttributeName];
                return (AttributeReference)_tr.GetObject(_att, _OpenForRead ? OpenMode.ForRead : OpenMode.ForWrite );
            }
            else
            {
                return null;
            }
        }


        //*************************************************************************************
        // Methode - Attribut / Block Synchronisieren (AttributeSynch)
        internal static void dtAttsync(this BlockReference _br, Transaction _tr)
        {
            // By default, attribute references without a matching definition are kept.
            _br.dtAttsync(_tr, false);
        }
        //*************************************************************************************
        // Methode - Attribut / Block Synchronisieren (AttributeSynch)
        internal static void dtAttsync(this BlockReference _br, Transaction _tr, bool _delete)
        {
            // For dynamic blocks the attribute definitions are read from DynamicBlockTableRecord,
            // the definition the reference is based on, and not from its own BlockTableRecord.
            BlockTableRecord _brTable = (BlockTableRecord)_tr.GetObject(_br.IsDynamicBlock ? _br.DynamicBlockTableRecord : _br.BlockTableRecord , OpenMode.ForRead);
            // Maps each attribute definition id to its tag.
            Dictionary<ObjectId, String> _Attdef = _brTable.dtGetAttributeDefinitions(_tr);
            _brTable.Close();

            foreach (ObjectId _Id in _br.AttributeCollection)
            {
                AttributeReference _AR = (AttributeReference)_tr.GetObject(_Id, OpenMode.ForWrite);
                // SetAttributeFromBlock overwrites the text with the definition's, so the current
                // value is saved first and put back below.
                String _ARValue = _AR.TextString;
                if (_Attdef.ContainsValue(_AR.Tag))
                {
                    // The tag comparison is case-sensitive, and with duplicate tags only the first
                    // matching definition is applied.
                    foreach (KeyValuePair<ObjectId, String> _pair in _Attdef)
                    {
                        if (_pair.Value == _AR.Tag)
                        {
                            AttributeDefinition _AD = (AttributeDefinition)_tr.GetObject(_pair.Key, OpenMode.ForRead);
                            _AR.SetAttributeFromBlock(_AD, _br.BlockTransform);
                            _AD.Close();
                            break;
                        }
                    }
                }
                else
                {
                    // References with no matching definition are erased only when _delete is set;
                    // otherwise they are left as they are.
                    if (_delete)
                    {
                        _AR.Erase(true);
                    }
                }
                // An erased reference is not written; every other reference gets its original text
                // back.
                if (!_AR.IsErased) _AR.TextString = _ARValue;
                _AR.Close();
            }                 
        }

        //*************************************************************************************
        // Methode - Attribut / Block Synchronisieren (AttributeSynch)
        internal static void dtAttsync(this BlockReference _br, Transaction _tr, List<String> _ToSyncAttributeTags)
        {
            // Tags are uppercased so that the filter matches reference tags regardless of case.
            _ToSyncAttributeTags = _ToSyncAttributeTags.dtToUpper();

            // Unlike the overload above, this one reads _br.BlockTableRecord even for dynamic
            // blocks.
            BlockTableRecord _brTable = (BlockTableRecord)_tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead);
            Dictionary<ObjectId, String> _AttrDef = _brTable.dtGetAttributeDefinitions(_tr);
            _brTable.Close();

            foreach (ObjectId _Id in _br.AttributeCollection)
            {
                AttributeReference _AR = (AttributeReference)_tr.GetObject(_Id, OpenMode.ForWrite);
                if (_ToSyncAttributeTags.Contains(_AR.Tag.ToUpper()))
                {
                    String _ARValue = _AR.TextString;
                    // Matching a definition is case-sensitive here, even though the filter above
                    // ignores case. Unknown tags are never erased in this overload.
                    if (_AttrDef.ContainsValue(_AR.Tag))
                    {
                        foreach (KeyValuePair<ObjectId, String> _pair in _AttrDef)
                        {
                            if (_pair.Value == _AR.Tag)
                            {
                                AttributeDefinition _AD = (AttributeDefinition)_tr.GetObject(_pair.Key, OpenMode.ForRead);
                                _AR.SetAttributeFromBlock(_AD, _br.BlockTransform);
                                _AD.Close();
                                break;
                            }
                        }
                    }

                    

                    _AR.TextString = _ARValue;


                }
                _AR.Close();
            }
        }
        //*************************************************************************************
        // Methode - ermittelt den korrekten Namen eines Blockes, auch bei dynamischen
        internal static String dtGetName(this BlockReference _br, Transaction _tr)
        {
            // For a dynamic block, Name gives the anonymous record's name, so the base
            // definition's name is read instead.
            String _Name = _br.Name;

            if (_br.IsDynamicBlock)
            {
                // The using block disposes the record once its name has been read.
                using (BlockTableRecord _brt = (BlockTableRecord)_tr.GetObject(_br.DynamicBlockTableRecord, OpenMode.ForRead))
                {
                    _Name = _brt.Name;
                }
            }

            return _Name;
        }
        
        //*************************************************************************************
        // Methode - setzt eine dynamische Eigenschaft
        internal static bool dtSetDynamicProperty(this BlockReference _br, string _propName, object _propValue)
        {
            bool _Erg = false;
            // Non-dynamic references always return false.
            if (_br.IsDynamicBlock)
            {
                foreach (DynamicBlockReferenceProperty _dynProp in _br.DynamicBlockReferencePropertyCollection)
                {
                    // The name is compared without regard to case, and only the first matching
                    // property is used.
                    if (_dynProp.PropertyName.ToUpper() == _propName.ToUpper())
                    {
                        try
                        {
                            // An exception from the setter, for example a rejected value, gives
                            // false without trying any other property.
                            _dynProp.Value = _propValue;
                            _Erg = true;
                            break;
                        }
                        catch
                        {
                            _Erg = false;
                            break;
                        }
                    }
                }
            }
            return _Erg;
        }

        /// <summary>
        /// Fügt in die AttributeCollection des BlockReference, die Attribute aus der Blockdefinition hinzu, wenn nicht schon vorhanden 
        /// </summary>
        /// <param name="_br"></param>
        internal static void dtAddBlockAttributes(this BlockReference _br, Transaction _tr)
        {
            Database _db = _br.Database;
            // The definition is looked up by the reference's Name.
            BlockTableRecord _blockDef = _db.dtGetBlockTableRecord(_tr, _br.Name);
            Matrix3d _blockTF = _br.BlockTransform;
            IEnumerator _BlockDefEnum = _blockDef.GetEnumerator();
            // Only the keys, which are the tags already present, are used, so calling the method
            // again adds no duplicates.
            Dictionary<string, object> _existing = _br.dtGetAttributes(_tr, true);
            _BlockDefEnum.Reset();
            while (_BlockDefEnum.MoveNext())
            {
                // The object is opened directly and not through the transaction, which is why it
                // is closed explicitly at the end of each pass.
                DBObject _dbo = ((ObjectId)_BlockDefEnum.Current).Open(OpenMode.ForRead, false);
                if (typeof(AttributeDefinition) == _dbo.GetType())
                {
                    AttributeDefinition _attDef = (AttributeDefinition)_dbo;
                    // Constant definitions are skipped because they do not get attribute
                    // references.
                    if (!_attDef.Constant && !_existing.ContainsKey(_attDef.Tag))
                    {
                        AttributeReference _AttrRef = new AttributeReference();
                        _AttrRef.SetAttributeFromBlock(_attDef, _br.BlockTransform);
                        // The position is set from the definition's position transformed by the
                        // block transform.
                        _AttrRef.Position = _attDef.Position.TransformBy(_blockTF);
                        
                        try
	                        {
		                        // The alignment point is only set when it is not the origin. An
		                        // exception here is ignored, and the position set above stands.
		                        if (_attDef.AlignmentPoint != new Point3d())
		                        {
			                        _AttrRef.AlignmentPoint = _attDef.AlignmentPoint.TransformBy(_blockTF);
		                        }
	                        }
	                        catch
	                        {
	                        }

                        try
                        {
                            // The reference must be open for write. Appending comes before
                            // AddNewlyCreatedDBObject, and a failure in either step means that
                            // attribute is left out.
                            _br.AttributeCollection.AppendAttribute(_AttrRef);
                            _tr.AddNewlyCreatedDBObject(_AttrRef, true);
                        }
                        catch
                        {

                        }
                    }
                }
                _dbo.Close();
            }
            // The definition is closed once all its entities have been checked.
            _blockDef.Close();
        }
        /// <summary>
        /// ermittelt die Ausdehnung des BlockReferance Entities
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_minPoint"></param>
        /// <param name="_maxPoint"></param>
        /// <returns></returns>
        internal static bool dtGetBoundingBoxFromBlockReference(this BlockReference _br, out Point3d _minPoint, out Point3d _maxPoint)
        {
            bool _return = false;
            _minPoint = new Point3d();
            _maxPoint = new Point3d();

            try
            {
                // GeometricExtents gives an axis-aligned box in world coordinates. If it throws,
                // for example for a reference with no geometry, the method returns false with both
                // points at the origin.
                Extents3d _extends = _br.GeometricExtents;

                _minPoint = _extends.MinPoint;
                _maxPoint = _extends.MaxPoint;
                _return = true;
            }
            catch
            {
                
            }

            return _return;            
        }
    }
}
