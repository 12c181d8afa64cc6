/*
 * Incoming-call indicator. newCall stores the conversation, sets the time-speed multiplier to 1
 * and shows the indicator with a full timer. While the indicator is visible, Update counts down by
 * game time and shrinks the fill. At zero it reports the call as failed and hides itself.
 * newCallAnswered forwards the answer only while the indicator is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.GUI;
using Cyvilin.Managers;
public class NewCallInd : BaseWindow {

	[SerializeField]
	public Image timeToAnswer;

	public bool hidden = true;
	public float timeLeft = 0;
	public Conversation conversation;
	
	public static float TIME_TO_ANSWER = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (!hidden) {
			timeLeft -= GameManager.instance.getGameTimeDelta ();
			// The fill is the fraction of time left; with 4 of 10 seconds remaining it is 0.4.
			this.timeToAnswer.fillAmount = timeLeft / TIME_TO_ANSWER;

			// Hiding sets hidden, so the failure is reported once per call.
			if (timeLeft <= 0 && conversation != null)
			{
				GameManager.instance.newCallFailed(this.conversation);
				this.hideIndicator();
			}
		}

	}

	public void hideIndicator()
	{
		hidden = true;
		this.GetComponent<Animator> ().Play ("NewCallVanishing");
		foreach (AudioSource source in this.GetComponents<AudioSource> ()) {
			source.Stop ();
		}
	}

	public void showIndicator()
	{
		hidden = false;
		this.GetComponent<Animator> ().Play ("NewCallSlidingUp");
		foreach (AudioSource source in this.GetComponents<AudioSource> ()) {
			source.Play ();
		}
	}

	// Initialize the counter and display the indicator when a new call arrives
	private void Enqued()
	{

		this.timeToAnswer.fillAmount = 1f;
		this.timeLeft = TIME_TO_ANSWER;


		showIndicator ();


	}

	public void newCallAnswered()
	{

		if(!hidden) {
			GameManager.instance.newCallAnswered (conversation);


		}
	}
	public void newCall(Conversation call)
	{

		conversation = call;
		GameManager.instance.SetTimeSpeedMx(1f,false);
		this.Enqued();

	}
}
