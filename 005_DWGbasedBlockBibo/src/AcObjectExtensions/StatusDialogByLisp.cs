/*
 * Manages one shared modeless status window held in the inherited static _StatusDialog. The
 * _myInit overloads store the working database, active document and editor in the shared
 * mInitialize fields and build a new StatusWindow. The SD_ methods then show that window, add
 * entries, advance steps and close it, and each reports success as a bool instead of throwing.
 * SD_AddItem builds and shows a new window when none exists or the last one was disposed, so
 * callers need not call SD_Initialize first. SD_PerformStep and SD_Close return false in that
 * case.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using acMain;
using AcObjectExtensions;
using DWGbasedBlockBibo;
using DWGbasedBlockBibo.ToolMain;
using ToolMain = DWGbasedBlockBibo.ToolMain;
using Autodesk.AutoCAD.Runtime;
using System.Drawing.Imaging;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    /// <summary>
    /// Derives from acMain so it can reach the protected static _StatusDialog and the protected
    /// database, document and editor fields of mInitialize.
    /// </summary>
    internal class StatusDialogByLisp : acMain.acMain
    {

        /// <summary>
        /// Overwrites the _StatusDialog reference without closing the earlier window. Reading
        /// _doc.Editor throws when no document is active, and the SD_ callers turn that into a
        /// false result.
        /// </summary>
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            ToolMain.mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            ToolMain.mInitialize._ed = ToolMain.mInitialize._doc.Editor;
            acMain.acMain._StatusDialog = new StatusDialog.StatusWindow(_DialogTitle, _Title, _tabTitle);
        }

        internal static void _myInit(List<string> _StatusEntries)
        {
            ToolMain.mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            ToolMain.mInitialize._ed = ToolMain.mInitialize._doc.Editor;
            // Titled with the fixed display name, unlike the three-title overload.
            acMain.acMain._StatusDialog = new StatusDialog.StatusWindow(mInitialize._ApplicationNameDisplayed);
            foreach (string se in _StatusEntries)
            {
                acMain.acMain._StatusDialog.AddItem(se);
            }
        }

        /// <summary>
        /// Each key becomes an entry added with its int value, in the dictionary's enumeration
        /// order.
        /// </summary>
        internal static void _myInit(Dictionary<string, int> _StatusEntries)
        {
            ToolMain.mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            ToolMain.mInitialize._ed = ToolMain.mInitialize._doc.Editor;
            acMain.acMain._StatusDialog = new StatusDialog.StatusWindow(mInitialize._ApplicationNameDisplayed);
            foreach (KeyValuePair<string, int> se in _StatusEntries)
            {
                acMain.acMain._StatusDialog.AddItem(se.Key, se.Value);
            }
        }



        /// <summary>
        /// Initialisiert das Anzeige-Fenster. Kann zum Anzeigen von Daten(einzelne Schritte etc.), die außerhalb von AutoCAD verarbeitet worden sind genutzt werden.
        /// </summary>
        /// <returns>true wenn die Aktion erfolgreich war</returns>
        internal static bool SD_Initialize(string _DialogTitle, string _Title, string _tabTitle)
        {
            // Any failure, in setup or while showing the dialog, is reported as false rather than
            // passed on.
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                // Modeless, so AutoCAD stays usable and later SD_ calls can update the window
                // while it is open.
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(acMain.acMain._StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }

        internal static bool SD_Initialize(List<string> _Items)
        {
            try
            {
                _myInit(_Items);
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(acMain.acMain._StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }

        internal static bool SD_AddItem(List<string> _Items)
        {
            // Returns true whatever each single-item call returned.
            foreach (string _sd in _Items)
            {
                SD_AddItem(_sd);
            }
            return true;
        }

        internal static bool SD_AddItem(string _Item)
        {
            // A disposed window is handled the same way as a missing one.
            if (acMain.acMain._StatusDialog != null && !acMain.acMain._StatusDialog.IsDisposed)
            {
                acMain.acMain._StatusDialog.AddItem(_Item);
                return true;
            }
            else
            {
                try
                {
                    // For example, after SD_Close(true) the next SD_AddItem opens a new window
                    // that holds only this item.
                    _myInit(new List<string>() { _Item });
                    Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(acMain.acMain._StatusDialog);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        internal static bool SD_PerformStep(bool _EndWithError)
        {
            // Unlike SD_AddItem, this creates no window when none is alive and just reports false.
            if (acMain.acMain._StatusDialog != null && !acMain.acMain._StatusDialog.IsDisposed)
            {
                acMain.acMain._StatusDialog.PerformStep(_EndWithError);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// With _Closing true, the window is closed and disposed, so the next SD_AddItem builds a
        /// new one. With false, Finish is called on the same instance and it stays in use.
        /// </summary>
        internal static bool SD_Close(bool _Closing)
        {
            if (acMain.acMain._StatusDialog != null && !acMain.acMain._StatusDialog.IsDisposed)
            {
                if (_Closing)
                {
                    acMain.acMain._StatusDialog.Close();
                    acMain.acMain._StatusDialog.Dispose();
                }
                else
                {
                    acMain.acMain._StatusDialog.Finish();
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }




}
