/*
 * Shows or hides a set of debugger objects and stores that choice, applying the saved preference
 * at start and letting typed codes switch it.
 */
using UnityEngine;
using Cyvilin.General;

public class MobileDebuggerComponent : Singleton<MobileDebuggerComponent> {
    public GameObject[] debugger;

	// Use this for initialization
	void Start () {
        switchDebugger(Preferences.showDebugger);
	}

    public void switchDebugger(bool showDebugger)
    {
        // With no array assigned, nothing is toggled and the preference stays unchanged.
        if (debugger != null)
        {
            foreach (GameObject part in debugger)
            {
                if (part) part.SetActive(showDebugger);
            }
            // PlayerPrefs is written only on a change, storing 1 for shown and 0 for hidden.
            if (Preferences.showDebugger != showDebugger)
            {
                Preferences.showDebugger = showDebugger;
                PlayerPrefs.SetInt("showDebugger", Preferences.showDebugger ? 1 : 0);
            }
        }
    }

    public bool checkDebuggerCode(string code)
    {
        // Matching is exact and case-sensitive, so "ShowDebugger" returns false.
        switch (code)
        {
            case "showdebugger":
                switchDebugger(true);
                return true;
            case "hidedebugger":
                switchDebugger(false);
                return true;
            default:
                return false;
        }
    }
}
