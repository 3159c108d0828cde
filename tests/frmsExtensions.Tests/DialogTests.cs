using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace frmsExtensions.Tests
{
    public class DialogTests
    {
        static readonly List<string> Entries = new List<string> { "Standard", "Normteile", "Armaturen" };

        [Fact]
        public void SelectListItemDialogReturnsTheChosenEntry()
        {
            var dlg = new SelectListItemDialog("Tabellenstil", "Stil wählen", Entries);
            dlg.Shown += (s, e) =>
            {
                ((ListBox)dlg.Controls["lst_TableStyles"]).SelectedIndex = 2;
                ((Button)dlg.Controls["cmd_selected"]).PerformClick();
            };
            Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            Assert.Equal("Armaturen", dlg._StyleName);
        }

        [Fact]
        public void SelectListOrderReturnsTheSelectedEntriesInTheirNewOrder()
        {
            var dlg = new SelectListOrder("Spalten", Entries, "Export");
            dlg.Shown += (s, e) =>
            {
                var lvw = (ListView)dlg.Controls["lvw"];
                lvw.Items[2].Selected = true;
                ((Button)dlg.Controls.Find("cmd_up", true)[0]).PerformClick();
                lvw.Items[2].Selected = true;
                ((Button)dlg.Controls.Find("cmd_ok", true)[0]).PerformClick();
            };
            Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            Assert.Equal(new[] { "Armaturen", "Normteile" }, dlg.ReturnValues);
            Assert.Equal("Export: Reihenfolge und Auswahl bestimmen", dlg.Text);
        }

        [Fact]
        public void StandardDialogsReturnTheConfirmedPaths()
        {
            string dir = Path.Combine(Path.GetTempPath(), "frmsExtensionsTest");
            Directory.CreateDirectory(dir);
            string txt = Path.Combine(dir, "liste.txt"), xml = Path.Combine(dir, "plan.xml");
            File.WriteAllText(txt, "x");
            File.Delete(xml);
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.AcceptButton != null)?.AcceptButton.PerformClick();
            timer.Start();
            Assembly asm = Assembly.GetExecutingAssembly();
            Assert.Equal(txt, asm.dtOpenFileDialog(StandardFileExtensions.TXTDatei, txt));
            Assert.Equal(xml, asm.dtSaveFileDialog(StandardFileExtensions.XMLDatei, xml));
            string folder = dir;
            Assert.Equal(DialogResult.OK, asm.dtSelectFolderDialog(ref folder, "Ordner wählen", true));
            timer.Stop();
            Assert.Equal(dir, folder);
        }
    }
}
