using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PluginTests
{
    /// <summary>Setup the plug-in tests share: the licence server stand-in as proxy, a job's console output.</summary>
    static class PluginTestHost
    {
        // The licence server stand-in on a free loopback port, answering in the background; http_proxy points at it.
        public static void StartLicenceServer()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener server = LicenceServer.Program.Start(port);
            new Thread(() => { while (true) LicenceServer.Program.Answer(server.GetContext()); }) { IsBackground = true }.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        }

        public static string Run(Action job)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { job(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }
    }
}
