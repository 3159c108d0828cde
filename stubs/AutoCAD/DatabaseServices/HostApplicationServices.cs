// Stand-in for the AutoCAD .NET API: HostApplicationServices (working database, product registry key, file search).
using System;
using System.IO;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum FindFileHint { Default = 0, FontFile = 1, CompiledShapeFile = 2, TrueTypeFontFile = 3, EmbeddedImageFile = 4, XRefDrawing = 5, PatternFile = 6, ARXApplication = 7, FontMapFile = 8, UnderlayFile = 9 }

    public partial class HostApplicationServices : Runtime.RXObject
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();
        public static Database WorkingDatabase { get; set; }
        /// <summary>The HKCU key of the product (the host creates it).</summary>
        public string RegistryProductRootKey => @"Software\Autodesk\AutoCAD\R24.0\ACAD-5001:407";
        public string MachineRegistryProductRootKey => RegistryProductRootKey;
        public string UserRegistryProductRootKey => RegistryProductRootKey;
        public string Product => "AutoCAD";
        public string CompanyName => "Autodesk";
        public string ProductVersion => "24.0";
        /// <summary>Looks for a file as given, next to the drawing, in the current folder and along the support path (ACADPREFIX-style, from the host).</summary>
        public string FindFile(string fileName, Database database, FindFileHint hint)
        {
            string[] dirs = new[] { "", database == null || database.Filename == "" ? null : Path.GetDirectoryName(database.Filename), Environment.CurrentDirectory }
                .Concat(SupportPath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).Where(d => d != null).ToArray();
            foreach (string d in dirs)
            {
                string p = d == "" ? fileName : Path.Combine(d, fileName);
                if (File.Exists(p)) return Path.GetFullPath(p);
            }
            throw new Runtime.Exception(Runtime.ErrorStatus.FileNotFound, fileName);
        }
        /// <summary>Folders searched by FindFile, separated by ';'.</summary>
        public static string SupportPath { get; set; } = "";
    }
}
