using System.IO;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GameSceneTests : GameTest
    {
        const string City = "100001";

        /// <summary>The menu's choices for a free game in a city whose map is downloaded, then the Game scene.</summary>
        void OpenCity(string cityId, bool withMap = true, float difficulty = 2f)
        {
            StartGame();
            if (withMap)
            {
                Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
                File.Copy(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps", cityId + ".xml"), Path.Combine(DataPath, "Maps", cityId + ".xml"));
            }
            LevelData.isCareer = false;
            Preferences.cityID = cityId;
            Preferences.difficulty = difficulty;
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
        }

        [Fact]
        public void TheCityMapLoadsWithRoadsGraphAndStations()
        {
            OpenCity(City);
            GameManager gm = GameManager.instance;
            Assert.True(gm.isLoaded);
            Assert.Equal(16, gm.cityData.wayNodes.Length);
            Assert.Single(gm.cityData.POIs["police"]);
            Assert.Equal(8, gm.cityData.map.OtherNode.childCount);
            var graph = Assert.IsType<RoadGraph>(Assert.Single(AstarPath.active.data.graphs));
            Assert.Equal(16, graph.nodes.Count);
            Assert.NotNull(Host.Find("City/Map"));
            Assert.Null(Host.Find("CanvasOverlay/Tips/loader"));
        }

        [Fact]
        public void AMissingMapReportsAndGoesBackToTheMenu()
        {
            OpenCity(City, withMap: false);
            Assert.Contains("map", Host.Show("CanvasOverlay/PopUps/PopUp/Message"));
            Host.Click("CanvasOverlay/PopUps/PopUp/OK");
            Host.Wait(0.5f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }
    }
}
