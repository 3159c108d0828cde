using AcObjectExtensions.StatusDialog;
using Xunit;

namespace AcLayerFilterImport.Tests
{
    /// <summary>The status window's overall progress.</summary>
    public class StatusWindowStepTests
    {
        [Fact]
        public void StatusWindow_TakesMoreStepsThanItems()
        {
            using (StatusWindow window = new StatusWindow("Titel", "Was", "Zeichnungen"))
            {
                window.AddItem("a.dwg");
                window.PerformStep();
                Assert.Null(Record.Exception(() => window.PerformStep(true)));
            }
        }
    }
}
