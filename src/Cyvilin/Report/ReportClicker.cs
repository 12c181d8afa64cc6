/*
 * Turns clicks on a report object into actions. A single click waits out the double-click window
 * and then opens the report's panel. The panel is not opened if the pointer is over UI or a UI
 * object is selected at that moment. A double click sends the selected police team to the report.
 * It also clears a flag so that any pending single-click wait shows nothing.
 */
using Cyvilin;
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.Managers;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Cyvilin.Report
{
    class ReportClicker : MonoBehaviour
    {
        /// <summary>
        /// Window in seconds. A press less than 0.5 s after the previous press counts as a double
        /// click, and single-click details are delayed by the same amount.
        /// </summary>
        const float MAX_DOUBLE_CLICK_TIME = 0.5f;

        int basePanelIdx;
        /// <summary>
        /// Height of one report panel plus the tab header, set in Start.
        /// </summary>
        float oneReportHeight;
        public ReportBase reportBase;
        /// <summary>
        /// Time.time of the last left press. It starts at 0, so a press within the first 0.5 s of
        /// play is taken as a double click.
        /// </summary>
        float previousClickTime;
        /// <summary>
        /// Flag shared with the showReportDetails coroutine. Clearing it on a double click stops an
        /// earlier single click from opening the panel.
        /// </summary>
        bool isShowReportDetailsEnabled;

        void Start()
        {
            var unit = Singleton<PrefabsDatabase>.instance.GetPrefabTemplate("ReportPanel").GetComponent<LayoutElement>();
            oneReportHeight = unit.preferredHeight + Singleton<ReportsTab>.instance.tabController.headerPanel.rect.height;
        }

        void OnMouseOver()
        {
            if (Input.GetMouseButtonDown(0))
            {
                
                // Example: a press at 10.0 then 10.3 gives 0.3 < 0.5, a double click; a press at
                // 10.6 instead gives 0.6, a single click.
                if (Time.time - this.previousClickTime < MAX_DOUBLE_CLICK_TIME)
                {
                    Debug.Log("Report double click");
                    if (Singleton<GameManager>.instance.SelectedPoliceTeam != null)
                    {
                        isShowReportDetailsEnabled = false;
                        // The report is taken from the grandparent's ReportBase, not from the
                        // reportBase field.
                        Singleton<GameManager>.instance.SelectedPoliceTeam.GoToReport(transform.parent.parent.GetComponent<ReportBase>());
                    }
                }
                else
                {
                    isShowReportDetailsEnabled = true;
                    StartCoroutine(showReportDetails());
                }

                // Set on both paths, so a third quick press is compared with the second and again
                // counts as a double click.
                previousClickTime = Time.time;
            }
        }

        IEnumerator showReportDetails()
        {
            // Waits the full double-click window so that a second press can clear the flag first.
            yield return new WaitForSeconds(MAX_DOUBLE_CLICK_TIME);
            if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.currentSelectedGameObject != null)
            {
                ;
            }
            else if (isShowReportDetailsEnabled)
            {
                Singleton<GameManager>.instance.showReportPanel(reportBase.reportInstance);
            }
        }

        void OnMouseEnter()
        {
        }

        void OnMouseExit()
        {
        }

        /// <summary>
        /// Finds the panel in the tab's container whose related report matches this one, and stops
        /// at the first match. If the tab is visible it fires the animator trigger; if hidden,
        /// "Highlighted" saves the panel's sibling index and moves it to the top.
        /// </summary>
        void showRaport(string triggerName, float value)
        {
            foreach (RectTransform panel in Singleton<ReportsTab>.instance.tabController.container)
            {
                if (panel.GetComponent<ReportPanel>().related.reportInstance == reportBase.reportInstance)
                {
                    if (!Singleton<ReportsTab>.instance.tabController.hidden)
                    {
                        panel.GetComponent<Animator>().SetTrigger(triggerName);
                    }
                    else
                    {
                        var pos = new Vector2(Singleton<ReportsTab>.instance.GetComponent<RectTransform>().anchoredPosition.x, value);
                        if (triggerName == "Highlighted")
                        {
                            basePanelIdx = panel.transform.GetSiblingIndex();
                            panel.transform.SetSiblingIndex(0);
                        }
                        else if (triggerName == "Normal")
                        {
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the item's sibling index when one is given, then makes the tab's clicker
        /// interactable again.
        /// </summary>
        void turnOnButton(int value, RectTransform item = null)
        {
            if (item != null)
            {
                item.transform.SetSiblingIndex(value);
            }
            Singleton<ReportsTab>.instance.tabController.clicker.interactable = true;
        }
    }
}
