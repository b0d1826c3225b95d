/*
 * Builds a fake /proc and /sys tree in a new temporary folder, points WMI_ROOT at it, and checks
 * what Computer returns. The CPU, board serial and disk values come from that folder. The network,
 * name and system type values still come from this machine, so those asserts check only their
 * form.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace RackAssistant.Tests
{
    // On Linux, Computer reads through the WMI stand-in in stubs/Wmi, under the folder that WMI_ROOT names.
    public class ComputerTests
    {
        static void MakeRoot(string cpuinfo, string boardSerial)
        {
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "proc"));
            File.WriteAllText(Path.Combine(root, "proc", "cpuinfo"), cpuinfo);
            Directory.CreateDirectory(Path.Combine(root, "sys", "class", "dmi", "id"));
            if (boardSerial != null)
                File.WriteAllText(Path.Combine(root, "sys", "class", "dmi", "id", "board_serial"), boardSerial + "\n");
            foreach (var disk in new[] { "sda", "sdb", "zram0" })
                Directory.CreateDirectory(Path.Combine(root, "sys", "block", disk, "device"));
            File.WriteAllText(Path.Combine(root, "sys", "block", "sda", "device", "model"), "Disk A  \n");
            File.WriteAllText(Path.Combine(root, "sys", "block", "sdb", "device", "model"), "Disk B  \n");
            Environment.SetEnvironmentVariable("WMI_ROOT", root);
        }

        [Fact]
        public void ReadsThisMachine()
        {
            // Arm signature: 0x41<<24 | 0x1<<20 | 0xF<<16 | 0xD40<<4 | 1 gives 411FD401.
            MakeRoot("processor\t: 0\nCPU implementer\t: 0x41\nCPU architecture: 8\nCPU variant\t: 0x1\nCPU part\t: 0xd40\nCPU revision\t: 1\n\n", "BSN-1234");

            Assert.Equal("411FD401", Computer.GetCpuID());
            Assert.Equal("BSN-1234", Computer.GetDiskID());
            Assert.Equal("Disk B", Computer.GetRealDiskID());
            Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", Computer.GetMacAddress());
            Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(Computer.GetIPAddress()).AddressFamily);
            Assert.Equal(Environment.MachineName, Computer.GetComputerName());
            Assert.EndsWith("-based PC", Computer.GetSystemType());
        }

        [Fact]
        public void ReadsAnX86SignatureAndNoBoardSerial()
        {
            // x86 signature: family 25 gives 10<<20 and 15<<8, model 33 gives 2<<16 and 1<<4, and
            // stepping is 2, so the result is 00A20F12. Both processors have the same values.
            MakeRoot("processor\t: 0\ncpu family\t: 25\nmodel\t\t: 33\nstepping\t: 2\n\nprocessor\t: 1\ncpu family\t: 25\nmodel\t\t: 33\nstepping\t: 2\n", null);

            Assert.Equal("00A20F12", Computer.GetCpuID());
            Assert.Equal("", Computer.GetDiskID());

            MakeRoot("", "");
            Assert.Equal("unknow", Computer.GetDiskID());
        }
    }
}
