/*
 * Squad slot for a team member that also forwards equipment drops to the panel's two equipment
 * slots. Dropping a member depends on where the tag came from. An unassigned member is placed and
 * removed from the unassigned list. A member from the squad list is placed with new tags for its
 * equipment. A recruit is offered for purchase, and only bought once the user confirms. Placing a
 * member assigns it to the squad and stores it on the parent PolicemanPanel. Hovering shows a
 * frame on dragged equipment when it can be equipped here.
 */
using UnityEngine;
using System.Collections.Generic;
using LocalizationEditor;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PolicemanSlotSquad : Slot, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler
{
    public PoliceSquad squad;

    public override GameObject item
    {
        get
        {
            // The slot counts as filled only with two or more children and then returns the first,
            // so with a single child it reports empty.
            if (transform.childCount > 1)
                return transform.GetChild(0).gameObject;
            return null;
        }
    }

    public override void OnDrop(PointerEventData eventData)
    {
        DragableTag tag = Singleton<DragHandeler>.instance.tagBeingDragged;
        // The hover frame is hidden before any branch runs, so it never stays on after a drop.
        if (tag && tag.interactableFrame)
        {
            tag.interactableFrame.SetActive(false);
        }
        // BaseType equality accepts only types derived directly from TeamMember, and the slot must
        // be empty.
        if (tag && tag.gameLogicObject.GetType().BaseType == typeof(TeamMember) && !item)
        {
            if (tag.Origin == Singleton<ManagmentManager>.instance.PolicemanPanel)
            {
                dropToSlot(tag, tag.gameLogicObject);//insert to slot
                Singleton<GameManager>.instance.levelData.unassignedPoliceman.Remove(tag.gameLogicObject as TeamMember);
            }
            else if (tag.Origin == Singleton<ManagmentManager>.instance.SquadList)
            {
                dropToSlot(tag, tag.gameLogicObject);//insert to slot
                if (((TeamMember)tag.gameLogicObject).equipment1 != null)
                {
                    // Equipment already held by a member moved from the squad list gets new tags
                    // in the panel's equipment slots.
                    transform.parent.GetComponent<PolicemanPanel>().equipSlot1.dropToSlot(Singleton<ManagmentManager>.instance.CreateTag(((TeamMember)tag.gameLogicObject).equipment1), ((TeamMember)tag.gameLogicObject).equipment1);
                }
                if (((TeamMember)tag.gameLogicObject).equipment2 != null)
                {
                    transform.parent.GetComponent<PolicemanPanel>().equipSlot2.dropToSlot(Singleton<ManagmentManager>.instance.CreateTag(((TeamMember)tag.gameLogicObject).equipment2), ((TeamMember)tag.gameLogicObject).equipment2);
                }
            }
            else if (tag.Origin == Singleton<ManagmentManager>.instance.PolicemanRec)
            {
                // Purchase goes through confirmPurchase and then a recruit popup. Confirming buys
                // the member and cancelling returns it to the shop.
                Singleton<ManagmentManager>.instance.confirmPurchase(() =>
                {
                    Singleton<PopUpManager>.instance.displayPopUp(Singleton<PopUpManager>.instance.replaceValues("popup.message.recruit", (tag.gameLogicObject as TeamMember).appearance.name, tag.gameLogicObject.price.ToString()),
                        () => { buyByDrag(tag.gameLogicObject); },
                        () => { Singleton<ManagmentManager>.instance.returnShopMember(tag.gameLogicObject); });
                });
                // The dragged tag is destroyed at once, and buyByDrag makes a new member tag if
                // the purchase is confirmed.
                Destroy(tag.gameObject);
            }
        }
        else if (tag && tag.gameLogicObject.GetType() == typeof(EquipmentInstance) && item)
        {
            PolicemanPanel panel = transform.parent.GetComponent<PolicemanPanel>();
            if (panel && checkEquipmentType(panel, Singleton<GameContent>.instance.getEquipmentTypeById(tag.gameLogicObject.ofTypeId).type))
            {
                if (panel.equipSlot1 && panel.equipSlot1.item == null)
                {
                    Debug.Log("ON DROP EQUIPMENT1!");
                    panel.equipSlot1.dropToSlot(tag, tag.gameLogicObject);
                }
                else if (panel.equipSlot2 && panel.equipSlot2.item == null)
                {
                    Debug.Log("ON DROP EQUIPMENT2!");
                    panel.equipSlot2.dropToSlot(tag, tag.gameLogicObject);
                }
            }
        }
    }

    public override void buyByDrag(GameLogicObject glo)
    {
        base.buyByDrag(glo);
        // The recruit's original tag was destroyed in OnDrop, so a new one is made before placing
        // it.
        DragableTagPoliceman memberTag = Singleton<ManagmentManager>.instance.createTeamMemberTag(glo as TeamMember);
        dropToSlot(memberTag, glo);//insert to slot
        Singleton<GameManager>.instance.levelData.recruitablePoliceman.Remove(glo as TeamMember);
    }

    public override void dropToSlot(DragableTag dragableTag, GameLogicObject glo)
    {
        base.dropToSlot(dragableTag, glo);
        Transform parent = this.transform.parent;
        // True only for the panel that is first among its siblings.
        squad.assignPoliceman(glo as TeamMember, parent.GetSiblingIndex() == 0);
        parent.GetComponent<PolicemanPanel>().policeman = glo as TeamMember;
    }

    public bool checkEquipmentType(PolicemanPanel policemanPanel, string equipType)
    {
        // An empty equipment type fits any member. With no member set, the check fails and the
        // incorrect-type popup is shown.
        if(policemanPanel.policeman != null && (equipType == policemanPanel.policeman.type || equipType == string.Empty))
        {
            return true;
        }
        else
        {
            Singleton<PopUpManager>.instance.displayPopUp(LocalizationEditor.LEManager.Get("popup.message.incorrectType"));
            return false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The frame appears only while equipment is dragged over a filled slot whose panel still
        // has a free equipment slot, matching where OnDrop would place it.
        if (Singleton<DragHandeler>.instance.tagBeingDragged && item
            && Singleton<DragHandeler>.instance.tagBeingDragged.gameLogicObject.GetType() == typeof(EquipmentInstance))
        {
            PolicemanPanel panel = transform.parent.GetComponent<PolicemanPanel>();
            if ( (panel.equipSlot1 && panel.equipSlot1.item == null) || (panel.equipSlot2 && panel.equipSlot2.item == null))
            {
                Singleton<DragHandeler>.instance.tagBeingDragged.interactableFrame.SetActive(true);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Hides the frame whenever the pointer leaves, whatever was shown.
        if (Singleton<DragHandeler>.instance.tagBeingDragged && Singleton<DragHandeler>.instance.tagBeingDragged.interactableFrame)
        {
            Singleton<DragHandeler>.instance.tagBeingDragged.interactableFrame.SetActive(false);
        }
    }
}
