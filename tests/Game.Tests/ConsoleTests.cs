using System.IO;
using System.Linq;
using Cyvilin.Managers;
using Example;
using LocalizationEditor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The console: typed commands in the menu and in the game.</summary>
    public class ConsoleTests : GameTest, System.IDisposable
    {
        /// <summary>
        /// The panel exists only while the console is open, so a null Find means it is closed.
        /// </summary>
        const string Panel = "Console/Canvas/ConsolePanel";

        /// <summary>
        /// The commands under test flip the game's static preferences, which outlive one test, so
        /// this puts them back before the test base's own Dispose runs.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            // The toggles the commands flip live in the game's statics.
            Preferences.selfTalk = Preferences.instantReports = Preferences.showTutorial = false;
            // The console's startcall keeps its call here for the rest of the run.
            Preferences.testConversation = string.Empty;
            Dispose();
        }

        /// <summary>Opens the console if closed, sends the command with Return and gives the panel's last answer.</summary>
        static string Send(string command)
        {
            // BackQuote toggles the console, so it is pressed only when the panel is missing.
            if (Host.Find(Panel) == null) Host.Key("BackQuote");
            Host.Type(Panel + "/InputPanel/InputField", command);
            Host.Key("Return");
            // The message field keeps every echoed command and every reply, one per line, so the
            // reply to this command is the last line.
            return Answer().Split('\n').Last();
        }

        static string Answer()
        {
            return Host.Find(Panel + "/TextField/Image/Message").GetComponent<UnityEngine.UI.Text>().text;
        }

        [Fact]
        public void BackQuoteOpensTheConsoleWhichAnswersSendsRecallsAndCloses()
        {
            StartGame();
            Assert.Null(Host.Find(Panel));
            Host.Key("BackQuote");
            Assert.NotNull(Host.Find(Panel));

            Assert.Equal("Unknow command", Send("Hello"));
            // Each sent command is echoed above its reply.
            Assert.Equal("Hello\nUnknow command", Answer());
            // UpArrow recalls the last command, and the history keeps it in lower case: "Hello"
            // comes back as "hello".
            Host.Key("UpArrow");
            Assert.Equal("hello", Host.Find(Panel + "/InputPanel/InputField").GetComponent<UnityEngine.UI.InputField>().text);
            // The send button works like Return.
            Host.Click(Panel + "/InputPanel/Button");
            Assert.Equal("Hello\nUnknow command\nhello\nUnknow command", Answer());

            Host.Click(Panel + "/ExitButton");
            Assert.Null(Host.Find(Panel));
            // Two presses open and then close it again.
            Host.Key("BackQuote");
            Host.Key("BackQuote");
            Assert.Null(Host.Find(Panel));
        }

        [Fact]
        public void MenuCommandsUnlockMapsChangeTheLanguageAndSettings()
        {
            StartGame();
            Assert.Equal("All maps are unlocked.", Send("unlockallmaps"));
            Assert.All(PlayerProfileManager.profileInstance.campaign.levelList, s => Assert.False(s.locked));
            // The unlock is written to the profile file at once.
            Assert.Contains("<locked>false</locked>", File.ReadAllText(Path.Combine(DataPath, "PlayerProfile.xml")));
            Assert.Equal("All maps are locked.", Send("resetcamp"));
            // Resetting leaves exactly one map open.
            Assert.Equal(1, PlayerProfileManager.profileInstance.campaign.levelList.Count(s => !s.locked));

            Assert.Equal("Language: pl-PL", Send("changelangto pl-PL"));
            Assert.Equal("pl-PL", PlayerPrefs.GetString("language"));
            Assert.Equal("xx-YY language is not exists!", Send("changelangto xx-YY"));
            // A rejected code leaves pl-PL set, so English is restored for the texts asserted
            // later.
            LEManager.CurrentLocSet = "en-US";

            Assert.Equal("dutyTimeDef is now 120", Send("setdutytime 120"));
            Assert.Equal(120f, PreferencesEdit.instance.dutyTimeDef);
            Assert.Equal("Convention Mode is now ON", Send("conventionmode"));
            // Convention mode doubles the duty time and stores it: 120 becomes 240.
            Assert.Equal(240f, PlayerPrefs.GetFloat("dutyTimeDef"));
            // Checking reports the mode without flipping it.
            Assert.Equal("Convention Mode is now ON", Send("checkconventionmode"));
            Assert.Equal("Preferences.selfTalk is now True", Send("selftalk"));
            Assert.Equal("False", Send("isileg"));
            Assert.StartsWith("Device screen width ", Send("devicescreenwidth"));

            Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
            File.WriteAllText(Path.Combine(DataPath, "Maps", "100001.xml"), "<map/>");
            File.Copy(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps", "100001BCG.png"), Path.Combine(DataPath, "Maps", "100001BCG.png"));
            // Preloading writes a "small" copy of each city's background image next to it.
            Assert.Equal("preloading...", Send("preload"));
            Assert.True(File.Exists(Path.Combine(DataPath, "Maps", "100001BCGsmall.png")));
            Assert.Equal("All saves has been deleted!", Send("clearall"));
            Assert.Empty(Directory.GetFiles(Path.Combine(DataPath, "Maps")));
        }
    
        [Fact]
        public void GameCommandsChangeCashReportsAndTheDuty()
        {
            OpenCity("100001");
            GameManager gm = GameManager.instance;
            // Before a duty starts there is nothing to resolve.
            Assert.Equal("Start duty to resolve reports!", Send("resolveall"));
            int cash = gm.levelData.cash;
            Assert.Equal("1.000.000$ has been added.", Send("givemethemoney"));
            Assert.Equal(cash + 1000000, gm.levelData.cash);
            Assert.Equal("+100 Reputation", Send("reputation"));
            Assert.Equal("Instant Call is True", Send("instantcalls"));
            Assert.Equal("Instant Call is False", Send("instantcalls"));

            Host.Click("Canvas/TopPanel/StartDuty");
            Host.Wait(0.5f);
            Assert.Equal("starting call gen10", Send("startcall gen10"));
            Assert.Equal("gen10", gm.newCallButton.conversation.id);
            // An unknown call id starts nothing, and the ringing gen10 stays.
            Send("startcall nosuchcall");    // no such call: nothing more rings
            Assert.Equal("gen10", gm.newCallButton.conversation?.id);
            Assert.Equal("Can't find event_99", Send("startevent 99"));
            Send("look");
            Assert.Contains(gm.reportList, r => r.searchAreaPanel != null);
            Assert.Contains(gm.reportList, r => r.hided);
            Assert.Equal("Downloading city with id: 100002", Send("downloadcity 100002"));
            Host.Wait(1f);
            Assert.True(File.Exists(Path.Combine(DataPath, "Maps", "100002.xml")));
            int reports = gm.reportList.Count;
            Assert.Equal("starting report amputation", Send("addrep amputation"));
            Send("addrep assault");
            Assert.Equal(reports + 2, gm.reportList.Count);
            // The instances are kept before resolving, to check below that none of them counts as
            // removed.
            var resolved = gm.reportList.Select(r => r.reportInstance).ToList();
            Assert.Equal("All reports are resolved!", Send("resolveall"));
            Assert.Empty(gm.reportList);
            Assert.Equal(reports + 2, gm.levelData.statistics.reportsDoneTotal);
            Assert.Equal("Game has been saved.", Send("saveg"));
            Assert.True(File.Exists(Path.Combine(DataPath, "FreeGames", "100001.xml")));
            Assert.Equal("Duty has been finished.", Send("finishd"));
            Assert.False(gm.dutyMode);
            Assert.Contains("Resolved: " + (reports + 2), Host.Show("Canvas/DutySummary"));
            Assert.DoesNotContain(gm.levelData.statistics.removedReports, resolved.Contains);
            Assert.Equal("All saves has been deleted!", Send("clearall"));
            Assert.False(File.Exists(Path.Combine(DataPath, "FreeGames", "100001.xml")));
            // Typed and sent directly, because Send would read the answer from a panel that this
            // command closes.
            Host.Type(Panel + "/InputPanel/InputField", "hideconsole");
            Host.Key("Return");
            Assert.Null(Host.Find(Panel));
        }
    }
}
