using System.IO;
using System.Linq;
using System.Windows.Forms;
using GEABreader.BindingModel;
using GEABreader.ColorHandling;
using Xunit;

namespace GEABreader.Tests
{
    public class GEABreaderTests
    {
        static GenericGaebItem LoadTree()
        {
            return GEABxml.Load("Strassenbau.X86").LoadAsGenericGaebItem();
        }

        [Fact]
        public void ReadsX86IntoModel()
        {
            GenericGaebItem root = LoadTree();
            Assert.Equal(GenericGaebItem.LevelType.LV, root.Level);
            Assert.Equal("Euro", root.Currency);
            Assert.Equal(new[] { "01 Erdarbeiten", "02 Ausstattung" }, root.Items.Select(i => i.RNoPartComplete + " " + i.Value));
            Assert.Equal(new[] { "01.0010", "01.0020" }, root.Items[0].Items.Select(i => i.RNoPartComplete));
        }

        [Fact]
        public void PositionCarriesUnitPriceTextsAndQuantity()
        {
            GenericGaebItem pos = LoadTree().Items[0].Items[0];
            Assert.Equal(GenericGaebItem.LevelType.Position, pos.Level);
            Assert.Equal(new[] { "I_0010", "m2", "Oberboden abtragen", string.Format("{0:0.00}", 4.2m) }, new[] { pos.ID, pos.Unit, pos.Value, pos.PricePerUnit });
            GenericGaebItem menge = Assert.Single(pos.Items);
            Assert.Equal(GenericGaebItem.LevelType.Menge, menge.Level);
            Assert.Equal(120.5m, decimal.Parse(menge.Value));
            Assert.Equal("Oberboden abtragen, seitlich lagern. Dicke 20 cm.", menge.Text);
            Assert.Equal("0", menge.TotalAssignedObjects);

            TreeNode node = GEABxml.Load("Strassenbau.X86").LoadAsTreeNode();
            Assert.Equal("I_0210", node.Nodes[1].Nodes[0].Name);
            Assert.Equal("02.0010 Straßenleuchte", node.Nodes[1].Nodes[0].Text);
        }

        [Fact]
        public void HiddenUnassignedPositionsHideTheirEmptyCategory()
        {
            GenericGaebItem root = LoadTree();
            root.Items[0].Items[1].AcadConnect = false;
            root.Items[1].Items[0].AcadConnect = false;
            GAEBwpfControl.ShowUnassignedItems = false;
            try
            {
                GenericGaebItem ctgy = Assert.Single(root.Items);
                Assert.Equal("I_0010", Assert.Single(ctgy.Items).ID);
            }
            finally
            {
                GAEBwpfControl.ShowUnassignedItems = true;
            }
        }

        [Fact]
        public void ColourDialogGivesIndexAndArgbOfThePickedColour()
        {
            AcColorSelectDialog dialog = new AcColorSelectDialog();
            bool openAfterEmptyOk = false;
            dialog.Shown += (s, e) =>
            {
                Button ok = (Button)dialog.Controls.Find("btnOK", true)[0];
                ok.PerformClick();
                openAfterEmptyOk = dialog.Visible;
                ((Button)dialog.pnlColorUI.Controls.Find("3", true)[0]).PerformClick();
                ok.PerformClick();
            };
            Assert.Equal(DialogResult.OK, dialog.ShowDialog());
            Assert.True(openAfterEmptyOk);
            Assert.Equal(3, dialog.SelectedAcIndexColor.Index);
            Assert.Equal(System.Drawing.Color.Lime.ToArgb(), dialog.SelectedARGBColor);
        }

        [Fact]
        public void MalformedFileGivesNullAfterTheErrorMessage()
        {
            File.WriteAllText("Defekt.X86", "<GAEB xmlns=\"http://www.gaeb.de/GAEB_DA_XML/200407\"><Award>");
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close(); };
            closer.Start();
            Assert.Null(GEABxml.Load("Defekt.X86"));
            closer.Stop();
        }
    }
}
