using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A person or thing on the on-site panel of a report window: its icon, and the marks of a fight
/// (the damage taken, a vest stopping a shot, a shot fired).
/// </summary>
public class OnSiteElementUI : MonoBehaviour
{
	public Image icon;
	/// <summary>
	/// The hit mark, with the damage as its text.
	/// </summary>
	public Text hit;
	public GameObject vest;
	public GameObject shot;

	public void showDamage (int damage)
	{
		hit.text = damage.ToString ();
		hit.gameObject.SetActive (true);
	}

	public void showVest ()
	{
		vest.SetActive (true);
	}

	public void fire ()
	{
		shot.SetActive (true);
	}

	/// <summary>
	/// The shot's line towards the target, shown with the shot.
	/// </summary>
	public void drawLine ()
	{
		shot.SetActive (true);
	}
}
