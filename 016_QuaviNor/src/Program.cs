using System;
using System.ServiceModel;

namespace QuaviNor
{
    class Program
    {
        // Hosts the licence service at the address of App.config until a line is entered.
        static void Main()
        {
            using (ServiceHost host = new ServiceHost(typeof(CyveLio)))
            {
                host.Open();
                Console.WriteLine("CyveLio: " + host.BaseAddresses[0]);
                Console.ReadLine();
            }
        }
    }
}
