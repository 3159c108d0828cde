using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;

namespace AcObjectExtensions
{
    internal static class _BlockReferenceExplode
    {
        public struct EntitySpatialId
        {
            private Entity _mEntity;
            private ObjectId _SpfId;
            private ObjectId _BlockReferenceId;

            public Entity mEntity { get { return this._mEntity; } set { this._mEntity = value; } }
            public ObjectId SpfId { get { return this._SpfId; } set { this._SpfId = value; } }
            public ObjectId BlockReferenceId { get { return this._BlockReferenceId; } set { this._BlockReferenceId = value; } }
            public EntitySpatialId(Entity _ent, ObjectId _spfid, ObjectId _brId)
            {
                this._SpfId = _spfid;
                this._mEntity = _ent;
                this._BlockReferenceId = _brId;
            }
        }

        public struct BlockReferenceToOwner
        {
            private ObjectId _brId;
            private ObjectId _OwnerId;

            public ObjectId BlockReferenceId { get { return this._brId; } set { this._brId = value; } }
            public ObjectId BlockReferenceOwnerId { get { return this._OwnerId; } set { this._OwnerId = value; } }

            public BlockReferenceToOwner(ObjectId _bid, ObjectId _oid)
            {
                this._brId = _bid;
                this._OwnerId = _oid;
            }
        }

        /// <summary>Löst einen Blockverweis auf und wandelt alle Objekte, die sich darin befinden, mit verbundenen Attributes in Texte um; Es wird der Blockverweis optional gelöscht
        /// </summary>
        internal static List<EntitySpatialId> dtExplode(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects)
        {
            ObjectId btrId = ObjectId.Null;
            // The out value becomes the SpfId on every returned entry; the boolean result of the
            // clip check is not used.
            _BlockReference.dtIsClippedBlockreference(_br, _tr, out btrId);
            Database db = _br.Database;
            string currentLayer = _br.Layer;
            List<EntitySpatialId> _return = new List<EntitySpatialId>();
            List<EntitySpatialId> _allSpaces = new List<EntitySpatialId>();
            Scale3d scl = _br.ScaleFactors;
            // Maßstab.IsUniaxial testet ob alle Faktoren negativ sind, was aber
            // z.B. Sinn macht, wenn man nur X und Y spiegelt. Daher testen wir auf Gleichmäßigkeit
            if (!scl.IsProportional())
            {
                // Non-uniform scale is only reported through the error handler, not thrown; the
                // caller then gets an empty list and the reference is never erased.
                Exception Unequal = new Exception(_br.Name + " ungleichmäßig (" +
                    scl.X.ToString("#0.###") + " " +
                    scl.Y.ToString("#0.###") + " " +
                    scl.Z.ToString("#0.###") + ") skaliert. Auflösen nicht möglich!");
                AcMain.ErrorHandler.PrintError(Unequal);
            }
            else
            {
                ObjectId btrOId = ObjectId.Null;
                btrOId = _br.BlockTableRecord;
                // The definition's own entities are collected, not copies: they stay opened for
                // write, are not transformed into the reference's space, and still belong to the
                // block definition.
                BlockTableRecord _records = (BlockTableRecord)_tr.GetObject(btrOId, OpenMode.ForWrite, false);
                foreach (ObjectId id in _records)
                {
                    // Erased members of the definition are skipped so they are never opened for
                    // write or returned.
                    if (id.IsErased == false)//024082017: hinzugefügt, nicht gelöschte Objekte sollen auch nicht verschoben werden: http://forums.autodesk.com/t5/net/explode-methode-in-einem-imagefill-oder-imageframe-etc-feld/td-p/3357236
                    {
                        DBObject o = _tr.GetObject(id, OpenMode.ForRead, false);
                        // Nested block references are added like any other entity;
                        // dtExplodeRecursiv relies on this to find and descend into them.
                        if (o.GetType() == typeof(BlockReference))
                        {
                            o.UpgradeOpen();
                            _allSpaces.Add(new EntitySpatialId((Entity)o, btrId, _br.ObjectId));
                        }
                        else if (o.GetType() == typeof(AttributeDefinition))
                        {
                            // Attribute definitions are left out; attribute values come from the
                            // reference's AttributeCollection further down instead.
                            o.Close();
                        }
                        else
                        {
                            o.UpgradeOpen();
                            _allSpaces.Add(new EntitySpatialId((Entity)o, btrId, _br.ObjectId));
                        }
                    }
                }
                _records.Close();

                ObjectId OwnerId = _br.OwnerId;
                // Entries are returned only when the owner is not erased or is null; otherwise the
                // collected entities are dropped, but the reference may still be erased below.
                if (!OwnerId.IsErased || OwnerId == ObjectId.Null)
                {
                    // The erase flag is passed on so the attribute conversion can treat attributes
                    // that go away with the reference.
                    List<DBText> _Texts = _AttributeCollection.dtConvertToText(_br.AttributeCollection, _tr, _EraseBlockReference);
                    foreach (Entity txt in _Texts)
                    {
                        // Color index 256 is ByLayer, so converted texts take their color from the
                        // layer.
                        txt.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(ColorMethod.ByLayer, 256); // ByLayer
                        // Texts on layer 0 would otherwise lose the reference's layer, so they
                        // move to the layer the reference was on.
                        if (txt.Layer == "0")
                        {
                            txt.Layer = currentLayer;
                        }
                        _allSpaces.Add(new EntitySpatialId(txt, btrId, _br.ObjectId));
                    }

                    foreach (EntitySpatialId _id in _allSpaces)
                    {
                        _return.Add(_id);
                    }
                }

                // Löschen der Blockreferenz
                if (_EraseBlockReference == true)
                {
                    try
                    {
                        // A failing erase is swallowed; the list built above is returned either
                        // way.
                        _br.Erase(true);
                    }
                    catch { }
                }

            }
            return _return;
        }
        /// <summary>Löst einen Blockverweis auf und wandelt alle Objekte, die sich darin befinden, in Objekte des aktuellen Ausgabebereichs um; Es wird der Blockverweis optional gelöscht.
        /// </summary>
        internal static List<Entity> dtExplodeToOwnerSpace(this BlockReference _br, Transaction _tr, bool _EraseBlockReference)
        {
            Database db = _br.Database;
            ObjectId OwnerId = _br.OwnerId;

            // The owner is opened for write because the exploded entities are appended to it; for
            // a reference inside another block definition this is that definition, not a layout.
            BlockTableRecord CurrentSpace = (BlockTableRecord)_tr.GetObject(OwnerId, OpenMode.ForWrite, false);
            List<Entity> _return = new List<Entity>();
            Matrix3d et = _br.BlockTransform;
            Scale3d scl = _br.ScaleFactors;

            // Maßstab.IsUniaxial testet ob alle Faktoren negativ sind, was aber
            // z.B. Sinn macht, wenn man nur X und Y spiegelt. Daher testen wir auf Gleichmäßigkeit
            if (!scl.IsProportional())
            {
                // As in dtExplode, unequal scaling only prints an error, and the owner is still
                // closed before an empty list is returned.
                Exception Unequal = new Exception(_br.Name + " ungleichmäßig (" +
                    scl.X.ToString("#0.###") + " " +
                    scl.Y.ToString("#0.###") + " " +
                    scl.Z.ToString("#0.###") + ") skaliert. Auflösen nicht möglich!");
                AcMain.ErrorHandler.PrintError(Unequal);
            }
            else
            {
                DBObjectCollection newEntities = new DBObjectCollection();
                _br.Explode(newEntities);
                foreach (DBObject newEnt in newEntities)
                {
                    Entity ent = (Entity)newEnt;
                    // Explode already places the parts in the owner's space.
                    CurrentSpace.dtAppendEntity(_tr, ent);
                    _return.Add(ent);
                }

                // Löschen der Blockreferenz
                if (_EraseBlockReference == true)
                {
                    // Upgrading is needed before Erase when the reference was passed in opened for
                    // read.
                    _br.UpgradeOpen();
                    _br.Erase(true);
                }
            }
            CurrentSpace.Close();
            return _return;
        }

