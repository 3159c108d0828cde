/*
 * Shows a library of DWG drawings in an AutoCAD user control and inserts a chosen block into the
 * active drawing. Load lists the first level below Ini_filePath. Each tree node's Tag decides its
 * role: FolderNode and DwgNode nodes are filled on double-click, and NodeInfo nodes are blocks
 * whose thumbnails sit in image lists. Selecting a block from the tree or from the search list
 * fills the preview and enables insert. ImportBlock copies the definition from the library
 * drawing, sets or creates the target layer, and queues an -INSERT command. The image lists are
 * shared: NodeInfo objects store indexes into them, so their order matters.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using DWGbasedBlockBibo.PrisaLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ControlBuilder.UI;


namespace DWGbasedBlockBibo
{
    public partial class DWGbasedBlockBiBo_Panel : UserControl
    {
        /// <summary>
        /// Installed on lvw_Search by CreateColumnSorter and changed by columnSorter_Click on each
        /// header click, so the list's current sort column and direction live here.
        /// </summary>
        private ListViewColumnSorter _cs;

        private bool _SeeSearchbutton = true;
        /// <summary>
        /// State carried between thumbnail extractions: BiboGetThumbnailFromBlocks passes this
        /// value and _ModelSpace into GetBMPFromBlocks and then stores back the values that object
        /// exposes, so the next extraction receives them again.
        /// </summary>
        private string _BMP_WorkDrawing = "";
        private string _trenn = Convert.ToChar(132).ToString();
        private string _SelectDWG = "";
        /// <summary>
        /// Tree icon size as text. In Load only "16", "24" and "32" pick a list; any other value
        /// leaves the designer's ils_Icons in place.
        /// </summary>
        private string _ImageSize = "16";
        private string _ImagePreviewSize = "256";
        /// <summary>
        /// ImportBlock reads this: "0" makes the insert command answer the X, Y and Z scale prompts
        /// with 1, and any other value leaves every prompt to the user.
        /// </summary>
        public string Scaling { get => _Scaling; set => _Scaling = value; }
        public string InstallPath { get => _InstallPath; set => _InstallPath = value; }
        public string ImagePreviewSize { get => _ImagePreviewSize; set => _ImagePreviewSize = value; }
        public string ImageSize { get => _ImageSize; set => _ImageSize = value; }
        public string SelectDWG { get => _SelectDWG; set => _SelectDWG = value; }

        private string _InstallPath = "";
        private string _Scaling = "";
        private BlockTableRecord _ModelSpace;

        private bool _refresh = false;
        /// <summary>
        /// Handed to DwgNode.ReadDWGFile when a drawing node is double-clicked.
        /// </summary>
        private bool _showMessage = true;

        private string sXMLPath = "";

        /// <summary>
        /// Root folder of the library, read in Load. If the folder does not exist, the tree holds
        /// only the title node.
        /// </summary>
        public string Ini_filePath { get => _ini_filePath; set => _ini_filePath = value; }
        private string _ini_filePath;

        /// <summary>
        /// Settings are stored before InitializeComponent runs. The first code that reads them is
        /// the Load handler, which runs later when the control is loaded.
        /// </summary>
        public DWGbasedBlockBiBo_Panel(string INIPATH, string newImageSize, string myInstallPath, string myScaling, string newImagePreviewSize)
        {
            Scaling = myScaling;
            InstallPath = myInstallPath;
            Ini_filePath = INIPATH;
            ImageSize = newImageSize;
            ImagePreviewSize = newImagePreviewSize;
            InitializeComponent();
        }

        // Initialisieren der Controls
        private void DWGbasedBlockBiBo_Panel_Load(object sender, EventArgs e)
        {
            //Icon Listen
            Bitmap tOpenFold = Properties.Resources.OPENFOLD;
            // The folder bitmaps are added first, so index 0 is the closed folder and index 1 the
            // open folder in ils_Icons, ils_Icons24 and ils_Icons32. Block thumbnails are appended
            // after them. ils_Icons256 gets no folder images.
            Bitmap tClsFold = Properties.Resources.CLSDFOLD;
            ils_Icons.Images.Add(tClsFold);
            ils_Icons.Images.Add(tOpenFold);
            ils_Icons24.Images.Add(tClsFold);
            ils_Icons24.Images.Add(tOpenFold);
            ils_Icons32.Images.Add(tClsFold);
            ils_Icons32.Images.Add(tOpenFold);
            

            // Set the image list to use with the TreeView
            if (ImageSize == "16")
            {
                trv_Struktur.ImageList = ils_Icons;
            }
            else if (ImageSize == "24")
            {
                trv_Struktur.ImageList = ils_Icons24;
            }
            else if (ImageSize == "32")
            {
                trv_Struktur.ImageList = ils_Icons32;
            }
            // Index 1 is the open folder, so a selected folder or drawing node shows it open.
            // Block nodes replace this per node in the selection handlers.
            trv_Struktur.SelectedImageIndex = 1;

            // Zustandswerte für die Controls
            chk_Preview.Checked = true;
            cmd_insert.Enabled = false;
            lbl_Selected.Text = "";
            lvw_Search.Visible = false;
            cmd_ShowDetails.Enabled = true;

            CreateColumnSorter();
            string _BlSdefaultFolder = Ini_filePath;
            // This title node is the search start point, because cmd_Search_Click passes
            // trv_Struktur.Nodes[0].
            TreeNode _mainNode = trv_Struktur.Nodes.Add(Resources.Res.PanelTitel);
            // Only one level is listed here. Deeper folders and the blocks inside drawings are
            // added when a node is double-clicked, either by hand or through the search.
            if (Directory.Exists(_BlSdefaultFolder)) GetNextTreeFolders(_BlSdefaultFolder, _mainNode, _refresh);
            trv_Struktur.Sort();

        }

        /// <summary>
        /// Creates a new sorter on every call, so any column or direction chosen earlier is
        /// dropped.
        /// </summary>
        public void CreateColumnSorter()
        {
            // Create an instance of a ListView column sorter and assign it
            // to the ListView control.
            _cs = new ListViewColumnSorter(false);
            lvw_Search.ListViewItemSorter = _cs;
            lvw_Search.Sorting = SortOrder.Ascending;
            lvw_Search.AutoArrange = true;
        }
        private void columnSorter_Click(object sender, ColumnClickEventArgs e, ListViewColumnSorter lvCSorter)
        {
            ListView list_View = (ListView)sender;
            // Example: clicking column 1 twice sorts it ascending, then descending; clicking
            // column 0 next switches to that column and starts ascending again.
            if (e.Column == lvCSorter.SortColumn)
            {
                // Toggle the current sort direction. 
                if (lvCSorter.Order == SortOrder.Ascending)
                    lvCSorter.Order = SortOrder.Descending;
                else
                    lvCSorter.Order = SortOrder.Ascending;
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvCSorter.SortColumn = e.Column;
                lvCSorter.Order = SortOrder.Ascending;
            }
            // Perform the sort with these new sort options. 
            list_View.Sort();
        }

        private void GetNextTreeFolders(string _folder, TreeNode _parentNode, bool _DoRefresh)
        {
            // Lists one level only: subfolders become nodes tagged FolderNode and DWG files become
            // nodes tagged DwgNode. _DoRefresh is not read.
            string[] _dirs = Directory.GetDirectories(_folder);
            for (int i = 0; i < _dirs.Length; i++)//Ordner
            {
                string[] _foldersplit = _dirs[i].Split('\\', '/');//FileName zu übergebenen
                // Folders ending in "_bmp" hold extracted thumbnails next to a drawing, for
                // example Door_bmp beside Door.dwg. They are not library folders, so they are left
                // out of the tree.
                if (!_foldersplit[_foldersplit.Length - 1].EndsWith("_bmp"))
                {
                    TreeNode _foldNode = _parentNode.Nodes.Add(_foldersplit[_foldersplit.Length - 1]);
                    // The tag type decides what a double-click does later: FolderNode calls
                    // ReadFolder, DwgNode calls ReadDWGFile, and NodeInfo inserts the block.
                    _foldNode.Tag = new FolderNode(_dirs[i]);
                }
            }
            string[] _files = Directory.GetFiles(_folder);
            foreach (string _file in _files)//FileName zu übergebenen
            {
                string _fileNameBase = GetFileNameBase(_file);
                string _fileNameExtension = GetFileNameExtension(_file);
                // The extension is compared upper-cased, so .dwg and .DWG both count, and any
                // other file is skipped. A name with no dot yields the whole name as its
                // extension, so it is skipped too.
                if (_fileNameExtension.ToUpper() == "DWG")
                {
                    TreeNode _fileNode = _parentNode.Nodes.Add(_fileNameBase);
                    _fileNode.Tag = new DwgNode(_file);
                }
            }
        }
        /// <summary>
        /// Builds the full subtree in one pass, depth first. It skips "_bmp" folders and hands
        /// every file to ReadDWGFiles, which drops files that are not DWG.
        /// </summary>
        private void RecurseFolders(string _folder, TreeNode _parentNode, bool _DoRefresh, bool _showMessage)
        {
            string[] _dirs = Directory.GetDirectories(_folder);
            for (int i = 0; i < _dirs.Length; i++)//Ordner
            {
                string[] _foldersplit = _dirs[i].Split('\\');//FileName zu übergebenen
                if (!_foldersplit[_foldersplit.Length - 1].EndsWith("_bmp"))
                {
                    TreeNode _foldNode = _parentNode.Nodes.Add(_foldersplit[_foldersplit.Length - 1]);
                    RecurseFolders(_dirs[i], _foldNode, _DoRefresh, _showMessage);
                }
            }
            string[] _files = Directory.GetFiles(_folder);
            for (int j = 0; j < _files.Length; j++)//FileName zu übergebenen
            {
                ReadDWGFiles(_files[j], _parentNode, _DoRefresh, _showMessage);
            }
        }
        private void ReadDWGFiles(string _file, TreeNode _parentNode, bool _DoRefresh, bool _showMessage)
        {
            ///DWG-Thumbnails from as datas inside the drawing will be extrakted to different formats 16x16 and 256x256
            //fileinfos
            string _fileNameBase = GetFileNameBase(_file);
            string _fileNameExtension = GetFileNameExtension(_file);
            if (_fileNameExtension.ToUpper() == "DWG")
            {
                // The new drawing node takes the place of _parentNode, so the block nodes added
                // below become its children.
                _parentNode = _parentNode.Nodes.Add(_fileNameBase);
                //path info
                DirectoryInfo _dirInfo = Directory.GetParent(_file);
                string _currentpath = _dirInfo.FullName;
                string _previewpath = "";
                string _pathNotend = GetFileNameBase(_file);
                if (_currentpath.EndsWith("\\") == false)
                {
                    _currentpath += "\\";
                    _previewpath = _currentpath + GetFileNameBase(_file) + "_bmp\\";
                }
                // Thumbnails are extracted only when a refresh is asked for or when the drawing
                // has no _bmp folder yet. An existing folder is reused as it is, even if the
                // drawing has changed since.
                if (_DoRefresh || !Directory.Exists(_currentpath + _pathNotend + "_bmp"))
                {
                    Directory.CreateDirectory(_currentpath + _pathNotend + "_bmp");
                    BiboGetThumbnailFromBlocks(_file, _parentNode, _showMessage);
                }
                //Blöcke finden, die mit _16 enden
                string[] _blockBmpList = Directory.GetFiles(_previewpath, "*.bmp");
                // For each block, the folder is expected to hold Name_16.bmp, Name_24.bmp,
                // Name_32.bmp, Name_256.bmp and Name.bmp. Only the _16 file marks a block, so a
                // block without it is not listed.
                if (_blockBmpList.Length >= 1)
                {
                    for (int j = 0; j < _blockBmpList.Length; j++)
                    {
                        string _blockname = GetFileNameBase(_blockBmpList[j]);
                        bool _white16 = _blockname.EndsWith("_16");
                        if (_white16)
                        {
                            // Cutting the last 3 characters removes the "_16" suffix: "Door_16"
                            // gives the block name "Door", which is also the name ImportBlock
                            // looks up in the drawing.
                            TreeNode _block = _parentNode.Nodes.Add(_blockname.Substring(0, _blockname.Length - 3));

                            NodeInfo _blockInfo = new NodeInfo(_file, _blockname.Substring(0, _blockname.Length - 3));

                            string _ImageName16 = _currentpath + _pathNotend + "_bmp\\" + _blockname.Substring(0, _blockname.Length - 3) + "_16.bmp";
                            string _ImageName24 = _currentpath + _pathNotend + "_bmp\\" + _blockname.Substring(0, _blockname.Length - 3) + "_24.bmp";
                            string _ImageName32 = _currentpath + _pathNotend + "_bmp\\" + _blockname.Substring(0, _blockname.Length - 3) + "_32.bmp";
                            string _ImageName256 = _currentpath + _pathNotend + "_bmp\\" + _blockname.Substring(0, _blockname.Length - 3) + "_256.bmp";
                            string _ImageName = _currentpath + _pathNotend + "_bmp\\" + _blockname.Substring(0, _blockname.Length - 3) + ".bmp";

                            Bitmap newImage16 = null;
                            Bitmap newImage24 = null;
                            Bitmap newImage32 = null;
                            Bitmap newImage256 = null;

                            if (System.IO.File.Exists(_ImageName16))
                            {
                                // Image.FromFile keeps the file locked until the image is
                                // disposed. Drawing it into a new Bitmap at a fixed size and then
                                // disposing the source frees the file on disk while the copy stays
                                // in memory. The same is done for each size below.
                                System.Drawing.Image tmpImage16 = System.Drawing.Image.FromFile(_ImageName16);
                                newImage16 = new Bitmap(tmpImage16, new Size(16, 16));
                                tmpImage16.Dispose();
                                ils_Icons.Images.Add(newImage16);
                                _blockInfo.Image16 = newImage16;
                            }
                            if (System.IO.File.Exists(_ImageName24))
                            {
                                System.Drawing.Image tmpImage24 = System.Drawing.Image.FromFile(_ImageName24);
                                newImage24 = new Bitmap(tmpImage24, new Size(24, 24));
                                tmpImage24.Dispose();
                                ils_Icons24.Images.Add(newImage24);
                                _blockInfo.Image24 = newImage24;
                            }
                            if (System.IO.File.Exists(_ImageName32))
                            {
                                System.Drawing.Image tmpImage32 = System.Drawing.Image.FromFile(_ImageName32);
                                newImage32 = new Bitmap(tmpImage32, new Size(32, 32));
                                tmpImage32.Dispose();
                                ils_Icons32.Images.Add(newImage32);
                                _blockInfo.Image32 = newImage32;
                            }
                            if (System.IO.File.Exists(_ImageName256))
                            {
                                System.Drawing.Image tmpImage256 = System.Drawing.Image.FromFile(_ImageName256);
                                newImage256 = new Bitmap(tmpImage256, new Size(256, 256));
                                tmpImage256.Dispose();
                                ils_Icons256.Images.Add(newImage256);
                                _blockInfo.Image256 = newImage256;
                            }
                            if (System.IO.File.Exists(_ImageName))
                            {
                                System.Drawing.Image _BigImage = System.Drawing.Image.FromFile(_ImageName);
                                ils_BigIcons.Images.Add(_BigImage);
                                _blockInfo.BigImage = _BigImage;
                            }

                            // The layer comes from the middle part of the drawing's file name. For
                            // example, Doors.A-DOOR.dwg gives "A-DOOR" for every block in it.
                            _blockInfo.TargetLayer = GetFileNameLayer(_file);

                            // Every block that reaches this point has a _16 file, so the last
                            // ils_Icons index belongs to it. The tree uses the same index
                            // whichever list it shows, so the 24 and 32 lists line up only while
                            // every block has all sizes.
                            int _imgIndex = ils_Icons.Images.Count - 1;
                            _blockInfo.ImageIdex = _imgIndex;
                            _block.ImageIndex = _imgIndex;
                            _block.Tag = _blockInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last part of the path, extension included.
        /// </summary>
        private string GetFileName(string _file)
        {   //Anhand FileName in Objekt suchen
            string[] _MyFile = _file.Split('\\', '/');
            string _MyFileNameExt = _MyFile[_MyFile.Length - 1];
            return _MyFileNameExt;
        }
        private string GetFileNameBase(string _file)
        {	//Anhand FileName in Objekt suchen
            // Everything after the first dot is dropped: "C:\lib\Door.A-DOOR.dwg" gives "Door".
            string[] _MyFile = _file.Split('\\', '/');
            string _MyFileNameExt = _MyFile[_MyFile.Length - 1];
            string[] _MyFileNameSplit = _MyFileNameExt.Split('.');
            string _MyFileNameBase = _MyFileNameSplit[0];
            return _MyFileNameBase;
        }
        private string GetFileNameLayer(string _file)
        {	//TargetLayer
            // A layer is returned only when the name has at least two dots: "Door.A-DOOR.dwg"
            // gives "A-DOOR", and "Door.dwg" gives "".
            string[] _MyFile = _file.Split('\\', '/');
            string _MyFileNameExt = _MyFile[_MyFile.Length - 1];
            string[] _MyFileNameSplit = _MyFileNameExt.Split('.');
            if (_MyFileNameSplit.Length > 2) return _MyFileNameSplit[1];
            else return "";
        }
        private string GetFileNameExtension(string _file)
        {	//MyFileNameExtension
            // Returns the last dot-separated part: "Door.A-DOOR.dwg" gives "dwg".
            string[] _MyFile = _file.Split('\\', '/');
            string _MyFileNameExt = _MyFile[_MyFile.Length - 1];
            string[] _MyFileNameSplit = _MyFileNameExt.Split('.');
            return _MyFileNameSplit[_MyFileNameSplit.Length - 1];
        }
        /// <summary>
        /// Keeps the trailing separator: lib\Door.dwg gives "lib\".
        /// </summary>
        private string GetFilePath(string _file)
        {	//Anhand FileName in Objekt suchen
            // Splits on both separators, so the last part is found for paths that use either
            // slash.
            string[] _MyFile = _file.Split('\\', '/');
            string _MyFileNameExt = _MyFile[_MyFile.Length - 1];
            return _file.Substring(0, _file.Length - _MyFileNameExt.Length);
        }

        /// <summary>
        /// Works out the Name_bmp folder next to the drawing and passes it to GetBMPFromBlocks as
        /// the output path, together with the state kept from the previous extraction. _parentNode
        /// is not read.
        /// </summary>
        private void BiboGetThumbnailFromBlocks(string _DWGname, TreeNode _parentNode, bool _showMessage)
        {
            // WorkingDrawing ist das Referenzzeichnung, aus der die Previewbilder extrahiert werden
            // _DWGname ist das Zeichnung, aus dem die Preview extrahiert werden soll
            // _previewpath ist die Ausgabepath der Preview-BMP's
            DirectoryInfo _dirInfo = Directory.GetParent(_DWGname);
            string _currentpath = _dirInfo.FullName;
            string _previewpath = "";
            string _pathNotend = GetFileNameBase(_DWGname);
            if (_currentpath.EndsWith("\\") == false)
            {
                _currentpath += "\\";
                _previewpath = _currentpath + GetFileNameBase(_DWGname) + "_bmp\\";
                Directory.CreateDirectory(_currentpath + _pathNotend + "_bmp");
            }
            GetBMPFromBlocks tmpBlBMP = new GetBMPFromBlocks(_DWGname, _previewpath, _BMP_WorkDrawing, _ModelSpace, _showMessage);
            // Stores back the working drawing and model space, so the next call passes the same
            // values in again.
            _BMP_WorkDrawing = tmpBlBMP.WorkingDrawing; _ModelSpace = tmpBlBMP.Ms;
        }

        /// <summary>
        /// Same steps as the overload above, but also passes a pixel size on to GetBMPFromBlocks.
        /// </summary>
        private void BiboGetThumbnailFromBlocks(string _DWGname, TreeNode _parentNode, int ImageSize, bool _showMessage)
        {
            // WorkingDrawing ist das Referenzzeichnung, aus der die Previewbilder extrahiert werden
            // _DWGname ist das Zeichnung, aus dem die Preview extrahiert werden soll
            // _previewpath ist die Ausgabepath der Preview-BMP's
            DirectoryInfo _dirInfo = Directory.GetParent(_DWGname);
            string _currentpath = _dirInfo.FullName;
            string _previewpath = "";
            string _pathNotend = GetFileNameBase(_DWGname);
            if (_currentpath.EndsWith("\\") == false)
            {
                _currentpath += "\\";
                _previewpath = _currentpath + GetFileNameBase(_DWGname) + "_bmp\\";
                Directory.CreateDirectory(_currentpath + _pathNotend + "_bmp");
            }
            GetBMPFromBlocks tmpBlBMP = new GetBMPFromBlocks(_DWGname, _previewpath, _BMP_WorkDrawing, _ModelSpace, ImageSize, _showMessage);
            _BMP_WorkDrawing = tmpBlBMP.WorkingDrawing; _ModelSpace = tmpBlBMP.Ms;
        }
        /// <summary>
        /// Bitmap Invertieren
        /// </summary>
        /// <param name="b">Bitmap</param>
        /// <returns></returns>
        private static bool BitmapInvert(Bitmap b)
        {
            // GDI+ still lies to us - the return format is BGR, NOT RGB.
            try
            {
                BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                int stride = bmData.Stride;
                IntPtr Scan0 = bmData.Scan0;
                unsafe
                {
                    byte* p = (byte*)(void*)Scan0;
                    int nOffset = stride - b.Width * 3;
                    int nWidth = b.Width * 3;
                    for (int y = 0; y < b.Height; ++y)
                    {
                        for (int x = 0; x < nWidth; ++x)
                        {
                            p[0] = (byte)(255 - p[0]);
                            ++p;
                        }
                        p += nOffset;
                    }
                }
                b.UnlockBits(bmData);
            }
            catch
            {
            }
            Color MC = b.GetPixel(0, 0);
            return true;
        }

        private static bool ThumbnailCallback()
        { return true; }

        //Suchbaum

        private void cmd_refresh_Click(object sender, EventArgs e)
        {
        }

        private void lst_Sortierung_DoubleClick(object sender, EventArgs e)
        {
        }

        private void trv_Struktur_DoubleClick(object sender, EventArgs e)
        {
        }

        // Auswahl soll eingefügt werden
        private void cmd_insert_Click(object sender, EventArgs e)
        {
            // Stays null when nothing usable is selected, and then the click does nothing.
            NodeInfo _ni = null;
            // Blockname und filename bestimmen
            if (lvw_Search.Visible == true)
            { if (lvw_Search.SelectedItems.Count > 0) _ni = (NodeInfo)lvw_Search.SelectedItems[0].Tag; }
            else
            {
                // Exact type check, so FolderNode and DwgNode tags are ignored and only block
                // nodes can be inserted.
                if (trv_Struktur.SelectedNode != null && trv_Struktur.SelectedNode.Tag != null)
                {
                    if (trv_Struktur.SelectedNode.Tag.GetType() == typeof(NodeInfo))
                    { _ni = (NodeInfo)(trv_Struktur.SelectedNode.Tag); }
                }
            }
            if (_ni != null)
            {
                // The library file may have moved after the tree was built; a missing file is
                // skipped without a message.
                if (File.Exists(_ni.DwgName))
                {
                    // Licence state comes from ToolMain.mInitialize. While a check is still
                    // running, an alert is shown. A licensed copy imports the block. Otherwise the
                    // licence error is shown.
                    if (DWGbasedBlockBibo.ToolMain.mInitialize._LizenzInProgress==true)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("DWGbasedBlockBibo" + "\n" + (Resources.Res.LicenseInProgress).ToString());
                    }
                    else
                    {
                        if (DWGbasedBlockBibo.ToolMain.mInitialize._IsLizensiert == true)
                        { ImportBlock(_ni.DwgName, _ni.BlockName, _ni.TargetLayer); }
                        else
                        { PrisaLor.License.showLicenseError("DWGbasedBlockBibo"); }
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns true only when at least one matching definition was copied. Setting the layer
        /// and queuing the insert happen only in that case.
        /// </summary>
        private bool ImportBlock(string fileName, string BlockName, string LayerName)
        {
            bool ImportOK = false;
            if (File.Exists(Convert.ToString(fileName)))
            {
                Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                Editor ed = doc.Editor;
                DocumentLock docLock;
                // Panel events run outside an AutoCAD command, so the active document is locked
                // before its database changes. The lock is released at the end of the method.
                docLock = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument();
                // An empty side database, filled by ReadDwgFile without opening the drawing in the
                // editor, and disposed once the clone is done.
                Database sourceDb = new Database(false, false);

                Database mdb = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
                ed.WriteMessage(fileName + ".. gefunden.");

                try
                {
                    //ReadDwgFile opens a DWG and populates the database,
                    //doesn't require opening in AutoCAD app, so DWGs don't have to
                    //be closed in advance before running your app.
                    sourceDb.ReadDwgFile(fileName, System.IO.FileShare.Read, true, "");

                    ObjectIdCollection blockIds = new ObjectIdCollection();
                    Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = sourceDb.TransactionManager;
                    using (Transaction myT = tm.StartTransaction())
                    {
                        // Open the Block table
                        BlockTable bt = (BlockTable)tm.GetObject(sourceDb.BlockTableId, OpenMode.ForRead, false);
                        // Check each block in the block table
                        foreach (ObjectId btrId in bt)
                        {
                            BlockTableRecord btr = (BlockTableRecord)tm.GetObject(btrId, OpenMode.ForRead, false);
                            // Only add named & non-layout blocks to the copy list
                            if (!btr.IsAnonymous && !btr.IsLayout)
                            {
                                if (btr.Name.ToUpper() == BlockName.ToUpper())
                                {
                                    blockIds.Add(btrId);
                                }
                            }
                            btr.Dispose();
                        }
                    }

                    //Clone the objects into the database
                    if (blockIds.Count > 0)
                    {
                        IdMapping iMap = new IdMapping();
                        // Replace overwrites an existing definition of the same name in the
                        // current drawing, so a repeat insert uses the library's current content.
                        sourceDb.WblockCloneObjects(blockIds, mdb.BlockTableId, iMap, DuplicateRecordCloning.Replace, false);
                        ImportOK = true;
                    }
                    ed.WriteMessage("\nCopied " + blockIds.Count.ToString() + " block definitions from " + fileName + " to the current drawing.");
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    // Only AutoCAD runtime exceptions are caught here. They are reported in the
                    // command line and leave ImportOK false.
                    ImportOK = false;
                    ed.WriteMessage("\nError during copy: " + ex.Message);
                }
                sourceDb.Dispose();

                //Aktuellen Layer wechseln
                if (ImportOK == true)
                {
                    // Setzen der aktuellen Layereigenschaften
                    bool _LayerOK = false;
                    // Example with BlockName "Door" and Scaling "0": (Command "_.-insert" "Door"
                    // "X" 1 "Y" 1 "Z" 1). The string goes to SendStringToExecute, which queues it
                    // to run after this handler returns, so it runs against the definition just
                    // copied.
                    string _insertCommand = "";
                    if(Scaling == "0")
                    {
                        _insertCommand ="(Command \"_.-insert\" \"" + BlockName + "\" \"X\" 1 \"Y\" 1 \"Z\" 1) ";
                    }
                    else
                    {
                        _insertCommand = "(Command \"_.-insert\" \"" + BlockName + "\") ";
                    }

                    // An empty layer name, from a drawing file name with only one dot, keeps the
                    // current layer.
                    if(LayerName != "")
                    {
                        Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = mdb.TransactionManager;
                        using (Transaction myT = tm.StartTransaction())
                        {
                            ObjectId _layerTableId = mdb.LayerTableId;
                            LayerTable target = (LayerTable)_layerTableId.Open(OpenMode.ForRead);
                            foreach (ObjectId li in target)
                            {
                                LayerTableRecord ltr = (LayerTableRecord)li.Open(OpenMode.ForRead);
                                // Case-insensitive match. When the layer exists, a setvar of
                                // CLAYER is put in front of the insert, so the block goes onto
                                // that layer.
                                if (ltr.Name.ToUpper() == LayerName.ToUpper())
                                {
                                    _LayerOK = true;
                                    _insertCommand = "(setvar\"CLAYER\" \"" + LayerName + "\")" + _insertCommand;
                                }
                                ltr.Close();
                                ltr.Dispose();
                            }
                            //create the new layer
                            if (!_LayerOK)
                            {
                                // A missing layer is created with default properties after the
                                // table is upgraded for write. If adding it throws, the exception
                                // is swallowed and the command keeps the current layer.
                                LayerTableRecord acLyrTblRec = new LayerTableRecord();
                                acLyrTblRec.Name = LayerName;

                                try
                                {
                                    target.UpgradeOpen();
                                    target.Add(acLyrTblRec);
                                    ed.WriteMessage("\nLayer: " + LayerName + " erzeugt!\n");
                                    _insertCommand = "(setvar\"CLAYER\" \"" + LayerName + "\")" + _insertCommand;
                                }
                                catch
                                {

                                }
                                finally
                                {
                                    acLyrTblRec.Close();
                                    acLyrTblRec.Dispose();
                                }
                            }
                            target.Close();
                            target.Dispose();
                            // The commit keeps a newly added layer in the drawing.
                            myT.Commit();
                        }
                        tm.Dispose();
                    }

                    //Blockeinfügen
                    doc.SendStringToExecute(_insertCommand, true, false, true);
                }
                else ed.WriteMessage("\n" + Resources.Res.BlockNoFound);

                // Releases the lock taken above, on both the success and the not-found paths.
                docLock.Dispose();
            }
            return ImportOK;
        }
        //Selectindex ändert

        private void trv_Struktur_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Aktuelle Node holen
            TreeNode _ptN = e.Node;
            //Tag Info holen (mit Directory-Info - Function)
            object tag = _ptN.Tag;
            //Subpicture erzeugen...
            if (tag != null)
            {
                // Exact NodeInfo check. Folder and drawing nodes keep the tree-wide selected image
                // index 1, the open folder.
                if (tag.GetType() == typeof(NodeInfo))
                {
                    NodeInfo _ni = (NodeInfo)(_ptN.Tag);
                    if (_ni != null)
                    {
                        // A block node keeps its own thumbnail while selected, instead of the open
                        // folder.
                        _ptN.SelectedImageIndex = _ni.ImageIdex;
                    }
                    else
                    {
                        trv_Struktur.SelectedImageIndex = 1;
                    }
                    PreviewDoit(_ni);
                }
            }
            trv_Struktur.SelectedNode = _ptN;
        }

        private void cmd_Verwaltung_Click(object sender, EventArgs e)
        {
            // Clears the tree and reruns Load, which rereads the first level from Ini_filePath and
            // resets the controls. The image lists are not cleared, so indexes stored in existing
            // NodeInfo objects keep pointing at their images.
            _refresh = false;
            trv_Struktur.Nodes.Clear();
            DWGbasedBlockBiBo_Panel_Load(null, null);
            _refresh = false;
        }

        private void trv_Struktur_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Aktuelle Node holen
            TreeNode _ptN = e.Node;
            //Tag Info holen (mit Directory-Info - Function)
            object tag = _ptN.Tag;
            //Subpicture erzeugen...
            if (tag != null)
            {
                if (tag.GetType() == typeof(NodeInfo))
                {
                    NodeInfo nInfo = (NodeInfo)(_ptN.Tag);
                    if (nInfo != null)
                    {
                        _ptN.SelectedImageIndex = nInfo.ImageIdex;
                    }
                    else trv_Struktur.SelectedImageIndex = 1;
                    PreviewDoit(nInfo);
                    // Setting SelectedNode here also refreshes the preview when the node that is
                    // already selected is clicked again, because that raises no AfterSelect.
                    trv_Struktur.SelectedNode = _ptN;
                }
            }
        }
        /// <summary>
        /// For a block, fills the label, preview and tooltips and enables insert, and chk_Preview
        /// decides whether the preview pane is open. For null, collapses the pane, disables insert
        /// and hides the label.
        /// </summary>
        private void PreviewDoit(NodeInfo _ni)
        {
            if (_ni != null)
            {
                if (chk_Preview.Checked)
                {
                    splitContainer1.Panel2Collapsed = false;
                }
                else if (!chk_Preview.Checked)
                {
                    splitContainer1.Panel2Collapsed = true;
                }

                lbl_Selected.Text = _ni.BlockName;
                // A block without a Name.bmp file leaves the previous preview image in place.
                if (_ni.BigImage != null)
                { img_Preview.Image = _ni.BigImage; }

                ttip.SetToolTip(lbl_Selected, _ni.DwgName);

                cmd_insert.Enabled = true;
                ttip.SetToolTip(cmd_insert, _ni.BlockName + " aus " + _ni.DwgName);
            }
            else
            {
                //rechtes Panel2 einfahren, den Platz dem TreeView gutschreiben
                splitContainer1.Panel2Collapsed = true;

                cmd_insert.Enabled = false;
                lbl_Selected.Visible = false;
            }
        }

        private void cmd_refresh_Click_1(object sender, EventArgs e)
        {
        }

        //Suchebaumsuche

        /// <summary>
        /// Search the blocks of the tree and add the matches to the search list
        /// </summary>
        /// <param name="_Search">_Search text as regular expression, case sensitivity config by chk_GrossKlein</param>
        /// <param name="_parentNode">Tree Folder where the Search shoul be executed</param>
        private void RecurseTreeView(string _Search, TreeNode _parentNode, ImageList _il16, ImageList _ilBig)
        {
           // Holds the matches at this level only. Each recursion level adds its own matches to
           // lvw_Search, with its own path.
           NodeInfo[] _searchResults = new NodeInfo[] {};
           foreach (TreeNode node in _parentNode.Nodes)
           {
              #region search in datas only
              // Only block nodes, tagged NodeInfo, are matched against the pattern.
              if (node.Tag != null && node.Tag.GetType() == typeof(NodeInfo))
              {
                    NodeInfo nodeInfo = (NodeInfo)node.Tag;
                       string _name = nodeInfo.BlockName;
                       try
                       {
                           // Case-insensitive unless chk_GrossKlein is checked. An invalid pattern
                           // such as "[" throws inside the try and matches nothing, and an empty
                           // search text never matches.
                           Regex rex = new Regex(_Search, RegexOptions.IgnoreCase);
                           if (chk_GrossKlein.Checked) rex = new Regex(_Search);
                           if (_Search != "" && _name.Trim() != "" && rex.IsMatch(_name))
                           {
                               if (_searchResults == null)
                               {
                                   //Adde erteres nodeInfo result
                                   _searchResults.Initialize();
                                   _searchResults[0] = nodeInfo;
                                   _searchResults.SetValue(nodeInfo, 0);
                               }
                               else
                               {
                                   //Adde Ergebnis in result Array
                                   NodeInfo[] tmpFoundNodes = new NodeInfo[(_searchResults.Length + 1)];
                                   // The array grows by one for each match: the old results are
                                   // copied, then the new one is appended.
                                   _searchResults.CopyTo(tmpFoundNodes, 0);
                                   tmpFoundNodes[tmpFoundNodes.Length - 1] = nodeInfo;
                                   _searchResults = tmpFoundNodes;
                               }
                           }
                       }
                       catch
                       {
                       }
              }
              #endregion
              else
              {
                 #region Blöcke aus den DWG's auslesen
                 // Drawing and folder nodes are expanded by a simulated double-click before the
                 // recursion, so a search loads the content of every folder and drawing below the
                 // start node.
                 if (node.Tag.GetType() == typeof(DwgNode))
                 {
                    trv_Struktur_NodeMouseDoubleClick(trv_Struktur, (new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0)));
                    RecurseTreeView(_Search, node, _il16, _ilBig);
                 }
                 else if (node.Tag.GetType() == typeof(FolderNode))
                 {
                     trv_Struktur_NodeMouseDoubleClick(trv_Struktur, (new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0)));
                     RecurseTreeView(_Search, node, _il16, _ilBig);
                 }
                 else RecurseTreeView(_Search, node, _il16, _ilBig);
                 #endregion
              }
           }
           #region Add to ListView if found
           if (_searchResults != null)
           {
              if (_searchResults.Length >= 1)
                {
                    for (int i = 0; i < _searchResults.Length; i++)
                    {
                        ListViewItem _foundItem = lvw_Search.Items.Add(_searchResults[i].BlockName);
                        // Second column: the parent's FullPath, built from the node texts from the
                        // title node down, joined by the tree's PathSeparator.
                        _foundItem.SubItems.Add(_parentNode.FullPath);
                        _foundItem.Tag = _searchResults[i];
                        // Each result adds one 16 image, so its index is the last one. A 256 image
                        // is added only when one exists, so large icons line up with items only
                        // while every result has one.
                        _il16.Images.Add(_searchResults[i].Image16);
                        if (_searchResults[i].Image256 != null) _ilBig.Images.Add(_searchResults[i].Image256);
                        _foundItem.ImageIndex = (_il16.Images.Count - 1);
                    }
                }
           }
           #endregion
        }

        private void cmd_Search_Click(object sender, EventArgs e)
        {
            // The button's Text holds the mode. The Struktur label means results are on screen,
            // and a click returns to the tree; any other label runs a new search.
            if (cmd_Search.Text == Resources.Res.Struktur)//"Show Structure"
            {
                // Structure sichtbar schalten
                trv_Struktur.Visible = true;
                cmd_Search.Text = Resources.Res.Suchen;//"Search"
                lvw_Search.Visible = false;
                cmd_ShowDetails.Enabled = true;
            }
            else
            {
                lvw_Search.Visible = true;
                cmd_Search.Text = Resources.Res.Struktur;//"Show Structure"
                cmd_ShowDetails.Enabled = true;
                // Suchasplit 
                string _Search = txt_Search.Text;
                lvw_Search.Items.Clear();
                // Fresh image lists for each search, so the indexes of the new results start at 0.
                // The small list copies the tree's 16 size and depth.
                ImageList searchView16 = new ImageList();
                ImageList searchView256 = new ImageList();
                searchView16.ColorDepth = ils_Icons.ColorDepth;
                searchView16.ImageSize = ils_Icons.ImageSize;
                searchView256.ColorDepth = ils_BigIcons.ColorDepth;
                searchView256.ImageSize = new Size(256, 256);
                lvw_Search.LargeImageList = searchView256;
                lvw_Search.SmallImageList = searchView16;
                //Search listview füllen
                RecurseTreeView(_Search, trv_Struktur.Nodes[0], searchView16, searchView256);
                // Structure unsichtbar schalten
                trv_Struktur.Visible = false;
            }

        }

        private void cmd_ShowDetails_Click(object sender, EventArgs e)
        {
            // With the tree shown, toggles the preview pane and keeps chk_Preview in step. With
            // results shown, cycles the list view: Details and LargeIcon swap with each other, and
            // List goes to SmallIcon, then Tile, then Details.
            if (trv_Struktur.Visible)
            {
                splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
                chk_Preview.Checked = !splitContainer1.Panel2Collapsed;
            }
            else
            {
                if (lvw_Search.View == View.Details)
                {
                    lvw_Search.TileSize = new Size(256, 256);
                    lvw_Search.View = View.LargeIcon;
                    lvw_Search.Refresh();
                }
                else if (lvw_Search.View == View.LargeIcon)
                {
                    lvw_Search.View = View.Details;
                    lvw_Search.Refresh();
                }
                else if (lvw_Search.View == View.List)
                {
                    lvw_Search.View = View.SmallIcon;
                    lvw_Search.Refresh();
                }
                else if (lvw_Search.View == View.SmallIcon)
                {
                    lvw_Search.TileSize = new Size(256, 256);
                    lvw_Search.View = View.Tile;
                    lvw_Search.Refresh();
                }
                else if (lvw_Search.View == View.Tile)
                {
                    lvw_Search.View = View.Details;
                    lvw_Search.Refresh();
                }
            }
        }
        private void lvw_Search_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also fires when the selection is cleared, and then insert is disabled.
            if (lvw_Search.SelectedItems.Count > 0)
            {
                ListViewItem _ptN = lvw_Search.SelectedItems[0];
                NodeInfo nInfo = (NodeInfo)(_ptN.Tag);
                cmd_insert.Enabled = true;
                PreviewDoit(nInfo);
            }
            else { cmd_insert.Enabled = false; }
        }

        private void lvw_Search_DoubleClick(object sender, EventArgs e)
        {
            if (lvw_Search.SelectedItems.Count > 0)
            {
                ListViewItem _ptN = lvw_Search.SelectedItems[0];
                NodeInfo nInfo = (NodeInfo)(_ptN.Tag);
                cmd_insert.Enabled = true;
                PreviewDoit(nInfo);
                // Previews the item, then inserts it through cmd_insert_Click, which reads
                // lvw_Search's selection again because the list is visible.
                cmd_insert_Click(null, null);
            }
            else { cmd_insert.Enabled = false; }
        }

        private void trv_Struktur_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Shows a wait cursor while a drawing or folder is read. A double-click on a block
            // inserts it. ReadDWGFile gets the panel's image lists by ref, so new thumbnails land
            // in the same lists the tree and the NodeInfo indexes use.
            this.Cursor = Cursors.WaitCursor;
            TreeNode _ptN = e.Node;
            object tag = _ptN.Tag;
            if (tag != null)
            {
                #region read Blocks from inside drawings
                if (tag.GetType() == typeof(NodeInfo))
                {
                    cmd_insert_Click(null, null);
                }
                else
                {
                    if (tag.GetType() == typeof(DwgNode))
                        ((DwgNode)e.Node.Tag).ReadDWGFile(e.Node, false, 
                            ref ils_Icons32, ref ils_Icons256, ref ils_Icons24, ref ils_BigIcons, ref ils_Icons, _showMessage);
                    if (tag.GetType() == typeof(FolderNode))
                        ((FolderNode)e.Node.Tag).ReadFolder(e.Node);
                }
                #endregion
            }
            this.Cursor = Cursors.Default;
        }

        private void lvw_Search_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            columnSorter_Click(sender, e, _cs);
        }

        private void cmd_settings_Click(object sender, EventArgs e)
        {
            frmDWGBasedBiboSettings frmSet = new frmDWGBasedBiboSettings();
            frmSet.ShowDialog(this);

            // The new size is read from ToolMain.mInitialize._ImageSize rather than the ImageSize
            // property, which stays unchanged. Only the tree's image list is swapped here.
            if (!frmSet.IsCancel)
            {
                string _ImageSize = DWGbasedBlockBibo.ToolMain.mInitialize._ImageSize;
                // Set the image list to use with the TreeView
                if (_ImageSize == "16")
                {
                    trv_Struktur.ImageList = ils_Icons;
                }
                else if (_ImageSize == "24")
                {
                    trv_Struktur.ImageList = ils_Icons24;
                }
                else if (_ImageSize == "32")
                {
                    trv_Struktur.ImageList = ils_Icons32;
                }
                frmSet.Dispose();
                trv_Struktur.Update();
                MessageBox.Show(Resources.Res.RestartAutoCAD, Resources.Res.Settings, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                frmSet.Dispose();
            }
        }

        private void txt_Search_TextChanged(object sender, EventArgs e)
        {
            // Editing the text while results are shown resets the button to Search, so the next
            // click or Enter runs a new search instead of returning to the tree.
            if (lvw_Search.Visible == true)
            {
                cmd_Search.Text = Resources.Res.Suchen;
            }
        }

        private void chk_GrossKlein_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void txt_Search_KeyPress(object sender, KeyPressEventArgs e)
        {        
            // Enter arrives as "\r" and takes the same path as the button. With the text unchanged
            // while results are shown, it switches back to the tree.
            if (e.KeyChar.ToString() == "\r" )
            {
                cmd_Search_Click(null, null);        
             }
       
        }
    }
}
