/*
 * Lets LISP code drive a modeless status window that lists steps and shows progress. Each LISP
 * function unpacks its ResultBuffer and calls the matching internal method. Those methods work on
 * the _StatusDialog field inherited from acMain, so all calls share one window at a time.
 * SD_Initialize or SD_Initialize_with_List creates and shows the window, SD_AddItem and
 * SD_PerformStep update it, and SD_Close ends it; SD_AddItem also creates a window if none is open
 * or the last one was disposed. Methods that need a live window return false instead of acting
 * when there is none.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

using mycontrols = AcObjectExtensions;
using caf = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcObjectExtensions
{
    class StatusDialogByLisp : acMain.acMain
    {
        
        /// <summary>
        /// Fills the shared database, document and editor fields and creates a window with the
        /// given dialog, form and tab titles; reading the editor requires an active document.
        /// </summary>
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_DialogTitle ,_Title, _tabTitle);
        }
         
        //Initialisiert den Dialog
        internal static void _myInit(List<string> _StatusEntries)
        {
            _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
            // The window title is the application display name set when the plug-in loads.
            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_ApplicationNameDisplayed);
            foreach (string _se in _StatusEntries)
            { _StatusDialog.AddItem(_se); }
        }

        //Initialisiert den Dialog und übernimmt die Schrittzahl
        internal static void _myInit(Dictionary<string,int> _StatusEntries)
        {
            _db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
            // Entries are added in the dictionary's enumeration order, each with its integer
            // value.
            _StatusDialog = new global::AcObjectExtensions.StatusDialog.StatusWindow(_ApplicationNameDisplayed);
            foreach (KeyValuePair<string,int> _se in _StatusEntries)
            { _StatusDialog.AddItem(_se.Key, _se.Value); }
        }

        //Legt einen neuen Dialog an (Titel des Dialoges, Titel in Maske, Titel in Überschrift des Tabs
        internal static bool SD_Initialize(string _DialogTitle, string _Title, string _tabTitle)
        {
            // Any exception while building or showing the window, such as having no active
            // document, is reported to the caller as false.
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                caf.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }
        //Legt einen neuen Dialog an (Liste mit Statusmeldungen)
        internal static bool SD_Initialize(List<string> _Items)
        {
            try
            {
                _myInit(_Items);
                caf.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                return false;
            }
            return true;
        }

        //Fügt der vorhandenen Liste Einträge hinzu
        internal static bool SD_AddItem(List<string> _Items)
        {
            foreach (string _item in _Items)
            {
                // Each item goes through the single-item overload, so the first item can open a
                // new window when none is live; individual results are ignored and true is always
                // returned.
                SD_AddItem(_item);
            }
            return true;
        }

        //Fügt der vorhandenen Liste weitere Einträge hinzu
        internal static bool SD_AddItem(string _Item)
        {
            // A disposed window cannot be reused, so both null and disposed fall through to
            // creating a new window that starts with this item.
            if (_StatusDialog !=null && !_StatusDialog.IsDisposed)
            {
                _StatusDialog.AddItem(_Item);
                return true;
            }
            else
            {
                try
                {
                    List<string> _items = new List<string>();
                    _items.Add(_Item);
                    _myInit(_items);
                    caf.ShowModelessDialog(_StatusDialog);
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        //Startet das Update von Progressbar und Status (true for OK, false for Error)
        internal static bool SD_PerformStep(bool _EndWithError)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                // The flag is passed straight through; the LISP wrapper sets it to true only when
                // the first argument is T.
                _StatusDialog.PerformStep(_EndWithError);
                return true;
            }
            else
            {
                return false;
            }
        }
        #region Close,Finish,Shut_Up
        //Schließt den Dialog (true for Close, false for normal finish)
        internal static bool SD_Close(bool _Closing)
        {
            if (_StatusDialog != null && !_StatusDialog.IsDisposed)
            {
                // true closes and disposes the window, so a later SD_AddItem opens a fresh one;
                // false only calls Finish.
                if (_Closing) 
                { _StatusDialog.Close(); _StatusDialog.Dispose(); } 
                else 
                { _StatusDialog.Finish(); }
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region LISP-Aufrufe: Texte (auch als Liste) und T/nil aus dem ResultBuffer
        private static List<string> _Texts(ResultBuffer _Args)
        {
            List<string> _Items = new List<string>();
            // Non-text values such as numbers or T/nil are skipped, so positions in the result
            // count text arguments only; for example the arguments "A", 5, "B" yield A and B.
            foreach (TypedValue _tv in _Args) { if (_tv.TypeCode == (int)LispDataType.Text) _Items.Add((string)_tv.Value); }
            return _Items;
        }
        [LispFunction("SD_Initialize")]
        public static bool SD_Initialize(ResultBuffer _Args) { List<string> _t = _Texts(_Args); return SD_Initialize(_t[0], _t[1], _t[2]); }
        [LispFunction("SD_Initialize_with_List")]
        public static bool SD_Initialize_with_List(ResultBuffer _Args) { return SD_Initialize(_Texts(_Args)); }
        [LispFunction("SD_AddItem_List")]
        public static bool SD_AddItem_List(ResultBuffer _Args) { return SD_AddItem(_Texts(_Args)); }
        [LispFunction("SD_AddItem")]
        public static bool SD_AddItem(ResultBuffer _Args) { return SD_AddItem(_Texts(_Args)[0]); }
        [LispFunction("SD_PerformStep")]
        public static bool SD_PerformStep(ResultBuffer _Args) { return SD_PerformStep(_Args.AsArray()[0].TypeCode == (int)LispDataType.T_atom); }
        [LispFunction("SD_Close")]
        public static bool SD_Close(ResultBuffer _Args) { return SD_Close(_Args.AsArray()[0].TypeCode == (int)LispDataType.T_atom); }
        #endregion
    }
}
