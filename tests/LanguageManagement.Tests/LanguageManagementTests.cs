using System;
using System.IO;
using Microsoft.Win32;
using ZENVEVEX.Utility.LanguageManagement;
using Xunit;

public class LanguageManagementTests
{
    // HKLM of Mono's registry in a folder of this test run
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "translator." + Guid.NewGuid().ToString("N"));
    static LanguageManagementTests() { Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "reg")); }

    [Fact]
    public void Translation_calls_end_at_the_SQL_Server_Compact_provider_of_the_translator_database()
    {
        RegistryKey config = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZENVEVEX\LangConfig");
        config.SetValue("installPath", Dir);
        config.SetValue("Language", "EN");

        // SQL Server Compact 3.5 is not installed here: the model's store provider is missing
        var e = Assert.Throws<ArgumentException>(() => new LanguageManagement());
        Assert.Contains("store provider", e.Message);
        e = Assert.Throws<ArgumentException>(() => LanguageManagement.getTranslation("Fehler"));
        Assert.Contains("store provider", e.Message);
    }
}
