/*
 * Works with paper-space layouts. It lists them from the database's layout dictionary, finds or
 * creates one by name, copies a layout under a new name, and switches its plot device to the paper
 * closest to the current printable area. It also freezes a layer in every viewport and computes a
 * viewport's model-space corners. dtGetLayouts is the common source that dtAddLayout, dtGetLayout,
 * dtExist and dtLayoutCopy build on; the name lookups upper-case the requested name and look it up
 * in the keys returned by dtKeyToUpper. dtLayoutCopy passes through a scratch Database, so its
 * clone out, rename and clone back must run in that order.
 */
using acObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using _Double = csExtensions._Double;

namespace AcObjectExtensions
{
    //------------------------------------------------------------------------------
    // Erweiterungsmethoden für das Layout
    //------------------------------------------------------------------------------
    public static class _Layout
    {
        /// <summary>
        /// Characters treated as invalid in layout names, each kept as a one-character string.
        /// </summary>
        public static List<string> _InvalidLayoutNameCharActers = new List<string> { @"<", @">", @"\", "\"", @":", @";", @"?", @"*", @"|", @",", @"=", @"'" };

        /// <summary>
        /// The bool only selects this overload; the result is the values of dtGetLayouts(_db, _tr)
        /// in that dictionary's enumeration order.
        /// </summary>
        public static List<ObjectId> dtGetLayouts(this Database _db, Transaction _tr, bool _ObjectIdsOnly)
        {
            List<ObjectId> _Layouts = new List<ObjectId>();
            foreach (KeyValuePair<string, ObjectId> kvp in dtGetLayouts(_db, _tr))
            {
                _Layouts.Add(kvp.Value);
            }

            return _Layouts;
        }

        public static Dictionary<string, ObjectId> dtGetLayouts(this Database _db, Transaction _tr)
        {
            Dictionary<string, ObjectId> _Layouts = new Dictionary<string, ObjectId>();

            // Ein DBObjekt erstellen und im Lesemodus öffnen
            ObjectId _LayoutDictID = _db.LayoutDictionaryId;
            // The two false arguments are openErased and forceOpenOnLockedLayer.
            DBDictionary _LayoutDict = (DBDictionary)(_tr.GetObject(_LayoutDictID, OpenMode.ForRead, false, false));

            // Abhängig des Layouttyp verschiede Aktionen durchführen
            foreach (DBDictionaryEntry entry in _LayoutDict)
            {
                // The key is compared upper-cased, so "Model" in any casing is skipped and only
                // paper-space layouts are returned.
                if (entry.Key.ToString().ToUpper() != "MODEL")
                {
                    ObjectId _NLayoutID = entry.Value;
                    // Erased entries are left out.
                    if (!_NLayoutID.IsErased)
                    {
                        // Opened directly with ObjectId.Open, not through the transaction, and
                        // closed again right after its name is read; the dictionary is keyed by
                        // LayoutName, not the entry key, and Add throws if a name repeats.
                        Layout _layout = (Layout)(_NLayoutID.Open(OpenMode.ForRead));

                        _Layouts.Add(_layout.LayoutName, _NLayoutID);
                        _layout.Close();
                    }
                }
            }

            _LayoutDict.Close();
            _LayoutDict.Dispose();

            return _Layouts;
        }

