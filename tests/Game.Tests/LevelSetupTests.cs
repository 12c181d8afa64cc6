using Cyvilin.GameLogic;
using Cyvilin.Managers;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LevelSetupTests : GameTest
    {
        [Fact]
        public void ANamedCityAndAnyOtherCityGetTheirOwnSetUps()
        {
            Preferences.currentScenario = new Scenario("Kapolei", "150921582");
            OpenCity("150921582", career: CareerModes.STORY);
            Preferences.currentScenario = null;
            LevelData kapolei = GameManager.instance.levelData;
            Assert.Equal(8, kapolei.squads.Count);
            Assert.Equal(10000, kapolei.cash);
            Assert.Equal("ve_techtruck", Assert.Single(kapolei.unassignedVehicle).ofTypeId);
            Assert.Equal(3, kapolei.infrastructure.Count);
            Assert.Equal(5, kapolei.scenarioConversations.conversationsSpec.FindAll(spec => spec.dutyDay == 1).Count);

            OpenCity("100001");
            LevelData other = GameManager.instance.levelData;
            Assert.Equal(6, other.squads.Count);
            Assert.Equal(7000, other.cash);
            Assert.Equal(4000, other.baseIncome);
            Assert.True(other.scenarioConversations.useHardcodedCalls);
        }

        [Fact]
        public void AReloadedLevelKnowsWhichSquadEachMemberAndVehicleServesIn()
        {
            OpenCity("100001");
            SceneManager.LoadScene("Game");
            Example.Host.Wait(1f);
            foreach (PoliceSquad squad in GameManager.instance.levelData.squads)
            {
                Assert.All(squad.members, member => Assert.Same(squad, member.assignedTo));
                Assert.All(squad.vehicles, vehicle => Assert.Same(squad, vehicle.assignedTo));
            }
        }
    }
}
