extern alias LannoFen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcLockDrawing.ToolMain;
using Microsoft.Win32;
using Xunit;
using PluginTests;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcLockDrawing.Tests
{
    public class JobTests
    {
        static readonly string Output;
        static readonly string AppKey = HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\AcLockDrawing";
        static readonly Assembly Plugin = typeof(Commands).Assembly;

        // NETLOAD as the host does it: the product key, an open drawing, the licence server stand-in as proxy.
        static JobTests()
        {
            PluginTestHost.StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Application.DocumentManager.Open(Drawing(Path.Combine(Path.GetTempPath(), "AcLockDrawing.Tests.dwg")));
            Output = PluginTestHost.Run(() => new mInitialize().Initialize());
        }

        // Two blocks (one with its base point off the origin), three references, loose entities on two layers.
        static string Drawing(string file)
        {
            File.WriteAllText(file, string.Join("\n", "AcadStub drawing 1", "LayerTable", "  LayerTableRecord Name=Walls Color=1", "BlockTable",
                "  BlockTableRecord #20 Name=Door", "    Line StartPoint=0,0,0 EndPoint=1,0,0", "    Arc Center=0,0,0 Radius=1 StartAngle=0 EndAngle=1.5707963",
                "  BlockTableRecord #30 Name=Window Origin=1,0,0", "    Line StartPoint=0,0,0 EndPoint=2,0,0",
                "  BlockTableRecord Name=*Model_Space", "    Line StartPoint=0,0,0 EndPoint=10,0,0 Layer=Walls", "    Circle Center=5,5,0 Radius=2",
                "    BlockReference Position=2,0,0 BlockTableRecord=#20", "    BlockReference Position=6,0,0 BlockTableRecord=#20 Rotation=1.5707963",
                "    BlockReference Position=10,4,0 BlockTableRecord=#30 ScaleFactors=2,2,2"));
            return file;
        }

        // The test drawing opened anew, or the given one saved and opened again.
        static Database Reopen(Database saved = null)
        {
            string file = Path.Combine(Path.GetTempPath(), "AcLockDrawing.Tests.dwg");
            if (saved != null) saved.SaveAs(file, DwgVersion.Current);
            Application.DocumentManager.MdiActiveDocument.CloseAndDiscard();
            return Application.DocumentManager.Open(saved != null ? file : Drawing(file)).Database;
        }

        // Each model space entity: its type, block name, layer and extents; then the named blocks.
        internal static string[] Content(Database db)
        {
            Func<Point3d, string> p = q => q.X.ToString("F3") + "," + q.Y.ToString("F3");
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                return ((BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead)).Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead))
                    .Select(e => e.GetType().Name + " " + (e as BlockReference)?.Name + " " + e.Layer + " " + p(e.GeometricExtents.MinPoint) + " " + p(e.GeometricExtents.MaxPoint))
                    .Concat(bt.Cast<ObjectId>().Select(id => ((BlockTableRecord)tr.GetObject(id, OpenMode.ForRead)).Name).Where(n => !n.StartsWith("*"))).ToArray();
            }
        }

        static int Dictionaries(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
                return ((DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead)).Count;
        }

        // Answers the dialog the job opens next (the user's clicks).
        static void Answer<T>(Action<T> answer, string caption = null) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => caption == null || f.Text == caption);
                if (form == null) return;
                timer.Stop();
                answer(form);
            };
            timer.Start();
        }

        static void Run(string type, string method, params object[] args) =>
            Plugin.GetType("AcLockDrawing." + type).GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);

        [Fact]
        public void NetloadListsCommandsAndIsRefusedByTheLicenceServer()
        {
            Assert.Contains("\"AcUnlockDrawing-Batch\"", Output);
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
        public void LockHidesBlocksAndModelSpaceAndUnlockWithTheKeyRestoresThem()
        {
            Database db = Reopen();
            string[] before = Content(db);
            AcadStub.CommandLine.Push(new[] { "Ja", "geheim" });
            Run("Tool", "LockDrawing");
            string[] locked = Content(db);
            Assert.Single(locked);
            Assert.StartsWith("MInsertBlock *X", locked[0]);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                DBDictionary map = (DBDictionary)tr.GetObject(nod.GetAt(csExtensions.Security.md5.ToMD5("geheim", true)), OpenMode.ForRead);
                Assert.Equal(2, map.Count);
                Assert.DoesNotContain("Door", string.Join(" ", map.Cast<DBDictionaryEntry>().Select(e => e.Key + ((Xrecord)tr.GetObject(e.Value, OpenMode.ForRead)).Data.AsArray()[0].Value)));
                BlockReference mi = (BlockReference)tr.GetObject(((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Single(), OpenMode.ForRead);
                LayerTableRecord layer = (LayerTableRecord)tr.GetObject(mi.LayerId, OpenMode.ForRead);
                Assert.True(layer.IsHidden && layer.IsLocked);
            }
            db = Reopen(db);
            AcadStub.CommandLine.Push(new[] { "geheim" });
            Run("Tool", "UnlockDrawing");
            Assert.Equal(before, Content(db));
        }

        // A drawing without named blocks, and entities and a reference on a locked layer.
        [Fact]
        public void LockAndUnlockTakeADrawingWithoutBlocksAndEntitiesOnALockedLayer()
        {
            foreach (bool blocks in new[] { false, true })
            {
                string file = Path.Combine(Path.GetTempPath(), "AcLockDrawing.Tests.dwg");
                File.WriteAllLines(file, new[] { "AcadStub drawing 1", "LayerTable", "  LayerTableRecord Name=Walls IsLocked=true", "BlockTable" }
                    .Concat(blocks ? new[] { "  BlockTableRecord #20 Name=Door", "    Line StartPoint=0,0,0 EndPoint=1,0,0 Layer=Walls" } : new string[0])
                    .Concat(new[] { "  BlockTableRecord Name=*Model_Space", "    Line StartPoint=0,0,0 EndPoint=10,0,0 Layer=Walls", "    Circle Center=5,5,0 Radius=2" })
                    .Concat(blocks ? new[] { "    BlockReference Position=2,0,0 BlockTableRecord=#20 Layer=Walls" } : new string[0]));
                Application.DocumentManager.MdiActiveDocument.CloseAndDiscard();
                Database db = Application.DocumentManager.Open(file).Database;
                string[] before = Content(db);
                AcadStub.CommandLine.Push(new[] { "Ja", "geheim" });
                Run("Tool", "LockDrawing");
                Assert.StartsWith("MInsertBlock *X", Content(db).Single());
                db = Reopen(db);
                AcadStub.CommandLine.Push(new[] { "geheim" });
                Run("Tool", "UnlockDrawing");
                Assert.Equal(before, Content(db));
            }
        }

        [Fact]
        public void UnlockWithAWrongKeyShowsItsMessageAndChangesNothing()
        {
            Database db = Reopen();
            AcadStub.CommandLine.Push(new[] { "Nein", "geheim" });
            Run("Tool", "LockDrawing");
            string[] locked = Content(db);
            int dictionaries = Dictionaries(db);
            bool refused = false;
            Answer<Form>(f => { refused = true; f.Close(); }, "Falsches Passwort");
            AcadStub.CommandLine.Push(new[] { "falsch" });
            Run("Tool", "UnlockDrawing");
            Assert.True(refused);
            Assert.Equal(locked, Content(db));
            Assert.Equal(dictionaries, Dictionaries(db));
        }

        [Fact]
        public void BatchLocksAndUnlocksTheDrawingsOfAFolderAWrongKeyLeavesThemLocked()
        {
            string folder = Path.Combine(Path.GetTempPath(), "AcLockDrawing.Batch");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            string[] files = { Drawing(Path.Combine(folder, "a.dwg")), Drawing(Path.Combine(folder, "sub", "b.dwg")) };
            Func<string[]> read = () => files.SelectMany(f => { Database d = new Database(false, true); d.ReadDwgFile(f, FileShare.Read, true, ""); return Content(d).Concat(new[] { Dictionaries(d).ToString() }); }).ToArray();
            string[] before = read();
            string logFolder = Path.GetDirectoryName(Plugin.Location);
            foreach (string log in Directory.GetFiles(logFolder, "AcLockDrawing_LOG_*")) File.Delete(log);
            Action<string, string[]> batch = (method, answers) =>
            {
                Answer<frmsExtensions.DirectorySelector>(f => { f.Controls.OfType<TextBox>().First().Text = folder; f.Controls.OfType<Button>().First().PerformClick(); });
                AcadStub.CommandLine.Push(answers);
                Run("BatchTool", method, true);
            };
            batch("LockDrawingBatch", new[] { "Ja", "geheim" });
            Assert.Equal(files.OrderBy(f => f), File.ReadAllLines(Directory.GetFiles(logFolder, "AcLockDrawing_LOG_*").Single()).OrderBy(f => f));
            string[] locked = read();
            Assert.Equal(2, locked.Count(l => l.StartsWith("MInsertBlock *X")));
            Answer<Form>(f => { f.Close(); Answer<Form>(g => g.Close(), "Falsches Passwort"); }, "Falsches Passwort");
            batch("UnlockDrawingBatch", new[] { "falsch" });
            Assert.Equal(locked, read());
            batch("UnlockDrawingBatch", new[] { "geheim" });
            Assert.Equal(before.Where(l => l.Length > 1), read().Where(l => l.Length > 1));
        }

        [Fact]
        public void LannoFenLocksAndUnlocksWithItsOwnTool()
        {
            Type tool = typeof(LannoFen::LannoFen.ToolMain.Commands).Assembly.GetType("LannoFen.Tool");
            Action<string, string> run = (method, key) =>
            {
                AcadStub.CommandLine.Push(new[] { key });
                tool.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null).Invoke(null, null);
            };
            Database db = Reopen();
            string[] before = Content(db);
            run("LockDrawing", "geheim");
            Assert.StartsWith("MInsertBlock *U", Content(db).Single());
            db = Reopen(db);
            run("UnlockDrawing", "geheim");
            Assert.Equal(before, Content(db));
        }
    }
}
