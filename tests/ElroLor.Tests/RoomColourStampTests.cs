using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using static ElroLor.Tests.InsertPaletteTests;

namespace ElroLor.Tests
{
    /// <summary>PELVAVEL-RaumdatenZuFarbe with a room stamp that lacks the colour attribute.</summary>
    public class RoomColourStampTests
    {
        [Fact]
        public void RoomDataToColour_SkipsAStampWithoutTheColourAttribute()
        {
            string cfg = Path.Combine(Path.GetTempPath(), "raum-ohne-nutzung.xml");
            ToolsTests.UseRoomColourConfig(cfg);
            Database db = Open(@"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=R
BlockTable
  BlockTableRecord #20 Name=RST
    Line StartPoint=-1,-1,0 EndPoint=1,1,0
  BlockTableRecord Name=*Model_Space
    Polyline Layer=R Closed=true Vertices=[0,0;10,0;10,10;0,10]
    Polyline Layer=R Closed=true Vertices=[20,0;40,0;40,10;20,10]
    BlockReference Position=5,5,0 BlockTableRecord=#20
      AttributeReference Tag=NUTZUNG TextString=Büro Position=5,5,0
    BlockReference Position=25,5,0 BlockTableRecord=#20
      AttributeReference Tag=RAUMNR TextString=1.02 Position=25,5,0
");
            AcadStub.CommandLine.Send("Ja");
            AcRaumdatenZuBauteil.Tool.Farbzuweisung(false, false);
            Hatch hatch = ModelSpace(db).OfType<Hatch>().Single();
            Assert.Equal(255, hatch.Color.Red);
        }
    }
}
