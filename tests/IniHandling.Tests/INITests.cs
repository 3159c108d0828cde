using System;
using System.IO;
using Xunit;

namespace IniHandling.Tests
{
    public class INITests
    {
        [Fact]
        public void ReadsSectionsKeysAndValuesAndWritesKeys()
        {
            string file = Path.Combine(Path.GetTempPath(), "IniHandlingTest.ini");
            File.WriteAllText(file, "[Pfade]\r\nVorlage = C:\\Vorlagen ;Kommentar\r\nPlot=A3\r\n\r\n[Farben]\r\nRahmen=7\r\n");
            var ini = new INI { FileName = file, CommentSeparator = ";" };

            Assert.Equal(new[] { "Pfade", "Farben" }, ini.INIGetSections());
            Assert.Equal(new[] { "Pfade", "Farben" }, (string[])((Array[][])ini.INIGetAll())[0][0]);
            Assert.Equal(new[] { "Rahmen" }, ini.INIGetKeys("Farben"));
            Assert.Equal(new[] { "Vorlage ", "Plot" }, ini.INIGetKeys("Pfade"));
            Assert.Equal("C:\\Vorlagen ", ini.INIReadKey("pfade", "VORLAGE"));
            Assert.Equal("", ini.INIReadKey("Pfade", "Fehlt"));

            ini.INIWriteKey("Pfade", "Plot", "A1");
            ini.INIWriteKey("Farben", "Text", "3");
            ini.INIWriteKey("Neu", "Wert", "x");
            Assert.Equal("A1", ini.INIReadKey("Pfade", "Plot"));
            Assert.Equal(new[] { "Rahmen", "Text" }, ini.INIGetKeys("Farben"));
            Assert.Equal(new[] { "Pfade", "Farben", "Neu" }, ini.INIGetSections());
        }

        [Fact]
        public void WritesKeysWithoutCommentSeparator()
        {
            string file = Path.Combine(Path.GetTempPath(), "IniHandlingNoSeparator.ini");
            File.WriteAllText(file, "[Pfade]\r\nPlot=A3\r\n");
            var ini = new INI { FileName = file };

            ini.INIWriteKey("Pfade", "Plot", "A1");
            Assert.Contains("Plot=A1", File.ReadAllText(file));
        }
    }
}
