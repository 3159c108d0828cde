using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using Exception = Autodesk.AutoCAD.Runtime.Exception;
using Autodesk.AutoCAD.Colors;

using AcObjectExtensions;
using AcImageInsertAsOLE.ToolMain;

namespace AcImageInsertAsOLE
{
    /// <summary>
    /// Definition aller Bildobjekte und deren Kontrollpunkten im Dokument.
    /// Identifikation des Bildobjektes durch ObjectId
    /// </summary>
    public struct ImageTargetData
    {
        /// <summary>
        /// Lower-left corner in drawing units, taken from the raster image's
        /// GeometricExtents.MinPoint.
        /// </summary>
        public Point3d PointUL;
        /// <summary>
        /// Upper-right corner, taken from GeometricExtents.MaxPoint; with PointUL it spans the area
        /// the replacement OLE object must fill.
        /// </summary>
        public Point3d PointOR;
        /// <summary>
        /// Raster image entity to be erased once its OLE replacement has been appended.
        /// </summary>
        public ObjectId ImageRefId;

        public ImageTargetData(ObjectId _Id, Point3d _UL, Point3d _OR)
        {
            this.ImageRefId = _Id;
            this.PointUL = _UL;
            this.PointOR = _OR;
        }
    }

    /// <summary>
    /// Die Haupteklasse des Zusatzprogramms.
    /// Legt alle unterstützen Bildformate im Dokuent als OLE-Objekt ab.
    /// </summary>
    class AcmInsertImageAsOle : acMain.acMain
    {
        #region Module Level Variables

        /// <summary>
        /// Keyed by image file path. Each entry lists every loaded RasterImage using that file, so
        /// one clipboard paste serves all of them.
        /// </summary>
        private static Dictionary<string, List<ImageTargetData>> _ImageTargetDatas;
        /// <summary>
        /// Filled by _db_ObjectAppended while a paste runs; index 0 is taken as the pasted OLE
        /// frame.
        /// </summary>
        private static List<ObjectId> _AddedObjects;
        /// <summary>
        /// Lower-left insertion point picked by the user in InsertImageSetPositionAsJig.
        /// </summary>
        private static Point3d _PointUL;
        /// <summary>
        /// Upper-right corner of the jig block after dragging; its distance from _PointUL sets the
        /// final scale.
        /// </summary>
        private static Point3d _PointOR;
        /// <summary>
        /// Set once the image is on the clipboard and, if requested, its position was picked.
        /// </summary>
        private static bool _ClipboardReady;
        #endregion

        #region Ergänzungen AutoCAD Bug

