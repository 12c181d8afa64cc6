using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Police;
using Cyvilin.Managers;

public class NewsButton : MonoBehaviour {

	public PoliceBase reporter;
	public void click()
	{

		// Goes through the shared game events, so every OnPoliceSelect listener reacts.
		GameManager.instance.gameEvents.RaiseOnPoliceSelect(reporter);
		
		

		
	}



	// Use this for initialization
	void Start () {

		GetComponent<Button>().onClick.AddListener(click);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
