/*
 * Lets the Android back key close open menu windows. back toggles every active layout through the
 * GUI menu manager and records whether any was open. closeAll does the same without touching that
 * flag.
 */
using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;

public class MobileMenuManager : Singleton<MobileMenuManager>
{
	
	public GameObject[] layoutsList;
	
	bool isMainMenuLevel = true;
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			back();
		}
	}
	
	public void back()
	{
		// Stays true only if no layout was active, that is, when back is pressed at the top menu.
		isMainMenuLevel = true;
		foreach (GameObject g in layoutsList)
		{
			if (g.activeSelf)
			{
				GUIMenuManager.instance.changeStateWindow(g);
				isMainMenuLevel = false;
			}
		}
	}
	
	public void closeAll()
	{
		foreach (GameObject g in layoutsList)
		{
			if (g.activeSelf)
			{
				GUIMenuManager.instance.changeStateWindow(g);
			}
		}
	}
}
