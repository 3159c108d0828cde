using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AcAttributeTools.Tests
{
    /// <summary>A block placed inside another block: new attributes go to its references, not to those of the outer block.</summary>
    public class NestedBlockAttributeTests
    {
        static NestedBlockAttributeTests() => RuntimeHelpers.RunClassConstructor(typeof(JobTests).TypeHandle);

        // Door with one reference in model space and one inside the block Wall, Wall with a reference, Window.
        static Database Open()
        {
            string file = Path.Combine(Path.GetTempPath(), "AcAttributeTools.Nested." + Guid.NewGuid().ToString("N") + ".dwg");
            File.WriteAllText(file, string.Join("\n", "AcadStub drawing 1", "BlockTable",
                "  BlockTableRecord #20 Name=Door", "    AttributeDefinition Tag=NR Position=0,1,0 Height=0.25",
                "  BlockTableRecord #30 Name=Window", "    AttributeDefinition Tag=W Position=0,2,0 Height=0.5",
                "  BlockTableRecord #80 Name=Wall", "    Line StartPoint=0,0,0 EndPoint=5,0,0",
                "    BlockReference #81 Position=1,0,0 BlockTableRecord=#20", "      AttributeReference #82 Tag=NR TextString=\"7\" Position=1,1,0",
                "  BlockTableRecord Name=*Model_Space",
                "    BlockReference #40 Position=10,0,0 BlockTableRecord=#20", "      AttributeReference #41 Tag=NR TextString=\"12\" Position=10,1,0",
                "    BlockReference #50 Position=30,0,0 BlockTableRecord=#30", "      AttributeReference #51 Tag=W TextString=\"1.20\" Position=30,2,0",
                "    BlockReference #90 Position=50,0,0 BlockTableRecord=#80"));
            return AcadApp.DocumentManager.Open(file).Database;
        }

        static string[] Tags(Database db, long reference)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockReference br = (BlockReference)tr.GetObject(db.GetObjectId(false, new Handle(reference), 0), OpenMode.ForRead);
                return br.AttributeCollection.Cast<ObjectId>().Where(id => !id.IsErased).Select(id => ((AttributeReference)tr.GetObject(id, OpenMode.ForRead)).Tag).ToArray();
            }
        }

        [Fact]
        public void AttributeAddLeavesTheReferencesOfTheOuterBlockAlone()
        {
            Database db = Open();
            AcadStub.CommandLine.Push(new[] { "40", "50" });
            AddAttribute.AddAttributes();
            Assert.Equal(new[] { "NR", "W" }, Tags(db, 0x40));
            Assert.Equal(new[] { "NR", "W" }, Tags(db, 0x81));
            Assert.Empty(Tags(db, 0x90));
        }
    }
}
