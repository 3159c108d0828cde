// Stand-in for the AutoCAD .NET API (part used by PELVAVEL-TOOLS, 025): Document members the tools call.
using System.IO;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class Document
    {
        /// <summary>True once the drawing has a file (read from or saved to one).</summary>
        public bool IsNamedDrawing => Database.Filename != "" && File.Exists(Database.Filename);
        public T TryGetDatabase<T>() where T : class => Database as T;
    }
}
