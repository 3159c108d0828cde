/*
 * Drives a modeless progress window through static helpers. SD_Initialize creates and shows it,
 * SD_AddItem adds entries, SD_PerformStep advances it, and SD_Close either closes it or marks it
 * finished. All helpers share the single _StatusDialog field inherited from acMain. Each _myInit
 * overload also refreshes the inherited _db, _doc and _ed from the active document before
 * replacing that field. Helpers that act on an existing window first check that it is non-null and
 * not disposed and return false otherwise. SD_AddItem is the exception: it opens a new window
 * holding the item instead.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.Windows;
using Autodesk.AutoCAD.AcInfoCenterConn;
using Autodesk.Internal.InfoCenter;
using Diagramm = Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.GraphicsInterface;
using AcObjectExtensions.StatusDialog;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

using acMain;

namespace AcObjectExtensions
{
    /// <summary>
    /// Deriving from acMain gives these static helpers direct access to the inherited protected
    /// statics, such as _StatusDialog, _ApplicationNameDisplayed and the database fields.
    /// </summary>
    internal class StatusDialogByLisp : acMain.acMain
    {
        // Erforderliche Datenbankvariablen und Steuerungsfenster öffnen
        internal static void _myInit(string _DialogTitle, string _Title, string _tabTitle)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;

            // Overwrites any earlier window reference, and showing the window is left to the
            // caller (SD_Initialize or SD_AddItem).
            _StatusDialog = new StatusWindow(_DialogTitle, _Title, _tabTitle);
        }

        // Erforderliche Datenbankvariablen und Steuerungsfenster öffnen
        internal static void _myInit(List<string> _StatusEntries)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;

            // Titled with the shared display name, then filled with one entry per string in list
            // order.
            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);
            foreach (string _StatusEntry in _StatusEntries)
            {
                _StatusDialog.AddItem(_StatusEntry);
            }
        }

        // Erforderliche Datenbankvariablen und Steuerungsfenster öffnen
        internal static void _myInit(Dictionary<string, int> _StatusEntries)
        {
            _db = HostApplicationServices.WorkingDatabase;
            _doc = Application.DocumentManager.MdiActiveDocument;
            _ed = _doc.Editor;

            _StatusDialog = new StatusWindow(_ApplicationNameDisplayed);
            foreach (KeyValuePair<string, int> _StatusEntry in _StatusEntries)
            {
                // Each value is passed as the second AddItem argument, and entries follow the
                // dictionary's enumeration order.
                _StatusDialog.AddItem(_StatusEntry.Key, _StatusEntry.Value);
            }
        }

        // Erforderliche Datenbankvariablen und Steuerungsfenster öffnen - ohne Einträge
        internal static bool SD_Initialize(string _DialogTitle, string _Title, string _tabTitle)
        {
            try
            {
                _myInit(_DialogTitle, _Title, _tabTitle);
                Application.ShowModelessDialog(_StatusDialog);
            }
            catch
            {
                // Any failure in creating or showing the window is reported as false instead of
                // being thrown. This includes a null active document, which makes _doc.Editor
                // throw.
                return false;
            }
            return true;
        }

        // Erforderliche Datenbankvariablen und Steuerungsfenster öffnen - mit Einträgen als Liste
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

        // Anzeigeelement in der Ladeanzeige hinzufügen
        internal static bool SD_AddItem(List<string> _Items)
        {
            // Forwards items one at a time. With no live window, the first item opens one and the
            // later items go into it. The result of each call is ignored and true is returned.
            foreach (string _Item in _Items)
            {
                SD_AddItem(_Item);
            }
            return true;
        }

        // Anzeigeelement in der Ladeanzeige hinzufügen
        internal static bool SD_AddItem(string _Item)
        {
            // Reuses a live window. A missing or disposed one falls through to creating a new
            // window that starts with this item.
            if (_StatusDialog != null)
            {
                if (!_StatusDialog.IsDisposed)
                {
                    _StatusDialog.AddItem(_Item);
                    return true;
                }
            }
            try
            {
                _myInit(new List<string> { _Item });
                Application.ShowModelessDialog(_StatusDialog);
                return true;
            }
            catch
            {
                return false;
            }
        }

        // Schritt in der Ladeanzeige erhöhen
        internal static bool SD_PerformStep(bool _EndWithError)
        {
            if (_StatusDialog != null)
            {
                if (!_StatusDialog.IsDisposed)
                {
                    // _EndWithError is handed to the window unchanged; with no live window nothing
                    // happens and false is returned.
                    _StatusDialog.PerformStep(_EndWithError);
                    return true;
                }
            }
            return false;
        }

        // Ladeanzeige schließen
        internal static bool SD_Close(bool _Closing)
        {
            if (_StatusDialog != null)
            {
                if (!_StatusDialog.IsDisposed)
                {
                    // True closes and disposes the window, so later helper calls see IsDisposed
                    // and return false. False only calls Finish and keeps the same instance
                    // reachable.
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
            }
            return false;
        }
    }
}
