using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.LayerManager;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AcLayerFilterImport.Tests
{
    /// <summary>The import of a filter nested in a property filter without rules.</summary>
    public class NestedUnderEmptyFilterTests
    {
        private const string Source = @"AcadStub drawing 1
Database LayerFilters=(""All"","""",[(""Ordner"","""",[(""Rot"",""COLOR==\""1\"""",[])])])
LayerTable
  LayerTableRecord Name=0
";
        private const string Target = @"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=0
";

        private static string Write(string name, string text)
        {
            string file = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void Import_AddsTheNestedFilter()
        {
            Database db = CoreApp.DocumentManager.Open(Write("LayerFilterEmptyTarget.dwg", Target)).Database;
            AcadStub.CommandLine.Send("Nein");
            acMain.acMain._myInit();

            typeof(Tool).GetMethod("ImportLayerFilterFromDrawing", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Write("LayerFilterEmptySource.dwg", Source) });

            Assert.Equal(new[] { "Rot" }, db.LayerFilters.Root.NestedFilters.Cast<LayerFilter>().Select(f => f.Name));
            Assert.Equal("(command \"_.audit\" \"_y\")", AcadStub.CommandLine.ReadLine());
        }
    }
}
