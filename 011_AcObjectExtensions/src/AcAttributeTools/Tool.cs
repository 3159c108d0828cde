/*
 * Moves chosen attributes of a block insert as one group by dragging a preview, and synchronises
 * attribute definitions onto block inserts. moveAttributes gathers picked attribute tags per block
 * name into a Config held in the static _cfg, so a later run can reuse it for another insert of a
 * configured block or append a unit for a new block name. MoveIt turns the listed attributes into
 * texts inside an anonymous block, drags that block with a jig, then shifts the real attributes so
 * the first one found lands on the dragged point. AttSyncX_RunTool gathers one or all block
 * definitions, keeps those flagged for sync and applies two yes/no answers to each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Bricscad.ApplicationServices;
using Bricscad.Windows;
using Teigha.Runtime;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using Teigha.GraphicsInterface;
using Teigha.BoundaryRepresentation;
using System.Windows.Input;
using Bricscad.PlottingServices;
using System.ServiceModel.Configuration;
using System.Security.Cryptography;
using System.Drawing.Printing;
using AcAttributeTools.AttributesOrder;
using mInitialize = AcAttributeTools.ToolMain.mInitialize;
using _BlockReference = AcObjectExtensions._BlockReference;
using _AttributReference = AcObjectExtensions._AttributReference;
using _Database = AcObjectExtensions._Database;
using _BlockTable = AcObjectExtensions._BlockTable;

namespace AcAttributeTools
{
    partial class Tool : acMain.acMain
    {
        private static ProgressMeter _PM = null;
        /// <summary>
        /// Set to the application's default settings by the AttSyncX_RunTool and RunTool entry
        /// points.
        /// </summary>
        internal static Properties.Settings _Settings = null;
        /// <summary>
        /// Static, so the attribute selection made in one run of moveAttributes stays available to
        /// the next run; it is replaced by each new selection and becomes null when a new selection
        /// is empty.
        /// </summary>
        internal static Config _cfg = null;

        /// <summary>
        /// Runs the multi-block attribute pick and wraps the result; the out ids are the first
        /// picked attribute and its owning insert, which moveAttributes then moves right away.
        /// </summary>
        public static Config createConfigFile(out ObjectId _attObjectId, out ObjectId _blockObjectId)
        {
            _attObjectId = new ObjectId();
            _blockObjectId = new ObjectId();
            List<MovingUnit> _MovingUnits = selectMovingAttributes(out _attObjectId,out _blockObjectId);
            // With no pick at all the user gets a message and null is returned, which
            // moveAttributes treats as the end of the command.
            if (_MovingUnits.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Res.edNoSelectAttributs);
                return null;
            }
            return new Config { MovingUnits = _MovingUnits };
        }

        /// <summary>
        /// Prompts once for attributes of the given insert; picks on other inserts are ignored.
        /// The new unit is appended to the list held by the passed config only when at least one
        /// attribute was picked.
        /// </summary>
        public static Config addToConfig(Config _cfg, out ObjectId _attObjectId,ObjectId _blockObjectId, string _blockName)
        {
            _attObjectId = new ObjectId();
            MovingUnit _movingUnit = selectMovingAttributesFromBlock(out _attObjectId, _blockObjectId, _blockName);
            if (_movingUnit.Attributes.Count == 0) return _cfg;
            _cfg.MovingUnits.Add(_movingUnit);
            return _cfg;
        }
        public static void moveAttributes()
        {
            _myInit();

            // True when the selection was just made; the insert to move is then the owner of the
            // first picked attribute and no extra insert prompt is needed.
            bool _newCfgLoaded = false;
            ObjectId _attObjectId = new ObjectId();
            ObjectId _blockObjectId = new ObjectId();
            string _blockName = "";


            if (_cfg == null)
            {
                _cfg = createConfigFile(out _attObjectId, out _blockObjectId);
                _newCfgLoaded = true;
            }
            else
            {
                    // Any answer other than the Yes keyword, including a cancelled prompt,
                    // discards the stored config and starts a new selection.
                    PromptResult _pr = AcObjectExtensions._Editor.dtGetYesNo(mInitialize._ed, "\n" + Resources.Res.edUseLastSelection, Resources.Res.edYes, Resources.Res.edNo, true);
                    if (_pr.StringResult != Resources.Res.edYes)
                    {
                        _cfg = createConfigFile(out _attObjectId, out _blockObjectId);
                        _newCfgLoaded = true;
                    }
            }
            // A new selection with no picks leaves _cfg null, so the previous config is gone as
            // well after this return.
            if (_cfg == null) return;

            if (_cfg != null && _cfg.MovingUnits.Count == 0)
            {
                string title1 = Resources.Res.edNoValidSelection;
                Bricscad.ApplicationServices.Application.ShowAlertDialog(title1 + '\n' + '\n' + Resources.Res.edCancel);
                return;
            }
            if (!_newCfgLoaded)
            {
                // selectBlock returns an empty name on cancel, which ends the command.
                string _msg = Resources.Res.edSelectInsertForMoving;
                _blockName = selectBlock(_msg, _cfg.MovingUnits, out _blockObjectId);
                if (_blockName == "") return;

                // A block name without a unit in the config means the user picked an insert of
                // another block; the attributes to move are then picked on that insert and added
                // as a new unit.
                var _attNames = _cfg.getAttributeList(_blockName);
                if (_attNames == null)
                {
                    _cfg = addToConfig(_cfg, out _attObjectId, _blockObjectId, _blockName);
                    // If no attribute of this insert was picked, the name still has no list and
                    // the command ends without moving anything.
                    if (_cfg.getAttributeList(_blockName) == null) return;
                }
                // This outer transaction only checks the insert; MoveIt opens its own transaction
                // inside it, and the moves persist only once this outer transaction is committed
                // below.
                using (Transaction _Trans = mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                {
                    using (BlockReference _oBlockref = (BlockReference)_Trans.GetObject(_blockObjectId, OpenMode.ForRead))
                    {
                        // The first configured tag of the block is the check: if the lookup finds
                        // no such attribute on the picked insert, a message is shown instead of
                        // moving.
                        using (AttributeReference _oAttBasePoint = _BlockReference.dtGetAttributeObject(_oBlockref, _Trans, _cfg.getAttributeList(_blockName)[0]))
                        {
                            if (_oAttBasePoint == null)
                            {
                                System.Windows.Forms.MessageBox.Show(Resources.Res.edNoValidSelection);

                            }
                            else
                            {
                                // _blockName already holds the picked insert's name here, so
                                // MoveIt looks up that unit directly.
                                MoveIt(_oBlockref, ref _blockName);
                            }
                        }
                    }
                    _Trans.Commit();
                }
            }
            else
            {
                // Fresh-selection path: the insert and attribute ids come from the first pick made
                // in selectMovingAttributes.
                using (Transaction _Trans = mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                {
                    using (BlockReference _oBlockref = (BlockReference)_Trans.GetObject(_blockObjectId, OpenMode.ForRead))
                    {
                        using (AttributeReference _oAttBasePoint = (AttributeReference)_Trans.GetObject(_attObjectId, OpenMode.ForRead))
                        {
                            if (_oAttBasePoint == null)
                            {
                                System.Windows.Forms.MessageBox.Show(Resources.Res.edNoValidSelection);

                            }
                            else
                            {
                                // _blockName is still empty on this path, so MoveIt takes the name
                                // from the insert itself to find its unit.
                                MoveIt(_oBlockref, ref _blockName);
                            }
                        }
                    }
                    _Trans.Commit();
                }
            }
        }

        /// <summary>
        /// Moves the configured attributes of one insert as a rigid group: the first listed tag
        /// that exists on the insert is the base, a preview of all found attributes is dragged with
        /// a jig, and each attribute is then displaced so the base lands on the dragged point while
        /// the others keep their offsets to it. Nothing moves if the drag is not accepted.
        /// </summary>
        private static void MoveIt(BlockReference _blockRef, ref string _blockName)
        {
            // An empty name means the caller has not resolved the block, so the insert's own name
            // is used as the config key.
            if (_blockName == "")
            {
                _blockName = _blockRef.Name;
            }
            // Duplicate tags are removed while keeping first-occurrence order, and the result is
            // written back into the list getAttributeList returned; for example A, B, A becomes A,
            // B. Without this, a tag listed twice would add its id twice and be moved twice.
            var _attBaseNames = _cfg.getAttributeList(_blockName);
            List<string> _attBaseName = new List<string>();
            foreach (string _item in _attBaseNames)
            {
                if (!_attBaseName.Contains(_item))
                {
                    _attBaseName.Add(_item);
                }
            }
            _attBaseNames.Clear();
            foreach (string _item in _attBaseName)
            {
                _attBaseNames.Add(_item);
            }


            using (Transaction _Trans = mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
            {
                // Stays false until the first attribute found on the insert fixes the base offset;
                // tags missing from the insert are skipped and never become the base.
                bool _first = false;
                Vector3d _vecOld = new Vector3d(0, 0, 0);  
                Matrix3d _mxBlockInsert = Matrix3d.Identity;
                List<ObjectId> _attsIds = new List<ObjectId>();
                List<AttributeReference> _attCopy = new List<AttributeReference>();
                List<ObjectId> _textIds = new List<ObjectId>();
                List<Entity> _AttPowerRT = new List<Entity>();
                foreach (string _attName in _attBaseNames)
                {

                    using (AttributeReference _attBase = _BlockReference.dtGetAttributeObject(_blockRef, _Trans, _attName, false))
                    {
                        if (_attBase == null) continue;
                        if (!_first)
                        {
                            // _vecOld points from the base attribute back to the insert position,
                            // so _mxBlockInsert removes the insert-to-base offset.
                            _vecOld = _blockRef.Position.GetVectorTo(_attBase.Position).Negate();
                            _mxBlockInsert = Matrix3d.Displacement(_vecOld);
                            _first = true;
                        }
                        _attsIds.Add(_attBase.ObjectId);
                        DBText _text = _AttributReference.dtConvertToText(_attBase);
                        // The two shifts place each text relative to the base attribute: a text at
                        // P ends at P minus the base position. With the insert at (10,0), the base
                        // attribute at (12,3) and another at (12,1), the texts land at (0,0) and
                        // (0,-2).
                        _text.TransformBy(Matrix3d.Displacement(_blockRef.Position.GetVectorTo(Point3d.Origin)));
                        _text.TransformBy(_mxBlockInsert);
                        // Clones are collected as the contents of the preview block.
                        _AttPowerRT.Add((Entity)_text.Clone());
                        _textIds.Add(_text.ObjectId);
                    }
                }

                // The preview block has its base at the origin, so the base attribute's text sits
                // exactly on the insertion point of the reference created below.
                ObjectId _objIdAttsCopy = _Database.dtAddUnnamedBlock(mInitialize._db, _Trans, "U", _AttPowerRT, Point3d.Origin);

                Vector3d _mov = Vector3d.XAxis;

                // The preview reference starts at the insert position; the jig is given this
                // reference, and its Position after the drag is read as the target.
                using (var _blockRefAtts = new BlockReference(_blockRef.Position, _objIdAttsCopy))
                {
                    BlockRefMoveJig _jig = new BlockRefMoveJig(_blockRefAtts);

                    PromptResult _dragRes = mInitialize._ed.Drag(_jig);
                    // Leaving here disposes the transaction uncommitted, so the preview block
                    // definition added above is not kept and no attribute moves.
                    if (_dragRes.Status != PromptStatus.OK) return;
                    // This is the dragged distance measured from the insert position.
                    _mov = _blockRef.Position.GetVectorTo(_blockRefAtts.Position);
                }

                
                // Each attribute gets _mov plus the inverse insert-to-base offset, a net shift of
                // dragged point minus base position. Continuing the example, a drag to (20,5)
                // gives _mov (10,5) and a net shift of (8,2): the base goes to (20,5) and the
                // other attribute to (20,3).
                foreach (ObjectId _attId in _attsIds)
                {
                    using (AttributeReference _attMoved = (AttributeReference)_Trans.GetObject(_attId, OpenMode.ForWrite))
                    {
                        Matrix3d _mxMove = Matrix3d.Displacement(_mov);
                        _attMoved.TransformBy(_mxMove);
                        _attMoved.TransformBy(_mxBlockInsert);
                    }
                }
                // Commits into the caller's outer transaction, which must also commit for the
                // moves to remain.
                _Trans.Commit();  
            }
        }


        /// <summary>
        /// Prompts again and again until a pick is not OK, grouping picked tags by owning block
        /// name; the dictionary keeps one list per name, so picks on several inserts of the same
        /// block merge into one unit.
        /// </summary>
        private static List<MovingUnit> selectMovingAttributes(out ObjectId _attObjectId, out ObjectId _blockObjectId)
        {

            _myInit();
            _attObjectId = new ObjectId();
            _blockObjectId = new ObjectId();
            Dictionary<string, List<string>> _values = new Dictionary<string, List<string>>();

  
            string _msg = Resources.Res.edSelectAttributesForMoving;

            PromptNestedEntityResult _selectedItem = AcObjectExtensions._Editor.dtSelectAttribut(mInitialize._ed, _msg);
            while (_selectedItem != null && _selectedItem.Status == PromptStatus.OK)
            {
                using (Transaction _trans = mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                {
                    using (AttributeReference _attNested = (AttributeReference)_trans.GetObject(_selectedItem.ObjectId, OpenMode.ForRead))
                    {
                        string _nameAtt = _attNested.Tag;

                        ObjectId _ownerId = _attNested.OwnerId;
                        string _nameOwner = "";

                        // The attribute's owner is opened as a BlockReference, since a picked
                        // attribute belongs to an insert.
                        using (BlockReference _blockRef = (BlockReference)_trans.GetObject(_ownerId, OpenMode.ForRead))
                        {

                            _nameOwner = _blockRef.Name;
                            // Only the first pick sets both out ids; later picks never overwrite
                            // them.
                            if (_attObjectId.IsNull)
                            {
                                _blockObjectId = _blockRef.ObjectId;
                                _attObjectId = _attNested.ObjectId;
                            }
                        }
                        if (_values.ContainsKey(_nameOwner))
                        {
                            _values[_nameOwner].Add(_nameAtt.ToUpper());
                        }
                        else
                        {
                            _values.Add(_nameOwner, new List<string> { _nameAtt });
                        }
                    }
                }
                _selectedItem = AcObjectExtensions._Editor.dtSelectAttribut(mInitialize._ed, _msg);
            }

            // One MovingUnit per block name, in dictionary enumeration order.
            return createMonvingUnits(_values);
        }
        /// <summary>
        /// Builds a unit for the given block name from repeated picks, keeping only attributes
        /// owned by the given insert id; the tags are stored in upper case.
        /// </summary>
        private static MovingUnit selectMovingAttributesFromBlock(out ObjectId _attObjectId,ObjectId _blockObjectId,string _blockName)
        {

            _myInit();
            _attObjectId = new ObjectId();
            MovingUnit _movingUnit = new MovingUnit();
            _movingUnit.BlockName = _blockName;
            _movingUnit.Attributes = new List<string>();

            string _msg = Resources.Res.edSelectAttributesForMoving;

            PromptNestedEntityResult _selectedItem = AcObjectExtensions._Editor.dtSelectAttribut(mInitialize._ed, _msg);
            while (_selectedItem != null && _selectedItem.Status == PromptStatus.OK)
            {
                using (Transaction _trans = mInitialize._ed.Document.Database.TransactionManager.StartTransaction())
                {
                    using (AttributeReference _attNested = (AttributeReference)_trans.GetObject(_selectedItem.ObjectId, OpenMode.ForRead))
                    {
                        string _nameAtt = _attNested.Tag;

                        ObjectId _ownerId = _attNested.OwnerId;
                        // Picks on other inserts, even of the same block, are dropped because the
                        // owner id must match exactly.
                        if (_blockObjectId == _ownerId)
                        {
                            _movingUnit.Attributes.Add(_nameAtt.ToUpper());
                            if (_attObjectId.IsNull)
                            {
                                _attObjectId = _attNested.ObjectId;
                            }
                        }


                    }
                }
                _selectedItem = AcObjectExtensions._Editor.dtSelectAttribut(mInitialize._ed, _msg);
            }

            return _movingUnit;
        }




        /// <summary>
        /// Turns each name-to-tags entry into a MovingUnit, passing the tag list itself.
        /// </summary>
        private static List<MovingUnit> createMonvingUnits(Dictionary<string, List<string>> _data)
        {
            List<MovingUnit> _movingUnits = new List<MovingUnit>();
            foreach (KeyValuePair<string, List<string>> _item in _data)
            {
                _movingUnits.Add(new MovingUnit(_item.Key, _item.Value));
            }
            return _movingUnits;
        }

        /// <summary>
        /// Asks for one insert and returns its block name and id; on a cancelled or failed prompt
        /// the name stays empty and the id stays null.
        /// </summary>
        public static string selectBlock(string _msg, List<MovingUnit> _movingUnits, out ObjectId _objectId)
        {
            string _brName = "";
            _objectId = new ObjectId();
            _myInit();
            using (Transaction _trans = mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptEntityResult _selectedObj = AcObjectExtensions._Editor.dtSelectInsert(mInitialize._ed, _msg);
                if (_selectedObj.Status == PromptStatus.OK)
                {

                    ObjectId _objId = _selectedObj.ObjectId;
                    using (BlockReference _br = (BlockReference)_trans.GetObject(_objId, OpenMode.ForRead, false))
                    {
                        _brName = _br.Name;
                        _objectId = _br.ObjectId;
                    }

                }
                _trans.Commit();
            }

            return _brName;
        }

        /// <summary>
        /// Runs the sync on the current drawing's database after initialisation.
        /// </summary>
        public static void AttSyncX_RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
            _Settings = Properties.Settings.Default;

            _myInit();

            AttSyncX_RunTool(mInitialize._db);
        }
        /// <summary>
        /// Collects block definitions to sync, either the one behind a picked insert or every
        /// definition returned by dtGetBlocks, keeps only those whose IsToSync is set, asks whether
        /// to delete missing attributes and whether to add new ones, and calls SyncAttributes on
        /// each with both answers.
        /// </summary>
        public static void AttSyncX_RunTool(Database _db)
        {
            _Settings = Properties.Settings.Default;

            using (Transaction _trans = _db.TransactionManager.StartTransaction())
            {

                List<BlocksWithAttributeProperties> _blocksWithAttr = new List<BlocksWithAttributeProperties>();


                PromptEntityOptions peo = new PromptEntityOptions("\n" + Resources.Res.edSelectBlockReference);
                peo.SetRejectMessage(Resources.Res.edNoBlockSelect);
                peo.AddAllowedClass(typeof(BlockReference), true);
                // Typing the All keyword instead of picking switches to collecting every
                // definition in the block table.
                peo.Keywords.Add(Resources.Res.edAll);
                peo.AppendKeywordsToMessage = true;

                PromptEntityResult per = mInitialize._ed.GetEntity(peo);

                bool _CollectionAll = false;
                if (per.Status == PromptStatus.OK || per.Status == PromptStatus.Keyword)
                {
                    if (per.Status == PromptStatus.Keyword) _CollectionAll = true;

                    else
                    {
                        using (BlockReference _br = (BlockReference)_trans.GetObject(per.ObjectId, OpenMode.ForRead))
                        {

                            // For a dynamic block the dynamic definition is used rather than the
                            // insert's own, possibly anonymous, definition.
                            ObjectId _btrId = _br.IsDynamicBlock ? _br.DynamicBlockTableRecord : _br.BlockTableRecord;

                            using (BlockTableRecord _btr = (BlockTableRecord)_trans.GetObject(_btrId, OpenMode.ForRead))
                            {
                                _blocksWithAttr.Add(new BlocksWithAttributeProperties(_btr, _trans));
                            }
                        }
                    }
                }
                else return;

                if (_CollectionAll)
                {
                    using (BlockTable _bt = (BlockTable)_trans.GetObject(_db.BlockTableId, OpenMode.ForRead))
                    {
                        foreach (ObjectId _btrId in _BlockTable.dtGetBlocks(_bt, _trans, false))
                        {
                            using (BlockTableRecord _btr = (BlockTableRecord)_trans.GetObject(_btrId, OpenMode.ForRead))
                            {
                                _blocksWithAttr.Add(new BlocksWithAttributeProperties(_btr, _trans));
                            }
                        }
                    }
                }

                // Definitions not flagged as needing sync are dropped before any question is
                // asked; with none left, no question is asked at all.
                _blocksWithAttr = _blocksWithAttr.Where(bd => bd.IsToSync).ToList();

                if (_blocksWithAttr.Count > 0)
                {
                    PromptKeywordOptions promtKeyword = new PromptKeywordOptions("\n" + Resources.Res.edDeleteMissingAttributes);
                    promtKeyword.Keywords.Add(Resources.Res.edYes);
                    promtKeyword.Keywords.Add(Resources.Res.edNo);
                    promtKeyword.Keywords.Default = Resources.Res.edYes;
                    promtKeyword.AppendKeywordsToMessage = true;

                    PromptResult promptResult = mInitialize._ed.GetKeywords(promtKeyword);
                    // A cancelled answer to either question skips the sync entirely, although the
                    // transaction is still committed.
                    if (promptResult.Status == PromptStatus.OK || promptResult.Status == PromptStatus.Keyword)
                    {
                        // Only the exact Yes keyword counts as yes.
                        bool _deleteAtt = (promptResult.StringResult == Resources.Res.edYes);

                        promtKeyword = new PromptKeywordOptions("\n" + Resources.Res.edAddNewAttributes);
                        promtKeyword.Keywords.Add(Resources.Res.edYes);
                        promtKeyword.Keywords.Add(Resources.Res.edNo);
                        promtKeyword.Keywords.Default = Resources.Res.edYes;
                        promtKeyword.AppendKeywordsToMessage = true;

                        promptResult = mInitialize._ed.GetKeywords(promtKeyword);
                        if (promptResult.Status == PromptStatus.OK || promptResult.Status == PromptStatus.Keyword)
                        {
                            bool _addNewAtt = (promptResult.StringResult == Resources.Res.edYes);

                            foreach (BlocksWithAttributeProperties _block in _blocksWithAttr)
                            {
                                _block.SyncAttributes(_trans, _deleteAtt, _addNewAtt);
                            }
                        }
                    }
                }

                _trans.Commit();
            }
        }



        //методы для конфигов

        public static void RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
            _Settings = Properties.Settings.Default;

            _myInit();
            // Lets the user pick a config template in the editor before the tool runs on the
            // current drawing.
            ConfigTemplate.SelectConfig(mInitialize._ed);
            RunTool(mInitialize._db);

        }
        public static void RunTool(Database _db)
        {
            _Settings = Properties.Settings.Default;

            using (Transaction _trans = _db.TransactionManager.StartTransaction())
            {


                _trans.Commit();
            }
        }
    }
}