        /// <summary>
        /// Sammeln aller RasterImages mit Pfadnamen. Kopieren als OLE in die Zwischenablage.
        /// Löschen der Bildobjekte im Dokument.
        /// Vorhandene externe Bildreferenzen werden aufgelöst
        /// </summary>
        public static void RunImageRefToOLE()
        {
            // Recreated on every run so entries from an earlier, unfinished run are dropped.
            _ImageTargetDatas = new Dictionary<string, List<ImageTargetData>>();

            acMain.acMain._myInit();

            using (Transaction _tr = mInitialize._db.TransactionManager.StartTransaction())
            {
                ObjectIdCollection _ids = _Database.dtGetAllObjectIds(mInitialize._db, _tr, new List<Type>() { (typeof(RasterImage)) });
                foreach (ObjectId _id in _ids)
                {
                    // Opened ForWrite including erased objects (last argument true).
                    RasterImage _tmpImage = (RasterImage)_tr.GetObject(_id, OpenMode.ForWrite, false, true);
                    ObjectId _tmpImageDefId = _tmpImage.ImageDefId;
                    RasterImageDef _tmpImageDef = (RasterImageDef)_tr.GetObject(_tmpImageDefId, OpenMode.ForWrite);
                    bool _tmpLoaded = _tmpImageDef.IsLoaded;
                    // The load state is read before closing; only loaded images are queued for
                    // conversion below.
                    _tmpImageDef.Close();

                    string _tmpName = _tmpImage.Name;
                    string _tmpPath = _tmpImage.Path;
                    // A key is added even for unloaded images. Such paths still produce a paste
                    // command but have an empty target list.
                    if (!_ImageTargetDatas.ContainsKey(_tmpPath)) _ImageTargetDatas.Add(_tmpPath, new List<ImageTargetData>());
                    Extents3d _tmpExtends = _tmpImage.GeometricExtents;
                    Point3d _tmpUL = _tmpExtends.MinPoint;
                    Point3d _tmpOR = _tmpExtends.MaxPoint;

                    _tmpImage.Close();

                    //eine Datei pro Eintrag
                    if (_tmpLoaded) _ImageTargetDatas[_tmpPath].Add(new ImageTargetData(_id, _tmpUL, _tmpOR));
                }
                // Commit before queueing commands: SendStringToExecute runs only after this
                // command returns, so the later LISP calls work in their own transactions.
                _tr.Commit();

                //Bilder exportieren - AutoCAD macht seine Arbeit alleine
                _AddedObjects = new List<ObjectId>();
                // Subscribed before the paste runs, so the OLE frame created by pasteclip lands in
                // _AddedObjects. It is unsubscribed in PasteClippedImageHandling once every path
                // is handled.
                mInitialize._db.ObjectAppended += new ObjectEventHandler(_db_ObjectAppended);
                foreach (string _imagePath in _ImageTargetDatas.Keys)
                {
                    //jedes einzelne Bild in Datei speichern, kopieren und einfügen
                    string _cmd = "";
                    // Backslashes are doubled because the path is embedded in a LISP string
                    // literal, where a single backslash starts an escape.
                    _cmd += "(CopyImageToClipBoard \"" + _imagePath.Replace("\\", @"\\") + "\")";
                    // Pasted at the origin; PasteClippedImageHandling moves and scales each copy
                    // afterwards.
                    _cmd += "(command \"_.pasteclip\" '(0.0 0.0 0.0))";
                    // Receives the same doubled-backslash path, which LISP reads back to the
                    // original, so it matches the dictionary key.
                    _cmd += "(PasteClippedImageHandling \"" + _imagePath.Replace("\\", @"\\") + "\")";
                    mInitialize._doc.SendStringToExecute(_cmd + " ", true, false, false);
                }
            }
        }
        /// <summary>
        /// aufgerufen durch AcLISP
        /// Einfüfen aller in den Zwischenablage (ClipBoard) kopierten Bilder und ersetzen
        /// dieser durch OLE-Objekte, nach Umrechnen in Millimeter und Position im Dokument
        /// </summary>
        public static void PasteClippedImageHandling(string _FileName)
        {
            // Called from LISP after pasteclip. Relies on _AddedObjects and _ImageTargetDatas
            // prepared by RunImageRefToOLE.
            acMain.acMain._myInit();
            //bei OLE-Objekten wird nur ein Objekt im Dokumet erzeugt, auch wenns im Objekt-Fenster als Liste erscheint
            ObjectId _id = _AddedObjects[0];
            // Unknown paths are skipped, but _AddedObjects is still cleared below so the next
            // paste starts empty.
            if (_ImageTargetDatas.ContainsKey(_FileName))
            {
                using (Transaction _tr = mInitialize._db.TransactionManager.StartTransaction())
                {
                    Ole2Frame _clipOLE = (Ole2Frame)_tr.GetObject(_id, OpenMode.ForRead);
                    Extents3d _clipBox = _clipOLE.GeometricExtents;

                    ObjectId _imgId = ObjectId.Null;
                    //ein OLE-Objekt wird für jeder einzelnes Bild benötigt
                    foreach (ImageTargetData _dat in _ImageTargetDatas[_FileName])
                    {
                        // One clone per target image; the pasted frame is only a template and is
                        // erased after the loop.
                        Ole2Frame _workingClipOLE = (Ole2Frame)_clipOLE.Clone();

                        //Bild aus Document löschen
                        RasterImage _img = (RasterImage)_tr.GetObject(_dat.ImageRefId, OpenMode.ForWrite, false, true);
                        // Overwritten on each pass; after the loop it holds the definition of the
                        // last processed image.
                        _imgId = _img.ImageDefId;
                        BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_img.OwnerId, OpenMode.ForWrite);

                        //Einfügeposition verschieben
                        Point3d _minPt = _clipBox.MinPoint;
                        // Moves the clone's lower-left corner onto the target's lower-left corner.
                        Matrix3d _mat = Matrix3d.Displacement(_minPt.GetVectorTo(_dat.PointUL));
                        _workingClipOLE.TransformBy(_mat);

                        //Vergrössern - das Bild aus der Zwischenablage ist verkleinert in Millimeter eingefügt, d.h. Scallieren
                        //und Ausgangspunkt ist links unten(nicht wie bei AutoCAD zentriert)
                        Extents3d _workingBox = _workingClipOLE.GeometricExtents;
                        // Ratio of the target diagonal to the clone's own diagonal, both measured
                        // from the moved lower-left point. Example: own diagonal 10 and target
                        // diagonal 50 give a factor of 5.
                        double _fakt = (_workingBox.MinPoint.DistanceTo(_dat.PointOR) / _workingBox.MinPoint.DistanceTo(_workingBox.MaxPoint));
                        // Scaling about PointUL keeps the lower-left corner fixed while the object
                        // grows toward PointOR.
                        Matrix3d _mat2 = Matrix3d.Scaling(_fakt, _dat.PointUL);
                        _workingClipOLE.TransformBy(_mat2);

                        _btr.dtAppendEntity(_tr, _workingClipOLE);
                        _workingClipOLE.Close();
                        _btr.Close();
                        // The raster image is erased only after its replacement has been appended.
                        _img.Erase(true);
                        _img.Close();
                    }
                    //Zwischenablageobjekt aus Dokument löschen
                    _clipOLE.UpgradeOpen();
                    // The template frame from the clipboard must not remain in the drawing.
                    _clipOLE.Erase(true);
                    //RasterImagDef im DBDictionary löschen
                    ObjectId _dictId = _Database.dtGetDBDictionary(mInitialize._db, _tr, "ACAD_IMAGE_DICT");
                    if (_dictId != ObjectId.Null && _imgId != ObjectId.Null)
                    {
                        try
                        {
                            DBDictionary _dict = (DBDictionary)_tr.GetObject(_dictId, OpenMode.ForWrite);
                            // Removes the image definition entry; any failure here is ignored so
                            // the commit still happens.
                            _dict.Remove(_imgId);
                            _dict.Close();
                        }
                        catch { }
                    }

                    _tr.Commit();
                }
                // Marks this path as done; the count reaching zero signals that the last queued
                // paste has finished.
                _ImageTargetDatas.Remove(_FileName);
            }
            _AddedObjects.Clear();
            // The handler stays attached until every queued path has been handled, because each
            // paste needs it.
            if (_ImageTargetDatas.Count == 0) mInitialize._db.ObjectAppended -= new ObjectEventHandler(_db_ObjectAppended);
        }
        /// <summary>
        /// Ungleich zu AutoCAD sollen wenn gefunden, nicht referenzierte Rasterbilder
        /// aus dem Dokument gelöscht werden.
        /// 
        /// Die verwendete Methode für Referenzenermittlung ist u.U. Rechenintensiv - 
        /// das muss aber bisher nicht getestet werden
        /// </summary>
        public static void RemoveNotReferecedImages()
        {
            acMain.acMain._myInit();

            using (Transaction _trans = mInitialize._db.TransactionManager.StartTransaction())
            {
                ObjectId _dictId = _Database.dtGetDBDictionary(mInitialize._db, _trans, "ACAD_IMAGE_DICT");

                // A drawing without an image dictionary has nothing to examine.
                if (_dictId == ObjectId.Null) return;

                DBDictionary _acadImageDict = (DBDictionary)_trans.GetObject(_dictId, OpenMode.ForRead);

                //Liste aller Bilder im Bilderverzeichnis - Collection kann nicht nach Manipulation verändert werden
                Dictionary<ObjectId, string> _idsImageDict = new Dictionary<ObjectId, string>();
                List<string> _refImageDictIds = new List<string>();

                //ID zu .Value abspeichern wegen der Einträge mit .Value = Null - Refernez kann nicht ermittelt werden
                Dictionary<ObjectId, string> _objIdNames = new Dictionary<ObjectId, string>();

                // Walked while opened ForRead only. The entries are copied into local maps so
                // later changes do not disturb this enumeration.
                foreach (DBDictionaryEntry _de in _acadImageDict)
                {
                    //alle im _acadImageDict
                    _idsImageDict.Add(_de.Value, _de.Key);

                    //alle in Document referenzierten Images
                    ObjectId _imgDefId = _de.Value;
                    RasterImageDef _imgDef = (RasterImageDef)_trans.GetObject(_imgDefId, OpenMode.ForWrite);

                    string _file = _imgDef.SourceFileName;
                    // Both branches store the same source file name, so entries with an empty
                    // ActiveFileName are recorded too.
                    if (_imgDef.ActiveFileName == "")
                    {
                        _objIdNames.Add(_imgDefId, _file);
                    }
                    else
                    {
                        _objIdNames.Add(_imgDefId, _file);
                    }
                    _imgDef.Close();
                }

                _acadImageDict.Close();
                _trans.Commit();
                _trans.Dispose();
            }
        }

