/*
 * Prints, line by line, the machine identifiers that Computer returns, then the configuration
 * paths, every hotkey entry and the REAPER-related settings that Config returns, so one run shows
 * what both classes read on this machine. The optional TEXT and CODE arguments from the usage note
 * then go to Encrypt. TEXT alone prints its md5 value, and TEXT with CODE also prints what verify
 * returns for that pair.
 */
using System;

namespace RackAssistant.Example
{
    /// <summary>
    /// 用法：RackAssistant.Example.exe [TEXT [CODE]]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("CpuID: " + Computer.GetCpuID());
            Console.WriteLine("MacAddress: " + Computer.GetMacAddress());
            Console.WriteLine("DiskID: " + Computer.GetDiskID());
            Console.WriteLine("RealDiskID: " + Computer.GetRealDiskID());
            Console.WriteLine("IPAddress: " + Computer.GetIPAddress());
            Console.WriteLine("UserName: " + Computer.GetUserName());
            Console.WriteLine("ComputerName: " + Computer.GetComputerName());
            Console.WriteLine("SystemType: " + Computer.GetSystemType());

            Console.WriteLine("configPath: " + Config.configPath);
            Console.WriteLine("hotkeyConfigFile: " + Config.hotkeyConfigFile);
            Console.WriteLine("appConfigFile: " + Config.appConfigFile);
            // Each entry prints its keys, cmd, desc and enabled values in that order. A null list
            // from Config would throw here, before the settings below are printed.
            foreach (var hotkey in Config.hotkeyConfig)
                Console.WriteLine("hotkey: {0} {1} {2} {3}", hotkey.keys, hotkey.cmd, hotkey.desc, hotkey.enabled);

            Console.WriteLine("reaperPath: " + Config.reaperPath);
            Console.WriteLine("reaperFile: " + Config.reaperFile);
            Console.WriteLine("reaperPort: " + Config.reaperPort);
            Console.WriteLine("reaperDomain: " + Config.reaperDomain);
            Console.WriteLine("projectFile: " + Config.projectFile);
            Console.WriteLine("startAfterHide: " + Config.startAfterHide);
            Console.WriteLine("startAfterStartReaper: " + Config.startAfterStartReaper);
            Console.WriteLine("startReaperAfterHide: " + Config.startReaperAfterHide);
            Console.WriteLine("closeWithReaper: " + Config.closeWithReaper);
            Console.WriteLine("closeReaperWithRA: " + Config.closeReaperWithRA);

            if (args.Length > 0)
                Console.WriteLine("md5: " + Encrypt.md5(args[0]));
            // Needs both arguments: TEXT alone gets its md5 line above but no verify line.
            if (args.Length > 1)
                Console.WriteLine("verify: " + Encrypt.verify(args[0], args[1]));
        }
    }
}
