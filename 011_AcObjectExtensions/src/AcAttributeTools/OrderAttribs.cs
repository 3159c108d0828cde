/*
 * Lets the user pick, in a dialog, a block and an ordered list of attribute definitions, adds any
 * of those definitions the block lacks, and then reorders the attributes to match. RunToolDialog
 * reads the chosen definitions, keeping their tags in dialog order and cloning them, looks up the
 * target block definition by name, and passes the clones to the private AddAttributes. That method
 * works like the one in AddAttribute: tags already present (compared upper-cased) are skipped, and
 * each missing one is appended to the definition and to every insert. The block name and ordered
 * tag list then go to SetAttributeOrder and SetAttdefOrder, in that order, after all transactions
 * have closed.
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
    class OrderAttribs : acMain.acMain
    {
        public static void RunToolDialog()
        {
            // Must run first: _db is passed to the dialog and used for the transaction below.
            acMain.acMain._myInit();
            AcAttributeTools.AttdefCopy.UI.AcmAttribOrder _acmOrder = new AcAttributeTools.AttdefCopy.UI.AcmAttribOrder(_db);
            System.Windows.Forms.DialogResult _dr = _acmOrder.ShowDialog();
            // Cancel ends the command before any transaction starts, so the drawing is unchanged;
            // any other result proceeds.
            if (_dr == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            // Key is the block name used for the block table lookup and for the ordering step;
            // Value holds attribute definition ids, whose list order becomes the tag order.
            KeyValuePair<string, List<ObjectId>> _retVal  = _acmOrder.ReturnValues;
            // The result is copied into _retVal first, and the dialog is not used after this call.
            _acmOrder.Dispose();

            List<AttributeDefinition> _AddAttributeDefs = new List<AttributeDefinition>();
            List<string> _OrderedTags = new List<string>();

            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                ObjectId _targetBtrId = ObjectId.Null;
                using (BlockTable _BlockTable = (BlockTable) _tr.GetObject(_db.BlockTableId, OpenMode.ForRead))
                {
                    foreach (ObjectId _AttdefId in _retVal.Value)
                    {
                        using (AttributeDefinition _Attdef = (AttributeDefinition) _tr.GetObject(_AttdefId, OpenMode.ForRead))
                        {
                            // Tags keep their original case here, while AddAttributes compares
                            // upper-cased tags; _OrderedTags keeps the dialog order.
                            _OrderedTags.Add(_Attdef.Tag);
                            // Clones are passed on, so the source definitions stay where they are;
                            // AddAttributes appends further clones of these.
                            _AddAttributeDefs.Add((AttributeDefinition) _Attdef.Clone());
                        }
                    }
                    // The block table indexer finds the definition by the name in the dialog
                    // result.
                    _targetBtrId =  _BlockTable[_retVal.Key];
                }
                // Add Attributes to Active Drawing Block
                AddAttributes(_targetBtrId, _AddAttributeDefs);
                //
                _tr.Commit();
            }

            //
            AttributesOrder.BlockWithAttrributOrder _bwao = new AttributesOrder.BlockWithAttrributOrder(_retVal.Key, _OrderedTags);


            // Runs after both transactions are closed; attribute references are ordered first,
            // then the definitions, both from the same name and tag list.
            AttributesOrder.OrderAttribs.SetAttributeOrder(_bwao);
            AttributesOrder.OrderAttribs.SetAttdefOrder(_bwao);
        }


        // Eigentlich gut aufgehoben in AddAttribs.cs
        private static void AddAttributes(ObjectId _AppendToBtr, List<AttributeDefinition> _AttdefObjects)
        {

            // All changes of this copy share one transaction; a duplicate upper-cased tag makes
            // Hashtable.Add throw before anything is written.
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
                    // _KeyDiffs is filled with every tag and later trimmed to the tags the target
                    // lacks.
                    _KeyDiffs.Add(_s, _MyAttributes[_s]);
                }

                // to get names Attributes
                using (BlockTableRecord _Btr = (BlockTableRecord)_Tr.GetObject(_AppendToBtr, OpenMode.ForRead))
                {
                    // A proxy, erased, external-reference, overlay or layout definition skips the
                    // tag scan, which leaves every tag in _KeyDiffs.
                    if (!_Btr.IsAProxy &&
                        !_Btr.IsErased &&
                         !_Btr.IsFromExternalReference &&
                         !_Btr.IsFromOverlayReference &&
                         !_Btr.IsLayout
                        )
                    {
                        foreach (ObjectId _EntId in _Btr)
                        {
                            // Keys zum Stringvergleich
                            string _Key = "";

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
                    foreach (string _s in _KeyDiffs.Keys)
                    {
                        if (_s != null)
                        {
                            AttributeDefinition _ad = null;
                            ObjectIdCollection _bRefObjIds = new ObjectIdCollection(); 
                            using (BlockTableRecord _Btr = (BlockTableRecord)_Tr.GetObject(_AppendToBtr, OpenMode.ForWrite))
                            {
                                // Each missing tag gets its own clone, which is appended and
                                // registered before the reference ids are gathered.
                                _ad = (AttributeDefinition) ((Entity)_KeyDiffs[_s]).Clone();
                                _Btr.AppendEntity(_ad);
                                _Tr.AddNewlyCreatedDBObject(_ad, true);
                                // Gathered after the append, while the definition is still open
                                // for write.
                                _bRefObjIds = _Btr.GetBlockReferenceIds(true, true);
                            }
                            foreach (ObjectId _id in _bRefObjIds)
                            {
                                // An error on a single insert is swallowed; that insert goes
                                // without the new attribute while the rest continue.
                                try
                                {
                                    using (BlockReference _bRef = (BlockReference)_Tr.GetObject(_id, OpenMode.ForWrite))
                                    {
                                        using (AttributeReference _att = new AttributeReference())
                                        {
                                            // Same placement as in AddAttribute: settings are
                                            // copied through BlockTransform, then the position is
                                            // set to the definition's position transformed by it.
                                            _att.SetAttributeFromBlock(_ad, _bRef.BlockTransform);
                                            _att.Position = _ad.Position.TransformBy(_bRef.BlockTransform);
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

                // When called from RunToolDialog, this commit is nested inside the caller's _tr.
                _Tr.Commit();
            }
        }
    }
}
