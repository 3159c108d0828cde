using System;
using System.Linq;
using System.Text;
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Drawing;
using acadApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AcObjectExtensions
{
    public static class _ScreenShot
    {
        /// <summary>
        /// The numeric values are fixed, so code that stores the value as a number keeps working.
        /// </summary>
        public enum BildFormat
        {
            Jpg = 0,
            BMP = 1
        }

        /// <summary>
        /// Creates a Screenshot bmp from the active drawing drawing and returns it as an array of bites
        /// </summary>
        /// <param name="_db">Current Database</param>
        /// <param name="PxX">max. screenshotsize in Pixel (X)</param>
        /// <param name="PxY">max. screenshotsize in Pixel (Y)</param>
        /// <returns>array of byte. empty if creation fails</returns>
        public static byte[] dtScreenShotByCurrentView(this Database _db, int PxX, int PxY)
        {
            // The format is fixed to BMP. The byte array stays empty when there is no active
            // document image or when encoding fails.
            BildFormat format = BildFormat.BMP;
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            byte[] tmpResult = new byte[0];
            Bitmap bitmap = doc.CapturePreviewImage((uint)PxX, (uint)PxY);
            if (bitmap != null)
            {
                try
                {
                    if (format == BildFormat.BMP)
                    {
                        System.IO.MemoryStream stream = new System.IO.MemoryStream();
                        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                        tmpResult = stream.ToArray();
                    }
                }
                catch
                {
                }
            }
            return tmpResult;
        }

        /// <summary>
        /// Creates a Screenshot of the active drawing and saves it to a file
        /// </summary>
        /// <param name="_db">Current Database</param>
        /// <param name="TargetFile">File Name of the Image</param>
        /// <param name="PxX">max. screenshotsize in Pixel (X)</param>
        /// <param name="PxY">max. screenshotsize in Pixel (Y)</param>
        /// <param name="_format">Targetfile Format</param>
        /// <param name="_Quality">Jpg Quality (1-100)</param>
        /// <returns>success</returns>
        public static bool dtScreenShotByCurrentView(this Database _db, string TargetFile, int PxX, int PxY, BildFormat _format, int _Quality)
        {
            // Captures the active document's view, whatever _db is.
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            bool result = false;
            Bitmap bitmap = doc.CapturePreviewImage((uint)PxX, (uint)PxY);
            if (bitmap != null)
            {
                // An existing file is deleted first. If the delete fails, Save still runs and may
                // fail as well, in which case false is returned.
                if (System.IO.File.Exists(TargetFile))
                {
                    try
                    {
                        System.IO.File.Delete(TargetFile);
                    }
                    catch
                    {
                    }
                }
                try
                {
                    if (_format == BildFormat.BMP)
                    {
                        // The BMP encoder is named explicitly, because Bitmap.Save(string) with no format
                        // argument picks the encoder from the bitmap's raw format, not from the file extension.
                        bitmap.Save(TargetFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else
                    {
                        SaveAsJPEG(TargetFile, bitmap, _Quality);
                    }
                    result = true;
                }
                catch
                {
                }
            }
            return result;
        }


        /// <summary>
        /// Creates a block screenshot as bmp and saves it to the file system.
        /// The currently active drawing would be used
        /// </summary>
        /// <param name="_doc">Current Document</param>
        /// <param name="_db">Current Database</param>
        /// <param name="BlockName">Name of the block to highlighted and hide all other </param>
        /// <param name="Dateiname">New Filename</param>
        /// <param name="PxX">max. screenshotsize in Pixel (X)</param>
        /// <param name="PxY">max. screenshotsize in Pixel (Y)</param>
        /// <param name="_showMessage">Show Message if Block does not exist</param>
        /// <returns></returns>
        public static bool dtBmpFromBlockSaveAs(this Document _doc, Database _db, string BlockName, string Dateiname, int PxX, int PxY, bool _showMessage)
        {
            bool result = false;
            if (_Database.dtBlockExist(_db, _doc.Editor, BlockName, _showMessage))
            {
                bool hasResult = _doc.dtCreateScreenShotFromBlock(_db, BlockName, Dateiname, PxX, PxY);
                if (hasResult)
                {
                    result = hasResult;
                }
            }
            return result;
        }

        /// <summary>Save an image as a jpg to the specified path</summary>
        /// <see cref="http://stackoverflow.com/a/9007748/141172"/>
        private static void SaveAsJPEG(string path, Bitmap bmp, long quality)
        {
            System.Drawing.Imaging.ImageCodecInfo info = GetJpegCodec();

            // Create an Encoder object based on the GUID

            // for the Quality parameter category.
            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

            // Create an EncoderParameters object.

            // An EncoderParameters object has an array of EncoderParameter

            // objects. In this case, there is only one

            // EncoderParameter object in the array.

            var parms = new System.Drawing.Imaging.EncoderParameters(1);

            // Save the bitmap as a JPEG file with the given quality level.
            parms.Param[0] = new System.Drawing.Imaging.EncoderParameter(myEncoder, quality);

            // GetJpegCodec can return null if no JPEG encoder is installed. Save would then throw,
            // and the caller would catch that and return false.
            bmp.Save(path, info, parms);

            return;
        }

        /// <summary>Returns a JPEG codec info.</summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetJpegCodec()
        {
            // The encoder is matched by MIME type, because the codec list differs from system to
            // system.
            System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in codecs)
            {
                if (codec.MimeType == "image/jpeg")
                    return codec;
            }
            return null;
        }

        private static bool dtCreateScreenShotFromBlock(this Document _doc,
                                                        Database _db,
                                                        string BlockName,
                                                        string TargetFile,
                                                        int PxX,
                                                        int PxY)
        {
            // Names containing '*' are rejected before anything is inserted, so no reference is
            // created for them.
            if (BlockName.Contains("*"))
                return false;
            bool result = false;

            Point3d p1, p2;
            Editor ed = _doc.Editor;
            Point3d center = new Point3d(0, 0, 0);
            ObjectId blockId = ObjectId.Null;
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                // Get Blockreference
                BlockTableRecord blckM = _db.dtGetBlockTableRecord(tr, BlockName);
                BlockReference blkR = blckM.dtInsert(tr, center);
                blockId = blkR.ObjectId;
                blkR.dtGetBoundingBoxFromBlockReference(out p1, out p2);
                ed.Regen();

                // Calculation Vector to move Block
                Vector3d moveZero = new Vector3d(center.X, center.Y, center.Z);
                // moveZero moves the block's bounding-box minimum to the origin. diff is the size
                // of the box. For example, a box from (10,5) to (30,15) moves by (-10,-5) and then
                // spans (0,0) to (20,10).
                moveZero = moveZero.Subtract(new Vector3d(p1.X, p1.Y, p1.Z));
                // Calculation Vector to set View
                Vector3d diff = new Vector3d(p2.X, p2.Y, p2.Z);
                diff = diff.Subtract(new Vector3d(p1.X, p1.Y, p1.Z));

                blkR.UpgradeOpen();
                p1 = center;
                blkR.Position = blkR.Position + moveZero;
                p2 = p1 + diff;

                ViewTableRecord view = new ViewTableRecord();
                Point3d centerArea = p1 + (p2 - p1) / 2;
                view.CenterPoint = new Point2d(centerArea.X, centerArea.Y);
                view.Height = p2.Y - p1.Y;
                view.Width = p2.X - p1.X;
                // The view is centred on the moved box and sized to it exactly, so the capture is
                // framed on the block.
                ed.SetCurrentView(view);
                blkR.Close();
                tr.Commit();
            }
            // update window
            ed.Regen();

            // Generating Screenshot
            {
                Bitmap bitmap = _doc.CapturePreviewImage((uint)PxX, (uint)PxY);
                if (bitmap != null)
                {
                    if (System.IO.File.Exists(TargetFile))
                    {
                        try
                        {
                            System.IO.File.Delete(TargetFile);
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        bitmap.Save(TargetFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        result = true;
                    }
                    catch
                    {
                    }
                }
                // Remove Blockreference
                {
                    // The temporary reference is always erased in a separate transaction, whether
                    // or not the image was saved.
                    if (blockId != ObjectId.Null)
                    {
                        using (Transaction tr = _db.TransactionManager.StartTransaction())
                        {
                            var  bref = (BlockReference)tr.GetObject(blockId, OpenMode.ForWrite);
                            bref.Erase();
                            bref.Close();
                            tr.Commit();
                        }
                    }
                    return result;
                }
            }
        }
    }
}
