/*
 * Shows or hides entries in five management lists according to a category toggle. filter reads the
 * Toggle on its own object and passes its on/off state to filterAll for each list taken from
 * ManagmentManager.instance. filterAll classifies every entry by the game object behind its drag
 * tag and changes only entries of the requested category, so toggles for different categories
 * leave each other's entries alone.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.General;

public class Filter : MonoBehaviour {

	void Start () {
	
	}

	/// <summary>
	/// Looks for a vehicle tag or a personnel tag under each child's second child. A child with
	/// neither tag, or whose object matches no branch, keeps its current state. The checks compare
	/// exact types, so a subclass of a listed type never matches.
	/// </summary>
	public void filterAll(Transform collection, string type, bool visible)
	{
		foreach (Transform child in collection.transform) {
			Transform icon = child.GetChild (1).transform.FindChild ("DragableTag");
			Transform policemanIcon = child.GetChild (1).transform.FindChild ("DragableTagPoliceman");
			if (icon && icon.GetComponent<DragableTag> ().gameLogicObject.GetType () == typeof(PoliceVehicleInstance)) {
				PoliceVehicleType tempType = (icon.GetComponent<DragableTag> ().gameLogicObject as PoliceVehicleInstance).ofType;
				// Vehicles and vehicle types match only when their type string equals the argument
				// exactly.
				if (tempType.type == type) {
					child.gameObject.SetActive (visible);
				}
			}
			else if (icon && icon.GetComponent<DragableTag> ().gameLogicObject.GetType () == typeof(PoliceVehicleType))
			{
				PoliceVehicleType tempType = (icon.GetComponent<DragableTag> ().gameLogicObject as PoliceVehicleType);
				if (tempType.type == type) {
					child.gameObject.SetActive (visible);
				}
			}
			else if (type == "police" && policemanIcon && policemanIcon.GetComponent<DragableTagPoliceman> ().gameLogicObject.GetType () == typeof(Policeman))
			{
				child.gameObject.SetActive (visible);
			}
			else if (type == "medical" && policemanIcon && policemanIcon.GetComponent<DragableTagPoliceman> ().gameLogicObject.GetType () == typeof(Medic))
			{
					child.gameObject.SetActive (visible);
			}
			else if (type == "fire" && policemanIcon && policemanIcon.GetComponent<DragableTagPoliceman> ().gameLogicObject.GetType () == typeof(Fireman))
			{
				child.gameObject.SetActive (visible);
			}
		}
	}

	public void filter(string type)
	{
		Transform squadsGrid = ManagmentManager.instance.SquadsGrid;
		Transform vehiclesGrid = ManagmentManager.instance.VehiclesGrid;
		Transform vehicleShop = ManagmentManager.instance.VehicleShop;
		Transform policemanGrid = ManagmentManager.instance.PolicemanGrid;
		Transform policemanShop = ManagmentManager.instance.PolicemanShop;
		// An unchecked toggle hides the category in every list, and a checked one shows it again.
		if (!GetComponent<Toggle> ().isOn) {
			filterAll (squadsGrid, type,false);
			filterAll (vehiclesGrid, type,false);
			filterAll (vehicleShop, type,false);
			filterAll (policemanGrid, type,false);
			filterAll (policemanShop, type,false);

		} else {
			filterAll (squadsGrid, type,true);
			filterAll (vehiclesGrid, type,true);
			filterAll (vehicleShop, type,true);
			filterAll (policemanGrid, type,true);
			filterAll (policemanShop, type,true);
		}
	}

}
