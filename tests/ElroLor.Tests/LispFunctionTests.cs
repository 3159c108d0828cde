using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using DT_Insert_Atts;
using Xunit;

namespace ElroLor.Tests
{
    /// <summary>The DT-* LISP functions, HDDINFO, and the gated screenshot and progress functions.</summary>
    public class LispFunctionTests
    {
        private static ResultBuffer Args(params object[] values) =>
            new ResultBuffer(values.Select(v => v is TypedValue t ? t : new TypedValue((int)(v is string ? LispDataType.Text : LispDataType.Int16), v)).ToArray());
        private static string[] Texts(ResultBuffer rb) => rb.AsArray().Where(v => v.TypeCode == (int)LispDataType.Text).Select(v => (string)v.Value).ToArray();

        [Fact]
        public void StringHashAndPolygonFunctions()
        {
            Assert.Equal("8827A41122A5028B9808C7BF84B9FCF6", DTInsertPanelAtts.DT_MD5(Args("abc", "DEF")));
            Assert.Equal("00042", DTInsertPanelAtts.DT_String_PadLeft(Args("42", "0", (short)5)));
            Assert.Equal("ab..", DTInsertPanelAtts.DT_String_PadRight(Args("ab", ".", (short)4)));
            Assert.Equal(new[] { "a", "b", "", "c" }, Texts(DTInsertPanelAtts.DT_String_Split(Args("a;b;;c", ";"))));
            Func<double, bool> inside = x => DTInsertPanelAtts.DT_Curve_IsPointInside(Args(new TypedValue((int)LispDataType.ListBegin, -1),
                new TypedValue((int)LispDataType.Point2d, new Point2d(0, 0)), new TypedValue((int)LispDataType.Point2d, new Point2d(10, 0)),
                new TypedValue((int)LispDataType.Point2d, new Point2d(10, 10)), new TypedValue((int)LispDataType.ListEnd, -1),
                new TypedValue((int)LispDataType.Point3d, new Point3d(x, 2, 0))));
            Assert.True(inside(8));
            Assert.False(inside(1));
        }

        [Fact]
        public void IniFunctionsReadAndWrite()
        {
            string ini = Path.Combine(Path.GetTempPath(), "ElroLorTest.ini");
            File.WriteAllText(ini, "[Allgemein]\nName=Mustermann\n\nOrt=Berlin;Kommentar\n[Pfade]\n");
            Assert.Equal(new[] { "Allgemein", "Pfade" }, Texts(DTInsertPanelAtts.DT_INI_ReadSections(Args(ini))));
            Assert.Equal(new[] { "Name", "Ort" }, Texts(DTInsertPanelAtts.DT_INI_ReadKeys(Args(ini, "Allgemein"))));
            Assert.Equal("Berlin", DTInsertPanelAtts.DT_INI_ReadKey(Args(ini, "Allgemein", "Ort")));
            new DTInsertPanelAtts().DT_INI_WriteKey(Args(ini, "Pfade", "Ausgabe", "/tmp/aus"));
            Assert.Equal("( ( Allgemein ( ( Name Mustermann .) ( Ort Berlin .) ) .) ( Pfade ( ( Ausgabe /tmp/aus .) ) .) )", InsertPaletteTests.Lisp(DTInsertPanelAtts.DT_INI_ReadComplete(Args(ini))));
        }

        [Fact]
        public void IniFunctionsGiveEmptyListsForAMissingFile()
        {
            string ini = Path.Combine(Path.GetTempPath(), "ElroLorTest.Fehlt.ini");
            File.Delete(ini);
            // The warning box on the missing file is closed.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(f => f.GetType().Name.Contains("MessageBox"))?.Close();
            timer.Start();
            try
            {
                Assert.Equal("( )", InsertPaletteTests.Lisp(DTInsertPanelAtts.DT_INI_ReadSections(Args(ini))));
                Assert.Equal("( )", InsertPaletteTests.Lisp(DTInsertPanelAtts.DT_INI_ReadKeys(Args(ini, "Allgemein"))));
            }
            finally { timer.Stop(); }
        }

        [Fact]
        public void SystemFunctionsAndHddInfo()
        {
            InsertPaletteTests.Open(InsertPaletteTests.Drawing);
            Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", Texts(DTInsertPanelAtts.DT_SYS_GetMacAdress(null))[0]);
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { DTInsertPanelAtts.HDDinfo(); } finally { Console.SetOut(console); }
            Assert.Contains("Drive(1)", output.ToString());
        }

        [Fact]
        public void ScreenshotsWrittenInTheirFormat_GatedFunctionsRefuseWithoutLicence()
        {
            InsertPaletteTests.Open(InsertPaletteTests.Drawing);
            string bmp = Path.Combine(Path.GetTempPath(), "ElroLorShot.bmp"), jpg = Path.ChangeExtension(bmp, ".jpg");
            Assert.True(PrineBex.Tools.ScreenShot.Tool.RunTool(AcObjectExtensions._ScreenShot.BildFormat.BMP, bmp, 32, 0));
            Assert.True(PrineBex.Tools.ScreenShot.Tool.RunTool(AcObjectExtensions._ScreenShot.BildFormat.Jpg, jpg, 32, 80));
            Assert.Equal(new byte[] { 0x42, 0x4D }, File.ReadAllBytes(bmp).Take(2));
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg).Take(2));

            var lisp = new PrineBex.Tools.ScreenShot.Commands();
            Assert.False(lisp.lspScreenShotByCurrentBMP(Args(bmp, (short)32)));
            Assert.False(lisp.lspProgressbarInit(Args("Arbeit", (short)3)));
        }
    }
}
