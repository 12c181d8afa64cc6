using UnityEngine;
using UnityEngine.UI;
using Cyvilin.GameLogic;

/// <summary>
/// One squad's card on the management screen: its number, the slot of its vehicle and the rows
/// of its crew (a PolicemanPanel a seat, blank rows up to four).
/// </summary>
public class SquadPanel : MonoBehaviour
{
    public PoliceSquad policeSquad;
    public Text squadNo;
    public SlotVehicleSquad vehicleSlot;
    public Transform policemanLabels;
}
