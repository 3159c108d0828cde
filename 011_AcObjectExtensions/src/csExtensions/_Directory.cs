using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Web;
using frmsExtensions;

namespace csExtensions
{
    static class _Directory
    {
        #region Recurse folders and return a complete list of files
        internal static
        List<string> dtRecurseFolders(this DirectoryInfo _directory, string _ext, bool _IncludeSubfolders)
        {
            List<string> _ListItems = new List<string>();
            // A fresh list is passed in and filled by the recursion, so each call returns only its
            // own results.
            return RecurseFolders(_directory.FullName, _ListItems, _ext, _IncludeSubfolders);
        }
        internal static
        List<string> dtRecurseFolders(this DirectoryInfo _directory, FileExtension _ext, bool _IncludeSubfolders)
        {
            List<string> _ListItems = new List<string>();
            return RecurseFolders(_directory.FullName, _ListItems, _ext.Extension, _IncludeSubfolders);
        }
        /// <summary>
        /// Is a new folder and returns the DirectoryInfo-Object
        /// </summary>
        /// <param name="_directory"></param>
        /// <param name="_NewFolderName"></param>
        /// <returns></returns>
        internal static DirectoryInfo dtAddDirectory(this DirectoryInfo _directory, string _NewFolderName)
        {
            string _Filter = _directory.FullName;
            // A backslash is added only when it is missing, so "C:\a\" + "b" does not become
            // "C:\a\\b".
            _Filter = _Filter.EndsWith("\\") ? _Filter : _Filter + "\\";
            _Filter += _NewFolderName;

            if (!Directory.Exists(_Filter))
            {
                return Directory.CreateDirectory(_Filter);
            }
            else
            {
                return new DirectoryInfo(_Filter);
            }
        }
        #region Recuration Folder
        /// <summary>
        /// Recurse folders and return a complete list of files
        /// </summary>
        /// <param name="_folder"></param>
        /// <param name="_ListItems"></param>
        /// <param name="_SearchExtension"></param>
        /// <param name="_SearchSubDirectories"></param>
        /// <returns></returns>
        private static
        List<string> RecurseFolders(string _folder, List<string> _ListItems, string _SearchExtension, bool _SearchSubDirectories)
        {
            // The extension is compared without a dot and case-insensitively, e.g. "DWG" matches
            // "x.dwg". Files with no dot compare by their whole name.
            _SearchExtension = _SearchExtension.ToLower();

            string[] _SubDirectories = Directory.GetDirectories(_folder);
            // Subfolders are searched before the current folder's files, so deeper paths come
            // earlier in the list.
            if (_SearchSubDirectories)
                for (int i = 0; i < _SubDirectories.Length; i++)
                    _ListItems = RecurseFolders(_SubDirectories[i], _ListItems, _SearchExtension, _SearchSubDirectories);

            string[] _Files = Directory.GetFiles(_folder);
            for (int j = 0; j < _Files.Length; j++)
            {
                string _SingleFileFull = _Files[j];
                string _SingleFileName = GetFileName(_SingleFileFull);
                string _SingleFileExtension = GetFileNameExtension(_SingleFileFull);

                if (_SingleFileExtension.ToLower() == _SearchExtension)
                {
                    string _Add = "";
                    if (_folder.EndsWith("\\"))
                        _Add = _folder + _SingleFileName;
                    else
                        _Add = _folder + "\\" + _SingleFileName;

                    _ListItems.Add(_Add);
                }
            }
            return _ListItems;
        }
        /// <summary>
        /// Extracts the filename with extension from the complete path specification
        /// </summary>
        /// <param name="_file">String string with path</param>
        /// <returns>String with the filename including the extension</returns>
        private static
        string GetFileName(string _file)
        {
            string[] _fi = _file.Split(new char[] { '\\' });
            return _fi[_fi.Length - 1];
        }
        /// <summary>
        /// Extracts the filename excluding the extension from the complete path specification
        /// </summary>
        /// <param name="_file">String string with the filename including the extension</param>
        /// <returns>String with the filename excluding the extension</returns>
        private static
        string GetFileNameBase(string _file)
        {
            string[] _fi = _file.Split(new char[] { '\\' });
            // Takes the part before the first dot, so "a.b.dwg" gives "a".
            string[] _bfi = _fi[_fi.Length - 1].Split(new char[] { '.' });
            return _bfi[0];
        }
        /// <summary>
        /// Extracts the file extension from the complete path specification
        /// </summary>
        /// <param name="_file">String string with path</param>
        /// <returns>String with the extension of the file name</returns>
        private static
        string GetFileNameExtension(string _file)
        {
            string[] _fi = _file.Split(new char[] { '\\' });
            string[] _bfi = _fi[_fi.Length - 1].Split(new char[] { '.' });
            // Takes the part after the last dot; a name with no dot returns the whole name.
            return _bfi[_bfi.Length - 1];
        }
        /// <summary>
        /// Extracts the folder path from the complete path specification
        /// </summary>
        /// <param name="_file">String string with path</param>
        /// <returns>String with the path without the file name</returns>
        private static
        string GetFilePath(string _file)
        {
            string[] _fi = _file.Split(new char[] { '\\' });
            string _fileX = _fi[_fi.Length - 1];
            return _file.Substring(0, _file.Length - _fileX.Length);
        }
        #endregion
        #endregion

