// The Menu scene as the engine would load it: the main menu's windows, buttons, popup and loader, the
// prefabs the menu spawns by name (city card, city tag, language button), and the game's own components.
// This host is a tablet (landscape); the portrait menu's buttons are in an inactive "Portrait" holder that
// the orientation button swaps in, its windows stand beside the landscape ones (with their own career
// carousel, sharing the free game's tags and picture and the credits), and the options window serves both.
using System;
using System.Reflection;
using Cyvilin.Assets;
using Cyvilin.Managers;
using LocalizationEditor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the whole Menu scene in one pass, in this order: the camera, the managers, the
        /// canvas with its landscape windows and hidden portrait holder, the overlay, the portrait
        /// copies, the orientation switch, the back-key list, then the spawned templates and the
        /// console. Components added to active objects run Awake as they are added, so each one
        /// sees only the fields set before it.
        /// </summary>
        static void BuildMenu()
        {
            var camera = new GameObject("Main Camera");
            // The MainCamera tag is what Camera.main finds.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<BlurOptimized>();

            // Managers: settings first, then achievements, content and the profile that reads them.
            var managers = new GameObject("Managers");
            managers.AddComponent<PreferencesEdit>();
            managers.AddComponent<AchievementManager>();
            managers.AddComponent<GameContent>();
            managers.AddComponent<PlayerProfileManager>();
            // Kept so that the card, tag and language-button templates can be added to it at the
            // end.
            var prefabs = managers.AddComponent<PrefabsDatabase>();
            managers.AddComponent<MapDownloader>();
            managers.AddComponent<ExternalAssetsManager>();
            // Kept until the end, when it receives the list of windows the back key closes.
            var mobileMenu = managers.AddComponent<MobileMenuManager>();
            managers.AddComponent<AssetBundleManager>();
            managers.AddComponent<GooglePlayGamesComponent>();
            managers.AddComponent<OneSignalComponent>();
            // The add-ons' bundles, kept over scene loads, on their own object.
            var dlc = new GameObject("AssetDLCManager").AddComponent<AssetDLCManager>();
            dlc.everyLifeMattersDLC = new BundleDLC { name = "everylifematters" };
            dlc.searchAndRescueDLC = new BundleDLC { name = "searchandrescue" };
            // Purchasing lives over scene loads, on its own object.
            new GameObject("Purchasing").AddComponent<InAppPurchaseComponent>();

            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            Transform c = canvas.transform;
            // The holder is switched off at once. Everything later put under p stays hidden until
            // the orientation component turns the holder on.
            var portrait = Child(c, "Portrait");
            portrait.SetActive(false);
            Transform p = portrait.transform;
            // Added to an active canvas, so its Awake runs here, before any of the fields below
            // are set.
            var gmm = canvas.AddComponent<GUIMenuManager>();

            gmm.backgroundSprites = Child(c, "Background", typeof(Image));
            gmm.backgroundEffects = Child(c, "Effects");
            gmm.backgroundWindow = Hidden(c, "WindowBackground");

            // Main menu.
            Transform menu = Child(c, "MainMenu").transform;
            gmm.careerButton = MakeButton(menu, "Career", "menu.button.career");
            gmm.freeGameButton = MakeButton(menu, "FreeGame", "menu.button.freegame");
            gmm.continueButton = MakeButton(menu, "Continue", "Menu.button.continue");
            // The true flag includes inactive children. MakeButton always gives the button a Text
            // child, so one is found.
            gmm.continueButtonText = gmm.continueButton.GetComponentInChildren<Text>(true);
            gmm.creditsButton = MakeButton(menu, "Credits", "menu.button.credits");
            gmm.extensionsButton = MakeButton(menu, "Extensions", "menu.button.extensions");
            // dlcNotification is set through reflection, as it can't be reached directly. The New
            // badge starts hidden.
            SetField(gmm, "dlcNotification", Hidden(gmm.extensionsButton.transform, "New"));
            // A null key gives the button a plain Text label with no localization.
            gmm.facebookButton = MakeButton(menu, "Facebook", null);
            gmm.operator112Button = MakeButton(menu, "Operator112", null);
            // Kept in a local only: it is tied to the options window once that window exists.
            Button optionsButton = MakeButton(menu, "Options", "menu.button.options");
            gmm.versionDisplay = Child(menu, "Version", typeof(Text), typeof(VersionDisplay)).GetComponent<VersionDisplay>();

            // Career: the mode choice, the city carousel (each layout has its own, kept on the same
            // page), the difficulty choice.
            gmm.careerModeWindow = ModeChoice(Hidden(c, "CareerModeWindow"), (Button[])GetField(gmm, "careerModeButtons"));
            gmm.careerModeMobileWindow = ModeChoice(Hidden(c, "careerModeMobileWindow"), (Button[])GetField(gmm, "careerModeButtonsMobile"));
            gmm.careerWindow = Hidden(c, "CareerWindow", typeof(ScrollRect), typeof(CityWindow));
            gmm.careerWindowMobile = Hidden(c, "careerWindowMobile", typeof(ScrollRect), typeof(CityWindow));
            gmm.cityWindow = Carousel(gmm.careerWindow);
            gmm.cityWindowMobile = Carousel(gmm.careerWindowMobile);
            // The two carousels point at each other, so each knows its counterpart in the other
            // layout.
            gmm.cityWindow.synchronizedWindow = gmm.cityWindowMobile;
            gmm.cityWindowMobile.synchronizedWindow = gmm.cityWindow;

            gmm.difficultyWindow = Hidden(c, "DifficultyWindow");
            // Fills gmm's own array in place. levelNames has four entries, so an array longer than
            // four would throw. Keys count from one: i = 0 gives "Easy" with "menu.difficulty.1".
            Button[] levels = (Button[])GetField(gmm, "difficultyButtons");
            string[] levelNames = { "Easy", "Normal", "Hard", "Expert" };
            for (int i = 0; i < levels.Length; i++)
                levels[i] = MakeButton(gmm.difficultyWindow.transform, levelNames[i], "menu.difficulty." + (i + 1));
            BackButton(gmm.difficultyWindow);

            // Free game: the stored maps as city tags, with the picture of the one chosen.
            gmm.freeGameWindow = Hidden(c, "FreeGameWindow");
            var image = Child(gmm.freeGameWindow.transform, "CityImage", typeof(CityImage)).GetComponent<CityImage>();
            image.text = Child(image.transform, "CityName", typeof(Text)).GetComponent<Text>();
            image.dest = Child(image.transform, "Picture", typeof(Image)).GetComponent<Image>();
            gmm.citiesList = Child(gmm.freeGameWindow.transform, "Cities").transform;
            BackButton(gmm.freeGameWindow);
            // The portrait free-game window gets only a back button. Its picture and city list are
            // the landscape ones, shared below.
            gmm.freeGameMobileWindow = Hidden(c, "freeGameMobileWindow");
            BackButton(gmm.freeGameMobileWindow);
            // The picture and the city list become shared objects of both free-game windows.
            Share(gmm.freeGameWindow, gmm.freeGameMobileWindow, image.gameObject, gmm.citiesList.gameObject);

            // Credits and extensions.
            gmm.creditsWindow = Hidden(c, "CreditsWindow");
            gmm.creditsContainer = Child(gmm.creditsWindow.transform, "Credits", typeof(ScrollRect)).GetComponent<ScrollRect>();
            // The credits text is a localized label named Text under the scroll view's Content.
            Label(Child(gmm.creditsContainer.transform, "Content").transform, "credits.text", "Text");
            BackButton(gmm.creditsWindow);
            gmm.creditsWindowMobile = Hidden(c, "creditsWindowMobile");
            BackButton(gmm.creditsWindowMobile);
            Share(gmm.creditsWindow, gmm.creditsWindowMobile, gmm.creditsContainer.gameObject);

            gmm.extensionsWindow = Hidden(c, "ExtensionsWindow", typeof(ExtensionsWindow));
            var shop = gmm.extensionsWindow.GetComponent<ExtensionsWindow>();
            // Each add-on row gets its name, buy, price, currency, description and active toggle
            // from Product.
            shop.firstResponse = Product(shop.transform, "FirstResponse", "extensions.firstresponse");
            shop.specialResources = Product(shop.transform, "SpecialResources", "extensions.specialresources");
            shop.everyLifeMatters = Product(shop.transform, "EveryLifeMatters", "extensions.everylifematters");
            shop.searchAndRescue = Product(shop.transform, "SearchAndRescue", "extensions.searchandrescue");
            BackButton(gmm.extensionsWindow);

            // Overlay: options, popup, loader with tips, chapter opening.
            Transform overlay = Child(c, "CanvasOverlay").transform;
            var optionsWindow = Hidden(overlay, "OptionsWindow", typeof(OptionsWindow));
            // The options button opens its window through a MenuButton, the same component the
            // back buttons use.
            optionsButton.gameObject.AddComponent<MenuButton>().window = optionsWindow;
            var options = optionsWindow.GetComponent<OptionsWindow>();
            options.showTutorial = Child(optionsWindow.transform, "ShowTutorial", typeof(Toggle)).GetComponent<Toggle>();
            Label(options.showTutorial.transform, "options.tutorial");
            // Makes one button per SCALE value, in the enum's order. Each label comes from
            // scaleText, and each key from the value's lower-cased name. options.scaleButtons must
            // already be a list, since Add is called on it.
            foreach (ScaleHelper.SCALE scale in Enum.GetValues(typeof(ScaleHelper.SCALE)))
            {
                Button b = MakeButton(optionsWindow.transform, ScaleHelper.scaleText[scale], "options.size." + scale.ToString().ToLowerInvariant());
                b.gameObject.AddComponent<SizeOptionButtonComponent>().scaleMode = scale;
                options.scaleButtons.Add(new ScaleUserControl { button = b, scaleMode = scale });
            }
            var languagePanel = Child(optionsWindow.transform, "LanguagePanel", typeof(LanguagePanel));
            Button language = MakeButton(optionsWindow.transform, "Language", "options.language");
            // The language button calls the panel's ChangeState. The list itself is a child of the
            // panel.
            language.onClick.AddListener(languagePanel.GetComponent<LanguagePanel>().ChangeState);
            options.actualLanguage = Child(language.transform, "ActualLanguage", typeof(Text)).GetComponent<Text>();
            options.languageList = Child(languagePanel.transform, "LanguageList");
            BackButton(optionsWindow);
            gmm.options = options;
            // One options window serves both layouts, so both fields hold the same object.
            gmm.optionsMobile = options;

            var popUp = overlay.gameObject.AddComponent<PopUpManager>();
            popUp.popUp = Hidden(overlay, "PopUp");
            popUp.message = Child(popUp.popUp.transform, "Message", typeof(Text)).GetComponent<Text>();
            popUp.okButton = MakeButton(popUp.popUp.transform, "OK", "popup.button.ok");
            // The cancel key is reused by the tip's abort button.
            popUp.cancelButton = MakeButton(popUp.popUp.transform, "Cancel", "popUp.button.Cancel");
            popUp.secondButton = MakeButton(popUp.popUp.transform, "Second", "popup.button.TryAgain");
            popUp.thirdButton = MakeButton(popUp.popUp.transform, "Third", "popup.button.quit");

            var rateUs = Child(overlay, "RateUs").AddComponent<RateUsComponent>();
            // The alert panel is made under the overlay, not under RateUs. Only the rate popup is
            // the component's own child.
            rateUs.alertPanel = Hidden(overlay, "RateUsAlert");
            rateUs.popUp = Hidden(rateUs.transform, "PopUp");
            rateUs.rateUsButton = MakeButton(rateUs.popUp.transform, "Rate", "rateus.button.rate");
            rateUs.rateLaterButton = MakeButton(rateUs.popUp.transform, "Later", "rateus.button.later");
            rateUs.rateNeverButton = MakeButton(rateUs.popUp.transform, "Never", "rateus.button.never");

            // The tip and the loader are two separate hidden windows under the overlay.
            var tips = overlay.gameObject.AddComponent<TipManager>();
            tips.tip = Hidden(overlay, "Tip");
            tips.loader = Hidden(overlay, "Loader");
            tips.loaderText = Child(tips.loader.transform, "Message", typeof(Text)).GetComponent<Text>();
            tips.tipText = Child(tips.tip.transform, "TipText", typeof(Text)).GetComponent<Text>();
            tips.abortButton = MakeButton(tips.tip.transform, "Abort", "popUp.button.Cancel");
            tips.closeTipButton = MakeButton(tips.tip.transform, "Close", "popup.button.ok");

            var credits = overlay.gameObject.AddComponent<CreditsManager>();
            credits.chapterWindow = Hidden(overlay, "ChapterWindow");
            credits.chapterTitle = Child(credits.chapterWindow.transform, "Title", typeof(Text)).GetComponent<Text>();
            credits.chapterText = Child(credits.chapterWindow.transform, "Text", typeof(Text)).GetComponent<Text>();
            credits.skipButton = MakeButton(credits.chapterWindow.transform, "Skip", "chapter.skip");

            // The portrait copies the scripts keep in step.
            gmm.careerButtonMobile = PortraitButton(p, "careerButtonMobile");
            gmm.freeGameButtonMobile = PortraitButton(p, "freeGameButtonMobile");
            gmm.continueButtonMobile = PortraitButton(p, "continueButtonMobile");
            // This text gets an LELocalize, but no key is set here, unlike the labels made by
            // Label.
            gmm.continueButtonTextMobile = Child(p, "continueButtonTextMobile", typeof(Text), typeof(LELocalize)).GetComponent<Text>();
            gmm.creditsButtonMobile = PortraitButton(p, "creditsButtonMobile");
            gmm.extensionsButtonMobile = PortraitButton(p, "extensionsButtonMobile");
            gmm.facebookButtonMobile = PortraitButton(p, "facebookButtonMobile");
            gmm.backgroundSpritesMobile = Child(p, "backgroundSpritesMobile");
            gmm.backgroundEffectsMobile = Child(p, "backgroundEffectsMobile");
            // Set through reflection, as its landscape counterpart is.
            SetField(gmm, "dlcNotificationMobile", Hidden(p, "dlcNotificationMobile"));
            tips.tipMobile = Hidden(p, "tipMobile");
            tips.loaderMobile = Hidden(p, "loaderMobile");
            tips.loaderTextMobile = Child(p, "loaderTextMobile", typeof(Text)).GetComponent<Text>();
            tips.tipTextMobile = Child(p, "tipTextMobile", typeof(Text)).GetComponent<Text>();
            tips.abortButtonMobile = PortraitButton(p, "abortButtonMobile");
            tips.closeTipButtonMobile = PortraitButton(p, "closeTipButtonMobile");

            // The screen's orientation: the orientation button swaps the main menu for its portrait copy.
            var orientation = canvas.AddComponent<ScreenOrientationComponent>();
            // A single layout pairs the landscape main menu with the portrait holder. Unlike the
            // management screen, there are no portrait behaviours.
            orientation.layoutsContainer = new[] { new Layout { landscape = menu.gameObject, portrait = portrait } };
            orientation.portrait = new PortraitMode { behaviours = new PortraitComponent[0] };
            orientation.infoText = Child(c, "Orientation", typeof(Text)).GetComponent<Text>();
            // The orientation button sits directly on the canvas, outside both halves, so it stays
            // visible in either layout.
            MakeButton(c, "OrientationButton", null).onClick.AddListener(orientation.orientationCamera_Click);
            // The version line is one object that each half takes under itself when it shows.
            Share(menu.gameObject, portrait, gmm.versionDisplay.gameObject);

            // The back key closes whichever of these is open.
            mobileMenu.layoutsList = new[] { gmm.careerModeWindow, gmm.careerWindow, gmm.difficultyWindow, gmm.freeGameWindow,
                gmm.creditsWindow, gmm.extensionsWindow, optionsWindow, gmm.careerModeMobileWindow, gmm.careerWindowMobile,
                gmm.freeGameMobileWindow, gmm.creditsWindowMobile };

            // Prefabs, kept under an inactive holder and spawned by name.
            var holder = new GameObject("Prefabs");
            // Switched off before the templates are made under it, so none of them runs as a live
            // object.
            holder.SetActive(false);
            // CityCard makes the object named "CityCard", the name every carousel is given as its
            // cityPrefabName.
            prefabs.AddToDatabase(CityCard(holder.transform));
            prefabs.AddToDatabase(CityTag(holder.transform));
            // The language button has a plain label, as its key is null, with a LanguageButton
            // added.
            prefabs.AddToDatabase(MakeButton(holder.transform, "LanguageButton", null).gameObject.AddComponent<LanguageButton>().gameObject);
            BuildConsole();
        }

        /// <summary>A career-mode window: story, daily routine, single city, back.</summary>
        static GameObject ModeChoice(GameObject window, Button[] modes)
        {
            // modes is gmm's own array, so these writes land in it directly.
            modes[0] = MakeButton(window.transform, "Story", "menu.career.story");
            modes[1] = MakeButton(window.transform, "DailyRoutine", "menu.career.daily");
            modes[2] = MakeButton(window.transform, "SingleCity", "menu.career.single");
            BackButton(window);
            return window;
        }

        /// <summary>A career carousel on its window: the story cards (shown first) and the single-city ones.</summary>
        static CityWindow Carousel(GameObject window)
        {
            // The window must already carry CityWindow and ScrollRect, as the Hidden calls give
            // it; otherwise GetComponent returns null and the next line throws.
            CityWindow cities = window.GetComponent<CityWindow>();
            cities.scrollRect = window.GetComponent<ScrollRect>();
            Transform viewport = Child(window.transform, "Viewport").transform;
            cities.regularCareerCities = (RectTransform)Child(viewport, "RegularCities").transform;
            // The single-city cards start hidden. activeContainer is set through reflection to the
            // story cards, which is why those show first.
            cities.singleCitiesContainer = (RectTransform)Hidden(viewport, "SingleCities").transform;
            SetField(cities, "activeContainer", cities.regularCareerCities);
            cities.prevButton = MakeButton(window.transform, "Prev", "career.button.prev");
            cities.nextButton = MakeButton(window.transform, "Next", "career.button.next");
            cities.cityPrefabName = "CityCard";
            return cities;
        }

        /// <summary>Objects two layouts' windows share: each takes them under itself when it shows.</summary>
        static void Share(GameObject landscape, GameObject portrait, params GameObject[] objects)
        {
            // Each half gets its own switch component, but both hold the same array instance, so
            // any change to that array is seen by both.
            foreach (GameObject half in new[] { landscape, portrait })
                half.AddComponent<GameObjectSwitchComponent>().objectsList = objects;
        }

        /// <summary>The career carousel's card: name, description, picture, lock and its four buttons.</summary>
        static GameObject CityCard(Transform parent)
        {
            var card = Child(parent, "CityCard", typeof(City));
            var city = card.GetComponent<City>();
            // City has a name field of type Text; a Text can't go into the object's name string,
            // so this is that field.
            city.name = Child(card.transform, "Name", typeof(Text)).GetComponent<Text>();
            city.description = Child(card.transform, "Description", typeof(Text), typeof(LELocalize)).GetComponent<Text>();
            city.background = Child(card.transform, "Picture", typeof(Image)).GetComponent<Image>();
            city.lockedImage = Child(card.transform, "Locked", typeof(Image)).GetComponent<Image>();
            // The four buttons are non-public fields, so they are set through reflection.
            SetField(city, "startButton", MakeButton(card.transform, "Start", "FreeGame.Button.Start"));
            SetField(city, "backButton", MakeButton(card.transform, "Back", "menu.button.back"));
            SetField(city, "unlockButton", MakeButton(card.transform, "Unlock", "career.button.unlock"));
            SetField(city, "resetButton", MakeButton(card.transform, "Reset", "career.button.reset"));
            return card;
        }

        /// <summary>The free game's city tag: its name and a close button that removes the map.</summary>
        static GameObject CityTag(Transform parent)
        {
            var tag = Child(parent, "CityTag", typeof(Button), typeof(CityButton));
            Child(tag.transform, "Name", typeof(Text));
            // The close button gets a plain, unlocalized Text label.
            MakeButton(tag.transform, "CloseButton", null);
            return tag;
        }

        /// <summary>
        /// Builds one add-on's row and returns its parts as a PaidProductUI. The same key is used
        /// for the row's Name label and for the text of its hidden description panel.
        /// </summary>
        static PaidProductUI Product(Transform parent, string name, string key)
        {
            Transform item = Child(parent, name).transform;
            Label(item, key, "Name");
            var ui = new PaidProductUI();
            // The buy button's label has no key. The price and currency are separate texts beside
            // it.
            ui.buyButton = MakeButton(item, "Buy", null);
            ui.priceValueText = Child(item, "Price", typeof(Text)).GetComponent<Text>();
            ui.currencyText = Child(item, "Currency", typeof(Text)).GetComponent<Text>();
            ui.showDescriptionButton = MakeButton(item, "Description", "extensions.button.description");
            ui.descriptionPanel = Hidden(item, "DescriptionPanel");
            Label(ui.descriptionPanel.transform, key, "Text");
            ui.activeToggle = Child(item, "Active", typeof(Toggle)).GetComponent<Toggle>();
            Label(ui.activeToggle.transform, "extensions.active");
            return ui;
        }

        /// <summary>A button with a localized label (none when key is null).</summary>
        static Button MakeButton(Transform parent, string name, string key)
        {
            // With a null key the button still gets a Text child named Label, so a later
            // GetComponentInChildren<Text> finds one.
            var go = Child(parent, name, typeof(Button));
            if (key != null) Label(go.transform, key);
            else Child(go.transform, "Label", typeof(Text));
            return go.GetComponent<Button>();
        }

        /// <summary>
        /// Unlike MakeButton, the portrait buttons get no label child at all.
        /// </summary>
        static Button PortraitButton(Transform parent, string name)
        {
            return Child(parent, name, typeof(Button)).GetComponent<Button>();
        }

        /// <summary>A window's back button: it closes the window as the menu's buttons do.</summary>
        static void BackButton(GameObject window)
        {
            // The back button's MenuButton points at the window that holds it.
            MakeButton(window.transform, "Back", "menu.button.back").gameObject.AddComponent<MenuButton>().window = window;
        }

        /// <summary>
        /// Makes a Text child, named Label unless another name is given, and stores the key on its
        /// LELocalize. The text itself is left empty.
        /// </summary>
        static Text Label(Transform parent, string key, string name = "Label")
        {
            var text = Child(parent, name, typeof(Text), typeof(LELocalize)).GetComponent<Text>();
            text.GetComponent<LELocalize>().localized_string_key = key;
            return text;
        }

        static GameObject Hidden(Transform parent, string name, params Type[] components)
        {
            var go = Child(parent, name, components);
            // The object is switched off only after Child returns it, with the listed components
            // already added.
            go.SetActive(false);
            return go;
        }

        static object GetField(object target, string field)
        {
            // Type.GetField returns null for an unknown name, and GetValue then throws. The lookup
            // uses the runtime type, so private fields declared on a base class are not found.
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Sets a serialized field the inspector would set.</summary>
        static void SetField(object target, string field, object value)
        {
            // The same lookup as GetField. SetValue also throws ArgumentException when value
            // doesn't fit the field's type.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
