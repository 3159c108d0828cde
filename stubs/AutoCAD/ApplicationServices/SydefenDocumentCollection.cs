// Stand-in for the AutoCAD .NET API (part used by SYDEFEN, 028): DocumentBecameCurrent. A document becomes
// current when it is activated, and a new document once it has been created.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class DocumentCollection
    {
        public event DocumentCollectionEventHandler DocumentBecameCurrent
        {
            add { DocumentActivated += value; DocumentCreated += value; }
            remove { DocumentActivated -= value; DocumentCreated -= value; }
        }
    }
}
