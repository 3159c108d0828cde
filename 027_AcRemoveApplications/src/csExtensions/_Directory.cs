/*
 * Extension methods for files, folders and path strings. They find files by extension in a folder
 * tree, create folders level by level and copy files by wildcard pattern. They also turn files
 * into byte arrays and back, add FullControl ACL entries, and split or rebuild backslash-separated
 * paths. The public dtGetFile... wrappers forward to private helpers that rely on DirectoryInfo,
 * Uri or String.Split. dtCopy calls dtMkDir to build its target folder first, and dtRecurseFolders
 * seeds a list that RecurseFolders fills depth-first. dtCopy swallows copy errors and returns
 * false, and dtMkDir returns null when it cannot build a folder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Web;

namespace csExtensions
{
    #region _Directory

    internal static class _Directory
    {
        #region SearchFolders

        /// <summary>
        /// Pass the extension without its dot and in any case: "txt" matches "A.TXT", but ".txt"
        /// matches nothing, because extensions are taken after the last dot.
        /// </summary>
        internal static List<string> dtRecurseFolders(this DirectoryInfo _directory,
                                                      string _ext,
                                                      bool _IncludeSubfolders)
        {
            List<string> rc = new List<string>();
            return RecurseFolders(_directory.FullName, rc, _ext, _IncludeSubfolders);
        }

        #endregion

        #region Add Directory

        /// <summary>
        /// Joins the name to the folder with exactly one backslash and creates the folder only if
        /// it is missing. A second call with the same name therefore returns the existing folder.
        /// </summary>
        internal static DirectoryInfo dtAddDirectory(this DirectoryInfo _directory, string _NewFolderName)
        {
            string newPath = _directory.FullName;
            newPath += newPath.EndsWith(@"\") ? "" : @"\";
            newPath += _NewFolderName;

            if (!Directory.Exists(newPath))
            {
                return Directory.CreateDirectory(newPath);
            }
            else
            {
                return new DirectoryInfo(newPath);
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Searches depth-first: all subfolders are searched before this folder's own files, so
        /// deeper matches come earlier in the list. The same list instance is passed down and
        /// returned, so every level appends to one result.
        /// </summary>
        private static List<string> RecurseFolders(string _folder, List<string> _ListItems, string _SearchExtension, bool _SearchSubDirectories)
        {
            _SearchExtension = _SearchExtension.ToLower();

            // search directories recursive if necessary
            //--------------------------------------------

            string[] foldersOntoCopy = Directory.GetDirectories(_folder);
            if (_SearchSubDirectories)
                for (int i = 0; i < foldersOntoCopy.Length; i++)
                    _ListItems = RecurseFolders(foldersOntoCopy[i],
                                                _ListItems,
                                                _SearchExtension,
                                                _SearchSubDirectories);

            // search files in this directory
            //--------------------------------------------

            string[] filesOntoCopy = Directory.GetFiles(_folder);

            for (int i = 0; i < filesOntoCopy.Length; i++)
            {
                string fileName = GetFileName(filesOntoCopy[i]);
                // A file name without a dot yields the whole name here, so "README" matches only a
                // search extension of "readme".
                string extensionOfTheFile = GetFileNameExtension(filesOntoCopy[i]);

                if (extensionOfTheFile.ToLower() == _SearchExtension)
                {
                    string strFile = "";

                    // A backslash is added only when the folder lacks one, so a root such as C:\
                    // gives C:\a.txt rather than C:\\a.txt.
                    if (_folder.EndsWith(@"\"))
                        strFile = _folder + fileName;
                    else
                        strFile = _folder + @"\" + fileName;

                    _ListItems.Add(strFile);
                }
            }

            return _ListItems;
        }



        /// <summary>
        /// This helper and the three below split on backslash only, so a path written with '/'
        /// counts as one piece.
        /// </summary>
        private static string GetFileName(string _file)
        {
            string[] parts = _file.Split('\\');
            return parts[parts.Length - 1];
        }

        /// <summary>
        /// Returns the text before the first dot: "a.b.txt" gives "a".
        /// </summary>
        private static string GetFileNameBase(string _file)
        {
            string[] parts = _file.Split('\\');
            string[] parts_ = parts[parts.Length - 1].Split('.');

            return parts_[0];
        }

        /// <summary>
        /// Returns the text after the last dot, without the dot: "a.b.txt" gives "txt".
        /// </summary>
        private static string GetFileNameExtension(string _file)
        {
            string[] parts = _file.Split('\\');
            string[] parts_ = parts[parts.Length - 1].Split('.');

            return parts_[parts_.Length - 1];
        }

        /// <summary>
        /// Keeps the trailing separator: C:\d\f.txt gives C:\d\.
        /// </summary>
        private static string GetFilePath(string _file)
        {
            string[] parts = _file.Split('\\');
            string file = parts[parts.Length - 1];

            return _file.Substring(0, _file.Length - file.Length);
        }

        #endregion



        /// <summary>
        /// Copies the file into the local application-data folder under the same name, overwriting
        /// any file already there. It then reads the whole copy into a byte array sized to the
        /// stream length and deletes the copy.
        /// </summary>
        internal static byte[] dtToBlob(this FileInfo _fi)
        {
            string targetType = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                       _fi.Name);
            File.Copy(_fi.FullName, targetType, true);

            FileStream fileStream = new FileStream(targetType, FileMode.OpenOrCreate, FileAccess.Read);
            byte[] BinData = new byte[fileStream.Length];
            fileStream.Read(BinData, 0, Convert.ToInt32(fileStream.Length));
            fileStream.Close();
            File.Delete(targetType);

            return BinData;
        }

        /// <summary>
        /// Writes the bytes to _FileName, replacing any existing file. Returns its FileInfo, or
        /// null if the file is not found afterwards. An empty array produces an empty file.
        /// </summary>
        internal static FileInfo dtBlobToFile(this string _FileName, byte[] _blobData)
        {
            int num       = 0;
            num           = _blobData.Length;
            FileStream fs = new FileStream(_FileName, FileMode.Create, FileAccess.Write);

            fs.Write(_blobData, 0, num);
            fs.Close();
            fs.Dispose();

            if (File.Exists(_FileName))
            {
               return new FileInfo(_FileName);
            }
            else
            {
               return null;
            }

        }

        /// <summary>
        /// For each explicit or inherited rule whose rights are not exactly FullControl, adds three
        /// Allow FullControl entries for that rule's account and writes the ACL back. The entries
        /// cover subfolders only, this folder and its subfolders, and this folder and its files.
        /// Accounts whose rule already is FullControl are skipped. An account with several rules
        /// can be written more than once.
        /// </summary>
        internal static void SetAccessRigthsToFullControl(this DirectoryInfo _di)
        {
            DirectorySecurity dirsecurity = System.IO.Directory.GetAccessControl(_di.FullName);
            AuthorizationRuleCollection accessRules = dirsecurity.GetAccessRules(true, true, typeof(NTAccount));
            string userName = "";

            foreach (FileSystemAccessRule rule in accessRules)
            {
                userName = rule.IdentityReference.Value;

                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    // The ACL is read again on each pass, so every write builds on what was last
                    // saved, including entries from earlier passes.
                    DirectorySecurity ds = Directory.GetAccessControl(_di.FullName);
                    FileSystemAccessRule acl = new FileSystemAccessRule(userName,
                                                                        FileSystemRights.FullControl,
                                                                        InheritanceFlags.ContainerInherit,
                                                                        PropagationFlags.InheritOnly,
                                                                        AccessControlType.Allow);
                    ds.AddAccessRule(acl);

                    acl = new FileSystemAccessRule(userName,
                                                   FileSystemRights.FullControl,
                                                   InheritanceFlags.ContainerInherit,
                                                   PropagationFlags.None,
                                                   AccessControlType.Allow);
                    ds.AddAccessRule(acl);

                    acl = new FileSystemAccessRule(userName,
                                                   FileSystemRights.FullControl,
                                                   InheritanceFlags.ObjectInherit,
                                                   PropagationFlags.None,
                                                   AccessControlType.Allow);
                    ds.AddAccessRule(acl);

                    Directory.SetAccessControl(_di.FullName, ds);
                }

            }
        }

        /// <summary>
        /// Like the folder version, but adds a single FullControl entry without inheritance flags,
        /// since a file has no children.
        /// </summary>
        internal static void SetAccessRigthsToFullControl(this FileInfo _fi)
        {
            FileSecurity filesecurity = System.IO.File.GetAccessControl(_fi.FullName);
            AuthorizationRuleCollection accessRules = filesecurity.GetAccessRules(true, true, typeof(NTAccount));
            string userName = "";

            foreach (FileSystemAccessRule rule in accessRules)
            {
                userName = rule.IdentityReference.Value;

                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    FileSecurity ds = File.GetAccessControl(_fi.FullName);
                    FileSystemAccessRule acl = new FileSystemAccessRule(userName,
                                                                        FileSystemRights.FullControl,
                                                                        AccessControlType.Allow);
                    ds.AddAccessRule(acl);

                    File.SetAccessControl(_fi.FullName, ds);
                }

            }
        }


        #region Extension for Path and File (short hands for class System.IO.Path)

        /// <summary>
        /// Builds a path relative to _BasePath with Uri.MakeRelativeUri, which gives forward
        /// slashes and percent-encodes characters such as spaces. UrlDecode then restores them.
        /// Example: base C:\a and file C:\a\b c\d.txt give "b c/d.txt".
        /// </summary>
        internal static string dtGetPathRelative(this FileInfo _fi, string _BasePath)
        {
            int spliterChar = 255;

            // The trailing backslash makes Uri treat the base as a folder. Without it, C:\a would
            // count as a file and the result would start with "a/".
            _BasePath += _BasePath.EndsWith(@"\") ? "" : @"\";

            Uri uriBasePath   = new Uri(_BasePath);
            Uri uriFileName   = new Uri(_fi.FullName);
            Uri relativeUri   = uriBasePath.MakeRelativeUri(uriFileName);
            // UrlDecode turns '+' into a space. Each '+' is therefore swapped for the character
            // built from 255 before decoding and swapped back afterwards, so "c++.txt" stays
            // intact.
            string fileString = HttpUtility.UrlDecode(relativeUri.OriginalString.Replace('+', csExtensions._String.dtToChar(spliterChar))
                                                     ,Encoding.UTF8
                                                     );
            return fileString.Replace(csExtensions._String.dtToChar(spliterChar), '+');
        }

        /// <summary>
        /// Resolves the relative name against the folder _BasePath and returns the local
        /// file-system form: "../x.txt" against C:\a\b gives C:\a\x.txt.
        /// </summary>
        internal static string dtGetPathAbsolute(this string _FileNameRelative, string _BasePath)
        {
            _BasePath += _BasePath.EndsWith(@"\") ? "" : @"\";

            Uri uriBasePath = new Uri(_BasePath);
            Uri uriFileName = new Uri(uriBasePath, _FileNameRelative, true);

            Path.Combine(_FileNameRelative, _BasePath);

            return uriFileName.LocalPath;
        }

        #region FileName

        internal static string dtGetFileBaseName(this string _fileFullPath)
        {
            return _fileFullPath.dtGetBaseName();
                              
        }        

        internal static string dtGetFileName(this string _fileFullPath)
        {
            return _fileFullPath.dtGetName();
        }

        internal static string dtGetFilePath(this string _fileFullPath)
        {
            return _fileFullPath.dtGetPath();
        }

        internal static string[] dtGetFilePathStructur(this string _fileFullPath)
        {
            return _fileFullPath.dtGetStructure();
        }

        internal static string dtGetFileExtension(this string _fileFullPath)
        {
            return _fileFullPath.dtGetExtension();
        }

        internal static string dtGetFilePartition(this string _fileFullPath)
        {
            return _fileFullPath.dtGetPartitionthis();
        }

        internal static string dtGetFileUNCBase(this string _fileFullPath)
        {
            return _fileFullPath.dtGetUNCBase();
        }

        internal static string dtGetFileFullName(this string _fileName, string _path){
            
            return System.IO.Path.Combine(_path, _fileName);
        }

        /// <summary>
        /// Adds a dot only when the extension lacks one: ("f", "C:\d", "txt") and ("f", "C:\d",
        /// ".txt") both give C:\d\f.txt.
        /// </summary>
        internal static string dtGetFileFullName(this string _fileName, string _path, string _extension)
        {
            _fileName = (!_extension.StartsWith(".") ? _fileName + "."    + _extension
                                                     : _fileName +         _extension);

            return System.IO.Path.Combine(_path, _fileName);
        }


        private static string dtGetBaseName(this string _fileFullPath)
        {
            string fix   = _fileFullPath.dtGetExtension();
            // The extension includes the dot, so its length alone is stripped: "f.txt" has
            // extension ".txt" (4), leaving "f".
            int    len   = fix != null && fix != "" ? fix.Length : 0;
            string fName = _fileFullPath.dtGetName();

            return fName.Substring(0,fName.Length - len);
        }
        
        /// <summary>
        /// DirectoryInfo is used only to parse the string and does not need the path to exist. Name
        /// is the last segment, whether it names a file or a folder.
        /// </summary>
        private static string dtGetName(this string _fileFullPath)
        {
            DirectoryInfo di = new DirectoryInfo(_fileFullPath);
            
            return di.Name;
        }

        /// <summary>
        /// A root such as C:\ has no Parent, so there is no parent path to return for it.
        /// </summary>
        private static string dtGetPath(this string _fileFullPath)
        {
            DirectoryInfo di = new DirectoryInfo(_fileFullPath);
            
            return di.Parent.FullName;
        }

        /// <summary>
        /// Extension includes the dot and is "" when there is none; "f.tar.gz" gives ".gz".
        /// </summary>
        private static string dtGetExtension(this string _fileFullPath)
        {
            DirectoryInfo di = new DirectoryInfo(_fileFullPath);
            
            return di.Extension;
        }

        /// <summary>
        /// Returns the drive letter when the second character is a colon: "C:\x" gives "C". UNC and
        /// relative paths give null. Strings shorter than two characters throw in Substring.
        /// </summary>
        private static string dtGetPartitionthis(this string _fileFullPath)
        {
            return _fileFullPath.Substring(1, 1) == ":" ? _fileFullPath.Substring(0, 1) 
                                                        : null;
        }        

        /// <summary>
        /// Splitting "\\srv\share" gives "", "", "srv", "share", so the host name is structur[2].
        /// A path that does not start with "\\" gives null.
        /// </summary>
        private static string dtGetUNCBase(this string _fileFullPath){

            string[] structur = _fileFullPath.dtGetStructure();

            return structur == null || structur.Length < 3 || !_fileFullPath.StartsWith(@"\\") ? null
                                                            : @"\\" + structur[2];
        }

        private static string[] dtGetStructure(this string _fileFullPath){
            
            return _fileFullPath.Split('\\');
        }
        #endregion

        /// <summary>
        /// If _Target ends in a backslash, _filePattern is a folder plus a wildcard name such as
        /// C:\src\*.dll. Every match is then copied into the target folder, which dtMkDir builds
        /// first. Otherwise _filePattern is one file copied to the path _Target. Same-named targets
        /// are deleted first, copy errors are swallowed per file, and the result is true if at
        /// least one copy succeeded.
        /// </summary>
        internal static bool dtCopy(this string _filePattern, string _Target)
        {
            bool b = false;

            bool isDir = _Target.EndsWith(@"\");

            if (isDir)
            {
                // dtMkDir returns DirectoryInfo.FullName, which has no trailing backslash. The
                // backslash is appended again before the file name is concatenated below.
                _Target              = _Target.dtMkDir();
                _Target             += _Target.EndsWith(@"\") ? "" : @"\";
                string[] _TagetParts = _filePattern.Split(new string[] {@"\"}, System.StringSplitOptions.RemoveEmptyEntries);
                // Starts at the first piece, the drive such as "C:", and walks the middle pieces
                // with CreateSubdirectory. The last piece is the file pattern given to GetFiles.
                DirectoryInfo _sdi   = new System.IO.DirectoryInfo(_TagetParts[0] + @"\");                
                
                for (int i = 1; i < _TagetParts.Length - 1; i++)
                    _sdi = _sdi.CreateSubdirectory(_TagetParts[i]);
                
                FileInfo[] files     = _sdi.GetFiles(_TagetParts[_TagetParts.Length - 1] );
                DirectoryInfo _tdi   = new DirectoryInfo(_Target);
                 
                foreach(FileInfo f in files)
                {
                    string _NewTarget = _tdi.FullName + f.Name; 

                    // File.Copy without the overwrite flag throws if the target exists, so any old
                    // file is removed first.
                    if (File.Exists( _NewTarget ) )
                        File.Delete(_NewTarget);
                    
                    try
                    {
                       System.IO.File.Copy(f.FullName, _NewTarget);
                       
                       b = true;
                    }
                    catch { }                    
                }
            }
            else
            {
                if (File.Exists( _filePattern))
                {
                    if (File.Exists(_Target))
                        File.Delete(_Target);
                    
                    try
                    {
                       System.IO.File.Copy(_filePattern, _Target);
                        
                       b= true;
                    }
                    catch { }
                }
            }
            return b;
        }
      
        /// <summary>
        /// Creates every missing level of the folder and returns its full path. It returns null
        /// when a level cannot be created, or when a missing path has a single piece, such as an
        /// absent drive "Q:\".
        /// </summary>
        internal static string dtMkDir(this string _filepath)
        {
            _filepath      +=         _filepath.EndsWith(@"\") ? "" : @"\"; 
            string dirName  = null;
            bool   _FAIL    = false;


            if ( !Directory.Exists(_filepath) )
            {
                // RemoveEmptyEntries drops the empty pieces from doubled separators. For a UNC
                // path the leading "\\", server and share are put back as the starting folder.
                string[] dirParts = _filepath.Split(new string[] { @"\" }, System.StringSplitOptions.RemoveEmptyEntries);
                bool     isUnc    = _filepath.StartsWith(@"\\");

                if (dirParts.Length > 1)
                {
                    DirectoryInfo di = new System.IO.DirectoryInfo(isUnc ? @"\\" + dirParts[0] + @"\" + dirParts[1] + @"\"
                                                                         : dirParts[0] + @"\");
                    
                    // Skips the pieces already used as the starting folder: the drive for a local
                    // path, or the server and share for UNC. For \\srv\share\a\b, creation starts
                    // at \\srv\share\ and makes "a", then "b". CreateSubdirectory returns existing
                    // levels as they are, so partly existing paths work.
                    for (int i = isUnc ? 2 : 1; i < dirParts.Length; i++)
                    {
                        try
                        {
                            di = di.CreateSubdirectory(dirParts[i]);
                        }
                        catch
                        {
                            // Stops at the first level that fails, and the method then returns
                            // null; levels created before it remain.
                            _FAIL = true;
                            break;
                        }
                    }

                    if (!_FAIL)
                        dirName = di.FullName;
                }
            }
            else
                dirName = new DirectoryInfo(_filepath).FullName;

            return dirName;
        }
        #endregion 
        
    }
    
    #endregion

  
}
