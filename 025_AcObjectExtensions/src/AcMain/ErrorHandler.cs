/*
 * Writes an exception's message to the command line of the active drawing, on a new line after the
 * ABBRUCH marker.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

namespace AcMain
{
    static class ErrorHandler
    {
        internal static void PrintError(Exception _error)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor docEditor = doc.Editor;
            docEditor.WriteMessage("\nABBRUCH: " + _error.Message);
        }
    }
}
