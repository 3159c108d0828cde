using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    /// <summary>
    /// Extension methods on BlockTableRecord and Editor for appending entities, inserting block
    /// references, copying attribute definitions and changing draw order.
    /// </summary>
    public static class _BlockTableRecord
    {
        public static ObjectId dtAppendEntity(this BlockTableRecord _Owner, Transaction _tr, Entity _ent)
        {
            // Only an entity that is not yet in a database gets appended, so calling this twice
            // with the same entity adds it once and returns its existing id.
            if (_ent.ObjectId == ObjectId.Null)
            {
                // AppendEntity and AddNewlyCreatedDBObject belong together; without the second
                // call the transaction would not manage the new entity.
                _Owner.AppendEntity(_ent);
                // besser AddNewlyCreatedDBObject anstelle von nachträglichem acTrans.AddNewlyCreatedDBObject(acLine, True) , damit würde der Aufwand mit
                // Transaktion doppelt sein, also besser nur andere extension nehmen
                _tr.AddNewlyCreatedDBObject(_ent, true);
            }
            return _ent.ObjectId;
        }

        /// <summary>
        /// Appending the entities with the transaction
        /// </summary>
        /// <param name="_OwnerBtr">BlockTableRecord for to Append the entity</param>
        /// <param name="_tr">the active transaction</param>
        /// <param name="_ents">the entity that will be appended</param>
        /// <returns>Collection of ObjectIds from appended entity</returns>
        public static List<ObjectId> dtAppendEntity(this BlockTableRecord _OwnerBtr, Transaction _tr, List<Entity> _ents)
        {
            // Result order follows the input list; an empty list gives an empty result.
            List<ObjectId> _Ids = new List<ObjectId>();
            foreach (Entity item in _ents)
            {
                _Ids.Add(dtAppendEntity(_OwnerBtr, _tr, item));
            }
            return _Ids;
        }

        /// <summary>
        /// Mit Jigg ein Block einfügen
        /// </summary>
        /// <param name="_ed">akt. Editor</param>
        /// <param name="_tr">das Transaction Object</param>
        /// <param name="_BlockTableRecordId">ObjectId von dem einzufügenden Block</param>
        /// <returns></returns>
        public static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId)
        {
            return dtInsert(_ed, _tr, _BlockTableRecordId, null);
        }

        /// <summary>
        /// Mit Jigg ein Block einfügen
        /// </summary>
        /// <param name="_ed">akt. Editor</param>
        /// <param name="_tr">das Transaction Object</param>
        /// <param name="_BlockTableRecordId">ObjectId von dem einzufügenden Block</param>
        /// <param name="_NewAttValues">Dictionary mit den neu einzufügenden Attributwerten, Tag = Key, Wert = Values</param>
        /// <returns></returns>
        public static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId, Dictionary<string, string> _NewAttValues)
        {
            ObjectId _NewBlkRefId = ObjectId.Null;
            // The current space is taken from the database of the block definition, not from the
            // editor's document.
            BlockTableRecord _ms = _Database.dtGetCurrentSpace(_BlockTableRecordId.Database, _tr);
            try
            {
                // The reference starts at the origin; the first jig moves it to the picked point.
                Point3d pt = new Point3d(0, 0, 0);
                BlockReference _br = new BlockReference(pt, _BlockTableRecordId);

                BlockRefJig _BrJig = new BlockRefJig(_br);
                PromptResult _dr = _ed.Drag(_BrJig);
                // bei Zoom oder Rechtsklick ins Leere beginnt die Schleife von vorn bis zum Escape - warum auch immer
                if (_dr.Status == PromptStatus.Cancel)
                {
                    _dr = _ed.Drag(_BrJig);
                }

                // The rotation jig only runs after a point was accepted, so a cancel at either
                // prompt leaves nothing appended and returns ObjectId.Null.
                if (_dr.Status == PromptStatus.OK)
                {
                    // The rotation jig reads its base point from the reference in its constructor,
                    // so it must be built after the position jig has set the point.
                    BlockJigRotate _bjig = new BlockJigRotate(_br, "\nDrehwinkel: ");
                    PromptResult _dr2 = _ed.Drag(_bjig);
                    if (_dr2.Status == PromptStatus.OK)
                    {
                        // The reference is appended before attributes are added, because attribute
                        // references can only be attached to a reference that is already in the
                        // database.
                        _ms.dtAppendEntity(_tr, _bjig.GetEntity());
                        using (BlockReference _brNew = _br)
                        {
                            // The rotation is set again from the jig's last sampled value, and the
                            // scale is forced to 1.
                            _br.Rotation = _bjig.mActualRotation;
                            Scale3d _newScale = new Scale3d(1, 1, 1);
                            _br.ScaleFactors = _newScale;
                            _br.dtAddBlockAttributes(_tr);
                            // Attribute values are only set when a non-empty dictionary was
                            // passed; tags are the keys.
                            if (_NewAttValues != null && _NewAttValues.Count > 0)
                            {
                                _br.AttributeCollection.dtSetAttributes(_tr, _NewAttValues);
                            }
                            _NewBlkRefId = _br.Id;
                        }
                    }
                } // end if (_dr.Status == PromptStatus.OK)
            }
            catch
            {
            }
            finally
            {
                // The current space is closed here even though it was obtained through the
                // transaction.
                if (_ms != null)
                { _ms.Close(); }
            }
            // Any exception is swallowed, so a failure in any step also yields ObjectId.Null.
            return _NewBlkRefId;
        } // end dtInsert Editor


        /// <summary>
        /// Uses the caller's transaction and always targets model space, whatever space is current.
        /// </summary>
        public static BlockReference dtInsert(this BlockTableRecord _btr, Transaction _tr, Point3d _ipt)
        {
            // Erstellen der Blockreferenz und Rückgabe der Referenz
            BlockReference _br = new BlockReference(_ipt, _btr.ObjectId);
            BlockTableRecord _BlkRefOwner = _Database.dtGetModelSpace(_btr.Database, _tr);
            _BlkRefOwner.dtAppendEntity(_tr, _br);
            _BlkRefOwner.Close();
            _br.dtAddBlockAttributes(_tr);

            return _br;
        }

        /// <summary>
        /// Einfügen eines Blockreferenz speziel ins ModelSpace 
        /// </summary>
        /// <param name="_btr">Blockreferenz die eingefügt werden soll</param>
        /// <param name="_ipt">Einfügepunkt im Model</param>
        /// <returns>die Id der Referenz</returns>
        public static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, BlockTableRecord _Owner)
        {
            // An empty layer name means the reference goes on the current layer.
            return dtInsert(_btr, _ipt, "", _Owner);
        }
        /// <summary>
        /// Einfügen eines Blockreferenz speziel ins ModelSpace 
        /// </summary>
        /// <param name="_btr">Blockreferenz die eingefügt werden soll</param>
        /// <param name="_ipt">Einfügepunkt im Model</param>
        /// /// <param name="_LayerName">der Layer, in denen die Referenz eingefügt wird</param>
        /// <returns>die Id der Referenz</returns>
        public static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, string _LayerName, BlockTableRecord _Owner)
        {
            // Starts its own transaction on the owner's database and commits it, so the reference
            // is stored when this returns.
            ObjectId _NewBlkRef = ObjectId.Null;
            BlockReference _br = new BlockReference(_ipt, _btr.ObjectId);
            Database _ActDb = _Owner.Database;

            using (Transaction tr = _ActDb.TransactionManager.StartTransaction())
            {
                ObjectId _ActLayerId = ObjectId.Null;
                // Layer choice: an empty name gives the current layer; an unknown name creates the
                // layer, and if that fails an error is printed and the current layer is used.
                if (_LayerName == "")
                { _ActLayerId = _ActDb.Clayer; }
                else
                {
                    _ActLayerId = _ActDb.dtGetLayerTableRecordId(tr, _LayerName);
                    if (_ActLayerId == ObjectId.Null)
                    {
                        _ActLayerId = _ActDb.dtAddLayer(tr, _LayerName);
                        if (_ActLayerId == ObjectId.Null)
                        {
                            AcMain.ErrorHandler.PrintError(new System.Exception("Layer konnte nicht erzeugt werden"));
                            _ActLayerId = _ActDb.Clayer;
                        }
                    }
                }

                _br.LayerId = _ActLayerId;
                _NewBlkRef = _Owner.dtAppendEntity(tr, _br);
                // Attributes are added after appending so their references can be attached to a
                // reference in the database.
                _br.dtAddBlockAttributes(tr);
                tr.Commit();
            }
            return _NewBlkRef;
        } // end dtInsert

        /// <summary>
        /// Einfügen eines Blockreferenz speziel ins ModelSpace 
        /// </summary>
        /// <param name="_btr">Blockreferenz die eingefügt werden soll</param>
        /// <param name="_ipt">Einfügepunkt im Model</param>
        /// /// <param name="_LayerName">der Layer, in denen die Referenz eingefügt wird</param>
        /// <returns>die Id der Referenz</returns>
        public static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, string _LayerName, double _ScaleFActor, BlockTableRecord _Owner)
        {
            // Same as the layer overload, plus a uniform scale; for example 2.0 gives X, Y and Z
            // factors of 2.
            ObjectId _NewBlkRef = ObjectId.Null;
            BlockReference _br = new BlockReference(_ipt, _btr.ObjectId);
            Database _ActDb = _Owner.Database;

            using (Transaction tr = _ActDb.TransactionManager.StartTransaction())
            {
                ObjectId _ActLayerId = ObjectId.Null;
                if (_LayerName == "")
                { _ActLayerId = _ActDb.Clayer; }
                else
                {
                    _ActLayerId = _ActDb.dtGetLayerTableRecordId(tr, _LayerName);
                    if (_ActLayerId == ObjectId.Null)
                    {
                        _ActLayerId = _ActDb.dtAddLayer(tr, _LayerName);
                        if (_ActLayerId == ObjectId.Null)
                        {
                            AcMain.ErrorHandler.PrintError(new System.Exception("Layer konnte nicht erzeugt werden"));
                            _ActLayerId = _ActDb.Clayer;
                        }
                    }
                }

                _br.LayerId = _ActLayerId;
                _br.ScaleFactors = new Scale3d(_ScaleFActor);
                _NewBlkRef = _Owner.dtAppendEntity(tr, _br);
                _br.dtAddBlockAttributes(tr);
                tr.Commit();
            }
            return _NewBlkRef;
        } // end dtInsert

        /// <summary>
        /// Einfügen eines Blockreferenz speziel ins ModelSpace 
        /// </summary>
        /// <param name="_btr">Blockreferenz die eingefügt werden soll</param>
        /// <param name="_ipt">Einfügepunkt im Model</param>
        /// <param name="_rotation">Winkel der Drehung der Blockreferenz</param>
        /// <returns>die Id der Referenz</returns>
        public static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, double _rotation, BlockTableRecord _Owner)
        {
            // This overload sets rotation only; it keeps the default layer and adds no attribute
            // references.
            ObjectId _NewBlkRef = ObjectId.Null;
            BlockReference _br = new BlockReference(_ipt, _btr.ObjectId);
            _br.Rotation = _rotation;
            Database _ActDb = _Owner.Database;

            using (Transaction tr = _ActDb.TransactionManager.StartTransaction())
            {
                _NewBlkRef = _Owner.dtAppendEntity(tr, _br);
                tr.Commit();
            }
            return _NewBlkRef;
        }

        /// <summary>
        /// Einfügen eines Blockreferenz speziel ins ModelSpace mit Rotation und Skalierung
        /// </summary>
        /// <param name="_btr">Blockreferenz die eingefügt werden soll</param>
        /// <param name="_ipt">Einfügepunkt im Model</param>
        /// <param name="_rotation">Winkel der Drehung der Blockreferenz</param>
        /// <param name="_ScaleFActor">Skalierungsfaktor</param>
        /// <returns>die Id der Referenz</returns>
        public static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, double _rotation, double _ScaleFActor, BlockTableRecord _Owner)
        {
            // Rotation and uniform scale are set before appending; no attribute references are
            // added.
            ObjectId _NewBlkRef = ObjectId.Null;
            BlockReference _br = new BlockReference(_ipt, _btr.ObjectId);
            Scale3d _scale = new Scale3d(_ScaleFActor, _ScaleFActor, _ScaleFActor);
            _br.Rotation = _rotation;
            _br.ScaleFactors = _scale;
            Database _ActDb = _Owner.Database;

            using (Transaction tr = _ActDb.TransactionManager.StartTransaction())
            {
                _NewBlkRef = _Owner.dtAppendEntity(tr, _br);
                tr.Commit();
            }
            return _NewBlkRef;
        }

        /// <summary>
        /// Attributdefinitionen vom anderen BlockTableRecord zum akt. BlockTableRecord kopieren. Falls in diesem noch nicht hinzugefügt wurden
        /// </summary>
        /// <param name="_btr">in den AttDefs kopiert werden sollen. Muss offen und bearbeitbar sein</param>
        /// <param name="_tr">ArbeitsTransaction</param>
        /// <param name="_copyByBtrId">der BlockTableRecord von dem kopiert werden soll</param>
        public static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, ObjectId _copyByBtrId)
        {
            // The source record is opened for read only; the target must already be open for
            // write.
            BlockTableRecord _copyByBtr = (BlockTableRecord)_tr.GetObject(_copyByBtrId, OpenMode.ForRead);
            _btr.dtCopyAttributeDefinitionsBy(_tr, _copyByBtr);
            _copyByBtr.Close();
        }

        /// <summary>
        /// Attributdefinitionen vom anderen BlockTableRecord zum akt. BlockTableRecord kopieren. Falls in diesem noch nicht hinzugefügt wurden
        /// </summary>
        /// <param name="_btr">BlockTableRecord, in dem kopiert werden soll. Muss offen und bearbeitbar sein</param>
        /// <param name="_tr">ArbeitsTransaction</param>
        /// <param name="_copyByBtr">der BlockTableRecord von dem kopiert werden soll</param>
        public static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, BlockTableRecord _copyByBtr)
        {
            // Tags are compared in upper case, so a source definition whose tag differs only in
            // case from an existing one is not copied.
            List<string> _AttDefNames = new List<string>();
            foreach (ObjectId _Oid in _btr)
            {
                Entity _ent = (Entity)_tr.GetObject(_Oid, OpenMode.ForRead);
                if (_ent.GetType() == typeof(AttributeDefinition))
                {
                    _AttDefNames.Add(((AttributeDefinition)_ent).Tag.ToUpper());
                }
                _ent.Close();
            }

            foreach (ObjectId _Oid in _copyByBtr)
            {
                Entity _ent = (Entity)_tr.GetObject(_Oid, OpenMode.ForRead);
                // An exact type check, so subclasses of AttributeDefinition are ignored.
                if (_ent.GetType() == typeof(AttributeDefinition))
                {
                    if (!_AttDefNames.Contains(((AttributeDefinition)_ent).Tag.ToUpper()))
                    {
                        // The clone is a new, unappended object, so dtAppendEntity adds it to the
                        // target record.
                        AttributeDefinition _AttDef = (AttributeDefinition)(_ent.Clone());
                        _btr.dtAppendEntity(_tr, _AttDef);
                        _AttDef.Close();
                    }
                }
                _ent.Close();
            }
        }

        /// <summary>
        /// Liste aller AttributDefinition Entities in einem BlockTableRecord
        /// </summary>
        /// <param name="_btr">to Search</param>
        /// <param name="_tr">akt. Transaction</param>
        /// <returns>gibt die Liste mit den Attributdefinitionen zurück</returns>
        public static Dictionary<ObjectId,string> dtGetAttributeDefinitions(this BlockTableRecord _btr, Transaction _tr)
        {
            // Keyed by ObjectId, so duplicate tags in one definition are all kept.
            Dictionary<ObjectId, string> mm = new Dictionary<ObjectId, string>();

            foreach (ObjectId _Oid in _btr)
            {
                Entity _ent = (Entity)_tr.GetObject(_Oid, OpenMode.ForRead);
                if (_ent.GetType() == typeof(AttributeDefinition))
                {
                    mm.Add(_Oid, ((AttributeDefinition)_ent).Tag);
                }
                _ent.Close();
            }
            return mm;
        }

        /// <summary>
        /// Attribute zu allen Referenzen in der Landschaft hinzufuegen
        /// </summary>
        /// <param name="_btr">to Search</param>
        /// <param name="_tr">akt. Transaction</param>
        /// <param name="_AttdefObjects">Liste aller AttributDefinition Entities in einem BlockTableRecord</param>
        public static void dtAddAttributes(this BlockTableRecord _btr, Transaction _tr, List<AttributeDefinition> _AttdefObjects)
        {
            // Hashtable.Add throws if two given definitions share a tag, ignoring case.
            Hashtable m = new Hashtable();
            foreach (AttributeDefinition item in _AttdefObjects)
            {
                // add definition object to dictionary
                m.Add(item.Tag.ToUpper(), item);
            }

            // A working copy of the tags; tags already defined in the block are removed from it,
            // leaving only the ones to add.
            Hashtable _tmpNewAtts = new Hashtable();
            foreach (string s in m.Keys)
            {
                // add definition object to dictionary
                _tmpNewAtts.Add(s, m[s]);
            }

            // Proxy, erased, xref, overlay and layout records are left unchanged.
            if ((!_btr.IsAProxy) && (!_btr.IsErased) && (!_btr.IsFromExternalReference) && (!_btr.IsFromOverlayReference) && (!_btr.IsLayout))
            {
                foreach (ObjectId _oid in _btr)
                {
                    Entity _ent = (Entity)_tr.GetObject(_oid, OpenMode.ForRead);
                    string _AttName = "";

                    if (_ent.GetType() == typeof(AttributeDefinition))
                    {
                        _AttName = ((AttributeDefinition)_ent).Tag;
                    }
                    _ent.Close();

                    // Entities that are not attribute definitions give an empty tag here, which
                    // matches no key unless an empty tag was passed in.
                    if (m.Contains(_AttName.ToUpper()))
                    {
                        _tmpNewAtts.Remove(_AttName.ToUpper());
                    }
                }

                if (_tmpNewAtts.Count > 0)
                {
                    foreach (string s in _tmpNewAtts.Keys)
                    {
                        // Each missing definition is cloned, so the caller's objects stay
                        // unappended.
                        AttributeDefinition _ad = (AttributeDefinition)((Entity)_tmpNewAtts[s]).Clone();
                        _btr.AppendEntity(_ad);
                        _tr.AddNewlyCreatedDBObject(_ad, true);

                        //jetzt alle alten Referenten durchsuchen und neue Atts hinzufügen.
                        ObjectIdCollection _Ids = _btr.GetBlockReferenceIds(true, true);
                        // Every reference to the definition gets a matching attribute reference,
                        // positioned with the reference's block transform.
                        foreach (ObjectId _Oid in _Ids)
                        {
                            // A failure on one reference is swallowed, so the others are still
                            // processed.
                            try
                            {
                                BlockReference _br = (BlockReference)_tr.GetObject(_Oid, OpenMode.ForWrite);
                                AttributeReference _at = new AttributeReference();

                                _at.SetAttributeFromBlock(_ad, _br.BlockTransform);
                                _at.Position = _ad.Position.TransformBy(_br.BlockTransform);

                                _br.AttributeCollection.AppendAttribute(_at);
                                _tr.AddNewlyCreatedDBObject(_at, true);
                                _br.Close();
                            }
                            catch
                            { }
                        } // end foreach (ObjectId _Oid in _Ids)
                    }
                }
            }
        } // end dtAddAttributes


        /// <summary>
        /// Draworder Top für alle ausgewählten ObjekteId's
        /// </summary>
        /// <param name="_btr">das BlockTabelRecord mit dem acDraworderTab</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_doOids">alle zu bearbeitenden ObjectId's</param>
        public static void dtDraworder_ToTop(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            // The draw order table is opened for write; the ids must belong to this record.
            DrawOrderTable _dot = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            _dot.MoveToTop(_doOids);
            _dot.Close();
        }

        /// <summary>
        /// Draworder Back für alle ausgewählten ObjekteId's
        /// </summary>
        /// <param name="_btr">das BlockTabelRecord mit dem acDraworderTab</param>
        /// <param name="_tr">Transaction</param>
        /// <param name="_doOids">alle zu bearbeitenden ObjectId's</param>
        public static void dtDraworder_ToBottom(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            DrawOrderTable _dot = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            _dot.MoveToBottom(_doOids);
            _dot.Close();
        }

        /// <summary>
        /// Erstellt einen neuen  BlockTableRecord als Kopie des bestehenden mit neuem Namen
        /// </summary>
        /// <param name="_btr">der auszulesende BlockTableRecord</param>
        /// <param name="_tr">die akt. Transaction</param>
        /// <param name="_Name">Name des neuen BlockTableRecord, bestehenden muss geloescht worden sein</param>
        /// <returns>eine ObjektId von dem neuen BlockTableRecord</returns>
        public static ObjectId dtCloneBlockTableRecord(this BlockTableRecord _btr, Transaction _tr, string _Name)
        {
            // Every entity is cloned, including attribute definitions; the new block's base point
            // is the origin, not the source's origin.
            ObjectId _NewBlockTableRecord = ObjectId.Null;
            List<Entity> _getEnts = new List<Entity>();
            // alle Eintraege in der Blockddefinition sammeln und klonen
            foreach (ObjectId _id in _btr)
            {
                Entity _tmpEint = (Entity)_tr.GetObject(_id, OpenMode.ForRead);
                Entity _newEnt = (Entity)(_tmpEint.Clone());
                _getEnts.Add(_newEnt);
                _tmpEint.Close();
            }
            _NewBlockTableRecord = _Database.dtAddNamedBlock(_btr.Database, _tr, _Name, _getEnts, Point3d.Origin);
            return _NewBlockTableRecord;
        }
    }
}
