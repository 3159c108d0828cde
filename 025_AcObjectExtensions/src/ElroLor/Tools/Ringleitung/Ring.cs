using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using AcObjectExtensions;
using ElroLor.Tools.Ringleitung.ConfigUI;

namespace ElroLor.Tools.Ringleitung
{
    /// <summary>
    /// Eine Ringleitung (ein Tabellenblatt): die Einträge werden in Reihen zu AnzahlInReihe Symbolen
    /// gezeichnet und mit einer geschlossenen Leitung ab dem Startpunkt verbunden.
    /// </summary>
    internal class Ring : List<Ringdaten>
    {
        public string Name;

        public void SortByReihenfolge()
        {
            this.Sort((r1, r2) => r1.Position.CompareTo(r2.Position));
        }

        public void SortByRaumNr()
        {
            this.Sort((r1, r2) => string.Compare(r1.Raumnummer, r2.Raumnummer, StringComparison.OrdinalIgnoreCase));
        }

        public Hashtable Draw(Database _db, Document _doc, Config _cfg, Point3d _start)
        {
            return Draw(_db, _doc, _cfg, _start, new Hashtable());
        }

        /// <summary>
        /// _Blocks: Blockname -> Blockdefinition; bleibt über die Tabellenblätter erhalten, damit jede
        /// Vorlage nur einmal importiert wird.
        /// </summary>
        public Hashtable Draw(Database _db, Document _doc, Config _cfg, Point3d _start, Hashtable _Blocks)
        {
            using (_doc.LockDocument())
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                BlockTableRecord ms = _db.dtGetModelSpace(tr);
                Layers(_db, tr, _cfg);

                DBText title = new DBText();
                title.Position = _start;
                title.Height = _cfg.SymbolGröße / 2.0;
                title.TextString = Name ?? "";
                title.Layer = _cfg.LayerNameText;
                ms.dtAppendEntity(tr, title);

                Point3dCollection pts = new Point3dCollection();
                pts.Add(_start);
                int n = Math.Max(1, _cfg.AnzahlInReihe);
                for (int i = 0; i < Count; i++)
                {
                    Point3d pos = _start + new Vector3d(_cfg.AbstandHorizontal + (i % n) * (_cfg.SymbolGröße + _cfg.AbstandHorizontal),
                                                        -((i / n) + 1) * (_cfg.SymbolGröße + _cfg.AbstandVertical), 0);
                    if (InsertSymbol(_db, tr, ms, _cfg, this[i], pos, _Blocks, _doc))
                    {
                        pts.Add(pos);
                    }
                }
                if (pts.Count > 1)
                {
                    Polyline pl = pts.dtCreatePolylineBy(true);
                    pl.Layer = _cfg.LayerName;
                    ms.dtAppendEntity(tr, pl);
                }
                tr.Commit();
            }
            return _Blocks;
        }

        internal static void Layers(Database _db, Transaction tr, Config _cfg)
        {
            _db.dtAddLayer(tr, _cfg.LayerName, Color.FromColorIndex(ColorMethod.ByAci, (short)_cfg.SymbolColor));
            _db.dtAddLayer(tr, _cfg.LayerNameText, Color.FromColorIndex(ColorMethod.ByAci, (short)_cfg.TextColor));
        }

        /// <summary>
        /// Symbolblock (aus DWG_Symbole) und Attributsatz (DWG_Attributsatz) an pos einfügen; die
        /// Attribute erhalten die Werte der Zeile. false, wenn der Symbolblock fehlt.
        /// </summary>
        internal static bool InsertSymbol(Database _db, Transaction tr, BlockTableRecord ms, Config _cfg, Ringdaten _rd, Point3d pos, Hashtable _Blocks, Document _doc)
        {
            ObjectId symId = GetBlock(_db, tr, _rd.Symbol, _cfg.DWG_Symbole, _Blocks);
            if (symId.IsNull)
            {
                _doc.Editor.WriteMessage("\nSymbol \"" + _rd.Symbol + "\" nicht in " + _cfg.DWG_Symbole + " gefunden.");
                return false;
            }
            Dictionary<string, string> values = Values(_rd);
            string attSatz = Path.GetFileNameWithoutExtension(_cfg.DWG_Attributsatz);
            foreach (ObjectId btrId in new ObjectId[] { symId, GetBlock(_db, tr, attSatz, _cfg.DWG_Attributsatz, _Blocks) })
            {
                if (btrId.IsNull) { continue; }
                BlockReference br = ((BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead)).dtInsert(tr, pos);
                br.Layer = _cfg.LayerName;
                br.AttributeCollection.dtSetAttributes(tr, values);
            }
            DBText label = new DBText();
            label.Position = pos + new Vector3d(0, -_cfg.SymbolGröße / 2.0 - _cfg.AbstandVertical / 2.0, 0);
            label.Height = _cfg.SymbolGröße / 4.0;
            label.TextString = _rd.Gruppe + "/" + _rd.Adresse.ToString();
            label.Layer = _cfg.LayerNameText;
            ms.dtAppendEntity(tr, label);
            return true;
        }

        private static ObjectId GetBlock(Database _db, Transaction tr, string _name, string _file, Hashtable _Blocks)
        {
            if (string.IsNullOrEmpty(_name)) { return ObjectId.Null; }
            if (_Blocks.ContainsKey(_name.ToUpper())) { return (ObjectId)_Blocks[_name.ToUpper()]; }
            if (!_db.dtBlockExists(tr, _name))
            {
                if (Path.GetFileNameWithoutExtension(_file).ToUpper() == _name.ToUpper())
                {
                    ObjectId id;
                    _db.dtImportBlockDWG(tr, _file, out id);
                }
                else
                {
                    _db.dtImportBlocks(tr, _file, _name);
                }
            }
            ObjectId btrId = _db.dtBlockExists(tr, _name) ? _db.dtGetBlockTableRecordId(tr, _name) : ObjectId.Null;
            _Blocks[_name.ToUpper()] = btrId;
            return btrId;
        }

        /// <summary>
        /// Attributwerte einer Zeile: feste Felder und die Zusatzspalten (Spaltenüberschrift groß).
        /// </summary>
        private static Dictionary<string, string> Values(Ringdaten _rd)
        {
            Dictionary<string, string> v = new Dictionary<string, string>();
            if (_rd._AdditionalAttributes != null)
            {
                foreach (KeyValuePair<string, string> kvp in _rd._AdditionalAttributes) { v[kvp.Key] = kvp.Value ?? ""; }
            }
            v["GRUPPE"] = _rd.Gruppe ?? "";
            v["MELDER"] = _rd.Anzahl.ToString();
            v["ADRESSE"] = _rd.Adresse.ToString();
            v["REIHENFOLGE"] = _rd.Position.ToString();
            v["RAUMNUMMER"] = _rd.Raumnummer ?? "";
            v["BEZEICHNUNG"] = _rd.Bezeichnung ?? "";
            v["HAUS"] = _rd.Haus ?? "";
            v["SYMBOL"] = _rd.Symbol ?? "";
            v["SYMBOLNAME"] = _rd.Symbolname ?? "";
            return v;
        }
    }
}
