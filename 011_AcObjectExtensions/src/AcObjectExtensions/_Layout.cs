/*
 * Extension methods for paper-space layouts and viewports. dtGetLayouts builds the name-to-id map
 * of every layout except Model, and the add, get and exist lookups reuse it with upper-cased keys,
 * so layout names match without regard to case. dtLayoutCopy copies a layout through a temporary
 * database, renaming it there and cloning it back. dtReplacePC3 moves a layout to another plot
 * device and picks that device's paper size closest to the old printable area. Further helpers
 * freeze a layer in every viewport of a layout and turn a viewport's view into four corner points.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Runtime;

using csExtensions;



namespace AcObjectExtensions
{
    static class _Layout
    {
        /// <summary>
        /// Returns only the ids from dtGetLayouts, in the dictionary's enumeration order. The bool
        /// parameter does not affect the result.
        /// </summary>
        internal static List<ObjectId> dtGetLayouts(this Database _db, Transaction _tr, bool _ObjectIdsOnly)
        {
            List<ObjectId> _Layouts = new List<ObjectId>();
            foreach (KeyValuePair<string, ObjectId> _cId in _db.dtGetLayouts(_tr))
            {
                _Layouts.Add(_cId.Value);
            }
            return _Layouts;
        }


        /// <summary>
        /// Return Dic with KeyValuePairs [LayoutName,LayoutId]
        /// </summary>
        /// <param name="_db"> Database</param>
        /// <param name="_tr"> Transaction </param>
        internal static Dictionary<string, ObjectId> dtGetLayouts(this Database _db, Transaction _tr)
        {
            Dictionary<string, ObjectId> _Layouts = new Dictionary<string, ObjectId>();
            // The layout dictionary is opened for read through the transaction. Each layout, in
            // contrast, is opened and closed directly by id.
            DBDictionary _dict = (DBDictionary)_tr.GetObject(_db.LayoutDictionaryId, OpenMode.ForRead, false, false);
            ObjectId _Id;
            Layout _Layout;

            foreach (DBDictionaryEntry de in _dict)
            {
                // The Model entry is skipped whatever its case, so none of the lookups below can
                // return the model-space layout.
                if (de.Key.ToString().ToUpper() != "MODEL")
                {

                    _Id = de.Value;

                    if (!_Id.IsErased)
                    {
                        _Layout = (Layout)_Id.Open(OpenMode.ForRead);
                        // The keys are each layout's own LayoutName, not the dictionary key. Add
                        // throws if two layouts report the same name.
                        _Layouts.Add(_Layout.LayoutName, _Id);
                        _Layout.Close();
                    }
                }
            }
            _dict.Close();
            _dict.Dispose();
            return  _Layouts;
        }
          
         
        /// <summary>
        /// Copy a Layout under a new name
        /// </summary>
        /// <param name="_cLayout"> Layout to copy</param>
        /// <param name="_NewName"> new LayoutName </param>
        /// <remarks>Copy a Layout from its database to a temporary database.
        /// Rename it in the temp. database and move it back to the layout's database.</remarks>
        internal static void dtLayoutCopy(this Layout _cLayout, Transaction _tr, string _NewName)
        {
            ObjectIdCollection _ObjIdColl = new ObjectIdCollection();
            _ObjIdColl.Add(_cLayout.ObjectId);

            Database _dbTemp = new Database(true, true);
            IdMapping _IDMap = new IdMapping();
            _IDMap.DestinationDatabase = _dbTemp;
            try
            {
                // An exception from this first clone is swallowed. In that case the lookup by the
                // old name below throws KeyNotFoundException.
                _cLayout.Database.WblockCloneObjects(_ObjIdColl, _dbTemp.LayoutDictionaryId, _IDMap, DuplicateRecordCloning.Ignore, false);
            }
            catch { }


            
            _ObjIdColl = new ObjectIdCollection();

            using (Transaction _trTemp = _dbTemp.TransactionManager.StartTransaction())
            {
                Dictionary<string, ObjectId> _Layouts = _dbTemp.dtGetLayouts(_trTemp);
                // The clone is found in the temporary database by the original layout name, and
                // its id is the only entry in the collection cloned back.
                _ObjIdColl.Add(_Layouts[_cLayout.LayoutName]);

                Layout _cLayoutTemp = (Layout)_trTemp.GetObject(_Layouts[_cLayout.LayoutName], OpenMode.ForWrite, false, false);
                _cLayoutTemp.LayoutName = _NewName;

                _cLayoutTemp.Close();
                // The transaction is committed so the rename is kept.
                _trTemp.Commit();
                _trTemp.Dispose();
            }

            Database _dbActual = _cLayout.Database;
            _IDMap = new IdMapping();
            _IDMap.DestinationDatabase = _dbActual;
            try
            {
                // DuplicateRecordCloning.Ignore keeps the records that already exist in the target
                // database and does not replace them. On failure the temporary database is
                // disposed before the exception is rethrown.
                _dbTemp.WblockCloneObjects(_ObjIdColl, _dbActual.LayoutDictionaryId, _IDMap, DuplicateRecordCloning.Ignore, false);
            }
            catch { _dbTemp.Dispose(); throw; }

            _dbTemp.Dispose();
        }


        /// <summary>
        /// Replace an invalid plotterdevice-name with the pc3
        /// </summary>
        internal static bool dtReplacePC3(this Layout _layout, string _StandardPC3)
        {
            Dictionary<string, Dictionary<string, Point2d>> _SupportedDevices = new Dictionary<string, Dictionary<string, Point2d>>();

            string _LayoutName = _layout.LayoutName;
            string _PC3 = _layout.PlotConfigurationName;

            Extents3d _Extent3D = new Extents3d();
            Extents2d _LayoutExtent = _layout.Limits;

            try
            {
                _Extent3D = new Extents3d(
                    _LayoutExtent.MinPoint.dtToPoint3d(),
                    _LayoutExtent.MaxPoint.dtToPoint3d());
            }
            catch
            {
                return false;
            }

            double _BlattLaenge = _Extent3D.MaxPoint.X;
            double _BlattBreite = _Extent3D.MinPoint.X;
            double _PapierHoehe = _Extent3D.MaxPoint.Y;
            double _PapierLaenge = _Extent3D.MinPoint.Y;

            string _PC3_SemiStandard = _StandardPC3;

            PlotSettingsValidator _pVali = PlotSettingsValidator.Current;

            StringCollection _DeviceList = _pVali.GetPlotDeviceList();
            if (_DeviceList.Contains(_PC3_SemiStandard))
            {
                // The target is the layout's current printable area, taken before the device is
                // switched.
                Point2d _LayoutSizeMargia = GetPrintAreaSize(_layout.PlotPaperSize, _layout.PlotPaperMargins);
                Double _LayoutSizeX = _LayoutSizeMargia.X;
                Double _LayoutSizeY = _LayoutSizeMargia.Y;


                PlotSettings _ps = (PlotSettings)_layout;
                // The layout must be writable before the validator can change its plot settings.
                // _ps is the same object, cast to PlotSettings.
                _layout.UpgradeOpen();


                _pVali.SetPlotConfigurationName(_ps, _PC3_SemiStandard, null);
                StringCollection _CanonCollection = _pVali.GetCanonicalMediaNameList(_ps);
                // The starting best distance compares the paper size of the new device's default
                // medium with the old printable area. A candidate is chosen only if it is strictly
                // closer than that.
                double _fDistance = _ps.PlotPaperSize.GetDistanceTo(_LayoutSizeMargia);


                string _SelectedDeviceName = _ps.CanonicalMediaName;

                if (_SupportedDevices.ContainsKey(_PC3_SemiStandard))
                {
                    Dictionary<String, Point2d> _SD = _SupportedDevices[_PC3_SemiStandard];
                    foreach (string _CanMedName in _SD.Keys)
                    {
                        Point2d _szone = _SD[_CanMedName];
                        if (_szone.GetDistanceTo(_LayoutSizeMargia) < _fDistance)
                        {
                            // A candidate must also pass dtEqual, given 50, on both sides, in
                            // either orientation. A rotated sheet therefore still matches.
                            if ((_szone.X.dtEqual(_LayoutSizeMargia.X, 50) && _szone.Y.dtEqual(_LayoutSizeMargia.Y, 50)) ||
                                (_szone.Y.dtEqual(_LayoutSizeMargia.X, 50) && _szone.X.dtEqual(_LayoutSizeMargia.Y, 50)))
                            {
                                _fDistance = _szone.GetDistanceTo(_LayoutSizeMargia);
                                _SelectedDeviceName = _CanMedName;
                            }
                        }
                    }
                }
                else
                {
                    Dictionary<string, Point2d> _newDictionaryAdd = new Dictionary<string, Point2d>();

                    foreach (string strCanonMediaName in _CanonCollection)
                    {
                        // Each medium is set on the layout so that its size and margins can be
                        // read. This leaves the last candidate applied, which is why the chosen
                        // medium is set again afterwards.
                        _pVali.SetCanonicalMediaName(_ps, strCanonMediaName);
                        if (!_newDictionaryAdd.ContainsKey(strCanonMediaName))
                        {
                            Point2d _szone = GetPrintAreaSize(_ps.PlotPaperSize, _ps.PlotPaperMargins);
                            _newDictionaryAdd.Add(strCanonMediaName, _szone);
                            if (_szone.GetDistanceTo(_LayoutSizeMargia) < _fDistance)
                            {
                                if ((_szone.X.dtEqual(_LayoutSizeMargia.X, 50) && _szone.Y.dtEqual(_LayoutSizeMargia.Y, 50))
                                    || (_szone.Y.dtEqual(_LayoutSizeMargia.X, 50) && _szone.X.dtEqual(_LayoutSizeMargia.Y, 50)))
                                {
                                    _fDistance = _szone.GetDistanceTo(_LayoutSizeMargia);
                                    _SelectedDeviceName = strCanonMediaName;
                                }
                            }
                        }
                    }
                    _SupportedDevices.Add(_PC3_SemiStandard, _newDictionaryAdd);
                }
                // If no candidate qualified, this restores the medium that was current right after
                // the device switch.
                _pVali.SetCanonicalMediaName(_ps, _SelectedDeviceName);
                _pVali.RefreshLists(_ps);

                
            }
            return true;
        }


        /// <summary>
        /// Subtracts the summed X margins and the summed Y margins from the paper size. Example: a
        /// 297x210 paper with min (5,5) and max (5,5) gives 287x200.
        /// </summary>
        private static Point2d GetPrintAreaSize(Point2d _pSize, Extents2d _pMargins)
        {
            Point2d _Min = _pMargins.MinPoint;
            Point2d _Max = _pMargins.MaxPoint;
            double _Left = _Min.X;
            double _Right = _Max.X;
            double _Top = _Min.Y;
            double _Bottom = _Max.Y;
            double _MarginX = _Left + _Right;
            double _MarginY = _Top + _Bottom;

            Point2d newSize = new Point2d(_pSize.X - (_MarginX), _pSize.Y - (_MarginY));
            return newSize;
        }

        /// <summary>
        /// Freeze a layer in all Viewports of a layout
        /// </summary>
        internal static void dtFreezeLayerInAllViewPorts(this Layout _layout, Transaction _tr, ObjectId _LayerToFreezeId)
        {
            // Every viewport of the layout is opened for write in the transaction.
            ObjectIdCollection _OidsVp = _layout.GetViewports();
            foreach (ObjectId _VpId in _OidsVp)
            {
                Viewport _VP = (Viewport)_tr.GetObject(_VpId, OpenMode.ForWrite);
                ObjectIdCollection _AlreadyFreezedLayers = _VP.GetFrozenLayers();
                // The new id is appended to the layers that are already frozen, so earlier freezes
                // stay in effect. The id is not checked for duplicates.
                _AlreadyFreezedLayers.Add(_LayerToFreezeId);
                _VP.FreezeLayersInViewport(_AlreadyFreezedLayers.GetEnumerator());
                _VP.Close();
            }
        }

        #region Layout
        /// <summary>
        /// A static, mutable list in which each entry is a single-character string.
        /// </summary>
        internal static System.Collections.Generic.List<string> _InvalidLayoutNameCharActers = new System.Collections.Generic.List<string>() { 
            "<",
            ">",
            "\\",
            "\"",
            ":",
            ";",
            "?",
            "*",
            "|",
            ",",
            "=",
            "'" };
        /// <summary>
        /// Add a new Layout/Paperspace Block to Database
        /// </summary>
        internal static ObjectId dtAddLayout(this Database _db, Transaction _tr, string _LayoutName)
        {
            ObjectId _LayoutId = ObjectId.Null;

            Dictionary<string, ObjectId> _Layouts = _db.dtGetLayouts(_tr);
            _Layouts = _Layouts.dtKeyToUpper();
            if (_Layouts.ContainsKey(_LayoutName.ToUpper()))
            {
                return _Layouts[_LayoutName.ToUpper()];
            }
            
            BlockTableRecord _btr = new BlockTableRecord();
            // The block record is added to the block table and registered with the transaction
            // first. Only then does it have the id that the new layout is linked to.
            _btr.Name = "*Paper_Space";

            BlockTable _bt = (BlockTable)_tr.GetObject(_db.BlockTableId,OpenMode.ForWrite);
            _bt.Add(_btr);
            _tr.AddNewlyCreatedDBObject(_btr, true);

            ObjectId _BtrId = _btr.ObjectId;
            _btr.Close();


            Layout _layout = new Layout();
            _layout.LayoutName = _LayoutName;
            // Links the layout to the new paper-space block and puts it in the layout dictionary
            // before it is registered with the transaction.
            _layout.AddToLayoutDictionary(_db, _BtrId);
            _tr.AddNewlyCreatedDBObject(_layout, true);

            _LayoutId = _layout.ObjectId;
            _layout.Close();

            return _LayoutId;
        }

        /// <summary>
        /// Get a LayoutId
        /// </summary>
        internal static ObjectId dtGetLayout(this Database _db, Transaction _tr, string _LayoutName)
        {
            ObjectId _LayoutId = ObjectId.Null;

            Dictionary<string, ObjectId> _Layouts = _db.dtGetLayouts(_tr);
            _Layouts = _Layouts.dtKeyToUpper();
            if (_Layouts.ContainsKey(_LayoutName.ToUpper()))
            {
                return _Layouts[_LayoutName.ToUpper()];
            }
            return _LayoutId;
        }

        /// <summary>
        /// Exist checks
        /// </summary>
        internal static bool dtExist(this Database _db, Transaction _tr, string _LayoutName)
        {
            ObjectId _LayoutId = ObjectId.Null;

            Dictionary<string, ObjectId> _Layouts = _db.dtGetLayouts(_tr);
            _Layouts = _Layouts.dtKeyToUpper();
            return _Layouts.ContainsKey(_LayoutName.ToUpper());
        }

        /// <summary>
        /// The four corners of the viewport's view, around the view center, in the order
        /// bottom-left, bottom-right, top-right, top-left.
        /// </summary>
        internal static Point3dCollection dtDumpViewPortToModelspace(this Viewport _vp)
        {
            Point3d _vpPosition = _vp.ViewCenter.dtToPoint3d();
            double _vpHeight = _vp.ViewHeight;
            double _vpHRatio = _vp.Height; //ygross área de visualização em unidades do papel
            double _vpWRatio = _vp.Width; //xgross área de visualização em unidades do papel
            // The view width comes from the viewport's paper-space aspect ratio. Example:
            // ViewHeight 100 with Height 50 and Width 80 gives a width of 160, so the corners lie
            // ±80 in X and ±50 in Y from the center.
            double _vpWidht = _vpHeight / _vpHRatio * _vpWRatio;

            double _vpBlattWidthEnds = _vpWidht / 2;
            double _vpBlattHeightEnds = _vpHeight / 2;

            Point3dCollection _CollectionRec = new Point3dCollection();
            _CollectionRec.Add(_vpPosition.Add(new Vector3d(-_vpBlattWidthEnds, -_vpBlattHeightEnds, 0))); //BL
            _CollectionRec.Add(_vpPosition.Add(new Vector3d(+_vpBlattWidthEnds, -_vpBlattHeightEnds, 0))); //BR
            _CollectionRec.Add(_vpPosition.Add(new Vector3d(+_vpBlattWidthEnds, +_vpBlattHeightEnds, 0))); //TR
            _CollectionRec.Add(_vpPosition.Add(new Vector3d(-_vpBlattWidthEnds, +_vpBlattHeightEnds, 0))); //TL

            return _CollectionRec;
        }
        #endregion



    }
}
