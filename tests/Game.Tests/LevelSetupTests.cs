/*
 * Checks that a named story scenario opens with its own starting set-up and that any other city
 * gets the generic one. It also checks that each squad's members and vehicles still point back to
 * it after the Game scene is reloaded. Each test opens a city through OpenCity from the GameTest
 * base and reads GameManager.instance.levelData. The scenario is chosen by setting
 * Preferences.currentScenario before opening and clearing it afterwards.
 */
using System.IO;
using System.Linq;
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
            // Set before OpenCity so this opening is read as the Kapolei scenario, and cleared
            // right after so later openings in this test see no scenario.
            Preferences.currentScenario = new Scenario("Kapolei", "150921582");
            OpenCity("150921582", career: CareerModes.STORY);
            Preferences.currentScenario = null;
            LevelData kapolei = GameManager.instance.levelData;
            Assert.Equal(8, kapolei.squads.Count);
            Assert.Equal(10000, kapolei.cash);
            Assert.Equal("ve_techtruck", Assert.Single(kapolei.unassignedVehicle).ofTypeId);
            Assert.Equal(3, kapolei.infrastructure.Count);
            Assert.Equal(5, kapolei.scenarioConversations.conversationsSpec.FindAll(spec => spec.dutyDay == 1).Count);

            // Washington's campaign, on a sample map stored under its id: no two calls share a duty's slot.
            Preferences.currentScenario = new Scenario("Washington", "158368533");
            Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
            // Copies the sample map 100001.xml into the data folder's Maps under the scenario's
            // id, so a map with that id exists when OpenCity runs below with withMap: false.
            File.Copy(Path.Combine(Example.Host.SourceFolder(), "..", "stubs", "MapServer", "maps", "100001.xml"), Path.Combine(DataPath, "Maps", "158368533.xml"));
            OpenCity("158368533", withMap: false, career: CareerModes.STORY);
            Preferences.currentScenario = null;
            var specs = GameManager.instance.levelData.scenarioConversations.conversationsSpec;
            // The (dutyDay, order) pairs are unique exactly when the distinct count equals the
            // spec count; 12 specs with one repeated slot would give 11 and fail.
            Assert.Equal(specs.Count, specs.Select(spec => (spec.dutyDay, spec.order)).Distinct().Count());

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
            // Loads the Game scene again and lets a game second pass. Assert.Same then checks by
            // reference that each member and vehicle names its own squad object.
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
