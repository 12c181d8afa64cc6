/*
 * Builds the starting LevelData for a city. getLevelData compares Preferences.cityID with fixed
 * IDs when a scenario is active or career mode is forced, with two pairs of cities gated by DLC
 * checks; any other case falls back to generateDefaultData. Each city generator fills one new
 * LevelData in a similar pattern: conversation specs and timing chosen by LevelData.careerMode,
 * end conditions, starting vehicles and equipment, squads made through generateRandomSquad,
 * infrastructure made through makeInfrastructure, staff pools, shop lists and report weights. All
 * members are static and read shared singletons (GameContent.instance, GameManager.instance,
 * Preferences), so content and city data must be loaded before any generator runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Cyvilin.General;
using Cyvilin.Managers;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// LevelDataGenerator is used to generate various scenarios with different police squads. All generators of scenarios are called from the
	/// static function LevelDataGenerator.getLevelData(). 
	/// </summary>
	public class LevelDataGenerator
	{
		/// <summary>
		/// Empty constructor; every other member is static, so callers reach the generators through
		/// the class name and never need an instance.
		/// </summary>
		public LevelDataGenerator ()
		{}
		/// <summary>
		/// The static function LevelDataGenerator.getLevelData() is called by the GameManager after user selects a city and a squad.
		/// </summary>
		/// <returns>The level data.</returns>
		public static LevelData getLevelData ()
		{
			// City-specific generators run only when a scenario object is set or the edit-time
			// preference forces career mode; otherwise control drops straight to the default
			// generator below, whatever the city ID is.
			if (Preferences.currentScenario != null || PreferencesEdit.instance.forceCareerMode) {
				// IDs are compared as exact strings, so a city whose ID differs by one character,
				// or is null, matches no branch. The first matching branch returns, so the order
				// of these tests only matters if two branches share an ID.
				if (Preferences.cityID == "150921582") {
					return generateKapolei ();
				} else if (Preferences.cityID == "26819236") {
					return generateSanFrancisco ();
				} else if (Preferences.cityID == "151364049") {
					return generateAlbuquerque ();
				} else if (Preferences.cityID == "153388690") {
					return generateChicago ();
				} else if (Preferences.cityID == "61785451") {
					return generateNewYork ();
				} else if (Preferences.cityID == "158368533") {
					return generateWashington ();
				} else if (GameContent.instance.hasDLCELM ()) {
					if (Preferences.cityID == "campaign_miami") {
						return generateMiami ();
					} else if (Preferences.cityID == "158809705") {
						return generateBoston ();
					}
				}
				// A separate if, not part of the else-if chain, so it runs for any ID that did not
				// match one of the six base cities, whether or not the ELM check passed. A
				// matching ID without this DLC falls through to the default generator.
				if (GameContent.instance.hasDLCSaR ()) {
					if (Preferences.cityID == "150921144") {
						return generateAnchorage ();
					} else if (Preferences.cityID == "campaign_detroit") {
						return generateDetroit ();
					}
				}
			}
			// Reached when no scenario or forced career mode is active, when the ID matches no
			// known city, or when the matching city's DLC check fails.
			return generateDefaultData ();
		}
		/// <summary>
		/// Genereates the random squad and assignes vehicle of a given type and teammembers with random equipment.
		/// </summary>
		/// <returns>The random squad.</returns>
		/// <param name="ld">Level data to which squad will be added.</param>
		/// <param name="type">Type of vehicle of the squad.</param>
		/// <param name="maxMembers">Max number of squad members.</param>
		public static PoliceSquad generateRandomSquad (LevelData ld, string type, int maxMembers = 2)
		{
			// The squad is created through the level data first, so it is tied to ld before its
			// vehicle and members are filled in.
			PoliceSquad sq = ld.createPoliceSquad ();
			// Each call builds a fresh vehicle instance from the type looked up by key in
			// GameContent.instance.allTypeVehicle, so two calls with the same key give two
			// separate vehicles. The key must exist in that collection.
			PoliceVehicleInstance vi = new PoliceVehicleInstance (GameContent.instance.allTypeVehicle [type]);
			// The vehicle is assigned before the loop because the loop reads its type for both the
			// seat limit and the member role.
			sq.assignVehicle (vi);
			// Member count is the smaller of the vehicle's seats and maxMembers. Example: a type
			// with 4 seats and maxMembers 2 yields 2 members; a type with 1 seat yields 1 member
			// whatever maxMembers is; maxMembers 0 yields none.
			for (int i = 0; i < vi.ofType.teammembersSeats && i < maxMembers; i++) {
				// Starts as null and is replaced only when the vehicle's type string is one of the
				// four values tested below.
				TeamMember member = null;
				// The role of every member follows the vehicle type, so a squad never mixes roles.
				if (vi.ofType.type == "police") {
					member = new Policeman ();
					// Police members get a pistol in their first equipment slot, looked up by key
					// in allTypeEquipent; medics and firemen below get no equipment here.
					member.equipment1 = new EquipmentInstance (GameContent.instance.allTypeEquipent ["e_pistol"]);
				} else if (vi.ofType.type == "medical") {
					member = new Medic ();
				} else if (vi.ofType.type == "fire") {
					member = new Fireman ();
				} else if (vi.ofType.type == "army") {
					// Army vehicles are staffed with Policeman objects that differ from police
					// only in the rifle and the hat index set below.
					member = new Policeman ();
					member.equipment1 = new EquipmentInstance (GameContent.instance.allTypeEquipent ["e_rifle"]);
					member.appearance.hatNo = 4;
				}
				// The second argument is true only for the first member created (i == 0), marking
				// that one apart from the rest of the squad.
				sq.assignPoliceman (member, i == 0);
			}
			// Returned so callers can adjust members afterwards, as generateDefaultData and
			// createMiamiVice do through sq.members.
			return sq;
		}
		/// <summary>
		/// Makes the infrastructure for a city and add it to a level data. The infrastructure like police stations hospitals, fire stations
		/// are assigned to certain points of interest for each city defined in the CitySrv datafile.
		/// </summary>
		/// <param name="ld">Level data to which infrusctructure will be added.</param>
		public static void makeInfrastructure (LevelData ld)
		{
			// Reads the police category of the current city's points of interest from
			// GameManager.instance.cityData, so the city data must be loaded before this runs.
			// Each point becomes one police-station instance.
			foreach (MapPoint mp in GameManager.instance.cityData.POIs["police"]) {
				// A new instance is created per point, so two points give two separate stations
				// even if they share coordinates.
				InfrastructureInst ii = new InfrastructureInst (GameContent.instance.allTypeInfrastructure ["i_station"]);
				// Coordinates are copied from the map point, and the point itself is kept in mp so
				// the instance can still reach its source.
				ii.lat = mp.lat;
				ii.lon = mp.lon;
				ii.mp = mp;
				ld.infrastructure.Add (ii);
			}

			// Same pattern for hospitals: one hospital instance per point in the hospital
			// category, appended after all police stations.
			foreach (MapPoint mp in GameManager.instance.cityData.POIs["hospital"]) {
				InfrastructureInst ii = new InfrastructureInst (GameContent.instance.allTypeInfrastructure ["i_hospital"]);
				ii.lat = mp.lat;
				ii.lon = mp.lon;
				ii.mp = mp;
				ld.infrastructure.Add (ii);
			}

			// Fire stations come last, so ld.infrastructure always holds police stations, then
			// hospitals, then fire stations in that order.
			foreach (MapPoint mp in GameManager.instance.cityData.POIs["fire_station"]) {
				InfrastructureInst ii = new InfrastructureInst (GameContent.instance.allTypeInfrastructure ["i_firestation"]);
				ii.lat = mp.lat;
				ii.lon = mp.lon;
				ii.mp = mp;
				ld.infrastructure.Add (ii);
			}
		}
		/// <summary>
		/// Routine used to generate scenarios for Kapolei.
		/// </summary>
		public static LevelData generateKapolei ()
		{
			// Kapolei start: every setting below is written onto this one new object, which is
			// returned at the end.
			LevelData ld = new LevelData ();
			// A fresh ScenarioConversations object is assigned before any spec is added, so the
			// specs below go into this new object.
			ld.scenarioConversations = new ScenarioConversations ();
			// Two conversation plans: the daily-routine mode gets a short list and wider call
			// spacing, every other career mode gets the longer list, a narrow call window and an
			// end after a set number of duties.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				// Each spec pairs a conversation id with two integers; the same id can get
				// different pairs per mode, for example "53" is (0, 0) here and (0, 1) in the
				// other branch.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("53", 0, 0));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("81", 0, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("own67", 1, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("107", 2, 1));
				// Call spacing for the daily routine is drawn from 45 to 90, a wider range than
				// the 88 to 93 used in the other branch.
				ld.callTimesMin = 45;
				ld.callTimesMax = 90;
			} else {
				// Career list: ten specs in all, with the first integer 0 for the first four and 1
				// for the rest.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("81", 0, 0));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("53", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("chris", 0, 2));
				// The string list passed as a fourth argument holds option keys for this generic
				// conversation; different cities pass different subsets for the same id, so the
				// same conversation can be varied per city.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen12", 0, 3, new List<string> () {
					"child",
					"empty",
					"emptymed"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen18", 1, 0, new List<string> () {
					"3",
					"4",
					"fight",
				    "noises",
				    "idk",
				    "family"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen19", 1, 1, new List<string> () {
					"weeks",
					"headache",
					"othersym",
					"noeat",
					"burritoeat"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("own67", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen22", 1, 3, new List<string> () {
					"2",
					"2b",
					"side",
					"mall",
					"illegal",
					"blocking",
					"myspot",
					"nospace",
				    "privat"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen21", 1, 4, new List<string> () {
					"running",
					"three",
					"four",
					"bottle",
					"knife",
					"light",
					"heavy",
					"calmno",
				    "police1n"
				}));
				// A narrow call window of 88 to 93 is used by most career lists in this class.
				ld.callTimesMin = 88;
				ld.callTimesMax = 93;
				// Set only in this branch, so the daily routine keeps whatever value LevelData
				// starts with.
				ld.endCityAfterDuties = 2;
			}
			// A new end-conditions object per level; the reputation border differs by city, here
			// 100.
			ld.endConditions = new ScenarioEndConditions ();
			ld.endConditions.reputationBorder = 100;
			// A vehicle bought through ld before any squad exists; what buying does to ld is
			// handled inside LevelData.
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_techtruck"]);
			// Eight staffed squads: two police cars, one police van, three medical vans and two
			// fire trucks, each capped at two members.
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			// Infrastructure comes from city points of interest, not from the squads, so it can be
			// built after them.
			makeInfrastructure (ld);
			// Two unassigned staff members with no squad: one policeman and one medic.
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Medic ());
			// Shop lists hold type keys as strings, not instances; the keys must match those in
			// GameContent.
			ld.buyableEquipent.Add ("e_pistol");
			ld.buyableEquipent.Add ("e_vest");
			ld.buyableEquipent.Add ("e_firstmedkit");
			ld.buyableVehicle.Add ("ve_polcar");
			ld.buyableVehicle.Add ("ve_medvan");
			ld.buyableVehicle.Add ("ve_firetruck");
			// Starting cash for Kapolei.
			ld.cash = 10000;
			// Recruit pool of five of each role, 15 in all, added in the order policemen, medics,
			// firemen.
			for (int i = 0; i < 5; i++) {
				ld.recruitablePoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < 5; i++) {
				ld.recruitablePoliceman.Add (new Medic ());
			}
			for (int i = 0; i < 5; i++) {
				ld.recruitablePoliceman.Add (new Fireman ());
			}
			// Report timing here is set once for both career modes, unlike the later cities that
			// set it inside each branch.
			ld.reportTimesMin = 30;
			ld.reportTimesMax = 60;
			// Flag set before the weights below; the weights are then set one report id at a time.
			ld.reportsNullPopulatities = true;
			// Report weights by report id; a larger number gives that report type a larger share,
			// for example 18 for speeding against 1 for the rarest types.
			ld.setReportPopularity ("rep_rape", 1);
			ld.setReportPopularity ("rep_suecide_attemp", 1);
			ld.setReportPopularity ("rep_vandals", 2);
			ld.setReportPopularity ("rep_carblock", 8);
			ld.setReportPopularity ("rep_house_invade", 5);
			ld.setReportPopularity ("rep_gun_raid", 2);
			ld.setReportPopularity ("rep_family_abuse", 3);
			ld.setReportPopularity ("rep_cut", 10);
			ld.setReportPopularity ("rep_heart", 10);
			ld.setReportPopularity ("rep_epilepsy", 10);
			ld.setReportPopularity ("rep_birth", 10);
			ld.setReportPopularity ("rep_drunkdriver", 5);
			ld.setReportPopularity ("rep_pedehit", 3);
			ld.setReportPopularity ("rep_firehouse", 2);
			ld.setReportPopularity ("rep_firebuilding", 2);
			ld.setReportPopularity ("rep_cat", 10);
			ld.setReportPopularity ("rep_tree", 4);
			ld.setReportPopularity ("rep_caraccident", 2);
			ld.setReportPopularity ("rep_elevator", 5);
			ld.setReportPopularity ("rep_electric", 10);
			ld.setReportPopularity ("rep_chemical", 4);
			ld.setReportPopularity ("rep_pickpocket", 7);
			ld.setReportPopularity ("rep_car_steal", 6);
			ld.setReportPopularity ("rep_car_bump", 10);
			ld.setReportPopularity ("rep_drunken_driver", 3);
			ld.setReportPopularity ("rep_mad_driver", 1);
			ld.setReportPopularity ("rep_beating", 2);
			ld.setReportPopularity ("rep_biting", 5);
			ld.setReportPopularity ("rep_drug_dealer", 5);
			ld.setReportPopularity ("rep_drug_smuggling", 1);
			ld.setReportPopularity ("rep_broken", 10);
			ld.setReportPopularity ("rep_intoxication", 5);
			ld.setReportPopularity ("rep_uncons", 7);
			ld.setReportPopularity ("rep_unconsu", 5);
			ld.setReportPopularity ("rep_amputation", 3);
			ld.setReportPopularity ("rep_red_light", 13);
			ld.setReportPopularity ("rep_car_accident", 2);
			ld.setReportPopularity ("rep_drug_usage", 5);
			ld.setReportPopularity ("rep_twist", 5);
			ld.setReportPopularity ("rep_overuse", 5);
			ld.setReportPopularity ("rep_trashfire", 5);
			ld.setReportPopularity ("rep_speeding", 18);
			ld.setReportPopularity ("rep_loud_party", 10);
			ld.setReportPopularity ("rep_drinking_in_public", 10);
			// Runs after all weights are set so that, until the search tutorial is done, it can
			// overwrite search-type weights with 0; calling it earlier would let a later
			// setReportPopularity call restore a search weight.
			resetSearchReportsPopularity (ld);
			return ld;
		}
		/// <summary>
		/// Routine used to generate scenarios for Albuquerque.
		/// </summary>
		public static LevelData generateAlbuquerque ()
		{
			// Albuquerque start. Unlike Kapolei, no new ScenarioConversations is assigned, so the
			// specs below are added to ld.scenarioConversations as the LevelData constructor
			// leaves it.
			LevelData ld = new LevelData ();
			// Daily routine gets five specs and sets both call and report timing inside the
			// branch; the career branch sets its own timing further down.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				// Specs are not added in order of their integer pairs: (0, 3) comes before (0, 1)
				// here.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb2", 0, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb1", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("bribe", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb3", 2, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb4", 3, 1));
				ld.callTimesMin = 40;
				ld.callTimesMax = 80;
				ld.reportTimesMin = 25;
				ld.reportTimesMax = 50;
			} else {
				// Career list: ten specs, five with first integer 0 and five with 1, covering
				// second integers 0 to 4 in each group.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb1", 0, 0));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen16", 0, 1, new List<string> {
					"2b",
					"2c",
					"idk",
					"hour",
					"shop",
					"parking"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen13", 0, 2, new List<string> {
					"faintyes",
					"drunkno",
					"breathno",
					"breathy",
					"injuriesyes"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb2", 0, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen20", 0, 4, new List<string> () {
					"garbage",
					"garage"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb4", 1, 0));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen14", 1, 1, new List<string> {
					"w1",
					"w2"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("bribe", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen11", 1, 3, new List<string> {
					"wheny",
					"2b",
					"injured0",
					"way2",
					"way1",
					"fineb",
					"finea"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("alb3", 1, 4));
				// Career timing: calls 88 to 93, reports 20 to 30, and an end after 2 duties.
				ld.callTimesMin = 88;
				ld.callTimesMax = 93;
				ld.reportTimesMin = 20;
				ld.reportTimesMax = 30;
				ld.endCityAfterDuties = 2;
			}
			// Reputation border of 190 for this city.
			ld.endConditions = new ScenarioEndConditions ();
			ld.endConditions.reputationBorder = 190;
			// A fire truck is bought up front, in addition to the fire-truck squad created below.
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_firetruck"]);
			// Six loose equipment pieces, two each of pistol, vest and first-aid kit, placed in
			// the unassigned pool rather than on any member. Each is a separate instance built
			// from a type found by id.
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_pistol")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_pistol")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_firstmedkit")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_firstmedkit")));
			makeInfrastructure (ld);
			// Six unassigned staff, two per role.
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Medic ());
			ld.unassignedPoliceman.Add (new Medic ());
			ld.unassignedPoliceman.Add (new Fireman ());
			ld.unassignedPoliceman.Add (new Fireman ());
			// Starting cash of 2000, lower than Kapolei's 10000.
			ld.cash = 2000;
			// Nine squads, starting with a police bike and ending with a tech truck; each member
			// count still depends on that vehicle's seats and on its type string.
			generateRandomSquad (ld, "ve_polbike", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_techtruck", 2);
			// Five buyable equipment keys and six buyable vehicle keys; the rifle and tech tools
			// appear in the shop here, unlike Kapolei.
			ld.buyableEquipent.Add ("e_pistol");
			ld.buyableEquipent.Add ("e_rifle");
			ld.buyableEquipent.Add ("e_vest");
			ld.buyableEquipent.Add ("e_firstmedkit");
			ld.buyableEquipent.Add ("e_techtools");
			ld.buyableVehicle.Add ("ve_polcar");
			ld.buyableVehicle.Add ("ve_polbike");
			ld.buyableVehicle.Add ("ve_medvan");
			ld.buyableVehicle.Add ("ve_medtrans");
			ld.buyableVehicle.Add ("ve_techtruck");
			ld.buyableVehicle.Add ("ve_firetruck");
			// Recruit pool of three per role, nine in all.
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Medic ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Fireman ());
			}
			// Weights for this city add desperate, assault and mafia reports compared with Kapolei
			// and raise several others, for example building fires from 2 to 20.
			ld.reportsNullPopulatities = true;
			ld.setReportPopularity ("rep_rape", 1);
			ld.setReportPopularity ("rep_suecide_attemp", 1);
			ld.setReportPopularity ("rep_desperate", 1);
			ld.setReportPopularity ("rep_assault", 1);
			ld.setReportPopularity ("rep_vandals", 3);
			ld.setReportPopularity ("rep_mafia", 1);
			ld.setReportPopularity ("rep_carblock", 10);
			ld.setReportPopularity ("rep_house_invade", 7);
			ld.setReportPopularity ("rep_gun_raid", 3);
			ld.setReportPopularity ("rep_family_abuse", 4);
			ld.setReportPopularity ("rep_cut", 10);
			ld.setReportPopularity ("rep_heart", 10);
			ld.setReportPopularity ("rep_epilepsy", 10);
			ld.setReportPopularity ("rep_birth", 10);
			ld.setReportPopularity ("rep_drunkdriver", 5);
			ld.setReportPopularity ("rep_pedehit", 3);
			ld.setReportPopularity ("rep_firehouse", 3);
			ld.setReportPopularity ("rep_firebuilding", 20);
			ld.setReportPopularity ("rep_cat", 10);
			ld.setReportPopularity ("rep_tree", 3);
			ld.setReportPopularity ("rep_caraccident", 3);
			ld.setReportPopularity ("rep_elevator", 5);
			ld.setReportPopularity ("rep_electric", 10);
			ld.setReportPopularity ("rep_chemical", 5);
			ld.setReportPopularity ("rep_pickpocket", 10);
			ld.setReportPopularity ("rep_car_steal", 10);
			ld.setReportPopularity ("rep_car_bump", 10);
			ld.setReportPopularity ("rep_drunken_driver", 5);
			ld.setReportPopularity ("rep_mad_driver", 3);
			ld.setReportPopularity ("rep_beating", 10);
			ld.setReportPopularity ("rep_biting", 5);
			ld.setReportPopularity ("rep_drug_dealer", 5);
			ld.setReportPopularity ("rep_drug_smuggling", 1);
			ld.setReportPopularity ("rep_broken", 10);
			ld.setReportPopularity ("rep_intoxication", 5);
			ld.setReportPopularity ("rep_uncons", 7);
			ld.setReportPopularity ("rep_unconsu", 5);
			ld.setReportPopularity ("rep_amputation", 3);
			ld.setReportPopularity ("rep_red_light", 15);
			ld.setReportPopularity ("rep_car_accident", 2);
			ld.setReportPopularity ("rep_drug_usage", 5);
			ld.setReportPopularity ("rep_twist", 5);
			ld.setReportPopularity ("rep_overuse", 5);
			ld.setReportPopularity ("rep_trashfire", 5);
			ld.setReportPopularity ("rep_speeding", 20);
			ld.setReportPopularity ("rep_loud_party", 10);
			ld.setReportPopularity ("rep_drinking_in_public", 10);
			// Search-type weights are cleared last, after every weight is set, for the same reason
			// as in Kapolei.
			resetSearchReportsPopularity (ld);
			return ld;
		}
		/// <summary>
		/// Routine used to generate scenarios for Chicago.
		/// </summary>
		public static LevelData generateChicago ()
		{
			// Chicago start; like Albuquerque it adds specs to the conversations object the
			// LevelData constructor leaves.
			LevelData ld = new LevelData ();
			// Daily routine: six specs, calls 35 to 70 and reports 20 to 40.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("68", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("own79", 0, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("131", 1, 0));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("97", 1, 2));
				// The pair (3, 4) has the largest first integer of any spec in this city.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ch1", 3, 4));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ch4", 2, 2));
				ld.callTimesMin = 35;
				ld.callTimesMax = 70;
				ld.reportTimesMin = 20;
				ld.reportTimesMax = 40;
			} else {
				// Career list: ten specs, the first five with first integer 0 and the next five
				// with 1.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen21", 0, 0, new List<string> {
					"three",
					"two",
					"four",
					"police1y",
					"lightw",
					"weapons",
					"started",
					"light",
					"calm"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("own79", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("131", 0, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen11", 0, 3, new List<string> {
					"wheny",
					"2b",
					"injured0",
					"way2",
					"way1",
					"fineb",
					"finea"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("68", 0, 4));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen19", 1, 0, new List<string> {
					"headache",
					"weeks",
					"party",
					"vine",
					"burritoeat",
					"musheat",
					"doctime",
					"noother",
					"diar"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("97", 1, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ch4", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen12", 1, 3, new List<string> {
					"buttcall",
					"empty",
					"emptymed"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ch1", 1, 4));
				// Career settings: end after 2 duties, calls 88 to 93, reports 20 to 30.
				ld.endCityAfterDuties = 2;
				ld.callTimesMin = 88;
				ld.callTimesMax = 93;
				ld.reportTimesMin = 20;
				ld.reportTimesMax = 30;
			}
			// Reputation border of 250.
			ld.endConditions = new ScenarioEndConditions ();
			ld.endConditions.reputationBorder = 250;
			// A medical van is bought up front.
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_medvan"]);
			// Six loose equipment pieces: two pistols, two vests, one first-aid kit and one set of
			// tech tools.
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_pistol")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_pistol")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_firstmedkit")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_techtools")));
			// Infrastructure and six unassigned staff, two per role, then 2000 cash.
			makeInfrastructure (ld);
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Medic ());
			ld.unassignedPoliceman.Add (new Medic ());
			ld.unassignedPoliceman.Add (new Fireman ());
			ld.unassignedPoliceman.Add (new Fireman ());
			ld.cash = 2000;
			// Twelve squads, including two police bikes, a medical transport and a medical
			// helicopter.
			generateRandomSquad (ld, "ve_polbike", 2);
			generateRandomSquad (ld, "ve_polbike", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medtrans", 2);
			generateRandomSquad (ld, "ve_medheli", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_techtruck", 2);
			// Shop lists: five equipment keys and ten vehicle keys.
			ld.buyableEquipent.Add ("e_pistol");
			ld.buyableEquipent.Add ("e_rifle");
			ld.buyableEquipent.Add ("e_vest");
			ld.buyableEquipent.Add ("e_firstmedkit");
			ld.buyableEquipent.Add ("e_techtools");
			ld.buyableVehicle.Add ("ve_polvan");
			ld.buyableVehicle.Add ("ve_polcar");
			ld.buyableVehicle.Add ("ve_polbike");
			ld.buyableVehicle.Add ("ve_medtrans");
			ld.buyableVehicle.Add ("ve_medvan");
			ld.buyableVehicle.Add ("ve_medheli");
			ld.buyableVehicle.Add ("ve_medcar");
			ld.buyableVehicle.Add ("ve_techtruck");
			ld.buyableVehicle.Add ("ve_firetruck");
			ld.buyableVehicle.Add ("ve_firevan");
			// Nine recruits, three per role.
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Medic ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Fireman ());
			}
			// Weights here add bombing threat, known terrorist, prison escape and fight reports
			// with low weights compared with the earlier cities.
			ld.reportsNullPopulatities = true;
			ld.setReportPopularity ("rep_bombing_threat", 1);
			ld.setReportPopularity ("rep_rape", 2);
			ld.setReportPopularity ("rep_suecide_attemp", 2);
			ld.setReportPopularity ("rep_desperate", 1);
			ld.setReportPopularity ("rep_known_terrorist", 1);
			ld.setReportPopularity ("rep_prison_escape", 1);
			ld.setReportPopularity ("rep_assault", 1);
			ld.setReportPopularity ("rep_fight", 3);
			ld.setReportPopularity ("rep_vandals", 4);
			ld.setReportPopularity ("rep_carblock", 10);
			ld.setReportPopularity ("rep_house_invade", 10);
			ld.setReportPopularity ("rep_gun_raid", 2);
			ld.setReportPopularity ("rep_family_abuse", 5);
			ld.setReportPopularity ("rep_cut", 10);
			ld.setReportPopularity ("rep_heart", 10);
			ld.setReportPopularity ("rep_epilepsy", 10);
			ld.setReportPopularity ("rep_birth", 10);
			ld.setReportPopularity ("rep_drunkdriver", 5);
			ld.setReportPopularity ("rep_pedehit", 5);
			ld.setReportPopularity ("rep_firehouse", 2);
			ld.setReportPopularity ("rep_firebuilding", 20);
			ld.setReportPopularity ("rep_cat", 10);
			ld.setReportPopularity ("rep_tree", 3);
			ld.setReportPopularity ("rep_caraccident", 3);
			ld.setReportPopularity ("rep_elevator", 5);
			ld.setReportPopularity ("rep_electric", 10);
			ld.setReportPopularity ("rep_chemical", 5);
			ld.setReportPopularity ("rep_pickpocket", 10);
			ld.setReportPopularity ("rep_car_steal", 10);
			ld.setReportPopularity ("rep_car_bump", 10);
			ld.setReportPopularity ("rep_drunken_driver", 5);
			ld.setReportPopularity ("rep_mad_driver", 3);
			ld.setReportPopularity ("rep_beating", 10);
			ld.setReportPopularity ("rep_biting", 5);
			ld.setReportPopularity ("rep_drug_dealer", 5);
			ld.setReportPopularity ("rep_drug_smuggling", 1);
			ld.setReportPopularity ("rep_broken", 10);
			ld.setReportPopularity ("rep_intoxication", 5);
			ld.setReportPopularity ("rep_uncons", 7);
			ld.setReportPopularity ("rep_unconsu", 5);
			ld.setReportPopularity ("rep_amputation", 3);
			ld.setReportPopularity ("rep_red_light", 15);
			ld.setReportPopularity ("rep_car_accident", 2);
			ld.setReportPopularity ("rep_drug_usage", 5);
			ld.setReportPopularity ("rep_twist", 5);
			ld.setReportPopularity ("rep_overuse", 5);
			ld.setReportPopularity ("rep_trashfire", 5);
			ld.setReportPopularity ("rep_speeding", 20);
			ld.setReportPopularity ("rep_loud_party", 10);
			ld.setReportPopularity ("rep_drinking_in_public", 10);
			return ld;
		}
			
		/// <summary>
		/// Routine used to generate scenarios for San Francisco.
		/// </summary>
		public static LevelData generateSanFrancisco ()
		{
			// San Francisco start; specs are added to the conversations object the LevelData
			// constructor leaves.
			LevelData ld = new LevelData ();
			// Daily routine: five specs with first integer 2 and second integers 2 to 6, calls 30
			// to 60 and reports 20 to 40.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("287", 2, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("288", 2, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("289", 2, 4));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("290", 2, 5));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("291", 2, 6));
				ld.callTimesMin = 30;
				ld.callTimesMax = 60;
				ld.reportTimesMin = 20;
				ld.reportTimesMax = 40;
			} else {
				// Career list: seventeen specs, five with first integer 0, five with 1 and seven
				// with 2. The last five repeat the daily-routine specs with the same integer
				// pairs.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen10", 0, 0, new List<string> () {
					"wheny",
					"injured0",
					"cars1",
					"cars2",
					"injuriesa1",
					"whoi",
					"whoduno"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen11_2", 0, 1, new List<string> {
					"2b",
					"wheny",
					"injured1",
					"injured2",
					"way3",
					"weapon1"
				}));
				// A spec with no option list, next to generic ones that carry lists.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ksold3", 0, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen13", 0, 3, new List<string> () {
					"breathyes",
					"drunkyes",
					"blockn",
					"breathsmell",
					"breathy",
					"cprno"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen14", 0, 4, new List<string> () {
					"w2",
					"w3",
					"ex1"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen16", 1, 0, new List<string> () {
					"now",
					"idk",
					"nolegal",
					"asshole",
					"noelse",
					"yesyes",
					"gta"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen20", 1, 1, new List<string> {
					"garbage",
					"room",
					"nocar",
					"sbig",
					"burnout"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("go90", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen12", 1, 3, new List<string> () {
					"buttcall",
					"child",
					"empty"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen18", 1, 4, new List<string> () {
					"2",
					"4",
					"party",
					"fight",
					"students",
					"family"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen21", 2, 0, new List<string> () {
					"running",
					"three",
					"two",
					"noweapons",
					"started",
					"heavy",
					"police1y"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen19", 2, 1, new List<string> () {
					"now",
					"weeks",
					"nosymp",
					"diar",
					"pale",
					"burritoeat",
					"musheat",
					"vine",
					"noalco"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("287", 2, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("288", 2, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("289", 2, 4));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("290", 2, 5));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("291", 2, 6));
				// Career settings: end after 3 duties, calls 88 to 93, reports 25 to 40.
				// endCityAfterDuties is assigned 3 both here and at the end of the branch, so the
				// value stays 3.
				ld.endCityAfterDuties = 3;
				ld.callTimesMin = 88;
				ld.callTimesMax = 93;
				ld.reportTimesMin = 25;
				ld.reportTimesMax = 40;
				ld.endCityAfterDuties = 3;
			}
			// An event log entry keyed "event_sf" with 0, added for both modes.
			ld.eventsLog.Add (new EventLog ("event_sf", 0));
			// Reputation border of 330.
			ld.endConditions = new ScenarioEndConditions ();
			ld.endConditions.reputationBorder = 330;
			// Two vehicles are bought up front: a medical transport and a fire van.
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_medtrans"]);
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_firevan"]);
			// Five loose equipment pieces: one rifle, one vest, two first-aid kits and tech tools.
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_rifle")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_firstmedkit")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_firstmedkit")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_techtools")));
			// Only two unassigned staff here, both firemen, then 2000 cash.
			makeInfrastructure (ld);
			ld.unassignedPoliceman.Add (new Fireman ());
			ld.unassignedPoliceman.Add (new Fireman ());
			ld.cash = 2000;
			// Fourteen squads, the only list in this class ending with a fire helicopter after the
			// tech truck.
			generateRandomSquad (ld, "ve_polbike", 2);
			generateRandomSquad (ld, "ve_polbike", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medtrans", 2);
			generateRandomSquad (ld, "ve_medheli", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_techtruck", 2);
			generateRandomSquad (ld, "ve_fireheli", 2);
			// Six equipment keys, adding the terminal, and twelve vehicle keys.
			ld.buyableEquipent.Add ("e_pistol");
			ld.buyableEquipent.Add ("e_rifle");
			ld.buyableEquipent.Add ("e_vest");
			ld.buyableEquipent.Add ("e_terminal");
			ld.buyableEquipent.Add ("e_firstmedkit");
			ld.buyableEquipent.Add ("e_techtools");
			ld.buyableVehicle.Add ("ve_polbike");
			ld.buyableVehicle.Add ("ve_polcar");
			ld.buyableVehicle.Add ("ve_polvan");
			ld.buyableVehicle.Add ("ve_polheli");
			ld.buyableVehicle.Add ("ve_medvan");
			ld.buyableVehicle.Add ("ve_medcar");
			ld.buyableVehicle.Add ("ve_medheli");
			ld.buyableVehicle.Add ("ve_medtrans");
			ld.buyableVehicle.Add ("ve_firetruck");
			ld.buyableVehicle.Add ("ve_techtruck");
			ld.buyableVehicle.Add ("ve_firevan");
			ld.buyableVehicle.Add ("ve_fireheli");
			// Recruit pool weighted toward firemen: two policemen, two medics, five firemen.
			for (int i = 0; i < 2; i++) {
				ld.recruitablePoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < 2; i++) {
				ld.recruitablePoliceman.Add (new Medic ());
			}
			for (int i = 0; i < 5; i++) {
				ld.recruitablePoliceman.Add (new Fireman ());
			}
			// Weights here add gang war and bank robbery at weight 1 and raise rape and
			// suicide-attempt weights to 3.
			ld.reportsNullPopulatities = true;
			ld.setReportPopularity ("rep_bombing_threat", 1);
			ld.setReportPopularity ("rep_rape", 3);
			ld.setReportPopularity ("rep_gang_war", 1);
			ld.setReportPopularity ("rep_suecide_attemp", 3);
			ld.setReportPopularity ("rep_desperate", 1);
			ld.setReportPopularity ("rep_known_terrorist", 1);
			ld.setReportPopularity ("rep_prison_escape", 1);
			ld.setReportPopularity ("rep_assault", 1);
			ld.setReportPopularity ("rep_bank_robbery", 1);
			ld.setReportPopularity ("rep_fight", 3);
			ld.setReportPopularity ("rep_vandals", 5);
			ld.setReportPopularity ("rep_carblock", 10);
			ld.setReportPopularity ("rep_house_invade", 10);
			ld.setReportPopularity ("rep_gun_raid", 2);
			ld.setReportPopularity ("rep_family_abuse", 5);
			ld.setReportPopularity ("rep_cut", 10);
			ld.setReportPopularity ("rep_heart", 10);
			ld.setReportPopularity ("rep_epilepsy", 10);
			ld.setReportPopularity ("rep_birth", 10);
			ld.setReportPopularity ("rep_drunkdriver", 5);
			ld.setReportPopularity ("rep_pedehit", 5);
			ld.setReportPopularity ("rep_firehouse", 2);
			ld.setReportPopularity ("rep_firebuilding", 20);
			ld.setReportPopularity ("rep_cat", 10);
			ld.setReportPopularity ("rep_tree", 3);
			ld.setReportPopularity ("rep_caraccident", 3);
			ld.setReportPopularity ("rep_elevator", 5);
			ld.setReportPopularity ("rep_electric", 10);
			ld.setReportPopularity ("rep_chemical", 5);
			ld.setReportPopularity ("rep_pickpocket", 10);
			ld.setReportPopularity ("rep_car_steal", 10);
			ld.setReportPopularity ("rep_car_bump", 10);
			ld.setReportPopularity ("rep_drunken_driver", 5);
			ld.setReportPopularity ("rep_mad_driver", 3);
			ld.setReportPopularity ("rep_beating", 10);
			ld.setReportPopularity ("rep_biting", 5);
			ld.setReportPopularity ("rep_drug_dealer", 5);
			ld.setReportPopularity ("rep_drug_smuggling", 1);
			ld.setReportPopularity ("rep_broken", 10);
			ld.setReportPopularity ("rep_intoxication", 5);
			ld.setReportPopularity ("rep_uncons", 7);
			ld.setReportPopularity ("rep_unconsu", 5);
			ld.setReportPopularity ("rep_amputation", 3);
			ld.setReportPopularity ("rep_red_light", 15);
			ld.setReportPopularity ("rep_car_accident", 2);
			ld.setReportPopularity ("rep_drug_usage", 5);
			ld.setReportPopularity ("rep_twist", 5);
			ld.setReportPopularity ("rep_overuse", 5);
			ld.setReportPopularity ("rep_trashfire", 5);
			ld.setReportPopularity ("rep_speeding", 20);
			ld.setReportPopularity ("rep_loud_party", 10);
			ld.setReportPopularity ("rep_drinking_in_public", 10);
			return ld;
		}
		/// <summary>
		/// Routine used to generate scenarios for New York.
		/// </summary>
		public static LevelData generateNewYork ()
		{
			// New York start; specs are added to the conversations object the LevelData
			// constructor leaves.
			LevelData ld = new LevelData ();
			// Daily routine: six specs, calls 30 to 40 and reports 20 to 30, the tightest daily
			// call window so far.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("own24", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("102", 0, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ny1", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ny3", 1, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ny2", 2, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("82a", 2, 4));
				ld.callTimesMin = 30;
				ld.callTimesMax = 40;
				ld.reportTimesMin = 20;
				ld.reportTimesMax = 30;
			} else {
				// Career list: ten specs, five with first integer 0 and five with 1.
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen12", 0, 0, new List<string> {
					"child", 
					"buttcall",
					"emptymed"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("102", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("107", 0, 2));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ny1", 0, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen13_2", 0, 4, new List<string> {
					"breathyes",
					"drunkyes",
					"blockn",
					"breathsmell",
					"breathy",
					"cpryes",
					"askhelpy1",
					"instrno",
					"27"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ny3", 1, 0));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("82a", 1, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen19", 1, 2, new List<string> {
					"now",
					"hours",
					"docpain"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("ny2", 1, 3));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen18", 1, 4, new List<string> {
					"2",
					"3",
					"party",
					"fight",
					"students",
					"idk"
				}));
				// Career settings: calls 88 to 93, reports 22 to 33, end after 2 duties.
				ld.callTimesMin = 88;
				ld.callTimesMax = 93;
				ld.reportTimesMin = 22;
				ld.reportTimesMax = 33;
				ld.endCityAfterDuties = 2;
			}
			// Reputation border of 380.
			ld.endConditions = new ScenarioEndConditions ();
			ld.endConditions.reputationBorder = 380;
			// Two vehicles are bought up front: a police van and a medical van.
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_polvan"]);
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_medvan"]);
			// Eight loose equipment pieces: one pistol, two rifles, one shotgun, two vests and two
			// terminals.
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_pistol")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_rifle")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_rifle")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_shotgun")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_terminal")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_terminal")));

			// Infrastructure, then five unassigned staff (three policemen, one medic, one fireman)
			// and 20000 cash.
			makeInfrastructure (ld);
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Medic ());
			ld.unassignedPoliceman.Add (new Fireman ());
			ld.cash = 20000;
			// Sixteen squads, including a police helicopter and four medical vans.
			generateRandomSquad (ld, "ve_polbike", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_polheli", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medtrans", 2);
			generateRandomSquad (ld, "ve_medheli", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_techtruck", 2);
			// Six equipment keys and nine vehicle keys.
			ld.buyableEquipent.Add ("e_pistol");
			ld.buyableEquipent.Add ("e_rifle");
			ld.buyableEquipent.Add ("e_vest");
			ld.buyableEquipent.Add ("e_terminal");
			ld.buyableEquipent.Add ("e_firstmedkit");
			ld.buyableEquipent.Add ("e_techtools");
			ld.buyableVehicle.Add ("ve_polvan");
			ld.buyableVehicle.Add ("ve_polcar");
			ld.buyableVehicle.Add ("ve_polbike");
			ld.buyableVehicle.Add ("ve_medcar");
			ld.buyableVehicle.Add ("ve_medvan");
			ld.buyableVehicle.Add ("ve_medtrans");
			ld.buyableVehicle.Add ("ve_techtruck");
			ld.buyableVehicle.Add ("ve_firetruck");
			ld.buyableVehicle.Add ("ve_firevan");
			// Nine recruits, three per role.
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Medic ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Fireman ());
			}
			// Weights are set without first setting reportsNullPopulatities in this method; they
			// add terrorist threat, drug-lord base and kidnap reports.
			ld.setReportPopularity ("rep_terrorist_threat", 3);
			ld.setReportPopularity ("rep_bombing_threat", 2);
			ld.setReportPopularity ("rep_rape", 5);
			ld.setReportPopularity ("rep_gang_war", 2);
			ld.setReportPopularity ("rep_druglord_base", 1);
			ld.setReportPopularity ("rep_suecide_attemp", 2);
			ld.setReportPopularity ("rep_desperate", 1);
			ld.setReportPopularity ("rep_known_terrorist", 1);
			ld.setReportPopularity ("rep_kidnap", 1);
			ld.setReportPopularity ("rep_prison_escape", 1);
			ld.setReportPopularity ("rep_assault", 1);
			ld.setReportPopularity ("rep_bank_robbery", 1);
			ld.setReportPopularity ("rep_fight", 5);
			ld.setReportPopularity ("rep_vandals", 5);
			ld.setReportPopularity ("rep_mafia", 1);
			ld.setReportPopularity ("rep_carblock", 10);
			ld.setReportPopularity ("rep_house_invade", 10);
			ld.setReportPopularity ("rep_gun_raid", 2);
			ld.setReportPopularity ("rep_family_abuse", 5);
			ld.setReportPopularity ("rep_cut", 10);
			ld.setReportPopularity ("rep_heart", 10);
			ld.setReportPopularity ("rep_epilepsy", 10);
			ld.setReportPopularity ("rep_birth", 10);
			ld.setReportPopularity ("rep_drunkdriver", 5);
			ld.setReportPopularity ("rep_pedehit", 5);
			ld.setReportPopularity ("rep_firehouse", 2);
			ld.setReportPopularity ("rep_firebuilding", 20);
			ld.setReportPopularity ("rep_cat", 10);
			ld.setReportPopularity ("rep_tree", 3);
			ld.setReportPopularity ("rep_caraccident", 3);
			ld.setReportPopularity ("rep_elevator", 5);
			ld.setReportPopularity ("rep_electric", 10);
			ld.setReportPopularity ("rep_chemical", 5);
			ld.setReportPopularity ("rep_pickpocket", 10);
			ld.setReportPopularity ("rep_car_steal", 10);
			ld.setReportPopularity ("rep_car_bump", 10);
			ld.setReportPopularity ("rep_drunken_driver", 5);
			ld.setReportPopularity ("rep_mad_driver", 3);
			ld.setReportPopularity ("rep_beating", 10);
			ld.setReportPopularity ("rep_biting", 5);
			ld.setReportPopularity ("rep_drug_dealer", 5);
			ld.setReportPopularity ("rep_drug_smuggling", 1);
			ld.setReportPopularity ("rep_broken", 10);
			ld.setReportPopularity ("rep_intoxication", 5);
			ld.setReportPopularity ("rep_uncons", 7);
			ld.setReportPopularity ("rep_unconsu", 5);
			ld.setReportPopularity ("rep_amputation", 3);
			ld.setReportPopularity ("rep_red_light", 15);
			ld.setReportPopularity ("rep_car_accident", 2);
			ld.setReportPopularity ("rep_drug_usage", 5);
			ld.setReportPopularity ("rep_twist", 5);
			ld.setReportPopularity ("rep_overuse", 5);
			ld.setReportPopularity ("rep_trashfire", 5);
			ld.setReportPopularity ("rep_speeding", 20);
			ld.setReportPopularity ("rep_loud_party", 10);
			ld.setReportPopularity ("rep_drinking_in_public", 10);
			return ld;
		}

		/// <summary>
		/// Routine used to generate scenarios for Washington.
		/// </summary>
		public static LevelData generateWashington ()
		{
			// Logs the generator name at warning level through Unity's Debug before building the
			// level.
			Debug.LogWarning ("generateWashington");
			LevelData ld = new LevelData ();
			// Daily routine: four specs, calls 25 to 35 and reports 10 to 30.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa3", 0, 3));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa1", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("steve", 1, 4));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa2", 2, 3));
				ld.callTimesMin = 25;
				ld.callTimesMax = 35;
				ld.reportTimesMin = 10;
				ld.reportTimesMax = 30;
			} else {
				// Career list: fifteen specs, five each with first integer 0, 1 and 2. gen16 and
				// gen20_2 appear twice, each time with a different option list and integer pair.
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa3", 0, 0));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen10_3", 0, 1, new List<string>()
				{
					"wheny",
					"injured1",
					"injured2",
					"carsno",
					"cars1",
					"whoi",
					"whoother"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen11_2", 0, 2, new List<string>()
				{
					"2",
					"whenm",
					"whenh",
					"injured1",
					"injured2",
					"finea",
					"way"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen13_2", 0, 3, new List<string>()
				{
					"faintno",
					"breathno",
					"drunkyes",
					"breathsmell",
					"breathno"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen14", 0, 4, new List<string>()
				{
					"w1",
					"w3"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen16", 1, 0, new List<string>()
				{
					"now",
					"idk",
					"gta"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen20_2", 1, 1, new List<string>()
				{
					"2b",
					"garbage",
					"garage",
					"burnout",
					"cause1",
					"teens"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa1", 1, 2));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen19", 1, 3, new List<string>()
				{
					"weeks",
					"headache",
					"othersym",
					"noeat",
					"burritoeat"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("steve", 1, 4));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen20_2", 2, 0, new List<string>()
				{
					"room",
					"garage",
					"2b"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen16", 2, 1, new List<string>()
				{
					"now",
					"ok",
					"ok2",
					"gta",
					"parking",
					"hour"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen10", 2, 2, new List<string>()
				{
					"whenm",
					"whenh",
					"injured1",
					"injured2"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa2", 2, 3));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen22", 2, 4, new List<string>()
				{
					"2",
					"2b",
					"side",
					"mall",
					"illegal",
					"blocking",
					"myspot",
					"nospace",
					"privat"
				}));
				// Career settings: calls 88 to 93, reports 10 to 28, end after 4 duties, the
				// highest duty count in this class.
				ld.callTimesMin = 88;
				ld.callTimesMax = 93;
				ld.reportTimesMin = 10;
				ld.reportTimesMax = 28;
				ld.endCityAfterDuties = 4;
			}
			// Event log entry keyed "event_wa" with 0, added in both modes.
			ld.eventsLog.Add(new EventLog("event_wa", 0));
			ld.endConditions = new ScenarioEndConditions();
			// Reputation border of 500, the highest in this class.
			ld.endConditions.reputationBorder = 500;
			// Three vehicles are bought up front: a police van, a medical car and a tech truck.
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_polvan"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_medcar"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_techtruck"]);
			// The same eight loose equipment pieces as New York.
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_pistol")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_shotgun")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));
			// Infrastructure, five unassigned staff and 20000 cash, matching New York.
			makeInfrastructure(ld);
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Medic());
			ld.unassignedPoliceman.Add(new Fireman());
			ld.cash = 20000;
			// The same sixteen squads in the same order as New York.
			generateRandomSquad(ld, "ve_polbike", 2);
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_polvan", 2);
			generateRandomSquad(ld, "ve_polvan", 2);
			generateRandomSquad(ld, "ve_polheli", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medtrans", 2);
			generateRandomSquad(ld, "ve_medheli", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_techtruck", 2);
			// Six equipment keys and twelve vehicle keys, adding both helicopters and the fire
			// van.
			ld.buyableEquipent.Add("e_pistol");
			ld.buyableEquipent.Add("e_rifle");
			ld.buyableEquipent.Add("e_vest");
			ld.buyableEquipent.Add("e_terminal");
			ld.buyableEquipent.Add("e_firstmedkit");
			ld.buyableEquipent.Add("e_techtools");
			ld.buyableVehicle.Add("ve_polvan");
			ld.buyableVehicle.Add("ve_polcar");
			ld.buyableVehicle.Add("ve_polbike");
			ld.buyableVehicle.Add("ve_polheli");
			ld.buyableVehicle.Add("ve_medcar");
			ld.buyableVehicle.Add("ve_medvan");
			ld.buyableVehicle.Add("ve_medtrans");
			ld.buyableVehicle.Add("ve_medheli");
			ld.buyableVehicle.Add("ve_techtruck");
			ld.buyableVehicle.Add("ve_firetruck");
			ld.buyableVehicle.Add("ve_firevan");
			ld.buyableVehicle.Add("ve_fireheli");
			// Nine recruits, three per role, before the level is returned.
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Policeman());
			}
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Medic());
			}
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Fireman());
			}
			
			return ld;
		}

		/// <summary>
		/// Routine used to generate scenarios for Miami. Miami is an alternative city to New York inclued with ELM DLC.
		/// </summary>
		public static LevelData generateMiami ()
		{
			// Logs the generator name at warning level before building the level.
			Debug.LogWarning ("generateMiami");
			LevelData ld = new LevelData ();
			// Only the career branch sets anything: endCityAfterDuties 2. No conversation specs
			// are added in either mode.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
			} else {
				ld.endCityAfterDuties = 2;
			}
			// Timing is shared by both modes: calls 135 to 170, a much wider spacing than the 88
			// to 93 career window of the base cities, and reports 25 to 40.
			ld.callTimesMin = 135;
			ld.callTimesMax = 170;
			ld.reportTimesMin = 25;
			ld.reportTimesMax = 40;
			// Event log entry keyed "event_concert" with 0.
			ld.eventsLog.Add(new EventLog("event_concert", 0));
			ld.endConditions = new ScenarioEndConditions();
			// Reputation border of 150.
			ld.endConditions.reputationBorder = 150;
			// Three vehicles are bought up front: a police van, a medical car and a fire truck.
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_polvan"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_medcar"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_firetruck"]);
			// The same eight loose equipment pieces as New York.
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_pistol")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_shotgun")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));

			// Infrastructure, five unassigned staff and 20000 cash.
			makeInfrastructure(ld);
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Medic());
			ld.unassignedPoliceman.Add(new Fireman());
			ld.cash = 20000;
			// The special squad is created before the generic squads below, so it is made first;
			// createMiamiVice edits both of its members.
			createMiamiVice(ld);

			// Eleven generic squads follow the special one.
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_polvan", 2);
			generateRandomSquad(ld, "ve_polheli", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medtrans", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_techtruck", 2);
			// Six equipment keys and twelve vehicle keys.
			ld.buyableEquipent.Add("e_pistol");
			ld.buyableEquipent.Add("e_rifle");
			ld.buyableEquipent.Add("e_vest");
			ld.buyableEquipent.Add("e_terminal");
			ld.buyableEquipent.Add("e_firstmedkit");
			ld.buyableEquipent.Add("e_techtools");
			ld.buyableVehicle.Add("ve_polvan");
			ld.buyableVehicle.Add("ve_polcar");
			ld.buyableVehicle.Add("ve_polbike");
			ld.buyableVehicle.Add("ve_polheli");
			ld.buyableVehicle.Add("ve_medcar");
			ld.buyableVehicle.Add("ve_medvan");
			ld.buyableVehicle.Add("ve_medtrans");
			ld.buyableVehicle.Add("ve_medheli");
			ld.buyableVehicle.Add("ve_techtruck");
			ld.buyableVehicle.Add("ve_firetruck");
			ld.buyableVehicle.Add("ve_firevan");
			ld.buyableVehicle.Add("ve_fireheli");
			// Nine recruits, three per role.
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Policeman());
			}
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Medic());
			}
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Fireman());
			}
			// Weights follow Kapolei's list with some values raised (loud party 14, drinking in
			// public 15) and six extra report ids at the end.
			ld.setReportPopularity("rep_rape", 4);
			ld.setReportPopularity("rep_suecide_attemp", 1);
			ld.setReportPopularity("rep_vandals", 6);
			ld.setReportPopularity("rep_carblock", 8);
			ld.setReportPopularity("rep_house_invade", 5);
			ld.setReportPopularity("rep_gun_raid", 2);
			ld.setReportPopularity("rep_family_abuse", 3);
			ld.setReportPopularity("rep_cut", 10);
			ld.setReportPopularity("rep_heart", 10);
			ld.setReportPopularity("rep_epilepsy", 10);
			ld.setReportPopularity("rep_birth", 10);
			ld.setReportPopularity("rep_drunkdriver", 5);
			ld.setReportPopularity("rep_pedehit", 3);
			ld.setReportPopularity("rep_firehouse", 2);
			ld.setReportPopularity("rep_firebuilding", 2);
			ld.setReportPopularity("rep_cat", 10);
			ld.setReportPopularity("rep_tree", 4);
			ld.setReportPopularity("rep_caraccident", 2);
			ld.setReportPopularity("rep_elevator", 5);
			ld.setReportPopularity("rep_electric", 10);
			ld.setReportPopularity("rep_chemical", 4);
			ld.setReportPopularity("rep_pickpocket", 7);
			ld.setReportPopularity("rep_car_steal", 6);
			ld.setReportPopularity("rep_car_bump", 10);
			ld.setReportPopularity("rep_drunken_driver", 5);
			ld.setReportPopularity("rep_mad_driver", 2);
			ld.setReportPopularity("rep_beating", 2);
			ld.setReportPopularity("rep_biting", 5);
			ld.setReportPopularity("rep_drug_dealer", 5);
			ld.setReportPopularity("rep_drug_smuggling", 1);
			ld.setReportPopularity("rep_broken", 10);
			ld.setReportPopularity("rep_intoxication", 5);
			ld.setReportPopularity("rep_uncons", 7);
			ld.setReportPopularity("rep_unconsu", 5);
			ld.setReportPopularity("rep_amputation", 3);
			ld.setReportPopularity("rep_red_light", 13);
			ld.setReportPopularity("rep_car_accident", 2);
			ld.setReportPopularity("rep_drug_usage", 5);
			ld.setReportPopularity("rep_twist", 5);
			ld.setReportPopularity("rep_overuse", 5);
			ld.setReportPopularity("rep_trashfire", 5);
			ld.setReportPopularity("rep_speeding", 18);
			ld.setReportPopularity("rep_loud_party", 14);
			ld.setReportPopularity("rep_drinking_in_public", 15);
			ld.setReportPopularity("rep_panic", 4);
			ld.setReportPopularity("rep_smashed", 3);
			ld.setReportPopularity("rep_psex", 2);
			ld.setReportPopularity("rep_lying", 4);
			ld.setReportPopularity("rep_notickets", 2);
			ld.setReportPopularity("rep_pole", 1);
			// Search-type weights are cleared last, after every weight is set.
			resetSearchReportsPopularity(ld);
			return ld;
		}
			
		/// <summary>
		/// Routine used to generate scenarios for Anchorage. Anchorage is an alternative city to Saint Andrew Springs with DLC Search and Rescue.
		/// </summary>
		public static LevelData generateAnchorage ()
		{
			// Logs the generator name at warning level before building the level.
			Debug.LogWarning ("generateAnchorage");
			LevelData ld = new LevelData();
			// Daily routine: three specs without option lists, calls 35 to 75 and reports 30 to
			// 50.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gensearch", 0, 0));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("rapecall", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen11search", 0, 2));
				ld.callTimesMin = 35;
				ld.callTimesMax = 75;
				ld.reportTimesMin = 30;
				ld.reportTimesMax = 50;
			} else {
				// Career mode uses the same three ids with the same integer pairs, but gensearch
				// gets the option list "person" and "dog"; calls 135 to 170, reports 20 to 30, end
				// after 3 duties.
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gensearch", 0, 0, new List<string>
				{
					"person",
					"dog"
				}));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("rapecall", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen11search", 0, 2));
				ld.callTimesMin = 135;
				ld.callTimesMax = 170;
				ld.reportTimesMin = 20;
				ld.reportTimesMax = 30;
				ld.endCityAfterDuties = 3;
			}
			// Event log entry keyed "event_blizzard" with 0.
			ld.eventsLog.Add(new EventLog("event_blizzard", 0));
			ld.endConditions = new ScenarioEndConditions();
			// Reputation border of 220.
			ld.endConditions.reputationBorder = 220;
			// Three vehicles are bought up front: a police van, a medical car and a tech truck.
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_polvan"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_medcar"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_techtruck"]);
			// The same eight loose equipment pieces as New York.
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_pistol")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_shotgun")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));
			// Infrastructure, five unassigned staff and 20000 cash.
			makeInfrastructure(ld);
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Medic());
			ld.unassignedPoliceman.Add(new Fireman());
			ld.cash = 20000;
			// Seventeen squads, including a search helicopter, a quad and two fire vans; each key
			// must exist in allTypeVehicle.
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_policevan", 2);
			generateRandomSquad(ld, "ve_policevan", 2);
			generateRandomSquad(ld, "ve_searchheli", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medtrans", 2);
			generateRandomSquad(ld, "ve_medheli", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_firevan", 2);
			generateRandomSquad(ld, "ve_quad", 2);
			generateRandomSquad(ld, "ve_firevan", 2);
			generateRandomSquad(ld, "ve_techtruck", 2);
			// Six equipment keys and twelve vehicle keys.
			ld.buyableEquipent.Add("e_pistol");
			ld.buyableEquipent.Add("e_rifle");
			ld.buyableEquipent.Add("e_vest");
			ld.buyableEquipent.Add("e_terminal");
			ld.buyableEquipent.Add("e_firstmedkit");
			ld.buyableEquipent.Add("e_techtools");
			ld.buyableVehicle.Add("ve_polvan");
			ld.buyableVehicle.Add("ve_polcar");
			ld.buyableVehicle.Add("ve_polbike");
			ld.buyableVehicle.Add("ve_polheli");
			ld.buyableVehicle.Add("ve_medcar");
			ld.buyableVehicle.Add("ve_medvan");
			ld.buyableVehicle.Add("ve_medtrans");
			ld.buyableVehicle.Add("ve_medheli");
			ld.buyableVehicle.Add("ve_techtruck");
			ld.buyableVehicle.Add("ve_firetruck");
			ld.buyableVehicle.Add("ve_firevan");
			ld.buyableVehicle.Add("ve_fireheli");
			// Nine recruits, three per role.
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Policeman());
			}
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Medic());
			}
			for (int i = 0; i < 3; i++)
			{
				ld.recruitablePoliceman.Add(new Fireman());
			}
			// Only ten weights are set here, all for report ids that none of the other cities in
			// this class set.
			ld.setReportPopularity("rep_missingchild", 5);
			ld.setReportPopularity("rep_takenchild", 3);
			ld.setReportPopularity("rep_missingold", 4);
			ld.setReportPopularity("rep_missinschizo", 4);
			ld.setReportPopularity("rep_hiddencriminal", 5);
			ld.setReportPopularity("rep_leftincident", 6);
			ld.setReportPopularity("rep_vip", 5);
			ld.setReportPopularity("rep_vip2", 2);
			ld.setReportPopularity("rep_smokeinarea", 2);
			ld.setReportPopularity("rep_nopowerarea", 5);
			return ld;
		}
			
		/// <summary>
		/// Routine used to generate scenarios for Detroit. Detroit is an alternative city to Chicago inclued with DLC Search and Rescue.
		/// </summary>
		public static LevelData generateDetroit ()
		{
			// Logs the generator name at warning level before building the level.
			Debug.LogWarning ("generateDetroit");
			LevelData ld = new LevelData ();
			// Daily routine: two specs without option lists. Career: four specs with option lists
			// and an end after 2 duties.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gensearch", 0, 1));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("genhomeless", 0, 3));
			} else {
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("genhomeless", 0, 0, new List<string> () {
					"introb",
					"introc",
					"agressivehom",
					"lay",
					"bar",
					"uncon",
					"drunk",
					"sleep"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gensearch", 0, 1, new List<string> () {
					"napped",
					"baby",
					"hubby",
					"grandma"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("anch2truck", 0, 2, new List<string> () {
					"adress",
					"nosign",
					"desc1",
					"desc2",
					"check"
				}));
				ld.scenarioConversations.conversationsSpec.Add (new ConversationSpec ("gen18", 0, 3, new List<string> () {
					"1",
					"2",
					"3",
					"party",
					"noises",
					"family",
					"idk"
				}));
				ld.endCityAfterDuties = 2;
			}
			// Timing is shared by both modes: calls 88 to 93, reports 20 to 40.
			ld.callTimesMin = 88;
			ld.callTimesMax = 93;
			ld.reportTimesMin = 20;
			ld.reportTimesMax = 40;
			// Event log entry keyed "event_bigfire" with 0.
			ld.eventsLog.Add (new EventLog ("event_bigfire", 0));
			ld.endConditions = new ScenarioEndConditions ();
			// Reputation border of 300.
			ld.endConditions.reputationBorder = 300;
			// Three vehicles are bought up front: a police van, a medical car and a tech truck.
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_polvan"]);
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_medcar"]);
			ld.buyVehicle (GameContent.instance.allTypeVehicle ["ve_techtruck"]);
			// The same eight loose equipment pieces as New York.
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_pistol")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_rifle")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_rifle")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_shotgun")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_vest")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_terminal")));
			ld.unassignedEquipent.Add (new EquipmentInstance (GameContent.instance.getEquipmentTypeById ("e_terminal")));

			// Infrastructure, five unassigned staff and 20000 cash.
			makeInfrastructure (ld);
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Policeman ());
			ld.unassignedPoliceman.Add (new Medic ());
			ld.unassignedPoliceman.Add (new Fireman ());
			ld.cash = 20000;
			// Seventeen squads: New York's sixteen plus a fire helicopter at the end.
			generateRandomSquad (ld, "ve_polbike", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_polvan", 2);
			generateRandomSquad (ld, "ve_polheli", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medtrans", 2);
			generateRandomSquad (ld, "ve_medheli", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_firetruck", 2);
			generateRandomSquad (ld, "ve_techtruck", 2);
			generateRandomSquad (ld, "ve_fireheli", 2);
			// Six equipment keys and twelve vehicle keys.
			ld.buyableEquipent.Add ("e_pistol");
			ld.buyableEquipent.Add ("e_rifle");
			ld.buyableEquipent.Add ("e_vest");
			ld.buyableEquipent.Add ("e_terminal");
			ld.buyableEquipent.Add ("e_firstmedkit");
			ld.buyableEquipent.Add ("e_techtools");
			ld.buyableVehicle.Add ("ve_polvan");
			ld.buyableVehicle.Add ("ve_polcar");
			ld.buyableVehicle.Add ("ve_polbike");
			ld.buyableVehicle.Add ("ve_polheli");
			ld.buyableVehicle.Add ("ve_medcar");
			ld.buyableVehicle.Add ("ve_medvan");
			ld.buyableVehicle.Add ("ve_medtrans");
			ld.buyableVehicle.Add ("ve_medheli");
			ld.buyableVehicle.Add ("ve_techtruck");
			ld.buyableVehicle.Add ("ve_firetruck");
			ld.buyableVehicle.Add ("ve_firevan");
			ld.buyableVehicle.Add ("ve_fireheli");
			// Nine recruits, three per role, before the level is returned.
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Medic ());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add (new Fireman ());
			}
			return ld;
		}
			
		/// <summary>
		/// Routine used to generate scenarios for Boston. Boston is an alternative city to Washington inclued with ELM DLC.
		/// </summary>
		public static LevelData generateBoston ()
		{
			// Logs the generator name at warning level before building the level.
			Debug.LogWarning ("generateBoston");
			LevelData ld = new LevelData ();
			// Only the career branch sets anything: endCityAfterDuties 3. No conversation specs
			// are added in either mode.
			if (LevelData.careerMode == CareerModes.DAILYROUTINE) {
			} else {
				ld.endCityAfterDuties = 3;
			}
			// Timing shared by both modes: calls 135 to 170, reports 20 to 30.
			ld.callTimesMin = 135;
			ld.callTimesMax = 170;
			ld.reportTimesMin = 20;
			ld.reportTimesMax = 30;
			// Event log entry keyed "event_riot" with 0.
			ld.eventsLog.Add(new EventLog("event_riot", 0));
			ld.endConditions = new ScenarioEndConditions();
			// Reputation border of 400.
			ld.endConditions.reputationBorder = 400;
			// Three vehicles are bought up front: a police van, a medical car and a tech truck.
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_polvan"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_medcar"]);
			ld.buyVehicle(GameContent.instance.allTypeVehicle["ve_techtruck"]);
			// The same eight loose equipment pieces as New York.
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_pistol")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_rifle")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_shotgun")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_vest")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));
			ld.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_terminal")));
			// Infrastructure, then six unassigned staff (four policemen, one medic, one fireman)
			// and 20000 cash.
			makeInfrastructure(ld);
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Policeman());
			ld.unassignedPoliceman.Add(new Medic());
			ld.unassignedPoliceman.Add(new Fireman());
			ld.cash = 20000;
			// Eighteen squads, including two police bikes and a "ve_prisont" squad; member roles
			// follow that vehicle's type string.
			generateRandomSquad(ld, "ve_polbike", 2);
			generateRandomSquad(ld, "ve_polbike", 2);
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_polcar", 2);
			generateRandomSquad(ld, "ve_polvan", 2);
			generateRandomSquad(ld, "ve_polvan", 2);
			generateRandomSquad(ld, "ve_prisont", 2);
			generateRandomSquad(ld, "ve_polheli", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medvan", 2);
			generateRandomSquad(ld, "ve_medtrans", 2);
			generateRandomSquad(ld, "ve_medheli", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_firetruck", 2);
			generateRandomSquad(ld, "ve_techtruck", 2);
			// Six equipment keys and twelve vehicle keys.
			ld.buyableEquipent.Add("e_pistol");
			ld.buyableEquipent.Add("e_rifle");
			ld.buyableEquipent.Add("e_vest");
			ld.buyableEquipent.Add("e_terminal");
			ld.buyableEquipent.Add("e_firstmedkit");
			ld.buyableEquipent.Add("e_techtools");
			ld.buyableVehicle.Add("ve_polvan");
			ld.buyableVehicle.Add("ve_polcar");
			ld.buyableVehicle.Add("ve_polbike");
			ld.buyableVehicle.Add("ve_polheli");
			ld.buyableVehicle.Add("ve_medcar");
			ld.buyableVehicle.Add("ve_medvan");
			ld.buyableVehicle.Add("ve_medtrans");
			ld.buyableVehicle.Add("ve_medheli");
			ld.buyableVehicle.Add("ve_techtruck");
			ld.buyableVehicle.Add("ve_firetruck");
			ld.buyableVehicle.Add("ve_firevan");
			ld.buyableVehicle.Add("ve_fireheli");
			// Recruit pool weighted toward police: six policemen, three medics, three firemen.
			for (int i = 0; i < 6; i++) {
				ld.recruitablePoliceman.Add(new Policeman());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add(new Medic());
			}
			for (int i = 0; i < 3; i++) {
				ld.recruitablePoliceman.Add(new Fireman());
			}
			return ld;
		}
		/// <summary>
		/// Routine used to generate scenarios for a random city, for which routines are not defined in the LevelDataGenerator.getLevelData().
		/// </summary>
		public static LevelData generateDefaultData ()
		{
			// Logs through Unity's Debug at normal level; the message text does not match the
			// method name.
			Debug.Log ("generateTestData");
			// City level is read first because it drives the squad list, staff counts, cash,
			// income and timing below. It comes from the loaded city data, so that data must exist
			// before this method runs.
			int cityLevel = GameManager.instance.cityData.getCityLevel ();
			LevelData ld = new LevelData ();
			// Like Kapolei, assigns a fresh conversations object, then switches it to hard-coded
			// calls since no conversation specs are added here.
			ld.scenarioConversations = new ScenarioConversations ();
			ld.scenarioConversations.useHardcodedCalls = true;
			// Two specific city IDs get one extra single-member squad before the normal list.
			if (Preferences.cityID == "31888577" || Preferences.cityID == "842246041") {
				// Built with the standard helper, then its first member is rewritten field by
				// field below.
				PoliceSquad sq = generateRandomSquad (ld, "ve_bicycle", 2);
				sq.members [0].appearance.photo = "Photos/_FatherMateusz";
				sq.members [0].appearance.rank = 6;
				sq.members [0].appearance.hatNo = 0;
				sq.members [0].drivingSkill = 3;
				// The first member's equipment slot is cleared, so this member starts with no
				// equipment whatever the helper gave it.
				sq.members [0].equipment1 = null;
				sq.members [0].experience = 6500;
				sq.members [0].appearance.name = "Mateusz Ojciec";
				// The second ID keeps every other setting and changes only the display name.
				if (Preferences.cityID == "842246041") {
					sq.members [0].appearance.name = "Matteo Don";
				}
				// Removes the second member, leaving a one-person squad; this needs the loop in
				// generateRandomSquad to have filled at least two seats for the bicycle, or index
				// 1 would not exist.
				sq.members.RemoveAt (1);
			} else if (GameContent.instance.hasDLCELM ()) {
				if (Preferences.cityID == "campaign_miami" || Preferences.cityID == "154158458") {
					createMiamiVice (ld);
				}
			}
			// Squads scale with city level through thresholds. Level 1 yields six squads (two
			// police cars, two medical vans, a fire truck, a tech truck); level 5 and above yields
			// sixteen, adding a bike, two vans, a police helicopter, two medical vans, a medical
			// helicopter, two fire trucks and a second tech truck.
			if (cityLevel >= 3) {
				generateRandomSquad (ld, "ve_polbike", 2);
			}
			generateRandomSquad (ld, "ve_polcar", 2);
			generateRandomSquad (ld, "ve_polcar", 2);
			if (cityLevel >= 2) {
				generateRandomSquad (ld, "ve_polvan", 2);
			}
			if (cityLevel >= 4) {
				generateRandomSquad (ld, "ve_polvan", 2);
			}
			if (cityLevel >= 5) {
				generateRandomSquad (ld, "ve_polheli", 2);
			}
			generateRandomSquad (ld, "ve_medvan", 2);
			generateRandomSquad (ld, "ve_medvan", 2);
			if (cityLevel >= 3) {
				generateRandomSquad (ld, "ve_medvan", 2);
			}
			if (cityLevel >= 5) {
				generateRandomSquad (ld, "ve_medvan", 2);
			}
			if (cityLevel >= 4) {
				generateRandomSquad (ld, "ve_medheli", 2);
			}
			generateRandomSquad (ld, "ve_firetruck", 2);
			if (cityLevel >= 3) {
				generateRandomSquad (ld, "ve_firetruck", 2);
			}
			if (cityLevel >= 4) {
				generateRandomSquad (ld, "ve_firetruck", 2);
			}
			if (cityLevel >= 5) {
				// At level 5 and above this tech truck is added in addition to the one after it,
				// giving two.
				generateRandomSquad (ld, "ve_techtruck", 2);
			}
			// Added at every level, so even level 0 or 1 gets one tech truck.
			generateRandomSquad (ld, "ve_techtruck", 2);
			makeInfrastructure (ld);
			// Unassigned staff per role is min(cityLevel, 3): level 2 gives two of each, six in
			// all; level 5 gives three of each; level 0 gives none.
			for (int i = 0; i < cityLevel && i < 3; i++) {
				ld.unassignedPoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < cityLevel && i < 3; i++) {
				ld.unassignedPoliceman.Add (new Medic ());
			}
			for (int i = 0; i < cityLevel && i < 3; i++) {
				ld.unassignedPoliceman.Add (new Fireman ());
			}
			// Cash and base income grow linearly with level. Example: level 3 gives cash 5000 + 3
			// * 2000 = 11000 and base income 3000 + 3 * 1000 = 6000. No city generator above sets
			// baseIncome.
			ld.cash = 5000 + cityLevel * 2000;
			ld.baseIncome = 3000 + cityLevel * 1000;
			// Recruits per role equal the city level with no cap, so level 4 gives twelve recruits
			// in all.
			for (int i = 0; i < cityLevel; i++) {
				ld.recruitablePoliceman.Add (new Policeman ());
			}
			for (int i = 0; i < cityLevel; i++) {
				ld.recruitablePoliceman.Add (new Medic ());
			}
			for (int i = 0; i < cityLevel; i++) {
				ld.recruitablePoliceman.Add (new Fireman ());
			}
			// Six equipment keys, the same set offered by the later cities.
			ld.buyableEquipent.Add ("e_pistol");
			ld.buyableEquipent.Add ("e_rifle");
			ld.buyableEquipent.Add ("e_vest");
			ld.buyableEquipent.Add ("e_firstmedkit");
			ld.buyableEquipent.Add ("e_terminal");
			ld.buyableEquipent.Add ("e_techtools");
			// The shop is filled from GameContent rather than a fixed list: only vehicle types
			// whose dlc field equals string.Empty are offered, so any type with a non-empty dlc
			// value is skipped.
			foreach (string s in GameContent.instance.allTypeVehicle.Keys) {
				if (GameContent.instance.allTypeVehicle [s].dlc == string.Empty) {
					ld.buyableVehicle.Add (s);
				}
			}
			// Timing shrinks with level. Level 1 gives calls 155 to 180 and reports 30 to 60;
			// level 3 gives calls 147 to 164 and reports 20 to 46; level 5 gives calls 139 to 148
			// and reports 10 to 32. Nothing here bounds cityLevel, and at level 7 reportTimesMin
			// reaches 0.
			ld.callTimesMin = 155 - ((cityLevel - 1) * 4);
			ld.callTimesMax = 180 - ((cityLevel - 1) * 8);
			ld.reportTimesMin = 30 - ((cityLevel - 1) * 5);
			ld.reportTimesMax = 60 - ((cityLevel - 1) * 7);
			return ld;
		}
		/// <summary>
		/// Adds one speed-car squad and overwrites both members' photo, rank, hat, name,
		/// experience, driving skill and marksmanship. Indexing member 1 needs the speed-car type
		/// to seat at least two, since generateRandomSquad stops at the seat count. Used by
		/// generateMiami and by the default generator for Miami IDs.
		/// </summary>
		private static void createMiamiVice (LevelData ld)
		{
			// The helper already assigns roles and equipment from the vehicle type; the lines
			// below change only the fields listed, so the equipment from the helper is kept.
			PoliceSquad sq = generateRandomSquad (ld, "ve_speedcar", 2);
			sq.members [0].appearance.photo = "Photos/_MiamiVice_01";
			sq.members [0].appearance.rank = 6;
			sq.members [0].appearance.hatNo = 0;
			sq.members [0].appearance.name = "James Crockett";
			sq.members [0].experience = 6500;
			sq.members [0].drivingSkill = 1;
			sq.members [0].fighter.marksmanship = 1;
			sq.members [1].appearance.photo = "Photos/_MiamiVice_02";
			sq.members [1].appearance.rank = 6;
			sq.members [1].appearance.hatNo = 0;
			sq.members [1].appearance.name = "Ricardo Tubbs";
			sq.members [1].experience = 6500;
			sq.members [1].drivingSkill = 1;
			sq.members [1].fighter.marksmanship = 1;
		}
		/// <summary>
		/// Sets every report type whose type string is "search" to weight 0 until
		/// Preferences.searchTutorialCompleted is true; once it is true, the method changes
		/// nothing. It reads the report types from GameManager.instance.reportGenerator, so that
		/// must exist first, and it must run after a generator's own setReportPopularity calls or
		/// they could overwrite the zeros.
		/// </summary>
		private static void resetSearchReportsPopularity(LevelData ld)
		{
			if (!Preferences.searchTutorialCompleted) {
				// Iterates the values of the report-type collection, so every registered report
				// type is checked, including ones the calling generator never gave a weight.
				foreach (ReportType rt in GameManager.instance.reportGenerator.reportTypes.Values) {
					if (rt.type == "search") {
						ld.setReportPopularity (rt.id, 0);
					}
				}
			}
		}
	}
}
