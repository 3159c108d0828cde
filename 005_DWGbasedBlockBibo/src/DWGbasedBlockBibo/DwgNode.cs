/*
 * Builds the tree entries for the blocks of one drawing from bitmap files in a cache folder next
 * to it. ReadDWGFile first has BiboGetThumbnailFromBlocks fill that folder through
 * GetBMPFromBlocks when it is missing or a refresh is asked for. It then turns each "_16" bitmap
 * into a child tree node whose Tag is a NodeInfo, and adds the matching 16, 24, 32, 256 and
 * full-size images to the caller's image lists. The path helpers split paths on both slash kinds
 * and file names on dots. The working drawing and model space returned by one GetBMPFromBlocks
 * call are kept in fields and handed to the next.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using Image = System.Drawing.Image;

namespace DWGbasedBlockBibo
{
    [Serializable()]
    public class DwgNode
    {
        #region Properties
        /// <summary>
        /// Full path of the drawing as given to the constructor; the cache folder, the block nodes'
        /// drawing name and the target layer all come from it.
        /// </summary>
        string _DwgName;
        /// <summary>
        /// Set by ReadDWGFile once it has run, so later calls return at once until a caller sets
        /// IsInitialized back to false.
        /// </summary>
        bool _IsInitialized = false;
        public bool IsInitialized { get { return _IsInitialized; } set { _IsInitialized = value; } }
        /// <summary>
        /// Model space record returned by the last GetBMPFromBlocks run and passed into the next
        /// one.
        /// </summary>
        BlockTableRecord _ModelSpace;

        #endregion

        /// <summary>
        /// Working drawing path returned by the last GetBMPFromBlocks run, carried over the same
        /// way as _ModelSpace.
        /// </summary>
        string _BMP_WorkDrawing = "";
        public DwgNode(string _FileName)
        {
            
            _DwgName = _FileName;
        }

        #region Reading thumbnails
        /// <summary>
        /// Adds one child of _parentNode per cached block bitmap, generating the cache first if
        /// needed, and adds each scaled image to the list for its size.
        /// </summary>
        public void ReadDWGFile(System.Windows.Forms.TreeNode _parentNode, bool _DoRefresh,
            ref ImageList ils_Icons32, ref ImageList ils_Icons256, ref ImageList ils_Icons24, 
            ref ImageList ils_BigIcons, ref System.Windows.Forms.ImageList ils_Icons, bool _showMessage)
        {
            // Because of this guard, _DoRefresh only has an effect after IsInitialized has been
            // reset.
            if (_IsInitialized) return;
            string FileNameBase = GetFileNameBase(_DwgName);
            string FileNameExtension = GetFileNameExtension(_DwgName);

            // The extension is the text after the last dot, compared without regard to case, so
            // "a.DWG" and "a.dwg" both pass; any other file is still marked initialized below but
            // gets no children.
            if (FileNameExtension.ToUpper() == "DWG")
            {
                DirectoryInfo fileInfo;
                fileInfo = Directory.GetParent(_DwgName);
                string dwgPath = fileInfo.FullName;
                string dwgBMP = "";
                string dwgName = GetFileNameBase(_DwgName);

                if (!dwgPath.EndsWith(@"\"))
                {
                    dwgPath = dwgPath + Path.DirectorySeparatorChar;
                }
                // For "C:\Lib\Doors.Walls.dwg" the cache folder is "C:\Lib\Doors_bmp\", since the
                // base name stops at the first dot.
                dwgBMP = dwgPath + GetFileNameBase(_DwgName) + "_bmp" + Path.DirectorySeparatorChar;
                // An existing cache folder is reused as it is, even if empty, unless _DoRefresh is
                // set.
                if (_DoRefresh || !Directory.Exists(dwgPath + dwgName + "_bmp"))
                {
                    Directory.CreateDirectory(dwgPath + dwgName + "_bmp");
                    BiboGetThumbnailFromBlocks(_DwgName, _parentNode, _showMessage);
                }

                string[] bmpFiles = Directory.GetFiles(dwgBMP, "*.bmp");
                if (bmpFiles.Length >= 1)
                {
                    for (int i = 0; i < bmpFiles.Length; i++)
                    {
                        
                        string _BlockName = GetFileNameBase(bmpFiles[i]);
                        bool icon32 = _BlockName.EndsWith("_32");
                        bool icon16 = _BlockName.EndsWith("_16");
                        // Only the "_16" file of each block makes a node, so a block gets one node
                        // however many sizes were written.
                        if (icon16) //existiert auch als 32 und als _16.bmp
                        {
                            // Drops the three-character suffix: "Door_16" gives the node text and
                            // block name "Door".
                            TreeNode _newImage = _parentNode.Nodes.Add(_BlockName.Substring(0,_BlockName.Length - 3));
                            NodeInfo _blInfo = new NodeInfo(_DwgName, _BlockName.Substring(0, _BlockName.Length - 3));

                            string subFilePath16   = dwgPath + dwgName + "_bmp" + Path.DirectorySeparatorChar + _BlockName.Substring(0, _BlockName.Length - 3) + "_16.bmp";
                            string subFilePath24   = dwgPath + dwgName + "_bmp" + Path.DirectorySeparatorChar + _BlockName.Substring(0, _BlockName.Length - 3) + "_24.bmp";
                            string subFilePath32   = dwgPath + dwgName + "_bmp" + Path.DirectorySeparatorChar + _BlockName.Substring(0, _BlockName.Length - 3) + "_32.bmp";
                            string subFilePath256  = dwgPath + dwgName + "_bmp" + Path.DirectorySeparatorChar + _BlockName.Substring(0, _BlockName.Length - 3) + "_256.bmp";
                            string subFilePathBMP  = dwgPath + dwgName + "_bmp" + Path.DirectorySeparatorChar + _BlockName.Substring(0, _BlockName.Length - 3) + ".bmp";
                            System.Drawing.Bitmap subBitmap = null;

                            Image imageFile16;
                            if (File.Exists(subFilePath16))
                            {
                                // The image is copied into a new Bitmap at the fixed size and the
                                // loaded image disposed, which frees the file that Image.FromFile
                                // keeps locked.
                                imageFile16 = Image.FromFile(subFilePath16);
                                subBitmap = new Bitmap(imageFile16, new Size(16, 16));
                                imageFile16.Dispose();
                                ils_Icons.Images.Add(subBitmap);
                                _blInfo.Image16 = subBitmap;
                            }
                            Image imageFile24;
                            if (File.Exists(subFilePath24))
                            {
                                imageFile24 = Image.FromFile(subFilePath24);
                                subBitmap = new Bitmap(imageFile24, new Size(24, 24));
                                imageFile24.Dispose();
                                ils_Icons24.Images.Add(subBitmap);
                                _blInfo.Image24 = subBitmap;
                            }

                            Image imageFile32;
                            if (File.Exists(subFilePath32))
                            {
                                imageFile32 = Image.FromFile(subFilePath32);
                                subBitmap = new Bitmap(imageFile32, new Size(32, 32));
                                imageFile32.Dispose();
                                ils_Icons32.Images.Add(subBitmap);
                                _blInfo.Image32 = subBitmap;
                            }

                            Image imageFile256;
                            if (File.Exists(subFilePath256))
                            {
                                imageFile256 = Image.FromFile(subFilePath256);
                                subBitmap = new Bitmap(imageFile256, new Size(256, 256));
                                imageFile256.Dispose();
                                ils_Icons256.Images.Add(subBitmap);
                                _blInfo.Image256 = subBitmap;
                            }
                           
                            Image imageFile;
                            if (File.Exists(subFilePathBMP))
                            {
                                // The full-size bitmap is added as loaded, without scaling or a
                                // copy.
                                imageFile = Image.FromFile(subFilePathBMP);
                                ils_BigIcons.Images.Add(imageFile);
                                _blInfo.BigImage = imageFile;
                            }

                            // The middle part of a name like "Doors.Walls.dwg" ("Walls"); an empty
                            // string when the name has only one dot.
                            _blInfo.TargetLayer = GetFileNameLayer(_DwgName);
                            
                            // Index of the last image in ils_Icons, which is the 16-pixel image
                            // added above when its file exists.
                            int index = ils_Icons.Images.Count - 1;
                            _blInfo.ImageIdex = index;
                            _newImage.ImageIndex = index;
                            _newImage.Tag = _blInfo;
                        }
                    }
                }
                _parentNode.Expand();
            }
            // Set whether or not the file was a drawing.
            _IsInitialized = true;
        }
        #endregion

        #region FileNameExtract
        /// <summary>
        /// Returns the last path piece: "C:\Lib\a.b.dwg" gives "a.b.dwg".
        /// </summary>
        private string GetFileName(string _file)
        {
            //*.*.dwg, *.dwg
            string[] subs = _file.Split(new char[] { '\\', '/' });
            return subs[subs.Length - 1];

        }
        /// <summary>
        /// Returns the text before the first dot of the file name: "a.b.dwg" gives "a".
        /// </summary>
        private string GetFileNameBase(string _file)
        {
            //*.dwg, *.dws
            string[] subs = _file.Split(new char[] { '\\', '/' });
            string[] subNames = subs[subs.Length - 1].Split(new char[] { '.' });
            return subNames[0];
        }
        /// <summary>
        /// Returns the second dot-separated part only when there are at least three: "a.b.dwg"
        /// gives "b", "a.dwg" gives "".
        /// </summary>
        private string GetFileNameLayer(string _file)
        {
            //*.Layer.dwg

            string[] subs = _file.Split(new char[] { '\\', '/' });
            string[] subNames = subs[subs.Length - 1].Split(new char[] { '.' });
            if (subNames.Length > 2)
                return subNames[1];
            else
                return "";
        }
        /// <summary>
        /// Returns the text after the last dot; a name without a dot is returned whole.
        /// </summary>
        private string GetFileNameExtension(string _file)
        {
            //*.dws, *.dwg;
            string[] subs = _file.Split(new char[] { '\\', '/' });
            string[] subNames = subs[subs.Length - 1].Split(new char[] { '.' });
            return subNames[subNames.Length - 1];
        }
        /// <summary>
        /// Cuts the file name off the end: "C:\Lib\a.dwg" gives "C:\Lib\".
        /// </summary>
        private string GetFilePath(string _file)
        {
            string[] subs = _file.Split(new char[] { '\\', '/' });
            string _fileName = subs[subs.Length - 1];
            return _file.Substring(0, _file.Length - _fileName.Length);
        }
        #endregion

        #region BMPHelper

        /// <summary>
        /// Makes sure the cache folder exists, then lets GetBMPFromBlocks write the block bitmaps
        /// into it and keeps the working drawing and model space it hands back.
        /// </summary>
        private void BiboGetThumbnailFromBlocks(string _DWGname, TreeNode _parentNode, bool _showMessage)
        {
            DirectoryInfo fileInfo;
            fileInfo = Directory.GetParent(_DWGname);
            string dwgPath = fileInfo.FullName;
            string dwgBMP = "";
            string dwgName = GetFileNameBase(_DWGname);

            if (!dwgPath.EndsWith(@"\"))
            {
                dwgPath = dwgPath + Path.DirectorySeparatorChar;
            }
            dwgBMP = dwgPath + GetFileNameBase(_DWGname) + "_bmp" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dwgPath + dwgName + "_bmp");

            GetBMPFromBlocks blockBmps = new GetBMPFromBlocks(_DWGname, dwgBMP, _BMP_WorkDrawing, _ModelSpace, _showMessage);
            _BMP_WorkDrawing = blockBmps.WorkingDrawing;
            _ModelSpace      = blockBmps.Ms;
        }

        /// <summary>
        /// Same as the overload above, but passes an image size on to GetBMPFromBlocks.
        /// </summary>
        private void BiboGetThumbnailFromBlocks(string _DWGname, TreeNode _parentNode, int ImageSize, bool _showMessage)
        {
            DirectoryInfo fileInfo;

            fileInfo        = Directory.GetParent(_DWGname);
            string dwgPath  = fileInfo.FullName;
            string dwgBMP   = "";
            string dwgName  = GetFileNameBase(_DWGname);

            if (!dwgPath.EndsWith(@"\"))
            {
                dwgPath = dwgPath + Path.DirectorySeparatorChar;
            }
            dwgBMP = dwgPath + GetFileNameBase(_DWGname) + "_bmp" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dwgPath + dwgName + "_bmp");
            
            GetBMPFromBlocks blockBmps = new GetBMPFromBlocks(_DWGname, dwgBMP, _BMP_WorkDrawing, _ModelSpace, ImageSize, _showMessage);
            _BMP_WorkDrawing = blockBmps.WorkingDrawing;
            _ModelSpace      = blockBmps.Ms;
        }

        /// <summary>
        /// Inverts every colour byte in place (value becomes 255 minus value) through a 24-bit
        /// locked view of the bitmap, and returns true.
        /// </summary>
        static private unsafe bool BitmapInvert(Bitmap b)
        {
            try
            {
                //Create temporary bitmap named bmData
                BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height),
                    ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                int stride = bmData.Stride;
                System.IntPtr Scan0 = bmData.Scan0;
                byte* pixel = (byte*)(void*)Scan0;

                // Rows are Stride bytes long, which can exceed the pixel bytes; e.g. a 10-pixel
                // row holds 30 bytes, and with a Stride of 32 the 2 padding bytes are skipped
                // after each row.
                int nOffset = stride - b.Width * 3; // get number of bytes needed for offset
                int nWidth = b.Width * 3; //width in bytes

                for (int y = 0; y < b.Height; y++)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        *pixel = (byte)(255 - *pixel);
                        pixel++;
                    }
                    pixel += nOffset;
                }

                b.UnlockBits(bmData);
            }
            catch
            {
            }
            b.GetPixel(0, 0);
            return true;
        }

        /// <summary>
        /// Returns true every time; it has the parameterless bool shape of
        /// Image.GetThumbnailImageAbort.
        /// </summary>
        static private bool ThumbnailCallback()
        {
            return true;
        }
        #endregion
    }
}
