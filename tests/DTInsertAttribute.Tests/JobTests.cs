using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using DT_Insert_Atts;
using Microsoft.Win32;
using Xunit;
using static PluginTests.PluginTestHost;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DTInsertAttribute.Tests
{
    /// <summary>DTInsertAttribute (load, DT-INSERT behind the licence check, HDDINFO, the DT-* LISP functions),
    /// the status dialog of the AcXRefLayerFromMaster fragment and the pxHelper calls.</summary>
    public class JobTests
    {
        static readonly string Output;

        // Model space: 2 "Tisch" (each holding a "Stuhl"), 1 "Stuhl" (ART Metall), 1 "Lampe Rund", 1 "ROHR"; 2 xrefs.
        const string Drawing = @"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=Moebel
BlockTable
  BlockTableRecord #20 Name=Stuhl
    Line #26 StartPoint=0,0,0 EndPoint=1,0,0
    AttributeDefinition #27 Tag=ART Position=0,1.2,0 Height=0.25 TextString=""Holz""
  BlockTableRecord #21 Name=Tisch
    Line StartPoint=0,0,0 EndPoint=2,0,0
    BlockReference #40 Position=0.5,1,0 BlockTableRecord=#20
      AttributeReference Tag=ART TextString=""Holz"" Position=0.5,2.2,0
  BlockTableRecord #22 Name=""Lampe Rund""
    Line StartPoint=0,0,0 EndPoint=0,1,0
  BlockTableRecord #23 Name=Grundriss PathName=""grundriss.dwg""
  BlockTableRecord #24 Name=Umgebung PathName=""umgebung.dwg"" IsFromOverlayReference=true
  BlockTableRecord #25 Name=ROHR
  BlockTableRecord Name=*Model_Space
    BlockReference #30 Position=0,0,0 BlockTableRecord=#21 Layer=Moebel
    BlockReference #31 Position=10,0,0 BlockTableRecord=#21 Layer=Moebel
    BlockReference #32 Position=20,0,0 BlockTableRecord=#20
      AttributeReference Tag=ART TextString=""Metall"" Position=20,1.2,0
    BlockReference #33 Position=30,0,0 BlockTableRecord=#22
    BlockReference #34 Position=40,0,0 BlockTableRecord=#25
";

        // NETLOAD as the host does it: the product key, an open drawing, the licence server stand-in as proxy.
        static JobTests()
        {
            StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Open();
            Output = Run(() => new ToolMain.mInitialize().Initialize());
        }

        static Database Open()
        {
            string file = Path.Combine(Path.GetTempPath(), "DTInsertAttribute.Tests.dwg");
            File.WriteAllText(file, Drawing);
            return CoreApp.DocumentManager.Open(file).Database;
        }

        static ResultBuffer Args(params object[] values) =>
            new ResultBuffer(values.Select(v => v is TypedValue t ? t : new TypedValue((int)(v is string ? LispDataType.Text : LispDataType.Int16), v)).ToArray());

        /// <summary>A LISP result as its typed values: "(" list begin, ")" list end, ".)" dotted pair end.</summary>
        static string Lisp(ResultBuffer rb) => string.Join(" ", rb.AsArray().Select(v =>
            v.TypeCode == (int)LispDataType.ListBegin ? "(" : v.TypeCode == (int)LispDataType.ListEnd ? ")" : v.TypeCode == (int)LispDataType.DottedPair ? ".)" : Convert.ToString(v.Value)));

        static List<Entity> ModelSpace(Database db)
        {
            Transaction tr = db.TransactionManager.StartTransaction();
            BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
            return ((BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead)).Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToList();
        }

        [Fact]
        public void NetloadRegistersListsCommandsAndIsRefusedByTheLicenceServer()
        {
            Assert.Contains("-> Blockhandling-Panel öffnen: \"DT-INSERT\"", Output);
            Assert.False(ToolMain.mInitialize._IsLizensiert);
            using (RegistryKey app = Registry.CurrentUser.OpenSubKey(HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\DTInsertAttribute"))
                Assert.EndsWith("DTInsertAttribute.dll", (string)app.GetValue("LOADER"));
        }

        [Fact]
        public void DtInsertOpensOnePalettePerDocumentWhoseJobsRun()
        {
            Database db = Open();
            MethodInfo dtInsert = typeof(DTInsertPanelAtts).GetMethod("DTINSERTfunction", BindingFlags.NonPublic | BindingFlags.Instance);
            int before = System.Windows.Forms.Application.OpenForms.Count;
            dtInsert.Invoke(new DTInsertPanelAtts(), null);
            dtInsert.Invoke(new DTInsertPanelAtts(), null);
            Assert.Equal(before + 1, System.Windows.Forms.Application.OpenForms.Count);
            Form form = System.Windows.Forms.Application.OpenForms[before];
            Assert.Equal("DT-Insert", form.Text);
            BlockListe palette = (BlockListe)form.Controls.OfType<TabControl>().Single().TabPages[0].Controls[0];
            T Field<T>(string name) => (T)typeof(BlockListe).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(palette);
            void Click(string name) => typeof(BlockListe).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(palette, new object[] { null, EventArgs.Empty });
            CheckedListBox list = Field<CheckedListBox>("clst_Blocks");
            Assert.Equal(new[] { "Lampe Rund", "ROHR", "Stuhl", "Tisch" }, list.Items.Cast<string>());

            Field<RadioButton>("rdb_2").Checked = true;
            Field<TextBox>("txt_muster").Text = "^T";
            Click("cmd_refreshlist_Click");
            Assert.Equal(new[] { "Tisch" }, list.Items.Cast<string>());
            list.SelectedIndex = 0;
            Click("cmd_Select_Click");
            AcadHost.Lisp.Eval(AcadStub.CommandLine.ReadLine());
            Assert.Equal(new[] { "30", "31" }, CoreApp.DocumentManager.MdiActiveDocument.Editor.SelectImplied().Value.GetObjectIds().Select(id => id.Handle.ToString()));

            list.Items.Add("Lampe Rund", true);
            Click("cmd_HideSelected_Click");
            Assert.False(ModelSpace(db)[3].Visible);
            Click("cmd_ShowSelected_Click");
            Assert.True(ModelSpace(db)[3].Visible);

            list.Items.Clear();
            list.Items.Add("Stuhl", true);
            AcadStub.CommandLine.Send("50,0");
            Click("cmd_ok_Click_Insert");
            BlockReference added = ModelSpace(db).OfType<BlockReference>().Last();
            Assert.Equal(new Point3d(50, 0, 0), added.Position);
            Assert.Single(added.AttributeCollection);

            // Parts list (nested references counted) as a table.
            TabControl tabs = Field<TabControl>("reg_Control1");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Stückliste/Legende");
            list.Items.Add("Tisch", true);
            Field<CheckBox>("chk_NestedBlocks").Checked = true;
            AcadStub.CommandLine.Send("60,0");
            Click("cmd_ok_Click");
            Table table = ModelSpace(db).OfType<Table>().Single();
            Assert.Equal(new[] { "Stuhl|4", "Tisch|2" }, Enumerable.Range(2, table.NumRows - 2).Select(r => table.TextString(r, 2) + "|" + table.TextString(r, 1)));

            // Attribute values exported to one text file, changed there and imported.
            string txt = Path.Combine(Path.GetTempPath(), "DTInsertAttribute.Tests.txt");
            Field<RadioButton>("rdb_txt").Checked = true;
            Field<CheckBox>("chk_XLS").Checked = true;
            Field<TextBox>("txt_SelFile").Text = txt;
            list.Items.Clear();
            list.Items.Add("Stuhl", true);
            Click("cmd_export_Click");
            string[] lines = File.ReadAllLines(txt);
            Assert.Equal(new[] { "Stuhl", "HANDLE;ART", "32;Metall" }, lines.Take(3));
            File.WriteAllText(txt, string.Join("\n", lines).Replace("32;Metall", "32;Buche"));
            Click("cmd_import_Click");
            Assert.Equal("Buche", ((AttributeReference)((BlockReference)ModelSpace(db)[2]).AttributeCollection.Cast<ObjectId>().Select(id => id.Open(OpenMode.ForRead)).Single()).TextString);
        }

        /// <summary>Typed input that ends after 5 s without a line.</summary>
        sealed class NoTypedLine : TextReader
        {
            public override string ReadLine() { System.Threading.Thread.Sleep(5000); return null; }
        }

        [Fact]
        public void PaletteSelectRunsAtOnceWhileTheCommandLineWaitsForTypedInput()
        {
            Open();
            int before = System.Windows.Forms.Application.OpenForms.Count;
            typeof(DTInsertPanelAtts).GetMethod("DTINSERTfunction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new DTInsertPanelAtts(), null);
            BlockListe palette = (BlockListe)System.Windows.Forms.Application.OpenForms[before].Controls.OfType<TabControl>().Single().TabPages[0].Controls[0];
            CheckedListBox list = (CheckedListBox)typeof(BlockListe).GetField("clst_Blocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(palette);
            list.SelectedIndex = list.Items.IndexOf("Tisch");
            AcadStub.CommandLine.Input = new NoTypedLine();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { timer.Stop(); ((Button)typeof(BlockListe).GetField("cmd_Select", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(palette)).PerformClick(); };
            timer.Start();
            AcadHost.Lisp.Eval(AcadStub.CommandLine.ReadLine());
            Assert.Equal(new[] { "30", "31" }, CoreApp.DocumentManager.MdiActiveDocument.Editor.SelectImplied().Value.GetObjectIds().Select(id => id.Handle.ToString()));
        }

        [Fact]
        public void HddInfoPrintsThePropertiesOfEachDrive()
        {
            string output = Run(() => DTInsertPanelAtts.HDDinfo());
            Assert.Contains("Drive(1) Properties", output);
            Assert.Contains("DeviceID -- ", output);
        }

        [Fact]
        public void BlocksGetListsNamesHandlesAndPairsByKindAndPattern()
        {
            Open();
            Assert.Equal("( Stuhl Tisch Lampe Rund ROHR )", Lisp(DTInsertPanelAtts.DT_Blocks_Get(Args((short)2, "", (short)0))));
            Assert.Equal("( ( Tisch 21 .) )", Lisp(DTInsertPanelAtts.DT_Blocks_Get(Args((short)1, "^T", (short)2))));
            Assert.Equal("( ( ( Stuhl 20 .) ( 26 27 ) .) )", Lisp(DTInsertPanelAtts.DT_Blocks_Get(Args((short)7, "", (short)3))));
            Assert.Equal("( Lampe Rund )", Lisp(DTInsertPanelAtts.DT_Blocks_Get(Args((short)1, "Lampe?R", (short)0))));
            Assert.Equal("( Grundriss Umgebung )", Lisp(DTInsertPanelAtts.DT_Blocks_Get(Args((short)4, "", (short)0))));
        }

        [Fact]
        public void SystemHashStringClipboardAndPolygonFunctions()
        {
            Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", Lisp(DTInsertPanelAtts.DT_SYS_GetMacAdress(null)));
            Assert.Matches("^[0-9A-F]+$", DTInsertPanelAtts.DT_Sys_GetProcessorID(null));
            Assert.Equal("8827A41122A5028B9808C7BF84B9FCF6", DTInsertPanelAtts.DT_MD5(Args("abc", "DEF")));
            Assert.Equal("000042", DTInsertPanelAtts.DT_String_PadLeft(Args("42", "0", (short)6)));
            Assert.Equal("ab...", DTInsertPanelAtts.DT_String_PadRight(Args("ab", ".", (short)5)));
            Assert.Equal("( a b  c )", Lisp(DTInsertPanelAtts.DT_String_Split(Args("a;b;;c", ";"))));
            DTInsertPanelAtts.DT_ClipBoard_Put(Args("Zwischenablage"));
            Assert.Equal("Zwischenablage", Clipboard.GetText());
            Func<double, bool> inside = x => DTInsertPanelAtts.DT_Curve_IsPointInside(Args(new TypedValue((int)LispDataType.ListBegin),
                new TypedValue((int)LispDataType.Point2d, new Point2d(0, 0)), new TypedValue((int)LispDataType.Point2d, new Point2d(10, 0)),
                new TypedValue((int)LispDataType.Point2d, new Point2d(10, 10)), new TypedValue((int)LispDataType.ListEnd),
                new TypedValue((int)LispDataType.Point3d, new Point3d(x, 2, 0))));
            Assert.True(inside(8));
            Assert.False(inside(1));
        }

        [Fact]
        public void IniFunctionsReadWriteAndReadAllAsDottedPairs()
        {
            string ini = Path.Combine(Path.GetTempPath(), "DTInsertAttribute.Tests.ini");
            File.WriteAllText(ini, "[Allgemein]\nName=Mustermann\n\nOrt=Berlin;Kommentar\n[Pfade]\n");
            Assert.Equal("( Allgemein Pfade )", Lisp(DTInsertPanelAtts.DT_INI_ReadSections(Args(ini))));
            Assert.Equal("( Name Ort )", Lisp(DTInsertPanelAtts.DT_INI_ReadKeys(Args(ini, "Allgemein"))));
            Assert.Equal("Berlin", DTInsertPanelAtts.DT_INI_ReadKey(Args(ini, "Allgemein", "Ort")));
            Assert.Equal("/tmp/aus", new DTInsertPanelAtts().DT_INI_WriteKey(Args(ini, "Pfade", "Ausgabe", "/tmp/aus")));
            Assert.Equal("( ( Allgemein ( ( Name Mustermann .) ( Ort Berlin .) ) .) ( Pfade ( ( Ausgabe /tmp/aus .) ) .) )",
                Lisp(DTInsertPanelAtts.DT_INI_ReadComplete(Args(ini))));
        }

        [Fact]
        public void IniFunctionsGiveEmptyListsForAMissingFile()
        {
            string ini = Path.Combine(Path.GetTempPath(), "DTInsertAttribute.Tests.Fehlt.ini");
            File.Delete(ini);
            // The warning box on the missing file is closed.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name.Contains("MessageBox"))?.Close();
            timer.Start();
            try
            {
                Assert.Equal("( )", Lisp(DTInsertPanelAtts.DT_INI_ReadSections(Args(ini))));
                Assert.Equal("( )", Lisp(DTInsertPanelAtts.DT_INI_ReadKeys(Args(ini, "Allgemein"))));
            }
            finally { timer.Stop(); }
        }

        [Fact]
        public void XRefLayerFromMasterStatusDialogRunsFromItsCalls()
        {
            Type sd = Type.GetType("AcObjectExtensions.StatusDialogByLisp, AcXRefLayerFromMaster");
            Func<string, object[], bool> call = (name, args) => (bool)sd.GetMethod(name, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
            Assert.True(call("SD_Initialize", new object[] { "Abgleich", "Layer aus der Masterzeichnung", "Zeichnungen" }));
            Assert.True(call("SD_AddItem", new object[] { "Plan 1" }));
            Assert.True(call("SD_AddItem", new object[] { new List<string> { "Plan 2", "Plan 3" } }));
            Assert.True(call("SD_PerformStep", new object[] { false }));
            Assert.True(call("SD_Close", new object[] { true }));
            Assert.False(call("SD_PerformStep", new object[] { false }));
        }

        [Fact]
        public void ColourSelectKeepsTheIndexItIsGiven()
        {
            // Index 10 has the RGB of index 1; index 0 is ByBlock.
            Assert.Equal(10, new DT_ACSTD_Controls.ACIColorSelect((short)10).ColorIndex);
            Assert.Equal(0, new DT_ACSTD_Controls.ACIColorSelect((short)0).ColorIndex);
        }

        [Fact]
        public void PipeHelpersPackPairsReadVersionsConvertColoursAndPickPipeBlocks()
        {
            Database db = Open();
            Assert.Equal("( ( DN 100 .) )", Lisp(pxHelper.PipeHelperClass._DatenToResultBuffer(new Hashtable { { "DN", 100 } })));
            Assert.False(pxHelper.PipeHelperClass.GetAcadVersion(out string acad));
            Assert.Equal("?X?", acad);
            Assert.Equal(5, pxHelper.PipeHelperClass.GetColorIndexByARGB(System.Drawing.Color.Blue.ToArgb()));
            Assert.True(pxHelper.pxObjectNames.IsPipeObjectName("tstück"));

            Editor ed = CoreApp.DocumentManager.MdiActiveDocument.Editor;
            AcadStub.CommandLine.Send("33 34");
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                string output = Run(() => Assert.Equal("34", pxHelper.pxObjectHelper.EntselPipeObject(tr, ref ed, "\nRohr wählen: ").ObjectId.Handle.ToString()));
                Assert.Contains("Sie haben kein pipeObjekt gewählt!", output);
            }
        }
    }
}
