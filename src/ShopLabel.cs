/*
 * A shop row's Buy button. Start takes the item from the DragableTag on the Slot's first child; a
 * purchase charges its price and removes the row only for team members.
 */
using UnityEngine;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using UnityEngine.UI;

public class ShopLabel : MonoBehaviour {

	public GameLogicObject gameLogicObject;

	// Use this for initialization
	void Start () {

		Transform slot = transform.Find("Slot").GetChild(0);

		transform.Find("Buy").GetComponent<Button>().onClick.AddListener(buyThis);

		gameLogicObject = slot.GetComponent<DragableTag>().gameLogicObject;
	}
	
	void buyThis()
	{
		if(ManagmentManager.instance.canBuy(gameLogicObject))
		{
			ManagmentManager.instance.subtractAmount(gameLogicObject.price);

			gameLogicObject.buyThisType();

			if(gameLogicObject.GetType().IsSubclassOf(typeof(TeamMember)))
			{
				Destroy(this.gameObject);
			}
		}
	}
}
