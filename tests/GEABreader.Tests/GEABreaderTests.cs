using System.IO;
using System.Linq;
using GEABreader;
using GEABreader.BindingModel;
using Xunit;

namespace GEABreader.Tests
{
    public class GEABreaderTests
    {
        [Fact]
        public void ReadsX86IntoModel()
        {
            GEABxml gaeb = GEABxml.Load("Strassenbau.X86");
            GenericGaebItem root = gaeb.LoadAsGenericGaebItem();
            Assert.Equal("Euro", root.Currency);
            Assert.Equal(new[] { "01", "02" }, root.Items.Select(i => i.RNoPartComplete));
        }
    }
}
