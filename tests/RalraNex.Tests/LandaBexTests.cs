using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using RalraNex;
using Xunit;

public class LandaBexTests
{
    [Fact]
    public void Server_registers_LandaBex_on_port_9998_and_answers_a_client_over_tcp()
    {
        var start = new ProcessStartInfo("mono", "\"" + typeof(RalraNexInterface).Assembly.Location + "\"")
        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
        Process server = Process.Start(start);
        try
        {
            while (server.StandardOutput.ReadLine() is string line && line != "Press ENTER to quit") { }
            ChannelServices.RegisterChannel(new TcpChannel(), false);
            var landaBex = (RalraNexInterface)Activator.GetObject(typeof(RalraNexInterface), "tcp://127.0.0.1:9998/LandaBex");
            Assert.True(landaBex.exist_connection());
            landaBex.kill_process();
            Assert.True(server.WaitForExit(15000));
        }
        finally
        {
            if (!server.HasExited) server.Kill();
        }
    }

    [Fact]
    public void Client_decodes_a_credit_node_of_the_server_and_reads_and_writes_its_xml()
    {
        var server = (RalraNex.RalraNex)Activator.CreateInstance(typeof(RalraNex.RalraNex), true);
        ((Thread)typeof(RalraNex.RalraNex).GetField("_myThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)).IsBackground = true;
        // create_kredit_object encodes each row of dt_befehl_kredits so
        string kpb = (string)typeof(RalraNex.RalraNex).GetMethod("encrypt", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(server, new object[] { "BlockBT+BBT-Insert+3" });

        var node = new TeltaNex.KNode("", "", kpb);
        Assert.Equal("BlockBT", node.get_toolName());
        Assert.Equal("BBT-Insert", node.Befehl);

        string file = Path.GetTempFileName();
        Assert.True(new Root().SetObjectToXML(file, new Root(new List<KNode> { new KNode("BlockBT", "BBT-Insert", kpb) })));
        Assert.True(new TeltaNex.Root().GetObjectFromXML(file, out object read, typeof(TeltaNex.Root)));
        var root = (TeltaNex.Root)read;
        Assert.Equal(kpb, root.find_kNode("blockbt", "bbt-insert").KPB);
        File.Delete(file);
        Assert.True(root.SetObjectToXML(file, root));
        Assert.Contains("<KPB>" + kpb + "</KPB>", File.ReadAllText(file));
    }

    [Fact]
    public void Saving_to_a_file_that_cannot_be_written_ends_with_false()
    {
        string file = Path.GetTempFileName();
        using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
        {
            var save = System.Threading.Tasks.Task.Run(() => new Root().SetObjectToXML(file, new Root()));
            Assert.True(save.Wait(30000));
            Assert.False(save.Result);
        }

        // the client asks at each error; Cancel ends the save (after three OKs the folder is made)
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        int shown = 0;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var box = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault();
            if (box == null) return;
            var buttons = box.Controls.OfType<System.Windows.Forms.Button>();
            if (buttons.Any(b => b.Text.Contains("Cancel"))) buttons.First(b => b.Text.Contains("Cancel")).PerformClick();
            else { if (++shown == 3) Directory.CreateDirectory(folder); buttons.First().PerformClick(); }
        };
        timer.Start();
        bool saved = new TeltaNex.Root().SetObjectToXML(Path.Combine(folder, "kredits.xml"), new TeltaNex.Root());
        timer.Stop();
        Assert.False(saved);
    }
}