        /// <summary>
        /// The layout is copied out to a new empty database, renamed there and copied back, so the
        /// copy arrives in the source under _NewName next to the unchanged original.
        /// </summary>
        public static void dtLayoutCopy(this Layout _cLayout, Transaction _tr, string _NewName)
        {

            ObjectIdCollection _LayoutArray = new ObjectIdCollection();
            _LayoutArray.Add(_cLayout.ObjectId);
            // The arguments build a default drawing that has no document attached.
            Database _ddb = new Database(true, true);
            IdMapping _Idmap = new IdMapping();
            _Idmap.DestinationDatabase = _ddb;

            try
            {
                // Exceptions are swallowed, so a failed clone only shows at the lookup below,
                // which then throws KeyNotFoundException.
                _cLayout.Database.WblockCloneObjects(_LayoutArray, _ddb.LayoutDictionaryId, _Idmap, DuplicateRecordCloning.Ignore, false);
            }
            catch { }

            _LayoutArray = new ObjectIdCollection();
            using (Transaction _ltr = _ddb.TransactionManager.StartTransaction())
            {
                Dictionary<string, ObjectId> _ddbLayouts = _ddb.dtGetLayouts(_ltr);

                // The clone keeps its original name in the scratch database, so that name finds
                // it.
                _LayoutArray.Add(_ddbLayouts[_cLayout.LayoutName]);

                Layout _DDBLayout = (Layout)(_ltr.GetObject(_ddbLayouts[_cLayout.LayoutName], OpenMode.ForWrite));
                // Renaming before cloning back means the object brought into the source database
                // already has the new name.
                _DDBLayout.LayoutName = _NewName;
                _DDBLayout.Close();

                _ltr.Commit();
                _ltr.Dispose();
            }

            _Idmap = new IdMapping();
            {
                Database _cdb = _cLayout.Database;
                _Idmap.DestinationDatabase = _cdb;

                try
                {
                    // The layout is cloned back into the source layout dictionary; the scratch
                    // database is disposed on both the failure path (before rethrow) and the
                    // success path.
                    _ddb.WblockCloneObjects(_LayoutArray, _cdb.LayoutDictionaryId, _Idmap, DuplicateRecordCloning.Ignore, false);
                }
                catch
                {
                    _ddb.Dispose();
                    throw;
                }

                _ddb.Dispose();
            }
        }

        /// <summary>
        /// Does nothing unless _StandardPC3 is in the validator's device list. If it is, the device
        /// is set and the canonical media whose printable area is nearest the layout's former
        /// printable area is chosen. A candidate counts only if it beats the best distance so far
        /// and both sides pass _Double.dtEqual at 50 in either orientation. Returns false only when
        /// building extents from Limits throws, and true in every other case, including an unlisted
        /// device.
        /// </summary>
        public static bool dtReplacePC3(this Layout _layout, string _StandardPC3)
        {
            // The cache is a new empty local on each call, so the ContainsKey check below is false
            // and the else branch is the one that runs.
            Dictionary<string, Dictionary<string, Point2d>> PC3_MEDIAINXERLIST = new Dictionary<string, Dictionary<string, Point2d>>();

            Extents3d _ExtendsOverall = new Extents3d();

            Extents2d _Extents = _layout.Limits;
            try
            {
                _ExtendsOverall = new Extents3d(_Point.dtToPoint3d(_Extents.MinPoint), _Point.dtToPoint3d(_Extents.MaxPoint));
            }
            catch
            {
                return false;
            }

            string _PCName = _StandardPC3;
            PlotSettingsValidator _PSV = PlotSettingsValidator.Current;

            // StandardPC3 List of device names
            StringCollection _PC3Devices = _PSV.GetPlotDeviceList();
            if (_PC3Devices.Contains(_PCName))
            {
                // The reference printable area is measured before the device switch changes the
                // paper.
                Point2d _PSize = GetPrintAreaSize(_layout.PlotPaperSize, _layout.PlotPaperMargins);

                // Layout derives from PlotSettings, so the validator edits the layout itself.
                PlotSettings _PLS = _layout;
                _layout.UpgradeOpen();
                _PSV.SetPlotConfigurationName(_PLS, _PCName, null);
                StringCollection _MediaNames = _PSV.GetCanonicalMediaNameList(_PLS);

                // The starting best is the distance from the new device's current full paper size
                // to the reference; a candidate must be closer than that. For example, a reference
                // of (400,277) and a candidate of (410,287) are sqrt(100+100), about 14.1, apart.
                double _smallestDistance = _PLS.PlotPaperSize.GetDistanceTo(_PSize);
                string _nearCanonicalMediaName = _PLS.CanonicalMediaName;

                if (PC3_MEDIAINXERLIST.ContainsKey(_PCName))
                {
                    Dictionary<string, Point2d> _PCListenEintrag = PC3_MEDIAINXERLIST[_PCName];

                    foreach (string s in _PCListenEintrag.Keys)
                    {
                        Point2d p = _PCListenEintrag[s];
                        if (p.GetDistanceTo(_PSize) < _smallestDistance)
                        {
                            if ((_Double.dtEqual(p.X, _PSize.X, 50) && _Double.dtEqual(p.Y, _PSize.Y, 50)) ||
                                (_Double.dtEqual(p.Y, _PSize.X, 50) && _Double.dtEqual(p.X, _PSize.Y, 50)))
                            {
                                _smallestDistance = p.GetDistanceTo(_PSize);
                                _nearCanonicalMediaName = s;
                            }
                        }
                    }
                }
                else
                {
                    Dictionary<string, Point2d> _PC3EINTRAG = new Dictionary<string, Point2d>();

                    // All the Media in this plotdevice
                    foreach (string _canonicalMediaName in _MediaNames)
                    {
                        // Each media is set on the layout so its size and margins can be read; the
                        // last one stays set until the choice is applied below.
                        _PSV.SetCanonicalMediaName(_PLS, _canonicalMediaName);

                        if (!_PC3EINTRAG.ContainsKey(_canonicalMediaName))
                        {
                            Point2d _PSizeC = GetPrintAreaSize(_PLS.PlotPaperSize, _PLS.PlotPaperMargins);
                            _PC3EINTRAG.Add(_canonicalMediaName, _PSizeC);

                            if (_PSizeC.GetDistanceTo(_PSize) < _smallestDistance)
                            {
                                // The swapped test lets a portrait media match a landscape
                                // reference, for example 277x400 against 400x277.
                                if ((_Double.dtEqual(_PSizeC.X, _PSize.X, 50) && _Double.dtEqual(_PSizeC.Y, _PSize.Y, 50)) ||
                                    (_Double.dtEqual(_PSizeC.Y, _PSize.X, 50) && _Double.dtEqual(_PSizeC.X, _PSize.Y, 50)))
                                {
                                    _smallestDistance = _PSizeC.GetDistanceTo(_PSize);
                                    _nearCanonicalMediaName = _canonicalMediaName;
                                }
                            }


                        }
                    }

                    PC3_MEDIAINXERLIST.Add(_PCName, _PC3EINTRAG);
                }

                // If no candidate qualified, this restores the media that was current right after
                // the device switch.
                _PSV.SetCanonicalMediaName(_PLS, _nearCanonicalMediaName);
                _PSV.RefreshLists(_PLS);
            }

            return true;
        }

