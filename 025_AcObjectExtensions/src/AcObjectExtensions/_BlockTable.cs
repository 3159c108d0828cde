/*
 * Extension helpers that read a drawing's block table inside a caller's transaction. They look up
 * a block definition or its id by name, list the references to a named block, list xref, layout or
 * ordinary block definitions or their names, and create a named block from entities. Name lookups
 * use the table indexer; when it fails, they print an error through AcMain.ErrorHandler and return
 * null or ObjectId.Null instead of throwing. The listing methods open each record for read, test
 * its flags, and close or dispose it before moving to the next. dtAddBlock leaves an existing
 * block of the same name unchanged and returns its id.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    internal static class _BlockTable
    {
        /// <summary>Liefert den Block Table Record zum Blocknamen
        /// C# Updateverdion 03082017</summary>
        internal static BlockTableRecord dtGetBlockTableRecord(this BlockTable _bt, Transaction _tr, string _Name)
        {
            // Stays null when the name is unknown, so callers must check the result before using
            // it.
            BlockTableRecord pItemRec = null;
            try
            {
                // The record is opened for write, so callers can edit the definition directly; an
                // unknown name makes the indexer throw, which is caught below.
                pItemRec = (BlockTableRecord)_tr.GetObject(_bt[_Name], OpenMode.ForWrite, false);
            }
            catch
            {
                AcMain.ErrorHandler.PrintError(new Exception("Block \"" + _Name + "\" wurde nicht gefunden!"));
            }
            return pItemRec;
        }

        internal static ObjectId dtGetBlockTableRecordId(this BlockTable _bt, Transaction _tr, string _Name)
        {
            // Returned unchanged as ObjectId.Null for an unknown name; the transaction is not used
            // here.
            ObjectId pItemRec = ObjectId.Null;
            try
            {
                pItemRec = _bt[_Name];
            }
            catch
            {
                AcMain.ErrorHandler.PrintError(new Exception("Block \"" + _Name + "\" wurde nicht gefunden!"));
            }
            return pItemRec;
        }

        /// <summary>Ermittelt die Blockreferenzen des Blocks mit dem angegebenen Namen
        /// C# Updateverdion 03082017</summary>
        internal static ObjectIdCollection dtGetBlockReferenzen(this BlockTable _bt, Transaction _tr, string _Name)
        {
            // Stays null when the block is missing, which differs from an empty collection for a
            // block with no references.
            ObjectIdCollection _blks = null;
            BlockTableRecord pItemRec = null;
            try
            {
                pItemRec = (BlockTableRecord)_tr.GetObject(_bt[_Name], OpenMode.ForRead, false);
            }
            catch
            {
                AcMain.ErrorHandler.PrintError(new Exception("Block \"" + _Name + "\" wurde nicht gefunden!"));
            }
            if (pItemRec != null)
            {
                // The first argument false asks for references nested inside other blocks as well,
                // not only direct ones.
                _blks = pItemRec.GetBlockReferenceIds(false, false);
                pItemRec.Close();
            }
            return _blks;
        }

        /// <summary>Ermittelt alle externen Referenzen
        /// C# Updateverdion 03082017</summary>
        internal static ObjectIdCollection dtGetXrefs(this BlockTable _bt, Transaction _tr)
        {
            ObjectIdCollection _return = new ObjectIdCollection();
            foreach (ObjectId id in _bt)
            {
                BlockTableRecord bt = (BlockTableRecord)_tr.GetObject(id, OpenMode.ForRead, false);
                // Both attached and overlaid xrefs are collected.
                if (bt.IsFromExternalReference == true || bt.IsFromOverlayReference == true)
                {
                    _return.Add(id);
                }
                bt.Close();
            }
            return _return;
        }
        /// <summary>liefert die Blockories BTR_* der Layouts (Modelspace + alle PapierALben)
        /// C# Updateverdion 03082017</summary>
        internal static ObjectIdCollection dtGetLayouts(this BlockTable _bt, Transaction _tr)
        {
            ObjectIdCollection _retLayouts = new ObjectIdCollection();

            foreach (ObjectId id in _bt)
            {
                BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(id, OpenMode.ForRead, false);
                // Layout records are model space and each paper space; erased records are skipped.
                if (id.IsValid && !id.IsErased && btr.IsLayout)
                {
                    _retLayouts.Add(id);
                }
                btr.Close();
            }
            return _retLayouts;
        }
        
        /// <summary>Alle Blockdefinitionen ermitteln, außer xrefs und Layouts
        /// C# Updateverdion 03082017</summary>
        internal static ObjectIdCollection dtGetBlocks(this BlockTable _bt, Transaction _tr, bool _IncludeAnonym)
        {
            ObjectIdCollection _blks = new ObjectIdCollection();
            foreach (ObjectId id in _bt)
            {
                BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(id, OpenMode.ForRead, false);
                try
                {
                    // Unlike dtGetBlockNames, dependent blocks are kept here.
                    if (id.IsValid && !id.IsErased && !btr.IsLayout && !btr.IsFromExternalReference && !btr.IsFromOverlayReference)
                    {
                        // This reduces to _IncludeAnonym || !btr.IsAnonymous, so anonymous blocks
                        // pass only when requested.
                        if (_IncludeAnonym || (!_IncludeAnonym && !btr.IsAnonymous))
                        {
                            _blks.Add(id);
                        }
                    }
                }
                finally
                {
                    if (btr != null)
                    {
                        // Done in finally so the record is released even if a flag check throws.
                        btr.Dispose();
                    }
                }
            }
            return _blks;
        }

        internal static List<string> dtGetBlockNames(this BlockTable _bt, Transaction _tr, bool _IncludeAnonym)
        {
            // Defaults to leaving xref definitions out.
            return dtGetBlockNames(_bt, _tr, _IncludeAnonym, false);
        }
        
        /// <summary>Namen aller Blockdefinitionen, außer xrefs, Layouts und abhängigen Blöcken
        /// C# Updateverdion 03082017</summary>
        internal static List<string> dtGetBlockNames(this BlockTable _bt, Transaction _tr, bool _IncludeAnonym, bool _IncludeXRef)
        {
            List<string> _blks = new List<string>();
            foreach (ObjectId id in _bt)
            {
                BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(id, OpenMode.ForRead, false);
                // Xrefs are left out unless _IncludeXRef is set; dependent blocks are always left
                // out.
                if (id.IsValid && !id.IsErased && !btr.IsLayout && (_IncludeXRef || (!btr.IsFromExternalReference && !btr.IsFromOverlayReference)))
                {
                    if (_IncludeAnonym || (!_IncludeAnonym && !btr.IsAnonymous))
                    {
                        if (btr.IsDependent == false)
                        {
                            _blks.Add(btr.Name);
                        }
                    }
                }
                btr.Close();
            }
            return _blks;
        }

        internal static ObjectId dtAddBlock(this Database _db, Transaction _tr, string _BlockName, List<Entity> _ToAddEntities, Point3d _BasePoint)
        {
            BlockTable bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite, false);
            ObjectId _r = ObjectId.Null;
            
            try
            {
                // The indexer throws for a missing name; the empty catch leaves _r as Null, which
                // means the block must be created.
                _r = bt[_BlockName];
            }
            catch { }

            // If the name already exists, _ToAddEntities are neither transformed nor added, and
            // the existing id is returned.
            if (_r == ObjectId.Null)
            {
                BlockTableRecord btr = new BlockTableRecord();
                btr.Name = _BlockName;
                Plane _plane = new Plane(_BasePoint, Vector3d.ZAxis);
                // Maps the base point to the block origin: with base (10,5,0), an entity point at
                // (12,5,0) ends up at (2,0,0) in block space.
                Matrix3d ecs = Matrix3d.WorldToPlane(_plane);
                // The record is added to the table first so it belongs to the database before
                // entities are appended to it.
                _r = bt.Add(btr);
                foreach (Entity e in _ToAddEntities)
                {
                    try
                    {
                        // An entity that fails to transform or append is skipped silently, and the
                        // rest are still added.
                        e.TransformBy(ecs);
                        btr.dtAppendEntity(_tr, e);
                        e.Close();
                    }
                    catch
                    {
                    }
                }
                btr.Close();
            }

            bt.Close();

            return _r;
        }
    }
}
