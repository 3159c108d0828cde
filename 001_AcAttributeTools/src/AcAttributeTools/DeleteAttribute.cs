/*
 * Removes attributes from block definitions and from their inserts in the current drawing,
 * optionally leaving each erased attribute behind as a plain text. The public AttributeDelete
 * loops on a nested-entity prompt until the user picks an attribute or entity, or chooses a scope
 * keyword, and passes the keyword or object id to the private overload. That overload opens one
 * transaction and builds a table from block definition ids to their inserts. It then erases
 * matching attribute definitions in each definition, converts and erases matching attribute
 * references in each insert, and commits. ReferenceToLayout relies on that transaction already
 * being open, and CopyObjectProperties fills each replacement text.
 */
using acMain;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using AcAttributeTools.Resources;

namespace AcAttributeTools
{
    class DeleteAttribute : acMain.acMain
    {
        /// <summary>
        /// Deleteatts is never changed here, so the private overload is always asked to erase.
        /// </summary>
        public static void AttributeDelete()
        {
            _myInit();
            bool Deleteatts = true;
            bool stop = false;
            string was = "";
            ObjectId SelctedObject = ObjectId.Null;
            while (!stop)
            {
                PromptNestedEntityOptions pneo = new PromptNestedEntityOptions("\n" + Res.edSelectInsertOrAttributeForDelete);
                pneo.Keywords.Add(Res.edAll);
                pneo.Keywords.Add(Res.edModelSpace);
                pneo.Keywords.Add(Res.edPaperSpace);
                pneo.AppendKeywordsToMessage = true;
                PromptNestedEntityResult pner = ToolMain.mInitialize._ed.GetNestedEntity(pneo);
                // Cancel or any other status that is neither a pick nor a keyword leaves the
                // command before any transaction is opened.
                if (pner.Status != PromptStatus.OK && pner.Status != PromptStatus.Keyword)
                {
                    stop = true;
                    return;
                }
                // A keyword ends the loop with the keyword in was and SelctedObject still null,
                // which sends the overload into its block-table scan.
                if (pner.ObjectId == ObjectId.Null && pner.Status == PromptStatus.Keyword)
                {
                    was = pner.StringResult;
                    stop = true;
                }
                else if (pner.Status == PromptStatus.OK && pner.ObjectId != ObjectId.Null)
                {
                    // GetNestedEntity returns the innermost entity, so picking into an insert can
                    // yield one of its attribute references or an entity of the block definition.
                    ObjectId blockObject = pner.ObjectId;
                    using (Transaction trans = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
                    {
                        using (DBObject obj = trans.GetObject(pner.ObjectId, OpenMode.ForRead))
                        {
                            // For an attribute, Selected passes the attribute's own id, so the
                            // overload restricts deletion to that tag. All passes its owner, the
                            // insert, so every attribute of that block is removed.
                            if (obj.GetType() == typeof(AttributeReference))
                            {
                                
                                // AllowNone with a default keyword lets Enter stand for Selected.
                                PromptKeywordOptions pko = new PromptKeywordOptions("\nAlle Attribute löschen, oder nur das gewählte Attribut: ");
                                pko.AllowNone = true;
                                pko.Keywords.Add(Res.edAll);
                                pko.Keywords.Add(Res.edSelected);
                                pko.Keywords.Default = Res.edSelected;
                                pko.AppendKeywordsToMessage = true;
                                PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                                if((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None))
                                {
                                    // Any answer other than the two keywords leaves stop false, so
                                    // the pick prompt is shown again.
                                    if (pr.StringResult == Res.edSelected)
                                    {
                                        was = "";
                                        SelctedObject = blockObject;
                                        stop = true;
                                    }
                                }
                                if((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None)&& pr.StringResult == Res.edAll)
                                {
                                    was = "";
                                    // The owner of an attribute reference is the insert carrying
                                    // it.
                                    SelctedObject = ((AttributeReference)obj).OwnerId;
                                    stop = true;
                                }

                            }
                            else
                            {
                                // For any other entity the user only confirms. No keeps stop false
                                // so the pick prompt comes back. Yes passes the entity's owner
                                // record, which for an entity picked inside a block is that
                                // block's definition.
                                PromptKeywordOptions pko = new PromptKeywordOptions("\n" + Res.edDeleteAllAttributes);
                                pko.AllowNone = true;
                                pko.Keywords.Add(Res.edYes);
                                pko.Keywords.Add(Res.edNo);
                                pko.Keywords.Default = Res.edNo;
                                pko.AppendKeywordsToMessage = true;
                                PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                                if ((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None))
                                {
                                    if (pr.StringResult == Res.edNo)
                                    {
                                        stop = false;
                                    }
                                }
                                if((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None))
                                {
                                    if (pr.StringResult == Res.edYes)
                                    {
                                        was = "";
                                        SelctedObject = ((Entity)obj).OwnerId;
                                        stop = true;
                                    }
                                }

                            }
                        }

                    }


                }

                // Reached with stop still false after a declined confirmation or an unanswered
                // keyword prompt; the hint is shown and the loop prompts again.
                if (!stop)
                {
                    ToolMain.mInitialize._ed.WriteMessage("\n" + Res.edNoSelectInsertOrAttributes);
                }

            }
            AttributeDelete(was, SelctedObject, Deleteatts);
           
        }

        /// <summary>
        /// All reads and writes share this one transaction. Nothing is saved unless the commit at
        /// the end is reached, so leaving early through the text prompt discards every erasure made
        /// before.
        /// </summary>
        private static void AttributeDelete(string _Was, ObjectId _SelctedObject, bool _DeleteAttributes)
        {
            using (Transaction trans = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                // An empty tagname means every tag. It is set only when a single attribute was
                // picked, and every comparison upper-cases both sides, so tags match regardless of
                // case.
                string tagname = "";
                // Keys are block definition ids and values are the ObjectIdCollection of direct
                // inserts of that definition. Hashtable.Add throws on a repeated key, but each
                // path below adds any one definition at most once.
                System.Collections.Hashtable keepData = new System.Collections.Hashtable();
                // A picked object without a keyword takes this branch. A keyword takes the else
                // branch, which scans the whole block table.
                if (_Was == "" && _SelctedObject != ObjectId.Null)
                {
                    //Auswahl eines Objects aus der ModelSpace
                    using (DBObject obj = trans.GetObject(_SelctedObject, OpenMode.ForRead))
                    {
                        //wenn als gewähltes Objekt ein Insert, dann sal die  ObjectId gesichert werden
                        if (obj.GetType() == typeof(BlockReference))
                        {
                            BlockReference blkDef = (BlockReference)obj;
                            using (BlockTableRecord blkrec = (BlockTableRecord)trans.GetObject(blkDef.BlockTableRecord, OpenMode.ForWrite))
                            {
                                // A definition qualifies only if it has attribute definitions and
                                // is not model space, a paper space layout, an attached xref or an
                                // overlay. The same test guards every branch that fills keepData.
                                if (blkrec.HasAttributeDefinitions && !blkrec.IsLayout && !blkrec.IsFromExternalReference && !blkrec.IsFromOverlayReference)
                                {
                                    //selektierte Objekttyp "BlockReference, es wird die ObektId des BlockTableRecords zwischengespichert 
                                    //und alle Inserts todass Tabellenrecords gespeichert
                                    keepData.Add(blkDef.BlockTableRecord, blkrec.GetBlockReferenceIds(true, true));
                                }
                            }
                        }
                        //wenn als gewähltes Objekt ein Blocktableecord, dann die ObjectId  gesichert werden
                        if (obj.GetType() == typeof(BlockTableRecord))
                        {
                            // Reached through Yes on an ordinary entity, whose owner record was
                            // passed in. If that record is a layout such as model space, the
                            // filter adds nothing and only the commit below runs.
                            BlockTableRecord blkrec = (BlockTableRecord)obj;
                            blkrec.UpgradeOpen();
                            if (blkrec.HasAttributeDefinitions && !blkrec.IsLayout && !blkrec.IsFromExternalReference && !blkrec.IsFromOverlayReference)
                            {
                                // The picked id itself is the definition id here, so it serves as
                                // the key.
                                keepData.Add(_SelctedObject, blkrec.GetBlockReferenceIds(true, true));
                            }
                        }
                        else if (obj.GetType() == typeof(AttributeReference))
                        {
                            //wenn als gewähltes Objekt ein Attribut, dann "tagname" synchronisieren.
                            tagname = ((AttributeReference)obj).Tag.ToUpper();
                            // The attribute's owner is its insert. Its definition is collected so
                            // that the tag filter runs over all inserts of that block, not only
                            // the picked one.
                            using (BlockReference blkDef = (BlockReference)trans.GetObject(obj.OwnerId, OpenMode.ForRead))
                            {
                                using (BlockTableRecord blkRec = (BlockTableRecord)trans.GetObject(blkDef.BlockTableRecord, OpenMode.ForWrite))
                                {
                                    if (blkRec.HasAttributeDefinitions && !blkRec.IsLayout && !blkRec.IsFromExternalReference && !blkRec.IsFromOverlayReference)
                                    {
                                        keepData.Add(blkDef.BlockTableRecord, blkRec.GetBlockReferenceIds(true, true));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Blocktablerecords auflisten Layoutbezogen
                    using (BlockTable blkTbl = (BlockTable)trans.GetObject(ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead))
                    {
                        // Each record is opened for write and disposed in the finally, whatever
                        // the filter decides.
                        foreach (ObjectId btrOId in blkTbl)
                        {
                            BlockTableRecord btr = (BlockTableRecord)trans.GetObject(btrOId, OpenMode.ForWrite);
                            try
                            {
                                if (btr.HasAttributeDefinitions && !btr.IsLayout && !btr.IsFromExternalReference && !btr.IsFromOverlayReference)
                                {
                                    // The first argument false also gathers nested references, and
                                    // this collection serves only the layout test. The stored
                                    // collection keeps direct inserts only.
                                    ObjectIdCollection refIds = btr.GetBlockReferenceIds(false, true);
                                    if (_Was == Res.edAll)
                                    {
                                        keepData.Add(btrOId, btr.GetBlockReferenceIds(true, true));
                                    }
                                    else if (_Was == Res.edPaperSpace)
                                    {
                                        // Paper space keyword: the definition is taken only when
                                        // none of its references sits in model space.
                                        if (!ReferenceToLayout(refIds, false))
                                        {
                                            keepData.Add(btrOId, btr.GetBlockReferenceIds(true, true));
                                        }
                                    }
                                    else if (_Was == Res.edModelSpace)
                                    {
                                        // Model space keyword: the definition is taken only when
                                        // no reference sits on a paper space layout. A block
                                        // inserted once in each space fails both tests and is left
                                        // alone, while a block with no references passes both.
                                        if (!ReferenceToLayout(refIds, true))
                                        {
                                            keepData.Add(btrOId, btr.GetBlockReferenceIds(true, true));
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if(btr != null)btr.Dispose();
                            }
                        }
                    }
                }

                //hier wird gelöscht
                bool skip = false;
                {
                    // Text starts true, so copies are made unless the user answers No.
                    bool Text = true;
                    // skip true means the keep-as-text question is no longer asked. Since the
                    // caller always passes true, skip starts false and the question comes at the
                    // first matching attribute reference.
                    if (!_DeleteAttributes)
                    {
                        skip = true;
                    }
                    {
                        // For each definition, the template attribute definitions are erased
                        // first, then the matching attribute references on every stored insert.
                        foreach (ObjectId btrOId in keepData.Keys)
                        {
                            BlockTableRecord btr = (BlockTableRecord)trans.GetObject(btrOId, OpenMode.ForWrite);
                            try
                            {
                                foreach (ObjectId enttOId in btr)
                                {
                                    // Erased ids can still be enumerated from a record, so they
                                    // are skipped before opening.
                                    if (!enttOId.IsErased)
                                    {
                                        using (DBObject entt = trans.GetObject(enttOId, OpenMode.ForRead))
                                        {
                                            if (entt.GetType() == typeof(AttributeDefinition))
                                            {
                                                // The entity is opened for read and upgraded to
                                                // write only once it is known to be an attribute
                                                // definition.
                                                entt.UpgradeOpen();
                                                // Example: a picked attribute tagged "Nr" gives
                                                // tagname "NR", so a definition tagged "nr" also
                                                // matches, while "Name" does not.
                                                if (tagname == "" || (tagname != "" && tagname == ((AttributeDefinition)entt).Tag.ToUpper()))
                                                {
                                                    if (_DeleteAttributes)
                                                    {
                                                        entt.Erase(true);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (btr != null) btr.Dispose();
                            }

                            //die Inserts selbst werden nicht gelöscht, nur deren Attribute
                            foreach (ObjectId brId in (ObjectIdCollection)keepData[btrOId])
                            {
                                using (BlockReference br = (BlockReference)trans.GetObject(brId, OpenMode.ForWrite))
                                {
                                    // The insert's owner is the space or block it sits in, which
                                    // is where a replacement text is appended.
                                    ObjectId Blockrecords = br.OwnerId;
                                    AttributeCollection atts = br.AttributeCollection;
                                    foreach (ObjectId AttId in atts)
                                    {
                                        if (!AttId.IsErased)
                                        {
                                            using (AttributeReference attb = (AttributeReference)trans.GetObject(AttId, OpenMode.ForWrite))
                                            {
                                                if (tagname == "" || (tagname != "" && tagname == attb.Tag.ToUpper()))
                                                {
                                                    if (!skip)
                                                    {
                                                        // Asked at most once per command, and only if some
                                                        // attribute reference matches. Either answer sets
                                                        // skip, and the value in Text then applies to every
                                                        // later attribute in every definition.
                                                        PromptKeywordOptions pko = new PromptKeywordOptions("\n" + Res.edPreserveAttsToText);
                                                        pko.AllowNone = true;
                                                        pko.Keywords.Add(Res.edYes);
                                                        pko.Keywords.Add(Res.edNo);
                                                        pko.Keywords.Default = Res.edNo;
                                                        pko.AppendKeywordsToMessage = true;
                                                        PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                                                        // On cancel or any other failure the method returns
                                                        // out of the using block before Commit, so the
                                                        // transaction aborts and all erasures made so far
                                                        // are undone.
                                                        if (pr.Status != PromptStatus.OK && pr.Status != PromptStatus.Keyword && pr.Status != PromptStatus.None) return;
                                                        if ((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None))
                                                        {
                                                            if (pr.StringResult == Res.edNo)
                                                            {
                                                                skip = true; Text = false;
                                                            }
                                                        }
                                                        if ((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None))
                                                        {
                                                            if (pr.StringResult == Res.edYes)
                                                            {
                                                                skip = true; Text = true;
                                                            }
                                                        }

                                                    }
                                                    if (Text)
                                                    {
                                                        // A text is only created while the insert's owner
                                                        // record is not erased.
                                                        if (!Blockrecords.IsErased)
                                                        {
                                                            DBText attAsTxt = new DBText();

                                                            try
                                                            {
                                                                // Copies every readable property of the attribute
                                                                // onto a same-named writable property of the new
                                                                // DBText, such as position, height, layer and text
                                                                // string.
                                                                Entity fromEnt = attb;
                                                                Entity toEnt = attAsTxt;
                                                                CopyObjectProperties(ref fromEnt, ref toEnt);
                                                                try
                                                                {
                                                                    // AttributeReference derives from DBText, so this
                                                                    // cast reads the attribute's alignment point. A
                                                                    // failure here is ignored and the values copied
                                                                    // above stand.
                                                                    attAsTxt.AlignmentPoint = ((DBText)attb).AlignmentPoint;
                                                                }
                                                                catch { }
                                                                try
                                                                {
                                                                    // Appending to the insert's owner puts the text in
                                                                    // the same space as the insert. A failure here is
                                                                    // swallowed, and the attribute is still erased
                                                                    // below.
                                                                    using (BlockTableRecord btr1 = (BlockTableRecord)trans.GetObject(Blockrecords, OpenMode.ForWrite))
                                                                    {
                                                                        btr1.AppendEntity(attAsTxt);
                                                                        trans.AddNewlyCreatedDBObject(attAsTxt, true);
                                                                    }
                                                                }
                                                                catch { }


                                                            }
                                                            finally
                                                            {
                                                                if(attAsTxt != null) attAsTxt.Dispose();
                                                            }
                                                        }
                                                    }
                                                    // Erasing after the copy lets the text read the
                                                    // attribute's values first.
                                                    if (_DeleteAttributes)
                                                    {
                                                        attb.Erase(true);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Reached only if the keep-as-text prompt was not cancelled.
                        trans.Commit();
                    }

                    

                }
            }

        }
        /// <summary>
        /// Gibt true zurück wenn über die verbundenen BlockReferences auf ein Paperspace (Layout) referenziert wird.
        /// </summary>
        /// <param name="_brefs">ObjectIdCollection der BlockReferences auf diesen BlockTableRecord</param>
        /// <returns></returns>
        private static bool ReferenceToLayout( ObjectIdCollection _brefs, bool _ModelSpaceOnly)
        {
            // Returns true as soon as one reference belongs to the space opposite the requested
            // one. With _ModelSpaceOnly true that means a layout other than model space; with
            // false it means model space itself. References owned by ordinary block definitions
            // count for neither.
            bool bIsOnLayout = false;

            // Uses the caller's top transaction instead of opening one, so it must be called while
            // AttributeDelete's transaction is open.
            Transaction tr = ToolMain.mInitialize._db.TransactionManager.TopTransaction;
            {
                foreach (ObjectId oid in _brefs)
                {
                    if (!oid.IsErased)
                    {
                        using (BlockReference br = (BlockReference)tr.GetObject(oid, OpenMode.ForRead))
                        {
                            if (!br.OwnerId.IsErased)
                            {
                                using (DBObject aceDBObj = tr.GetObject(br.OwnerId, OpenMode.ForRead))
                                {
                                    // Should be a BlockTableRecord.
                                    System.Type type = aceDBObj.GetType();
                                    BlockTableRecord btr = (BlockTableRecord)aceDBObj;

                                    // && binds tighter than ||, so the two halves are separate
                                    // cases. Example: with _ModelSpaceOnly true, an owner layout
                                    // named Layout1 gives true, while an owner named *Model_Space
                                    // gives false.
                                    if (_ModelSpaceOnly && (btr.IsLayout && btr.Name.ToUpper() != BlockTableRecord.ModelSpace.ToUpper())
                                    || (!_ModelSpaceOnly && btr.IsLayout && btr.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper()))
                                    { bIsOnLayout = true;}
                                }
                            }
                        }
                    }
                    // The scan stops at the first match; erased references and erased owners are
                    // skipped.
                    if (bIsOnLayout) break;

                }
            }
            return bIsOnLayout;
        }

        private static void CopyObjectProperties(ref Entity _entSource, ref Entity _entTarget)
        {
            // Matches properties by name, ignoring case, through reflection on the runtime types
            // of both entities. For each target property the first readable source property of
            // that name is used. A setter that throws is ignored, so the remaining properties are
            // still copied.
            System.Reflection.PropertyInfo[] _targetProperties =  _entTarget.GetType().GetProperties();
            System.Reflection.PropertyInfo[] _sourceProperties = _entSource.GetType().GetProperties();
            foreach(System.Reflection.PropertyInfo _target in _targetProperties)
            {
                foreach(System.Reflection.PropertyInfo _source in _sourceProperties)
                {
                    if (_source.CanRead && _source.Name.ToUpper() == _target.Name.ToUpper())
                    {
                        // A target without a setter ends the search for that name, so read-only
                        // properties such as ObjectId are left untouched.
                        if(!_target.CanWrite) break;
                        try
                        {
                            _target.SetValue(_entTarget, _source.GetValue(_entSource, null), null);
                        }
                        catch
                        {

                        }
                        break;
                    }
                }
            }
        }
    }
}
