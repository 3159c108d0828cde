using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using GEABreader.BindingModel;
using Microsoft.Win32;
using SYDEFEN;
using SYDEFEN.LinkedObjects;
using SYDEFEN.Palette;
using SYDEFEN.ToolMain;
using SYDEFEN.Utilities;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;

namespace SYDEFEN.Tests
{
    /// <summary>
    /// The plug-in loaded as the host loads it: its own settings in a folder of the test, the
    /// refusing licence server as HTTP proxy.
    /// </summary>
    public class Loaded
    {
        public Loaded()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sydefen-tests");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            var server = LicenceServer.Program.Start(18028);
            new Thread(() => { while (true) LicenceServer.Program.Answer(server.GetContext()); }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:18028");
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Application.DocumentManager.Add("acad.dwt");
            AcadHost.Program.NetLoad(typeof(mInitialize).Assembly.Location);
            Constants.UseElementSelectionFilter = Constants.UseFaktorTolerance = true;
        }
    }

    public class SYDEFENTests : IClassFixture<Loaded>
    {
        public SYDEFENTests(Loaded loaded) { }

        static void Type(params string[] lines) => AcadStub.CommandLine.Push(lines);

        static Document Open(string file = "Strasse.dwg") => Application.DocumentManager.Open(Path.GetFullPath(file));

        static GenericGaebItem Bill(Document doc) => pInitialize._GeabDocs[doc].RootItem;

        /// <summary>01.0010 "Oberboden abtragen" (m2) with the polyline (area 320) and the line #31 (length 40, factor 2.5).</summary>
        static GenericGaebItem Assigned(Document doc)
        {
            GenericGaebItem pos = Bill(doc).Items[0].Items[0];
            Type("#30 #31", "2.5");
            Assert.True(LinkedObject.AddLinkedObjectToLVPosition(pos, true));
            pos.AcadConnect = true;
            return pos;
        }

        static Entity Ent(Document doc, long handle)
        {
            doc.Database.TryGetObjectId(new Handle(handle), out ObjectId id);
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                return (Entity)tr.GetObject(id, OpenMode.ForRead);
        }

        static string XData(Document doc, long handle, string app) =>
            string.Join(" ", (Ent(doc, handle).GetXDataForApplication(app)?.AsArray() ?? new TypedValue[0]).Skip(1).Select(v => v.Value));

