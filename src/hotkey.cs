/*
 * Classes that the hotkey TOML file maps onto, as Toml.ToModel does in the tests: HotkeyConfig
 * holds one hotkey object per [[hotkey]] table, each with keys, cmd, desc and enabled.
 */
using System.Collections.Generic;

namespace RackAssistant
{
    /// <summary>
    /// 快捷键设置文件（hotkey.config.toml）
    /// </summary>
    public class HotkeyConfig
    {
        public List<hotkey> hotkey { get; set; }
    }
    /// <summary>
    /// 一个快捷键：[[hotkey]]
    /// </summary>
    public class hotkey
    {
        public string keys { get; set; }
        public string cmd { get; set; }
        public string desc { get; set; }
        public bool enabled { get; set; }
    }
}
