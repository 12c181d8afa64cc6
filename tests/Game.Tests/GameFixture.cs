using System;
using System.IO;
using Cyvilin.GameLogic;
using Example;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    /// <summary>Each test gets a fresh world on its own temporary save folder.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected void StartGame(int seed = 1)
        {
            // The people database hands each identity out once per run of the game; each test is
            // a new run.
            RandomPersonDatabase.instance = null;
            Host.Start(DataPath, seed);
        }

        /// <summary>
        /// The menu's choices for a city whose map is downloaded (a free game, or the given career
        /// mode), then the Game scene.
        /// </summary>
        protected void OpenCity(string cityId, bool withMap = true, float difficulty = 2f, float wait = 1f, CareerModes? career = null)
        {
            StartGame();
            if (withMap)
            {
                Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
                File.Copy(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps", cityId + ".xml"), Path.Combine(DataPath, "Maps", cityId + ".xml"));
            }
            LevelData.isCareer = career.HasValue;
            LevelData.careerMode = career ?? CareerModes.DAILYROUTINE;
            Preferences.cityID = cityId;
            Preferences.difficulty = difficulty;
            // What the menu stores before it loads the Game scene; its city button opens the store.
            UnityEngine.PlayerPrefs.SetString("cityID", cityId);
            InAppPurchaseComponent.instance.InitializePurchasing();
            SceneManager.LoadScene("Game");
            Host.Wait(wait);
        }

        /// <summary>A double tap on the map at a world point: it sends the selected unit to the marker or the point there.</summary>
        protected static void DoubleTap(UnityEngine.Vector3 point)
        {
            Host.Map(point.x, point.y);
            Host.Map(point.x, point.y);
        }

        public void Dispose()
        {
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
