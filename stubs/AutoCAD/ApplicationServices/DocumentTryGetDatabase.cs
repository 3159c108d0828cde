// Stand-in for the AutoCAD .NET API: DocumentExtension.TryGetDatabase, a document's database.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static partial class DocumentExtension
    {
        public static Database TryGetDatabase(this Document doc) => doc.Database;
    }
}
