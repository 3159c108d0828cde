/*
 * Builds bitmap previews of the block definitions in a source DWG file, and all of the work runs
 * inside the constructor. Each constructor checks that the source path ends in ".dwg" and exists,
 * and then uses the active document as the target. It stores the source path and a working file
 * path, then calls one of two CreateThumbnailFromBlocks overloads. Both overloads read the source
 * into a side Database, copy its block definitions into the active drawing's database, and then
 * pass every block table record name there to the dtBmpFromBlockSaveAs extension at several pixel
 * sizes. Most failures are caught and ignored, so a block that fails simply produces no bitmaps.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using AcObjectExtensions;


namespace DWGbasedBlockBibo
{
    class GetBMPFromBlocks
    {


        /// <summary>
        /// Container whose entities the ImageSize overload erases before copying blocks in; it is
        /// set only when the constructor receives a non-null value, and stays null otherwise.
        /// </summary>
        private BlockTableRecord _ms;
        public BlockTableRecord Ms
        {
            get { return _ms; }
            set { _ms = value; }
        }

        /// <summary>
        /// Path computed by the constructor; the code here uses it only to delete any existing file
        /// at that location before the import.
        /// </summary>
        private string _WorkingDrawing;
        public string WorkingDrawing
        {
            get { return _WorkingDrawing; }
        }


        /// <summary>
        /// Source drawing path that the CreateThumbnailFromBlocks overloads read from.
        /// </summary>
        private string _Zeichnung = "";


        /// <summary>
        /// Whitespace-only, non-DWG or missing source paths fall through silently, and no bitmaps
        /// are written.
        /// </summary>
        public GetBMPFromBlocks(string FromZeichnungName, string TargetBmpPath, string TempDrawing, BlockTableRecord _ModeslSpace, bool _showMessage)
        {
            if (FromZeichnungName.Trim() != "")
            {
                if (FromZeichnungName.ToLower().EndsWith(".dwg") && File.Exists(FromZeichnungName))
                {
                    // The active document is both the lock target and the database the blocks are
                    // copied into, so the caller's open drawing gets modified.
                    Document _tempdoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                    Database _dbtarget = _tempdoc.Database;
                    if (_ModeslSpace != null)
                    {
                        _ms = _ModeslSpace;
                    }
                    // With no TempDrawing given, the code refuses to continue when the active
                    // drawing is already a saved DWG on disk. It shows a message asking the user
                    // to open a new drawing, because the blocks would otherwise be merged into a
                    // real file.
                    if (TempDrawing == "" && _dbtarget.Filename.ToLower().EndsWith(".dwg") && File.Exists(_dbtarget.Filename))
                    {
                        MessageBox.Show("Keine neue Zeichnung geöffnet!\n\nBitte öffnen Sie mit dem Befehl \"Neu\" eine neue Zeichnung\nund wiederholen Sie den Befehl!");
                        return;
                    }
                    if (TempDrawing == "")
                    {
                        // A random eight-character name in the system temp folder, for example
                        // "<temp>" + "aK3xZ9fQ.dwg".
                        _WorkingDrawing = Path.GetTempPath() + GetTempDrawingName();
                    }
                    else
                    {
                        _WorkingDrawing = TempDrawing;
                    }
                    _Zeichnung = FromZeichnungName;
                    // This overload writes the base bitmap at 512 x 512.
                    CreateThumbnailFromBlocks(_tempdoc, _dbtarget, TargetBmpPath, _showMessage);
                }
            }
        }//End Constructor


        /// <summary>
        /// Same checks as the other constructor; the only difference is that ImageSize sets the
        /// pixel size of the base bitmap instead of 512.
        /// </summary>
        public GetBMPFromBlocks(string FromZeichnungName, string TargetBmpPath, string TempDrawing, BlockTableRecord _ModeslSpace, int ImageSize, bool _showMessage)
        {
            if (FromZeichnungName.Trim() != "")
            {
                if (FromZeichnungName.ToLower().EndsWith(".dwg") && File.Exists(FromZeichnungName))
                {
                    Document _tempdoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                    Database _dbtarget = _tempdoc.Database;
                    if (_ModeslSpace != null)
                    {
                        _ms = _ModeslSpace;
                    }
                    if (TempDrawing == "" && _dbtarget.Filename.ToLower().EndsWith(".dwg") && File.Exists(_dbtarget.Filename))
                    {
                        MessageBox.Show("Keine neue Zeichnung geöffnet!\n\nBitte öffnen Sie mit dem Befehl \"Neu\" eine neue Zeichnung\nund wiederholen Sie den Befehl!");
                        return;
                    }
                    if (TempDrawing == "")
                    {
                        _WorkingDrawing = Path.GetTempPath() + GetTempDrawingName();
                    }
                    else
                    {
                        _WorkingDrawing = TempDrawing;
                    }
                    _Zeichnung = FromZeichnungName;
                    CreateThumbnailFromBlocks(_tempdoc, _dbtarget, TargetBmpPath, ImageSize, _showMessage);
                }
            }
        }//End Constructor


        /// <summary>
        /// Don't use the sourceDB's model space!!
        /// Use an empty database
        /// </summary>
        private void DeleteAllBlockDefs(BlockTableRecord _model, Document _tempdoc, Database _dbtarget)
        {
            //Blöcke im Quell-Modellbereich löschen
            using (Transaction tr = _tempdoc.TransactionManager.StartTransaction())
            {
                try
                {
                    // Erases every entity in the given container, using Open/Close rather than the
                    // transaction. One failure leaves the loop through the outer empty catch, so
                    // the entities after it stay in place.
                    foreach (ObjectId id in _model)
                    {
                        Entity en = (Entity)id.Open(OpenMode.ForWrite);
                        en.Erase();
                        en.Close();
                    }
                }
                catch { }


                //Blöcke die von der Quellzeichnung eingeladen wurden löschen
                //(Wie zum Beispiel ein unterliegender STLdraw Block)
                try
                {
                    // Runs after the entity pass, so block references in that container are gone
                    // before their definitions are erased.
                    BlockTable bt = (BlockTable)_dbtarget.BlockTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId id in bt)
                    {
                        try
                        {
                            BlockTableRecord btr = (BlockTableRecord)id.Open(OpenMode.ForRead);
                            // Layout records such as model and paper space are kept. Every other
                            // definition is erased, and any record whose open or erase throws is
                            // skipped by the inner catch.
                            if (!btr.IsLayout)
                            {
                                btr.UpgradeOpen();
                                btr.Erase();
                            }
                            btr.Close();
                        }
                        catch { }
                    }
                    bt.Close();
                }
                catch { }

                tr.Commit();
                tr.Dispose();
            }
        }




        /// <summary>
        /// ImportBlocks
        /// </summary>
        /// <param name="_db">
        /// In this Database should the block or blocks been inserted
        /// </param>
        /// <param name="_sourceDb">
        /// This is the database with the blocks we want to import
        /// </param>
        /// <param name="_BlockNamesForImport">
        /// Names of all blocks we want to import
        /// </param>
        /// <returns></returns>
        public bool ImportBlocks(Database _db, Database _sourceDb,  List<String> _BlockNamesForImport)
        {

            // An empty name list means "import every ordinary block". Names are upper-cased here
            // and again at the comparison, so "Door" in the list matches a record named "door".
            bool _all = (_BlockNamesForImport.Count == 0);
            bool _ret = false;
            List<String> _names = new List<string>();
            foreach (string _s in _BlockNamesForImport)
            {
                _names.Add(_s.ToUpper());
            }

            try
            {
                ObjectIdCollection _objids = new ObjectIdCollection();
                using (Transaction tr = _sourceDb.TransactionManager.StartTransaction())
                {
                    try
                    {
                        //Get the BlockTable of _sourceDb
                        BlockTable blkTbl = (BlockTable)tr.GetObject(_sourceDb.BlockTableId, OpenMode.ForRead, false);
                        //Loop through our collected ObjectIds..
                        foreach (ObjectId blkTblRecId in blkTbl)
                        {
                            BlockTableRecord blkRec = (BlockTableRecord)tr.GetObject(blkTblRecId, OpenMode.ForRead, false);
                            if (_names.Contains(blkRec.Name.ToUpper()))
                            {
                                _objids.Add(blkTblRecId);
                            }
                            else if (_all)
                            {
                                // Under the import-all case, anonymous, proxy, erased,
                                // external-reference, overlay and layout records are skipped.
                                // Explicitly named blocks bypass this filter.
                                if (!blkRec.IsAnonymous && !blkRec.IsAProxy && !blkRec.IsErased && !blkRec.IsFromExternalReference && !blkRec.IsFromOverlayReference && !blkRec.IsLayout)
                                {
                                    _objids.Add(blkTblRecId);
                                }
                            }
                            blkRec.Close();
                        }
                        blkTbl.Close();

                        if (_objids.Count > 0)
                        {
                            // Each block is cloned on its own with a fresh IdMapping, so a block
                            // that throws does not stop the others.
                            foreach (ObjectId _id in _objids)
                            {
                                try
                                {
                                    ObjectIdCollection _tempids = new ObjectIdCollection();
                                    _tempids.Add(_id);
                                    IdMapping _blkmap = new IdMapping();
                                    // DuplicateRecordCloning.Replace overwrites a same-named
                                    // definition already in _db with the source version.
                                    _sourceDb.WblockCloneObjects(_tempids, _db.BlockTableId, _blkmap, DuplicateRecordCloning.Replace, false);
                                    _ret = true;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    finally
                    {
                        tr.Dispose();
                    }
                }
            }
            catch
            {
            }
            // True when at least one block was cloned; false when none matched, every clone
            // failed, or reading the block table threw.
            return _ret;
        }//End Method ImportBlocks




        /// <summary>
        /// CreateThumbnailFromBlocks
        /// </summary>
        /// <param name="_tempdoc">
        /// Exportzeichnung (temporär) in der die Blöcke für die Bilder eingefügt werden
        /// </param>
        /// <param name="_dbtarget">
        /// Database - die wir nehmen (Arbeitsdatenbank)
        /// </param>
        /// <param name="_BMPdir">
        /// Bmp Pfad und Dateiname
        /// </param>
        private void CreateThumbnailFromBlocks(Document _tempdoc, Database _dbtarget, string _BMPdir, bool _showMessage)
        {
            Editor _ed = _tempdoc.Editor;
            string _wzgname = _Zeichnung;
            //Datenbank zu der Zeichnung in der der Block entsprechend der Bedingungen geändert wird
            Database _db = new Database(true, true);
            // The side database is built with default contents and read with code-page conversion
            // disabled. Any exception here leaves the method before the working file is touched.
            _db.ReadDwgFile(_wzgname, FileShare.ReadWrite, false, null);
            string _workingdwgfilename = _WorkingDrawing;
            try
            {
                // A locked or undeletable working file is ignored, and processing continues.
                if (File.Exists(_workingdwgfilename)) { File.Delete(_workingdwgfilename); }
            }
            catch { }
            using (_tempdoc.LockDocument())
            {
                Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                // doc.Database is the same active database as _dbtarget, so every ordinary block
                // from the source lands where the bitmap loop reads.
                ImportBlocks(doc.Database, _db, new List<String>());
            }


            using (_tempdoc.LockDocument())
            {
                BlockTable _bt = (BlockTable)_dbtarget.BlockTableId.Open(OpenMode.ForRead);
                // The loop walks every record in the target, including layout records and blocks
                // that were already there, not only the imported ones.
                foreach (ObjectId _id in _bt)
                {
                    BlockTableRecord _blkrec = (BlockTableRecord)_id.Open(OpenMode.ForRead);

                    string _bname = _blkrec.Name;
                    _blkrec.Close();
                    try
                    {
                        // File names are _BMPdir + block name + suffix with no separator added, so
                        // _BMPdir must end in one: "bmp/" and "Door" give "bmp/Door.bmp",
                        // "bmp/Door_256.bmp" and so on down to "bmp/Door_16.bmp". If one size
                        // throws, the catch skips the remaining sizes for that block.
                        _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + ".bmp", 512, 512, _showMessage);
                        _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_256.bmp", 256, 256, _showMessage);
                        _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_32.bmp", 32, 32, _showMessage);
                        _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_24.bmp", 24, 24, _showMessage);
                        _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_16.bmp", 16, 16, _showMessage);
                    }
                    catch { }

                }
                _bt.Close();
            }//using (_tempdoc.LockDocument())


            // Finishes reading the source file and releases it before the side database is
            // disposed.
            _db.CloseInput(true);
            _db.Dispose();
        }//End Method CreateThumbnailFromBlock


        /// <summary>
        /// CreateThumbnailFromBlocks Methode für Thumbnail creation
        /// </summary>
        private void CreateThumbnailFromBlocks(Document _tempdoc, Database _dbtarget, string _BMPdir, int ImageSize, bool _showMessage)
        {
            Editor _ed = _tempdoc.Editor;
            string _wzgname = _Zeichnung;
            //Datenbank zu der Zeichnung in der der Block entsprechend der Bedingungen geändert wird
            Database _db = new Database(false, false);
            _db.ReadDwgFile(_wzgname, FileShare.ReadWrite, true, null);
            string _workingdwgfilename = _WorkingDrawing;
            try
            {
                if (File.Exists(_workingdwgfilename)) { File.Delete(_workingdwgfilename); }
            }
            catch { }


            ObjectIdCollection coll = new ObjectIdCollection();
            try
            {
                ObjectId tbl = _db.BlockTableId;
                BlockTable _bt = (BlockTable)tbl.Open(OpenMode.ForRead);
                foreach (ObjectId _id in _bt)
                {
                    // Open the block table record
                    BlockTableRecord btr = (BlockTableRecord)_id.Open(OpenMode.ForRead);
                    // Only definitions that carry a preview icon are selected for copying. If
                    // reading the table throws, the collection stays partial or empty and the copy
                    // step below still runs.
                    if (btr.HasPreviewIcon)
                    {
                        coll.Add(_id);
                    }
                    btr.Close();
                }
                _bt.Close();
            }
            catch { }
            {
                IdMapping acIdMap = new IdMapping();
                // The target's existing entities in Ms and its non-layout block definitions are
                // erased first, so the bitmap loop sees mostly the freshly copied blocks.
                DeleteAllBlockDefs(Ms, _tempdoc, _dbtarget);
                // This copy is not wrapped in a try, so a failure propagates out of the
                // constructor.
                _db.WblockCloneObjects(coll, _dbtarget.BlockTableId, acIdMap, DuplicateRecordCloning.Replace, false);
                using (_tempdoc.LockDocument())
                {
                    BlockTable _bt = (BlockTable)_dbtarget.BlockTableId.Open(OpenMode.ForRead);
                    foreach (ObjectId _id in _bt)
                    {
                        BlockTableRecord _blkrec = (BlockTableRecord)_id.Open(OpenMode.ForRead);
                        string _bname = _blkrec.Name;
                        _blkrec.Close();
                        try
                        {
                            // The base image uses the caller's ImageSize, for example ImageSize
                            // 128 gives "Door.bmp" at 128 x 128. The four smaller sizes are fixed
                            // as in the other overload.
                            _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + ".bmp", ImageSize, ImageSize, _showMessage);
                            _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_256.bmp", 256, 256, _showMessage);
                            _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_32.bmp", 32, 32, _showMessage);
                            _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_24.bmp", 24, 24, _showMessage);
                            _tempdoc.dtBmpFromBlockSaveAs(_dbtarget, _bname, _BMPdir + _bname + "_16.bmp", 16, 16, _showMessage);
                        }
                        catch { }
                    }
                    _bt.Close();
                }//using (_tempdoc.LockDocument())


                // Releases the source file only after all bitmaps are written.
                _db.CloseInput(true);
                _db.Dispose();
            }
        }//End Method CreateThumbnailFromBlocks


        private static bool ThumbnailCallback()
        {
            return true;
        }



        /// <summary>
        /// GetTempDrawingName
        /// </summary>
        /// <returns></returns>
        private string GetTempDrawingName()
        {
            // The loop runs from 0 through _count inclusive, so it picks 8 characters.
            int _count = 7;

            // The pool holds 24 + 10 + 27 = 61 characters.
            String _abc = "axfthnkolsxdfvbhjnztwdse";
            _abc += "0123456789";
            _abc += "QSCFTZJMKOPAYDCGBJMLIHZFRSW";

            string _name = "";
            // The clock ticks are cast to int and used both as the seed and as the lower bound of
            // the draw range.
            int _min = (int)System.DateTime.Now.Ticks;
            int _max = _min + _abc.Length;
            Random _r2 = new Random(_min);
            for (int i = 0; i <= _count; i++)
            {
                // Next returns a value in [_min, _max), so subtracting _min yields an index from 0
                // to 60. For example, with _min = 1000 and a draw of 1005, the sixth pool
                // character is used.
                int _i = _r2.Next(_min, _max);
                _name += _abc.Substring(_i - _min, 1);
            }
            return _name + ".dwg";
        }//End Method GetTempDrawingName
    }//End Class GetBMPFromBlocks

}
