/*
 * Extension helpers for AutoCAD layouts: listing, finding, creating and copying paper-space
 * layouts, switching a layout's plot device, freezing a layer in a layout's viewports and tracing
 * a viewport's view rectangle. The name lookups all go through dtGetLayouts, which reads the
 * layout dictionary inside the caller's transaction and skips the model layout, so callers need an
 * open transaction on the same database. dtLayoutCopy reuses that lookup on a temporary database,
 * and dtReplacePC3 relies on GetPrintAreaSize to compare printable areas.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using csExtensions;
using acObjectExtensions;

namespace AcObjectExtensions
{
    internal static class _Layout
    {
        /// <summary>
        /// Flattens the name-to-id map from the overload below into a list of its ids, in the map's
        /// enumeration order.
        /// </summary>
        internal static List<ObjectId> dtGetLayouts(this Database _db, Transaction _tr, bool _ObjectIdsOnly)
        {
            List<ObjectId> nLayouts = new List<ObjectId>();
            foreach (KeyValuePair<string, ObjectId> kvp in _db.dtGetLayouts(_tr)) nLayouts.Add(kvp.Value);
            return nLayouts;
        }
        /// <summary>
        /// Walks the layout dictionary and keys each live layout by its LayoutName. The model entry
        /// is skipped by comparing the upper-cased key with MODEL, so any casing of it is excluded;
        /// erased entries are skipped, and each remaining layout is opened only long enough to read
        /// its name.
        /// </summary>
        internal static Dictionary<string, ObjectId> dtGetLayouts(this Database _db, Transaction _tr)
        {
            Dictionary<string, ObjectId> nLayouts = new Dictionary<string, ObjectId>();
            ObjectId layoutDictId = _db.LayoutDictionaryId;
            DBDictionary layoutDict = (DBDictionary)_tr.GetObject(layoutDictId, OpenMode.ForRead);
            foreach (DBDictionaryEntry kvp in layoutDict)
            {
                ObjectId layoutId;
                if (kvp.Key.ToString().ToUpper() == "MODEL") continue;
                layoutId = kvp.Value;
                if (!layoutId.IsErased)
                {
                    Layout layout = (Layout)layoutId.Open(OpenMode.ForRead);
                    nLayouts.Add(layout.LayoutName, layoutId);
                    layout.Close();
                }
            }
            layoutDict.Close();
            layoutDict.Dispose();
            return nLayouts;
        }
        /// <summary>
        /// Copies a layout under a new name by a round trip through a temporary database: the
        /// layout is cloned out, renamed there, then cloned back into the source database's layout
        /// dictionary. Renaming the temporary copy leaves the source layout's name untouched. If no
        /// layout with the original name reaches the temporary database, the dictionary lookup
        /// below throws KeyNotFoundException.
        /// </summary>
        internal static void dtLayoutCopy(this Layout _cLayout, Transaction _tr, string _NewName)
        {
            ObjectIdCollection layoutIds = new ObjectIdCollection();
            layoutIds.Add(_cLayout.ObjectId);
            Database tempDB = new Database(true, true);
            IdMapping mapping = new IdMapping();
            mapping.DestinationDatabase = tempDB;
            try
            {
                _cLayout.Database.WblockCloneObjects(layoutIds,
                    tempDB.LayoutDictionaryId, mapping,
                    DuplicateRecordCloning.Replace, false);
            }
            catch(Exception ex) { }
            layoutIds = new ObjectIdCollection();
            using (Transaction tr = tempDB.TransactionManager.StartTransaction())
            {
                // The clone keeps the source layout's name, so it is found under that name before
                // being renamed.
                Dictionary<string, ObjectId> tempDbLayouts = tempDB.dtGetLayouts(tr);
                //Rename layout 
                layoutIds.Add(tempDbLayouts[_cLayout.LayoutName]);
                Layout tLayout = (Layout)tr.GetObject(tempDbLayouts[_cLayout.LayoutName], OpenMode.ForWrite);
                tLayout.LayoutName = _NewName;
                tLayout.Close();
                tr.Commit();
            }

            // A fresh mapping targets the source database for the return clone. The temporary
            // database is disposed whether this clone succeeds or fails, and a failure is
            // rethrown.
            mapping = new IdMapping();
            Database dBase = _cLayout.Database;
            mapping.DestinationDatabase = dBase;
            try
            {
                tempDB.WblockCloneObjects(layoutIds,
                    dBase.LayoutDictionaryId, mapping,
                    DuplicateRecordCloning.Replace, false);
            }
            catch (Exception ex) { tempDB.Dispose(); throw; }
            tempDB.Dispose();
        }
        /// <summary>
        /// Switches the layout to the named plot device and picks the paper whose printable area
        /// best matches the old one. The old printable area is measured before the switch, then
        /// each canonical media name of the new device is set in turn and measured. A candidate
        /// wins only if it is closer than the best so far and both dimensions, in either
        /// orientation, pass dtEqual with 50 against the old ones. Returns false only when the
        /// limits cannot form extents; a device not in the list leaves the layout unchanged and
        /// returns true.
        /// </summary>
        internal static bool dtReplacePC3(this Layout _layout, string _StandardPC3)
        {
            Dictionary<string, Dictionary<string, Point2d>> dPC3 = new Dictionary<string, Dictionary<string, Point2d>>();
            Extents3d le3d = new Extents3d();
            Extents2d le2d = _layout.Limits;
            try
            {
                le3d = new Extents3d(le2d.MinPoint.dtToPoint3d(), le2d.MaxPoint.dtToPoint3d());
            }
            catch { return false; }
            string newName = _StandardPC3;
            PlotSettingsValidator psV = PlotSettingsValidator.Current;
            var psList = psV.GetPlotDeviceList();
            if (psList.Contains(newName))
            {
                //if is PC3 
                Point2d pSize = GetPrintAreaSize(_layout.PlotPaperSize, _layout.PlotPaperMargins);
                // The layout serves as its own PlotSettings, so the validator writes straight into
                // it once UpgradeOpen has made it writable.
                PlotSettings ps = _layout;
                _layout.UpgradeOpen();
                psV.SetPlotConfigurationName(ps, newName, null);
                var pMediaList = psV.GetCanonicalMediaNameList(ps);
                // The starting best distance comes from the new device's default paper size rather
                // than its printable area, and that default paper is kept when no candidate
                // passes.
                double minDist = ps.PlotPaperSize.GetDistanceTo(pSize);
                string selMedia = ps.CanonicalMediaName;
                if (dPC3.ContainsKey(newName))
                {
                    Dictionary<string, Point2d> pcDict = dPC3[newName];
                    foreach (string media in pcDict.Keys)
                    {
                        Point2d pDist = pcDict[media];
                        if (pDist.GetDistanceTo(pSize) < minDist)
                        {
                            if ((pDist.X.dtEqual(pSize.X, 50d) && pDist.Y.dtEqual(pSize.Y, 50d)) ||
                                 (pDist.Y.dtEqual(pSize.X, 50d) && pDist.X.dtEqual(pSize.Y, 50d)))
                            {
                                minDist = pDist.GetDistanceTo(pSize);
                                selMedia = media;
                            }
                        }
                    }
                }
                else
                {
                    Dictionary<string, Point2d> pcDict = new Dictionary<string, Point2d>();
                    foreach (string media in pMediaList)
                    {
                        // Setting each media changes PlotPaperSize and PlotPaperMargins, which is
                        // how each candidate's printable area is read.
                        psV.SetCanonicalMediaName(ps, media);
                        if (!pcDict.ContainsKey(media))
                        {
                            Point2d pDist = GetPrintAreaSize(ps.PlotPaperSize, ps.PlotPaperMargins);
                            pcDict.Add(media, pDist);
                            if (pDist.GetDistanceTo(pSize) < minDist)
                            {
                                if ((pDist.X.dtEqual(pSize.X, 50d) && pDist.Y.dtEqual(pSize.Y, 50d))
                                    || (pDist.Y.dtEqual(pSize.X, 50d) && pDist.X.dtEqual(pSize.Y, 50d)))
                                {
                                    minDist = pDist.GetDistanceTo(pSize);
                                    selMedia = media;
                                }
                            }
                        }
                    }
                    dPC3.Add(newName, pcDict);
                }
                // The loop leaves the last tried media set, so the chosen one is applied again
                // here before the lists are refreshed.
                psV.SetCanonicalMediaName(ps, selMedia);
                psV.RefreshLists(ps);
            }
            return true;
        }
        /// <summary>
        /// Subtracts the summed margins from the paper size. Example: paper 297 by 210 with margin
        /// extents from (5,10) to (5,10) gives 287 by 190.
        /// </summary>
        private static Point2d GetPrintAreaSize(Point2d _pSize, Extents2d _pMargins)
        {
            Point2d minMar = _pMargins.MinPoint;
            Point2d maxMar = _pMargins.MaxPoint;
            double x = minMar.X + maxMar.X; //Left + Right
            double y = minMar.Y + maxMar.Y; //Top + Bottom
            return new Point2d(_pSize.X - x,_pSize.Y - y); //Total PrintArea
        }
        /// <summary>
        /// Adds one layer to the frozen set of every viewport from GetViewports; the existing
        /// frozen layers are read first and passed back with the new id, so earlier freezes are
        /// kept.
        /// </summary>
        internal static void dtFreezeLayerInAllViewPorts(this Layout _layout, Transaction _tr, ObjectId _LayerToFreezeId)
        {
            ObjectIdCollection vportIds = _layout.GetViewports();
            foreach (ObjectId vportId in vportIds)
            {
                Viewport vport = (Viewport)_tr.GetObject(vportId, OpenMode.ForWrite);
                ObjectIdCollection frozen = vport.GetFrozenLayers();
                frozen.Add(_LayerToFreezeId); //New to freeze
                vport.FreezeLayersInViewport(frozen.GetEnumerator());
                vport.Close();
            }
        }
        /// <summary>
        /// Characters listed as not allowed in a layout name, each held as a one-character string.
        /// </summary>
        internal static List<string> _InvalidLayoutNameCharActers = new List<string>() { "<", ">", @"\", @"""", ":", ";", "?", @"*", @"|", ",", "=", "'" };

        /// <summary>
        /// Returns the existing layout whose name matches case-insensitively; otherwise creates a
        /// paper-space block record and a layout bound to it. The record is added to the block
        /// table and the transaction before its id is handed to AddToLayoutDictionary. A new layout
        /// keeps the exact casing given.
        /// </summary>
        internal static ObjectId dtAddLayout(this Database _db, Transaction _tr, string _LayoutName)
        {
            ObjectId lId = ObjectId.Null;
            var lts = _db.dtGetLayouts(_tr);
            lts = lts.dtKeyToUpper();
            if (lts.ContainsKey(_LayoutName.ToUpper())) return lts[_LayoutName.ToUpper()];
            // Create a new layout
            BlockTableRecord btr = new BlockTableRecord();
            btr.Name = "*Paper_Space";
            // Add the new block table record to the block table
            BlockTable bT = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForWrite);
            bT.Add(btr);
            _tr.AddNewlyCreatedDBObject(btr, true);
            // Add the layout to the Dictionary
            // and set its properties

            ObjectId btrId = btr.ObjectId; btr.Close();
            Layout acLyt = new Layout();
            acLyt.LayoutName = _LayoutName;
            acLyt.AddToLayoutDictionary(_db, btrId);
            _tr.AddNewlyCreatedDBObject(acLyt, true);
            lId = acLyt.ObjectId; acLyt.Close();
            return lId;
        }
        /// <summary>
        /// Case-insensitive lookup; returns ObjectId.Null when no layout matches.
        /// </summary>
        internal static ObjectId dtGetLayout(this Database _db, Transaction _tr, string _LayoutName)
        {
            ObjectId lId = ObjectId.Null;
            var lts = _db.dtGetLayouts(_tr);
            lts = lts.dtKeyToUpper();
            if (lts.ContainsKey(_LayoutName.ToUpper())) return lts[_LayoutName.ToUpper()];
            return lId;
        }
        internal static bool dtExist(this Database _db, Transaction _tr, string _LayoutName)
        {
            var lts = _db.dtGetLayouts(_tr);
            lts = lts.dtKeyToUpper();
            return lts.ContainsKey(_LayoutName.ToUpper());
        }
        /// <summary>
        /// Returns the corners of the viewport's view in model space as an axis-aligned rectangle
        /// around ViewCenter, ordered lower-left, lower-right, upper-right, upper-left.
        /// </summary>
        internal static Point3dCollection dtDumpViewPortToModelspace(this Viewport _vp)
        {
            Point3d ViewPortCenter = _vp.ViewCenter.dtToPoint3d();
            double HightInModelspace = _vp.ViewHeight;
            // Width follows the viewport's paper aspect ratio. Example: ViewHeight 100, Height 50,
            // Width 80 give width 160, so corners lie 80 across and 50 up or down from the centre.
            // A Height of zero makes the width infinite or NaN.
            double width = ((HightInModelspace / _vp.Height) * _vp.Width);
            double horiz = width / 2;
            double hight = HightInModelspace / 2;
            Point3dCollection dumpPoints = new Point3dCollection();
            dumpPoints.Add(ViewPortCenter.Add(new Vector3d(0 - horiz, 0 - hight, 0)));
            dumpPoints.Add(ViewPortCenter.Add(new Vector3d(0 + horiz, 0 - hight, 0)));
            dumpPoints.Add(ViewPortCenter.Add(new Vector3d(0 + horiz, 0 + hight, 0)));
            dumpPoints.Add(ViewPortCenter.Add(new Vector3d(0 - horiz, 0 + hight, 0)));
            return dumpPoints;
        }
    }

}
