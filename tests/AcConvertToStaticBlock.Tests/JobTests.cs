using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using AcConvertToStaticBlock.ToolMain;
using Microsoft.Win32;
using Xunit;
using PluginTests;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcConvertToStaticBlock.Tests
{
    public partial class JobTests
    {
        static readonly string Output;
        static readonly string AppKey = HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\AcConvertToStaticBlock";

        // NETLOAD as the host does it: the product key, an open drawing, the licence server stand-in as proxy.
        static JobTests()
        {
            PluginTestHost.StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Application.DocumentManager.Open(Drawing(Path.Combine(Path.GetTempPath(), "AcConvertToStaticBlock.Tests.dwg")));
            Output = PluginTestHost.Run(() => new mInitialize().Initialize());
        }

        // Door: dynamic, one reference to the definition (scaled), two to its anonymous representation *U1;
        // Window: dynamic, one reference; Table: a plain block.
        static string Drawing(string file)
        {
            File.WriteAllText(file, string.Join("\n", "AcadStub drawing 1", "BlockTable",
                "  BlockTableRecord #20 Name=Door IsDynamicBlock=true", "    Line StartPoint=0,0,0 EndPoint=1,0,0",
                "  BlockTableRecord #21 Name=*U1 DynamicBlock=#20", "    Line StartPoint=0,0,0 EndPoint=1.5,0,0",
                "  BlockTableRecord #30 Name=Window IsDynamicBlock=true", "    Circle Center=0,0,0 Radius=1",
                "  BlockTableRecord #40 Name=Table", "    Line StartPoint=0,0,0 EndPoint=3,0,0",
                "  BlockTableRecord Name=*Model_Space",
                "    BlockReference #100 Position=0,0,0 BlockTableRecord=#20 ScaleFactors=2,2,2 DynamicProperties=[(\"Width\",1,1.0,[],false,\"\")]",
                "    BlockReference #101 Position=5,0,0 BlockTableRecord=#21 DynamicProperties=[(\"Width\",1,1.5,[],false,\"\")]",
                "    BlockReference #102 Position=9,0,0 BlockTableRecord=#21 DynamicProperties=[(\"Width\",1,1.5,[],false,\"\")]",
                "    BlockReference #103 Position=0,9,0 BlockTableRecord=#30 DynamicProperties=[(\"Radius\",1,1.0,[],false,\"\")]",
                "    BlockReference #104 Position=5,9,0 BlockTableRecord=#40"));
            return file;
        }

        static Database Reopen()
        {
            Application.DocumentManager.MdiActiveDocument.CloseAndDiscard();
            return Application.DocumentManager.Open(Drawing(Path.Combine(Path.GetTempPath(), "AcConvertToStaticBlock.Tests.dwg"))).Database;
        }

        // The block name and scale of each model space reference, in handle order.
        static string[] References(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
                    .Select(id => (BlockReference)tr.GetObject(id, OpenMode.ForRead)).Select(b => b.Name + "@" + b.ScaleFactors.X).ToArray();
        }

        // Answers the dialog the job opens next (the user's clicks).
        static void Answer<T>(Action<T> answer) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null) return;
                timer.Stop();
                answer(form);
            };
            timer.Start();
        }

        static T Control<T>(Form form) => form.Controls.OfType<T>().First();

        static void RunTool(bool showDialog) =>
            typeof(Commands).Assembly.GetType("AcConvertToStaticBlock.Tool").GetMethod("RunTool", new[] { typeof(bool), typeof(bool), typeof(bool) }).Invoke(null, new object[] { false, false, showDialog });

        [Fact]
        public void NetloadListsCommandsDerivesTheVersionAndIsRefusedByTheLicenceServer()
        {
            Assert.Contains("\"AcConvertToStaticBlock-Batch\"", Output);
            Assert.Equal("R24.000", mInitialize._AutoCADVersion, ignoreCase: true);
            Assert.False(mInitialize._IsLizensiert);
            new mInitialize().Terminate();
        }

        [Fact]
        public void UnregisterRemovesTheDemandLoadKey()
        {
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(AppKey));
            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(AppKey));
        }

        [Fact]
        public void AllDynamicReferencesBecomeNumberedStaticBlocks()
        {
            Database db = Reopen();
            RunTool(false);
            Assert.Equal(new[] { "Door_000@2", "Door_001@1", "Door_001@1", "Window_000@1", "Table@1" }, References(db));
        }

        [Fact]
        public void OnlyTheBlocksChosenInTheDialogAreConverted()
        {
            Database db = Reopen();
            Answer<frmsExtensions.SelectListItemDialog>(f => { Control<ListBox>(f).SetSelected(1, true); Control<Button>(f).PerformClick(); });
            RunTool(true);
            Assert.Equal(new[] { "Door@2", "*U1@1", "*U1@1", "Window_000@1", "Table@1" }, References(db));
        }

        [Fact]
        public void CancelInTheDialogConvertsNothing()
        {
            Database db = Reopen();
            Answer<frmsExtensions.SelectListItemDialog>(f => f.Close());
            RunTool(true);
            Assert.Equal(new[] { "Door@2", "*U1@1", "*U1@1", "Window@1", "Table@1" }, References(db));
        }

        [Fact]
        public void BatchConvertsAndSavesTheDrawingsOfAFolderAndWritesTheLog()
        {
            string folder = Path.Combine(Path.GetTempPath(), "AcConvertToStaticBlock.Batch");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            Drawing(Path.Combine(folder, "a.dwg"));
            Drawing(Path.Combine(folder, "sub", "b.dwg"));
            File.WriteAllText(Path.Combine(folder, "broken.dwg"), "no drawing");
            string logFolder = Path.GetDirectoryName(typeof(Commands).Assembly.Location);
            foreach (string log in Directory.GetFiles(logFolder, "AcConvertToStaticBlock_LOG_*")) File.Delete(log);
            Answer<frmsExtensions.DirectorySelector>(f =>
            {
                Control<TextBox>(f).Text = folder;
                Control<Button>(f).PerformClick();
            });
            typeof(Commands).Assembly.GetType("AcConvertToStaticBlock.BatchTool").GetMethod("RunToolBatch").Invoke(null, new object[] { true });
            foreach (string dwg in new[] { "a.dwg", "sub/b.dwg" })
            {
                Database db = new Database(false, true);
                db.ReadDwgFile(Path.Combine(folder, dwg), FileShare.Read, true, "");
                Assert.Equal(new[] { "Door_000@2", "Door_001@1", "Door_001@1", "Window_000@1", "Table@1" }, References(db));
            }
            string[] lines = File.ReadAllLines(Directory.GetFiles(logFolder, "AcConvertToStaticBlock_LOG_*").Single());
            Assert.Equal(3, lines.Length);
            Assert.Contains(lines, l => l.Contains("broken.dwg\t*ERROR*[001]"));
        }
    }
}
