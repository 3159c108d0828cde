using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using BlockBT;
using calteRia;
using Microsoft.Win32;
using Xunit;

public class InstallerTests
{
    // HKLM of Mono's registry in a folder of this test run
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "calteRia." + Guid.NewGuid().ToString("N"));
    static InstallerTests() { Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "reg")); }

    static void AcadKeys(params string[] keys)
    {
        foreach (string k in keys) Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Autodesk\AutoCAD\" + k + @"\Applications").Close();
    }

    [Fact]
    public void Install_writes_trial_keys_licence_file_and_demand_load_keys()
    {
        AcadKeys(@"R19.0\ACAD-B001:409", @"R19.0\ACAD-B004:407");
        Directory.CreateDirectory(Path.Combine(Dir, "inst", "2013"));
        var installer = new Installer2 { Context = new InstallContext() };
        installer.Context.Parameters["assemblypath"] = Path.Combine(Dir, "inst", "calteRia.dll");
        installer.Context.Parameters["produkt"] = "BlockBT";
        installer.Context.Parameters["version"] = "2013";
        installer.Context.Parameters["crypt"] = "K9";
        installer.Context.Parameters["AutoCADdllToRegister"] = "BlockBT.dll|BlockBTx.dll";
        installer.Install(new Hashtable());

        RegistryKey tool = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\D-Tools\BlockBT2013");
        Assert.Equal("TEST", tool.GetValue("Licencetype"));
        Assert.Equal(new LicenseHasher().HashLic("K9BlockBT2013TEST", true), tool.GetValue("LicenceKey1"));
        Assert.Equal(new LicenseHasher().HashLic("K9BlockBT2013" + tool.GetValue("Installdate"), false), tool.GetValue("LicenceKey2"));
        Assert.Matches("^[0-9A-F]{32}$", (string)tool.GetValue("LicenceKey3"));
        Assert.Equal(tool.GetValue("LicenceKey2"), Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk").GetValue((string)tool.GetValue("LicenceKey1")));
        Assert.NotEmpty(File.ReadAllText(Path.Combine(Dir, "inst", "2013", "pipexpress.lic")).Trim());
        foreach (string app in new[] { @"B001:409\Applications\BlockBT", @"B004:407\Applications\BlockBTx" })
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\AutoCAD\R19.0\ACAD-" + app);
            Assert.EndsWith(@"2013\" + app.Substring(app.LastIndexOf('\\') + 1) + ".dll", (string)key.GetValue("LOADER"));
            Assert.Equal(2, key.GetValue("LOADCTRLS"));
            Assert.Equal(1, key.GetValue("MANAGED"));
        }
    }

    [Fact]
    public void Release_scan_finds_each_language_and_product_of_a_release()
    {
        AcadKeys(@"R18.2\ACAD-A001:409", @"R18.2\ACAD-A000:407", @"R18.1\ACAD-9001:409", @"R18.2\ACAD-A099:409");
        var releases = new AutoCAD_Releases("2012");
        Assert.Equal(new[] { "409 001", "407 000" }, releases.ConvertAll(r => r.Language + " " + r.AppKennung));
        Assert.All(releases, r => Assert.Equal("R18.2", r.Version));
    }
}