        /// <summary>Runs the action on the first open form of the type once it shows (modal dialogs and message boxes).</summary>
        static void OnDialog<T>(Action<T> action) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                T f = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
                if (f != null) { timer.Stop(); action(f); }
            };
            timer.Start();
        }

        [Fact]
        public void LoadRegistersForDemandLoadingAndUnregisterRemovesIt()
        {
            string key = HostApplicationServices.Current.RegistryProductRootKey + "\\Applications\\SYDEFEN";
            Assert.Equal(2, Registry.CurrentUser.OpenSubKey(key).GetValue("LOADCTRLS"));
            Assert.False(mInitialize._IsLizensiert);
            Assert.Equal(7, Constants.EntityHighlightColor);
            Assert.IsType<UCOptions>(Application.RaiseDisplayingOptionDialog()["civil+plus"].Control);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseIdle();
            Assert.Contains(Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs, t => t.Title == "civil+plus");

            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(key));
            new mInitialize().Terminate();
        }

        [Fact]
        public void OptionsShowsTheTabAndAMarkingColourTypedThereIsSaved()
        {
            string tabs = null;
            OnDialog<Form>(f =>
            {
                TabControl pages = f.Controls.OfType<TabControl>().Single();
                tabs = string.Join(",", pages.TabPages.Cast<TabPage>().Select(p => p.Text));
                PropertyGrid grid = pages.TabPages[0].Controls[0].Controls.OfType<PropertyGrid>().Single();
                grid.SelectedGridItem = grid.SelectedGridItem.Parent.GridItems.Cast<GridItem>().Single(i => i.Label == "Markierungsfarbe (ACI)");
                Control box = grid;
                while (!(box is TextBox)) box = box.Controls[0]; // the grid's edit box of the selected row
                box.Text = "3";
                Message enter = Message.Create(box.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero); // WM_KEYDOWN
                box.PreProcessMessage(ref enter);
                f.AcceptButton.PerformClick();
            });
            AcadHost.Program.RunCommand("OPTIONS");
            Assert.Equal("civil+plus", tabs);
            Assert.Contains("<highlightColor>3<", File.ReadAllText(Path.Combine(Constants.CODfilePath, "Default.xml")));
            Constants.EntityHighlightColor = 7;
        }

        [Fact]
        public void AskForLinkNewDocumentsTakesZeroOrOneAndIsSaved()
        {
            Type("2", "1");
            new Commands().cmdAskForLinkNewDocuments();
            Assert.True(Constants.AskForLinkNewDocuments);
            Assert.Contains("<askForLinkNewDocuments>true<", File.ReadAllText(Path.Combine(Constants.CODfilePath, "Default.xml")));
            Constants.AskForLinkNewDocuments = false;
        }

        [Fact]
        public void ABrokenSettingsFileFallsBackToTheDefaultsThatAreSavedOverIt()
        {
            File.WriteAllText(Path.Combine(Constants.CODfilePath, "Default.xml"), "<ConfigStore>");
            Constants.LoadConfig("Default");
            Constants.SaveConfig();
            Constants.UseElementSelectionFilter = Constants.UseFaktorTolerance = true;
            Assert.Contains("<highlightColor>7<", File.ReadAllText(Path.Combine(Constants.CODfilePath, "Default.xml")));
        }

        [Fact]
        public void OpeningALinkedDrawingLoadsItsBill()
        {
            GenericGaebItem root = Bill(Open());
            Assert.Equal(new[] { "01.0010", "01.0020", "02.0010" }, root.Items.SelectMany(c => c.Items).Select(p => p.RNoPartComplete));
        }

        [Fact]
        public void OpeningALinkedDrawingLeavesItsBillFileFree()
        {
            Open();
            File.Open("Strassenbau.X86", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void AnUnreadableBillLeavesTheDrawingUnlinked()
        {
            File.WriteAllText("Defekt.X86", "<GAEB xmlns=\"http://www.gaeb.de/GAEB_DA_XML/200407\"><Award>");
            File.WriteAllText("Defekt.dwg", File.ReadAllText("Strasse.dwg").Replace("Strassenbau.X86", "Defekt.X86"));
            OnDialog<Form>(f => f.Close());
            Assert.False(pInitialize._GeabDocs[Open("Defekt.dwg")].IsLinkedToLV);
        }

        [Fact]
        public void AMissingBillShowsTheReadersErrorAndLeavesTheDrawingUnlinked()
        {
            File.WriteAllText("Verschoben.dwg", File.ReadAllText("Strasse.dwg").Replace("Strassenbau.X86", "Verschoben.X86"));
            string caption = null;
            OnDialog<Form>(f => { caption = f.Text; f.Close(); });
            Assert.False(pInitialize._GeabDocs[Open("Verschoben.dwg")].IsLinkedToLV);
            Assert.Equal("FEHLER", caption);
        }

        [Fact]
        public void AssignWritesTheLinkWithFactorAndAddsTheTotals()
        {
            Document doc = Open();
            GenericGaebItem pos = Assigned(doc);
            Assert.Equal(new[] { 2.0, 420 }, new[] { pos.Items[0].TotalAssignedObjects, pos.Items[0].TotalAssignedUnits }.Select(double.Parse));
            Assert.Equal("I_0010", XData(doc, 0x31, "CIVILPLUSGEABEXTENSION"));
            Assert.Matches(@"^\{ Kurztext\|Oberboden abtragen\|Einheit\|m2\|EinheitFaktor\|2.5\|EP\|.*\|Value\|100\|OZ\|01.0010 \}$", XData(doc, 0x31, "CIVILPLUS"));
        }

        [Fact]
        public void AnObjectWithoutFactorAddsItsPlainLengthInACommaCulture()
        {
            Document doc = Open();
            GenericGaebItem pos = Bill(doc).Items[0].Items[0];
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { EntityHelpers.SetItemCountAndMeasure(doc.Database, pos, new ObjectIdCollection { Ent(doc, 0x32).ObjectId }, true); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal(25, double.Parse(pos.Items[0].TotalAssignedUnits));
        }

        [Fact]
        public void UnassignStripsTheLinkAndSubtractsFromTheTotals()
        {
            Document doc = Open();
            GenericGaebItem pos = Assigned(doc);
            Type("#31 #33");
            LinkedObject.RemoveLinkedObjectFromLVPosition(new List<GenericGaebItem> { pos, pos.Items[0] });
            Assert.Equal(new[] { 1.0, 320 }, new[] { pos.Items[0].TotalAssignedObjects, pos.Items[0].TotalAssignedUnits }.Select(double.Parse));
            Assert.Equal("", XData(doc, 0x31, "CIVILPLUSGEABEXTENSION") + XData(doc, 0x31, "CIVILPLUS"));
            Assert.Equal("I_0010", XData(doc, 0x30, "CIVILPLUSGEABEXTENSION"));
        }

        [Fact]
        public void HighlightDrawsABandInThePositionColourUntilRemoved()
        {
            Document doc = Open();
            GenericGaebItem pos = Assigned(doc);
            OverrulingFunktions.SetMarkierung(new List<string> { pos.ID }, new Dictionary<string, int> { { pos.ID, 5 } });
            string drawn = string.Join("\n", WorldDraw.Draw(Ent(doc, 0x31)).Drawn);
            Assert.Matches("^5 filled polygon .*\n7 text .* 01.0010\n5 Line ", drawn);
            Assert.DoesNotContain("filled", WorldDraw.Draw(Ent(doc, 0x33)).Drawn.Single());

            OverrulingFunktions.SetMarkierung(new List<string>());
            Assert.DoesNotContain("filled", WorldDraw.Draw(Ent(doc, 0x31)).Drawn.Single());
            OverrulingFunktions.SetMarkierung(new List<string> { pos.ID });
            OverrulingFunktions.ResetMarkierung();
            Assert.DoesNotContain("filled", WorldDraw.Draw(Ent(doc, 0x31)).Drawn.Single());
        }

        [Fact]
        public void AMarkedBlockReferenceIsDrawnBelowItsMarking()
        {
            Document doc = Open();
            GenericGaebItem pos = Bill(doc).Items[1].Items[0];
            Type("#33");
            Assert.True(LinkedObject.AddLinkedObjectToLVPosition(pos, true));
            OverrulingFunktions.SetMarkierung(new List<string> { pos.ID }, new Dictionary<string, int> { { pos.ID, 5 } });
            string drawn = string.Join("\n", WorldDraw.Draw(Ent(doc, 0x33)).Drawn);
            OverrulingFunktions.ResetMarkierung();
            Assert.Matches("^5 filled polygon .*\n7 text .* 02.0010\n5 BlockReference ", drawn);
        }

        [Fact]
        public void ShowingADrawingAgainCountsItsTotalsOnce()
        {
            Document doc = Open();
            GenericGaebItem pos = Assigned(doc);
            mGeabTreeControl palette = (mGeabTreeControl)FormatterServices.GetUninitializedObject(typeof(mGeabTreeControl));
            palette.toolStripStatusLabel1 = new ToolStripStatusLabel();
            for (int i = 0; i < 2; i++)
                Assert.ThrowsAny<Exception>(() => palette.ReplaceContent(pInitialize._GeabDocs[doc])); // the WPF tree does not run here
            Assert.Equal(new[] { 2.0, 420 }, new[] { pos.Items[0].TotalAssignedObjects, pos.Items[0].TotalAssignedUnits }.Select(double.Parse));
        }

        [Fact]
        public void GatedPaletteActionsShowTheLicenceError()
        {
            mGeabTreeControl palette = (mGeabTreeControl)FormatterServices.GetUninitializedObject(typeof(mGeabTreeControl));
            bool shown = false;
            OnDialog<Form>(f => { shown = true; f.Close(); });
            palette.tsbtnHighlightAll_Click(null, EventArgs.Empty);
            Assert.True(shown);
        }

        [Fact]
        public void ThemePlanAsBlockPutsTheObjectsOnLayersOfThePosition()
        {
            Document doc = Open();
            GenericGaebItem pos = Assigned(doc);
            Assert.Equal("01.0010", LinkedObject.CreateThemePlanForLVPosition(pos, true, "<AUTO>", UI_ExportThemenplan.ExportDataHandling.Keep,
                UI_ExportThemenplan.ExportLayerHandling.NameLV, false, UI_ExportThemenplan.ExportObjectHandling.Keep));
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                var block = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead))["01.0010"], OpenMode.ForRead);
                Assert.Equal(new[] { "01.0010_Strasse", "01.0010_Strasse" }, block.Cast<ObjectId>().Select(id => ((Entity)tr.GetObject(id, OpenMode.ForRead)).Layer));
                Assert.Single(((BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
                    .Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>(), r => r.Name == "01.0010" && r.Layer == "01.0010");
            }
        }

        [Fact]
        public void ThemePlanDialogExportsADrawingWithoutGaebData()
        {
            Document doc = Open();
            GenericGaebItem pos = Assigned(doc);
            File.Delete("Strasse_01.0010.dwg");
            OnDialog<UI_ExportThemenplan>(f => { f.Controls[0].Controls.OfType<ComboBox>().Single().SelectedIndex = 1; f.AcceptButton.PerformClick(); });
            LinkedObject.CreateThemePlanDialogHandler(new List<GenericGaebItem> { pos, pos.Items[0] });

            Database plan = new Database(false, true);
            plan.ReadDwgFile(Path.GetFullPath("Strasse_01.0010.dwg"), FileShare.Read, true, "");
            var link = plan.SummaryInfo.CustomProperties;
            Assert.True(link.MoveNext() && (string)link.Value == "Strassenbau.X86");
            using (Transaction tr = plan.TransactionManager.StartTransaction())
                Assert.Equal(2, ((BlockTableRecord)tr.GetObject(plan.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
                    .Count(id => ((Entity)tr.GetObject(id, OpenMode.ForRead)).GetXDataForApplication("CIVILPLUS") == null));
            Assert.Equal("I_0010", XData(doc, 0x31, "CIVILPLUSGEABEXTENSION"));
        }

        /// <summary>Links 02.0010 to the block reference #33 besides <see cref="Assigned"/> and runs the theme plan dialog for both positions with the block name "Plan".</summary>
        static void ThemePlanForTwoPositions(Document doc, bool asBlock)
        {
            GenericGaebItem pos = Assigned(doc), other = Bill(doc).Items[1].Items[0];
            Type("#33");
            Assert.True(LinkedObject.AddLinkedObjectToLVPosition(other, true));
            OnDialog<UI_ExportThemenplan>(f =>
            {
                f.Controls[0].Controls.OfType<RadioButton>().Last().Checked = asBlock;
                f.Controls[0].Controls.OfType<TextBox>().Last().Text = "Plan";
                f.AcceptButton.PerformClick();
            });
            LinkedObject.CreateThemePlanDialogHandler(new List<GenericGaebItem> { Bill(doc), pos, other });
        }

        [Fact]
        public void ThemePlanForSeveralPositionsAsBlocksNamesTheNextAfterTheirPosition()
        {
            Document doc = Open();
            ThemePlanForTwoPositions(doc, true);
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                var blocks = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                Assert.True(blocks.Has("Plan") && blocks.Has("02.0010"));
            }
        }

        [Fact]
        public void ThemePlanForSeveralPositionsAsDrawingsWritesOneFilePerPosition()
        {
            File.Delete("Strasse_01.0010.dwg");
            File.Delete("Strasse_02.0010.dwg");
            ThemePlanForTwoPositions(Open(), false);
            Assert.True(File.Exists("Strasse_01.0010.dwg") && File.Exists("Strasse_02.0010.dwg"));
        }

        class Alignment : Autodesk.Civil.DatabaseServices.Entity { }

        [Fact]
        public void CivilEntitiesTakeTheCivilBranchOfTheMarking()
        {
            Assert.True(cMarkierung.GetInstance.OtherEnts(typeof(Alignment), null, null, 1, "", null, 1, null));
        }
    }
}
