/*
 * Tracks an investigation task that wears down a stored work amount each time a member works on
 * it. Once the work reaches zero or below, the end actions reveal the searched report. The report
 * is unhidden, its "Tag" child is shown, and the report is told to show and follow.
 */
using UnityEngine;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.Report;

public class LookElement : EventElement
{
    public float work;
    public ReportBase searchedReport;

    public LookElement(float work, ReportBase rb, EventScene scene)
    {
        this.work = work;
        this.searchedReport = rb;
        this.scene = scene;
        actionOnEnd = "reveal";
    }

    public override bool isResolved()
    {
		return work <= 0;
    }

    public override string getCode()
    {
        return "LOOK";
    }

    public override bool resolve(MemberBehavior member)
    {
		// Progress scales with the member's efficiency and the game time delta. For example,
		// efficiency 2 over a delta of 0.5 removes 1 unit of work.
		work -= member.getEfficiencyFor (this) * GameManager.instance.getGameTimeDelta ();
		// The remaining work, which can go negative on the last step, is what gets stored as the
		// time left to resolve.
		timeToResolve = work;
        if (work <= 0)
        {
            return true;
        }
        return false;
    }

    public override void executeActionsOnEnd()
    {
        // The base end actions run before the reveal.
        base.executeActionsOnEnd();
        reveal();
    }

    private void reveal()
    {
        searchedReport.hided = false;
        searchedReport.transform.Find("Tag").gameObject.SetActive(true);
        searchedReport.showAndFollow();
    }
}