        #endregion

        #region Hauptmethode

        /// <summary>
        /// Hauptprozess - Bild von Datei einlesen, in Clipboard kopieren
        /// um Image als OLE-Objekt im Zeichenfenster mit dem Rechtsklick-Kontextmenü einfügen
        /// </summary>
        public static void RunTool()
        {
            OpenFileDialog _ofd = new OpenFileDialog();
            _ofd.Filter = "JPEG|*.jpg|Bitmap|*.bmp|GIF|*.gif|PNG|*.png";
            DialogResult _res = _ofd.ShowDialog();
            // Cancel leaves events unsubscribed and the clipboard unchanged.
            if (_res != DialogResult.OK) return;
            string _file = _ofd.FileName;
            _ofd.Dispose();

            //Bild in Zwischenablage kopieren
            CopyImageToClipBoard(_file, true);   //in diese M. ist eben der ganze Clipboardkopierkrams implemntiert
            if (!_ClipboardReady) return;

            // The handlers are attached after the jig, so only objects appended by the pasteclip
            // below are collected.
            _AddedObjects = new List<ObjectId>();
            mInitialize._db.ObjectAppended += new ObjectEventHandler(_db_ObjectAppended);
            mInitialize._doc.LispEnded += new EventHandler(_doc_LispEnded);
            // Coordinates use the invariant culture so LISP always sees a dot as decimal
            // separator. The rescale happens in _doc_LispEnded.
            mInitialize._doc.SendStringToExecute("(command \"_.pasteclip\" '(" + _PointUL.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + _PointUL.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0.0)) ", true, false, false);
        }
        /// <summary>
        /// Bild ggf. verkleinern, in Zwischenablage zur manuellen Positionierung kopieren
        /// </summary>
        /// <param name="_file">Dateiname, der kopiert werden soll</param>
        /// <param name="_SetPositionByUser">Jig-Routine soll ausgeführt werden</param>
        public static void CopyImageToClipBoard(string _file, bool _SetPositionByUser)
        {
            System.Drawing.Image _img = System.Drawing.Image.FromFile(_file);
            _ClipboardReady = false;

            // Pixel area in int; very large images can overflow this product.
            int _tmpSize = _img.Height * _img.Width;
            int _newSize = _tmpSize;
            int _neuHeight = _img.Height;
            int _neuWidth = _img.Width;

            //Verkleinern des Bildes um die Image<->OLE Konvertierzeit zu verkürzen
            while (_newSize > 250000)
            {
                _neuHeight = _neuHeight - (_neuHeight / 10);
                _neuWidth = _neuWidth - (_neuWidth / 10);
                _newSize = _neuHeight * _neuWidth;
            }
            acMain.acMain._myInit();

            //Skalieren mit gemeinsammer Kopierroutine - Neue Grösse im Pixel anstatt Millimeter
            if (_tmpSize > 250000)
            {
                mInitialize._ed.WriteMessage("\nOriginalgröße: " + _tmpSize + " -- Reduktion auf " + _newSize + " Pixel.");
                try
                {
                    //neues
                    System.Drawing.Bitmap _newImg = new System.Drawing.Bitmap(_neuWidth, _neuHeight, (_img.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) != 0 ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : _img.PixelFormat);

                    System.Drawing.Graphics _graph = System.Drawing.Graphics.FromImage(_newImg);
                    var destRect = new System.Drawing.Rectangle(0, 0, _newImg.Width, _newImg.Height);

                    var imgAttr = new System.Drawing.Imaging.ImageAttributes();
                    // Mirrored tiling stops edge pixels from blending with transparent black while
                    // resampling.
                    imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                    _graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                    _graph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    _graph.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;

                    _graph.DrawImage(_img, destRect, 0, 0, _img.Width, _img.Height, System.Drawing.GraphicsUnit.Pixel, imgAttr);
                    _img = _newImg;
                }
                catch(System.Exception eee)
                {
                    System.Windows.Forms.MessageBox.Show(eee.Message, "Abbruch", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // On failure nothing is placed on the clipboard and no jig runs.
                    return;
                }
            }
            

            //Clipboard auf Grundlage WPF-Ansatz
            System.Windows.Media.Imaging.BitmapSource _bmps = BitmapToBitmapSource(_img);
            // The WPF clipboard receives the converted BitmapSource.
            System.Windows.Clipboard.SetImage(_bmps);
            _ClipboardReady = true;

            //Position des einzufügenden OLE-Objektes einstellen per JigRoutine
            if (_SetPositionByUser) InsertImageSetPositionAsJig(_bmps);
        }
        /// <summary>
        /// Einfügeposition zwischenspeichern, Image wird im ClipBoard auf diese Position gelegt
        /// </summary>
        /// <param name="_bmps">BitmapSource mit zu speicherndem Bild</param>
        private static void InsertImageSetPositionAsJig(System.Windows.Media.Imaging.BitmapSource _bmps)
        {
            // Only the width/height ratio is used below, so any DPI scaling cancels out.
            double _height = _bmps.Height;
            double _width = _bmps.Width;

            Point3d _origin = Point3d.Origin;
            // Builds a rectangle with height 1 and width equal to the aspect ratio.
            Point3d _secondPoint = new Point3d(_width / _height, 0, 0);
            Point3d _diagonalPoint = new Point3d(_width / _height, 1, 0);
            Point3d _height1 = new Point3d(0, 1, 0);

            Point3dCollection _myArray = new Point3dCollection();
            _myArray.Add(_origin);
            _myArray.Add(_secondPoint);
            _myArray.Add(_diagonalPoint);
            _myArray.Add(_height1);

            Autodesk.AutoCAD.DatabaseServices.Polyline myPolyline = _myArray.dtCreatePolylineBy(true);

            // Scales the rectangle so its diagonal is 1. Example: 4:3 gives (1.333, 1), diagonal
            // 1.667, scaled to (0.8, 0.6).
            Matrix3d _myMatrix = Matrix3d.Scaling(1 / _origin.DistanceTo(_diagonalPoint), _origin);

            myPolyline.TransformBy(_myMatrix);

            List<Entity> _myArrayList = new List<Entity>();
            _myArrayList.Add(myPolyline);

            using (Transaction _tr = mInitialize._db.TransactionManager.StartTransaction())
            {
                PromptPointOptions psr = new PromptPointOptions("\nEinfügepunkt - Punkt unten links: ");
                PromptPointResult ppr = mInitialize._ed.GetPoint(psr);
                if (ppr.Status != PromptStatus.OK)
                {
                    _ClipboardReady = false;
                    return;
                }

                // Wraps the unit-diagonal outline in an anonymous block so the jig can scale a
                // BlockReference.
                ObjectId _unnamedBlockId = _Database.dtAddUnnamedBlock(mInitialize._db, _tr, "U", _myArrayList, Point3d.Origin);

                // The block is placed at the picked point, which is its lower-left corner.
                BlockReference _refBlockRef = new BlockReference(ppr.Value, _unnamedBlockId);

                ImageScaleJig _SSJig = new ImageScaleJig(_refBlockRef);
                _PointUL = ppr.Value;
                // While dragging, the scale equals the distance to the cursor, so the rectangle's
                // diagonal follows the cursor.
                PromptResult pr = mInitialize._ed.Drag(_SSJig);
                if (pr.Status != PromptStatus.OK)
                {
                    _ClipboardReady = false;
                    return;
                }

                // Upper-right corner of the scaled outline; used as the target corner for the
                // pasted object.
                _PointOR = _refBlockRef.GeometryExtentsBestFit().MaxPoint;
            }
        }
        /// <summary>
        /// Änderung des OLEFrame-Objektes
        /// </summary>
        static void _doc_LispEnded(object sender, EventArgs e)
        {
            acMain.acMain._myInit();
            // Runs after the pasteclip LISP call from RunTool; scales the first appended object to
            // the jig's size.
            if (_AddedObjects.Count > 0)
            {
                using (Transaction _tr = mInitialize._db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Entity _ent = (Entity)_tr.GetObject(_AddedObjects[0], OpenMode.ForRead);
                        Extents3d _box = _ent.GeometricExtents;
                        // Same ratio as in PasteClippedImageHandling: target diagonal from the
                        // object's lower-left point divided by its own diagonal.
                        double _fakt = (_box.MinPoint.DistanceTo(_PointOR) / _box.MinPoint.DistanceTo(_box.MaxPoint));
                        Matrix3d _mat2 = Matrix3d.Scaling(_fakt, _PointUL);
                        _ent.UpgradeOpen();
                        _ent.TransformBy(_mat2);
                        _ent.Close();
                    }
                    catch { }
                    _tr.Commit();
                }
            }
            _AddedObjects.Clear();
            // Both handlers are detached, so any later paste is no longer collected.
            mInitialize._db.ObjectAppended -= new ObjectEventHandler(_db_ObjectAppended);
            mInitialize._doc.LispEnded -= new EventHandler(_doc_LispEnded);
        }
        /// <summary>
        /// neue Objekte im Document - _AddedObjects sollte ein Objekt enthalten
        /// </summary>
        static void _db_ObjectAppended(object sender, ObjectEventArgs e)
        {
            // Records every appended object while subscribed; callers use only the first one.
            _AddedObjects.Add(e.DBObject.ObjectId);
        }
        #endregion

        #region BitMap To Clipboard
        /// <summary>
        /// explizite Convertierung von Bitmap zu BitmapSource obwohl eine interne statische Methode anscheinend gar nichts macht
        /// künstliche Dekorierung des aus dem statischen Konstruktor gezogenen Objektes als Bitmap wird aufgelöst
        /// Typprüfung auf Bitmap von Image schlägt fehl
        /// </summary>
        /// <param name="_image">zu kovertierendes Bild</param>
        public static System.Windows.Media.Imaging.BitmapSource BitmapToBitmapSource(System.Drawing.Image _image)
        {
            // Copying through the Bitmap constructor yields a real Bitmap object, which the
            // overload below needs.
            System.Drawing.Bitmap _bitmap = new System.Drawing.Bitmap(_image);
            return (BitmapToBitmapSource(_bitmap));
        }
        /// <summary>
        /// Convertierung von Bitmap zu BitmapSource wird unterstützt im WriteableBitmap(Source)
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource BitmapToBitmapSource(System.Drawing.Bitmap _bmp)
        {
            System.Drawing.Imaging.BitmapData bitmapData = _bmp.LockBits(
                new System.Drawing.Rectangle(0, 0, _bmp.Width, _bmp.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, _bmp.PixelFormat);

            // Target format Pbgra32 is 4 bytes per pixel; the source stride must match that
            // layout.
            var result = new System.Windows.Media.Imaging.WriteableBitmap(
                        _bmp.Width,
                        _bmp.Height,
                        _bmp.HorizontalResolution,
                        _bmp.VerticalResolution,
                        System.Windows.Media.PixelFormats.Pbgra32,
                        null);

            result.WritePixels(
              new System.Windows.Int32Rect(0, 0, _bmp.Width, _bmp.Height),
              bitmapData.Scan0,
              bitmapData.Stride * _bmp.Height,
              bitmapData.Stride);

            // Unlocked only after WritePixels has copied the data out of Scan0.
            _bmp.UnlockBits(bitmapData);

            return result;
        }
        #endregion
        #region Konstruktor
        public AcmInsertImageAsOle()
        {
        }
        #endregion

    }
}
