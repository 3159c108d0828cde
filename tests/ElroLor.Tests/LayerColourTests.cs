using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using ElroLor.Tools.SUBs;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ElroLor.Tests
{
    /// <summary>Layers the ElroLor tools create and the colour select control get the colour index they ask for.</summary>
    public class LayerColourTests
    {
        private static Color LayerColour(Database db, string name)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                return ((LayerTableRecord)tr.GetObject(lt[name], OpenMode.ForRead)).Color;
            }
        }

        [Fact]
        public void NewLayersGetTheirColourIndex()
        {
            Database db = InsertPaletteTests.Open(InsertPaletteTests.Drawing);
            Document doc = CoreApp.DocumentManager.MdiActiveDocument;
            var lf = new Layerfunctions(doc, db);
            Assert.True(lf.create_layer("Kabel", 3));
            Assert.Equal(ColorMethod.ByAci, LayerColour(db, "Kabel").ColorMethod);
            Assert.Equal(3, LayerColour(db, "Kabel").ColorIndex);
            Assert.True(lf.SetCurrentLayer("Trasse", true));
            Assert.Equal(ColorMethod.ByAci, LayerColour(db, "Trasse").ColorMethod);
        }

        [Fact]
        public void ColourSelectKeepsTheIndexItIsGiven()
        {
            // Index 10 has the RGB of index 1; index 0 is ByBlock.
            Assert.Equal(10, new DT_ACSTD_Controls.ACIColorSelect((short)10).ColorIndex);
            Assert.Equal(0, new DT_ACSTD_Controls.ACIColorSelect((short)0).ColorIndex);
        }
    }
}
