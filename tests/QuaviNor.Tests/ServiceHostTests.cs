using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Xunit;

public class ServiceHostTests
{
    [Fact]
    public void HostAnswersIsExecutableForAMalformedKeyWithFalse()
    {
        string exe = new System.Uri(typeof(QuaviNor.CyveLio).Assembly.CodeBase).LocalPath;
        string address = XDocument.Load(exe + ".config").Descendants("add").Single(e => e.Attribute("baseAddress") != null).Attribute("baseAddress").Value;
        var host = Process.Start(new ProcessStartInfo(exe) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        Assert.StartsWith("CyveLio: ", host.StandardOutput.ReadLine());

        var client = new WebClient { Proxy = null };
        client.Headers["Content-Type"] = "text/xml; charset=utf-8";
        client.Headers["SOAPAction"] = "\"http://tempuri.org/ICyveLio/isExecutable\"";
        string answer = client.UploadString(address, "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><isExecutable xmlns=\"http://tempuri.org/\">" +
            "<_machineId>m1</_machineId><_name>PC1</_name><_domain>corp.local</_domain><_os>Windows 7</_os><_key>0019.100-no-key</_key></isExecutable></s:Body></s:Envelope>");
        ServicePointManager.FindServicePoint(new System.Uri(address)).CloseConnectionGroup(""); // no kept-alive connection holds the host's close (its close timeout is 10 s)
        host.StandardInput.WriteLine();
        Assert.True(host.WaitForExit(20000));
        Assert.Contains("<isExecutableResult>false</isExecutableResult>", answer);
    }
}
