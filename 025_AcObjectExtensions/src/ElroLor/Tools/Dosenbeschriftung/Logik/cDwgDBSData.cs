using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using AcObjectExtensions;

namespace ElroLor.Tools.Dosenbeschriftung.Logik
{
    /// <summary>
    /// Einstellungen und Ablauf der Dosenbeschriftung: Räume (Polygon + Raumnummer, auch aus einer XRef),
    /// Verteiler und Dosen der Zeichnung; die Schaltflächen der Palette rufen die btn_-Methoden.
    /// Die Einstellungen werden als XML gespeichert.
    /// </summary>
    public class cDwgDBSData
    {
        public string Dose_BlockName { get; set; }
        public string XRefName { get; set; }
        public string RNR_Layer { get; set; }
        public string RPL_Layer { get; set; }
        public string VTPL_Layer { get; set; }
        public string VTText_Layer { get; set; }
        public int Schrittweite { get; set; } = 1;
        public string Dose_NrAttribut_1 { get; set; }
        public string Dose_NrAttribut_2 { get; set; }
        public bool Dose_NrAttribut_2_Fill { get; set; }
        public string Dose_RnrAttribut { get; set; }
        public string Dose_VTnrAttribut { get; set; }
        public bool Präfix_Ohne { get; set; } = true;
        public bool Präfix_Nummer { get; set; }
        public bool Präfix_Frei { get; set; }
        public string Trennzeichen { get; set; }
        public string Freitext { get; set; }
        [XmlIgnore]
        public string XmlFile { get; set; }

        internal List<Raum_Polygon_Zuordnung> _Räume = new List<Raum_Polygon_Zuordnung>();
        internal List<Dose_Raum_Zuordnung> _DosenInRaum = new List<Dose_Raum_Zuordnung>();

        private static Document Doc { get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument; } }

        public void btn_SelectDose()
        {
            PromptEntityResult per = Doc.Editor.dtSelectInsert("\nDose wählen: ");
            if (per.Status != PromptStatus.OK) { return; }
            using (Transaction tr = Doc.Database.TransactionManager.StartTransaction())
            {
                Dose_BlockName = ((BlockReference)tr.GetObject(per.ObjectId, OpenMode.ForRead)).dtGetName(tr);
                tr.Commit();
            }
        }

        /// <summary>
        /// "Raumpolgon", "VerteilerPolygon" oder "VerteilerText": Layer des gewählten (auch
        /// verschachtelten) Objekts; liegt es in einer XRef, wird deren Name gemerkt.
        /// </summary>
        public void btn_Select_CADObject(string _Objekt)
        {
            string layer = SelectNested("\n" + _Objekt + " wählen: ");
            if (layer == null) { return; }
            if (_Objekt == "Raumpolgon") { RPL_Layer = layer; }
            else if (_Objekt == "VerteilerPolygon") { VTPL_Layer = layer; }
            else if (_Objekt == "VerteilerText") { VTText_Layer = layer; }
        }

        public void btn_SelectRaumNummer()
        {
            string layer = SelectNested("\nRaumnummer wählen: ");
            if (layer != null) { RNR_Layer = layer; }
        }

        private string SelectNested(string _Message)
        {
            PromptNestedEntityResult per = Doc.Editor.dtNentsel(_Message);
            if (per.Status != PromptStatus.OK) { return null; }
            using (Transaction tr = Doc.Database.TransactionManager.StartTransaction())
            {
                string layer = ((Entity)tr.GetObject(per.ObjectId, OpenMode.ForRead)).Layer;
                ObjectId[] containers = per.GetContainers();
                if (containers.Length > 0)
                {
                    XRefName = ((BlockReference)tr.GetObject(containers[containers.Length - 1], OpenMode.ForRead)).Name;
                }
                tr.Commit();
                return layer;
            }
        }

        public void btn_SaveAsXml(bool _SaveAs)
        {
            if (_SaveAs || string.IsNullOrEmpty(XmlFile))
            {
                SaveFileDialog sfd = new SaveFileDialog() { Filter = "XML|*.xml", DefaultExt = "xml" };
                if (sfd.ShowDialog() != DialogResult.OK) { return; }
                XmlFile = sfd.FileName;
            }
            Interop.Serialize.ToXMLfile(this, XmlFile);
        }

        public cDwgDBSData btn_OpenAsXml()
        {
            OpenFileDialog ofd = new OpenFileDialog() { Filter = "XML|*.xml" };
            if (ofd.ShowDialog() != DialogResult.OK) { return null; }
            cDwgDBSData data = (cDwgDBSData)Interop.Deserialize.FromXMLfile(typeof(cDwgDBSData), ofd.FileName);
            if (data != null) { data.XmlFile = ofd.FileName; }
            return data;
        }

