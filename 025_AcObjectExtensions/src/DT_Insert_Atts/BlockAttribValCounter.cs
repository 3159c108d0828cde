using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcObjectExtensions;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Stückliste / Legende: zählt die gewählten Blöcke (mBlockReference) und gibt die Zeilen als
    /// AutoCAD-Tabelle oder in Excel aus.
    /// </summary>
    internal class BlockAttribValCounter
    {
        protected Database _db;
        protected Editor _ed;

        public BlockAttribValCounter()
        {
            _db = HostApplicationServices.WorkingDatabase;
            _ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
        }

        /// <summary>
        /// Spaltennummern -1 = Spalte nicht verwenden. _SymbolHeight ist bei Excel die Symbolhöhe in Zeilen.
        /// </summary>
        public void Test(List<string> _Blocks, bool _ToExcel, bool _AsStückliste, bool _IncludeNested,
                         bool _DifferenceAttribValues, bool _SplitDynamics, int _ColumnName, int _ColumnAnzahl,
                         int _ColumnSymbol, int _ColumnDescription, string _TableStyle, Hashtable _Descriptions,
                         double _TextHeight, bool _SymbolSize, double _SymbolHeight, bool _DifferenceLayer)
        {
            mTableRows _rows = new mTableRows();
            _rows.AsStückliste = _AsStückliste;
            _rows.IncludeNested = _IncludeNested;
            _rows.DifferenceAttribValues = _DifferenceAttribValues && _AsStückliste;
            _rows.SplitDynamics = _SplitDynamics;
            _rows.ColumnName = _ColumnName;
            _rows.ColumnAnzahl = _ColumnAnzahl;
            _rows.ColumnSymbol = _ColumnSymbol;
            _rows.ColumnDescription = _ColumnDescription;

            // dynamische Blöcke: "DYN|*U12" aus der Blockliste -> Varianten je dynamischem Block
            string[] _allNames = DTInsertPanelAtts.GetBlock(2, "", false)[0][0];
            List<string> _done = new List<string>();
            foreach (string _block in _Blocks)
            {
                List<string> _names = new List<string>() { _block };
                foreach (string _n in _allNames)
                {
                    string[] _p = _n.Split('|');
                    if (_p.Length == 2 && _p[0].ToUpper() == _block.ToUpper()) { _names.Add(_p[1]); }
                }
                foreach (string _name in _names)
                {
                    if (_done.Contains(_name.ToUpper())) { continue; }
                    _done.Add(_name.ToUpper());
                    List<string> _layers = new List<string>() { "*" };
                    if (_DifferenceLayer && _AsStückliste) { _layers = GetLayers(_name); }
                    foreach (string _layer in _layers)
                    {
                        mBlockReference _mbr = _layer == "*" ? new mBlockReference(_name, _names) : new mBlockReference(_name, _layer, _names);
                        AddRows(_rows, _mbr, _layer, _Descriptions);
                    }
                }
            }

            if (_rows.Count == 0)
            {
                _ed.WriteMessage("\nKeine Blockreferenzen gefunden.");
                return;
            }
            if (_ToExcel)
            {
                ToExcel(_rows, _SymbolHeight);
            }
            else
            {
                ToTable(_rows, _TableStyle, _TextHeight, _SymbolSize);
            }
        }

        /// <summary>
        /// Layer aller (auch verschachtelten) Referenzen des Blocks.
        /// </summary>
        private List<string> GetLayers(string _name)
        {
            List<string> _layers = new List<string>();
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btR = (BlockTableRecord)tr.GetObject(bt[_name], OpenMode.ForRead);
                foreach (ObjectId oId in btR.GetBlockReferenceIds(false, false))
                {
                    BlockReference br = (BlockReference)tr.GetObject(oId, OpenMode.ForRead);
                    if (br.Name == _name && !_layers.Contains(br.Layer)) { _layers.Add(br.Layer); }
                }
                tr.Commit();
            }
            return _layers;
        }

        /// <summary>
        /// Eine Zeile je Block, bei Attributunterscheidung je Attributwert; ohne "splitten" werden die
        /// Varianten eines dynamischen Blocks in dessen Zeile(n) summiert.
        /// </summary>
        private void AddRows(mTableRows _rows, mBlockReference _mbr, string _layer, Hashtable _Descriptions)
        {
            string _dyn = _mbr.NameDynamicReference ?? "";
            string _rowName = (!_rows.SplitDynamics && _dyn != "") ? _dyn : _mbr.Name;
            List<KeyValuePair<string, int>> _counts = new List<KeyValuePair<string, int>>();
            AttribValues _atts = _rows.IncludeNested ? _mbr.Attributes : _mbr.AttributesModelSpace;
            if (_rows.DifferenceAttribValues && _atts.Count > 0)
            {
                foreach (mAttributes _a in _atts)
                {
                    foreach (mAttributeValue _v in _a.AttributValue.Value)
                    {
                        _counts.Add(new KeyValuePair<string, int>(_a.AttributValue.Key + "=" + _v.ValueCount.Key, _v.ValueCount.Value));
                    }
                }
            }
            else
            {
                _counts.Add(new KeyValuePair<string, int>("", _rows.IncludeNested ? _mbr.CountNested : _mbr.CountModelSpace));
            }

            foreach (KeyValuePair<string, int> _c in _counts)
            {
                if (_c.Value <= 0) { continue; }
                int _idx = _rows.FindIndex(r => r.Name == _rowName && r.Layer == _layer && r.AttributValue == _c.Key);
                if (_idx >= 0)
                {
                    mTableRow _old = _rows[_idx];
                    _old.Anzahl = (int.Parse(_old.Anzahl) + _c.Value).ToString();
                    _rows[_idx] = _old;
                    continue;
                }
                mTableRow _row = new mTableRow();
                _row.Name = _rowName;
                _row.NameDynamic = _dyn;
                _row.Layer = _layer;
                _row.AttributValue = _c.Key;
                _row.Anzahl = _c.Value.ToString();
                _row.BlockTableRecordObjectId = GetBlockId(_rowName);
                _row.OrderName = _rowName;
                if (_row.Name.ToUpper() != _dyn.ToUpper() && _dyn != "") { _row.OrderName = _dyn + "(" + _row.Name + ")"; }
                if (_layer != "*") { _row.OrderName += " / " + _layer; }
                if (_c.Key != "") { _row.OrderName += " / " + _c.Key; }
                string _value = _c.Key.Contains("=") ? _c.Key.Substring(_c.Key.IndexOf('=') + 1) : "";
                foreach (string _key in new string[] { _value, _row.Name, _dyn })
                {
                    if (_key != "" && _Descriptions != null && _Descriptions.ContainsKey(_key))
                    {
                        _row.Description = (string)_Descriptions[_key];
                        break;
                    }
                }
                _rows.Add(_row);
            }
        }

        private ObjectId GetBlockId(string _name)
        {
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                ObjectId _id = bt.Has(_name) ? bt[_name] : ObjectId.Null;
                tr.Commit();
                return _id;
            }
        }

        private string[] GetCells(mTableRows _rows, mTableRow _row, out int _columns)
        {
            _columns = Math.Max(Math.Max(_rows.ColumnName, _rows.ColumnAnzahl), Math.Max(_rows.ColumnSymbol, _rows.ColumnDescription)) + 1;
            string[] _cells = new string[_columns];
            if (_rows.ColumnName >= 0) { _cells[_rows.ColumnName] = _row.OrderName; }
            if (_rows.ColumnAnzahl >= 0) { _cells[_rows.ColumnAnzahl] = _row.Anzahl; }
            if (_rows.ColumnDescription >= 0) { _cells[_rows.ColumnDescription] = _row.Description ?? ""; }
            return _cells;
        }

        private string Title(mTableRows _rows)
        {
            if (!_rows.AsStückliste) { return "Legende"; }
            return _rows.IncludeNested ? "Stückliste(inkl. verschachtelte Elemente)" : "Stückliste(NUR Modellbereich!)";
        }

        private string[] Header(int _columns, mTableRows _rows)
        {
            string[] _h = new string[_columns];
            if (_rows.ColumnSymbol >= 0) { _h[_rows.ColumnSymbol] = "Symbol"; }
            if (_rows.ColumnAnzahl >= 0) { _h[_rows.ColumnAnzahl] = "Stück(Anzahl)"; }
            if (_rows.ColumnName >= 0) { _h[_rows.ColumnName] = "Blockname"; }
            if (_rows.ColumnDescription >= 0) { _h[_rows.ColumnDescription] = "Beschreibung"; }
            return _h;
        }

        /// <summary>
        /// Tabelle mit Titel- und Kopfzeile am gewählten Punkt; Symbole werden nach dem Anhängen gesetzt.
        /// </summary>
        private void ToTable(mTableRows _rows, string _TableStyle, double _TextHeight, bool _SymbolSize)
        {
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            PromptPointResult _pRes = _ed.GetPoint("\nEinfügepunkt der Tabelle: ");
            if (_pRes.Status != PromptStatus.OK) { return; }

            int _columns;
            GetCells(_rows, _rows[0], out _columns);
            mTableSymbols _symbols = new mTableSymbols();
            using (_doc.LockDocument())
            {
                ObjectId _tableId;
                using (Transaction tr = _db.TransactionManager.StartTransaction())
                {
                    Table _tb = new Table();
                    _tb.TableStyle = _db.Tablestyle;
                    if (_TableStyle != "")
                    {
                        DBDictionary _styles = (DBDictionary)tr.GetObject(_db.TableStyleDictionaryId, OpenMode.ForRead);
                        if (_styles.Contains(_TableStyle)) { _tb.TableStyle = _styles.GetAt(_TableStyle); }
                    }
                    _tb.NumRows = _rows.Count + 2;
                    _tb.NumColumns = _columns;
                    if (_TableStyle != "") { _TextHeight = _tb.GetTextHeight(0, 0, 0); }
                    _tb.SetRowHeight(2 * _TextHeight);
                    _tb.SetColumnWidth(25 * _TextHeight);
                    _tb.Position = _pRes.Value;
                    _tb.SetTextString(0, 0, Title(_rows));
                    string[] _header = Header(_columns, _rows);
                    for (int c = 0; c < _columns; c++)
                    {
                        _tb.SetTextString(1, c, _header[c] ?? "");
                        if (_TableStyle == "") { _tb.SetTextHeight(1, c, _TextHeight * 1.5); }
                    }
                    if (_TableStyle == "") { _tb.SetTextHeight(0, 0, _TextHeight * 1.5); }
                    for (int r = 0; r < _rows.Count; r++)
                    {
                        string[] _cells = GetCells(_rows, _rows[r], out _columns);
                        for (int c = 0; c < _columns; c++)
                        {
                            if (_cells[c] == null) { continue; }
                            _tb.SetTextString(r + 2, c, _cells[c]);
                            if (_TableStyle == "") { _tb.SetTextHeight(r + 2, c, _TextHeight); }
                        }
                        if (_rows.ColumnAnzahl >= 0) { _tb.SetAlignment(r + 2, _rows.ColumnAnzahl, CellAlignment.MiddleRight); }
                        if (_rows.ColumnSymbol >= 0 && !_rows[r].BlockTableRecordObjectId.IsNull)
                        {
                            _tb.SetAlignment(r + 2, _rows.ColumnSymbol, CellAlignment.MiddleCenter);
                            _symbols.Add(new mTableSymbol(r + 2, _rows[r].BlockTableRecordObjectId));
                        }
                    }
                    _tb.GenerateLayout();
                    BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[_db.TileMode ? BlockTableRecord.ModelSpace : BlockTableRecord.PaperSpace], OpenMode.ForWrite);
                    _tableId = btr.AppendEntity(_tb);
                    tr.AddNewlyCreatedDBObject(_tb, true);
                    tr.Commit();
                }
                if (_symbols.Count > 0)
                {
                    using (Transaction tr = _db.TransactionManager.StartTransaction())
                    {
                        Table _tb = (Table)tr.GetObject(_tableId, OpenMode.ForWrite);
                        foreach (mTableSymbol _s in _symbols)
                        {
                            _tb.SetBlockTableRecordId(_s.Row, _rows.ColumnSymbol, _s.BlockTableRecordObjectId, _SymbolSize);
                        }
                        tr.Commit();
                    }
                }
            }
            _ed.WriteMessage("\n" + Title(_rows) + ": " + _rows.Count.ToString() + " Zeilen eingefügt.");
        }

        /// <summary>
        /// Neue Arbeitsmappe mit Kopfzeile und einer Zeile je Eintrag; je Eintrag _SymbolHeight Zeilen,
        /// wenn eine Symbolspalte gewählt ist.
        /// </summary>
        private void ToExcel(mTableRows _rows, double _SymbolHeight)
        {
            Microsoft.Office.Interop.Excel._Application _Excel = BlockListe.StartExcel();
            if (_Excel == null) { return; }
            Microsoft.Office.Interop.Excel.Workbook _WB = _Excel.Workbooks.Add("");
            Microsoft.Office.Interop.Excel.Worksheet _sheet = _WB.ActiveSheet;
            int _step = (_rows.ColumnSymbol >= 0 && _SymbolHeight >= 1) ? (int)_SymbolHeight : 1;
            int _columns;
            GetCells(_rows, _rows[0], out _columns);
            string[] _header = Header(_columns, _rows);
            for (int c = 0; c < _columns; c++)
            {
                Microsoft.Office.Interop.Excel.Range _rng = _sheet.Cells[1, c + 1];
                if (_header[c] != null) { _rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, _header[c]); }
            }
            int _line = 2;
            foreach (mTableRow _row in _rows)
            {
                string[] _cells = GetCells(_rows, _row, out _columns);
                for (int c = 0; c < _columns; c++)
                {
                    Microsoft.Office.Interop.Excel.Range _rng = _sheet.Cells[_line, c + 1];
                    if (_cells[c] != null) { _rng.set_Value(Microsoft.Office.Interop.Excel.XlRangeValueDataType.xlRangeValueDefault, c == _rows.ColumnAnzahl ? (object)int.Parse(_cells[c]) : _cells[c]); }
                }
                _line += _step;
            }
            _ed.WriteMessage("\n" + Title(_rows) + ": " + _rows.Count.ToString() + " Zeilen nach Excel.");
        }
    }
}
