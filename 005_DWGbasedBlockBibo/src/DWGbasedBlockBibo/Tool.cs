/*
 * Holds the palette toggle and the image export that the commands and the batch mode call.
 * DT_BlockBasedBibo shows or hides a palette set kept in ToolMain.mInitialize, creating the set
 * and its panel on first use. RunTool asks for a drawing file, imports its blocks into the given
 * database and saves five bitmaps per block into a folder beside that file. The two-flag overload
 * runs _myInit first, then uses the database held in ToolMain.mInitialize.
 */
namespace DWGbasedBlockBibo
{
    using AcObjectExtensions;
    using Autodesk.AutoCAD.DatabaseServices;
    using frmsExtensions;
    using System;
    using System.IO;
    using System.Reflection;

    internal class Tool : acMain.acMain
    {
        internal static DWGbasedBlockBibo.Properties.Settings _Settings;

        public static void DT_BlockBasedBibo(bool _new)
        {
            if (ToolMain.mInitialize.mySet != null)
            {
                // Once the palette set exists, it is only toggled, so the panel keeps the state
                // and constructor values from its first creation.
                ToolMain.mInitialize.mySet.Visible = !ToolMain.mInitialize.mySet.Visible;
            }
            else
            {
                // A fixed GUID lets AutoCAD keep this palette set's size and position between
                // sessions.
                ToolMain.mInitialize.mySet = new Autodesk.AutoCAD.Windows.PaletteSet(Resources.Res.PanelTitel, ToolMain.commands.cmdDWGbasedBlockBibo, new Guid("f5248d28-6ed6-46f4-b40f-739ef247371b"));
                ToolMain.mInitialize.mySet.Visible = true;

                ToolMain.mInitialize._control = new DWGbasedBlockBiBo_Panel(
                    ToolMain.mInitialize._DwgPath,
                    ToolMain.mInitialize._ImageSize,
                    ToolMain.mInitialize._InstallPath,
                    ToolMain.mInitialize._Scaling,
                    ToolMain.mInitialize._ImagePreviewSize );
                
                ToolMain.mInitialize.MyPaletteSet = ToolMain.mInitialize.mySet.Add(Resources.Res.PanelTitel, ToolMain.mInitialize._control);
                
            }

        }

        public static void RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
            _Settings = DWGbasedBlockBibo.Properties.Settings.Default;
            // _myInit runs before ToolMain.mInitialize._db is read by the next call.
            _myInit();
            RunTool(ToolMain.mInitialize._db);

        }

        public static void RunTool(Database _db)
        {
            _Settings = DWGbasedBlockBibo.Properties.Settings.Default;

            // A file dialog picks the source drawing each time this method runs, including each
            // call from the batch mode. A null, blank or missing path ends the method without
            // doing any work.
            string dwgKey = frmsExtensions.StandardDialogs.dtOpenFileDialog(Assembly.GetExecutingAssembly(), StandardFileExtensions.AutoCADDrawing);
            if ((dwgKey != null) && (dwgKey.Trim() != "") && File.Exists(dwgKey))
            {

                FileInfo _fi = new FileInfo(dwgKey);
                DirectoryInfo _di = _fi.Directory;
                string _DWG_Path = _di.FullName;
                string _BMP_Path = "";
                // File name without its extension: Bolts.dwg gives Bolts, so the images go to a
                // Bolts_bmp folder beside the drawing. CreateDirectory leaves an existing folder
                // in place.
                string _DWG_FileName = _fi.Name.Substring(0, _fi.Name.Length - _fi.Extension.Length);

                if (!_DWG_Path.EndsWith("\\"))
                {
                    _DWG_Path += Path.DirectorySeparatorChar;
                }
                _BMP_Path = _DWG_Path + _DWG_FileName + "_bmp" + Path.DirectorySeparatorChar;
                System.IO.Directory.CreateDirectory(_DWG_Path + _DWG_FileName + "_bmp");

                Transaction tr = _db.TransactionManager.StartTransaction();
                using (tr)
                {
                    bool _errorShots = false;

                    // Blocks are listed and drawn only when the import reports success; otherwise
                    // no images are written.
                    if (_Database.dtImportBlocks(_db, tr, dwgKey))
                    {
                        System.Collections.Generic.List<string> blockList = _Database.dtGetBlockNames(_db, tr, false);

                        foreach (string blockName in blockList)
                        {
                            // Each block gets five square bitmaps at 512, 256, 32, 24 and 16
                            // pixels. Only the 512 one has no size suffix, so a block named A
                            // yields A.bmp, A_256.bmp, A_32.bmp, A_24.bmp and A_16.bmp.
                            _ScreenShot.dtBmpFromBlockSaveAs(ToolMain.mInitialize._doc, _db, blockName, _BMP_Path + blockName + ".bmp", 512, 512, _errorShots);
                            _ScreenShot.dtBmpFromBlockSaveAs(ToolMain.mInitialize._doc, _db, blockName, _BMP_Path + blockName + "_256.bmp", 256, 256, _errorShots);
                            _ScreenShot.dtBmpFromBlockSaveAs(ToolMain.mInitialize._doc, _db, blockName, _BMP_Path + blockName + "_32.bmp", 32, 32, _errorShots);
                            _ScreenShot.dtBmpFromBlockSaveAs(ToolMain.mInitialize._doc, _db, blockName, _BMP_Path + blockName + "_24.bmp", 24, 24, _errorShots);
                            _ScreenShot.dtBmpFromBlockSaveAs(ToolMain.mInitialize._doc, _db, blockName, _BMP_Path + blockName + "_16.bmp", 16, 16, _errorShots);
                        }

                    }

                    tr.Dispose();

                }

            }

        }
    }
}
