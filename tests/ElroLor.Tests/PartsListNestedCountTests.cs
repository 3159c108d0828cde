using System.Reflection;
using DT_Insert_Atts;
using Xunit;
using static ElroLor.Tests.InsertPaletteTests;

namespace ElroLor.Tests
{
    /// <summary>The palette's parts list count of a block with nested references.</summary>
    public class PartsListNestedCountTests
    {
        [Fact]
        public void NestedCount_AddsTheModelSpaceReferencesOnce()
        {
            // Model space: 4 "Stuhl" and 3 "Tafel" with 2 "Stuhl" each; "Regal" and "Bank" (with a "Stuhl") only in paper space.
            Open(@"AcadStub drawing 1
BlockTable
  BlockTableRecord #20 Name=Stuhl
    Line StartPoint=0,0,0 EndPoint=1,0,0
  BlockTableRecord #21 Name=Tafel
    BlockReference Position=0,0,0 BlockTableRecord=#20
    BlockReference Position=1,0,0 BlockTableRecord=#20
  BlockTableRecord #22 Name=Regal
    BlockReference Position=0,0,0 BlockTableRecord=#20
  BlockTableRecord #23 Name=Bank
    BlockReference Position=0,0,0 BlockTableRecord=#20
  BlockTableRecord Name=*Paper_Space
    BlockReference Position=0,0,0 BlockTableRecord=#22
    BlockReference Position=5,0,0 BlockTableRecord=#23
  BlockTableRecord Name=*Model_Space
    BlockReference Position=0,0,0 BlockTableRecord=#20
    BlockReference Position=2,0,0 BlockTableRecord=#20
    BlockReference Position=4,0,0 BlockTableRecord=#20
    BlockReference Position=6,0,0 BlockTableRecord=#20
    BlockReference Position=10,0,0 BlockTableRecord=#21
    BlockReference Position=20,0,0 BlockTableRecord=#21
    BlockReference Position=30,0,0 BlockTableRecord=#21
");
            MethodInfo count = typeof(BlockListe).GetMethod("DT_Blocks_CountGet", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(10, count.Invoke(new BlockListe(), new object[] { "Stuhl", true }));
            Assert.Equal(4, count.Invoke(new BlockListe(), new object[] { "Stuhl", false }));
        }
    }
}
