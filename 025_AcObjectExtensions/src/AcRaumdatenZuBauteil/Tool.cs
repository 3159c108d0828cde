/*
 * Provides AutoCAD commands that work on the active drawing. One command replaces stamp block
 * references with a chosen block. Another copies room stamp attributes and raster labels onto
 * component blocks that lie inside room or raster polylines. A third fills room polylines with
 * solid hatches, coloured by a stamp attribute. The two data commands first resolve a
 * configuration file through the shared _Settings. They then call GetDrawingObjects, which needs
 * the shared _PM meter created first. It scans the current space and links stamps, lines, polygons
 * and texts. The caller matches components and commits one transaction. Small pick helpers return
 * a block name, its attribute tags, a layer or distinct attribute values.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ElroLor;
using AcObjectExtensions;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcRaumdatenZuBauteil
{
    /// <summary>
    /// Every public method calls acMain.acMain._myInit before it uses the database, editor or
    /// document reached through ElroLor.ToolMain.mInitialize, so that call must stay first.
    /// </summary>
    class Tool : acMain.acMain
    {
        #region Variablen
        /// <summary>
        /// Shared settings object. Each command reassigns it from Properties.Settings.Default
        /// before reading or saving ConfigFile, so the saved path lasts between sessions.
        /// </summary>
        internal static AcRaumdatenZuBauteil.Properties.Settings _Settings;
        /// <summary>
        /// Shared progress meter. RunRaumDatenZuBauteil and Farbzuweisung create it before calling
        /// GetDrawingObjects, which uses it without creating one, so calling GetDrawingObjects
        /// first would fail on a null meter.
        /// </summary>
        static ProgressMeter _PM;
        #endregion
        #region public static void RaumstempelVereinheitlichen()

        /// <summary>
        /// Dieses Tool wählt einen Blockverweis und alle Blockreferenzen mit gleichem Namen und gleichen Attribut-Tags. <br/>
        /// Die Funktion setzt die Attribute all dieser Blockreferenzen auf den übergegbenen Blockverweis, und setzt auch die Attribute in diesem Sinne. <br/>
        /// Der Bassis-Point des Blockverweises bleibt unverändert.<br/>
        /// Die Boundarylines bleiben unverändert. Die Funktion duplliziert die Objekte deshalb und legt die Kopien dann in den Modellbereich.
        /// </summary>
        public static void RaumstempelVereinheitlichen()
        {
            // The whole replacement runs in one transaction. If it is not committed, every insert
            // and erase below is discarded together.
            acMain.acMain._myInit();
            using (Transaction acTrans = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                /*Blockverweis wählen*/
                PromptEntityResult _prEntRes = _Editor.dtSelectInsert(ElroLor.ToolMain.mInitialize._ed, "Block wählen der für alle gleich attributierten Blöcke verwandt werden soll: ");
                // If the user cancels the pick, the method returns before anything changes, and
                // the transaction is disposed without a commit.
                if (_prEntRes.Status != PromptStatus.OK) return;

                /*Block Definition*/
                BlockReference _block = (BlockReference)acTrans.GetObject(_prEntRes.ObjectId, OpenMode.ForRead);
                // The chosen block's name and its definition id are kept. The name is later
                // excluded from the search, and the id is what every new reference is built from.
                string _newBlockName = _block.Name;
                ObjectId _newBlockId = _block.BlockTableRecord;

                /*Attribut-Keys ermitteln*/
                List<string> _relevantAttributes = new List<string>();
                // Only the attribute tags (the dictionary keys) of the picked reference are used.
                // They select which other block definitions count as stamps to be replaced.
                Dictionary<string, string> _attributs = AcObjectExtensions._AttributeCollection.dtGetAttributes(_block.AttributeCollection, acTrans);
                _block.Close();
                _relevantAttributes.AddRange(_attributs.Keys);

                /*Blöcke ermitteln*/
                List<string> _relevantBlocks = _Database.dtGetBlocksWithAttribute(ElroLor.ToolMain.mInitialize._db, _relevantAttributes, true);
                // The picked block's own name is removed, so its existing references are not
                // replaced with copies of themselves.
                _relevantBlocks.Remove(_newBlockName);
                ObjectIdCollection _blockReferences = new ObjectIdCollection();
                // Each matching block name is resolved to its definition, and all its references
                // are gathered into a single id collection.
                foreach (string blockName in _relevantBlocks)
                {
                    /*BlockTableRecord für den gefundene relevanten Block*/
                    ObjectId _blockRecordId = _Database.dtGetBlockTableRecordId(ElroLor.ToolMain.mInitialize._db, acTrans, blockName);
                    BlockTableRecord _blockRecord = (BlockTableRecord)acTrans.GetObject(_blockRecordId, OpenMode.ForRead);

                    /*Alle Referenzen zum gefundenen relevanten Block*/
                    ObjectIdCollection _relevantEntities = _blockRecord.GetBlockReferenceIds(true, true);
                    foreach (ObjectId enid in _relevantEntities)
                    {
                        // A reference id is added only once, so no reference is processed or
                        // erased twice.
                        if (!_blockReferences.Contains(enid))
                        {
                            _blockReferences.Add(enid);
                        }
                    }
                    _blockRecord.Close();
                }

                /*ModellSpace*/
                BlockTableRecord btr_Modelspace = _Database.dtGetModelSpace(ElroLor.ToolMain.mInitialize._db, acTrans);

                /*Jeden Blockverweis erzeugen */
                foreach (ObjectId blockId in _blockReferences)
                {
                    // RstObject reads the old reference inside this transaction. Its BasePoint,
                    // Attributes and BoundaryObject drive the three steps below.
                    RstObject o2c = new RstObject(blockId, acTrans);

                    /*Blockverweis übernehmen*/
                    BlockReference _nbr = new BlockReference(o2c.BasePoint, _newBlockId);
                    /*Im Modellbereich ablegen*/
                    btr_Modelspace.dtAppendEntity(acTrans, _nbr);

                    /*Attribut-Tags übertragen*/
                    _BlockReference.dtAddBlockAttributes(_nbr, acTrans);
                    /*Attributwerte setzen*/
                    AcObjectExtensions._AttributeCollection.dtSetAttributes(_nbr.AttributeCollection, acTrans, o2c.Attributes);

                    /*Boundary Linie im ModelSpace erzeugen*/
                    btr_Modelspace.dtAppendEntity(acTrans, o2c.BoundaryObject);
                    // The boundary object is appended as its own entity in model space, so the
                    // room outline survives after the old stamp is erased.
                    o2c.BoundaryObject.Close();
                    // The old reference is erased only after its data has been copied to the new
                    // reference and the boundary. Reversing this order would lose the source data.
                    _nbr.Close();
                    /*Alten Blockverweis entfernen*/
                    acTrans.GetObject(blockId, OpenMode.ForWrite).Erase();
                }

                btr_Modelspace.Close();

                // All new references, boundaries and erasures become permanent together here.
                acTrans.Commit();
            }
        }

        #endregion

        #region public static void RunRaumDatenZuBauteil(bool _ExportToAutoCAD, bool _Batch)

        /// <summary>
        /// Copies room stamp attributes onto component blocks inside each room polyline. It also
        /// copies the raster label onto components inside each raster polyline. Both go through the
        /// configured attribute mapping.
        /// </summary>
        public static void RunRaumDatenZuBauteil(bool _ExportToAutoCAD, bool _Batch)
        {
            acMain.acMain._myInit();
            /*Config-Datei einlesen oder erzeugen*/
            Config _Config = null;
            // Config resolution has three branches. An empty ConfigFile setting writes a default
            // file next to the application and ends the command. A stored path that no longer
            // exists opens the file dialog. An existing file is kept only after a yes/no prompt.
            _Settings = Properties.Settings.Default;
            if (_Settings.ConfigFile == "")
            {
                // The default path is ApplicationLocation joined directly to ApplicationName plus
                // ".xml". No separator is added, so ApplicationLocation must already end with one.
                _Settings.ConfigFile = ElroLor.ToolMain.mInitialize.ApplicationLocation + ElroLor.ToolMain.mInitialize.ApplicationName + ".xml";
                _Settings.Save();
                _Config = new Config(_Settings.ConfigFile);
                /*Defaultwerte setzen*/
                _Config.RSTAttributzuordnung.Add(new Attributzuordnung("VONRSTATTRIBUT", "NACHBAUTEILATTRIBUT"));
                // The default file holds one placeholder mapping. The command returns here, so the
                // user must edit the file and start the command again.
                _Config.WriteXML();
                Application.ShowAlertDialog("Es wurde eine Konfigurationsdatei im Programmverzeichnis:\n\n" + _Settings.ConfigFile + "\n\nerzeugt.\nBitte passen SIe diese den tatsächlichen Gegebenheiten an und starten den Befehl erneut!\n\nDer Befehl wird beendet!");
                return;
            }
            /*Dateiexistenz prüfen*/
            else if (!File.Exists(_Settings.ConfigFile))
            {
                SetConfigFile();
                _Config = Config.ReadConfig(_Settings.ConfigFile);
            }
            else
            {
                PromptResult _ynRes = ElroLor.ToolMain.mInitialize._ed.dtGetYesNo("\nMöchten Sie die aktuelle Konfiguration (" + _Settings.ConfigFile + ") weiter verwenden?", true);
                // Any StringResult other than exactly "Ja" opens the file dialog. If the user
                // cancels it, SetConfigFile leaves the old path, and the same file is read anyway.
                if (_ynRes.StringResult != "Ja")
                {
                    SetConfigFile();
                    _Config = Config.ReadConfig(_Settings.ConfigFile);
                }
                else _Config = Config.ReadConfig(_Settings.ConfigFile);
            }
            // ReadConfig yielding null is the only check of the file's contents. The command stops
            // here before any transaction is opened.
            if (_Config == null)
            {
                Application.ShowAlertDialog("Die Konfigurationsdatei wurde nicht gefunden!\n\n" + _Settings.ConfigFile + "\n\nABBRUCH!");
                return;
            }

            _PM = new ProgressMeter();

            using (Transaction _tr = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                // Objects are read from the current space, not necessarily model space, so the
                // command works on whichever layout is active.
                BlockTableRecord _ms = _Database.dtGetCurrentSpace(ElroLor.ToolMain.mInitialize._db, _tr);
                /*Fundamentale Daten*/
                List<RasterText> _relevantRasterTexte = new List<RasterText>();
                List<RasterPolygon> _relevantRaster = new List<RasterPolygon>();
                List<Raumstempel> _relevantStempel = new List<Raumstempel>();
                List<KeyValuePair<Point3d, Point3d>> _relevantLines = new List<KeyValuePair<Point3d, Point3d>>();
                List<RaumPolygon> _relevantPolygons = new List<RaumPolygon>();
                /*Liste der Attributwerte auf die getarget werden soll*/
                List<string> _targetAttributes = new List<string>();
                // Target tags are upper-cased, because GetDrawingObjects passes them to
                // Bauteil.IsRelevant to decide which block references count as components.
                foreach (Attributzuordnung _att in _Config.RSTAttributzuordnung) _targetAttributes.Add(_att.NachAttribute.ToUpper());
                /*Liste der vorkommenden Bauteile)*/
                List<Bauteil> _relewantBauteile = new List<Bauteil>();

                // All lists are filled and cross-linked inside GetDrawingObjects. Stamps are tied
                // to lines and polygons, islands to polygons, and raster texts to raster polygons.
                GetDrawingObjects(_tr, _ms,_Config.RSTName, _Config.LayerPolygon, _Config.LayerRSTVerbindung, _Config.LayerRasterPolygone, _Config.LayerRasterBezeichnung, _targetAttributes, ref _relevantStempel, ref _relevantPolygons, ref _relevantRaster, ref _relevantLines, ref _relewantBauteile, ref _relevantRasterTexte);

                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nRaumstempel: " + _relevantStempel.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\n... davon über Linie zugeordnet: " + _relevantLines.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nRaumPolygone: " + _relevantPolygons.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nRasterPolygone: " + _relevantRaster.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nRasterText: " + _relevantRasterTexte.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nBauteile: " + _relewantBauteile.Count.ToString());
                {
                    // This copy matters. The room phase removes claimed components from
                    // _relewantBauteile, while the raster phase works on this separate full copy.
                    // A component can therefore receive both room data and a raster label.
                    List<Bauteil> _relevantBauteile = new List<Bauteil>();
                    foreach (Bauteil bt in _relewantBauteile) _relevantBauteile.Add(bt);
                    /*Raumstempel und Geometrie überprüfen*/
                    _PM.SetLimit(_relevantPolygons.Count);
                    _PM.Start("Zuordnung RaumPolygone->Stempel->Bauteile:");
                    // Polygons are visited in the order GetDrawingObjects left them (the
                    // SortByArea order, reversed). A component claimed by an earlier polygon is no
                    // longer offered to later ones.
                    foreach (RaumPolygon pl in _relevantPolygons)
                    {
                        _PM.MeterProgress();
                        bool found = false;
                        foreach (Raumstempel _st in _relevantStempel)
                        {
                            // The first stamp for which CheckRaumstempel returns true ends the
                            // search.
                            if (pl.CheckRaumstempel(_st))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            // The item held in pl._Raumstempel is taken out of the candidate list,
                            // so later polygons no longer test it.
                            _relevantStempel.Remove(pl._Raumstempel);
                        }
                        found = false;
                        // Unlike the stamp search, this loop does not break. CheckBauteil is asked
                        // about every remaining component, so one polygon can collect several.
                        foreach (Bauteil _bt in _relewantBauteile)
                        {
                            if (pl.CheckBauteil(_bt))
                            {
                                found = true;
                            }
                        }
                        if (found)
                        {
                            // Components collected in pl._Bauteile are removed from the shared
                            // list, which shrinks the candidates for the remaining polygons.
                            foreach (Bauteil bt in pl._Bauteile) _relewantBauteile.Remove(bt);
                        }
                    }
                    _PM.Stop();
                    _PM.SetLimit(_relevantPolygons.Count);
                    _PM.Start("Attribute von Raumstempel auf Bauteile übertragen:");
                    foreach (RaumPolygon pl in _relevantPolygons)
                    {
                        _PM.MeterProgress();
                        // Data is transferred only after all polygons have been matched, so each
                        // polygon writes to the final set of components it holds.
                        pl.TransferDaten(_tr, _Config.RSTAttributzuordnung);
                    }
                    _PM.Stop();

                    _PM.SetLimit(_relevantPolygons.Count);
                    _PM.Start("Zuordnung RasterPolygone->Text->Bauteile:");
                    // The raster phase mirrors the room phase. The first matching text is removed
                    // from the candidates, and components claimed by a raster polygon are removed
                    // from the copied list.
                    foreach (RasterPolygon rp in _relevantRaster)
                    {
                        _PM.MeterProgress();
                        bool found = false;
                        RasterText txt = null;
                        foreach (RasterText _rpt in _relevantRasterTexte)
                        {
                            if (rp.CheckRaumstempel(_rpt))
                            {
                                found = true;
                                txt = _rpt;
                                break;
                            }
                        }
                        if (found)
                        {
                            _relevantRasterTexte.Remove(txt);
                        }
                        found=false;
                        foreach (Bauteil _bt in _relevantBauteile)
                        {
                            if (rp.CheckBauteil(_bt))
                            {
                                found = true;
                            }
                        }
                        if (found)
                        {
                            foreach (Bauteil bt in rp._Bauteile) _relevantBauteile.Remove(bt);
                        }
                    }
                    _PM.Stop();

                    _PM.SetLimit(_relevantPolygons.Count);
                    _PM.Start("Rasterbezeichnung  auf Bauteile übertragen:");
                    foreach (RasterPolygon pl in _relevantRaster)
                    {
                        _PM.MeterProgress();
                        // Each raster polygon writes its label to the single configured attribute
                        // RasterTargetAttribut rather than to a mapping list.
                        pl.TransferDaten(_tr, _Config.RasterTargetAttribut);
                    }
                    _PM.Stop();

                    _ms.Close();
                    // Nothing written by TransferDaten is kept unless this commit is reached.
                    _tr.Commit();
                }
            }
        }

        #endregion

        #region public static void Farbzuweisung(bool _ExportToAutoCAD, bool _Batch)

        /// <summary>
        /// Runs the same configuration and scan steps as RunRaumDatenZuBauteil. It then fills each
        /// room polygon that has a linked stamp with a solid hatch, whose colour comes from the
        /// stamp's value for FarbenAttribut.
        /// </summary>
        public static void Farbzuweisung(bool _ExportToAutoCAD, bool _Batch)
        {
            acMain.acMain._myInit();
            /*Config-Datei einlesen oder erzeugen*/
            Config _Config = null;
            _Settings = Properties.Settings.Default;
            // Configuration handling matches RunRaumDatenZuBauteil. The same placeholder file is
            // created, the command then ends, and the same "Ja" check decides whether the file
            // dialog opens.
            if (_Settings.ConfigFile == "")
            {
                _Settings.ConfigFile = ElroLor.ToolMain.mInitialize.ApplicationLocation + ElroLor.ToolMain.mInitialize.ApplicationName + ".xml";
                _Settings.Save();
                _Config = new Config(_Settings.ConfigFile);
                /*Defaultwerte setzen*/
                _Config.RSTAttributzuordnung.Add(new Attributzuordnung("VONRSTATTRIBUT", "NACHBAUTEILATTRIBUT"));
                _Config.WriteXML();
                Application.ShowAlertDialog("Es wurde eine Konfigurationsdatei im Programmverzeichnis:\n\n" + _Settings.ConfigFile + "\n\nerzeugt.\nBitte passen SIe diese den tatsächlichen Gegebenheiten an und starten den Befehl erneut!\n\nDer Befehl wird beendet!");
                return;
            }
            /*Dateiexistenz prüfen*/
            else if (!File.Exists(_Settings.ConfigFile))
            {
                SetConfigFile();
                _Config = Config.ReadConfig(_Settings.ConfigFile);
            }
            else
            {
                PromptResult _ynRes = ElroLor.ToolMain.mInitialize._ed.dtGetYesNo("\nMöchten Sie die aktuelle Konfiguration (" + _Settings.ConfigFile + ") weiter verwenden?", true);
                if (_ynRes.StringResult != "Ja")
                {
                    SetConfigFile();
                    _Config = Config.ReadConfig(_Settings.ConfigFile);
                }
                else _Config = Config.ReadConfig(_Settings.ConfigFile);
            }
            if (_Config == null)
            {
                Application.ShowAlertDialog("Die Konfigurationsdatei wurde nicht gefunden!\n\n" + _Settings.ConfigFile + "\n\nABBRUCH!");
                return;
            }

            _PM = new ProgressMeter();

            using (Transaction _tr = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                BlockTableRecord _ms = _Database.dtGetCurrentSpace(ElroLor.ToolMain.mInitialize._db, _tr);
                /*Fundamentale Daten*/
                List<RasterText> _relevantRasterTexte = new List<RasterText>();
                List<RasterPolygon> _relevantRaster = new List<RasterPolygon>();
                List<Raumstempel> _relevantStempel = new List<Raumstempel>();
                List<KeyValuePair<Point3d, Point3d>> _relevantLines = new List<KeyValuePair<Point3d, Point3d>>();
                List<RaumPolygon> _relevantPolygons = new List<RaumPolygon>();
                /*Liste der Attributwerte auf die getarget werden soll*/
                List<string> _targetAttributes = new List<string>();
                foreach (Attributzuordnung _att in _Config.RSTAttributzuordnung) _targetAttributes.Add(_att.NachAttribute.ToUpper());
                /*Liste der vorkommenden Bauteile)*/
                List<Bauteil> _relewantBauteile = new List<Bauteil>();
                /*Daten einlesen*/
                GetDrawingObjects(_tr, _ms, _Config.RSTName, _Config.LayerPolygon, _Config.LayerRSTVerbindung, _Config.LayerRasterPolygone, _Config.LayerRasterBezeichnung, _targetAttributes, ref _relevantStempel, ref _relevantPolygons, ref _relevantRaster, ref _relevantLines, ref _relewantBauteile, ref _relevantRasterTexte);
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nRaumstempel: " + _relevantStempel.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\n... davon über Linie zugeordnet: " + _relevantLines.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nRaumPolygone: " + _relevantPolygons.Count.ToString());
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nRasterPolygone: " + _relevantRaster.Count.ToString());
                /*Raumstempel und Geometrie überprüfen*/
                _PM.SetLimit(_relevantPolygons.Count);
                _PM.Start("Zuordnung RaumPolygone->Stempel->Bauteile:");
                // Only stamps are linked here. Components play no part in colouring.
                foreach (RaumPolygon pl in _relevantPolygons)
                {
                    _PM.MeterProgress();
                    bool found = false;
                    foreach (Raumstempel _st in _relevantStempel)
                    {
                        if (pl.CheckRaumstempel(_st))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        _relevantStempel.Remove(pl._Raumstempel);
                    }
                }
                _PM.Stop();

                _PM.SetLimit(_relevantPolygons.Count);
                _PM.Start("Polygone färben:");
                foreach (RaumPolygon pl in _relevantPolygons)
                {
                    _PM.MeterProgress();
                    // Polygons left without a stamp get no hatch.
                    if (pl._Raumstempel != null)
                    {
                        // A stamp that lacks the colour attribute named in the configuration is
                        // skipped.
                        if (!pl._Raumstempel._AttributDaten.ContainsKey(_Config.FarbenAttribut)) continue;
                        string _stw = pl._Raumstempel._AttributDaten[_Config.FarbenAttribut];

                        // int.MaxValue is the value the code treats as "no colour for this
                        // attribute value", so such polygons are skipped. Any other number is
                        // turned into an AutoCAD colour.
                        int _fbind = _Config.GetFarbeByValue(_stw);
                        if (_fbind == int.MaxValue) { continue; }
                        Color _targetColor = _Color.dtConvertToAcColor(_fbind);

                        // SetDatabaseDefaults is called before the pattern is set, so the hatch
                        // starts from the drawing's current defaults and is then switched to the
                        // predefined SOLID fill.
                        Hatch hat = new Hatch();
                        hat.SetDatabaseDefaults();
                        hat.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");

                        ObjectIdCollection src = new ObjectIdCollection();
                        src.Add(pl.PlId);
                        bool _vaidHatch = true;
                        try
                        {
                            // The outer loop is first built from the polyline object itself.
                            hat.AppendLoop(HatchLoopTypes.External, src);
                        }
                        catch
                        {
                            // If that fails, the loop is rebuilt from the polygon's stored points.
                            // Each point gets a bulge of 0.0, so every edge becomes a straight
                            // segment. For example, 4 points give 4 zero bulges and a
                            // straight-sided quadrilateral.
                            Point2dCollection sImpPoints = _PointCollection.dtToPoint2dCollection(pl.Points);
                            DoubleCollection bulges = new DoubleCollection();
                            foreach (Point2d pt in sImpPoints) bulges.Add(0.0);
                            try
                            {
                                hat.AppendLoop(HatchLoopTypes.External, sImpPoints, bulges);
                            }
                            catch
                            {
                                // When both ways of building the loop fail, the hatch is marked
                                // invalid. Only the evaluation step below is skipped.
                                _vaidHatch = false;
                            }
                        }
                        ObjectIdCollection halleninseln = new ObjectIdCollection();
                        // Each island polyline is added as its own Derived loop inside a try. A
                        // failing island is left out, and the remaining islands and the outer loop
                        // are kept.
                        if (pl.HasInseln)
                        {
                            /*Alle PolyLinien der Innenpolygone ermitteln*/
                            foreach (RaumPolygon _pl in pl.Inseln) halleninseln.Add(_pl.PlId);
                            foreach (ObjectId oid in halleninseln)
                            {
                                ObjectIdCollection _th = new ObjectIdCollection();
                                _th.Add(oid);
                                try
                                {
                                    hat.AppendLoop(HatchLoopTypes.Derived, _th);
                                }
                                catch { }
                            }
                        }
                        // The hatch takes the colour from the configuration and is placed on the
                        // room polygon layer, next to the polylines it fills.
                        hat.Color = _targetColor;
                        hat.Layer = _Config.LayerPolygon;
                        if (_vaidHatch)
                        {
                            try
                            {
                                // Evaluation is first tried with true. If that throws, it is
                                // retried with false, and a second failure is ignored.
                                hat.EvaluateHatch(true);
                            }
                            catch
                            {
                                try
                                {
                                    hat.EvaluateHatch(false);
                                }
                                catch { }
                            }
                        }
                        // The hatch is added to the current space used for the scan.
                        _ms.dtAppendEntity(_tr, hat);
                        hat.Close();
                    }
                }
                _PM.Stop();

                _ms.Close();
                _tr.Commit();
            }
        }

        #endregion

        /// <summary>
        /// Setzt den Namen und Pfad der aktuell gültigen Konfigurationsdatei in der Programmeinstellung
        /// Die Einstellung wird mit AcRaumdatenZuBauteil.Properties.Settings.Default.ConfigFile zugewiesen.
        /// </summary>
        public static void SetConfigFile()
        {
            acMain.acMain._myInit();
            // Lets the user pick a configuration XML file and stores its path in the settings. Any
            // later ReadConfig call uses this path.
            _Settings = Properties.Settings.Default;
            Assembly _Ass = Assembly.GetExecutingAssembly();
            FileInfo _Info = new FileInfo(ElroLor.ToolMain.mInitialize._doc.Name);
            // The dialog's suggested file is the drawing path with ".dwg" replaced by ".xml", for
            // example "Haus.dwg" becomes "Haus.xml". Replace is case-sensitive, so a name ending
            // in ".DWG" is suggested unchanged.
            string _defsetting = ElroLor.ToolMain.mInitialize._doc.Name.Replace(".dwg", ".xml");
            _defsetting = frmsExtensions.StandardDialogs.dtOpenFileDialog(_Ass, frmsExtensions.StandardFileExtensions.XMLDatei, _defsetting);
            // The path is stored and saved only when the dialog returns a non-empty path to an
            // existing file. Otherwise the previous ConfigFile stays in place, and the editor
            // reports it.
            if (_defsetting != null && _defsetting != "" && File.Exists(_defsetting))
            {
                _Settings.ConfigFile = _defsetting;
                _Settings.Save();
                ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nAktuelle Konfiguration: " + _Settings.ConfigFile);
            }
            else ElroLor.ToolMain.mInitialize._ed.WriteMessage("\nKonfiguration nicht verändert: " + _Settings.ConfigFile);
        }

        /// <summary>Ermittelt aus dem aktiven ModelSpace alle relevaten Elemente</summary>
        /// <param name="_tr">Die aktive Zeichnungstransaktion</param>
        /// <param name="_ms">Der aktive ModelSpace</param>
        /// <param name="_RSTName"><![CDATA[Der Name des Raumstempels. Es sind spezielle Formate als Ausdruck möglich: <br/>"*Raum" =  Namen endet mit Raum <br/>'Stempel*' = Namen beginnt mit Stempel <br/>"*Stempel*" = Stempel im Namen]]></param>
        /// <param name="_PolygonLayer">Der Layer auf dem Raumbegrenzungspolygone liegen</param>
        /// <param name="_LineLayerName">Der Layer auf dem die Raumstempel verbindungslinien liegen</param>
        /// <param name="_RasterPolgonLayer">Der Layer auf dem Rasterpolygone liegen</param>
        /// <param name="_RasterTextLayer">der Layer auf dem Rasterbeschtiftungen liegen</param>
        /// <param name="_TargetAttributes">Die Liste der Ziel-Attributtags (für Bauteile) auf die Raumdaten übertragen werden sollen.</param>
        /// <param name="_relevantStempel">Ausgabe, Liste der gefundenen Raumstempel</param>
        /// <param name="_relevantPolygons">Ausgabe, Liste der gefundenen Raumpolygone</param>
        /// <param name="_relevantRaster">Ausgabe, Liste der gefundenen Rasterpolygone</param>
        /// <param name="_relevantLines">Ausgabe, Liste der gefundenen Verbindungslinien</param>
        /// <param name="_relevantBauteile">Ausgabe, Liste der gefundenen Bautile</param>
        /// <param name="_relevantRasterTexte">Ausgabe, Liste der gefundenen Rasterbezeichnungen</param>
        static void GetDrawingObjects(Transaction _tr, BlockTableRecord _ms, string _RSTName, string _PolygonLayer, string _LineLayerName, string _RasterPolgonLayer, string _RasterTextLayer, List<string> _TargetAttributes, ref List<Raumstempel> _relevantStempel, ref List<RaumPolygon> _relevantPolygons, ref List<RasterPolygon> _relevantRaster, ref List<KeyValuePair<Point3d, Point3d>> _relevantLines, ref List<Bauteil> _relevantBauteile, ref List<RasterText> _relevantRasterTexte)
        {
            // The meter starts with a limit of 10000. When the entity counter reaches exactly
            // 10000, the limit is raised once to 20000.
            _PM.SetLimit(10000);
            // Leading and trailing "*" mark wildcards and are stripped from the name. For example,
            // "*Stempel*" becomes "Stempel" matched with Contains, and "Raum*" becomes "Raum"
            // matched with StartsWith. A lone "*" becomes "" with both flags set, so Contains("")
            // matches every block name.
            bool _endwild = _RSTName.EndsWith("*");
            bool _startwild = _RSTName.StartsWith("*");
            if (_endwild) _RSTName = _RSTName.Substring(0, _RSTName.Length - 1);
            if (_startwild && _RSTName.Length > 0) _RSTName = _RSTName.Substring(1);
            int _aktarbg = 0;
            _PM.Start("Analysiere Modellbereich:");
            foreach (ObjectId _oid in _ms)
            {
                _aktarbg++;
                if(_aktarbg==10000) _PM.SetLimit(_aktarbg+10000);
                _PM.MeterProgress();
                // Entities are classified by their exact runtime type, so subclasses of Line,
                // Polyline, DBText, MText or BlockReference are not picked up. The layer tests
                // ignore case by comparing upper-cased names.
                Entity _en = (Entity)_tr.GetObject(_oid, OpenMode.ForRead);
                /*Linie zum verbinden der Raumstempel mit den entsprechenden Polygonen*/
                if ((_en.GetType() == typeof(Line) || _en.GetType() == typeof(Polyline)) && _en.Layer.ToUpper() == _LineLayerName.ToUpper())
                {
                    // Line and Polyline both expose StartPoint and EndPoint. Reading them through
                    // reflection lets one branch store either type as a start/end point pair.
                    PropertyInfo sp = _en.GetType().GetProperty("StartPoint");
                    PropertyInfo ep = _en.GetType().GetProperty("EndPoint");
                    Point3d stp = (Point3d)sp.GetValue(_en, null);
                    Point3d enp = (Point3d)ep.GetValue(_en, null);
                    _relevantLines.Add(new KeyValuePair<Point3d, Point3d>(stp, enp));
                }
                /*Rasterbezeichungtext*/
                else if ((_en.GetType() == typeof(DBText) || _en.GetType() == typeof(MText)) && _en.Layer.ToUpper() == _RasterTextLayer.ToUpper())
                {
                    _relevantRasterTexte.Add(_en.GetType() == typeof(MText) ? new RasterText((MText)_en) : new RasterText((DBText)_en));
                }
                /*Blockverweise*/
                else if (_en.GetType() == typeof(BlockReference))
                {
                    string _blkname = ((BlockReference)_en).Name;
                    /*Raumstempel*/
                    if ((!_startwild && !_endwild && _blkname.ToUpper() == _RSTName.ToUpper() || ((_startwild && !_endwild && _blkname.ToUpper().EndsWith(_RSTName.ToUpper())) || (!_startwild && _endwild == true && _blkname.ToUpper().StartsWith(_RSTName.ToUpper())) || _startwild && _endwild == true && _blkname.ToUpper().Contains(_RSTName.ToUpper()))))
                    {
                        _relevantStempel.Add(new Raumstempel(_tr, (BlockReference)_en, _ms));
                    }
                    /*Relevanter Blockverweis*/
                    else if (Bauteil.IsRelevant(_tr, (BlockReference)_en, _TargetAttributes))
                    {
                        _relevantBauteile.Add(new Bauteil(_tr, (BlockReference)_en));
                    }
                }
                /*Raumpolygone*/
                else if (_en.GetType() == typeof(Polyline))
                {
                    // The polygon layer is tested before the raster layer. If both are configured
                    // with the same name, such polylines become room polygons only.
                    if (_en.Layer.ToUpper() == _PolygonLayer.ToUpper())
                    {
                        Polyline pl = (Polyline)_en;
                        Point3dCollection _pts = _Polyline.dtGetPoints(pl, true);
                        _relevantPolygons.Add(new RaumPolygon(_oid, _pts, pl.Area));
                    }
                    else if (_en.Layer.ToUpper() == _RasterPolgonLayer.ToUpper())
                    {
                        Polyline pl = (Polyline)_en;
                        Point3dCollection _pts = _Polyline.dtGetPoints(pl, true);
                        _relevantRaster.Add(new RasterPolygon(_oid, _pts));
                    }
                }
                _en.Close();
            }
            _PM.Stop();

            /*Liniesuche und zuordnung von Punkt zu Punkt*/
            _PM.SetLimit(_relevantStempel.Count);
            _PM.Start("Analysiere Raumstempel:");
            // Each stamp tries the connection lines in list order. The first one for which
            // CheckInsertPointByLine returns true ends the search for that stamp.
            foreach (Raumstempel bt in _relevantStempel)
            {
                _PM.MeterProgress();
                for (int i = 0; i < _relevantLines.Count; i++)
                {
                    if (bt.CheckInsertPointByLine(_relevantLines[i].Key, _relevantLines[i].Value)) break;
                }
            }

            // The polygon order set here is the order that the island search, the stamp assignment
            // and both callers' loops rely on.
            RaumPolygon.SortByArea(ref _relevantPolygons);
            _relevantPolygons.Reverse();
            {
                {
                    /*Innere Polygone suche*/
                    for (int pin = 0; pin < _relevantPolygons.Count - 1; pin++)
                    {
                        // The meter is stopped and restarted on every outer pass, so it shows
                        // progress within the current polygon only.
                        _PM.Stop();
                        _PM.SetLimit(_relevantPolygons.Count);
                        _PM.Start("Analysiere RaumPolygone " + pin.ToString() + "/" + _relevantPolygons.Count.ToString());
                        RaumPolygon rp1 = _relevantPolygons[pin];
                        for (int pout = pin + 1; pout < _relevantPolygons.Count; pout++)
                        {
                            _PM.MeterProgress();
                            RaumPolygon rp2 = _relevantPolygons[pout];
                            rp1.AddInsel(rp2);
                        }
                    }
                    /*Raumstempel zugeorden=n zu Polygon*/
                    foreach (Raumstempel _rs in _relevantStempel)
                    {
                        _PM.Stop();
                        _PM.SetLimit(_relevantStempel.Count);
                        _PM.Start("Zuordnung Polygone zu Raumstempel:");
                        for (int pin = 0; pin < _relevantPolygons.Count; pin++)
                        {
                            _PM.MeterProgress();
                            if (_rs.CheckRaumpolygon(_relevantPolygons[pin])) break;
                        }
                    }
                    /*Raumtexte zu Rasterpolygon zuordnen*/
                    _PM.Stop();
                    _PM.SetLimit(_relevantRasterTexte.Count);
                    _PM.Start("Zuordnung RasterPolygone Text:");
                    // Each raster text goes to the first raster polygon whose CheckRaumstempel
                    // accepts it. Texts that no raster polygon accepts stay unlinked.
                    foreach (RasterText _rt in _relevantRasterTexte)
                    {
                        _PM.MeterProgress();
                        for (int i = 0; i < _relevantRaster.Count; i++)
                        {
                            if (_relevantRaster[i].CheckRaumstempel(_rt)) break;
                        }
                    }
                    _PM.Stop();
                }
            }
        }

        #region public static void OpenConfigDialog()

        public static void OpenConfigDialog()
        {
            acMain.acMain._myInit();
            // The dialog receives the same default path that SetConfigFile derives: the drawing
            // path with ".dwg" replaced by ".xml".
            string _defsetting = ElroLor.ToolMain.mInitialize._doc.Name.Replace(".dwg", ".xml");
            System.Windows.Forms.Form _frm = new AcRaumBauteilCFG_Dialog(_defsetting);
            Application.ShowModalDialog(_frm);
        }

        #endregion

        #region Select Functions

        /// <summary>
        /// Returns the picked block's name and fills _atts with its attribute tags. If the pick is
        /// cancelled, the result is "" and _atts is an empty list.
        /// </summary>
        public static string selectReadBlock(string _msg, out List<string> _atts)
        {
            string _retv = "";
            _atts = new List<string>();
            acMain.acMain._myInit();
            using (Transaction _tr = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptEntityResult _pf = _Editor.dtSelectInsert(ElroLor.ToolMain.mInitialize._ed, _msg);
                if (_pf.Status == PromptStatus.OK)
                {
                    ObjectId _oid = _pf.ObjectId;
                    BlockReference _br = (BlockReference)_tr.GetObject(_oid, OpenMode.ForRead);
                    _retv = _br.Name;
                    var _bratts = AcObjectExtensions._BlockReference.dtGetAttributes(_br, _tr);
                    // A block without attributes gives a message box and "". This return leaves
                    // the using block before Commit, so the read-only transaction is disposed
                    // uncommitted.
                    if (_bratts == null || _bratts.Keys.Count == 0)
                    {
                        MessageBox.Show("Fehler: Der gewählte Block hat keine Attribute");
                        return "";
                    }
                    foreach (KeyValuePair<string, string> kp in _bratts)
                    {
                        _atts.Add(kp.Key);
                    }
                    _br.Close();
                }
                _tr.Commit();
            }
            return _retv;
        }

        public static string selectBlock(string _msg)
        {
            string _retv = "";
            acMain.acMain._myInit();
            using (Transaction _tr = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptEntityResult _pf = _Editor.dtSelectInsert(ElroLor.ToolMain.mInitialize._ed, _msg);
                if (_pf.Status == PromptStatus.OK)
                {
                    ObjectId _oid = _pf.ObjectId;
                    BlockReference _br = (BlockReference)_tr.GetObject(_oid, OpenMode.ForRead);
                    _retv = _br.Name;
                    _br.Close();
                }
                _tr.Commit();
            }
            return _retv;
        }

        /// <summary>
        /// Returns the layer of the picked entity rather than its name, or "" when the pick is
        /// cancelled.
        /// </summary>
        public static string selectEntity(string _msg)
        {
            string _retv = "";
            acMain.acMain._myInit();
            using (Transaction _tr = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptEntityResult _pf = _Editor.dtEntsel(ElroLor.ToolMain.mInitialize._ed, _msg);
                if (_pf.Status == PromptStatus.OK)
                {
                    ObjectId _oid = _pf.ObjectId;
                    Entity _br = (Entity)_tr.GetObject(_oid, OpenMode.ForRead);
                    _retv = _br.Layer;
                    _br.Close();
                }
                _tr.Commit();
            }
            return _retv;
        }

        /// <summary>
        /// Collects the distinct values of _attName across all references of _blockName, in the
        /// order they are first found. References that lack the tag add nothing.
        /// </summary>
        public static List<string> selectAttributVlues(string _blockName, string _attName)
        {
            List<string> _retv = new List<string>();
            acMain.acMain._myInit();
            using (Transaction _tr = ElroLor.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                BlockTable _bt = (BlockTable)_tr.GetObject(ElroLor.ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead);
                ObjectIdCollection _instances = _BlockTable.dtGetBlockReferenzen(_bt, _tr, _blockName);
                _bt.Close();
                foreach (ObjectId _oid in _instances)
                {
                    BlockReference _br = (BlockReference)_tr.GetObject(_oid, OpenMode.ForRead);
                    Dictionary<string, string> _atts = AcObjectExtensions._BlockReference.dtGetAttributes(_br, _tr);
                    if (_atts.ContainsKey(_attName))
                    {
                        if (!_retv.Contains(_atts[_attName])) _retv.Add(_atts[_attName]);
                    }
                    _br.Close();
                }
            }
            return _retv;
        }
        #endregion
    }
}
