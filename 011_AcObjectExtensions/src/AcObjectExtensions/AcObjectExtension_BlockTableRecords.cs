/*
 * Extension methods for block definitions. They append entities to a block table record inside a
 * caller's transaction and insert block references, either interactively through two drags or at a
 * given point with a layer, scale or rotation. They also copy or add attribute definitions and
 * push new ones onto existing references, move entities in the draw order, clone a definition
 * under a new name, and collect references, including those of anonymous variants, filtered by a
 * property value. BlockJigRotate is the rotation drag used by the interactive insert; its last
 * sampled angle is read back after the drag ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.EditorInput;
using ElroLor.Tools.SUBs;


namespace AcObjectExtensions
{
    internal static class _BlockTableRecord
    {
        #region Entitys
        #region dtAppendEntity
        /// <summary>
        /// Appends only while the entity's ObjectId is still Null, that is before it is in a
        /// database. An entity that already has an id is left untouched and its existing id is
        /// returned, so a second call with the same entity adds nothing. The owner must be open for
        /// write, and AddNewlyCreatedDBObject hands the new object to the transaction.
        /// </summary>
        internal static ObjectId dtAppendEntity(this BlockTableRecord _Owner, Transaction _tr, Entity _ent)
        {
            if (_ent.ObjectId == ObjectId.Null)
            {
                _Owner.AppendEntity(_ent);
                _tr.AddNewlyCreatedDBObject(_ent, true);
            }
            return _ent.ObjectId;

        }
        /// <summary>
        /// Result ids keep the order of the input list, with existing ids for entities that were
        /// already appended. An empty list gives an empty result.
        /// </summary>
        internal static List<ObjectId> dtAppendEntity(this BlockTableRecord _OwnerBtr, Transaction _tr, List<Entity> _ents)
        {
            List<ObjectId> _ObjectIds = new List<ObjectId>();
            foreach (Entity _ent in _ents)
            {
                _ObjectIds.Add(dtAppendEntity(_OwnerBtr, _tr, _ent));
            }
            return _ObjectIds;
        }
        #endregion
        #region dtInsert
        /// <summary>
        /// Same as the full overload, with no attribute values to set.
        /// </summary>
        internal static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId)
        {
            return dtInsert(_ed, _tr, _BlockTableRecordId, null);
        }
        /// <summary>
        /// Creates the reference at the origin, lets the user drag it into place, then asks for the
        /// rotation. It then appends the reference to the space from _Database.dtGetCurrentSpace,
        /// fixes the scale at 1, creates its attributes and optionally fills them. A cancelled
        /// rotation, a second cancelled placement or any exception gives ObjectId.Null.
        /// </summary>
        internal static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId, Dictionary<string, string> _NewAttValues)
        {
            ObjectId _BlockReferenceId = ObjectId.Null;
            BlockTableRecord _btrSpace = _Database.dtGetCurrentSpace(_BlockTableRecordId.Database, _tr);
            try
            {
                Point3d _ipt = new Point3d(0.0, 0.0, 0.0);
                BlockReference _BlockReference = new BlockReference(_ipt, _BlockTableRecordId);
                BlockRefJig _BlockClickJig = new BlockRefJig(_BlockReference);
                PromptResult _AcadPromptresult = _ed.Drag(_BlockClickJig);
                // A first Cancel runs the same placement drag once more. A second Cancel falls
                // through and the method returns Null.
                if (_AcadPromptresult.Status == PromptStatus.Cancel)
                {
                    _AcadPromptresult = _ed.Drag(_BlockClickJig);
                }
                if (_AcadPromptresult.Status == PromptStatus.OK)
                {
                    //Rotationparameter
                    BlockJigRotate _BChangeRotation = new BlockJigRotate(_BlockReference, "\nDrehwinkel: ");
                    // The rotation jig reads the reference's position in its constructor, so it
                    // must be built after the placement drag has moved the reference.
                    PromptResult _CAcadPromptresult = _ed.Drag(_BChangeRotation);
                    if (_CAcadPromptresult.Status == PromptStatus.OK)
                    {
                        // GetEntity returns the same BlockReference object that was dragged, so it
                        // is appended here. Its final rotation and scale are written afterwards
                        // while it is still open in the transaction.
                        _btrSpace.dtAppendEntity(_tr, _BChangeRotation.GetEntity());
                        using (BlockReference _BlRef = _BlockReference)
                        {
                            // mActualRotation holds the last angle sampled during the rotation
                            // drag.
                            _BlockReference.Rotation = _BChangeRotation.mActualRotation;
                            Scale3d _scale = new Scale3d(1, 1, 1);
                            _BlockReference.ScaleFactors = _scale;
                            _BlockReference.dtAddBlockAttributes(_tr);
                            // Values are written only after dtAddBlockAttributes has created the
                            // attribute references. A null or empty dictionary skips this step.
                            if (_NewAttValues != null && _NewAttValues.Count > 0)
                            {
                                _BlockReference.AttributeCollection.dtSetAttributes(_tr, _NewAttValues);
                            }
                            // The Id is read inside the using block, before the wrapper is
                            // disposed at its end.
                            _BlockReferenceId = _BlockReference.Id;
                        }
                    }
                }
            }
            catch { }
            finally { if (_btrSpace != null) { _btrSpace.Close(); } }
            return _BlockReferenceId;
        }
        /// <summary>
        /// Inserts at the given point into the space from _Database.dtGetModelSpace, using the
        /// caller's transaction. It returns the reference object itself rather than its id, and the
        /// object is still open in that transaction.
        /// </summary>
        internal static BlockReference dtInsert(this BlockTableRecord _btr, Transaction _tr, Point3d _ipt)
        {
            BlockReference bl = new BlockReference(_ipt, _btr.ObjectId);
            BlockTableRecord _Space = _Database.dtGetModelSpace(_btr.Database, _tr);
            _Space.dtAppendEntity(_tr, bl);
            _Space.Close();
            bl.dtAddBlockAttributes(_tr);
            return bl;
        }
        /// <summary>
        /// Passes an empty layer name, which the next overload resolves to the database's current
        /// layer.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, BlockTableRecord _Owner)
        {
            return _btr.dtInsert(_ipt, "", _Owner);
        }
        /// <summary>
        /// Runs its own transaction on the owner's database and commits it before returning the new
        /// reference id. The layer is resolved in order: an empty name gives db.Clayer; otherwise
        /// the named layer is looked up, then created; if creation also gives Null, an error is
        /// printed and db.Clayer is used. For example, "Schacht" with no such layer is created and
        /// assigned.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, string _LayerName, BlockTableRecord _Owner)
        {
            ObjectId Result = ObjectId.Null;

            BlockReference blref = new BlockReference(_ipt, _btr.ObjectId);

            Database db = _Owner.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId _LayerId = ObjectId.Null;

                if (_LayerName == "") { _LayerId = db.Clayer; } else
                {
                    _LayerId = _Database.dtGetLayerTableRecordId(db, tr, _LayerName);
                    if (_LayerId == ObjectId.Null)
                    {
                        _LayerId = _Database.dtAddLayer(db,tr, _LayerName);
                        if (_LayerId == ObjectId.Null)
                        {
                            AcMain.ErrorHandler.PrintError(new Exception("Layer konnte nicht erzeugt werden"));
                            _LayerId = db.Clayer;
                        }
                    }
                }
                // The layer must be set before appending so the reference is stored on the
                // resolved layer from the start.
                blref.LayerId = _LayerId;
                Result = _Owner.dtAppendEntity(tr, blref);
                blref.dtAddBlockAttributes(tr);
                tr.Commit();
            }
            return Result;
        }
        /// <summary>
        /// Same steps as the layer overload, plus a uniform scale: Scale3d(2.0) gives factors (2,
        /// 2, 2).
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, string _LayerName, double _ScaleFActor, BlockTableRecord _Owner)
        {
            ObjectId Result = ObjectId.Null;

            BlockReference blref = new BlockReference(_ipt, _btr.ObjectId);

            Database db = _Owner.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId _LayerId = ObjectId.Null;

                if (_LayerName == "") { _LayerId = db.Clayer; }
                else
                {
                    _LayerId = _Database.dtGetLayerTableRecordId(db, tr, _LayerName);
                    if (_LayerId == ObjectId.Null)
                    {
                        _LayerId = _Database.dtAddLayer(db, tr, _LayerName);
                        if (_LayerId == ObjectId.Null)
                        {
                            AcMain.ErrorHandler.PrintError(new Exception("Layer konnte nicht erzeugt werden"));
                            _LayerId = db.Clayer;
                        }
                    }
                }
                blref.LayerId = _LayerId;
                blref.ScaleFactors = new Scale3d(_ScaleFActor);
                Result = _Owner.dtAppendEntity(tr, blref);
                blref.dtAddBlockAttributes(tr);
                tr.Commit();
            }
            return Result;
        }
        /// <summary>
        /// Sets only the rotation, in radians as BlockReference.Rotation expects. No layer is
        /// assigned and no attributes are created here, and the work runs in its own committed
        /// transaction.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, double _rotation, BlockTableRecord _Owner)
        {
            ObjectId Result = ObjectId.Null;

            BlockReference blref = new BlockReference(_ipt, _btr.ObjectId);
            blref.Rotation = _rotation;

            Database db = _Owner.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Result = _Owner.dtAppendEntity(tr, blref);
                tr.Commit();
            }
            return Result;
        }
        /// <summary>
        /// Rotation plus a uniform scale. Like the rotation-only overload, this one leaves the
        /// layer alone and creates no attribute references.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, double _rotation, double _ScaleFActor, BlockTableRecord _Owner)
        {
            ObjectId Result = ObjectId.Null;

            BlockReference blref = new BlockReference(_ipt, _btr.ObjectId);
            Scale3d _scale = new Scale3d(_ScaleFActor, _ScaleFActor, _ScaleFActor);
            blref.Rotation = _rotation;
            blref.ScaleFactors = _scale;


            Database db = _Owner.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Result = _Owner.dtAppendEntity(tr, blref);
                tr.Commit();
            }
            return Result;
        }

        #endregion
        #endregion
        #region Drawing
        /// <summary>
        /// Opens the source record for read, copies from it, then closes it.
        /// </summary>
        internal static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, ObjectId _copyByBtrId)
        {
            BlockTableRecord _copyByBtr = (BlockTableRecord)_tr.GetObject(_copyByBtrId, OpenMode.ForRead);
            dtCopyAttributeDefinitionsBy(_btr, _tr, _copyByBtr);
            _copyByBtr.Close();

        }
        /// <summary>
        /// Gathers the target's attribute tags in upper case, then clones each source attribute
        /// definition whose tag is not among them. The comparison ignores case: with target tag
        /// "Name" and source tags "NAME" and "Nr", only "Nr" is copied.
        /// </summary>
        internal static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, BlockTableRecord _copyByBtr)
        {
            List<string> _attTags = new List<string>();

            foreach (ObjectId _id in _btr)
            {
                var _ent = (Entity)_tr.GetObject(_id, OpenMode.ForRead);
                // The exact type comparison matches AttributeDefinition only, not types derived
                // from it.
                if (_ent.GetType() == typeof(AttributeDefinition))
                {
                    _attTags.Add(((AttributeDefinition)_ent).Tag.ToUpper());
                }
                _ent.Close();
            }

            foreach (ObjectId _id in _copyByBtr)
            {
                var _ent = (Entity)_tr.GetObject(_id, OpenMode.ForRead);
                if (_ent.GetType() == typeof(AttributeDefinition))
                {
                    if (!_attTags.Contains(((AttributeDefinition)_ent).Tag.ToUpper()))
                    {
                        AttributeDefinition _newAttDef = (AttributeDefinition)_ent.Clone();
                        _btr.dtAppendEntity(_tr, _newAttDef);
                        _newAttDef.Close();
                    }
                }
                _ent.Close();
            }
        }
        /// <summary>
        /// Maps each attribute definition's id to its tag, with the tag's case kept as stored. Each
        /// opened entity is disposed right after it is checked.
        /// </summary>
        internal static Dictionary<ObjectId, string> dtGetAttributeDefinitions(this BlockTableRecord _btr, Transaction _tr)
        {
            Dictionary<ObjectId, string> _Result = new Dictionary<ObjectId, string>();
            foreach (ObjectId _id in _btr)
            {
                var _ent = (Entity)_tr.GetObject(_id, OpenMode.ForRead);
                try
                {
                    if (_ent.GetType() == typeof(AttributeDefinition))
                    {
                        _Result.Add(_id, ((AttributeDefinition)_ent).Tag);
                    }

                }
                finally
                {
                    if (_ent != null) { _ent.Dispose(); }
                }
            }
            return _Result;

        }
        /// <summary>
        /// Adds the given attribute definitions whose tags, ignoring case, are not yet on this
        /// block, then gives every reference from GetBlockReferenceIds(true, true) a matching
        /// attribute reference. Two input definitions with the same upper-cased tag make
        /// Hashtable.Add throw.
        /// </summary>
        internal static void dtAddAttributes(this BlockTableRecord _btr, Transaction _tr, List<AttributeDefinition> _AttdefObjects)
        {
            Hashtable _NewAttributesExpected = new Hashtable();

            foreach (AttributeDefinition _Attributdefinition in _AttdefObjects)
            {
                _NewAttributesExpected.Add(_Attributdefinition.Tag.ToUpper(), _Attributdefinition);
            }

            // The copy becomes the set of definitions still to add. Tags already present are
            // removed from it, while the full expected table stays intact for lookups.
            Hashtable _NewAttributesFinally = new Hashtable();

            foreach (string _key in _NewAttributesExpected.Keys)
            {
                _NewAttributesFinally.Add(_key, _NewAttributesExpected[_key]);
            }


            // Only ordinary block definitions are changed; proxies, erased records, external and
            // overlay references and layouts are skipped entirely.
            if (_btr.IsAProxy == false &&
               _btr.IsErased == false &&
               _btr.IsFromExternalReference == false &&
               _btr.IsFromOverlayReference == false &&
               _btr.IsLayout == false)
            {
                foreach (ObjectId _Id in _btr)
                {
                    var _ent = (Entity)_tr.GetObject(_Id, OpenMode.ForRead);
                    // Entities that are not attribute definitions keep the empty tag. That tag
                    // matches an expected key only if an input definition has an empty tag.
                    string _attTag = "";
                    if (_ent.GetType() == typeof(AttributeDefinition))
                    {
                        _attTag = ((AttributeDefinition)_ent).Tag;

                    }
                    _ent.Close();
                    if (_NewAttributesExpected.Contains(_attTag.ToUpper()))
                    {
                        _NewAttributesFinally.Remove(_attTag.ToUpper());
                    }
                }
                //Nur die noch nicht vorhandenen Parameter an der Bloceintragstabelle des Blocks eintragen.
                if (_NewAttributesFinally.Count > 0)
                {
                    foreach (String _attName in _NewAttributesFinally.Keys)
                    {
                        // A clone is appended rather than the caller's object, so the input
                        // definitions stay free for reuse.
                        AttributeDefinition _foundAttrdef = (AttributeDefinition)((AttributeDefinition)_NewAttributesFinally[_attName]).Clone();
                        _btr.AppendEntity(_foundAttrdef);
                        _tr.AddNewlyCreatedDBObject(_foundAttrdef, true);
                        //Eventuelle Einfügeobjekte des Blocks um die neuen Parameter erweitern.
                        ObjectIdCollection _blRefIds = _btr.GetBlockReferenceIds(true, true);
                        foreach (ObjectId _Id in _blRefIds)
                        {
                            try
                            {
                                BlockReference _br = ((BlockReference)_tr.GetObject(_Id, OpenMode.ForWrite));
                                AttributeReference _attdefRef = new AttributeReference();
                                // The position is set explicitly from the definition transformed
                                // by the reference's BlockTransform. For example, a definition at
                                // (1,0,0) in an unrotated, unscaled reference inserted at (10,5,0)
                                // lands at (11,5,0).
                                _attdefRef.SetAttributeFromBlock(_foundAttrdef, _br.BlockTransform);
                                _attdefRef.Position = _foundAttrdef.Position.TransformBy(_br.BlockTransform);
                                _br.AttributeCollection.AppendAttribute(_attdefRef);
                                _tr.AddNewlyCreatedDBObject(_attdefRef, true);
                                _br.Close();
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Moves the given entities to the top of this record's draw order table, opened for write
        /// through the caller's transaction.
        /// </summary>
        internal static void dtDraworder_ToTop(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            DrawOrderTable _dot = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            _dot.MoveToTop(_doOids);
            _dot.Close();
        }
        /// <summary>
        /// Same as ToTop, but moves the entities to the bottom.
        /// </summary>
        internal static void dtDraworder_ToBottom(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            DrawOrderTable _dot = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            _dot.MoveToBottom(_doOids);
            _dot.Close();
        }
        #endregion

        #region Other
        /// <summary>
        /// Collects an unowned clone of every entity in this record and passes them to
        /// _Database.dtAddNamedBlock with the origin as base point. It returns the id that call
        /// yields for the new definition.
        /// </summary>
        internal static ObjectId dtCloneBlockTableRecord(this BlockTableRecord _btr, Transaction _tr, string _Name)
        {
            ObjectId _Result = ObjectId.Null;
            List<Entity> Entities = new List<Entity>();
            foreach (ObjectId id in _btr)
            {
                var ent = (Entity)_tr.GetObject(id, OpenMode.ForRead);
                var entClone = (Entity)ent.Clone();
                Entities.Add(entClone);
                ent.Close();
            }
            _Result = _Database.dtAddNamedBlock(_btr.Database, _tr, _Name, Entities, Point3d.Origin);

            return _Result;
        }
        #endregion


        /// <summary>
        /// Opens the record for write, then gathers the reference ids from
        /// GetBlockReferenceIds(true, true).
        /// </summary>
        internal static ObjectIdCollection dtGetBlockreferencies(this BlockTableRecord _btr, Transaction _tr, bool _IncludeDynamicReferencies)
        {
            _btr.UpgradeOpen();

            ObjectIdCollection _blRefIds = _btr.GetBlockReferenceIds(true, true);


            // When the flag is true, references of every anonymous block from
            // GetAnonymousBlockIds, where the variants of a dynamic block live, are added to the
            // same collection.
            if (_IncludeDynamicReferencies == true)
            {
                ObjectIdCollection _ObjectIds = _btr.GetAnonymousBlockIds();

                foreach (ObjectId _Id in _ObjectIds)
                {
                    BlockTableRecord tblRec = (BlockTableRecord)_tr.GetObject(_Id, OpenMode.ForRead);

                    foreach (ObjectId _objid in tblRec.GetBlockReferenceIds(true, true))
                    {
                        _blRefIds.Add(_objid);
                    }

                    tblRec.Close();
                }
            }



            return _blRefIds;

        }

        /// <summary>
        /// Keeps only references whose exact type is BlockReference and that are dynamic. Of those,
        /// it keeps the ones with a dynamic property of PropertyTypeCode 5 whose string value
        /// equals _ViewState, ignoring case.
        /// </summary>
        internal static ObjectIdCollection dtGetBlockReferencesByViewState(this BlockTableRecord _btr, Transaction _tr, string _ViewState)
        {
            ObjectIdCollection _Result = new ObjectIdCollection();
            ObjectIdCollection _br = dtGetBlockreferencies(_btr, _tr, true);
            foreach (ObjectId br in _br)
            {
                DBObject obj = _tr.GetObject(br, OpenMode.ForRead);
                //Prüfe ob dynamische Darstellung gesetzt wurde
                if (obj.GetType() == typeof(BlockReference))
                {
                    if (((BlockReference)obj).IsDynamicBlock == true)
                    {
                        BlockReference _BlkRef = (BlockReference)obj;
                        DynamicBlockReferencePropertyCollection _PropCollection = _BlkRef.DynamicBlockReferencePropertyCollection;
                        //Finde Darstellung
                        for (int i = 0; i < _PropCollection.Count; i++)
                        {
                            DynamicBlockReferenceProperty _BlkRefProp = _PropCollection[i];

                            // Only properties with this type code are compared. Their value is
                            // cast to string, so "Standard" matches "STANDARD".
                            if (_BlkRefProp.PropertyTypeCode == 5)
                            {
                                string _ViewType = (string)_BlkRefProp.Value;
                                if (_ViewType.ToUpper() == _ViewState.ToUpper())
                                {
                                    // A reference is added once for each of its properties that
                                    // matches.
                                    _Result.Add(br);
                                }
                            }
                        }
                    }
                }

            }
            return _Result;
        }
    }

    /// <summary>
    /// Drag that rotates a block reference about its insertion point. The caller reads
    /// mActualRotation after the drag to apply the chosen angle.
    /// </summary>
    public class BlockJigRotate : EntityJig
    {
        /// <summary>
        /// Copied from mActualRotation in Update. It starts as the reference's own rotation.
        /// </summary>
        public double mRotation;

        /// <summary>
        /// Last angle accepted in Sampler. It starts at 0, not at the reference's rotation.
        /// </summary>
        public double mActualRotation;
        public Transaction _tr;
        /// <summary>
        /// Prompt text, replaced by the constructors that take a message.
        /// </summary>
        public string mMessage = "\nEnter insert point: ";
        public Point3d _brPosition = new Point3d();
        public BlockJigRotate(BlockReference br)
          : base(br)
        {

            _brPosition = br.Position;
            mRotation = br.Rotation;
        }

        public BlockJigRotate(BlockReference br, string _message)
          : base(br)
        {
            _brPosition = br.Position;
            mRotation = br.Rotation;
            mMessage = _message;
        }

        public BlockJigRotate(BlockReference br, string _message, Transaction tr)
          : base(br)
        {
            _tr = tr;
            _brPosition = br.Position;
            mRotation = br.Rotation;
            mMessage = _message;
        }

        /// <summary>
        /// Asks for an angle measured from the reference's position, which draws a rubber band from
        /// the insertion point. Pressing Enter is accepted and falls back to the default of 0.
        /// </summary>
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {


            JigPromptAngleOptions buttonOptions = new JigPromptAngleOptions();
            buttonOptions.BasePoint = _brPosition;
            buttonOptions.UseBasePoint = true;
            buttonOptions.DefaultValue = 0.0;
            buttonOptions.UserInputControls = UserInputControls.NullResponseAccepted
                                            | UserInputControls.Accept3dCoordinates;
            buttonOptions.Message = mMessage;
            PromptDoubleResult buttonAnswer = prompts.AcquireAngle(buttonOptions);

            // An unchanged angle returns NoChange, so the entity is not updated or redrawn for
            // that sample.
            if (mActualRotation == buttonAnswer.Value)
            {
                return SamplerStatus.NoChange;
            }
            mActualRotation = buttonAnswer.Value;
            return SamplerStatus.OK;
        }

        /// <summary>
        /// Applies the sampled angle to the dragged reference and returns false if setting it
        /// throws.
        /// </summary>
        protected override bool Update()
        {
            mRotation = mActualRotation;

            try
            {

                ((BlockReference)Entity).Rotation = mRotation;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exposes the jig's protected Entity so the caller can append the dragged reference.
        /// </summary>
        public Entity GetEntity()
        {
            return Entity;
        }
    }
}
