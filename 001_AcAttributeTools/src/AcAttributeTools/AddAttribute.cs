/*
 * Adds attribute definitions to a block definition and attribute references to that block's
 * inserts. The user first picks a target block reference, then a source that is either another
 * block reference or a single attribute definition. Unattached clones of the source's attribute
 * definitions are collected in one read-only transaction. A second transaction appends to the
 * target's definition only those whose tag, ignoring case, is not already there, and gives every
 * direct insert of the block a matching attribute reference. The shared _db and _ed must be set by
 * _myInit before any of this runs.
 */
using sd = System.Drawing;
using sm = System.Windows.Media;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace AcAttributeTools {
        /// <summary>
        /// Inherits the static _db, _doc and _ed fields through acMain, so commands in this class
        /// use the document that was active when _myInit last ran.
        /// </summary>
        class AddAttribute : acMain.acMain {
                public static void AddAttributes() {
                        // Refreshes _db, _doc and _ed from the active document, because the
                        // prompts below use _ed and the transactions use _db.
                        _myInit();

                        PromptEntityOptions peo = new PromptEntityOptions(Resources.Res.edSelInsertsAttributesAdd);
                        peo.SetRejectMessage(Resources.Res.edNoInsertSelectRetry);
                        // Picks on locked layers are rejected, since the block definition and
                        // inserts are later opened for write.
                        peo.AllowObjectOnLockedLayer = false;
                        // The second argument asks for an exact type match, so only plain
                        // BlockReference objects are accepted, not types derived from it.
                        peo.AddAllowedClass(typeof(BlockReference), true);

                        PromptEntityResult per = _ed.GetEntity(peo);
                        if (per.Status != PromptStatus.OK)
                                return;
                        // Kept in its own variable because per is reused for the second pick and
                        // would otherwise lose the target.
                        ObjectId _TargetBlockReferenceId = per.ObjectId;

                        peo = new PromptEntityOptions(Resources.Res.edSelectInsertOrAttDefinition);
                        peo.SetRejectMessage(Resources.Res.edNoInsertOrAttdefSelected);
                        peo.AllowObjectOnLockedLayer = false;
                        peo.AddAllowedClass(typeof(BlockReference), true);
                        // The source may be a whole insert, which gives all its block's
                        // definitions, or one loose attribute definition.
                        peo.AddAllowedClass(typeof(AttributeDefinition), true);

                        per = _ed.GetEntity(peo);
                        if (per.Status != PromptStatus.OK)
                                return;

                        // Holds clones, not database objects, so the definitions remain usable
                        // after the transaction and its opened objects are disposed.
                        List<AttributeDefinition> _SourceAttdefObjects = new List<AttributeDefinition>();
                        // Füge die Block-Attributdefinitionen in _source ein - wenn der gewählte Befehl eine Block-Referenz ist.
                        ObjectId _TargetBtrId = ObjectId.Null;
                        // This transaction only reads and is never committed; it ends when
                        // disposed.
                        using (Transaction tr = _db.TransactionManager.StartTransaction()) {
                                // Only the target's BlockTableRecord id is taken, so attributes
                                // later go into the block definition and reach every insert, not
                                // just the picked one.
                                using (BlockReference _targetBlockreference = (BlockReference)tr.GetObject(_TargetBlockReferenceId, OpenMode.ForRead)) {
                                        _TargetBtrId = _targetBlockreference.BlockTableRecord;
                                }

                                // per now holds the second pick, the source.
                                using (DBObject _object = tr.GetObject(per.ObjectId, OpenMode.ForRead)) {
                                        // The exact type comparison means a subclass of
                                        // AttributeDefinition would not be collected.
                                        if (_object.GetType() == typeof(AttributeDefinition)) {
                                                // Clone gives a copy that is not in the database.
                                                _SourceAttdefObjects.Add((AttributeDefinition)_object.Clone());
                                        }

                                        if (_object.GetType() == typeof(BlockReference)) {
                                                using (BlockTableRecord _btr = (BlockTableRecord)tr.GetObject(((BlockReference)_object).BlockTableRecord, OpenMode.ForRead)) {
                                                        // Enumerating a BlockTableRecord yields the ids of
                                                        // the entities that make up the block definition.
                                                        foreach (ObjectId _oID in _btr) { 
                                                                // Erased members are skipped so deleted definitions
                                                                // are not copied.
                                                                if (!_oID.IsErased) {
                                                                        using (DBObject _obj = tr.GetObject(_oID, OpenMode.ForRead)) {
                                                                                if (_obj.GetType() == typeof(AttributeDefinition)) {
                                                                                        _SourceAttdefObjects.Add((AttributeDefinition)_obj.Clone());
                                                                                }
                                                                        }
                                                                }
                                                        }
                                                }
                                        }
                                }
                        }

                        // If the source gave no attribute definitions the list is empty, and the
                        // overload commits without changing anything.
                        AddAttributes(_TargetBtrId, _SourceAttdefObjects);
                }

                /// <summary>
                /// Appends the clones whose tags are missing from the block definition
                /// _AppendToBtr, then adds one attribute reference per appended definition to each
                /// direct insert of that block, all in one committed transaction.
                /// </summary>
                private static void AddAttributes(ObjectId _AppendToBtr, List<AttributeDefinition> _AttdefObjects) {
                        #region Alles was einzufügen ist, landet in Hashtable
                        using (Transaction tr = _db.TransactionManager.StartTransaction()) {
                                // Keys are upper-cased tags, so tag matching ignores case.
                                Hashtable _AttDefsHashtable = new Hashtable();
                                foreach (AttributeDefinition _att in _AttdefObjects) {
                                        // Hashtable.Add throws on a duplicate key, so two source
                                        // definitions whose tags differ only in case stop the
                                        // method before anything is committed.
                                        _AttDefsHashtable.Add(_att.Tag.ToUpper(), _att);
                                }

                                #region Erst alle schon vorhandenen Attribute entfernen

                                // The copy starts with every source tag; tags found in the target
                                // block are removed from it, leaving only those still to add.
                                Hashtable _AttDefsCopy = new Hashtable();
                                foreach (string _att in _AttDefsHashtable.Keys) {
                                        _AttDefsCopy.Add(_att, _AttDefsHashtable[_att]);
                                }

                                // BTR enthält die existierenden Attribute...
                                using (BlockTableRecord _btr = (BlockTableRecord)tr.GetObject(_AppendToBtr, OpenMode.ForRead)) {
                                        // wir laden nur einzelne, nicht xref´te blöcke
                                        if (!_btr.IsAProxy && !_btr.IsErased && !_btr.IsFromExternalReference && !_btr.IsFromOverlayReference && !_btr.IsLayout) {
                                                // Reached only for a plain local block definition
                                                // (not proxy, erased, external, overlay or layout);
                                                // otherwise no tags are removed from the copy.
                                                foreach (ObjectId _oID in _btr) {
                                                        // Entities that are not attribute definitions keep
                                                        // this empty tag.
                                                        string _actTag = "";
                                                        // Every member of a block table record is an entity,
                                                        // so the cast to Entity holds for each id.
                                                        using (Entity _entity = (Entity)tr.GetObject(_oID, OpenMode.ForRead)) {
                                                                // Ist das Objekt eine Attributdefinition?
                                                                if (_entity.GetType() == typeof(AttributeDefinition)) {
                                                                        _actTag = ((AttributeDefinition)_entity).Tag;
                                                                }
                                                        }
                                                        // Upper-casing here matches the keys, so an existing
                                                        // "Name" removes a source "NAME".
                                                        if (_AttDefsHashtable.Contains(_actTag.ToUpper())) {
                                                                _AttDefsCopy.Remove(_actTag.ToUpper());
                                                        }
                                                }
                                        }
                                }
                                #endregion

                                #region das resultierend einzufügende Attribut oder die Attribute anhängen

                                // When every source tag already exists, nothing is appended and
                                // the transaction is simply committed.
                                if (_AttDefsCopy.Count > 0) {
                                        foreach (string _tag in _AttDefsCopy.Keys) {
                                                ObjectIdCollection _refs = new ObjectIdCollection();
                                                AttributeDefinition _acAtt = null;
                                                // The record is reopened for write once per tag and
                                                // disposed before the inserts are changed.
                                                using (BlockTableRecord _newBtr = (BlockTableRecord)tr.GetObject(_AppendToBtr, OpenMode.ForWrite)) {
                                                        // A fresh clone is appended, so the object kept in
                                                        // the hashtable is never itself added to the
                                                        // database.
                                                        _acAtt = (AttributeDefinition)((Entity)_AttDefsCopy[_tag]).Clone();
                                                        _newBtr.AppendEntity(_acAtt);
                                                        // Registering the new entity with the transaction
                                                        // lets Commit write it and rolls it back if the
                                                        // transaction is not committed.
                                                        tr.AddNewlyCreatedDBObject(_acAtt, true);

                                                        // GetBlockReferenceIds(true, true) returns only
                                                        // inserts that place this block directly, not those
                                                        // reaching it through other nested blocks.
                                                        _refs = _newBtr.GetBlockReferenceIds(true, true);
                                                }

                                                // Each direct insert receives one new attribute
                                                // reference for the definition just appended.
                                                foreach (ObjectId _BrefID in _refs) {
                                                        // An exception for one insert is swallowed and the
                                                        // loop goes on, so the definition is still appended
                                                        // and other inserts still get their reference.
                                                        try {
                                                                using (BlockReference _bRef = (BlockReference)tr.GetObject(_BrefID, OpenMode.ForWrite)) {
                                                                        using (AttributeReference _newAr = new AttributeReference()) {
                                                                                // SetAttributeFromBlock copies the definition's
                                                                                // properties into the reference, using the insert's
                                                                                // block transform.
                                                                                _newAr.SetAttributeFromBlock(_acAtt, _bRef.BlockTransform);
                                                                                // The position is set to the definition's position
                                                                                // mapped into drawing space; for example, a
                                                                                // definition at (1,0) in an unrotated, unscaled
                                                                                // insert placed at (10,5) ends at (11,5).
                                                                                _newAr.Position = _acAtt.Position.TransformBy(_bRef.BlockTransform);

                                                                                // The reference is added to the insert's attribute
                                                                                // collection before being registered with the
                                                                                // transaction, which is the order AutoCAD expects
                                                                                // for new attribute references.
                                                                                _bRef.AttributeCollection.AppendAttribute(_newAr);
                                                                                tr.AddNewlyCreatedDBObject(_newAr, true);
                                                                        }
                                                                }
                                                        }
                                                        catch {
                                                        }
                                                }
                                        }
                                }
                                #endregion
                                // Commit writes the appended definitions and all new attribute
                                // references together.
                                tr.Commit();
                        }
                        #endregion
                }
        }
}
