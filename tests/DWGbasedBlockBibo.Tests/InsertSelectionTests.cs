using System;
using System.Windows.Forms;
using Xunit;

namespace DWGbasedBlockBibo.Tests
{
    public partial class BlockLibraryTests
    {
        [Fact]
        public void InsertWithNothingSelectedDoesNothing()
        {
            var panel = new DWGbasedBlockBiBo_Panel(Lib, "16", "", "0", "256");
            using (Form form = new Form())
            {
                form.Controls.Add(panel);
                form.Show();
                Call(panel, "cmd_Search_Click", null, EventArgs.Empty);
                Assert.True(panel.Controls.Find("lvw_Search", true)[0].Visible);
                Call(panel, "cmd_insert_Click", null, EventArgs.Empty);
                Call(panel, "cmd_Search_Click", null, EventArgs.Empty);
                Assert.Null(((TreeView)panel.Controls.Find("trv_Struktur", true)[0]).SelectedNode);
                Call(panel, "cmd_insert_Click", null, EventArgs.Empty);
            }
        }
    }
}
