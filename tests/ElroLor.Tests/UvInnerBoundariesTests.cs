using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using static ElroLor.Tests.InsertPaletteTests;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ElroLor.Tests
{
    /// <summary>PELVAVEL-UV-AustauschBezeichnung: an area with two inner boundaries and a table holding an empty text.</summary>
    public class UvInnerBoundariesTests
    {
        [Fact]
        public void UvReplace_LeavesOutEveryInnerBoundaryAndSkipsAnEmptySearchText()
        {
            string dir = Path.Combine(Path.GetTempPath(), "uv-zwei");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "PELVAVEL_SearchReplace_config.xml"), "<SearchReplaceConfig><SearchInAttributes /><SearchTextOnLayers><string>SK</string></SearchTextOnLayers></SearchReplaceConfig>");
            File.WriteAllText(Path.Combine(dir, "PELVAVEL_SearchReplace_Daten.xml"), "<SearchReplaceDaten><Ersetzungstabelle><Zuordnung><UVName>UV1</UVName><Von /><Nach /></Zuordnung>"
                + "<Zuordnung><UVName>UV1</UVName><Von>UV1-</Von><Nach>UV2-</Nach></Zuordnung></Ersetzungstabelle></SearchReplaceDaten>");
            File.WriteAllText(Path.Combine(dir, "uv.dwg"), @"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=SK
BlockTable
  BlockTableRecord Name=*Model_Space
    DBText #40 Position=5,5,0 TextString=UV1
    Polyline #41 Closed=true Vertices=[0,0;100,0;100,100;0,100]
    Polyline #43 Closed=true Vertices=[10,60;40,60;40,90;10,90]
    Polyline #45 Closed=true Vertices=[60,60;90,60;90,90;60,90]
    DBText #42 Position=20,20,0 TextString=UV1-1 Layer=SK
    DBText #44 Position=20,70,0 TextString=UV1-3 Layer=SK
    DBText #46 Position=70,70,0 TextString=UV1-4 Layer=SK
");
            Database db = CoreApp.DocumentManager.Open(Path.Combine(dir, "uv.dwg")).Database;
            foreach (string l in new[] { "Ja", "Ja", "40", "41", "" }) AcadStub.CommandLine.Send(l);
            ElroLor.Tools.SearchReplaceStromKreis.Tool.ReplaceObjectsContent();
            Assert.Equal(new[] { "UV1", "UV2-1", "UV1-3", "UV1-4" }, ModelSpace(db).OfType<DBText>().Select(t => t.TextString));

            // Without a configuration next to the drawing an empty one is written there and nothing is replaced.
            File.Delete(Path.Combine(dir, "PELVAVEL_SearchReplace_config.xml"));
            foreach (string l in new[] { "Ja", "40", "41", "" }) AcadStub.CommandLine.Send(l);
            ElroLor.Tools.SearchReplaceStromKreis.Tool.ReplaceObjectsContent();
            Assert.True(File.Exists(Path.Combine(dir, "PELVAVEL_SearchReplace_config.xml")));
            Assert.Equal(new[] { "UV1", "UV2-1", "UV1-3", "UV1-4" }, ModelSpace(db).OfType<DBText>().Select(t => t.TextString));
        }
    }
}
