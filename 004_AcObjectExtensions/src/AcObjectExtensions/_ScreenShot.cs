using System;
using System.IO;
using System.Linq;
using System.Text;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;

using acapp = Autodesk.AutoCAD.ApplicationServices.Application;
using csExtensions;

namespace AcObjectExtensions
{
    /// <summary>
    /// Alle Befehle, die mit dem erzeugen einer Bildschirmkopie zusammenhängen
    /// </summary>
    internal static class _ScreenShot
    {
        public enum BildFormat
        {
            /// <summary>
            /// JPEG
            /// </summary>
            Jpg,
            /// <summary>
            /// Windows Bitmap
            /// </summary>
            BMP
        }
        /// <summary>
        /// Erzeugt einen Screishot als byte-Array, legt es nicht aber auf der Festplatte ab.
        /// </summary>
        /// <param name="_db"></param>
        /// <param name="PxX">-1 oder &lt; ScreenWidth</param>
        /// <param name="PxY">-1 oder &lt; ScreenHeigth</param>
        /// <returns></returns>
        internal static byte[] dtScreenShotByCurrentView(this Database _db, int PxX, int PxY)
        {
            // This overload always encodes as BMP.
            BildFormat _format = BildFormat.BMP;


            // The image is taken from the active document.
            Autodesk.AutoCAD.ApplicationServices.Document _doc = acapp.DocumentManager.MdiActiveDocument;

            // Starts empty, so the caller gets an empty array rather than null when the capture or
            // the encoding fails.
            byte[] _ByteArray = new byte[0];
            // The unchecked int-to-uint cast wraps negative values: -1 becomes 4294967295.
            System.Drawing.Bitmap thisImage;
            // Bildschirmfoto erzeugen

            thisImage = _doc.CapturePreviewImage((uint)PxX, (uint)PxY);
            if (thisImage != null)
            {
                try
                {
                    if (_format == BildFormat.BMP)
                    {
                        // Bitmaps können direkt angezeigt werden

                        MemoryStream memstr = new MemoryStream();

                        thisImage.Save(memstr, System.Drawing.Imaging.ImageFormat.Bmp);
                        _ByteArray = memstr.ToArray();

                    }

                }
                catch
                {

                }
            }
            return _ByteArray;
        }

        /// <summary>
        /// Erzeugt einen Screenshot der aktuellen Ansicht und speichert diese in eine Datei unter zu übergebenden Dateipfad
        /// </summary>
        /// <param name="_db">Datenbank, die sich zur Zeit im Fokus befindet</param>
        /// <param name="TargetFile">Speicherziel</param>
        /// <param name="PxX">Breite in Pixel</param>
        /// <param name="PxY">Höhe in Pixel</param>
        /// <param name="_format">Bildformat</param>
        /// <param name="_Quality">Für das Bildformat JPEG wird die Qualität (von 1 bis 100) bestimmt</param>
        /// <returns></returns>
        internal static bool dtScreenShotByCurrentView(this Database _db, string TargetFile, int PxX, int PxY, BildFormat _format, int _Quality)
        {
            Autodesk.AutoCAD.ApplicationServices.Document _doc = acapp.DocumentManager.MdiActiveDocument;
            



            bool ExportDone = false;
            // Bildschirmfoto erzeugen
            System.Drawing.Bitmap thisImage = _doc.CapturePreviewImage((uint)PxX, (uint)PxY);
            // An existing target is deleted first and any failure there is ignored. If Save then
            // throws, the exception is caught and reported as false.
            if (thisImage != null)
            {
                // hier werden die Bilder gerettet
                if (System.IO.File.Exists(TargetFile))
                {
                    // löschen der Datei, falls vorhanden
                    try { System.IO.File.Delete(TargetFile); }
                    catch { };
                }
                try
                {
                    if (_format == BildFormat.BMP)
                    {
                        // Bitmaps können direkt angezeigt werden
                        thisImage.Save(TargetFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else
                    {
                        // The int quality widens to long for the encoder parameter.
                        SaveAsJPEG(TargetFile, thisImage, _Quality);
                    }

                    // Reached only when saving did not throw.
                    ExportDone = true;
                }
                catch
                {

                }
            }
            return ExportDone;
        }
        /// <summary>
        /// Speichere eine quadratische Bitmap im übergebenen Bereich als Jpg ab.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="bmp"></param>
        /// <param name="quality"></param>
        private static void SaveAsJPEG(string path, System.Drawing.Bitmap bmp, long quality)
        {
            System.Drawing.Imaging.ImageCodecInfo jpgEncoder = GetJpegCodec();

            System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters();
            // The parameterless EncoderParameters holds exactly one slot, which is filled here
            // with the quality.
            myEncoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(
                System.Drawing.Imaging.Encoder.Quality, quality);
            // Save the bitmap as a JPEG file with quality level.
            bmp.Save(path, jpgEncoder, myEncoderParameters);
        }

        private static System.Drawing.Imaging.ImageCodecInfo GetJpegCodec()
        {
            System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in codecs)
            {
                // Matched by MIME type. Returns null when no JPEG encoder is installed.
                if (codec.MimeType == "image/jpeg")
                    return codec;
            }
            return null;
        }
    }
}