        /// <summary>
        /// Räume aus Polygonen (RPL_Layer) und Raumnummern (RNR_Layer) bilden und die Dosen ihnen
        /// zuordnen; je Raum werden die Dosen entlang des Polygons durchnummeriert (SortDosen).
        /// </summary>
        public void btn_Refresh()
        {
            _Räume = new List<Raum_Polygon_Zuordnung>();
            _DosenInRaum = new List<Dose_Raum_Zuordnung>();
            List<Point3dCollection> polys = new List<Point3dCollection>();
            List<KeyValuePair<string, Point3d>> texts = new List<KeyValuePair<string, Point3d>>();
            Collect(RPL_Layer, RNR_Layer, polys, texts);
            foreach (KeyValuePair<string, Point3d> t in texts)
            {
                Raum_Polygon_Zuordnung rpz;
                if (Raum_Polygon_Zuordnung.CheckIsInside(t.Key, t.Value, polys, out rpz)) { _Räume.Add(rpz); }
            }
            foreach (KeyValuePair<ObjectId, Point3d> dose in Dosen())
            {
                Raum_Polygon_Zuordnung raum = _Räume.FirstOrDefault(r => r.IsInside(dose.Value));
                if (raum != null) { _DosenInRaum.Add(new Dose_Raum_Zuordnung() { Raum = raum, Position = dose.Value, DoseId = dose.Key }); }
            }
            _Räume.ForEach(r => r.SortDosen(_DosenInRaum));
            Doc.Editor.WriteMessage("\n" + _Räume.Count.ToString() + " Räume, " + _DosenInRaum.Count.ToString() + " Dosen zugeordnet.");
        }

        /// <summary>
        /// Startpunkt im Raum wählen (Jig); die Dosen des Raums erhalten ab dort ihre Nummern. Mit
        /// _Alle wird Raum für Raum weiter gewählt, bis abgebrochen wird.
        /// </summary>
        public void btn_SetDosenNummer(bool _Alle)
        {
            if (_DosenInRaum.Count == 0) { btn_Refresh(); }
            do
            {
                DosenNummerieren_Jigg jig = new DosenNummerieren_Jigg(this, Doc.Editor);
                if (Doc.Editor.Drag(jig).Status != PromptStatus.OK || jig._ProcessedDosen == null) { return; }
                foreach (Dose_Raum_Zuordnung d in jig._ProcessedDosen)
                {
                    string präfix = Präfix_Nummer ? d.Raum.RaumNummer + Trennzeichen : Präfix_Frei ? Freitext + Trennzeichen : "";
                    SetAttribut(d.DoseId, Dose_NrAttribut_1, präfix + ((d._OrderNrByUser + 1) * Schrittweite - 1).ToString());
                    if (Dose_NrAttribut_2_Fill) { SetAttribut(d.DoseId, Dose_NrAttribut_2, präfix + ((d._OrderNrByUser + 1) * Schrittweite).ToString()); }
                }
            } while (_Alle);
        }

        public void btn_SetDosenRaumNummer()
        {
            btn_Refresh();
            _DosenInRaum.ForEach(d => SetAttribut(d.DoseId, Dose_RnrAttribut, d.Raum.RaumNummer));
        }

        /// <summary>
        /// Jede Dose erhält die Nummer des Verteilerpolygons (VTPL_Layer, Text auf VTText_Layer), in dem sie liegt.
        /// </summary>
        public void btn_SetDosenVerteilerNummer()
        {
            List<Point3dCollection> polys = new List<Point3dCollection>();
            List<KeyValuePair<string, Point3d>> texts = new List<KeyValuePair<string, Point3d>>();
            Collect(VTPL_Layer, VTText_Layer, polys, texts);
            List<Raum_Polygon_Zuordnung> verteiler = new List<Raum_Polygon_Zuordnung>();
            foreach (KeyValuePair<string, Point3d> t in texts)
            {
                Raum_Polygon_Zuordnung vpz;
                if (Verteiler_Polygon_Zuordnung.CheckIsInside(t.Key, t.Value, polys, out vpz)) { verteiler.Add(vpz); }
            }
            foreach (KeyValuePair<ObjectId, Point3d> dose in Dosen())
            {
                Raum_Polygon_Zuordnung vt = verteiler.FirstOrDefault(v => v.IsInside(dose.Value));
                if (vt != null) { SetAttribut(dose.Key, Dose_VTnrAttribut, vt.RaumNummer); }
            }
        }

