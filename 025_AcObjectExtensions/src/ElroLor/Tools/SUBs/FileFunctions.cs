/*
 * Splits a file path into folder, file name, base name, extension, drive letter or UNC server
 * part, path segments and an existence flag. Each constructor builds a full path from its
 * arguments and passes it as a DirectoryInfo to FillFileDaten, which does all the splitting.
 * FillFileDaten relies on checkPathString to add a trailing backslash to the parent folder. The
 * split fields are filled only when that folder starts with a drive letter and colon or with two
 * backslashes.
 */
using System.IO;

namespace ElroLor.Tools.SUBs
{
    public class FileFunctions
    {
        string _DateiName = "";
        string _DateiPath = "";
        string _DateiFullName = "";
        string _DateiBaseName = "";
        string _Extension = "";
        string _Laufwerk = "";
        string _UNCBase = "";

        string[] _PfadStrukture;
        bool _Exist = false;

        #region Property

        public string UNCBase { get { return _UNCBase; } }
        public string Laufwerk { get { return _Laufwerk; } }
        public bool Exist { get { return _Exist; } }
        public string DateiBaseName { get { return _DateiBaseName; } set { _DateiBaseName = value; } }
        public string Extension { get { return _Extension;} }
        public string DateiFullName { get { return _DateiFullName; } }
        public string[] PfadStrukture { get { return _PfadStrukture; } }
        public string DateiName { get { return _DateiName; } set { _DateiName = value; } }
        public string DateiPath { get { return _DateiPath; } set { _DateiPath = value; } }

        #endregion


        public FileFunctions(string FileName)
        {
             // FileName mit vollem Pfad wird zerlegt

            DirectoryInfo di = new DirectoryInfo(FileName);
            // DirectoryInfo is used only to read FullName, Parent and Extension, so the path need
            // not exist.
            FillFileDaten(di);
        }
        public FileFunctions(string FileName, string PathName)
        {
            // Der FileName und Path werden getrennt angegeben

            if (checkPathString(PathName, out PathName))  // check in Path
                this._DateiPath = PathName;

            // The folder is joined as given when it fails checkPathString, so C:\Data gains a
            // backslash and gives C:\Data\a.dwg, while a relative folder gets none.
            DirectoryInfo di = new DirectoryInfo(PathName + FileName);
            FillFileDaten(di);
        }
        public FileFunctions(string FileBaseName, string PathName, string FileExtension)
        {
            // Der FileName und Path werden getrennt angegeben mit Extension

            if (checkPathString(PathName, out PathName))  // check in Path
                this._DateiPath = PathName;

            // A leading dot is removed so that the join below does not double it: ".dwg" becomes
            // "dwg".
            if (FileExtension.Trim() != "" && FileExtension.StartsWith("."))  // check in Extension
                FileExtension = FileExtension.Substring(1);

            // With a blank base name nothing is split, and every property keeps its initial value
            // except DateiPath.
            if (FileBaseName.Trim() != "")
            {
                DirectoryInfo di = new DirectoryInfo(PathName + FileBaseName + "." + FileExtension);
                FillFileDaten(di);
            }
        }

        private void FillFileDaten(DirectoryInfo _di)
        {
            string DateiPath;

            if (checkPathString(_di.Parent.FullName, out DateiPath))
            {
                this._DateiPath = DateiPath;
                this._DateiFullName = _di.FullName;
                // The file name is the full name minus the folder: C:\Data\a.dwg minus C:\Data\
                // (eight characters) leaves a.dwg.
                this._DateiName = _DateiFullName.Substring(DateiPath.Length);
                // AbzugsFaktor also removes the dot before the extension: for a.dwg the length is
                // 5 minus (3 + 1), which leaves the base name a.
                int AbzugsFaktor = 1;

                if (_di.Extension != "")
                {
                    _Extension = _di.Extension.Substring(1);
                }
                else
                    AbzugsFaktor = 0;

                _DateiBaseName = _DateiName.Substring(0, _DateiName.Length - (_Extension.Length + AbzugsFaktor));
                _Exist = File.Exists(_DateiFullName);

                _PfadStrukture = _DateiFullName.Split('\\');

                // A colon in the second character means a drive path, so "C" is kept. Otherwise
                // \\srv\share\a.dwg splits into "", "", "srv", … and _UNCBase becomes \\srv.
                if (_DateiFullName.Substring(1, 1) == ":")
                    _Laufwerk = _DateiFullName.Substring(0, 1);
                else
                    _UNCBase = "\\\\" + _PfadStrukture[2];
            }
        }


        private bool checkPathString(string PathName, out string PfadWithBackSlash)
        {
            PfadWithBackSlash = PathName;
            bool check = false;
            if (PathName.Trim() != "")
            {
                // Only drive-rooted or UNC paths pass. A path that already ends in a backslash is
                // returned as it is, and a failing path comes back unchanged.
                if (PathName.StartsWith("\\\\") || PathName.Substring(1, 1) == ":")
                {
                    check = true;
                    if (!PathName.EndsWith("\\"))  
                        PfadWithBackSlash = PathName + "\\";
                }
            }
            return check;
        }
    }
}
