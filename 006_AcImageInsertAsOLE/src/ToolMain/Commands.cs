/*
 * Registers the AutoCAD commands and LISP functions that hand off to AcmInsertImageAsOle. The two
 * tool commands run only when the license flag is set and otherwise show the license error. The
 * LISP functions are the steps that RunImageRefToOLE queues for each image path: copy the image to
 * the clipboard, run pasteclip, then swap the pasted OLE frame in for the raster images. Each LISP
 * function acts only on exactly one text argument that names an existing file.
 */
using System;

using System.IO;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Microsoft.Win32;

namespace AcImageInsertAsOLE.ToolMain
{
    /// <summary>
    /// Registrierung auf Nutzung als NETLOAD - einige Autodesk-Programme unterstützen nicht
    /// die Registrierung in forLoad materialisierte AutoCAD-Registrierungswerte sind inkompatible
    /// zu diesen Programmen
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Demand - Modus-Entfernung
        /// </summary>
        [CommandMethod("Unregister-AcImageInsertAsOLE")]
        public void UNREGISTER()
        {
            RegistryUpdate.UnregisterForDemandLoading();
        }
        /// <summary>
        /// Aufruf der Lizenzinformationn
        /// </summary>
        [CommandMethod("LizenzInfo-AcImageInsertAsOLE")]
        public void LizenzInfo()
        {
            AcImageInsertAsOLE.PrisaLor.License.showLicenseInfo("AcImageInsertAsOLE");
        }
        /// <summary>
        /// Aufruf des Command - Bild als OLE-Objekt einfügen
        /// </summary>
        [CommandMethod("AcImageInsertAsOLE")]
        public void cmdCommand()
        {
            if (mInitialize._IsLizensiert)
            {
                AcmInsertImageAsOle.RunTool();
            }
            else
            {
                AcImageInsertAsOLE.PrisaLor.License.showLicenseError("AcImageInsertAsOLE");
            }
        }
        [CommandMethod("AcImageBind")]
        public void cmdImageRefToOLE()
        {
            if (mInitialize._IsLizensiert)
            {
                // Collects the loaded raster images by file path and queues one copy, paste and
                // handling sequence per path.
                AcmInsertImageAsOle.RunImageRefToOLE();
            }
            else
            {
                AcImageInsertAsOLE.PrisaLor.License.showLicenseError("AcImageInsertAsOLE");
            }
        }

        [LispFunction("CopyImageToClipBoard")]
        public bool lspCopyImageToClipBoard(ResultBuffer _rb)
        {
            TypedValue[] rbPairs = _rb.AsArray();
            if (rbPairs.Length == 1 && rbPairs[0].TypeCode == (int)LispDataType.Text && File.Exists(rbPairs[0].Value.ToString()))
            {
                // Passing false skips the position jig, because the target extents were already
                // stored by RunImageRefToOLE.
                AcmInsertImageAsOle.CopyImageToClipBoard(rbPairs[0].Value.ToString(), false);
            }

            // Returns true even when the argument is rejected, so the LISP caller cannot tell
            // whether anything ran.
            return true;
        }
        [LispFunction("PasteClippedImageHandling")]
        public bool lspPasteClippedImageHandling(ResultBuffer _rb)
        {
            TypedValue[] rbPairs = _rb.AsArray();
            if (rbPairs.Length == 1 && rbPairs[0].TypeCode == (int)LispDataType.Text && File.Exists(rbPairs[0].Value.ToString()))
            {
                // Relies on the OLE frame appended by the preceding pasteclip. The path must match
                // a key stored by RunImageRefToOLE; otherwise only the added-object list is
                // cleared.
                AcmInsertImageAsOle.PasteClippedImageHandling(rbPairs[0].Value.ToString());
            }

            return true;
        }
    }
}
