using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using AcImageInsertAsOLE.ToolMain;
using Microsoft.Win32;
using Xunit;
using PluginTests;

namespace AcImageInsertAsOLE.Tests
{
    /// <summary>A drawing with two images of haus.png, one of plan.png and one of a file that is not loaded.</summary>
    public class JobTests
    {
        static readonly string Output, Folder = Path.Combine(Path.GetTempPath(), "AcImageInsertAsOLE.Tests");
        static readonly string AppKey = HostApplicationServices.Current.RegistryProductRootKey + @"\Applications\AcImageInsertAsOLE";

        static JobTests()
        {
            PluginTestHost.StartLicenceServer();
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey).Dispose();
            Directory.CreateDirectory(Folder);
            foreach (string image in new[] { "haus.png", "plan.png" })
                using (var bitmap = new System.Drawing.Bitmap(80, 60)) bitmap.Save(Path.Combine(Folder, image));
            Open();
            Output = PluginTestHost.Run(() => AcadHost.Program.NetLoad(typeof(Commands).Assembly.Location));
        }

        static string File(string name) => Path.Combine(Folder, name);

        static Database Open()
        {
            string drawing = File("bilder.dwg");
            System.IO.File.WriteAllText(drawing, string.Join("\n", "AcadStub drawing 1", "BlockTable", "  BlockTableRecord Name=*Model_Space",
                "    RasterImage #40 ImageDefId=#30 Position=0,0,0", "    RasterImage #41 ImageDefId=#30 Position=20,0,0",
                "    RasterImage #42 ImageDefId=#31 Position=0,20,0", "    RasterImage #43 ImageDefId=#32 Position=20,20,0",
                "DBDictionary", "  DBDictionary Key=\"ACAD_IMAGE_DICT\"",
                "    RasterImageDef #30 Key=\"haus\" SourceFileName=\"" + File("haus.png") + "\"",
                "    RasterImageDef #31 Key=\"plan\" SourceFileName=\"" + File("plan.png") + "\"",
                "    RasterImageDef #32 Key=\"alt\" SourceFileName=\"" + File("alt.png") + "\" IsLoaded=false"));
            return Application.DocumentManager.Open(drawing).Database;
        }

        static ResultBuffer Arg(string file) => new ResultBuffer(new TypedValue((int)LispDataType.Text, file));

        static ObjectId ModelSpace(Database db, Transaction tr) => ((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace];

        [Fact]
        public void LoadListsCommandsAndIsRefused()
        {
            Assert.Contains("-> Bildreferenzen in OLE-Objekte umwandeln: \"AcImageBind\"", Output);
            Assert.False(mInitialize._IsLizensiert);
            new mInitialize().Terminate();
        }

        [Fact]
        public void UnregisterRemovesTheDemandLoadKey()
        {
            new Commands().UNREGISTER();
            Assert.Null(Registry.CurrentUser.OpenSubKey(AppKey));
        }

        [Fact]
        public void LispFunctionsDoNothingForAFileThatIsNotThere()
        {
            Assert.True(new Commands().lspCopyImageToClipBoard(Arg(File("alt.png"))));
            Assert.True(new Commands().lspPasteClippedImageHandling(Arg(File("alt.png"))));
        }

        [Fact]
        public void ImageBindPastesEachFileOnceAndPutsTheFrameInPlaceOfItsImages()
        {
            Database db = Open();
            typeof(Commands).Assembly.GetType("AcImageInsertAsOLE.AcmInsertImageAsOle").GetMethod("RunImageRefToOLE").Invoke(null, null);
            string haus = File("haus.png").Replace("\\", "\\\\"), sent = AcadStub.CommandLine.ReadLine();
            Assert.Equal("(CopyImageToClipBoard \"" + haus + "\")(command \"_.pasteclip\" '(0.0 0.0 0.0))(PasteClippedImageHandling \"" + haus + "\")", sent);
            Assert.StartsWith("(CopyImageToClipBoard \"" + File("plan.png"), AcadStub.CommandLine.ReadLine());
            Assert.StartsWith("(CopyImageToClipBoard \"" + File("alt.png"), AcadStub.CommandLine.ReadLine());

            // Mono has no WPF: the copy to the clipboard ends the line; with the image it copies there the host runs the rest
            Assert.Contains("TypeLoadException", AcadHost.Lisp.Eval(sent).ToString());
            AcadHost.Program.ClipboardImage = System.Drawing.Image.FromFile(File("haus.png"));
            AcadHost.Lisp.Eval(sent.Substring(sent.IndexOf("(command")));

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var frames = new System.Collections.Generic.List<Extents3d>();
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(ModelSpace(db, tr), OpenMode.ForRead))
                    if (tr.GetObject(id, OpenMode.ForRead) is Ole2Frame frame) frames.Add(frame.GeometricExtents);
                Assert.Equal(2, frames.Count);
                Assert.True(frames[0].MinPoint == Point3d.Origin && frames[0].MaxPoint.IsEqualTo(new Point3d(80, 60, 0)));
                Assert.True(frames[1].MinPoint == new Point3d(20, 0, 0) && frames[1].MaxPoint.IsEqualTo(new Point3d(100, 60, 0)));
                Assert.True(db.GetObjectId(false, new Handle(0x40), 0).IsErased);
                Assert.False(db.GetObjectId(false, new Handle(0x42), 0).IsErased);
                DBDictionary images = (DBDictionary)tr.GetObject(((DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead)).GetAt("ACAD_IMAGE_DICT"), OpenMode.ForRead);
                Assert.False(images.Contains("haus"));
                Assert.True(images.Contains("plan"));
            }
        }
    }
}
