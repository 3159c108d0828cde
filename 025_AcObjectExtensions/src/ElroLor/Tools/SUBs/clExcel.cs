/*
 * Drives Excel through COM interop: it starts an instance, opens or creates workbooks, reads
 * worksheet contents into nested Hashtables of displayed cell text, and writes such tables back
 * into a sheet. The constructors start a visible Excel instance; the ones taking file names do so
 * only when the given file exists. The workbook opened or created becomes _CurrentWB, which the
 * read methods walk sheet by sheet and the write method uses unless told otherwise. Reading
 * yields, per sheet name, a table with an optional "HEADER" entry (column number to text) and a
 * "DATA" entry (row number to a column-number-to-text table). WriteDatenFromHashTable takes one
 * such per-sheet table, turns its header texts into column positions and hands header and data
 * rows to WriteDatenInRow, which writes each value as text. Most errors are caught and shown in
 * message boxes instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using acad = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data.OleDb;
using System.IO;
using Autodesk.AutoCAD.Geometry;

namespace ElroLor.Tools.SUBs
{
    /// <summary>
    /// Holds one Excel instance and one current workbook; the read and write methods rely on both
    /// being set by a constructor or by OpenXLS first.
    /// </summary>
    class clExcel
    {
        /// <summary>
        /// Named values for the positional Boolean and numeric arguments of Workbooks.Open, so
        /// OpenXLS can pass them by meaning; only some of them are used below.
        /// </summary>
        internal static class ExcelKonstanten
        {

            public enum UpdateLinks { DontUpdate = 0, ExternalOnly = 1, RemoteOnly = 2, ExternalAndRemote = 3 };
            public const Boolean ReadOnly = true;
            public const Boolean ReadWrite = false;
            public enum Format { Tabs = 1, Commas = 2, Spaces = 3, Semicolons = 4, Nothing = 5, CustomCharacter = 6 };
            public const Boolean IgnoreReadOnlyRecommended = true;
            public const Boolean DontIgnoreReadOnlyRecommended = false;
            public const Boolean Editable = true;
            public const Boolean NotEditable = false;
            public const Boolean Notify = true;
            public const Boolean DontNotifiy = false;
            public enum Converter { Default = 0 } ;
            public const Boolean AddToMru = true;
            public const Boolean DontAddToMru = false;
            public const Boolean Local = true;
            public const Boolean NotLocal = false;
            public enum CorruptLoad { NormalLoad = 0, RepairFile = 1, ExtractData = 2 };


        }

        /// <summary>
        /// Workbook the Get... methods read from and WriteDatenFromHashTable writes to by default;
        /// StartExcel, OpenXLS, both SaveXLS overloads and the template constructor overwrite it,
        /// and it can be null.
        /// </summary>
        Excel.Workbook _CurrentWB;
        /// <summary>
        /// Excel instance started by StartExcel; WriteDatenFromHashTable does nothing while this is
        /// null.
        /// </summary>
        private Excel.Application _xlApp = null;

        /// <summary>
        /// Starts Excel only; _CurrentWB then holds whatever workbook the new instance reports as
        /// active, so a workbook usually has to be opened or created before reading.
        /// </summary>
        public clExcel()
        {

            StartExcel();
        }

        /// <summary>
        /// Starts Excel and opens the given file, or reuses an already open workbook of the same
        /// file name, making it _CurrentWB; a missing file or a failed start only shows a message
        /// and leaves the object without a workbook.
        /// </summary>
        public clExcel(string ExcelFileName)
        {
            Excel.Application excel = null;
            if (File.Exists(ExcelFileName))
            {

                excel = StartExcel();

                if (excel != null)
                {
                    OpenXLS(excel, ExcelFileName);

                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Excel konnte nicht getartet werden!");
                }

            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Datei: " + ExcelFileName + " nicht gefunden!");
            }
        }
        /// <summary>
        /// Creates a new workbook from the template file and saves it under ExcelFileName; the
        /// template must exist, while ExcelFileName is only a target path.
        /// </summary>
        public clExcel(string ExcelVorlageDatei,string ExcelFileName)
        {
            Excel.Application excel = null;
            Excel.Workbook workbook = null;
            if (File.Exists(ExcelVorlageDatei))
            {
                excel = StartExcel();

                if (excel != null)
                {
                    // Workbooks.Add with a file path creates a new, unsaved workbook based on that
                    // file, so the template itself stays unchanged.
                    workbook = excel.Workbooks.Add(ExcelVorlageDatei);
                    _CurrentWB = workbook;
                    try
                    {
                        // Saves in xlWorkbookNormal format; if saving fails (invalid path, file
                        // locked, user cancels an overwrite prompt) the error is swallowed and the
                        // new workbook stays open and current, just unsaved.
                        workbook.SaveAs(ExcelFileName, Excel.XlFileFormat.xlWorkbookNormal, "", "", false, false, Excel.XlSaveAsAccessMode.xlNoChange, false, false, 0, false, false);
                    }
                    catch
                    { }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Excel konnte nicht getartet werden!");
                }

            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Datei: " + ExcelVorlageDatei + " nicht gefunden!");

            }
            



        }
        /// <summary>
        ///  Excel-Anwendung starten
        /// </summary>
        /// <returns></returns>
        private Excel.Application StartExcel()
        {
            // Tries the interop class first and falls back to creating the COM object by its class
            // ID; the result, or null if both fail, is stored in _xlApp and returned.
            Excel.Application excel;
            try
            {
                excel = new Excel.ApplicationClass();
                // The instance is made visible so the user sees and can take over the workbooks
                // opened later.
                excel.Visible = true;
                _CurrentWB = excel.ActiveWorkbook;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Excel nicht gestartet!\nVersuche Excel zu starten!");
                try
                {
                   // Fallback path: looks up the COM type by its class ID and lets Activator
                   // create it, then casts it to the interop interface.
                   excel = (Excel.Application)Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(
                                                                  new Guid("00024500-0000-0000-C000-000000000046")));
                    excel.Visible = true;
                    _CurrentWB = excel.ActiveWorkbook;
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Kann Excel nicht starten");
                    // Null tells the constructors that Excel could not be started; they then show
                    // their own message as well.
                    excel = null;
                }
            }
            // Set on both paths, so a failed start also clears a previously stored instance.
            _xlApp = excel;
            return excel;
        }
        /// <summary>
        /// eine Excel-Datei öffnen bzw. die bereits geöffnete Datei verwenden
        /// </summary>
        /// <param name="excel"></param>
        /// <param name="ExcelFileName"></param>
        /// <returns></returns>
        private Excel.Workbook OpenXLS(Excel.Application excel, string ExcelFileName)
        {
            char[] charTrennung = { Convert.ToChar(@"\") };
            Excel.Workbook workbook;
            string[] aSplit;
            string sBezeichnung;
            // Keeps only the part after the last backslash, lower-cased, as the name to look for;
            // for "C:\Daten\Liste.xls" that is "liste.xls".
            string[] stemp1 = ExcelFileName.Split(charTrennung);
            string newFileName = stemp1[(stemp1.Length) - 1].ToLower();
            workbook = null;
            // ist die Datei noch geöffnet?
            foreach (Excel.Workbook wBook in excel.Workbooks)
            {
                aSplit = wBook.FullName.Split(charTrennung);
                sBezeichnung = aSplit[aSplit.Length - 1];
                if (sBezeichnung.ToLower() == newFileName)
                {
                    workbook = wBook;
                }
            }
                if (workbook == null)
                {
                    try
                    {
                        // Positional Workbooks.Open arguments: links are not updated, opened
                        // writable, read-only recommendation ignored, editable, no notify, not
                        // added to the recent-files list, local settings, normal load.
                        workbook = excel.Workbooks.Open(ExcelFileName,
                                                                         ExcelKonstanten.UpdateLinks.DontUpdate,
                                                                         false,
                                                                         ExcelKonstanten.Format.Nothing,
                                                                         "",
                                                                         "",
                                                                         true,
                                                                         Excel.XlPlatform.xlWindows,
                                                                         "",
                                                                         true,
                                                                         false,
                                                                         ExcelKonstanten.Converter.Default,
                                                                         false,
                                                                         true,
                                                                         ExcelKonstanten.CorruptLoad.NormalLoad
                                                                        );

                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show(ExcelFileName + " wurde nicht gefunden!");
                        // A failed open only shows a message; the method then returns null and
                        // also sets _CurrentWB to null.
                        workbook = null;
                    }
                }
                if (workbook != null)
                {
                    try
                    {

                        // Activation brings the workbook to the front in Excel; failures there are
                        // ignored because the workbook is usable without it.
                        workbook.Activate();

                    }
                    catch
                    { }

                }

            // Whatever was found or opened, including null, becomes the workbook the read and
            // write methods use next.
            _CurrentWB = workbook;
            return workbook;
        }
        /// <summary>
        /// eine geöffnete Excel-Datei speichern
        /// </summary>
        /// <param name="excel"></param>
        /// <param name="ExcelFileName"></param>
        /// <param name="CloseYN"></param>
        /// <returns></returns>
        private Excel.Workbook SaveXLS(Excel.Application excel, string ExcelFileName, Boolean CloseYN)
        {
            // Same name matching as OpenXLS: the file name after the last backslash, compared
            // case-insensitively, with the last match winning. Only a workbook that is already
            // open is saved; nothing is opened here.
            char[] charTrennung = { Convert.ToChar(@"\") };
            Excel.Workbook workbook;
            string[] aSplit;
            string sBezeichnung;
            string[] stemp1 = ExcelFileName.Split(charTrennung);
            string newFileName = stemp1[(stemp1.Length) - 1].ToLower();
            workbook = null;

            foreach (Excel.Workbook wBook in excel.Workbooks)
            {
                aSplit = wBook.FullName.Split(charTrennung);
                sBezeichnung = aSplit[aSplit.Length - 1];
                if (sBezeichnung.ToLower() == newFileName)
                {
                    workbook = wBook;
    
                }
            }
            if (workbook != null)
            {
                try
                {
                    // Saves under the workbook's existing path; with CloseYN the workbook is
                    // closed afterwards without saving again, and any failure in either step is
                    // ignored.
                    workbook.Save();
                    if (CloseYN)
                    {
                        workbook.Close(false,false,false);
                    }
                }
                catch
                { }
            }
            // _CurrentWB is set to the matched workbook, or to null when no open workbook had that
            // name.
            _CurrentWB = workbook;
            return workbook;
        }
        /// <summary>
        /// eine geöffnete Excel-Datei unter einem anderen Namen speichern
        /// </summary>
        /// <param name="excel"></param>
        /// <param name="ExcelFileName"></param>
        /// <param name="NewExcelFileName"></param>
        /// <param name="CloseYN"></param>
        /// <returns></returns>
        public Excel.Workbook SaveXLS(Excel.Application excel, string ExcelFileName, string NewExcelFileName, Boolean CloseYN)
        {
            // Finds an open workbook by the file name part of ExcelFileName and saves it under
            // NewExcelFileName; Excel then refers to the workbook by the new name.
            char[] charTrennung = { Convert.ToChar(@"\") };
            Excel.Workbook workbook;
            string[] aSplit;
            string sBezeichnung;
            string[] stemp1 = ExcelFileName.Split(charTrennung);
            string newFileName = stemp1[(stemp1.Length) - 1].ToLower();
            workbook = null;

            foreach (Excel.Workbook wBook in excel.Workbooks)
            {
                aSplit = wBook.FullName.Split(charTrennung);
                sBezeichnung = aSplit[aSplit.Length - 1];
                if (sBezeichnung.ToLower() == newFileName)
                {
                    workbook = wBook;
                    
                }
            }
            if (workbook != null)
            {
                try
                {
                    // Only the file name and the exclusive access mode are given; the other SaveAs
                    // arguments are passed as null.
                    workbook.SaveAs(NewExcelFileName,
                                                 null,
                                                 null,
                                                 null,
                                                 null,
                                                 null,
                                                 Excel.XlSaveAsAccessMode.xlExclusive,
                                                 null,
                                                 null,
                                                 null,
                                                 null,
                                                 null
                                                 );
                    if (CloseYN)
                    {
                        workbook.Close(false, false,false);
                        /*
                          * Workbook.Close(SaveChanges, Filename, RouteWorkbook) 
                             * SaveChanges     [Optional] Variant 	True um ungespeicherte Änderungen am Microsoft Excel Workbook zu speichern.
                             *                                                                      False um zu verhindern, das ungespeicherte Änderungen gesichert werden.
                             * Filename        [Optional] Variant 	Der Dateiname, unter dem die Datei gespeichert wird.
                             * RouteWorkbook   [Optional] Variant 	True zeigt an, daß das Dokument an den nächsten Benutzer gesendet wird.
                          * 
                             */
                    }
                }
                catch
                { }
            }
            // As in the other overloads, the found workbook or null becomes _CurrentWB.
            _CurrentWB = workbook;
            return workbook;
        }
        /// <summary>
        /// Alle Daten aus der übergebenen Tabelle holen
        /// </summary>
        /// <param name="_TabSource"></param>
        /// <param name="_FirstRowIsHeader"></param>
        /// <param name="MaxEmptyRows"></param>
        /// <param name="ReturnEmptyRows"></param>
        /// <returns></returns>
        public Hashtable GetDatenAsHashTable(object _TabSource,  bool _FirstRowIsHeader, int MaxEmptyRows, bool ReturnEmptyRows)
        {
            // _TabSource picks the sheets: a boxed int selects the sheet at that 1-based position,
            // a string selects the sheet with that name (case-insensitive), and null or any other
            // type reads every sheet.
            bool bAllTabs = true;
            int q = 1;
            int iTab = 0;
            string sTab = "";
            if (_TabSource != null)
            {
                try
                {
                    // Unboxing needs an exact int, so a long or short lands in the catch, fails
                    // the string cast too and falls back to reading all sheets.
                    iTab = (int) _TabSource;
                    bAllTabs = false;
                }
                catch
                {
                    try
                    {
                        sTab = (string)_TabSource;
                        bAllTabs = false;
                    }
                    catch
                    {
                        bAllTabs = true;
                    }
                }
            }
                


            int start = 1;
            // With a header, row 1 is read as headers and data starts at row 2; without, data
            // starts at row 1 and no "HEADER" entry is made.
            if (_FirstRowIsHeader) start = 2; 
            Hashtable hashTable = new Hashtable();

            try
            {
                Hashtable tabWs;
                foreach (Excel.Worksheet _ws in _CurrentWB.Sheets)
                {
                    // When an index is given, sTab stays "" and a sheet name never equals it; when
                    // a name is given, iTab stays 0 while q starts at 1, so only the chosen
                    // criterion can match.
                    if (bAllTabs || q == iTab || _ws.Name.ToUpper() == sTab.ToUpper())
                    {
                        tabWs = new Hashtable();
                        if (_FirstRowIsHeader)
                        {
                            tabWs.Add("HEADER", GetFirstRowHeaders(_ws,1, null,null));
                        }
                        tabWs.Add("DATA", GetWorkSheetDaten(_ws, start, MaxEmptyRows, null, null, ReturnEmptyRows));
                        // The result is keyed by sheet name; Excel keeps sheet names unique within
                        // a workbook, so Add does not collide.
                        hashTable.Add(_ws.Name, tabWs);
                    }
                    q++;
                }
            }
            catch
            {
                // Any failure, including a null _CurrentWB, is only reported; the sheets gathered
                // up to that point are still returned.
                System.Windows.Forms.MessageBox.Show("Fehler bei der Ermittlung der Daten!");
            }

            return hashTable;
        }
        /// <summary>
        /// Alle Daten aus der übergeben Tabelle holen (mit optionalen Parametern)
        /// </summary>
        /// <param name="_TabSource"></param>
        /// <param name="_HeaderRow"></param>
        /// <param name="_FirstDataRow"></param>
        /// <param name="_ColumnsVon"></param>
        /// <param name="_ColumnsBis"></param>
        /// <param name="MaxEmptyRows"></param>
        /// <param name="ReturnEmptyRows"></param>
        /// <returns></returns>
        public Hashtable GetDatenAsHashTableTarget(object _TabSource, object _HeaderRow, object _FirstDataRow, object _ColumnsVon, object _ColumnsBis , int MaxEmptyRows, bool ReturnEmptyRows)
        {
            // Like GetDatenAsHashTable, but the header row, first data row and column range are
            // chosen by the caller; each of these must be null or a boxed int, as the casts below
            // unbox them directly.
            bool bAllTabs = true;
            int q = 1;
            int iTab = 0;
            string sTab = "";
            if (_TabSource != null)
            {
                try
                {
                    iTab = (int)_TabSource;
                    bAllTabs = false;
                }
                catch
                {
                    try
                    {
                        sTab = (string)_TabSource;
                        bAllTabs = false;
                    }
                    catch
                    {
                        bAllTabs = true;
                    }
                }
            }



            // Start row: with _FirstDataRow given it is used as is; otherwise it is the row after
            // _HeaderRow, or row 1 if neither is given. For example, _HeaderRow 3 and
            // _FirstDataRow null give start 4; _HeaderRow 3 and _FirstDataRow 6 give start 6,
            // skipping rows 4 and 5.
            int start = 1;
            if (_HeaderRow != null)
            {
                if (_FirstDataRow != null)
                {
                    start = (int)_FirstDataRow;
                }
                else
                {
                    start = (int)_HeaderRow +1;
                }
            }
            else
            {
                if (_FirstDataRow != null)
                {
                    start = (int)_FirstDataRow;
                }
            }
                
            Hashtable hashTable = new Hashtable();

            try
            {
                Hashtable tabWs;
                foreach (Excel.Worksheet _ws in _CurrentWB.Sheets)
                {
                    if (bAllTabs || q == iTab || _ws.Name.ToUpper() == sTab.ToUpper())
                    {
                        tabWs = new Hashtable();
                        if (_HeaderRow != null)
                        {
                            // Header texts are read from _HeaderRow over the same column range as
                            // the data, so header and data keys line up by column number.
                            tabWs.Add("HEADER", GetFirstRowHeaders(_ws, (int)_HeaderRow, _ColumnsVon, _ColumnsBis));
                        }
                        tabWs.Add("DATA", GetWorkSheetDaten(_ws, start, MaxEmptyRows, _ColumnsVon, _ColumnsBis, ReturnEmptyRows));
                        hashTable.Add(_ws.Name, tabWs);
                    }
                    q++;
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Fehler bei der Ermittlung der Daten!");
            }

            return hashTable;
        }
        /// <summary>
        /// Alle Daten aus der übergeben Tabelle holen, Zeile ist variabel und kann beliebig eingesetzt werden
        /// </summary>
        /// <param name="_TabSource"></param>
        /// <param name="_HeaderRow"></param>
        /// <param name="_ColumnsVon"></param>
        /// <param name="_ColumnsBis"></param>
        /// <param name="MaxEmptyRows"></param>
        /// <param name="ReturnEmptyRows"></param>
        /// <returns></returns>
        public Hashtable GetDatenAsHashTableTarget(object _TabSource, object _HeaderRow, object _ColumnsVon, object _ColumnsBis, int MaxEmptyRows, bool ReturnEmptyRows)
        {
            // Variant without a separate first data row: data always starts directly below
            // _HeaderRow, or at row 1 when no header row is given.
            bool bAllTabs = true;
            int q = 1;
            int iTab = 0;
            string sTab = "";
            if (_TabSource != null)
            {
                try
                {
                    iTab = (int)_TabSource;
                    bAllTabs = false;
                }
                catch
                {
                    try
                    {
                        sTab = (string)_TabSource;
                        bAllTabs = false;
                    }
                    catch
                    {
                        bAllTabs = true;
                    }
                }
            }
            int start = 1;
            if (_HeaderRow != null)
            {
				// For example, _HeaderRow 2 reads headers from row 2 and data from row 3 onwards.
				start = (int)_HeaderRow + 1;
            }

            Hashtable hashTable = new Hashtable();

            try
            {
                Hashtable tabWs;
                foreach (Excel.Worksheet _ws in _CurrentWB.Sheets)
                {
                    if (bAllTabs || q == iTab || _ws.Name.ToUpper() == sTab.ToUpper())
                    {
                        tabWs = new Hashtable();
                        if (_HeaderRow != null)
                        {
                            tabWs.Add("HEADER", GetFirstRowHeaders(_ws, (int)_HeaderRow, _ColumnsVon, _ColumnsBis));
                        }
                        tabWs.Add("DATA", GetWorkSheetDaten(_ws, start, MaxEmptyRows, _ColumnsVon, _ColumnsBis, ReturnEmptyRows));
                        hashTable.Add(_ws.Name, tabWs);
                    }
                    q++;
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Fehler bei der Ermittlung der Daten!");
            }

            return hashTable;
        }
        /// <summary>
        /// nur die Inhalte der Kopfzeile holen
        /// </summary>
        /// <param name="_ws"></param>
        /// <returns>Spaltennummer und Inhalt der Kopfzeile</returns>
        private Hashtable GetFirstRowHeaders(Excel.Worksheet _ws, int _row, object _ColumnsVon, object _ColumnsBis)
        {
            // Keys are column numbers (boxed int), values are the cell's Text; both read methods
            // produce this layout for "HEADER".
            Hashtable headers = new Hashtable(); // Headers
            int colVon, colBis;
            
            // UsedRange is the block Excel considers used; it need not start at A1, which is why
            // the last column is computed from its start column plus its width.
            Excel.Range range = _ws.UsedRange;
           
            // If the used range has no rows, the header table stays empty.
            if (range.Rows.Count > 0)
            {
                if (_ColumnsVon == null)
                {
                    colVon = 1;
                }
                else
                {
                    colVon = (int)_ColumnsVon;
                }
                if (_ColumnsBis == null)
                {
                    // Without bounds, all used columns are read, so the keys run from 1 to
                    // the last used column.
                    colBis = range.Column + range.Columns.Count - 1;
                }
                else
                {
                    colBis = (int)_ColumnsBis;
                }


                for (int i = colVon; i <= colBis; i++)
                {
                    Excel.Range rangedata = (Excel.Range)_ws.Cells[_row, i];
                    // Text is the cell's displayed, formatted string, not its raw value, so
                    // numbers come back as shown in the sheet.
                    headers.Add(i, rangedata.Text);
                }

            }
            return headers;
        }
        /// <summary>
        /// holt die Daten der übergbenen Excel-Tabelle beginnend ab Zeile Start. 
        /// ausgegeben wird ein HashTable im folgenden Format
        /// [Zeilennummer] HashTable A1
        ///                       [Spaltennummer]    A1
        /// </summary>
        /// <param name="_ws"></param>
        /// <param name="_startRow"></param>
        /// <returns></returns>
        private Hashtable GetWorkSheetDaten(Excel.Worksheet _ws, int _startRow, int MaxEmptyRows, object _ColumnsVon, object _ColumnsBis, bool ReturnEmptyRows)
        {
            // Result maps row number (boxed int) to a table of column number to displayed text;
            // rows that are left out leave gaps in the row numbers.
            Hashtable tabblatt = new Hashtable();
            int emptyRows = 0;
            int colVon,colBis;
            //Zeilen holen
            Excel.Range range = _ws.UsedRange;
            // Runs to the last used row, computed from the used range's start row and height; for
            // a used range B3:E20 that is 3 + 18 - 1 = 20. If _startRow lies beyond it, the result
            // is empty.
            for (int i = _startRow; i <= range.Row + range.Rows.Count - 1; i++)
            {
                Hashtable tabrow = new Hashtable();
                //Spalten holen
                if (_ColumnsVon == null)
                {
                    colVon = 1;
                }
                else
                {
                    colVon = (int)_ColumnsVon;
                }
                if (_ColumnsBis == null)
                {
                    // For a used range C2:F10 this gives 3 + 4 - 1 = 6; with colVon defaulting to
                    // 1, columns A and B are read as well.
                    colBis = range.Column + range.Columns.Count - 1;
                }
                else
                {
                    colBis = (int)_ColumnsBis;
                }

                for (int j = colVon; j <= colBis; j++)
                {
                    Excel.Range rangedata = (Excel.Range)_ws.Cells[i, j];

                    // Every column from colVon to colBis gets an entry, which RowEmpty relies on
                    // when it looks each one up.
                    tabrow.Add(j, rangedata.Text);
                }
                //--------------------  die Daten zu den einzelnen Zeilen hinzufügen
                if (RowEmpty(tabrow, colVon, colBis))
                {
                    // emptyRows counts consecutive empty rows only; it is reset as soon as a
                    // non-empty row is stored.
                    emptyRows++;
                    if (ReturnEmptyRows)
                    {
                        tabblatt.Add(i, tabrow);
                    }
                }
                else
                { 
                    tabblatt.Add(i, tabrow);
                    emptyRows = 0;
                }
                // Setting i past the last row ends the loop after its increment. For example, with
                // MaxEmptyRows 3 and rows 10, 11 and 12 empty, reading stops after row 12; with
                // ReturnEmptyRows those three rows are still included. A value of 0 or less scans
                // to the last used row.
                if (MaxEmptyRows > 0 && emptyRows == MaxEmptyRows) { i = range.Row + range.Rows.Count; }

            }
            return tabblatt;
        }
        /// <summary>
        /// Returns true when every cell text from _colVon to _colBis is empty or whitespace; each
        /// of those keys must exist in _rowData.
        /// </summary>
        private bool RowEmpty(Hashtable _rowData, int _colVon, int _colBis)
        {
            bool ret = true;
            for (int q = _colVon; q <= _colBis; q++)
            {
                // Trim makes cells holding only spaces count as empty.
                if (_rowData[q].ToString().Trim() != "")
                {
                    ret = false;
                    // Pushing q past the end stops the loop at the first non-empty cell.
                    q = _colBis + 1;
                }
            }

            return ret;
        }
        /// <summary>
        /// Daten in die übergebene Excel-Datei schreiben
        /// </summary>
        /// <param name="_TargetDoc"> true = neue Datei öffnen, false / nothing =  aktuelle Datei verwenden</param>
        /// <param name="_TabSource">die zu verwendende Tabelle</param>
        /// <param name="_Tabdaten">das zu verwendene Datenobjekt</param>
        /// <param name="_StartHeaderInRow">die zu verwendende Headerzeile</param>
        /// <param name="StartHeaderInColumn">die Spalte in die die Daten geschrieben werden sollen</param>
        /// <param name="_FileName">Optional: Dateiname zum Speichern der Datei</param>
        public void WriteDatenFromHashTable(object _TargetDoc, object _TabSource, Hashtable _Tabdaten, int _StartHeaderInRow, int StartHeaderInColumn,object _FileName)
        {
           
            // Saving happens only when _FileName is a non-null string; a null or any other type
            // leaves the workbook unsaved.
            bool bSpeichern = false;
            String AsFileName = "";
            Hashtable tabSortHeader = new Hashtable();
            // Without a started Excel instance the whole call does nothing.
            if (_xlApp != null)
            {
                    try
                    {
						// A non-string _FileName throws on the cast and is ignored by the empty
						// catch.
						AsFileName = (string)_FileName;
                        if (AsFileName != null)
                            bSpeichern = true;
                    }
                    catch
                    {
                    }
                // Gives the method a workbook to work with when none is current, for example after
                // the default constructor.
                if (_CurrentWB == null)
                {
                    _CurrentWB = _xlApp.Workbooks.Add("");
                }
                Excel.Workbook workbook;
                // _TargetDoc picks the workbook: null or false uses _CurrentWB, true adds a new
                // workbook, a string path opens that file, and any other type adds a new workbook.
                if (_TargetDoc == null)
                    {
                        workbook = _CurrentWB;
                    }
                    else
                    {
                        try
                        {
                            // A non-bool value throws here, which sends a string path or other
                            // object on to the handling in the catch.
                            bool bNewTable = (bool) _TargetDoc;
                            if (bNewTable)
                            {
                                workbook = _CurrentWB.Application.Workbooks.Add("");
                            }
                            else
                            {
                                workbook = _CurrentWB;
                            }

                        }
                        catch
                        {
                            try
                            {
                                string sFile = (string)_TargetDoc;
                                if (File.Exists(sFile))
                                {
                                    // OpenXLS also makes the opened workbook _CurrentWB, so later
                                    // calls keep writing into this file unless told otherwise.
                                    workbook = OpenXLS(_CurrentWB.Application, sFile);
                                    if (workbook == null) workbook = _xlApp.Workbooks.Add("");
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Die Datei: " + sFile + " konnte nicht gefunden werden!");
                                    // A missing file is reported and the data goes into a new
                                    // workbook instead.
                                    workbook = _CurrentWB.Application.Workbooks.Add(null);
                                }
                            }
                            catch
                            {
                                workbook = _CurrentWB.Application.Workbooks.Add("");
                            }
                        }
                    }


                    {
                        bool bAllTabs = true;
                        int q = 1;
                        int iTab = 0;
                        string sTab = "";
                        // Same sheet selection as the read methods: a boxed int is a 1-based sheet
                        // position, a string a sheet name, anything else means the first
                        // worksheet.
                        if (_TabSource != null)
                        {
                            try
                            {
                                iTab = (int)_TabSource;
                                bAllTabs = false;
                            }
                            catch
                            {
                                try
                                {
                                    sTab = (string)_TabSource;
                                    bAllTabs = false;
                                }
                                catch
                                {
                                    bAllTabs = true;
                                }
                            }
                        }
                        else
                        {
                            bAllTabs = true;
                        }

                        Excel.Worksheet worksheet = null;
                        if (bAllTabs)
                        {
                            worksheet = (Excel.Worksheet)workbook.Worksheets[1];
                        }
                        else
                        {
                            try
                            {
                                // Scans all sheets; if several match, the last one wins, and no
                                // match leaves worksheet null.
                                foreach (Excel.Worksheet _wsTemp in  workbook.Sheets)
                                {
                                    if (bAllTabs || q == iTab || _wsTemp.Name.ToUpper() == sTab.ToUpper())
                                    {
                                        worksheet = _wsTemp;
                                    }
                                    q++;
                                }
                            }
                            catch
                            { }
                            
                        }
                        if (worksheet == null)
                        {

                            // When no sheet matched, a new worksheet is inserted before the first
                            // one, so it becomes sheet 1.
                            worksheet = (Excel.Worksheet)workbook.Worksheets.Add(workbook.Worksheets[1],
                                                                             System.Type.Missing,
                                                                             System.Type.Missing,
                                                                             System.Type.Missing);
                            // Only a requested name is applied; an index that was not found gets a
                            // new sheet with Excel's default name. For example, _TabSource
                            // "Export" in a workbook without that sheet creates a sheet named
                            // "Export" at the front.
                            if (sTab != "")  worksheet.Name = sTab;
                        }
                        {
                            if (_Tabdaten.ContainsKey("HEADER"))
                            {
                                ArrayList sKeyTemp = new ArrayList();
                                // The Keys and Values of one Hashtable enumerate in the same
                                // order, so index g pairs each header column with its own text.
                                sKeyTemp.AddRange(((Hashtable)_Tabdaten["HEADER"]).Keys);
                                ArrayList sValTemp = new ArrayList();
                                sValTemp.AddRange(((Hashtable)_Tabdaten["HEADER"]).Values);
                                Hashtable tabtemp = new Hashtable();
                                for (int g = 0; g < sKeyTemp.Count; g++)
                                {
                                    // Header texts are deduplicated: of several columns with the
                                    // same text, only the first in enumeration order keeps its
                                    // column in tabSortHeader.
                                    if (!tabtemp.ContainsKey(sValTemp[g]))
                                    {
                                        tabtemp.Add(sValTemp[g], sValTemp[g]);
                                        tabSortHeader.Add(sValTemp[g], sKeyTemp[g]);
                                    }
                                }
                                Hashtable rowlist = new Hashtable();
                                rowlist.Add(1, tabtemp);
                                // The header row is written as a one-row table whose keys are the
                                // header texts; WriteDatenInRow looks those texts up in
                                // tabSortHeader to place each one in its original column offset.
                                WriteDatenInRow(worksheet, rowlist, tabSortHeader, _StartHeaderInRow, StartHeaderInColumn);
                                // Data rows start in the row below the header; without a "HEADER"
                                // entry they start at _StartHeaderInRow itself.
                                _StartHeaderInRow++;
                            }
                            Hashtable rows;
                            if (_Tabdaten.ContainsKey("DATA"))
                            {
                                rows = (Hashtable)_Tabdaten["DATA"];
                            }
                            else
                            {
                                // Without a "DATA" entry, _Tabdaten itself is taken as the row
                                // table, so a bare row-number-to-row table from GetWorkSheetDaten
                                // also works.
                                rows = _Tabdaten;
                            }
                            WriteDatenInRow(worksheet, rows, tabSortHeader, _StartHeaderInRow, StartHeaderInColumn);




                            if (bSpeichern)
                            {
                                try
                                {
                                    // Saves in xlWorkbookNormal format; a failure only shows a
                                    // message and the written data stays in the open workbook.
                                    workbook.SaveAs(AsFileName, 
                                                                    Excel.XlFileFormat.xlWorkbookNormal,
                                                                    "",
                                                                    "",
                                                                    false,false,
                                                                    Excel.XlSaveAsAccessMode.xlNoChange,
                                                                    false, false, 0, false, false);
                                }
                                catch
                                {
                                    System.Windows.Forms.MessageBox.Show("Fehler: Speichern nicht möglich!");
                                }

                            }
                        }


                
                    }
            }
        }
        /// <summary>
        /// Writes the rows of _daten one after another from _StartRow, in sorted row key order.
        /// Gaps in the row numbers are closed.
        /// </summary>
        private void WriteDatenInRow(Excel.Worksheet _ws, Hashtable _daten, Hashtable _SortHeader, int _StartRow, int _StartColumn )
        {
            // Each entry of _daten fills one sheet row, so _anzZeile rows are written starting at
            // _StartRow.
            int _anzZeile = _daten.Count;
            Excel.Range ws = _ws.Cells;
            ArrayList tabletemp = new ArrayList();
            tabletemp.AddRange(_daten.Keys);
            // Sorting needs row keys of one comparable type; mixing int and string keys makes Sort
            // throw.
            tabletemp.Sort();
            // Lowest header column, used as the offset for header-placed values; with no headers
            // it stays int.MaxValue but is then never used.
            int _minColumn = int.MaxValue;
            foreach (object v in _SortHeader.Values)
            {
                if ((int)v < _minColumn) { _minColumn = (int)v; }
            }

            int _column = 0;
            for (int i = _StartRow; i < _StartRow + _anzZeile; i++)
            {
                // Rows are taken by position in the sorted key list, not by key value. For
                // example, row keys 2, 5 and 9 with _StartRow 4 are written to sheet rows 4, 5 and
                // 6.
                Hashtable rowData = (Hashtable)_daten[tabletemp[i - _StartRow]];
                ArrayList ktemp = new ArrayList();
                ktemp.AddRange(rowData.Keys);
                // Within a row, keys are sorted too, so j is the key's position in that sorted
                // order.
                ktemp.Sort();
                int j = 0;
                foreach (object k in ktemp)
                {   

                    // Data rows from GetWorkSheetDaten have int column keys, so k.ToString() gives
                    // "1", "2" and so on; these match a header only if a header text is exactly
                    // that number, otherwise they fall back to position j. For example, a row read
                    // from columns B to D (keys 2, 3, 4) goes to _StartColumn, _StartColumn + 1
                    // and _StartColumn + 2.
                    if (_SortHeader.Count > 0 && _SortHeader.ContainsKey(k.ToString()))
                    {
                        // A key found in _SortHeader gets the column stored there, counted from
                        // the lowest header column. For example, header column 2 with headers from
                        // column 1 and _StartColumn 1 writes to sheet column 2.
                        _column = (int)_SortHeader[k.ToString()] - _minColumn;
                    }
                    else
                    {
                        // Keys without a header use their position in the row's sorted key list.
                        _column = j;
                    }
                    Excel.Range oRg = (Excel.Range)ws[i, _column + _StartColumn];
                    // The text number format plus the leading apostrophe make Excel store the
                    // value as text, so strings such as "007" or "1.2" are not turned into numbers
                    // or dates. A null value in the row would make ToString throw.
                    oRg.NumberFormat = "@";
                    // Looked up by the key itself, so rows keyed by ints (as GetWorkSheetDaten
                    // returns) and rows keyed by strings both work.
                    oRg.Value2 = "'"+rowData[k].ToString();

                    // j counts every key, matched or not, so a key with a header still takes up a
                    // position for the keys after it.
                    j++;
                }
            }
        }
    }
}
