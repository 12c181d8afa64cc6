using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cyvilin.General;
using Cyvilin.GameLogic;
using LocalizationEditor;

namespace Cyvilin.Managers
{
	/// <summary>
	/// The Game scene's controller. On start it loads the chosen city's map (Preferences.cityID),
	/// then the level: the save of the current mode when there is one, else a new one for the city,
	/// mode and difficulty. It holds the level while it is played and saves it.
	/// </summary>
	public partial class GameManager : Singleton<GameManager>
	{
		public CityData cityData;
		public InfoPanel infoPanel;

		/// <summary>
		/// The level being played. An empty level stands in until the map and the level are
		/// loaded, so the HUD can read it from the start.
		/// </summary>
		public LevelData levelData = new LevelData ();

		/// <summary>
		/// Seconds of the duty left on the clock.
		/// </summary>
		public float timeLeft;
		public bool dutyMode;
		public bool deploymentMode;
		/// <summary>
		/// The summary shown at the end of a duty; management drags wait while it is open.
		/// </summary>
		public GameObject dutySummary;

		/// <summary>
		/// True once the map and the level are loaded and the HUD is shown.
		/// </summary>
		public bool isLoaded;

		/// <summary>
		/// The speed set before the last remembered change, which a call restores when it ends.
		/// </summary>
		public float lastTimeSpeed = 1f;
		private float timeMultiplier = 1f;
		/// <summary>
		/// The time panel's buttons and the speed each sets.
		/// </summary>
		public TimeButton[] timeButtons;
		public float[] timeSpeeds;

		void Start ()
		{
			StartCoroutine (loadCityCoroutine ());
		}

		/// <summary>
		/// Map first, because the level set-up places stations on the map's POIs. When the map
		/// fails, CityData has shown the error popup whose button goes back to the menu, and the
		/// level is not loaded.
		/// </summary>
		private IEnumerator loadCityCoroutine ()
		{
			Singleton<GUIGameManager>.instance.hideHUD ();
			Singleton<TipManager>.instance.displayLoaderWithTip (LEManager.Get ("popup.loader.loading"), true);
			yield return StartCoroutine (cityData.LoadMapOpt ());
			if (cityData.wayNodes == null || !cityData.POIs.ContainsKey ("police")) {
				yield break;
			}
			loadLevel ();
			cityData.map.gameObject.SetActive (true);
			Singleton<TipManager>.instance.loader.SetActive (false);
			Singleton<TipManager>.instance.loaderMobile.SetActive (false);
			Singleton<GUIGameManager>.instance.showHUD ();
			infoPanel.UpdateInfoPanel ();
			isLoaded = true;
		}

		/// <summary>
		/// Loads the save of the current mode for this city, or starts a new level and saves it at
		/// once, so Continue and the city cards find it. A new level's set-up reads the level being
		/// played while it builds (the faces given, the duties done), so an empty level stands in
		/// until the new one is done.
		/// </summary>
		public void loadLevel ()
		{
			string path = LevelData.getSavePath (Preferences.cityID);
			bool saved = File.Exists (path);
			if (saved) {
				levelData = LevelData.Load (path);
				Preferences.difficulty = levelData.difficulty;
			} else {
				levelData = new LevelData ();
				levelData.difficulty = Preferences.difficulty;
			}
			prepareLevel (!saved);
			if (!saved) {
				levelData.SaveXML ();
			}
			// The menu's Continue starts this city again in this mode.
			Preferences.lastCityID = Preferences.cityID;
			Preferences.isCareerMode = LevelData.isCareer;
			Singleton<PreferencesEdit>.instance.savePreferences ();
		}

		/// <summary>
		/// Builds the report generator and, for a new level, the city's set-up.
		/// </summary>
		partial void prepareLevel (bool isNew);

		/// <summary>
		/// Reputation goes to the duty's and the whole level's statistics; with save the level is
		/// written at once.
		/// </summary>
		public void addReputation (float value, bool save = false)
		{
			levelData.statistics.reputation += value;
			levelData.globalStatistics.reputation += value;
			infoPanel.UpdateInfoPanel ();
			if (save) {
				levelData.SaveXML ();
			}
		}

		/// <summary>
		/// A point in the map's local space (the space the roads are drawn in): longitude to x and
		/// latitude to y, from the city's lower left corner.
		/// </summary>
		public Vector3 latLonToVect (double lat, double lon)
		{
			return new Vector3 ((float)((lon - cityData.xmin) * cityData.lonFactor), (float)((lat - cityData.ymin) * cityData.latFactor), 0);
		}

		/// <summary>
		/// The inverse of latLonToVect for a world point: x is the longitude and y the latitude.
		/// </summary>
		public Vector2 VectToLatLon (float x, float y)
		{
			Vector3 local = cityData.transform.InverseTransformPoint (new Vector3 (x, y, 0));
			return new Vector2 ((float)(local.x / cityData.lonFactor + cityData.xmin), (float)(local.y / cityData.latFactor + cityData.ymin));
		}

		/// <summary>
		/// A point chosen on the map (a double tap): the units take it (a reinforcement being
		/// called comes there, the selected unit drives there), or else the camera goes there.
		/// </summary>
		public void mapPointSelected (Vector3 point)
		{
			Debug.Log ("Map point selected: " + point);
			bool ordered = false;
			orderToPoint (point, ref ordered);
			if (!ordered) {
				Singleton<CameraWork>.instance.gotoPoint (point);
			}
		}

		/// <summary>
		/// The units' part of a chosen point (GameManagerUnits.cs).
		/// </summary>
		partial void orderToPoint (Vector3 point, ref bool ordered);

		/// <summary>
		/// Game time passed this frame: the frame's time at the game's speed, 0 while paused.
		/// </summary>
		public float getGameTimeDelta ()
		{
			return Time.deltaTime * timeMultiplier;
		}

		public float getTimeMultiplier ()
		{
			return timeMultiplier;
		}

		/// <summary>
		/// Sets the game's speed (0 pauses, 1 is normal); with remember the speed it had is kept
		/// in lastTimeSpeed to go back to. Setting the speed it already has keeps the one
		/// remembered, so a call's slow motion set again at each line still goes back to the
		/// speed before the call.
		/// </summary>
		public void SetTimeSpeedMx (float mx, bool remember)
		{
			if (remember && mx != timeMultiplier) {
				lastTimeSpeed = timeMultiplier;
			}
			timeMultiplier = mx;
		}

		/// <summary>
		/// A time button: the game runs at its speed, and of the time panel's buttons it alone is
		/// lit.
		/// </summary>
		public void SetTimeSpeed (float mx)
		{
			SetTimeSpeedMx (mx, false);
			for (int i = 0; i < timeButtons.Length; i++) {
				timeButtons [i].setHightlight (timeSpeeds [i] == mx);
			}
		}

		public bool IsGamePaused ()
		{
			return timeMultiplier == 0f;
		}

		/// <summary>
		/// Back to the menu behind the loader; the level is saved first when it was loaded.
		/// </summary>
		public IEnumerator menuCoroutine ()
		{
			if (isLoaded) {
				levelData.SaveXML ();
			}
			Singleton<TipManager>.instance.displayLoaderWithTip (LEManager.Get ("popup.loader.loading"), false, true);
			yield return null;
			SceneManager.LoadScene ("Menu");
		}
	}
}
