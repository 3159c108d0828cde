/*
 * Wraps a modeless StatusWindow, shown through AutoCAD's Application.ShowModelessDialog, in static
 * methods that create, fill, advance and close it. The class derives from acMain, so its _myInit
 * overloads write the shared static _db, _doc, _ed and _StatusDialog fields; only one status
 * window is tracked at a time, and each init replaces the reference. Callers start with
 * SD_Initialize or SD_AddItem, which opens a window on demand, then call SD_PerformStep and
 * finally SD_Close. The public methods report success as a bool, and the add, step and close paths
 * first check that the window exists and is not disposed.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using System.ServiceModel;
using Autodesk.AutoCAD.ApplicationServices;
using acMain;
using AcLockDrawing.ToolMain;
using AcObjectExtensions.StatusDialog;


using WinForms = System.Windows.Forms;
using Draw = System.Drawing;

namespace AcObjectExtensions
{
    class StatusDialogByLisp : acMain.acMain
    {
        /// <summary>
        /// Each overload reads the active document's Editor directly, so with no active document
        /// the Editor access throws. SD_Initialize and SD_AddItem catch that and return false.
        /// </summary>
        internal static void _myInit(String _DialogTitle, String _Title, String _tabTitle)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
            _StatusDialog = new StatusWindow(_DialogTitle, _Title, _tabTitle);
        }

        /// <summary>
        /// Uses the tool's displayed name as the window title and adds the entries in list order;
        /// an empty list gives a window with no items.
        /// </summary>
        internal static void _myInit(List<String> _StatusEntries)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);
            foreach (String _StatusEntry in _StatusEntries)
            {
                _StatusDialog.AddItem(_StatusEntry);
            }
        }

        /// <summary>
        /// Works like the list overload, but passes each key with its int value to the two-argument
        /// AddItem, in the dictionary's enumeration order.
        /// </summary>
        internal static void _myInit(Dictionary<String, int> _StatusEntries)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;
            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);
            foreach (KeyValuePair<String, int> _StatusEntry in _StatusEntries)
            {
                _StatusDialog.AddItem(_StatusEntry.Key, _StatusEntry.Value);
            }
        }
        /// <summary>
        /// Statusanzeige initiiieren und anzeigen;
        /// </summary>
        /// <param name="_DialogTitle">Sepzifischer Dialogtitel</param>
        /// <param name="_Title">Spezifischer Formulartitel</param>
        /// <param name="_tabTitle">Spezifischer Überschriftenliste</param>
        /// <returns></returns>
        public static bool SD_Initialize(String _DialogTitle, String _Title, String _tabTitle)
        {
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                // The dialog is modeless, so this call returns at once and the caller keeps
                // running while it updates the window.
                Application.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Statusanzeige initiiieren und anzeigen;
        /// </summary>
        /// <param name="_Items">Liste der Schritte</param>
        /// <returns></returns>
        public static bool SD_Initialize(List<String> _Items)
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
        /// Statusdialog einen (neuen) Eintrag hinzufügen
        /// </summary>
        /// <param name="_Items">Liste der Schritte</param>
        /// <returns></returns>
        public static bool SD_AddItem(List<String> _Items)
        {
            // Always returns true; if the single-item overload fails for an item, that result is
            // ignored.
            foreach (String _item in _Items)
            {
                SD_AddItem(_item);
            }
            return true;
        }
        
        /// <summary>
        /// Statusdialog einen (neuen) Eintrag hinzufügen
        /// </summary>
        /// <param name="_Item">hinzuzufügender Eintrag</param>
        /// <returns></returns>
        public static bool SD_AddItem(string _Item)
        {
            // A live window receives the item directly. A missing or disposed one falls through to
            // create a fresh window whose only item is this one, so a first SD_AddItem call can
            // stand in for SD_Initialize.
            if ((_StatusDialog != null) && (!_StatusDialog.IsDisposed))
            {
                _StatusDialog.AddItem(_Item);
                return true;
            }
            try
            {
                _myInit(new List<String>() { _Item });
                Application.ShowModelessDialog(_StatusDialog);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Letztem Eintrag ein PerformStep mitgeben
        /// </summary>
        /// <param name="_EndWithError">true: Schritt mit Fehler beenden</param>
        /// <returns></returns>
        public static bool SD_PerformStep(bool _EndWithError)
        {
            // Without a live window nothing is stepped and false is returned; unlike SD_AddItem,
            // this method creates no window.
            if ((_StatusDialog != null) && (!_StatusDialog.IsDisposed))
            {
                _StatusDialog.PerformStep(_EndWithError);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Dialog mit/ohne Schließen der applikation
        /// </summary>
        /// <param name="_Closing">ja: schließen, nein: Autoclose</param>
        /// <returns></returns>
        public static bool SD_Close(bool _Closing)
        {
            if ((_StatusDialog != null) && (!_StatusDialog.IsDisposed))
            {
                // With true, the window is closed and disposed at once; with false, Finish is
                // called and nothing is disposed here. In both cases the static reference stays,
                // and the later IsDisposed checks treat a disposed window as absent.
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
            else return false;
        }
    }
}
