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
        /// <summary>Looks for a file as given, next to the drawing, and in the current folder.</summary>
        public string FindFile(string fileName, Database database, FindFileHint hint)
        {
            string[] dirs = new[] { "", database == null || database.Filename == "" ? null : Path.GetDirectoryName(database.Filename), Environment.CurrentDirectory }
                .Where(d => d != null).ToArray();
            foreach (string d in dirs)
            {
                string p = d == "" ? fileName : Path.Combine(d, fileName);
                if (File.Exists(p)) return Path.GetFullPath(p);
            }
            throw new Runtime.Exception(Runtime.ErrorStatus.FileNotFound, fileName);
        }
    }
}
