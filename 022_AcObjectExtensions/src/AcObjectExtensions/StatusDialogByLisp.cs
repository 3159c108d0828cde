/*
 * Makes the shared status window usable by callers that cannot handle typed dialogs, through
 * static methods that take plain strings, lists and flags and report success as bool. Every SD_
 * method works on the one StatusWindow held in the inherited _StatusDialog. The _myInit overloads
 * refresh the cached database, document and editor and build a new window, SD_Initialize or
 * SD_AddItem shows it modeless, SD_PerformStep advances it, and SD_Close finishes or disposes it.
 * A window counts as live only while the field is non-null and not disposed. Methods that need one
 * return false when it is missing, except SD_AddItem, which creates a new one.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using acMain;
using DTInsertAttribute.ToolMain;
using AcObjectExtensions.StatusDialog;

namespace AcObjectExtensions
{
    /// <summary>
    /// Derives from acMain to reach the shared _StatusDialog and the cached drawing fields as
    /// statics.
    /// </summary>
    class StatusDialogByLisp : acMain.acMain
    {
        #region **********************   INITIALISIERUNG  *******************

        /// <summary>
        /// StatusDialog muss von außen aufgerufen werden...Lisp kann nichts mit typisierten Dialogen anfangen
        /// </summary>
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            mInitialize._ed = mInitialize._doc.Editor;
            // Replaces the shared window; the three titles go straight to the StatusWindow
            // constructor.
            _StatusDialog = new StatusWindow(_DialogTitle, _Title, _tabTitle);



        }

        internal static void _myInit(System.Collections.Generic.List<string> _StatusEntries)
        {
            mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            mInitialize._ed = mInitialize._doc.Editor;
            // The displayed application name becomes the window title, and each string is added as
            // one item, in list order.
            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);

            foreach (string _se in _StatusEntries)
            {
                _StatusDialog.AddItem(_se);
            }


        }

        internal static void _myInit(System.Collections.Generic.Dictionary<string, int> _StatusEntries)
        {
            mInitialize._db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            mInitialize._doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            mInitialize._ed = mInitialize._doc.Editor;
            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);

            foreach (System.Collections.Generic.KeyValuePair<string, int> _se in _StatusEntries)
            {
                // Each key is added together with its int value, passed on unchanged.
                _StatusDialog.AddItem(_se.Key, _se.Value);
            }


        }
        #endregion


        #region For-Lisp-Verwendung  int-Wert  , damit int bzw. Boolean übergeben werden können Methoden-Statusdialog-Methoden
        public static bool SD_Initialize(string _DialogTitle, string _Title, string _tabTitle)
        {
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                // Shown modeless; any exception while creating or showing the window returns
                // false.
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);

            }
            catch
            {
                return false;
            }
            return true;
        }


        public static bool SD_Initialize(System.Collections.Generic.List<string> _Items)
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
        /// Always returns true. If the first item has to create a window, the remaining items are
        /// added to that window.
        /// </summary>
        public static bool SD_AddItem(System.Collections.Generic.List<string> _Items)
        {
            foreach (string _item in _Items)
            {
                SD_AddItem(_item);
            }

            return true;
        }
        public static bool SD_AddItem(string _Item)
        {
            // With a live window the item is added directly; otherwise a new window holding only
            // this item is created and shown.
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                _StatusDialog.AddItem(_Item);
                return true;
            }
            else
            {
                try
                {
                    _myInit(new System.Collections.Generic.List<string> { _Item });
                    Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(_StatusDialog);

                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The flag is passed on unchanged; false means no live window existed and nothing
        /// happened.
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

        // eigentlich mit true aufrufen zum Schließen, mit false nur um zu gucken, ob alle Schritte erledigt sind
        public static bool SD_Close(bool _Closing)
        {
            // True closes and disposes the window, so later calls see IsDisposed and the next
            // SD_AddItem starts a new one; false only calls Finish and leaves the window open.
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {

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
