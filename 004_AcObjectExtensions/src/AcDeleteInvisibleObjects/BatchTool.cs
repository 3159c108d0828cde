/*
 * Runs the invisible-object cleanup over every drawing the user picks in a DirectorySelector
 * dialog, in one of two ways. RunToolBatch reads each file into a side Database, hands it through
 * BatchWork to Tool.RunTool, optionally saves it back, and writes one log line per drawing to a
 * file beside the assembly. RunToolBatchReallyOpenDocument instead opens each drawing in the
 * editor and queues LISP command strings that close it, saving first when asked; a DocumentCreated
 * handler is attached only for the length of its loop. Both drive the status dialog in a fixed
 * order: SD_Initialize, SD_AddItem for every file, one SD_PerformStep per file, then SD_Close. The
 * static _LogEntry is the per-drawing log line that BatchWork and the catch blocks append error
 * codes to.
 */
using System;
using System.Collections.Generic;
using frmsExtensions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using mInitialize = AcDeleteInvisibleObjects.ToolMain.mInitialize;
using AcObjectExtensions;

namespace AcDeleteInvisibleObjects
{
    /// <summary>
    /// Derives from StatusDialogByLisp, whose SD_ methods are called to show progress per drawing.
    /// </summary>
    class BatchTool : StatusDialogByLisp
    {
        /// <summary>
        /// Rebuilt for every drawing. It is set to the file path, and then each failure appends a
        /// tab, a code and the exception message, e.g. "plan.dwg\t*ERROR*[001]: " followed by the
        /// message. The finished string becomes one log line.
        /// </summary>
        internal static string _LogEntry = "";
        /// <summary>
        /// Set to Properties.Settings.Default at the start of RunToolBatch.
        /// </summary>
        internal static AcDeleteInvisibleObjects.Properties.Settings _Settings;

        /// <summary>
        /// With the default _SAVEDRAWING false, the drawings are only read and cleaned in memory,
        /// and nothing is written back to the files.
        /// </summary>
        public static void RunToolBatch(bool _SAVEDRAWING = false)
        {

            //Einstellungen erzeugen
            BatchTool._Settings = AcDeleteInvisibleObjects.Properties.Settings.Default;
            //für alle dwg-Dateien im Verzeichnis die Routine ausführen

            DirectorySelector dlg = new DirectorySelector();

            // On Cancel nothing happens: no log file is created and no drawing is touched.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                String _ExecuteDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The log name is stamped with the current long date and time. Dots and colons are
                // removed, since a colon is not allowed in Windows file names, so a time of
                // 14:05:09 contributes 140509.
                String _LogFileName = _ExecuteDir + "\\AcDeleteInvisibleObjects_LOG_" +
                                     System.DateTime.Now.ToLongDateString().Replace(".", "") + "_" +
                                     System.DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";


                System.IO.StreamWriter _LogWriter = new System.IO.StreamWriter(_LogFileName);   //Log File öffnen

                List<string> sFiles = dlg.DwgFiles;

                //Statusanzeige....
                SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");

                // All files are added to the status dialog before any work starts, so each
                // SD_PerformStep in the loop below advances exactly one listed drawing.
                foreach (String f in sFiles)
                {
                    SD_AddItem(f);
                }

                foreach (String dwg in sFiles)
                {
                    BatchTool._LogEntry = dwg;  //Log Eintrag mit Namen der aktuellen Zeichnungsdatei beginnen

                    // With buildDefaultDrawing false the database starts empty, and ReadDwgFile
                    // below fills it; no document window is opened for it.
                    Database _selectedDB = new Database(false, false);

                    // Set by any failure in reading, cleanup or saving. It decides both whether
                    // the drawing is saved and how its status step is shown.
                    bool _IsStepError = false;

                    try
                    {
                        // When saving is requested the file is shared ReadWrite, which lets the
                        // later SaveAs write to the same path the database was read from;
                        // otherwise read-only sharing suffices.
                        _selectedDB.ReadDwgFile(dwg, _SAVEDRAWING ? System.IO.FileShare.ReadWrite : System.IO.FileShare.Read, true, "");
                        try
                        {
                            // A true result means Tool.RunTool failed and BatchWork already logged
                            // it as [W01], which also blocks the save in the finally block.
                            _IsStepError = BatchWork(_selectedDB, dwg);
                        }
                        catch (System.Exception _ex002)
                        {
                            BatchTool._LogEntry += "\t*ERROR*[002]: " + _ex002.Message;
                            _IsStepError = true;
                        }
                    }
                    catch (System.Exception _ex001)
                    {
                        BatchTool._LogEntry += "\t*ERROR*[001]: " + _ex001.Message;
                        _IsStepError = true;
                    }
                    finally
                    {
                        // Saving happens in finally, so with _SAVEDRAWING set the drawing is
                        // written back only when reading and cleanup succeeded; the error codes 001,
                        // 002 and 003 tell read, work and save failures apart in the log.
                        if (_SAVEDRAWING == true && _IsStepError == false)
                        {
                            try
                            {
                                _selectedDB.SaveAs(dwg, DwgVersion.Current);
                            }
                            catch (System.Exception _ex003)
                            {
                                BatchTool._LogEntry += "\t*ERROR*[003]: " + _ex003.Message;
                                _IsStepError = true;
                            }
                        }
                        // CloseInput(true) finishes reading and releases the file before the
                        // database is disposed. It runs even when ReadDwgFile failed.
                        _selectedDB.CloseInput(true);
                        _selectedDB.Dispose();
                        // Every drawing yields exactly one log line, holding just the path when
                        // nothing failed.
                        _LogWriter.WriteLine(BatchTool._LogEntry);
                    }
                    // The step is flagged as failed when any of the codes 001, 002, 003 or W01 was
                    // recorded for this drawing.
                    SD_PerformStep(_IsStepError);
                }

                // The status dialog and the log are closed once the loop over all drawings has
                // finished.
                SD_Close(true);
                _LogWriter.Close();
                _LogWriter.Dispose();
            }
        }

