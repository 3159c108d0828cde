/*
 * Writes an exception's message, with an abort prefix, to the command line of the active AutoCAD
 * document.
 */
using System;
using csExtensions;

//AutoCAD
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices; //für Datenbank

namespace AcMain
{
    //Allgemeine Fehlerbehandlung
    internal static class ErrorHandler
    {
        internal static void PrintError(System.Exception _error)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Editor ad = acDoc.Editor;
            ad.WriteMessage("\nABBRUCH: " + _error.Message);
        }

    }
}
