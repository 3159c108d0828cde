/*
 * Provides the static entry points behind the tool's commands: one loads the default settings, one
 * links the current drawing to a selected LV file, and one shows a color picker. Each one calls
 * _myInit before it reads _doc or _db. LinkDocumentToLV works with the shared state in
 * pInitialize. It replaces the mDocument kept for the drawing in pInitialize._GeabDocs, passes it
 * to the palette control when that control exists, and then queues the CP-Palette command so
 * pInitialize can show or hide the palette.
 */
using System;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using csExtensions;
using GEABreader;
using GEABreader.ColorHandling;
using _Application = Autodesk.AutoCAD.ApplicationServices.Application;

using _Dokument = Autodesk.AutoCAD.ApplicationServices.Document;
using _Database = Autodesk.AutoCAD.DatabaseServices.Database;
using _Editor = Autodesk.AutoCAD.EditorInput.Editor;
using _Transaction = Autodesk.AutoCAD.DatabaseServices.Transaction;
using _OpenMode = Autodesk.AutoCAD.DatabaseServices.OpenMode;
using _LayerTable = Autodesk.AutoCAD.DatabaseServices.LayerTable;
using _RegAppTable = Autodesk.AutoCAD.DatabaseServices.RegAppTable;
using _LayerTableRecord = Autodesk.AutoCAD.DatabaseServices.LayerTableRecord;
using _BlockTable = Autodesk.AutoCAD.DatabaseServices.BlockTable;
using _BlockTableRecord = Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;
using _DocumentLock = Autodesk.AutoCAD.ApplicationServices.DocumentLock;
using _Point3d = Autodesk.AutoCAD.Geometry.Point3d;
using _Point2d = Autodesk.AutoCAD.Geometry.Point2d;
using _Point3dCollection = Autodesk.AutoCAD.Geometry.Point3dCollection;
using _DoubleCollection = Autodesk.AutoCAD.Geometry.DoubleCollection;
using _RXClass = Autodesk.AutoCAD.Runtime.RXClass;
using _Polyline = Autodesk.AutoCAD.DatabaseServices.Polyline;
using _ResultBuffer = Autodesk.AutoCAD.DatabaseServices.ResultBuffer;
using _ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using _Handle = Autodesk.AutoCAD.DatabaseServices.Handle;
using _Vector3d = Autodesk.AutoCAD.Geometry.Vector3d;
using _TypedValue = Autodesk.AutoCAD.DatabaseServices.TypedValue;
using _DBText = Autodesk.AutoCAD.DatabaseServices.DBText;
using _XrefStatus = Autodesk.AutoCAD.DatabaseServices.XrefStatus;
using _Xrecord = Autodesk.AutoCAD.DatabaseServices.Xrecord;

using static SYDEFEN.ToolMain.mInitialize;
using SYDEFEN.Properties;
using SYDEFEN.ToolMain;

using System.Windows;
using SYDEFEN.Utilities;

namespace SYDEFEN
{
    class Tool : acMain.acMain
    {

        #region Eigenschaften

        /// <summary>
        /// Assigned Properties.Settings.Default by RunTool, so it is null until RunTool has run.
        /// </summary>
        internal static Properties.Settings _Settings;

        #endregion

        public static void RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
            _Settings = Properties.Settings.Default;
            
            // Globale Werte deklarieren
            _myInit();
        }

        public static void LinkDocumentToLV()
        {
            //Globale Werte deklarieren falls der Befehl als erstes ausgeführt wird
            _myInit();

            LinkLVHelpers.RegAppInDocument(_db);
            
            string _SelectedLV = LinkLVHelpers.Select_LV(_db);
            // Select_LV returns an empty string when no file was chosen, and the method then ends
            // without touching the palette or _GeabDocs.
            if (_SelectedLV != "")
            {
                mDocument mDoc;
                if (pInitialize._GeabDocs.ContainsKey(_doc))
                {
                    mDoc = pInitialize._GeabDocs[_doc];

                    // A new mDocument replaces the stored one when the drawing is not linked yet,
                    // or when it is linked to a different file. The comparison ignores case, so a
                    // stored "lv1.xml" and a selected "LV1.XML" count as the same file and the
                    // existing mDocument is kept.
                    if (!mDoc.IsLinkedToLV || (mDoc.IsLinkedToLV && (mDoc.XmlFile.ToUpper() != _SelectedLV.ToUpper())))
                    {
                        mDocument mNewDoc = new mDocument(_doc);
                        pInitialize._GeabDocs[_doc] = mNewDoc;

                        // _GeabControl is null until the CP-Palette command has created the
                        // palette set, so content is only passed on once the control exists.
                        if (pInitialize._GeabControl != null)
                        {
                            pInitialize._GeabControl.ReplaceContent(mNewDoc);
                        }
                    }

                    // The trailing space acts as Enter. The command is queued and runs after the
                    // current one ends, and pInitialize._cmdGaebPaletteCommand then decides
                    // whether to show or hide the palette for this drawing.
                    _doc.SendStringToExecute("CP-Palette ", true, false, true);
                }
                else
                {
                    // For a drawing that is not yet in _GeabDocs, the new mDocument is handed to
                    // the control, but this branch does not add it to _GeabDocs.
                    mDocument mNewDoc = new mDocument(_doc);
                    if (pInitialize._GeabControl != null)
                    {
                        pInitialize._GeabControl.ReplaceContent(mNewDoc);
                    }

                    _doc.SendStringToExecute("CP-Palette ", true, false, true);
                }
            }
        }

        public static void cpColors()
        {
            _myInit();

            AcIndexColorUI ucAcIndexColor = new AcIndexColorUI(88);
            ucAcIndexColor.Dock = DockStyle.Fill;

            AcColorSelectDialog myColorSelector = new AcColorSelectDialog();
            // Clearing the panel first leaves the index color control as its only child, and
            // DockStyle.Fill makes it fill the panel.
            myColorSelector.pnlColorUI.Controls.Clear();
            myColorSelector.pnlColorUI.Controls.Add(ucAcIndexColor);

            // ShowModalDialog runs the dialog modally over the AutoCAD main window; this method
            // does not read the chosen color back.
            _Application.ShowModalDialog(myColorSelector);
        }
    }
}
