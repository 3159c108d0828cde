using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using ElroLor.Properties;
using System.IO;
using ExcelKonstanten = ElroLor.Tools.SUBs.clExcel.ExcelKonstanten;

namespace ElroLor.Tools.Ringleitung.ConfigUI
{
    public class ExcelReader
    {
        Microsoft.Office.Interop.Excel.Workbook _currentWB;
        private Microsoft.Office.Interop.Excel._Application _xlApp;
        private Dictionary<string, int> _attColumns;

        #region Excel-Funktionen         

        /// <summary>
        /// öffnet eine Excel-Datei
        /// </summary>
        /// <param name="_filePath">der Name der zu öffnenden Datei</param>
        /// <returns>war dies erfolgreich?</returns>
        bool openExcelFile(string _filePath)
        {
            // Attaches to a running spreadsheet application or starts one; the file is opened in
            // that instance.
            StartExcel();
            if (this._xlApp == null)
            {
                return false;
            }				
            openXLS(_xlApp, _filePath);
            if (_currentWB == null)
            {
                return false;
            }
            return true;	
        }
        /// <summary>
        /// öffnet eine Excel-Datei
        /// </summary>
        /// <param name="_excel">Excelapplication</param>
        /// <param name="_excelFileName">Dateiname der zu öffnenden Datei</param>
        void openXLS(Microsoft.Office.Interop.Excel._Application _excel, string _excelFileName)
        {
            char[] charSplitter = { Convert.ToChar("\\") }; //wird verwendet um einen Namen mit '\' aufzusplitten
            Microsoft.Office.Interop.Excel.Workbook wb = null; //es wird ein leeres Workbook für Init angelegt
            string Excelname = new System.IO.FileInfo(_excelFileName).Name; // Name der zu öffnenden Datei
            
            //es wird erst in einer Schleife getestet ob die Datei bereits in Excel gegeöffnet ist
            foreach (Microsoft.Office.Interop.Excel.Workbook _wb in _excel.Workbooks)
            {
                // Only the last segment after a backslash is compared, so a workbook already open
                // from another folder under the same file name counts as a match and is used
                // instead of the chosen file.
                string[] sname = _wb.FullName.Split(charSplitter);
                string fullname = sname[sname.Length - 1];
                // The comparison ignores case; if several open workbooks match, the last one in
                // the enumeration wins.
                if (fullname.ToLower() == Excelname.ToLower())
                {
                    wb = _wb;
                }
            }
            //wenn die Datei noch nicht im Excel geöffnet ist, wird sie anhand des übergebenen Dateinamens aufgerrufen
            if (wb == null)
            {
                try
                {
                    wb = (Microsoft.Office.Interop.Excel.Workbook)_excel.Workbooks.Open(_excelFileName,
            ExcelKonstanten.UpdateLinks.DontUpdate, //   UpdateLinks: Specifies the way that links are updated when the file is opened
            false, //   ReadOnly: True to open the file in read-only mode; otherwise, false
            ExcelKonstanten.Format.Nothing, //   Format: Specifies the way that delimiters are interpreted when the file is opened
            "", //    Password: The password for the file, if it is password protected
            "", //    WriteResPassword: The password for modifying the document, if it is password protected
            true, //    IgnoreReadOnlyRecommended: True to not display the read-only recommended message (if the "Read-only recommended" option is selected when the file is saved)
            XlPlatform.xlWindows, //   Origin: Specifies the origin of the file
            "", //    Delimiter: The character that will be used as the delimiter if you open a file whose Format parameter is xlDelimited. If Format is xlDelimited, this argument must exist. 
            true, //    Editable: Workbook contents can be changed before saving, and the new contents can be saved under the current name
            false, //    Notify: True to add the file to the file notification list if the file can't be opened with write, or if Editable is True. If the file is added to the list, the open method will fail and subsequent calls to open the file will succeed. 
            ExcelKonstanten.Converter.Default, //   Converter: [not used]
            false, //   WriteProtected: True to open the file as write-protected, false for no protection
            true, //   AddToMru: True to add this file to the list of recently used files
            ExcelKonstanten.CorruptLoad.NormalLoad);    //   CorruptLoad: Specifies whether to open the workbook normally
                }
                catch
                {
                    MessageBox.Show(_excelFileName + " wurde nicht gefunden!");
                    // After a failed open _currentWB ends up null, which openExcelFile reports as
                    // false.
                    wb = null;
                }
            }

            if (wb != null)
            {
                // Activation only brings the file to the front, so a failure here is ignored and
                // the workbook is still used.
                try
                {
                    //die Datei wird in den Vordergrund geholt
                    wb.Activate();
                }
                catch
                {
                }              
            }
            //die geöffnete Datei wird in _currentWB übergeben
            _currentWB = wb;
            
             
        }
        /// <summary>
        /// stellt eine Verbindung zum Excel-Prozess her oder startet Excel
        /// </summary>
        void StartExcel()
        {
            Microsoft.Office.Interop.Excel._Application xlApp;
            try
            {
                xlApp =
                    new Microsoft.Office.Interop.Excel.ApplicationClass();
                xlApp.Visible = true;
                // ActiveWorkbook is stored here, but openXLS always overwrites _currentWB
                // afterwards, so this value is never what getHeadersXLS reads.
                this._currentWB = xlApp.ActiveWorkbook;
            }
            catch
            {
                MessageBox.Show("Excel nicht gestartet!\nVersuche Excel zu starten!");
                try
                {
                    // This runs only when no running instance could be attached; it creates a new
                    // COM instance from the class ID and makes it visible.
                    xlApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(
                           Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                    xlApp.Visible = true;
                    this._currentWB = xlApp.ActiveWorkbook;

                }
                catch
                {
                    MessageBox.Show("Kann Excel nicht starten");
                    // A null application makes openExcelFile return false before any workbook is
                    // touched.
                    xlApp = null;
                }

            }
            this._xlApp = xlApp;

        }
        /// <summary>
        /// liest eine Kopfzeile ein
        /// </summary>
        /// <param name="_cells">die Zellen</param>
        /// <param name="_columnCount">die Anzahl der Spalten</param>
        /// <param name="_rowNumber">die Zeilennummer</param>
        /// <returns>die gelesenen Zelleninhalte</returns>
        List<string> readHeader(Range _cells, int _columnCount, int _rowNumber)
        {
            List<string> values = new List<string>();
            // Columns 1 through _columnCount inclusive are read; blank cells are skipped, so
            // positions in the result need not match column numbers.
            for (int i = 1; i < _columnCount + 1; i++)
            {
                string value = readCell(_cells, _rowNumber, i);
                if (value != null && value.Trim() != "")
                {
                    values.Add(value);
                }
            }
            return values;
        }
        /// <summary>
        /// liest die Zelle aus
        /// </summary>
        /// <param name="_cells">Die Zellen</param>
        /// <param name="_row">die Zeile</param>
        /// <param name="_column">die Spalte</param>
        /// <returns>den Inhalt der übergebenen Zelle</returns>
        string readCell(Range _cells, int _row, int _column)
        {
            try
            {
                string value = "";
                // Cells indexing is 1-based, row first, then column.
                Microsoft.Office.Interop.Excel.Range r1 = (Microsoft.Office.Interop.Excel.Range)_cells[_row, _column];
                // An empty cell has a null Value2 and yields an empty string, so readHeader drops
                // it.
                if (r1.Value2 != null)
                {
                    // Value2 returns numbers as doubles and gives no formatting, so a numeric cell
                    // reads as its raw value.
                    value = r1.Value2.ToString();
                }
                return value;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler: " + ex.Message);
                return null;
            }

        }
        /// <summary>
        /// liest die Kopfzeilen ein
        /// </summary>
        /// <param name="_ws">Das ausgelesene Worksheet</param>
        /// <returns>die Inhalte der Kopfzeilen</returns>
        List<List<string>> readHeaders(Worksheet _ws)
        {
            List<List<string>> values = new List<List<string>>();
            Range _usRange = _ws.UsedRange;
            // UsedRange counts are extended by the range's start offset; cells are then read from
            // row 1 and column 1 through these counts.
            int columnCount = _usRange.Column - 1 + _usRange.Columns.Count;
            int rowCount = _usRange.Row - 1 + _usRange.Rows.Count;
            // At most the first ten rows are returned as candidate header lines; for example, a
            // 250-row sheet yields ten lists.
            if (rowCount > 10)
            {
                rowCount = 10;
            }
            Range _cells = _ws.Cells;
            // One list per row is added even when the row is all blank, so the outer list length
            // equals rowCount.
            for (int i = 1; i < rowCount + 1; i++)
            {
                values.Add(readHeader(_cells, columnCount, i));
            }
            return values;
        }
        /// <summary>
        /// lässt die zu öffnende Datei auswählen
        /// </summary>
        /// <param name="_dir">der Pfad</param>
        /// <returns>Name der zu öffnenden Datei</returns>
        string selectExcelFile(string _dir)
        {
            var fd = new OpenFileDialog();
            // The filter lists .xls first, so it is the default file type shown.
            fd.Filter = "Excel-Dateien (*.xls)|*.xls|Neue Excel-Dateien (*.xlsx)|*.xlsx";
            fd.InitialDirectory = _dir;
            fd.Title = "Bitte wählen Sie eine Excel-Datei aus";
            // Cancel or closing the dialog returns null, which getHeadersXLS reports to the user.
            if (fd.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            return fd.FileName;


        }
        #endregion


        #region public-Funktionen
        /// <summary>
        /// Liest die Kopfzeilen einer Excel-Datei aus
        /// </summary>
        /// <returns> Die Attributnamen der Excel-Datei als Liste</returns>
        public List<List<string>> getHeadersXLS()
        {
            // An empty stored folder falls back to the process working directory.
            string fileName = selectExcelFile(Settings.Default.LastFolder == "" ? Environment.CurrentDirectory : Settings.Default.LastFolder);
            if (fileName == null)
            {
                MessageBox.Show("Sie haben keine Excel-Datei gewählt!");
                return null;
            }
            FileInfo f = new FileInfo(fileName);
            // The folder is saved before the file is opened, so it is remembered even if opening
            // fails.
            Settings.Default.LastFolder = f.DirectoryName;
            Settings.Default.Save();
            if (!openExcelFile(fileName))
            {
                return null;
            }
            // Only the first worksheet is read; Worksheets is 1-based.
            Worksheet ws = _currentWB.Worksheets[1] as Worksheet;
            //column headings
            return readHeaders(ws);
        }
        #endregion

    }
}
