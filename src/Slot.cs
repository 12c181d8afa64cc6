using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/** 
 * 	Provides an object to 'drop' DragableTags
 **/
public class Slot : MonoBehaviour, IDropHandler
{
    #region FIELDS

    public GameObject counter;

    #endregion

    #region GETTERS / SETTERS

    /// <summary>
    /// The first child is taken to be the dropped item, so a slot holds at most one meaningful
    /// child.
    /// </summary>
    public virtual GameObject item
    {
        get
        {
            if(transform.childCount > 0)
            {
                return transform.GetChild(0).gameObject;
            }

            return null;
        }
    }

    #endregion

    #region OVERRIDES

    public virtual void OnDrop(PointerEventData eventData)
    {
        // Only an empty slot takes the dragged tag, and only a tag it takes changes its origin: a
        // recruit left on a full slot stays a shop recruit.
        if(Singleton<DragHandeler>.instance.tagBeingDragged!=null && !item)
        {
            Singleton<DragHandeler>.instance.tagBeingDragged.transform.SetParent(transform);

            Singleton<DragHandeler>.instance.tagBeingDragged.Origin = Singleton<ManagmentManager>.instance.SquadList;
        }
    }

    public virtual void buyByDrag(GameLogicObject glo)
    {
        Singleton<ManagmentManager>.instance.subtractAmount(glo.price);
    }

    public virtual void dropToSlot(DragableTag dragableTag, GameLogicObject glo)
    {
        dragableTag.transform.SetParent(transform, false);
        dragableTag.Origin = Singleton<ManagmentManager>.instance.SquadList;
    }
    #endregion

    #region OTHER METHODS

    /// <summary>
    /// Counts of 2 or less hide the counter, and it is never re-shown here. A count of 5 shows
    /// "X4".
    /// </summary>
    public void updateCounter(int count)
    {
        if(count > 2)
        {
            counter.GetComponent<Text>().text = "X" + (count - 1);
        }
        else
        {
            counter.SetActive(false);
        }
    }

    #endregion
}
