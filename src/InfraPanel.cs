/*
 * Wires the panel's ViewMap button so a click writes drag instructions into the Text under the
 * scene object named InfoMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfraPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.Find("Panel/ViewMap").GetComponent<Button>().onClick.AddListener(viewInfo);
	}
	
	public  void viewInfo()
	{
		GameObject.Find("InfoMessage").GetComponentInChildren<Text>().text = "Choose infrastructure object and drag where you want";
	}
}
