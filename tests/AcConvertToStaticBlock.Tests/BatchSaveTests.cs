using System.IO;
using System.Windows.Forms;
using AcConvertToStaticBlock.ToolMain;
using Xunit;

namespace AcConvertToStaticBlock.Tests
{
    public partial class JobTests
    {
        [Fact]
        public void BatchLeavesADrawingItCannotReadAsItIs()
        {
            string folder = Path.Combine(Path.GetTempPath(), "AcConvertToStaticBlock.Unread");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            string broken = Path.Combine(folder, "broken.dwg");
            File.WriteAllText(broken, "no drawing");
            Answer<frmsExtensions.DirectorySelector>(f =>
            {
                Control<TextBox>(f).Text = folder;
                Control<Button>(f).PerformClick();
            });
            typeof(Commands).Assembly.GetType("AcConvertToStaticBlock.BatchTool").GetMethod("RunToolBatch").Invoke(null, new object[] { true });
            Assert.Equal("no drawing", File.ReadAllText(broken));
        }
    }
}
