/*
 * On Awake, writes the level's total tickets given into the Text under Statistics/Tickets/Value.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Managers;

public class StatisticsPanel : MonoBehaviour {

	public StatisticsPanel()
	{}

	void Awake()
	{
		Transform ticketsValue = transform.Find("Statistics/Tickets/Value");
		ticketsValue.GetComponentInChildren<Text>().text = GameManager.instance.levelData.statistics.ticketsGivenTotal.ToString();
	}
}
