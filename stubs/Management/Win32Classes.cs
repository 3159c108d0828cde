// Part of the System.Management (WMI) stand-in: the Win32 classes the code queries, answered from
// this Linux machine (/proc/cpuinfo, /sys, the disks' first sector, statfs, NetworkInterface).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace System.Management
{
    static class Win32Classes
    {
        static readonly Dictionary<string, string[]> Classes = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Win32_Processor", new[] { "DeviceID", "Manufacturer", "Name", "ProcessorId" } },
            { "Win32_DiskDrive", new[] { "DeviceID", "Model", "SerialNumber", "Signature", "Size" } },
            { "Win32_BIOS", new[] { "Manufacturer", "SerialNumber", "Version" } },
            { "Win32_BaseBoard", new[] { "Manufacturer", "Product", "SerialNumber" } },
            { "Win32_VideoController", new[] { "DeviceID", "Name" } },
            { "Win32_NetworkAdapterConfiguration", new[] { "Description", "IPAddress", "IPEnabled", "MacAddress" } },
            { "Win32_ComputerSystem", new[] { "Domain", "Name" } },
            { "Win32_LogicalDisk", new[] { "DeviceID", "VolumeSerialNumber" } },
        };

        // CPUID leaf 1 EDX feature bits by the names /proc/cpuinfo gives them.
        static readonly string[] EdxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov",
            "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        internal static Dictionary<string, object> Definition(string cls) => Make(cls);

        static Dictionary<string, object> Make(string cls, params object[] values)
        {
            string[] names = Classes[cls];
            var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < names.Length; i++) d[names[i]] = i < values.Length ? values[i] : null;
            return d;
        }

        internal static IEnumerable<Dictionary<string, object>> Instances(string cls)
        {
            switch (cls.ToLowerInvariant())
            {
                case "win32_processor":
                    return File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(b => b.Split('\n').Where(l => l.Contains(':')).GroupBy(l => l.Split(':')[0].Trim()).ToDictionary(g => g.Key, g => g.First().Substring(g.First().IndexOf(':') + 1).Trim()))
                        .GroupBy(c => c.ContainsKey("physical id") ? c["physical id"] : "0")
                        .Select((g, i) => Make(cls, "CPU" + i, Get(g.First(), "vendor_id"), Get(g.First(), "model name"), ProcessorId(g.First())));
                case "win32_diskdrive":
                    return Directory.GetDirectories("/sys/block").Where(d => Directory.Exists(d + "/device")).Select(d => Make(cls, "/dev/" + Path.GetFileName(d),
                        Read(d + "/device/model"), Read(d + "/serial") ?? Read(d + "/device/serial"), MbrSignature("/dev/" + Path.GetFileName(d)), ulong.Parse(Read(d + "/size")) * 512));
                case "win32_bios":
                    return new[] { Make(cls, Read("/sys/class/dmi/id/bios_vendor"), Read("/sys/class/dmi/id/product_serial"), Read("/sys/class/dmi/id/bios_version")) };
                case "win32_baseboard":
                    return new[] { Make(cls, Read("/sys/class/dmi/id/board_vendor"), Read("/sys/class/dmi/id/board_name"), Read("/sys/class/dmi/id/board_serial")) };
                case "win32_videocontroller":
                    return Directory.GetDirectories("/sys/bus/pci/devices").Where(d => Read(d + "/class").StartsWith("0x03"))
                        .Select((d, i) => Make(cls, "VideoController" + (i + 1), "PCI\\VEN_" + Read(d + "/vendor").Substring(2).ToUpper() + "&DEV_" + Read(d + "/device").Substring(2).ToUpper()));
                case "win32_networkadapterconfiguration":
                    return NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback).Select(n =>
                    {
                        string[] ips = n.GetIPProperties().UnicastAddresses.Select(a => a.Address.ToString()).ToArray();
                        byte[] mac = n.GetPhysicalAddress().GetAddressBytes();
                        return Make(cls, n.Description, ips, n.OperationalStatus == OperationalStatus.Up && ips.Length > 0, mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2"))));
                    });
                case "win32_computersystem":
                    return new[] { Make(cls, IPGlobalProperties.GetIPGlobalProperties().DomainName, Environment.MachineName) };
                case "win32_logicaldisk":
                    // Drive C: is the root file system (as MONO_IOMAP maps it); its serial is the file system id statfs gives.
                    byte[] st = new byte[120];
                    return new[] { Make(cls, "C:", statfs("/", st) == 0 ? (BitConverter.ToUInt32(st, 56) ^ BitConverter.ToUInt32(st, 60)).ToString("X8") : null) };
            }
            throw new KeyNotFoundException("Invalid class: " + cls);
        }

        // CPUID leaf 1 as WMI shows it: EDX (features) then EAX (signature), from family, model, stepping and flags.
        static string ProcessorId(Dictionary<string, string> cpu)
        {
            if (!cpu.ContainsKey("cpu family") || !cpu.ContainsKey("flags")) return null;
            int family = int.Parse(cpu["cpu family"]), model = int.Parse(cpu["model"]), stepping = int.Parse(cpu["stepping"]);
            int baseFamily = Math.Min(family, 15);
            uint eax = (uint)(stepping | (model & 0xF) << 4 | baseFamily << 8 | (model >> 4 & 0xF) << 16 | (family - baseFamily) << 20);
            string[] flags = cpu["flags"].Split(' ');
            uint edx = 0;
            for (int i = 0; i < 32; i++) if (EdxFlags[i] != "" && flags.Contains(EdxFlags[i])) edx |= 1u << i;
            return edx.ToString("X8") + eax.ToString("X8");
        }

        [DllImport("libc")]
        static extern int statfs(string path, byte[] buf);

        static object MbrSignature(string device)
        {
            byte[] b = ReadBytes(device, 512);
            return b != null && b[510] == 0x55 && b[511] == 0xAA ? (object)BitConverter.ToUInt32(b, 440) : null;
        }

        static string Get(Dictionary<string, string> d, string key) => d.ContainsKey(key) ? d[key] : null;

        static string Read(string path)
        {
            try { return File.ReadAllText(path).Trim(); }
            catch (Exception) { return null; }
        }

        static byte[] ReadBytes(string path, int count)
        {
            try
            {
                using (FileStream f = File.OpenRead(path))
                {
                    byte[] b = new byte[count];
                    return f.Read(b, 0, count) == count ? b : null;
                }
            }
            catch (Exception) { return null; }
        }
    }
}
