// Stand-in for the AutoCAD .NET API: the members AcRemoveApplications calls that the core stand-in lacks —
// Database.ObjectContextManager with its context collections, and objects of classes
// whose application is not loaded (AutoCAD's zombie objects; written as ZombieObject in a stand-in drawing).
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An object of a class no loaded application defines; its runtime class is AcDbZombieObject.</summary>
    public partial class ZombieObject : DBObject { }

    public partial class Database
    {
        public ObjectContextManager ObjectContextManager => new ObjectContextManager();
    }

    public partial class ObjectContextManager
    {
        /// <summary>The collection registered under the name (only the annotation scales here), else null.</summary>
        public ObjectContextCollection GetContextCollection(string collectionName) =>
            string.Equals(collectionName, "ACDB_ANNOTATIONSCALES", StringComparison.OrdinalIgnoreCase) ? new ObjectContextCollection(collectionName) : null;
    }

    public partial class ObjectContextCollection
    {
        internal ObjectContextCollection(string name) { Name = name; }
        public string Name { get; }
    }
}
