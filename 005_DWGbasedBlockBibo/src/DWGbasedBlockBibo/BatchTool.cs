/*
 * Runs the block-library tool over drawings picked in a directory dialog, in one of two ways.
 * RunToolBatch reads each drawing into a side database and hands it to Tool.RunTool through
 * BatchWork. RunToolBatchReallyOpenDocument instead opens each drawing in the editor and queues
 * close commands on it. Both fill the status dialog inherited from StatusDialogByLisp, list every
 * file first and advance one step per drawing. The static _LogEntry holds the log line of the
 * drawing in progress; BatchWork appends to it, and RunToolBatch writes it to a timestamped log
 * file once per drawing.
 */
using System;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;

using AcObjectExtensions;


namespace DWGbasedBlockBibo
{
    class BatchTool:StatusDialogByLisp
    {
        /// <summary>
        /// Reset to the drawing's path at the start of each loop pass, then extended with
        /// tab-separated error markers. The log line therefore reads as the path followed by
        /// entries such as \t*ERROR*[001]: and the exception message.
        /// </summary>
        static internal string _LogEntry = "";
        /// <summary>
        /// Reloaded from the application settings each time RunToolBatch starts.
        /// </summary>
        static internal DWGbasedBlockBibo.Properties.Settings _Settings;

        /// <summary>
        /// Reads each drawing into a side database without opening it in the editor. When
        /// _SAVEDRAWING is true, the file is opened with ReadWrite sharing and written back in
        /// place unless reading or processing failed.
        /// </summary>
        public static void RunToolBatch(bool _SAVEDRAWING = false)
        {
            _Settings = DWGbasedBlockBibo.Properties.Settings.Default;

            frmsExtensions.DirectorySelector fds = new frmsExtensions.DirectorySelector();

            if (fds.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The log file is placed next to the add-in assembly. Dots are stripped from the
                // long date and colons from the long time, both in the current culture's format,
                // so the stamp can sit in a file name.
                string logFile = WorkingDirectory + "\\" + "DWGbasedBlockBibo_LOG_" + DateTime.Now.ToLongDateString().Replace(".", "") + "_" + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                StreamWriter sw = new StreamWriter(logFile);

                var _dwgFiles = fds.DwgFiles;

                SD_Initialize(
                    _ToolName,
                    "Was wird gemacht",
                    "Zeichnungen");

                // Every file is added before any work starts, so the dialog shows the full list
                // and each later SD_PerformStep moves on to the next entry.
                foreach (var f in _dwgFiles) { SD_AddItem(f); }

                foreach (var _dwgFile in _dwgFiles)
                {
                    _LogEntry = _dwgFile;
                    // A fresh database is made for each drawing, without default drawing contents;
                    // ReadDwgFile fills it below.
                    Database _selectedDB = new Database(false, false);
                    bool _errorOccured = false;

                    try
                    {
                        // The last argument allows a password prompt. Any read failure is logged
                        // as [001], and the drawing is then not saved.
                        _selectedDB.ReadDwgFile(_dwgFile, (_SAVEDRAWING ? FileShare.ReadWrite : FileShare.Read), true, "");
                        try
                        {
                            // BatchWork catches exceptions from Tool.RunTool and appends them to
                            // _LogEntry as [W01] itself.
                            BatchWork(_selectedDB, _dwgFile);
                        }
                        catch (System.Exception e)
                        {
                            _LogEntry = _LogEntry + "\t*ERROR*[002]: " + e.Message;
                            _errorOccured = true;
                        }
                    }
                    catch (System.Exception e)
                    {
                        _LogEntry = _LogEntry + "\t*ERROR*[001]: " + e.Message;
                        _errorOccured = true;
                    }
                    finally
                    {
                        // The save happens in finally, but a drawing that failed to read or process
                        // is not saved, even when _SAVEDRAWING is true. A save failure is logged as
                        // [003].
                        if (_SAVEDRAWING == true && !_errorOccured)
                        {
                            try
                            {
                                _selectedDB.SaveAs(_dwgFile, DwgVersion.Current);
                            }
                            catch (System.Exception e)
                            {
                                _LogEntry = _LogEntry + "\t*ERROR*[003]: " + e.Message;
                                _errorOccured = true;
                            }
                        }


                        // CloseInput(true) finishes reading and closes the drawing file, and
                        // Dispose frees the side database. Both sit in finally, so they run for
                        // every drawing, whether it failed or not.
                        _selectedDB.CloseInput(true);
                        _selectedDB.Dispose();
                        
                        // Written whether or not an error occurred, so each drawing that reaches
                        // this point adds one line to the log.
                        sw.WriteLine(_LogEntry);


                    }

                    // Passes this drawing's error flag to the status dialog as it advances one
                    // step.
                    SD_PerformStep(_errorOccured);

                }

                SD_Close(true);

                sw.Close();
                sw.Dispose();


            }


        }
        /// <summary>
        /// Runs Tool.RunTool on one side database and returns true when it threw. The exception
        /// message is appended to the shared _LogEntry as [W01].
        /// </summary>
        static private bool BatchWork(Database _selectedDB, string _dwgFullPath)
        {

            bool _errorOccurred = false;

            try
            {
                Tool.RunTool(_selectedDB); 
                
            }
            catch (System.Exception e)
            {
                _LogEntry = _LogEntry + "\t*ERROR*[W01]: " + e.Message;
                _errorOccurred = true;
            }
            
            return _errorOccurred;
        }

