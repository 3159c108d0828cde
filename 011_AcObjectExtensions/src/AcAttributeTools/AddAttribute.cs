/*
 * Adds attribute definitions to a block definition and gives every insert of that block matching
 * attribute references. AddAttributes() asks the user for a target insert and then for a source.
 * The source is either one attribute definition or an insert whose block definition supplies all
 * of its attribute definitions, and the chosen definitions are cloned in a read-only transaction.
 * The private overload gets the target definition id and those clones, drops every tag the target
 * already has (comparing upper-cased tags), and handles each remaining tag in one transaction. For
 * each such tag it appends a fresh clone to the definition and an AttributeReference to each
 * insert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Teigha;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;

using Bricscad;
using Bricscad.EditorInput;
using Bricscad.ApplicationServices;

namespace AcAttributeTools
{
    class AddAttribute : acMain.acMain
    {
        
               


        public static void AddAttributes()
        {

           
            // Fills the shared static _db, _doc and _ed; it must run first because the prompts
            // below use _ed and the transactions use _db.
            acMain.acMain._myInit();
            PromptEntityOptions _Pso =  new  PromptEntityOptions(Resources.Res.edSelInsertsAttributesAdd);
                _Pso.SetRejectMessage(Resources.Res.edNoInsertSelectRetry);
                _Pso.AllowObjectOnLockedLayer = false;
                // The second argument makes the filter match BlockReference exactly, so only
                // inserts can be picked as the target.
                _Pso.AddAllowedClass(typeof(BlockReference), true);
            PromptEntityResult _Per = _ed.GetEntity(_Pso);

            //
            if (_Per.Status != PromptStatus.OK)
                return;
            // The target is saved as an id here because _Per is overwritten by the second prompt.
            ObjectId _ObjectGet = _Per.ObjectId;


           
             // The options object is replaced, not amended, so this prompt accepts either an
             // insert or a single attribute definition.
             _Pso = new PromptEntityOptions(Resources.Res.edSelectInsertOrAttDefinition);
                _Pso.SetRejectMessage(Resources.Res.edNoInsertOrAttdefSelected);
                _Pso.AllowObjectOnLockedLayer = false;
                _Pso.AddAllowedClass(typeof(BlockReference), true);
                _Pso.AddAllowedClass(typeof(AttributeDefinition), true);
             _Per = _ed.GetEntity(_Pso);
             if (_Per.Status != PromptStatus.OK)
                 return;
             //


             List<AttributeDefinition> _AttribDefs = new List<AttributeDefinition>();
             ObjectId _BtrId = ObjectId.Null;
             using (Transaction _Tr = _db.TransactionManager.StartTransaction())
             {

                 // The target insert is opened only to learn which block definition it shows; that
                 // definition, not the insert, receives the new attributes.
                 using( BlockReference _bref = (BlockReference) _Tr.GetObject(_ObjectGet, OpenMode.ForRead))
                 {
                    _BtrId = _bref.BlockTableRecord;
                 }

                 // Types are compared exactly, in line with the exact-class filters of the prompt.
                 using( DBObject _obj = _Tr.GetObject(_Per.ObjectId, OpenMode.ForRead))
                 {
                     if (_obj.GetType() == typeof(AttributeDefinition))
                     {
                         // A clone is kept so the definitions outlive this transaction, which
                         // closes before they are used.
                         _AttribDefs.Add((AttributeDefinition) _obj.Clone());
                     }
                     else if (_obj.GetType() == typeof(BlockReference))
                     {
                         using(BlockTableRecord _btr = (BlockTableRecord) _Tr.GetObject(((BlockReference)_obj).BlockTableRecord, OpenMode.ForRead))
                         {
                             // Walks every entity of the source's block definition, skipping
                             // erased ids and cloning only exact AttributeDefinition entries; a
                             // source block without attribute definitions leaves the list empty,
                             // and nothing is added later.
                             foreach (ObjectId _attId in    _btr)
                             {
                                 if (!_attId.IsErased)
                                 {
                                     using( DBObject _ado =      _Tr.GetObject(_attId, OpenMode.ForRead))
                                     {
                                         if (_ado.GetType() == typeof(AttributeDefinition)) {
                                             _AttribDefs.Add((AttributeDefinition) _ado.Clone());
                                         }
                                     }
                                 }
                             }
                         }
                     }

                 }

             }

             //
             AddAttributes(_BtrId, _AttribDefs);   


        }



        /// <summary>
        /// Tags in _AttdefObjects must differ after upper-casing, since Hashtable.Add throws on a
        /// duplicate key and the transaction then ends uncommitted. Example: clones tagged A, B and
        /// C, with the target already holding b, leave A and C as missing, so two definitions are
        /// appended and each insert gains two attribute references.
        /// </summary>
        private static void AddAttributes(ObjectId _AppendToBtr, List<AttributeDefinition> _AttdefObjects)
        {

            using (Transaction _Tr = _db.TransactionManager.StartTransaction())
            {

                Hashtable _MyAttributes = new Hashtable();
                foreach (AttributeDefinition _ad in _AttdefObjects)
                {
                    _MyAttributes.Add(_ad.Tag.ToUpper(), _ad);
                }

                // _MyAttributes nach Stringvergleich von - _BlockAttribsDefNames
                List<AttributeDefinition> _AttsToBeWritten = new List<AttributeDefinition>();
                //  key beinhaltet die Keys zu denen Attribute im Block hinzugefügt werden mussen
                //--
                // * Stringvergleiche
                Hashtable _KeyDiffs = new Hashtable();
                // füllen mit allen .. dafür alle kopieren
                foreach (string _s in _MyAttributes.Keys)
                {
                    // _KeyDiffs starts as a full copy and shrinks to the missing tags, while
                    // _MyAttributes stays complete for the lookups below.
                    _KeyDiffs.Add(_s, _MyAttributes[_s]);
                }
                
                    // to get names Attributes
                    using (BlockTableRecord _Btr = (BlockTableRecord)_Tr.GetObject(_AppendToBtr, OpenMode.ForRead))
                    {
                        // Tags are read only from a definition that passes all five checks;
                        // otherwise nothing is removed and every collected tag counts as missing.
                        if (!_Btr.IsAProxy                 && 
                            !_Btr.IsErased                 &&
                             !_Btr.IsFromExternalReference &&
                             !_Btr.IsFromOverlayReference  &&
                             !_Btr.IsLayout
                            )
                        {
                            foreach (ObjectId _EntId in _Btr)
                            {
                                // Keys zum Stringvergleich
                                string  _Key = "";

                                // Every entity is opened, but only an attribute definition yields
                                // a tag; both sides are upper-cased, so a difference in case never
                                // causes a second copy.
                                using (Entity _ent = (Entity)_Tr.GetObject(_EntId, OpenMode.ForRead))
                                {
                                    if (_ent.GetType() == typeof(AttributeDefinition))
                                    {
                                        _Key = ((AttributeDefinition)_ent).Tag;
                                    }
                                }
                                // prüfung
                                if (_MyAttributes.Contains(_Key.ToUpper()))
                                {
                                    _KeyDiffs.Remove(_Key.ToUpper());
                                }
                            }
                        }// edof - OS-checks
                    }// edof - Using BtR
               
                    // 
                    if (_KeyDiffs.Count > 0)
                    {
                        // Nothing is removed from _KeyDiffs inside this loop, so enumerating it is
                        // allowed; Hashtable gives no fixed order, so the order in which new
                        // definitions are appended can vary.
                        foreach (string _s in _KeyDiffs.Keys)
                        {
                            if (_s != null)
                            {
                                AttributeDefinition _ad = null;
                                ObjectIdCollection _bRefObjIds = new ObjectIdCollection();
                                // The definition is reopened for write once per missing tag,
                                // within the same transaction.
                                using (BlockTableRecord _Btr = (BlockTableRecord)_Tr.GetObject(_AppendToBtr, OpenMode.ForWrite))
                                {
                                    // A new clone is appended each time, so the object held in the
                                    // list itself is never added to the database.
                                    _ad = (AttributeDefinition)((Entity)_KeyDiffs[_s]).Clone();
                                    _Btr.AppendEntity(_ad);
                                    _Tr.AddNewlyCreatedDBObject(_ad, true);
                                    // Collected after the append, so every insert, including
                                    // nested ones, gets the new attribute; inserts of the blocks
                                    // that hold a nested one are not inserts of this block.
                                    _bRefObjIds = _Btr.GetBlockReferenceIds(true, true);
                                }
                                foreach (ObjectId _id in _bRefObjIds)
                                {
                                    // A failure on one insert is swallowed, so the remaining
                                    // inserts still get their attribute.
                                    try
                                    {
                                        using (BlockReference _bRef = (BlockReference)_Tr.GetObject(_id, OpenMode.ForWrite))
                                        {
                                            using (AttributeReference _att = new AttributeReference())
                                            {
                                                // SetAttributeFromBlock copies the definition's
                                                // settings through the insert's transform; Position
                                                // is then set to the definition's position mapped by
                                                // the same BlockTransform.
                                                _att.SetAttributeFromBlock(_ad, _bRef.BlockTransform);
                                                _att.Position = _ad.Position.TransformBy(_bRef.BlockTransform);
                                                // The reference is added to the insert's collection
                                                // before AddNewlyCreatedDBObject registers it with
                                                // the transaction.
                                                _bRef.AttributeCollection.AppendAttribute(_att);
                                                _Tr.AddNewlyCreatedDBObject(_att, true);
                                            }
                                        }

                                    }
                                    catch
                                    {
                                        // Nicht hinzufügen 
                                        // *** FEHLER.Ursache bei BricsCad
                                        // Invalid use of a read-only instance
                                    }
                                }
                            }
                        }
                    } //ebnd - hinzufügen wunschaatributen
                
                // Commits the appended definitions and all references together; an exception
                // before this point leaves none of them in the drawing.
                _Tr.Commit();
            }
        }
    }
}
