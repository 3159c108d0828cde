/*
 * Runs the drawing lock and unlock commands over a batch of DWG files picked in a directory
 * dialog. Each entry point prompts in the editor and stores the entered key string and the active
 * document name in the user settings. It hashes the key, then opens each chosen file into a
 * separate database with no editor window and hands it to Tool for the real work. When asked to,
 * it saves the file back over the original. Each drawing adds one line to a time-stamped log file
 * beside the assembly and one step, flagged with or without errors, to the inherited status
 * dialog.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using acMain;
using System.Collections.Generic;
using System;
using System.IO;
using AcObjExt = AcObjectExtensions;
using System.Windows.Forms;
using AcLockDrawing.ToolMain;

namespace AcLockDrawing
{
    internal class BatchTool : AcObjectExtensions.StatusDialogByLisp
    {
        /// <summary>
        /// Settings read at the start of each batch; they hold the last key string and drawing name
        /// used to prefill the key prompt.
        /// </summary>
        internal static AcLockDrawing.Properties.Settings _Settings;
        /// <summary>
        /// Log line for the drawing being processed. It is reset to the full path for each drawing,
        /// and each failure appends a tab, an error code and the exception message, so every
        /// drawing yields exactly one line. Both batch methods and their helpers write to this
        /// static field.
        /// </summary>
        internal static string _LogEntry = "";
        /// <summary>
        /// _SAVEDRAWING picks both the share mode used to open each file and whether a successfully
        /// read drawing is saved back; with the default false, drawings are processed only in
        /// memory and no DWG on disk changes.
        /// </summary>
        public static void LockDrawingBatch(bool _SAVEDRAWING = false)
        {
            _Settings = AcLockDrawing.Properties.Settings.Default;
            frmsExtensions.DirectorySelector objDirectorySelector = new frmsExtensions.DirectorySelector();
            // Cancelling the directory dialog ends the command before any prompt, settings change
            // or log file.
            if (objDirectorySelector.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            // Tool gets the same settings instance before its lock work runs.
            Tool._Settings = AcLockDrawing.Properties.Settings.Default;
            acMain.acMain._myInit();

            //Keyword options zur Abfrage, ob Objekte zusätzlich gegen Verschieben gesichert werden sollen.
            PromptKeywordOptions pko = new PromptKeywordOptions("Objekte auch gegen Verschieben sichern?");
            pko.Keywords.Add("Ja");
            pko.Keywords.Add("Nein");
            pko.Keywords.Default = "Ja";
            //Benutzereingabe holen
            PromptResult pr = AcLockDrawing.ToolMain.mInitialize._ed.GetKeywords(pko);
            //prüfen, ob User abgebrochen hat
            if (pr.Status != PromptStatus.OK) return;


            // Only the exact keyword Ja turns on protection against moving; the flag goes to
            // Tool.LockDrawing for every drawing.
            bool _LockLayer = pr.StringResult == "Ja";
            //get pwd
            PromptStringOptions pso = new PromptStringOptions("\nSchlüssel-Zeichenkette zur Zeichnungssperre: ");
            pso.AllowSpaces = false;
            // The last key is offered as default only when the active document has the same name
            // as last time (compared case-insensitively) and the stored key is not blank.
            if (_Settings.LastDrawing.ToUpper() == AcLockDrawing.ToolMain.mInitialize._doc.Name.ToUpper() && _Settings.LastPasswort.Trim() != "")
            {
                pso.DefaultValue = _Settings.LastPasswort;
            }
            PromptResult objPromptResult = AcLockDrawing.ToolMain.mInitialize._ed.GetString(pso);
            if (objPromptResult.Status == PromptStatus.Cancel) return;
            // Key and drawing name are saved before any file is opened, so they persist even if
            // the batch later fails.
            _Settings.LastPasswort = objPromptResult.StringResult;
            _Settings.LastDrawing = AcLockDrawing.ToolMain.mInitialize._doc.Name;
            _Settings.Save();
            //build cryptkey from pwd
            string mdPWD = csExtensions.Security.md5.ToMD5(objPromptResult.StringResult, true);

            //build log-file
            string _logPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Dots and colons from the culture-dependent long date and time are removed, since a
            // colon is not allowed in a Windows file name.
            string _logFile = _logPath + "\\AcLockDrawing_LOG_" + System.DateTime.Now.ToLongDateString().Replace(".", "")
                            + "_" + System.DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

            // Creates or overwrites the log file; it stays open for the whole batch and is closed
            // after the status dialog.
            StreamWriter SW = new StreamWriter(_logFile);

            //build status-window
            List<string> dwgFiles = objDirectorySelector.DwgFiles;
            // All file names are added first so each SD_PerformStep advances one entry in the same
            // order as the loop.
            SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");
            foreach (var _file in dwgFiles) SD_AddItem(_file);

            foreach (string _dwgFullPath in dwgFiles)
            {
                _LogEntry = _dwgFullPath;

                // A new database without default objects and not tied to a document; the using
                // block disposes it after each drawing.
                using (Database _db = new Database(false, false))
                {
                    bool _anyErrors = false;
                    bool _dwgRead = false;
                    try
                    {
                        //Database ggf. überschreibbar
                        _db.ReadDwgFile(_dwgFullPath, (_SAVEDRAWING == true ? System.IO.FileShare.ReadWrite : System.IO.FileShare.Read), true, "");
                        // Set only after a successful read; the finally block checks it so a file
                        // that failed to open is never written.
                        _dwgRead = true;
                        try
                        {
                            // True when Tool.LockDrawing threw; the message is already appended to
                            // _LogEntry.
                            _anyErrors = LockDrawingBatchWork(_db, _dwgFullPath, mdPWD, objPromptResult.StringResult, _LockLayer);
                        }
                        catch (Exception ex)
                        {
                            // Error code 002 covers exceptions not caught by the work helper; 001
                            // below marks a failed read and 003 a failed save.
                            _LogEntry += "\t*ERROR*[002]: " + ex.Message; _anyErrors = true;
                        }

                    }
                    catch (Exception ex)
                    {
                        _LogEntry += "\t*ERROR*[001]: " + ex.Message; _anyErrors = true;
                    }
                    finally
                    {
                        //Speichern der Database im AcadFormat
                        if (_SAVEDRAWING == true && _dwgRead)
                        {
                            // Saves in place in the AC1027 DWG format whatever format the file was
                            // read from.
                            try { _db.SaveAs(_dwgFullPath, DwgVersion.AC1027); }
                            catch (Exception ex) { _LogEntry += "\t*ERROR*[003]: " + ex.Message; _anyErrors = true; }
                        }

                        // CloseInput(true) finishes reading and releases the source file before
                        // the next drawing is opened.
                        _db.CloseInput(true);
                        SW.WriteLine(_LogEntry);
                    }

                    // The step is flagged when any read, work or save stage failed.
                    SD_PerformStep(_anyErrors);
                }
            }
            SD_Close(true);
            SW.Close();
            SW.Dispose();
        }

        /// <summary>
        /// Turns an exception from Tool.LockDrawing into a W01 log entry and a true result, so the
        /// batch goes on with the next file.
        /// </summary>
        private static bool LockDrawingBatchWork(Database _selectedDB, string _dwgFullPath, string _CryptKey, string _pwd, bool _LockLayer)
        {
            bool anyerrors = false;
            try { Tool.LockDrawing(_selectedDB, _CryptKey, _pwd, _LockLayer); }
            catch (Exception ex) { _LogEntry += "\t*ERROR*[W01]: " + ex.Message; anyerrors = true; }

            return anyerrors;
        }



        #region "unlockbatchtool"
        /// <summary>
        /// Same dialog, key prompt, log and save flow as LockDrawingBatch but without the move
        /// question; the key and its hash recover the name mapping stored in each drawing.
        /// </summary>
        public static void UnlockDrawingBatch(bool _SAVEDRAWING = false)
        {
            _Settings = AcLockDrawing.Properties.Settings.Default;
            frmsExtensions.DirectorySelector objDirectorySelector = new frmsExtensions.DirectorySelector();
            if (objDirectorySelector.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            Tool._Settings = AcLockDrawing.Properties.Settings.Default;
            acMain.acMain._myInit();

            //get pwd
            PromptStringOptions pso = new PromptStringOptions("\nSchlüssel-Zeichenkette zur Zeichnungssperre: ");
            pso.AllowSpaces = false;
            if (_Settings.LastDrawing.ToUpper() == AcLockDrawing.ToolMain.mInitialize._doc.Name.ToUpper() && _Settings.LastPasswort.Trim() != "")
            {
                pso.DefaultValue = _Settings.LastPasswort;
            }
            PromptResult objPromptResult = AcLockDrawing.ToolMain.mInitialize._ed.GetString(pso);
            if (objPromptResult.Status == PromptStatus.Cancel) return;
            _Settings.LastPasswort = objPromptResult.StringResult;
            _Settings.LastDrawing = AcLockDrawing.ToolMain.mInitialize._doc.Name;
            _Settings.Save();
            //build cryptkey from pwd
            string mdPWD = csExtensions.Security.md5.ToMD5(objPromptResult.StringResult, true);

            //build log-file
            string _logPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string _logFile = _logPath + "\\AcLockDrawing_LOG_" + System.DateTime.Now.ToLongDateString().Replace(".", "")
                            + "_" + System.DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

            StreamWriter SW = new StreamWriter(_logFile);

            //build status-window
            List<string> dwgFiles = objDirectorySelector.DwgFiles;
            SD_Initialize(_ToolName, "Was wird gemacht", "Zeichnungen");
            foreach (var _file in dwgFiles) SD_AddItem(_file);

            foreach (string _dwgFullPath in dwgFiles)
            {
                _LogEntry = _dwgFullPath;

                using (Database _db = new Database(false, false))
                {
                    bool _anyErrors = false;
                    bool _dwgRead = false;
                    try
                    {
                        //Database ggf. überschreibbar
                        _db.ReadDwgFile(_dwgFullPath, (_SAVEDRAWING == true ? System.IO.FileShare.ReadWrite : System.IO.FileShare.Read), true, "");
                        _dwgRead = true;
                        try
                        {
                            //Name-Dictionary wiederherstellen
                            Dictionary<string, string> NamedDictionary = new Dictionary<string, string>();
                            using (Transaction objTransaction = _db.TransactionManager.StartTransaction())
                            {
                                // An empty mapping from ReadFromConvertTable counts as a wrong key
                                // for this drawing.
                                NamedDictionary = Tool.ReadFromConvertTable(_db, objTransaction, mdPWD, objPromptResult.StringResult);
                                if (NamedDictionary.Count > 0)
                                {
                                    // Every block table record is cloned back by name through the
                                    // mapping; the transaction is committed only in this branch,
                                    // otherwise it ends without commit.
                                    ObjectIdCollection objBrts = AcObjExt._Database.dtGetBlockTableRecords(_db, objTransaction, true);
                                    foreach (ObjectId _objID in objBrts) Tool.CloneBtrFromUnnamendBtr(_objID, NamedDictionary);
                                    objTransaction.Commit();
                                }
                                else
                                {
                                    // A wrong key shows a modal message and the loop moves on to
                                    // the next file; _anyErrors stays false, so the step is not
                                    // flagged and no error code is logged.
                                    MessageBox.Show("FalschesPasswort!\n\nZeichnung wird nicht entsperrt!"
                                                    , "Falsches Passwort", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }

                            // Tool.UnlockDrawing runs after the transaction above has closed, and
                            // only when a mapping was found.
                            if (NamedDictionary.Count > 0) { _anyErrors = UnlockDrawingBatchWork(_db, _dwgFullPath, NamedDictionary); }
                            
                        }
                        catch (Exception ex)
                        {
                            _LogEntry += "\t*ERROR*[002]: " + ex.Message; _anyErrors = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        _LogEntry += "\t*ERROR*[001]: " + ex.Message; _anyErrors = true;
                    }
                    finally
                    {
                        //Speichern der Database im AcadFormat
                        if (_SAVEDRAWING == true && _dwgRead)
                        {
                            try { _db.SaveAs(_dwgFullPath, DwgVersion.AC1027); }
                            catch (Exception ex) { _LogEntry += "\t*ERROR*[003]: " + ex.Message; _anyErrors = true; }
                        }

                        _db.CloseInput(true);
                        SW.WriteLine(_LogEntry);
                    }

                    SD_PerformStep(_anyErrors);
                }
            }
            SD_Close(true);
            SW.Close();
            SW.Dispose();

        }

        /// <summary>
        /// Turns an exception from Tool.UnlockDrawing into a W01 log entry and a true result.
        /// </summary>
        private static bool UnlockDrawingBatchWork(Database _selectedDB, string _dwgFullPath, Dictionary<string, string> _NameZuordnung)
        {
            bool anyerrors = false;
            try { Tool.UnlockDrawing(_selectedDB, _NameZuordnung); }
            catch (Exception ex) { _LogEntry += "\t*ERROR*[W01]: " + ex.Message; anyerrors = true; }

            return anyerrors;
        }
        #endregion "unlockbatchtool"
    }
}
