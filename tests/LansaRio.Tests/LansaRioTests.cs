using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

namespace LansaRio.Tests
{
    public class LansaRioTests
    {
        [Fact]
        public void FileOpenDialogReturnsTheChosenFileOrEmptyOnCancel()
        {
            string file = Path.Combine(Path.GetTempPath(), "lansario.dwg");
            File.WriteAllText(file, "x");
            bool cancel = false;
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.AcceptButton != null);
                if (f == null) return;
                if (cancel) { f.CancelButton.PerformClick(); return; }
                FileName(f).Text = file;
                f.AcceptButton.PerformClick();
            };
            timer.Start();
            Assert.Equal(file, new FileHandling().FileOpenDialog("dwg", true));
            cancel = true;
            Assert.Equal("", new FileHandling().FileOpenDialog("dwg", true));
            timer.Stop();
        }

        static Control FileName(Control c)
        {
            if (c is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDown) return c;
            return c.Controls.Cast<Control>().Select(FileName).FirstOrDefault(x => x != null);
        }

        [Fact]
        public void ReDimGrowsAnArrayByOneKeepingItsItems()
        {
            var redim = new ReDim();
            Assert.Equal(new[] { "a", "b", null }, redim.ReDimToString(new[] { "a", "b" }));
            Assert.Equal(ObjectId.Null, redim.ReDimToObjectId(new ObjectId[0])[0]);
        }

        [Fact]
        public void RegistryWritesReadsAndDeletesAValue()
        {
            var reg = new Registry();
            var hkcu = Microsoft.Win32.Registry.CurrentUser;
            Assert.True(reg.SetRegValue(hkcu, @"Software\LansaRioTest", "Pfad", "C:\\Daten"));
            Assert.True(reg.RegValueExists(hkcu, @"Software\LansaRioTest", "Pfad"));
            Assert.Equal("C:\\Daten", reg.GetRegValue(hkcu, @"Software\LansaRioTest", "Pfad"));
            Assert.True(reg.DeleteRegValue(hkcu, @"Software\LansaRioTest", "Pfad"));
            Assert.False(reg.RegValueExists(hkcu, @"Software\LansaRioTest", "Pfad"));
            Assert.Equal("", reg.GetRegValue(hkcu, @"Software\Fehlt", "Pfad"));
        }

        [Fact]
        public void ToNameReplacesInvalidCharactersAndCuts()
        {
            Assert.Equal("Raum_1_02_", new StringFunctions().ToName("Raum 1.02/", "_", 10).Replace(' ', '_'));
            Assert.Equal("a_b", new StringFunctions().ToName("a*b*c", "_", 3));
        }

        [Fact]
        public void TextFileWritesAndReadsLines()
        {
            string file = Path.Combine(Path.GetTempPath(), "lansario.txt");
            var tf = new TextFile();
            StreamWriter w = tf.OpenFileForWriting(file);
            tf.WriteLine("Zeile 1", w);
            tf.WriteLine("Zeile 2", w);
            tf.CloseWritingFile(w);
            StreamReader r = tf.OpenFileForReading(file);
            Assert.Equal("Zeile 1", tf.ReadLine(r));
            Assert.Equal("Zeile 2", tf.ReadLine(r));
            Assert.Null(tf.ReadLine(r));
            tf.CloseReadingFile(r);
        }

        [Fact]
        public void HashLicIsUpperCaseMd5AndGenPassGivesEightCharacters()
        {
            var md5 = new md5();
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", md5.HashLic("abc", true));
            Assert.Equal(md5.HashLic("ABC", true), md5.HashLic("abc", false));
            string pass = md5.GenPass();
            Assert.Equal(8, pass.Length);
            Assert.True(pass.All(char.IsLetterOrDigit));
        }
    }
}
