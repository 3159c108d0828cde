namespace DTInsertAttribute.Tools.SUBs
{
  using System;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;

  using Microsoft.Office.Interop.Excel;
  using System.Runtime.InteropServices;
  
  using System.Windows.Forms;

  #region Excel
  /// <summary>
  /// providing Excel stuff
  /// </summary>
  internal class clExcel
  {
    /// <summary>
    /// _CurrentWB is the workbook every read and write uses. The constructors, OpenXLS and both
    /// SaveXLS replace it, and it is null when Excel has no active workbook.
    /// </summary>
    private Microsoft.Office.Interop.Excel.Workbook _CurrentWB;
    private Microsoft.Office.Interop.Excel._Application _xlApp;

    #region wichtige Konstanten

    /// <summary>
    /// Values passed in order to Workbooks.Open. The bool constants name what true or false means
    /// for its flag parameters.
    /// </summary>
    private static class ExcelKonstanten
    {
      #region Workbook.Open
      public enum UpdateLinks
      {
        DontUpdate = 0,
        ExternalOnly = 1,// Externe Bezüge aktualisieren, aber Remote-Bezüge nicht
        RemoteOnly = 2,	//	Nur Remote-Bezüge aktualisieren, aber keine externen Bezüge
        ExternalAndRemote = 3 //	Externe Bezüge und Remote-Bezüge aktualisieren
      }

      public enum Format
      {
        Tabs = 1,
        Commas = 2,
        Spaces = 3,
        Semicolons = 4,
        Nothing = 5,
        CustomCharacter = 6// Benutzerdefiniert. (Definiert durch das Trennungszeichen-Argument.)
      }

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


      public const bool ReadOnly = true;	//	'Verwenden Sie zum Öffnen einer Arbeitsmappe den Schreibschutzmodus.
      public const bool ReadWrite = false;//	'Bearbeiten Sie die Arbeitsmappe im Lese-Schreib-Modus.
      public const bool IgnoreReadOnlyRecommended = true;	//	'Benachrichtigen Sie die Arbeitsmappe nicht, dass der Schreibschutzmodus empfohlen wird.
      public const bool DontIgnoreReadOnlyRecommended = false;	//	'Benachrichtigen Sie die Arbeitsmappe, dass der Schreibschutzmodus empfohlen wird.
      public const bool Editable = true;	//	'Die Arbeitsmappe, die von der Datei ausgeführt wird, ist für Microsoft Excel bearbeitbar.
      public const bool NotEditable = false;	//	'Microsoft Excel öffnet die Arbeitsmappe als Vorlage. Dies bedeutet, dass eine Arbeitsmappe, basierend auf Vorlage.xlt erstellt präsentiert wird. Änderungen an der Arbeitsmappe werden in Vorlage.xlt nicht gespeichert. Dieses Argument wird nur von Arbeitsmappen erkannt, im Vorlage.xlt-Format.
      public const bool Notify = true;	//	'Wenn die Datei nicht geöffnet werden kann, da sie im exklusiven Modus von einer anderen Person bzw einer anderen Anwendung geöffnet ist, wird diese beim Bearbeiter angemerkt und der Bearbeiter hat im Anschluboss in regelmäosigen Zeitabstände zu überprüfen ob diese Datei verfügbar ist.
      public const bool DontNotifiy = false;	//	'Wenn die Datei nicht geöffnet werden kann, da sie im exklusiven Modus von einer anderen Person bzw einer anderen Anwendung geöffnet ist wird, fehlschlägt der Vorgang.
      public const bool AddToMru = true;	//	'Fügen Sie diese Arbeitsmappe der Liste der auf dem Datei-Menü zuletzt verwendeten Dateien hinzu. Die Standardeinstellung ist True.
      public const bool DontAddToMru = false;	//	'Fügen Sie diese Arbeitsmappe nicht der Liste der auf dem Datei-Menü zuletzt verwendeten Dateien hinzu.
      public const bool Local = true;	//	'Speichern Sie Dateien im Microsoft Office-Eingabeformat und der Sprache Ihres Systems (einschließlich Multimedia-Systemsteuerung-Einstellungen).
      public const bool NotLocal = false;	//	'Speichern Sie Dateien im Microsoft Office-Eingabeformat und der Sprache von Microsoft Excel (einschließlich Multimedia-Systemsteuerung-Einstellungen).
      #endregion
    }

    #endregion

    /// <summary>Usage: Wenn Excel bereitss geöffnet ist</summary>
    public clExcel()
    {
      // Attaches to a running Excel or starts one, and the instance is kept in _xlApp. _CurrentWB
      // becomes whatever workbook is active, possibly none.
      Microsoft.Office.Interop.Excel._Application _ExcelApp;
      _ExcelApp = this.StartExcel();
    }

    public clExcel(string ExcelFileName)
    {
      Microsoft.Office.Interop.Excel._Application _ExcelApp = null;
      // For a missing file only a message is shown. Excel is not started, so _xlApp stays null and
      // WriteDatenFromHashTable does nothing.
      if (System.IO.File.Exists(ExcelFileName) == true)
      {
        _ExcelApp = this.StartExcel();
        if (_ExcelApp != null)
        {
          this.OpenXLS(_ExcelApp, ExcelFileName);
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
    /// Constructor, wobei die Excel Datei (Mustervorlage) über: ExcelVorlageDatei mit "SaveAs" als neue Datei: ExcelFileName gesichert wird
    /// </summary>
    /// <param name="ExcelVorlageDatei">Auswahl einer Mustervorlage verwenden</param>
    /// <param name="ExcelFileName"></param>
    public clExcel(string ExcelVorlageDatei, string ExcelFileName)
    {
      Microsoft.Office.Interop.Excel._Application _ExcelApp = null;
      Microsoft.Office.Interop.Excel.Workbook xlNewWorkbook = null;
      if (System.IO.File.Exists(ExcelVorlageDatei) == true)
      {
        _ExcelApp = this.StartExcel();
        if (_ExcelApp != null)
        {
          // Add with a file name creates a new, unsaved workbook from that file; the file itself
          // is not opened for editing.
          xlNewWorkbook = _ExcelApp.Workbooks.Add(ExcelVorlageDatei);
          _CurrentWB = xlNewWorkbook;
          try
          {
            // A failed save is swallowed, so the object keeps working on the unsaved copy and the
            // caller gets no sign of the failure.
            xlNewWorkbook.SaveAs(ExcelFileName,
                                  Microsoft.Office.Interop.Excel.XlFileFormat.xlWorkbookNormal,
                                  "", "", false, false,
                                  Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                                  false, false, 0, false, false);
          }
          catch
          {
          }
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

    private Microsoft.Office.Interop.Excel._Application StartExcel()
    {
      Microsoft.Office.Interop.Excel._Application _ExcelApp;
      try//aktuelle Excel-Applikation einlesen: 
      {

        // GetActiveObject throws when no Excel instance is registered as running, which sends
        // control to the catch that starts a new one.
        _ExcelApp = (Microsoft.Office.Interop.Excel._Application)System.Runtime.InteropServices.Marshal.GetActiveObject("Excel.Application");
        _ExcelApp.Visible = true;
        this._CurrentWB = _ExcelApp.ActiveWorkbook;

      }
      catch  // falls noch kein Excel offen ist, starten wir es: 
      {
        MessageBox.Show("Excel nicht gestartet!\nVersuche Excel zu starten!");
        try
        {
          _ExcelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
          _ExcelApp.Visible = true;
          this._CurrentWB = _ExcelApp.ActiveWorkbook;
        }
        catch
        {
          MessageBox.Show("Kann Excel nicht starten");
          // Both attempts failed, so null is returned and also stored in _xlApp.
          _ExcelApp = null;
        }
      }
      this._xlApp = _ExcelApp;

      return _ExcelApp;
    }

    /// <summary>
    /// Reuses an open workbook with the same file name, otherwise opens the file. The result, even
    /// null, becomes _CurrentWB.
    /// </summary>
    private Microsoft.Office.Interop.Excel.Workbook OpenXLS(Microsoft.Office.Interop.Excel._Application excel, string ExcelFileName)
    {
      char[] separators = new char[] { Convert.ToChar(@"\") };
      Microsoft.Office.Interop.Excel.Workbook _Workbook;
      string[] wbna;
      string wba;
      // Only the part after the last backslash is compared, ignoring case: C:\A\List.xls matches
      // an open D:\b\list.xls. A path written with forward slashes is compared as a whole.
      string[] teilestring = ExcelFileName.Split(separators);/// als /, teilen, um nur den Dateinamen zu bekommen
      string filew = teilestring[teilestring.Length - 1].ToLower();
      _Workbook = null;
      //prüft alle abhängigen Elemente durch :
      foreach (Microsoft.Office.Interop.Excel.Workbook item in excel.Workbooks)
      {
        wbna = item.FullName.Split(separators);/// als /, veraplosstrophiert geteilten Namen bekommen
        wba = wbna[wbna.Length - 1];
        if (wba.ToLower() == filew)////berprüfen ob Dateiname vorhanden ist (ohne Pfad!), Klein/Groß-Schreibung, spielt keine Rolle
        {
          _Workbook = item;
        }
      }

      if (_Workbook == null)
      {// wenn diese nicht vorhanden ist, wird sie geöffnet:
        try
        {
          // Arguments in order: no link update, read-write, no text format, empty passwords,
          // ignore the read-only recommendation, Windows origin, no delimiter, editable, no
          // notify, default converter, not added to the recent list, local, normal load.
          _Workbook = excel.Workbooks.Open(ExcelFileName,
                                          ExcelKonstanten.UpdateLinks.DontUpdate,
                                          false,
                                          ExcelKonstanten.Format.Nothing,
                                          "",
                                          "",
                                          true,
                                          XlPlatform.xlWindows,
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
          // Any open failure ends up here, not only a missing file, and leaves the result null.
          MessageBox.Show(ExcelFileName + " wurde nicht gefunden!");
          _Workbook = null;
        }
      }
      if (_Workbook != null)
      {
        try
        {
          _Workbook.Activate();
        }
        catch { }
      }
      // A null result is stored as well, so later reads fail inside their own catch and show their
      // message.
      this._CurrentWB = _Workbook;
      return _Workbook;
    }

    /// <summary>
    /// Saves the open workbook found by file name, using the same name match as OpenXLS.
    /// </summary>
    private Microsoft.Office.Interop.Excel.Workbook SaveXLS(Microsoft.Office.Interop.Excel._Application excel, string ExcelFileName, bool CloseYN)
    {
      char[] separators = new char[] { Convert.ToChar(@"\") };
      Microsoft.Office.Interop.Excel.Workbook _Workbook;
      string[] wbna;
      string wba;
      string[] teilestring = ExcelFileName.Split(separators);/// als /, teilen, um nur den Dateinamen zu bekommen
      string filew = teilestring[teilestring.Length - 1].ToLower();
      _Workbook = null;
      //prüft alle abhängigen Elemente durch :
      foreach (Microsoft.Office.Interop.Excel.Workbook item in excel.Workbooks)
      {
        wbna = item.FullName.Split(separators);/// als /, veraplosstrophiert geteilten Namen bekommen
        wba = wbna[wbna.Length - 1];
        if (wba.ToLower() == filew)////berprüfen ob Dateiname vorhanden ist (ohne Pfad!), Klein/Groß-Schreibung, spielt keine Rolle
        {
          _Workbook = item;
        }
      }

      if (_Workbook != null)
      {
        try
        {
          // Close is told not to save because Save has just run. A failure in Save or Close is
          // swallowed.
          _Workbook.Save();
          if (CloseYN == true)
          {
            _Workbook.Close(false, false, false);
          }
        }
        catch
        {
        }
      }
      this._CurrentWB = _Workbook;
      return _Workbook;
    }

    public Microsoft.Office.Interop.Excel.Workbook SaveXLS(Microsoft.Office.Interop.Excel._Application excel, string ExcelFileName, string NewExcelFileName, bool CloseYN)
    {
      char[] separators = new char[] { Convert.ToChar(@"\") };
      Microsoft.Office.Interop.Excel.Workbook _Workbook;
      string[] wbna;
      string wba;
      string[] teilestring = ExcelFileName.Split(separators);/// als /, teilen, um nur den Dateinamen zu bekommen
      string filew = teilestring[teilestring.Length - 1].ToLower();
      _Workbook = null;
      //prüft alle abhängigen Elemente durch :
      foreach (Microsoft.Office.Interop.Excel.Workbook item in excel.Workbooks)
      {
        wbna = item.FullName.Split(separators);/// als /, veraplosstrophiert geteilten Namen bekommen
        wba = wbna[wbna.Length - 1];
        if (wba.ToLower() == filew)////berprüfen ob Dateiname vorhanden ist (ohne Pfad!), Klein/Groß-Schreibung, spielt keine Rolle
        {
          _Workbook = item;
        }
      }

      if (_Workbook != null)
      {
        try
        {
          // Saves under the new name with exclusive access and leaves every other SaveAs option to
          // Excel. Errors are swallowed, and the workbook is still returned.
          _Workbook.SaveAs(NewExcelFileName, null, null, null, null, null, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlExclusive, null, null, null, null, null);
          if (CloseYN == true)
          {
            _Workbook.Close(false, false, false);
          }
        }
        catch
        {
        }

      }
      this._CurrentWB = _Workbook;
      return _Workbook;
    }

    /// <summary>Rückgabe der Excel-Tabellendaten als Hashtable</summary>
    /// <param name="_FirstRowIsHeader">
    /// true = die erste Zeile enthält Angaben zur Überschrift. Wird die Einstellung auf true gesetzt, wird eine weitere Hashtable zurückgeliefert. 
    /// Diese ziet z.B: so aus: 
    /// For (Each x As String In __Tabellen.Keys)
    /// 'Auslesen des Tabellennamens / der Tabellennamen
    /// For (Each Zeile As String In __Tabellen(x)("HEADER").Keys)
    /// MessageBox.Show(__Tabellen(x)("HEADER")(Zeile))
    /// Next (Zeile)
    /// 'Daten auslesen:
    /// For (Each ZeilenNr As String In __Tabellen(x)("DATA").Keys)
    /// 'Anzahl der Zeilen:
    /// For (Each Spalte As String In __Tabellen(x)("DATA")(ZeilenNr).Keys)
    /// MessageBox.Show(__Tabellen(x)("DATA")(ZeilenNr)(Spalte))
    /// Next (Spalte)
    /// Next (ZeilenNr)
    /// Next (x)
    /// </param>
    /// <param name="_MaxEmptyRows">Beendet die Abfrage, wenn die angegebene Anzahl von Leerzeilen erreicht oder überschritten wurde.</param>
    /// <param name="_ReturnEmptyRows">true = gibt auch Leerzeilen in der Hashtable zurück</param>
    ///  <param name="_TabSource">  Angabe des Tabellen Blatts z.B. "_TabSource = "Tabelle1"" oder alle Tabellenblätter (Wert 0)</param>

    public Hashtable GetDatenAsHashTable(object _TabSource, bool _FirstRowIsHeader, int MaxEmptyRows, bool ReturnEmptyRows)
    {
      // Sheet selection: a boxed int picks the sheet at that 1-based position in Sheets (0 reads
      // all sheets), and a string picks a sheet by name, ignoring case. Null or any other type
      // reads all sheets, including a boxed long, because the unboxing cast needs exactly int.
      bool _alle = true;
      int _WorkSheetCount = 1;
      int _vonSheet = 0;
      string _vonSheetName = "";
      if (_TabSource != null)
      {
        try
        {

          _vonSheet = (int)_TabSource;
          _alle = (_vonSheet == 0);                      // es ist ein Int - also das TabSheetNr Blatt
        }
        catch
        {
          try
          {
            _vonSheetName = (string)_TabSource;
            _alle = false;                              // es ist ein Name = das entsprechende Blatt
          }
          catch
          {
            _alle = true;                               // es ist kein String und kein Int = alle Blätter
          }
        }
      }

      int _startRow = 1;
      if (_FirstRowIsHeader == true)
      {
        // With a header in row 1, data begins at row 2.
        _startRow = 2;
      }
      // Result maps sheet name to a table. "HEADER" maps column number to cell text and exists
      // only with a header row. "DATA" maps row number to column number to cell text. Keys are
      // boxed ints, and Hashtable does not keep them in order.
      Hashtable _Daten = new Hashtable();
      try
      {
        foreach (Microsoft.Office.Interop.Excel.Worksheet _ws in this._CurrentWB.Sheets)
        {
          if ((_alle == true) || (_WorkSheetCount == _vonSheet) || (_ws.Name.ToUpper() == _vonSheetName.ToUpper()))
          {
            Hashtable _Tabelle = new Hashtable();
            if (_FirstRowIsHeader)
            {
              _Tabelle.Add("HEADER", this.GetFirstRowHeaders(_ws, 1, null, null)); //Excel: erste Zeile, alle Spalten
            }

            _Tabelle.Add("DATA", this.GetWorkSheetDaten(_ws, _startRow, MaxEmptyRows, null, null, ReturnEmptyRows)); //Excel: erste Zeile, alle Spalten
            _Daten.Add(_ws.Name, _Tabelle);
          }

          _WorkSheetCount++;
        }
      }
      catch
      {
        // Any error, including a null _CurrentWB, ends the scan. The sheets collected so far are
        // still returned.
        MessageBox.Show("Fehler bei der Ermittlung der Daten!");
      }
      return _Daten;
    }

    /// <summary>Rückgabe der Excel-Tabellendaten als Hashtable</summary>
    /// <param name="_FirstRowIsHeader">
    /// true = die erste Zeile enthält Angaben zur Überschrift. Wird die Einstellung auf true gesetzt, wird eine weitere Hashtable zurückgeliefert. 
    /// Diese ziet z.B: so aus: 
    /// For (Each x as String in __Tabellen.Keys)
    /// 'Auslesen des Tabellennamens / der Tabellennamen
    /// For (Each Zeile as String in __Tabellen(x)("HEADER").Keys)
    /// MessageBox.Show(__Tabellen(x)("HEADER")(Zeile))
    /// Next (Zeile)
    /// 'Daten auslesen:
    /// For (Each ZeilenNr as String in __Tabellen(x)("DATA").Keys)
    /// 'Anzahl der Zeilen:
    /// For (Each Spalte as String in __Tabellen(x)("DATA")(ZeilenNr).Keys)
    /// MessageBox.Show(__Tabellen(x)("DATA")(ZeilenNr)(Spalte))
    /// Next (Spalte)
    /// Next (ZeilenNr)
    /// Next (x)
    /// </param>
    /// <param name="_MaxEmptyRows">Beendet die Abfrage, wenn die angegebene Anzahl von Leerzeilen erreicht oder überschritten wurde.</param>
    /// <param name="_ReturnEmptyRows">true = gibt auch Leerzeilen in der Hashtable zurück</param>
    /// <param name="_HeaderRow">Angabe von welcher Excel Zeile wird der Header-Text geholt</param>
    /// <param name="_FirstDataRow">Angabe ab welcher Excel-Zeile sollen die Zeilen gespeichert werden</param>
    /// <param name="_ColumnsVon">Angabe von der Excel-Spalte</param>
    /// <param name="_ColumnsBis">Angabe bis zur Excel-Spalte</param>
    /// <param name="_TabSource">  Angabe des Tabellen Blatts z.B. "_TabSource = "Tabelle1"" oder alle Tabellenblätter (Wert 0)</param>

    public Hashtable GetDatenAsHashTableTarget(object _TabSource, object _HeaderRow, object _FirstDataRow, object _ColumnsVon, object _ColumnsBis, int MaxEmptyRows, bool ReturnEmptyRows)
    {
      bool _alle = true;
      int _WorkSheetCount = 1;
      int _vonSheet = 0;
      string _vonSheetName = "";
      if (_TabSource != null)
      {
        try
        {

          _vonSheet = (int)_TabSource;
          _alle = (_vonSheet == 0);                      // es ist ein Int - also das TabSheetNr Blatt
        }
        catch
        {
          try
          {
            _vonSheetName = (string)_TabSource;
            _alle = false;                              // es ist ein Name = das entsprechende Blatt
          }
          catch
          {
            _alle = true;                               // es ist kein String und kein Int = alle Blätter
          }
        }
      }

      // Data start is _FirstDataRow if given, otherwise the row after _HeaderRow, otherwise 1.
      // Example: _HeaderRow 3 with no _FirstDataRow reads data from row 4. These casts sit outside
      // the try, so a row argument that is not a boxed int throws to the caller.
      int _startRow = 1;
      if (_HeaderRow != null)
      {
        if (_FirstDataRow != null)
        {
          _startRow = (int)_FirstDataRow;
        }
        else
        {
          _startRow = ((int)_HeaderRow) + 1;
        }
      }
      else
      {
        if (_FirstDataRow != null)
        {
          _startRow = (int)_FirstDataRow;
        }
      }

      Hashtable _Daten = new Hashtable();
      try
      {
        foreach (Microsoft.Office.Interop.Excel.Worksheet _ws in this._CurrentWB.Sheets)
        {
          if ((_alle == true) || (_WorkSheetCount == _vonSheet) || (_ws.Name.ToUpper() == _vonSheetName.ToUpper()))
          {
            Hashtable _Tabelle = new Hashtable();
            if (_HeaderRow != null)
            {
              _Tabelle.Add("HEADER", this.GetFirstRowHeaders(_ws, (int)_HeaderRow, _ColumnsVon, _ColumnsBis)); //Excel: erste Zeile, alle Spalten
            }

            _Tabelle.Add("DATA", this.GetWorkSheetDaten(_ws, _startRow, MaxEmptyRows, _ColumnsVon, _ColumnsBis, ReturnEmptyRows)); //Excel: erste Zeile, alle Spalten
            _Daten.Add(_ws.Name, _Tabelle);
          }
          _WorkSheetCount++;
        }
      }
      catch
      {
        MessageBox.Show("Fehler bei der Ermittlung der Daten!");
      }

      return _Daten;
    }

    /// <summary>Rückgabe der Excel-Tabellendaten als Hashtable</summary>
    /// <param name="_FirstRowIsHeader">
    /// true = die erste Zeile enthält Angaben zur Überschrift. Wird die Einstellung auf true gesetzt, wird eine weitere Hashtable zurückgeliefert. 
    /// Diese zeiget z.B: so aus: 
    /// For (Each x as String in __Tabellen.Keys)
    /// 'Auslesen des Tabellennamens / der Tabellennamen
    /// For (Each Zeile as String in __Tabellen(x)("HEADER").Keys)
    /// MessageBox.Show(__Tabellen(x)("HEADER")(Zeile))
    /// Next (Zeile)
    /// 'Daten auslesen:
    /// For (Each ZeilenNr as String in __Tabellen(x)("DATA").Keys)
    /// 'Anzahl der Zeilen:
    /// For (Each Spalte as String in __Tabellen(x)("DATA")(ZeilenNr).Keys)
    /// MessageBox.Show(__Tabellen(x)("DATA")(ZeilenNr)(Spalte))
    /// Next (Spalte)
    /// Next (ZeilenNr)
    /// Next (x)
    /// </param>
    /// <param name="_MaxEmptyRows">Beendet die Abfrage, wenn die angegebene Anzahl von Leerzeilen erreicht oder überschritten wurde.</param>
    /// <param name="_ReturnEmptyRows">true = gibt auch Leerzeilen in der Hashtable zurück</param>
    /// <param name="_HeaderRow">Angabe von welcher Excel Zeile wird der Header-Text geholt</param>
    /// <param name="_ColumnsVon">Angabe von der Excel-Spalte</param>
    /// <param name="_ColumnsBis">Angabe bis zur Excel-Spalte</param>
    /// <param name="_TabSource">  Angabe des Tabellen Blatts z.B. "_TabSource = "Tabelle1"" oder alle Tabellenblätter (Wert 0)</param>
    public Hashtable GetDatenAsHashTableTarget(object _TabSource, object _HeaderRow, object _ColumnsVon, object _ColumnsBis, int MaxEmptyRows, bool ReturnEmptyRows)
    {
      bool _alle = true;
      int _WorkSheetCount = 1;
      int _vonSheet = 0;
      string _vonSheetName = "";
      if (_TabSource != null)
      {
        try
        {

          _vonSheet = (int)_TabSource;
          _alle = (_vonSheet == 0);                      // es ist ein Int - also das TabSheetNr Blatt
        }
        catch
        {
          try
          {
            _vonSheetName = (string)_TabSource;
            _alle = false;                              // es ist ein Name = das entsprechende Blatt
          }
          catch
          {
            _alle = true;                               // es ist kein String und kein Int = alle Blätter
          }
        }
      }

      int _startRow = 1;
      if (_HeaderRow != null)
      {
        // Without a header row, reading starts at row 1; with one, at the row after it.
        _startRow = ((int)_HeaderRow) + 1;
      }

      Hashtable _Daten = new Hashtable();
      try
      {
        foreach (Microsoft.Office.Interop.Excel.Worksheet _ws in this._CurrentWB.Sheets)
        {
          if ((_alle == true) || (_WorkSheetCount == _vonSheet) || (_ws.Name.ToUpper() == _vonSheetName.ToUpper()))
          {
            Hashtable _Tabelle = new Hashtable();
            if (_HeaderRow != null)
            {
              _Tabelle.Add("HEADER", this.GetFirstRowHeaders(_ws, (int)_HeaderRow, _ColumnsVon, _ColumnsBis)); //Excel: erste Zeile, alle Spalten
            }

            _Tabelle.Add("DATA", this.GetWorkSheetDaten(_ws, _startRow, MaxEmptyRows, _ColumnsVon, _ColumnsBis, ReturnEmptyRows)); //Excel: erste Zeile, alle Spalten
            _Daten.Add(_ws.Name, _Tabelle);
          }
          _WorkSheetCount++;
        }
      }
      catch
      {
        MessageBox.Show("Fehler bei der Ermittlung der Daten!");
      }

      return _Daten;
    }

    /// <summary>
    /// Reads one row as column number mapped to displayed text. The bounds default to the whole
    /// used width.
    /// </summary>
    private Hashtable GetFirstRowHeaders(Microsoft.Office.Interop.Excel.Worksheet _ws, int _row, object _ColumnsVon, object _ColumnsBis)
    {
      Hashtable _headers = new Hashtable();
      int _cellVon;
      int _cellBis;
      // Row and column indexes here are sheet rows and columns; UsedRange only gives the last used
      // column.
      Microsoft.Office.Interop.Excel.Range useRange = _ws.UsedRange;
      if (useRange.Rows.Count > 0)
      {
        if (_ColumnsVon == null)
        {
          _cellVon = 1;
        }
        else
        {
          _cellVon = (int)_ColumnsVon;
        }

        if (_ColumnsBis == null)
        {
          // The default upper bound is the last used column.
          _cellBis = useRange.Column + useRange.Columns.Count - 1;
        }
        else
        {
          _cellBis = (int)_ColumnsBis;
        }

        for (int _cell = _cellVon; _cell <= _cellBis; _cell++)
        {
          Microsoft.Office.Interop.Excel.Range _r = (Microsoft.Office.Interop.Excel.Range)_ws.Cells[_row, _cell]; //Excel: erste Zeile, alle Spalten
          // Text is the cell's displayed, formatted text, not its underlying value.
          _headers.Add(_cell, _r.Text);
        }
      }
      return _headers;
    }

    /// <summary>
    /// Reads rows from _startRow to the end of the used range as row number mapped to (column
    /// number mapped to text).
    /// </summary>
    private Hashtable GetWorkSheetDaten(Microsoft.Office.Interop.Excel.Worksheet _ws, int _startRow, int MaxEmptyRows, object _ColumnsVon, object _ColumnsBis, bool ReturnEmptyRows)
    {
      Hashtable _lines = new Hashtable();
      int _emptyCount = 0;
      int _cellVon;
      int _cellBis;
      Microsoft.Office.Interop.Excel.Range useRange = _ws.UsedRange;
      // The loop ends at the used height; setting the loop variable past that height ends it
      // early.
      for (int _row = _startRow; _row <= useRange.Row + useRange.Rows.Count - 1; _row++)
      {
        Hashtable _columns = new Hashtable();
        if (_ColumnsVon == null)
        {
          _cellVon = 1;
        }
        else
        {
          _cellVon = (int)_ColumnsVon;
        }

        if (_ColumnsBis == null)
        {
          _cellBis = useRange.Column + useRange.Columns.Count - 1;
        }
        else
        {
          _cellBis = (int)_ColumnsBis;
        }

        for (int _col = _cellVon; _col <= _cellBis; _col++)
        {
          Microsoft.Office.Interop.Excel.Range _r = (Microsoft.Office.Interop.Excel.Range)_ws.Cells[_row, _col];
          _columns.Add(_col, _r.Text);
        }

        // Empty rows always count toward the stop limit but are stored only with ReturnEmptyRows.
        if (this.RowEmpty(_columns, _cellVon, _cellBis))
        {
          _emptyCount++;
          if (ReturnEmptyRows)
          {
            _lines.Add(_row, _columns);
          }
        }
        else
        {
          _lines.Add(_row, _columns);
          _emptyCount = 0;
        }
        // Consecutive empty rows are counted, and a non-empty row resets the count. Example:
        // MaxEmptyRows 2 with rows 7 and 8 empty stops after row 8; 0 or less reads every used row.
        if (MaxEmptyRows > 0 && _emptyCount == MaxEmptyRows)
        {
          _row = useRange.Row + useRange.Rows.Count;
        }
      }
      return _lines;
    }

    private bool RowEmpty(Hashtable _rowData, int _colVon, int _colBis)
    {
      bool _empty = true;
      for (int _col = _colVon; _col <= _colBis; _col++)
      {
        // Whitespace-only text counts as empty, and the first non-empty cell ends the check.
        if (_rowData[_col].ToString().Trim() != "")
        {
          _empty = false;
          _col = _colBis + 1;
        }
      }
      return _empty;
    }

    /// <summary>Das Schreiben der DATEN können Sie sich leider nicht sparen - aber sie könnten es in anderer Weise verwenden</summary>
    /// <param name="_TargetDoc">((false = das aktuelle Dokument (letzte verwendete), (true = eine neue Instanz (neues Dokument),</param>
    /// <param name="_TabSource">  Angabe des Tabellen Blatts z.B. "_TabSource = "Tabelle1"" oder alle Tabellenblätter (Wert 0)</param>
    /// <param name="_StartHeaderInRow">wenn Sie an den vorhanden Daten in ExcelTabelle 1 eine neue Spalte einfügen wollen = 1 -- gegebenenfalls ab Spalte x</param>
    /// <param name="_StartHeaderInColumn">Angabe von der Excel-Spalte von der gegebenfalls an diesem Angaben weitergemacht wird</param>
    /// <param name="_Tabdaten">die tatsächlichen Daten für Excel. Es können ruhig mehrere Header/Data vorhanden sein es kommen sowieso nur die jeweils ersten an die Reihe</param>
    /// <param name="_FileName">Angabe des Speicherorts soferne Datei gespeichert wird</param>
    public void WriteDatenFromHashTable(object _TargetDoc, object _TabSource, Hashtable _Tabdaten, int _StartHeaderInRow, int StartHeaderInColumn, object _FileName)
    {
      bool _saveFile = false;
      string _FilenameXLS = "";
      Hashtable _sortHeader = new Hashtable();

      #region Datenübergabe auf Gültigkeit prüfen

      // Does nothing at all unless a constructor started or attached to Excel.
      if (this._xlApp != null)
      {
        try
        { // soll diese Datei gesichert/gespeichert werden? (falls wir ein Blatt einfügen)
          // A _FileName that is not a string makes the cast throw and is ignored; a null string
          // also means no save.
          _FilenameXLS = (string)_FileName;
          if (_FilenameXLS != null)
          {
            _saveFile = true; // ist der Filename noch vorhanden dann auf saveFile stellen
          }
        }
        catch { }

        if (this._CurrentWB == null)
        {
          this._CurrentWB = this._xlApp.Workbooks.Add("");
        }

        Workbook WriteExcelMappe;
        // Target workbook: null or false means the current one, and true means a new one. A string
        // naming an existing file opens it through OpenXLS, which also makes it current. A missing
        // file or any other type gives a new workbook.
        if (_TargetDoc == null)
        {
          WriteExcelMappe = this._CurrentWB; // kein weiteres Blatt hinzufügen
        }
        else
        {
          try
          { // wird ein neues Blatt gewünscht?
            bool _newTab = (bool)_TargetDoc;
            if (_newTab == true)
            {
              WriteExcelMappe = this._CurrentWB.Application.Workbooks.Add("");//neues Blatt hinzufügen
            }
            else
            { // ansonsten wird das bestehende
              WriteExcelMappe = this._CurrentWB;
            }
          }
          catch
          {
            try
            { // soll es die Datei assiziert mit dem TargetDoc sein?
              String _filename;
              _filename = (string)_TargetDoc;
              if (System.IO.File.Exists(_filename) == true)
              {
                WriteExcelMappe = this.OpenXLS(this._CurrentWB.Application, _filename);
                if (WriteExcelMappe == null) WriteExcelMappe = this._xlApp.Workbooks.Add("");
              }
              else
              {
                MessageBox.Show("Die Datei: " + _filename + " konnte nicht gefunden werden!");
                WriteExcelMappe = this._CurrentWB.Application.Workbooks.Add(null);
              }
            }
            catch
            {
              WriteExcelMappe = this._CurrentWB.Application.Workbooks.Add("");
            }
          }
        }

        bool _alle;
        int _WorkSheetCount = 1;
        int _vonSheet = 0;
        string _vonSheetName = "";
        // Same sheet rule as for reading; null also falls back to the default sheet.
        if (_TabSource != null)
        {
          try
          {
            _vonSheet = (int)_TabSource;
            _alle = (_vonSheet == 0);    // es ist ein Int - also das TabSheetNr Blatt
          }
          catch
          {
            try
            {
              _vonSheetName = (string)_TabSource;
              _alle = false;             // es ist ein Name = das entsprechende Blatt
            }
            catch
            {
              _alle = true;            // es ist kein String und kein Int = alle Blätter
            }
          }
        }
        else
        {
          _alle = true;
        }

        Microsoft.Office.Interop.Excel.Worksheet useWS = null;//nur wichtig bei einem Sheet als return
        if (_alle == true)
        {
          // Without a sheet selection, the first sheet of the target workbook is written.
          useWS = (Microsoft.Office.Interop.Excel.Worksheet)WriteExcelMappe.Worksheets[1];
        }
        else
        {
          try
          {
            // When several sheets match, the last match wins.
            foreach (Microsoft.Office.Interop.Excel.Worksheet _ws in WriteExcelMappe.Sheets)
            {
              if ((_alle == true) || (_WorkSheetCount == _vonSheet) || (_ws.Name.ToUpper() == _vonSheetName.ToUpper()))
              {
                useWS = _ws;
              }
              _WorkSheetCount++;
            }
          }
          catch
          {
          }
        }

        if (useWS == null)
        {
          // With no match, a new sheet is inserted before the first one and gets the requested
          // name, if one was given.
          useWS = (Microsoft.Office.Interop.Excel.Worksheet)WriteExcelMappe.Worksheets.Add(WriteExcelMappe.Worksheets[1], System.Type.Missing, System.Type.Missing, System.Type.Missing);
          if (_vonSheetName != "")
          {
            useWS.Name = _vonSheetName;
          }
        }

        // _sortHeader maps each header text to its column key. A text already seen is skipped, so
        // only its first occurrence in Hashtable order keeps a column.
        if (_Tabdaten.ContainsKey("HEADER"))
        {
          ArrayList _toString;
          ArrayList _Value;
          Hashtable _ht;

          _toString = new ArrayList();
          _toString.AddRange(((Hashtable)_Tabdaten["HEADER"]).Keys);
          _Value = new ArrayList();
          _Value.AddRange(((Hashtable)_Tabdaten["HEADER"]).Values);

          _ht = new Hashtable();
          for (int i = 0; i < _toString.Count; i++)
          {
            if (_ht.ContainsKey(_Value[i]) == false)
            {
              _ht.Add(_Value[i], _Value[i]);
              _sortHeader.Add(_Value[i], _toString[i]);
            }
          }

          // The header texts are written as a one-row table keyed by text, and the data then
          // starts one row lower.
          Hashtable _HeaderHT = new Hashtable();
          _HeaderHT.Add(1, _ht);
          this.WriteDatenInRow(useWS, _HeaderHT, _sortHeader, _StartHeaderInRow, StartHeaderInColumn);
          _StartHeaderInRow++;
        }

        Hashtable _ht2;
        if (_Tabdaten.ContainsKey("DATA"))
        {
          _ht2 = (Hashtable)_Tabdaten["DATA"];
        }
        else
        {
          // Without a DATA key, the whole table is treated as rows.
          _ht2 = _Tabdaten;
        }
        this.WriteDatenInRow(useWS, _ht2, _sortHeader, _StartHeaderInRow, StartHeaderInColumn);
        if (_saveFile == true)
        {
          try
          {
            WriteExcelMappe.SaveAs(_FilenameXLS, Microsoft.Office.Interop.Excel.XlFileFormat.xlWorkbookNormal,
                                        "", "", false, false,
                                        Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                                        false, false, 0, false, false);
          }
          catch
          {
            MessageBox.Show("Fehler: Speichern nicht möglich!");
          }
        }
      }
      #endregion
    }

    /// <summary>
    ///Schreibt die Daten in die erste Spalte und in die Zeilen hinein. In der Reihenfolge der Einträge in der Hashtable
    /// </summary>
    /// <param name="_headers">die Zeile UND die Reihenfolge der einzelnen Spalten</param>
    /// <param name="_daten">die Zuordnung der Daten aus den Headern</param>
    /// <param name="_StartRow">der Beginn der ersten Zeile für einen Export</param>
    private void WriteDatenInRow(Microsoft.Office.Interop.Excel.Worksheet _ws, Hashtable _daten, Hashtable _SortHeader, int _StartRow, int _StartColumn)
    {
      // Rows are written one after another from _StartRow in sorted key order. The row keys
      // themselves are never used as positions.
      int _zeilenAnzahl = _daten.Count;
      Microsoft.Office.Interop.Excel.Range _cells = _ws.Cells;
      ArrayList _toString = new ArrayList();
      _toString.AddRange(_daten.Keys);
      _toString.Sort();
      int _minColumn = int.MaxValue;
      foreach (object _v in _SortHeader.Values)
      {
        if ((int)_v < _minColumn) { _minColumn = (int)_v; }
      }
      int _sortColumn = 0;
      for (int _rowToWrite = _StartRow; _rowToWrite < (_StartRow + _zeilenAnzahl); _rowToWrite++)
      {
        Hashtable _ht = ((Hashtable)(_daten[_toString[_rowToWrite - _StartRow]]));
        ArrayList _Columns = new ArrayList();
        _Columns.AddRange(_ht.Keys);
        _Columns.Sort();
        int _columnToWrite = 0;
        foreach (Object _Column in _Columns)
        {
          // A column key whose string form is a header text goes to that header's column, counted
          // from the lowest header column; other keys use their position in sorted key order.
          // Example: with _StartColumn 1 and headers from column 1, header key 3 lands in column 3,
          // and the first unmatched key lands in column 1.
          if (_SortHeader.Count > 0 && _SortHeader.ContainsKey(_Column.ToString()))
          {
            // The header map's value must be a boxed int for this cast.
            _sortColumn = (int)_SortHeader[_Column.ToString()] - _minColumn;
          }
          else
          {
            _sortColumn = _columnToWrite;
          }
          Microsoft.Office.Interop.Excel.Range _r = (Microsoft.Office.Interop.Excel.Range)_cells[_rowToWrite, _sortColumn + _StartColumn];
          // Text format plus the leading apostrophe stop Excel from converting the value, so 007
          // stays 007 and =A1 is not treated as a formula.
          _r.NumberFormat = "@"; //Format für Text für alle Zellen der Spalte setzen
          // Values are fetched by the column key itself. A null value makes ToString throw.
          _r.Value2 = "'" + _ht[_Column].ToString();
          _columnToWrite++;
        }
      }
    }
  }
  #endregion
}
