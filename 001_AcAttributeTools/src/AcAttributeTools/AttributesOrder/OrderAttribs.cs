/*
 * Lets the user pick one block insert, shows that block's attribute tags in a reorder dialog, and
 * then rewrites the attribute order in the drawing. RunToolDialog reads the block name and tag
 * keys from the picked reference in a transaction it never commits, and hands the tags to
 * AcmAttribOrder. It wraps the confirmed order and the block name in a BlockWithAttrributOrder,
 * passing it first to SetAttributeOrder and then to SetAttdefOrder. SetAttributeOrder rebuilds the
 * attribute collections of matching inserts found in any block table record, while SetAttdefOrder
 * rebuilds the attribute definitions inside the block definition itself. Each of the two opens and
 * commits its own transaction.
 */
using System;
using System.Collections.Generic;
using AcAttributeTools.Resources;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using System.Reflection;

namespace AcAttributeTools.AttributesOrder
{
    class OrderAttribs : acMain.acMain
    {
        /// <summary>
        /// Runs the selection, the dialog and both reorder passes, and returns early on a cancelled
        /// prompt or a cancelled dialog.
        /// </summary>
        public static void RunToolDialog()
        {
            // Called first, before ToolMain.mInitialize._ed and _db are read; the other two public
            // methods do the same.
            _myInit();
            PromptEntityOptions _PEO = new PromptEntityOptions("\n" + Res.edSelectInsertExample);

            _PEO.SetRejectMessage("\n" + Res.edNoInsertSelectRetry);
            // Only block references pass the prompt; the true argument also admits types derived
            // from BlockReference.
            _PEO.AddAllowedClass(typeof(BlockReference), true);
            _PEO.AllowNone = false;

            PromptEntityResult _PER = ToolMain.mInitialize._ed.GetEntity(_PEO);
            if (_PER.Status == PromptStatus.Cancel)
            {
                return;
            }

            // Filled with the tag keys of the picked insert, in the order dtGetAttributes returns
            // them; that becomes the dialog's starting order.
            List<String> _AttValue = new List<string>();
            string _BlockName = "";
            using (Transaction _tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                 using (BlockReference _br = _tr.GetObject(_PER.ObjectId, OpenMode.ForRead) as BlockReference)
                {
                    try
                    {
                        // The name is read through reflection so the code also runs where
                        // BlockReference has no Name property; a null lookup or any exception
                        // simply leaves _BlockName empty.
                        var _piName = _br.GetType().GetProperty("Name");
                        if (_piName != null)
                        {
                            _BlockName = (String)(_piName.GetValue(_br, null));
                        }
                    } 
                    catch
                    {
                    }
                    finally
                    {
                        // An empty name from any of those cases is replaced by the name of the
                        // block table record the insert points to.
                        if (_BlockName == "")
                        {
                            using (BlockTableRecord _btr = _tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord)
                            {
                                _BlockName = _btr.Name;
                            }
                        }
                    }

                    AttributeCollection _attColl = _br.AttributeCollection;
                    // Only the dictionary keys are used here; SetAttributeOrder later matches the
                    // dialog result against keys from the same call.
                    Dictionary<string, object> _dicAtt = AcObjectExtensions._AttributeCollection.dtGetAttributes(_attColl, _tr, true);
                    foreach (string _str in _dicAtt.Keys)
                    {
                        _AttValue.Add(_str);
                    }
                }
                _tr.Dispose();
            }

            

            // The dialog lists the tags under the Res.Attributes header; ReturnValues holds the
            // reordered tags only after OK.
            AlnoDex.UI.AcmAttribOrder _AO = new AlnoDex.UI.AcmAttribOrder(Res.Attributes, _AttValue);
            {
                 System.Windows.Forms.DialogResult _DR = _AO.ShowDialog();
                 // Cancel returns before anything is written, so the drawing stays unchanged.
                 if (_DR == System.Windows.Forms.DialogResult.Cancel)
                 {
                     return;
                 }

                 _AttValue = _AO.ReturnValues;
                 _AO.Dispose();

                 // The block name from the picked insert decides which inserts and which
                 // definition get reordered.
                 BlockWithAttrributOrder _BD = new BlockWithAttrributOrder(_BlockName, _AttValue);
                 SetAttributeOrder(_BD);
                 // Definitions are reordered after the inserts, each call in its own committed
                 // transaction, so if this call throws the insert changes are already committed.
                 SetAttdefOrder(_BD);

            }
        }

