using System.Diagnostics;
using System.IO;
using Xunit;

public class LauncherTests
{
    [Fact]
    public void CopiesNewDllAndMatchingResourcesOverInstalledCopyThenDeletesLocalCopy()
    {
        string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string installed = Path.Combine(root, "installed"), update = Path.Combine(root, "update");
        Directory.CreateDirectory(installed);
        Directory.CreateDirectory(Path.Combine(update, "de"));
        File.WriteAllText(Path.Combine(installed, "Tool.dll"), "old");
        File.WriteAllText(Path.Combine(update, "Tool.dll"), "new");
        File.WriteAllText(Path.Combine(update, "de", "Tool.resources.dll"), "de");
        File.WriteAllText(Path.Combine(update, "de", "Other.resources.dll"), "other");
        // mypath.dat names the installed copy the way the plug-ins write it: a Windows path.
        File.WriteAllText(Path.Combine(update, "mypath.dat"), Path.Combine(installed, "Tool.dll").Replace('/', '\\'));

        var launcher = Process.Start(new ProcessStartInfo(new System.Uri(typeof(ZENVEVEXUpdateLauncher.frmMain).Assembly.CodeBase).LocalPath) { WorkingDirectory = update, UseShellExecute = false });
        Assert.True(launcher.WaitForExit(60000));

        Assert.Equal("new", File.ReadAllText(Path.Combine(installed, "Tool.dll")));
        Assert.Equal("de", File.ReadAllText(Path.Combine(installed, "de", "Tool.resources.dll")));
        Assert.False(File.Exists(Path.Combine(installed, "de", "Other.resources.dll")));
        Assert.False(File.Exists(Path.Combine(update, "Tool.dll")));
        Directory.Delete(root, true);
    }
}
