using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using static ElroLor.Tests.InsertPaletteTests;

namespace ElroLor.Tests
{
    /// <summary>PELVAVEL-MoveSymbols: the rows of the symbol grid.</summary>
    public class RingSymbolRowsTests
    {
        [Fact]
        public void MoveSymbols_StartsEachRowAboveTheTallestSymbolOfTheRowBefore()
        {
            string cfg = Path.Combine(Path.GetTempPath(), "ring_rows.xml");
            var config = typeof(ElroLor.Tools.Ringleitung.ConfigUI.Config);
            Assert.True(new ElroLor.Tools.Ringleitung.ConfigUI.Config(cfg, new List<ElroLor.Tools.Ringleitung.ConfigUI.IdentityField>(), new List<string>(),
                new Dictionary<System.Reflection.PropertyInfo, object> { { config.GetProperty("AnzahlInReihe"), 1 } }).serialize());
            Database db = Open(@"AcadStub drawing 1
BlockTable
  BlockTableRecord #20 Name=Klein
    Line StartPoint=0,0,0 EndPoint=3,3,0
  BlockTableRecord #21 Name=Hoch
    Line StartPoint=0,0,0 EndPoint=3,30,0
  BlockTableRecord #22 Name=Oben
    Line StartPoint=0,0,0 EndPoint=3,3,0
  BlockTableRecord Name=*Model_Space
    BlockReference Position=100,0,0 BlockTableRecord=#20
    BlockReference Position=200,0,0 BlockTableRecord=#21
    BlockReference Position=300,0,0 BlockTableRecord=#22
");
            AcObjectExtensions.DrawingProperties.dtSetCostumProperties(db, "RingleitungConfig", cfg, true);
            AcadStub.CommandLine.Send("ALL");
            AcadStub.CommandLine.Send("0,0");
            ElroLor.Tools.Ringleitung.Tool.runPELVAVELReplaceSymbols();
            Dictionary<string, Extents3d> symbols = ModelSpace(db).OfType<BlockReference>().ToDictionary(b => b.Name, b => b.GeometricExtents);
            Assert.True(symbols["Hoch"].MinPoint.Y >= symbols["Klein"].MaxPoint.Y);
            Assert.True(symbols["Oben"].MinPoint.Y >= symbols["Hoch"].MaxPoint.Y);
        }
    }
}
