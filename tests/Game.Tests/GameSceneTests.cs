/*
 * Checks the Game scene for city 100001: loading its map into drawn roads, a road graph and
 * stations, loading a damaged map file, the popup for a missing map, saving and reloading the
 * level for each mode, camera zoom, taps and pans, the menu button's save, the loader that hides
 * the HUD, and conversion between latitude/longitude and map coordinates. Every test opens the
 * city through the base class's OpenCity, which copies the map into the test's own folder unless
 * told not to.
 */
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

        [Fact]
        public void TheCityMapLoadsWithRoadsGraphAndStations()
        {
            OpenCity(City);
            GameManager gm = GameManager.instance;
            Assert.True(gm.isLoaded);
            // The map's 16 way nodes become the 16 nodes of the single road graph checked below.
            Assert.Equal(16, gm.cityData.wayNodes.Length);
            Assert.Single(gm.cityData.POIs["police"]);
            // The map file's 8 ways are drawn as 8 children of OtherNode.
            Assert.Equal(8, gm.cityData.map.OtherNode.childCount);
            var graph = Assert.IsType<RoadGraph>(Assert.Single(AstarPath.active.data.graphs));
            Assert.Equal(16, graph.nodes.Count);
            Assert.NotNull(Host.Find("City/Map"));
            Assert.Equal(City, gm.cityData.cityHeaderData.id);
        }

        [Fact]
        public void AMapWithAnEmptyWayAndAWrongLinkStillLoads()
        {
            // A way without nodes, and node 0's second link to a node the map does not have.
            string map = File.ReadAllText(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps", City + ".xml"))
                .Replace("<ways n=\"8\">", "<ways n=\"9\"><way lanes=\"1\" name=\"Lane\" n=\"0\"></way>")
                .Replace("n=\"2\"><conn cost=\"100\" to=\"1\"/><conn cost=\"100\" to=\"4\"/>", "n=\"2\"><conn cost=\"100\" to=\"1\"/><conn cost=\"100\" to=\"16\"/>");
            Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
            File.WriteAllText(Path.Combine(DataPath, "Maps", City + ".xml"), map);
            // withMap is false so the altered file written above is not overwritten by the
            // original.
            OpenCity(City, withMap: false);
            GameManager gm = GameManager.instance;
            Assert.True(gm.isLoaded);
            // The empty way is still counted: 9 children instead of 8.
            Assert.Equal(9, gm.cityData.map.OtherNode.childCount);
            Assert.Single(gm.cityData.POIs["police"]);
        }

        [Fact]
        public void AMissingMapReportsAndGoesBackToTheMenu()
        {
            OpenCity(City, withMap: false);
            // With no map file, a popup mentioning the map is shown.
            Assert.Contains("map", Host.Show("CanvasOverlay/PopUps/PopUp/Message"));
            Host.Click("CanvasOverlay/PopUps/PopUp/OK");
            Host.Wait(0.5f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheLevelIsSavedForItsModeAndComesBackOnTheNextOpening()
        {
            OpenCity(City, difficulty: 3f);
            // Reputation is added with the level saved, so the save file is written at once.
            GameManager.instance.addReputation(5f, true);
            Assert.Contains("<difficulty>3</difficulty>", File.ReadAllText(Path.Combine(DataPath, "FreeGames", City + ".xml")));

            // Quit and start again: the menu's Continue finds this city and mode.
            StartGame();
            Assert.Equal(City, PlayerPrefs.GetString("lastCityID"));
            Assert.Equal(0, PlayerPrefs.GetInt("isCareerMode"));
            // Difficulty is set to 1 before the reload; the check below shows the saved 3 wins
            // over it.
            Preferences.difficulty = 1f;
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
            Assert.Equal(5f, GameManager.instance.levelData.globalStatistics.reputation);
            Assert.Equal(3f, Preferences.difficulty);
            Assert.Contains("5", Host.Show("Canvas/InfoPanel"));

            // The same city opened in career mode uses its own save, which starts at 0 reputation
            // and is written to the Career folder.
            LevelData.isCareer = true;
            LevelData.careerMode = CareerModes.DAILYROUTINE;
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
            LevelData.isCareer = false;
            Assert.Equal(0f, GameManager.instance.levelData.globalStatistics.reputation);
            Assert.True(File.Exists(Path.Combine(DataPath, "Career", City + ".xml")));
        }

        [Fact]
        public void TheCameraZoomsPansAndGoesToAChosenPoint()
        {
            OpenCity(City);
            Host.Zoom(0.5f);
            // Zooming by 0.5 gives an orthographic size of 55.
            Assert.Equal(55f, Camera.main.orthographicSize);

            Host.Map(40f, 30f);
            Host.Wait(1f);
            // A single tap does not move the camera.
            Assert.Equal(Vector3.zero, CameraWork.instance.transform.position);
            Host.Map(40f, 30f);
            Host.Map(40f, 30f);
            Host.Wait(3f);
            // Two taps in a row move the camera to the tapped point.
            Assert.Equal(new Vector3(40f, 30f, 0f), CameraWork.instance.transform.position);
            Host.Pan(0f, 0f, 5f, 5f);
            // Dragging by (5, 5) moves the camera the other way: 40 − 5 = 35 and 30 − 5 = 25.
            Assert.Contains("Main Camera @ 35 25", Host.Show("CameraRig"));
        }

        [Fact]
        public void TheMenuButtonSavesTheLevelAndGoesBackToTheMenu()
        {
            OpenCity(City);
            string save = Path.Combine(DataPath, "FreeGames", City + ".xml");
            Host.Click("UIRoot (Management)/Canvas/EquipmentShop/ShopLabel[0]/Buy");
            string cash = "<cash>" + GameManager.instance.levelData.cash + "</cash>";
            // Buying changes the cash but does not write it to the save yet.
            Assert.DoesNotContain(cash, File.ReadAllText(save));
            Host.Click("Canvas/TopPanel/Menu");
            Host.Wait(0.5f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // The menu button writes the new cash before the Menu scene loads.
            Assert.Contains(cash, File.ReadAllText(save));
        }

        [Fact]
        public void TheHudIsHiddenBehindTheLoaderUntilTheLevelIsLoaded()
        {
            // Only 0.05 s of waiting, so the level is still loading at the first checks.
            OpenCity(City, wait: 0.05f);
            Assert.NotNull(Host.Find("CanvasOverlay/Tips/loader"));
            Assert.Null(Host.Find("Canvas/InfoPanel"));

            Host.Wait(1f);
            Assert.Null(Host.Find("CanvasOverlay/Tips/loader"));
            Assert.Contains("Reputation: 0", Host.Show("Canvas/InfoPanel"));
            Assert.NotNull(Host.Find("Canvas/TopPanel/Clock"));
        }

        [Fact]
        public void MapPointsLandOnTheDrawnRoadsAndBack()
        {
            OpenCity(City);
            GameManager gm = GameManager.instance;
            MapPoint station = gm.cityData.POIs["police"][0];
            LineRenderer street = gm.cityData.map.OtherNode.GetChild(0).GetComponent<LineRenderer>();
            Vector3 onMap = gm.latLonToVect(station.lat, station.lon);
            // The police station lies exactly on the first point of the first drawn street.
            Assert.Equal(street.GetPosition(0), onMap);

            // The city's own position is added, since VectToLatLon takes a world point.
            Vector3 world = gm.cityData.transform.position + gm.latLonToVect(39.8, -89.63);
            Vector2 lonLat = gm.VectToLatLon(world.x, world.y);
            Assert.Equal(-89.63f, lonLat.x, 3);
            // The result holds longitude in x and latitude in y, equal to three decimals.
            Assert.Equal(39.8f, lonLat.y, 3);
        }
    }
}
