/*
 * Places and tracks EIB device symbols in AutoCAD drawings. It draws a whole circuit as rows of
 * symbols, places single symbols at picked points, shows, hides, selects or deselects drawn
 * devices, and compares a schematic drawing with a floor-plan drawing before exporting the result
 * as CSV. The public entry points call _myInit before they use _doc, _db or _ed, and those that
 * change or read a drawing hold a document lock while they work. Each of them turns the selected
 * EIB object into a device list through GetRelevantItems. A device is matched to drawing content
 * when its Zählnummer equals a text string, MText contents or a block attribute value. Layout
 * sizes, the line layer, the template drawing and the attribute tag names live in static fields
 * that CheckSettings loads from the settings store, or writes into it when missing.
 * GetSymbolBtrId, DrawGeräteListe and AddAttributeContext read those fields when they build, place
 * and fill symbol blocks.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using PelvavelEibReader;
using Database = Autodesk.AutoCAD.DatabaseServices.Database;
using ElroLor.ToolMain;
using AcObjectExtensions;

namespace ElroLor.Tools.EIB
{
    /// <summary>
    /// Static-only tool class. It derives from acMain.acMain, which supplies the _myInit, _doc, _db
    /// and _ed members used throughout.
    /// </summary>
    class Tool : acMain.acMain
    {
        /// <summary>
        /// Direction in which a row of symbols grows. Only NachRechts and NachLinks are handled by
        /// the drawing code; for any other value DrawGeräteListe leaves a line's end point at the
        /// origin.
        /// </summary>
        public enum SymbolAnordnung
        {
            NachOben = 0,
            NachUnten = 1,
            NachLinks = 2,
            NachRechts = 3,
        }

        /// <summary>
        /// Path of the drawing that supplies symbol blocks. While it is empty, GetSymbolBtrId
        /// imports nothing and GetBlocksByTemplate finds no file, so it lists no block names.
        /// </summary>
        private static string _BlockTemplateDrawing = "";
        /// <summary>
        /// Cache of block names read from the template drawing. It stays null until the first
        /// GetBlocksByTemplate call and is then kept, even when empty, for the rest of the session.
        /// </summary>
        private static List<string> _BlockNamesInTemplate;

        internal static Properties.Settings _Settings;

        /// <summary>
        /// Layer given to connector lines, circuit numbers, group rectangles and distributor
        /// numbers. The default "0" is used until CheckSettings loads a stored value.
        /// </summary>
        private static string _LineLayer = "0";
        /// <summary>
        /// Length of the connector line drawn before each symbol in a row.
        /// </summary>
        private static double _LineLength = 10.0;

        /// <summary>
        /// Target height for every placed symbol. It is also the text height and the base unit for
        /// row spacing (1.5×) and distributor spacing (2×).
        /// </summary>
        private static double _SymSize = 10.0;
        /// <summary>
        /// Attribute tags that every symbol block is made to carry and that AddAttributeContext
        /// fills. A blank name makes AddAttributeContext skip that value.
        /// </summary>
        private static string _Attribut_Gebäude = "GEBÄUDE";
        private static string _Attribut_Etage = "ETAGE";
        private static string _Attribut_Raum = "RAUM";
        private static string _Attribut_Adresse = "ADRESSE";
        private static string _Attribut_Stromkreis = "STROMKREIS";
        private static string _Attribut_Raumnummer = "RAUMNUMMER";
        private static string _Attribut_Typ = "TYP";

        #region vergleichen

        /// <summary>
        /// Compares the devices of the selected object against two open drawings, matched by
        /// document name without regard to case. It sets InSchema and InGrundriss on each device
        /// and then offers a CSV export.
        /// </summary>
        public static void miCompare_Click(object _SelectedEIBobject, string _SchemaDWG, string _GrundrissDWG)
        {
            _Settings = global::ElroLor.Properties.Settings.Default;
            _myInit();

            using (_doc.LockDocument())
            {
                Database cdbSchema = null;
                Database cdbGrundriss = null;
                Dictionary<string, Document> allDWGs = new Dictionary<string, Document>();

                // Every open document is checked; a name that matches both parameters gives its
                // database to both sides.
                foreach (Document d in Application.DocumentManager)
                {
                    if (d.Name.ToUpper() == _GrundrissDWG.ToUpper()) cdbGrundriss = d.TryGetDatabase<Database>();
                    if (d.Name.ToUpper() == _SchemaDWG.ToUpper()) cdbSchema = d.TryGetDatabase<Database>();

                    if (d != _doc &&
                        !allDWGs.ContainsKey(d.Name))
                    {
                        allDWGs.Add(d.Name, d);
                    }
                }

                Database _cdb = cdbGrundriss;
                Database _odb = cdbSchema;

                // Each device is wrapped in a comparison item, so one item collects the hits from
                // both drawings.
                List<Gerät> _Geraete = GetRelevantItems(_SelectedEIBobject);

                List<Gerät_VergleichItem> _dev
                    = _Geraete.ConvertAll<Gerät_VergleichItem>(
                        delegate(Gerät g) { return new Gerät_VergleichItem(g); }).ToList<Gerät_VergleichItem>();

                // The schematic is scanned with the flag true and the floor plan with false. That
                // is why InCurrentDoc below means "found only in the schematic" and InCompareDoc
                // means "found only in the floor plan".
                GetItemsInDatabase(_odb, ref _dev, true);
                GetItemsInDatabase(_cdb, ref _dev, false);

                // Turns each item's combined FoundState into the two boolean flags that the CSV
                // export prints.
                foreach(Gerät_VergleichItem gv in _dev)
                {
                    if(gv.FoundState == FoundState.InBoth)
                    {
                        gv.mGerät.InGrundriss = true;
                        gv.mGerät.InSchema = true;
                    }
                    else if(gv.FoundState == FoundState.InNothing)
                    {
                        gv.mGerät.InGrundriss = false;
                        gv.mGerät.InSchema = false;
                    }
                    else if (gv.FoundState == FoundState.InCurrentDoc)
                    {
                        gv.mGerät.InGrundriss = false;
                        gv.mGerät.InSchema = true;
                    }
                    else if (gv.FoundState == FoundState.InCompareDoc)
                    {
                        gv.mGerät.InGrundriss = true;
                        gv.mGerät.InSchema = false;
                    }
                }

                // The export runs only when the answer, lower-cased, is exactly "ja"; any other
                // result skips it.
                PromptResult _pr = _ed.dtGetYesNo("Sollen ein Export der Geräte durchgeführt werden?", true);

                if (_pr.StringResult.ToLower() == "ja")
                {
                    DevicesCSVexport(_Geraete);
                }
            }
        }

        /// <summary>
        /// Builds a semicolon-separated table with one row per device and a header row, writes it
        /// out and opens it.
        /// </summary>
        private static void DevicesCSVexport(List<Gerät> _geräte)
        {
            string _S = "Adresse;Applikationsprogramm;Gerät in UV;Bezeichnung;Hersteller;Bestellnummer;in Schema;in Grundriss\n";
            foreach(Gerät gr in _geräte)
            {
                // Booleans are upper-cased so that the replacements below can rewrite them. For
                // example, a device with UVGerät true, InSchema true and InGrundriss false gets
                // "X", "X" and an empty cell in those columns.
                _S = _S + gr.Zählnummer + ";" +
                    gr.Applikationsprogramm + ";" +
                    gr.UVGerät.ToString().ToUpper() + ";" +
                    gr.Produkt.Bezeichnung + ";" +
                    gr.Produkt.Hersteller.Name + ";" +
                    gr.Produkt.Bestellnummer + ";" +
                    gr.InSchema.ToString().ToUpper() + ";" +
                    gr.InGrundriss.ToString().ToUpper() + "\n";
              
            }

            // Turns every "FALSE" into an empty cell and every "TRUE" into "X" across the whole
            // text, so the order of these two replacements does not matter.
            _S = _S.Replace("FALSE", "");
            _S = _S.Replace("TRUE", "X");

            // The relative name resolves against the process working directory, and an existing
            // file there is overwritten.
            System.IO.File.WriteAllText("tmp.csv", _S, Encoding.UTF8);
            // Process.Start hands the file name to the shell, which opens it with the program
            // associated with .csv files.
            System.Diagnostics.Process.Start("tmp.csv");

        }

        /// <summary>
        /// Searches the model space of one database for each device's address and reports every hit
        /// to that device's comparison item, together with the object id and whether this database
        /// counts as the current document.
        /// </summary>
        private static void GetItemsInDatabase(Database _cdb, ref List<Gerät_VergleichItem> _geräte, bool _IsCurrentDoc)
        {
            // Index from address to comparison item. When several devices share an address, only
            // the first one gets an entry, so later duplicates never receive hits.
            Dictionary<string, Gerät_VergleichItem> _checkDict = new Dictionary<string, Gerät_VergleichItem>();

            foreach (Gerät_VergleichItem gv in _geräte)
            {
                Gerät _g = gv.mGerät;
                string _Addr = _g.Zählnummer;

                if (!_checkDict.ContainsKey(_Addr))
                {
                    //gibt keinen Eintrag
                    string _name = _g.Produkt.CADBlockName;
                    if (_name == null || _name == "")
                    {
                        _checkDict.Add(_Addr, gv);
                    }
                }

                if(!_checkDict.ContainsKey(_Addr))
                {
                    _checkDict.Add(_Addr, gv);
                }
            }

            // The transaction only reads and is never committed.
            using (Transaction _tr = _cdb.TransactionManager.StartTransaction())
            {
                using (BlockTableRecord _btrMSpace = _cdb.dtGetModelSpace(_tr))
                {
                    foreach (ObjectId _id in _btrMSpace)
                    {
                        // Opens erased objects no, objects on locked layers yes. This lets texts
                        // and blocks on locked layers be matched too.
                        using (DBObject dbo = _tr.GetObject(_id, OpenMode.ForRead, false, true))
                        {

                            bool _isVisible = false;

                            // The exact-type comparisons mean that only plain DBText and MText
                            // objects are checked, not subclasses. A match needs the full text
                            // string or raw contents to equal the address.
                            if (dbo.GetType() == typeof(DBText) &&
                                _checkDict.ContainsKey(((DBText)dbo).TextString))
                            {
                                _checkDict[((DBText)dbo).TextString].RefreshState(_id, _IsCurrentDoc);
                            }
                            else if (dbo.GetType() == typeof(MText) &&
                                _checkDict.ContainsKey(((MText)dbo).Contents))
                            {
                                _checkDict[((MText)dbo).Contents].RefreshState(_id, _IsCurrentDoc);
                            }

                            // A block reference counts once, for the first attribute value that
                            // equals a known address; the loop stops there.
                            if (dbo.GetType() == typeof(BlockReference))
                            {
                                foreach (KeyValuePair<string, string> _kv in ((BlockReference)dbo).dtGetAttributes(_tr))
                                {
                                    _isVisible = _checkDict.ContainsKey(_kv.Value);


                                    if(_isVisible)
                                    {
                                        _checkDict[_kv.Value].RefreshState(_id, _IsCurrentDoc);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion vergleichen

        /// <summary>
        /// Loads the settings table and, for each known key, either copies the stored value into
        /// its static field or adds a new row that holds the field's current default. All new rows
        /// are saved together at the end.
        /// </summary>
        internal static void CheckSettings(EIB_ModelContainer _container)
        {
            // Load fills Local, so the key lookups below run against the entities held in memory
            // rather than separate queries.
            _container.Settings.Load();
            List<Setting> _settings;

            #region BlockTemplateDrawing

            // The key is looked up twice: once to test whether it exists, and again to read the
            // first matching row when it does. Later duplicate rows are ignored.
            _settings = _container.Settings.Local.Where(s => s.Key == "BlockTemplateDrawing").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "BlockTemplateDrawing";
                _se.Value = _BlockTemplateDrawing;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _BlockTemplateDrawing = _container.Settings.Local.Where(s => s.Key == "BlockTemplateDrawing").First().Value;
            }

            #endregion BlockTemplateDrawing

            #region LineLayer

            _settings = _container.Settings.Local.Where(s => s.Key == "LineLayer").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "LineLayer";
                _se.Value = _LineLayer;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _LineLayer = _container.Settings.Local.Where(s => s.Key == "LineLayer").First().Value;
            }

            #endregion LineLayer

            #region LineLength

            // Numbers are stored with ToString and read back with double.Parse, both of which use
            // the current culture. A value written under one decimal separator may not parse under
            // another.
            _settings = _container.Settings.Local.Where(s => s.Key == "LineLength").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "LineLength";
                _se.Value = _LineLength.ToString();
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _LineLength = double.Parse(_container.Settings.Local.Where(s => s.Key == "LineLength").First().Value);
            }

            #endregion LineLength

            #region SymSize

            _settings = _container.Settings.Local.Where(s => s.Key == "SymSize").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "SymSize";
                _se.Value = _SymSize.ToString();
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _SymSize = double.Parse(_container.Settings.Local.Where(s => s.Key == "SymSize").First().Value);
            }

            #endregion SymSize

            #region Attribut_Gebäude

            _settings = _container.Settings.Local.Where(s => s.Key == "Attribut_Gebäude").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "Attribut_Gebäude";
                _se.Value = _Attribut_Gebäude;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _Attribut_Gebäude = _container.Settings.Local.Where(s => s.Key == "Attribut_Gebäude").First().Value;
            }

            #endregion Attribut_Gebäude

            #region Attribut_Etage

            _settings = _container.Settings.Local.Where(s => s.Key == "Attribut_Etage").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "Attribut_Etage";
                _se.Value = _Attribut_Etage;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _Attribut_Etage = _container.Settings.Local.Where(s => s.Key == "Attribut_Etage").First().Value;
            }

            #endregion Attribut_Etage

            #region Attribut_Raum

            _settings = _container.Settings.Local.Where(s => s.Key == "Attribut_Raum").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "Attribut_Raum";
                _se.Value = _Attribut_Raum;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _Attribut_Raum = _container.Settings.Local.Where(s => s.Key == "Attribut_Raum").First().Value;
            }

            #endregion Attribut_Raum

            #region Attribut_Adresse

            _settings = _container.Settings.Local.Where(s => s.Key == "Attribut_Adresse").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "Attribut_Adresse";
                _se.Value = _Attribut_Adresse;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _Attribut_Adresse = _container.Settings.Local.Where(s => s.Key == "Attribut_Adresse").First().Value;
            }

            #endregion Attribut_Adresse

            #region Attribut_Raumnummer

            // The stored key is spelled "Attribut_RaumNummer", with a capital N, and must stay
            // spelled that way to find existing rows.
            _settings = _container.Settings.Local.Where(s => s.Key == "Attribut_RaumNummer").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "Attribut_RaumNummer";
                _se.Value = _Attribut_Raumnummer;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _Attribut_Raumnummer = _container.Settings.Local.Where(s => s.Key == "Attribut_RaumNummer").First().Value;
            }

            #endregion Attribut_Raumnummer

            #region Attribut_Stromkreis

            _settings = _container.Settings.Local.Where(s => s.Key == "Attribut_Stromkreis").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "Attribut_Stromkreis";
                _se.Value = _Attribut_Stromkreis;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _Attribut_Stromkreis = _container.Settings.Local.Where(s => s.Key == "Attribut_Stromkreis").First().Value;
            }

            #endregion Attribut_Stromkreis

            #region Attribut_Typ

            _settings = _container.Settings.Local.Where(s => s.Key == "Attribut_Typ").ToList();

            if (_settings.Count() == 0)
            {
                Setting _se = new Setting();
                _se.Key = "Attribut_Typ";
                _se.Value = _Attribut_Typ;
                _container.Settings.Local.Add(_se);
            }
            else
            {
                _Attribut_Typ = _container.Settings.Local.Where(s => s.Key == "Attribut_Typ").First().Value;
            }

            #endregion Attribut_Typ


            // Saves the rows added above. When every key already existed, nothing new is added.
            _container.SaveChanges();
        }

        /// <summary>
        /// Lets the user pick a block name from the template drawing and stores it as the product's
        /// CADBlockName. The name list is read from the file only once and then reused.
        /// </summary>
        public static void GetBlocksByTemplate(Produkt _g)
        {
            _Settings = Properties.Settings.Default;
            _myInit();

            using (_doc.LockDocument())
            {
                if (_BlockNamesInTemplate == null)
                {
                    _BlockNamesInTemplate = new List<string>();

                    // If the template path does not exist, the cache stays an empty list and the
                    // dialog shows no names.
                    if (System.IO.File.Exists(_BlockTemplateDrawing))
                    {
                        // The template is read into a side database that has no document, so the
                        // open drawing is not affected.
                        Database _odb = new Database(true, true);
                        _odb.ReadDwgFile(_BlockTemplateDrawing, System.IO.FileShare.Read, true, "");

                        using (Transaction _otr = _odb.TransactionManager.StartTransaction())
                        {
                            _BlockNamesInTemplate = _odb.dtGetBlockNames(_otr, false);
                        }

                        // CloseInput(true) loads the whole file into memory and releases the file
                        // before the database is disposed.
                        _odb.CloseInput(true);
                        _odb.Dispose();
                    }
                }

                frmsExtensions.SelectListItemDialog _si =
                        new frmsExtensions.SelectListItemDialog(
                            "Zielblock wählen",
                            "Wählen Sie den Block, der dem Bauteil zugeordnet werden soll.",
                            _BlockNamesInTemplate);


                // The product is changed only on OK; cancelling leaves its existing block name
                // unchanged.
                if(Application.ShowModalDialog(_si) == System.Windows.Forms.DialogResult.OK)
                {
                    _g.CADBlockName = _si._StyleName;
                }
            }
        }

        #region Anlegen

        /// <summary>
        /// Asks for a start point, lays out the selected circuit or distributor upwards from it,
        /// and then connects the picked point to the end of the layout with a line and the circuit
        /// number.
        /// </summary>
        public static void DrawStromkreis(object _SelectedEIBobject)
        {
            _Settings = global::ElroLor.Properties.Settings.Default;
            _myInit();

            using (_doc.LockDocument())
            {
                var _ptOpts = new PromptPointOptions("\nStartpunkt: ");

                PromptPointResult _res = _ed.GetPoint(_ptOpts);
                // Cancelling or giving no point ends the command before anything is drawn.
                if (_res.Status != PromptStatus.OK) return;

                Point3d _StartPointSK = _res.Value;
                Point3d _StartPoint = _StartPointSK;

                // DrawByElement moves the start point by reference and only ever adds to Y. After
                // the call it holds the top of the layout straight above the picked point, so the
                // line below is vertical.
                DrawByElement(_SelectedEIBobject, ref _StartPoint);

                # region line bauen

                using (Transaction _tr = _db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord _btrMSpace = _db.dtGetModelSpace(_tr);

                    Line _l = new Line(_StartPointSK, _StartPoint);

                    _l.Layer = _LineLayer;

                    _btrMSpace.dtAppendEntity(_tr, _l);

                    // The label's text comes from the selected object, which is tested below by
                    // its base type.
                    using (DBText _t = new DBText())
                    {
                        // The test compares GetType().BaseType, so it matches objects whose
                        // runtime class derives directly from Stromkreis or Verteiler. When
                        // neither matches, the text string stays unset.
                        if (_SelectedEIBobject.GetType().BaseType == typeof(Stromkreis))
                        {
                            _t.TextString = ((Stromkreis)_SelectedEIBobject).Nummer;
                        }
                        else if (_SelectedEIBobject.GetType().BaseType == typeof(Verteiler))
                        {
                            _t.TextString = ((Verteiler)_SelectedEIBobject).Stromkreis.Nummer;
                        }

                        // Bottom-centre justification puts the circuit number just above the end
                        // of the connecting line.
                        _t.Justify = AttachmentPoint.BottomCenter;
                        _t.Height = _SymSize;
                        _t.AlignmentPoint = _StartPoint;
                        _t.Layer = _LineLayer;

                        _btrMSpace.dtAppendEntity(_tr, _t);
                    }

                    _tr.Commit();
                }

                #endregion line bauen
            }
        }

        /// <summary>
        /// aufgerufen durch DrawStromkreis
        /// </summary>
        /// <param name="_SelectedEIBobject"></param>
        /// <param name="_StartPoint"></param>
        private static void DrawByElement(object _SelectedEIBobject, ref Point3d _StartPoint)
        {

            // Draws one element at the shared start point and advances that point upwards. A
            // circuit recurses into its main distributors; a distributor draws its devices and
            // then recurses into its sub-distributors.
            Stromkreis _stromkreis = _SelectedEIBobject as Stromkreis;
            Verteiler _verteiler = _SelectedEIBobject as Verteiler;


            // Any other object type draws nothing and leaves the start point unchanged.
            if (_stromkreis != null)
            {

                foreach (object _tv in _stromkreis.HauptverteilerSortiert)
                {
                    DrawByElement(_tv, ref _StartPoint);
                }

            }
            else if (_verteiler != null)
            {
                // Devices are split on UVGerät. Devices mounted in the distributor are drawn to
                // the right of the start X, and all others to the left of it.
                List<Gerät> _Geraete = GetRelevantItems(_SelectedEIBobject);

                List<Gerät> _UVGeraete = _Geraete.Where(g => g.UVGerät == true).ToList();
                _Geraete = _Geraete.Where(g => g.UVGerät == false).ToList();

                // _LastRightX starts at the start X, so it is valid even when no devices go to the
                // right.
                double _LastRightX, _LastLeftX;
                _LastRightX = _StartPoint.X;

                // The right-hand group is drawn first. Its rows advance _StartPoint, so the
                // left-hand group starts higher, on top of it.
                if (_UVGeraete.Count > 0)
                {
                    Point3d _BaseStartPoint = _StartPoint;

                    // Returns the rightmost X reached by any symbol. That X, together with the
                    // advanced start Y, gives the far corner of the enclosing rectangle.
                    DrawGeräteListe(_UVGeraete, ref _StartPoint, SymbolAnordnung.NachRechts, out _LastRightX);

                    Point3d _CurrPoint = new Point3d(_LastRightX, _StartPoint.Y, 0);

                    using (Transaction _tr = _db.TransactionManager.StartTransaction())
                    {
                        BlockTableRecord _btrMSpace = _db.dtGetModelSpace(_tr);
                        #region um das ganze ein Rechteck bauen

                        // Rectangle corners run from the group's base point to the far corner.
                        // Example with SymSize 10, base (0,0), two product rows and a right edge
                        // at 50: the corners are (0,0), (50,0), (50,30) and (0,30).
                        Point3d _p1 = _BaseStartPoint;
                        Point3d _p2 = new Point3d(_CurrPoint.X, _BaseStartPoint.Y, 0);
                        Point3d _p3 = _CurrPoint;
                        Point3d _p4 = new Point3d(_BaseStartPoint.X, _CurrPoint.Y, 0);
                        Point3dCollection _p = new Point3dCollection();

                        // The corners are first moved down by half a symbol height, so the
                        // rectangle begins at the bottom edge of the first row's symbols. In the
                        // example they become (0,-5), (50,-5), (50,25) and (0,25).
                        Matrix3d _mDisplacement = Matrix3d.Displacement(new Vector3d(0, _SymSize / -2, 0));

                        _p.Add(_p1.TransformBy(_mDisplacement));
                        _p.Add(_p2.TransformBy(_mDisplacement));
                        _p.Add(_p3.TransformBy(_mDisplacement));
                        _p.Add(_p4.TransformBy(_mDisplacement));

                        // The polyline is then scaled by 1.1 about the midpoint of its left edge,
                        // which leaves a small margin. The example gives (0,-6.5), (55,-6.5),
                        // (55,26.5) and (0,26.5).
                        _mDisplacement = Matrix3d.Scaling(1.1, _p[0].dtGetMidPointTo(_p[3]));

                        Polyline _pl = _p.dtCreatePolylineBy(true);
                        _pl.TransformBy(_mDisplacement);
                        _pl.Layer = _LineLayer;

                        _btrMSpace.dtAppendEntity(_tr, _pl);

                        #endregion um das ganze ein Rechteck bauen

                        #region Verteilernummer

                        // The distributor number is drawn only for the right-hand group. It is
                        // placed at the unshifted top-left corner and then goes through the same
                        // scaling, which in the example moves (0,30) to (0,32).
                        using (DBText _t = new DBText())
                        {
                            _t.TextString = _verteiler.Nummer;

                            _t.Justify = AttachmentPoint.TopLeft;
                            _t.Height = _SymSize / 2;
                            _t.AlignmentPoint = _p4;
                            _t.Layer = _LineLayer;
                            _t.TransformBy(_mDisplacement);

                            _btrMSpace.dtAppendEntity(_tr, _t);
                        }

                        #endregion Verteilernummer

                        _tr.Commit();
                    };
                }

                // The left-hand group gets the same rectangle built from its leftmost X, but no
                // number text.
                if (_Geraete.Count > 0)
                {
                    Point3d _BaseStartPoint = _StartPoint;

                    DrawGeräteListe(_Geraete, ref _StartPoint, SymbolAnordnung.NachLinks, out _LastLeftX);

                    Point3d _CurrPoint = new Point3d(_LastLeftX, _StartPoint.Y, 0);

                    using (Transaction _tr = _db.TransactionManager.StartTransaction())
                    {
                        BlockTableRecord _btrMSpace = _db.dtGetModelSpace(_tr);

                        #region um das ganze ein Rechteck bauen

                        Point3d _p1 = _BaseStartPoint;
                        Point3d _p2 = new Point3d(_CurrPoint.X, _BaseStartPoint.Y, 0);
                        Point3d _p3 = _CurrPoint;
                        Point3d _p4 = new Point3d(_BaseStartPoint.X, _CurrPoint.Y, 0);
                        Point3dCollection _p = new Point3dCollection();

                        Matrix3d _mDisplacement = Matrix3d.Displacement(new Vector3d(0, _SymSize / -2, 0));

                        _p.Add(_p1.TransformBy(_mDisplacement));
                        _p.Add(_p2.TransformBy(_mDisplacement));
                        _p.Add(_p3.TransformBy(_mDisplacement));
                        _p.Add(_p4.TransformBy(_mDisplacement));

                        _mDisplacement = Matrix3d.Scaling(1.1, _p[0].dtGetMidPointTo(_p[3]));

                        Polyline _pl = _p.dtCreatePolylineBy(true);
                        _pl.TransformBy(_mDisplacement);
                        _pl.Layer = _LineLayer;

                        _btrMSpace.dtAppendEntity(_tr, _pl);

                        #endregion um das ganze ein Rechteck bauen

                        _tr.Commit();
                    };
                }

                // Each sub-distributor starts two symbol heights above the point where the
                // previous content ended.
                foreach (object _tv in _verteiler.UnterverteilerSortiert)
                {
                    _StartPoint = _StartPoint.Add(new Vector3d(0, _SymSize * 2, 0));
                    DrawByElement(_tv, ref _StartPoint);
                }
            }

        }

        /// <summary>
        /// für den raum und die zeichnung eines verteibers
        /// fügt die gruppe der elemetne x-Achse hinzu
        /// </summary>
        /// <param name="_BaseStartPoint"></param>
        /// <param name="_ToDrawGerGeräte">zu zeichnende Geräte</param>
        private static void DrawGeräteListe(
            List<Gerät> _ToDrawGerGeräte,
            ref Point3d _BaseStartPoint,
            SymbolAnordnung _Orientation,
            out double _LastX)
        {
            // Draws one row per product, each row a chain of connector line and symbol, grows it
            // left or right, and returns the outermost X any symbol reached. Every row starts at
            // the same X, and the base point moves up by 1.5 symbol heights after each row.
            Point3d _StartPoint;
            _StartPoint = _BaseStartPoint;
            _LastX = _StartPoint.X;

            // Grouping keeps the order in which each product first appears, so rows are stacked in
            // that order.
            List<IGrouping<Produkt, Gerät>> _groupedByProduct = _ToDrawGerGeräte.GroupBy(g => g.Produkt).ToList();

            List<Produkt> _Produkte = new List<Produkt>();
            foreach (var _gip in _groupedByProduct)
            {
                Produkt _p = _gip.Key;
                _Produkte.Add(_p);
            }

            foreach (Produkt _p in _Produkte)
            {
                _StartPoint = _BaseStartPoint;

                List<Gerät> _GrupGeräte = _ToDrawGerGeräte.Where(g => g.Produkt == _p).ToList();
                // Address pairs hold the same Zählnummer as key and value. The key is used for
                // sorting and the value to find the devices again.
                List<KeyValuePair<string, string>> _Addresses
                    = _GrupGeräte.ConvertAll<KeyValuePair<string, string>>(
                        delegate(Gerät g) { return new KeyValuePair<string, string>(g.Zählnummer, g.Zählnummer); }).ToList();

                List<KeyValuePair<int, string>> _helper = new List<KeyValuePair<int, string>>();

                foreach (KeyValuePair<string, string> _kp in _Addresses)
                {
                    int _i = 0;

                    // The sort key is the last dot-separated part of the address: "---" becomes
                    // -1, and text that does not parse becomes 0. For example, "1.1.10", "1.1.2"
                    // and "1.1.---" give 10, 2 and -1.
                    if (_kp.Key.Split('.').Last() == "---")
                    {
                        _i = -1;
                    }
                    else
                    {
                        int.TryParse(_kp.Key.Split('.').Last(), out _i);
                    }
                    _helper.Add(new KeyValuePair<int, string>(_i, _kp.Value));
                }

                List<int> _AddressesHelper = _helper.ConvertAll<int>(delegate(KeyValuePair<int, string> ds) { return ds.Key; })
                    .ToList();
                // Sorting the keys in ascending order draws the symbols in the sequence -1, 2, 10
                // in the example above.
                _AddressesHelper.Sort();

                Dictionary<int, string> _AddressesSorted = new Dictionary<int, string>();

                // Each key keeps only the address that was met first. If "1.1.5" and "1.2.5" are
                // in the same row, only the devices of the first of these are added to the sorted
                // list.
                foreach (int _i in _AddressesHelper)
                {
                    if (!_AddressesSorted.ContainsKey(_i))
                        _AddressesSorted.Add(_i, _helper.Where(o => o.Key == _i).First().Value);
                }

                List<Gerät> _SortedGerGeraete = new List<Gerät>();

                // All devices with the chosen address are added, so devices that share an exact
                // address are drawn next to each other.
                foreach (KeyValuePair<int, string> _ds in _AddressesSorted)
                {
                    _SortedGerGeraete.AddRange(
                        _GrupGeräte.Where(g => g.Zählnummer == _ds.Value).ToList());
                }


                using (Transaction _tr = _db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord _btrMSpace = _db.dtGetModelSpace(_tr);

                    foreach (Gerät _gg in _SortedGerGeraete)
                    {
                        Point3d _EndPoint = Point3d.Origin;

                        #region linie bauen

                        // The connector runs from the current point by _LineLength in the row
                        // direction, and the symbol is then fitted to its far end.
                        if (_Orientation == SymbolAnordnung.NachRechts)
                        {
                            _EndPoint = new Point3d(
                                        _StartPoint.X + _LineLength,
                                        _StartPoint.Y,
                                        0);
                        }
                        else if(_Orientation == SymbolAnordnung.NachLinks)
                        {
                            _EndPoint = new Point3d(
                                        _StartPoint.X - _LineLength,
                                        _StartPoint.Y,
                                        0);
                        }

                        
                        Line _l = new Line(
                            _StartPoint,
                            _EndPoint);

                        _l.Layer = _LineLayer;

                        _btrMSpace.dtAppendEntity(_tr, _l);

                        // The end of the line becomes the insertion point of the symbol.
                        _StartPoint = _EndPoint;

                        #endregion linie bauen

                        #region Symbol in MSpace
                        // Ensures that a block definition exists and carries all configured
                        // attribute tags before it is inserted.
                        ObjectId _Id = GetSymbolBtrId(_tr, _gg);

                        #region Blockreferenz anlegen
                        BlockReference _br = new BlockReference(_StartPoint, _Id);

                        _btrMSpace.dtAppendEntity(_tr, _br);

                        // The reference is added to model space before its extents are measured,
                        // and its size and position are then adjusted from those extents.
                        Extents3d _ext = _br.GeometryExtentsBestFit();

                        double _extHeight = _ext.MaxPoint.Y - _ext.MinPoint.Y;

                        // Scales about the insertion point so that the symbol's height equals
                        // _SymSize. For example, a block 2 units high with SymSize 10 is scaled by
                        // 5.
                        if (_extHeight != _SymSize)
                        {
                            Matrix3d _m = Matrix3d.Scaling(_SymSize / _extHeight, _br.Position);
                            _br.TransformBy(_m);

                            _ext = _br.GeometryExtentsBestFit();
                        }

                        Point3d _Mid = _ext.MinPoint.dtGetMidPointTo(_ext.MaxPoint);

                        // Moves the symbol so that its left edge sits on the line end and its
                        // vertical centre on the row's Y.
                        if (_StartPoint.Y != _Mid.Y ||
                            _StartPoint.X != _ext.MinPoint.X)
                        {
                            Matrix3d _m = Matrix3d.Displacement(new Vector3d(_StartPoint.X - _ext.MinPoint.X, _StartPoint.Y - _Mid.Y, 0));
                            _br.TransformBy(_m);

                            _ext = _br.GeometryExtentsBestFit();
                        }

                        Matrix3d _md = Matrix3d.Identity;

                        // To the right, the symbol stays where it is and the next line starts at
                        // its right edge (the factor 0 gives no shift).
                        if (_Orientation == SymbolAnordnung.NachRechts)
                        {
                            _md = Matrix3d.Displacement(new Vector3d((_ext.MaxPoint.X - _ext.MinPoint.X) * 0, 0, 0));
                            _StartPoint = new Point3d(_ext.MaxPoint.X, _StartPoint.Y, 0);
                        }
                        else if (_Orientation == SymbolAnordnung.NachLinks)
                        {
                            // To the left, the symbol is shifted left by its own width, so its
                            // right edge touches the line end and its left edge becomes the next
                            // start. For example, a line ending at x=-10 and a symbol 8 wide give
                            // a symbol from -18 to -10 and a next start at -18.
                            _md = Matrix3d.Displacement(new Vector3d((_ext.MaxPoint.X - _ext.MinPoint.X) * -1, 0, 0));
                            _StartPoint = new Point3d(_ext.MinPoint.X, _StartPoint.Y, 0);
                        }

                        _br.TransformBy(_md);
                        _StartPoint = _StartPoint.TransformBy(_md);

                        // _LastX keeps the largest X when drawing right and the smallest when
                        // drawing left, taken over all rows in the call.
                        if (_Orientation == SymbolAnordnung.NachRechts && _LastX < _StartPoint.X ||
                            _Orientation == SymbolAnordnung.NachLinks && _LastX > _StartPoint.X)
                        {
                            _LastX = _StartPoint.X;
                        }

                        // Attribute references are created from the definition first, so that
                        // AddAttributeContext has attributes to fill.
                        _br.dtAddBlockAttributes(_tr);

                        AddAttributeContext(_tr, _br, _gg);

                        #endregion Blockreferenz anlegen

                        #endregion Symbol in MSpace
                    }

                    _tr.Commit();
                }

                // Moves the shared base point up for the next product row. The caller sees the
                // final value through ref.
                _BaseStartPoint = _BaseStartPoint.Add(new Vector3d(0, _SymSize * 1.5, 0));
            }
        }


        /// <summary>
        /// For each relevant device, asks for an insertion point and places its symbol there, at
        /// the block's own size, with its attributes filled.
        /// </summary>
        public static void DrawSymbol(object _SelectedEIBobject)
        {
            _Settings = global::ElroLor.Properties.Settings.Default;
            _myInit();

            using (_doc.LockDocument())
            {
                List<Gerät> _selGeräte = GetRelevantItems(_SelectedEIBobject);

                foreach (Gerät _g in _selGeräte)
                {
                    var _ptOpts =
                        new PromptPointOptions("\nEinfügepunkt für " + _g.Produkt.Bezeichnung + "(" + _g.Zählnummer + "): ");
                    PromptPointResult _res = _ed.GetPoint(_ptOpts);

                    // A cancelled or failed prompt skips only that device; the loop goes on with
                    // the next one.
                    if (_res.Status == PromptStatus.OK)
                    {
                        Point3d _StartPoint = _res.Value;
                        using (Transaction _tr = _db.TransactionManager.StartTransaction())
                        {
                            BlockTableRecord _btrMSpace = _db.dtGetModelSpace(_tr);

                            ObjectId _Id = GetSymbolBtrId(_tr, _g);

                            #region Blockreferenz anlegen

                            using (BlockReference _br = new BlockReference(_StartPoint, _Id))
                            {
                                _btrMSpace.dtAppendEntity(_tr, _br);
                                _br.dtAddBlockAttributes(_tr);

                                AddAttributeContext(_tr, _br, _g);
                            }

                            #endregion Blockreferenz anlegen

                            _tr.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keiner der Symbolblöcke kann angefügt werden
        /// </summary>
        /// <returns></returns>
        private static ObjectId NoBlockSymbol_Create(Transaction _tr)
        {
            // Returns the "NoName" placeholder block and creates it only when the drawing does not
            // have it yet.
            string _BlockName = "NoName";

            //gibt es den block?
            ObjectId _BtrId = _db.dtGetBlockTableRecordId(_tr, _BlockName);

            // An existing "NoName" block is reused as it is, so a later change to _SymSize does
            // not resize it.
            if (_BtrId != ObjectId.Null) return _BtrId;


            //# anlegen des Blocks
            List<Entity> _ediBlock = new List<Entity>();

            Point3d _P1;
            Point3d _P2;
            Point3d _P3;
            Point3d _P4;

            //ein Quadrat wird gezeichnet

            _P1 = new Point3d(_SymSize / -2, _SymSize / -2, 0);
            // The square has side _SymSize and is centred on the origin, which is also the block's
            // base point. With SymSize 10 its corners are at ±5.
            _P2 = new Point3d(_SymSize / 2, _SymSize / -2, 0);
            _P3 = new Point3d(_SymSize / 2, _SymSize / 2, 0);
            _P4 = new Point3d(_SymSize / -2, _SymSize / 2, 0);

            //linienzug 1
            Line _l = new Line(_P1, _P2);

            _l.Layer = "0";

            _ediBlock.Add(_l);

            _l = new Line(_P2, _P3);

            _l.Layer = "0";

            _ediBlock.Add(_l);

            _l = new Line(_P3, _P4);

            _l.Layer = "0";

            _ediBlock.Add(_l);

            _l = new Line(_P4, _P1);

            _l.Layer = "0";

            _ediBlock.Add(_l);

            // The four lines are drawn on layer "0".
            return _db.dtAddBlock(_tr, _BlockName, _ediBlock, new Point3d(0, 0, 0));


        }

        /// <summary>
        /// holt die id der Symbol block rec
        /// und legt diese im Fehlerfall an
        /// gibt es den en Block nicht, wird der NoSymbol block geholt
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_g"></param>
        /// <returns></returns>
        private static ObjectId GetSymbolBtrId(Transaction _tr, Gerät _g)
        {
            #region BlockTableRecord anlegen

            ObjectId _BtrId = ObjectId.Null;
            // A product with no block name uses the placeholder block straight away.
            bool _Block = _g.Produkt.CADBlockName != null && _g.Produkt.CADBlockName != "";

            if (!_Block)
            {
                _BtrId = NoBlockSymbol_Create(_tr);

            }
            else
            {
                // The named block is taken from the current drawing first. Only when it is not
                // there is the template drawing tried, and only when a template path is set.
                _BtrId = _db.dtGetBlockTableRecordId(_tr, _g.Produkt.CADBlockName);

                if (_BtrId == ObjectId.Null)
                {
                    string _SrcFileName = _BlockTemplateDrawing;

                    if (_SrcFileName != "" &&
                        _db.dtImportBlocks(_tr, _SrcFileName, _g.Produkt.CADBlockName))
                    {

                        _BtrId = _db.dtGetBlockTableRecordId(_tr, _g.Produkt.CADBlockName);
                    }
                }
                // If the block is still not found after the import attempt, the placeholder is
                // used instead.
                if (_BtrId == ObjectId.Null)
                {
                    //kein Block hinterlegt
                    _BtrId = NoBlockSymbol_Create(_tr);

                }

            }

            #endregion BlockTableRecord anlegen

            #region dyn Attribute

            // Every configured attribute tag must exist on the block definition, so
            // AddAttributeContext always finds a target to fill.
            using (BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_BtrId, OpenMode.ForRead))
            {
                // Adding the seven configured names to a dictionary throws an ArgumentException if
                // two of them are equal.
                Dictionary<string, bool> _Attri = new Dictionary<string, bool>();

                _Attri.Add(_Attribut_Gebäude, false);
                _Attri.Add(_Attribut_Etage, false);
                _Attri.Add(_Attribut_Raum, false);
                _Attri.Add(_Attribut_Adresse, false);
                _Attri.Add(_Attribut_Stromkreis, false);
                _Attri.Add(_Attribut_Typ, false);
                _Attri.Add(_Attribut_Raumnummer, false);

                foreach (ObjectId _id in _btr)
                {
                    using (DBObject _dbo = _tr.GetObject(_id, OpenMode.ForRead))
                    {
                        if (_dbo.GetType() == typeof(AttributeDefinition))
                        {
                            AttributeDefinition _ad = (AttributeDefinition)_dbo;

                            // Existing tags are upper-cased before the lookup. A configured name
                            // matches only if it is itself written in upper case, as the defaults
                            // are.
                            if (_Attri.ContainsKey(_ad.Tag.ToUpper()))
                            {
                                _Attri[_ad.Tag.ToUpper()] = true;
                            }
                        }
                    }
                }

                foreach (KeyValuePair<string, bool> _kp in _Attri)
                {
                    if (!_kp.Value)
                    {
                        // A missing tag is added as an invisible definition at the block origin.
                        // Its prompt equals the tag, its default is empty, and it uses the
                        // drawing's current text style.
                        using (AttributeDefinition _ad = new AttributeDefinition(new Point3d(), "", _kp.Key, _kp.Key, _db.Textstyle))
                        {
                            _ad.Invisible = true;

                            // The definition is opened for write only when something needs to be
                            // added.
                            if (!_btr.IsWriteEnabled) _btr.UpgradeOpen();

                            _btr.dtAppendEntity(_tr, _ad);
                        }
                    }
                }
            }

            #endregion dyn Attribute

            return _BtrId;
        }

        /// <summary>
        /// Collects the attribute values for one device and writes them into the reference's
        /// attributes. Values come from the room chain when the device has a room, otherwise from
        /// its distributor.
        /// </summary>
        private static void AddAttributeContext(Transaction _tr, BlockReference _br, Gerät _g)
        {
            Dictionary<string, string> _Attributs = new Dictionary<string, string>();

            // With a room, building and floor come from the room's floor, and the empty string
            // stands in for a null room name or number.
            if (_g.Raum != null)
            {
                if (_Attribut_Gebäude.Trim() != "") _Attributs.Add(_Attribut_Gebäude, _g.Raum.Etage.Gebäude.Name);
                if (_Attribut_Etage.Trim() != "") _Attributs.Add(_Attribut_Etage, _g.Raum.Etage.Name);
                if (_Attribut_Raum.Trim() != "") _Attributs.Add(_Attribut_Raum, _g.Raum.Name == null ? "" : _g.Raum.Name);
                if (_Attribut_Adresse.Trim() != "") _Attributs.Add(_Attribut_Adresse, _g.Zählnummer);
                if (_Attribut_Stromkreis.Trim() != "") _Attributs.Add(_Attribut_Stromkreis, _g.Verteiler.Stromkreis.Nummer);
                if (_Attribut_Typ.Trim() != "") _Attributs.Add(_Attribut_Typ, _g.Produkt.Bezeichnung);
                if (_Attribut_Raumnummer.Trim() != "") _Attributs.Add(_Attribut_Raumnummer, _g.Raum.Nummer == null ? "" : _g.Raum.Nummer);
            }
            else
            {
                // Without a room, building and floor come from the distributor's floor. No room
                // attribute is set, and the distributor number is used as the room number.
                if (_Attribut_Gebäude.Trim() != "") _Attributs.Add(_Attribut_Gebäude, _g.Verteiler.Etage.Gebäude.Name);
                if (_Attribut_Etage.Trim() != "") _Attributs.Add(_Attribut_Etage, _g.Verteiler.Etage.Name);
                if (_Attribut_Adresse.Trim() != "") _Attributs.Add(_Attribut_Adresse, _g.Zählnummer);
                if (_Attribut_Stromkreis.Trim() != "") _Attributs.Add(_Attribut_Stromkreis, _g.Verteiler.Stromkreis.Nummer);
                if (_Attribut_Typ.Trim() != "") _Attributs.Add(_Attribut_Typ, _g.Produkt.Bezeichnung);
                if (_Attribut_Raumnummer.Trim() != "") _Attributs.Add(_Attribut_Raumnummer, _g.Verteiler.Nummer);
            }

            // Any tag whose configured name is blank was skipped above and is not passed on.
            _br.AttributeCollection.dtSetAttributes(_tr, _Attributs);

        }

        #endregion Anlegen

        #region Sichtbarkeit

        /// <summary>
        /// Selects the drawn objects that belong to the selected EIB object.
        /// </summary>
        public static void miSelect_Click(object _SelectedEIBobject)
        {
            ShowHide_SelectDeselect(_SelectedEIBobject, true, true);
        }

        /// <summary>
        /// Removes those objects from the current selection.
        /// </summary>
        public static void miDeSelect_Click(object _SelectedEIBobject)
        {
            ShowHide_SelectDeselect(_SelectedEIBobject, false, true);
        }

        /// <summary>
        /// Makes those objects visible.
        /// </summary>
        public static void miShow_Click(object _SelectedEIBobject)
        {
            ShowHide_SelectDeselect(_SelectedEIBobject, true, false);
        }

        /// <summary>
        /// Makes those objects invisible.
        /// </summary>
        public static void miHide_Click(object _SelectedEIBobject)
        {
            ShowHide_SelectDeselect(_SelectedEIBobject, false, false);
        }

        /// <summary>
        /// Finds every model-space text, MText or block reference that carries an address of the
        /// relevant devices. It then either sets their visibility (_SelectMode false) or adds them
        /// to or removes them from the editor selection (_SelectMode true).
        /// </summary>
        private static void ShowHide_SelectDeselect(object _SelectedEIBobject, bool _Show, bool _SelectMode)
        {
            _Settings = global::ElroLor.Properties.Settings.Default;
            _myInit();

            // Every device contributes its address, with or without a block name.
            List<string> _Addresses = new List<string>();

            foreach (Gerät _g in GetRelevantItems(_SelectedEIBobject))
            {
                string _Addr = _g.Zählnummer;
                string _block = _g.Produkt.CADBlockName;

                if (_block == null || _block == "")
                {
                    _Addresses.Add(_Addr);
                }
                else
                {
                    _Addresses.Add(_Addr);
                }
            }

            using (DocumentLock _doclock = _doc.LockDocument())
            {
                ObjectIdCollection _ids = new ObjectIdCollection();

                using (Transaction _tr = _db.TransactionManager.StartTransaction())
                {
                    using (BlockTableRecord _btrMSpace = _db.dtGetModelSpace(_tr))
                    {
                        foreach (ObjectId _id in _btrMSpace)
                        {
                            // Objects on locked layers are opened as well, so their visibility can
                            // be changed.
                            using (DBObject dbo = _tr.GetObject(_id, OpenMode.ForRead, false, true))
                            {

                                bool _isVisible = false;

                                // Texts match only on the exact string. MText contents include any
                                // formatting codes, so formatted MText does not match.
                                if (dbo.GetType() == typeof(DBText))
                                {
                                    _isVisible = _Addresses.Contains(((DBText)dbo).TextString);
                                }
                                else if (dbo.GetType() == typeof(MText))
                                {
                                    _isVisible = _Addresses.Contains(((MText)dbo).Contents);
                                }

                                // A block reference matches if any one of its attribute values is
                                // a wanted address.
                                if (dbo.GetType() == typeof(BlockReference))
                                {
                                    foreach (KeyValuePair<string, string> _kv in ((BlockReference)dbo).dtGetAttributes(_tr))
                                    {
                                        _isVisible = _Addresses.Contains(_kv.Value);

                                        if (_isVisible)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // Only DBText, MText and BlockReference can set the flag, so the
                                // cast to Entity below holds.
                                if (_isVisible)
                                {
                                    if (!_SelectMode)
                                    {
                                        // The object was opened for read and must be upgraded
                                        // before its visibility can be changed.
                                        dbo.UpgradeOpen();
                                        ((Entity)dbo).Visible = _Show;
                                    }
                                    else
                                    {
                                        _ids.Add(_id);
                                    }
                                }
                            }
                        }
                    }

                    // Only visibility changes are committed. In select mode the transaction just
                    // reads and is ended without a commit.
                    if (!_SelectMode)
                    {
                        _tr.Commit();
                    }
                }

                // The ids are collected inside the transaction and passed to the editor only after
                // it ends.
                if (_SelectMode)
                {
                    if (_Show)
                    {
                        _ed.dtSelectObjects(_ids);
                    }
                    else
                    {
                        _ed.dtDeselectObjects(_ids);
                    }
                }
            }
        }

        #endregion Sichtbarkeit

        /// <summary>
        /// ermittelt die tatsächlich relevanten geräte
        /// aus einem gebäude, einer etage, einem raum oder gerät
        /// </summary>
        /// <param name="_SelectedEIBobject"></param>
        /// <returns></returns>
        private static List<Gerät> GetRelevantItems(object _SelectedEIBobject)
        {
            #region Ermitteln der relevanten Geräte

            // The checks run in the order circuit, building, floor, distributor, room, device, and
            // the first match decides. Any other object gives an empty list.
            PelvavelEibReader.Stromkreis _stromkreis = _SelectedEIBobject as PelvavelEibReader.Stromkreis;
            PelvavelEibReader.Gebäude _gebäude = _SelectedEIBobject as PelvavelEibReader.Gebäude;
            PelvavelEibReader.Etage _etage = _SelectedEIBobject as PelvavelEibReader.Etage;
            PelvavelEibReader.Raum _raum = _SelectedEIBobject as PelvavelEibReader.Raum;
            PelvavelEibReader.Gerät _geraet = _SelectedEIBobject as PelvavelEibReader.Gerät;
            PelvavelEibReader.Verteiler _verteiler = _SelectedEIBobject as PelvavelEibReader.Verteiler;

            List<Gerät> _Geraete = new List<Gerät>();

            // A circuit yields the devices of all its distributors.
            if (_stromkreis != null)
            {
                foreach (PelvavelEibReader.Verteiler _v in _stromkreis.Verteiler)
                {
                    foreach (PelvavelEibReader.Gerät _g in _v.Gerät)
                    {
                        _Geraete.Add(_g);
                    }
                }
            }
            else if (_gebäude != null)
            {
                // Buildings and floors collect devices through their rooms only, so devices
                // without a room are not included there.
                foreach (PelvavelEibReader.Etage _e in ((PelvavelEibReader.Gebäude)_SelectedEIBobject).Etage)
                {
                    foreach (PelvavelEibReader.Raum _r in _e.Raum)
                    {
                        foreach (PelvavelEibReader.Gerät _g in _r.Gerät)
                        {
                            _Geraete.Add(_g);
                        }
                    }
                }
            }
            else if (_etage != null)
            {
                foreach (PelvavelEibReader.Raum _r in ((PelvavelEibReader.Etage)_SelectedEIBobject).Raum)
                {
                    foreach (PelvavelEibReader.Gerät _g in _r.Gerät)
                    {
                        _Geraete.Add(_g);
                    }
                }
            }
            else if (_verteiler != null)
            {
                foreach (PelvavelEibReader.Gerät _g in ((PelvavelEibReader.Verteiler)_SelectedEIBobject).Gerät)
                {
                    _Geraete.Add(_g);
                }
            }
            else if (_raum != null)
            {
                foreach (PelvavelEibReader.Gerät _g in ((PelvavelEibReader.Raum)_SelectedEIBobject).Gerät)
                {
                    _Geraete.Add(_g);
                }
            }
            else if (_geraet != null)
            {
                // A single device yields a list with just that device.
                _Geraete.Add((PelvavelEibReader.Gerät)_SelectedEIBobject);
            }

            #endregion Ermitteln der relevanten Geräte

            return _Geraete;
        }

        /// <summary>
        /// Returns the name of the document held in _doc after _myInit has run.
        /// </summary>
        public static string GetCurrentDWG()
        {
            _myInit();

            return _doc.Name; 
        }

    }



}
