/*
 * Runs the main menu. Start wires every menu button, creates the save folders under
 * persistentDataPath, lists each downloaded map as a city button, and decides whether the continue
 * button starts the tutorial or resumes the last city. Window handlers open a landscape or
 * portrait panel, mostly through changeStateWindow, which also toggles the blurred backdrop.
 * Picking a city flows from checkMode (map present and current) through runGame and
 * CheckDifficultyLevel, or setDifficulty, to StartOnMap, which hands level loading to TipManager's
 * coroutine. Coroutines run the first-launch location lookup, purchase setup, credits scrolling
 * and map updates, and all of them share state through the static Preferences, LevelData and
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.IO;
using Cyvilin.Assets;
using Cyvilin.Managers;
using Cyvilin.General;
using LocalizationEditor;
using Cyvilin.GameLogic;

namespace Cyvilin.Managers
{
	/// <summary>
	/// Most controls come in pairs, a plain field for the landscape layout and a Mobile field for
	/// portrait. Handlers update both members of a pair, so the two layouts stay in step whichever
	/// one is visible.
	/// </summary>
	public class GUIMenuManager : Singleton<GUIMenuManager>
	{
		/// <summary>
		/// Start maps index 0, 1 and 2 to difficulty 1, 2 and 3, and index 3 or higher to 4.
		/// setDifficultyButton highlights button i when the level equals i + 1.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Button[] difficultyButtons = new Button[4];
        /// <summary>
        /// Each button's array index is cast to CareerModes in setCareerMode, so the inspector
        /// order must follow the enum order.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Button[] careerModeButtons = new Button[3];
        [SerializeField]
        private UnityEngine.UI.Button[] careerModeButtonsMobile = new Button[3];

        /// <summary>
        /// Parent for the buttons that addCityButton spawns, one per map xml found by
        /// GetCitiesFrom.
        /// </summary>
        [SerializeField]
        public Transform citiesList;
		public Button careerButton;
		public Button freeGameButton;
		/// <summary>
		/// addListenerAndTitle replaces its click listener, and Start and ShowTutorial set whether
		/// it is interactable.
		/// </summary>
		public Button continueButton;

        public Button careerButtonMobile;
        public Button freeGameButtonMobile;
        public Button continueButtonMobile;

        public Button creditsButton;
        public Button creditsButtonMobile;

        public Button extensionsButton;

        public Button extensionsButtonMobile;


        public GameObject careerWindow;
        public GameObject careerWindowMobile;
        public GameObject freeGameWindow;
        public GameObject freeGameMobileWindow;
        /// <summary>
        /// Blurred backdrop shown while a panel is open; the backgroundSprites and
        /// backgroundEffects objects are hidden whenever it is shown.
        /// </summary>
        public GameObject backgroundWindow;
        public GameObject creditsWindow;
        public GameObject creditsWindowMobile;
        public GameObject careerModeWindow;
        public GameObject careerModeMobileWindow;
        public GameObject extensionsWindow;
        public GameObject difficultyWindow;
        public Text continueButtonText;
        public Text continueButtonTextMobile;
        public CityWindow cityWindow;
        public CityWindow cityWindowMobile;
        public OptionsWindow options;
        public OptionsWindow optionsMobile;
        public ScrollRect creditsContainer;
        public Button facebookButton;
        public Button facebookButtonMobile;
        public Button operator112Button;
        public GameObject backgroundSprites;
        public GameObject backgroundSpritesMobile;
        public GameObject backgroundEffects;
        public GameObject backgroundEffectsMobile;

        /// <summary>
        /// Shown in Start when hasUndiscoveredContent finds an owned DLC city the player has not
        /// opened yet.
        /// </summary>
        [SerializeField]
        private GameObject dlcNotification;

        [SerializeField]
        private GameObject dlcNotificationMobile;

        public VersionDisplay versionDisplay;


        /// <summary>
        /// Static, so it keeps its value when the menu scene loads again in the same run. It is
        /// cleared only once firstRunNotifications completes, which limits the location lookup to
        /// the first menu visit of a launch.
        /// </summary>
        static bool isFirstRunNotificationsEnabled = true;
        /// <summary>
        /// Only logs; this singleton needs no further setup.
        /// </summary>
        protected override void InitializeSingleton()
        {
            Debug.Log("GUIMenuManager InitializeSingleton");
        }
        /// <summary>
        /// Called from Start on each menu load; it picks between the first-launch flow and the
        /// rate-us prompt.
        /// </summary>
        public void checkIsFirstRun()
        {
            if (isFirstRunNotificationsEnabled)
            {
                StartCoroutine(firstRunNotifications());
            }
            // Back from a game, once the first start's checks are done: the rate-us prompt, while
            // the player has not rated or declined.
            else if (Singleton<PreferencesEdit>.instance.isRateUsEnabled)
            {
                Singleton<RateUsComponent>.instance.displayPopUp();
            }

        }
        /// <summary>
        /// Waits for the asset bundle, looks up the player's city when there is a network, then
        /// waits until every popup and tip is closed. Only after that does it clear the first-run
        /// flag. A city offer left open therefore keeps the flag set until the player answers it.
        /// </summary>
        IEnumerator firstRunNotifications()
        {
            while (AssetBundleManager.instance.isLoaded == false)
            {
                //check if assetbundle loaded
                yield return null;
            }

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                //check internet connection
                yield return getLocalizedCity();
            }

            //check Free Game popup
            while (Singleton<PopUpManager>.instance.popUp.activeSelf || Singleton<TipManager>.instance.tip.activeSelf || Singleton<TipManager>.instance.tipMobile.activeSelf)
            {
                yield return null;
            }
            isFirstRunNotificationsEnabled = false;

        }
        IEnumerator getLocalizedCity()
        {
            // Counted in scaled frame time. If tips stay open or the bundle never loads for 600
            // seconds, the lookup is dropped without sending any request.
            float timeout = 600f; //10 min
            float elapsedTime = 0f;
            while (Singleton<TipManager>.instance.tip.activeSelf || Singleton<TipManager>.instance.tipMobile.activeSelf || !AssetBundleManager.instance.isLoaded)
            {
                yield return null;
                elapsedTime += Time.deltaTime;
                if (elapsedTime >= timeout)
                {
                    Debug.Log("Get Localized City problem?");
                    yield break;
                }
            }


            // The default request looks the player up by IP on the current map server. It is
            // replaced by a coordinate query only if the device location service is running within
            // about three seconds.
            string address = MapDownloader.serviceAddr + "/ip2";
            // The service is stopped again below whatever the outcome, so it runs only for this
            // one lookup.
            Input.location.Start();
            if (Input.location != null && Input.location.isEnabledByUser == true)
            {
                float startChecking = 0;
                // Waits at most about 3 seconds of frame time for the service to reach Running.
                while (Input.location.status != LocationServiceStatus.Running && startChecking < 3)
                {
                    yield return null;
                    startChecking += Time.deltaTime;
                }
                if (Input.location.status == LocationServiceStatus.Running)
                {
                    // With a device position available, the city is requested by latitude and
                    // longitude instead of by IP.
                    address = "http://maps.example:8080/MapServer5.3/locate?lat=" + Input.location.lastData.latitude + "&lon=" + Input.location.lastData.longitude;
                    Debug.Log("Mobile device location: latitude=" + Input.location.lastData.latitude + "; longitude=" + Input.location.lastData.longitude + " <-> Location status: " + Input.location.status);
                }
            }
            else
                Debug.Log("Mobile device location unreachable, error: ->" + Input.location + " ->" + Input.location.isEnabledByUser + " ->" + Input.location.status);

            Input.location.Stop();
            Debug.Log("checking ip service... " + address);
            // Real time is used, so the 3-second request limit holds even when the time scale is
            // changed. A timeout ends the coroutine with no popup.
            float startTime = Time.realtimeSinceStartup;
            WWW www = new WWW(address);
            while (!www.isDone)
            {
                if (Time.realtimeSinceStartup - startTime > 3f)
                {
                    Debug.LogWarning("ip check timeout: " + www.error);
                    yield break;
                }
                yield return null;
            }
            Debug.Log("checking ip service done");
            if (string.IsNullOrEmpty(www.error))
            {
                // The reply is parsed as city XML. Any exception from parsing or from the
                // population conversion is caught, and no offer is shown.
                try
                {
                    var reader = new StringReader(www.text);
                    CityHeaderData info = getCityInfo(reader, "popup.message.determinedCity");
                    GoogleAnalyticsV3.getInstance().LogEvent("MENU", "IPCITY", info.name, 0);
                    // Offers the city only when both an id and a name were parsed and that city's
                    // map is not already in Maps. Accepting the offer starts
                    // downloadLocalizedCity.
                    if (info.id != null && info.name != null && !File.Exists(Application.persistentDataPath + "/Maps/" + info.id + ".xml"))
                    {
                        Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.determinedCity").Replace(@"{1}", info.name), () => downloadLocalizedCity(info.id, info.name), null);
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Debug.LogWarning("server error? : " + www.error);
            }

        }
        /// <summary>
        /// Leaves the current mobile menu level, opens the free-game window so the download shows
        /// up in the city list, then starts downloading.
        /// </summary>
        void downloadLocalizedCity(string id, string name)
        {
            Singleton<MobileMenuManager>.instance.back();
            showFreeGameWindow();
            Singleton<MapDownloader>.instance.downloadCity(id, name);
        }


        /// <summary>
        /// Returns the given attribute of the first node element in the file, or null if that
        /// element lacks it. isOutatedMap uses this to read a map's version.
        /// </summary>
        public string getFromFirstNode(string path, string attribute)
        {
            using XmlReader xmlReader = readXML(path);

            xmlReader.ReadToFollowing("node");
            string value = xmlReader.GetAttribute(attribute);


            xmlReader.Close();
            return value;

        }

        /// <summary>
        /// Button wiring comes first, then analytics and server choice, then the folder and save
        /// checks that set up the continue button. Notifications start after that, and listener
        /// setup for difficulty and career modes comes last.
        /// </summary>
        void Start()
        {

            careerButton.onClick.AddListener(showCareerDecision);
            careerButtonMobile.onClick.AddListener(showCareerDecision);
            freeGameButton.onClick.AddListener(showFreeGameWindow);
            freeGameButtonMobile.onClick.AddListener(showFreeGameWindow);
            creditsButton.onClick.AddListener(showCredits);
            creditsButtonMobile.onClick.AddListener(showCredits);
            extensionsButton.onClick.AddListener(showExtensionsWindow);
            extensionsButtonMobile.onClick.AddListener(showExtensionsWindow);
            facebookButton.onClick.AddListener(MobileStore.goToFacebookPage);
            facebookButtonMobile.onClick.AddListener(MobileStore.goToFacebookPage);

            operator112Button.onClick.AddListener(MobileStore.goTo112SteamPage);
            // Career holds daily-routine saves, FreeGames holds free-game saves, and Stories holds
            // campaign saves. runGame picks among these folders by mode.
            string profilesPath = Application.persistentDataPath + "/Career";
            string savesPath = Application.persistentDataPath + "/FreeGames";
            GoogleAnalyticsV3.getInstance().StartSession();
            GoogleAnalyticsV3.getInstance().LogEvent("MENU", "STARTED", Singleton<PreferencesEdit>.instance.gameVersion, 0);

            // When Random.value is above one half, switchServer runs before any map request, and
            // the address in use is then logged.
            if (UnityEngine.Random.value > .5)
                Singleton<MapDownloader>.instance.switchServer();

            GoogleAnalyticsV3.getInstance().LogEvent("MAPSERV", MapDownloader.serviceAddr, string.Empty, 0);

            // Runs before the folder checks below, because GetCitiesFrom creates the Maps folder
            // itself.
            GetCities();
            if (!Directory.Exists(profilesPath))
            {
                Directory.CreateDirectory(profilesPath);
            }
            if (!Directory.Exists(savesPath))
            {
                Directory.CreateDirectory(savesPath);
            }
            if (!Directory.Exists(Application.persistentDataPath + "/Screenshots"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Screenshots");
            }
            if (!Directory.Exists(Application.persistentDataPath + "/Stories"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Stories");
            }


            // With no save in any of the three folders, or with the tutorial option on, continue
            // becomes a tutorial start on Preferences.cityID. Example: a fresh install with the
            // tutorial option off shows the tutorial label but a disabled button. Turning the
            // option on later enables it through ShowTutorial.
            if (((Directory.GetFiles(profilesPath, "*.xml")).Count() == 0 && (Directory.GetFiles(savesPath, "*.xml")).Count() == 0 && (Directory.GetFiles(Application.persistentDataPath + "/Stories", "*.xml")).Count() == 0) || Preferences.showTutorial)
            {
                addListenerAndTitle(Preferences.cityID, "Menu.button.startTutorial");
                LevelData.isCareer = true;
                if (!Preferences.showTutorial)
                {
                    continueButton.interactable = false;
                    continueButtonMobile.interactable = false;
                }
            }
            else
            {
                // Otherwise the last-played mode is restored, and continue resumes
                // Preferences.lastCityID.
                LevelData.isCareer = Preferences.isCareerMode;
                addListenerAndTitle(Preferences.lastCityID, "Menu.button.continue");
            }

            // Set elsewhere once a new campaign city is unlocked; showUnlockedCity clears it after
            // use.
            if (ScenarioManager.canShowUnlockedCity)
            {
                StartCoroutine(showUnlockedCity());
            }

            if (TipManager.lastTipId != 0)
            {
                Singleton<TipManager>.instance.changeTipState();
            }
            checkIsFirstRun();

            for (int i = 0; i < difficultyButtons.Length; i++)
            {
                // Copied inside the loop so each listener captures its own value. Example: i = 0
                // gives 1, i = 2 gives 3, and i = 3 gives 4.
                float difficuty = i >= 3 ? 4 : i + 1;
                difficultyButtons[i].onClick.AddListener(() => setDifficulty(difficuty));
            }
            for (int i = 0; i < careerModeButtons.Length; i++)
            {
                // A per-iteration copy; a lambda capturing i itself would see its final value, the
                // array length, on every click.
                int mode = i;
                careerModeButtons[i].onClick.AddListener(() => setCareerMode(mode));
            }
            for (int i = 0; i < careerModeButtonsMobile.Length; i++)
            {
                int mode = i;
                careerModeButtonsMobile[i].onClick.AddListener(() => setCareerMode(mode));
            }

            // Called once here, because each call adds another listener to both toggles.
            setTutorialToggle();

            if (hasUndiscoveredContent())
            {
                dlcNotification.SetActive(true);
                dlcNotificationMobile.SetActive(true);
            }
        }

        /// <summary>
        /// Each owned DLC not yet marked as seen is checked city by city. A city with no campaign,
        /// career, single-city checkpoint or last-save file counts as undiscovered. When every city
        /// has one of these, a PlayerPrefs flag (read as 0 while absent) is set, so the loop is
        /// skipped from then on. An early return leaves the flag unset, so the badge shows again on
        /// later loads.
        /// </summary>
        private bool hasUndiscoveredContent()
        {
            if (Singleton<GameContent>.instance.hasDLCELM() && PlayerPrefs.GetInt("seenELM") < 1)
            {
                foreach (string cid in PlayerProfile.elmCities)
                {
                    if (!File.Exists(Application.persistentDataPath + "/Stories/" + cid + ".xml") && !File.Exists(Application.persistentDataPath + "/Career/" + cid + ".xml")
                        && !File.Exists(PlayerProfileManager.oneCityCheckpoint(cid)) && !File.Exists(PlayerProfileManager.oneCityLastSave(cid)))
                    {
                        return true;
                    }
                }

                PlayerPrefs.SetInt("seenELM", 1);
            }

            // Reached only when no ELM city was undiscovered, so the badge never needs both checks
            // to pass.
            if (Singleton<GameContent>.instance.hasDLCSaR() && PlayerPrefs.GetInt("seenSAR") < 1)
            {
                foreach (string cid in PlayerProfile.sarCities)
                {
                    if (!File.Exists(Application.persistentDataPath + "/Stories/" + cid + ".xml") && !File.Exists(Application.persistentDataPath + "/Career/" + cid + ".xml")
                        && !File.Exists(PlayerProfileManager.oneCityCheckpoint(cid)) && !File.Exists(PlayerProfileManager.oneCityLastSave(cid)))
                    {
                        return true;
                    }
                }

                PlayerPrefs.SetInt("seenSAR", 1);
            }

            return false;
        }

        /// <summary>
        /// The city id is taken from the save file name; for example, .../Career/abc.xml sets
        /// cityID to abc. A save with a positive stored difficulty starts at once. A missing save
        /// or an empty or non-positive value opens the difficulty window, whose buttons lead to
        /// setDifficulty.
        /// </summary>
        internal void CheckDifficultyLevel(string path)
        {
            Preferences.cityID = Path.GetFileNameWithoutExtension(path);
            if (File.Exists(path))
            {
                string levelString = Singleton<PlayerProfileManager>.instance.getFromXML(path, "difficulty", null);
                if (levelString == string.Empty || float.Parse(levelString) <= 0f)
                {
                    showDifficultyWindow();
                }
                else
                {
                    StartOnMap();
                }
            }
            else
            {
                showDifficultyWindow();
            }
        }


        /// <summary>
        /// Hides the city lists in both layouts first, so only the difficulty window and the
        /// backdrop remain. Because changeStateWindow toggles, calling this while the window is
        /// open closes it.
        /// </summary>
        public void showDifficultyWindow()
        {
            if (freeGameWindow.activeSelf)
            {
                freeGameWindow.SetActive(false);
            }
            if (careerWindow.activeSelf)
            {
                careerWindow.SetActive(false);
            }

            if (freeGameMobileWindow.activeSelf)
            {
                freeGameMobileWindow.SetActive(false);
            }
            if (careerWindowMobile.activeSelf)
            {
                careerWindowMobile.SetActive(false);
            }



            changeStateWindow(difficultyWindow);
        }
        /// <summary>
        /// Any orientation other than landscape uses the portrait window.
        /// </summary>
        void showCareerDecision()
        {
            if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE)
            {
                changeStateWindow(careerModeWindow);
            }
            else
            {
                changeStateWindow(careerModeMobileWindow);
            }
        }
        /// <summary>
        /// Uses SetActive rather than a toggle, so a second call leaves the window open. It also
        /// resets the shared city preview to the select-city prompt and the menu gradient sprite.
        /// </summary>
        void showFreeGameWindow()
        {

            showBluredBackground();
            if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE)
            {
                freeGameWindow.SetActive(true);
            }
            else
            {
                freeGameMobileWindow.SetActive(true);
            }
            Singleton<CityImage>.instance.text.text = LocalizationEditor.LEManager.Get("menu.singlegame.selectCity");
            Singleton<CityImage>.instance.dest.sprite = Resources.Load<Sprite>("Game UI/MenuGradientsBcgrnd");
        }
        /// <summary>
        /// Only landscape and portrait are handled, so another orientation value opens neither
        /// window. Both city windows still refresh their mode and descriptions, so a later
        /// orientation change shows current text.
        /// </summary>
        internal void showCareerWindow()
        {
            showBluredBackground();
            if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE)
            {
                careerWindow.SetActive(true);
            }
            else if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.PORTRAIT)
            {
                careerWindowMobile.SetActive(true);
            }

            cityWindow.CheckMode();
            cityWindowMobile.CheckMode();
            setCityDescription();

        }
        /// <summary>
        /// If the store was set up before, the window toggles open, and a popup warns when
        /// purchasing is still uninitialized. Otherwise one setup attempt starts. A request made
        /// while setup is running only shows the error popup.
        /// </summary>
        internal void showExtensionsWindow()
        {
            Singleton<MobileMenuManager>.instance.back();
            if (Singleton<PreferencesEdit>.instance.isExtensionInitialized)
            {
                changeStateWindow(extensionsWindow);

                if (!InAppPurchaseComponent.instance.IsInitialized())
                {
                    Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.service.internet_error"), null, true);
                }
            }
            else
            {
                if (!InAppPurchaseComponent.instance.isOnInitializationProcess)
                {
                    StartCoroutine(initializePurchasing());
                }
                else Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.service.internet_error"), null, true);
            }
        }

        /// <summary>
        /// Shows a loader and waits at most about 3 seconds of frame time for purchase setup. On
        /// success it closes any tip or popup before opening the extensions window; on failure it
        /// shows the error popup.
        /// </summary>
        IEnumerator initializePurchasing()
        {
            Singleton<TipManager>.instance.displayLoaderWithTip(LEManager.Get("popup.loader.please_wait"), false, true);

            InAppPurchaseComponent.instance.InitializePurchasing();
            float loadingTime = 0;
            while (InAppPurchaseComponent.instance.isOnInitializationProcess && loadingTime < 3)
            {
                loadingTime += Time.deltaTime;
                yield return null;
            }

            Singleton<TipManager>.instance.loader.SetActive(false);
            Singleton<TipManager>.instance.loaderMobile.SetActive(false);

            if (InAppPurchaseComponent.instance.IsInitialized())
            {
                Singleton<TipManager>.instance.tip.SetActive(false);
                Singleton<TipManager>.instance.tipMobile.SetActive(false);
                Singleton<PopUpManager>.instance.popUp.SetActive(false);
                changeStateWindow(extensionsWindow);
            }
            else
                Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.service.internet_error"), null, true);
        }
        /// <summary>
        /// Besides the in-memory mode, the number is stored under careerShort so checkMode can
        /// restore the mode when continue is used in a later session.
        /// </summary>
        public void setCareerMode(int mode)
        {
            LevelData.isCareer = true;
            CareerModes savedMode = (CareerModes)mode;
            LevelData.careerMode = savedMode;
            GoogleAnalyticsV3.getInstance().LogEvent("MENU", "CAREER", savedMode.ToString(), 0);
            PlayerPrefs.SetInt("careerShort", mode);
            careerModeWindow.SetActive(false);
            careerModeMobileWindow.SetActive(false);
            showCareerWindow();
        }

        /// <summary>
        /// Covers the regular career cities in both layouts.
        /// </summary>
        public void setCityDescription()
        {
            foreach (Transform item in cityWindow.regularCareerCities)
            {
                setCityDescription(item);
            }
            foreach (Transform item in cityWindowMobile.regularCareerCities)
            {
                setCityDescription(item);
            }
        }
        /// <summary>
        /// The per-city text gets a suffix chosen by mode: campaign adds a shared note, and daily
        /// routine adds a per-city reputation text. Single-city mode adds nothing.
        /// </summary>
        private void setCityDescription(Transform item)
        {
            City city = item.GetComponent<City>();

            city.description.text = LEManager.Get("career.citydesc." + city.cityId);
            if (LevelData.careerMode == CareerModes.CAMPAIGN)
            {
                city.description.text += "\n\n" + LEManager.Get("career.citydesc.short");
            }
            else if (LevelData.careerMode == CareerModes.DAILYROUTINE)
            {
                city.description.text += "\n\n" + LEManager.Get("career.citydesc.reputation." + city.cityId);
            }
        }
        /// <summary>
        /// Reads the whole XML reply, collecting name, country and population from tag elements,
        /// and the id of the first node under a city element. The display name favours the current
        /// language, taken as the first two letters of the locale. For a Polish locale with tags
        /// name, name:en and name:pl, it picks name:pl. Without name:pl it picks name:en over plain
        /// name, whatever their order. For English, name:en wins, and plain name is used only while
        /// nothing is set.
        /// </summary>
        internal CityHeaderData getCityInfo(TextReader streamReader, String key)
        {
            CityHeaderData info = new CityHeaderData();

            XmlReaderSettings Settings = new XmlReaderSettings();
            Settings.IgnoreWhitespace = true;
            XmlReader mapReader = XmlReader.Create(streamReader, Settings);
            String name = null;
            String backupName = null;
            string lang = LEManager.CurrentLocSet.Substring(0, 2);
            while (mapReader.Read())
            {
                if (mapReader.Name == "tag")
                {
                    String key_tag = mapReader.GetAttribute("k");
                    if (key_tag.StartsWith("name"))
                    {
                        if (lang == "en")
                        {
                            if (key_tag != "name:" + lang)
                            {
                                if (key_tag == "name" && name == null)
                                    name = mapReader.GetAttribute("v");
                            }
                            else
                                name = mapReader.GetAttribute("v");
                        }
                        else
                        {
                            if (key_tag != "name:" + lang)
                            {
                                if (key_tag == "name:en" && name == null)
                                    backupName = mapReader.GetAttribute("v");
                                else if (key_tag == "name" && name == null && backupName == null)
                                    backupName = mapReader.GetAttribute("v");
                            }
                            else
                                name = mapReader.GetAttribute("v");
                        }
                    }
                    else if (key_tag == "country")
                        info.country = mapReader.GetAttribute("v");
                    else if (key_tag == "population")
                        info.population = Convert.ToInt32(mapReader.GetAttribute("v"));
                }
                else if (mapReader.Name == "city" && mapReader.NodeType != XmlNodeType.EndElement)
                {
                    // Moves to the first node element inside city; its id becomes the map id used
                    // for the file name and the download.
                    mapReader.ReadToDescendant("node");
                    info.id = mapReader.GetAttribute("id");
                }
            }
            mapReader.Close();
            // The backup from name:en or plain name is used only when no tag in the current
            // language appeared anywhere in the document.
            if (name == null && backupName != null)
            {
                name = backupName;
            }
            // Example: name A, country B and population 5000 give "A, B, " followed by the
            // population text with 5000 in place of {1}. That string then fills {1} of the
            // caller's message key.
            string description = name;
            if (info.country != null)
            {
                description += ", " + info.country;
            }

            if (info.population != 0)
            {
                description += ", " + LEManager.Get("popup.message.population").Replace(@"{1}", info.population.ToString());
            }
            info.message = LEManager.Get(key).Replace(@"{1}", description);

            info.name = name;
            return info;

        }
        /// <summary>
        /// Sets the same flags that changeStateWindow sets when opening a panel, but leaves the
        /// panel itself to the caller.
        /// </summary>
        void showBluredBackground()
        {
            backgroundWindow.SetActive(true);
            backgroundSprites.SetActive(false);
            backgroundEffects.SetActive(false);
            backgroundSpritesMobile.SetActive(false);
            backgroundEffectsMobile.SetActive(false);
        }
        public void GetCities()
        {
            GetCitiesFrom(Application.persistentDataPath + "/Maps/");
        }
        /// <summary>
        /// The caller owns the returned reader and must dispose of it; whitespace nodes are
        /// skipped.
        /// </summary>
        static public XmlReader readXML(string xmlPath)
        {
            XmlReaderSettings Settings = new XmlReaderSettings();
            Settings.IgnoreWhitespace = true;
            return XmlReader.Create(xmlPath, Settings);
        }
        /// <summary>
        /// File.Exists is false for a directory, so CreateDirectory runs each time; it does nothing
        /// when the folder already exists. Each xml file name becomes an id, the cities are sorted
        /// by localized name, and one button is added per city.
        /// </summary>
        void GetCitiesFrom(string path)
        {
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string[] checkAvailableMaps = Directory.GetFiles(path, "*.xml");

            List<CityHeaderData> cities = new List<CityHeaderData>();

            foreach (var item in checkAvailableMaps)
            {
                var id = Path.GetFileNameWithoutExtension(item);
                cities.Add(new CityHeaderData
                {
                    id = id,
                    name = Singleton<GameContent>.instance.getLocalizedName(id)
                });
            }

            cities = cities.OrderBy(x => x.name).ToList();
            foreach (var item in cities)
            {
                addCityButton(item.name, item.id);
            }
        }



        /// <summary>
        /// isOn is set before the listener is added, so this first sync does not call ShowTutorial.
        /// </summary>
        internal void setTutorialToggle()
        {
            options.showTutorial.isOn = Preferences.showTutorial;
            options.showTutorial.onValueChanged.AddListener(ShowTutorial);
            optionsMobile.showTutorial.isOn = Preferences.showTutorial;
            optionsMobile.showTutorial.onValueChanged.AddListener(ShowTutorial);
        }

        /// <summary>
        /// Saves the choice as 1 or 0. Continue is disabled only when the option is off and none of
        /// the three save folders holds an xml. Example: turning the option on with no saves
        /// enables the tutorial start.
        /// </summary>
        void ShowTutorial(bool show)
        {
            Preferences.showTutorial = show;
            PlayerPrefs.SetInt("showTutorial", (Preferences.showTutorial == true) ? 1 : 0);

            if (!Preferences.showTutorial
                && (Directory.GetFiles(Application.persistentDataPath + "/Career", "*.xml")).Count() == 0
                && (Directory.GetFiles(Application.persistentDataPath + "/FreeGames", "*.xml")).Count() == 0
                && (Directory.GetFiles(Application.persistentDataPath + "/Stories", "*.xml")).Count() == 0)
                continueButton.interactable = continueButtonMobile.interactable = false;
            else
                continueButton.interactable = continueButtonMobile.interactable = true;
        }

        /// <summary>
        /// A map counts as stored only with its xml and all three background images: BCG, BCGbig
        /// and BCGsmall.
        /// </summary>
        public bool isAllCityFilesStored(string path, string cityId)
        {
            if (File.Exists(path + "/" + cityId + ".xml") && File.Exists(path + "/" + cityId + "BCG.png") && File.Exists(path + "/" + cityId + "BCGbig.png") && File.Exists(path + "/" + cityId + "BCGsmall.png"))
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Adds one button for each of the two locales listed here.
        /// </summary>
        public void GetLanguages()
        {
            addLangButtons("en-US");
            addLangButtons("pl-PL");
        }
        /// <summary>
        /// Resizes one map's textures per frame so the menu stays responsive. Cutting four
        /// characters removes the .xml extension to get the id.
        /// </summary>
        internal IEnumerator preloadAll()
        {
            var path = Application.persistentDataPath;
            var dataF = new DirectoryInfo(path + "/Maps/");
            var mapfilesList = dataF.GetFiles("*.xml");

            foreach (var item in mapfilesList)
            {
                string cityId = item.Name.Substring(0, item.Name.Length - 4);
                Debug.Log("resizing " + cityId);
                TextureLoader.resizeAndSave(cityId);
                yield return null;
            }


        }

        /// <summary>
        /// SetParent with false keeps the prefab's local layout values inside the list.
        /// </summary>
        public void addCityButton(string cityname, string cityId)
        {
            GameObject spawnedObject = Singleton<Cyvilin.Assets.PrefabsDatabase>.instance.Spawn("CityTag");
            CityButton cityButton = spawnedObject.GetComponent<CityButton>();
            cityButton.setName(cityname);
            cityButton.cityId = cityId;
            spawnedObject.transform.SetParent(citiesList, false);
        }

        public void StartOnMap()
        {

            // Runs on this component, so level loading goes on only while the menu object is
            // active.
            StartCoroutine(Singleton<TipManager>.instance.levelLoadCoroutine());

        }
        public void StartOnMap(String CityID)
        {
            Preferences.cityID = CityID;
            Debug.Log("Starting on:" + CityID);
            StartOnMap();
        }

        /// <summary>
        /// The stored level also picks the highlighted button, through its integer part. In
        /// single-city career mode, a missing last save or checkpoint plays the first chapter
        /// animation instead of loading the map directly.
        /// </summary>
        public void setDifficulty(float level)
        {
            Preferences.difficulty = level;
            setDifficultyButton((int)level);
            Debug.LogFormat("Difficulty Level: {0}", level);


            if (LevelData.isCareer && LevelData.careerMode == CareerModes.SINGLECITY)
            {
                if (!File.Exists(PlayerProfileManager.oneCityLastSave(Preferences.cityID)) || !File.Exists(PlayerProfileManager.oneCityCheckpoint(Preferences.cityID)))
                {
                    CreditsManager.instance.LoadChapterAnimation(1, true);
                    return;
                }
            }
            StartOnMap();
        }


        /// <summary>
        /// Stored as an int under objectsScale, and both option windows are updated so each shows
        /// the same choice.
        /// </summary>
        public void setScaleMode(ScaleHelper.SCALE scaleMode)
        {
            Singleton<PreferencesEdit>.instance.scaleMode = scaleMode;
            PlayerPrefs.SetInt("objectsScale", (int)scaleMode);

            setScaleModeButton(scaleMode, options);
            setScaleModeButton(scaleMode, optionsMobile);
        }
        /// <summary>
        /// The button matching the mode gets one color and every other button the other, so exactly
        /// the chosen scale appears selected.
        /// </summary>
        public void setScaleModeButton(ScaleHelper.SCALE scaleMode, OptionsWindow window)
        {
            foreach (var item in window.scaleButtons)
            {
                if (scaleMode == item.scaleMode)
                {
                    setButtonColor(item.button, new Color(0.29f, 0.067f, 0.086f));
                }
                else
                {
                    setButtonColor(item.button, new Color(0.063f, 0.075f, 0.141f));
                }
            }
        }

        /// <summary>
        /// Button.colors returns a struct copy, so the block must be changed and then assigned back
        /// for the change to apply.
        /// </summary>
        public static void setButtonColor(UnityEngine.UI.Button button, Color color)
        {
            var cb = button.colors;
            cb.normalColor = color;
            button.colors = cb;
        }

        /// <summary>
        /// buttonNumber counts from 1; setDifficultyButton(4) marks index 3. A number outside 1 to
        /// 4 leaves every button unmarked.
        /// </summary>
        public void setDifficultyButton(int buttonNumber)
        {
            for (int i = 0; i < difficultyButtons.Length; i++)
            {
                if (buttonNumber == i + 1)
                {
                    setButtonColor(difficultyButtons[i], new Color(0.29f, 0.067f, 0.086f));
                }
                else
                {
                    setButtonColor(difficultyButtons[i], new Color(0.063f, 0.075f, 0.141f));
                }
            }
        }





        /// <summary>
        /// Toggles the window, and the backdrop follows the new state while the animated background
        /// follows the old one. Example: a closed window opens, the backdrop turns on, the sprites
        /// and effects turn off, and the analytics event logs 0. Closing it logs 1.
        /// </summary>
        public void changeStateWindow(GameObject window)
        {
            bool windowActive = window.activeSelf;
            window.SetActive(!windowActive);
            GoogleAnalyticsV3.getInstance().LogEvent("MENU", "SETWINDOW", window.name, windowActive == true ? 1 : 0);
            backgroundWindow.SetActive(!windowActive);
            backgroundSprites.SetActive(windowActive);
            backgroundEffects.SetActive(windowActive);
            backgroundSpritesMobile.SetActive(windowActive);
            backgroundEffectsMobile.SetActive(windowActive);
        }

        /// <summary>
        /// The list is looked up by path under this object. SetParent keeps the world position by
        /// default, so scale and position are reset afterwards. Each button loads its own file
        /// under StreamingAssets/Languages.
        /// </summary>
        public void addLangButtons(string lang)
        {
            Transform list = transform.Find("CanvasOverlay/OptionsWindow/LanguagePanel/LanguageList");
            GameObject button = Singleton<PrefabsDatabase>.instance.Spawn("LanguageButton");
            button.transform.SetParent(list);
            button.GetComponentInChildren<Text>().text = lang;
            button.GetComponent<LanguageButton>().initalize(Application.streamingAssetsPath + "/Languages/" + lang + ".txt");
            button.transform.localScale = Vector3.one;
            button.transform.position = Vector3.zero;
            button.transform.localPosition = Vector3.zero;
        }
        /// <summary>
        /// The key is stored on LELocalize as well, so a later language change keeps the right
        /// label. Removing listeners first stops repeated calls from stacking up several starts per
        /// click.
        /// </summary>
        public void addListenerAndTitle(string cityId, string key)
        {
            continueButtonText.GetComponent<LELocalize>().localized_string_key = key;
            continueButtonText.text = LocalizationEditor.LEManager.Get(key);
            continueButton.onClick.RemoveAllListeners();
            continueButton.onClick.AddListener(() => checkMode(cityId));


            continueButtonTextMobile.GetComponent<LELocalize>().localized_string_key = key;
            continueButtonTextMobile.text = LocalizationEditor.LEManager.Get(key);
            continueButtonMobile.onClick.RemoveAllListeners();
            continueButtonMobile.onClick.AddListener(() => checkMode(cityId));
        }

        /// <summary>
        /// In career mode, the scenario matching the id is looked up (null when absent), and the
        /// mode comes back from careerShort. The map must exist locally. A version that differs
        /// from the server's asks the player to update before playing.
        /// </summary>
        private void checkMode(string cityId)
        {
            if (LevelData.isCareer)
            {
                Preferences.currentScenario = PlayerProfileManager.profileInstance.campaign.levelList.Find(item => item.cityId == cityId);
                LevelData.careerMode = (CareerModes)PlayerPrefs.GetInt("careerShort");
            }
            if (File.Exists(Application.persistentDataPath + "/Maps/" + cityId + ".xml"))
            {
                if (!isOutatedMap(cityId))
                {
                    runGame(cityId);
                }
                else
                {
                    Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.outdatedMap"), () => StartCoroutine(updateMap(cityId)), null);
                }
            }
            else
            {
                Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.no_map"), null, true);
            }
        }
        /// <summary>
        /// Each mode checks its own save folder for a stored difficulty. Single-city mode skips
        /// that check, because setDifficulty handles its saves.
        /// </summary>
        private void runGame(string cityId)
        {
            if (LevelData.isCareer)
            {
                if (LevelData.careerMode == CareerModes.CAMPAIGN)
                {
                    CheckDifficultyLevel(Application.persistentDataPath + "/Stories/" + cityId + ".xml");
                }
                else if (LevelData.careerMode == CareerModes.DAILYROUTINE)
                {
                    CheckDifficultyLevel(Application.persistentDataPath + "/Career/" + cityId + ".xml");
                }
                else if (LevelData.careerMode == CareerModes.SINGLECITY)
                {
                    Preferences.cityID = cityId;
                    StartOnMap();
                }
            }
            else
            {
                CheckDifficultyLevel(Application.persistentDataPath + "/FreeGames/" + cityId + ".xml");
            }
        }

        public IEnumerator showUnlockedCity()
        {

            // Picks the campaign entry after the last played city. If lastCityID is not in the
            // list, FindIndex returns -1 and the index becomes 0, the first city. If the last city
            // is the final entry, the index is clamped to stay on that last city.
            int indexOfCity = PlayerProfileManager.profileInstance.campaign.levelList.FindIndex(item => item.cityId == Preferences.lastCityID) + 1;
            indexOfCity = Mathf.Min(indexOfCity, PlayerProfileManager.profileInstance.campaign.levelList.Count - 1);
            Scenario city = PlayerProfileManager.profileInstance.campaign.levelList[indexOfCity];
            //download map if needed
            if (!File.Exists(Application.persistentDataPath + "/Maps/" + city.cityId + ".xml"))
                Singleton<MapDownloader>.instance.downloadCity(city.cityId, city.cityName);

            //wait while download

            while (Singleton<MapDownloader>.instance.isRunning)
            {
                yield return null;
            }

            // Runs once no download is active. It closes any open mobile menus and opens the
            // career window on the chosen city's page. The flag is cleared last, so a later Start
            // does not repeat this.
            Singleton<MobileMenuManager>.instance.closeAll();
            showCareerWindow();
            cityWindow.SetPage(indexOfCity);
            cityWindowMobile.SetPage(indexOfCity);
            ScenarioManager.canShowUnlockedCity = false;
        }


        /// <summary>
        /// The scroll is reset to the top before autoScroll starts, so each opening plays the
        /// credits from the beginning.
        /// </summary>
        void showCredits()
        {
            if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE)
            {
                changeStateWindow(creditsWindow);
            }
            else
            {
                changeStateWindow(creditsWindowMobile);
            }
            creditsContainer.verticalNormalizedPosition = 1f;
            StartCoroutine(autoScroll());
        }

        /// <summary>
        /// Moves 0.05 normalized units per second of frame time. A full pass from 1 to 0 therefore
        /// takes about 20 seconds, and it stops on reaching 0.
        /// </summary>
        public IEnumerator autoScroll()
        {

            while (creditsContainer.verticalNormalizedPosition >= 0)
            {
                creditsContainer.verticalNormalizedPosition = Mathf.MoveTowards(creditsContainer.verticalNormalizedPosition, 0, 0.05f * Time.deltaTime);
                if (creditsContainer.verticalNormalizedPosition == 0)
                {
                    // Only this scroll ends; a map update or showUnlockedCity running on this
                    // component goes on.
                    yield break;
                }
                yield return null;
            }
        }


        /// <summary>
        /// A null version, when the first node lacks the attribute, also differs from serviceVer
        /// and counts as outdated.
        /// </summary>
        public bool isOutatedMap(String cityId)
        {
            if (getFromFirstNode(Application.persistentDataPath + "/Maps/" + cityId + ".xml", "version") != MapDownloader.serviceVer)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Old files are deleted first, so the wait below can only end once newly downloaded files
        /// are in place. The download runs as its own coroutine on this component.
        /// </summary>
        public IEnumerator updateMap(String cityId)
        {
            string cityName = Singleton<GameContent>.instance.getLocalizedName(cityId);
            deleteMapFiles(cityId);
            StartCoroutine(Singleton<MapDownloader>.instance.GetCity(cityId, cityName));




            // Waits until the city's four files exist in Maps, the set isAllCityFilesStored checks:
            // the xml plus the BCG, BCGbig and BCGsmall images. There is no timeout, so a download
            // that never finishes leaves this coroutine waiting.
            while (!isAllCityFilesStored(Application.persistentDataPath + "/Maps", cityId))
            {
                yield return null;
            }

        }
        /// <summary>
        /// The wildcard may also match other cities, so the loop filters by exact name. The city's
        /// free-game save is removed as well, since it belongs to the old map. File.Delete does
        /// nothing when that save is absent.
        /// </summary>
        public void deleteMapFiles(string cityId)
        {
            string[] files = Directory.GetFiles(Application.persistentDataPath + "/Maps/", cityId + "*");
            foreach (var item in files)
            {
                // Only this city's map and images; another city's id may begin with this one.
                string name = Path.GetFileName(item);
                if (name == cityId + ".xml" || name.StartsWith(cityId + "BCG"))
                    File.Delete(item);
            }
            File.Delete(Application.persistentDataPath + "/FreeGames/" + cityId + ".xml");
        }

	}
}