        /// <summary>
        /// Leert das Attribut, das zur Schaltfläche gehört, in allen Dosen.
        /// </summary>
        public void btn_AttributLeeren(string _ButtonName)
        {
            string tag = _ButtonName == "btn_AttDelete_Nummer1" ? Dose_NrAttribut_1 : _ButtonName == "btn_AttDelete_Nummer2" ? Dose_NrAttribut_2
                       : _ButtonName == "btn_AttDelete_NummerRaum" ? Dose_RnrAttribut : Dose_VTnrAttribut;
            foreach (KeyValuePair<ObjectId, Point3d> dose in Dosen()) { SetAttribut(dose.Key, tag, ""); }
        }

        /// <summary>
        /// Polylinien und Texte der Layer aus dem Modellbereich bzw. aus der XRef (in Modellkoordinaten).
        /// </summary>
        private void Collect(string _PolyLayer, string _TextLayer, List<Point3dCollection> _Polys, List<KeyValuePair<string, Point3d>> _Texts)
        {
            Database db = Doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord ms = db.dtGetModelSpace(tr);
                foreach (ObjectId id in ms)
                {
                    Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
                    BlockReference xref = ent as BlockReference;
                    if (xref != null && !string.IsNullOrEmpty(XRefName) && xref.Name == XRefName)
                    {
                        foreach (ObjectId xid in (BlockTableRecord)tr.GetObject(xref.BlockTableRecord, OpenMode.ForRead))
                        {
                            AddEntity((Entity)tr.GetObject(xid, OpenMode.ForRead), xref.BlockTransform, _PolyLayer, _TextLayer, _Polys, _Texts);
                        }
                    }
                    else
                    {
                        AddEntity(ent, Matrix3d.Identity, _PolyLayer, _TextLayer, _Polys, _Texts);
                    }
                }
                tr.Commit();
            }
        }

        private static void AddEntity(Entity _ent, Matrix3d _mat, string _PolyLayer, string _TextLayer, List<Point3dCollection> _Polys, List<KeyValuePair<string, Point3d>> _Texts)
        {
            string layer = _ent.Layer.Contains("|") ? _ent.Layer.Substring(_ent.Layer.IndexOf('|') + 1) : _ent.Layer;
            Func<string, bool> isLayer = l => !string.IsNullOrEmpty(l) && (l == _ent.Layer || l == layer || l.EndsWith("|" + layer));
            if (_ent is Polyline && isLayer(_PolyLayer))
            {
                Point3dCollection pts = new Point3dCollection();
                foreach (Point3d p in ((Polyline)_ent).dtGetPoints()) { pts.Add(p.TransformBy(_mat)); }
                _Polys.Add(pts);
            }
            else if (_ent is DBText && isLayer(_TextLayer))
            {
                _Texts.Add(new KeyValuePair<string, Point3d>(((DBText)_ent).TextString, ((DBText)_ent).Position.TransformBy(_mat)));
            }
            else if (_ent is MText && isLayer(_TextLayer))
            {
                _Texts.Add(new KeyValuePair<string, Point3d>(((MText)_ent).Text, ((MText)_ent).Location.TransformBy(_mat)));
            }
        }

        private Dictionary<ObjectId, Point3d> Dosen()
        {
            Dictionary<ObjectId, Point3d> dosen = new Dictionary<ObjectId, Point3d>();
            Database db = Doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in db.dtGetModelSpace(tr))
                {
                    BlockReference br = tr.GetObject(id, OpenMode.ForRead) as BlockReference;
                    if (br != null && br.dtGetName(tr) == Dose_BlockName) { dosen.Add(id, br.Position); }
                }
                tr.Commit();
            }
            return dosen;
        }

        private static void SetAttribut(ObjectId _DoseId, string _Tag, string _Value)
        {
            if (string.IsNullOrEmpty(_Tag)) { return; }
            using (Doc.LockDocument())
            using (Transaction tr = Doc.Database.TransactionManager.StartTransaction())
            {
                BlockReference br = (BlockReference)tr.GetObject(_DoseId, OpenMode.ForRead);
                br.AttributeCollection.dtSetAttributes(tr, new Dictionary<string, string>() { { _Tag, _Value } });
                tr.Commit();
            }
        }
    }

    /// <summary>
    /// Eine Dose in ihrem Raum: Lage auf dem Raumpolygon und Reihenfolge (ab Polygonanfang bzw. ab
    /// dem vom Benutzer gewählten Punkt).
    /// </summary>
    internal class Dose_Raum_Zuordnung
    {
        public Raum_Polygon_Zuordnung Raum;
        public Point3d Position;
        public ObjectId DoseId;
        internal double _DistAtRaumPolygon;
        internal int _OrderNrAbPLStart;
        internal int _OrderNrByUser;
    }
}
