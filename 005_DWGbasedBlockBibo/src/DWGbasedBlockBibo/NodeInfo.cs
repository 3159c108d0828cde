/*
 * Per-block data kept in a block tree node's Tag: the drawing path, the block name, the images at
 * each size, the icon index and the target layer. DwgNode creates one for each cached "_16" bitmap
 * and fills it in as it loads the images.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using System.Drawing;
using Image = System.Drawing.Image;

namespace DWGbasedBlockBibo
{
    [Serializable()]
    public class NodeInfo
    {
        //blockvariable
        private string _DwgName = "";
        private string _BlockName = "";
        /// <summary>
        /// Index of the block's image in the 16-pixel icon list.
        /// </summary>
        private int _ImageIdex = 0;
        private Image _BigImage;
        private Image _Image16;
        private Image _Image24;
        private Image _Image32;
        private Image _Image256;
        public Image Image16 { get { return _Image16; } set { _Image16 = value; } }
        public Image Image24 { get { return _Image24; } set { _Image24 = value; } }
        public Image Image32 { get { return _Image32; } set { _Image32 = value; } }
        public Image Image256 { get { return _Image256; } set { _Image256 = value; } }
        public Image BigImage { get { return _BigImage; } set { _BigImage = value; } }
        public int ImageIdex { get { return _ImageIdex; } set { _ImageIdex = value; } }
        //layervariable
        private string _TargetLayer = "";
        public string TargetLayer { get { return _TargetLayer; } set { _TargetLayer = value; } }

        public string DwgName { get { return _DwgName; } set { _DwgName = value; } }
        public string BlockName { get { return _BlockName; } set { _BlockName = value; } }
        public NodeInfo(string Zeichnung, string Block)
        {
            _DwgName = Zeichnung;
            _BlockName = Block;
        }
    }
}