        /// <summary>
        /// Walks every block table record and every entity in it, opening each for write, and for
        /// each insert of _BD.Name replaces its attribute references with clones arranged in the
        /// requested order.
        /// </summary>
        public static void SetAttributeOrder(BlockWithAttrributOrder _BD)
        {
            _myInit();
            using (Transaction _tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                using (BlockTable _bt = _tr.GetObject(ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead) as BlockTable)
                {
                    foreach (ObjectId _OID in _bt)
                    {
                        using (BlockTableRecord _btr = _tr.GetObject(_OID, OpenMode.ForWrite) as BlockTableRecord)
                        {
                            foreach (ObjectId _BTID in _btr)
                            {
                                using (Entity _ent = _tr.GetObject(_BTID, OpenMode.ForWrite) as Entity)
                                {
                                    String _BName = "";

                                    // Exact type test, so classes derived from BlockReference are
                                    // not handled here.
                                    if (_ent.GetType() == typeof(BlockReference))
                                    {
                                        BlockReference _br = _ent as BlockReference;
                                        {
                                            try
                                            {
                                                // Same name lookup as in RunToolDialog: reflection
                                                // first, and the block table record name when that
                                                // yields nothing.
                                                var _piName = _br.GetType().GetProperty("Name");
                                                if (_piName != null)
                                                {
                                                    _BName = (String)(_piName.GetValue(_br, null));
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            finally
                                            {
                                                if (_BName == "")
                                                {
                                                    BlockTableRecord _btr_bl = _tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
                                                    {
                                                        _BName = _btr_bl.Name;
                                                        _btr_bl.Close();
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Both names are upper-cased, so the block name match ignores
                                    // case.
                                    if (_ent.GetType() == typeof(BlockReference) && _BName.ToUpper() == _BD.Name.ToUpper())
                                    {
                                        AttributeCollection _Attcl = (_ent as BlockReference).AttributeCollection;

                                        // Values are cast to ObjectId below; entries are removed
                                        // as they are placed, so what remains are the tags not
                                        // named in the requested order.
                                        Dictionary<string, object> _dicAttRefs = AcObjectExtensions._AttributeCollection.dtGetAttributes(_Attcl, _tr, true);
                                        List<AttributeReference> _AttRefs = new List<AttributeReference>();

                                        // Requested tags come first in the given order, and names
                                        // the insert lacks are skipped. Example: order B, A
                                        // against an insert with A, B, C gives B, A, then C from
                                        // the leftover loop.
                                        foreach (string _AttR in _BD.AttributesWithOrder)
                                        {
                                            if (_dicAttRefs.ContainsKey(_AttR))
                                            {
                                                using (AttributeReference _attRefOld = _tr.GetObject((ObjectId)_dicAttRefs[_AttR], OpenMode.ForWrite) as AttributeReference)
                                                {
                                                    // Clones, not the existing objects, are what get
                                                    // appended back after dtDeleteAll runs on the
                                                    // collection.
                                                    _AttRefs.Add(_attRefOld.Clone() as AttributeReference);
                                                }

                                                _dicAttRefs.Remove(_AttR);
                                            }
                                        }


                                        // Leftover tags follow in the dictionary's enumeration
                                        // order.
                                        foreach (string _AttR in _dicAttRefs.Keys)
                                        {
                                            using (AttributeReference _attRefOld = _tr.GetObject((ObjectId)_dicAttRefs[_AttR], OpenMode.ForWrite) as AttributeReference)
                                            {
                                                _AttRefs.Add(_attRefOld.Clone() as AttributeReference);
                                            }
                                        }


                                        AcObjectExtensions._AttributeCollection.dtDeleteAll(_Attcl, _tr);

                                        foreach (AttributeReference _AttRef in _AttRefs)
                                        {
                                            // Each clone is appended and then registered with the
                                            // transaction so it is committed along with it.
                                            _Attcl.AppendAttribute(_AttRef);
                                            _tr.AddNewlyCreatedDBObject(_AttRef, true);
                                        }

                                       
                                    }
                                }
                            }

                        }
                    }
                }
                _tr.Commit();
                _tr.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the attribute definitions of the block definition named _BD.Name so their order
        /// in the record follows AttributesWithOrder.
        /// </summary>
        public static void SetAttdefOrder(BlockWithAttrributOrder _BD)
        {
            _myInit();
            using (Transaction _tr = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                using (BlockTable _bt = _tr.GetObject(ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead) as BlockTable)
                {
                    // The block table indexer looks the record up by name and throws when the name
                    // is not in the table, before anything has changed.
                    ObjectId _OID = _bt[_BD.Name];
                    using (BlockTableRecord _btr = _tr.GetObject(_OID, OpenMode.ForWrite) as BlockTableRecord)
                    {
                        Dictionary<string, AttributeDefinition> _dic = new Dictionary<string, AttributeDefinition>();
                        List<AttributeDefinition> _lstAD = new List<AttributeDefinition>();

                        foreach (ObjectId _BTID in _btr)
                        {
                            using (Entity _ent = _tr.GetObject(_BTID, OpenMode.ForWrite) as Entity)
                            {
                                // Each definition is cloned, keyed by its tag and the original
                                // erased, so once appended the clones are the only definitions
                                // left.
                                if (_ent.GetType() == typeof(AttributeDefinition))
                                {
                                    AttributeDefinition _ad = ((AttributeDefinition)_ent.Clone());
                                    // Dictionary.Add throws on a second definition with the same
                                    // tag; tags are matched case-sensitively against
                                    // AttributesWithOrder below.
                                    _dic.Add(_ad.Tag, _ad);
                                    _ent.Erase(true);
                                }
                            }
                        }

                        // Same placement rule as SetAttributeOrder: requested tags first,
                        // remaining definitions after them in dictionary order.
                        foreach(string _AttName in _BD.AttributesWithOrder)
                        {
                            if(_dic.ContainsKey(_AttName))
                            {
                                _lstAD.Add(_dic[_AttName]);
                                _dic.Remove(_AttName);
                            }
                        }

                        foreach (string _AttName in _dic.Keys)
                        {
                            _lstAD.Add(_dic[_AttName]);
                        }

                        foreach (AttributeDefinition _ad in _lstAD)
                        {
                            // Each clone is appended at the end of the record, after its other
                            // entities, and that appended sequence carries the new order.
                            _btr.AppendEntity(_ad);
                            _tr.AddNewlyCreatedDBObject(_ad, true);
                        }

                    }
                }
                _tr.Commit();
                _tr.Dispose();
            }

        }

    }

}
