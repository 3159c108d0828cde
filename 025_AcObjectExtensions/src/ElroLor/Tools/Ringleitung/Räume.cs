using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using AcObjectExtensions;
using ElroLor.Tools.Ringleitung.ConfigUI;

namespace ElroLor.Tools.Ringleitung
{
    /// <summary>
    /// Die Texte des Modellbereichs als Räume; die Zeilen eines Tabellenblatts werden ihnen über die
    /// Raumnummer zugeordnet und die Symbole am Text abgesetzt.
    /// </summary>
    internal class Räume : List<Raum>
    {
        public void GetFromDrawing(Database _db, Document _doc, Editor _ed)
        {
            Clear();
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in _db.dtGetModelSpace(tr))
                {
                    Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
                    Raum r = new Raum();
                    r.Typ = ent.GetType();
                    r.Ringdaten = new List<Ringdaten>();
                    if (ent is DBText) { r.RaumNummer = ((DBText)ent).TextString; r.Position = ((DBText)ent).Position; }
                    else if (ent is MText) { r.RaumNummer = ((MText)ent).Text; r.Position = ((MText)ent).Location; }
                    else { continue; }
                    Add(r);
                }
                tr.Commit();
            }
            _ed.WriteMessage("\n" + Count.ToString() + " Texte gefunden.");
        }

        /// <summary>
        /// _OnlyRoomNumbers: der Text ist genau die Raumnummer, sonst muss er sie enthalten.
        /// </summary>
        public void SetRingDaten(Ring _ring, bool _OnlyRoomNumbers)
        {
            foreach (Ringdaten rd in _ring)
            {
                if (string.IsNullOrEmpty(rd.Raumnummer)) { continue; }
                string nr = rd.Raumnummer.Trim().ToUpper();
                foreach (Raum r in this)
                {
                    string text = r.RaumNummer.Trim().ToUpper();
                    if (_OnlyRoomNumbers ? text == nr : text.Contains(nr))
                    {
                        r.Ringdaten.Add(rd);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Je Raum die zugeordneten Symbole unter dem Text, AnzahlInReihe je Reihe.
        /// </summary>
        public void Draw(Database _db, Document _doc, Config _cfg)
        {
            Hashtable blocks = new Hashtable();
            int placed = 0;
            using (_doc.LockDocument())
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                BlockTableRecord ms = _db.dtGetModelSpace(tr);
                Ring.Layers(_db, tr, _cfg);
                int n = Math.Max(1, _cfg.AnzahlInReihe);
                foreach (Raum r in this)
                {
                    for (int i = 0; i < r.Ringdaten.Count; i++)
                    {
                        Point3d pos = r.Position + new Vector3d((i % n) * (_cfg.SymbolGröße + _cfg.AbstandHorizontal),
                                                                -((i / n) + 1) * (_cfg.SymbolGröße + _cfg.AbstandVertical), 0);
                        if (Ring.InsertSymbol(_db, tr, ms, _cfg, r.Ringdaten[i], pos, blocks, _doc)) { placed++; }
                    }
                }
                tr.Commit();
            }
            _doc.Editor.WriteMessage("\n" + placed.ToString() + " Symbole in Räume eingefügt.");
        }
    }
}
