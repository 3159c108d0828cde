using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AcObjectExtensions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.LayerManager;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcLayerFilterImport.Tests
{
    /// <summary>AcLayerFilterImport and AcLayerFilterList behind their licence check, and the status window LISP functions.</summary>
    public class LayerFilterImportTests
    {
        // A property filter with a nested one, a layer group of two layers and a filter the target holds too.
        private const string Source = @"AcadStub drawing 1
Database LayerFilters=(""All"","""",[(""Waende"",""NAME==\""W*\"""",[(""Rot"",""COLOR==\""1\"""",[])]);(""Moebel"",[#12;#13],[]);(""Leer"",""NAME==\""X*\"""",[])])
LayerTable
  LayerTableRecord #10 Name=0
  LayerTableRecord #11 Name=Wand-Aussen Color=1
  LayerTableRecord #12 Name=Tisch
  LayerTableRecord #13 Name=Stuhl
";
        private const string Target = @"AcadStub drawing 1
Database LayerFilters=(""All"","""",[(""Leer"",""NAME==\""Y*\"""",[])])
LayerTable
  LayerTableRecord Name=0
  LayerTableRecord Name=Tisch
";

        private static string Write(string name, string text)
        {
            string file = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(file, text);
            return file;
        }

        // Nested filters by name: the import adds them in the order of a Hashtable.
        private static string Tree(LayerFilter f) =>
            f.Name + (f is LayerGroup g ? "[" + g.LayerIds.Count + "]" : "") + (f.NestedFilters.Count == 0 ? "" : "(" + string.Join(",", f.NestedFilters.Cast<LayerFilter>().Select(Tree).OrderBy(t => t)) + ")");

        [Fact]
        public void List_PrintsTheFilterTreeIndented()
        {
            CoreApp.DocumentManager.Open(Write("LayerFilterSource.dwg", Source));
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { Tool.RunLayerFilterListe(); }
            finally { Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); }

            Assert.Equal("\n->Waende\n\t->Rot\n->Moebel\n->Leer", output.ToString());
        }

        [Fact]
        public void Import_AddsTheMissingFiltersWithGroupsOfTheLayersAtHand()
        {
            Database db = CoreApp.DocumentManager.Open(Write("LayerFilterTarget.dwg", Target)).Database;
            AcadStub.CommandLine.Send("Nein");
            acMain.acMain._myInit();

            typeof(Tool).GetMethod("ImportLayerFilterFromDrawing", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Write("LayerFilterSource.dwg", Source) });

            Assert.Equal("All(Leer,Moebel[1],Waende(Rot))", Tree(db.LayerFilters.Root));
            Assert.Equal("(command \"_.audit\" \"_y\")", AcadStub.CommandLine.ReadLine());
        }

        [Fact]
        public void FilterDelete_WithNestedFilters_RemovesTheWholeBranch()
        {
            Database db = CoreApp.DocumentManager.Open(Write("LayerFilterSource.dwg", Source)).Database;

            db.dtLayerFilterByNameDelete("Waende", true);

            Assert.Equal("All(Leer,Moebel[2])", Tree(db.LayerFilters.Root));
        }

        [Fact]
        public void FilterAdd_UnderAMissingParentPath_AddsNothing()
        {
            Database db = CoreApp.DocumentManager.Open(Write("LayerFilterSource.dwg", Source)).Database;

            db.dtLayerFilterByNameAdd("Neu", new List<string> { "Fehlt" }, new List<string> { "N*" });

            Assert.Equal("All(Leer,Moebel[2],Waende(Rot))", Tree(db.LayerFilters.Root));
        }

        [Fact]
        public void StatusWindow_IsDrivenByLispArguments()
        {
            CoreApp.DocumentManager.Open(Write("LayerFilterTarget.dwg", Target));
            ResultBuffer texts = new ResultBuffer(new TypedValue((int)LispDataType.Text, "a.dwg"), new TypedValue((int)LispDataType.Text, "b.dwg"));
            ResultBuffer t = new ResultBuffer(new TypedValue((int)LispDataType.T_atom));

            Assert.True(StatusDialogByLisp.SD_Initialize(new ResultBuffer(new TypedValue((int)LispDataType.Text, "Titel"), new TypedValue((int)LispDataType.Text, "Was"), new TypedValue((int)LispDataType.Text, "Zeichnungen"))));
            Assert.True(StatusDialogByLisp.SD_AddItem_List(texts));
            Assert.True(StatusDialogByLisp.SD_PerformStep(new ResultBuffer(new TypedValue((int)LispDataType.Nil))));
            Assert.True(StatusDialogByLisp.SD_Close(t));
            Assert.False(StatusDialogByLisp.SD_PerformStep(t));
        }
    }
}
