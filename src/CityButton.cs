/*
 * Menu button for one downloaded city map. The first pointer entry shows the city in the shared
 * CityImage panel. Entering again while that city is shown starts a free game, or offers an update
 * if the map is outdated. Its close button deletes the map files after a confirmation popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Managers;
using Cyvilin.GameLogic;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LocalizationEditor;

public class CityButton : MonoBehaviour,IPointerEnterHandler
{

	public string cityId;
	public string cityName;

	public int population;

	public bool isClicked;
	/// <summary>
	/// Set when a preview is shown, so repeated pointer entries are ignored until Update sees the
	/// left mouse button or touch released.
	/// </summary>
	private bool isOnTouch;

	public Sprite citySprite;


	void Start ()
	{
		GetComponent<Button> ().onClick.AddListener (chooseCity);
		transform.Find ("CloseButton").GetComponent<Button> ().onClick.AddListener (confirmDelete);
	}
	void confirmDelete(){
		// The popup text's {1} placeholder is replaced by this city's name, and deleteCity runs
		// only on acceptance.
		PopUpManager.instance.displayPopUp (LEManager.Get ("popup.message.remove").Replace ("{1}", cityName), deleteCity, null);
	}
	void deleteCity(){
		GUIMenuManager.instance.deleteMapFiles (cityId);
		Destroy (gameObject);

	}
	void updateThisCity(){
		// The coroutine runs on GUIMenuManager so it keeps going after this button is destroyed on
		// the next line.
		GUIMenuManager.instance.StartCoroutine (GUIMenuManager.instance.updateMap (cityId));
		Destroy (gameObject);
	}
	public void chooseCity(){
		
	}
	public void loadImage(){
		if (citySprite == null) {
			// Loaded once and then cached. For example, cityId "x" reads Maps/xBCGsmall.png under
			// persistentDataPath.
			citySprite = TextureLoader.LoadSpriteFromTexture (Application.persistentDataPath + "/Maps/" + cityId + "BCGsmall.png");
		}
	}
	bool isDemoCityMapExist(string id){
		// True only when both image files for the id exist.
		if (isFileExist (id, "BCG.png") && isFileExist (id, "BCGbig.png")) {
			return true;
		}
		return false;
	}
	bool isFileExist(string id, string prefix){
		return File.Exists(Application.persistentDataPath + "/Maps/" + id + prefix);
	}

	void Update(){
		if(Input.GetMouseButtonUp(0) && isOnTouch){
			isOnTouch = false;
		}
	}

	public void OnPointerEnter(PointerEventData eventData){
		if (isOnTouch)
			return;
		// setCity puts this city's name in the panel text, so a second entry on the same button
		// takes the else branch.
		if (CityImage.instance.text.text != cityName) {
			loadImage ();
			CityImage.instance.setCity (this);
			isOnTouch = true;
		} else {
			InAppPurchaseComponent.instance.InitializePurchasing();
			if (GUIMenuManager.instance.isOutatedMap (cityId)) {
				PopUpManager.instance.displayPopUp(LEManager.Get("popup.message.outdatedMap"), ()=>{updateThisCity();}, null);
			} else {
				
				// A free game has no scenario and is not career, and its save lives at
				// FreeGames/<cityId>.xml.
				Preferences.currentScenario = null;
				LevelData.isCareer = false;
				GUIMenuManager.instance.CheckDifficultyLevel(Application.persistentDataPath + "/FreeGames/" + cityId + ".xml");
			}
		}
	}

	internal void setName(string cityname){
		cityName = cityname;
		GetComponentInChildren<Text> (true).text = cityname;
	}
		
	private void onUpdateAccepted(){
		updateThisCity ();
	}

}
