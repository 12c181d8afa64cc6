/*
 * An on-site search task. Each resolve lowers work by the member's efficiency times the game-time
 * delta and reports completion once work reaches zero. The end actions then reveal the searched
 * report: they clear its hidden flag, show its Tag child, focus on it, refresh its type icon and
 * add a panel for it to the reports tab.
 */
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.Report;
using LocalizationEditor;
using UnityEngine;

public class SearchElement : EventElement
{
    public float work;
    public ReportBase searchedReport;

    public SearchElement()
    {
    }

    public SearchElement(float work, ReportBase reportToSearch, EventScene scene)
    {
        this.work = work;
        searchedReport = reportToSearch;
        actionOnEnd = "reveal";
        this.scene = scene;
        iconName = "Icons/OnSitePictures/OnSitePic_Searching";
        typeName = LEManager.Get("ee.search");
    }

    public override bool isResolved()
    {
        return work <= 0;
    }

    public override string getCode()
    {
        return "SEARCH";
    }

    public override bool resolve(MemberBehavior member)
    {
        // During these two tutorial phases no work is done and the search cannot complete.
        if (Singleton<TutorialManager>.instance.state == TutorialManager.TUTORIAL_PHASE.START_SEARCH
            || Singleton<TutorialManager>.instance.state == TutorialManager.TUTORIAL_PHASE.SEND_UNIT_TO_MARKER)
        {
            return false;
        }

        work -= member.getEfficiencyFor(this) * Singleton<GameManager>.instance.getGameTimeDelta();
        // timeToResolve copies the remaining work, so it can go negative: work 0.3 minus a step of
        // 0.5 leaves -0.2.
        timeToResolve = work;
        if (work <= 0)
        {
            return true;
        }
        return false;
    }

    public override void executeActionsOnEnd()
    {
        // Base end actions run first, then the reveal.
        base.executeActionsOnEnd();
        reveal();
    }

    private void reveal()
    {
        searchedReport.hided = false;
        // Find returns null when there is no child named Tag, so the report must have one.
        searchedReport.transform.Find("Tag").gameObject.SetActive(true);
        searchedReport.showAndFollow();
        searchedReport.reportInstance.ofType.iconSprite = searchedReport.reportInstance.getIcon();
        Singleton<ReportsTab>.instance.tabController.addPanels("ReportPanel", searchedReport);
    }
}
