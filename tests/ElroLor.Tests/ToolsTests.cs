using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using static ElroLor.Tests.InsertPaletteTests;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ElroLor.Tests
{
    /// <summary>The ElroLor tools (behind the licence check where gated), plan lists and room data.</summary>
    public class ToolsTests
    {
        private static void Answer(params string[] lines) { foreach (string l in lines) AcadStub.CommandLine.Send(l); }
        private static string Dir => Path.GetTempPath();
        private static string Asm => Path.GetDirectoryName(typeof(ElroLor.ToolMain.mInitialize).Assembly.Location);

        [Fact]
        public void AttsByLayer_MovesAttributeDefinitionsAndNestedAttributesToLayer0ByLayer()
        {
            Database db = Open(Drawing.Replace("AttributeDefinition Tag=ART", "AttributeDefinition Tag=ART Layer=Moebel Color=1")
                                      .Replace("AttributeReference Tag=ART TextString=\"\"Holz\"\" Position=0.5", "AttributeReference Tag=ART Layer=Moebel TextString=\"\"Holz\"\" Position=0.5"));
            Answer("Ja", "Ja", "Ja", "Ja");
            ElroLor.Tools.AttribByLayer.Tool.RunTool();
            Transaction tr = db.TransactionManager.StartTransaction();
            var stuhl = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))["Stuhl"], OpenMode.ForRead);
            AttributeDefinition def = stuhl.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<AttributeDefinition>().Single();
            Assert.Equal("0", def.Layer);
            Assert.True(def.Color.IsByLayer);
        }

        [Fact]
        public void UvReplace_AppliesTableInsideBoundaryAndMarksChangedBlocks()
        {
            string dwg = Path.Combine(Dir, "uv", "uv.dwg");
            Directory.CreateDirectory(Path.GetDirectoryName(dwg));
            File.WriteAllText(Path.Combine(Dir, "uv", "PELVAVEL_SearchReplace_config.xml"), "<SearchReplaceConfig><SearchInAttributes><string>SK</string></SearchInAttributes><SearchTextOnLayers><string>SK</string></SearchTextOnLayers></SearchReplaceConfig>");
            File.WriteAllText(Path.Combine(Dir, "uv", "PELVAVEL_SearchReplace_Daten.xml"), "<SearchReplaceDaten><Ersetzungstabelle><Zuordnung><UVName>UV1</UVName><Von>UV1-</Von><Nach>UV2-</Nach></Zuordnung></Ersetzungstabelle></SearchReplaceDaten>");
            File.WriteAllText(dwg, @"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=SK
BlockTable
  BlockTableRecord #20 Name=Dose
    Line StartPoint=-1,0,0 EndPoint=1,0,0
  BlockTableRecord Name=*Model_Space
    DBText #40 Position=5,5,0 TextString=UV1
    Polyline #41 Closed=true Vertices=[0,0;100,0;100,100;0,100]
    DBText #42 Position=20,20,0 TextString=UV1-1 Layer=SK
    BlockReference #43 Position=30,30,0 BlockTableRecord=#20
      AttributeReference Tag=SK TextString=UV1-2 Position=30,31,0
    DBText #44 Position=200,200,0 TextString=UV1-9 Layer=SK
");
            Database db = CoreApp.DocumentManager.Open(dwg).Database;
            Answer("Ja", "Ja", "40", "41", "");
            ElroLor.Tools.SearchReplaceStromKreis.Tool.ReplaceObjectsContent();
            List<DBObject> ms = ModelSpace(db);
            Assert.Equal(new[] { "UV1", "UV2-1", "UV1-9" }, ms.OfType<DBText>().Select(t => t.TextString));
            Assert.Single(ms.OfType<Hatch>());
        }

        [Fact]
        public void UvReadAndReplace_LeaveOutAnInnerBoundaryOnTheBorderLayer()
        {
            string dir = Path.Combine(Dir, "uv-innen"), daten = Path.Combine(dir, "PELVAVEL_SearchReplace_Daten.xml");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "PELVAVEL_SearchReplace_config.xml"), "<SearchReplaceConfig><SearchInAttributes /><SearchTextOnLayers><string>SK</string></SearchTextOnLayers></SearchReplaceConfig>");
            File.WriteAllText(daten, "<SearchReplaceDaten><Ersetzungstabelle><Zuordnung><UVName>UV1</UVName><Von>UV1-</Von><Nach>UV2-</Nach></Zuordnung></Ersetzungstabelle></SearchReplaceDaten>");
            File.WriteAllText(Path.Combine(dir, "uv.dwg"), @"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=SK
BlockTable
  BlockTableRecord Name=*Model_Space
    DBText #40 Position=5,5,0 TextString=UV1
    Polyline #41 Closed=true Vertices=[0,0;100,0;100,100;0,100]
    DBText #42 Position=20,20,0 TextString=UV1-1 Layer=SK
    Polyline #43 Closed=true Vertices=[60,60;90,60;90,90;60,90]
    DBText #44 Position=70,70,0 TextString=UV1-3 Layer=SK
");
            Database db = CoreApp.DocumentManager.Open(Path.Combine(dir, "uv.dwg")).Database;
            Answer("Ja", "Ja", "40", "41", "");
            ElroLor.Tools.SearchReplaceStromKreis.Tool.CreateDatenByContent();
            Assert.Equal(new[] { "UV1-|UV2-", "UV1-1|UV1-1" }, System.Xml.Linq.XDocument.Load(daten).Descendants("Zuordnung").Select(z => z.Element("Von").Value + "|" + z.Element("Nach").Value));
            Answer("Ja", "Ja", "40", "41", "");
            ElroLor.Tools.SearchReplaceStromKreis.Tool.ReplaceObjectsContent();
            Assert.Equal(new[] { "UV1", "UV2-1", "UV1-3" }, ModelSpace(db).OfType<DBText>().Select(t => t.TextString));
        }

        [Fact]
        public void UvReplace_LeavesOutEveryInnerBoundaryAndSkipsAnEmptySearchText()
        {
            string dir = Path.Combine(Dir, "uv-zwei");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "PELVAVEL_SearchReplace_config.xml"), "<SearchReplaceConfig><SearchInAttributes /><SearchTextOnLayers><string>SK</string></SearchTextOnLayers></SearchReplaceConfig>");
            File.WriteAllText(Path.Combine(dir, "PELVAVEL_SearchReplace_Daten.xml"), "<SearchReplaceDaten><Ersetzungstabelle><Zuordnung><UVName>UV1</UVName><Von /><Nach /></Zuordnung>"
                + "<Zuordnung><UVName>UV1</UVName><Von>UV1-</Von><Nach>UV2-</Nach></Zuordnung></Ersetzungstabelle></SearchReplaceDaten>");
            File.WriteAllText(Path.Combine(dir, "uv.dwg"), @"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=SK
BlockTable
  BlockTableRecord Name=*Model_Space
    DBText #40 Position=5,5,0 TextString=UV1
    Polyline #41 Closed=true Vertices=[0,0;100,0;100,100;0,100]
    Polyline #43 Closed=true Vertices=[10,60;40,60;40,90;10,90]
    Polyline #45 Closed=true Vertices=[60,60;90,60;90,90;60,90]
    DBText #42 Position=20,20,0 TextString=UV1-1 Layer=SK
    DBText #44 Position=20,70,0 TextString=UV1-3 Layer=SK
    DBText #46 Position=70,70,0 TextString=UV1-4 Layer=SK
");
            Database db = CoreApp.DocumentManager.Open(Path.Combine(dir, "uv.dwg")).Database;
            Answer("Ja", "Ja", "40", "41", "");
            ElroLor.Tools.SearchReplaceStromKreis.Tool.ReplaceObjectsContent();
            Assert.Equal(new[] { "UV1", "UV2-1", "UV1-3", "UV1-4" }, ModelSpace(db).OfType<DBText>().Select(t => t.TextString));

            // Without a configuration next to the drawing an empty one is written there and nothing is replaced.
            File.Delete(Path.Combine(dir, "PELVAVEL_SearchReplace_config.xml"));
            Answer("Ja", "40", "41", "");
            ElroLor.Tools.SearchReplaceStromKreis.Tool.ReplaceObjectsContent();
            Assert.True(File.Exists(Path.Combine(dir, "PELVAVEL_SearchReplace_config.xml")));
            Assert.Equal(new[] { "UV1", "UV2-1", "UV1-3", "UV1-4" }, ModelSpace(db).OfType<DBText>().Select(t => t.TextString));
        }

        [Fact]
        public void RingConfig_SymbolsToRooms_MoveSymbols()
        {
            string cfg = Path.Combine(Dir, "ring_config.xml");
            File.WriteAllText(Path.Combine(Dir, "symbole.dwg"), "AcadStub drawing 1\nBlockTable\n  BlockTableRecord Name=RM\n    Line StartPoint=-5,-5,0 EndPoint=5,5,0\n    AttributeDefinition Tag=ADRESSE Position=0,0,0 Height=2\n");
            File.WriteAllText(Path.Combine(Dir, "attsatz.dwg"), "AcadStub drawing 1\nBlockTable\n  BlockTableRecord Name=*Model_Space\n    Line StartPoint=0,0,0 EndPoint=1,0,0\n");
            Database db = Open("AcadStub drawing 1\nBlockTable\n  BlockTableRecord Name=*Model_Space\n    DBText Position=0,0,0 TextString=0.01\n    DBText Position=100,0,0 TextString=0.02\n");
            var creator = new ElroLor.Tools.Ringleitung.ConfigUI.ConfigCreator(new List<string> { "Raum", "Symbol" }, new List<string> { "Raum" });
            string[] values = { "1", "7", "BMA", "BMA-T", "5", "5", "2", "10", "1", "1", Path.Combine(Dir, "symbole.dwg"), Path.Combine(Dir, "attsatz.dwg") };
            var boxes = creator.Controls.OfType<System.Windows.Forms.TextBox>().ToList();
            for (int i = 0; i < values.Length; i++) boxes[i].Text = values[i];
            creator.Controls.OfType<System.Windows.Forms.ComboBox>().ElementAt(4).SelectedItem = "Raum";
            Assert.True(creator.Save(cfg));
            var config = ElroLor.Tools.Ringleitung.ConfigUI.Config.deserialize(cfg);
            Assert.Equal(new[] { "Raumnummer", "Symbol" }, config._identityFields.Select(f => f.Content));
            Assert.Equal(cfg, AcObjectExtensions.DrawingProperties.dtGetCostumProperties(db)["RingleitungConfig"]);

            var ring = new ElroLor.Tools.Ringleitung.Ring();
            foreach (string nr in new[] { "0.02", "0.01", "0.02" }) ring.Add(new ElroLor.Tools.Ringleitung.Ringdaten { Raumnummer = nr, Symbol = "RM", Adresse = ring.Count + 1 });
            var räume = new ElroLor.Tools.Ringleitung.Räume();
            Document doc = CoreApp.DocumentManager.MdiActiveDocument;
            räume.GetFromDrawing(db, doc, doc.Editor);
            räume.SetRingDaten(ring, true);
            räume.Draw(db, doc, config);
            var symbols = ModelSpace(db).OfType<BlockReference>().Where(b => b.Name == "RM").ToList();
            Assert.Equal(new[] { new Point3d(0, -15, 0), new Point3d(100, -15, 0), new Point3d(115, -15, 0) }, symbols.Select(b => b.Position));

            Answer("ALL", "500,500");
            ElroLor.Tools.Ringleitung.Tool.runPELVAVELReplaceSymbols();
            Assert.Equal(500, ModelSpace(db).OfType<BlockReference>().Min(b => b.GeometricExtents.MinPoint.X), 6);
        }

        [Fact]
        public void PlanListSideFile_OptionsTab_PlanListConfigAndBothDirections()
        {
            var handler = typeof(ElroLor.ToolMain.mInitialize).GetMethod("DocumentManager_DocumentCreated", BindingFlags.NonPublic | BindingFlags.Instance);
            var created = (DocumentCollectionEventHandler)Delegate.CreateDelegate(typeof(DocumentCollectionEventHandler), new ElroLor.ToolMain.mInitialize(), handler);
            Application.DisplayingOptionDialog += ElroLor.Tools.DXF2Layout.OptionDialogLoader.Application_DisplayingOptionDialog;
            Assert.IsType<ElroLor.Tools.DXF2Layout.DXF2LayoutOptionsDialog>(Application.RaiseDisplayingOptionDialog()["Dxf2Layout"].Control);

            string dwg = Path.Combine(Dir, "plan.dwg");
            File.WriteAllText(dwg, "AcadStub drawing 1\nBlockTable\n  BlockTableRecord #20 Name=Plankopf\n    AttributeDefinition Tag=TITEL Position=0,0,0\n  BlockTableRecord Name=*Model_Space\n    BlockReference #50 Position=0,0,0 BlockTableRecord=#20\n      AttributeReference #51 Tag=TITEL TextString=alt Position=0,0,0\n");
            CoreApp.DocumentManager.Open(dwg);
            Answer("50");
            // The set-up folder stays in the user's registry; one from an earlier run may be gone.
            Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ZENVEVEX\Planlistenkopf", true)?.DeleteValue("InstallPath", false);
            var form = new AcPlanliste.PlanlistenConfig();
            var lists = form.Controls.OfType<System.Windows.Forms.ListView>().ToList();
            ListViewItemMove(lists[0], lists[1]);
            Assert.True(form.Save());

            File.WriteAllText(Path.ChangeExtension(dwg, ".plki"), "TITEL%51%Plankopf%50,Erdgeschoss, Elektro\n");
            CoreApp.DocumentManager.DocumentCreated += created;
            Database db;
            try { db = CoreApp.DocumentManager.Open(dwg).Database; } finally { CoreApp.DocumentManager.DocumentCreated -= created; }
            Func<string> titel = () => ModelSpace(db).OfType<BlockReference>().Single().AttributeCollection.Cast<ObjectId>().Select(id => ((AttributeReference)id.GetObject(OpenMode.ForRead)).TextString).Single();
            Assert.Equal("Erdgeschoss, Elektro", titel());

            AcObjectExtensions.DrawingProperties.dtSetCostumProperties(db, "TITEL%51%Plankopf%50", "Obergeschoss", true);
            AcPlanliste.Tool.ToBlockRefs(false, false);
            Assert.Equal("Obergeschoss", titel());
            AcObjectExtensions.DrawingProperties.dtSetCostumProperties(db, "TITEL%51%Plankopf%50", "", true);
            AcPlanliste.Tool.ToProperties(false, false);
            Assert.Equal("Obergeschoss", AcObjectExtensions.DrawingProperties.dtGetCostumProperties(db)["TITEL%51%Plankopf%50"]);
        }

        private static void ListViewItemMove(System.Windows.Forms.ListView from, System.Windows.Forms.ListView to)
        {
            var item = from.Items[0];
            from.Items.Remove(item);
            to.Items.Add(item);
        }

        /// <summary>A room colour configuration (polygons on R, "Büro" in red) written to <paramref name="cfg"/> and made current.</summary>
        internal static void UseRoomColourConfig(string cfg)
        {
            new AcRaumdatenZuBauteil.Config(cfg)
            {
                LayerPolygon = "R", FarbenAttribut = "NUTZUNG",
                Farben = new List<AcRaumdatenZuBauteil.Farbe> { new AcRaumdatenZuBauteil.Farbe("Rot") { ARGB = -65536 } },
                Farbzuweisungen = new List<AcRaumdatenZuBauteil.Farbzuweisung> { new AcRaumdatenZuBauteil.Farbzuweisung("Büro", "Rot") }
            }.WriteXML();
            AcRaumdatenZuBauteil.Properties.Settings.Default.ConfigFile = cfg;
        }

        [Fact]
        public void RoomDataToColour_HatchesMappedRoomsWithoutIslands_AndConvertsStamps()
        {
            string cfg = Path.Combine(Dir, "raum.xml");
            UseRoomColourConfig(cfg);
            Database db = Open(@"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=R
  LayerTableRecord Name=""A74 Raumstempel.TX""
BlockTable
  BlockTableRecord #20 Name=RST
    Line StartPoint=-1,-1,0 EndPoint=1,1,0
  BlockTableRecord #21 Name=R101
    Polyline Layer=""A74 Raumstempel.TX"" Closed=true Vertices=[0,0;10,0;10,8;0,8]
  BlockTableRecord Name=*Model_Space
    Polyline Layer=R Closed=true Vertices=[0,0;10,0;10,10;0,10]
    Polyline Layer=R Closed=true Vertices=[2,2;4,2;4,4;2,4]
    Polyline Layer=R Closed=true Vertices=[20,0;30,0;30,10;20,10]
    BlockReference Position=6,6,0 BlockTableRecord=#20
      AttributeReference Tag=NUTZUNG TextString=Büro Position=6,6,0
    BlockReference Position=25,5,0 BlockTableRecord=#20
      AttributeReference Tag=NUTZUNG TextString=Lager Position=25,5,0
    BlockReference Position=100,0,0 BlockTableRecord=#21
      AttributeReference Tag=ROOM_NUMBER TextString=1.01 Position=101,1,0
");
            Answer("Ja");
            AcRaumdatenZuBauteil.Tool.Farbzuweisung(false, false);
            Hatch hatch = ModelSpace(db).OfType<Hatch>().Single();
            Assert.Equal(2, hatch.NumberOfLoops);
            Assert.Equal(255, hatch.Color.Red);

            CAFMAcPlugin.RoomsToDatabase.ReadRaumstempel("*", new Dictionary<string, string> { { "RAUMNUMMER", "ROOM_NUMBER" } }, "A74 Raumstempel.TX", "A00_RoomPolygons", true);
            Polyline room = ModelSpace(db).OfType<Polyline>().Single(p => p.Layer == "A00_RoomPolygons");
            Assert.Equal(new Point3d(100, 0, 0), room.StartPoint);
            Assert.Contains(ModelSpace(db).OfType<BlockReference>(), b => b.Name == "00_RST");
        }

        [Fact]
        public void RoomColourSetUp_DoubleClickOnTheEmptyNewRowLeavesTheColoursAlone()
        {
            using (var dialog = new AcRaumdatenZuBauteil.AcRaumBauteilCFG_Dialog(Path.Combine(Dir, "raum-neu.xml")))
            {
                dialog.Show();
                var grid = (System.Windows.Forms.DataGridView)dialog.Controls.Find("dgv_Farbe", true).Single();
                var newRow = grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single(r => r.IsNewRow);
                typeof(System.Windows.Forms.DataGridView).GetMethod("OnCellMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
                    new object[] { new System.Windows.Forms.DataGridViewCellMouseEventArgs(1, newRow.Index, 0, 0, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 2, 0, 0, 0)) });
                Assert.Equal(new object[] { -517345, -15536867, -16380172 }, ((System.Data.DataTable)grid.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => r["Nummer"]));
            }
        }
    }
}