        /// <summary>
        /// Opens each drawing in the editor instead of a side database. Queued commands then close,
        /// or save and close, each drawing opened by the loop.
        /// </summary>
        public static void RunToolBatchReallyOpenDocument(bool _SAVEDRAWING = false)
        {
            frmsExtensions.DirectorySelector fds = new frmsExtensions.DirectorySelector("Zeichnungsverzeichnis wählen", "Zeichnungen die bearbeitet werden sollen:");
            

            if (fds.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string dir = fds.SelectedPath;
                // Adds a trailing backslash so the log file name can be appended directly; a path
                // that already ends in one is left as is.
                dir = dir + (dir.EndsWith("\\") ? "" : "\\");

                // Unlike RunToolBatch, this log file is created in the selected drawing directory,
                // with the same timestamp scheme.
                string logFile = dir + "DWGbasedBlockBibo_LOG_" + DateTime.Now.ToLongDateString().Replace(".", "") + "_" + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                StreamWriter sw = new StreamWriter(logFile);

                var _dwgFiles = fds.DwgFiles;

                SD_Initialize(
                    _ToolName,
                    "Was wird gemacht",
                    "Zeichnungen");

                foreach (var f in _dwgFiles) { SD_AddItem(f); }
               
                // EventHandler registrieren um alle neu geöffneten Dokumente anzujssen
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;
                
                foreach (var _dwgFile in _dwgFiles)
                {
                    bool _errorOccured = false;

                    try
                    {
                        _LogEntry =_dwgFile;
                        // Opens the drawing writable (readOnly false) with an empty password. The
                        // drawing becomes a new editor document, which raises DocumentCreated for
                        // the handler registered above.
                        Autodesk.AutoCAD.ApplicationServices.Document _openedDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(_dwgFile, false, "");


                        
                        foreach (Autodesk.AutoCAD.ApplicationServices.Document _currentDocument in Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager)
                        {
                            // Only the document just opened for this drawing is queued for
                            // closing.
                            if (_currentDocument == _openedDoc)
                            {
                                // PushDbmod saves the document's modified state before the queued
                                // commands run.
                                _currentDocument.PushDbmod();
                                if (_SAVEDRAWING == true)
                                {
                                    // QSAVE and CLOSE are queued as one LISP expression. The
                                    // arguments leave the document unactivated, wrap up an
                                    // inactive document so the string can run there, and echo the
                                    // command.
                                    _currentDocument.SendStringToExecute("(Command \"_.QSAVE\" \"_.CLOSE\") ", false, true, true);
                                }
                                else
                                {
                                    _currentDocument.SendStringToExecute("(Command \"_.CLOSE\") ", false, true, true);
                                }
                            }
                        }

                    }
                    catch
                    {
                        // An open failure only flags the step; nothing is added to _LogEntry in
                        // this mode.
                        _errorOccured = true;
                    }
                    SD_PerformStep(_errorOccured);
                }

                // Removed once the loop ends, so documents opened later by the user no longer
                // reach the handler.
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentCreated -= DocumentManager_DocumentCreated;    
                
                SD_Close(true);                

                sw.Close();
                sw.Dispose();

            }


        }
        /// <summary>
        /// Called for each document created while the batch loop runs; it calls the TryGetDatabase
        /// extension on that document.
        /// </summary>
        private static void DocumentManager_DocumentCreated(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            e.Document.TryGetDatabase();
        }


    }
}
