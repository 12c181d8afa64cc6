// The Game scene: the city map with its camera, the game's managers and the HUD, built as the scene
// file would hold them.
using Cyvilin.Assets;
using Cyvilin.Managers;
using Cyvilin.Map;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TouchScript.Gestures;
using Vectrosity;

namespace Example
{
    public static partial class Scenes
    {
        static void BuildGame()
        {
            GameObject rig = new GameObject("CameraRig");
            rig.AddComponent<CameraWork>();
            GameObject cameraObject = Child(rig.transform, "Main Camera", typeof(Camera), typeof(Animator));
            cameraObject.tag = "MainCamera";
            cameraObject.transform.localPosition = new Vector3(0, 0, -10);
            cameraObject.GetComponent<Camera>().orthographicSize = 50f;
            Fill(cameraObject.AddComponent<CameraZoomComponent>());

            var managers = new GameObject("Managers");
            managers.AddComponent<PreferencesEdit>();
            // The player's profile, the add-ons' content and the map downloads, which the console's
            // clearall and downloadcity use.
            managers.AddComponent<PlayerProfileManager>();
            managers.AddComponent<ExternalAssetsManager>();
            managers.AddComponent<MapDownloader>();
            BuildPrefabs();

            // The city: background picture, roads under the map's nodes, the pathfinding graphs.
            var city = new GameObject("City", typeof(PressGesture), typeof(ReleaseGesture), typeof(ScaleGesture));
            city.AddComponent<SpriteRenderer>();
            city.AddComponent<CityImput>();
            // The ground's hit box, its face at z 0, behind what is drawn on the map.
            BoxCollider ground = city.AddComponent<BoxCollider>();
            ground.size = new Vector3(100000f, 100000f, 1f);
            ground.center = new Vector3(0, 0, 0.5f);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            city.AddComponent<AstarPath>();
            CityData cityData = city.AddComponent<CityData>();
            GameObject map = Child(city.transform, "Map");
            cityData.map = map.AddComponent<MapBase>();
            Fill(cityData.map);
            Fill(cityData);

            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            GUIGameManager gui = canvas.AddComponent<GUIGameManager>();
            GameObject topPanel = Child(canvas.transform, "TopPanel");
            Child(topPanel.transform, "Clock", typeof(Text), typeof(TimeLeft));
            Child(topPanel.transform, "Menu", typeof(Button)).GetComponent<Button>().onClick.AddListener(cityData.quit);
            GameObject infoPanel = Child(canvas.transform, "InfoPanel", typeof(Text), typeof(InfoPanel));
            gui.gameHUD = new[] { topPanel, infoPanel };
            GameObject statistics = Child(canvas.transform, "StatisticsPanel");
            statistics.SetActive(false);
            GameObject tickets = Child(Child(statistics.transform, "Statistics").transform, "Tickets");
            Child(tickets.transform, "Value", typeof(Text));
            statistics.AddComponent<StatisticsPanel>();

            var overlay = new GameObject("CanvasOverlay", typeof(RectTransform), typeof(Canvas));
            var tips = Child(overlay.transform, "Tips").AddComponent<TipManager>();
            Fill(tips);
            foreach (GameObject window in new[] { tips.tip, tips.tipMobile, tips.loader, tips.loaderMobile })
                window.SetActive(false);
            var popUps = Child(overlay.transform, "PopUps").AddComponent<PopUpManager>();
            popUps.popUp = Child(popUps.transform, "PopUp");
            popUps.popUp.SetActive(false);
            popUps.message = Child(popUps.popUp.transform, "Message", typeof(Text)).GetComponent<Text>();
            popUps.okButton = Child(popUps.popUp.transform, "OK", typeof(Button)).GetComponent<Button>();
            popUps.cancelButton = Child(popUps.popUp.transform, "Cancel", typeof(Button)).GetComponent<Button>();

            GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
            gm.cityData = cityData;
            gm.infoPanel = infoPanel.GetComponent<InfoPanel>();
            gm.dutySummary = Child(canvas.transform, "DutySummary");
            gm.dutySummary.SetActive(false);
            BuildConsole();
            BuildManagement(popUps);
            BuildDuty(gm, canvas.transform);
            BuildUnits(gm, canvas.transform);
            BuildEndDuty(gm, canvas.transform);
            BuildOnSite(gm, canvas.transform);
        }

        /// <summary>The on-site objects (OnSiteScene.cs).</summary>
        static partial void BuildOnSite(GameManager gm, Transform canvas);

        /// <summary>The on-site prefabs (OnSiteScene.cs).</summary>
        static partial void OnSitePrefabs(PrefabsSet set, GameObject holder);

        /// <summary>The console (ConsoleScene.cs).</summary>
        static partial void BuildConsole();

        /// <summary>The duty's summary and the scenario events' sound (EndDutyScene.cs).</summary>
        static partial void BuildEndDuty(GameManager gm, Transform canvas);

        /// <summary>The duty's objects (DutyScene.cs, in the build once its classes compile).</summary>
        static partial void BuildDuty(GameManager gm, Transform canvas);

        /// <summary>The duty's prefabs (DutyScene.cs).</summary>
        static partial void DutyPrefabs(PrefabsSet set, GameObject holder);

        /// <summary>The units tab, the news and the tooltip (UnitsScene.cs, in the build once the units' classes compile).</summary>
        static partial void BuildUnits(GameManager gm, Transform canvas);

        /// <summary>The units' prefabs (UnitsScene.cs).</summary>
        static partial void UnitsPrefabs(PrefabsSet set, GameObject holder);

        /// <summary>The management screen (ManagementScene.cs, in the build once its classes compile).</summary>
        static partial void BuildManagement(PopUpManager popUps);

        /// <summary>The prefabs the scripts spawn by name, under an inactive holder.</summary>
        static void BuildPrefabs()
        {
            var go = new GameObject("PrefabsDatabase");
            var set = go.AddComponent<PrefabsSet>();
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            foreach (string line in new[] { "RoadLine", "PathLine" })
                Prefab(set, holder, line, typeof(LineRenderer), typeof(RoadScript));
            Prefab(set, holder, "PathLineNew", typeof(VectorObject2D), typeof(PathLineNew));
            Prefab(set, holder, "Tile", typeof(SpriteRenderer), typeof(TileMap), typeof(SpownHalf));
            DutyPrefabs(set, holder);
            UnitsPrefabs(set, holder);
            OnSitePrefabs(set, holder);
            PrefabsDatabase db = go.AddComponent<PrefabsDatabase>();
            db.PrefabsSources.Add(set);
            db.Pool = go.AddComponent<PrefabsPool>();
            db.Pool.DatabaseToInitialize = db;
        }

        static GameObject Prefab(PrefabsSet set, GameObject holder, string name, params System.Type[] components)
        {
            GameObject prefab = Child(holder.transform, name, components);
            set.Prefabs.Add(new PrefabSetItem(prefab));
            return prefab;
        }
    }
}