        #region Convert from and to Blob
        /// <summary>
        /// Convert the given file into a Blob object
        /// </summary>
        /// <param name="_fi">File to convert</param>
        /// <returns></returns>
        internal static
        byte[] dtToBlob(this FileInfo _fi)
        {
            //---copy to a temporary location---
            string tempFile = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _fi.Name);
            File.Copy(_fi.FullName, tempFile, true);
            //---read the temporary file and return the stream as a
            //   buffer to the calling method---
            FileStream fs = new FileStream(tempFile,
                FileMode.OpenOrCreate, FileAccess.Read);
            byte[] blob = new byte[fs.Length];
            //---read the file into the image byte array---
            fs.Read(blob, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            File.Delete(tempFile);

            return blob;
        }
        /// <summary>
        /// the Blob (type byte()) to the specified file name and creates a FileInfo object according to the converted file
        /// </summary>
        /// <param name="_FileName">File name (including path) where the BLob will be stored</param>
        /// <param name="_blobData">to be converted Blob</param>
        /// <returns></returns>
        internal static
        FileInfo dtBlobToFile(this string _FileName, byte[] _blobData)
        {
            int i = 0;
            i = _blobData.Length;

            //---convert the bytes to file and save it---
            FileStream fs = new FileStream(_FileName, FileMode.Create, FileAccess.Write);
            fs.Write(_blobData, 0, i);
            fs.Close();
            fs.Dispose();

            if (File.Exists(_FileName))
                return new FileInfo(_FileName);
            else
                return null;
        }
        #endregion
        #region Set access rights
        internal static
        void SetAccessRigthsToFullControl(this DirectoryInfo _di)
        {
            DirectorySecurity ds = Directory.GetAccessControl(_di.FullName);
            // Each rule that lacks FullControl is handled by re-reading the ACL and adding
            // FullControl for the same identity, in three inheritance variants, then writing it
            // back. Each rule causes its own write.
            AuthorizationRuleCollection rules = ds.GetAccessRules(true, true, typeof(NTAccount));

            foreach (FileSystemAccessRule _FSAR in rules)
            {
                string UserValue = _FSAR.IdentityReference.Value;

                if (_FSAR.FileSystemRights != FileSystemRights.FullControl)
                {
                    DirectorySecurity DirectorySecurity = Directory.GetAccessControl(_di.FullName);
                    FileSystemAccessRule _DSAR = new FileSystemAccessRule(UserValue,
                        FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit,
                        PropagationFlags.InheritOnly,
                        AccessControlType.Allow);
                    DirectorySecurity.AddAccessRule(_DSAR);
                    _DSAR = new FileSystemAccessRule(UserValue,
                        FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);
                    DirectorySecurity.AddAccessRule(_DSAR);
                    _DSAR = new FileSystemAccessRule(UserValue,
                        FileSystemRights.FullControl,
                        InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);
                    DirectorySecurity.AddAccessRule(_DSAR);
                    Directory.SetAccessControl(_di.FullName, DirectorySecurity);
                }
            }
        }
        internal static
        void SetAccessRigthsToFullControl(this FileInfo _fi)
        {
            FileSecurity fs = File.GetAccessControl(_fi.FullName);
            AuthorizationRuleCollection rules = fs.GetAccessRules(true, true, typeof(NTAccount));

            foreach (FileSystemAccessRule _FSAR in rules)
            {
                string UserValue = _FSAR.IdentityReference.Value;

                if (_FSAR.FileSystemRights != FileSystemRights.FullControl)
                {
                    // The ACL is re-read on each pass, so earlier changes in this loop are kept
                    // before the new rule is added.
                    FileSecurity fileSecurity = File.GetAccessControl(_fi.FullName);
                    FileSystemAccessRule _FSAR2 = new FileSystemAccessRule(UserValue,
                        FileSystemRights.FullControl,
                        AccessControlType.Allow);
                    fileSecurity.AddAccessRule(_FSAR2);
                    File.SetAccessControl(_fi.FullName, fileSecurity);
                }
            }
        }
        #endregion
        #region Get a relative path to a file
        /// <summary>
        /// Create a relative file path
        /// </summary>
        /// <param name="_fi">FileInfo object of the current file</param>
        /// <param name="_BasePath">Base folder</param>
        /// <returns></returns>
        internal static
        string dtGetPathRelative(this FileInfo _fi, string _BasePath)
        {
            int iSpecialCharacter = 255;

            // Without a trailing backslash, Uri treats the last folder as a file, and the relative
            // path would climb one level too far.
            _BasePath += _BasePath.EndsWith("\\") ? "" : "\\";

            Uri _uriBase = new Uri(_BasePath);
            Uri _uriFile = new Uri(_fi.FullName);

            Uri _uriFileSpecial = _uriBase.MakeRelativeUri(_uriFile);
            // A '+' would become a space in UrlDecode, so it is swapped for char 255 before
            // decoding and restored afterward. A real char 255 in the path would also turn into
            // '+'.
            string str = _uriFileSpecial.OriginalString.Replace('+', _String.dtToChar(iSpecialCharacter));
            string strRelativePath = HttpUtility.UrlDecode(str, Encoding.UTF8);
            strRelativePath = strRelativePath.Replace(_String.dtToChar(iSpecialCharacter), '+');

            return strRelativePath;
        }

