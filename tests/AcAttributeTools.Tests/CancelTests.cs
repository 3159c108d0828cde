using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace AcAttributeTools.Tests
{
    public partial class JobTests
    {
        [Fact]
        public void EscAtTheKeepAsTextQuestionOfAttributeDeleteChangesNothing()
        {
            Database db = Open();
            Type("41", "Gewähltes", "ESC");
            DeleteAttribute.AttributeDelete();
            Assert.Equal(new[] { "AttributeDefinition NR", "AttributeDefinition TYP" }, Content(db, "Door"));
            Assert.Equal(new[] { "AttributeReference NR=12@10,1,2.5", "AttributeReference TYP=T30@10,2,2.5" }, Content(db, 0x40L));
            Assert.DoesNotContain(Content(db, BlockTableRecord.ModelSpace), s => s.StartsWith("DBText"));
        }

        [Fact]
        public void EscWhileDraggingTheAttributesLeavesThemWhereTheyAre()
        {
            Database db = Open();
            Tool._cfg = null;
            Type("41", "42", "", "ESC", "ESC");
            Tool.moveAttributes();
            Assert.Equal(new[] { "AttributeReference NR=12@10,1,2.5", "AttributeReference TYP=T30@10,2,2.5" }, Content(db, 0x40L));
        }
    }
}
