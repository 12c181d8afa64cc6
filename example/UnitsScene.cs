// The Game scene's units part: the units tab (the units' cards and, with an add-on, the
// reinforcements' cards), the news ticker in the top panel, the tooltip box, the units' colours,
// and the prefabs of the units and their cards.
using Cyvilin.Assets;
using Cyvilin.Behaviour;
using Cyvilin.Follower;
using Cyvilin.GUI;
using Cyvilin.Managers;
using Cyvilin.Police;
using Jallator.UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void BuildUnits(GameManager gm, Transform canvas)
        {
            // UnitsColors is internal to the game's assembly: added by name.
            new GameObject("UnitsColors").AddComponent(typeof(GameManager).Assembly.GetType("Cyvilin.Managers.UnitsColors"));

            GameObject tooltipObject = Child(canvas, "Tooltip");
            Tooltip tooltip = tooltipObject.AddComponent<Tooltip>();
            tooltip.box = Child(tooltipObject.transform, "Box");
            tooltip.background = Child(tooltip.box.transform, "Background", typeof(Image));
            tooltip.icon = Part<Image>(tooltip.box.transform, "Icon");
            tooltip.text = Part<Text>(tooltip.box.transform, "Text");

            // The units tab: a header that slides the list of unit cards up; a second list for
            // the reinforcements, whose header shows only with an add-on.
            GameObject units = Child(canvas, "UnitsTab");
            TabScrollController tabs = units.AddComponent<TabScrollController>();
            tabs.headerPanel = Child(units.transform, "Header").GetComponent<RectTransform>();
            tabs.headerPanel.sizeDelta = new Vector2(200, 30);
            tabs.clicker = Part<Button>(units.transform, "Open");
            tabs.headerButtonsPanel = Child(units.transform, "HeaderButtons", typeof(ButtonsSwitcherComponent)).GetComponent<RectTransform>();
            tabs.tabsPanel = Child(units.transform, "Tabs");
            tabs.scrollbar = Child(tabs.tabsPanel.transform, "Scrollbar");
            UnitsTab unitsTab = units.AddComponent<UnitsTab>();
            unitsTab.unitTab = List(tabs.tabsPanel.transform, tabs.headerButtonsPanel, "Units");
            unitsTab.reinforcementsTab = List(tabs.tabsPanel.transform, tabs.headerButtonsPanel, "Reinforcements");
            unitsTab.reinforcementsTab.tab.SetActive(false);
            unitsTab.activeTab = unitsTab.unitTab.tab;
            tabs.container = unitsTab.unitTab.tab.GetComponent<ScrollRect>().content;
            if (ReportsTab.instance != null)
            {
                tabs.linkedTabScrollPanel = ReportsTab.instance.GetComponent<TabScrollController>();
                tabs.linkedTabScrollPanel.linkedTabScrollPanel = tabs;
            }

            // The news ticker: the latest radio line, and the older ones in a list it unfolds.
            Transform top = canvas.Find("TopPanel");
            GameObject news = Child(top, "News");
            NewsTopPanel newsPanel = news.AddComponent<NewsTopPanel>();
            newsPanel.latest = NewsLine(news.transform, "Latest");
            Part<Button>(news.transform, "More").onClick.AddListener(newsPanel.showhide);
            newsPanel.restPanel = Child(news.transform, "Rest").transform;
            newsPanel.restContainer = Child(newsPanel.restPanel, "List", typeof(VerticalLayoutGroup)).transform;
            TopPanel topPanel = top.GetComponent<TopPanel>() ?? top.gameObject.AddComponent<TopPanel>();
            topPanel.newsTopPanel = newsPanel;
        }

        /// <summary>
        /// One list of the units tab: a scroll view (scrollbar, viewport, content, as the unit
        /// numbering reads it) and its header button.
        /// </summary>
        static TabUI List(Transform tabsPanel, Transform headers, string name)
        {
            GameObject list = Child(tabsPanel, name, typeof(ScrollRect));
            Child(list.transform, "Scrollbar");
            GameObject viewport = Child(list.transform, "Viewport", typeof(ScrollRect));
            viewport.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 400);
            RectTransform content = Child(viewport.transform, "Content", typeof(VerticalLayoutGroup)).GetComponent<RectTransform>();
            content.sizeDelta = new Vector2(200, 0);
            list.GetComponent<ScrollRect>().content = content;
            viewport.GetComponent<ScrollRect>().content = content;
            return new TabUI { tab = list, headerButton = Child(headers, name, typeof(Button)).GetComponent<Button>() };
        }

        /// <summary>A child object with one component, that component.</summary>
        static T Part<T>(Transform parent, string name) where T : Component
        {
            return Child(parent, name, typeof(T)).GetComponent<T>();
        }

        static NewsButton NewsLine(Transform parent, string name)
        {
            GameObject line = Child(parent, name, typeof(Button));
            Child(line.transform, "Text", typeof(Text));
            return line.AddComponent<NewsButton>();
        }

        /// <summary>The units' prefabs: the unit on the map, its card, a reinforcement's card, a news line.</summary>
        static partial void UnitsPrefabs(PrefabsSet set, GameObject holder)
        {
            GameObject unit = Prefab(set, holder, "Police", typeof(SpriteRenderer), typeof(PoliceBase), typeof(GroundFollower), typeof(PoliceBehaviourComponent));
            GameObject pin = Child(unit.transform, "Tag");
            Child(pin.transform, "FRONT", typeof(Image));
            Child(pin.transform, "BACK", typeof(Image)).SetActive(false);
            PoliceVisual visual = unit.AddComponent<PoliceVisual>();
            visual.bubble = Child(unit.transform, "bubble", typeof(Image));
            visual.bubbleText = Part<Text>(visual.bubble.transform, "Text");
            Fill(visual);

            foreach (string name in new[] { "UnitPanel", "ReinforcementPanel" })
            {
                GameObject card = Prefab(set, holder, name, typeof(Button), typeof(LayoutElement), typeof(TooltipTrigger));
                card.GetComponent<LayoutElement>().preferredHeight = 40;
                Fill(card.AddComponent<UnitPanel>());
                card.GetComponent<UnitPanel>().inactiveImage.SetActive(false);
            }

            GameObject newsLine = Prefab(set, holder, "NewsButtonDown", typeof(Button));
            Child(newsLine.transform, "Text", typeof(Text));
            newsLine.AddComponent<NewsButton>();

            // A search area around a marker: 3 by 3 sectors (top-left pivots), each with the
            // sensor that a unit in it searches.
            GameObject area = Prefab(set, holder, "SearchArea");
            const float sector = 20f;
            for (int x = 0; x < 3; x++)
                for (int y = 0; y < 3; y++)
                {
                    GameObject node = Child(area.transform, "Sector", typeof(BoxCollider2D), typeof(Animator), typeof(Image));
                    RectTransform sensor = Child(node.transform, "Sensor", typeof(SearchCollider)).GetComponent<RectTransform>();
                    foreach (RectTransform r in new[] { node.GetComponent<RectTransform>(), sensor })
                    {
                        r.pivot = new Vector2(0f, 1f);
                        r.sizeDelta = new Vector2(sector, sector);
                    }
                    node.transform.localPosition = new Vector3((x - 1.5f) * sector, (1.5f - y) * sector, 0f);
                }

            // Incidents that move (a march, a suspect on the run) follow the roads.
            Transform report = holder.transform.Find("Report");
            if (report != null)
                report.gameObject.AddComponent<GroundFollower>();
        }
    }
}
