/*
 * Writes an exception's message to the active drawing's command line, on a new line after a fixed
 * label.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;

namespace AcMain
{
    static class ErrorHandler
    {
        public static void PrintError(Exception _error)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;
            ed.WriteMessage("\nABBRUCH: " + _error.Message);
        }
    }
}
