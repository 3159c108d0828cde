using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using TelteRa.pxRegistry;
using Xunit;

namespace TelteRa.Tests
{
    public class PX_RegistryReadTests
    {
        [Fact]
        public void WritesDefaultsOnFirstStartAndReadsSavedSettingsBack()
        {
            const string version = "pipeXPRESS_Test";
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\FenveRen\" + version, false);
            int messages = 0;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { messages++; f.Close(); } };
            timer.Start();

            var first = new PX_RegistryRead(version);
            Assert.Equal("L-05", first.RegLayers.GetOrCreateLayerByNummer(5).Name);
            Assert.Equal(32, first.MKLausReg.Count);
            first.PREFIX = "R-";
            first.RegLayers.SetLayerName(16, "R-16");
            first.MKLausReg["777"] = new Hashtable { { "BEZEICHNUNG", "Test" } };
            Assert.True(first.SaveSettingsToRegistry());

            var second = new PX_RegistryRead(version);
            timer.Stop();
            Assert.Equal(1, messages);
            Assert.Equal("R-", second.PREFIX);
            Assert.Equal("R-16", second.RegLayers.GetOrCreateLayerByNummer(16).Name);
            Assert.Equal(-16728065, second.RegLayers.GetOrCreateLayerByNummer(3).Color);
            Assert.Equal("Test", ((Hashtable)second.MKLausReg["777"])["BEZEICHNUNG"]);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\FenveRen\" + version);
        }
    }
}
