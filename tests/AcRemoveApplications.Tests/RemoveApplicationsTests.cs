using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcRemoveApplications.Tests
{
    /// <summary>_AcRemoveApplications behind its licence check, its batch step on a side drawing, and the AEC variant.</summary>
    public class RemoveApplicationsTests
    {
        // RegApps of AutoCAD, AEC and three foreign applications; foreign XData on a layer, a block, entities (one on a
        // locked layer); foreign, ACAD, AEC and ASE dictionaries and one holding an object of an unloaded class.
        internal const string Drawing = @"AcadStub drawing 1
RegAppTable
  RegAppTableRecord Name=ACAD
  RegAppTableRecord Name=ACAD_PSEXT
  RegAppTableRecord Name=AEC_PROPS
  RegAppTableRecord Name=FOREIGNAPP
  RegAppTableRecord Name=OTHERAPP
  RegAppTableRecord Name=UNUSEDAPP
LayerTable
  LayerTableRecord Name=0
  LayerTableRecord Name=Walls XData=[1001:""FOREIGNAPP"";1000:""layer"";1001:""ACAD"";1000:""kept""]
  LayerTableRecord Name=Locked IsLocked=true
BlockTable
  BlockTableRecord #20 Name=Door XData=[1001:""OTHERAPP"";1070:7]
    Line StartPoint=0,0,0 EndPoint=1,0,0 XData=[1001:""OTHERAPP"";1000:""in block""]
  BlockTableRecord Name=*Model_Space
    Line StartPoint=0,0,0 EndPoint=10,0,0 Layer=Walls XData=[1001:""FOREIGNAPP"";1000:""a"";1001:""AEC_PROPS"";1000:""b""]
    Circle Center=5,5,0 Radius=2 Layer=Locked XData=[1001:""FOREIGNAPP"";1040:2.5;1001:""ACAD_PSEXT"";1000:""c""]
    BlockReference Position=3,0,0 BlockTableRecord=#20
DBDictionary
  DBDictionary Key=""ACAD_GROUP""
  DBDictionary Key=""ACAD_DGNLINESTYLECOMP""
  DBDictionary Key=""FOREIGN_SETTINGS""
    Xrecord Key=""CONFIG"" Data=[1:""value""]
  DBDictionary Key=""ACDB_RECOMPOSE_DATA""
    ZombieObject Key=""LOST""
  DBDictionary Key=""AEC_VARS""
  DBDictionary Key=""ASE_INDEX""
";

        internal static string Write(string name)
        {
            string file = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(file, Drawing);
            return file;
        }

        private static Database OpenActive() => CoreApp.DocumentManager.Open(Write("AcRemoveApplicationsTest.dwg")).Database;

        /// <summary>Names of the RegApps, the NOD keys, the XData of named objects and whether layer Locked is locked.</summary>
        internal static string State(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Func<ObjectId, DBObject> get = id => tr.GetObject(id, OpenMode.ForRead);
                string XD(DBObject o) => o.XData == null ? "-" : string.Join(",", o.XData.AsArray().Select(v => v.Value));
                var apps = ((RegAppTable)get(db.RegAppTableId)).Cast<ObjectId>().Select(id => ((SymbolTableRecord)get(id)).Name);
                var keys = ((DBDictionary)get(db.NamedObjectsDictionaryId)).Cast<DBDictionaryEntry>().Select(e => e.Key);
                LayerTable lt = (LayerTable)get(db.LayerTableId);
                BlockTable bt = (BlockTable)get(db.BlockTableId);
                BlockTableRecord door = (BlockTableRecord)get(bt["Door"]);
                var ms = ((BlockTableRecord)get(bt[BlockTableRecord.ModelSpace])).Cast<ObjectId>().Select(get);
                return string.Join(" ", apps) + " | " + string.Join(" ", keys) + " | " + XD(get(lt["Walls"])) + " " + XD(door) + " "
                    + XD(get(door.Cast<ObjectId>().First())) + " " + string.Join(" ", ms.Select(XD)) + " | " + ((LayerTableRecord)get(lt["Locked"])).IsLocked;
            }
        }

        [Fact]
        public void RunTool_StripsForeignApplicationsOfTheActiveDrawing()
        {
            Database db = OpenActive();
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { Tool.RunTool(); }
            finally { Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); }

            Assert.Equal("ACAD ACAD_PSEXT AEC_PROPS | ACAD_GROUP ACAD_LAYOUT ACAD_PLOTSETTINGS ACAD_PLOTSTYLENAME ASE_INDEX | ACAD,kept - - AEC_PROPS,b ACAD_PSEXT,c - | True", State(db));
            Assert.Contains("Registered applications being purged: \n\"FOREIGNAPP\" \n\"OTHERAPP\" \n\"UNUSEDAPP\" ", output.ToString());
            Assert.Contains("Founded Dictionaries by Applications:\nACAD_DGNLINESTYLECOMP\nACAD_GROUP\nACAD_LAYOUT\nACAD_PLOTSETTINGS\nACAD_PLOTSTYLENAME\nAEC_VARS\nASE_INDEX\nFOREIGN_SETTINGS", output.ToString());
        }

        [Fact]
        public void RunTool_OnASideDrawing_LeavesTheActiveDrawingAlone()
        {
            Database active = OpenActive();
            string before = State(active);
            Database side = new Database(false, true);
            side.ReadDwgFile(Write("AcRemoveApplicationsSide.dwg"), FileShare.Read, true, "");

            Tool.RunTool(side);

            Assert.Equal(before, State(active));
            Assert.Equal("ACAD ACAD_PSEXT AEC_PROPS | ACAD_GROUP ACAD_LAYOUT ACAD_PLOTSETTINGS ACAD_PLOTSTYLENAME ASE_INDEX | ACAD,kept - - AEC_PROPS,b ACAD_PSEXT,c - | True", State(side));
        }

        [Fact]
        public void AecVariant_KeepsAecDictionariesAndZombieHolders()
        {
            Database db = OpenActive();

            AcRemoveApplicationsAEC.Tool.RunTool();

            Assert.Equal("ACAD ACAD_PSEXT AEC_PROPS | ACAD_GROUP ACAD_LAYOUT ACAD_PLOTSETTINGS ACAD_PLOTSTYLENAME ACDB_RECOMPOSE_DATA AEC_VARS ASE_INDEX | ACAD,kept - - AEC_PROPS,b ACAD_PSEXT,c - | True", State(db));
        }

        [Fact]
        public void AecVariant_OnASideDrawing_LeavesTheActiveDrawingAlone()
        {
            Database active = OpenActive();
            string before = State(active);
            Database side = new Database(false, true);
            side.ReadDwgFile(Write("AcRemoveApplicationsAecSide.dwg"), FileShare.Read, true, "");

            AcRemoveApplicationsAEC.Tool.RunTool(side);

            Assert.Equal(before, State(active));
            Assert.Equal("ACAD ACAD_PSEXT AEC_PROPS | ACAD_GROUP ACAD_LAYOUT ACAD_PLOTSETTINGS ACAD_PLOTSTYLENAME ACDB_RECOMPOSE_DATA AEC_VARS ASE_INDEX | ACAD,kept - - AEC_PROPS,b ACAD_PSEXT,c - | True", State(side));
        }
    }
}
