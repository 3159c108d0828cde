/*
 * Fills a folder's tree node with one level of children, one per call. ReadFolder adds a node for
 * each subfolder, tagged with a new FolderNode that is not read yet, and a node for each DWG file,
 * tagged with a new DwgNode. Folders whose names end in "_bmp" are left out, since DwgNode keeps
 * its bitmap caches in them. An IsInitialized flag keeps a node from being read twice.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace DWGbasedBlockBibo
{
    [Serializable()]
    public class FolderNode
    {
        #region Properties
        /// <summary>
        /// Full path of the folder whose contents ReadFolder lists.
        /// </summary>
        string _FolderName;
        bool _IsInitialized = false;
        public bool IsInitialized { get { return _IsInitialized; } set { _IsInitialized = value; } }
        BlockTableRecord _ModelSpace;

        #endregion

        string _BMP_WorkDrawing = "";
        public FolderNode(string _FileName)
        {
            
            _FolderName = _FileName;
        }

        #region Reading List of DWG-Files
        public void ReadFolder(System.Windows.Forms.TreeNode _parentFolder)
        {
            // Returns on repeat calls so expanding a node again adds no duplicate children.
            if (_IsInitialized) return;
            GetNextTreeFolders(_FolderName, _parentFolder, false);
            _IsInitialized = true;
            _parentFolder.Expand();
        }
        private void GetNextTreeFolders(string _folder, TreeNode _parentNode, bool _DoRefresh)
        {
            
            // Subfolders are added before the files, so folder nodes come first under the parent.
            string[] dirs = Directory.GetDirectories(_folder);
            for (int i = 0; i < dirs.Length; i++)
            {
                // Splits on the path separators, so the last piece is the folder's own name, e.g.
                // "C:\Lib\Doors" gives "Doors".
                string[] names = dirs[i].Split(new char[] { '\\', '/' });
                // adding non-bmp directories as tree nodes
                if (!names[names.Length - 1].EndsWith("_bmp"))
                {
                    TreeNode childNode = _parentNode.Nodes.Add(names[names.Length - 1]);
                    childNode.Tag = new FolderNode(dirs[i]);
                }
            }

            // following foreach loop reads top level files
            foreach (string file in Directory.GetFiles(_folder))
            {
                // Node text is the part before the first dot, so "Doors.Walls.dwg" shows as
                // "Doors".
                string _fileName = GetFileNameBase(file);
                string _fileNameExtension = GetFileNameExtension(file);
                // Matches "dwg" in any case as the last dot-separated part; other files get no
                // node.
                if (_fileNameExtension.ToUpper() == "DWG")
                {
                    TreeNode fileNode = _parentNode.Nodes.Add(_fileName);
                    fileNode.Tag = new DwgNode(file);
                }
            }
        }
        #endregion

        #region FileNameExtract
        private string GetFileName(string _file)
        {
            //*.*.dwg, *.dwg
            string[] subs = _file.Split(new char[] { '\\', '/' });
            return subs[subs.Length - 1];

        }
        private string GetFileNameBase(string _file)
        {
            //*.dwg, *.dws
            string[] subs = _file.Split(new char[] { '\\', '/' });
            string[] subNames = subs[subs.Length - 1].Split(new char[] { '.' });
            return subNames[0];
        }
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
        private string GetFileNameExtension(string _file)
        {
            //*.dws, *.dwg;
            string[] subs = _file.Split(new char[] { '\\', '/' });
            string[] subNames = subs[subs.Length - 1].Split(new char[] { '.' });
            return subNames[subNames.Length - 1];
        }
        private string GetFilePath(string _file)
        {
            string[] subs = _file.Split(new char[] { '\\', '/' });
            string _fileName = subs[subs.Length - 1];
            return _file.Substring(0, _file.Length - _fileName.Length);
        }
        #endregion

    }
    
}
