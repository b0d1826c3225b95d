/*
 * Points the static Config at a new temporary folder before each test and checks the files it
 * keeps there. xUnit builds a new instance of the class for each test, so the constructor runs
 * every time and no test sees another test's files. The tests cover the creation of those files,
 * the default hotkey list and its TOML round trip, and settings stored as key=value lines under
 * [config].
 */
using System.Collections.Generic;
using System.IO;
using Tomlyn;
using Xunit;

namespace RackAssistant.Tests
{
    // Config is static: every test here points it at a new folder first.
    public class ConfigTests
    {
        public ConfigTests()
        {
            Config.configPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Config.hotkeyConfigFile = Path.Combine(Config.configPath, "hotkey.config.toml");
            Config.appConfigFile = Path.Combine(Config.configPath, "app.config.txt");
        }

        [Fact]
        public void FilesAreMadeOnFirstUse()
        {
            // The test expects the folder and both files to exist right after the paths are set,
            // with no other call made.
            Assert.True(Directory.Exists(Config.configPath));
            Assert.StartsWith("[[hotkey]]", File.ReadAllText(Config.hotkeyConfigFile));
            Assert.Equal("", File.ReadAllText(Config.appConfigFile));
        }

        [Fact]
        public void HotkeysLoadTheDefaultAndSaveAList()
        {
            var hotkey = Assert.Single(Config.hotkeyConfig);
            Assert.Equal(("Control+D0", "exit", "退出机架助手", false), (hotkey.keys, hotkey.cmd, hotkey.desc, hotkey.enabled));

            Config.hotkeyConfig = new List<hotkey>
            {
                new hotkey { keys = "Control+D1", cmd = "play", desc = "播放", enabled = true },
                new hotkey { keys = "Control+D2", cmd = "stop", desc = "停止", enabled = false },
            };
            var saved = Toml.ToModel<HotkeyConfig>(File.ReadAllText(Config.hotkeyConfigFile)).hotkey;
            Assert.Equal(new[] { "play", "stop" }, saved.ConvertAll(h => h.cmd));
            Assert.Equal(("Control+D1", "播放", true), (saved[0].keys, saved[0].desc, saved[0].enabled));
        }

        [Fact]
        public void AppSettingsReadDefaultsAndStoreWhatIsSet()
        {
            Assert.Equal("3706", Config.reaperPort);
            Assert.Equal("127.0.0.1", Config.reaperDomain);
            Assert.False(Config.startAfterHide);

            Config.reaperPort = "4000";
            Config.reaperPath = @"C:\Program Files\REAPER";
            Config.startAfterHide = true;
            // Setting port a second time must rewrite its line in place, so the expected file
            // keeps port first and holds only one port line.
            Config.reaperPort = "4001";

            Assert.Equal("4001", Config.reaperPort);
            Assert.Equal(@"C:\Program Files\REAPER", Config.reaperPath);
            Assert.True(Config.startAfterHide);
            // Defaults that were only read, such as domain, are not written to the file.
            Assert.Equal("127.0.0.1", Config.reaperDomain);
            Assert.False(Config.closeWithReaper);
            Assert.Equal(new[] { "[config]", "port=4001", @"reaperPath=C:\Program Files\REAPER", "startAfterHide=True" }, File.ReadAllLines(Config.appConfigFile));
        }

        [Fact]
        public void IniMatchesNamesInTheirSectionOnlyAndKeepsOtherLines()
        {
            File.WriteAllLines(Config.appConfigFile, new[] { "[other]", "port=1", "", " [Config] ", " Domain = reaper.local ", "", "; note" });

            Assert.Equal("3706", Config.reaperPort);
            Assert.Equal("reaper.local", Config.reaperDomain);

            Config.reaperPort = "4000";
            // Find sets end just after the Domain line, the last key of [Config], so port=4000
            // lands above the blank line and the comment. The port=1 line under [other] is neither
            // read nor changed.
            Assert.Equal(new[] { "[other]", "port=1", "", " [Config] ", " Domain = reaper.local ", "port=4000", "", "; note" }, File.ReadAllLines(Config.appConfigFile));
        }
    }
}
