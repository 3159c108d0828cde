using System;
using System.IO;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcElreVexTools.ToolMain;
using Xunit;
using PluginTests;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AcElreVexTools.Tests
{
    /// <summary>A height mark typed by hand: its attribute holds no field and so has no extension dictionary.</summary>
    public class HeightMarkWithoutFieldTests
    {
        static HeightMarkWithoutFieldTests() => RuntimeHelpers.RunClassConstructor(typeof(JobTests).TypeHandle);

        [Fact]
        public void AMarkWithoutFieldIsRewrittenFromItsOwnTextAlongWithTheOthers()
        {
            string file = Path.Combine(Path.GetTempPath(), "AcElreVexTools.HeightMarkWithoutField.dwg");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "elrevex.dwg"), file, true);
            Database db = Application.DocumentManager.Open(file).Database;
            ObjectId mark;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                BlockReference br = new BlockReference(new Point3d(60, 3.25, 0), bt["A-AL-KOTE_#-G"]);
                ms.AppendEntity(br);
                tr.AddNewlyCreatedDBObject(br, true);
                AttributeReference ar = new AttributeReference { Tag = "KOTE", TextString = "3,25", Position = new Point3d(60.7, 3.35, 0), Height = 0.25 };
                br.AttributeCollection.AppendAttribute(ar);
                tr.AddNewlyCreatedDBObject(ar, true);
                mark = ar.ObjectId;
                tr.Commit();
            }

            PluginTestHost.Run(new Commands().KOTENTEXTUPDATE);

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Assert.Equal("+ 3.25", ((AttributeReference)tr.GetObject(mark, OpenMode.ForRead)).TextString);
                Assert.Equal("+ 2.755", ((DBText)tr.GetObject(db.GetObjectId(false, new Handle(0x71), 0), OpenMode.ForRead)).TextString);
            }
        }
    }
}