        /// <summary>
        /// Treats the margin extents as distances: MinPoint as left and bottom, MaxPoint as right
        /// and top. Paper (297,210) with margins min (5,5) and max (5,10) gives 297-10=287 by
        /// 210-15=195.
        /// </summary>
        private static Point2d GetPrintAreaSize(Point2d _pSize, Extents2d _pMargins)
        {
            Point2d _PMiPoint = _pMargins.MinPoint;
            Point2d _PMaPoint = _pMargins.MaxPoint;

            double _Width = _PMiPoint.X + _PMaPoint.X;
            double _Height = _PMiPoint.Y + _PMaPoint.Y;

            return new Point2d(_pSize.X - _Width, _pSize.Y - _Height);
        }

        public static void dtFreezeLayerInAllViewPorts(this Layout _layout, Transaction _tr, ObjectId _LayerToFreezeId)
        {
            // For each viewport, the layer is appended to that viewport's current frozen list, and
            // the whole list is applied again.
            ObjectIdCollection _Viewports = _layout.GetViewports();

            foreach (ObjectId _VPId in _Viewports)
            {
                Viewport _VP = (Viewport)(_tr.GetObject(_VPId, OpenMode.ForWrite));

                ObjectIdCollection _FrozenLayers = _VP.GetFrozenLayers();
                _FrozenLayers.Add(_LayerToFreezeId);

                _VP.FreezeLayersInViewport(_FrozenLayers.GetEnumerator());
                _VP.Close();
            }
        }

        /// <summary>
        /// Returns the id of an existing layout when the upper-cased name matches. Otherwise it
        /// creates a new paper-space block record and a Layout bound to it, and adds both to the
        /// transaction.
        /// </summary>
        public static ObjectId dtAddLayout(this Database _db, Transaction _tr, string _LayoutName)
        {
            ObjectId _LayoutId = ObjectId.Null;

            // Alle gerade vorhandenen Layouts holen.
            Dictionary<string, ObjectId> _ExistingLayouts = _db.dtGetLayouts(_tr);
            _ExistingLayouts = _ExistingLayouts.dtKeyToUpper();

            // Enthält das Dictionary das neue Layout, das geschriebenen werden soll?
            // Wenn ja, dann der ObjectId zurückgeben
            if (_ExistingLayouts.ContainsKey(_LayoutName.ToUpper()))
            {
                return _ExistingLayouts[_LayoutName.ToUpper()];
            }

            // Datenbank-Variablen für das neue Layout anlegen
            BlockTableRecord _PSTableRecord = new BlockTableRecord();

            //Der Name des Layouts wird in der Blocktabelle als *Paper_Space gespeichert, mit steigender Nummer für neue Layoutnamen
            _PSTableRecord.Name = BlockTableRecord.PaperSpace;

            //Eine Modifikation des Blocktable ist notwendig, dieser muss im Schreipmodus geöffnet werden
            BlockTable _PSTable = (BlockTable)(_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite));

