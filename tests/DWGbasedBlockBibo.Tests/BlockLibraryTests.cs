using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using DWGbasedBlockBibo.ToolMain;
using Microsoft.Win32;
using Xunit;
using static PluginTests.PluginTestHost;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace DWGbasedBlockBibo.Tests
{
    /// <summary>The jobs of the block library on a library folder of two drawings (one in a subfolder).</summary>
    public partial class BlockLibraryTests
    {
        static readonly string Lib = Path.Combine(Path.GetTempPath(), "DWGbasedBlockBibo.Tests"), Doors = Path.Combine(Lib, "Tueren.A-TUER.dwg");
        static readonly string Output, AppKey = HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\DWGbasedBlockBibo";

        // NETLOAD as the host does it: the product key, a new drawing, the licence server stand-in as proxy.
        static BlockLibraryTests()
        {
            if (Directory.Exists(Lib)) Directory.Delete(Lib, true);
            Directory.CreateDirectory(Path.Combine(Lib, "Moebel"));
            File.WriteAllText(Doors, "AcadStub drawing 1\nBlockTable\n  BlockTableRecord Name=Tuer80\n    Line StartPoint=0,0,0 EndPoint=0.8,0,0\n"
                + "    Arc Center=0,0,0 Radius=0.8 StartAngle=0 EndAngle=1.5708\n  BlockTableRecord Name=Tuer100\n    Line StartPoint=0,0,0 EndPoint=1,0,0\n");
            File.WriteAllText(Path.Combine(Lib, "Moebel", "Tische.dwg"), "AcadStub drawing 1\nBlockTable\n  BlockTableRecord Name=Tisch\n    Circle Center=0,0,0 Radius=1\n");
            StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Application.DocumentManager.Add("acad.dwt");
            Output = Run(() => new mInitialize().Initialize());
        }

        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);

        [Fact]
        public void LoadListsTheCommandsWritesTheStandardConfigAndIsRefused()
        {
            Assert.Contains("-> Blockbibliothek anzeigen: \"Blocklibrary\"", Output);
            Assert.True(File.Exists(ConfigTemplate.StandardConfigFullName));
            Assert.False(mInitialize._IsLizensiert);
            Assert.False(mInitialize._LizenzInProgress);
            new mInitialize().Terminate();
        }

        [Fact]
        public void PaletteShowsTheLibraryMakesPreviewsOnFirstOpenAndFindsBlocks()
        {
            const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
            typeof(mInitialize).GetProperty("_DwgPath", Static).SetValue(null, Lib);
            new Commands().cmdCommand();
            var panel = (DWGbasedBlockBiBo_Panel)typeof(mInitialize).GetField("_control", Static).GetValue(null);
            TreeView tree = (TreeView)panel.Controls.Find("trv_Struktur", true)[0];
            TreeNode root = tree.Nodes[0];
            Assert.Equal(new[] { "Moebel", "Tueren" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));

            Call(panel, "trv_Struktur_NodeMouseDoubleClick", tree, new TreeNodeMouseClickEventArgs(root.Nodes[1], MouseButtons.Left, 2, 0, 0));
            NodeInfo door = (NodeInfo)root.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == "Tuer80").Tag;
            Assert.Equal("A-TUER", door.TargetLayer);
            using (Bitmap bmp = new Bitmap(Path.Combine(Lib, "Tueren_bmp", "Tuer80_256.bmp")))
                Assert.Contains(Enumerable.Range(0, 256).Select(x => bmp.GetPixel(x, 255).R), r => r < 128);

            ((TextBox)panel.Controls.Find("txt_Search", true)[0]).Text = "^T";
            ((Button)panel.Controls.Find("cmd_Search", true)[0]).PerformClick();
            ListView found = (ListView)panel.Controls.Find("lvw_Search", true)[0];
            Assert.Equal(new[] { "Tisch", "Tuer100", "Tuer80" }, found.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            Assert.True(File.Exists(Path.Combine(Lib, "Moebel", "Tische_bmp", "Tisch_16.bmp")));
        }

        [Fact]
        public void InsertClonesTheBlockAndSendsTheInsertOnTheLayerOfTheFileName()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            var panel = new DWGbasedBlockBiBo_Panel(Lib, "16", "", "0", "256");
            Assert.False((bool)Call(panel, "ImportBlock", Doors, "Fehlt", "A-TUER"));
            Assert.True((bool)Call(panel, "ImportBlock", Doors, "Tuer100", "A-TUER"));
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Assert.True(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead)).Has("Tuer100"));
                Assert.True(((LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead)).Has("A-TUER"));
            }
            Assert.Equal("(setvar\"CLAYER\" \"A-TUER\")(Command \"_.-insert\" \"Tuer100\" \"X\" 1 \"Y\" 1 \"Z\" 1)", AcadStub.CommandLine.ReadLine());
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c) =>
            c == null ? Enumerable.Empty<Control>() : c.Controls.Cast<Control>().SelectMany(x => All(x).Prepend(x));

        [Fact]
        public void CreateImagesWritesFiveBitmapsPerBlockBesideTheDrawing()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.AcceptButton != null);
                ComboBox name = All(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null) return;
                name.Text = Doors;
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            typeof(Commands).Assembly.GetType("DWGbasedBlockBibo.Tool").GetMethod("RunTool", new[] { typeof(bool), typeof(bool) }).Invoke(null, new object[] { false, false });
            timer.Stop();
            Assert.Equal(new[] { "Tuer100.bmp", "Tuer100_16.bmp", "Tuer100_24.bmp", "Tuer100_256.bmp", "Tuer100_32.bmp" },
                Directory.GetFiles(Path.Combine(Lib, "Tueren.A-TUER_bmp"), "Tuer100*").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        }

        // What _DWGbasedBlockBibo-Batch calls when licensed: per drawing of the folder (subfolders first) the file
        // dialog asks for the drawing whose blocks get previews, here that drawing itself; the broken one is logged.
        [Fact]
        public void BatchWritesThePreviewFilesOfEachDrawingOfTheFolderAndLogsTheBrokenOne()
        {
            string folder = Lib + ".Batch", logFolder = Path.GetDirectoryName(typeof(Commands).Assembly.Location);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(Path.Combine(folder, "Sub"));
            var answers = new System.Collections.Generic.Queue<string>(new[] { Path.Combine(folder, "Sub", "Tische.dwg"), Path.Combine(folder, "Tueren.A-TUER.dwg") });
            File.Copy(Path.Combine(Lib, "Moebel", "Tische.dwg"), answers.First());
            File.Copy(Doors, answers.Last());
            File.WriteAllText(Path.Combine(folder, "Defekt.dwg"), "keine Zeichnung");
            foreach (string log in Directory.GetFiles(logFolder, "DWGbasedBlockBibo_LOG_*")) File.Delete(log);
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (dialog is frmsExtensions.DirectorySelector selector)
                {
                    selector.Controls.OfType<TextBox>().First().Text = folder;
                    selector.Controls.OfType<Button>().First().PerformClick();
                    return;
                }
                ComboBox name = All(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null || dialog.AcceptButton == null) return;
                name.Text = answers.Dequeue();
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            typeof(Commands).Assembly.GetType("DWGbasedBlockBibo.BatchTool").GetMethod("RunToolBatch").Invoke(null, new object[] { false });
            timer.Stop();
            string[] previews = Directory.GetFiles(folder, "*.bmp", SearchOption.AllDirectories);
            Assert.Equal(15, previews.Length);
            Assert.Equal(new[] { "Sub/Tische_bmp/Tisch.bmp", "Tueren.A-TUER_bmp/Tuer100.bmp", "Tueren.A-TUER_bmp/Tuer80.bmp" },
                previews.Where(f => !Path.GetFileName(f).Contains("_")).Select(f => f.Substring(folder.Length + 1)).OrderBy(f => f, StringComparer.Ordinal));
            string[] lines = File.ReadAllLines(Directory.GetFiles(logFolder, "DWGbasedBlockBibo_LOG_*").Single());
            Assert.Equal(3, lines.Length);
            Assert.Contains(lines, l => l.StartsWith(Path.Combine(folder, "Defekt.dwg") + "\t*ERROR*[001]"));
        }

        [Fact]
        public void SettingsAreSavedToTheConfig()
        {
            var form = new frmDWGBasedBiboSettings();
            form.Shown += (s, e) =>
            {
                ((RadioButton)form.Controls.Find("rdb_32", true)[0]).Checked = true;
                ((RadioButton)form.Controls.Find("rdb_ScaleYes", true)[0]).Checked = true;
                ((Button)form.Controls.Find("cmd_ok", true)[0]).PerformClick();
            };
            form.ShowDialog();
            Assert.False(form.IsCancel);
            string saved = File.ReadAllText(ConfigTemplate.StandardConfigFullName);
            Assert.Contains("<ImageSize>32</ImageSize>", saved);
            Assert.Contains("<Scaling>1</Scaling>", saved);
        }

        [Fact]
        public void StandardConfigAndLispFunctionAndUnregister()
        {
            File.Delete(ConfigTemplate.StandardConfigFullName);
            new ConfigTemplate(true);
            Assert.Contains("<ImageSize>16</ImageSize>", File.ReadAllText(ConfigTemplate.StandardConfigFullName));
            Assert.Equal("", Commands.lspBlockElementsToLayer(new ResultBuffer(new TypedValue(5005, "B"), new TypedValue(5005, "L"), new TypedValue(5003, (short)3))));
            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(AppKey));
        }
    }
}
