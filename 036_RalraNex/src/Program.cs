/*
 * Starts the remoting server. It quits at once if another process with the same name is already
 * running. Otherwise it opens a TCP channel on port 9998, publishes RalraNex as a single shared
 * object under the URI LandaBex, and then waits on the console for Enter.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace RalraNex
{
    class Program
    {
        static void Main(string[] args)
        {
            LandaBexServer();
        }



        /// <summary>
        /// Returns the first registered channel whose exact runtime type is TcpChannel, or null
        /// when there is none or listing the channels throws.
        /// </summary>
        public static TcpChannel exist_tcpChannel()
        {
            IChannel[] ichannel;
            try
            {
                ichannel = ChannelServices.RegisteredChannels;
                foreach (IChannel ic in ichannel)
                {
                    if (ic.GetType() == typeof(TcpChannel))
                    {
                        return (TcpChannel)ic;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
            }
            return null;
        }

        static void LandaBexServer()
        {
            //variablen für prozess-überprüfung
            Process[] myProcs;

            Console.WriteLine("LandaBex-Server, Willkommen!");
            try
            {
                myProcs = Process.GetProcessesByName("ralranex");
                // The lookup includes the current process when its name matches, so a count above
                // one means another instance is running, and this one exits with code -1 before
                // opening the port.
                if (myProcs.Length > 1)
                {
                    Environment.Exit(-1);
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
            }

            TcpChannel chan = new TcpChannel(9998);
            ChannelServices.RegisterChannel(chan);
            Type commonInterfaceType = typeof(RalraNex);

            RemotingConfiguration.RegisterWellKnownServiceType(
                    commonInterfaceType,
                    "LandaBex",
                    WellKnownObjectMode.Singleton);
            exist_tcpChannel();
            Console.WriteLine("Press ENTER to quit");
            Console.ReadLine();

        }
    }
}
