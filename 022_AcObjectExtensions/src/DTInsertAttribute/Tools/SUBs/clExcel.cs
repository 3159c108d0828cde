/*
 * Connects to Excel through COM interop, either by attaching to a running instance or by starting
 * a new one, and then opens, creates or saves workbooks. It reads worksheet cells into nested
 * Hashtables and writes such Hashtables back into a sheet. The Excel application and the "current"
 * workbook live in two fields. A constructor or StartExcel sets them, OpenXLS and SaveXLS
 * overwrite the workbook, and every read method works on that workbook. A read result maps each
 * sheet name to a table holding "HEADER" (column number to cell text) and "DATA" (row number to a
 * table of column number to cell text). WriteDatenFromHashTable takes that same shape. Most
 * failures are caught and shown in a message box instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using MicrosoftExcel = Microsoft.Office.Interop.Excel;

using DTInsertAttribute.Tools.SUBs;

namespace DTInsertAttribute.Tools.SUBs
{
    /// <summary>
    /// Each instance holds one Excel application reference and one current workbook, so a
    /// constructor must run before any read or write method.
    /// </summary>
    class clExcel
    {
        /// <summary>
        /// Workbook that the read methods iterate and that writes fall back to. StartExcel,
        /// OpenXLS, SaveXLS, the template constructor and WriteDatenFromHashTable overwrite it, and
        /// OpenXLS and SaveXLS set it to null when no matching workbook is found. A null here makes
        /// the read methods fail inside their try, so they show the error message and return an
        /// empty table.
        /// </summary>
        private MicrosoftExcel.Workbook _CurrentWB;
        /// <summary>
        /// Assigned only in StartExcel, including null when Excel could not be reached.
        /// WriteDatenFromHashTable does nothing at all while it is null.
        /// </summary>
        private MicrosoftExcel._Application _xlApp;

        /// <summary>
        /// Named values for the positional arguments of Workbooks.Open in OpenXLS. The enum members
        /// are passed there as boxed objects.
        /// </summary>
        private static class ExcelKonstanten
        {
            public const bool ReadOnly = true;
            public const bool ReadWrite = false;
            public const bool IgnoreReadOnlyRecommended = true;
            public const bool DontIgnoreReadOnlyRecommended = false;
            public const bool Editable = true;
            public const bool NotEditable = false;
            public const bool Notify = true;
            public const bool DontNotifiy = false;
            public const bool AddToMru = true;
            public const bool DontAddToMru = false;
            public const bool Local = true;
            public const bool NotLocal = false;

            public enum Converter
            {
                Default = 0
            }

            public enum CorruptLoad
            {
                NormalLoad = 0,
                RepairFile = 1,
                ExtractData = 2
            }

            public enum Format
            {
                Tabs = 1,
                Commas = 2,
                Spaces = 3,
                Semicolons = 4,
                Nothing = 5,
                CustomCharacter = 6
            }

            public enum UpdateLinks
            {
                DontUpdate = 0,
                ExternalOnly = 1,
                RemoteOnly = 2,
                ExternalAndRemote = 3
            }
        }

        /// <summary>
        /// Only attaches to or starts Excel. The current workbook becomes whatever workbook Excel
        /// has active, which may be none.
        /// </summary>
        public clExcel()
        {
            StartExcel();
        }

        /// <summary>
        /// The file must exist on disk before Excel is touched. If it does not exist, both fields
        /// stay null and the caller gets a message box instead of an exception.
        /// </summary>
        public clExcel(string ExcelFileName)
        {
            MicrosoftExcel._Application _appl = null;
            if (System.IO.File.Exists(ExcelFileName))
            {
                _appl = StartExcel();
                if (_appl != null)
                {
                    OpenXLS(_appl, ExcelFileName);
                }
                else
                {
                    MessageBox.Show("Excel konnte nicht getartet werden!");
                }
            }
            else
            {
                MessageBox.Show("Datei: " + ExcelFileName + " nicht gefunden!");
            }
        }

        /// <summary>
        /// Creates a new workbook from the template file, makes it current, and saves it under
        /// ExcelFileName in the xlWorkbookNormal format. Only the template's existence is checked.
        /// Because any SaveAs failure is swallowed, the new workbook can stay open and unsaved
        /// without the caller knowing.
        /// </summary>
        public clExcel(string ExcelVorlageDatei, string ExcelFileName)
        {
            MicrosoftExcel._Application _appl = null;
            MicrosoftExcel.Workbook _wb = null;
            if (System.IO.File.Exists(ExcelVorlageDatei))
            {
                _appl = StartExcel();
                if (_appl != null)
                {
                    _wb = _appl.Workbooks.Add(ExcelVorlageDatei);
                    _CurrentWB = _wb;
                    try
                    {
                        // The arguments are, in order: file name, format, two empty passwords, no
                        // read-only recommendation, no backup, unchanged access mode, then
                        // conflict resolution, MRU, code page, visual layout and local flags.
                        _wb.SaveAs(ExcelFileName,
                            MicrosoftExcel.XlFileFormat.xlWorkbookNormal,
                            "",
                            "",
                            false,
                            false,
                            MicrosoftExcel.XlSaveAsAccessMode.xlNoChange,
                            false,
                            false,
                            0,
                            false,
                            false
                            );
                    }
                    catch { }
                }
                else
                {
                    MessageBox.Show("Excel konnte nicht getartet werden!");
                }
            }
            else
            {
                MessageBox.Show("Datei: " + ExcelVorlageDatei + " nicht gefunden!");
            }
        }

        /// <summary>
        /// First tries to attach to a running instance registered as "Excel.Application". If that
        /// throws, it creates a new COM instance from the class id. In both cases the instance is
        /// made visible, and its active workbook becomes current. That workbook is null when the
        /// instance has no open workbook.
        /// </summary>
        private MicrosoftExcel._Application StartExcel()
        {
            MicrosoftExcel._Application _excel;
            try
            {
                _excel = (MicrosoftExcel._Application)Marshal.GetActiveObject(
                    "Excel.Application");
                _excel.Visible = true;
                _CurrentWB = _excel.ActiveWorkbook;
            }
            catch
            {
                // This message is shown before the start attempt, so the user sees it even when
                // starting succeeds.
                MessageBox.Show("Excel nicht gestartet!\nVersuche Excel zu starten!");
            
                try
                {
                    //'start Excel and get Application object.
                    _excel = (MicrosoftExcel.Application)Activator.CreateInstance
                        (Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                    _excel.Visible = true;
                    _CurrentWB = _excel.ActiveWorkbook;
                }
                catch
                {
                    // When both attempts fail, null is returned, and the constructors check for
                    // that before using it.
                    MessageBox.Show("Kann Excel nicht starten");
                    _excel = null;
                }
            }
            // Assigned on every path, so a failed start also clears any earlier application
            // reference.
            _xlApp = _excel;
            return _excel;
        }

        /// <summary>
        /// Looks for an already open workbook by file name only, taking the text after the last
        /// backslash and comparing it case-insensitively. For example, opening "C:\a\Data.xls"
        /// while "D:\b\data.xls" is open reuses the open one. If several match, the last one in the
        /// collection wins. If none match, the file is opened. The result is activated and becomes
        /// current, even when it is null.
        /// </summary>
        private MicrosoftExcel.Workbook OpenXLS(MicrosoftExcel._Application excel, string ExcelFileName)
        {
            // Only the backslash separates path parts, so a path written with forward slashes is
            // compared as a whole string.
            char[] _delimiter = new char[] { System.Convert.ToChar("\\") };
            MicrosoftExcel.Workbook _w = null;
            string[] _lastCharsOf;
            string _openedTempFileName;
            string[] _pathparts = ExcelFileName.Split(_delimiter);
            string _openFullFileNameLowerCase = _pathparts[_pathparts.Length - 1].ToLower();
            _w = null;

            foreach (MicrosoftExcel.Workbook _b in excel.Workbooks)
            {
                _lastCharsOf = _b.FullName.Split(_delimiter);
                _openedTempFileName = _lastCharsOf[_lastCharsOf.Length - 1];

                if (_openedTempFileName.ToLower() == _openFullFileNameLowerCase)
                {
                    _w = _b;
                }
            }

            if (_w == null)
            {
                try
                {
                    // The positional arguments are: no link updates, not read-only, text format
                    // Nothing, no passwords, ignore the read-only recommendation, Windows origin,
                    // empty delimiter, editable, no notify, default converter, not added to MRU,
                    // local, normal load.
                    _w = excel.Workbooks.Open(ExcelFileName,
                        ExcelKonstanten.UpdateLinks.DontUpdate,
                        false,
                        ExcelKonstanten.Format.Nothing,
                        "",
                        "",
                        true,
                        MicrosoftExcel.XlPlatform.xlWindows,
                        "",
                        true,
                        false,
                        ExcelKonstanten.Converter.Default,
                        false,
                        true,
                        ExcelKonstanten.CorruptLoad.NormalLoad);
                }
                catch
                {
                    // This message appears for any failure of Open, not only a missing file.
                    MessageBox.Show(ExcelFileName + " wurde nicht gefunden!");
                    _w = null;
                }
            }
            if(_w != null)
            {
                try
                {
                    // A failed activation is ignored; the workbook is still returned and made
                    // current.
                    _w.Activate();
                }
                catch { }
            }
            _CurrentWB = _w;
            return _w;
        }

        /// <summary>
        /// Uses the same file-name match as OpenXLS, saves the match in place, and closes it if
        /// asked. If no workbook matches, nothing is saved and the current workbook becomes null.
        /// Save errors are swallowed, so the return value only shows whether a match was found.
        /// </summary>
        private MicrosoftExcel.Workbook SaveXLS(MicrosoftExcel._Application excel, string ExcelFileName, bool CloseYN)
        {
            char[] delimiter = new char[] { System.Convert.ToChar("\\") };

            MicrosoftExcel.Workbook _w = null;
            string[] _lastCharsOf;
            string _openedTempFileName;
            string[] _pathparts = ExcelFileName.Split(delimiter);
            string _openFullFileNameLowerCase = _pathparts[_pathparts.Length - 1].ToLower();

            _w = null;
            foreach (MicrosoftExcel.Workbook _b in excel.Workbooks)
            {
                _lastCharsOf = _b.FullName.Split(delimiter);
                _openedTempFileName = _lastCharsOf[_lastCharsOf.Length - 1];

                if (_openedTempFileName.ToLower() == _openFullFileNameLowerCase)
                {
                    _w = _b;
                }
            }
            
            if (_w != null)
            {
                try
                {
                    _w.Save();
                    // Closes without saving again, because Save has just run.
                    if (CloseYN) { _w.Close(false, false, false); }
                }
                catch
                {
                }
            }
            _CurrentWB = _w;
            return _w;
        }

        /// <summary>
        /// Public overload that matches the open workbook by the file name of ExcelFileName and
        /// writes it to NewExcelFileName in exclusive access mode. The other SaveAs arguments are
        /// passed as null. It returns the matched workbook, or null when nothing matched, whether
        /// or not the save succeeded.
        /// </summary>
        public MicrosoftExcel.Workbook SaveXLS(MicrosoftExcel._Application excel, string ExcelFileName, string NewExcelFileName, bool CloseYN)
        {
            char[] delimiter = new char[] { System.Convert.ToChar("\\") };

            MicrosoftExcel.Workbook _w = null;
            string[] _lastCharsOf;
            string _openedTempFileName;
            string[] _pathparts = ExcelFileName.Split(delimiter);
            string _openFullFileNameLowerCase = _pathparts[_pathparts.Length - 1].ToLower();

            _w = null;
            foreach (MicrosoftExcel.Workbook _b in excel.Workbooks)
            {
                _lastCharsOf = _b.FullName.Split(delimiter);
                _openedTempFileName = _lastCharsOf[_lastCharsOf.Length - 1];

                if (_openedTempFileName.ToLower() == _openFullFileNameLowerCase)
                {
                    _w = _b;
                }
            }
            
            if (_w != null)
            {
                try
                {
                    _w.SaveAs(NewExcelFileName,
                        null,
                        null,
                        null,
                        null,
                        null,
                        MicrosoftExcel.XlSaveAsAccessMode.xlExclusive,
                        null,
                        null,
                        null,
                        null,
                        null
                    );
                    
                    if (CloseYN) { _w.Close(false, false, false); }
                }
                catch
                {
                }
            }
            _CurrentWB = _w;
            return _w;
        }

        /// <summary>
        /// Selects sheets by _TabSource. Null means all sheets, a boxed int means the sheet at that
        /// 1-based position, and a string means the sheet with that name, compared
        /// case-insensitively. Any other type falls through both casts and also reads all sheets.
        /// With a header, the header comes from row 1 and the data from row 2, over all used
        /// columns starting at column 1. On an error it returns the sheets collected so far.
        /// </summary>
        public Hashtable GetDatenAsHashTable(object _TabSource, bool _FirstRowIsHeader, int MaxEmptyRows, bool ReturnEmptyRows)
        {
            bool _gesamtesWB = true;
            int _TabCounter = 1;
            int _Tabnumber = 0;
            string _Tabname = "";
            if(_TabSource != null)
            {
                try
                {
                    // Unboxing needs exactly an int; a boxed long or short fails here and is tried
                    // as a string next.
                    _Tabnumber = (int)_TabSource;
                    _gesamtesWB = false;
                }
                catch
                {
                    try
                    {
                        _Tabname = (string)_TabSource;
                        _gesamtesWB = false;
                    }
                    catch
                    {
                        _gesamtesWB = true;
                    }
                }
            }
            
            //_firstDataRow = Wert wenn erste Zeile Header enthält.
            int _firstDataRow = 1;
            if (_FirstRowIsHeader) { _firstDataRow = 2; }

            Hashtable _return = new Hashtable();

            try
            {
                Hashtable _RetTab;
                // The foreach casts every sheet to Worksheet, so a sheet of another kind throws
                // and ends the loop in the catch, leaving the result partial.
                foreach (MicrosoftExcel.Worksheet _tempws in _CurrentWB.Sheets)
                {
                    // Only the chosen criterion can match: with a number, _Tabname stays "" and a
                    // sheet name is never compared against a real name, and with a name,
                    // _Tabnumber stays 0 while the counter starts at 1.
                    if (_gesamtesWB
                        || _TabCounter == _Tabnumber
                        || _tempws.Name.ToUpper() == _Tabname.ToUpper()
                        )
                    {
                        _RetTab = new Hashtable();
                        if (_FirstRowIsHeader)
                        {
                            _RetTab.Add("HEADER",GetFirstRowHeaders(_tempws, 1, null, null));
                        }
                        _RetTab.Add("DATA", GetWorkSheetDaten(_tempws, _firstDataRow, MaxEmptyRows, null, null, ReturnEmptyRows));
                        _return.Add(_tempws.Name, _RetTab);
                    }
                    _TabCounter++;
                }
            }
            catch
            {
                MessageBox.Show("Fehler bei der Ermittlung der Daten!");
            }
            return _return;
        }
        
        /// <summary>
        /// Works like GetDatenAsHashTable with explicit rows and columns. The data start is chosen
        /// in this order: _FirstDataRow when given, otherwise _HeaderRow + 1, otherwise row 1. For
        /// example, a header at 3 with no first data row reads data from row 4. All row and column
        /// arguments are unboxed as int, so they must be boxed ints or null.
        /// </summary>
        public Hashtable GetDatenAsHashTableTarget(object _TabSource, object _HeaderRow, object _FirstDataRow, object _ColumnsVon, object _ColumnsBis, int MaxEmptyRows, bool ReturnEmptyRows)
        {
            bool _gesamtesWB = true;
            int _TabCounter = 1;
            int _Tabnumber = 0;
            string _Tabname = "";
            if(_TabSource != null)
            {
                try
                {
                    _Tabnumber = (int)_TabSource;
                    _gesamtesWB = false;
                }
                catch
                {
                    try
                    {
                        _Tabname = (string)_TabSource;
                        _gesamtesWB = false;
                    }
                    catch
                    {
                        _gesamtesWB = true;
                    }
                }
            }
            
            //_firstDataRow = Wert wenn erste Zeile Header enthält.
            int _firstDataRow = 1;
            // Without a header row, no "HEADER" entry is added further down; only the data start
            // is taken from _FirstDataRow.
            if (_HeaderRow != null)
            {
                if (_FirstDataRow != null)
                {
                    _firstDataRow = (int)_FirstDataRow;
                }
                else
                {
                    _firstDataRow = (int)_HeaderRow + 1;
                }
            }
            else
            {
                if (_FirstDataRow != null) { _firstDataRow = (int)_FirstDataRow; }
            }
            
            Hashtable _return = new Hashtable();

            try
            {
                Hashtable _RetTab;
                foreach (MicrosoftExcel.Worksheet _tempws in _CurrentWB.Sheets)
                {
                    if (_gesamtesWB == true
                        || _TabCounter == _Tabnumber
                        || _tempws.Name.ToUpper() == _Tabname.ToUpper()
                        )
                    {
                        _RetTab = new Hashtable();
                        if (_HeaderRow != null)
                        {
                            _RetTab.Add("HEADER",GetFirstRowHeaders(_tempws, (int)_HeaderRow, _ColumnsVon, _ColumnsBis));
                        }
                        _RetTab.Add("DATA", GetWorkSheetDaten(_tempws, _firstDataRow, MaxEmptyRows, _ColumnsVon, _ColumnsBis, ReturnEmptyRows));
                        _return.Add(_tempws.Name, _RetTab);
                    }
                    _TabCounter++;
                }
            }
            catch
            {
                MessageBox.Show("Fehler bei der Ermittlung der Daten!");
            }
            return _return;
        }

        /// <summary>
        /// Overload without a first data row: data starts directly below _HeaderRow, or at row 1
        /// when there is no header.
        /// </summary>
        public Hashtable GetDatenAsHashTableTarget(object _TabSource, object _HeaderRow, object _ColumnsVon, object _ColumnsBis, int MaxEmptyRows, bool ReturnEmptyRows)
        {
            bool _gesamtesWB = true;
            int _TabCounter = 1;
            int _Tabnumber = 0;
            string _Tabname = "";
            if(_TabSource != null)
            {
                try
                {
                    _Tabnumber = (int)_TabSource;
                    _gesamtesWB = false;
                }
                catch
                {
                    try
                    {
                        _Tabname = (string)_TabSource;
                        _gesamtesWB = false;
                    }
                    catch
                    {
                        _gesamtesWB = true;
                    }
                }
            }
            
            //_firstDataRow = Wert wenn erste Zeile Header enthält.
            int _firstDataRow = 1;
            if (_HeaderRow != null)
            {
                _firstDataRow = (int)_HeaderRow + 1;
            }
            Hashtable _return = new Hashtable();

            try
            {
                Hashtable _RetTab;
                foreach (MicrosoftExcel.Worksheet _tempws in _CurrentWB.Sheets)
                {
                    if (_gesamtesWB == true
                        || _TabCounter == _Tabnumber
                        || _tempws.Name.ToUpper() == _Tabname.ToUpper()
                        )
                    {
                        _RetTab = new Hashtable();
                        if (_HeaderRow != null)
                        {
                            _RetTab.Add("HEADER",GetFirstRowHeaders(_tempws, (int)_HeaderRow, _ColumnsVon, _ColumnsBis));
                        }
                        _RetTab.Add("DATA", GetWorkSheetDaten(_tempws, _firstDataRow, MaxEmptyRows, _ColumnsVon, _ColumnsBis, ReturnEmptyRows));
                        _return.Add(_tempws.Name, _RetTab);
                    }
                    _TabCounter++;
                }
            }
            catch
            {
                MessageBox.Show("Fehler bei der Ermittlung der Daten!");
            }
            return _return;
        }
        
        /// <summary>
        /// Reads a single row into a table that maps column number to displayed cell text. Without
        /// explicit bounds it spans from column 1 to the last used column, so columns left of the
        /// used range are included as empty text.
        /// </summary>
        private Hashtable GetFirstRowHeaders(MicrosoftExcel.Worksheet _ws, int _row, object _ColumnsVon, object _ColumnsBis)
        {
            Hashtable _headers = new Hashtable();

            int _columnVon, _columnBis;
            MicrosoftExcel.Range _tempRange = _ws.UsedRange;
            if (_tempRange.Rows.Count > 0) 
            {
                if (_ColumnsVon == null)
                {
                    _columnVon = 1;
                }
                else
                {
                    _columnVon = (int)_ColumnsVon;
                }

                if (_ColumnsBis == null)
                {
                    // Last used column = first used column + column count - 1; for a used range of
                    // B2:E10 that is 2 + 4 - 1 = 5.
                    _columnBis = _tempRange.Column + _tempRange.Columns.Count - 1;
                }
                else
                {
                    _columnBis = (int)_ColumnsBis;
                }

                MicrosoftExcel.Range _c;
                for (int _col = _columnVon; _col <= _columnBis; _col++)
                {
                    _c = _ws.Cells[_row, _col];
                    // Header keys are sheet column numbers. Values are the displayed cell text.
                    _headers.Add(_col, _c.Text);
                }
            }
            return _headers;
        }
        
        /// <summary>
        /// Reads rows from _startRow through the last used row, each into a table of column number
        /// to displayed text, and stores them under their sheet row number. The column bounds
        /// follow the same rules as in GetFirstRowHeaders and are recomputed for every row with the
        /// same result. A start row below the used range yields an empty table.
        /// </summary>
        private Hashtable GetWorkSheetDaten(MicrosoftExcel.Worksheet _ws, int _startRow, int MaxEmptyRows, object _ColumnsVon, object _ColumnsBis, bool ReturnEmptyRows)
        {
            Hashtable _TabDaten = new Hashtable();
            int _emptyRowCount = 0;
            int _columnVon, _columnBis;
            MicrosoftExcel.Range _tempRange = _ws.UsedRange;

            // Row and column indices are sheet rows and columns; UsedRange gives the last used row
            // and column.
            for (int _row = _startRow; _row <= _tempRange.Row + _tempRange.Rows.Count - 1; _row++)
            {
                Hashtable _Row = new Hashtable();
                if (_ColumnsVon == null)
                {
                    _columnVon = 1;
                }
                else
                {
                    _columnVon = (int)_ColumnsVon;
                }

                if (_ColumnsBis == null)
                {
                    _columnBis = _tempRange.Column + _tempRange.Columns.Count - 1;
                }
                else
                {
                    _columnBis = (int)_ColumnsBis;
                }

                MicrosoftExcel.Range _c;
                for (int _col = _columnVon; _col <= _columnBis; _col++)
                {
                    _c = _ws.Cells[_row, _col];
                    _Row.Add(_col, _c.Text);
                } 
                if(RowEmpty(_Row, _columnVon, _columnBis))
                {
                    _emptyRowCount++;
                    // Empty rows count toward the stop limit even when they are not returned. The
                    // keys of returned rows are the sheet row numbers, so gaps remain
                    // where empty rows were skipped.
                    if (ReturnEmptyRows) { _TabDaten.Add(_row, _Row); }
                }
                else
                {
                    _TabDaten.Add(_row, _Row);
                    _emptyRowCount = 0;
                }
                // Reading stops once exactly MaxEmptyRows consecutive empty rows have been seen,
                // because a non-empty row resets the counter. With MaxEmptyRows of 0 or less every
                // used row is scanned.
                if (MaxEmptyRows > 0 && _emptyRowCount == MaxEmptyRows)
                {
                    // Moving the index past the last used row, plus the loop's own increment,
                    // makes the loop condition fail. For used rows 1 to 20, the index becomes 21
                    // here and then 22.
                    _row = _tempRange.Row + _tempRange.Rows.Count;
                }
            }
            return _TabDaten;
        }

        /// <summary>
        /// Returns true when every column from _colVon to _colBis has text that is empty after
        /// trimming. Setting the counter past _colBis stops at the first non-empty cell. Every
        /// column in that range must be present as an int key, or the lookup yields null and
        /// ToString throws.
        /// </summary>
        private bool RowEmpty(Hashtable _rowData, int _colVon, int _colBis)
        {
            bool _empty = true;

            for (int cnt = _colVon; cnt <= _colBis; cnt++)
            {
                if (_rowData[cnt].ToString().Trim() != "")
                {
                    _empty = false;
                    cnt = _colBis+1;
                }
            }
            return _empty;
        }

        /// <summary>
        /// Does nothing unless Excel is attached. The target workbook depends on _TargetDoc: null
        /// or false means the current workbook, true means a new workbook, and the path of an
        /// existing file means that file is opened or reused through OpenXLS. A missing file or any
        /// other type means a new workbook. The sheet is then chosen like in the read methods, and
        /// the header and data are written starting at the given row and column. The workbook is
        /// saved afterwards only when _FileName is a non-null string.
        /// </summary>
        public void WriteDatenFromHashTable(object _TargetDoc, object _TabSource, Hashtable _Tabdaten, int _StartHeaderInRow, int StartHeaderInColumn, object _FileName)
        {
            bool _SaveFile = false;
            string _fileName = "";
            Hashtable _SortHeader = new Hashtable();
            
            if (_xlApp != null)
            {
                try
                {
                    _fileName = (string)_FileName;
                    // Casting null to string succeeds, so a null file name just leaves saving off.
                    // A non-string throws and is ignored.
                    if (_fileName != null) { _SaveFile = true; }
                }
                catch { }

                // A current workbook is created when none exists, because the branches below reach
                // the application through _CurrentWB.Application.
                if (_CurrentWB == null)
                {
                    _CurrentWB = _xlApp.Workbooks.Add("");
                }
                MicrosoftExcel.Workbook _wb;
				
                if(_TargetDoc == null)
                {
					_wb = _CurrentWB;
				}
				else
				{
					try
					{
						bool _forceNewDoc;
						// Unboxing to bool throws for a string, which moves control to the
						// file-name branch below.
						_forceNewDoc = (bool)_TargetDoc;
						if (_forceNewDoc == false)
						{
							_wb = _CurrentWB;
						}
						else
						{
							_wb = _CurrentWB.Application.Workbooks.Add("");
						}
					}
					catch
					{
						try
						{
							string _targetDateiname;
							_targetDateiname = (string)_TargetDoc;
							if (File.Exists(_targetDateiname))
							{
								// OpenXLS also makes the opened workbook the current one, so later
								// read calls work on the target.
								_wb = OpenXLS(_CurrentWB.Application, _targetDateiname);
								if (_wb == null) _wb = _xlApp.Workbooks.Add("");
							}
							else
							{
								MessageBox.Show("Die Datei: " + _targetDateiname + " konnte nicht gefunden werden!");							
								_wb = _CurrentWB.Application.Workbooks.Add(null);
							}
						}
						catch
						{
							_wb = _CurrentWB.Application.Workbooks.Add("");
	                    }
					}
				}
                
                // Sheet selection mirrors the read methods, except that "all sheets" here means
                // writing into the first worksheet. When a number or name is given, the last
                // matching sheet is used.
                bool _gesamtesWB = true;
                int _SheetCounter = 1;
                int _Tabnumber = 0;
                string _Tabname = "";
                if(_TabSource != null)
                {
                    try
                    {
                        _Tabnumber = (int)_TabSource;
                        _gesamtesWB = false;
                    }
                    catch
                    {
                        try
                        {
                            _Tabname = (string)_TabSource;
                            _gesamtesWB = false;
                        }
                        catch
                        {
                            _gesamtesWB = true;
                        }
                    }
                }
                else
                {
                    _gesamtesWB = true;
                }

                MicrosoftExcel.Worksheet _ws = null;

                if (_gesamtesWB == true)
                {
                    _ws = _wb.Worksheets[1];
                }
                else
                {
                    try
                    {
                        foreach (MicrosoftExcel.Worksheet _tempws in _wb.Sheets)
                        {
                            if (_gesamtesWB == true
                                || _SheetCounter == _Tabnumber
                                || _tempws.Name.ToUpper() == _Tabname.ToUpper()
                                )
                            {
                                _ws = _tempws;
                            }
                            _SheetCounter++;
                        }
                    }
                    catch { }
                }
                
                if (_ws == null)
                {
                    // When nothing matched, a sheet is inserted before the first one. It is named
                    // after the requested name if one was given; a requested number gets Excel's
                    // default name.
                    _ws =_wb.Worksheets.Add(_wb.Worksheets[1],Type.Missing,Type.Missing,Type.Missing);
                    if (_Tabname != "")
                    {
                        _ws.Name = _Tabname;
                    }
                }
                                
                // Builds _SortHeader, which maps header text to its original column number.
                // Duplicate texts keep whichever entry the Hashtable enumerates first; that is
                // safe because Keys and Values enumerate in matching order. The header is written
                // as a one-row table keyed by its texts, so each text finds its own column. For
                // {1:"Name",3:"Qty"} at start column 1, "Name" goes to column 1 and "Qty" to
                // column 3.
                if (_Tabdaten.ContainsKey("HEADER"))
                {
                    ArrayList _keys = new ArrayList();
                    _keys.AddRange(((Hashtable)_Tabdaten["HEADER"]).Keys);
                    ArrayList _values = new ArrayList();
                    _values.AddRange(((Hashtable)_Tabdaten["HEADER"]).Values);
                    
                    Hashtable _check = new Hashtable();
                    for (int cnt = 0; cnt < _keys.Count; cnt++) //Alle können rein da nur unterschiedliche dot.net infos in hashtable kommen
                    {
                        if (!_check.ContainsKey(_values[cnt]))
                        {
                            _check.Add(_values[cnt], _values[cnt]);
                            _SortHeader.Add(_values[cnt], _keys[cnt]);
                        }
                    }
                    Hashtable _HeaderRow = new Hashtable();
                    // The key 1 only makes this a one-row table; WriteDatenInRow ignores the row
                    // key's value beyond sorting.
                    _HeaderRow.Add(1, _check);
                    WriteDatenInRow(_ws, _HeaderRow, _SortHeader, _StartHeaderInRow, StartHeaderInColumn);
                    // Data rows start directly below the header row.
                    _StartHeaderInRow = _StartHeaderInRow + 1;
                }
                Hashtable _daten;
                // Accepts either a per-sheet table holding "DATA" or a bare table of rows.
                if (_Tabdaten.ContainsKey("DATA"))
                {
                    _daten = (Hashtable)_Tabdaten["DATA"];
                }
                else
                {
                    _daten = _Tabdaten;
                }

                // Rows are written one after another in sorted key order, so gaps in the source
                // row numbers close up. Source rows 2, 5 and 9 land at start, start+1 and start+2.
                WriteDatenInRow(_ws, _daten, _SortHeader, _StartHeaderInRow, StartHeaderInColumn);
                if (_SaveFile)
                {
                    try
                    {
                        _wb.SaveAs(_fileName,
                            MicrosoftExcel.XlFileFormat.xlWorkbookNormal,
                            "",
                            "",
                            false,
                            false,
                            MicrosoftExcel.XlSaveAsAccessMode.xlNoChange,
                            false,
                            false,
                            0,
                            false,
                            false
                            );
                    }
                    catch
                    {
                        MessageBox.Show("Fehler: Speichern nicht möglich!");
                    }
                }
            }
        }

        /// <summary>
        /// Writes _daten.Count rows starting at _StartRow, taking the rows in ascending key order.
        /// That means the row keys must be comparable with each other, such as all ints. Each cell
        /// gets text format and a leading apostrophe.
        /// </summary>
        private void WriteDatenInRow(MicrosoftExcel.Worksheet _ws, Hashtable _daten, Hashtable _SortHeader, int _StartRow, int _StartColumn)
        {
            int _count = _daten.Count;
            MicrosoftExcel.Range _range = _ws.Cells;

            ArrayList _Zeilen = new ArrayList();
            _Zeilen.AddRange(_daten.Keys);
            _Zeilen.Sort();

            // Smallest original header column, used as offset zero. It stays int.MaxValue when
            // there are no headers, but it is only read when _SortHeader has entries.
            int _minSpalte = int.MaxValue;
            foreach (object v in _SortHeader.Values)
            {
                if ((int)v < _minSpalte) { _minSpalte = (int)v; }
            }

            // Reassigned for every cell before use, so no value carries over between cells.
            int _spaltenIndex = 0;
			//HashTable mit Spaltenzuweisung falls Spalten verschoben sind könnte Spalte umgesortiert werden
            for (int cntRow = _StartRow; cntRow < _StartRow + _count; cntRow++)
            {
                //Zeilendaten
                Hashtable _Zeile = (Hashtable)_daten[_Zeilen[cntRow - _StartRow]];
                ArrayList _Zeilengesamt = new ArrayList();
                _Zeilengesamt.AddRange(_Zeile.Keys);
                // Cells of a row are placed in ascending key order. For positional placement, keys
                // 2, 4 and 7 land in _StartColumn, +1 and +2.
                _Zeilengesamt.Sort();
                int _cntS = 0;

                //Zuordnung der Spaltennamen
                foreach (object o in _Zeilengesamt)
                {
                    // Lookup uses o.ToString(), so a data cell key maps to a column only if its
                    // text equals a header text. With no match, the column is the position of the
                    // key among the row's sorted keys.
                    if (_SortHeader.Count > 0 && _SortHeader.ContainsKey(o.ToString()))
                    {
                        _spaltenIndex = (int)_SortHeader[o.ToString()] - _minSpalte;
                    }
                    else
                    {
                        _spaltenIndex = _cntS;
                    }
                    // The written column is the looked-up or positional index plus _StartColumn.
                    // Header positions come from the original column numbers, counted from the
                    // lowest header column, so they line up with the positional data columns.
                    MicrosoftExcel.Range _rangeRow = _range[cntRow, _spaltenIndex + _StartColumn];
                    _rangeRow.NumberFormat = "@"; //Textformat vorteil sonst interpretiert Excel die Daten
                    o.ToString();
                    _Zeile[o].ToString();
                    // A leading apostrophe is Excel's text marker: Excel keeps a value such as
                    // "0012" or "1/2" as typed and does not display the apostrophe.
                    _rangeRow.Value2 = "'" + _Zeile[o].ToString();
                    _cntS++;
                }
            }
        }
    }
}
