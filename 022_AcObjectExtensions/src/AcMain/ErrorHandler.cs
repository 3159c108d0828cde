/*
 * Writes the message of a caught exception to the command line of the active AutoCAD document,
 * after a "\nABBRUCH: " prefix.
 */
using System;
//AutoCAD Libs
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;



namespace AcMain
{
internal static class ErrorHandler
    {
        public static void PrintError(System.Exception _error)
        {
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor _edt = _doc.Editor;

            _edt.WriteMessage("\nABBRUCH: " + _error.Message);
        }
    }
}
