/*
 * Wraps one shared StatusWindow, held in the static field inherited from acMain, behind static SD_
 * helpers that report success as a bool instead of throwing. Each _myInit overload refreshes the
 * shared database, document and editor fields, then replaces the window, either with the given
 * titles or with the application display name plus initial entries. SD_Initialize and SD_AddItem
 * show the window modelessly. SD_AddItem, SD_PerformStep and SD_Close act on the current window
 * only while it exists and is not disposed. Otherwise SD_AddItem opens a new window, and the other
 * two return false.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System.Collections.Generic;

namespace AcObjectExtensions
{
    class StatusDialogByLisp:acMain.acMain
    {
        /// <summary>
        /// Throws when no drawing is open, because the editor is read from a null active document;
        /// the SD_ callers turn that exception into false.
        /// </summary>
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            AcDeleteInvisibleObjects.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._doc = Application.DocumentManager.MdiActiveDocument;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._ed = AcDeleteInvisibleObjects.ToolMain.mInitialize._doc.Editor;

            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_DialogTitle, _Title, _tabTitle); 
        }

        internal static void _myInit(List<string> _StatusEntries)
        {
            AcDeleteInvisibleObjects.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._doc = Application.DocumentManager.MdiActiveDocument;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._ed = AcDeleteInvisibleObjects.ToolMain.mInitialize._doc.Editor;

            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_ApplicationNameDisplayed);

            foreach (string _Entry in _StatusEntries)
            {
                _StatusDialog.AddItem(_Entry);
            }
        }

        /// <summary>
        /// Passes each key together with its integer value to AddItem, in the dictionary's
        /// enumeration order.
        /// </summary>
        internal static void _myInit(Dictionary<string, int> _StatusEntries)
        {
            AcDeleteInvisibleObjects.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._doc = Application.DocumentManager.MdiActiveDocument;
            AcDeleteInvisibleObjects.ToolMain.mInitialize._ed = AcDeleteInvisibleObjects.ToolMain.mInitialize._doc.Editor;

            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_ApplicationNameDisplayed);

            foreach (KeyValuePair<string, int> _Entry in _StatusEntries)
            {
                _StatusDialog.AddItem(_Entry.Key, _Entry.Value);
            }
        }

        #region Statusdialog
        internal static bool SD_Initialize(string _DialogTitle, string _Title, string _tabTitle)
        {
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                Application.ShowModelessDialog(_StatusDialog);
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
                Application.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true whatever each item's result is, and also for an empty list.
        /// </summary>
        internal static bool SD_AddItem(List<string> _Items)
        {
            foreach (string _Item in _Items)
            {
                SD_AddItem(_Item);
            }
            return true;
        }
        internal static bool SD_AddItem(string _Item)
        {
            // Reuses the live window; a missing or disposed one is replaced by a new window seeded
            // with this single item.
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                _StatusDialog.AddItem(_Item);
                return true;
            }
            try
            {
                _myInit(new List<string>() { _Item });
                Application.ShowModelessDialog(_StatusDialog);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passes _EndWithError unchanged to the window's PerformStep; returns false when there is
        /// no live window.
        /// </summary>
        internal static bool SD_PerformStep(bool _EndWithError)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                _StatusDialog.PerformStep(_EndWithError);
                return true;
            }
            return false;
        }

        internal static bool SD_Close(bool _Closing)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                // True closes and disposes the window, so later SD_ calls treat it as gone; false
                // only calls Finish and leaves the window undisposed.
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
        #endregion
    }
}
