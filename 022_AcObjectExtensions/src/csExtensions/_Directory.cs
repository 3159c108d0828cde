/*
 * Extension methods for file-system work. They collect files of one extension from a folder tree,
 * create subfolders, turn files into byte arrays and back, and widen access rules to full control.
 * They also convert paths between absolute and relative forms and split path strings into name,
 * base name, extension, parent, drive letter and UNC server. The public dtGet… path helpers are
 * thin wrappers over private string extensions at the end of the class, several of which parse
 * through DirectoryInfo. Search results gather in one list that the recursive helper fills and
 * returns.
 */
namespace csExtensions
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public static class _Directory
    {
        /// <summary>
        /// Starts the recursive search with an empty list. A file is returned only if the text
        /// after its last dot equals _ext, ignoring case, so the extension is passed without its
        /// dot: "dwg" matches "Plan.DWG", while ".dwg" matches nothing.
        /// </summary>
        public static List<string> dtRecurseFolders(this DirectoryInfo _directory, string _ext, bool _IncludeSubfolders)
        {
            List<string> _Liste = new List<string>();
            return RecurseFolders(_directory.FullName, _Liste, _ext, _IncludeSubfolders);
        }

        /// <summary>
        /// Same search, taking the extension text from the Extension property of the given value.
        /// </summary>
        public static List<string> dtRecurseFolders(this DirectoryInfo _directory, frmsExtensions.FileExtension _ext, bool _IncludeSubfolders)
        {
            List<string> _Liste = new List<string>();
            return RecurseFolders(_directory.FullName, _Liste, _ext.Extension, _IncludeSubfolders);
        }

        /// <summary>
        /// Adds a backslash only when the parent path lacks one. An existing folder is returned as
        /// it is, so calling twice with the same name gives the same folder instead of an error.
        /// </summary>
        public static DirectoryInfo dtAddDirectory(this DirectoryInfo _directory, string _NewFolderName)
        {
            string folder = _directory.FullName;
            folder += folder.EndsWith("\\") ? "" : "\\";
            folder += _NewFolderName;

            if (!Directory.Exists(folder))
            {
                return Directory.CreateDirectory(folder);
            }
            else
            {
                return new DirectoryInfo(folder);
            }
        }

        /// <summary>
        /// Depth first: when _SearchSubDirectories is set, every subfolder is searched before the
        /// folder's own files, so deeper matches come earlier in the list. The same list object is
        /// passed down, filled and returned at each level.
        /// </summary>
        private static List<string> RecurseFolders(string _folder, List<string> _ListItems, string _SearchExtension, bool _SearchSubDirectories)
        {
            _SearchExtension = _SearchExtension.ToLower();
            string[] folders;

            // Get folders
            folders = Directory.GetDirectories(_folder);
            if (_SearchSubDirectories)
            {
                for (int i = 0; i < folders.Length; i++)
                {
                    _ListItems = RecurseFolders(folders[i], _ListItems, _SearchExtension, _SearchSubDirectories);
                }
            }
            // Get files
            string[] files = Directory.GetFiles(_folder);
            for (int i = 0; i < files.Length; i++)
            {
                string sFileName = GetFileName(files[i]);
                string fileExt = GetFileNameExtension(files[i]);
                // A file without any dot yields its whole name as the extension, so "README"
                // matches the search text "readme".
                if (fileExt.ToLower() == _SearchExtension)
                {
                    string sfullFileName = "";
                    // The full path is rebuilt from the folder and the bare name, with a backslash
                    // added only when the folder does not end with one.
                    if (_folder.EndsWith("\\")) { sfullFileName = _folder + sFileName; }
                    else { sfullFileName = _folder + "\\" + sFileName; }
                    _ListItems.Add(sfullFileName);
                }
            }
            return _ListItems;
        }

        /// <summary>
        /// Returns everything after the last backslash: "C:\a\b.txt" gives "b.txt", and a path
        /// without backslashes is returned whole.
        /// </summary>
        private static string GetFileName(string _file)
        {
            string[] _tmpStr = _file.Split('\\');
            return (_tmpStr[_tmpStr.Length - 1]);
        }

        /// <summary>
        /// Returns the text before the first dot of the file name, so "C:\a\plan.v2.dwg" gives
        /// "plan".
        /// </summary>
        private static string GetFileNameBase(string _file)
        {
            string[] _tmpStr = _file.Split('\\');
            string[] _tmpnamExt = _tmpStr[_tmpStr.Length - 1].Split('.');

            return (_tmpnamExt[0]);
        }

        /// <summary>
        /// Returns the text after the last dot of the file name, so "C:\a\plan.v2.dwg" gives "dwg".
        /// </summary>
        private static string GetFileNameExtension(string _file)
        {
            string[] _tmpStr = _file.Split('\\');
            string[] _tmpnamExt = _tmpStr[_tmpStr.Length - 1].Split('.');

            return (_tmpnamExt[_tmpnamExt.Length - 1]);
        }

        private static string GetFilePath(string _file)
        {
            string[] _tmpStr = _file.Split('\\');
            string _fName = _tmpStr[_tmpStr.Length - 1];
            return (_file.Substring(0, _file.Length - _fName.Length));
        }

        /// <summary>
        /// Wandelt die Datei in ein Byte-Array (Blob) um, wobei die Datei kopiert wird zu %localappdata%\FileName und dann zu Blob umgewandelt wird.
        /// </summary>
        /// <param name="_fi">Die umzuwandelnde Datei</param>
        public static byte[] dtToBlob(this FileInfo _fi)
        {
            string _FileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _fi.Name);
            // Overwrite is on, so any file of the same name already in that folder is replaced.
            // The copy is deleted after reading, and only the returned array keeps the content.
            File.Copy(_fi.FullName, _FileName, true);
            System.IO.FileStream _fStream = new System.IO.FileStream(_FileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read);
            byte[] Datei = new byte[_fStream.Length];
            // Convert.ToInt32 throws for files larger than int.MaxValue bytes.
            _fStream.Read(Datei, 0, Convert.ToInt32(_fStream.Length));
            _fStream.Close();
            System.IO.File.Delete(_FileName);
            return Datei;
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one before writing. The
        /// FileInfo is returned only if the file exists afterwards; otherwise the result is null. A
        /// null _blobData throws at its Length.
        /// </summary>
        public static System.IO.FileInfo dtBlobToFile(this string _FileName, byte[] _blobData)
        {
            int l = 0;
            l = _blobData.Length;
            System.IO.FileStream fs = new System.IO.FileStream(_FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(_blobData, 0, l);
            fs.Close();
            fs.Dispose();

            if (System.IO.File.Exists(_FileName))
            {
                return new System.IO.FileInfo(_FileName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads explicit and inherited rules, with identities given as NTAccount names. For each
        /// rule whose rights are not exactly FullControl, it reloads the folder's ACL, adds three
        /// allow rules for that identity, and writes the ACL back. One call may therefore write the
        /// ACL several times.
        /// </summary>
        public static void SetAccessRigthsToFullControl(this DirectoryInfo _di)
        {
            System.Security.AccessControl.DirectorySecurity _DirSecurity = System.IO.Directory.GetAccessControl(_di.FullName);
            System.Security.AccessControl.AuthorizationRuleCollection _AccessRuleCollection = _DirSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
            // Gruppen und Ihre Rechte auslesen
            string _UserGroup;
            foreach (System.Security.AccessControl.FileSystemAccessRule _ar in _AccessRuleCollection)
            {
                _UserGroup = _ar.IdentityReference.Value;
                // The test ignores the rule's access type, so a deny rule also leads to allow
                // rules being added for its identity.
                if (_ar.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl)
                {
                    // Schreibrechte auf den Ordner geben
                    System.Security.AccessControl.DirectorySecurity _SecDir = System.IO.Directory.GetAccessControl(_di.FullName);
                    System.Security.AccessControl.FileSystemAccessRule _FSAC = new System.Security.AccessControl.FileSystemAccessRule(_UserGroup, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit, System.Security.AccessControl.PropagationFlags.InheritOnly, System.Security.AccessControl.AccessControlType.Allow);
                    _SecDir.AddAccessRule(_FSAC);
                    // Schreibrechte auf den Ordner AND Unterordner geben
                    _FSAC = new System.Security.AccessControl.FileSystemAccessRule(_UserGroup, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow);
                    _SecDir.AddAccessRule(_FSAC);
                    // Schreibrechte auf den Ordner, Unterordner UND die Dateien geben
                    _FSAC = new System.Security.AccessControl.FileSystemAccessRule(_UserGroup, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow);
                    _SecDir.AddAccessRule(_FSAC);


                    System.IO.Directory.SetAccessControl(_di.FullName, _SecDir);
                }
            }

        }

        /// <summary>
        /// File version of the same loop. Each identity with a rule short of exactly FullControl
        /// gets one allow FullControl rule without inheritance flags, and the file's ACL is written
        /// once per such rule.
        /// </summary>
        public static void SetAccessRigthsToFullControl(this FileInfo _fi)
        {
            System.Security.AccessControl.FileSecurity fileSecurity = File.GetAccessControl(_fi.FullName);
            System.Security.AccessControl.AuthorizationRuleCollection _AccessRuleCollection = fileSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
            // Gruppen und Ihre Rechte auslesen
            string _UserGroup;
            foreach (System.Security.AccessControl.FileSystemAccessRule _ar in _AccessRuleCollection)
            {
                _UserGroup = _ar.IdentityReference.Value;
                if (_ar.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl)
                {
                    // Schreibrechte auf die Datei geben
                    System.Security.AccessControl.FileSecurity _DirSecurity = File.GetAccessControl(_fi.FullName);
                    System.Security.AccessControl.FileSystemAccessRule _FSAC = new System.Security.AccessControl.FileSystemAccessRule(_UserGroup, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                    _DirSecurity.AddAccessRule(_FSAC);

                    File.SetAccessControl(_fi.FullName, _DirSecurity);
                }
            }
        }

        /// <summary>
        /// Gibt den relativen Dateinamen zu einem angegebenen Basispfad an.
        /// </summary>
        public static string dtGetPathRelative(this FileInfo _fi, string _BasePath)
        {
            // Platzhalter für spezielle Zeichen
            int spezChar = 255;
            // The trailing backslash makes Uri treat the base as a folder. Without it, the last
            // folder name would count as a file segment and drop out of the relative result.
            _BasePath += _BasePath.EndsWith("\\") ? "" : "\\";
            Uri _uriDir = new System.Uri(_BasePath);
            Uri _uriFileName = new System.Uri(_fi.FullName);

            // The result uses forward slashes and percent escapes. For example, base "C:\proj" and
            // file "C:\proj\sub\a b.dwg" give "sub/a%20b.dwg", which decodes to "sub/a b.dwg"; the
            // slashes are not turned back into backslashes.
            Uri x = _uriDir.MakeRelativeUri(_uriFileName);
            // Vor dem Decodieren alle + durch den Platzhalter ersetzen, damit sie nicht zu Leerzeichen werden
            string _DecodedUri = System.Web.HttpUtility.UrlDecode(x.OriginalString.Replace('+', _String.dtToChar(spezChar)), System.Text.Encoding.UTF8);

            // den ersetzten Platzhalter zurückumwandeln in ein normales +
            return _DecodedUri.Replace(_String.dtToChar(spezChar), '+');
        }

        public static string dtGetPathAbsolute(this string _FileNameRelative, string _BasePath)
        {
            // With the trailing backslash the relative name resolves inside the base folder, so
            // "sub/a.dwg" with "C:\proj" gives the LocalPath "C:\proj\sub\a.dwg".
            _BasePath += _BasePath.EndsWith("\\") ? "" : "\\";
            var baseUri = new Uri(_BasePath);
            var absoluteUri = new Uri(baseUri, _FileNameRelative, true);
            string deployPath = System.IO.Path.Combine(_FileNameRelative, _BasePath);
            return absoluteUri.LocalPath;
        }

        #region FilePathParser

        /// <summary>
        /// Gibt den Dateinamen ohne Extension (angehängte .***) zurück
        /// </summary>
        public static string dtGetFileBaseName(this string _fileFullPath)
        {
            return dtGetBaseName(_fileFullPath);
        }

        /// <summary>
        /// Gibt den GESAMTEN Dateinamen inkl Extension (angehängte .***) zurück
        /// </summary>
        public static string dtGetFileName(this string _fileFullPath)
        {
            return dtGetName(_fileFullPath);
        }

        /// <summary>
        /// Den Pfadnamen ohne Dateinamen zurückgeben.
        /// </summary>
        public static string dtGetFilePath(this string _fileFullPath)
        {
            return dtGetPath(_fileFullPath);
        }

        /// <summary>
        /// Zerlegt den Dateinamen incl. Pfadname in seine einzelnen Bestandteile.
        /// </summary>
        public static string[] dtGetFilePathStructur(this string _fileFullPath)
        {
            return dtGetStructure(_fileFullPath);
        }

        /// <summary>
        /// Gibt die Extension (angehängte .***) zurpck
        /// </summary>
        public static string dtGetFileExtension(this string _fileFullPath)
        {
            return dtGetExtension(_fileFullPath);
        }

        /// <summary>
        /// Den Laufwerksbuchstaben des Dateipfades zurückgeben. Ist der Dateiname als UNC anegegeben wird NULL zurückgegeben.
        /// </summary>
        public static string dtGetFilePartition(this string _fileFullPath)
        {
            return dtGetPartitionthis(_fileFullPath);
        }

        /// <summary>
        /// Den UNC-Prefix zurückgeben.
        /// </summary>
        public static string dtGetFileUNCBase(this string _fileFullPath)
        {
            return dtGetUNCBase(_fileFullPath);
        }

        #endregion

        #region FileNameBuilder

        /// <summary>
        /// Path.Combine inserts a separator when needed. If _fileName is itself rooted, the folder
        /// is ignored.
        /// </summary>
        public static string dtGetFileFullName(this string _fileName, string _path)
        {
            return Path.Combine(_path, _fileName);
        }

        public static string dtGetFileFullName(this string _fileName, string _path, string _extension)
        {
            // Adds the dot only when _extension lacks one, so "dwg" and ".dwg" both give
            // "plan.dwg".
            _fileName = !_extension.StartsWith(".") ? _fileName + "." + _extension : _fileName + _extension;
            return Path.Combine(_path, _fileName);
        }

        #endregion


        #region private

        /// <summary>
        /// Removes only the last extension. For "C:\a\plan.v2.dwg", Extension is ".dwg" (4 chars)
        /// and the name is "plan.v2.dwg", so the result is "plan.v2". With no extension the whole
        /// name is returned.
        /// </summary>
        private static string dtGetBaseName(this string _fileFullPath)
        {
            string _extension = dtGetExtension(_fileFullPath);
            int _extLen = _extension != null && _extension != "" ? _extension.Length : 0;
            string _tmpStr = dtGetName(_fileFullPath);
            return _tmpStr.Substring(0, (_tmpStr.Length - _extLen));
        }

        private static string dtGetName(this string _fileFullPath)
        {
            // DirectoryInfo acts only as a path parser here; Name, Parent and Extension come from
            // the string, so the path need not exist.
            return new DirectoryInfo(_fileFullPath).Name;
        }

        private static string dtGetPath(this string _fileFullPath)
        {
            // For a root such as "C:\", Parent is null and this call throws.
            return new DirectoryInfo(_fileFullPath).Parent.FullName;
        }

        private static string dtGetExtension(this string _fileFullPath)
        {
            return new DirectoryInfo(_fileFullPath).Extension;
        }

        private static string dtGetPartitionthis(this string _fileFullPath)
        {
            // Substring(1, 1) throws for strings shorter than two characters. "C:\a" gives "C",
            // and a UNC path "\\srv\share" gives null.
            if (_fileFullPath.Substring(1, 1) == ":")
            {
                return _fileFullPath.Substring(0, 1);
            }
            else
            {
                return null;
            }
        }

        private static string dtGetUNCBase(this string _fileFullPath)
        {
            var _tmpStr = dtGetStructure(_fileFullPath);
            if (_tmpStr == null || _tmpStr.Length < 3)
            {
                return null;
            }
            else
            {
                // Split on a UNC path "\\srv\share" gives "", "", "srv", "share", so the server
                // name is element 2.
                return "\\\\" + _tmpStr[2];
            }
        }

        private static string[] dtGetStructure(this string _fileFullPath)
        {
            // A plain split on backslashes: forward slashes are not separators, and empty parts
            // are kept.
            return _fileFullPath.Split('\\');
        }

        #endregion
    }
}
