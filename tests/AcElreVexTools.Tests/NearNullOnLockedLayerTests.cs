using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using AcElreVexTools.ToolMain;
using Xunit;
using PluginTests;

namespace AcElreVexTools.Tests
{
    /// <summary>RemoveNearNullObjects on a drawing with tiny objects on a locked layer.</summary>
    public class NearNullOnLockedLayerTests
    {
        [Fact]
        public void TinyObjectsOnALockedLayerAreFound()
        {
            string file = Path.Combine(Path.GetTempPath(), "AcElreVexTools.Locked.dwg");
            File.WriteAllText(file, string.Join("\n", "AcadStub drawing 1", "LayerTable", "  LayerTableRecord Name=0", "  LayerTableRecord Name=Fix IsLocked=true",
                "BlockTable", "  BlockTableRecord Name=*Model_Space", "    Line #30 StartPoint=0,0,0 EndPoint=0.01,0,0 Layer=Fix",
                "    Line #31 StartPoint=5,0,0 EndPoint=5.01,0,0", "    Line #32 StartPoint=0,0,0 EndPoint=10,0,0 Layer=Fix"));
            Application.DocumentManager.Open(file);
            AcadStub.CommandLine.Push(new[] { "Diagonale", "0.1" });

            Assert.Contains("2 Objekte gefunden.", PluginTestHost.Run(new Commands().cmdCommand));
            var selected = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied().Value.GetObjectIds().Select(id => id.Handle.Value);
            Assert.Equal(new long[] { 0x30, 0x31 }, selected.OrderBy(h => h));
        }
    }
}
