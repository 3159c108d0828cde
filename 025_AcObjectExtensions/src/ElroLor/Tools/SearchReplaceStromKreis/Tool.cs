/*
 * Collects texts and block attribute values from the drawing and rewrites them through a
 * replacement table kept per UV name, using three commands that share one pattern.
 * CreateConfigByObjects scans model space and saves the layers and attribute tags the user keeps.
 * CreateDatenByContent and ReplaceObjectsContent both take a UV name from a picked text and gather
 * objects inside picked border polylines, minus those inside other polylines on the first border's
 * layer. They then filter by the saved layers and tags, and either add identity rows or apply the
 * rows and hatch changed blocks. Each command assigns _Settings first, because GetCurrentConfig
 * and GetCurrentDaten write into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using ElroLor.ToolMain;

using acMain;

using csExtensions;

using AcObjectExtensions;

using acApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace ElroLor.Tools.SearchReplaceStromKreis
{
    /// <summary>
    /// Holds the commands as static methods; they share the static _Settings and the database and
    /// editor reached through mInitialize.
    /// </summary>
    class Tool : acMain.acMain
    {
        /// <summary>
        /// Application settings that receive the last config and data file paths; reassigned at the
        /// start of each command and written by GetCurrentConfig and GetCurrentDaten, so it must be
        /// set before those run.
        /// </summary>
        internal static Properties.Settings _Settings;

        /// <summary>
        /// Builds the config's filter lists. It gathers every distinct text per layer and every
        /// distinct value per attribute tag in model space and shows them in a dialog. The layers
        /// and tags the dialog returns become SearchTextOnLayers and SearchInAttributes.
        /// </summary>
        public static void CreateConfigByObjects()
        {
            _Settings = Properties.Settings.Default;

            _myInit();

            SearchReplaceConfig _config = GetCurrentConfig();
            // With no config selected the command ends before any transaction is started.
            if (_config == null) { return; }

            using (Transaction _myT = mInitialize._db.TransactionManager.StartTransaction())
            {
                BlockTableRecord _msr = mInitialize._db.dtGetModelSpace(_myT);

                // Maps each layer name to its distinct text contents; the content lists are only
                // shown in the dialog, and only the keys end up saved.
                Dictionary<string, List<string>> _LayersWithTextContent = new Dictionary<string, List<string>>();
                // Maps each upper-cased attribute tag to its distinct values, so tags that differ
                // only in case merge into one entry.
                Dictionary<string, List<string>> _AttributesWithTextContent = new Dictionary<string, List<string>>();

                DBObject _o;
                foreach (ObjectId _id in _msr)
                {
                    _o = _myT.GetObject(_id, OpenMode.ForRead);

                    // Exact type comparisons: only DBText, MText and BlockReference objects are
                    // collected, and every other entity is just opened and closed again.
                    if (_o.GetType() == typeof(DBText) || _o.GetType() == typeof(MText))
                    {
                        string _layer = ((Entity)_o).Layer;
                        string _Content = "";

                        if (_o.GetType() == typeof(DBText))
                        {
                            _Content = ((DBText)_o).TextString;      
                        }
                        else
                        {
                            // MText.Text yields the plain text without formatting codes, and that
                            // is what the dialog lists.
                            _Content = ((MText)_o).Text;
                        }

                        // The marker is appended, not substituted, so "" becomes "<leer>" and "  "
                        // becomes "  <leer>"; blank entries stay visible and distinct in the
                        // dialog.
                        _Content += _Content.Trim() == "" ? "<leer>" : "";

                        if (!_LayersWithTextContent.ContainsKey(_layer)) { _LayersWithTextContent.Add(_layer, new List<string>()); }
                        // Keeps each list free of duplicates; the comparison is case-sensitive, so
                        // "A1" and "a1" both appear.
                        if (!_LayersWithTextContent[_layer].Contains(_Content)) { _LayersWithTextContent[_layer].Add(_Content); }
                    }
                    else if (_o.GetType() == typeof(BlockReference))
                    {
                        Dictionary<string, string> _Attribs = ((BlockReference)_o).AttributeCollection.dtGetAttributes(_myT);
                        foreach (var attrib in _Attribs)
                        {
                            string _AttName = attrib.Key.ToUpper();
                            string _Content = attrib.Value;

                            _Content += _Content.Trim() == "" ? "<leer>" : "";

                            if (!_AttributesWithTextContent.ContainsKey(_AttName)) { _AttributesWithTextContent.Add(_AttName, new List<string>()); }
                            if (!_AttributesWithTextContent[_AttName].Contains(_Content)) { _AttributesWithTextContent[_AttName].Add(_Content); }
                        }
                    }

                    _o.Close();
                }

                _msr.Close();

                // The dialog receives the full collections and hands back the subsets the user
                // kept; on any result other than OK the config is left untouched.
                UVconfigDialog _config_dlg = new UVconfigDialog(_LayersWithTextContent, _AttributesWithTextContent);
                if (acApp.ShowModalDialog(_config_dlg) == System.Windows.Forms.DialogResult.OK)
                {
                    _LayersWithTextContent = _config_dlg._LayersWithTextContentResult;
                    _AttributesWithTextContent = _config_dlg._AttributesWithTextContentResult;

                    // The lists are replaced rather than extended, so layers or tags dropped in
                    // the dialog disappear from the saved config.
                    _config.SearchInAttributes = new List<string>();
                    _config.SearchTextOnLayers = new List<string>();

                    _config.SearchInAttributes.AddRange(_AttributesWithTextContent.Keys);
                    _config.SearchTextOnLayers.AddRange(_LayersWithTextContent.Keys);

                    _config.Save();
                }

                _myT.Dispose();
            }

        }

        /// <summary>
        /// Fills the replacement table for one UV. Each text on a configured layer and each value
        /// of a configured attribute tag inside the picked border becomes a row.
        /// ReplaceObjectsContent later applies those rows once they are edited.
        /// </summary>
        public static void CreateDatenByContent()
        {
            _Settings = Properties.Settings.Default;

            _myInit();

            SearchReplaceConfig _config = GetCurrentConfig();
            if (_config == null) { return; }

            SearchReplaceDaten _daten = GetCurrentDaten();
            if (_daten == null) { return; }

            using (Transaction _myT = mInitialize._db.TransactionManager.StartTransaction())
            {
                // The picked single-line text supplies the UV name that keys every row written
                // below.
                PromptEntityResult _PR = mInitialize._ed.dtEntsel("\nWählen Sie die Bezeichnung der UV: ", typeof(DBText));
                if (_PR.Status != PromptStatus.OK) { return; }

                DBText _UVname_txt = (DBText)_myT.GetObject(_PR.ObjectId, OpenMode.ForRead);
                string _UVname = _UVname_txt.TextString;

                // Only the string is kept; the name text is closed right after reading.
                _UVname_txt.Close();

                bool _AskForBorder = true;

                ObjectIdCollection _Ids = new ObjectIdCollection();

                string _Request = "Wählen Sie die Bereichsgrenze für die UV ";

                bool _setLayerFilter = true;
                ObjectId _BorderPolyLineId = ObjectId.Null;
                ObjectId _LayerOfBorderPolyLineId = ObjectId.Null;

                // _AskForBorder is never cleared here, so the loop ends only through a cancelled
                // or failed pick or selection. Each successful round adds its objects to _Ids, so
                // several borders can be combined.
                while (_AskForBorder == true)
                {
                    _PR = mInitialize._ed.dtEntsel("\n" + _Request + _UVname, typeof(Polyline));
                    if (_PR.Status != PromptStatus.OK) { break; }

                    Polyline _aPL = (Polyline)_myT.GetObject(_PR.ObjectId, OpenMode.ForRead);

                    // Only the first picked polyline fixes the border id and layer, which later
                    // decide which polylines count as cut-out areas. It also switches the prompt
                    // to offer Enter for no further border.
                    if (_setLayerFilter)
                    {
                        _Request = "Wählen Sie eine weitere Bereichsgrenze oder [Eingabe] für Keine für die UV ";
                        _BorderPolyLineId = _PR.ObjectId;
                        _LayerOfBorderPolyLineId = _aPL.LayerId;
                        _setLayerFilter = false;
                    }

                    Extents3d _tempLimits = _aPL.GeometricExtents;
                    Point3dCollection _tempLimitPoints = _aPL.dtGetPoints();

                    _aPL.Close();

                    // Duplicate vertices are removed before the points serve as the selection
                    // polygon.
                    _tempLimitPoints = _tempLimitPoints.dtRemoveDoops();

                    // Zooms so the whole border is on screen for the polygon selection. Each
                    // corner is pushed outward by 1.1 times the extents' diagonal, so extents
                    // (0,0)-(10,10) give the window (-11,-11)-(21,21).
                    mInitialize._ed.dtZoomWindows(_tempLimits.MinPoint.Add(_tempLimits.MaxPoint.GetVectorTo(_tempLimits.MinPoint).MultiplyBy(1.1)), _tempLimits.MaxPoint.Add(_tempLimits.MinPoint.GetVectorTo(_tempLimits.MaxPoint).MultiplyBy(1.1)));

                    // A crossing polygon also takes objects that only touch the edge, so the
                    // border polyline itself lands in the set; that is why it is skipped in the
                    // next pass.
                    PromptSelectionResult _PSR = mInitialize._ed.dtSelectCrossingPolygon(_tempLimitPoints, "Objekte innerhalb des Bereichs wählen");
                    if (_PSR.Status != PromptStatus.OK) { break; }

                    _AskForBorder = true;

                    foreach (ObjectId _loi in _PSR.dtToObjectIdCollection())
                    {
                        _Ids.Add(_loi);
                    }
                }

                List<Point3dCollection> _SearchBorderList = new List<Point3dCollection>();

                //everything within that border is also part of the UV except the lines from whitin the selected border 
                foreach (ObjectId _oi in _Ids.Cast<ObjectId>().ToList())
                {
                    // Iterates over a copied list, so removing ids from _Ids inside the loop does
                    // not disturb the enumeration. The first border is skipped, and any other
                    // selected polyline on its layer is a cut-out whose enclosed objects are
                    // dropped.
                    if (_oi != _BorderPolyLineId)
                    {
                        // The last argument forces opening on locked layers, so objects there can
                        // still be opened for write.
                        DBObject _o = _myT.GetObject(_oi, OpenMode.ForWrite, false, true);
                        if (_o.GetType() == typeof(Polyline) && ((Polyline)_o).LayerId == _LayerOfBorderPolyLineId)
                        {
                            Polyline _aPL = (Polyline)_o;

                            Extents3d _tempLimits = _aPL.GeometricExtents;
                            Point3dCollection _tempLimitPoints = _aPL.dtGetPoints();

                            _aPL.Close();

                            _tempLimitPoints = _tempLimitPoints.dtRemoveDoops();

                            mInitialize._ed.dtZoomWindows(_tempLimits.MinPoint.Add(_tempLimits.MaxPoint.GetVectorTo(_tempLimits.MinPoint).MultiplyBy(1.1)), _tempLimits.MaxPoint.Add(_tempLimits.MinPoint.GetVectorTo(_tempLimits.MaxPoint).MultiplyBy(1.1)));

                            PromptSelectionResult _PSR = mInitialize._ed.dtSelectCrossingPolygon(_tempLimitPoints, "Objekte innerhalb des Bereichs wählen");
                            // A cancelled cut-out selection ends the cut-out pass for all
                            // remaining ids.
                            if (_PSR.Status != PromptStatus.OK) { break; }

                            foreach (ObjectId _oi2 in _PSR.dtToObjectIdCollection())
                            {
                                // Every object caught by the cut-out polygon is taken out of the
                                // result set if present.
                                if (_Ids.Contains(_oi2))
                                {
                                    _Ids.Remove(_oi2);
                                }
                            }
                            continue;
                        }

                        _o.Close();
                    }
                }

                //Der aktuelle Satz muss noch gefiltert werden: Mtexte und Dtexte zählen nur, wenn sie im Layerfilterbereich liegen

                foreach (ObjectId _oi in _Ids)
                {
                    // Texts count only on layers listed in SearchTextOnLayers, and attributes only
                    // for tags in SearchInAttributes, both compared upper-cased; any other object
                    // in the set is ignored.
                    DBObject _o = _myT.GetObject(_oi, OpenMode.ForWrite, false, true);
                    if ((_o.GetType() == typeof(DBText) || _o.GetType() == typeof(MText)) && _config.SearchTextOnLayers.dtToUpper().Contains(((Entity)_o).Layer.ToUpper()))
                    {
                        string _text = "";

                        if (_o.GetType() == typeof(DBText))  { _text = ((DBText)_o).TextString; } else { _text = ((MText)_o).Text; }

                        // A row is added only when _daten.Contains returns false for this UV name
                        // and text, so repeated runs over the same area do not add it again.
                        if (!_daten.Contains(_UVname, _text))
                        {
                            // The found text is passed for both text arguments, so applying the
                            // row changes nothing until it is edited.
                            _daten.Ersetzungstabelle.Add(new Zuordnung(_UVname, _text, _text));
                        }

                    }
                    else if (_o.GetType() == typeof(BlockReference))
                    {
                        Dictionary<string, string> _Attribs = ((BlockReference)_o).AttributeCollection.dtGetAttributes(_myT);
                        foreach (var attrib in _Attribs)
                        {
                            string _AttName = attrib.Key.ToUpper();
                            if (_config.SearchInAttributes.dtToUpper().Contains(_AttName))
                            {
                                if (!_daten.Contains(_UVname, attrib.Value))
                                {
                                    _daten.Ersetzungstabelle.Add(new Zuordnung(_UVname, attrib.Value, attrib.Value));
                                }
                            }
                        }

                    }
                    _o.Close();
                }
                // The table is written once, after all objects are collected.
                _daten.Save();
            }
        }
        /// <summary>
        /// Applies one UV's replacement table to the same kind of object set CreateDatenByContent
        /// collects and writes the results back. Each block whose configured attributes changed is
        /// marked with a red hatch rectangle.
        /// </summary>
        public static void ReplaceObjectsContent()
        {
            _Settings = Properties.Settings.Default;

            _myInit();

            SearchReplaceConfig _config = GetCurrentConfig();
            if (_config == null) { return; }

            SearchReplaceDaten _daten = GetCurrentDaten();
            if (_daten == null) { return; }

            using (Transaction _myT = mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptEntityResult _PR = mInitialize._ed.dtEntsel("Wählen Sie die Bezeichnung der UV: ", typeof(DBText));
                if (_PR.Status != PromptStatus.OK) { return; }

                DBText _UVname_txt = (DBText)_myT.GetObject(_PR.ObjectId, OpenMode.ForRead);
                string _UVname = _UVname_txt.TextString;

                _UVname_txt.Close();

                bool _AskForBorder = true;

                ObjectIdCollection _Ids = new ObjectIdCollection();

                bool _setLayerFilter = true;
                ObjectId _BorderPolyLineId = ObjectId.Null;
                ObjectId _LayerOfBorderPolyLineId = ObjectId.Null;

                string _Request = "Wählen Sie die Bereichsgrenze für die UV ";

                while (_AskForBorder == true)
                {
                    // Cleared at the start of each round and set again only after a successful
                    // selection, so cancelling either prompt ends the loop.
                    _AskForBorder = false;

                    _PR = mInitialize._ed.dtEntsel("\n" + _Request + _UVname, typeof(Polyline));
                    if (_PR.Status != PromptStatus.OK) { break; }

                    Polyline _aPL = (Polyline)_myT.GetObject(_PR.ObjectId, OpenMode.ForRead);

                    if (_setLayerFilter)
                    {
                        _Request = "Wählen Sie eine weitere Bereichsgrenze oder [Eingabe] für Keine für die UV ";
                        _BorderPolyLineId = _PR.ObjectId;
                        _LayerOfBorderPolyLineId = _aPL.LayerId;
                        _setLayerFilter = false;
                    }

                    Point3dCollection _tempLimitPoints = _aPL.dtGetPoints();
                    Extents3d _tempLimits = _aPL.GeometricExtents;

                    _aPL.Close();

                    _tempLimitPoints = _tempLimitPoints.dtRemoveDoops();

                    mInitialize._ed.dtZoomWindows(_tempLimits.MinPoint.Add(_tempLimits.MaxPoint.GetVectorTo(_tempLimits.MinPoint).MultiplyBy(1.1)), _tempLimits.MaxPoint.Add(_tempLimits.MinPoint.GetVectorTo(_tempLimits.MaxPoint).MultiplyBy(1.1)));

                    PromptSelectionResult _PSR = mInitialize._ed.dtSelectCrossingPolygon(_tempLimitPoints, "Objekte innerhalb des Bereichs wählen");
                    if (_PSR.Status != PromptStatus.OK) { break; }

                    _AskForBorder = true;

                    foreach(ObjectId _loi in _PSR.dtToObjectIdCollection())
                    {
                        _Ids.Add(_loi);
                    }
                }

                List<Point3dCollection> _SearchBorderList = new List<Point3dCollection>();

                //everything within that border is also part of the UV except the lines from whitin the selected border 
                    foreach (ObjectId _oi in _Ids.Cast<ObjectId>().ToList())
                    {
                        // Same cut-out pass as in CreateDatenByContent: other polylines on the
                        // first border's layer remove everything they cross from _Ids.
                        if (_oi != _BorderPolyLineId)
                        {
                            DBObject _o = _myT.GetObject(_oi, OpenMode.ForWrite, false, true);
                            if (_o.GetType() == typeof(Polyline) && ((Polyline)_o).LayerId == _LayerOfBorderPolyLineId)
                            {
                                Polyline _aPL = (Polyline)_o;

                                Extents3d _tempLimits = _aPL.GeometricExtents;
                                Point3dCollection _tempLimitPoints = _aPL.dtGetPoints();

                                _aPL.Close();

                                _tempLimitPoints = _tempLimitPoints.dtRemoveDoops();

                                mInitialize._ed.dtZoomWindows(_tempLimits.MinPoint.Add(_tempLimits.MaxPoint.GetVectorTo(_tempLimits.MinPoint).MultiplyBy(1.1)), _tempLimits.MaxPoint.Add(_tempLimits.MinPoint.GetVectorTo(_tempLimits.MaxPoint).MultiplyBy(1.1)));

                                PromptSelectionResult _PSR = mInitialize._ed.dtSelectCrossingPolygon(_tempLimitPoints, "Objekte innerhalb des Bereichs wählen");
                                if (_PSR.Status != PromptStatus.OK) { break; }

                                foreach (ObjectId _oi2 in _PSR.dtToObjectIdCollection())
                                {
                                    if (_Ids.Contains(_oi2))
                                    {
                                        _Ids.Remove(_oi2);
                                    }
                                }
                                continue;
                            }

                            _o.Close();
                        }
                    }

                //Der aktuelle Satz muss noch gefiltert werden: Mtexte und Dtexte zählen nur, wenn sie im Layerfilterbereich liegen

                foreach (ObjectId _oi in _Ids)
                {
                    // Opened for write because texts and attributes are changed in place.
                    DBObject _o = _myT.GetObject(_oi, OpenMode.ForWrite, false, true);
                    if ((_o.GetType() == typeof(DBText) || _o.GetType() == typeof(MText)) && _config.SearchTextOnLayers.dtToUpper().Contains(((Entity)_o).Layer.ToUpper()))
                    {
                        // MText is rewritten through Contents, which keeps formatting codes, so a
                        // row's Von must match the raw content including codes.
                        // CreateDatenByContent reads the plain Text instead.
                        if (_o.GetType() == typeof(DBText)) { ((DBText)_o).TextString = ReplaceContent(((DBText)_o).TextString, _UVname, _daten); } else { ((MText)_o).Contents = ReplaceContent(((MText)_o).Contents, _UVname, _daten); }
                    }
                    else if (_o.GetType() == typeof(BlockReference))
                    {
                        Dictionary<string, string> _Attribs = ((BlockReference)_o).AttributeCollection.dtGetAttributes(_myT);
                        // Only configured tags go into _NewAttribs, keyed upper-cased, so
                        // dtSetAttributes receives just those tags.
                        Dictionary<string, string> _NewAttribs = new Dictionary<string, string>();

                        bool _AttribChanged = false;

                        foreach (var attrib in _Attribs)
                        {
                            string _AttName = attrib.Key.ToUpper();
                            if (_config.SearchInAttributes.dtToUpper().Contains(_AttName))
                            {
                                _NewAttribs.Add(_AttName, ReplaceContent(attrib.Value, _UVname, _daten));
                                // Turns true as soon as one value differs and never returns to
                                // false.
                                _AttribChanged = _NewAttribs[_AttName] == attrib.Value ? _AttribChanged : true;
                            }
                        }
                        // Blocks whose configured values all stayed equal are neither written nor
                        // marked.
                        if (_AttribChanged)
                        {
                            ((BlockReference)_o).AttributeCollection.dtSetAttributes(_myT, _NewAttribs);

                            Extents3d _mbb = ((BlockReference)_o).GeometryExtentsBestFit();
                            // Triples the block's extents around their midpoint: extents
                            // (0,0)-(10,4) with midpoint (5,2) become (-10,-4)-(20,8).
                            _mbb.TransformBy(Matrix3d.Scaling(3.0, _mbb.MinPoint.dtGetMidPointTo(_mbb.MaxPoint)));

                            // A closed rectangle of five points, the last repeating the first; the
                            // two middle corners take Z 0.
                            Point3dCollection _Points = new Point3dCollection();
                            _Points.Add(_mbb.MinPoint);
                            _Points.Add(new Point3d(_mbb.MaxPoint.X, _mbb.MinPoint.Y, 0));
                            _Points.Add(_mbb.MaxPoint);
                            _Points.Add(new Point3d(_mbb.MinPoint.X, _mbb.MaxPoint.Y, 0));
                            _Points.Add(_mbb.MinPoint);

                            BlockTableRecord _msr = mInitialize._db.dtGetModelSpace(_myT);

                            // The polyline only serves as the hatch boundary; once the hatch is
                            // evaluated the polyline is erased, leaving just the red hatch around
                            // the block.
                            Polyline _newPL = _Points.dtCreatePolylineBy();
                            _msr.dtAppendEntity(_myT, _newPL);
                            Hatch _newHatch = _newPL.dtHatchIt();
                            _msr.dtAppendEntity(_myT, _newHatch);
                            _newHatch.EvaluateHatch(true);

                            // Color index 1 is red in the AutoCAD color index.
                            _newHatch.ColorIndex = 1;

                            _newHatch.Close();
                            _newPL.Erase(true);
                            _newPL.Close();
                            _msr.Close();
                        }
                    }
                    _o.Close();
                }
                // Commit keeps the changed texts, attributes and hatches; a transaction disposed
                // without it discards them.
                _myT.Commit();
            }
        }

        /// <summary>
        /// Applies every row whose UVName matches the UV name ignoring case, in table order. Each
        /// row is a case-sensitive string.Replace on the running result, so rows A→B then B→C turn
        /// "A" into "C".
        /// </summary>
        private static string ReplaceContent(string _Content, string _UVname, SearchReplaceDaten _daten)
        {
            // UV names are compared upper-cased, so "uv1" and "UV1" select the same rows.
            List<Zuordnung> _zs = _daten.Ersetzungstabelle.Where(to => to.UVName.ToUpper() == _UVname.ToUpper()).ToList();
            foreach (Zuordnung _z in _zs)
            {
                // Entries with a null or empty Von or a null Nach are skipped, since string.Replace
                // would reject or misuse them.
                if (!string.IsNullOrEmpty(_z.Von) && _z.Nach != null) { _Content = _Content.Replace(_z.Von, _z.Nach); }
            }
            return _Content;
        }

        /// <summary>
        /// Stores the drawing folder plus the standard config file name as SR_LastConfigFile and
        /// saves the settings. It then returns whatever SearchReplaceConfig.SelectDaten yields for
        /// the editor.
        /// </summary>
        private static SearchReplaceConfig GetCurrentConfig()
        {
            string _CurrPath = ((string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("DWGPREFIX"));
            // A backslash is appended only when missing, so the file name is neither glued onto
            // the folder name nor preceded by a doubled separator.
            _CurrPath += _CurrPath.EndsWith("\\") ? "" : "\\";
            // Only the file name of the standard config path is used; its folder is replaced by
            // the drawing's folder.
            FileInfo _SRCfn = new FileInfo(SearchReplaceConfig.StandardConfigFullName);
            string _LastFile = _CurrPath + _SRCfn.Name;
            _Settings.SR_LastConfigFile = _LastFile;
            _Settings.Save();

            return SearchReplaceConfig.SelectDaten(mInitialize._ed);
        }

        /// <summary>
        /// Same steps as GetCurrentConfig for the data file: drawing folder plus the standard data
        /// file name go into SR_LastDatenFile before SearchReplaceDaten.SelectDaten is called.
        /// </summary>
        private static SearchReplaceDaten GetCurrentDaten()
        {
            string _CurrPath = ((string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("DWGPREFIX"));
            _CurrPath += _CurrPath.EndsWith("\\") ? "" : "\\";
            FileInfo _SRDfn = new FileInfo(SearchReplaceDaten.StandardConfigFullName);
            string _LastFile = _CurrPath + _SRDfn.Name;
            _Settings.SR_LastDatenFile = _LastFile;
            _Settings.Save();

            return SearchReplaceDaten.SelectDaten(mInitialize._ed);

        }

    }
}
