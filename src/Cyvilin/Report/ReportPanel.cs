using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.Managers;

namespace Cyvilin.Report
{
    /// <summary>
    /// An incident's card in the reports tab: its number in the list, its icon and name; a click
    /// opens its window.
    /// </summary>
    public class ReportPanel : MonoBehaviour
    {
        public ReportBase related;
        public Text reportNo;
        public Image reportIcon;
        public Text reportName;

        public void setForReport(ReportBase report)
        {
            related = report;
            reportIcon.sprite = report.reportInstance.currentIcon;
            reportName.text = report.reportInstance.ofType.name;
            Button button = GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(clicked);
        }

        public void clicked()
        {
            Singleton<GameManager>.instance.showReportPanel(related.reportInstance);
        }
    }
}
