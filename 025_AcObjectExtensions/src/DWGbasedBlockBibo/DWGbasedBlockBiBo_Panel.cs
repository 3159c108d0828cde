/*
 * Provides a panel that browses a folder tree of DWG files, shows block thumbnails, searches block
 * names and inserts a chosen block into the active AutoCAD drawing. The constructor reads
 * DwgBasedBibo.xml next to the assembly, writing a default one first if it is missing, to get the
 * library root, icon size and scaling mode. Load adds folder icons to the image lists and fills
 * one level of folders and DWG files under a root node. Tree nodes carry FolderNode, DwgNode or
 * NodeInfo tags: double-clicking the first two loads their contents on demand, and selecting a
 * NodeInfo shows its preview and enables insert. Search walks the whole tree into a list view, and
 * insert copies the block definition from its DWG before queuing an AutoLISP insert command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO; 
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using System.Text.RegularExpressions;
using ElroLor.Tools.DwgBasedBibo;
using ControlBuilder.UI;
using Image = System.Drawing.Image;
using TransactionManager = Autodesk.AutoCAD.DatabaseServices.TransactionManager;


namespace DWGbasedBlockBibo

{   
    public partial class DWGbasedBlockBiBo_Panel : UserControl
    {
        /// <summary>
        /// Working-drawing value handed to each GetBMPFromBlocks call and replaced by its
        /// WorkingDrawing afterwards, so it carries over from one thumbnail generation to the next.
        /// </summary>
        private string _BMP_WorkDrawing = "";
        string _trenn = char.ConvertFromUtf32(132);
        private string _SelectDWG = "";
        /// <summary>
        /// Sorter attached to lvw_Search by CreateColumnSorter; column clicks change its SortColumn
        /// and Order.
        /// </summary>
        private ListViewColumnSorter _cs;
        /// <summary>
        /// Model space record handed to GetBMPFromBlocks and replaced by its Ms result after each
        /// call, in the same way as _BMP_WorkDrawing.
        /// </summary>
        private BlockTableRecord _ModelSpace;
        /// <summary>
        /// Compared with "16", "24" and "32" in Load; any other value leaves the tree on the
        /// designer's 16-pixel ils_Icons.
        /// </summary>
        private string _ImageSize = "16";
        private string _ImagePreviewSize = "256";
        private string _InstallPath = "";
        private string _Scaling = "";
        /// <summary>
        /// Passed as the refresh flag when the tree is built; cmd_Verwaltung_Click sets it to false
        /// both before and after rebuilding.
        /// </summary>
        private bool _refresh;
        /// <summary>
        /// Forwarded to DwgNode.ReadDWGFile when a drawing node is double-clicked.
        /// </summary>
        private bool _showMessage = true;
        private string sXMLPath = "";
        /// <summary>
        /// Holds the configured DwgPath, which Load uses as the folder listed under the root node.
        /// </summary>
        private string _ini_filePath;

        public string Scaling
        {
            get { return _Scaling; }
            set { _Scaling = value; }
        }

        public string InstallPath
        {
            get { return _InstallPath; }
            set { _InstallPath = value; }
        }

        public string ImagePreviewSize
        {
            get { return _ImagePreviewSize; }
            set { _ImagePreviewSize = value; }
        }

        public string ImageSize
        {
            get { return _ImageSize; }
            set { _ImageSize = value; }
        }

        public string SelectDWG
        {
            get { return _SelectDWG; }
            set { _SelectDWG = value; }
        }
        public string Ini_filePath
        {
            get { return _ini_filePath; }
            set { _ini_filePath = value; }
        }

        

        /// <summary>
        /// Configuration is read before InitializeComponent and stored in the properties, which
        /// Load reads later. When the XML file is missing, a default config from
        /// BlockBibliothekConfig(true) is written and then read back, so both cases go through the
        /// same deserialization.
        /// </summary>
        public DWGbasedBlockBiBo_Panel()
        {
            /* SETTINGS AN DIE UI 
             * CONTROLLS ÜBERGEBEN
             */
            FileInfo _fi;
            _fi = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string asspath = _fi.DirectoryName;
            // Ensures a trailing backslash so the file name can be appended directly; "...\bin"
            // becomes "...\bin\" and a path that already ends in a backslash is left as it is.
            asspath += (!asspath.EndsWith("\\")) ? "\\" : "";

            string XMLFilePath = asspath + "DwgBasedBibo.xml";
            if (!File.Exists(XMLFilePath))
            {
                BlockBibliothekConfig _cf = new BlockBibliothekConfig(true);
                Interop.Serialize.ToXMLfile(_cf, XMLFilePath);
            }
  

            BlockBibliothekConfig _config = (BlockBibliothekConfig)Interop.Deserialize.FromXMLfile(typeof(BlockBibliothekConfig), XMLFilePath);
            var _DwgPath = _config.DwgPath;
            var _ImageSize = _config.ImageSize;
            var _Scaling = _config.Scaling;
            Scaling = _Scaling;

            InstallPath = asspath;
            Ini_filePath = _DwgPath;
            ImageSize = _ImageSize;
            // The preview size is given the same config value as the icon size.
            ImagePreviewSize = _ImageSize;

            InitializeComponent();
        }
        #region FormEvents
        /// <summary>
        /// Runs when the control loads and again from cmd_Verwaltung_Click after the nodes are
        /// cleared. Adding the closed folder icon before the open one gives index 0 to closed and
        /// index 1 to open in the 16-, 24- and 32-pixel lists; the designer's ImageIndex 0 and the
        /// SelectedImageIndex of 1 set below rely on that order. Block thumbnails are appended
        /// later, after these icons.
        /// </summary>
        private void DWGbasedBlockBiBo_Panel_Load(object sender, EventArgs e)
        {
            Image _clsOPn = ElroLor.Properties.Resources.OPENFOLD;
            Image _clsCls = ElroLor.Properties.Resources.CLSDFOLD;

            ils_Icons.Images.Add(_clsCls);
            ils_Icons.Images.Add(_clsOPn);

            ils_Icons24.Images.Add(_clsCls);
            ils_Icons24.Images.Add(_clsOPn);

            ils_Icons32.Images.Add(_clsCls);
            ils_Icons32.Images.Add(_clsOPn);
            

            if (ImageSize == "16")
            {
                this.trv_Struktur.ImageList = ils_Icons;
            }
            else if(ImageSize=="24")
            {
                this.trv_Struktur.ImageList = ils_Icons24;
            }
            else if(ImageSize == "32")
            {
                this.trv_Struktur.ImageList = ils_Icons32;
            }
            // Selected nodes without their own thumbnail show the open-folder icon at index 1.
            this.trv_Struktur.SelectedImageIndex = 1;

            this.chk_Preview.Checked = true;
            this.cmd_insert.Enabled = false;
            this.lbl_Selected.Text = "";
            // The panel starts in tree mode; the search list is only shown by cmd_Search_Click.
            lvw_Search.Visible = false;
            
            cmd_ShowDetails.Enabled = true;
            
            CreateColumnSorter();
            string _root = Ini_filePath;
            // The root node has no Tag, so the double-click and insert handlers ignore it;
            // cmd_Search_Click starts its walk from Nodes[0], which is this node.
            TreeNode _rootNode = this.trv_Struktur.Nodes.Add("Blockbibliothek");
            GetNextTreeFolders(_root, _rootNode, _refresh);
            // Sorts alphabetically by node text, so folders and drawings are mixed by name at each
            // level.
            this.trv_Struktur.Sort();

        }
        public void CreateColumnSorter()
        {
            _cs = new ListViewColumnSorter(false);
            this.lvw_Search.ListViewItemSorter = _cs;
            this.lvw_Search.Sorting = SortOrder.Ascending;
            this.lvw_Search.AutoArrange = true;        
        }

        /// <summary>
        /// A click on the current sort column flips between ascending and descending; a click on
        /// another column selects it and starts ascending. For example, clicking column 1 while
        /// column 0 is sorted gives column 1 ascending, and a second click on column 1 makes it
        /// descending.
        /// </summary>
        private void columnSorter_Click(object sender, ColumnClickEventArgs e, ListViewColumnSorter lvCSorter)
        {
            ListView myListView = (ListView)sender;

            if (e.Column == lvCSorter.SortColumn)
            {
                if (lvCSorter.Order == SortOrder.Ascending)
                {
                    lvCSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvCSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                lvCSorter.SortColumn = e.Column;
                lvCSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            myListView.Sort();
        }
        #endregion
        #region Functions
        /// <summary>
        /// Adds only the direct children of _folder, with no recursion: each subfolder becomes a
        /// node tagged with a FolderNode holding its full path, and each .dwg file becomes a node
        /// tagged with a DwgNode. Their own contents are loaded later, on double-click, through
        /// those tag classes. Folders whose last name ends in "_bmp" are skipped because
        /// ReadDWGFiles creates "&lt;drawing&gt;_bmp" folders beside each drawing to hold its
        /// thumbnails.
        /// </summary>
        private void GetNextTreeFolders(string _folder, TreeNode _parentNode, bool _DoRefresh)
        {
            string[] _srcFolderList = Directory.GetDirectories(_folder);
            for (int a = 0; a < _srcFolderList.Length; a++)
            {
                string[] _sa;
                TreeNode _childnode;
                // The last backslash segment is the display name; "...\Lib\Doors" gives "Doors".
                _sa = _srcFolderList[a].Split('\\');
                if (!_sa[_sa.Length - 1].EndsWith("_bmp"))
                {
                    _childnode = _parentNode.Nodes.Add(_sa[_sa.Length - 1]);

                    FolderNode _foldernode = new FolderNode(_srcFolderList[a]);
                    _childnode.Tag = _foldernode;
                }
            }

            //Get FileNames für letzte Ordnerebene
            string[] _srcFileList = Directory.GetFiles(_folder);

            foreach (string _srcFile in _srcFileList)
            {
                // The base name is the text before the first dot and the extension is the text
                // after the last, so "Door.A-DOOR.dwg" is shown as "Door" and passes the
                // case-insensitive DWG test.
                string _fileBase = GetFileNameBase(_srcFile );
                string _fileExt = GetFileNameExtension(_srcFile);
                if (_fileExt.ToUpper() == "DWG")
                {
                    TreeNode _childnode;
                    _childnode = _parentNode.Nodes.Add(_fileBase);
                    DwgNode _dwgNode = new DwgNode(_srcFile);
                    _childnode.Tag = _dwgNode;
                }
            }
        }
        /// <summary>
        /// Loads eagerly rather than on demand: each non-"_bmp" subfolder is added and recursed
        /// into, and every file in the folder is passed to ReadDWGFiles, which ignores anything
        /// that is not a DWG.
        /// </summary>
        private void RecurseFolders(string _folder, TreeNode _parentNode, bool _DoRefresh,bool _showMessage)
        {
            string[] _srcFolderList = Directory.GetDirectories(_folder);
            for (int a = 0; a < _srcFolderList.Length; a++)
            {
                string[] _sa;
                TreeNode _childnode;
                _sa = _srcFolderList[a].Split('\\');
                if (!_sa[_sa.Length - 1].EndsWith("_bmp"))
                {
                    _childnode = _parentNode.Nodes.Add(_sa[_sa.Length - 1]);
                    RecurseFolders(_srcFolderList[a], _childnode, _DoRefresh,_showMessage);
                }
            }
            string[] _srcFileList = Directory.GetFiles(_folder);

            for (int b = 0; b < _srcFileList.Length; b++)
            {
                ReadDWGFiles(_srcFileList[b], _parentNode, _DoRefresh,_showMessage);
            }

        }
        /// <summary>
        /// Adds a node for one DWG file with a child node for each block thumbnail. The thumbnail
        /// folder "&lt;base&gt;_bmp" lies beside the drawing and is generated through
        /// BiboGetThumbnailFromBlocks when a refresh is requested or the folder does not exist yet.
        /// Each "*_16.bmp" in that folder yields one block node, and its other sizes are found by
        /// name beside it.
        /// </summary>
        private void ReadDWGFiles(string _file, TreeNode _parentNode, bool _DoRefresh,bool _showMessage)
        {
            string _fileBase = GetFileNameBase(_file);
            string _fileExt = GetFileNameExtension(_file);
            string _root = "";
            if (_fileExt.ToUpper() == "DWG")
            {
                _parentNode = _parentNode.Nodes.Add(_fileBase);
                
                DirectoryInfo _strukturParent =  Directory.GetParent(_file);
                
                _root = _strukturParent.FullName;
                
                string _resSaveFolder = "";
                string _resReadFolder = "";
                string _ReadFile = GetFileNameBase(_file);
                if (!_root.EndsWith("\\"))
                {
                    _root += "\\";
                    _resReadFolder = _root + GetFileNameBase(_file) + "_bmp\\";
                }
                // The test uses the folder path built from _root, while the later GetFiles call
                // reads _resReadFolder.
                if (_DoRefresh || !Directory.Exists(_root + _ReadFile + "_bmp"))
                {
                    Directory.CreateDirectory(_root + _ReadFile + "_bmp");
                    BiboGetThumbnailFromBlocks(_file, _parentNode, _showMessage);
                }
                string[] _BmpFiles = Directory.GetFiles(_resReadFolder,"*.bmp");
                if(_BmpFiles.Length>=1)
                {
                    for (int x = 0; x < _BmpFiles.Length; x++)
                    {                        
                        string _bmpFn = GetFileNameBase(_BmpFiles[x]);
                        bool _is32 = _bmpFn.EndsWith("_32");
                        bool _is16 = _bmpFn.EndsWith("_16");
                        // Only the 16-pixel file creates a node, so a block is listed once even
                        // though up to five bitmap files exist for it.
                        if (_is16)
                        {                            
                            // Dropping the last three characters removes the "_16" suffix;
                            // "Tür_16" gives the block name "Tür", which names the sibling files
                            // "Tür_24.bmp", "Tür_32.bmp", "Tür_256.bmp" and "Tür.bmp".
                            TreeNode _BmpNode = _parentNode.Nodes.Add(_bmpFn.Substring(0, _bmpFn.Length-3));
                            NodeInfo _ni = new NodeInfo(_file, _bmpFn.Substring(0, _bmpFn.Length - 3));

                            string _filePath16 = _root + _ReadFile + "_bmp\\" + _bmpFn.Substring(0, _bmpFn.Length - 3) + "_16.bmp";
                            string _filePath24 = _root + _ReadFile + "_bmp\\" + _bmpFn.Substring(0, _bmpFn.Length - 3) + "_24.bmp";
                            string _filePath32 = _root + _ReadFile + "_bmp\\" + _bmpFn.Substring(0, _bmpFn.Length - 3) + "_32.bmp";
                            string _filePath256 = _root + _ReadFile + "_bmp\\" + _bmpFn.Substring(0, _bmpFn.Length - 3) + "_256.bmp";
                            string _filePath = _root + _ReadFile + "_bmp\\" + _bmpFn.Substring(0, _bmpFn.Length - 3) + ".bmp";
                                                    
                            //Record der TreeDaten anpassen

                            Bitmap _Bmp = null;
                            if (File.Exists(_filePath16))
                            {
                                // Each size is drawn into a new Bitmap at exactly its nominal
                                // pixel size and the loaded image is disposed; the copy goes both
                                // into the matching image list and onto NodeInfo for later
                                // previews and search results.
                                Image _OrgImg16 = Image.FromFile(_filePath16);
                                _Bmp = new Bitmap(_OrgImg16, new Size(16, 16));
                                _OrgImg16.Dispose();
                                ils_Icons.Images.Add(_Bmp);
                                _ni.Image16 = _Bmp;
                            }
                            if (File.Exists(_filePath24))
                            {
                                Image _OrgImg24 = Image.FromFile(_filePath24);
                                _Bmp = new Bitmap(_OrgImg24, new Size(24, 24));
                                _OrgImg24.Dispose();
                                ils_Icons24.Images.Add(_Bmp);
                                _ni.Image24 = _Bmp;
                            }
                            if (File.Exists(_filePath32))
                            {
                                Image _OrgImg32 = Image.FromFile(_filePath32);
                                _Bmp = new Bitmap(_OrgImg32, new Size(32, 32));
                                _OrgImg32.Dispose();
                                ils_Icons32.Images.Add(_Bmp);
                                _ni.Image32 = _Bmp;
                            }
                            if (File.Exists(_filePath256))
                            {
                                Image _OrgImg256 = Image.FromFile(_filePath256);
                                _Bmp = new Bitmap(_OrgImg256, new Size(256, 256));
                                _OrgImg256.Dispose();
                                ils_Icons256.Images.Add(_Bmp);
                                _ni.Image256 = _Bmp;
                            }
                            if (File.Exists(_filePath))
                            {
                                // The unsized bitmap is kept as loaded and becomes the preview
                                // image that PreviewDoit shows.
                                Image _BigImage = Image.FromFile(_filePath);
                                ils_BigIcons.Images.Add(_BigImage);
                                _ni.BigImage = _BigImage;
                            }

                            //Layername ermitteln
                            _ni.TargetLayer = GetFileNameLayer(_file);
                            // The index is the last slot of ils_Icons, which is the 16-pixel
                            // thumbnail just added when its file exists. NodeInfo keeps it so the
                            // selection handlers can reuse it as SelectedImageIndex.
                            int _imgIdx = ils_Icons.Images.Count - 1;
                            _ni.ImageIdex = _imgIdx;
                            _BmpNode.ImageIndex = _imgIdx;

                            _BmpNode.Tag = _ni;

                        }
                    }
                }
            }
        }

        #endregion

        #region GetImageFunctions
        private string GetFileName(string _file)
        {
            string[] _split = _file.Split('\\');
            return _split[_split.Length - 1];
        }
        /// <summary>
        /// Text before the first dot of the last path segment: "Lib\Door.A-DOOR.dwg" gives "Door",
        /// and a name without a dot is returned whole.
        /// </summary>
        private string GetFileNameBase(string _file)
        {
            string[] _split = _file.Split('\\');
            string[] _splitDot = _split[_split.Length - 1].Split('.');
            return _splitDot[0];
        }
        /// <summary>
        /// A file name with at least two dots carries a target layer in its second segment:
        /// "Door.A-DOOR.dwg" gives "A-DOOR", while "Door.dwg" gives "", which makes ImportBlock
        /// skip the layer step.
        /// </summary>
        private string  GetFileNameLayer(string _file)
        {
            string[] _split = _file.Split('\\');
            string[] _splitDot = _split[_split.Length - 1].Split('.');
            if(_splitDot.Length>2)
                return _splitDot[1];
            return "";

        }
        /// <summary>
        /// Text after the last dot; a name without any dot is returned whole.
        /// </summary>
        private string GetFileNameExtension(string _file)
        {
            string[] _split = _file.Split('\\');
            string[] _splitDot = _split[_split.Length - 1].Split('.');
            return _splitDot[_splitDot.Length - 1];
        }
        /// <summary>
        /// Everything up to and including the last backslash: "Lib\Doors\A.dwg" gives "Lib\Doors\".
        /// </summary>
        private string GetFilePath(string _file)
        {
            string[] _split = _file.Split('\\');
            string _fn = _split[_split.Length - 1]; ;
            int _fna = _file.Length - _fn.Length;
            return _file.Substring(0, _fna);
        }

        /// <summary>
        /// Prepares "&lt;drawing&gt;_bmp\" beside the DWG and constructs GetBMPFromBlocks for that
        /// drawing and folder. Its WorkingDrawing and Ms results are stored back into the fields so
        /// the next call receives them.
        /// </summary>
        private void BiboGetThumbnailFromBlocks(string _DWGname, TreeNode _parentNode, bool _showMessage)
        {
            DirectoryInfo _strukturParent = Directory.GetParent(_DWGname);

            string  _root = _strukturParent.FullName;

            string _resReadFolder = "";
            string _ReadFile = GetFileNameBase(_DWGname);
            if (!_root.EndsWith("\\"))
            {
                _root += "\\";
                _resReadFolder = _root + GetFileNameBase(_DWGname) + "_bmp\\";
                Directory.CreateDirectory(_root + _ReadFile + "_bmp");
            }
         
            
            GetBMPFromBlocks _gfbfb = new GetBMPFromBlocks(_DWGname, _resReadFolder, _BMP_WorkDrawing, _ModelSpace, _showMessage);
            _BMP_WorkDrawing = _gfbfb.WorkingDrawing;
            _ModelSpace = _gfbfb.Ms;
        }
        /// <summary>
        /// Does the same as the overload above but also passes an explicit image size to
        /// GetBMPFromBlocks.
        /// </summary>
        private void BiboGetThumbnailFromBlocks(string _DWGname, TreeNode _parentNode,int ImageSize, bool _showMessage)
        {
            DirectoryInfo _strukturParent = Directory.GetParent(_DWGname);

            string _root = _strukturParent.FullName;

            string _resReadFolder = "";
            string _ReadFile = GetFileNameBase(_DWGname);
            if (!_root.EndsWith("\\"))
            {
                _root += "\\";
                _resReadFolder = _root + GetFileNameBase(_DWGname) + "_bmp\\";
                Directory.CreateDirectory(_root + _ReadFile + "_bmp");
            }


            GetBMPFromBlocks _gfbfb = new GetBMPFromBlocks(_DWGname, _resReadFolder, _BMP_WorkDrawing, _ModelSpace, ImageSize,_showMessage);
            _BMP_WorkDrawing = _gfbfb.WorkingDrawing;
            _ModelSpace = _gfbfb.Ms;
        }

        private static bool ThumbnailCallback()
        {
            return true;
        }
        #endregion
        #region CommandEvents
        private void cmd_refresh_Click(object sender, EventArgs e)
        {
        }

        private void lst_Sortierung_DoubleClick(object sender, EventArgs e)
        {
       
        }

        private void trv_Struktur_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Used by the insert button and the double-click handlers, which pass null arguments that
        /// are not read. The block comes from the first selected search result when the list is
        /// visible; otherwise it comes from the selected tree node, but only when its Tag is
        /// exactly a NodeInfo. Nothing happens unless the drawing named in NodeInfo exists on disk.
        /// </summary>
        private void cmd_insert_Click(object sender, EventArgs e)
        {
            NodeInfo _nI = null;

            if (lvw_Search.Visible)
            {
               if (lvw_Search.SelectedItems.Count > 0)
               _nI= (NodeInfo)lvw_Search.SelectedItems[0].Tag;
            }
            else if (trv_Struktur.SelectedNode != null && trv_Struktur.SelectedNode.Tag != null)
            {
                if(trv_Struktur.SelectedNode.Tag.GetType()==typeof(NodeInfo))
                _nI = (NodeInfo)trv_Struktur.SelectedNode.Tag;
            }


            if (_nI != null)
            {
                if (System.IO.File.Exists(_nI.DwgName))
                {
                    ImportBlock(_nI.DwgName, _nI.BlockName, _nI.TargetLayer);
                }
            }
     
        }

        /// <summary>
        /// Makes a value usable inside a double-quoted AutoLISP string by doubling backslashes and
        /// escaping quotes; a"b becomes a\"b, and null becomes "".
        /// </summary>
        private static string EscapeLispString(string _value)
        {
            if (_value == null)
                return "";
            return _value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Works in two phases. The first opens the source DWG in a separate Database and copies
        /// every named, non-layout block definition whose name matches case-insensitively into the
        /// working database. The second builds an AutoLISP -insert command, prefixed with a CLAYER
        /// change when a layer is given, and queues it. The command is built and queued whether or
        /// not the copy succeeded. The return value is true only when at least one definition was
        /// copied.
        /// </summary>
        private bool ImportBlock(string fileName, string BlockName, string LayerName)
        {

            bool IsImported = false;
            // Get the current database and start a transaction
            if (System.IO.File.Exists(Convert.ToString(fileName)))
            {

                Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Editor ed = doc.Editor;
                // The database is changed from a UI event rather than from a command, so the
                // document is locked first; the lock is released after the command string is
                // queued.
                var curDocsLock = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.LockDocument();

                Database destDb = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;

                // An empty database that is not tied to any open document; the using block
                // disposes of it once the definitions have been copied.
                using (Database sourceDb = new Database(false, false))  // source DB from external file
                {

                    ed.WriteMessage(fileName + ".. gefunden.");


                    try
                    {


                        // The file is opened read-only for sharing, with code-page conversion
                        // allowed and an empty password.
                        sourceDb.ReadDwgFile(fileName, System.IO.FileShare.Read, true, "");

                        ObjectIdCollection blockIds = new ObjectIdCollection();
                        TransactionManager tm = sourceDb.TransactionManager;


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
                                    // Names are compared case-insensitively, so "door" matches a
                                    // definition named "DOOR".
                                    if (btr.Name.ToUpper() == BlockName.ToUpper())
                                    {
                                        blockIds.Add(btrId);
                                    }
                                }
                                btr.Dispose();
                            }
                        }


                        // Copy blocks from source to destination database
                        if (blockIds.Count > 0)
                        {
                            IdMapping mapping = new IdMapping();
                            // DuplicateRecordCloning.Replace overwrites a definition with the same
                            // name already present in the current drawing, so a later insert uses
                            // the library version.
                            sourceDb.WblockCloneObjects(blockIds, destDb.BlockTableId, mapping, DuplicateRecordCloning.Replace, false);
                            IsImported = true;
                        }
                        ed.WriteMessage("\nCopied " + blockIds.Count.ToString() + " block definitions from " + fileName + " to the current drawing.");
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception ex)
                    {
                        IsImported = false;
                        ed.WriteMessage("\nError during copy: " + ex.Message);
                    }


                }





                {
                    bool LayerMatch = false;
                    {
                        string _loadCmd = "";

                        // With Scaling "0" the command also answers the X, Y and Z scale options
                        // with 1, as in (Command "_.-insert" "Door" "X" 1 "Y" 1 "Z" 1); with any
                        // other value only the block name is supplied.
                        if (Scaling == "0")
                        {
                            _loadCmd = "(Command \"_.-insert\" \"" + EscapeLispString(BlockName) + "\" \"X\" 1 \"Y\" 1 \"Z\" 1) ";
                        }
                        else
                        {
                            _loadCmd = "(Command \"_.-insert\" \"" + EscapeLispString(BlockName) + "\") ";
                        }

                      
                        {
                          
                                {
                                    {

                                        // Skipped when the file name carries no layer. Otherwise
                                        // the layer is looked up case-insensitively and, when
                                        // found, a CLAYER change is put in front of the insert,
                                        // for example (setvar"CLAYER" "A-DOOR")(Command
                                        // "_.-insert" "Door").
                                        if (LayerName != "")
                                        {

                                            TransactionManager lm = destDb.TransactionManager;
                                            using (Transaction myT = lm.StartTransaction())
                                            {

                                                ObjectId lt = destDb.LayerTableId;
                                                // The layer table and its records are opened with
                                                // Open and each one is closed explicitly, alongside
                                                // the transaction that is committed afterwards.
                                                var lut = (LayerTable)lt.Open(OpenMode.ForRead);
                                                foreach (ObjectId ltrsym in lut)
                                                {
                                                    LayerTableRecord ltr = (LayerTableRecord)ltrsym.Open(OpenMode.ForRead);
                                                    if (ltr.Name.ToUpper() == LayerName.ToUpper())
                                                    {
                                                        LayerMatch = true;
                                                        _loadCmd = "(setvar\"CLAYER\" \"" + EscapeLispString(LayerName) + "\")" + _loadCmd;
                                                    }
                                                    ltr.Close();
                                                    ltr.Dispose();
                                                }
                                                // A missing layer is created with only its name set
                                                // and default properties. If adding it throws, the
                                                // empty catch swallows the error and no CLAYER
                                                // prefix is added, so the block goes onto whatever
                                                // layer is current.
                                                if (LayerMatch == false)
                                                {
                                                    LayerTableRecord ltr = new LayerTableRecord();
                                                    ltr.Name = LayerName;
                                                    try
                                                    {

                                                        lut.UpgradeOpen();
                                                        lut.Add(ltr);

                                                        ed.WriteMessage("\nLayer: " + LayerName + " erzeugt!\n");
                                                        _loadCmd = "(setvar\"CLAYER\" \"" + EscapeLispString(LayerName) + "\")" + _loadCmd;
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    finally
                                                    {
                                                        ltr.Close();
                                                        ltr.Dispose();
                                                    }


                                                   

                                                }

                                                lut.Close();
                                                lut.Dispose();

                                                myT.Commit();
                                            }
                                            lm.Dispose();
                                        }


                                        // The string is only queued; it runs after control returns
                                        // to AutoCAD, so the insert happens after this method has
                                        // already returned its result.
                                        doc.SendStringToExecute(_loadCmd, true, false, true);

                                        curDocsLock.Dispose();


                                    }
                                }
                          

                        }
                    }

                }

            }

            return IsImported;
        }

        /// <summary>
        /// For block nodes, the node's selected image is set to its own thumbnail index so
        /// selection does not switch it to the folder icon, and the preview is updated. Nodes with
        /// other tags leave the preview unchanged.
        /// </summary>
        private void trv_Struktur_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode _selTreeNode = e.Node;
            object _o = _selTreeNode.Tag;
            if (_o != null)
            {
                if (_o.GetType() == typeof(NodeInfo))
                {
                    NodeInfo _ni = (NodeInfo)_selTreeNode.Tag;
                    if (_ni != null)
                    {
                        _selTreeNode.SelectedImageIndex = _ni.ImageIdex;
                    }
                    else
                    {
                        this.trv_Struktur.SelectedImageIndex = 1;
                    }
                    PreviewDoit(_ni);
                }
            }
            this.trv_Struktur.SelectedNode = _selTreeNode;
        }

        /// <summary>
        /// Rebuilds the tree by clearing all nodes and running the Load logic again.
        /// </summary>
        private void cmd_Verwaltung_Click(object sender, EventArgs e)
        {
            _refresh = false;
            trv_Struktur.Nodes.Clear();
            DWGbasedBlockBiBo_Panel_Load(null, null);
            _refresh = false;
        }

        /// <summary>
        /// Does the same work as AfterSelect, but NodeMouseClick also fires when the node is
        /// already selected, so clicking the current block again refreshes its preview.
        /// </summary>
        private void trv_Struktur_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            TreeNode _selTreeNode = e.Node;
            object _o = _selTreeNode.Tag;
            if (_o != null)
            {
                if (_o.GetType() == typeof(NodeInfo))
                {
                    NodeInfo _ni = (NodeInfo)_selTreeNode.Tag;
                    if (_ni != null)
                    {
                        _selTreeNode.SelectedImageIndex = _ni.ImageIdex;
                    }
                    else
                    {
                        this.trv_Struktur.SelectedImageIndex = 1;
                    }
                    PreviewDoit(_ni);
                    this.trv_Struktur.SelectedNode = _selTreeNode;
                }
            }
        }

        /// <summary>
        /// Shows or collapses the preview pane according to chk_Preview, shows the block name with
        /// the DWG path as its tooltip, and enables insert with a "&lt;block&gt; aus &lt;dwg&gt;"
        /// tooltip. When BigImage is null, the previous preview image stays in place. A null
        /// NodeInfo collapses the pane, disables insert and hides the label.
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
                this.lbl_Selected.Text = _ni.BlockName;
                if (_ni.BigImage != null)
                {
                    img_Preview.Image = _ni.BigImage;
                }
                ttip.SetToolTip(this.lbl_Selected, _ni.DwgName);
                this.cmd_insert.Enabled = true;
                ttip.SetToolTip(this.cmd_insert, _ni.BlockName + " aus " + _ni.DwgName);


            }
            else
            {
                
                splitContainer1.Panel2Collapsed = true; 
                this.cmd_insert.Enabled = false;
                this.lbl_Selected.Visible = false;
            }
        }

    

        private void cmd_refresh_Click_1(object sender, EventArgs e)
        {

        }

        #endregion
        #region METHODS
        /// <summary>
        /// Depth-first search from _parentNode. Block nodes are tested against the search text used
        /// as a regular expression. Drawing and folder nodes are first given a simulated
        /// double-click, which loads their contents as a user double-click would, and are then
        /// searched recursively. Matches under one parent are added to lvw_Search after all its
        /// children have been visited, with the parent's FullPath as the path column.
        /// </summary>
        private void RecurseTreeView(string _Search, TreeNode _parentNode, ImageList _il16, ImageList _ilBig)
        {
            
            NodeInfo[] _fnd = new NodeInfo[0];
            foreach (TreeNode _child in _parentNode.Nodes)
            {
                if (_child.Tag != null && _child.Tag.GetType() == typeof(NodeInfo))
                {
                    NodeInfo _ni = (NodeInfo)_child.Tag;
                    string BlockName = _ni.BlockName;
                    _Search.Replace("*", "?");
                    try
                    {
                        // The pattern ignores case unless chk_GrossKlein is checked; "^tür"
                        // matches "Tür-90" only while the box is unchecked. An invalid pattern
                        // throws, and the empty catch then skips that node.
                        Regex _searchExp = new Regex(_Search, RegexOptions.IgnoreCase);
                        if (chk_GrossKlein.Checked == true)
                        {
                            _searchExp = new Regex(_Search);
                         

                        }
                        // An empty search text or an empty block name produces no match.
                        if (_Search != "" && BlockName.Trim() != "")
                        {

                            if (_searchExp.IsMatch(BlockName))
                            {
                                if (_fnd == null)
                                {
                                    _fnd.Initialize();
                                    _fnd[0] = _ni;
                                    _fnd.SetValue(_ni, 0);
                                }
                                else
                                {
                                    // The array grows by one element for each hit, copying the
                                    // earlier hits into the new array.
                                    NodeInfo[] _fnd2 = new NodeInfo[_fnd.Length + 1];
                                    _fnd.CopyTo(_fnd2, 0);
                                    _fnd2[_fnd2.Length - 1] = _ni;
                                    _fnd = _fnd2;
                                }

                            }
                        }

                    }
                    catch
                    {
                    }
                }
                else if (_child.Tag.GetType() == typeof(DwgNode))
                {

                    trv_Struktur_NodeMouseDoubleClick(trv_Struktur, new TreeNodeMouseClickEventArgs(_child, System.Windows.Forms.MouseButtons.Left, 2, 0, 0));
                    RecurseTreeView (_Search, _child, _il16,_ilBig);
                }
                else if (_child.Tag.GetType() == typeof(FolderNode))
                {
                    trv_Struktur_NodeMouseDoubleClick(trv_Struktur, new TreeNodeMouseClickEventArgs(_child, System.Windows.Forms.MouseButtons.Left, 2, 0, 0));
                    RecurseTreeView(_Search, _child, _il16,_ilBig);
                }
                else
                {
                    RecurseTreeView(_Search, _child, _il16,_ilBig);
                }
            }
            
            if (_fnd != null)
            {
                if (_fnd.Length >= 1)
                {
                    for (int i = 0; i < _fnd.Length; i++)
                    {
                        ListViewItem newItem = lvw_Search.Items.Add(_fnd[i].BlockName);
                        newItem.SubItems.Add(_parentNode.FullPath);
                        newItem.Tag = _fnd[i];
                        // Each hit's 16-pixel thumbnail is appended to the list passed in, and the
                        // item's ImageIndex points at that last slot.
                        _il16.Images.Add(_fnd[i].Image16);
                        if(_fnd[i].Image256!=null)
                            _ilBig.Images.Add(_fnd[i].Image256);
                        newItem.ImageIndex = _il16.Images.Count - 1;
                    }
                }
            }


        }


        #endregion

        /// <summary>
        /// The button switches between two modes by its own text. "Struktur" means results are
        /// showing, so a click returns to the tree. Otherwise a new search starts: old results are
        /// cleared, fresh 16-pixel and 256-pixel image lists are attached to the list view, and the
        /// whole tree is walked from its root. That walk triggers the same loading as
        /// double-clicking every folder and drawing node.
        /// </summary>
        private void cmd_Search_Click(object sender, EventArgs e)
        {
            
            if (cmd_Search.Text == "Struktur")
            {                             
                trv_Struktur.Visible = true;
                cmd_Search.Text = "Suchen";
                lvw_Search.Visible = false;
                cmd_ShowDetails.Enabled = true; 
            }
            else
            {
                lvw_Search.Visible = true;
                cmd_Search.Text = "Struktur";
                cmd_ShowDetails.Enabled=true;
                //SucheDoit
                string _src = txt_Search.Text;
                lvw_Search.Items.Clear();
                ImageList _il16 = new ImageList();
                ImageList _ilB = new ImageList();

                _il16.ColorDepth = ils_Icons.ColorDepth;
                _il16.ImageSize = ils_Icons.ImageSize;

                _ilB.ColorDepth = ils_BigIcons.ColorDepth;
                _ilB.ImageSize = new Size(256, 256);
                
                this.lvw_Search.LargeImageList = _ilB;

                this.lvw_Search.SmallImageList = _il16;
                
                RecurseTreeView(_src, this.trv_Struktur.Nodes[0], _il16, _ilB);
                trv_Struktur.Visible = false;
            }
        }

        /// <summary>
        /// In tree mode it toggles the preview pane and keeps chk_Preview in step. In search mode
        /// it cycles the list view: Details and LargeIcon alternate, while List goes to SmallIcon,
        /// then Tile, then Details. Starting from the designer's Details view, only the first pair
        /// is reached.
        /// </summary>
        private void cmd_ShowDetails_Click(object sender, EventArgs e)
        {
            if (trv_Struktur.Visible)
            {
                splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
                chk_Preview.Checked = !splitContainer1.Panel2Collapsed;
            }
            else
            {

                if (this.lvw_Search.View == System.Windows.Forms.View.Details)
                {
                    lvw_Search.TileSize = new Size(256, 256);
                    this.lvw_Search.View = System.Windows.Forms.View.LargeIcon;
                    lvw_Search.Refresh();
                }
                else if (this.lvw_Search.View == System.Windows.Forms.View.LargeIcon)
                {
                    this.lvw_Search.View = System.Windows.Forms.View.Details;
                    lvw_Search.Refresh();
                }
                else if (this.lvw_Search.View == System.Windows.Forms.View.List)
                {
                    this.lvw_Search.View = System.Windows.Forms.View.SmallIcon;
                    lvw_Search.Refresh();
                }
                else if (this.lvw_Search.View == System.Windows.Forms.View.SmallIcon)
                {
                    lvw_Search.TileSize = new Size(256, 256);
                    this.lvw_Search.View = System.Windows.Forms.View.Tile;
                        lvw_Search.Refresh();
                }
                else if (this.lvw_Search.View == System.Windows.Forms.View.Tile)
                {
                    this.lvw_Search.View = System.Windows.Forms.View.Details;
                    lvw_Search.Refresh();
                }
            
            }
        }

        /// <summary>
        /// Uses the first selected item; when the selection becomes empty, insert is disabled.
        /// </summary>
        private void lvw_Search_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvw_Search.SelectedItems.Count > 0)
            {
                ListViewItem _item = lvw_Search.SelectedItems[0];
                NodeInfo _ni = (NodeInfo)_item.Tag;
                this.cmd_insert.Enabled = true;
                PreviewDoit(_ni);
            }
            else
            {
                cmd_insert.Enabled = false;
            }
        }

        /// <summary>
        /// Previews and then inserts the first selected result, so a double-click inserts the block
        /// directly.
        /// </summary>
        private void lvw_Search_DoubleClick(object sender, EventArgs e)
        {
            if (lvw_Search.SelectedItems.Count > 0)
            {
                ListViewItem _item = lvw_Search.SelectedItems[0];
                NodeInfo _ni = (NodeInfo)_item.Tag;
                this.cmd_insert.Enabled = true;
                PreviewDoit(_ni);
                cmd_insert_Click(null, null);
            }
            else
            {
                cmd_insert.Enabled = false;
            }
        }

        /// <summary>
        /// Dispatches on the exact tag type. A block node is inserted through cmd_insert_Click,
        /// which reads the currently selected node rather than e.Node. A drawing node loads its
        /// blocks through DwgNode.ReadDWGFile, which receives the panel's image lists by ref so new
        /// thumbnails go into the same lists the tree uses. A folder node loads its children
        /// through ReadFolder. RecurseTreeView also calls this handler directly.
        /// </summary>
        private void trv_Struktur_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            object _obj = e.Node.Tag;
                if (_obj != null && _obj.GetType() == typeof(NodeInfo))
                {

                    cmd_insert_Click(null, null);                    
                }
                if (_obj != null && _obj.GetType() == typeof(DwgNode))
                {
                    DwgNode _dwgnode = (DwgNode)e.Node.Tag;
                    _dwgnode.ReadDWGFile(e.Node,false,ref ils_Icons32,ref ils_Icons256, ref ils_Icons24,ref ils_BigIcons,ref ils_Icons,_showMessage);
                }
                if (_obj != null && _obj.GetType() == typeof(FolderNode))
                {
                    FolderNode _foldernode = (FolderNode)e.Node.Tag;
                    _foldernode.ReadFolder(e.Node);
                }

            this.Cursor = Cursors.Default;
        }

        private void lvw_Search_ColumnClick(object sender, ColumnClickEventArgs e)
        {
             columnSorter_Click(sender, e, this._cs);
         }

        /// <summary>
        /// Opens the settings dialog modally. After a confirm, the XML file is read again,
        /// recreated with defaults if it is missing, and only the icon size is applied at once by
        /// swapping the tree's image list. The library path and scaling are only read in the
        /// constructor, hence the restart message. The dialog is disposed on both paths.
        /// </summary>
        private void cmd_settings_Click(object sender, EventArgs e)
        {
            frmDWGBasedBiboSettings frm = new frmDWGBasedBiboSettings();
            frm.ShowDialog(this);
            if (!frm.IsCancel)
            {
                        FileInfo _fi;
            _fi = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string asspath = _fi.DirectoryName;
            asspath += (!asspath.EndsWith("\\")) ? "\\" : "";

            string XMLFilePath = asspath + "DwgBasedBibo.xml";
            if (!File.Exists(XMLFilePath))
            {
                BlockBibliothekConfig _cf = new BlockBibliothekConfig(true);
                Interop.Serialize.ToXMLfile(_cf, XMLFilePath);
            }
  

            BlockBibliothekConfig _config = (BlockBibliothekConfig)Interop.Deserialize.FromXMLfile(typeof(BlockBibliothekConfig), XMLFilePath);
             var _ImageSize = _config.ImageSize;
          

                if (_ImageSize == "16")
                {
                    this.trv_Struktur.ImageList = ils_Icons;
                }
                else if (_ImageSize == "24")
                {
                    this.trv_Struktur.ImageList = ils_Icons24;
                }
                else if (_ImageSize == "32")
                {
                    this.trv_Struktur.ImageList = ils_Icons32;
                }
                frm.Dispose();

                this.trv_Struktur.Update();
                MessageBox.Show("Bitte starten Sie AutoCAD neu, um die Einstellungen zu übernehmen!", "Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            else
            {
                frm.Dispose();
            }
        

        }

        /// <summary>
        /// Typing while results are shown sets the button back to "Suchen", so the next click runs
        /// a new search instead of returning to the tree.
        /// </summary>
        private void txt_Search_TextChanged(object sender, EventArgs e)
        {
            if (lvw_Search.Visible)
            {
                cmd_Search.Text = "Suchen";
            }
            

        }

        private void chk_GrossKlein_CheckedChanged(object sender, EventArgs e)
        {

        }

        
    }
}
