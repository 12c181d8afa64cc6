using System.IO;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EndDutyTests : GameTest
    {
        const string Summary = "Canvas/DutySummary";
        const string Console = "Console/Canvas/ConsolePanel/InputPanel/";

        GameManager gm => GameManager.instance;

        /// <summary>A command typed into the game's console (opened and closed with the back quote).</summary>
        void Command(string line)
        {
            Host.Key("BackQuote");
            Host.Type(Console + "InputField", line);
            Host.Click(Console + "Button");
            Host.Key("BackQuote");
        }

        /// <summary>The city opened, the duty made short in the console, then started.</summary>
        void StartDuty(string city = "100001", CareerModes? career = null, float seconds = 5f)
        {
            OpenCity(city, career: career);
            Command("setdutytime " + seconds);
            Host.Click("Canvas/TopPanel/StartDuty");
            Host.Wait(0.5f);
        }

        [Fact]
        public void WhenTheClockRunsOutTheOpenIncidentsFailTheSummaryShowsAndTheNextDutyBeginsFromManagement()
        {
            StartDuty();
            Command("addrep atm");
            int cash = gm.levelData.cash;
            Host.Wait(6f);
            Assert.False(gm.dutyMode);
            Assert.Empty(gm.queuedReportsList);
            string summary = Host.Show(Summary);
            var failed = gm.levelData.statistics.removedReports;
            Assert.Contains(failed, r => r.ofType.id == "rep_atm" && r.wayResolved == ReportInstance.ResolveType.UNHANDLED);
            Assert.Contains("Failed: " + failed.Count, summary);
            Assert.Contains("Resolved: 0", summary);
            Assert.Equal(cash + gm.getDayIncome(), gm.levelData.cash);
            Assert.Equal(1, LevelData.Load(LevelData.getSavePath("100001")).globalStatistics.dutiesDone);
            Host.Click(Summary + "/Next");
            Assert.Null(Host.Find(Summary));
            Assert.NotNull(Host.Find("Canvas/TopPanel/StartDuty"));
            Assert.Empty(gm.levelData.statistics.removedReports);
        }
    }
}
