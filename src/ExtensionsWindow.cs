using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Cyvilin.General;
using LocalizationEditor;

/// <summary>
/// The add-on shop. Each add-on shows its price and a buy button; a bought one shows as bought,
/// with a switch that turns its content on or off. What counts as bought is the store's answer.
/// </summary>
public class ExtensionsWindow : MonoBehaviour
{
	public PaidProductUI firstResponse;
	public PaidProductUI specialResources;
	public PaidProductUI everyLifeMatters;
	public PaidProductUI searchAndRescue;

	void Start()
	{
		InAppPurchaseComponent iap = InAppPurchaseComponent.instance;
		bind(firstResponse, iap.firstResponseDLC, isOn => PreferencesEdit.instance.isFirstResponseDLC = isOn);
		bind(specialResources, iap.specialResourcesDLC, isOn => PreferencesEdit.instance.isSpecialResourcesDLC = isOn);
		bind(everyLifeMatters, iap.everyLifeMattersDLC, isOn => PreferencesEdit.instance.isEveryLifeMattersDLC = isOn);
		bind(searchAndRescue, iap.searchAndRescueDLC, isOn => PreferencesEdit.instance.isSearchAndRescueDLC = isOn);
		refresh();
	}

	void OnEnable()
	{
		if (InAppPurchaseComponent.instance)
		{
			refresh();
		}
	}

	private void bind(PaidProductUI ui, ContentInfo dlc, System.Action<bool> setSwitch)
	{
		ui.buyButton.onClick.AddListener(() => InAppPurchaseComponent.instance.BuyProductID(dlc.id));
		ui.showDescriptionButton.onClick.AddListener(() => ui.descriptionPanel.SetActive(!ui.descriptionPanel.activeSelf));
		ui.activeToggle.onValueChanged.AddListener(isOn => {
			setSwitch(isOn);
			PreferencesEdit.instance.setPrefsIAP();
		});
	}

	/// <summary>
	/// Shows for each add-on whether the store says it is bought, its price and its switch.
	/// </summary>
	public void refresh()
	{
		InAppPurchaseComponent iap = InAppPurchaseComponent.instance;
		show(firstResponse, iap.firstResponseDLC, PreferencesEdit.instance.isFirstResponseDLC);
		show(specialResources, iap.specialResourcesDLC, PreferencesEdit.instance.isSpecialResourcesDLC);
		show(everyLifeMatters, iap.everyLifeMattersDLC, PreferencesEdit.instance.isEveryLifeMattersDLC);
		show(searchAndRescue, iap.searchAndRescueDLC, PreferencesEdit.instance.isSearchAndRescueDLC);
	}

	private void show(PaidProductUI ui, ContentInfo dlc, bool switchedOn)
	{
		bool bought = InAppPurchaseComponent.instance.IsPurchased(dlc.id, true);
		Product product = InAppPurchaseComponent.instance.getProduct(dlc.id);
		ui.buyButton.interactable = !bought;
		ui.buyButton.GetComponentInChildren<Text>().text = LEManager.Get(bought ? "extensions.button.bought" : "extensions.button.buy");
		ui.priceValueText.text = product != null ? product.metadata.localizedPriceString : "-";
		ui.currencyText.text = product != null ? product.metadata.isoCurrencyCode : string.Empty;
		ui.activeToggle.gameObject.SetActive(bought);
		ui.activeToggle.isOn = switchedOn;
	}

	/// <summary>
	/// Turns Every Life Matters off, when its content cannot be loaded.
	/// </summary>
	public void setInactiveELMDLC()
	{
		PreferencesEdit.instance.isEveryLifeMattersDLC = false;
		PreferencesEdit.instance.setPrefsIAP();
		refresh();
	}

	/// <summary>
	/// Turns Search and Rescue off, when its content cannot be loaded.
	/// </summary>
	public void setInactiveSARDLC()
	{
		PreferencesEdit.instance.isSearchAndRescueDLC = false;
		PreferencesEdit.instance.setPrefsIAP();
		refresh();
	}
}
