// Stand-in for WMI (System.Management), which Mono does not implement: the classes that
// RackAssistant.Computer asks for, read on Linux from /proc, /sys (under $WMI_ROOT, default "/")
// and System.Net.NetworkInformation.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace System.Management
{
    public class ManagementClass
    {
        readonly string className;
        public ManagementClass(string className)
        {
            this.className = className;
        }
        public ManagementObjectCollection GetInstances()
        {
            var all = new ManagementObjectCollection();
            switch (className.ToLowerInvariant())
            {
                case "win32_processor":
                    foreach (var cpu in File.ReadAllText(Root("proc/cpuinfo")).Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var fields = cpu.Split('\n').Where(l => l.Contains(":")).ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim(), l => l.Substring(l.IndexOf(':') + 1).Trim());
                        if (fields.ContainsKey("processor"))
                            all.Add(new ManagementObject("ProcessorId", ProcessorId(fields)));
                    }
                    break;
                case "win32_baseboard":
                    var serial = Root("sys/class/dmi/id/board_serial");
                    if (File.Exists(serial))
                    {
                        // An empty board_serial: the board reports no serial number, which WMI gives as null.
                        var number = File.ReadAllText(serial).Trim();
                        all.Add(new ManagementObject("SerialNumber", number == "" ? null : number));
                    }
                    break;
                case "win32_diskdrive":
                    foreach (var model in Directory.GetDirectories(Root("sys/block")).OrderBy(d => d, StringComparer.Ordinal).Select(d => Path.Combine(d, "device", "model")).Where(File.Exists))
                        all.Add(new ManagementObject("Model", File.ReadAllText(model).Trim()));
                    break;
                case "win32_networkadapterconfiguration":
                    foreach (var nic in NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                    {
                        var ips = nic.GetIPProperties().UnicastAddresses.Select(a => a.Address).OrderBy(a => a.AddressFamily != AddressFamily.InterNetwork).Select(a => a.ToString()).ToArray();
                        all.Add(new ManagementObject("IPEnabled", nic.OperationalStatus == OperationalStatus.Up && ips.Length > 0,
                            "MacAddress", string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))),
                            "IPAddress", ips));
                    }
                    break;
                case "win32_computersystem":
                    var arch = RuntimeInformation.OSArchitecture;
                    all.Add(new ManagementObject("SystemType", arch == Architecture.X64 ? "x64-based PC" : arch == Architecture.X86 ? "X86-based PC" : "ARM64-based PC"));
                    break;
                default:
                    // Other class names throw NotSupportedException in this stub, while real WMI
                    // answers an unknown class with a ManagementException.
                    throw new NotSupportedException("No stand-in for WMI class " + className);
            }
            return all;
        }
        static string Root(string path)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("WMI_ROOT") ?? "/", path);
        }
        // The processor's signature: on Arm its MIDR, on x86 the EAX value of CPUID leaf 1.
        static string ProcessorId(Dictionary<string, string> cpu)
        {
            int signature;
            if (cpu.ContainsKey("CPU implementer"))
                signature = Convert.ToInt32(cpu["CPU implementer"], 16) << 24 | Convert.ToInt32(cpu["CPU variant"], 16) << 20 | 0xF << 16
                    | Convert.ToInt32(cpu["CPU part"], 16) << 4 | int.Parse(cpu["CPU revision"]);
            else
            {
                int family = int.Parse(cpu["cpu family"]), model = int.Parse(cpu["model"]);
                signature = Math.Max(family - 15, 0) << 20 | model >> 4 << 16 | Math.Min(family, 15) << 8 | (model & 0xF) << 4 | int.Parse(cpu["stepping"]);
            }
            return signature.ToString("X8");
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObject
    {
        public readonly Dictionary<string, PropertyData> Properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);
        internal ManagementObject(params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
                Properties[(string)namesAndValues[i]] = new PropertyData { Value = namesAndValues[i + 1] };
        }
        /// <summary>
        /// An unknown property name throws KeyNotFoundException from the dictionary in this stub,
        /// whereas System.Management throws ManagementException.
        /// </summary>
        public object this[string propertyName] => Properties[propertyName].Value;
    }

    public class PropertyData
    {
        /// <summary>
        /// Value has only an internal setter here, while the System.Management property can also be
        /// set by callers.
        /// </summary>
        public object Value { get; internal set; }
    }
}
