using System;
using System.IO;
using System.Reflection;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

// Both test classes work on the active drawing of the one host.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DWGbasedBlockBibo.Tests
{
    /// <summary>The preview files of a library drawing's blocks.</summary>
    public class PreviewFormatTests
    {
        [Fact]
        public void PreviewsAreWrittenAsBitmaps()
        {
            string dir = Path.Combine(Path.GetTempPath(), "DWGbasedBlockBibo.PreviewFormat");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string dwg = Path.Combine(dir, "Fenster.dwg");
            File.WriteAllText(dwg, "AcadStub drawing 1\nBlockTable\n  BlockTableRecord Name=Fenster\n    Line StartPoint=0,0,0 EndPoint=1.2,0,0\n");
            Application.DocumentManager.Add("acad.dwt");

            Type previews = typeof(ToolMain.mInitialize).Assembly.GetType("DWGbasedBlockBibo.GetBMPFromBlocks");
            Activator.CreateInstance(previews, BindingFlags.Public | BindingFlags.Instance, null,
                new object[] { dwg, dir + Path.DirectorySeparatorChar, "", null, false }, null);

            byte[] bmp = File.ReadAllBytes(Path.Combine(dir, "Fenster_16.bmp"));
            Assert.Equal("BM", "" + (char)bmp[0] + (char)bmp[1]);
        }
    }
}
