/*
 * Implements the ring-line commands, which read an Excel workbook laid out as an XML configuration
 * describes. Depending on the command, the rows become symbols drawn per ring, get assigned to
 * room texts in the drawing, or the command rearranges selected block references into a grid; a
 * last command opens the dialogs that build such a configuration. The configuration path is kept
 * in the drawing's custom property "RingleitungConfig". Two commands offer that stored path for
 * confirmation and a third uses it directly; a file is asked for only when none is stored or the
 * user declines. Rows are read by finding a header row that holds every identity caption, mapping
 * each caption to its column number and turning each later row into a Ringdaten added to a Ring.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using frmsExtensions;
using acMain;
using ElroLor.ToolMain;
using ElroLor.Tools.Ringleitung.ConfigUI;
using ElroLor.Tools.SUBs;
using app = ElroLor.ToolMain.mInitialize;
using form = frmsExtensions;

namespace ElroLor.Tools.Ringleitung
{
    /// <summary>
    /// Derives from acMain.acMain so the commands can call its _myInit. All entry points below are
    /// static and reach the drawing through the alias app (ElroLor.ToolMain.mInitialize).
    /// </summary>
    internal class Tool : acMain.acMain
    {
        #region VARIABLES
        internal const string _Company = "Musterfirma AG";
        internal const string _AppName = "PELVAVEL-Ringleitung";
        /// <summary>
        /// INI file name, kept alongside the static path and data fields below.
        /// </summary>
        private const string _INIFileName = "PELVAVELRingleitung.ini";
        /// <summary>
        /// Static, so the INI path and the parsed data below would be shared by every Tool instance
        /// rather than held per object.
        /// </summary>
        private static string _CurrentINIFile;
        private static System.Collections.Hashtable _CurrentINIData;
        private string _LispCommandCheckString = "zenvevexEABRINGLEITUNGx4r5hb";
        private System.IO.StreamWriter _sw;
        /// <summary>
        /// Instance list of command strings; it starts empty for each new Tool.
        /// </summary>
        private List<string> _Commands = new List<string>();

        #region BLOCKNAMEN
        //Excel-Struktur
        private string _xlSpalteRaumNummer = "";
        /// <summary>
        /// Column captions and layer or block names start as empty strings and are filled nowhere
        /// in the static command flow below.
        /// </summary>
        private string _xlSpaltePositionsNummer = "";
        private string _xlSpalteAnzahl = "";
        private string _xlSpalteELTBauteil = "";
        //Allgemein
        private string _acPolygonLayer = "";
        //RaumBeschriftung
        private string _acRaumTextType = "";
        private string _acRaumTextAttribute = "";
        private string _acRaumTextMuster = "";
        private string _acRaumTextLayer = "";
        //Positionsnummern
        private string _acBlockBasisZeichnung = "";
        private string _acPositionsnummerLayer = "";
        #endregion
        #endregion 
            #region FUNKTIONEN

            /// <summary>
            /// Lets the user pick an XML configuration through the frmsExtensions open-file helper,
            /// handing it the executing assembly and an XML filter. It returns the chosen path, or
            /// "" when the dialog gave "" or the file is not on disk. Every caller treats "" as "no
            /// configuration" and then aborts with an alert.
            /// </summary>
            private static string Select_Confif()
        {
            string sINI = "";
            Assembly oCurrentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
string sNewINI = frmsExtensions.StandardDialogs.dtOpenFileDialog(oCurrentAssembly, new FileExtension("XML", "Ringleitung-Konfiguration"));


            // The empty check comes first so File.Exists is never asked about an empty path; a
            // path that no longer exists also ends as "", the same as a cancelled dialog.
            if (sNewINI != "" && System.IO.File.Exists(sNewINI))
            {
                sINI = sNewINI;
            }
            return sINI;
        }

        /// <summary>
        /// Draws one ring per worksheet. The steps are: resolve and check the configuration, check
        /// that both drawing files it names exist, let the user pick a workbook and an insertion
        /// point, find the header row and column numbers, then build a Ring per sheet and draw the
        /// rings side by side. Each early return leaves the drawing unchanged.
        /// </summary>
        internal static void runPELVAVELRingleitung()
        {
            // Must stay the first statement: every later step reads app._db, app._ed or app._doc,
            // which this call sets up.
            acMain.acMain._myInit();       //so I can write _doc and _ed

            string sCurrentConfig = "";
            //HatR der Benutzer schon mal eine INI-Datei gewählt?
            Dictionary<string, string> oDictionary_lCustomProperties = AcObjectExtensions.DrawingProperties.dtGetCostumProperties(app._db);
            if (oDictionary_lCustomProperties.ContainsKey("RingleitungConfig"))
            {
                sCurrentConfig = oDictionary_lCustomProperties["RingleitungConfig"]; //Zwischenspeichern
                // Yes keeps the stored path; No clears it, which makes the block below open the
                // file dialog.
                DialogResult oRlt = MessageBox.Show("Folgende Konfiguration ist hinterlegt:\n\n" + sCurrentConfig + "\n\nMöchten Sie diese verwenden?", "PELVAVEL-Ringleitung: Konfiguration", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (oRlt == DialogResult.No)
                {
                    sCurrentConfig = ""; //Flag ob und was der Programmneustart gewählt hat
                }
            }
            //Haben wir eine Datei oder fragen wir nach?
            if (sCurrentConfig == "")
            {
                // A newly picked file is written back to the drawing property, so the next run
                // offers it. A cancelled dialog leaves sCurrentConfig at "" and writes nothing.
                string sNewConfig = Select_Confif();
                if (sNewConfig != "")
                {
                    sCurrentConfig = sNewConfig;
                    //Einstellungen in der Zeichnung abspeichern
                    AcObjectExtensions.DrawingProperties.dtSetCostumProperties(app._db, "RingleitungConfig", sCurrentConfig, true);
                }
            }

            // The existence check also covers an accepted stored path whose file has since been
            // moved. The property itself is not cleared here, so the same path is offered again on
            // the next run.
            if (sCurrentConfig == "" || !File.Exists(sCurrentConfig))
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowAlertDialog("Konfigurationsdatei nicht gefunden/nicht angegeben!\n\nABBRUCH!");
                return;
            }
            //Die Daten einlesen
            Config oExcelConfig = Config.deserialize(sCurrentConfig);

            string dwgSpecifikation, dwgAttributSatz;
            // Both drawing files named in the configuration must exist before any workbook is
            // opened.
            dwgSpecifikation = oExcelConfig.DWG_Symbole;
            dwgAttributSatz = oExcelConfig.DWG_Attributsatz;

            // Errors are collected so that a single warning can report both missing files at once;
            // the second message carries two leading line breaks to separate it from the first.
            List<string> lstMsg = new List<string>();     //Variable zum Ansammeln von Fehlern
            if (!File.Exists(dwgSpecifikation)) { lstMsg.Add("Symbolvorlage-Datei:\n" + dwgSpecifikation + "\nnicht gefunden!"); }
            if (!File.Exists(dwgAttributSatz)) { lstMsg.Add("\n\nAttributsatz-Datei:\n" + dwgAttributSatz + "\nnicht gefunden!"); }

            if (lstMsg.Count > 0)
            {
                lstMsg.ForEach(_str => _str = "\n" + _str);
                // Messages are joined in the order they were added. With only the attribute file
                // missing, the warning therefore starts with the two blank lines from that
                // message.
                string sResult = "";
                foreach (String s in lstMsg) { sResult += s; }
                AppMessagebox.Warning(sResult);
                return;
            }


            // The using block disposes the dialog when the command leaves this scope, including
            // through the early return after a failed point prompt.
            using (OpenFileDialog ofdReadExcelFile = new OpenFileDialog())
            {
                ofdReadExcelFile.DefaultExt = "xlsx";
                // The filter offers the two Excel formats as separate entries, and xlsx is the
                // default extension.
                ofdReadExcelFile.Filter = "Excel 2007|*.xlsx|Excel 2003|*.xls";
                DialogResult drResult = ofdReadExcelFile.ShowDialog();
                // Only Cancel aborts. Any other dialog result goes on to read FileName.
                if (drResult != DialogResult.Cancel)
                {
                    #region BERECHNE ABSTAND
                    var sFileToRead = ofdReadExcelFile.FileName;
                    ofdReadExcelFile.Dispose();

                    // As used below, the result maps each sheet name to a table whose "DATA" entry
                    // maps row numbers (int) to rows, and each row maps column numbers (int) to
                    // cell strings.
                    clExcel objExcelFile = new clExcel(sFileToRead);
                    Hashtable htWithExcelData = objExcelFile.GetDatenAsHashTable(null, false, 2, false);
                    //Goto start point
                    PromptPointResult ppr;
                    // The point picked here becomes the position of the first ring. Escape or any
                    // status other than OK ends the command before anything is drawn.
                    ppr = app._ed.GetPoint("\nEinfügepunkt: ");
                    if (ppr.Status != PromptStatus.OK) { return; }
                    #endregion
                    {
                        // Every column number starts at 0, and the reading loop fills a Ringdaten
                        // field only when its column is above 0. A caption that is never found
                        // therefore leaves that field at its default.
                        int intRingNrColoumn = 0, intMelderColoumn = 0, intAdressColoumn = 0, intReihenfolge = 0,
                            intRaumNrColoumn = 0, intBezeichnungColumn = 0, intHausColumn = 0,
                            intSymbolColumn = 0, intIgnoreTitleLines = 0, intSymbolNameColumn = 0;

                        // Caption-to-column map for identity and attribute columns. Each entry
                        // later becomes an upper-cased attribute on every data row.
                        Dictionary<string, int> attributsFieldsInColumns = new Dictionary<string, int>();

                        // The header search runs over every sheet. The break further down leaves
                        // only the row loop of the current sheet, so each sheet can contribute a
                        // header row.
                        foreach (String tabName in htWithExcelData.Keys)
                        {
                            //Get hashtable from spreadsheet named : tabname
                            Hashtable tblContent = (Hashtable)((Hashtable)htWithExcelData[tabName])["DATA"];
                            foreach (int key in tblContent.Keys)
                            {
                                //get the hashtable from the spreadsheet named : tabname and the row : key
                                Hashtable contentTable = (Hashtable)tblContent[key];
                                bool hasAllRequiredValues = true;
                                //notwendigen werten überprüfen
                                //Spalten definieren
                                foreach (IdentityField idf in oExcelConfig._identityFields)
                                {
                                    // ContainsValue compares whole cell values, so a caption must
                                    // match a cell exactly, including case and spacing. One
                                    // missing caption rejects the row as a header.
                                    if (!contentTable.ContainsValue(idf.SpaltenÜberschrift))
                                    {
                                        hasAllRequiredValues = false;
                                        break;
                                    }
                                    else
                                    {
                                        // The case labels must equal the Content values in the
                                        // configuration exactly. A Content with no matching case
                                        // is still required to be present in the row, but it maps
                                        // to no column.
                                        switch (idf.Content)
                                        {
                                            // All cases follow one pattern: find the first cell
                                            // equal to the caption, store its column in the
                                            // matching variable and record it in the map. The
                                            // ContainsKey guard keeps the column from the first
                                            // header found, so a later sheet cannot move an
                                            // already mapped caption.
                                            case "Gruppe":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intRingNrColoumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "Melder":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intMelderColoumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "Ring-Adresse":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intAdressColoumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "Ring-Reihenfolge":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intReihenfolge = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "Raumnummer":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intRaumNrColoumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "Bezeichnung":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intBezeichnungColumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "Haus":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intHausColumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "Symbol":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intSymbolColumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;

                                            case "SymbolName":
                                                foreach (object col in contentTable.Keys)
                                                {
                                                    if ((string)contentTable[col] == idf.SpaltenÜberschrift && !attributsFieldsInColumns.ContainsKey(idf.SpaltenÜberschrift))
                                                    {
                                                        intSymbolNameColumn = (int)col;
                                                        attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                        break;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                // Once a row holds every identity caption, the optional attribute
                                // captions are looked up in the same row. A missing attribute
                                // caption is skipped rather than rejecting the header.
                                if (hasAllRequiredValues)
                                {
                                    foreach (string value in oExcelConfig._attributFields)
                                    {

                                        if (contentTable.ContainsValue(value))
                                        {
                                            foreach (object col in contentTable.Keys)
                                            {
                                                if ((string)contentTable[col] == value && !attributsFieldsInColumns.ContainsKey(value))
                                                {
                                                    attributsFieldsInColumns.Add(value, (int)col);
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Data starts on the row after the header; with the header on
                                    // row 3, rows from 4 on are read. A header found in a later
                                    // sheet overwrites this value, and all sheets then share it.
                                    intIgnoreTitleLines = key + 1;
                                    break;
                                }
                            }
                        }
                        Point3d startPoint = ppr.Value;     //Die erste X-Position zum Zeichnen
                        // Symbol size, spacing and the number of symbols per row come from the
                        // configuration and feed the horizontal offset between rings.
                        double dblGröße = oExcelConfig.SymbolGröße;
                        double dblAbstandH = oExcelConfig.AbstandHorizontal;
                        double dblAbstandV = oExcelConfig.AbstandVertical;
                        int intNumberOfColumns = oExcelConfig.AnzahlInReihe;
                        // Row and column of the cell that holds each sheet's ring name. That row
                        // must exist in every sheet, because its cell is read without a null
                        // check.
                        int intZeileUberschrift = oExcelConfig.ÜberschriftZeile;
                        int intSpalteUberschrift = oExcelConfig.ÜberschriftSpalte;

                        // Horizontal distance between the starts of two rings. With AnzahlInReihe
                        // 4, SymbolGröße 10 and AbstandHorizontal 5 it is 4*10 + 7*5 + 7.5 = 82.5
                        // drawing units.
                        double dblVersatz = (intNumberOfColumns * dblGröße) + ((intNumberOfColumns + 3) * dblAbstandH) + (1.5 * dblAbstandH);
                        Vector3d iv3dAbstand = new Vector3d(dblVersatz, 0, 0);
                        // Carries the table returned by one ring's Draw into the next ring's Draw;
                        // it is replaced after every sheet.
                        Hashtable oht = new Hashtable();
                        bool bFirst = true;

                        // Each sheet becomes one Ring, named from the configured heading cell.
                        foreach (string key in htWithExcelData.Keys)     //key = TabelenName
                        {
                            //Zuerst die Daten aus clExcel.GetDatenAsHashtable in Ringdaten[] packen
                            Hashtable tblContent = (Hashtable)((Hashtable)htWithExcelData[key])["DATA"];
                            Ring ring = new Ring();
                            Hashtable overallUeberschriftZeile = (Hashtable)tblContent[intZeileUberschrift];
                            String ringName = (String)overallUeberschriftZeile[intSpalteUberschrift];
                            ring.Name = ringName;
                            foreach (object row in tblContent.Keys)
                            {
                                // Rows below the data start are headings and are skipped; every
                                // later row present in the table is read.
                                if ((int)row >= intIgnoreTitleLines)
                                {
                                    Dictionary<string, string> AdditionalAttribute = new Dictionary<string, string>();
                                    foreach (KeyValuePair<string, int> value in attributsFieldsInColumns)
                                    {
                                        // Keys are upper-cased, so a caption "Raum" becomes
                                        // attribute "RAUM". A row without that column stores null,
                                        // because a Hashtable returns null for a missing key.
                                        AdditionalAttribute.Add(value.Key.ToUpper(), (String)((Hashtable)tblContent[row])[value.Value]);
                                    }

                                    Ringdaten ringData = new Ringdaten();
                                    ringData._AdditionalAttributes = AdditionalAttribute;
                                    // Each field is filled only when its column was found, and the
                                    // empty catch leaves the field at its default when the cell is
                                    // missing or cannot be converted.
                                    if (intRingNrColoumn > 0)
                                    {
                                        try
                                        {
                                            ringData.Gruppe = (string)((Hashtable)tblContent[row])[intRingNrColoumn];
                                        }
                                        catch { }
                                    }
                                    if (intMelderColoumn > 0)
                                    {
                                        try
                                        {
                                            // Convert.ToInt16 turns a null cell into 0, and it
                                            // throws on text such as "A1" or on values above
                                            // 32767. The catch swallows those exceptions, so
                                            // Anzahl keeps its default.
                                            ringData.Anzahl = Convert.ToInt16((string)((Hashtable)tblContent[row])[intMelderColoumn]);
                                        }
                                        catch { }
                                    }
                                    if (intAdressColoumn > 0)
                                    {
                                        try
                                        {
                                            ringData.Adresse = Convert.ToInt16((string)((Hashtable)tblContent[row])[intAdressColoumn]);
                                        }
                                        catch { }
                                    }
                                    if (intReihenfolge > 0)
                                    {
                                        try
                                        {
                                            ringData.Position = Convert.ToInt16((string)((Hashtable)tblContent[row])[intReihenfolge]);
                                        }
                                        catch { }
                                    }
                                    if (intBezeichnungColumn > 0)
                                    {
                                        try
                                        {
                                            string sBez = (string)((Hashtable)tblContent[row])[intBezeichnungColumn];
                                            // Runs of spaces collapse to single spaces, so "Rauch
                                            // melder   3" becomes "Rauch melder 3". A null cell
                                            // throws on Contains and is caught, and the other
                                            // command does not do this collapsing.
                                            while (sBez.Contains("  ")) { sBez = sBez.Replace("  ", " "); }
                                            ringData.Bezeichnung = sBez;
                                        }
                                        catch { }
                                    }
                                    if (intRaumNrColoumn > 0)
                                    {
                                        try
                                        {
                                            ringData.Raumnummer = (string)((Hashtable)tblContent[row])[intRaumNrColoumn];
                                        }
                                        catch { }
                                    }
                                    if (intHausColumn > 0)
                                    {
                                        try
                                        {
                                            ringData.Haus = (string)((Hashtable)tblContent[row])[intHausColumn];
                                        }
                                        catch { }
                                    }
                                    if (intSymbolColumn > 0)
                                    {
                                        try
                                        {
                                            ringData.Symbol = (string)((Hashtable)tblContent[row])[intSymbolColumn];
                                        }
                                        catch { }
                                    }
                                    if (intSymbolNameColumn > 0)
                                    {
                                        try
                                        {
                                            ringData.Symbolname = (string)((Hashtable)tblContent[row])[intSymbolNameColumn];
                                        }
                                        catch { }
                                    }
                                    // Each row is added whether or not any field could be read.
                                    ring.Add(ringData);
                                }
                            }

                            // SortByReihenfolge runs before Draw, so the drawing order comes from
                            // that method, not from the Hashtable's row order.
                            ring.SortByReihenfolge();
                            // The first ring is drawn without a previous table. Every later ring
                            // receives the table returned by the ring before it, so whatever Draw
                            // passes on flows from sheet to sheet.
                            if (bFirst)
                            {
                                bFirst = false;
                                oht = ring.Draw(app._db, app._doc, oExcelConfig,
                                startPoint);
                            }
                            else
                            {
                                oht = ring.Draw(app._db, app._doc, oExcelConfig,
                                startPoint, oht);
                            }
                            // Only X changes, so the rings sit side by side on one line, each
                            // dblVersatz to the right of the one before.
                            startPoint = startPoint.Add(iv3dAbstand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places symbols at room texts. It checks the configuration and files as the ring command
        /// does, but the user picks a single sheet. That sheet's rows become one Ring sorted by
        /// room number, which is then matched against the texts read from the drawing.
        /// </summary>
        internal static void runPELVAVELSymboleToRaum()
        {
            // Must precede every use of app._db, app._doc and app._ed below.
            acMain.acMain._myInit();       //so I can write _doc and _ed

            string sCurrentConfig = "";
            //Hatr der Benutzer schon mal eine INI-Datei gewählt?
            Dictionary<string, string> oDictionary_lCustomProperties = AcObjectExtensions.DrawingProperties.dtGetCostumProperties(app._db);
            if (oDictionary_lCustomProperties.ContainsKey("RingleitungConfig"))
            {
                sCurrentConfig = oDictionary_lCustomProperties["RingleitungConfig"]; //Zwischenspeichern
                // As in the ring command, No discards the stored path and leads to the file
                // dialog; Yes keeps it.
                DialogResult oRlt = MessageBox.Show("Folgende Konfiguration ist hinterlegt:\n\n" + sCurrentConfig + "\n\nMöchten Sie diese verwenden?", "PELVAVEL-Ringleitung: Konfiguration", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (oRlt == DialogResult.No)
                {
                    sCurrentConfig = ""; //Flag ob und wag der PRogrammneustart gewählt hat
                }
            }
            //Haben wir eine Datei oder fragen wir nach?
            if (sCurrentConfig == "")
            {
                string sNewConfig = Select_Confif();
                if (sNewConfig != "")
                {
                    sCurrentConfig = sNewConfig;
                    //Einstellungen in der Zeichnung abspeichern
                    AcObjectExtensions.DrawingProperties.dtSetCostumProperties(app._db, "RingleitungConfig", sCurrentConfig, true);
                }
            }

            // An empty choice or a missing file aborts before any workbook is opened.
            if (sCurrentConfig == "" || !File.Exists(sCurrentConfig))
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowAlertDialog("Konfigurationsdatei nicht gefunden/nicht angegeben!\n\nABBRUCH!");
                return;
            }
            //Die Daten einlesen
            Config oExcelConfig = Config.deserialize(sCurrentConfig);

            string dwgSpecifikation, dwgAttributSatz;
            dwgSpecifikation = oExcelConfig.DWG_Symbole;
            dwgAttributSatz = oExcelConfig.DWG_Attributsatz;

            List<string> lstMsg = new List<string>();     //Variable zum Ansammeln von Fehlern
            // Both files named in the configuration must exist; each missing one adds a message to
            // the same warning.
            if (!File.Exists(dwgSpecifikation)) { lstMsg.Add("Symbolvorlage-Datei:\n" + dwgSpecifikation + "\nnicht gefunden!"); }
            if (!File.Exists(dwgAttributSatz)) { lstMsg.Add("\n\nAttributsatz-Datei:\n" + dwgAttributSatz + "\nnicht gefunden!"); }

            if (lstMsg.Count > 0)
            {
                lstMsg.ForEach(_str => _str = "\n" + _str);
                string sResult = "";
                foreach (String s in lstMsg) { sResult += s; }
                AppMessagebox.Warning(sResult);
                return;
            }


            using (OpenFileDialog ofdReadExcelFile = new OpenFileDialog())
            {
                ofdReadExcelFile.DefaultExt = "xlsx";
                ofdReadExcelFile.Filter = "Excel 2007|*.xlsx|Excel 2003|*.xls";
                // Only Cancel stops here; any other result reads the workbook.
                DialogResult drResult = ofdReadExcelFile.ShowDialog();
                if (drResult != DialogResult.Cancel)
                {

                    #region BERECHNE ABSTAND
                    var sFileToRead = ofdReadExcelFile.FileName;
                    ofdReadExcelFile.Dispose();

                    clExcel objExcelFile = new clExcel(sFileToRead);
                    // Same workbook structure as in the ring command: sheet name to a "DATA" table
                    // of row number to column number to cell string.
                    Hashtable htWithExcelData = objExcelFile.GetDatenAsHashTable(null, false, 2, false);
                    #endregion
                    //Show Sheets to choose
                    List<String> sheetsInExcelFile = new List<String>();
                    // Sheet names are listed in the order the Hashtable enumerates them, which is
                    // the order shown in the selection dialog.
                    foreach (String sheetname in htWithExcelData.Keys)
                    {
                        sheetsInExcelFile.Add(sheetname);
                    }
                    frmsExtensions.SelectListItemDialog sheetDialog =
                        new form.SelectListItemDialog("Tabellenblatt", "Welches Tabellenblatt soll verarbeitet werden:", sheetsInExcelFile);
                    DialogResult sheetDialogResult = sheetDialog.ShowDialog();
                    // The chosen sheet name is read from the dialog's _StyleName field. An empty
                    // value counts the same as a cancelled dialog.
                    if (sheetDialogResult == DialogResult.OK && sheetDialog._StyleName != "")
                    {
                        string sheetName = sheetDialog._StyleName;
                        Hashtable htInSheet = (Hashtable)((Hashtable)htWithExcelData[sheetName])["DATA"];
                        double dblGröße = oExcelConfig.SymbolGröße;
                        double dblAbstandH = oExcelConfig.AbstandHorizontal;
                        double dblAbstandV = oExcelConfig.AbstandVertical;
                        int intNumberOfColumns = oExcelConfig.AnzahlInReihe;
                        int intZeileUberschrift = oExcelConfig.ÜberschriftZeile;
                        int intSpalteUberschrift = oExcelConfig.ÜberschriftSpalte;

                        //Definiere alle Spalten mit den Merkmalen
                        int intRingNrColoumn = 0, intMelderColoumn = 0, intAdressColoumn = 0, intReihenfolge = 0,
                            intRaumNrColoumn = 0, intBezeichnungColumn = 0, intHausColumn = 0,
                            intSymbolColumn = 0, intIgnoreTitleLines = 0, intSymbolNameColumn = 0;

                        Dictionary<string, int> attributsFieldsInColumns = new Dictionary<string, int>();

                        // The header search is limited to the chosen sheet and stops at the first
                        // row the loop finds holding all identity captions.
                        foreach (int key in htInSheet.Keys)
                        {
                            //get the hashtable from the spreadsheet named : tabname and the row : key
                            Hashtable htRow = (Hashtable)htInSheet[key];
                            bool hasAllRequiredValues = true;
                            // Clearing per row drops mappings left from rows that matched only
                            // some captions. The column variables need no reset, because the
                            // accepted header row assigns every one of them again.
                            attributsFieldsInColumns.Clear();
                            //check for necessary values
                            //Spalten definieren
                            foreach (IdentityField idf in oExcelConfig._identityFields)
                            {
                                if (!htRow.ContainsValue(idf.SpaltenÜberschrift))
                                {
                                    hasAllRequiredValues = false;
                                    break;
                                }
                                else
                                {
                                    // Same case labels as in the ring command; here the map is
                                    // empty at the start of each row, so each caption is recorded
                                    // from the current row.
                                    switch (idf.Content)
                                    {
                                        case "Gruppe":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intRingNrColoumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "Melder":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intMelderColoumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "Ring-Adresse":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intAdressColoumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "Ring-Reihenfolge":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intReihenfolge = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "Raumnummer":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intRaumNrColoumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "Bezeichnung":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intBezeichnungColumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "Haus":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intHausColumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "Symbol":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intSymbolColumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;

                                        case "SymbolName":
                                            foreach (object col in htRow.Keys)
                                            {
                                                if ((string)htRow[col] == idf.SpaltenÜberschrift)
                                                {
                                                    intSymbolNameColumn = (int)col;
                                                    attributsFieldsInColumns.Add(idf.SpaltenÜberschrift, (int)col);
                                                    break;
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            if (hasAllRequiredValues)
                            {
                                // Optional attribute captions are mapped from the accepted header
                                // row only when present; the ContainsKey guard keeps the first
                                // column found for a caption.
                                foreach (string value in oExcelConfig._attributFields)
                                {

                                    if (htRow.ContainsValue(value))
                                    {
                                        foreach (object col in htRow.Keys)
                                        {
                                            if ((string)htRow[col] == value && !attributsFieldsInColumns.ContainsKey(value))
                                            {
                                                attributsFieldsInColumns.Add(value, (int)col);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // Rows from the one after the header onward are data rows; with
                                // the header on row 5, reading starts at row 6.
                                intIgnoreTitleLines = key + 1;
                                break;
                            }
                        }

                        double dblVersatz = (intNumberOfColumns * dblGröße) + ((intNumberOfColumns + 3) * dblAbstandH) + (1.5 * dblAbstandH);
                        Vector3d iv3dAbstand = new Vector3d(dblVersatz, 0, 0);
                        Hashtable oht = new Hashtable();

                        //Zuerst die Daten aus clExcel.GetDatenAsHashtable in Ringdaten[] packen
                        Ring ring = new Ring();
                        // The ring name comes from the configured heading cell of the chosen
                        // sheet, so that row must exist.
                        Hashtable overallUeberschriftZeile = (Hashtable)htInSheet[intZeileUberschrift];
                        String ringName = (String)overallUeberschriftZeile[intSpalteUberschrift];
                        ring.Name = ringName;
                        foreach (object row in htInSheet.Keys)
                        {
                            if ((int)row >= intIgnoreTitleLines)
                            {
                                Dictionary<string, string> AdditionalAttribute = new Dictionary<string, string>();
                                foreach (KeyValuePair<string, int> value in attributsFieldsInColumns)
                                {
                                    // Attribute keys are upper-cased as in the ring command; a
                                    // missing cell gives a null value.
                                    AdditionalAttribute.Add(value.Key.ToUpper(), (String)((Hashtable)htInSheet[row])[value.Value]);
                                }

                                Ringdaten ringData = new Ringdaten();
                                ringData._AdditionalAttributes = AdditionalAttribute;
                                if (intRingNrColoumn > 0)
                                {
                                    try
                                    {
                                        ringData.Gruppe = (string)((Hashtable)htInSheet[row])[intRingNrColoumn];
                                    }
                                    catch { }
                                }
                                if (intMelderColoumn > 0)
                                {
                                    try
                                    {
                                        // Non-numeric or out-of-range cells throw inside
                                        // Convert.ToInt16 and are swallowed, leaving Anzahl at its
                                        // default.
                                        ringData.Anzahl = Convert.ToInt16((string)((Hashtable)htInSheet[row])[intMelderColoumn]);
                                    }
                                    catch { }
                                }
                                if (intAdressColoumn > 0)
                                {
                                    try
                                    {
                                        ringData.Adresse = Convert.ToInt16((string)((Hashtable)htInSheet[row])[intAdressColoumn]);
                                    }
                                    catch { }
                                }
                                if (intReihenfolge > 0)
                                {
                                    try
                                    {
                                        ringData.Position = Convert.ToInt16((string)((Hashtable)htInSheet[row])[intReihenfolge]);
                                    }
                                    catch { }
                                }
                                if (intBezeichnungColumn > 0)
                                {
                                    try
                                    {
                                        // The description is taken as read, without collapsing
                                        // repeated spaces.
                                        ringData.Bezeichnung = (string)((Hashtable)htInSheet[row])[intBezeichnungColumn];
                                    }
                                    catch { }
                                }
                                if (intRaumNrColoumn > 0)
                                {
                                    try
                                    {
                                        ringData.Raumnummer = (string)((Hashtable)htInSheet[row])[intRaumNrColoumn];
                                    }
                                    catch { }
                                }
                                if (intHausColumn > 0)
                                {
                                    try
                                    {
                                        ringData.Haus = (string)((Hashtable)htInSheet[row])[intHausColumn];
                                    }
                                    catch { }
                                }
                                if (intSymbolColumn > 0)
                                {
                                    try
                                    {
                                        ringData.Symbol = (string)((Hashtable)htInSheet[row])[intSymbolColumn];
                                    }
                                    catch { }
                                }
                                if (intSymbolNameColumn > 0)
                                {
                                    try
                                    {
                                        ringData.Symbolname = (string)((Hashtable)htInSheet[row])[intSymbolNameColumn];
                                    }
                                    catch { }
                                }
                                // Every row from the data start onward is added, even one whose
                                // fields all stayed at their defaults.
                                ring.Add(ringData);
                            }
                        }

                        // Sorting by room number here replaces the Reihenfolge sort the ring
                        // command uses.
                        ring.SortByRaumNr();

                        //load all texts in drawing
                        Räume oRäume = new Räume();
                        // Collects the texts from the current drawing through the database,
                        // document and editor, so it needs _myInit to have run.
                        oRäume.GetFromDrawing(app._db, app._doc, app._ed);

                       // The answer tells SetRingDaten how to read the drawing texts. Only an
                       // explicit No sets showLableNameOnly to false; any other result keeps it
                       // true.
                       DialogResult result =
AppMessagebox.YesNo(" Beinhalten die ZeichnungsTexte ausschließlich die Raumnummern?");
                        bool showLableNameOnly = true;
                        if (result == DialogResult.No)
                        {
                            showLableNameOnly = false;
                        }
                        // The ring data must be assigned before Draw, which then places the result
                        // using the configuration.
                        oRäume.SetRingDaten(ring, showLableNameOnly);
                        oRäume.Draw(app._db, app._doc, oExcelConfig);

                    }
                }
            }
        }

        /// <summary>
        /// Returns the ObjectIds of entities matching the filter: an interactive selection when
        /// _SelectByUser is true, otherwise every match in the drawing. A cancelled or empty
        /// selection gives an empty list, never null.
        /// </summary>
        private static List<ObjectId> SSget(TypedValue[] _Filter, Boolean _SelectByUser)
        {
            List<ObjectId> lstObjectIds = new List<ObjectId>();
            SelectionFilter _SelectionFilter = new SelectionFilter(_Filter);
            PromptSelectionResult prSelection = null;
            if (_SelectByUser)
            {
                prSelection = app._ed.GetSelection(_SelectionFilter);
            }
            else
            {
                prSelection = app._ed.SelectAll(_SelectionFilter);
            }

            if (prSelection.Status == PromptStatus.OK)
            {
                SelectionSet SS = prSelection.Value;
                // Ids are copied in selection set order, which later decides the order of the
                // layout.
                for (int i = 0; i < SS.Count; i++)
                {
                    lstObjectIds.Add(SS[i].ObjectId);
                }
            }

            return lstObjectIds;
        }
        #endregion
        /// <summary>
        /// Rearranges block references the user selects. They are grouped by block name and laid
        /// out in rows of AnzahlInReihe blocks, with a third of each block's width and height as
        /// spacing. The user drags a rectangle of the grid's size into place, the blocks are moved
        /// there, and the rectangle and a line from the first block's old position are added to
        /// model space, all in one transaction.
        /// </summary>
        internal static void runPELVAVELReplaceSymbols()
        {
            // The group container needs no drawing access, so it can be created before _myInit.
            rBlockListen oBlockListen = new rBlockListen();
            acMain.acMain._myInit();       //so I can write _doc and _ed

            string sCurrentConfig = "";

            //Hatr der Benutzer schon mal eine INI-Datei gewählt?
            Dictionary<string, string> oDictionary_lCustomProperties = AcObjectExtensions.DrawingProperties.dtGetCostumProperties(app._db);
            // Unlike the other two commands, a stored path is used without asking. A stored path
            // whose file has gone missing makes this command abort until one of the other commands
            // saves a new path.
            if (oDictionary_lCustomProperties.ContainsKey("RingleitungConfig"))
            {
                sCurrentConfig = oDictionary_lCustomProperties["RingleitungConfig"]; //Zwischenspeichern
            }
            else
            {
                string sNewConfig = Select_Confif();
                if (sNewConfig != "")
                {
                    sCurrentConfig = sNewConfig;
                    //Einstellungen in der Zeichnung abspeichern
                    AcObjectExtensions.DrawingProperties.dtSetCostumProperties(app._db, "RingleitungConfig", sCurrentConfig, true);
                }
            }
            //Die Daten einlesen
            if (sCurrentConfig == "" || !File.Exists(sCurrentConfig))
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowAlertDialog("Konfigurationsdatei nicht gefunden/nicht angegeben!\n\nABBRUCH!");
                return;
            }

            Config oExcelConfig = Config.deserialize(sCurrentConfig);
            // The only configuration value this command uses is the number of blocks per row.
            int intNumberOfColumns = oExcelConfig.AnzahlInReihe;
            // One transaction covers selection, layout, drag and entity creation. Commit runs
            // whether or not the drag was accepted.
            using (Transaction acTrans = app._db.TransactionManager.StartTransaction())
            {
                // Replaced by the position of the first selected block, which later anchors the
                // connecting line.
                Point3d startPoint = new Point3d(0, 0, 0); ;     //Die erste X-Position zum Zeichnen
                double filterMaxWidth = 0;
                double filterMaxHeigth = 0;
                // Matches INSERT entities on any layer; the AND wrapper groups the two conditions.
                // The copy into a list and back to an array keeps the same four values in the same
                // order.
                TypedValue[] tpTypeValues =
                          new TypedValue[] { new TypedValue((int)DxfCode.Operator, "<AND"),
                                        new TypedValue((int)DxfCode.Start, "INSERT"),
                                        new TypedValue((int)DxfCode.LayerName, "*"),
                    new TypedValue((int)DxfCode.Operator, "AND>")};
                List<TypedValue> _Filter = new List<TypedValue>();
                foreach (TypedValue a in tpTypeValues)
                {
                    _Filter.Add(a);
                }
                TypedValue[] _FilterArray = new TypedValue[_Filter.Count];
                _Filter.CopyTo(_FilterArray);
                // An empty selection leaves every group empty; the loops below then do nothing and
                // the rectangle has zero size.
                List<ObjectId> lstObjectIds = SSget(_FilterArray, true);
                foreach (ObjectId oId in lstObjectIds)
                {
                    // Each selected reference is wrapped with the transaction and added to the
                    // group for its block name. Blocks sharing a name therefore end up next to
                    // each other in the grid.
                    rBlock oBlock = new rBlock(acTrans, oId);
                    rBlockList oList = oBlockListen.GetOrCreate(oBlock.Name);
                    oList.Add(oBlock);
                }

                // 
                // Create Polyline and the rect around it
                //

                // Add size of symbols allong rows and coluom to determine the size of the polyline
                int count = 0;
                // Y of the current row and X for the next block in that row, both measured from
                // the origin.
                double rowMinPointYOffset = 0;
                double rowColMinPointXOffset = 0;

                // Running width of the current row and its tallest height plus a third; both are
                // reset when a row wraps.
                double tmpRowMinPointYOffset = 0;
                double tmpRowColMinPointXOffset = 0;
                // Number of finished rows; while it is 0, the first row's running width sets the
                // rectangle width.
                int blocksInCol = 0;

                foreach (rBlockList oList in oBlockListen)
                {
                    for (int i = 0; i < oList.Count; i++)
                    {
                        rBlock currentBlock = oList[i];
                        // count is 0 here only for the very first block, so the height starts at
                        // that block's height plus a third, which accounts for the last row.
                        if (count == 0)
                        {
                            filterMaxHeigth = currentBlock.Heigth + currentBlock.Heigth / 3;
                        }
                        if (count == 0 && i == 0)
                        {
                            startPoint = currentBlock.Position;
                        }
                        // After AnzahlInReihe blocks the row wraps. The widest row is kept as the
                        // width, and Y and the height grow by the finished row's tallest height
                        // plus a third. With 3 per row and blocks 6 wide and 3 high, a row is 24
                        // wide and the next row starts at y = 4.
                        if (count == intNumberOfColumns)
                        {
                            blocksInCol++;
                            count = 0;
                            if (tmpRowColMinPointXOffset > filterMaxWidth)
                            {
                                filterMaxWidth = tmpRowColMinPointXOffset;
                            }
                            tmpRowColMinPointXOffset = 0;
                            rowMinPointYOffset = rowMinPointYOffset + tmpRowMinPointYOffset;
                            filterMaxHeigth = filterMaxHeigth + tmpRowMinPointYOffset;
                            rowColMinPointXOffset = 0;
                            tmpRowMinPointYOffset = 0;
                        }
                        //calc next offset to wifth
                        tmpRowColMinPointXOffset = tmpRowColMinPointXOffset + currentBlock.Width + currentBlock.Width / 3;
                        if (blocksInCol == 0)
                        {
                            filterMaxWidth = tmpRowColMinPointXOffset;
                        }
                        // calc next y offset to heigth
                        if (currentBlock.Heigth > tmpRowMinPointYOffset)
                        {
                            tmpRowMinPointYOffset = currentBlock.Heigth + currentBlock.Heigth / 3;
                        }
                        //move each block because we use a rectangleMove and now we must be shure that the positions match the rowXCol size
                        Point3d newRelativeRowColPosition = new Point3d(rowColMinPointXOffset, rowMinPointYOffset, 0.0);
                        // The shift moves the block's minPoint onto its grid cell. With minPoint
                        // (10,5) and cell (8,0), Position moves by (-2,-5). This first pass only
                        // sizes the grid relative to the origin.
                        currentBlock.Position = currentBlock.Position.Add(currentBlock.minPoint.GetVectorTo(newRelativeRowColPosition));
                        // The next block in the row starts one width plus a third further right.
                        rowColMinPointXOffset = rowColMinPointXOffset + currentBlock.Width + currentBlock.Width / 3;
                        count++;
                    }
                }


                // Closed rectangle from the origin to the computed width and height. Four zero
                // bulges make all four sides straight.
                Point3dCollection pPts = new Point3dCollection();
                pPts.Add(new Point3d(0, 0, 0));
                pPts.Add(new Point3d(filterMaxWidth, 0, 0));
                pPts.Add(new Point3d(filterMaxWidth, filterMaxHeigth, 0));
                pPts.Add(new Point3d(0, filterMaxHeigth, 0));
                DoubleCollection bulges = new DoubleCollection();
                bulges.Add(0.0);
                bulges.Add(0.0);
                bulges.Add(0.0);
                bulges.Add(0.0);
                Polyline2d poly = new Polyline2d(Poly2dType.SimplePoly, pPts, 0, true, 0, 0, bulges);
                RectangMove jigMove = new RectangMove(poly);
                // The jig lets the user drag the rectangle; only an accepted drag moves the blocks
                // and adds entities.
                if (app._doc.Editor.Drag(jigMove).Status == PromptStatus.OK)
                {
                    // The rectangle started at the origin, so its start point after the drag
                    // equals the drag displacement.
                    Vector3d vec = poly.StartPoint.GetAsVector();   //this is the translation point (-0 for translation)
                                                                    //re-calc and translate the objects
                    count = 0;
                    rowMinPointYOffset = 0;
                    rowColMinPointXOffset = 0;

                    tmpRowMinPointYOffset = 0;
                    tmpRowColMinPointXOffset = 0;
                    blocksInCol = 0;
                    foreach (rBlockList oList in oBlockListen)
                    {
                        for (int i = 0; i < oList.Count; i++)
                        {
                            rBlock currentBlock = oList[i];
                            if (count == 0)
                            {
                                filterMaxHeigth = currentBlock.Heigth + currentBlock.Heigth / 3;
                            }
                            if (count == intNumberOfColumns)
                            {
                                count = 0;
                                if (tmpRowColMinPointXOffset > filterMaxWidth)
                                {
                                    filterMaxWidth = tmpRowColMinPointXOffset;
                                }
                                tmpRowColMinPointXOffset = 0;
                                rowMinPointYOffset = rowMinPointYOffset + tmpRowMinPointYOffset;
                                filterMaxHeigth = filterMaxHeigth + tmpRowMinPointYOffset;
                                rowColMinPointXOffset = 0;
                                tmpRowMinPointYOffset = 0;
                            }
                            //calc next offset to wifth
                            tmpRowColMinPointXOffset = tmpRowColMinPointXOffset + currentBlock.Width + currentBlock.Width / 3;
                            if (blocksInCol == 0)
                            {
                                filterMaxWidth = tmpRowColMinPointXOffset;
                            }
                            // calc next y offset to heigth
                            if (currentBlock.Heigth > tmpRowMinPointYOffset)
                            {
                                tmpRowMinPointYOffset = currentBlock.Heigth + currentBlock.Heigth / 3;
                            }
                            //move each block because we use a rectangleMove and now we must be shure that the positions match the rowXCol size
                            Point3d newRelativeRowColPosition = new Point3d(rowColMinPointXOffset, rowMinPointYOffset, 0.0);
                            Vector3d vecBefor = currentBlock.minPoint.GetVectorTo(newRelativeRowColPosition);
                            // Final move is the cell offset plus the drag displacement. A cell
                            // offset of (-2,-5) with a drag to (100,50) moves the block by
                            // (98,45).
                            Vector3d vecFinal = vecBefor.Add(vec);
                            currentBlock.MoveToPosition(acTrans, vecFinal);
                            rowColMinPointXOffset = rowColMinPointXOffset + currentBlock.Width + currentBlock.Width / 3;
                            count++;
                        }
                    }
                    //add polyline to modelspace
                    BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(app._db.BlockTableId, OpenMode.ForRead);

                    BlockTableRecord acBlkTblRec
                      = (BlockTableRecord)(acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite));


                    // Joins the first selected block's original position to the rectangle's
                    // corner, linking the old location to the new grid.
                    Line line = new Line(startPoint, poly.StartPoint);
                    // Both entities must be appended to model space and registered with the
                    // transaction before Commit, or they would not be kept in the drawing.
                    acBlkTblRec.AppendEntity(poly);
                    acBlkTblRec.AppendEntity(line);

                    // And add the Line to the DBTransaction
                    acTrans.AddNewlyCreatedDBObject(poly, true);
                    acTrans.AddNewlyCreatedDBObject(line, true);

                    acBlkTblRec.Close();
                }
                acTrans.Commit();
            }
        }
        
        /// <summary>
        /// Builds a configuration from a workbook's headers. The user picks the header row in
        /// RowSelectorForm, and ConfigCreator receives that header and the entered fields. No
        /// drawing access happens here, so _myInit is not called, and the ConfigCreator dialog
        /// result is not examined.
        /// </summary>
        internal static void runPELVAVELCreateConfig()
        {
            var oExcelReader = new ExcelReader();
            //Wir holen uns den entsprechenden Kopf
            List<List<string>> aheader = oExcelReader.getHeadersXLS();
            // A null or empty header list ends the command with a message before any form is
            // shown.
            if (aheader == null || aheader.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Die Excel-Datei enthält keine Daten!");
                return;
            }
            var zeilenAuswahl = new RowSelectorForm(aheader);
            DialogResult dlgResult = Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(zeilenAuswahl);
            // Any result other than OK disposes the selector and stops; on OK the selector is
            // still needed to read the chosen header and fields.
            if (dlgResult != DialogResult.OK)
            {
                zeilenAuswahl.Dispose();
                return;
            }
            var configDlg = new ConfigCreator(zeilenAuswahl.getSelectedHeader(), zeilenAuswahl.getInputtedFields());
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(configDlg);
        }
    }
}
