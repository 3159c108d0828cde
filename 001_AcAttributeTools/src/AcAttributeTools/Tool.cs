/*
 * Implements two interactive AutoCAD commands on block attributes: moving a chosen set of an
 * insert's attributes together by dragging, and synchronizing block references with their
 * definitions. For moving, moveAttributes builds or reuses the static _cfg, a Config of
 * MovingUnits that map block names to attribute tags gathered by the pick helpers. MoveIt then
 * previews those attributes as text in a temporary unnamed block, drags it with a jig and shifts
 * the real attributes by the result. _cfg survives between calls, so a later run can reuse the
 * last selection. The sync path collects one block definition or all of them, keeps those flagged
 * for sync and applies the user's delete-missing and add-new answers.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Colors;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Linq;
using System;
using AcAttributeTools;
using System.Windows;
using AcAttributeTools.Resources;
using AcAttributeTools.AttributesOrder;
using AcObjectExtensions;

namespace AcAttributeTools
{
    class Tool : acMain.acMain
    {
        static ProgressMeter _PM;
        /// <summary>
        /// Each command entry point sets this to Settings.Default before doing its work.
        /// </summary>
        internal static AcAttributeTools.Properties.Settings _Settings;

        /// <summary>
        /// Runs a fresh attribute pick session. When nothing is picked it shows a message box and
        /// returns null; otherwise it returns a Config whose units hold the picks grouped by block
        /// name. The out ids are the first picked attribute and its owning insert, which
        /// moveAttributes uses as the target of a new selection.
        /// </summary>
        static public Config createConfigFile(out ObjectId _attObjectId, out ObjectId _blockObjectId)
        {
            _attObjectId = ObjectId.Null;
            _blockObjectId = ObjectId.Null;
            List<MovingUnit> movableItems = Tool.selectMovingAttributes(out _attObjectId, out _blockObjectId);

            if (movableItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(Res.edNoSelectAttributs);
                return null;
            }

            return new Config() { MovingUnits = movableItems };
        }
        /// <summary>
        /// Adds one unit for the given insert's block name, built from a new pick session on that
        /// insert, and returns the same Config object it was given.
        /// </summary>
        static public Config addToConfig(Config _cfg, out ObjectId _attObjectId, ObjectId _blockObjectId, string _blockName)
        {
            _attObjectId = ObjectId.Null;


            MovingUnit movableItem = new MovingUnit();
            // Picks on other inserts are ignored; with no attribute of the given insert picked the
            // config stays as it is.
            movableItem = Tool.selectMovingAttributesFromBlock(out _attObjectId, _blockObjectId, _blockName);
            if (movableItem.Attributes.Count == 0)
                return _cfg;

            _cfg.MovingUnits.Add(movableItem);

            return _cfg;
        }
        /// <summary>
        /// Kept across command runs so that the next moveAttributes call can offer to reuse this
        /// selection. It stays null until the first successful selection.
        /// </summary>
        static internal Config _cfg = null;

        /// <summary>
        /// Entry point of the move command. It chooses between a new selection and the stored one,
        /// finds the target insert, checks that the insert carries the first configured tag and
        /// hands it to MoveIt.
        /// </summary>
        static public void moveAttributes()
        {
            Tool._myInit();

            bool useNewSelection = false;
            ObjectId attObjectId = ObjectId.Null;
            ObjectId blockObjectId = ObjectId.Null;
            string blockName = "";

            if (_cfg == null)
            {
                _cfg = createConfigFile(out attObjectId, out blockObjectId);
                useNewSelection = true;
            }
            else
            {

                // Any answer other than the Yes keyword, including a cancelled prompt, leads to a
                // new selection.
                PromptResult res = _Editor.dtGetYesNo(
                    ToolMain.mInitialize._ed,
                    "\n" + Res.edUseLastSelection,
                    Res.edYes,
                    Res.edNo,
                    true
                    );

                if (res.StringResult != Res.edYes)
                {
                    _cfg = createConfigFile(out attObjectId, out blockObjectId);
                    useNewSelection = true;
                }
            }

            // createConfigFile yields null when nothing was picked, so the command ends here after
            // that method's message box.
            if (_cfg == null)
                return;
            else if (_cfg != null && _cfg.MovingUnits.Count == 0)
            {
                string msg = Res.edNoValidSelection;
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(msg + "\n\n" + Res.edCancel);
                return;
            }

            // With a reused selection the target insert is picked now. With a new selection the
            // insert of the first picked attribute is the target, and blockName stays empty for
            // MoveIt to fill in.
            if (!useNewSelection)
            {
                string msg = Res.edSelectInsertForMoving;

                // A cancelled pick returns an empty name and ends the command.
                blockName = Tool.selectBlock(msg, _cfg.MovingUnits, out blockObjectId);
                if (blockName == "")
                    return;

                // An insert whose block is not yet in the config gets a pick session of its own;
                // if no attribute of it is picked, the command ends.
                List<string> attList = _cfg.getAttributeList(blockName);
                if (attList == null)
                {
                    _cfg = addToConfig(_cfg, out attObjectId, blockObjectId, blockName);
                    if (_cfg.getAttributeList(blockName) == null)
                        return;
                }
                using (Transaction tr = ToolMain.mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                {
                    using (BlockReference r = (BlockReference)tr.GetObject(blockObjectId, OpenMode.ForRead))
                    using (AttributeReference att = _BlockReference.dtGetAttributeObject(r, tr, _cfg.getAttributeList(blockName)[0]))
                    {
                        if (att == null)
                        {
                            System.Windows.Forms.MessageBox.Show(Resources.Res.edNoValidSelection);
                        }
                        else
                            Tool.MoveIt(r, ref blockName);
                    }
                    tr.Commit();
                }
            }
            else
            {
                using (Transaction tr = ToolMain.mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                {
                    using (BlockReference r = (BlockReference)tr.GetObject(blockObjectId, OpenMode.ForRead))
                    using (AttributeReference att = (AttributeReference)tr.GetObject(attObjectId, OpenMode.ForRead))
                    {
                        if (att == null)
                        {
                            System.Windows.Forms.MessageBox.Show(Resources.Res.edNoValidSelection);
                        }
                        else
                            Tool.MoveIt(r, ref blockName);
                    }
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Moves the configured attributes of one insert as a group, so the first one found lands
        /// at the dragged point and the others keep their offsets from it. An empty block name is
        /// replaced by the insert's name, and the caller sees that change through ref.
        /// </summary>
        static void MoveIt(BlockReference _blockRef, ref string _blockName)
        {
            if (_blockName == "")
                _blockName = _blockRef.Name;

            List<string> attNames = _cfg.getAttributeList(_blockName);


            // Drops repeated tags while keeping first-seen order, then writes the result back into
            // the list returned by getAttributeList, so each attribute is handled once.
            List<string> structrattNames = new List<string>();
            foreach (string nt in attNames)
                if (!structrattNames.Contains(nt))
                    structrattNames.Add(nt);

            attNames.Clear();
            foreach (string n in structrattNames)
                attNames.Add(n);

            using (Transaction tr = ToolMain.mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
            {

                bool fvalue = false;
                Vector3d ptv = new Vector3d(0, 0, 0);
                Matrix3d mt = Matrix3d.Identity;
                List<ObjectId> attObjectIds = new List<ObjectId>();
                List<AttributeReference> att = new List<AttributeReference>();
                List<ObjectId> cloneObjectIds = new List<ObjectId>();
                List<Entity> clonedEntities = new List<Entity>();

                // Tags missing from this insert are skipped, and the first tag that is found fixes
                // the reference point.
                foreach (string s in attNames)
                {
                    using (AttributeReference attRef = _BlockReference.dtGetAttributeObject(_blockRef, tr, s, false))
                    {
                        if (attRef == null)
                            continue;

                        if (!fvalue)
                        {
                            // mt shifts by minus the first attribute's offset from the insertion
                            // point. Example: an insert at (10,0) with its first attribute at
                            // (12,3) gives ptv (-2,-3).
                            ptv = _blockRef.Position.GetVectorTo(attRef.Position).Negate();
                            mt = Matrix3d.Displacement(ptv);
                            fvalue = true;
                        }


                        attObjectIds.Add(attRef.ObjectId);

                        // Each attribute is copied as text and moved so that the insertion point
                        // goes to the origin, then moved again by mt, which leaves the first
                        // attribute at the origin. Example: with the numbers above, an attribute
                        // at (15,3) goes to (5,3) and then to (3,0).
                        DBText ta = _AttributReference.dtConvertToText(attRef);

                        ta.TransformBy(Matrix3d.Displacement(_blockRef.Position.GetVectorTo(Point3d.Origin)));
                        ta.TransformBy(mt);
                        clonedEntities.Add((Entity)ta.Clone());
                        cloneObjectIds.Add(ta.ObjectId);

                    }

                }

                // The copies form a temporary unnamed block whose base point is the origin, which
                // is where the first attribute sits, so the preview follows the cursor with that
                // attribute.
                ObjectId brID = _Database.dtAddUnnamedBlock(ToolMain.mInitialize._db, tr, "U", clonedEntities, Point3d.Origin);

                Vector3d v = Vector3d.XAxis;
                // The preview reference starts at the insert's position; after the drag, v is its
                // offset from that position.
                using (BlockReference br = new BlockReference(_blockRef.Position, brID))
                {
                    BlockRefMoveJig jg = new BlockRefMoveJig(br);
                    PromptResult dragRes = ToolMain.mInitialize._ed.Drag(jg);
                    // On a cancelled drag the method returns before Commit, so disposing the
                    // transaction rolls back everything done in it and no attribute moves.
                    if (dragRes.Status != PromptStatus.OK)
                        return;
                    v = _blockRef.Position.GetVectorTo(br.Position);
                }
                
                // Each real attribute is shifted by v and then by mt, a net move of the dragged
                // point minus the first attribute's position. Example: a first attribute at (12,3)
                // dragged to (20,5) gives v (10,5) plus mt (-2,-3), so every listed attribute
                // moves by (8,2).
                foreach (ObjectId oid in attObjectIds)
                {

                    using (AttributeReference attRef = (AttributeReference)tr.GetObject(oid, OpenMode.ForWrite))
                    {


                        Matrix3d mt2 = Matrix3d.Displacement(v);
                        attRef.TransformBy(mt2);
                        attRef.TransformBy(mt);

                    }

                }
                tr.Commit();

            }
        }

        /// <summary>
        /// Repeats attribute picks until a prompt does not return OK, grouping each pick's tag
        /// under the block name of its owning insert. The first pick sets both out ids.
        /// </summary>
        static List<MovingUnit> selectMovingAttributes(out ObjectId _attObjectId, out ObjectId _blockObjectId)
        {
            Tool._myInit();

            _attObjectId = ObjectId.Null;
            _blockObjectId = ObjectId.Null;

            Dictionary<String, List<String>> selectedItems = new Dictionary<String, List<String>>();

            string msg = Res.edSelectAttributesForMoving;
            PromptNestedEntityResult rs = ToolMain.mInitialize._ed.dtSelectAttribut(msg);
            while (rs != null && rs.Status == PromptStatus.OK)
            {
                using (Transaction tr = ToolMain.mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                using (AttributeReference attRef = (AttributeReference)tr.GetObject(rs.ObjectId, OpenMode.ForRead))
                {
                    string tag = attRef.Tag;
                    ObjectId ownerId = attRef.OwnerId;
                    string blockName = "";

                    using (BlockReference r = (BlockReference)tr.GetObject(ownerId, OpenMode.ForRead))
                    {
                        blockName = r.Name;
                        if (_attObjectId.IsNull)
                        {
                            _blockObjectId = r.ObjectId;
                            _attObjectId = attRef.ObjectId;
                        }

                    }
                    if (selectedItems.ContainsKey(blockName))
                        selectedItems[blockName].Add(tag.ToUpper());
                    else
                        selectedItems.Add(blockName, new List<string>() { tag });
                }


                rs = ToolMain.mInitialize._ed.dtSelectAttribut(msg);
            }

            return Tool.createMonvingUnits(selectedItems);
        }
        /// <summary>
        /// Repeats picks until a prompt is not OK and keeps only attributes owned by the given
        /// insert. Their tags go into one unit for _blockName in upper case, and the first kept
        /// attribute sets the out id.
        /// </summary>
        static MovingUnit selectMovingAttributesFromBlock(out ObjectId _attObjectId, ObjectId _blockObjectId, string _blockName)
        {
            Tool._myInit();

            _attObjectId = ObjectId.Null;
            MovingUnit mu = new MovingUnit();
            mu.BlockName = _blockName;
            mu.Attributes = new List<string>();
            string msg = Res.edSelectAttributesForMoving;
            PromptNestedEntityResult rs = ToolMain.mInitialize._ed.dtSelectAttribut(msg);
            while (rs != null && rs.Status == PromptStatus.OK)
            {
                using (Transaction tr = ToolMain.mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                using (AttributeReference attRef = (AttributeReference)tr.GetObject(rs.ObjectId, OpenMode.ForRead))
                {
                    string tag = attRef.Tag;
                    ObjectId ownerId = attRef.OwnerId;

                    if (_blockObjectId == ownerId)
                    {
                        mu.Attributes.Add(tag.ToUpper());
                        if (_attObjectId.IsNull)
                        {
                            _attObjectId = attRef.ObjectId;
                        }
                    }

                }


                rs = ToolMain.mInitialize._ed.dtSelectAttribut(msg);
            }

            return mu;
        }

        /// <summary>
        /// Makes one MovingUnit per block name, in the dictionary's enumeration order.
        /// </summary>
        static List<MovingUnit> createMonvingUnits(Dictionary<String, List<String>> _data)
        {
            List<MovingUnit> res = new List<MovingUnit>();

            foreach (KeyValuePair<String, List<String>> kvp in _data)
                res.Add(new MovingUnit(kvp.Key, kvp.Value));

            return res;
        }
        /// <summary>
        /// Returns the picked insert's block name and id, or an empty name with ObjectId.Null when
        /// the pick is not OK.
        /// </summary>
        static public string selectBlock(string _msg, List<MovingUnit> _movingUnits, out ObjectId _objectId)
        {
            string res = "";
            _objectId = ObjectId.Null;
            Tool._myInit();
            using (Transaction tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptEntityResult rs = ToolMain.mInitialize._ed.dtSelectInsert(_msg);

                if (rs.Status == PromptStatus.OK)
                {
                    ObjectId id = rs.ObjectId;

                    using (BlockReference r = (BlockReference)tr.GetObject(id, OpenMode.ForRead))
                    {
                        res = r.Name;
                        _objectId = r.ObjectId;
                    }
                }
                tr.Commit();

            }
            return res;
        }



        /// <summary>
        /// Loads the settings and editor state, then synchronizes in the current drawing's
        /// database.
        /// </summary>
        public static void AttSyncX_RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
            _Settings = AcAttributeTools.Properties.Settings.Default;

            Tool._myInit();

            AttSyncX_RunTool(ToolMain.mInitialize._db);
        }

        /// <summary>
        /// Lets the user pick one insert or choose the All keyword, then collects the matching
        /// block definitions. It keeps those marked for sync and, after two Yes/No prompts,
        /// synchronizes each of them inside one transaction.
        /// </summary>
        public static void AttSyncX_RunTool(Database _db)
        {
            _Settings = AcAttributeTools.Properties.Settings.Default;

            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                var blocks = new List<BlocksWithAttributeProperties>();

                PromptEntityOptions peo = new PromptEntityOptions("\n" + Res.edSelectBlockReference);

                peo.SetRejectMessage(Res.edNoBlockSelect);
                peo.AddAllowedClass(typeof(BlockReference), true);
                peo.Keywords.Add(Res.edAll);
                peo.AppendKeywordsToMessage = true;

                PromptEntityResult per = ToolMain.mInitialize._ed.GetEntity(peo);

                bool _processAllBlocksInDrawing = false;

                // A keyword result can only be All, since that is the single keyword offered.
                if (per.Status == PromptStatus.OK || per.Status == PromptStatus.Keyword)
                {
                    // mode keyword, selected all
                    if (per.Status == PromptStatus.Keyword)
                    {
                        _processAllBlocksInDrawing = true;
                    }
                    else
                    {

                        using (BlockReference br = (BlockReference)tr.GetObject(per.ObjectId, OpenMode.ForRead))
                        {
                            // use the block def and not the anonymous block def for dynamic blocks
                            ObjectId btrId = (br.IsDynamicBlock) ? br.DynamicBlockTableRecord : br.BlockTableRecord;

                            using (BlockTableRecord btr = (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead))
                            {
                                blocks.Add(new BlocksWithAttributeProperties(btr, tr));
                            }
                        }
                    }
                }
                else
                    return; // exit if the user presses ESC or cancels the command

                if (_processAllBlocksInDrawing)
                {
                    using (BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead))
                    {
                        foreach (ObjectId btrId in bt.dtGetBlocks(tr, false))
                        {
                            using (BlockTableRecord btr = (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead))
                            {
                                blocks.Add(new BlocksWithAttributeProperties(btr, tr));
                            }
                        }
                    }
                }


                // Definitions not flagged for sync are dropped before any prompt, so when none are
                // left the user is not asked anything.
                blocks = blocks.Where(bwap => bwap.IsToSync).ToList();

                if (blocks.Count > 0)
                {
                    PromptKeywordOptions pko = new PromptKeywordOptions("\n" + Res.edDeleteMissingAttributes);

                    pko.Keywords.Add(Res.edYes);
                    pko.Keywords.Add(Res.edNo);
                    // Pressing Enter accepts Yes, the default keyword.
                    pko.Keywords.Default = Res.edYes;
                    pko.AppendKeywordsToMessage = true;

                    PromptResult pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                    // Cancelling either prompt skips the synchronizing, but the transaction is
                    // still committed afterwards.
                    if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword)
                    {
                        bool deletemissing = pr.StringResult == Res.edYes;


                        pko = new PromptKeywordOptions("\n" + Res.edAddNewAttributes);
                        pko.Keywords.Add(Res.edYes);
                        pko.Keywords.Add(Res.edNo);
                        pko.Keywords.Default = Res.edYes;
                        pko.AppendKeywordsToMessage = true;

                        pr = ToolMain.mInitialize._ed.GetKeywords(pko);
                        if (pr.Status == PromptStatus.OK || pr.Status == PromptStatus.Keyword)
                        {
                            bool addNewAttributes = pr.StringResult == Res.edYes;
                            foreach (var block in blocks)
                            {
                                block.SyncAttributes(tr, deletemissing, addNewAttributes);
                            }
                        }
                    }


                }


                tr.Commit();
            }
        }

        /// <summary>
        /// Loads the settings and editor state, lets the user choose a configuration through
        /// ConfigTemplate, then calls the database overload.
        /// </summary>
        public static void RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
            _Settings = AcAttributeTools.Properties.Settings.Default;

            Tool._myInit();

            ConfigTemplate.SelectConfig(ToolMain.mInitialize._ed);

            RunTool(ToolMain.mInitialize._db);
        }

        public static void RunTool(Database _db)
        {
            _Settings = AcAttributeTools.Properties.Settings.Default;

            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {

                tr.Commit();
            }

        }

    }
}
