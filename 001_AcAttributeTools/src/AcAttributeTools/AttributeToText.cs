/*
 * Implements two AutoCAD commands that work on block attributes. AttributesReName replaces a
 * substring in the prompts and tags of every attribute definition, and optionally in their values.
 * It then applies the same replacement to the attribute references of those blocks' inserts,
 * unlocking locked layers for the edit and relocking them afterwards. AttributesToText asks the
 * user for an attribute, an insert or a scope keyword and passes the choice to AttributeDelete.
 * AttributeDelete gathers block definitions and their references into a table, writes a DBText
 * copy of each matching attribute reference into the space that owns it and, if the user confirms,
 * erases the definitions and references. CopyObjectProperties builds those copies by reflection,
 * and ReferenceToLayout filters definitions by where their inserts sit, using AttributeDelete's
 * transaction as the top transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcAttributeTools.ToolMain;
using AcAttributeTools.Resources;

namespace AcAttributeTools
{
    class AttributeToText : acMain.acMain
    {
        /// <summary>
        /// Runs in four steps: prompts, layer unlock, rename, relock. Each database step uses its
        /// own committed transaction, so the unlock is saved before any attribute is opened for
        /// write.
        /// </summary>
        public static void AttributesReName()
        {
            _myInit();

            string _was = "";
            string _is = "";
            bool _AlsoAttributeValues = false;
            //
            // Set searching string

            PromptStringOptions psos = new PromptStringOptions("\nText, der in den Attributsbezeichnungen ersetzt werden soll: ");
            // With UseDefaultValue, pressing Enter returns this default instead of an empty
            // string.
            psos.DefaultValue = "ZENVEVEX";
            psos.UseDefaultValue = true;
            PromptResult pr = mInitialize._ed.GetString(psos);
            if (pr.Status != PromptStatus.OK)
                return;
            _was = pr.StringResult;
            //
            // Set replace string

            psos.Message = "\nText, der in den Attributsbezeichnungen eingefügt werden soll: ";
            // The same options object is reused, so this prompt keeps the same default and Enter
            // also returns it as the replacement.
            pr = mInitialize._ed.GetString(psos);
            if (pr.Status != PromptStatus.OK)
                return;
            _is = pr.StringResult;
            //
            // Set AlsoAttributeValues

            PromptKeywordOptions Kos = new PromptKeywordOptions("\nSollen auch Attributwerte ersetzt werden? ");
            Kos.AllowNone = true;
            Kos.Keywords.Add("Ja");
            Kos.Keywords.Add("Nein");
            Kos.Keywords.Default = "Nein";
            Kos.AppendKeywordsToMessage = true;
            PromptResult dRess = mInitialize._ed.GetKeywords(Kos);
            // Pressing Enter gives the "Nein" default. Only an explicit "Ja" turns on value
            // replacement.
            if (dRess.Status == PromptStatus.OK || dRess.Status == PromptStatus.None || dRess.Status == PromptStatus.Keyword)
                if (dRess.StringResult == "Ja")
                    _AlsoAttributeValues = true;
            // Cancelling the keyword prompt stops the command before any layer or attribute is
            // touched.
            if (dRess.Status == PromptStatus.Cancel || dRess.Status == PromptStatus.Error || dRess.Status == PromptStatus.Other)
                return;
            //
            // Allow locked layer

            List<string> _LockedToUnlock = new List<string>();
            // Entities on locked layers cannot be opened for write, so every locked layer is
            // unlocked first and its name is recorded for the relock step.
            using (Transaction myT = mInitialize._db.TransactionManager.StartTransaction())
            {
                using (LayerTable myLT = (LayerTable)myT.GetObject(mInitialize._db.LayerTableId, OpenMode.ForRead))
                {
                    foreach (ObjectId oid in myLT)
                    {
                        using (LayerTableRecord myL = (LayerTableRecord)myT.GetObject(oid, OpenMode.ForRead))
                        {
                            if (myL.IsLocked)
                            {
                                myL.UpgradeOpen();
                                myL.IsLocked = false;
                                _LockedToUnlock.Add(myL.Name);
                            }
                        }
                    }
                }
                // This commit must happen before the rename transaction, so the unlocked state is
                // in effect when the attributes are modified.
                myT.Commit();
            }
            //
            // Change Attributes

            using (Transaction myT = mInitialize._db.TransactionManager.StartTransaction())
            {
                using (BlockTable myBT = (BlockTable)myT.GetObject(mInitialize._db.BlockTableId, OpenMode.ForRead, false))
                {
                    foreach (ObjectId myBTRId in myBT)
                    {
                        // Set when this block table record owns at least one attribute definition.
                        // Only those records have their inserts' attribute references updated.
                        bool isBlockRef = false;
                        using (BlockTableRecord myBTR = (BlockTableRecord)myT.GetObject(myBTRId, OpenMode.ForRead))
                        {
                            foreach (ObjectId objId in myBTR)
                            {
                                using (Entity myE = (Entity)myT.GetObject(objId, OpenMode.ForRead))
                                {
                                    // This is an exact type comparison, so only plain
                                    // AttributeDefinition entities match and derived types are
                                    // skipped.
                                    if (myE.GetType() == typeof(AttributeDefinition))
                                    {
                                        isBlockRef = true;
                                        myE.UpgradeOpen();
                                        AttributeDefinition myAD = (AttributeDefinition)myE;
                                        // String.Replace is ordinal and case-sensitive, and it
                                        // throws if _was is empty. For example, with "ZENVEVEX" to
                                        // "KEY", the tag "ZENVEVEX_NR" becomes "KEY_NR", while "zenvevex_nr"
                                        // stays as it is.
                                        myAD.Prompt = myAD.Prompt.Replace(_was, _is);
                                        // The prompt exists only on the definition. References
                                        // below receive only the tag and, optionally, value
                                        // changes.
                                        myAD.Tag = myAD.Tag.Replace(_was, _is);
                                        // When values are included, only the definition's default
                                        // text changes here. Existing inserts get their values
                                        // updated in the reference loop.
                                        if (_AlsoAttributeValues)
                                            myAD.TextString = myAD.TextString.Replace(_was, _is);
                                    }
                                }
                            }
                            if (isBlockRef)
                            {
                                myBTR.UpgradeOpen();
                                // Passing true for the first argument limits this to direct
                                // references of this definition. Inserts nested inside other
                                // blocks are reached through their own definition's pass.
                                ObjectIdCollection myOIds = myBTR.GetBlockReferenceIds(true, false);
                                foreach (ObjectId oid in myOIds)
                                {
                                    using (BlockReference myBR = (BlockReference)myT.GetObject(oid, OpenMode.ForWrite))
                                    {
                                        AttributeCollection mySAC = myBR.AttributeCollection;
                                        foreach (ObjectId soid in mySAC)
                                        {
                                            using (AttributeReference mySAR = (AttributeReference)myT.GetObject(soid, OpenMode.ForWrite))
                                            {
                                                // Tags are changed on every attribute of the insert,
                                                // not only on those whose definition was just
                                                // renamed. The same ordinal, case-sensitive replace
                                                // applies.
                                                mySAR.Tag = mySAR.Tag.Replace(_was, _is);
                                                if (_AlsoAttributeValues)
                                                    mySAR.TextString = mySAR.TextString.Replace(_was, _is);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // All renames in definitions and references are committed together.
                myT.Commit();
            }
            //
            // Lock layers again

            if (_LockedToUnlock.Count > 0)
            {
                using (Transaction myT = mInitialize._db.TransactionManager.StartTransaction())
                {
                    using (LayerTable myLT = (LayerTable)myT.GetObject(mInitialize._db.LayerTableId, OpenMode.ForRead))
                    {
                        foreach (ObjectId oid in myLT)
                        {
                            using (LayerTableRecord myL = (LayerTableRecord)myT.GetObject(oid, OpenMode.ForRead))
                            {
                                // Layers are matched by name. The lookup works because the
                                // unlocked layers are kept in this list by name rather than by
                                // ObjectId.
                                if (_LockedToUnlock.Contains(myL.Name))
                                {
                                    myL.UpgradeOpen();
                                    myL.IsLocked = true;
                                }
                            }
                        }
                    }
                    myT.Commit();
                }
            }
        }

        /// <summary>
        /// Loops until the user gives a usable choice, then calls AttributeDelete once. Afterwards
        /// exactly one of _Was (a scope keyword) or _SelectedObject is set, and the delete flag is
        /// always false at the call.
        /// </summary>
        public static void AttributesToText()
        {
            _myInit();

            bool _DeleteAttributes = false;
            bool _isSelected = false;
            string _Was = "";
            ObjectId _SelectedObject = ObjectId.Null; // ObjectID of Insert or of AtrributeReference

            while(!_isSelected)
            {
                PromptNestedEntityOptions pneos = new PromptNestedEntityOptions("\n" + Res.edSelectInsertOrAttributeForTextConvert);
                pneos.Keywords.Add(Res.edAll);
                pneos.Keywords.Add(Res.edModelSpace);
                pneos.Keywords.Add(Res.edPaperSpace);
                pneos.AppendKeywordsToMessage = true;
                // GetNestedEntity returns the innermost picked object. Picking an attribute gives
                // the AttributeReference. Picking insert geometry gives an entity inside the block
                // definition, whose OwnerId is that definition's BlockTableRecord.
                PromptNestedEntityResult penr = mInitialize._ed.GetNestedEntity(pneos);
                // Cancel or error ends the command without calling AttributeDelete.
                if (penr.Status != PromptStatus.OK && penr.Status != PromptStatus.Keyword)
                {
                    _isSelected = true;
                    return;
                }
                
                // A scope keyword (all, model space, paper space) is stored in _Was.
                // AttributeDelete then scans the whole block table with that filter.
                if (penr.ObjectId == ObjectId.Null && penr.Status == PromptStatus.Keyword)
                {
                    _Was = penr.StringResult;
                    _isSelected = true;
                }
                else if (penr.Status == PromptStatus.OK && penr.ObjectId != ObjectId.Null)
                {
                    ObjectId _SelObject = penr.ObjectId;
                    using (Transaction myT = mInitialize._db.TransactionManager.StartTransaction())
                    {
                        using (DBObject myDBObj = myT.GetObject(penr.ObjectId, OpenMode.ForRead))
                        {
                            // For an attribute, the user chooses between just that attribute tag
                            // and all attributes of its insert.
                            if (myDBObj.GetType() == typeof(AttributeReference))
                            {
                                // Selected more then one or only selected one??
                                PromptKeywordOptions pkos = new PromptKeywordOptions("\n" + Res.edAttToTextAllOrSingle);
                                pkos.AllowNone = true;
                                pkos.Keywords.Add(Res.edAll);
                                pkos.Keywords.Add(Res.edSelected);
                                pkos.Keywords.Default = Res.edSelected;
                                pkos.AppendKeywordsToMessage = true;
                                PromptResult pr = mInitialize._ed.GetKeywords(pkos);
                                // The default keyword is Res.edSelected, so pressing Enter selects
                                // only the picked attribute.
                                if (pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.OK || pr.Status == PromptStatus.None)
                                    if (pr.StringResult == Res.edSelected)
                                    {
                                        _Was = "";
                                        _SelectedObject = _SelObject;
                                        _isSelected = true;
                                        // This break leaves the while loop directly. The read-only
                                        // transaction is disposed without commit, and
                                        // AttributeDelete runs with the AttributeReference id.
                                        break;
                                    }
                                if ((pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.OK || pr.Status == PromptStatus.None) && pr.StringResult == Res.edAll)
                                {
                                    _Was = "";
                                    // For "all", the owner of the attribute reference is its
                                    // BlockReference. AttributeDelete then takes every reference
                                    // of that block.
                                    _SelectedObject = ((AttributeReference)myDBObj).OwnerId;                                    
                                    _isSelected = true;
                                }
                            }
                            else
                            {
                                // Is the selected Insert in more then one Layout ??
                                PromptKeywordOptions pkos = new PromptKeywordOptions("\n" + Res.edAttToTextAll);
                                // The picked object is not an attribute. The user confirms whether
                                // to convert the attributes of the block that contains it.
                                pkos.AllowNone = true;
                                pkos.Keywords.Add(Res.edYes);
                                pkos.Keywords.Add(Res.edNo);
                                pkos.Keywords.Default = Res.edNo;
                                pkos.AppendKeywordsToMessage = true;
                                PromptResult pr = mInitialize._ed.GetKeywords(pkos);
                                if (pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.OK || pr.Status == PromptStatus.None)
                                    if (pr.StringResult == Res.edNo)
                                    {
                                        // Answering No, or just Enter, keeps the loop running and
                                        // shows the retry message below.
                                        _isSelected = false;
                                    }
                                if (pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.OK || pr.Status == PromptStatus.None)
                                    if (pr.StringResult == Res.edYes)
                                    {
                                        _Was = "";
                                        // The owner of the nested entity is normally the block
                                        // definition. If a plain entity in a layout was picked,
                                        // the owner is that layout's record, which AttributeDelete
                                        // rejects through its IsLayout check.
                                        _SelectedObject = ((Entity)myDBObj).OwnerId;
                                        _isSelected = true;
                                    }
                            }
                        }
                    }
                }
                // Also reached when the keyword prompt was cancelled, because _isSelected is still
                // false.
                if (!_isSelected)
                    mInitialize._ed.WriteMessage("\n" + Res.edNoSelectInsertOrAttributes);
            }
            AttributeDelete(_Was, _SelectedObject, _DeleteAttributes);
        }

        /// <summary>
        /// Fills the table of block definitions and their references, then converts them in one
        /// transaction. _AttributeString, when not empty, limits work to attributes with that tag,
        /// compared case-insensitively through ToUpper on both sides.
        /// </summary>
        private static void AttributeDelete(string _Was, ObjectId _SelctedObject, bool _DeleteAttributes)
        {
            using (Transaction myT = mInitialize._db.TransactionManager.StartTransaction())
            {
                bool _isSingelRef = false;
                string _AttributeString = "";

                Hashtable myBTR_OId_Ref = new Hashtable(); // ObjectId of block definitions with attributes and the ObjectIds of their references which will be changed

                // An empty _Was means a single pick was made. Any scope keyword takes the
                // block-table scan in the else branch.
                if (_Was == "" && _SelctedObject != ObjectId.Null) // Only Selected
                {
                    using (DBObject myDBObj = myT.GetObject(_SelctedObject, OpenMode.ForRead, false))
                    {
                        if (myDBObj.GetType() == typeof(BlockReference))
                        {
                            BlockReference myBR = (BlockReference)myDBObj;
                            using (BlockTableRecord myBTR = (BlockTableRecord)myT.GetObject(myBR.BlockTableRecord, OpenMode.ForWrite))
                            {
                                // Definitions without attributes, layout records, xrefs and
                                // overlays are skipped. In that case the table stays empty and
                                // nothing is converted.
                                if (myBTR.HasAttributeDefinitions && !myBTR.IsLayout && !myBTR.IsFromExternalReference && !myBTR.IsFromOverlayReference)
                                    myBTR_OId_Ref.Add(myBR.BlockTableRecord, myBTR.GetBlockReferenceIds(true, true));
                            }
                        }
                        // This is a separate if rather than else-if, but the two exact type checks
                        // cannot both match one object.
                        if (myDBObj.GetType() == typeof(BlockTableRecord))
                        {
                            BlockTableRecord myBTR = (BlockTableRecord)myDBObj;
                            // The record is opened for write before GetBlockReferenceIds, the same
                            // as in the other branches.
                            myBTR.UpgradeOpen();
                            if (myBTR.HasAttributeDefinitions && !myBTR.IsLayout && !myBTR.IsFromOverlayReference && !myBTR.IsFromExternalReference)
                                myBTR_OId_Ref.Add(_SelctedObject, myBTR.GetBlockReferenceIds(true, true));
                        }
                        else if (myDBObj.GetType() == typeof(AttributeReference))
                        {
                            // The picked attribute's tag becomes the filter. Only definitions and
                            // references with this tag are converted or erased below.
                            _AttributeString = ((AttributeReference)myDBObj).Tag.ToUpper();
                            using (BlockReference myBR = (BlockReference)myT.GetObject(myDBObj.OwnerId, OpenMode.ForRead))
                            {
                                // Is the selected Insert in more then one Layout ??
                                PromptResult pr = AcObjectExtensions._Editor.dtGetYesNo(mInitialize._ed, string.Format(Res.edConvertOnlySelectedorAllOfReferencies, Res.edNo, myBR.Name), Res.edYes, Res.edNo, true);
                                // Yes converts only this insert. Any other answer, including a
                                // cancelled prompt, falls through to all references of the block.
                                if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword)
                                    if (pr.StringResult == Res.edYes)
                                    {
                                        _isSingelRef = true;
                                        // In single-insert mode the delete question below is
                                        // skipped, so nothing is erased.
                                        myBTR_OId_Ref.Add(myBR.BlockTableRecord, new ObjectIdCollection(new ObjectId[]{myBR.ObjectId}));
                                    }

                                // Hashtable.Add throws on a duplicate key, so this branch must
                                // only run when the single-insert branch did not add the key.
                                if (!_isSingelRef)
                                    using (BlockTableRecord myBTR = (BlockTableRecord)myT.GetObject(myBR.BlockTableRecord, OpenMode.ForWrite))
                                        if (myBTR.HasAttributeDefinitions && !myBTR.IsLayout && !myBTR.IsFromExternalReference && !myBTR.IsFromOverlayReference)
                                            myBTR_OId_Ref.Add(myBR.BlockTableRecord, myBTR.GetBlockReferenceIds(true, true));
                            }
                        }
                    }
                }
                else // All Definitions
                {
                    using (BlockTable myBT = (BlockTable)myT.GetObject(mInitialize._db.BlockTableId, OpenMode.ForRead, false))
                    {    
                        foreach (ObjectId myBTR_OId in myBT)
                        {
                            using (BlockTableRecord myBTR = (BlockTableRecord)myT.GetObject(myBTR_OId, OpenMode.ForRead))
                            {
                                if (myBTR.HasAttributeDefinitions && !myBTR.IsLayout && !myBTR.IsFromExternalReference && !myBTR.IsFromOverlayReference)
                                {
                                    myBTR.UpgradeOpen();
                                    // These ids are used only for the layout test. They include
                                    // indirect references (first argument false), while the ids
                                    // that get converted are direct references only.
                                    ObjectIdCollection myOIDs = myBTR.GetBlockReferenceIds(false, true);
                                    if (_Was == Res.edAll)
                                        myBTR_OId_Ref.Add(myBTR_OId, myBTR.GetBlockReferenceIds(true, true));
                                    else if (_Was == Res.edPaperSpace)
                                    {
                                        // The paper-space scope keeps a definition only if none of
                                        // its inserts sits in model space.
                                        if (!ReferenceToLayout(myOIDs, false))
                                            myBTR_OId_Ref.Add(myBTR_OId, myBTR.GetBlockReferenceIds(true, true));
                                    }
                                    else if (_Was == Res.edModelSpace)
                                    {
                                        // The model-space scope keeps a definition only if none of
                                        // its inserts sits in a paper-space layout. Inserts nested
                                        // in other blocks count for neither scope.
                                        if (!ReferenceToLayout(myOIDs, true))
                                            myBTR_OId_Ref.Add(myBTR_OId, myBTR.GetBlockReferenceIds(true, true));
                                    }
                                }
                            }
                        }
                    }
                }
                // Convert
                bool isChecked = false;

                // isChecked is taken from the incoming flag before the prompt below. With the
                // false passed by AttributesToText it starts true, so the preserve question is
                // never asked and text is always created.
                if (!_DeleteAttributes)
                    isChecked = true;
                
                bool _PreserveAttributeTextRequestFinished = true;
                if (!_isSingelRef)
                {
                    // Yes sets deletion for both definitions and references. A cancelled prompt
                    // leaves the incoming value unchanged.
                    PromptResult pr = AcObjectExtensions._Editor.dtGetYesNo(mInitialize._ed, Res.edDeleteAllAttributesConvertet, Res.edYes, Res.edNo, false);
                    if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword)
                        _DeleteAttributes = (pr.StringResult == Res.edYes ? true : false);
                }

                // Matching attribute definitions are handled first and then the references of each
                // definition. Deletion affects both.
                foreach (ObjectId myBT_OId in myBTR_OId_Ref.Keys)
                {
                    using (BlockTableRecord myBTR = (BlockTableRecord)myT.GetObject(myBT_OId, OpenMode.ForWrite))
                    {
                        foreach (ObjectId myBTRENTRYId in myBTR)
                        {
                            // Erased entries are skipped so GetObject does not open erased
                            // objects.
                            if (!myBTRENTRYId.IsErased)
                            {
                                using (DBObject myDBObj = myT.GetObject(myBTRENTRYId, OpenMode.ForRead))
                                {
                                    if (myDBObj.GetType() == typeof(AttributeDefinition))
                                    {
                                        myDBObj.UpgradeOpen();
                                        // An empty filter matches every definition. Otherwise the
                                        // upper-cased tags must be equal. For example, a picked
                                        // tag "Nr" matches a definition tag "NR".
                                        if (_AttributeString == "" || (_AttributeString != "" && _AttributeString == ((AttributeDefinition)myDBObj).Tag.ToUpper()))
                                        {
                                            if (_DeleteAttributes)
                                                myDBObj.Erase();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The ids stored for this definition are either all its direct references or
                    // the single picked insert.
                    foreach (ObjectId _OId in (ObjectIdCollection)myBTR_OId_Ref[myBT_OId])
                    {
                        using (BlockReference myBR = (BlockReference)myT.GetObject(_OId, OpenMode.ForWrite))
                        {
                            // The owner of the insert is the space or block that receives the new
                            // text. For an insert in a layout, the text goes into that same
                            // layout.
                            ObjectId model = myBR.OwnerId;
                            AttributeCollection myAtts = myBR.AttributeCollection;

                            foreach (ObjectId myAtt_Id in myAtts)
                            {
                                if (!myAtt_Id.IsErased)
                                {
                                    using (AttributeReference myAtt = (AttributeReference)myT.GetObject(myAtt_Id, OpenMode.ForWrite))
                                    {
                                        if (_AttributeString == "" || (_AttributeString != "" && _AttributeString == myAtt.Tag.ToUpper()))
                                        {
                                            // Asks only once. After the first answer, isChecked
                                            // stays true and the choice applies to every later
                                            // attribute.
                                            if (!isChecked)
                                            {
                                                PromptKeywordOptions pkos = new PromptKeywordOptions("\n" + Res.edPreserveAttsToText);
                                                pkos.AllowNone = true;
                                                pkos.Keywords.Add(Res.edYes);
                                                pkos.Keywords.Add(Res.edNo);
                                                pkos.Keywords.Default = Res.edNo;
                                                pkos.AppendKeywordsToMessage = true;
                                                PromptResult pr = mInitialize._ed.GetKeywords(pkos);
                                                // Answering No, or just Enter, turns off text
                                                // creation for the rest of the run. Attributes may
                                                // still be erased below.
                                                if (pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.OK || pr.Status == PromptStatus.None)
                                                    if (pr.StringResult == Res.edNo)
                                                    {
                                                        isChecked = true;
                                                        _PreserveAttributeTextRequestFinished = false;
                                                    }
                                                if (pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.OK || pr.Status == PromptStatus.None)
                                                    if (pr.StringResult == Res.edYes)
                                                    {
                                                        isChecked = true;
                                                        _PreserveAttributeTextRequestFinished = true;
                                                    }
                                            }
                                            if (_PreserveAttributeTextRequestFinished)
                                            {
                                                // No text is written into an erased owner.
                                                if (!model.IsErased)
                                                {
                                                    using (DBText myDBT = new DBText())
                                                    {
                                                        Entity _ent = (Entity)myAtt;
                                                        Entity _txt = (Entity)myDBT;
                                                        // Properties are copied by name from the attribute
                                                        // to the new DBText, so values such as the text
                                                        // string, position, height, layer and style carry
                                                        // over wherever the setters accept them.
                                                        CopyObjectProperties(ref _ent, ref _txt);
                                                        try
                                                        {
                                                            // An exception from this setter is ignored, so the
                                                            // text keeps whatever position was copied.
                                                            myDBT.AlignmentPoint = myAtt.AlignmentPoint;
                                                        }
                                                        catch { }

                                                        try
                                                        {
                                                            using (BlockTableRecord myModel = (BlockTableRecord)myT.GetObject(model, OpenMode.ForWrite))
                                                            {
                                                                // The text is appended to the owner and registered
                                                                // with the transaction. A failure here is ignored
                                                                // and leaves this attribute without a text copy.
                                                                myModel.AppendEntity(myDBT);
                                                                myT.AddNewlyCreatedDBObject(myDBT, true);
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                            }
                                            // The reference is erased whether or not text was
                                            // created, as long as deletion was confirmed.
                                            if (_DeleteAttributes)
                                                myAtt.Erase();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // All appends and erasures take effect only at this commit.
                myT.Commit();
            }
        }

        /// <summary>
        /// For each public property of the target, finds the first readable source property with
        /// the same name, compared case-insensitively, and copies its value. Read-only target
        /// properties and setters that throw are skipped, and the order of the copies follows the
        /// order of the reflection results.
        /// </summary>
        private static void CopyObjectProperties(ref Entity _entSource, ref Entity _entTarget)
        {
            System.Reflection.PropertyInfo[] _thisPropertyInfos = _entTarget.GetType().GetProperties();
            System.Reflection.PropertyInfo[] _entSourcePropertyInfos = _entSource.GetType().GetProperties();

            foreach (System.Reflection.PropertyInfo _thisPropertyInfo in _thisPropertyInfos)
            {
                foreach (System.Reflection.PropertyInfo _entSourcePropertyInfo in _entSourcePropertyInfos)
                {
                    if (_entSourcePropertyInfo.CanRead && _entSourcePropertyInfo.Name.ToUpper() == _thisPropertyInfo.Name.ToUpper())
                    {
                        // A read-only target property ends the search for that name, because no
                        // other source property can match it.
                        if (!_thisPropertyInfo.CanWrite)
                            break;
                        try
                        {
                            // Setters that reject the value, for example ones that need a
                            // database-resident object, throw here. The exception is swallowed and
                            // copying continues with the next property.
                            _thisPropertyInfo.SetValue(_entTarget, _entSourcePropertyInfo.GetValue(_entSource, null), null);
                        }
                        catch { }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one non-erased reference is owned by a layout of the requested
        /// kind. True asks "is any insert in paper space", false asks "is any insert in model
        /// space". It needs an active transaction, because it reads TopTransaction.
        /// </summary>
        private static bool ReferenceToLayout(ObjectIdCollection _brefs, bool _ModelSpaceOnly)
        {
            bool Gefunden = false;
            // No transaction is started here. The caller's open transaction is used, so objects
            // opened here stay in that transaction's scope.
            Transaction myT = mInitialize._db.TransactionManager.TopTransaction;
            {
                foreach (ObjectId refId in _brefs)
                {
                    if (refId.IsErased)
                        continue;
                    using (BlockReference myBref = myT.GetObject(refId, OpenMode.ForRead) as BlockReference)
                    {
                        if (!myBref.OwnerId.IsErased)
                        {
                            using (DBObject myDBObj = myT.GetObject(myBref.OwnerId, OpenMode.ForRead))
                            {
                                myDBObj.GetType();
                                BlockTableRecord myBTR = (BlockTableRecord)myDBObj;
                                // Layout names are compared case-insensitively with the model
                                // space name. For example, an insert owned by "*Paper_Space" makes
                                // the true case return true and leaves the false case unaffected.
                                if ((_ModelSpaceOnly && myBTR.IsLayout && myBTR.Name.ToUpper() != BlockTableRecord.ModelSpace.ToUpper())
                                    || (!_ModelSpaceOnly && myBTR.IsLayout && myBTR.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper()))
                                {
                                    Gefunden = true;
                                }
                            }
                        }
                    }
                    // Stops at the first match. Later references are not read.
                    if (Gefunden)
                        break;
                }
            }
            return Gefunden;
        }
    }
}
