using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcAttributeTools.ToolMain;
using Microsoft.Win32;
using Xunit;
using PluginTests;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcAttributeTools.Tests
{
    public partial class JobTests
    {
        static readonly string Output, Loader;
        static readonly string AppKey = HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\" + typeof(Commands).Assembly.GetName().Name;

        // NETLOAD as the host does it: the product key, an open drawing, the licence server stand-in as proxy.
        static JobTests()
        {
            PluginTestHost.StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Open();
            Output = PluginTestHost.Run(() => new mInitialize().Initialize());
            using (RegistryKey app = Registry.CurrentUser.OpenSubKey(AppKey)) Loader = (string)app.GetValue("LOADER");
        }

        // Door and Window with two references each, the dynamic block Lamp with a reference through its anonymous
        // copy *U1, a line in model space.
        static Database Open()
        {
            string file = Path.Combine(Path.GetTempPath(), "AcAttributeTools.Tests." + Guid.NewGuid().ToString("N") + ".dwg");
            File.WriteAllText(file, string.Join("\n", "AcadStub drawing 1", "LayerTable", "  LayerTableRecord Name=Text", "BlockTable",
                "  BlockTableRecord #20 Name=Door", "    AttributeDefinition Tag=NR Position=0,1,0 Height=0.25", "    AttributeDefinition Tag=TYP Position=0,2,0 Height=0.25",
                "  BlockTableRecord #30 Name=Window", "    AttributeDefinition Tag=W Position=0,1,0 Height=0.5", "    AttributeDefinition Tag=H Position=0,2,0 Height=0.5",
                "  BlockTableRecord #70 Name=Lamp IsDynamicBlock=true", "    AttributeDefinition Tag=P Position=0,1,0 Height=0.5 Layer=Text", "    AttributeDefinition Tag=Q Position=0,2,0 Height=0.5",
                "    AttributeDefinition Tag=C Position=0,3,0 Constant=true", "  BlockTableRecord #75 Name=*U1 DynamicBlock=#70", "    AttributeDefinition Tag=P Position=0,1,0 Height=0.5",
                "  BlockTableRecord Name=*Model_Space",
                "    BlockReference #40 Position=10,0,0 BlockTableRecord=#20", "      AttributeReference #41 Tag=NR TextString=\"12\" Position=10,1,0", "      AttributeReference #42 Tag=TYP TextString=\"T30\" Position=10,2,0",
                "    BlockReference #43 Position=20,0,0 BlockTableRecord=#20", "      AttributeReference #44 Tag=NR TextString=\"13\" Position=20,1,0", "      AttributeReference #45 Tag=TYP TextString=\"T90\" Position=20,2,0",
                "    BlockReference #50 Position=30,0,0 BlockTableRecord=#30", "      AttributeReference #51 Tag=W TextString=\"1.20\" Position=30,1,0", "      AttributeReference #52 Tag=H TextString=\"2.10\" Position=30,2,0",
                "    BlockReference #53 Position=40,0,0 BlockTableRecord=#30", "      AttributeReference #54 Tag=W TextString=\"0.80\" Position=40,1,0", "      AttributeReference #55 Tag=H TextString=\"1.10\" Position=40,2,0",
                "    BlockReference #71 Position=50,0,0 BlockTableRecord=#70", "      AttributeReference #72 Tag=P TextString=\"60W\" Position=50,1,0 Height=0.25", "      AttributeReference #73 Tag=X TextString=\"old\" Position=50,4,0",
                "    BlockReference #76 Position=60,0,0 BlockTableRecord=#75", "      AttributeReference #77 Tag=P TextString=\"100W\" Position=60,1,0 Height=0.25",
                "    Line #60 StartPoint=0,-5,0 EndPoint=50,-5,0"));
            return AcadApp.DocumentManager.Open(file).Database;
        }

        static void Type(params string[] lines) => AcadStub.CommandLine.Push(lines);

        // The entities an object holds (a block's entities, a reference's attributes) as "Type Tag=Text@x,y" lines.
        static string[] Content(Database db, object owner)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                DBObject o = owner is string name ? tr.GetObject(bt[name], OpenMode.ForRead) : tr.GetObject(db.GetObjectId(false, new Handle((long)owner), 0), OpenMode.ForRead);
                var ids = o is BlockReference br ? br.AttributeCollection.Cast<ObjectId>() : ((BlockTableRecord)o).Cast<ObjectId>();
                return ids.Where(id => !id.IsErased).Select(id => tr.GetObject(id, OpenMode.ForRead)).Select(e => e.GetType().Name +
                    (e is AttributeDefinition d ? " " + d.Tag : e is AttributeReference a ? " " + a.Tag + "=" + a.TextString + "@" + a.Position.X + "," + a.Position.Y + "," + a.Height : e is DBText t ? " " + t.TextString : "")).ToArray();
            }
        }

        // Answers the next modal dialogs: each step gets the open form; message boxes are answered with Yes.
        static void Dialog(params Action<Form>[] steps)
        {
            int next = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault();
                if (form == null) return;
                if (form.GetType().Name.Contains("MessageBox")) form.Controls.OfType<Button>().First(c => c.Text.Contains("Yes")).PerformClick();
                else if (next < steps.Length) form.BeginInvoke(steps[next++], form);
                else timer.Stop();
            };
            timer.Start();
        }

        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        [Fact]
        public void NetloadRegistersDemandLoadingListsCommandsAndIsRefusedByTheLicenceServer()
        {
            Assert.EndsWith(".dll", Loader);
            Assert.Contains("\"AcAttsyncX\"", Output);
            Assert.Contains("\"Unregister-AcAttributeTools\"", Output);
            Assert.False(mInitialize._IsLizensiert);
            new mInitialize().Terminate();
        }

        [Fact]
        public void UnregisterRemovesTheDemandLoadKey()
        {
            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(AppKey));
        }

        [Fact]
        public void AttributeAddCopiesTheMissingDefinitionsIntoTheBlockAndAllItsReferences()
        {
            Database db = Open();
            Type("60", "50", "40");
            AddAttribute.AddAttributes();
            Assert.Equal(new[] { "H", "NR", "TYP", "W" }, Content(db, "Window").Select(s => s.Split(' ')[1]).OrderBy(s => s));
            Assert.Contains("AttributeReference NR=@30,1,0.25", Content(db, 0x53L).Select(s => s.Replace("40,", "30,")));
            Assert.Equal(4, Content(db, 0x53L).Length);
        }

        [Fact]
        public void AttdefCopyAddsTheChosenDefinitionsInTheOrderOfTheList()
        {
            Database db = Open();
            Dialog(f => Find<ComboBox>(f, "com_Von").SelectedItem = "Door",
                   f => Find<ComboBox>(f, "com_Nach").SelectedItem = "Window",
                   f => { Find<ListView>(f, "lvw").Items[0].Selected = true; Find<Button>(f, "cmd_Right").PerformClick(); },
                   f => { Find<ListView>(f, "lvw_Nach").Items[2].Selected = true; Find<Button>(f, "cmd_up").PerformClick(); Find<Button>(f, "cmd_up").PerformClick(); },
                   f => Find<Button>(f, "cmd_ok").PerformClick());
            OrderAttribs.RunToolDialog();
            Assert.Equal(new[] { "AttributeDefinition NR", "AttributeDefinition W", "AttributeDefinition H" }, Content(db, "Window"));
            Assert.Equal(new[] { "NR", "W", "H" }, Content(db, 0x50L).Select(s => s.Split(' ', '=')[1]));
        }

        [Fact]
        public void AttributeDeleteErasesOneTagAndKeepsItsValuesAsText()
        {
            Database db = Open();
            Type("60", "Nein", "41", "Gewähltes", "Ja");
            DeleteAttribute.AttributeDelete();
            Assert.Equal(new[] { "AttributeDefinition TYP" }, Content(db, "Door"));
            Assert.Equal(new[] { "AttributeReference TYP=T90@20,2,2.5" }, Content(db, 0x43L));
            Assert.Equal(new[] { "DBText 12", "DBText 13" }, Content(db, BlockTableRecord.ModelSpace).Where(s => s.StartsWith("DBText")));
        }

        [Fact]
        public void AttributesMovePutsTheFirstPickedAttributeOnThePointAndEscEndsThePicking()
        {
            Database db = Open();
            Tool._cfg = null;
            Type("41", "42", "", "ESC", "15,5");
            Tool.moveAttributes();
            Assert.Equal(new[] { "AttributeReference NR=12@15,5,2.5", "AttributeReference TYP=T30@15,6,2.5" }, Content(db, 0x40L));
            Type("Ja", "43", "25,8");
            Tool.moveAttributes();
            Assert.Equal(new[] { "AttributeReference NR=13@25,8,2.5", "AttributeReference TYP=T90@25,9,2.5" }, Content(db, 0x43L));
        }

        [Fact]
        public void AttributesOrderReordersTheDefinitionAndEveryReference()
        {
            Database db = Open();
            Type("43");
            Dialog(f => { Find<ListView>(f, "lvw").Items[1].Selected = true; Find<Button>(f, "cmd_up").PerformClick(); },
                   f => Find<Button>(f, "cmd_ok").PerformClick());
            AttributesOrder.OrderAttribs.RunToolDialog();
            Assert.Equal(new[] { "AttributeDefinition TYP", "AttributeDefinition NR" }, Content(db, "Door"));
            Assert.Equal(new[] { "AttributeReference TYP=T30@10,2,2.5", "AttributeReference NR=12@10,1,2.5" }, Content(db, 0x40L));
        }

        [Fact]
        public void AttributesToTextConvertsAllAttributesAndErasesThemWhenAsked()
        {
            Database db = Open();
            Type("Alle", "Ja");
            AttributeToText.AttributesToText();
            Assert.Empty(Content(db, "Door").Concat(Content(db, "Lamp")).Concat(Content(db, 0x40L)).Concat(Content(db, 0x76L)));
            Assert.Equal(new[] { "0.80", "1.10", "1.20", "100W", "12", "13", "2.10", "60W", "T30", "T90", "old" },
                Content(db, BlockTableRecord.ModelSpace).Where(s => s.StartsWith("DBText")).Select(s => s.Substring(7)).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void AttributesToTextOfOneReferenceKeepsItsAttributes()
        {
            Database db = Open();
            Type("51", "Gewähltes", "Ja");
            AttributeToText.AttributesToText();
            Assert.Equal(2, Content(db, 0x50L).Length);
            Assert.Equal(new[] { "DBText 1.20" }, Content(db, BlockTableRecord.ModelSpace).Where(s => s.StartsWith("DBText")));
        }

        [Fact]
        public void AttsyncXSyncsDynamicReferencesErasesOrphansAndAddsMissingAttributes()
        {
            Database db = Open();
            Type("71", "Ja", "Ja");
            Tool.AttSyncX_RunTool(false, false);
            Assert.Equal(new[] { "AttributeReference P=60W@50,1,0.5", "AttributeReference Q=@50,2,0.5" }, Content(db, 0x71L));
            Assert.Equal(new[] { "AttributeReference P=100W@60,1,0.5", "AttributeReference Q=@60,2,0.5" }, Content(db, 0x76L));
        }
    }
}
