using System.IO;
using DWGbasedBlockBibo;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ElroLor.Tests
{
    /// <summary>The block library's previews of a library drawing, made in the active drawing.</summary>
    public class BlockPreviewTests
    {
        private static string Library()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ElroLor.BlockPreview");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string dwg = Path.Combine(dir, "Fenster.dwg");
            File.WriteAllText(dwg, "AcadStub drawing 1\nBlockTable\n  BlockTableRecord Name=Fenster\n    Line StartPoint=0,0,0 EndPoint=1.2,0,0\n");
            return dwg;
        }

        [Fact]
        public void Previews_LeaveTheActiveDrawingOpen()
        {
            string dwg = Library();
            var doc = CoreApp.DocumentManager.Add("acad.dwt");

            new GetBMPFromBlocks(dwg, Path.GetDirectoryName(dwg) + Path.DirectorySeparatorChar, "", null, false);

            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(dwg), "Fenster_16.bmp")));
            Assert.False(doc.Database.IsDisposed);
        }

        [Fact]
        public void PreviewsOfASize_LeaveTheActiveDrawingOpen()
        {
            string dwg = Library();
            var doc = CoreApp.DocumentManager.Add("acad.dwt");

            new GetBMPFromBlocks(dwg, Path.GetDirectoryName(dwg) + Path.DirectorySeparatorChar, "", null, 64, false);

            Assert.False(doc.Database.IsDisposed);
        }
    }
}
