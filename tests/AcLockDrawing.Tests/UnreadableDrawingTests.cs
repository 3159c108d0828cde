using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AcLockDrawing.ToolMain;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AcLockDrawing.Tests
{
    /// <summary>The batches with saving on a folder holding a file that is no readable drawing.</summary>
    public class UnreadableDrawingTests
    {
        const string Broken = "not a drawing\n";

        static string Batch(string method)
        {
            string folder = Path.Combine(Path.GetTempPath(), "AcLockDrawing.Unreadable");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "broken.dwg");
            File.WriteAllText(file, Broken);
            string drawing = Path.Combine(Path.GetTempPath(), "AcLockDrawing.Unreadable.dwg");
            File.WriteAllText(drawing, "AcadStub drawing 1\n");
            Application.DocumentManager.Open(drawing);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = System.Windows.Forms.Application.OpenForms.OfType<frmsExtensions.DirectorySelector>().FirstOrDefault();
                if (form == null) return;
                timer.Stop();
                form.Controls.OfType<TextBox>().First().Text = folder;
                form.Controls.OfType<Button>().First().PerformClick();
            };
            timer.Start();
            AcadStub.CommandLine.Push(method == "LockDrawingBatch" ? new[] { "Ja", "geheim" } : new[] { "geheim" });
            typeof(Commands).Assembly.GetType("AcLockDrawing.BatchTool").GetMethod(method).Invoke(null, new object[] { true });
            return File.ReadAllText(file);
        }

        [Fact]
        public void LockBatchLeavesAnUnreadableFileAsItIs() => Assert.Equal(Broken, Batch("LockDrawingBatch"));

        [Fact]
        public void UnlockBatchLeavesAnUnreadableFileAsItIs() => Assert.Equal(Broken, Batch("UnlockDrawingBatch"));
    }
}
