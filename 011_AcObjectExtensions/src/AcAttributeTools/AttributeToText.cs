/*
 * Implements two drawing commands that work on block attributes through the editor and database
 * that ToolMain.mInitialize exposes after _myInit runs. AttributesReName asks for a search text
 * and a replacement, and swaps one for the other in attribute definition tags and prompts and in
 * the tags of existing attribute references. It unlocks locked layers first and relocks exactly
 * those layers afterwards, using three separate transactions. AttributesToText picks a scope by
 * selection or keyword and hands it to AttributeDelete. AttributeDelete groups block references by
 * block definition, writes a DBText copy of each matching attribute into the reference's owner,
 * and can erase the converted attributes and definitions. CopyObjectProperties and
 * ReferenceToLayout are helpers for that conversion.
 */
using Bricscad.EditorInput;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using acMain;
using Teigha.DatabaseServices;

namespace AcAttributeTools
{
    /// <summary>
    /// Both public commands call the inherited _myInit before they touch ToolMain.mInitialize._ed
    /// or _db, so that call has to stay first in any new command added here.
    /// </summary>
    class AttributeToText : acMain.acMain
    {
        /// <summary>
        /// Renames in three steps: unlock the layers, rewrite the definitions and their references
        /// in one transaction, then relock the layers. Replacing the search text with an empty
        /// reply removes it from every tag.
        /// </summary>
        public static void AttributesReName()
        {
            _myInit();

            string _OldText = "";
            string _NewText = "";
            bool _AlsoAttValues = false;

            PromptStringOptions psoOldText = new PromptStringOptions("\nText, der in den Attributsbezeichnungen ersetzt werden soll: ");
            // With UseDefaultValue set, pressing Enter at this prompt returns the default text
            // instead of an empty string.
            psoOldText.DefaultValue = "ZENVEVEX";
            psoOldText.UseDefaultValue = true;
            PromptResult prOldText = ToolMain.mInitialize._ed.GetString(psoOldText);
            if (prOldText.Status != PromptStatus.OK)
            {
                return;
            }
            _OldText = prOldText.StringResult;

            // The same options object is reused, so the replacement prompt offers the same default
            // as the search prompt. An Enter here replaces the search text with itself.
            psoOldText.Message = "\nText, der in den Attributsbezeichnungen eingefügt werden soll: ";
            prOldText = ToolMain.mInitialize._ed.GetString(psoOldText);
            if (prOldText.Status != PromptStatus.OK)
            {
                return;
            }
            _NewText = prOldText.StringResult;

            PromptKeywordOptions pkoAlsoAttValues = new PromptKeywordOptions("\nSollen auch Attributwerte ersetzt werden? ");
            pkoAlsoAttValues.AllowNone = true;
            pkoAlsoAttValues.Keywords.Add("Ja");
            pkoAlsoAttValues.Keywords.Add("Nein");
            pkoAlsoAttValues.Keywords.Default = "Nein";
            pkoAlsoAttValues.AppendKeywordsToMessage = true;
            PromptResult prKeyword = ToolMain.mInitialize._ed.GetKeywords(pkoAlsoAttValues);

            // Only the exact keyword "Ja" turns value replacement on. An OK, Keyword or None
            // result with any other string, including an empty reply, leaves the flag false.
            if (prKeyword.Status == PromptStatus.OK || prKeyword.Status == PromptStatus.Keyword || prKeyword.Status == PromptStatus.None)
            {
                if (prKeyword.StringResult == "Ja")
                {
                    _AlsoAttValues = true;
                }
            }
            else if (prKeyword.Status == PromptStatus.Cancel || prKeyword.Status == PromptStatus.Error || prKeyword.Status == PromptStatus.Other)
            {
                return;
            }

            // Unlock Layers
            List<string> lstLayer = new List<string>();
            // This transaction is committed on its own, so the layers are already unlocked when
            // the next transaction opens references and attributes for write. Opening an entity on
            // a locked layer for write is refused.
            using (Transaction tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                using (LayerTable lt = (LayerTable)tr.GetObject(ToolMain.mInitialize._db.LayerTableId, OpenMode.ForRead))
                {
                    foreach (ObjectId oid in lt)
                    {
                        LayerTableRecord ltr = (LayerTableRecord)tr.GetObject(oid, OpenMode.ForRead);
                        try
                        {
                            // Only layers that were locked are upgraded and recorded. Relocking
                            // later then restores exactly the previous state and leaves layers
                            // that were unlocked before untouched.
                            if (ltr.IsLocked)
                            {
                                ltr.UpgradeOpen();
                                ltr.IsLocked = false;
                                lstLayer.Add(ltr.Name);
                            }
                        }
                        finally
                        {
                            ltr.Dispose();
                            ltr = null;
                        }
                    }
                }

                tr.Commit();
            }

            using (Transaction tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                using (BlockTable bt = (BlockTable)tr.GetObject(ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead))
                {
                    // Every block table record is scanned, including layouts and external
                    // references, because the only filter here is the entity type inside each
                    // record.
                    foreach (ObjectId oid in bt)
                    {
                        // The flag is set as soon as the record holds one attribute definition,
                        // even if none of its texts contain the search string. Its references are
                        // then always walked.
                        bool _SetToDirty = false;
                        BlockTableRecord btr = (BlockTableRecord)tr.GetObject(oid, OpenMode.ForRead);
                        try
                        {
                            foreach (ObjectId oid1 in btr)
                            {
                                Entity ent = (Entity)tr.GetObject(oid1, OpenMode.ForRead);
                                try
                                {
                                    // The exact type comparison matches AttributeDefinition
                                    // objects only and skips every other entity in the record.
                                    if (ent.GetType() == typeof(AttributeDefinition))
                                    {
                                        _SetToDirty = true;
                                        ent.UpgradeOpen();

                                        AttributeDefinition attDef = (AttributeDefinition)ent;
                                        // Replace is case-sensitive and replaces every occurrence.
                                        // For example, with ZENVEVEX replaced by XY, the tag "CODE_ZENVEVEX"
                                        // becomes "XYE_XY".
                                        attDef.Prompt = attDef.Prompt.Replace(_OldText, _NewText);
                                        attDef.Tag = attDef.Tag.Replace(_OldText, _NewText);

                                        if (_AlsoAttValues)
                                        {
                                            // The definition's TextString is its default value, so
                                            // new inserts pick up the replaced default when value
                                            // replacement is chosen.
                                            attDef.TextString = attDef.TextString.Replace(_OldText, _NewText);
                                        }
                                    }
                                }
                                finally
                                {
                                    ent.Dispose();
                                    ent = null;
                                }
                            }

                            if (_SetToDirty)
                            {
                                // GetBlockReferenceIds(true, false) returns only direct
                                // references, without forcing validity. Every one of them is
                                // opened for write so that its attribute tags match the renamed
                                // definitions.
                                btr.UpgradeOpen();
                                ObjectIdCollection oids = btr.GetBlockReferenceIds(true, false);
                                foreach (ObjectId oidBRef in oids)
                                {
                                    BlockReference bRef = (BlockReference)tr.GetObject(oidBRef, OpenMode.ForWrite);
                                    try
                                    {
                                        AttributeCollection attCol = bRef.AttributeCollection;
                                        foreach (ObjectId oidAttRef in attCol)
                                        {
                                            AttributeReference attRef = (AttributeReference)tr.GetObject(oidAttRef, OpenMode.ForWrite);
                                            try
                                            {
                                                // Attribute references have no prompt, so only the
                                                // tag, and optionally the value, is rewritten. This
                                                // uses the same case-sensitive Replace as the
                                                // definition.
                                                attRef.Tag = attRef.Tag.Replace(_OldText, _NewText);
                                                if (_AlsoAttValues)
                                                {
                                                    attRef.TextString = attRef.TextString.Replace(_OldText, _NewText);
                                                }
                                            }
                                            finally
                                            {
                                                attRef.Dispose();
                                                attRef = null;
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        bRef.Dispose();
                                        bRef = null;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            btr.Dispose();
                            btr = null;
                        }
                    }
                }
                // Definition and reference changes are committed together, so a failure inside
                // this block commits neither.
                tr.Commit();
            }

            // Set Layers to Locked State again
            if (lstLayer.Count > 0)
            {
                using (Transaction tr1 = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
                {
                    using (LayerTable lt = (LayerTable)tr1.GetObject(ToolMain.mInitialize._db.LayerTableId, OpenMode.ForRead))
                    {
                        foreach (ObjectId oid in lt)
                        {
                            LayerTableRecord ltr = (LayerTableRecord)tr1.GetObject(oid, OpenMode.ForRead);
                            try
                            {
                                // Matching is by layer name against the names collected during
                                // unlocking.
                                if (lstLayer.Contains(ltr.Name))
                                {
                                    ltr.UpgradeOpen();
                                    ltr.IsLocked = true;
                                }
                            }
                            finally
                            {
                                ltr.Dispose();
                                ltr = null;
                            }
                        }
                    }

                    tr1.Commit();
                }
            }
        }

        /// <summary>
        /// Loops until the user gives either a keyword or a usable pick. The resulting scope is
        /// passed on as a keyword (_Tag) or as an object id (_SelectedOID). Deleting is always
        /// requested as false here. AttributeDelete asks about it itself.
        /// </summary>
        public static void AttributesToText()
        {
            _myInit();
            bool _DeleteAttribs = false;

            bool _selected = false;
            string _Tag = "";
            ObjectId _SelectedOID = ObjectId.Null;
            // Any status other than OK or Keyword ends the command at once. Otherwise the loop
            // repeats and prints a hint each time nothing was settled.
            while (_selected == false)
            {
                // A nested pick returns the innermost entity, so clicking an attribute yields the
                // AttributeReference and clicking into a block yields the entity inside the block
                // definition.
                PromptNestedEntityOptions pneo = new PromptNestedEntityOptions("\n" + AcAttributeTools.Resources.Res.edSelectInsertOrAttributeForTextConvert);
                pneo.Keywords.Add(AcAttributeTools.Resources.Res.edAll);
                pneo.Keywords.Add(AcAttributeTools.Resources.Res.edModelSpace);
                pneo.Keywords.Add(AcAttributeTools.Resources.Res.edPaperSpace);
                pneo.AppendKeywordsToMessage = true;
                PromptNestedEntityResult pnerlt = ToolMain.mInitialize._ed.GetNestedEntity(pneo);

                if (pnerlt.Status != PromptStatus.OK && pnerlt.Status != PromptStatus.Keyword)
                {
                    _selected = true;
                    return;
                }
                else if (pnerlt.ObjectId == ObjectId.Null && pnerlt.Status == PromptStatus.Keyword)
                {
                    _Tag = pnerlt.StringResult;
                    _selected = true;
                }
                else if (pnerlt.Status == PromptStatus.OK && pnerlt.ObjectId != ObjectId.Null)
                {
                    ObjectId oid0 = pnerlt.ObjectId;
                    using (Transaction tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
                    {
                        using (DBObject dbo = tr.GetObject(pnerlt.ObjectId, OpenMode.ForRead))
                        {
                            // For a picked attribute, "Selected" passes the AttributeReference
                            // itself. "All" passes its owner, the BlockReference, so every
                            // attribute of that insert is converted.
                            if (dbo.GetType() == typeof(AttributeReference))
                            {
                                PromptKeywordOptions pko = new PromptKeywordOptions("\n" + Resources.Res.edAttToTextAllOrSingle);
                                pko.AllowNone = true;
                                pko.Keywords.Add(Resources.Res.edAll);
                                pko.Keywords.Add(Resources.Res.edSelected);
                                pko.Keywords.Default = Resources.Res.edSelected;
                                pko.AppendKeywordsToMessage = true;
                                PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                                if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None)
                                {
                                    // A cancelled or unknown answer sets nothing here, so
                                    // _selected stays false and the outer loop prompts for a
                                    // selection again.
                                    if (pr.StringResult == Resources.Res.edSelected)
                                    {
                                        _Tag = "";
                                        _SelectedOID = oid0;
                                        _selected = true;
                                    }
                                }

                                if ((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None) && (pr.StringResult == Resources.Res.edAll))
                                {
                                    _Tag = "";
                                    _SelectedOID = dbo.OwnerId;
                                    _selected = true;
                                }
                            }
                            else
                            {
                                PromptKeywordOptions pko = new PromptKeywordOptions("\n" + Resources.Res.edAttToTextAll);
                                pko.AllowNone = true;
                                pko.Keywords.Add(Resources.Res.edYes);
                                pko.Keywords.Add(Resources.Res.edNo);
                                pko.Keywords.Default = Resources.Res.edNo;
                                pko.AppendKeywordsToMessage = true;
                                PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                                if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None)
                                {
                                    if (pr.StringResult == Resources.Res.edNo)
                                    {
                                        // Answering No restarts the selection loop instead of
                                        // ending the command.
                                        _selected = false;
                                    }
                                }

                                if ((pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None) && (pr.StringResult == Resources.Res.edYes))
                                {
                                    _Tag = "";
                                    _SelectedOID = dbo.OwnerId;
                                    _selected = true;
                                }
                            }
                        }
                    }
                }

                if (_selected == false)
                {
                    ToolMain.mInitialize._ed.WriteMessage("\n" + Resources.Res.edNoSelectInsertOrAttributes);
                }
            }

            // _DeleteAttribs is still false here. That value makes AttributeDelete skip its
            // per-attribute preserve prompt and always create text.
            AttributeDelete(_Tag, _SelectedOID, _DeleteAttribs);
        }

        /// <summary>
        /// _Was holds a scope keyword or "". _SelctedObject is used only when _Was is "". An empty
        /// keyword with a null id falls into the drawing scan, matches no keyword there, and
        /// collects nothing.
        /// </summary>
        private static void AttributeDelete(string _Was, ObjectId _SelctedObject, bool _DeleteAttributes)
        {
            using (Transaction tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                // _one marks the case of converting a single reference. In that case the delete
                // question is not asked.
                bool _one = false;
                // _TagOnly stays "" unless a single attribute was picked. An empty value means
                // every tag matches in the two filters further down.
                string _TagOnly = "";
                // Maps a block definition id to the ObjectIdCollection of references whose
                // attributes will be converted. Hashtable.Add throws on a repeated key, but each
                // branch below adds at most once per definition.
                Hashtable lstBlockTableRecords = new Hashtable();

                if (_Was == "" && _SelctedObject != ObjectId.Null)
                {
                    using (DBObject dbo = tr.GetObject(_SelctedObject, OpenMode.ForRead))
                    {
                        if (dbo.GetType() == typeof(BlockReference))
                        {
                            BlockReference bref = (BlockReference)dbo;
                            using (BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bref.BlockTableRecord, OpenMode.ForWrite))
                            {
                                // Only block definitions that have attribute definitions and are
                                // not layouts, xrefs or overlays qualify. The same filter is
                                // repeated at every point where a definition is collected.
                                if (btr.HasAttributeDefinitions == true && btr.IsLayout == false && btr.IsFromExternalReference == false && btr.IsFromOverlayReference == false)
                                {
                                    lstBlockTableRecords.Add(bref.BlockTableRecord, btr.GetBlockReferenceIds(true, true));
                                }
                            }
                        }

                        // This is a separate if and not an else, but a BlockReference never
                        // matches this type test, so at most one branch adds an entry.
                        if (dbo.GetType() == typeof(BlockTableRecord))
                        {
                            BlockTableRecord btr = (BlockTableRecord)dbo;
                            btr.UpgradeOpen();
                            if (btr.HasAttributeDefinitions == true && btr.IsLayout == false && btr.IsFromExternalReference == false && btr.IsFromOverlayReference == false)
                            {
                                lstBlockTableRecords.Add(_SelctedObject, btr.GetBlockReferenceIds(true, true));
                            }
                        }
                        else if (dbo.GetType() == typeof(AttributeReference))
                        {
                            // The tag is uppercased, and the comparisons below uppercase the other
                            // side too, so tag matching ignores case. For example, "Nr" matches
                            // "NR".
                            _TagOnly = ((AttributeReference)dbo).Tag.ToUpper();
                            using (BlockReference bref = (BlockReference)tr.GetObject(dbo.OwnerId, OpenMode.ForRead))
                            {
                                // The question text is built from the No keyword and the block
                                // name. A Yes reply limits the work to this single insert.
                                PromptResult pr = AcObjectExtensions._Editor.dtGetYesNo(ToolMain.mInitialize._ed, string.Format(AcAttributeTools.Resources.Res.edConvertOnlySelectedorAllOfReferencies, AcAttributeTools.Resources.Res.edNo, bref.Name), AcAttributeTools.Resources.Res.edYes, AcAttributeTools.Resources.Res.edNo, true);
                                if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword)
                                {
                                    if (pr.StringResult == AcAttributeTools.Resources.Res.edYes)
                                    {
                                        _one = true;
                                        // Only this reference is listed. The definition's other
                                        // inserts keep their attributes.
                                        lstBlockTableRecords.Add(bref.BlockTableRecord, new ObjectIdCollection(new ObjectId[] { bref.ObjectId }));
                                    }
                                }

                                // Without a Yes, every direct reference of the block is converted,
                                // still restricted to the picked tag through _TagOnly.
                                if (_one == false)
                                {
                                    using (BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bref.BlockTableRecord, OpenMode.ForWrite))
                                    {
                                        if (btr.HasAttributeDefinitions == true && btr.IsLayout == false && btr.IsFromExternalReference == false && btr.IsFromOverlayReference == false)
                                        {
                                            lstBlockTableRecords.Add(bref.BlockTableRecord, btr.GetBlockReferenceIds(true, true));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    using (BlockTable bt = (BlockTable)tr.GetObject(ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead))
                    {
                        foreach (ObjectId oid in bt)
                        {
                            BlockTableRecord btr = (BlockTableRecord)tr.GetObject(oid, OpenMode.ForRead);
                            try
                            {
                                if (btr.HasAttributeDefinitions == true && btr.IsLayout == false && btr.IsFromExternalReference == false && btr.IsFromOverlayReference == false)
                                {
                                    btr.UpgradeOpen();
                                    // This list includes references nested inside other blocks
                                    // (directOnly is false). ReferenceToLayout uses it to decide
                                    // the space filter, while the stored list holds direct
                                    // references only.
                                    ObjectIdCollection _oids = btr.GetBlockReferenceIds(false, true);

                                    if (_Was == AcAttributeTools.Resources.Res.edAll)
                                    {
                                        lstBlockTableRecords.Add(oid, btr.GetBlockReferenceIds(true, true));
                                    }
                                    else if (_Was == AcAttributeTools.Resources.Res.edPaperSpace)
                                    {
                                        // PaperSpace keeps a definition only if none of its
                                        // references sit directly in model space. ModelSpace keeps
                                        // one only if none sit directly in a paper layout.
                                        // References that are only nested count for neither.
                                        if (!ReferenceToLayout(_oids, false))
                                            lstBlockTableRecords.Add(oid, btr.GetBlockReferenceIds(true, true));
                                    }
                                    else if (_Was == AcAttributeTools.Resources.Res.edModelSpace)
                                    {
                                        if (!ReferenceToLayout(_oids, true))
                                            lstBlockTableRecords.Add(oid, btr.GetBlockReferenceIds(true, true));
                                    }
                                }
                            }
                            finally
                            {
                                btr.Dispose();
                                btr = null;
                            }
                        }
                    }
                }

                // When _DeleteAttributes comes in false, _SinglePreserveConvert starts true. The
                // preserve prompt is then skipped, and _DoPreserveConvert stays true, so text is
                // always created.
                bool _SinglePreserveConvert = false;
                bool _DoPreserveConvert = true;

                if (_DeleteAttributes == false)
                {
                    _SinglePreserveConvert = true;
                }

                // The delete question is skipped for a single reference, so deletion keeps the
                // value passed in. A cancelled answer also leaves it unchanged.
                if (_one == false)
                {
                    PromptResult pr = AcObjectExtensions._Editor.dtGetYesNo(ToolMain.mInitialize._ed, AcAttributeTools.Resources.Res.edDeleteAllAttributesConvertet, AcAttributeTools.Resources.Res.edYes, AcAttributeTools.Resources.Res.edNo, false);
                    if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword)
                    {
                        _DeleteAttributes = (pr.StringResult == AcAttributeTools.Resources.Res.edYes) ? true : false;
                    }
                }

                foreach (ObjectId oid in lstBlockTableRecords.Keys)
                {
                    // Definitions are handled before their references. Matching definitions are
                    // erased only when deleting, and the references are converted afterwards from
                    // their own attribute objects.
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(oid, OpenMode.ForWrite);
                    try
                    {
                        foreach (ObjectId oid1 in btr)
                        {
                            // Erased entities can still be listed when a record is enumerated, so
                            // they are skipped before being opened.
                            if (!oid1.IsErased)
                            {
                                DBObject dbo0 = tr.GetObject(oid1, OpenMode.ForRead);
                                try
                                {
                                    if (dbo0.GetType() == typeof(AttributeDefinition))
                                    {
                                        dbo0.UpgradeOpen();
                                        if (_TagOnly == "" || (_TagOnly != "" && _TagOnly == ((AttributeDefinition)dbo0).Tag.ToUpper()))
                                        {
                                            if (_DeleteAttributes == true)
                                                dbo0.Erase(true);
                                        }
                                    }
                                }
                                finally
                                {
                                    dbo0.Dispose();
                                    dbo0 = null;
                                }
                            }
                        }
                    }
                    finally
                    {
                        btr.Dispose();
                        btr = null;
                    }

                    // The references stored for this definition are walked here. Ones erased since
                    // they were collected are skipped.
                    foreach (ObjectId oidBRef in (ObjectIdCollection)lstBlockTableRecords[oid])
                    {
                        if (oidBRef.IsErased)
                            continue;
                        BlockReference bref = (BlockReference)tr.GetObject(oidBRef, OpenMode.ForWrite);
                        try
                        {
                            // The reference's owner is the space or block that contains it. The
                            // new text is appended there, so it appears where the attribute was
                            // shown.
                            ObjectId _oidOwner = bref.OwnerId;
                            AttributeCollection attCol = bref.AttributeCollection;

                            foreach (ObjectId oidAttRef in attCol)
                            {
                                if (!oidAttRef.IsErased)
                                {
                                    AttributeReference attref = (AttributeReference)tr.GetObject(oidAttRef, OpenMode.ForWrite);
                                    try
                                    {
                                        if (_TagOnly == "" || (_TagOnly != "" && _TagOnly == attref.Tag.ToUpper()))
                                        {
                                            // The preserve question is asked at most once. After a
                                            // Yes or No answer, _SinglePreserveConvert is true,
                                            // and that answer applies to every later attribute.
                                            // After a cancel, both flags stay unchanged, so the
                                            // question comes back at the next attribute.
                                            if (_SinglePreserveConvert == false)
                                            {
                                                PromptKeywordOptions pko = new PromptKeywordOptions("\n" + AcAttributeTools.Resources.Res.edPreserveAttsToText);
                                                pko.AllowNone = true;
                                                pko.Keywords.Add(AcAttributeTools.Resources.Res.edYes);
                                                pko.Keywords.Add(AcAttributeTools.Resources.Res.edNo);
                                                pko.Keywords.Default = AcAttributeTools.Resources.Res.edNo;
                                                pko.AppendKeywordsToMessage = true;
                                                PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                                                if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None)
                                                {
                                                    if (pr.StringResult == AcAttributeTools.Resources.Res.edNo)
                                                    {
                                                        _SinglePreserveConvert = true;
                                                        _DoPreserveConvert = false;
                                                    }
                                                }

                                                if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword || pr.Status == PromptStatus.None)
                                                {
                                                    if (pr.StringResult == AcAttributeTools.Resources.Res.edYes)
                                                    {
                                                        _SinglePreserveConvert = true;
                                                        _DoPreserveConvert = true;
                                                    }
                                                }
                                            }

                                            if (_DoPreserveConvert == true)
                                            {
                                                // No text is created if the owning record has been
                                                // erased, because there would be nothing to append
                                                // it to.
                                                if (_oidOwner.IsErased == false)
                                                {
                                                    DBText dbt = new DBText();
                                                    try
                                                    {
                                                        // ref arguments must be variables of exactly the
                                                        // parameter type, so the attribute and the text are
                                                        // first assigned to Entity variables.
                                                        Entity entSrc = attref;
                                                        Entity entTrg = dbt;

                                                        CopyObjectProperties(ref entSrc, ref entTrg);

                                                        // AlignmentPoint is written again after the
                                                        // reflection copy, so it is the last value set. A
                                                        // refusal is ignored and the text keeps what the
                                                        // copy produced.
                                                        try
                                                        { dbt.AlignmentPoint = attref.AlignmentPoint; }
                                                        catch { }

                                                        try
                                                        {
                                                            using (BlockTableRecord _OwnerObject = (BlockTableRecord)tr.GetObject(_oidOwner, OpenMode.ForWrite))
                                                            {
                                                                // AppendEntity and AddNewlyCreatedDBObject hand the
                                                                // text to the owner and the transaction. If either
                                                                // fails, the exception is swallowed and this
                                                                // attribute gets no text.
                                                                _OwnerObject.AppendEntity(dbt);
                                                                tr.AddNewlyCreatedDBObject(dbt, true);
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                    finally
                                                    {
                                                        // Dispose runs whether or not the text was added,
                                                        // and after AddNewlyCreatedDBObject the transaction
                                                        // still commits the appended entity.
                                                        dbt.Dispose();
                                                        dbt = null;
                                                    }
                                                }
                                            }

                                            // Erasing comes after the text copy, so the copy reads
                                            // the attribute's values first.
                                            if (_DeleteAttributes == true)
                                                attref.Erase(true);
                                        }
                                    }
                                    finally
                                    {
                                        attref.Dispose();
                                        attref = null;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            bref.Dispose();
                            bref = null;
                        }
                    }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Copies by reflection every readable source property onto the writable target property
        /// with the same name, compared case-insensitively. Examples are TextString, Position,
        /// Height and Layer. Values that the target rejects are skipped silently.
        /// </summary>
        static void CopyObjectProperties(ref Entity _entSource, ref Entity _entTarget)
        {
            System.Reflection.PropertyInfo[] propsStatic = _entTarget.GetType().GetProperties();
            System.Reflection.PropertyInfo[] propsDyn = _entSource.GetType().GetProperties();

            // The outer loop walks the target's properties and the inner loop looks for a source
            // property with a matching name, so each target property is set at most once.
            foreach (PropertyInfo attributeStatic in propsStatic)
            {
                foreach (PropertyInfo attributeDynamic in propsDyn)
                {
                    if (attributeDynamic.CanRead && attributeDynamic.Name.ToUpper() == attributeStatic.Name.ToUpper())
                    {
                        // A read-only target property ends the search for that name, and nothing
                        // is copied for it.
                        if (!attributeStatic.CanWrite) break;
                        try
                        { attributeStatic.SetValue(_entTarget, attributeDynamic.GetValue(_entSource, null), null); }
                        catch { }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Needs an open transaction, because it uses TopTransaction instead of starting its own.
        /// Returns true at the first reference whose owner is a paper layout (when _ModelSpaceOnly
        /// is true) or model space (when _ModelSpaceOnly is false).
        /// </summary>
        private static bool ReferenceToLayout(ObjectIdCollection _brefs, bool _ModelSpaceOnly)
        {
            bool _bReturn = false;
            Transaction tr = ToolMain.mInitialize._db.TransactionManager.TopTransaction;
            foreach (ObjectId oid in _brefs)
            {
                if (!oid.IsErased)
                {
                    BlockReference bref = (BlockReference)tr.GetObject(oid, OpenMode.ForRead);
                    try
                    {
                        if (!bref.OwnerId.IsErased)
                        {
                            DBObject dbo = tr.GetObject(bref.OwnerId, OpenMode.ForRead);
                            try
                            {
                                BlockTableRecord btr = (BlockTableRecord)dbo;

                                // For example, with _ModelSpaceOnly true, a reference owned by a
                                // layout named "Layout1" returns true, while one owned by model
                                // space or by another block does not. Names are compared in upper
                                // case.
                                if ((_ModelSpaceOnly == true && btr.IsLayout == true && btr.Name.ToUpper() != BlockTableRecord.ModelSpace.ToUpper())
                                    || (_ModelSpaceOnly == false && btr.IsLayout == true && btr.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper()))
                                {
                                    _bReturn = true;
                                }
                            }
                            finally
                            {
                                dbo.Dispose();
                                dbo = null;
                            }
                        }
                    }
                    finally
                    {
                        bref.Dispose();
                        bref = null;
                    }
                }

                // The loop stops at the first hit, so the remaining references are not opened.
                if (_bReturn)
                    break;
            }

            return _bReturn;
        }
    }
}