            // Blocktabelleneintrag in die Blocktabelle hängen und der aktuellen Transaktion zufügen
            _PSTable.Add(_PSTableRecord);
            // The record must be in the block table and the transaction before its ObjectId is
            // read on the next line.
            _tr.AddNewlyCreatedDBObject(_PSTableRecord, true);

            // Da es sich bei dem Layout um ein Blockref handelt, muss die ObjectId, ähnlich wie bei einem Block, im Blockref gespeichert werden
            ObjectId _Objid = _PSTableRecord.ObjectId;
            _PSTableRecord.Close();

            // Ein Layoutobjekt anlegen und die Paperspaceblöcke zuweisen
            Layout _NewLayout = new Layout();
            // The name is set before AddToLayoutDictionary, which files the layout under it.
            _NewLayout.LayoutName = _LayoutName;

            // in den Layoutdictionary hängen
            _NewLayout.AddToLayoutDictionary(_db, _Objid);

            // Der Transaktion zufügen
            _tr.AddNewlyCreatedDBObject(_NewLayout, true);

            // The id is read only after the layout is in the dictionary and the transaction.
            _LayoutId = _NewLayout.ObjectId;
            _NewLayout.Close();
            return _LayoutId;
        }

        /// <summary>
        /// Returns ObjectId.Null when nothing matches; because dtGetLayouts skips Model, a request
        /// for "Model" also returns Null.
        /// </summary>
        public static ObjectId dtGetLayout(this Database _db, Transaction _tr, string _LayoutName)
        {
            ObjectId _LayoutId = ObjectId.Null;

            // Alle gerade vorhandenen Layouts holen.

            Dictionary<string, ObjectId> _ExistingLayouts = _db.dtGetLayouts(_tr);
            _ExistingLayouts = _ExistingLayouts.dtKeyToUpper();

            if (_ExistingLayouts.ContainsKey(_LayoutName.ToUpper()))
            {
                return _ExistingLayouts[_LayoutName.ToUpper()];
            }

            return _LayoutId;
        }

        /// <summary>
        /// Case-insensitive in the same way as dtGetLayout, and false for "Model".
        /// </summary>
        public static bool dtExist(this Database _db, Transaction _tr, string _LayoutName)
        {
            // Alle gerade vorhandenen Layouts holen.

            Dictionary<string, ObjectId> _ExistingLayouts = _db.dtGetLayouts(_tr);
            _ExistingLayouts = _ExistingLayouts.dtKeyToUpper();

            return _ExistingLayouts.ContainsKey(_LayoutName.ToUpper());
        }

        /// <summary>
        /// ViewHeight is the model-space height; the width is scaled by the viewport's paper
        /// aspect. For example, ViewHeight 100, Height 50 and Width 80 give a width of 160 and
        /// corners at ±80, ±50 around ViewCenter, counter-clockwise from lower left. A Height of
        /// zero yields infinite or NaN values, not an exception.
        /// </summary>
        public static Point3dCollection dtDumpViewPortToModelspace(this Viewport _vp)
        {
            Point3d _Center = _vp.ViewCenter.dtToPoint3d();
            double _HighInModelSpaxce = _vp.ViewHeight;
            double _WidthInModelSpace = (_HighInModelSpaxce / _vp.Height) * _vp.Width;
            double _WidthH = _WidthInModelSpace / 2;
            double _HighH = _HighInModelSpaxce / 2;

            Point3dCollection _Points = new Point3dCollection();
            _Points.Add(_Center.Add(new Vector3d(-_WidthH, -_HighH, 0)));
            _Points.Add(_Center.Add(new Vector3d(_WidthH, -_HighH, 0)));
            _Points.Add(_Center.Add(new Vector3d(_WidthH, _HighH, 0)));
            _Points.Add(_Center.Add(new Vector3d(-_WidthH, _HighH, 0)));

            return _Points;
        }
    }
}
