using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace AcAttributeTools.Tests
{
    public partial class JobTests
    {
        [Fact]
        public void AttsyncXKeepsTheHeightOfAScaledReference()
        {
            Database db = Open();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockReference br = (BlockReference)tr.GetObject(db.GetObjectId(false, new Handle(0x50), 0), OpenMode.ForWrite);
                br.ScaleFactors = new Scale3d(2);
                foreach (ObjectId id in br.AttributeCollection) ((AttributeReference)tr.GetObject(id, OpenMode.ForWrite)).Height = 1.0;
                tr.Commit();
            }
            Type("50", "Nein", "Nein");
            Tool.AttSyncX_RunTool(false, false);
            Assert.Equal(new[] { "AttributeReference W=1.20@30,1,1", "AttributeReference H=2.10@30,2,1" }, Content(db, 0x50L));
            Assert.Equal(new[] { "AttributeReference W=0.80@40,1,0.5", "AttributeReference H=1.10@40,2,0.5" }, Content(db, 0x53L));
        }
    }
}
