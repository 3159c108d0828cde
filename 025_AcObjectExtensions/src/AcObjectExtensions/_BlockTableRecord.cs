/*
 * Extension methods on AutoCAD block table records, the editor and the database that append
 * entities, insert block references, manage attribute definitions and draw order, copy a block
 * definition under a new name, and read the visibility states of dynamic blocks. Most insert paths
 * end in dtAppendEntity, which appends only objects that have no id yet and registers them with
 * the transaction. The methods that take a Transaction work inside the caller's transaction and
 * never commit it. The owner-based dtInsert overloads start and commit their own transaction
 * instead. Lookups by view state build on dtGetBlockreferencies, which can add references held by
 * anonymous blocks to the direct ones.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Internal.DatabaseServices;
using ElroLor.Tools.SUBs;

#endregion

namespace AcObjectExtensions
{
    #region BlockTableRecord

    internal static class _BlockTableRecord
    {
        //test ob Objekt schon zur Datenbank gehört (wenn nicht -> anhängen, dann objectId ermitteln und zurückgeben)
        internal static ObjectId dtAppendEntity(this BlockTableRecord _Owner, Transaction _tr, Entity _ent)
        {
            // A null ObjectId means the entity is not yet database-resident, so only then is it
            // appended and registered. An entity that already has an id is returned unchanged,
            // which makes repeated calls with the same entity harmless.
            if (_ent.ObjectId == ObjectId.Null)
            {
                _Owner.AppendEntity(_ent);
                // Registering with the transaction is what lets the new object be committed or
                // rolled back along with the transaction's other changes.
                _tr.AddNewlyCreatedDBObject(_ent, true);
            }
            return _ent.ObjectId;
        }

        // Add a list of entities and return list of objectids 
        internal static List<ObjectId> dtAppendEntity(this BlockTableRecord _OwnerBtr, Transaction _tr, List<Entity> _ents)
        {
            // The result keeps input order with one id per entity. An empty list gives an empty
            // result.
            List<ObjectId> ret = new List<ObjectId>();
            foreach (Entity ent in _ents)
            {
                ret.Add(_OwnerBtr.dtAppendEntity(_tr, ent));
            }
            return ret;
        }

        //Block interaktiv plazieren
        internal static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId, bool _AskForRotate)
        {
            // Forwards with no attribute values. The caller still chooses whether a rotation
            // prompt follows placement.
            return _ed.dtInsert(_tr, _BlockTableRecordId, null, _AskForRotate);
        }
        internal static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId)
        {
            // Short form: no attribute values, and the user is always asked for a rotation.
            return _ed.dtInsert(_tr, _BlockTableRecordId, null, true);
        }

        //Blockreference in Zeichnung einfügen, Attribute des Blocks mit übergebenen Werten und Rotation füllen
        internal static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId, Dictionary<string, string> _NewAttValues, bool _AskForRotate)
        {
            ObjectId ret = ObjectId.Null;
            // The reference goes into whatever space is current, model or paper, not necessarily
            // model space.
            BlockTableRecord btrModelspace = _BlockTableRecordId.Database.dtGetCurrentSpace(_tr);
            try
            {
                // The jig moves the reference, so this origin is only the starting position before
                // the user picks a point.
                Point3d psel = new Point3d(0, 0, 0);
                BlockReference blkref = new BlockReference(psel, _BlockTableRecordId);

                BlockRefJig jig = new BlockRefJig(blkref);
                PromptResult PrRes = _ed.Drag(jig);
                // A first cancel gives the user one more placement attempt. A second cancel or any
                // non-OK status skips insertion, and the method returns ObjectId.Null.
                if (PrRes.Status == PromptStatus.Cancel)
                {
                    PrRes = _ed.Drag(jig);
                }
                if (PrRes.Status == PromptStatus.OK)
                {
                    double dRotation = 0.0;
                    if (_AskForRotate)
                    {
                        BlockJigRotate rotateJig = new BlockJigRotate(blkref, "\nDrehwinkel: ");
                        PromptResult rotateRes = _ed.Drag(rotateJig);
                        // If the rotation prompt is cancelled, dRotation stays 0.0, so the block
                        // is inserted unrotated rather than aborted.
                        if (rotateRes.Status == PromptStatus.OK)
                        {
                            dRotation = rotateJig.mActualRotation;
                        }
                    }
                    // The reference must be in the database before dtAddBlockAttributes runs,
                    // since attribute references are attached to a resident reference through the
                    // transaction.
                    btrModelspace.dtAppendEntity(_tr, blkref);
                    using (BlockReference blkrefNew = blkref)
                    {
                        blkref.Rotation = dRotation;
                        // Scale is reset to 1,1,1 whatever the jigs left behind.
                        Scale3d ScaleFactor = new Scale3d(1.0, 1.0, 1.0);
                        blkref.ScaleFactors = ScaleFactor;
                        blkref.dtAddBlockAttributes(_tr);
                        // Values are applied only for a non-empty dictionary, after the attributes
                        // from the definition exist. Otherwise the definition defaults remain.
                        if ((_NewAttValues != null) && (_NewAttValues.Count > 0))
                        {
                            blkref.AttributeCollection.dtSetAttributes(_tr, _NewAttValues);
                        }
                        // The id is read before the using block disposes the wrapper. The object
                        // itself stays owned by the transaction.
                        ret = blkref.Id;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (btrModelspace != null)
                {
                    // The space record is closed in every outcome, including cancel and
                    // exceptions.
                    btrModelspace.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Unlike the other overloads, this returns the BlockReference object itself, always places
        /// it in model space, and works inside the caller's transaction without committing.
        /// </summary>
        internal static BlockReference dtInsert(this BlockTableRecord _btr, Transaction _tr, Point3d _ipt)
        {
            BlockReference blkref = new BlockReference(_ipt, _btr.ObjectId);

            BlockTableRecord btModelspace = _Database.dtGetModelSpace(_btr.Database, _tr);
            btModelspace.dtAppendEntity(_tr, blkref);
            btModelspace.Close();
            // Attributes are added after appending, because they need a database-resident
            // reference.
            blkref.dtAddBlockAttributes(_tr);

            return blkref;
        }

        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, BlockTableRecord _Owner)
        {
            // An empty layer name selects the database's current layer in the overload below.
            return _btr.dtInsert(_ipt, "", _Owner);
        }

        /// <summary>
        /// Runs its own transaction and commits it, so the caller must not hold the owner inside an
        /// uncommitted transaction that expects to control this change.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, string _LayerName, BlockTableRecord _Owner)
        {
            ObjectId retval = ObjectId.Null;
            BlockReference blkref = new BlockReference(_ipt, _btr.ObjectId);
            Database _CurDb = _Owner.Database;

            using (Transaction tr = _CurDb.TransactionManager.StartTransaction())
            {
                ObjectId LayerId = ObjectId.Null;

                // Layer choice, example: "" gives Clayer. "Walls" existing gives its id. "Walls"
                // missing is created. If creation returns Null, an error is printed and Clayer is
                // used, so insertion still proceeds.
                if (_LayerName == "")
                {
                    LayerId = _CurDb.Clayer;
                }
                else
                {
                    LayerId = _CurDb.dtGetLayerTableRecordId(tr, _LayerName);
                    if (LayerId == ObjectId.Null)
                    {
                        LayerId = _CurDb.dtAddLayer(tr, _LayerName);
                        if (LayerId == ObjectId.Null)
                        {
                            AcMain.ErrorHandler.PrintError(new System.Exception("Layer konnte nicht erzeugt werden"));
                            LayerId = _CurDb.Clayer;
                        }
                    }
                }
                blkref.LayerId = LayerId;

                // The owner record is passed in, so the reference can go into model space, paper
                // space or another block definition.
                retval = _Owner.dtAppendEntity(tr, blkref);

                blkref.dtAddBlockAttributes(tr);
                tr.Commit();
            }
            return retval;
        }

        /// <summary>
        /// Same layer resolution as the previous overload, plus one uniform scale for X, Y and Z.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, string _LayerName, double _ScaleFActor, BlockTableRecord _Owner)
        {
            ObjectId retval = ObjectId.Null;
            BlockReference blkref = new BlockReference(_ipt, _btr.ObjectId);
            Database _CurDb = _Owner.Database;

            using (Transaction tr = _CurDb.TransactionManager.StartTransaction())
            {
                ObjectId LayerId = ObjectId.Null;

                if (_LayerName == "")
                {
                    LayerId = _CurDb.Clayer;
                }
                else
                {
                    LayerId = _CurDb.dtGetLayerTableRecordId(tr, _LayerName);
                    if (LayerId == ObjectId.Null)
                    {
                        LayerId = _CurDb.dtAddLayer(tr, _LayerName);
                        if (LayerId == ObjectId.Null)
                        {
                            AcMain.ErrorHandler.PrintError(new System.Exception("Layer konnte nicht erzeugt werden"));
                            LayerId = _CurDb.Clayer;
                        }
                    }
                }
                blkref.LayerId = LayerId;
                // Scale3d with a single value applies it to all three axes, so 2.0 doubles the
                // block in every direction.
                blkref.ScaleFactors = new Scale3d(_ScaleFActor);
                retval = _Owner.dtAppendEntity(tr, blkref);

                blkref.dtAddBlockAttributes(tr);
                tr.Commit();
            }
            return retval;
        }
        /// <summary>
        /// Sets the rotation only. This overload assigns no layer and adds no attribute references,
        /// so the reference goes on the default layer without attributes.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, double _rotation, BlockTableRecord _Owner)
        {
            ObjectId retval = ObjectId.Null;
            BlockReference blkref = new BlockReference(_ipt, _btr.ObjectId);
            blkref.Rotation = _rotation;
            Database _CurDb = _Owner.Database;

            using (Transaction tr = _CurDb.TransactionManager.StartTransaction())
            {
                retval = _Owner.dtAppendEntity(tr, blkref);
                tr.Commit();
            }
            return retval;
        }

        /// <summary>
        /// Rotation plus uniform scale. Like the rotation-only overload, it adds no layer handling
        /// and no attributes.
        /// </summary>
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, double _rotation, double _ScaleFActor, BlockTableRecord _Owner)
        {
            ObjectId retval = ObjectId.Null;
            BlockReference blkref = new BlockReference(_ipt, _btr.ObjectId);
            Scale3d ScaleFactor = new Scale3d(_ScaleFActor, _ScaleFActor, _ScaleFActor);

            blkref.Rotation = _rotation;
            blkref.ScaleFactors = ScaleFactor;
            Database _CurDb = _Owner.Database;

            using (Transaction tr = _CurDb.TransactionManager.StartTransaction())
            {
                retval = _Owner.dtAppendEntity(tr, blkref);
                tr.Commit();
            }
            return retval;
        }


        /// <summary>
        /// Opens the source definition read-only by id, delegates to the overload below, and closes
        /// the source afterwards.
        /// </summary>
        internal static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, ObjectId _copyByBtrId)
        {
            BlockTableRecord _copyByBtr = (BlockTableRecord)_tr.GetObject(_copyByBtrId, OpenMode.ForRead);
            dtCopyAttributeDefinitionsBy(_btr, _tr, _copyByBtr);
            _copyByBtr.Close();
        }

        /// <summary>
        /// Copies attribute definitions from another block definition, skipping tags the target
        /// already has. Tags are compared case-insensitively. Example: the target has "NAME" and
        /// the source has "name" and "Nr", so only "Nr" is cloned in.
        /// </summary>
        internal static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, BlockTableRecord _copyByBtr)
        {
            List<String> ExistentAttributeNames = new List<string>();
            foreach (ObjectId aid in _btr)
            {
                Entity ent = (Entity)_tr.GetObject(aid, OpenMode.ForRead);
                // The exact type check ignores any subclass of AttributeDefinition.
                if (ent.GetType() == typeof(AttributeDefinition))
                {
                    ExistentAttributeNames.Add(((AttributeDefinition)ent).Tag.ToUpper());
                }
                ent.Close();
            }

            foreach (ObjectId id in _copyByBtr)
            {
                Entity ent = (Entity)_tr.GetObject(id, OpenMode.ForRead);
                // The tag list is not updated while copying, so a tag that appears twice in the
                // source is copied twice.
                if (ent.GetType() == typeof(AttributeDefinition) && !ExistentAttributeNames.Contains(((AttributeDefinition)ent).Tag.ToUpper()))
                {
                    // Clone yields a non-resident copy with no id, so dtAppendEntity appends and
                    // registers it in the target.
                    AttributeDefinition attDef = ((AttributeDefinition)ent.Clone());
                    _btr.dtAppendEntity(_tr, attDef);
                    attDef.Close();
                }
                ent.Close();
            }
        }


        /// <summary>
        /// Maps each attribute definition's id to its tag as stored, without changing case. A block
        /// without attribute definitions gives an empty dictionary.
        /// </summary>
        internal static Dictionary<ObjectId, string> dtGetAttributeDefinitions(this BlockTableRecord _btr, Transaction _tr)
        {
            Dictionary<ObjectId, string> dAttDefObjIds = new Dictionary<ObjectId, string>();

            foreach (ObjectId id in _btr)
            {
                Entity ent = (Entity)_tr.GetObject(id, OpenMode.ForRead);
                try
                {
                    if (ent.GetType() == typeof(AttributeDefinition))
                    {
                        dAttDefObjIds.Add(id, ((AttributeDefinition)ent).Tag);
                    }
                }
                finally
                {
                    if (ent != null)
                    {
                        // Every opened entity is disposed in finally, even if reading the tag
                        // throws.
                        ent.Dispose();
                    }
                }
            }
            return dAttDefObjIds;
        }


        /// <summary>
        /// Adds the given attribute definitions whose tags are missing from this block, then
        /// attaches matching attribute references to the block's existing references.
        /// </summary>
        internal static void dtAddAttributes(this BlockTableRecord _btr, Transaction _tr, List<AttributeDefinition> _AttdefObjects)
        {
            Hashtable dAtts = new Hashtable();
            foreach (AttributeDefinition ad in _AttdefObjects)
            {
                // Tags are upper-cased keys. Two inputs whose tags differ only in case make
                // Hashtable.Add throw.
                dAtts.Add(ad.Tag.ToUpper(), ad);
            }
            List<AttributeDefinition> missingAttDefs = new List<AttributeDefinition>();

            //check first if any existing attdef that should be added 
            Hashtable htToBeAdd = new Hashtable();
            foreach (string key in dAtts.Keys)
            {
                htToBeAdd.Add(key, dAtts[key]);
            }

            // Proxy, erased, externally referenced, overlay and layout records are left untouched.
            if (!_btr.IsAProxy && !_btr.IsErased && !_btr.IsFromExternalReference && !_btr.IsFromOverlayReference && !_btr.IsLayout)
            {
                ObjectId HeaderId = ObjectId.Null;
                foreach (ObjectId id in _btr)
                {
                    Entity ent = (Entity)_tr.GetObject(id, OpenMode.ForRead);
                    string AttName = "";
                    // Non-attribute entities keep an empty AttName, which matches no upper-cased
                    // input tag unless an input tag is itself empty.
                    if (ent.GetType() == typeof(AttributeDefinition))
                    {
                        AttName = ((AttributeDefinition)ent).Tag;
                    }
                    ent.Close();
                    if (dAtts.Contains(AttName.ToUpper()))
                    {
                        htToBeAdd.Remove(AttName.ToUpper());
                    }
                }

                //any attribute to be added?
                if (htToBeAdd.Count > 0)
                {
                    foreach (string attname in htToBeAdd.Keys)
                    {
                        // A clone is appended so the caller's AttributeDefinition objects are not
                        // moved into this block.
                        AttributeDefinition attdef = (AttributeDefinition)((AttributeDefinition)htToBeAdd[attname]).Clone();
                        _btr.AppendEntity(attdef);
                        _tr.AddNewlyCreatedDBObject(attdef, true);

                        //add the new attribut to all open instances of this block
                        ObjectIdCollection blkRefIds = _btr.GetBlockReferenceIds(true, true);

                        // Each new attribute reference takes the definition's settings through the
                        // reference's block transform, and its position is moved into world
                        // coordinates the same way.
                        foreach (ObjectId id0 in blkRefIds)
                        {
                            try
                            {
                                BlockReference blkRef = (BlockReference)_tr.GetObject(id0, OpenMode.ForWrite);
                                AttributeReference ar = new AttributeReference();
                                ar.SetAttributeFromBlock(attdef, blkRef.BlockTransform);
                                ar.Position = attdef.Position.TransformBy(blkRef.BlockTransform);
                                blkRef.AttributeCollection.AppendAttribute(ar);
                                _tr.AddNewlyCreatedDBObject(ar, true);
                                blkRef.Close();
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
        /// Brings the given entities to the front in this block's draw order table. The ids are
        /// expected to belong to this block.
        /// </summary>
        internal static void dtDraworder_ToTop(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            DrawOrderTable dot = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            dot.MoveToTop(_doOids);
            dot.Close();
        }

        /// <summary>
        /// Sends the given entities behind all others in this block's draw order table.
        /// </summary>
        internal static void dtDraworder_ToBottom(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            DrawOrderTable dot = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            dot.MoveToBottom(_doOids);
            dot.Close();

        }

        /// <summary>
        /// Builds a new named block from clones of every entity here. The base point is the origin,
        /// not this block's origin.
        /// </summary>
        internal static ObjectId dtCloneBlockTableRecord(this BlockTableRecord _btr, Transaction _tr, string _Name)
        {
            ObjectId retval = ObjectId.Null;

            List<Entity> CloneEntities = new List<Entity>();

            foreach (ObjectId id in _btr)
            {
                Entity ent = (Entity)_tr.GetObject(id, OpenMode.ForRead);
                // Clone gives non-resident copies, which dtAddNamedBlock can then own in the new
                // definition.
                Entity entClone = (Entity)ent.Clone();
                CloneEntities.Add(entClone);
                ent.Close();
            }

            retval = _btr.Database.dtAddNamedBlock(_tr, _Name, CloneEntities, new Point3d());
            return retval;
        }

        /// <summary>
        /// Returns the visibility state names of a dynamic block. Non-dynamic blocks, and blocks
        /// without a visibility parameter, give an empty list.
        /// </summary>
        internal static List<string> dtGetViewStates(this BlockTableRecord _btr, Transaction _tr)
        {
            List<string> ret = new List<string>();
            if (_btr.IsDynamicBlock)
            {
                ObjectId DynBlockExt = _btr.ExtensionDictionary;
                DBObject dbObj = _tr.GetObject(DynBlockExt, OpenMode.ForRead);
                DBDictionary dbDict = (DBDictionary)dbObj;

                List<string> dictionarykeys = dbDict.dtGetKeys();
                bool ViewStateIsAvailable = false;
                foreach (string key in dictionarykeys)
                {
                    // Only the ACAD_ENHANCEDBLOCK entry is examined, matched case-insensitively,
                    // and only when it holds an EvalGraph.
                    if (key.ToUpper() == "ACAD_ENHANCEDBLOCK")
                    {
                        DBObject ehbtest = _tr.GetObject(dbDict.GetAt(key), OpenMode.ForRead);
                        if (ehbtest.GetType() == typeof(EvalGraph))
                        {
                            EvalGraph eg = (EvalGraph)ehbtest;

                            foreach (int egnode in eg.GetAllNodes())
                            {
                                UInt32 vpNode = (UInt32)egnode;
                                var vpNodeInfo = eg.GetNode(vpNode, OpenMode.ForRead, _tr);
                                string t = vpNodeInfo.GetRXClass().Name;

                                // The node is recognised by its runtime class name, compared
                                // case-insensitively.
                                if ("AcDbBlockVisibilityParameter".ToUpper() == vpNodeInfo.GetRXClass().Name.ToUpper())
                                {
                                    Block1PointParameter b1p = (Block1PointParameter)vpNodeInfo;
                                    BlockParameterPropertyDescriptorCollection bppdvalues = (BlockParameterPropertyDescriptorCollection)b1p.PropertyDescription.SyncRoot;
                                    foreach (BlockParameterPropertyDescriptor bppdvalue in b1p.PropertyDescription)
                                    {
                                        // Every value of the parameter's value set is taken as a
                                        // state name, in stored order.
                                        for (int iValueSetIndex = 0; iValueSetIndex < bppdvalue.ValueSetValues.Length; iValueSetIndex++)
                                        {
                                            string ViewStateName = (string)bppdvalue.ValueSetValues.GetValue(iValueSetIndex);
                                            ret.Add(ViewStateName);
                                        }
                                    }
                                    ObjectIdCollection AllBlkRef = _btr.GetBlockReferenceIds(true, true);
                                    foreach (ObjectId anonymBlkId in _btr.GetAnonymousBlockIds())
                                    {
                                        BlockTableRecord anonymBtr = (BlockTableRecord)_tr.GetObject(anonymBlkId, OpenMode.ForRead);
                                        foreach (ObjectId id in anonymBtr.GetBlockReferenceIds(true, true))
                                        {
                                            AllBlkRef.Add(id);
                                        }
                                        anonymBtr.Close();
                                    }
                                    ViewStateIsAvailable = true;
                                }
                                vpNodeInfo.Close();
                                // The search ends after the first visibility parameter, so only
                                // its states are returned even if the graph holds more.
                                if (ViewStateIsAvailable) break;
                            }
                        }
                        ehbtest.Close();
                    }
                    if (ViewStateIsAvailable) break;
                }
                dbObj.Close();
            }
            return ret;
        }


        /// <summary>
        /// GetBlockReferenceIds(true, true) gives direct references only. Dynamic-block references
        /// that became anonymous blocks are added from each anonymous definition when requested.
        /// </summary>
        internal static ObjectIdCollection dtGetBlockreferencies(this BlockTableRecord _btr, Transaction _tr, bool _IncludeDynamicReferencies)
        {
            ObjectIdCollection AllBlkRefWithDynRef = _btr.GetBlockReferenceIds(true, true);
            if (_IncludeDynamicReferencies)
            {
                ObjectIdCollection anonymBlkIds = _btr.GetAnonymousBlockIds();
                foreach (ObjectId anonymBlkId in anonymBlkIds)
                {
                    BlockTableRecord anonymBtr = (BlockTableRecord)_tr.GetObject(anonymBlkId, OpenMode.ForRead);
                    foreach (ObjectId id in anonymBtr.GetBlockReferenceIds(true, true))
                    {
                        AllBlkRefWithDynRef.Add(id);
                    }
                    anonymBtr.Close();
                }
            }
            return AllBlkRefWithDynRef;
        }


        /// <summary>
        /// Collects dynamic references, including those held by anonymous blocks, whose visibility
        /// state equals _ViewState ignoring case.
        /// </summary>
        internal static ObjectIdCollection dtGetBlockReferencesByViewState(this BlockTableRecord _btr, Transaction _tr, string _ViewState)
        {
            ObjectIdCollection retval = new ObjectIdCollection();

            ObjectIdCollection AllBlkRef = _btr.dtGetBlockreferencies(_tr, true);
            foreach (ObjectId id1 in AllBlkRef)
            {
                DBObject dbo = _tr.GetObject(id1, OpenMode.ForRead);
                // Only exact BlockReference instances that are dynamic are checked, so other
                // objects in the list are skipped.
                if (dbo.GetType() == typeof(BlockReference) && ((BlockReference)dbo).IsDynamicBlock)
                {
                    BlockReference blkRef = (BlockReference)dbo;
                    DynamicBlockReferencePropertyCollection dynpropC = blkRef.DynamicBlockReferencePropertyCollection;
                    for (int i = 0; i < dynpropC.Count; i++)
                    {
                        DynamicBlockReferenceProperty dynprop = dynpropC[i];
                        // Only properties with type code 5 are read, and their values are cast to
                        // string for the comparison.
                        if (dynprop.PropertyTypeCode == 5)
                        {
                            string ViewStateName = (string)dynprop.Value;
                            if (_ViewState.ToUpper() == ViewStateName.ToUpper())
                            {
                                retval.Add(id1);
                            }
                        }
                    }
                }
            }
            return retval;
        }

    }

    #endregion
}
