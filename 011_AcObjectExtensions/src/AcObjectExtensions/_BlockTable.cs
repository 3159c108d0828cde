/*
 * Helper methods over a drawing's block table, all working through a transaction the caller
 * supplies. They look up a record or its id by name and list the references of a named block. They
 * also filter the table's records into external references, layouts, ordinary blocks or block
 * names, and build a new block from given entities. When a name is missing, the lookups report
 * through AcMain.ErrorHandler and return null or ObjectId.Null instead of throwing. The listing
 * methods walk every record in the table and open each one for read to test its flags.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace AcObjectExtensions
{
    internal static class _BlockTable
    {

        
        internal static BlockTableRecord dtGetBlockTableRecord(this BlockTable _bt, Transaction _tr, string _Name)
        {
            BlockTableRecord _return = null;
            try
            {
                // The record comes back open for write. Any exception, whether from the name
                // indexer or from GetObject, leads to the error message and a null result.
                _return = (BlockTableRecord)_tr.GetObject(_bt[_Name], Teigha.DatabaseServices.OpenMode.ForWrite);
            }
            catch
            {
                AcMain.ErrorHandler.PrintError(new Exception("Block \"" + _Name + "\" wurde nicht gefunden!"));
            }
            return _return;
        }




        internal static ObjectId dtGetBlockTableRecordId(this BlockTable _bt, Transaction _tr, string _Name)
        {
            ObjectId _return = ObjectId.Null;
            try
            {
                // Only the indexer is used, so the record itself is not opened; a missing name
                // yields ObjectId.Null after the error is printed.
                _return = _bt[_Name];
            }
            catch
            {
                AcMain.ErrorHandler.PrintError(new Exception("Block \"" + _Name + "\" wurde nicht gefunden!"));
            }
            return _return;
        }




        /// <summary> 
        /// Gibt die ObjektIds aller Referenzen eines Block zurück. 
        /// </summary> 
        /// <param name="_bt"></param> 
        /// <param name="_tr"></param> 
        /// <param name="_Name"></param> 
        /// <returns></returns> 
        internal static ObjectIdCollection dtGetBlockReferenzen(this BlockTable _bt, Transaction _tr, string _Name)
        {
            ObjectIdCollection _return = null;
            BlockTableRecord _btr = null;
            try
            {
                // If the name is missing, _btr stays null, the reference lookup below is skipped
                // and the method returns null, not an empty collection.
                _btr = (BlockTableRecord)_tr.GetObject(_bt[_Name], OpenMode.ForRead);
            }
            catch
            {
                AcMain.ErrorHandler.PrintError(new Exception("Block \"" + _Name + "\" wurde nicht gefunden!"));
            }
            if (_btr != null)
            {
                // The first argument false asks for references reached through other blocks as
                // well as direct ones; the second, also false, asks for no forced validity check.
                _return = _btr.GetBlockReferenceIds(false, false);
                _btr.Close();
            }
            return _return;
        }



        /// <summary> 
        /// Gibt die ObjectIds der im BlockTable enthaltenen Xrefs und Overlays zurück. 
        /// </summary> 
        /// <param name="_bt"></param> 
        /// <param name="_tr"></param> 
        /// <returns></returns> 
        internal static ObjectIdCollection dtGetXrefs(this BlockTable _bt, Transaction _tr)
        {
            ObjectIdCollection _return = new ObjectIdCollection();
            foreach (ObjectId _id in _bt)
            {
                BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_id, OpenMode.ForRead);
                // Attached external references and overlays are both collected; other records are
                // skipped.
                if (_btr.IsFromExternalReference || _btr.IsFromOverlayReference) _return.Add(_id);
                _btr.Close();
            }
            return _return;
        }





        /// <summary> 
        /// Gibt die ObjectIds der BlockTableRecords des Layout zurück. 
        /// </summary> 
        /// <param name="_bt"></param> 
        /// <param name="_tr"></param> 
        /// <returns></returns> 
        internal static ObjectIdCollection dtGetLayouts(this BlockTable _bt, Transaction _tr)
        {
            ObjectIdCollection _return = new ObjectIdCollection();
            foreach (ObjectId _id in _bt)
            {
                BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_id, OpenMode.ForRead);

                // IsLayout holds for the records behind model space and paper space layouts, not
                // for ordinary block definitions.
                if (_id.IsValid && !_id.IsErased && _btr.IsLayout) _return.Add(_id);
                _btr.Close();
            }
            return _return;
        }


        /// <summary> 
        /// Gibt alle BlockTable Ids der Bloecke (kein DimBloecke und anonyme usw...) nur der acNormalBlock... zurück. 
        /// </summary> 
        /// <param name="_bt"></param> 
        /// <param name="_tr"></param> 
        /// <param name="_IncludeAnonym"></param> 
        /// <returns></returns> 
        internal static ObjectIdCollection dtGetBlocks(this BlockTable _bt, Transaction _tr, bool _IncludeAnonym)
        {
            ObjectIdCollection _return = new ObjectIdCollection();
            foreach (ObjectId _id in _bt)
            {
                BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_id, OpenMode.ForRead);
                try
                {
                    // Layout records, attached references and overlays are excluded, so only
                    // ordinary definitions remain; anonymous ones are kept only when
                    // _IncludeAnonym is true.
                    if (_id.IsValid && !_id.IsErased && !_btr.IsLayout && !_btr.IsFromExternalReference && !_btr.IsFromOverlayReference)
                    {
                        if (_IncludeAnonym) _return.Add(_id);
                        else if (!_IncludeAnonym && !_btr.IsAnonymous) _return.Add(_id);
                    }
                }
                finally
                {
                    if (_btr != null) _btr.Dispose();
                }
            }
            return _return;
        }


        /// <summary> 
        /// Gibt die Blocknamen aller in der Block Tabelle befindlichen Blockreferenzen aus. 
        /// </summary> 
        /// <param name="_bt"></param> 
        /// <param name="_tr"></param> 
        /// <param name="_IncludeAnonym"></param> 
        /// <returns></returns> 
        internal static List<string> dtGetBlockNames(this BlockTable _bt, Transaction _tr, bool _IncludeAnonym)
        {
            // Same listing with external and overlay records left out.
            return _bt.dtGetBlockNames(_tr, _IncludeAnonym, false);
        }


        /// <summary>
        /// Also leaves out dependent names, for example records that come from an external
        /// reference; external references themselves only with _IncludeXRef set.
        /// </summary>
        internal static List<string> dtGetBlockNames(this BlockTable _bt, Transaction _tr, bool _IncludeAnonym, bool _IncludeXRef)
        {
            // Names come in the table's iteration order, with no sorting.
            List<string> _return = new List<string>();
            foreach (ObjectId _id in _bt)
            {
                BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_id, OpenMode.ForRead);


                if (_id.IsValid && !_id.IsErased && !_btr.IsLayout && (_IncludeXRef || (!_btr.IsFromExternalReference && !_btr.IsFromOverlayReference)))
                {
                    if (_IncludeAnonym || (!_IncludeAnonym && !_btr.IsAnonymous))
                    {
                        if (!_btr.IsDependent)
                            _return.Add(_btr.Name);
                    }
                }

                _btr.Close();
            }
            return _return;
        }


        /// <summary> 
        /// Erzeugt einen neuen Block mit den übergebenen Entities und gibt dessen ObjectId zurück. 
        /// </summary> 
        /// <param name="_db"></param> 
        /// <param name="_tr"></param> 
        /// <param name="_BlockName"></param> 
        /// <param name="_ToAddEntities"></param> 
        /// <param name="_BasePoint"></param> 
        /// <returns></returns> 
        internal static ObjectId dtAddBlock(this Database _db, Transaction _tr, string _BlockName, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            BlockTable _bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            ObjectId _boid = ObjectId.Null;
            try
            {
                // The indexer throws for an unknown name; the empty catch leaves _boid at
                // ObjectId.Null, which selects the creation branch. An existing block's id is
                // returned unchanged, and the given entities are not touched.
                _boid = _bt[_BlockName];
            }
            catch { }
            if (_boid == ObjectId.Null)
            {
                BlockTableRecord _btr = new BlockTableRecord();
                _btr.Name = _BlockName;

                Plane _pl = new Plane(_BasePoint, Vector3d.ZAxis);
                // With the Z axis as normal, this matrix moves the base point to the origin.
                // Example: base (10,5,0) maps an entity point (12,5,0) to (2,0,0), so the block's
                // insertion point matches the base point.
                Matrix3d _mx = Matrix3d.WorldToPlane(_pl);

                // Adding the record to the table yields the id that is returned, before any entity
                // is appended.
                _boid = _bt.Add(_btr);
                foreach (Entity _ent in _ToAddEntities)
                {
                    try
                    {
                        // An entity whose transform or append throws is skipped silently, and the
                        // loop goes on with the rest; the record is still created.
                        _ent.TransformBy(_mx);
                        _BlockTableRecord.dtAppendEntity(_btr, _tr, _ent);
                        _ent.Close();
                    }
                    catch { }
                }
                _btr.Close();
            }
            _bt.Close();
            return _boid;
        }
    }
}
