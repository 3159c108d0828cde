using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AcRemoveApplications.Tests
{
    /// <summary>The cleanup of objects of unloaded classes in a dictionary that holds other entries too.</summary>
    public class ZombieCleanupTests
    {
        private const string Drawing = @"AcadStub drawing 1
DBDictionary
  DBDictionary Key=""ACAD_MLINESTYLE""
    Xrecord Key=""STANDARD"" Data=[1:""value""]
    ZombieObject Key=""LOST""
";

        [Fact]
        public void RunTool_KeepsADictionaryWithOtherEntriesAndDropsOnlyTheZombie()
        {
            string file = Path.Combine(Path.GetTempPath(), "AcRemoveApplicationsZombie.dwg");
            File.WriteAllText(file, Drawing);
            Database db = CoreApp.DocumentManager.Open(file).Database;

            Tool.RunTool();

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                Assert.True(nod.Contains("ACAD_MLINESTYLE"));
                DBDictionary styles = (DBDictionary)tr.GetObject(nod.GetAt("ACAD_MLINESTYLE"), OpenMode.ForRead);
                Assert.Equal(new[] { "STANDARD" }, styles.Cast<DBDictionaryEntry>().Select(e => e.Key));
            }
        }
    }
}
