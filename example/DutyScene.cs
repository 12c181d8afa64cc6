// The Game scene's duty part: the top panel's start button, the new-call indicator, the time
// buttons, the reports tab, the holder of the report windows and the prefabs of the calls and
// incidents (marker, card, window, its panels, answer button).
using Cyvilin.Assets;
using Cyvilin.GUI;
using Cyvilin.Managers;
using Cyvilin.Report;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the duty objects of the Game scene under canvas and hands them to gm. BuildGame
        /// calls it after BuildConsole and BuildManagement. canvas must already hold TopPanel with
        /// its TimeLeft clock, because Find returns null when the child is missing and the
        /// .gameObject call would then fail.
        /// </summary>
        static partial void BuildDuty(GameManager gm, Transform canvas)
        {
            var managers = new GameObject("DutyManagers");
            // The scene keeps one PreferencesEdit and one GameContent. When BuildGame has already
            // put PreferencesEdit on Managers, this check skips adding a second one.
            if (Object.FindObjectOfType<PreferencesEdit>() == null)
                managers.AddComponent<PreferencesEdit>();
            if (Object.FindObjectOfType<GameContent>() == null)
                managers.AddComponent<GameContent>();
            // BuildEndDuty later finds this TutorialManager with FindObjectOfType and gives it its
            // hint panel, so this method must run before BuildEndDuty.
            managers.AddComponent<TutorialManager>();
            // The radio plays through an AudioSource on the same object.
            managers.AddComponent<RadioControllerNew>().radio = managers.AddComponent<AudioSource>();

            // The top panel: the clock and the start button.
            GameObject top = canvas.Find("TopPanel").gameObject;
            TopPanel topPanel = top.AddComponent<TopPanel>();
            // GetComponentInChildren picks up the Clock child that BuildGame created with
            // TimeLeft.
            topPanel.clock = top.GetComponentInChildren<TimeLeft>();
            Button start = Child(top.transform, "StartDuty", typeof(Button)).GetComponent<Button>();
            // Starting a duty goes straight to the GameManager, and gm also keeps the top panel.
            start.onClick.AddListener(gm.startDuty);
            topPanel.startDutyButton = start.transform;
            gm.topPanel = topPanel;

            // The ringing phone: a tap answers; its fill is the time left to answer.
            GameObject call = Child(canvas, "NewCall", typeof(Animator), typeof(AudioSource), typeof(Button));
            NewCallInd newCall = call.AddComponent<NewCallInd>();
            newCall.timeToAnswer = Child(call.transform, "TimeToAnswer", typeof(Image)).GetComponent<Image>();
            // Tapping the ringing phone calls newCallAnswered on the indicator that owns the fill
            // image.
            call.GetComponent<Button>().onClick.AddListener(newCall.newCallAnswered);
            call.AddComponent<NewCallPanelComponent>();
            gm.newCallButton = newCall;

            // Pause, play and fast forward.
            GameObject time = Child(canvas, "TimeControl", typeof(Animator));
            time.AddComponent<TimeControlPanelComponent>().timeControlPanelAnimator = time.GetComponent<Animator>();
            // Each index pairs a button name with a speed: Pause is 0, Play is 1 and Fast is 3.
            gm.timeSpeeds = new[] { 0f, 1f, 3f };
            // The button array is sized from the speeds, so timeSpeeds and names must keep the
            // same length.
            gm.timeButtons = new TimeButton[gm.timeSpeeds.Length];
            string[] names = { "Pause", "Play", "Fast" };
            for (int i = 0; i < names.Length; i++)
            {
                // The speed is copied into a local so that each lambda captures its own value.
                // Capturing i would leave every button with 3 after the loop, one past the end of
                // the array.
                float speed = gm.timeSpeeds[i];
                TimeButton button = gm.timeButtons[i] = Child(time.transform, names[i], typeof(Image), typeof(TimeButton)).GetComponent<TimeButton>();
                // The button's target graphic is the Image created with it.
                button.targetGraphic = button.GetComponent<Image>();
                // For example, the "Fast" button (i = 2) calls gm.SetTimeSpeed(3).
                button.onClick.AddListener(() => gm.SetTimeSpeed(speed));
            }

            // The reports tab: a header that slides the list of incident cards up.
            GameObject reports = Child(canvas, "ReportsTab");
            TabScrollController tabs = reports.AddComponent<TabScrollController>();
            tabs.headerPanel = Child(reports.transform, "Header").GetComponent<RectTransform>();
            // The header is 200 wide and 30 high.
            tabs.headerPanel.sizeDelta = new Vector2(200, 30);
            tabs.clicker = Child(reports.transform, "Open", typeof(Button)).GetComponent<Button>();
            tabs.clicker.onClick.AddListener(tabs.showHide);
            tabs.headerButtonsPanel = Child(reports.transform, "HeaderButtons").GetComponent<RectTransform>();
            tabs.tabsPanel = Child(reports.transform, "Tabs");
            GameObject view = Child(tabs.tabsPanel.transform, "View", typeof(ScrollRect));
            // The scroll view shows 400 of height, and the container starts with a height of 0.
            view.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 400);
            tabs.container = Child(view.transform, "Container").GetComponent<RectTransform>();
            tabs.container.sizeDelta = new Vector2(200, 0);
            tabs.scrollbar = Child(tabs.tabsPanel.transform, "Scrollbar");
            ReportsTab reportsTab = reports.AddComponent<ReportsTab>();
            // The reports tab pairs the tabs panel with a "Reports" button placed under the header
            // buttons panel.
            reportsTab.reportTab = new TabUI { tab = tabs.tabsPanel, headerButton = Child(tabs.headerButtonsPanel, "Reports", typeof(Button)).GetComponent<Button>() };

            gm.reportWindows = Child(canvas, "ReportWindows").GetComponent<RectTransform>();
        }

        /// <summary>The prefabs of the calls and incidents.</summary>
        static partial void DutyPrefabs(PrefabsSet set, GameObject holder)
        {
            // Prefab creates each object under the inactive holder and adds it to the set.
            GameObject report = Prefab(set, holder, "Report", typeof(SpriteRenderer));
            ReportBase reportBase = report.AddComponent<ReportBase>();
            ReportVisual visual = report.AddComponent<ReportVisual>();
            visual.pinIndicator = Child(report.transform, "Pin", typeof(Animator));
            visual.icon = Child(report.transform, "Icon", typeof(Image)).GetComponent<Image>();
            // The tag's hit box, two levels below the marker as ReportClicker finds its ReportBase,
            // in front of the city's. ReportClicker is internal to the game's assembly: added and wired by name.
            GameObject hit = Child(Child(report.transform, "Tag").transform, "Clicker", typeof(BoxCollider));
            // With z at -1 and a depth of 1, the box spans z -1.5 to -0.5. The camera at z -10
            // therefore reaches it before the ground's face at z 0.
            hit.transform.localPosition = new Vector3(0, 0, -1);
            hit.GetComponent<BoxCollider>().size = new Vector3(6, 6, 1);
            // The type is looked up by its full name on the assembly of ReportBase. If the class
            // is renamed or moved, GetType returns null.
            Component clicker = hit.AddComponent(typeof(ReportBase).Assembly.GetType("Cyvilin.Report.ReportClicker"));
            // GetField with no flags finds only public instance fields, so reportBase must stay
            // public on that class.
            clicker.GetType().GetField("reportBase").SetValue(clicker, reportBase);

            GameObject card = Prefab(set, holder, "ReportPanel", typeof(Button), typeof(LayoutElement), typeof(Animator));
            // The layout's preferred height of 40 matches the height set on the RectTransform
            // below.
            card.GetComponent<LayoutElement>().preferredHeight = 40;
            // The height the list's layout gives a card.
            card.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 40);
            ReportPanel panel = card.AddComponent<ReportPanel>();
            panel.reportNo = Child(card.transform, "No", typeof(Text)).GetComponent<Text>();
            panel.reportIcon = Child(card.transform, "Icon", typeof(Image)).GetComponent<Image>();
            panel.reportName = Child(card.transform, "Name", typeof(Text)).GetComponent<Text>();

            GameObject windowObject = Prefab(set, holder, "ReportWindow", typeof(Animator));
            ReportWindow window = windowObject.AddComponent<ReportWindow>();
            window.title = Child(windowObject.transform, "Title", typeof(Text)).GetComponent<Text>();
            window.content = Child(windowObject.transform, "Content");
            window.reportDetailsPanel = Child(window.content.transform, "Details").AddComponent<ReportDetailsPanel>();
            window.reportDetailsPanel.description = Child(window.reportDetailsPanel.transform, "Description", typeof(Text)).GetComponent<Text>();
            // Each service field gets its own Text child. The lookups below find the fields again
            // by these same names.
            foreach (string field in new[] { "Police", "Medical", "Fire" })
                Child(Child(window.reportDetailsPanel.transform, field).transform, "Text", typeof(Text));
            // Transform.Find with a plain name searches only direct children, and these fields are
            // direct children of the details panel.
            window.reportDetailsPanel.polField = window.reportDetailsPanel.transform.Find("Police").gameObject;
            window.reportDetailsPanel.medField = window.reportDetailsPanel.transform.Find("Medical").gameObject;
            window.reportDetailsPanel.fireField = window.reportDetailsPanel.transform.Find("Fire").gameObject;
            window.addressPanel = Child(window.content.transform, "Address").AddComponent<AddressPanel>();
            Fill(window.addressPanel);
            window.btHide = Child(windowObject.transform, "Hide", typeof(Button)).GetComponent<Button>();
            window.btMinimize = Child(windowObject.transform, "Minimize", typeof(Button)).GetComponent<Button>();
            window.btClose = Child(windowObject.transform, "Close", typeof(Button)).GetComponent<Button>();
            window.btWait = Child(windowObject.transform, "Wait", typeof(Button)).GetComponent<Button>();
            window.btCallAll = Child(windowObject.transform, "CallAll", typeof(Button)).GetComponent<Button>();

            // The call panel: the transcript (a tap skips) and the answers below it.
            GameObject talkObject = Prefab(set, holder, "TalkDetailsPanel");
            TalkDetailsPanel talk = talkObject.AddComponent<TalkDetailsPanel>();
            // The transcript object carries both the ScrollRect and the Button that skips.
            talk.scrollArea = Child(talkObject.transform, "Transcript", typeof(ScrollRect), typeof(Button)).GetComponent<ScrollRect>();
            talk.convText = Child(talk.scrollArea.transform, "Text", typeof(Text)).GetComponent<Text>();
            GameObject optionsView = Child(talkObject.transform, "OptionsView", typeof(ScrollRect));
            // The options view is 300 wide, the same width as the answer buttons in the TalkButton
            // prefab.
            optionsView.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
            GameObject options = Child(optionsView.transform, "Options", typeof(VerticalLayoutGroup));
            Child(Child(talkObject.transform, "Reminder").transform, "Text", typeof(Text), typeof(Animator));
            // These four fields are not public on TalkDetailsPanel, so they are set through
            // reflection. The names must match the declarations exactly.
            SetPrivateField(talk, "options", options.transform);
            SetPrivateField(talk, "optionsRectTransform", optionsView.GetComponent<RectTransform>());
            SetPrivateField(talk, "optionsScrollbar", Child(optionsView.transform, "Scrollbar"));
            // reminderText gets the Reminder object's Transform, not its Text child.
            SetPrivateField(talk, "reminderText", talkObject.transform.Find("Reminder"));

            GameObject answer = Prefab(set, holder, "TalkButton", typeof(Button), typeof(LayoutElement), typeof(Animator));
            // Each answer is 300 by 30, so it fills the width of the options view.
            answer.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 30);
            answer.AddComponent<TalkButton>().text = Child(answer.transform, "Text", typeof(Text)).GetComponent<Text>();

            GameObject onSite = Prefab(set, holder, "OnSiteDetailsPanel");
            // The incident's elements are spawned under Elements.
            onSite.AddComponent<OnSiteDetailsPanel>().criminalsPanel = Child(onSite.transform, "Elements").transform;

            GameObject element = Prefab(set, holder, "OnSiteElementUI");
            Fill(element.AddComponent<OnSiteElementUI>());
        }

        /// <summary>
        /// Sets a non-public instance field by name on the target's runtime type. Private fields
        /// declared in a base class are not found this way, and GetField then returns null. A value
        /// of the wrong type makes SetValue throw.
        /// </summary>
        static void SetPrivateField(object target, string name, object value)
        {
            target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
