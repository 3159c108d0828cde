using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using AcDeleteInvisibleObjects;
using AcDeleteInvisibleObjects.ToolMain;
using Microsoft.Win32;
using Xunit;
using static PluginTests.PluginTestHost;

namespace AcDeleteInvisibleObjects.Tests
{
    public class JobTests
    {
        static readonly string Output, Loader;
        static readonly string AppKey = HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\AcDeleteInvisibleObjects";

        // NETLOAD as the host does it: the product key, an open drawing, the licence server stand-in as proxy.
        static JobTests()
        {
            StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Application.DocumentManager.Open(Drawing());
            Output = Run(() => AcadHost.Program.NetLoad(typeof(mInitialize).Assembly.Location));
            using (RegistryKey app = Registry.CurrentUser.OpenSubKey(AppKey)) Loader = (string)app.GetValue("LOADER");
        }

        static string Drawing()
        {
            string file = Path.Combine(Path.GetTempPath(), "AcDeleteInvisibleObjects.Tests.dwg");
            File.WriteAllText(file, string.Join("\n", "AcadStub drawing 1", "BlockTable",
                "  BlockTableRecord #20 Name=Door", "    Line StartPoint=0,0,0 EndPoint=1,0,0", "    Circle Center=0,0,0 Radius=0.5 Visible=false",
                "  BlockTableRecord Name=*Model_Space", "    Circle Center=5,5,0 Radius=2", "    Line StartPoint=0,0,0 EndPoint=10,0,0 Visible=false",
                "    Line StartPoint=0,1,0 EndPoint=10,1,0 Visible=false", "    BlockReference Position=3,0,0 BlockTableRecord=#20",
                "  BlockTableRecord Name=*Paper_Space", "    Line StartPoint=0,0,0 EndPoint=5,5,0", "    Circle Center=1,1,0 Radius=1 Visible=false"));
            return file;
        }

        [Fact]
        public void NetloadRegistersDemandLoadingListsCommandsAndIsRefusedByTheLicenceServer()
        {
            Assert.EndsWith("AcDeleteInvisibleObjects.dll", Loader);
            Assert.Contains("\"LizenzInfo-AcDeleteInvisibleObjects\"", Output);
            Assert.False(mInitialize._IsLizensiert);
            Assert.Equal(-1, PrisaLor.License.getToolId(mInitialize._ToolName, mInitialize._AutoCADVersion));
            new mInitialize().Terminate();
        }

        [Fact]
        public void RibbonButtonIsMadeWhenIdleAndPressingItSendsItsCommand()
        {
            Assert.Contains("Ribbon-Button erzeugt für: AcDeleteInvisibleObjects", Run(() => Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseIdle()));
            AcadHost.Program.ArgumentTyped = true;
            AcadStub.CommandLine.Push(new[] { "AcDeleteInvisibleObjects" });
            AcadHost.Program.RunCommand("RIBBON");
            Assert.Equal("AcDeleteInvisibleObjects", AcadStub.CommandLine.ReadLine());
        }

        [Fact]
        public void UnregisterRemovesTheDemandLoadKey()
        {
            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(AppKey));
        }

        [Fact]
        public void RunToolErasesInvisibleEntitiesOfAllSpacesAndBlocks()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Action runTool = () => typeof(Commands).Assembly.GetType("AcDeleteInvisibleObjects.Tool").GetMethod("RunTool", new[] { typeof(bool), typeof(bool) }).Invoke(null, new object[] { false, false });
            Assert.Contains("8 Objekte untersucht! 4 unsichtbare Objekte gelöscht.", Run(runTool));
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                var entities = bt.Cast<ObjectId>().SelectMany(b => ((BlockTableRecord)tr.GetObject(b, OpenMode.ForRead)).Cast<ObjectId>()).Select(e => (Entity)tr.GetObject(e, OpenMode.ForRead)).ToList();
                Assert.Equal(4, entities.Count);
                Assert.All(entities, e => Assert.True(e.Visible));
            }
            Assert.Contains("4 Objekte untersucht! 0 unsichtbare Objekte gelöscht.", Run(runTool));
        }

        [Fact]
        public void StandardConfigIsWrittenBesideTheAssembly()
        {
            File.Delete(ConfigTemplate.StandardConfigFullName);
            new ConfigTemplate(true);
            Assert.Contains("<ConfigTemplate", File.ReadAllText(ConfigTemplate.StandardConfigFullName));
        }

        [Fact]
        public void LispFunctionReturnsAnEmptyStringForEveryCallForm()
        {
            Assert.Equal("", Commands.lspBlockElementsToLayer(new ResultBuffer(new TypedValue(5005, "E"), new TypedValue(5005, "L"), new TypedValue(5003, (short)3))));
            Assert.Equal("", Commands.lspBlockElementsToLayer(null));
        }
    }
}
