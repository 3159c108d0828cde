/*
 * Extension methods for AutoCAD block definitions (BlockTableRecord) and the editor. They insert
 * block references, copy and add attribute definitions, change draw order, clone blocks and read
 * the visibility states of dynamic blocks. Every insert path funnels through dtAppendEntity, which
 * appends an entity and registers it with a transaction, and most inserts then call
 * dtAddBlockAttributes on the new reference. Methods that take a Transaction expect the caller to
 * own it and commit it. The overloads without one start and commit their own transaction on the
 * owner's database. dtGetBlockReferencesByViewState builds on dtGetBlockreferencies, so references
 * to a dynamic block's anonymous variants are found too.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;

using System.Collections;
using Autodesk.AutoCAD.GraphicsInterface;
using AcMain;
using Autodesk.AutoCAD.Internal.DatabaseServices;

namespace AcObjectExtensions
{	
	internal static class _BlockTableRecord
	{		
        /// <summary>
        /// Fügt ein Objekt in den Block ein
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_ent"></param>
        /// <returns>ObjectId</returns>
        internal static ObjectId dtAppendEntity(this BlockTableRecord _Owner, Transaction _tr, Entity _ent)
        {
            // Only an entity without an id (not yet in a database) is appended and registered, so
            // calling this twice with the same entity does not append it twice; an entity already
            // stored just returns its existing id.
            if (_ent.ObjectId == ObjectId.Null)
            {
                _Owner.AppendEntity(_ent);
                _tr.AddNewlyCreatedDBObject(_ent, true);
            }
            return _ent.ObjectId;
        }

        internal static List<ObjectId> dtAppendEntity(this BlockTableRecord _OwnerBtr,
            Transaction _tr,
            List<Entity> _ents)
        {
            // Ids come back in the same order as the input list, one per entity, including
            // existing ids for entities that were already in the database.
            List<ObjectId> ents = new List<ObjectId>();

            foreach (Entity ent in _ents)
                ents.Add(dtAppendEntity(_OwnerBtr, _tr, ent));

            return ents;
        }
		
		/// <summary>
        /// Fügt einen neuen Block ein
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_tr"></param>
        /// <param name="_BlockTableRecordId"></param>
        /// <returns></returns>
        internal static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId)
        {
            // Passing null for the attribute values makes the full overload skip setting any
            // attribute values.
            return dtInsert(_ed, _tr, _BlockTableRecordId, null);
        }
		
        internal static ObjectId dtInsert(this Editor _ed, Transaction _tr, ObjectId _BlockTableRecordId, Dictionary<string, string> _NewAttValues)
        {
            ObjectId id = ObjectId.Null;

            // The reference goes into the current space of the block's database rather than into a
            // given owner, and that record is closed in the finally block whatever the outcome.
            BlockTableRecord btr = _BlockTableRecordId.Database.dtGetCurrentSpace(_tr);
            try
            {
                // Einfügepunkt ohne Drehwinkel ermitteln
                Point3d ipt = new Point3d(0, 0, 0);
                // The reference starts at the origin with no rotation; the first jig supplies the
                // insertion point interactively.
                BlockReference br = new BlockReference(ipt, _BlockTableRecordId);
                BlockRefJig jig = new BlockRefJig(br);

                PromptResult res = _ed.Drag(jig);
                // A Cancel status on the first drag starts exactly one more drag, so the user gets
                // a second chance before the method gives up.
                if (res.Status == PromptStatus.Cancel)
                    res = _ed.Drag(jig);

                // Any status other than OK, at either jig, leaves id as ObjectId.Null, which is
                // then returned.
                if (res.Status == PromptStatus.OK) // Exit with Return
                {
                    // Einfügepunkt mit Drehwinkel ermitteln
                    BlockJigRotate JigRot = new BlockJigRotate(br, "\nDrehwinkel: ");
                    res = _ed.Drag(JigRot);
                    if (res.Status == PromptStatus.OK)
                    {
                        // The entity returned by the rotation jig is appended before rotation,
                        // scale and attributes are set on br, so those values are applied to a
                        // reference that is already in the database.
                        btr.dtAppendEntity(_tr, JigRot.GetEntity());

                        using (BlockReference newbr = br)
                        {
                            // The rotation entered in the second jig replaces the reference's
                            // rotation, and the scale is forced to 1,1,1.
                            br.Rotation = JigRot.mActualRotation;

                            Scale3d scale = new Scale3d(1, 1, 1);
                            br.ScaleFactors = scale;

                            br.dtAddBlockAttributes(_tr);

                            // Attribute values are only written when a non-empty dictionary was
                            // given; otherwise the attributes keep whatever dtAddBlockAttributes
                            // gave them.
                            if (_NewAttValues != null && _NewAttValues.Count > 0)
                                br.AttributeCollection.dtSetAttributes(_tr, _NewAttValues);

                            id = br.Id;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (btr != null)
                    btr.Close();
            }
            return id;
        }

        internal static BlockReference dtInsert(this BlockTableRecord _btr, Transaction _tr, Point3d _ipt)
        {
            
            BlockReference br = new BlockReference(_ipt, _btr.ObjectId);            
            // Unlike the other overloads, this one always targets model space, and it returns the
            // BlockReference object itself rather than its id.
            BlockTableRecord btrModelSpace = _btr.Database.dtGetModelSpace (_tr );
            btrModelSpace.dtAppendEntity(_tr, br);
            btrModelSpace.Close();
            // Attribute references are added only after the reference is appended, within the
            // caller's transaction.
            br.dtAddBlockAttributes(_tr);
            return br;
        }

        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, BlockTableRecord _Owner)
		{
            // An empty layer name makes the full overload use the database's current layer.
            return dtInsert(_btr, _ipt, "", _Owner);            
		}
		
        internal static ObjectId dtInsert(this BlockTableRecord _btr, Point3d _ipt, string _LayerName, BlockTableRecord _Owner)
        {
            ObjectId id = ObjectId.Null;
            BlockReference br = new BlockReference(_ipt, _btr.ObjectId);
           
            Database db = _Owner.Database;

            // A new transaction is started on the owner's database and committed here, so the
            // caller does not need one.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId layerId = ObjectId.Null;
                
                // Layer resolution: an empty name means the current layer (Clayer). Otherwise an
                // existing layer is looked up, and a missing one is created, e.g. a name not yet
                // in the layer table is added by dtAddLayer. If creation still yields
                // ObjectId.Null, an error is printed and the current layer is used instead.
                if (_LayerName == "")
                    layerId  = db.Clayer;
                else
                {
                    layerId = db.dtGetLayerTableRecordId(tr, _LayerName);
                    if (layerId == ObjectId.Null)
                    {

                        layerId = db.dtAddLayer(tr, _LayerName);
                        if (layerId == ObjectId.Null)
                        {
                            ErrorHandler.PrintError(new System.Exception("Layer konnte nicht erzeugt werden"));
                             layerId = db.Clayer;
                        }
                    }                    
                }
                br.LayerId = layerId;
                
                // The id comes from appending to the owner, and attributes are added afterwards so
                // that they belong to a reference that is already stored.
                id = _Owner.dtAppendEntity(tr, br );
                br.dtAddBlockAttributes(tr);
                
                tr.Commit();
            }

            return id;


        }
        /// <summary>
        /// dtAppenEntity rsp. Database.dtAddBlock
        /// </summary>
        /// <param name="_btr"></param>
        /// <param name="_ipt"></param>
        /// <param name="_LayerName"></param>
        /// <param name="_Owner"></param>
        /// <returns></returns>
        internal static ObjectId dtInsert ( this BlockTableRecord _btr, Point3d _ipt, string _LayerName, double _ScaleFActor,
            BlockTableRecord _Owner )
        {
            ObjectId id = ObjectId.Null;
            BlockReference br = new BlockReference(_ipt, _btr.ObjectId);

            Database db =  _Owner. Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId layerId = ObjectId.Null;

                if (_LayerName == "")
                    layerId = db.Clayer;
                else
                {
                    layerId = db.dtGetLayerTableRecordId(tr, _LayerName);
                    if (layerId == ObjectId.Null)
                    {

                        layerId = db.dtAddLayer(tr, _LayerName);
                        if (layerId == ObjectId.Null)
                        {
                            ErrorHandler.PrintError(new System.Exception("Layer konnte nicht erzeugt werden"));
                            layerId = db.Clayer;
                        }
                    }
                }
                br.LayerId = layerId;
                // The single-value Scale3d constructor applies the same factor to X, Y and Z, e.g.
                // 2.0 gives 2,2,2.
                br.ScaleFactors = new Scale3d(_ScaleFActor);

                id = _Owner.dtAppendEntity(tr, br);
                br.dtAddBlockAttributes(tr);

                tr.Commit();
            }

            return id;
        }


        /// <summary>
        /// The rotation is an angle in radians, as AutoCAD uses. This overload and the next one do
        /// not call dtAddBlockAttributes, so the new reference gets no attribute references.
        /// </summary>
        internal static ObjectId dtInsert ( this BlockTableRecord _btr, Point3d _ipt, double _rotation,
            BlockTableRecord _Owner )
        {
            ObjectId id = ObjectId.Null;
            BlockReference br = new BlockReference(_ipt, _btr.ObjectId);
            br.Rotation  = _rotation;                    

            Database db = _Owner.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                id = _Owner.dtAppendEntity(tr, br);
                tr.Commit();
            }

            return id;
        }

        internal static ObjectId dtInsert ( this BlockTableRecord _btr, Point3d _ipt, double _rotation, double _ScaleFActor,
            BlockTableRecord _Owner )
        {
            ObjectId id = ObjectId.Null;
            BlockReference br = new BlockReference(_ipt, _btr.ObjectId);
            // The factor is applied to all three axes alike, so the reference is scaled uniformly.
            Scale3d scale = new Scale3d(_ScaleFActor, _ScaleFActor, _ScaleFActor);          

            br.Rotation = _rotation;
            br.ScaleFactors  = scale;                    
            

            Database db = _Owner.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                id = _Owner.dtAppendEntity(tr, br);
                tr.Commit();
            }

            return id;
        }		

        /// <summary>
        /// Opens the source block by id and delegates to the BlockTableRecord overload, then closes
        /// it.
        /// </summary>
        internal static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, ObjectId _copyByBtrId)
        {
            BlockTableRecord copyByBtr = (BlockTableRecord)_tr.GetObject(_copyByBtrId, OpenMode.ForRead);
            _btr.dtCopyAttributeDefinitionsBy(_tr, copyByBtr);            
            copyByBtr.Close();
        }
        
        internal static void dtCopyAttributeDefinitionsBy(this BlockTableRecord _btr, Transaction _tr, BlockTableRecord _copyByBtr)
        {
            // Tags already defined in the target are collected in upper case, so the later
            // comparison ignores case: "Name" in the target blocks a source tag "NAME".
            List<string> tags = new List<string>();

            foreach (ObjectId objId in _btr)
            {
                Entity ent1 = (Entity)_tr.GetObject(objId, OpenMode.ForRead);
                
                // The exact-type check only matches objects whose runtime type is
                // AttributeDefinition itself.
                if (ent1.GetType() == typeof(AttributeDefinition))
                    tags.Add(((AttributeDefinition)ent1).Tag.ToUpper());

                ent1.Close();
            }

            foreach (ObjectId objId in _copyByBtr)
            {
                Entity ent2 = (Entity)_tr.GetObject(objId, OpenMode.ForRead);

                // Each source attribute definition whose tag is not already in the target is
                // cloned and appended to the target. The tag list is built from the target before
                // copying starts.
                if (ent2.GetType() == typeof(AttributeDefinition) && !tags.Contains(((AttributeDefinition)ent2).Tag.ToUpper()))
                {
                    AttributeDefinition attdef = (AttributeDefinition)ent2.Clone();
                    _btr.dtAppendEntity(_tr, attdef);
                    attdef.Close();
                }

                ent2.Close();
            }
        }

        /// <summary>
        /// Returns each attribute definition's id mapped to its tag in its original case; a block
        /// without definitions yields an empty dictionary.
        /// </summary>
        internal static Dictionary<ObjectId, string> dtGetAttributeDefinitions(this BlockTableRecord _btr, Transaction _tr)
        {
            Dictionary<ObjectId, string> aAttDefIdTag = new Dictionary<ObjectId, string>();

            foreach (ObjectId oid in _btr)
            {
                Entity attDef = (Entity)_tr.GetObject(oid, OpenMode.ForRead);

                if (attDef.GetType() == typeof(AttributeDefinition))
                    aAttDefIdTag.Add(oid, ((AttributeDefinition)attDef).Tag);

                attDef.Close();
            }
            return aAttDefIdTag;
        }

        internal static void dtAddAttributes(this BlockTableRecord _btr, Transaction _tr, 
            List<AttributeDefinition> _AttdefObjects )
        {
            // Keys are tags in upper case, so two supplied definitions whose tags differ only in
            // case make Hashtable.Add throw.
            Hashtable tags = new Hashtable();
            foreach (AttributeDefinition attdef in _AttdefObjects )
            {
                tags.Add(attdef.Tag.ToUpper(), attdef );
            }

            // InsertedTags begins as a copy of all supplied tags; tags the block already defines
            // are then removed, and whatever remains must be added.
            Hashtable InsertedTags = new Hashtable();
            foreach (string tag in tags.Keys)
                InsertedTags.Add(tag, tags[tag]);

            // Proxy, erased, external-reference, overlay and layout records are left unchanged.
            if (!_btr.IsAProxy && !_btr.IsErased && !_btr.IsFromExternalReference && !_btr.IsFromOverlayReference && !_btr.IsLayout)
            {
                foreach (ObjectId id in _btr)
                {
                    Entity ent = (Entity)_tr.GetObject(id, OpenMode.ForRead);
                    string tag = "";

                    if (ent.GetType() == typeof(AttributeDefinition))
                    {
                        tag = ((AttributeDefinition)ent).Tag;
                        
                    }
                    ent.Close ();

                    // Entities that are not attribute definitions keep an empty tag, which only
                    // matches if an empty tag was supplied.
                    if (tags.Contains(tag.ToUpper()))
                        InsertedTags.Remove(tag.ToUpper());
                }

                if (InsertedTags.Count > 0)
                {
                    foreach (string key in InsertedTags.Keys)
                    {
                        // Each missing definition is cloned from the supplied object, so the
                        // caller's instance is never appended itself.
                        AttributeDefinition newAtt = (AttributeDefinition)((Entity)InsertedTags[key]).Clone();
                        _btr.AppendEntity(newAtt);
                        _tr.AddNewlyCreatedDBObject(newAtt, true);

                        // For every existing reference returned for this record, a matching
                        // attribute reference is created from the new definition. Its position is
                        // transformed by the reference's BlockTransform so that it lands where the
                        // definition sits inside the inserted block.
                        ObjectIdCollection idsBr = _btr.GetBlockReferenceIds(true, true);

                        foreach (ObjectId idbr in idsBr)
                        {
                            try
                            {
                                BlockReference br = (BlockReference)_tr.GetObject(idbr, OpenMode.ForWrite);

                                AttributeReference attref = new AttributeReference();
                                attref.SetAttributeFromBlock(newAtt, br.BlockTransform);
                                attref.Position = newAtt.Position.TransformBy(br.BlockTransform);

                                br.AttributeCollection.AppendAttribute(attref);
                                _tr.AddNewlyCreatedDBObject(attref, true);

                                br.Close();
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the given entities to the top of this block's own draw order table; the ids must
        /// belong to this block.
        /// </summary>
        internal static void dtDraworder_ToTop(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            DrawOrderTable tbl = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            tbl.MoveToTop(_doOids);
            tbl.Close();
        }
        
        /// <summary>
        /// Counterpart of dtDraworder_ToTop, moving the given entities to the bottom of the same
        /// table.
        /// </summary>
        internal static void dtDraworder_ToBottom(this BlockTableRecord _btr, Transaction _tr, ObjectIdCollection _doOids)
        {
            DrawOrderTable tbl = (DrawOrderTable)_tr.GetObject(_btr.DrawOrderTableId, OpenMode.ForWrite);
            tbl.MoveToBottom(_doOids);
            tbl.Close();
        }

        // Clone Block
        internal static ObjectId dtCloneBlockTableRecord(this BlockTableRecord _btr, Transaction _tr, string _Name)
		{
            ObjectId Id = ObjectId.Null;
            // Every entity in the source block is cloned in memory. The clones are handed to
            // dtAddNamedBlock, which creates the new definition named _Name with its base point at
            // the origin.
            List<Entity> ents = new List<Entity>();
			foreach (ObjectId oid in _btr)
			{
				Entity ent = (Entity) _tr.GetObject(oid, OpenMode.ForRead);
				Entity ent2 =  (Entity) ent.Clone();
				ents.Add (ent2);
				ent.Close();
			}

            Id = _btr.Database.dtAddNamedBlock(_tr, _Name, ents, Point3d.Origin);
            return Id;
			
		}
        /// <summary>
        /// Liefert die Sichtbarkeitszustände eines dynamischen Blocks
        /// </summary>
        /// <param name="_btr"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static List<string> dtGetViewStates(this BlockTableRecord _btr, Transaction _tr)
        {
            List<string> sViewStates = new List<string>();

            Boolean bhasVisibilityStateValues = false;

            // Non-dynamic blocks return an empty list. For dynamic blocks the extension dictionary
            // entry ACAD_ENHANCEDBLOCK (matched case-insensitively) holds the EvalGraph whose
            // nodes are searched.
            if (_btr.IsDynamicBlock)
            {
                ObjectId id = _btr.ExtensionDictionary;
                DBObject dbo = _tr.GetObject(id, OpenMode.ForRead);
                DBDictionary dbd = (DBDictionary)dbo;
                
                List<string> keys = dbd.dtGetKeys();
                
                foreach (string key in keys)
                {
                    
                    if (key.ToUpper() == "ACAD_ENHANCEDBLOCK")
                    {

                        DBObject dbo1 = _tr.GetObject(dbd.GetAt(key), OpenMode.ForRead);

                        if ( dbo1.GetType() == typeof (EvalGraph))
                        {
                            // https://www.theswamp.org/index.php?topic=36424.0

                            EvalGraph eg = (EvalGraph) dbo1 ;

                            foreach(int idx in eg.GetAllNodes() )
                            {
                                uint id1 = (uint) idx;
                                DBObject dbo2 = eg.GetNode(id1, OpenMode.ForRead, _tr);

                                string typeName = dbo2.GetRXClass().Name;

                                // The visibility parameter is recognised by its RX class name,
                                // compared case-insensitively. The value-set values of its
                                // property descriptors are the state names, which are added in
                                // order.
                                if ("AcDbBlockVisibilityParameter".ToUpper() == dbo2.GetRXClass().Name.ToUpper())
                                {
                                    Block1PointParameter bpar = (Block1PointParameter)dbo2;
                                    BlockParameterPropertyDescriptorCollection bppdc = (BlockParameterPropertyDescriptorCollection)bpar.PropertyDescription.SyncRoot;

                                    foreach ( BlockParameterPropertyDescriptor bppd in bpar.PropertyDescription )
                                    {
                                        for (int i = 0; i < bppd.ValueSetValues.Length; i++)
                                        {
                                            string vsvs = (string) bppd.ValueSetValues.GetValue(i);
                                            sViewStates.Add(vsvs );
                                        }
                                    }

                                    ObjectIdCollection brIds = _btr.GetBlockReferenceIds(true, true);
                                    foreach (ObjectId id3 in _btr.GetAnonymousBlockIds())
                                    {
                                        BlockTableRecord anonymousbBtr = (BlockTableRecord)_tr.GetObject(id3, OpenMode.ForRead);
                                        foreach (ObjectId id2 in anonymousbBtr.GetBlockReferenceIds(true, true))
                                        {
                                            brIds.Add(id2);
                                        }
                                        anonymousbBtr.Close();
                                    }

                                    // Once a visibility parameter has been read, this flag stops
                                    // both the node loop and the dictionary-key loop, so at most
                                    // one parameter's states are returned.
                                    bhasVisibilityStateValues = true;

                                    
                                }
                                dbo2.Close();
                                if (bhasVisibilityStateValues )break;
                            }
                        }
                        dbo1.Close(); 
                    }
                    if (bhasVisibilityStateValues ) break;
                }                
                
                dbo.Close();

            }
            
            return sViewStates;

		}

        
        internal static ObjectIdCollection dtGetBlockreferencies(this BlockTableRecord _btr, Transaction _tr, Boolean _IncludeDynamicReferencies) 
        {
            // Direct references to this definition are collected first.
            ObjectIdCollection br_Ids = _btr.GetBlockReferenceIds(true, true);

            // With the flag set, references to the anonymous block records derived from this
            // definition are appended as well; this is where references to dynamic-block variants
            // live.
            if (_IncludeDynamicReferencies) // Get also dynamik References
            {
                foreach (ObjectId id3 in _btr.GetAnonymousBlockIds())
                {
                    BlockTableRecord anonymousbBtr = (BlockTableRecord)_tr.GetObject(id3, OpenMode.ForRead);
                    foreach (ObjectId id2 in anonymousbBtr.GetBlockReferenceIds(true, true))
                    {
                        br_Ids.Add ( id2 );
                    }
                    anonymousbBtr.Close();
                }
            }
            return br_Ids;
        }

        internal static ObjectIdCollection dtGetBlockReferencesByViewState(this BlockTableRecord _btr, Transaction _tr, string _ViewState)
        {
            ObjectIdCollection foundIds = new ObjectIdCollection();
            // The search covers the references found through both direct and anonymous block
            // records.
            ObjectIdCollection br_Ids = _btr.dtGetBlockreferencies(_tr, true);

            foreach (ObjectId id in br_Ids)
            {
                DBObject dbo = _tr.GetObject(id, OpenMode.ForRead);
                // Only objects whose exact runtime type is BlockReference and that are dynamic are
                // checked.
                if (dbo.GetType() == typeof(BlockReference))
                {
                    if (((BlockReference)dbo).IsDynamicBlock)
                    {
                        BlockReference br = (BlockReference)dbo;
                        DynamicBlockReferencePropertyCollection props = br.DynamicBlockReferencePropertyCollection;

                        for (int i = 0; i < props.Count; i++)
                        {
                            DynamicBlockReferenceProperty dyn = props[i];
                            // Only properties with type code 5 are read; the value is taken as a
                            // string and compared case-insensitively, so "open" matches "OPEN". A
                            // reference is added once for each matching property it has.
                            if (dyn.PropertyTypeCode == 5)
                            {
                                string currentViewState = (string)dyn.Value;
                                if (_ViewState.ToUpper() == currentViewState.ToUpper())
                                    foundIds.Add(id);
                            }
                        }
                    }
                }
            }

            return foundIds;



        }
    }
}
