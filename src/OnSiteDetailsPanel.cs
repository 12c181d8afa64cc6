using System.Collections.Generic;
using UnityEngine;
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.GameLogic;

/// <summary>
/// The scene panel of a report window: one "OnSiteElementUI" in criminalsPanel for each person
/// or thing on site, kept in step with the scene as elements come and go.
/// </summary>
public class OnSiteDetailsPanel : DetailsPanel
{
	public Transform criminalsPanel;
	/// <summary>
	/// The badges of the units on site.
	/// </summary>
	public Transform vehiclesPanel;

	private readonly Dictionary<EventElement, OnSiteElementUI> shown = new Dictionary<EventElement, OnSiteElementUI> ();

	public void setFor (ReportInstance ri)
	{
		if (ri.eventScene == null) {
			return;
		}
		foreach (EventElement el in ri.eventScene.getElements ().Values) {
			addElement (el);
		}
		foreach (Squad squad in ri.eventScene.getSquads ()) {
			addVehicle (squad);
		}
	}

	public void addElement (EventElement el)
	{
		if (shown.ContainsKey (el)) {
			return;
		}
		OnSiteElementUI ui = Singleton<PrefabsDatabase>.instance.Spawn ("OnSiteElementUI").GetComponent<OnSiteElementUI> ();
		ui.transform.SetParent (criminalsPanel, false);
		shown [el] = ui;
		ui.setFor (el);
	}

	/// <summary>
	/// A unit arrived: its badge (an "OnSiteVehicle").
	/// </summary>
	public void addVehicle (Squad squad)
	{
		OnSiteVehicle badge = Singleton<PrefabsDatabase>.instance.Spawn ("OnSiteVehicle").GetComponent<OnSiteVehicle> ();
		badge.transform.SetParent (vehiclesPanel, false);
		badge.setFor (squad);
	}

	public void removeElement (EventElement el)
	{
		OnSiteElementUI ui;
		if (shown.TryGetValue (el, out ui)) {
			shown.Remove (el);
			ui.transform.SetParent (null, false);
			Singleton<PrefabsDatabase>.instance.Despawn (ui.gameObject);
		}
	}
}
