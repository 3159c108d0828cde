/*
 * Lets LISP-facing code open, fill, advance and close one shared modeless status window. Each
 * _myInit overload points the shared mInitialize database, document and editor at the active
 * drawing, then builds a new StatusWindow in _StatusDialog. The SD_ methods go through that field
 * and test it with a null and IsDisposed check before using it. The intended order of calls is
 * SD_Initialize or SD_AddItem, then SD_PerformStep as work proceeds, then SD_Close.
 */
using System.Collections.Generic;

// Autocad Library
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace AcObjectExtensions
{
    class StatusDialogByLisp : acMain.acMain
    {
        /// <summary>
        /// Builds the window from three caller-supplied titles without showing it; showing is left
        /// to the SD_ caller, which calls ShowModelessDialog straight afterwards.
        /// </summary>
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            AcXRefLayerFromMaster.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcXRefLayerFromMaster.ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            AcXRefLayerFromMaster.ToolMain.mInitialize._ed = AcXRefLayerFromMaster.ToolMain.mInitialize._doc.Editor;

            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_DialogTitle, _Title, _tabTitle);
        }

        internal static void _myInit(System.Collections.Generic.List<string> _StatusEntries)
        {
            AcXRefLayerFromMaster.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcXRefLayerFromMaster.ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            AcXRefLayerFromMaster.ToolMain.mInitialize._ed = AcXRefLayerFromMaster.ToolMain.mInitialize._doc.Editor;

            // This overload titles the window with _ApplicationNameDisplayed and adds the strings
            // in list order; an empty list yields a window with no items.
            _StatusDialog = new StatusDialog.StatusWindow(_ApplicationNameDisplayed);

            foreach (string item in _StatusEntries)
            {
                _StatusDialog.AddItem(item);
            }
        }
        /// <summary>
        /// Dictionary variant: each key goes into the window together with its integer value
        /// through the two-argument AddItem, in the dictionary's enumeration order.
        /// </summary>
        internal static void _myInit(Dictionary<string, int> _StatusEntries)
        {
            AcXRefLayerFromMaster.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcXRefLayerFromMaster.ToolMain.mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            AcXRefLayerFromMaster.ToolMain.mInitialize._ed = AcXRefLayerFromMaster.ToolMain.mInitialize._doc.Editor;
            
            _StatusDialog = new StatusDialog.StatusWindow(_ApplicationNameDisplayed);
            
            foreach (var item in _StatusEntries)
            {
                _StatusDialog.AddItem(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Öffnet ein neuen Statusdialog
        /// </summary>
        public static bool SD_Initialize(
                    string _DialogTitle,
                    string _Title,
                    string _tabTitle)
        {
            // Any exception from setup or display, for example when no document is active, is
            // swallowed and reported only as false.
            try
            {
                _myInit(
                    _DialogTitle,
                    _Title,
                    _tabTitle
                    );
                // Modeless, so this returns at once and the running command can keep updating the
                // window.
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }
        public static bool SD_Initialize(List<string> _Items)
        {
            try
            {
                _myInit(_Items);
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true whatever the per-item results; an empty list does nothing. If no live
        /// window exists, the first item opens one and the remaining items are added to it.
        /// </summary>
        public static bool SD_AddItem(List<string> _Items)
        {
            foreach (string item in _Items)
            {
                SD_AddItem(item);
            }
            return true;
        }
        public static bool SD_AddItem(string _Item)
        {
            // A disposed window counts as absent, so after SD_Close(true) the next item opens a
            // fresh window holding only that item.
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                _StatusDialog.AddItem(_Item);
                return true;
            }
            try
            {
                _myInit(new List<string> { _Item });
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Without a live window this does nothing and returns false; _EndWithError is passed
        /// straight to the window.
        /// </summary>
        public static bool SD_PerformStep(bool _EndWithError)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                _StatusDialog.PerformStep(_EndWithError);
                return true;
            }
            return false;
        }
        public static bool SD_Close(bool _Closing)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                // true closes and disposes the window, so later calls see it as gone; false only
                // calls Finish and leaves the window undisposed here.
                if (_Closing)
                {
                    _StatusDialog.Close();
                    _StatusDialog.Dispose();
                }
                else
                {
                    _StatusDialog.Finish();
                }
                return true;
            }
            return false;
        }
    }
}
