using UnityEngine;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.Police;
using Cyvilin.Report;
using Cyvilin.Follower;

namespace Cyvilin.Behaviour
{
	/// <summary>
	/// Drives a unit on the map through its states: ready at the station, sent to an incident or a
	/// point, on site, fighting, patrolling, back to the station. The current state behaves every
	/// frame and takes the orders.
	/// </summary>
	public class PoliceBehaviourComponent : MonoBehaviour
	{
		public PoliceBase policeBase;
		public GroundFollower follower;

		/// <summary>
		/// The incident the unit is sent to or works at; null otherwise.
		/// </summary>
		public ReportBase targetReport;

		public PoliceBehaviourStateReady stateReady;
		public PoliceBehaviourStatePatrol statePatrol;
		public PoliceBehaviourStateGoToPlace stateGoToPlace;
		public PoliceBehaviourStateGoToReport stateGoToReport;
		public PoliceBehaviourStateOnsite stateOnsite;
		public PoliceBehaviourStateFighting stateFighting;
		public PoliceBehaviourStateGoToBase stateGoToBase;
		public PoliceBehaviourStateOff stateOff;

		private PoliceBehaviourState state;

		/// <summary>
		/// Where the unit was placed when it came on the map, its station when the city has none of
		/// its type.
		/// </summary>
		private Vector3 startPosition;

		/// <summary>
		/// The thing this behaviour drives.
		/// </summary>
		public BaseLivingThing BaseObject {
			get { return policeBase; }
		}

		void Awake ()
		{
			policeBase = GetComponent<PoliceBase> ();
			follower = GetComponent<GroundFollower> ();
			stateReady = new PoliceBehaviourStateReady (this);
			statePatrol = new PoliceBehaviourStatePatrol (this);
			stateGoToPlace = new PoliceBehaviourStateGoToPlace (this);
			stateGoToReport = new PoliceBehaviourStateGoToReport (this);
			stateOnsite = new PoliceBehaviourStateOnsite (this);
			stateFighting = new PoliceBehaviourStateFighting (this);
			stateGoToBase = new PoliceBehaviourStateGoToBase (this);
			stateOff = new PoliceBehaviourStateOff (this);
			state = stateReady;
		}

		/// <summary>
		/// Runs after the unit was placed (placing happens in the frame it is made).
		/// </summary>
		void Start ()
		{
			startPosition = transform.localPosition;
		}

		void Update ()
		{
			state.behave ();
			if (state == statePatrol || state == stateGoToPlace) {
				searchSectors ();
			}
		}

		/// <summary>
		/// A unit sent to a point or on patrol searches the sector of a search area it is in (a
		/// patrol while it drives through).
		/// </summary>
		private void searchSectors ()
		{
			Vector3 at = transform.position;
			foreach (SearchCollider sector in FindObjectsOfType<SearchCollider> ()) {
				if (!sector.gameObject.activeInHierarchy) {
					continue;
				}
				RectTransform area = sector.GetComponent<RectTransform> ();
				Rect rect = area.rect;
				Vector3 corner = area.position;
				if (at.x >= corner.x + rect.xMin && at.x <= corner.x + rect.xMax && at.y >= corner.y + rect.yMin && at.y <= corner.y + rect.yMax) {
					sector.startSearchingArea (this, state == statePatrol);
				}
			}
		}

		public PoliceBehaviourState getState ()
		{
			return state;
		}

		public ReportBase getTargetReport ()
		{
			return targetReport;
		}

		public void changeStateTo (PoliceBehaviourState next)
		{
			if (state != next) {
				state.onNext ();
			}
			state = next;
		}

		/// <summary>
		/// Back in service at the station: nothing carried, no incident.
		/// </summary>
		public void GetReadyForNextCall ()
		{
			targetReport = null;
			follower.stop ();
			stateReady.setActive ();
		}

		/// <summary>
		/// The squad can no longer work: it leaves the incident and goes out of service.
		/// </summary>
		public void goOff ()
		{
			policeBase.leaveReportOrder ();
			stateOff.setActive ();
		}

		public void GoToReport (ReportBase report)
		{
			state.goToReport (report);
		}

		/// <summary>
		/// The unit's station: the nearest station of its service (police station, hospital, fire
		/// station), or where it was placed.
		/// </summary>
		public Vector3 getBasePosition ()
		{
			GameManager gm = Singleton<GameManager>.instance;
			string type = policeBase.squad.vehicles [0].ofType.type;
			Vector3 best = startPosition;
			float bestDistance = float.MaxValue;
			foreach (InfrastructureInst station in gm.levelData.infrastructure) {
				if (station.ofType != null && station.ofType.homeFor == type) {
					Vector3 point = gm.latLonToVect (station.lat, station.lon);
					float distance = Vector3.Distance (point, transform.localPosition);
					if (distance < bestDistance) {
						bestDistance = distance;
						best = point;
					}
				}
			}
			return best;
		}
	}
}