        /// <summary>
        /// Converting a relative file name into a absolute file name
        /// </summary>
        /// <param name="_FileNameRelative">File name as a relative (ie. without partition)</param>
        /// <param name="_BasePath">Root folder</param>
        /// <returns></returns>
        internal static
        string dtGetPathAbsolute(this string _FileNameRelative, string _BasePath)
        {
            // The trailing backslash keeps the last folder part of the base when the relative name
            // is resolved.
            _BasePath += _BasePath.EndsWith("\\") ? "" : "\\";

            Uri _root = new Uri(_BasePath);
            Uri _full = new Uri(_root, _FileNameRelative, true);
            string strPath = Path.Combine(_FileNameRelative, _BasePath);

            return _full.LocalPath;
        }
        #endregion
        #region Recognitions from new FileInfo._File

        #region Public Getter
        /// <summary>
        /// Obtaining the file name without the extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        internal static
        string dtGetFileBaseName(this string _fileFullPath)
        {
            return dtGetBaseName(_fileFullPath);
        }
        /// <summary>
        /// Obtaining File Name with the extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        internal static
        string dtGetFileName(this string _fileFullPath)
        {
            return dtGetName(_fileFullPath);
        }
        /// <summary>
        /// Obtaining the file path without file name / extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        internal static
        string dtGetFilePath(this string _fileFullPath)
        {
            return dtGetPath(_fileFullPath);
        }
        /// <summary>
        /// Obtaining the file structure
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        internal static
        string[] dtGetFilePathStructur(this string _fileFullPath)
        {
            return dtGetStructure(_fileFullPath);
        }
        /// <summary>
        /// Obtaining file extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        internal static
        string dtGetFileExtension(this string _fileFullPath)
        {
            return dtGetExtension(_fileFullPath);
        }
        /// <summary>
        /// Obtaining the File partition
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        internal static
        string dtGetFilePartition(this string _fileFullPath)
        {
            return dtGetPartitionthis(_fileFullPath);
        }
        /// <summary>
        /// Obtaining the File UNC-Base Path
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        internal static
        string dtGetFileUNCBase(this string _fileFullPath)
        {
            return dtGetUNCBase(_fileFullPath);
        }

