/*
 * Breaks block references into their parts inside a caller's open transaction. dtExplode collects
 * the entities of the referenced block definition and the reference's attributes converted to
 * text. It tags each one with the reference id and the id returned by the clip check.
 * dtExplodeToOwnerSpace instead lets the reference explode into new entities and appends them to
 * the space that owns it. dtExplodeRecursiv calls dtExplode and descends into each nested
 * reference, filling two caller-supplied lists with leaf entities and nested-to-parent reference
 * pairs. A reference with non-uniform scale is reported and yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace AcObjectExtensions
{
    internal static class _BlockReferenceExplode
    {
        /// <summary> 
        /// Löst den übergebenen Blockreferenz auf und gibt ein Liste der in der Blockdefinition enthaltenen Objekte 
        /// sowie der in Texte umgewandelten Attribute zurück. 
        /// </summary> 
        internal static List<EntitySpatialId> dtExplode(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects)
        {
            bool IsClippedBlockreference = false;
            ObjectId brCliId = ObjectId.Null;
            // The out id from the clip check is stored as SpfId on every element this method
            // returns, next to the reference's own id.
            IsClippedBlockreference = _BlockReference.dtIsClippedBlockreference(_br, _tr, out brCliId);
            Database _db = _br.Database;
            string _layer = _br.Layer;

            List<EntitySpatialId> _return = new List<EntitySpatialId> ();
            List<EntitySpatialId> _temp = new List<EntitySpatialId>();
            Scale3d scalefactor = _br.ScaleFactors;
            // Scale (2,2,2) passes; (2,1,2) fails, and the method returns an empty list before the
            // definition is opened and before any erase.
            if (!scalefactor.IsProportional())
            {
                // error 
                AcMain.ErrorHandler.PrintError(new System.Exception(_br.Name + " ungleichmäßig (" + scalefactor.X.ToString("#0.###") + " " + scalefactor.Y.ToString("#0.###") + " " + scalefactor.Z.ToString("#0.###") + ") skaliert. Auflösen nicht möglich!"));
                return _return;
            }

            ObjectId _btrid = ObjectId.Null;

            _btrid = _br.BlockTableRecord;
            // Opened for write, and the entities collected below are the definition's own database
            // objects rather than copies, so a change made through the result affects every
            // reference to this block.
            BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_btrid, OpenMode.ForWrite);
            foreach (ObjectId _id in _btr)
            {
                // Erased members of the definition are skipped entirely.
                if (!_id.IsErased)
                {
                    DBObject _dbo = _tr.GetObject(_id, OpenMode.ForRead);
                    // Exact type test: nested references and all other entity types are collected
                    // alike, opened for write. Only attribute definitions are left out, because
                    // attribute values come from the reference's attribute collection further
                    // down.
                    if (_dbo.GetType() == typeof(BlockReference))
                    {
                        _dbo.UpgradeOpen();
                        bool _IsMaster = (((BlockReference)_dbo).Name == "MASTER");

                        _temp.Add(new EntitySpatialId((Entity)_dbo, brCliId, _br.ObjectId));
                    }
                    else if (_dbo.GetType() != typeof(AttributeDefinition))
                    {
                        _dbo.UpgradeOpen();
                        _temp.Add(new EntitySpatialId((Entity)_dbo, brCliId, _br.ObjectId));
                    }
                    else _dbo.Close();
                }
            }
            _btr.Close();


            ObjectId _br_owner_id = _br.OwnerId;
            // Collected entities and converted attributes enter the result only when the owner id
            // is not marked erased or is null; otherwise the returned list stays empty, while the
            // erase step below still runs.
            if (!_br_owner_id.IsErased || _br_owner_id == ObjectId.Null)
            {
                #region Attribute 
                // Each attribute of the reference comes back as a DBText, and the erase flag is
                // passed along to the conversion.
                List<DBText> _all_frei_Texte = _AttributeCollection.dtConvertToText(_br.AttributeCollection, _tr, _EraseBlockReference);
                foreach (Entity _ent in _all_frei_Texte)
                {
                    // aufgelöste Texte auf ByLayer stellen. dafür sind sie nun da! 
                    _ent.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByLayer, 256);
                    // Example: a text on layer "0" from a reference on layer "WALL" moves to
                    // "WALL"; a text on any other layer keeps it.
                    if (_ent.Layer == "0") _ent.Layer = _layer;
                    _temp.Add(new EntitySpatialId(_ent, brCliId, _br.ObjectId));
                }
                #endregion

                foreach (EntitySpatialId _ent in _temp)
                {
                    _return.Add(_ent);
                }
            }

            // Any exception from Erase is swallowed, so the collected list is returned whether or
            // not the reference was removed.
            if (_EraseBlockReference)
            {
                try
                {
                    _br.Erase(true);
                }
                catch { }
            }


            return _return;
        }




        /// <summary> 
        /// Blockreferenz auflösen. 
        /// </summary> 
        /// <param name="_br"></param> 
        /// <param name="_tr"></param> 
        /// <param name="_EraseBlockReference"></param> 
        /// <returns></returns> 
        internal static List<Entity> dtExplodeToOwnerSpace(this BlockReference _br, Transaction _tr, bool _EraseBlockReference)
        {
            Database _db = _br.Database;
            ObjectId _owner_id = _br.OwnerId;
            // The owner record, for example model space, is opened for write even when scaling
            // fails, and it is closed at the end on both paths.
            BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_owner_id, OpenMode.ForWrite);

            List<Entity> _return = new List<Entity>();

            Matrix3d _mx = _br.BlockTransform;
            Scale3d scalefactor = _br.ScaleFactors;
            // On non-uniform scale only the error is printed, nothing is appended or erased, and
            // an empty list comes back.
            if (!scalefactor.IsProportional())
            {
                // error 
                AcMain.ErrorHandler.PrintError(new Exception(_br.Name + " ungleichmäßig (" + scalefactor.X.ToString("#0.###") + " " + scalefactor.Y.ToString("#0.###") + " " + scalefactor.Z.ToString("#0.###") + ") skaliert. Auflösen nicht möglich!"));
            }
            else
            {
                DBObjectCollection _OC = new DBObjectCollection();
                // Explode fills the collection with new entities already transformed by the
                // reference; they belong to no database until dtAppendEntity adds them to the
                // owner.
                _br.Explode(_OC);
                foreach (DBObject _DBO in _OC)
                {
                    Entity _ent = (Teigha.DatabaseServices.Entity)_DBO;
                    _BlockTableRecord.dtAppendEntity(_btr, _tr, _ent);

                    _return.Add(_ent);
                }

                if (_EraseBlockReference)
                {
                    // The reference may be open only for read, so it is upgraded before Erase.
                    _br.UpgradeOpen();
                    _br.Erase(true);
                }
            }

            _btr.Close();
            return _return;
        }




        /// <summary> 
        /// Löst die angegebene Blockreferenz bis zur letzten aufgelösten Blockreferenz. 
        /// Der rekursive Prozess stoppt an dieser Stelle 
        /// </summary> 
        /// <param name="_br"></param> 
        /// <param name="_tr"></param> 
        /// <param name="_EraseBlockReference"></param> 
        /// <param name="_CreateNewObjects"></param> 
        /// <returns></returns> 
        internal static List<EntitySpatialId> dtExplodeRecursiv(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects, ref List<EntitySpatialId> _return
          , ref List<BlockReferenceToOwner> _brtoo)
        {
            Database _db = _br.Database;

            // Erasing applies only to this reference; nested references belong to shared
            // definitions and are not erased.
            List<EntitySpatialId> _resultsofrun = _br.dtExplode(_tr, _EraseBlockReference, _CreateNewObjects);

            ObjectIdCollection _breIds = new ObjectIdCollection();
            // Example: reference A contains line L and reference B, and B's definition contains
            // circle C. For A, _resultsofrun is [L, B], so L goes to _return, (B, A) goes to
            // _brtoo, and the recursion adds C. Afterwards _return holds L and C, while the method
            // returns [L, B].
            foreach (EntitySpatialId _ent in _resultsofrun)
            {
                Entity _en = _ent.mEntity;
                // Only the exact BlockReference type is descended into; a type derived from it is
                // treated as a leaf entity and goes to _return.
                if (_en.GetType() == typeof(BlockReference))
                {
                    _breIds.Contains(((BlockReference)_en).ObjectId);
                    _breIds.Add(_en.ObjectId);

                    // The nested reference is paired with the reference whose definition contains
                    // it. Recursion then passes false for erasing, so nested references stay in
                    // their definitions.
                    _brtoo.Add(new BlockReferenceToOwner(_en.ObjectId, _br.ObjectId));
                    // rekursiv wieder abtauchen in den neuen Block 
                    _BlockReferenceExplode.dtExplodeRecursiv((BlockReference)_en, _tr, false, _CreateNewObjects, ref _return, ref _brtoo);
                }
                else
                {
                    _return.Add(_ent);
                }
            }
            // The returned list holds only this level's results, nested references included; the
            // full set of leaves is in _return.
            return _resultsofrun;
        }


        /// <summary> 
        /// BlockReference, Owner 
        /// </summary> 
        public struct BlockReferenceToOwner
        {
            /// <summary>
            /// Pairs a nested reference id with the id of the reference it was found under during
            /// recursive explode.
            /// </summary>
            private ObjectId _brId;
            private ObjectId _OwnerId;
            public ObjectId BlockReferenceId
            {
                get { return _brId; }
                set { _brId = value; }
            }
            public ObjectId BlockReferenceOwnerId
            {
                get { return _OwnerId; }
                set { _OwnerId = value; }
            }
            public BlockReferenceToOwner(ObjectId _bid, ObjectId _oid)
            {
                _brId = _bid;
                _OwnerId = _oid;
            }
        }

        /// <summary>
        /// Carries one result entity together with the clip-check id in SpfId and the id of the
        /// reference it was exploded from.
        /// </summary>
        public struct EntitySpatialId
        {
            private Entity _mEntity;
            private ObjectId _SpfId;
            private ObjectId _BlockReferenceId;
            public Entity mEntity
            {
                get { return _mEntity; }
                set { _mEntity = value; }
            }
            public ObjectId SpfId
            {
                get { return _SpfId; }
                set { _SpfId = value; }
            }
            public ObjectId BlockReferenceId
            {
                get { return _BlockReferenceId; }
                set { _BlockReferenceId = value; }
            }
            public EntitySpatialId(Entity _ent, ObjectId _spfid, ObjectId _brId)
            {
                _SpfId = _spfid;
                _mEntity = _ent;
                _BlockReferenceId = _brId;
            }
        }
    }
}
