using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using DT_Insert_Atts;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace ElroLor.Tests
{
    /// <summary>PELVAVEL-INSERT's palette (behind the licence check) and the ungated DT-* LISP functions.</summary>
    public class InsertPaletteTests
    {
        // Model space: 2 "Tisch" (each holding 2 "Stuhl": ART Holz and Metall), 1 "Stuhl" (Holz), 1 "Lampe"; 2 xrefs.
        internal const string Drawing = @"AcadStub drawing 1
LayerTable
  LayerTableRecord Name=0
  LayerTableRecord Name=Moebel
BlockTable
  BlockTableRecord #20 Name=Stuhl
    Line StartPoint=0,0,0 EndPoint=1,0,0
    AttributeDefinition Tag=ART Position=0,1.2,0 Height=0.25 TextString=""Holz""
  BlockTableRecord #21 Name=Tisch
    Line StartPoint=0,0,0 EndPoint=2,0,0
    BlockReference Position=0.5,1,0 BlockTableRecord=#20
      AttributeReference Tag=ART TextString=""Holz"" Position=0.5,2.2,0
    BlockReference Position=1.5,1,0 BlockTableRecord=#20
      AttributeReference Tag=ART TextString=""Metall"" Position=1.5,2.2,0
  BlockTableRecord #22 Name=Lampe
    Line StartPoint=0,0,0 EndPoint=0,1,0
  BlockTableRecord #23 Name=Grundriss PathName=""grundriss.dwg""
  BlockTableRecord #24 Name=Umgebung PathName=""umgebung.dwg"" IsFromOverlayReference=true
  BlockTableRecord Name=*Model_Space
    BlockReference #30 Position=0,0,0 BlockTableRecord=#21 Layer=Moebel
    BlockReference #31 Position=10,0,0 BlockTableRecord=#21 Layer=Moebel
    BlockReference #32 Position=20,0,0 BlockTableRecord=#20
      AttributeReference Tag=ART TextString=""Holz"" Position=20,1.2,0
    BlockReference #33 Position=30,0,0 BlockTableRecord=#22
";

        internal static Database Open(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "ElroLorTest.dwg");
            File.WriteAllText(file, text);
            return CoreApp.DocumentManager.Open(file).Database;
        }

        private static ResultBuffer Args(params object[] values) =>
            new ResultBuffer(values.Select(v => new TypedValue((int)(v is string ? LispDataType.Text : LispDataType.Int16), v)).ToArray());

        /// <summary>The model space entities (read in a transaction that stays open for the test).</summary>
        internal static List<DBObject> ModelSpace(Database db)
        {
            Transaction tr = db.TransactionManager.StartTransaction();
            BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
            return ((BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead)).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).ToList();
        }

        /// <summary>A LISP result as its typed values: "(" list begin, ")" list end, ".)" dotted pair end.</summary>
        internal static string Lisp(ResultBuffer rb) => string.Join(" ", rb.AsArray().Select(v =>
            v.TypeCode == (int)LispDataType.ListBegin ? "(" : v.TypeCode == (int)LispDataType.ListEnd ? ")" : v.TypeCode == (int)LispDataType.DottedPair ? ".)" : Convert.ToString(v.Value)));

        private static List<string> Rows(Database db)
        {
            Table t = ModelSpace(db).OfType<Table>().Last();
            return Enumerable.Range(0, t.NumRows).Select(r => string.Join("|", Enumerable.Range(0, t.NumColumns).Select(c => t.TextString(r, c)))).ToList();
        }

        [Fact]
        public void BlocksGet_ListsBlocksAndFiltersByKind()
        {
            Open(Drawing);
            ResultBuffer rb = DTInsertPanelAtts.DT_Blocks_Get(Args((short)2, "", (short)0));
            Assert.Equal(new[] { "Stuhl", "Tisch", "Lampe" }, rb.AsArray().Where(v => v.TypeCode == (int)LispDataType.Text).Select(v => v.Value));
            Assert.Equal(new[] { "Tisch" }, DTInsertPanelAtts.GetBlock(1, "^T", false)[0][0]);
            Assert.Equal("( ( Tisch 21 .) )", Lisp(DTInsertPanelAtts.DT_Blocks_Get(Args((short)1, "^T", (short)2))));
            Assert.Matches(@"^\( \( \( Tisch 21 \.\) \( [0-9A-F ]+ \) \.\) \)$", Lisp(DTInsertPanelAtts.DT_Blocks_Get(Args((short)1, "^T", (short)3))));
            Assert.Equal(new[] { "Grundriss", "Umgebung" }, DTInsertPanelAtts.GetBlock(4, "", false)[0][0]);
            Assert.Equal(new[] { "*Model_Space" }, DTInsertPanelAtts.GetBlock(6, "", false)[0][0]);
            Assert.Contains("*Paper_Space", DTInsertPanelAtts.GetBlock(5, "", false)[0][0]);
        }

        [Fact]
        public void PartsList_CountsNestedReferencesPerAttributeValue()
        {
            Database db = Open(Drawing);
            AcadStub.CommandLine.Send("50,0");
            new BlockAttribValCounter().Test(new List<string> { "Stuhl", "Tisch" }, false, true, true, false, false, 1, 2, 0, -1, "", new System.Collections.Hashtable(), 2.5, false, 2.5, false);
            Assert.Equal(new[] { "Stückliste(inkl. verschachtelte Elemente)||", "Symbol|Blockname|Stück(Anzahl)", "|Stuhl|5", "|Tisch|2" }, Rows(db));

            AcadStub.CommandLine.Send("50,50");
            new BlockAttribValCounter().Test(new List<string> { "Stuhl" }, false, true, false, true, false, 0, 1, -1, 2, "", new System.Collections.Hashtable { { "Holz", "Eiche" } }, 2.5, false, 2.5, false);
            Assert.Equal(new[] { "Stuhl / ART=Holz|1|Eiche" }, Rows(db).Skip(2));
        }

        [Fact]
        public void Palette_HidesSelectsInsertsAndSkipsInsertOnEscape()
        {
            Database db = Open(Drawing);
            BlockListe palette = new BlockListe();
            CheckedListBox list = (CheckedListBox)typeof(BlockListe).GetField("clst_Blocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(palette);
            list.Items.Add("Lampe", true);
            Action<string> click = name => typeof(BlockListe).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(palette, new object[] { null, null });

            click("cmd_HideSelected_Click");
            Assert.False(((Entity)ModelSpace(db).Last()).Visible);

            list.SelectedIndex = list.Items.Add("Tisch");
            click("cmd_Select_Click");
            AcadHost.Lisp.Eval(AcadStub.CommandLine.ReadLine());
            Assert.Equal(new[] { "30", "31" }, CoreApp.DocumentManager.MdiActiveDocument.Editor.SelectImplied().Value.GetObjectIds().Select(id => id.Handle.ToString()));

            list.Items.Add("Stuhl", true);
            AcadStub.CommandLine.Send("ESC");
            AcadStub.CommandLine.Send("40,0");
            click("cmd_ok_Click_Insert");
            BlockReference added = ModelSpace(db).OfType<BlockReference>().Last();
            Assert.Equal(new Point3d(40, 0, 0), added.Position);
            Assert.Equal("Stuhl", added.Name);
            Assert.Single(added.AttributeCollection);
        }

        [Fact]
        public void Palette_ExportsAValueOfALoneMinusSignToExcelAsText()
        {
            Open(Drawing.Replace("\"Holz\" Position=20", "\"-\" Position=20"));
            BlockListe palette = new BlockListe();
            T Field<T>(string name) => (T)typeof(BlockListe).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(palette);
            Field<ComboBox>("com_Trennzeichen").SelectedIndex = 1;
            Field<CheckBox>("chk_XLS").Checked = true;
            Field<CheckedListBox>("clst_Blocks").Items.Add("Stuhl", true);
            typeof(BlockListe).GetMethod("cmd_export_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(palette, new object[] { null, null });
            Microsoft.Office.Interop.Excel.Workbook book = new Microsoft.Office.Interop.Excel.ApplicationClass().ActiveWorkbook;
            try
            {
                Assert.Equal("-", ((Microsoft.Office.Interop.Excel.Worksheet)book.ActiveSheet).Cells[3, 2].Value2);
            }
            finally { book.Close(false, Type.Missing, Type.Missing); }
        }
    }
}
