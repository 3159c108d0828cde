using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using AcElreVexTools.ToolMain;
using Microsoft.Win32;
using Xunit;
using PluginTests;

namespace AcElreVexTools.Tests
{
    /// <summary>Each job on a fresh copy of elrevex.dwg: rooms 1.01/1.02/1.04 with doors, height marks with
    /// fields, three layouts, a layer filter tree, two locked blocks and a few tiny objects.</summary>
    public class JobTests
    {
        static readonly string Output;
        static readonly string[] DemandLoadCommands;
        static readonly string AppKey = HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\AcElreVexTools";

        static JobTests()
        {
            PluginTestHost.StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Open();
            Output = Run(() => new mInitialize().Initialize());
            using (RegistryKey commands = Registry.CurrentUser.OpenSubKey(AppKey + @"\Commands")) DemandLoadCommands = commands.GetValueNames();
        }

        static Database Open()
        {
            string file = Path.Combine(Path.GetTempPath(), "AcElreVexTools.Tests.dwg");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "elrevex.dwg"), file, true);
            return Application.DocumentManager.Open(file).Database;
        }

        static string Run(Action job, params string[] answers)
        {
            AcadStub.CommandLine.Push(answers);
            return PluginTestHost.Run(job);
        }

        static T Read<T>(Database db, long handle, Func<DBObject, T> read)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
                return read(tr.GetObject(db.GetObjectId(false, new Handle(handle), 0), OpenMode.ForRead));
        }

        static string Text(Database db, long handle) => Read(db, handle, o => ((DBText)o).TextString);

        [Fact]
        public void LoadRegistersAllCommandClassesListsCommandsAndIsRefused()
        {
            Assert.Contains("-> Höhenkoten aktualisieren: \"KOTENTEXTUPDATE\"", Output);
            Assert.False(mInitialize._IsLizensiert);
            var classes = typeof(Commands).Assembly.GetCustomAttributes(typeof(CommandClassAttribute), false).Cast<CommandClassAttribute>().Select(c => c.Type.Name);
            Assert.Equal(new[] { "Commands", "HöhenKote", "Plot" }, classes.OrderBy(n => n));
            Assert.Contains("elrevex-SetPlotWithLineweight", DemandLoadCommands);
            new mInitialize().Terminate();
        }

        [Fact]
        public void UnregisterRemovesTheDemandLoadKey()
        {
            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(AppKey));
        }

        [Fact]
        public void RemoveNearNullObjectsSelectsWhatIsBelowTheLimit()
        {
            Open();
            Assert.Contains("3 Objekte gefunden.", Run(new Commands().cmdCommand, "Länge", "0.1"));
            var selected = Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied().Value.GetObjectIds().Select(id => id.Handle.Value);
            Assert.Equal(new long[] { 0x31, 0x32, 0x33 }, selected.OrderBy(h => h));
            Assert.Contains("4 Objekte gefunden.", Run(new Commands().cmdCommand, "Diagonale", "0.1"));
        }

        [Fact]
        public void RbezToTuerCopiesRoomNamesToTheDoorsOfEachRoom()
        {
            Database db = Open();
            string output = Run(new Commands().RBEZtoTür, "50", "60", "Alle");
            Assert.Contains("3 Räume und 3 Türen bearbeitet", output);
            Assert.Contains("----> KEINE TÜR GEFUNDEN zu Raum: 1.04(Lager)", output);
            Assert.Equal(new[] { "Büro", "Büro", "Flur", "" }, new long[] { 0x62, 0x65, 0x68, 0x6B }.Select(h => Text(db, h)));
        }

        [Fact]
        public void BlkunlockMakesBlocksExplodableAndLeavesTheDrawingOpen()
        {
            Database db = Open();
            Assert.Contains("2 von 6 Blöcken entsperrt.", Run(new Commands().BLKUNLOCK));
            Assert.True(Read(db, 0x20, o => ((BlockTableRecord)o).Explodable));
            Assert.False(db.IsDisposed);
            Assert.Contains("0 von 6 Blöcken entsperrt.", Run(new Commands().BLKUNLOCK));
        }

        [Fact]
        public void PlotSettingsOfEveryLayoutFollowTheAnswer()
        {
            Database db = Open();
            Run(new Commands().PLOTSETTRANSPARANCY, "Ja");
            Run(new Commands().PLOTSETLINEWEIGTH, "ESC");
            foreach (long layout in new long[] { 0x90, 0x91, 0x92 })
            {
                Assert.True(Read(db, layout, o => ((Layout)o).PlotTransparency));
                Assert.False(Read(db, layout, o => ((Layout)o).PrintLineweights));
            }
        }

        [Fact]
        public void LayerFiltersAreListedMadeCurrentAndDeleted()
        {
            Database db = Open();
            Assert.Contains("\n->XREF\n->Architektur\n\t->Waende", Run(new Commands().DTLFLISTE));
            Assert.Contains("Filter waende gefunden.", Run(new Commands().DTLFSETCURRENT, "waende", "Ja"));
            Assert.Equal("Waende", db.LayerFilters.Current.Name);
            Assert.True(Autodesk.AutoCAD.Internal.LayerUtilities.InvertLayerFilter);
            Assert.Contains("Filter Keller existiert nicht!", Run(new Commands().DTLFSETCURRENT, "Keller"));
            Run(new Commands().DTLFDELETE);
            Assert.Equal(0, db.LayerFilters.Root.NestedFilters.Count);
        }

        [Fact]
        public void HeightMarksAreRewrittenFromTheirFieldsWithSignAndPrecision()
        {
            Database db = Open();
            Run(new Commands().KOTENTEXTUPDATE);
            Assert.Equal(new[] { "+ 2.755", "- 1.50", "%%p 0.001", "+12.50", "??" }, new long[] { 0x71, 0x75, 0x79, 0x7B, 0xB1 }.Select(h => Text(db, h)));
        }

        [Fact]
        public void StampsSharingAFieldLinkAreFilledUntilCleared()
        {
            Database db = Open();
            Assert.True(Commands.CheckDuplexFieldLinks(new ResultBuffer(new[] { "50", "51", "40", "53", "54", "41", "56", "57", "40" }.Select(h => new TypedValue((int)LispDataType.Text, h)).ToArray())));
            string[] drawn = new long[] { 0x50, 0x53, 0x56 }.Select(h => Read(db, h, o => string.Join("|", WorldDraw.Draw((Drawable)o).Drawn))).ToArray();
            Assert.StartsWith("1 filled polygon", drawn[0]);
            Assert.DoesNotContain("filled", drawn[1]);
            Assert.StartsWith("1 filled polygon", drawn[2]);
            Commands.ResetBlockShowing();
            Assert.DoesNotContain("filled", Read(db, 0x50, o => string.Join("|", WorldDraw.Draw((Drawable)o).Drawn)));
        }

        [Fact]
        public void StampsWithoutSharedLinksKeepTheOverrulingOfOtherOverrules()
        {
            Open();
            Overrule.Overruling = true;
            Assert.True(Commands.CheckDuplexFieldLinks(new ResultBuffer(new[] { "50", "51", "40", "53", "54", "41" }.Select(h => new TypedValue((int)LispDataType.Text, h)).ToArray())));
            bool overruling = Overrule.Overruling;
            Overrule.Overruling = false;
            Assert.True(overruling);
        }

        // Stamp 50 copied with both its fields: it shares the line #30 with 53 and the polyline #40 with 56.
        [Fact]
        public void AStampSharingTwoLinksKeepsItsFirstMark()
        {
            Database db = Open();
            Assert.True(Commands.CheckDuplexFieldLinks(new ResultBuffer(new[] { "50", "30", "40", "53", "30", "56", "40" }.Select(h => new TypedValue((int)LispDataType.Text, h)).ToArray())));
            string[] drawn = new long[] { 0x50, 0x53, 0x56 }.Select(h => Read(db, h, o => WorldDraw.Draw((Drawable)o).Drawn.First())).ToArray();
            Commands.ResetBlockShowing();
            Assert.All(drawn, d => Assert.Contains(" filled polygon", d));
            string[] marks = drawn.Select(d => d.Split(' ')[0]).ToArray();
            Assert.NotEqual(marks[1], marks[2]);
            Assert.Contains(marks[0], marks.Skip(1));
        }
    }
}
