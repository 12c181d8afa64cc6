using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Assets;
using Cyvilin.Behaviour;
using Cyvilin.Follower;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.GUI;
using Cyvilin.Police;

namespace Cyvilin.Managers
{
	/// <summary>
	/// The units on the map: on duty each squad of the level is a unit at a station of its service,
	/// with its card in the units tab. The player selects a unit (its card, a news line) and sends
	/// it with a double tap on an incident's marker or on a point of the map. Incidents also come by
	/// themselves during the duty, by the level's report weights and timings.
	/// </summary>
	public partial class GameManager
	{
		public List<PoliceBase> policeList = new List<PoliceBase> ();
		public GameEvents gameEvents = new GameEvents ();

		/// <summary>
		/// The unit the next order goes to; null when none is selected.
		/// </summary>
		public PoliceBase SelectedPoliceTeam { get; set; }

		/// <summary>
		/// At the duty's start: the level's report weights apply and the squads become units at
		/// their stations.
		/// </summary>
		void createUnits ()
		{
			gameEvents.OnPoliceSelect -= selectPolice;
			gameEvents.OnPoliceSelect += selectPolice;
			reportGenerator.setPopularities ();
			foreach (PoliceSquad squad in levelData.squads) {
				// A squad without a vehicle or a crew stays at the station.
				if (squad.vehicles.Count > 0 && squad.members.Count > 0) {
					CreatePoliceBase (squad, true, true).setDefaultLocation ();
				}
			}
		}

		/// <summary>
		/// The squad's unit on the map (a "Police" prefab under the map's units node), at the speed of its
		/// slowest vehicle, with (addPanel) its card in the units tab, whose button is off
		/// for a unit that is not interactable.
		/// </summary>
		public PoliceBase CreatePoliceBase (PoliceSquad squad, bool interactable, bool addPanel)
		{
			GameObject unit = Singleton<PrefabsDatabase>.instance.Spawn ("Police");
			unit.transform.SetParent (cityData.map.PoliceNode, false);
			PoliceBase pb = unit.GetComponent<PoliceBase> ();
			pb.squad = squad;
			pb.behaviour = unit.GetComponent<PoliceBehaviourComponent> ();
			squad.uiElement = pb;
			unit.GetComponent<GroundFollower> ().maxSpeed = squad.getMaxSpeed ();
			policeList.Add (pb);
			if (addPanel) {
				GameObject card = UnitsTab.instance.tabController.addPanels ("UnitPanel", pb);
				card.GetComponent<Button> ().interactable = interactable;
			}
			return pb;
		}

		/// <summary>
		/// Puts the unit at a station of its service chosen at random (any station when the city
		/// has none of that service).
		/// </summary>
		public void assignToRandomStation (PoliceBase pb)
		{
			string type = pb.squad.vehicles [0].ofType.type;
			List<InfrastructureInst> stations = levelData.infrastructure.FindAll (station => station.ofType != null && station.ofType.homeFor == type);
			if (stations.Count == 0) {
				stations = levelData.infrastructure;
			}
			if (stations.Count > 0) {
				InfrastructureInst station = stations [Random.Range (0, stations.Count)];
				pb.transform.localPosition = latLonToVect (station.lat, station.lon);
			}
		}

		/// <summary>
		/// A unit is selected (null: none): it answers on the radio and the camera follows it.
		/// </summary>
		private void selectPolice (PoliceBase pb)
		{
			SelectedPoliceTeam = pb;
			if (pb != null) {
				pb.selectThis ();
				Singleton<CameraWork>.instance.follow (pb.transform, false);
			}
		}

		/// <summary>
		/// A reinforcement being called comes to the chosen point; else the selected unit drives
		/// there.
		/// </summary>
		partial void orderToPoint (Vector3 point, ref bool ordered)
		{
			if (UnitsTab.instance && UnitsTab.instance.checkReinforceHandler ()) {
				StartCoroutine (UnitsTab.instance.startSpawnReinforcement (() => { }));
				ordered = true;
			} else if (SelectedPoliceTeam != null) {
				SelectedPoliceTeam.GoToPoint (point);
				ordered = true;
			}
		}

		/// <summary>
		/// How many of the squads have a first vehicle of that service ("police", "medical",
		/// "fire", "army").
		/// </summary>
		public static int getSpecificTeamCount (string type, Squad[] squads)
		{
			int count = 0;
			foreach (Squad squad in squads) {
				if (squad.vehicles.Count > 0 && squad.vehicles [0].ofType.type == type) {
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// During the duty a random incident comes when the generator's time is up: placed at a POI
		/// its type names (or somewhere in the city), with its marker and its card; one of a
		/// search type is hidden in its search area.
		/// </summary>
		void checkRandomReports ()
		{
			// A level whose weights leave no type that can happen here (weight 0, or its POI
			// missing from the city) gets none: the generator would look for one for ever.
			bool any = false;
			foreach (ReportType type in reportGenerator.reportTypes.Values) {
				if (type.popularity > 0 && (type.poi == string.Empty || (cityData.POIs.ContainsKey (type.poi) && cityData.POIs [type.poi].Count > 0))) {
					any = true;
				}
			}
			if (any && reportGenerator.checkForNewReport ()) {
				ReportInstance ri = reportGenerator.getNewRandomReport ();
				ri.randomizeLocation ();
				addReport (ri);
				if (ri.ofType.searchArea > 0) {
					reportGenerator.createSearch (ri);
				}
			}
		}
	}
}
