using System;
using System.IO;
using System.Linq;
using System.Management;
using Xunit;

namespace Management.Tests
{
    public class QueryTests
    {
        [Fact]
        public void PlainQueriesReturnThisMachinesValues()
        {
            string cpu = File.ReadAllLines("/proc/cpuinfo").First(l => l.StartsWith("model name")).Split(':')[1].Trim();
            foreach (ManagementObject mo in new ManagementObjectSearcher("SELECT Name FROM Win32_Processor").Get())
                Assert.Equal(cpu, mo["Name"]);
            foreach (ManagementObject mo in new ManagementClass("Win32_ComputerSystem").GetInstances())
                Assert.Equal(Environment.MachineName, mo.GetPropertyValue("Name"));
        }
    }
}
