/*
 * Runs the static-block conversion over a folder of drawings chosen in a directory dialog, in one
 * of two ways. RunToolBatch reads each drawing into a side database without showing it, hands it
 * to Tool.RunTool through BatchWork, can save it back in place, and writes one log line per
 * drawing. RunToolBatchReallyOpenDocument opens each drawing in the editor and queues a close, or
 * a quick-save then close, to it. Both drive the inherited status dialog in the same order:
 * initialize, add every file as an item, one step per file, then close. The static _LogEntry holds
 * the current file's path plus any appended error markers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;

using AcSys = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcConvertToStaticBlock
{
    /// <summary>
    /// Derives from StatusDialogByLisp, which supplies the SD_* status dialog calls and the
    /// _ToolName used as the dialog title.
    /// </summary>
    class BatchTool : AcObjectExtensions.StatusDialogByLisp
    {
        #region Member

        // Variables and Parameters
        internal static AcConvertToStaticBlock.Properties.Settings _Settings;

        // Logfile
        internal static string _LogEntry = "";

        #endregion

        #region RunToolBatch without loading drawings in editor

        /// <summary>
        /// With _SAVEDRAWING true, each drawing is opened for shared read/write and saved over its
        /// own file. The batch command passes true.
        /// </summary>
        public static void RunToolBatch(bool _SAVEDRAWING = false)
        {
            // Initialize Settings
            _Settings = AcConvertToStaticBlock.Properties.Settings.Default;

            frmsExtensions.DirectorySelector dlg = new frmsExtensions.DirectorySelector();

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The log file goes next to the add-in assembly.
                string _pathLOG = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Dots are stripped from the long date and colons from the long time, since a
                // colon is not allowed in a Windows file name.
                string _targetLogFile = _pathLOG + @"\" + "AcConvertToStaticBlock_LOG_" + DateTime.Now.ToLongDateString().Replace(".", "") + "_" + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                // One writer serves the whole run: each drawing adds one line in the finally block
                // below, and the writer is closed after the loop.
                StreamWriter writer = new StreamWriter(_targetLogFile);
                List<string> dwgFiles = dlg.DwgFiles;

                // StatusDialog
                SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");
                foreach (string file in dwgFiles) SD_AddItem(file);

                foreach (string dwgFullPath in dwgFiles)
                {
                    // Resets the shared log entry to the path; each failure appends a tab and a
                    // marker such as *ERROR*[001] with the exception message.
                    _LogEntry = dwgFullPath;

                    // An empty database with no default drawing content, which ReadDwgFile then
                    // fills from the file.
                    Database _selectedDB = new Database(false, false);
                    bool _IsStepError = false;
                    // Set only after ReadDwgFile succeeds, so a file that failed to load is never
                    // saved over.
                    bool _ReadOK = false;

                    try
                    {
                        // Arguments are the sharing mode, allowing code-page conversion, and an
                        // empty password.
                        _selectedDB.ReadDwgFile(dwgFullPath, _SAVEDRAWING ? FileShare.ReadWrite : FileShare.Read, true, "");
                        _ReadOK = true;

                        // BatchWork catches exceptions from Tool.RunTool itself and appends a W01
                        // marker to the log entry.
                        try { BatchWork(_selectedDB, dwgFullPath); }
                        catch (System.Exception _ex) { _LogEntry = _LogEntry + "\t" + "*ERROR*[002]: " + _ex.Message; _IsStepError = true; }
                    }
                    catch (System.Exception _ex) { _LogEntry = _LogEntry + "\t" + "*ERROR*[001]: " + _ex.Message; _IsStepError = true; }
                    finally
                    {
                        // Saving runs in finally, so a drawing that was read is written back even
                        // when converting failed.
                        if (_SAVEDRAWING && _ReadOK)
                        {
                            // Writes the drawing back over its source path in the current DWG
                            // format.
                            try { _selectedDB.SaveAs(dwgFullPath, DwgVersion.Current); }
                            catch (System.Exception _ex) { _LogEntry = _LogEntry + "\t" + "*ERROR*[003]: " + _ex.Message; _IsStepError = true; }
                        }

                        // CloseInput(true) reads in any remaining objects and releases the source
                        // file before the database is disposed.
                        _selectedDB.CloseInput(true);
                        _selectedDB.Dispose();

                        // Written whether or not an error occurred, so the log has exactly one
                        // line per drawing in the list.
                        writer.WriteLine(_LogEntry);
                    }

                    // Advances the status dialog by one file; the flag marks that step as failed.
                    SD_PerformStep(_IsStepError);
                }

                // StatusDialog
                SD_Close(true);

                writer.Close();
                writer.Dispose();
            }
        }

        /// <summary>
        /// Converts every dynamic block in the given database, because RunTool is called with no
        /// selection dialog. Returns true when RunTool threw.
        /// </summary>
        private static bool BatchWork(Database _selectedDB, string _dwgFullPath)
        {
            bool _IsStepError = false;

            try { Tool.RunTool(_selectedDB, false); }
            catch (System.Exception _ex) { _LogEntry = _LogEntry + "\t" + "*ERROR*[W01]: " + _ex.Message; _IsStepError = true; }

            return _IsStepError;
        }

        #endregion


        #region RunToolBatch When Drawings are opened in editor

        /// <summary>
        /// Opens each chosen drawing in the AutoCAD editor rather than reading it in the
        /// background.
        /// </summary>
        public static void RunToolBatchReallyOpenDocument(bool _SAVEDRAWING = false)
        {
            string _cip = AcSys.DocumentManager.MdiActiveDocument.CommandInProgress;

            // The two arguments are the dialog's German title and prompt texts.
            frmsExtensions.DirectorySelector dlg = new frmsExtensions.DirectorySelector("Zeichnungsverzeichnis wählen", "Zeichnungen die bearbeitet werden sollen:");

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string _pathLOG = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // This log goes into the chosen drawing folder; a trailing backslash is added when
                // the path lacks one.
                string _targetLogFile = dlg.SelectedPath;
                if (!_targetLogFile.EndsWith(@"\")) _targetLogFile = _targetLogFile + @"\";
                _targetLogFile = _targetLogFile + "AcConvertToStaticBlock_LOG_" + DateTime.Now.ToLongDateString().Replace(".", "") + "_" + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                StreamWriter writer = new StreamWriter(_targetLogFile);
                List<string> dwgFiles = dlg.DwgFiles;

                // StatusDialog
                SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");
                foreach (string file in dwgFiles) SD_AddItem(file);

                AcSys.DocumentManager.DocumentCreated += new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(DocumentManager_DocumentCreated);

                foreach (string dwgFullPath in dwgFiles)
                {
                    bool _IsStepError = false;

                    try
                    {
                        _LogEntry = dwgFullPath;
                        // Opens the drawing for writing (not read-only) with an empty password.
                        Autodesk.AutoCAD.ApplicationServices.Document _opened = AcSys.DocumentManager.Open(dwgFullPath, false, "");

                        // Searches the open documents for the one just opened.
                        foreach (Autodesk.AutoCAD.ApplicationServices.Document _doc in Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager)
                            if (_doc == _opened && _doc.CommandInProgress.ToUpper() != _cip)
                            {
                                // PushDbmod pushes the document's DBMOD (modification) state
                                // before the queued commands run.
                                _doc.PushDbmod();

                                // The LISP expression is queued, not run at once, so the loop
                                // moves on without waiting. The trailing space ends the input. The
                                // flags leave the document inactive, wrap up the inactive document
                                // and echo the command.
                                if (_SAVEDRAWING) _doc.SendStringToExecute("(Command \"_.QSAVE\" \"_.CLOSE\") ", false, true, true);
                                else _doc.SendStringToExecute("(Command \"_.CLOSE\") ", false, true, true);
                            }
                    }
                    catch { _IsStepError = true; }

                    // A step is marked failed only when opening or queuing threw.
                    SD_PerformStep(_IsStepError);
                }

                AcSys.DocumentManager.DocumentCreated -= new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(DocumentManager_DocumentCreated);

                // StatusDialog
                SD_Close(true);

                writer.Close();
                writer.Dispose();
            }
        }

        /// <summary>
        /// Runs for each document the manager creates while the batch loop is subscribed, and
        /// fetches that document's database through TryGetDatabase.
        /// </summary>
        private static void DocumentManager_DocumentCreated(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            Database _selectedDB = e.Document.TryGetDatabase();
        }

        #endregion
    }
}