        /// <summary>
        /// Returns true when Tool.RunTool threw, after appending the [W01] code and message to
        /// _LogEntry. False means the cleanup ran to its end.
        /// </summary>
        static bool BatchWork(Database _selectedDB, string _dwgFullPath)
        {
            bool _IsStepError = false;

            try
            {
                Tool.RunTool(_selectedDB);
            }
            catch (System.Exception _ex001)
            {
                BatchTool._LogEntry += "\t*ERROR*[W01]: " + _ex001.Message;
                _IsStepError = true;
            }
            return _IsStepError;
        }

        /// <summary>
        /// Unlike RunToolBatch, this variant creates its log file in the chosen drawing folder and
        /// works on drawings opened as real editor documents.
        /// </summary>
        public static void RunToolBatchReallyOpenDocument(bool _SAVEDRAWING = false)
        {

            // The command running in the active document when the batch starts is remembered, so
            // newly opened documents that report this same command are not sent the close
            // commands.
            string _OldMDIACTIVEDOCUMENTCommand = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.CommandInProgress;


            frmsExtensions.DirectorySelector dlg = new frmsExtensions.DirectorySelector(
                                    "Zeichnungsverzeichnis wählen",
                                    "Zeichnungen die bearbeitet werden sollen:");

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                String _ExecuteDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                string _SelectedPath = dlg.SelectedPath;

                // Ensures a trailing backslash so the log name is appended inside the folder, e.g.
                // "Plans" becomes "Plans\".
                _SelectedPath += _SelectedPath.EndsWith("\\") ? "" : "\\";

                String _LogFileName = _SelectedPath +
                                     "AcDeleteInvisibleObjects_LOG_" +
                                     System.DateTime.Now.ToLongDateString().Replace(".", "") + "_" +
                                     System.DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                System.IO.StreamWriter _LogWriter = new System.IO.StreamWriter(_LogFileName);   //Log File öffnen

                List<string> sFiles = dlg.DwgFiles;

                //Statusanzeige....
                SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");

                foreach (String f in sFiles)
                {
                    SD_AddItem(f);
                }


                // Subscribed before the first Open so every document created during the loop
                // passes through DocumentManager_DocumentCreated. It is removed after the loop so
                // later documents are not affected.
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;

                foreach (String dwg in sFiles)
                {
                    bool _IsStepError = false;
                    try
                    {
                        BatchTool._LogEntry = dwg;

                        // Opened editable, with the read-only flag false. A failure here, such as
                        // an unreadable file, is caught below and only marks the step as failed.
                        Document _OpenedDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(dwg, false, "");

                        // The open documents are scanned for the one just opened. It receives the
                        // queued commands only if its upper-cased current command differs from the
                        // command remembered at the start.
                        foreach (Document oDOC in Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager)
                        {
                            if (oDOC == _OpenedDoc && oDOC.CommandInProgress.ToUpper() != _OldMDIACTIVEDOCUMENTCommand)
                            {
                                // PushDbmod pushes the document's current DBMOD value onto its
                                // stack before the commands are queued.
                                oDOC.PushDbmod();
                                if (_SAVEDRAWING == true)
                                {
                                    // The LISP string is queued rather than run at once and the
                                    // document executes it later, so the outcome of QSAVE and
                                    // CLOSE is not reflected in this step's status. The "_."
                                    // prefix asks for the global, built-in command names.
                                    oDOC.SendStringToExecute("(Command \"_.QSAVE\" \"_.CLOSE\") ", false, true, true);
                                }
                                else
                                {
                                    oDOC.SendStringToExecute("(Command \"_.CLOSE\") ", false, true, true);
                                }

                            }
                        }
                    }
                    catch
                    {
                        // Any exception from opening or queuing lands here; nothing is added to
                        // the log for it.
                        _IsStepError = true;
                    }

                    SD_PerformStep(_IsStepError);
                }

                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentCreated -= DocumentManager_DocumentCreated;



                SD_Close(true);
                _LogWriter.Close();
                _LogWriter.Dispose();
            }
        }

        private static void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            // Called for each document created while the handler is attached, and calls
            // TryGetDatabase on it.
            e.Document.TryGetDatabase();  //<- das ist der entscheidende kurze Befehl!
        }


    }
}
