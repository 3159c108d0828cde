/*
 * Reads a source DWG into a separate side database and copies its named block definitions into the
 * active document's database. It then writes a set of bitmaps for every record in that database's
 * block table into a directory. Each constructor checks the source path, chooses a working-drawing
 * path and runs one of two CreateThumbnailFromBlocks overloads, so all the work happens during
 * construction. The first overload first empties model space and erases non-layout block
 * definitions through DeleteAllBlockDefs, using Ms. The second skips that step and takes the main
 * bitmap size as a parameter. The directory string is joined directly with block names, so it must
 * end with a path separator.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using AcObjectExtensions;
using System.Linq;

namespace DWGbasedBlockBibo
{
    class GetBMPFromBlocks
    {

        /// <summary>
        /// Model-space record whose entities DeleteAllBlockDefs erases; it stays null unless a
        /// non-null record is passed to a constructor.
        /// </summary>
        private BlockTableRecord _ms;
        /// <summary>
        /// Path chosen by the constructor; it stays null if the constructor returns before reaching
        /// the assignment.
        /// </summary>
        private string _WorkingDrawing;
        /// <summary>
        /// Read by the first CreateThumbnailFromBlocks overload when it clears the target drawing,
        /// so setting it after construction has no effect on the bitmaps already written.
        /// </summary>
        public BlockTableRecord Ms
        {
            get { return _ms; }
            set { _ms = value; }
        }
        public string WorkingDrawing
        {
            get { return _WorkingDrawing; }
        }
        // Name andress and path of hte drawing to open
        private string _Zeichnung = "";


        /// <summary>
        /// Initialize a new GetBMPFromBlocks object
        /// </summary>
        public GetBMPFromBlocks(string FromZeichnungName, string TargetBmpPath, string TempDrawing, BlockTableRecord _ModeslSpace, bool _showMessage)
        {
            // Do some security checks
            if (FromZeichnungName.Trim() != "")
            {
                // The extension check is case-insensitive, because the name is lowercased first;
                // any failing check leaves the object with nothing done and no message shown.
                if (FromZeichnungName.ToLower().EndsWith(".dwg"))
                {
                    if (System.IO.File.Exists(FromZeichnungName))
                    {
                        // get active document
                        Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                        Database dbSource = doc.Database;
                        if (_ModeslSpace != null)
                        {
                            _ms = _ModeslSpace;
                        }
                        // With no TempDrawing given, the command refuses to run if the active
                        // document is a .dwg that already exists on disk, because its blocks would
                        // be erased and replaced; the message asks the user to open a new drawing
                        // with the New command and repeat the command.
                        if (TempDrawing == "" && dbSource.Filename.ToLower().EndsWith(".dwg") && System.IO.File.Exists(dbSource.Filename))
                        {
                            System.Windows.Forms.MessageBox.Show("Keine neue Zeichnung geöffnet!\n\nBitte öffnen Sie mit dem Befehl \"Neu\" eine neue Zeichnung\nund wiederholen Sie den Befehl!");
                            return;
                        }
                        if (TempDrawing == "")
                        {
                            // Builds something like the temp folder plus "a7Qx0kPz.dwg";
                            // GetTempPath ends with a separator, so plain concatenation gives a
                            // valid path.
                            _WorkingDrawing = System.IO.Path.GetTempPath() + GetTempDrawingName();
                        }
                        else
                        {
                            _WorkingDrawing = TempDrawing;
                        }
                        // Set the parameters
                        _Zeichnung = FromZeichnungName;
                        // Runs the whole export using the active document as the target;
                        // _Zeichnung must be set before this call because the worker reads it.
                        CreateThumbnailFromBlocks(doc, dbSource, TargetBmpPath, _showMessage);
                        return;
                    }

                }
            }
        }
        /// <summary>
        /// Same checks and path choice as the other constructor, but it forwards ImageSize as the
        /// main bitmap size and does not clear the target drawing first.
        /// </summary>
        public GetBMPFromBlocks(string FromZeichnungName, string TargetBmpPath, string TempDrawing, BlockTableRecord _ModeslSpace, int ImageSize, bool _showMessage)
        {
            // Do some security checks
            if (FromZeichnungName.Trim() != "")
            {
                if (FromZeichnungName.ToLower().EndsWith(".dwg"))
                {
                    if (System.IO.File.Exists(FromZeichnungName))
                    {
                        // get active document
                        Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                        Database dbSource = doc.Database;
                        if (_ModeslSpace != null)
                        {
                            _ms = _ModeslSpace;
                        }
                        if (TempDrawing == "" && dbSource.Filename.ToLower().EndsWith(".dwg") && System.IO.File.Exists(dbSource.Filename))
                        {
                            System.Windows.Forms.MessageBox.Show("Keine neue Zeichnung geöffnet!\n\nBitte öffnen Sie mit dem Befehl \"Neu\" eine neue Zeichnung\nund wiederholen Sie den Befehl!");
                            return;
                        }
                        if (TempDrawing == "")
                        {
                            _WorkingDrawing = System.IO.Path.GetTempPath() + GetTempDrawingName();
                        }
                        else
                        {
                            _WorkingDrawing = TempDrawing;
                        }
                        // Set the parameters
                        _Zeichnung = FromZeichnungName;
                        CreateThumbnailFromBlocks(doc, dbSource, TargetBmpPath, ImageSize, _showMessage);
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Erases every entity in _model, then marks every non-layout block definition in _dbtarget
        /// as erased. Objects are opened with Open/Close rather than through the transaction, so
        /// the commit only ends the transaction.
        /// </summary>
        private void DeleteAllBlockDefs(BlockTableRecord _model, Document _tempdoc, Database _dbtarget)
        {
            using (Transaction tr = _tempdoc.TransactionManager.StartTransaction())
            {
                try
                {
                    // If _model is null, this loop throws; the catch below swallows it, and the
                    // block-definition pass still runs.
                    foreach (ObjectId l in _model)
                    {
                        Entity ent = l.Open(OpenMode.ForWrite) as Entity;
                        ent.Erase();
                        ent.Close();
                    }
                }
                catch {}
                

                try
                {
                    BlockTable bt = (BlockTable)_dbtarget.BlockTableId.Open(OpenMode.ForRead);

                    foreach (ObjectId btrId in bt)
                    {
                        // Each record has its own try, so one definition that cannot be erased
                        // does not stop the rest from being processed.
                        try
                        {
                            BlockTableRecord btr = (BlockTableRecord)btrId.Open(OpenMode.ForRead);
                            if (!btr.IsLayout) // can't delete Layouts.
                            {
                                btr.UpgradeOpen();
                                btr.Erase();   // Not literal Erasing, just setting the deleted flag.
                            }
                            btr.Close();
                        }
                        catch
                        {
                        }
                    }
                    bt.Close();
                }
                catch {}
                tr.Commit();
            }
        }

        /// <summary>
        /// Reads the source drawing, collects its named block definitions, clears the target,
        /// clones each definition into it and writes five bitmaps per block-table record. The
        /// largest is 512×512.
        /// </summary>
        private void CreateThumbnailFromBlocks(Document _tempdoc, Database _dbtarget, string _BMPdir, bool _showMessage)
        {
            Editor ed = _tempdoc.Editor;

            string zeichnung = this._Zeichnung;
            // The arguments are no default drawing and no document, which is the form used for
            // reading a file in the background with ReadDwgFile.
            Database dbTemp = new Database(false, true);

            // Read the source drawing     
            dbTemp.ReadDwgFile(zeichnung, FileOpenMode.OpenForReadAndAllShare, true, "");

            string fileNameWithPath = _WorkingDrawing;
            try
            {
                // Any existing file at the working-drawing path is removed, and a failed delete is
                // ignored.
                if (System.IO.File.Exists(fileNameWithPath))
                {
                    System.IO.File.Delete(fileNameWithPath);
                }
            }
            catch { }

            // Collect the named block definitions of the source drawing
            ObjectIdCollection blockList = new ObjectIdCollection();

            // Dictionary of anonymous blocks and their target names
            Dictionary<ObjectId, string> dictXrefAnonymous = new Dictionary<ObjectId, string>();
            //Traverse block Table
            try
            {
                BlockTable bt = (BlockTable)dbTemp.BlockTableId.Open(OpenMode.ForRead);
                foreach (ObjectId id in bt)
                {
                    // Skips erased entries before opening them; the IsErased test inside the
                    // condition below checks the same thing on the opened record.
                    if (id.IsErased) continue;
                    using (BlockTableRecord btr = (BlockTableRecord)id.Open(OpenMode.ForRead))
                    {
                        // NOT Anonymous, NOT erased, NOT from an external reference, NOT a layout
                        if (!btr.IsAnonymous && !btr.IsErased && !btr.IsFromExternalReference && !btr.IsFromOverlayReference && !btr.IsLayout)
                        {
                            blockList.Add(id);
                        }
                    }
                }
                bt.Close();
            }
            catch { }

            // Delete all existing block-definitions form the temp doc
            DeleteAllBlockDefs(Ms, _tempdoc, _dbtarget);

            ObjectIdCollection objIdCol = new ObjectIdCollection();
            // lock the current document
            DocumentLock docLock = _tempdoc.LockDocument();
            // Temporary database to be used
            Database source = dbTemp;
            // Each entry is written out with Wblock and inserted under its mapped name; the
            // dictionary is created empty just above and nothing shown adds to it.
            foreach (KeyValuePair<ObjectId, string> pair in dictXrefAnonymous)
            {
                try
                {
                    Database dbSource = source.Wblock(pair.Key);
                    _dbtarget.Insert(pair.Value, dbSource, true);
                }
                catch { }
            }

            // Merge each block definition into the target database
            foreach (ObjectId id in blockList)
            {
                // Each definition is cloned on its own, so an exception for one block is caught
                // without skipping the others.
                ObjectIdCollection collection = new ObjectIdCollection();
                collection.Add(id);
                objIdCol = collection;
                try
                {
                    using (IdMapping map = new IdMapping())
                    {
                        // Replace means a definition of the same name already in the target is
                        // overwritten by the source version.
                        source.WblockCloneObjects(objIdCol, _dbtarget.BlockTableId, map, DuplicateRecordCloning.Replace, false);
                    }
                }
                catch { }
            }

            // Save the bitmaps while the document is locked
            using (docLock)
            {
                BlockTable bt = (BlockTable)_dbtarget.BlockTableId.Open(OpenMode.ForRead);
                //Traverse block Table
                foreach (ObjectId btrID in bt)
                {
                    // Loops over every record in the target, including layouts and anonymous
                    // blocks, not just the cloned ones; failures for a name are swallowed.
                    using (BlockTableRecord btr = (BlockTableRecord)btrID.Open(OpenMode.ForRead))
                    {
                        string name = btr.Name;
                        btr.Close();
                        try
                        {
                            // For block "Door" and directory "C:\bmp\", this writes
                            // "C:\bmp\Door.bmp", then Door_256, Door_32, Door_24 and Door_16, each
                            // square at the size given.
                            _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + ".bmp"), 512, 512, _showMessage);
                            _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_256.bmp"), 256, 256, _showMessage);
                            _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_32.bmp"),  32,  32, _showMessage);
                            _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_24.bmp"),  24,  24, _showMessage);
                            _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_16.bmp"),  16,  16, _showMessage);
                        }
                        catch { }
                    }
                }
                bt.Close();
            }

            // Forces the whole file into memory and releases the source file before the database
            // is disposed.
            dbTemp.CloseInput(true);
            dbTemp.Dispose();
        }

        /// <summary>
        /// Same flow as the other overload, with three differences: the target is not cleared
        /// first, the lock covers only bitmap writing, and the main bitmap uses ImageSize instead
        /// of 512.
        /// </summary>
        private void CreateThumbnailFromBlocks(Document _tempdoc, Database _dbtarget, string _BMPdir, int ImageSize, bool _showMessage)
        {
            Editor ed = _tempdoc.Editor;

            string zeichnung = this._Zeichnung;
            // The second argument is false here, unlike the other overload, so this database is
            // created as one associated with a document.
            Database dbTemp = new Database(false, false);

            // Read the source drawing
            dbTemp.ReadDwgFile(zeichnung, FileShare.ReadWrite, true, null);

            string fileNameWithPath = _WorkingDrawing;
            try
            {
                if (System.IO.File.Exists(fileNameWithPath))
                {
                    System.IO.File.Delete(fileNameWithPath);
                }
            }
            catch { }

            // Collect the named block definitions of the source drawing
            ObjectIdCollection blockList = new ObjectIdCollection();
            try
            {
                BlockTable bt = (BlockTable)dbTemp.BlockTableId.Open(OpenMode.ForRead);
                foreach (ObjectId id in bt)
                {
                    // Opened without using, so if a property read throws, the catch below ends the
                    // whole scan and this record stays open.
                    BlockTableRecord btr = (BlockTableRecord)id.Open(OpenMode.ForRead);
                    if (!btr.IsAnonymous && !btr.IsErased && !btr.IsFromExternalReference && !btr.IsFromOverlayReference && !btr.IsLayout)
                    {
                        blockList.Add(id);
                    }
                    btr.Close();
                }
                bt.Close();
            }
            catch { }

            // Merge each block definition into the target database
            foreach (ObjectId id in blockList)
            {
                ObjectIdCollection collection = new ObjectIdCollection();
                collection.Add(id);
                try
                {
                    using (IdMapping map = new IdMapping())
                    {
                        dbTemp.WblockCloneObjects(collection, _dbtarget.BlockTableId, map, DuplicateRecordCloning.Replace, false);
                    }
                }
                catch { }
            }

            // Save the bitmaps while the document is locked
            using (DocumentLock docLock = _tempdoc.LockDocument())
            {
                BlockTable bt = (BlockTable)_dbtarget.BlockTableId.Open(OpenMode.ForRead);
                foreach (ObjectId btrID in bt)
                {
                    BlockTableRecord btr = (BlockTableRecord)btrID.Open(OpenMode.ForRead);
                    string name = btr.Name;
                    btr.Close();
                    try
                    {
                        // The unsuffixed file takes the configured size, for example 32 gives
                        // "Name.bmp" at 32×32, while the suffixed files keep their fixed sizes.
                        _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + ".bmp"), ImageSize, ImageSize, _showMessage);
                        _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_256.bmp"), 256, 256, _showMessage);
                        _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_32.bmp"),  32,  32, _showMessage);
                        _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_24.bmp"),  24,  24, _showMessage);
                        _ScreenShot.dtBmpFromBlockSaveAs(_tempdoc, _dbtarget, name, (_BMPdir + name + "_16.bmp"),  16,  16, _showMessage);
                    }
                    catch { }
                }
                bt.Close();
            }

            dbTemp.CloseInput(true);
            dbTemp.Dispose();
        }

        /// <summary>
        /// Inverts every colour byte in place by locking the pixels as 24-bit RGB and replacing
        /// each byte v with 255 − v. It returns true even when locking fails, because that
        /// exception is swallowed.
        /// </summary>
        private static unsafe bool BitmapInvert(System.Drawing.Bitmap b)
        {
            try
            {
                System.Drawing.Imaging.BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                int stride = bmData.Stride;
                System.IntPtr Scan0 = bmData.Scan0;
                {

                    byte* p = (byte*)(void*)Scan0;
                    // Rows are padded to Stride bytes; for a width of 10 the row data is 30 bytes
                    // and the stride is 32, so 2 padding bytes are skipped after each row.
                    int nOffset = stride - b.Width * 3;
                    int nWidth = b.Width * 3;
                    for (int y = 0; y < b.Height; ++y)
                    {
                        for (int x = 0; x < nWidth; ++x)
                        {
                            p[0] = (byte)(255 - p[0]);
                            ++p;
                        }
                        p += nOffset;
                    }
                }
                b.UnlockBits(bmData);
            }
            catch { }
            Color xi = b.GetPixel(0,0);
            return true;
        }


        private static bool ThumbnailCallback() { return true; }

        /// <summary>
        /// Builds a name of 8 random characters from the pool below plus ".dwg", with a random
        /// generator seeded from the clock ticks.
        /// </summary>
        private string GetTempDrawingName()
        {
            //characters that can be used to create an random string 
            int NumberChars = 7;
            string textValues = "axfthnkolsxdfvbhjnztwdse";
            textValues += "0123456789";
            textValues += "QSCFTZJMKOPAYDCGBJMLIHZFRSW";
            string sRandomOfString = "";
            // Casting Ticks to int keeps only the low 32 bits, so the seed and the bounds can be
            // negative.
            int i = (int)System.DateTime.Now.Ticks;
            int lowerBound = i;
            int upperBound = i + textValues.Length;
            System.Random random = new System.Random(i);
            int min;
            int max;
            // The condition uses <=, so the loop runs 8 times, for min values 0 through 7, rather
            // than NumberChars times.
            for (min = 0; min <= NumberChars; min++)
            {
                max = random.Next(lowerBound, upperBound);
                // Next returns a value in [lowerBound, upperBound), so subtracting lowerBound
                // gives a valid index from 0 to textValues.Length − 1.
                sRandomOfString += textValues.Substring(max - lowerBound, 1);
            }
            return (sRandomOfString += ".dwg");
        }
    }
}
