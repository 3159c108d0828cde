/*
 * Drives a modeless status window for the active drawing through static entry points that return
 * success as a bool. Each initializer records the working database, active document and editor in
 * shared static fields, then builds a StatusWindow into the shared _StatusDialog field. The SD_
 * methods show that window, add entries, advance steps, and close or finish it. Every SD_ method
 * except SD_Initialize first checks that the window is non-null and not disposed. SD_AddItem
 * builds and shows a fresh window when none is live.
 */
using System.Collections.Generic;
using System.Windows.Input;

using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using AcObjectExtensions.StatusDialog;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
namespace AcObjectExtensions
{
    class StatusDialogByLisp : acMain.acMain
    {
        /// <summary>
        /// Overwrites the shared database, document and editor fields, then replaces _StatusDialog
        /// with a new titled, empty window; the previous window is not closed here.
        /// </summary>
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            AcAttributeTools.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcAttributeTools.ToolMain.mInitialize._doc = Application.DocumentManager.MdiActiveDocument;
            AcAttributeTools.ToolMain.mInitialize._ed = AcAttributeTools.ToolMain.mInitialize._doc.Editor;

            _StatusDialog = new StatusWindow(_DialogTitle, _Title, _tabTitle);
        }

        /// <summary>
        /// Builds a window titled with _ApplicationNameDisplayed and adds one entry per string in
        /// list order; an empty list gives a window with no entries.
        /// </summary>
        internal static void _myInit(List<string> _StatusEntries)
        {
            AcAttributeTools.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcAttributeTools.ToolMain.mInitialize._doc = Application.DocumentManager.MdiActiveDocument;
            AcAttributeTools.ToolMain.mInitialize._ed = AcAttributeTools.ToolMain.mInitialize._doc.Editor;

            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);
            foreach (var _e in _StatusEntries) _StatusDialog.AddItem(_e);
        }

        /// <summary>
        /// Same as the list overload, but passes each key together with its int value to AddItem,
        /// in dictionary enumeration order.
        /// </summary>
        internal static void _myInit(Dictionary<string, int> _StatusEntries)
        {
            AcAttributeTools.ToolMain.mInitialize._db = HostApplicationServices.WorkingDatabase;
            AcAttributeTools.ToolMain.mInitialize._doc = Application.DocumentManager.MdiActiveDocument;
            AcAttributeTools.ToolMain.mInitialize._ed = AcAttributeTools.ToolMain.mInitialize._doc.Editor;

            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);
            foreach (var _e in _StatusEntries) _StatusDialog.AddItem(_e.Key, _e.Value);
        }

        /// <summary>
        /// Any exception from initializing or showing is swallowed and reported as false; true
        /// means the window was shown modeless.
        /// </summary>
        internal static bool SD_Initialize(string _DialogTitle, string _Title, string _tabTitle)
        {
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                Application.ShowModelessDialog(_StatusDialog);
            }
            catch { return false; }
            return true;
        }

        internal static bool SD_Initialize(List<string> _Items)
        {
            try
            {
                _myInit(_Items);
                Application.ShowModelessDialog(_StatusDialog);
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Delegates item by item, so the first item may open a new window and later ones join it;
        /// the result is true even if an item fails.
        /// </summary>
        internal static bool SD_AddItem(List<string> _Items)
        {
            foreach (var _e in _Items) SD_AddItem(_e);
            return true;
        }
        /// <summary>
        /// A live window takes the item directly; otherwise a new window holding only this entry is
        /// built and shown, as after a close or before any initialization.
        /// </summary>
        internal static bool SD_AddItem(string _Item)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                _StatusDialog.AddItem(_Item);
                return true;
            }
            try
            {
                _myInit(new List<string>{_Item});
                Application.ShowModelessDialog(_StatusDialog);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns false and does nothing when no live window exists.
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

        /// <summary>
        /// True closes and disposes the window; false calls Finish instead and keeps it. Both
        /// return false when no live window exists.
        /// </summary>
        internal static bool SD_Close(bool _Closing)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                if (_Closing) //In case if escape is pressed. There is a need to clear _StatusDialog in
                {             //order to avoid unsipported operation in attempt to open new modeless
                    _StatusDialog.Close();    //dialog exception
                    _StatusDialog.Dispose();
                }
                else
                    _StatusDialog.Finish();
                return true;
            }
            return false;
        }
    }
}
