/*
 * Reads machine details through WMI and the environment, keeps application settings on disk, and
 * hashes strings with MD5 for a short code check. Every Computer method runs its own query and
 * turns any failure into the string "unknow". Config builds a settings folder under the user's
 * Personal folder on first use and derives two files inside it. Its property getters create
 * missing folders and files, so callers should go through the properties rather than the backing
 * fields. Hotkeys are stored as TOML, loaded once and saved whole on each assignment, while the
 * other settings go through Ini in the app config file.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using Tomlyn;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RackAssistant
{
    /// <summary>
    /// 电脑组件信息检测
    /// </summary>
    public class Computer
    {
        // #机器码
        //获取CPU序列号
        public static string GetCpuID()//cpu序列号
        {
            try
            {
                // The loop overwrites on each pass, so with several processors the ProcessorId of
                // the last instance enumerated is returned, and an empty string if there are none.
                string cpuInfo = "";//cpu序列号
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // A null ProcessorId makes ToString throw, which the catch turns into
                    // "unknow".
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                }
                return cpuInfo;
            }
            catch
            {
                return "unknow";
            }
        }
        //获取网卡硬件地址/MAC地址/本机MAC地址
        public static string GetMacAddress()
        {
            try
            {
                string macAddress = "";//MAC地址
                var mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                var moc = mc.GetInstances();
                foreach (var mo in moc)
                {
                    // Only adapters with IP enabled count, and the break keeps the first one;
                    // GetIPAddress uses the same filter.
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        macAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
                return macAddress;
            }
            catch
            {
                return "unknow";
            }
        }
        //获取主板序列号
        public static string GetDiskID()
        {
            try
            {
                // The query targets the baseboard, not a disk, and only the first instance's
                // SerialNumber is used.
                ManagementClass mc = new ManagementClass("WIN32_BaseBoard");
                ManagementObjectCollection moc = mc.GetInstances();
                string strID = string.Empty;
                foreach (ManagementObject mo in moc)
                {
                    strID = mo["SerialNumber"].ToString();
                    break;
                }
                return strID;
            }
            catch
            {
                return "unknow";
            }
        }
        // # 硬盘
        //获取物理硬盘型号
        public static string GetRealDiskID()//获取物理硬盘型号
        {
            try
            {
                string diskInfo = "";//物理硬盘型号
                var mc = new ManagementClass("Win32_DiskDrive");
                var moc = mc.GetInstances();
                foreach (var mo in moc)
                {
                    // The last drive enumerated wins; a null Model comes back as null through the
                    // cast rather than as "unknow".
                    diskInfo = (string)mo.Properties["Model"].Value;
                }
                return diskInfo;
            }
            catch
            {
                return "unknow";
            }
        }
        public static string GetIPAddress() //获取本机内网IP
        {
            try
            {
                string ipAddress = "";//IP地址
                var mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                var moc = mc.GetInstances();
                foreach (var mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        // IpAddress is an array and only element 0 is taken; a null or empty array
                        // throws and yields "unknow".
                        ipAddress = ((Array)mo.Properties["IpAddress"].Value).GetValue(0).ToString();
                        break;
                    }
                }
                return ipAddress;
            }
            catch
            {
                return "unknow";
            }
        }
        //操作系统的登录用户名
        public static string GetUserName()
        {
            try
            {
                return System.Environment.UserName;//获取操作系统的登录用户名 
            }
            catch
            {
                return "unknow";
            }
        }
        public static string GetComputerName()
        {
            try
            {
                return System.Environment.MachineName;//获取计算机的名称 
            }
            catch
            {
                return "unknow";
            }
        }
        /// <summary>
        /// 操作系统 
        /// </summary>
        /// <returns></returns> 
        public static string GetSystemType()
        {
            try
            {
                string str = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // As with the processor query, the last instance's SystemType is kept.
                    str = mo["SystemType"].ToString();
                }
                return str;
            }
            catch
            {
                return "unknow";
            }
        }
    }
    // #Prefs
    /// <summary>
    /// 配置信息储存模块
    /// </summary>
    public static class Config
    {
        // #目录
        static string _configPath;
        public static string configPath
        {
            get
            {
                // Assigning through the property rather than the field runs the setter, so the
                // default folder is created on first read.
                if (string.IsNullOrEmpty(_configPath))
                    configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "my_bradelin", "zaltetra", "rack_assistant");
                return _configPath;
            }
            set
            {
                // Any assigned path is created if missing; CreateDirectory also makes missing
                // parent folders.
                if(!Directory.Exists(value))
                    Directory.CreateDirectory(value);
                _configPath = value;
            }
        }
        
        // #快捷键配置
        static string _hotkeyConfigFile;
        /// <summary>
        /// 快捷键设置文件地址
        /// </summary>
        public static string hotkeyConfigFile
        {
            get
            {
                if (string.IsNullOrEmpty(_hotkeyConfigFile))
                    hotkeyConfigFile = Path.Combine(configPath, "hotkey.config.toml");
                return _hotkeyConfigFile;
            }
            set
            {
                // A missing file is seeded with one disabled hotkey entry, written as UTF-8
                // without a BOM; an existing file is left untouched.
                if(!File.Exists(value))
                {
                    File.WriteAllText(value, "[[hotkey]]\nkeys = \"Control+D0\"\ncmd = \"exit\"\ndesc = \"退出机架助手\"\nenabled = false\n", new UTF8Encoding(false));
                }
                _hotkeyConfigFile = value;
            }
        }

        // #应用配置文件
        static string _appConfigFile;
        /// <summary>
        /// 应用配置文件地址
        /// </summary>
        public static string appConfigFile
        {
            get
            {
                if (string.IsNullOrEmpty(_appConfigFile))
                    appConfigFile = Path.Combine(configPath, "app.config.txt");
                return _appConfigFile;
            }
            set
            {
                if (!File.Exists(value))
                {
                    // An empty file is created so later Ini reads and writes have a file to work
                    // on.
                    File.WriteAllText(value, "", new UTF8Encoding(false));
                }
                _appConfigFile = value;
            }
        }
        #region hotkey
        static List<hotkey> _hotkeyConfig;
        /// <summary>
        /// 快捷键设置，可写。
        /// </summary>
        public static List<hotkey> hotkeyConfig
        {
            get
            {
                // The list is loaded only once; later reads return the cached list, so edits made
                // to the file afterwards are not picked up.
                if (_hotkeyConfig == null)
                    try
                    {
                        var hotkeyFile = File.ReadAllText(hotkeyConfigFile, new UTF8Encoding(false));
                        var hotkeyModel = Toml.ToModel<HotkeyConfig>(hotkeyFile);
                        // A file with no hotkey tables gives a null list, replaced by an empty one
                        // so callers can iterate safely.
                        if (hotkeyModel.hotkey == null)
                            hotkeyModel.hotkey = new List<hotkey>();
                        // Assigning through the property runs the setter, so a successful load
                        // also writes the parsed list back to the file.
                        hotkeyConfig = hotkeyModel.hotkey;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("快捷键加载失败。", "出错");
                        // Application.Exit does not end this method; the assignment below still
                        // runs and goes through the setter.
                        Application.Exit(); 
                        hotkeyConfig = new List<hotkey>();
                    }
                return _hotkeyConfig;
            }
            set
            {
                // The cache is updated before saving, so the in-memory list holds the new value
                // even if the write fails.
                _hotkeyConfig = value;
                try
                {
                    var hotkeyModel = new HotkeyConfig()
                    {
                        hotkey = value
                    };
                    // The whole list is serialized each time; changing items in the returned list
                    // in place is not saved until the property is assigned again.
                    var hotkeyFile = Toml.FromModel(hotkeyModel);
                    File.WriteAllText(hotkeyConfigFile, hotkeyFile, new UTF8Encoding(false));
                }
                catch (Exception)
                {
                    MessageBox.Show("快捷键保存失败。", "出错");
                }
            }
        }
        #endregion
        
        // #RPP文件和REAPER目录
        public static string reaperPath 
        { 
            // No value is cached: each get or set calls Ini with section "config" and reads
            // appConfigFile, which also makes sure the folder and file exist.
            get => Ini.Read("config", "reaperPath", "asdf", appConfigFile); 
            set => Ini.Write("config", "reaperPath", value, appConfigFile);
        }
        public static string reaperFile
        {
            get => Ini.Read("config", "reaperFile", "", appConfigFile);
            set => Ini.Write("config", "reaperFile", value, appConfigFile);
        }
        public static string reaperPort
        {
            // The port is stored under the key "port", not under the property's name.
            get => Ini.Read("config", "port", "3706", appConfigFile);
            set => Ini.Write("config", "port", value, appConfigFile);
        }
        public static string reaperDomain
        {
            get => Ini.Read("config", "domain", "127.0.0.1", appConfigFile);
            set => Ini.Write("config", "domain", value, appConfigFile);
        }
        public static bool startAfterHide
        {
            // Convert.ToBoolean accepts only "True" or "False" (case-insensitive, surrounding
            // whitespace allowed) and throws FormatException on other text; the setter writes
            // bool.ToString, which is "True" or "False".
            get => Convert.ToBoolean(Ini.Read("config", "startAfterHide", "False", appConfigFile));
            set => Ini.Write("config", "startAfterHide", value.ToString(), appConfigFile);
        }
        public static bool startAfterStartReaper
        {
            get => Convert.ToBoolean(Ini.Read("config", "startAfterStartReaper", "False", appConfigFile));
            set => Ini.Write("config", "startAfterStartReaper", value.ToString(), appConfigFile);
        }
        public static bool startReaperAfterHide
        {
            get => Convert.ToBoolean(Ini.Read("config", "startReaperAfterHide", "False", appConfigFile));
            set => Ini.Write("config", "startReaperAfterHide", value.ToString(), appConfigFile);
        }
        public static bool closeWithReaper
        {
            get => Convert.ToBoolean(Ini.Read("config", "closeWithReaper", "False", appConfigFile));
            set => Ini.Write("config", "closeWithReaper", value.ToString(), appConfigFile);
        }
        public static bool closeReaperWithRA
        {
            get => Convert.ToBoolean(Ini.Read("config", "closeReaperWithRA", "False", appConfigFile));
            set => Ini.Write("config", "closeReaperWithRA", value.ToString(), appConfigFile);
        }
        public static string projectFile
        {
            get => Ini.Read("config", "projectFile", "", appConfigFile);
            set => Ini.Write("config", "projectFile", value, appConfigFile);
        }
    }


    public class Encrypt
    {
        /// <summary>
        /// 把输入的字符串进行md5加密
        /// </summary>
        /// <param name="s">输入的字符串</param>
        /// <returns>加密后的字符串</returns>
        public static string md5(string s)
        {
            // MD5CryptoServiceProvider is disposable but is not disposed here.
            MD5CryptoServiceProvider m = new MD5CryptoServiceProvider();       //实例化一个md5对像
                                                                               // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] b = m.ComputeHash(Encoding.Default.GetBytes(s));
            StringBuilder stringBuilder = new StringBuilder(32);
            // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
            for (int i = 0; i < b.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
                stringBuilder.Append(b[i].ToString("X2"));
            }
            // Each of the 16 hash bytes becomes two uppercase hex digits, which are then lowered;
            // for example byte 0xAB gives "AB" and then "ab", for 32 characters in total.
            return stringBuilder.ToString().ToLower();   //转换成小写

        }
        public static bool verify(string from,string to)
        {
            // The fixed suffix is appended to from before hashing, and the first 10 hex characters
            // are compared to to by ordinal equality, so to must be exactly 10 lowercase hex
            // characters to match.
            return md5(string.Format("{0}{1}", from,"vendor.example")).Substring(0, 10) == to;
        }
    }
}