        internal static
        string dtGetFileFullName(this string _fileName, string _path)
        {
            return Path.Combine(_path, _fileName);
        }
        internal static
        string dtGetFileFullName(this string _fileName, string _path, string _extension)
        {
            // Accepts the extension with or without its dot, e.g. ("a", "dwg") and ("a", ".dwg")
            // both give "a.dwg".
            _fileName = !_extension.StartsWith(".") ? _fileName + "." + _extension : _fileName + _extension;
            return Path.Combine(_path, _fileName);
        }

        #endregion
        #region Private Methods and Helper functions
        /// <summary>
        /// Obtaining the file name without the extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        private static
        string dtGetBaseName(this string _fileFullPath)
        {
            string _extension = dtGetExtension(_fileFullPath);
            // The extension from DirectoryInfo includes the dot, so its length alone is cut. For
            // "x.dwg", 4 characters are cut, leaving "x".
            int _extLen = _extension != null && _extension != "" ? _extension.Length : 0;
            string _fileName = dtGetName(_fileFullPath);
            return _fileName.Substring(0, _fileName.Length - _extLen);
        }
        /// <summary>
        /// Obtaining File Name with the extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        private static
        string dtGetName(this string _fileFullPath)
        {
            return (new DirectoryInfo(_fileFullPath)).Name;
        }
        /// <summary>
        /// Obtaining the file path without file name / extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        private static
        string dtGetPath(this string _fileFullPath)
        {
            // Parent is null for a drive root such as "C:\", and this line then throws.
            return (new DirectoryInfo(_fileFullPath)).Parent.FullName;
        }
        /// <summary>
        /// Obtaining file extension
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        private static
        string dtGetExtension(this string _fileFullPath)
        {
            return (new DirectoryInfo(_fileFullPath)).Extension;
        }
        /// <summary>
        /// Obtaining the File partition
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        private static
        string dtGetPartitionthis(this string _fileFullPath)
        {
            // Needs at least two characters, otherwise Substring throws. A path without a drive
            // letter returns null.
            if (_fileFullPath.Substring(1, 1) == ":")
                return _fileFullPath.Substring(0, 1);
            else
                return null;
        }
        /// <summary>
        /// Obtaining the File UNC-Base Path
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        private static
        string dtGetUNCBase(this string _fileFullPath)
        {
            string[] _structur = dtGetStructure(_fileFullPath);
            // For "\\server\share", Split gives "", "", "server", ..., so the server name is
            // element 2. A path that does not start with "\\" returns null.
            return _structur == null || _structur.Length < 3 || !_fileFullPath.StartsWith("\\\\") ? null : "\\\\" + _structur[2];
        }

        /// <summary>
        /// Obtaining the file structure
        /// </summary>
        /// <param name="_fileFullPath">FileInfo.Name string with pathes and extension</param>
        /// <returns></returns>
        private static
        string[] dtGetStructure(this string _fileFullPath)
        {
            return _fileFullPath.Split(new char[] { '\\' });
        }
        #endregion
        #endregion
    }
}
