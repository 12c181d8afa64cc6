using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;

public class TopPanel: MonoBehaviour {
       
    public NewsTopPanel newsTopPanel;
    public TimeLeft clock;

    public Transform startDutyButton;

    // Use this for initialization
    void Start () {
		
	}
		
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Resets the clock and the news panel; both references must be assigned in the Inspector.
    /// </summary>
    public void clear()
    {
        clock.clear();
        newsTopPanel.clear();
    }
}
