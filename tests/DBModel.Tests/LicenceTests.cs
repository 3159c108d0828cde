using System;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBModel;
using QuaviNor;
using Xunit;
using static Dialogs;

public class LicenceTests
{
    static readonly AcadVersion Acad = new AcadVersion { Name = "AutoCAD 2013", Number = "19.1" };

    // The machines of a licence type as the database hands them over: loaded.
    static T Loaded<T>(T lt, params string[] machineIds) where T : LicenseType
    {
        new License(1) { Tool = new Tool("ROHR", Acad), LicenseType = lt };
        foreach (string id in machineIds) new Machine(id, "PC-" + id, "corp.local", "Windows 7", lt);
        typeof(RelatedEnd).GetField("_isLoaded", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lt.Machines, true);
        return lt;
    }

    [Fact]
    public void TestLicenceRunsTenDaysOrThirtyYearsForFreeware()
    {
        var tl = new TestLicense(new License(1) { Tool = new Tool("ROHR", Acad) });
        var free = new TestLicense(new License(2) { Tool = new Tool("FREI", Acad) { IsFreeWare = true } });
        var start = new DateTime(2013, 3, 1);
        Assert.Equal(start.AddDays(10), tl.createDefaultExpirationDate(start));
        Assert.Equal(start.AddDays(10950), free.createDefaultExpirationDate(start));
        Loaded(tl, "m1").Machines.First().ExpirationDate = DateTime.Now.AddDays(-1);
        Assert.False(tl.canBeUsed("m1", "PC", "corp.local", "Windows 7"));
    }

    [Fact]
    public void PoolAdmitsNoMoreThanItsMaximum()
    {
        var pool = Loaded(new PoolLicense { MaxStartedInstances = 2 }, "m1", "m2");
        Assert.False(pool.activateLicense("m3", "PC3", "corp.local", "Windows 7"));
        Assert.Equal(2, pool.Machines.Count);
        Assert.True(pool.activateLicense("m1", "PC1", "corp.local", "Windows 7"));
        Assert.False(pool.canBeUsed("m3", "PC3", "corp.local", "Windows 7"));
    }

    [Fact]
    public void SingleLicenceIsNotActivatedOnASecondMachine()
    {
        var single = Loaded(new SingleLicense(), "m1");
        Assert.False(single.activateLicense("m2", "PC2", "corp.local", "Windows 7"));
        Assert.True(single.activateLicense("m1", "PC1", "corp.local", "Windows 7"));
    }

    [Fact]
    public void CompanyLicenceRefusesAMachineOfAnotherDomain()
    {
        var company = Loaded(new CompanyLicense(), "m1");
        company.Domains.Add(new Domain("Corp.Local"));
        Assert.False(company.activateLicense("m9", "PC9", "other.local", "Windows 7"));
        Assert.Single(company.Machines);
        Assert.True(company.activateLicense("m1", "PC1", "corp.local", "Windows 7"));
    }

    [Fact]
    public void KeyHoldsCadVersionToolAndSerialNumber()
    {
        string key = Helper.buildLicenseKey(42, "19.1", 634998765432100000);
        Assert.Equal("0019.100" + "0000000042" + "0634998765432100000", key);
        Assert.True(Helper.isValidKey(key));
        Assert.Equal(634998765432100000, Helper.getSerialnumber(Helper.getSerialnumberKey(key)));
        Assert.False(Helper.isValidKey(key.Substring(1)));
        Assert.False(Helper.isValidSerialNumber("06349987654321000x0"));
    }

    [Fact]
    public void AdminButtonsEditDomainsSerialAndLicenceType()
    {
        var company = new CompanyLicense();
        Answer(f => { Find<TextBox>(f, "PName").Text = "corp.local"; Click(f, "OK"); });
        company.funcAddDomian();
        Assert.Equal("corp.local", company.Domains.Single().Name);
        Answer(f => { Find<ComboBox>(f, "PDomain").Text = "CORP.LOCAL"; Click(f, "OK"); });
        company.funcDeleteDomian();
        Assert.Empty(company.Domains);

        var pool = Loaded(new PoolLicense { MaxStartedInstances = 2 }, "m1");
        License lic = pool.License;
        DB.getDBModel().Licenses.AddObject(lic);
        long before = lic.SerialNumber;
        lic.funcSetSerialNumber();
        Assert.True(lic.SerialNumber > before);
        Answer(f => { Find<ComboBox>(f, "PLicType").Text = "SingleLicense"; Click(f, "OK"); });
        lic.funcChangeLicenseType();
        Assert.IsType<SingleLicense>(lic.LicenseType);
        Assert.Same(lic.LicenseType, lic.LicenseType.Machines.Single().LicenseType);
    }

    [Fact]
    public void NewVersionIsUploadedAndTheUpdatePathSet()
    {
        // The uploader is reached through the proxy setting: a listener on this machine takes the
        // form post and answers with the name of the file it received.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
        string request = null;
        var server = System.Threading.Tasks.Task.Run(() =>
        {
            using (var c = listener.AcceptTcpClient())
            {
                var s = c.GetStream(); var buf = new byte[65536]; int n = 0;
                do request = System.Text.Encoding.GetEncoding(28591).GetString(buf, 0, n += s.Read(buf, n, buf.Length - n));
                while (!request.Contains("\r\n\r\n") || n < request.IndexOf("\r\n\r\n") + 4 + int.Parse(System.Text.RegularExpressions.Regex.Match(request, "Content-Length: (\\d+)").Groups[1].Value));
                string name = System.Text.RegularExpressions.Regex.Match(request, "filename=\"([^\"]+)\"").Groups[1].Value;
                byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + name.Length + "\r\nConnection: close\r\n\r\n" + name);
                s.Write(answer, 0, answer.Length);
            }
        });
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ROHR_2.0.zip");
        System.IO.File.WriteAllBytes(file, new byte[] { 0x50, 0x4B, 3, 4, 0xE4, 0xFF });
        var tool = new Tool("ROHR", Acad);
        Answer(f =>
        {
            Answer(fd =>
            {
                All(fd).OfType<ComboBox>().First(c => c.Text == "openFileDialog1").Text = file;
                Click(fd, "Open");
                Answer(msg => Click(msg, "OK"));
                Click(f, "OK");
            });
            Click(f, "Datei wählen");
        });
        tool.funcSetUpdatePath();
        server.Wait();
        Assert.StartsWith("POST http://updates.example//uploader/WebUploader.aspx?Destination=ROHR", request);
        Assert.Contains("PK\u0003\u0004\u00E4\u00FF\r\n--", request);
        Assert.Equal("http://updates.example/files/ROHR (AutoCAD 2013)/ROHR_2.0.zip", tool.PUploadPfad);
    }
}
