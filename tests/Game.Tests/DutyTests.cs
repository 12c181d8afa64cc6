using System.IO;
using System.Linq;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.Report;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class DutyTests : GameTest
    {
        GameManager gm => GameManager.instance;

        /// <summary>A free game in the sample city, its duty started from the top panel.</summary>
        void StartDuty()
        {
            StartGame();
            Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
            File.Copy(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps", "100001.xml"), Path.Combine(DataPath, "Maps", "100001.xml"));
            LevelData.isCareer = false;
            // The Game scene's settings object reads the city from the stored settings.
            PlayerPrefs.SetString("cityID", "100001");
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
            gm.levelData.callTimesMin = 20;
            gm.levelData.callTimesMax = 21;
            Host.Click("Canvas/TopPanel/StartDuty");
            Host.Wait(0.5f);
        }

        /// <summary>Waits until the phone rings.</summary>
        void WaitForCall()
        {
            for (int i = 0; i < 30 && gm.newCallButton.hidden != false || gm.newCallButton.conversation == null; i++)
                Host.Wait(1f);
        }

        [Fact]
        public void TheDutyStartsAndItsClockRunsAtTheChosenSpeed()
        {
            StartDuty();
            Assert.True(gm.dutyMode);
            Assert.Null(Host.Find("Canvas/TopPanel/StartDuty"));
            float start = gm.timeLeft;
            Host.Click("Canvas/TimeControl/Pause");
            Host.Wait(2f);
            Assert.True(gm.IsGamePaused());
            Assert.Equal(start, gm.timeLeft);
            Host.Click("Canvas/TimeControl/Fast");
            Host.Wait(2f);
            Assert.InRange(gm.timeLeft, start - 6.2f, start - 5.8f);
            Host.Click("Canvas/TimeControl/Play");
            Host.Wait(1f);
            Assert.InRange(gm.timeLeft, start - 7.2f, start - 6.8f);
            Assert.Contains("07:", Host.Show("Canvas/TopPanel/Clock"));
        }

        [Fact]
        public void ACallRingsOnTheLevelsSchedule()
        {
            StartDuty();
            Host.Wait(9f);
            Assert.Null(gm.newCallButton.conversation);
            WaitForCall();
            Assert.NotNull(gm.newCallButton.conversation);
            Assert.True(gm.isRollingConversation());
        }

        const string Window = "Canvas/ReportWindows/ReportWindow";
        const string Answer = Window + "/TalkDetailsPanel/OptionsView/Options/TalkButton";

        /// <summary>Waits until the caller's line has typed out and the answers show.</summary>
        void WaitForAnswers()
        {
            for (int i = 0; i < 60 && Host.Find(Answer) == null; i++)
                Host.Wait(1f);
        }

        [Fact]
        public void Explore()
        {
            StartDuty();
            WaitForCall();
            Host.Click("Canvas/NewCall");
            WaitForAnswers();
            System.Console.WriteLine("SHOW1\n" + Host.Show("Canvas/ReportWindows"));
            Host.Click(Answer);
            WaitForAnswers();
            System.Console.WriteLine("SHOW1b\n" + Host.Show("Canvas/ReportWindows"));
            Host.Click(Answer);
            WaitForAnswers();
            Host.Click(Answer);
            Host.Wait(20f);
            System.Console.WriteLine("SHOW2\n" + Host.Show("Canvas"));
            System.Console.WriteLine("SHOW3\n" + Host.Show("City"));
        }
    }
}
