using UnityEngine;
using System.Linq;
using Cyvilin.Behaviour;
using Cyvilin.Report;
using Cyvilin.Managers;
using Cyvilin.General;
using Cyvilin.GameLogic;
using LocalizationEditor;
using Vectrosity;


public class SearchCollider : MonoBehaviour {

	//remained time to search
	public float remainedSearchTime;

	//is report inside search area?
	public bool containsReport;

	void Start() {
		// Zero is treated as unset and replaced by the default of 6 before the timer is seeded.
		if(PreferencesEdit.instance.timeToSearch == 0){
			PreferencesEdit.instance.timeToSearch = 6;
		}
		setTimeToSearch(PreferencesEdit.instance.timeToSearch);
	}

	private void setTimeToSearch( float value ) {
		remainedSearchTime = value;
	}

	/// <summary>
	/// Called repeatedly while a unit stays in the sector; each call burns search time scaled by
	/// the squad's vehicle buff for the patrolling flag.
	/// </summary>
	public void startSearchingArea( PoliceBehaviourComponent controller, bool patrolling ) {

		// While the tutorial runs, these phases return early so a normal search never progresses;
		// only the tutorial's chosen unit triggers the scripted step.
		if(TutorialManager.instance.state != TutorialManager.TUTORIAL_PHASE.OFF){
			if(TutorialManager.instance.blockSearch()){
				return;
			}
			else if(TutorialManager.instance.state == TutorialManager.TUTORIAL_PHASE.SEND_UNIT_TO_SEARCH){
				if(controller.policeBase == TutorialManager.instance.unitToSearch){
					TutorialManager.instance.notifyAction(TutorialManager.TUTORIALACTION.SEND_UNIT_TO_SEARCH);
				}
				return;
			}
			else if(TutorialManager.instance.state == TutorialManager.TUTORIAL_PHASE.STAY){
				if(controller.policeBase == TutorialManager.instance.unitToSearch){
					transform.parent.GetComponent<Animator>().enabled = true;
				}
				return;
			}
			else if(TutorialManager.instance.state == TutorialManager.TUTORIAL_PHASE.CLEAR){
				if(controller.policeBase == TutorialManager.instance.unitToSearch){
					clearEmptySector(controller);
					TutorialManager.instance.notifyAction(TutorialManager.TUTORIALACTION.NOTFOUND);
				}
				return;
			}
		}

		// Animator is enabled every call in normal play, not only when the search starts.
		transform.parent.GetComponent<Animator>().enabled = true;

		//a sector whose search has finished is not finished again
		if (remainedSearchTime < 0f) {
			return;
		}

		//update remaining time
		if ((remainedSearchTime -= GameManager.instance.getGameTimeDelta() * controller.policeBase.squad.getVehBuff( patrolling )) < 0f) {
			if (containsReport) {
				finishSearching(controller, patrolling);
			} else {
				//notification to tutorial
				if(TutorialManager.instance.state == TutorialManager.TUTORIAL_PHASE.NOTFOUND){
					TutorialManager.instance.notifyAction(TutorialManager.TUTORIALACTION.FOUND);
					finishSearching(controller, patrolling, true);
					return;
				}
				clearEmptySector( controller );
			}
		}
		//if search area not exspired, add time to react
		else if (GameManager.instance.getTimeMultiplier() > 0f) {
			addTimeToReact();
		}
	}

	//add time for player to react to report, if event is unresolved
	private void addTimeToReact(){
		ReportBase relatedReport = GetComponentInParent<ReportBase>();
		// Extends the report owning this sector and, when it carries a SEARCH element, also the
		// report that element points to.
		relatedReport.reportInstance.timeLeftToReact += GameManager.instance.getGameTimeDelta();

		if(relatedReport.reportInstance.eventScene.elements.ContainsKey("SEARCH")){
			(relatedReport.reportInstance.eventScene.elements["SEARCH"] as SearchElement).searchedReport.reportInstance.timeLeftToReact += GameManager.instance.getGameTimeDelta();
		}
	}

	//when event's empty, hide search area
	private void clearEmptySector( PoliceBehaviourComponent controller ) {
		transform.parent.gameObject.SetActive(false);
		controller.policeBase.tellOnRadio("sectorClear", 3, true);
	}

	//when event containsReport, finish search and update all components
	private void finishSearching(PoliceBehaviourComponent controller, bool patrolling, bool isTutorial = false) {

		ReportBase searchedReport = GetComponentInParent<ReportBase>();
		// Assumes the parent report's scene holds a SEARCH element; without one this lookup
		// throws.
		SearchElement element = (searchedReport.reportInstance.eventScene.elements["SEARCH"] as SearchElement);
		ReportBase searchingReport = element.searchedReport;

		//notification to tutorial
		if(isTutorial){
			// In the tutorial the hidden report is moved onto the nearest path to this sector, so
			// the unit can reach it.
			searchingReport.transform.position = ReportBase.getNearestPath(new Vector2(transform.position.x, transform.position.y));
		}
		//search finish, execute actions
		element.executeActionsOnEnd();

		//search for patrol
		if ( patrolling ) {
			controller.GoToReport( searchingReport );
		}

		//if scene is finished with call, hide button and reset icon
		if (searchedReport.reportInstance.conversation != null) {
			searchedReport.searchAreaPanel.gameObject.SetActive(false);
			searchedReport.reportInstance.refreshIcon();
		}

		//remove search element from searched report
		searchedReport.reportInstance.eventScene.removeElement(element);
		//if everything's succeded, report's resolved
		if (searchedReport.reportInstance.eventScene.isResolved()) {
			//go to position
			foreach( Squad sq in searchedReport.reportInstance.eventScene.getSquads().ToArray() ) {
				sq.uiElement.GoToReport( searchingReport );
			}

			//if report contains call, destroy conversation and allow player to get another call
			if (searchedReport.reportInstance.conversation != null) {
				searchedReport.resolvedBy(controller.policeBase);
			} else {
				GameManager.instance.DestroyReportBase(searchedReport);
			}
		}

		controller.policeBase.tellOnRadio("finishSearch", 3, true, string.Empty, true);
	}
}
