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
	/// <summary>
	/// The element's name, its state and the work left.
	/// </summary>
	public Text title;
	public Image overlay;

	private Cyvilin.GameLogic.EventElement element;

	/// <summary>
	/// Shows an element of the scene; a person's fights are shown on it too.
	/// </summary>
	public void setFor (Cyvilin.GameLogic.EventElement el)
	{
		element = el;
		el.iconObject = this;
		if (el is Cyvilin.GameLogic.EventPerson) {
			(el as Cyvilin.GameLogic.EventPerson).fighter.fightIcon = this;
			icon.sprite = (el as Cyvilin.GameLogic.EventPerson).getTypeSprite ();
		} else if (!string.IsNullOrEmpty (el.iconName)) {
			icon.sprite = Resources.Load<Sprite> (el.iconName);
		}
		refresh ();
	}

	void Update ()
	{
		if (element != null) {
			refresh ();
		}
	}

	/// <summary>
	/// "name (state) work left", the state from the element's overlay picture ("on_site_bleeds").
	/// </summary>
	private void refresh ()
	{
		string state = string.IsNullOrEmpty (element.iconOverlay) ? string.Empty : " (" + element.iconOverlay.Substring (element.iconOverlay.LastIndexOf ('/') + 1) + ")";
		title.text = element.getName () + state + (element.timeToResolve > 0 ? " " + Mathf.CeilToInt (element.timeToResolve) : string.Empty);
		if (!string.IsNullOrEmpty (element.iconOverlay)) {
			overlay.sprite = Resources.Load<Sprite> (element.iconOverlay);
		}
	}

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
