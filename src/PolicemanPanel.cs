/*
 * A squad-list panel that holds one team member and two equipment slots. assignEquip stores
 * equipment on whichever member field matches the slot and links the equipment back to that
 * member, so fillFor must run first.
 */
using UnityEngine;
using Cyvilin.GameLogic;

public class PolicemanPanel : MonoBehaviour
{
    public TeamMember policeman;
    public PolicemanSlotSquad memberSlot;
    public PolicemanEquipSlot equipSlot1;
    public PolicemanEquipSlot equipSlot2;

    // Use this for initialization
    void Start()
    {
    }

    public void fillFor(TeamMember pman)
    {
        policeman = pman;
    }

    internal void assignEquip (EquipmentInstance equipInstance, PolicemanEquipSlot policemanEquipSlot)
    {
        if (policemanEquipSlot == equipSlot1) {
            policeman.equipment1 = equipInstance;
        } else if (policemanEquipSlot == equipSlot2) {
            policeman.equipment2 = equipInstance;
        }
        // The back-link is written even when the slot matches neither field.
        equipInstance.assignedToPoliceman = policeman;
    }
}
