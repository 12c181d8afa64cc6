using UnityEngine;
using UnityEngine.Purchasing;
using Cyvilin.General;
using LocalizationEditor;

/// <summary>
/// The game's door to the store: it initialises purchasing with the four add-ons, says whether
/// one is bought and starts a purchase. It lives over scene loads, so the game scene sees the same
/// answers as the menu. What the store last said about each add-on is kept in PlayerPrefs and
/// answers before the store is initialised.
/// </summary>
public class InAppPurchaseComponent : Singleton<InAppPurchaseComponent>, IStoreListener
{
	public readonly ContentInfo firstResponseDLC = new ContentInfo("First Response", "dlc_firstresponse", string.Empty);
	public readonly ContentInfo specialResourcesDLC = new ContentInfo("Special Resources", "dlc_specialresources", string.Empty);
	public readonly ContentInfo everyLifeMattersDLC = new ContentInfo("Every Life Matters", "dlc_everylifematters", "everylifematters");
	public readonly ContentInfo searchAndRescueDLC = new ContentInfo("Search and Rescue", "dlc_searchandrescue", "searchandrescue");

	public bool isOnInitializationProcess;

	private IStoreController storeController;

	protected override void InitializeSingleton()
	{
		// The first one is kept for the whole run; a copy in a reloaded scene goes away.
		if (instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public bool IsInitialized()
	{
		return storeController != null;
	}

	public void InitializePurchasing()
	{
		if (IsInitialized() || isOnInitializationProcess)
		{
			return;
		}
		isOnInitializationProcess = true;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (ContentInfo dlc in new[] { firstResponseDLC, specialResourcesDLC, everyLifeMattersDLC, searchAndRescueDLC })
		{
			builder.AddProduct(dlc.id, ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Whether the store holds a receipt for the product. Before the store is initialised the
	/// answer it last gave is used, if useStored; otherwise it is false.
	/// </summary>
	public bool IsPurchased(string productId, bool useStored)
	{
		if (IsInitialized())
		{
			Product product = storeController.products.WithID(productId);
			bool bought = product != null && product.hasReceipt;
			PlayerPrefs.SetInt("purchased_" + productId, bought ? 1 : 0);
			return bought;
		}
		return useStored && PlayerPrefs.GetInt("purchased_" + productId, 0) == 1;
	}

	/// <summary>
	/// The store's product, or null before the store is initialised.
	/// </summary>
	public Product getProduct(string productId)
	{
		return IsInitialized() ? storeController.products.WithID(productId) : null;
	}

	public void BuyProductID(string productId)
	{
		if (!IsInitialized())
		{
			Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.service.internet_error"), null, true);
			return;
		}
		storeController.InitiatePurchase(productId);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
		isOnInitializationProcess = false;
		if (Singleton<PreferencesEdit>.instance)
		{
			Singleton<PreferencesEdit>.instance.isExtensionInitialized = true;
		}
		Debug.Log("IAP initialized");
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		isOnInitializationProcess = false;
		Debug.LogWarning("IAP initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		PlayerPrefs.SetInt("purchased_" + e.purchasedProduct.definition.id, 1);
		ExtensionsWindow window = FindObjectOfType<ExtensionsWindow>();
		if (window)
		{
			window.refresh();
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.LogWarning("Purchase of " + (product != null ? product.definition.id : "?") + " failed: " + reason);
		Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.purchaseFailed"), null, true);
	}
}
