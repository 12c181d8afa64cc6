using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.GameLogic;

namespace Cyvilin.Managers
{
    /// <summary>
    /// An incident's window: its details (what happened, which services it needs), its address
    /// and, below them, the panel of the moment: the call while the caller talks, the scene on
    /// site afterwards. Made from the "ReportWindow" prefab under GameManager.reportWindows; the
    /// panels come from their own prefabs.
    /// </summary>
    public class ReportWindow : MonoBehaviour
    {
        public ReportInstance reportInstance;

        public Text title;
        public ReportDetailsPanel reportDetailsPanel;
        public AddressPanel addressPanel;
        public TalkDetailsPanel talkDetailsPanel;
        public OnSiteDetailsPanel onSiteDetailsPanel;

        /// <summary>
        /// What the window holds below its title; minimizing leaves only the title bar.
        /// </summary>
        public GameObject content;

        public Button btHide;
        public Button btMinimize;
        public Button btClose;
        public Button btWait;
        public Button btCallAll;

        /// <summary>
        /// A new window for an incident, shown, with its details and address filled in. Closing
        /// buttons wait until the incident is located and its call is over.
        /// </summary>
        public static ReportWindow makeMainFrame(ReportInstance ri)
        {
            GameObject go = Singleton<PrefabsDatabase>.instance.Spawn("ReportWindow");
            go.transform.SetParent(Singleton<GameManager>.instance.reportWindows, false);
            ReportWindow window = go.GetComponent<ReportWindow>();
            window.reportInstance = ri;
            ri.reportWindow = window;
            window.title.text = ri.ofType.name;
            window.reportDetailsPanel.setFor(ri);
            window.addressPanel.setAddress(ri);
            window.btClose.gameObject.SetActive(false);
            if (window.btWait)
                window.btWait.gameObject.SetActive(false);
            if (window.btCallAll)
                window.btCallAll.gameObject.SetActive(false);
            window.btHide.onClick.AddListener(window.hidePanel);
            if (window.btMinimize)
                window.btMinimize.onClick.AddListener(window.minimizePanel);
            window.maximizePanel();
            return window;
        }

        /// <summary>
        /// The call's panel: the caller's lines and the player's answers.
        /// </summary>
        public static TalkDetailsPanel makeTalkDetailsPanel(ReportWindow window)
        {
            TalkDetailsPanel panel = Singleton<PrefabsDatabase>.instance.Spawn("TalkDetailsPanel").GetComponent<TalkDetailsPanel>();
            panel.configurePanel(window);
            window.talkDetailsPanel = panel;
            return panel;
        }

        /// <summary>
        /// The scene's panel: the people and things on site.
        /// </summary>
        public static OnSiteDetailsPanel makeOnSiteDetailsPanel(ReportWindow window)
        {
            OnSiteDetailsPanel panel = Singleton<PrefabsDatabase>.instance.Spawn("OnSiteDetailsPanel").GetComponent<OnSiteDetailsPanel>();
            panel.configurePanel(window);
            window.onSiteDetailsPanel = panel;
            panel.setFor(window.reportInstance);
            return panel;
        }

        /// <summary>
        /// After the call: the scene's panel takes the call's place.
        /// </summary>
        public void setTabs()
        {
            if (!onSiteDetailsPanel)
            {
                makeOnSiteDetailsPanel(this);
            }
            if (talkDetailsPanel && talkDetailsPanel.conversation != null && !talkDetailsPanel.conversation.rolling)
            {
                talkDetailsPanel.gameObject.SetActive(false);
            }
            onSiteDetailsPanel.gameObject.SetActive(true);
            reportDetailsPanel.setFor(reportInstance);
        }

        public void maximizePanel()
        {
            gameObject.SetActive(true);
            if (content)
                content.SetActive(true);
        }

        public void minimizePanel()
        {
            if (content)
                content.SetActive(false);
        }

        public void hidePanel()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Draws the eye to the window when something happens on site.
        /// </summary>
        public void blink()
        {
            Animator animator = GetComponent<Animator>();
            if (animator)
                animator.Play("Blink");
        }
    }
}