        /// <summary>Löst eine Blockreferenz auf und fügt gefundene Entitäten zu _return hinzu. Sind weitere Blockreferenzen enthalten, wird die Funktion rekursiv mit diesen Blockreferenzen aufgerufen. _brtoo enthält die enthaltenen Blockreferenzen mit ihrer übergeordneten Blockreferenz.
        /// C# Versionsupdate 26082017</summary>
        internal static List<EntitySpatialId> dtExplodeRecursiv(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects, ref List<EntitySpatialId> _return, ref List<BlockReferenceToOwner> _brtoo)
        {
            Database db = _br.Database;
            // Erasing applies only to this reference; nested references belong to shared
            // definitions and are not erased.
            List<EntitySpatialId> _exploded = _br.dtExplode(_tr, _EraseBlockReference, _CreateNewObjects);
            ObjectIdCollection _contains = new ObjectIdCollection();
            foreach (EntitySpatialId _es in _exploded)
            {
                Entity _expEnt = _es.mEntity;
                // An exact type check: subclasses of BlockReference are not recursed into and go
                // to the flat result instead.
                if (_expEnt.GetType() == typeof(BlockReference))
                {
                    _contains.Add(_expEnt.ObjectId);
                    // Each nested reference is recorded with its parent before recursion, so
                    // _brtoo lists parents ahead of their children.
                    _brtoo.Add(new BlockReferenceToOwner(_expEnt.ObjectId, _br.ObjectId));
                    dtExplodeRecursiv((BlockReference)_expEnt, _tr, false, _CreateNewObjects, ref _return, ref _brtoo);
                }
                else
                {
                    _return.Add(_es);
                }
            }
            // Only this level's entries are returned, nested references included; the flat, fully
            // recursed result builds up in _return.
            return _exploded;
        }
    }
}
