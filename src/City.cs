/*
 * Drives one city card in the city-selection menu. Start wires the four buttons, looks up the
 * card's campaign scenario unless in single-city career mode, and adds "*" to the name of an
 * unseen ELM or SAR city that has no save anywhere. checkiIfDownloaded and checkCityData set the
 * start button to Download, Start or Continue, depending on whether the city's small background
 * image and a save file exist, and show or hide the delete button to match. chooseCity then
 * downloads the city, offers a map update, or hands off to GUIMenuManager to pick a difficulty or
 * start the map.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LocalizationEditor;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;
using System.IO;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// This class handle city prefabs wich are loaded in the game
/// </summary>
public class City : MonoBehaviour
{
	public string cityName;
	public string cityId;

	[SerializeField] private Button startButton;
	[SerializeField] private Button backButton;
	[SerializeField] private Button unlockButton;
	[SerializeField] private Button resetButton;
	[SerializeField] private Sprite emptyBackground;
	public Image lockedImage;
	public Image background;
	public Scenario scenario;
	public Text description;
	public Text name;
	internal bool singleCareerMode;
	/// <summary>
	/// Set at the end of Start; Unity calls OnEnable before Start on the first enable, so only
	/// later re-enables refresh the download state.
	/// </summary>
	private bool isInitialized; // call only start function

	/// <summary>
	/// Re-scans the Maps folder on every read, so a freshly downloaded image is found without any
	/// caching.
	/// </summary>
	private string imagePath { get { return TextureLoader.getTexturePath(cityId, TextureType.BCGsmall); } }
	
	void Start () 
	{
		name.text = cityName;
		startButton.onClick.AddListener(chooseCity);
		backButton.onClick.AddListener(closeWindow);
		unlockButton.onClick.AddListener(unlock);
		// reset runs only from the popup's confirm callback; cancelling does nothing.
		resetButton.onClick.AddListener(() => {
			Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.resetSave"), reset, null);
		});

		if(!singleCareerMode)
		{
			// The first campaign scenario with this card's city name, or null when none matches;
			// unlock and chooseCity read it.
			scenario = PlayerProfileManager.profileInstance.campaign.levelList.Find(item => item.cityName == cityName);
		}

		// && binds tighter than ||, so there are two tests here: an unseen ELM city or an unseen
		// SAR city.
		if(PlayerPrefs.GetInt("seenELM") < 1 && PlayerProfile.elmCities.Contains(cityId) ||
		   PlayerPrefs.GetInt("seenSAR") < 1 && PlayerProfile.sarCities.Contains(cityId))
		{
			// The star is added only when there is no story save, career save, single-city
			// checkpoint or single-city last save for this city.
			if(!File.Exists(Application.persistentDataPath + "/Stories/" + cityId + ".xml") &&
			   !File.Exists(Application.persistentDataPath + "/Career/" + cityId + ".xml") &&
			   !File.Exists(PlayerProfileManager.oneCityCheckpoint(cityId)) &&
			   !File.Exists(PlayerProfileManager.oneCityLastSave(cityId)))
			{
				name.text += "*";
			}
		}
		
		isInitialized = true;
	}

	void OnEnable()
	{
		if(isInitialized)
		{
			checkiIfDownloaded();
		}
	}

	// If file exist show this button with delete option
	private void showResetButton(string folderName)
	{
		// folderName must carry both slashes, as in "/Stories/", because it is joined straight
		// into the path.
		if(File.Exists(Application.persistentDataPath + folderName + cityId + ".xml"))
		{
			resetButton.gameObject.SetActive(true);
		}
		else
		{
			resetButton.gameObject.SetActive(false);
		}
	}

	// Called from 'GUIMenuManager.closeWindow()' because of dificulty level save
	// Manages what folder will be checked for City.xml
	public void CheckSaves()
	{
		// Picks the save path by career mode; any other mode leaves the buttons as they are.
		if(LevelData.careerMode == CareerModes.STORY)
		{
			checkCityData(Application.persistentDataPath + "/Stories/" + cityId + ".xml");
		}
		else if(LevelData.careerMode == CareerModes.DAILYROUTINE)
		{
			checkCityData(Application.persistentDataPath + "/Career/" + cityId + ".xml");
		}
		else if(LevelData.careerMode == CareerModes.SINGLECITY)
		{
			// The checkpoint is checked first; the last save is checked only when there is no
			// checkpoint, and that second call then sets the final labels.
			if(!checkCityData(PlayerProfileManager.oneCityCheckpoint(cityId)))
			{
				checkCityData(PlayerProfileManager.oneCityLastSave(cityId));
			}
		}
	}

	// Shows 'Continue', 'Download' and 'Start' button along with delete button
	private bool checkCityData(string filePath)
	{
		// True when a save exists at filePath, whether or not the image has been downloaded.
		bool isFileExist = false;

		// The cards of the hidden layout's carousel are checked too, so inactive labels are looked up.
		LELocalize localizeStartBtn = startButton.GetComponentInChildren<LELocalize>(true);

		// Check if picture is downloaded
		if(File.Exists(imagePath))
		{
			lockedImage.enabled = true;

			// If saves exists show delete and continue button
			if(File.Exists(filePath))
			{
				resetButton.gameObject.SetActive(true);
				localizeStartBtn.localized_string_key = "Menu.button.continue";
				isFileExist = true;
			}
			// Hide delete and show start button
			else
			{
				resetButton.gameObject.SetActive(false);
				localizeStartBtn.localized_string_key = "FreeGame.Button.Start";
			}
		}
		else
		{
			// Without the image the label is Download even when a save exists, but the delete
			// button still follows the save.
			if(File.Exists(filePath))
			{
				resetButton.gameObject.SetActive(true);
				isFileExist = true;
			}
			else
			{
				resetButton.gameObject.SetActive(false);
			}
			background.sprite = emptyBackground;
			lockedImage.enabled = false;
			localizeStartBtn.localized_string_key = "FreeGame.Button.Download";
		}
		
		// The visible text is set at once from the key chosen above.
		startButton.GetComponentInChildren<Text>(true).text = LEManager.Get(localizeStartBtn.localized_string_key);

		return isFileExist;
	}

	/// <summary>
	/// Checks the item has been downloaded. Shows start button or download button appropriately.
	/// </summary>
	public void checkiIfDownloaded()
	{

		// Unlike checkCityData, only active children are searched here.
		LELocalize localizeStartBtn = startButton.GetComponentInChildren<LELocalize>();

		// A running download counts as not downloaded, even when the image file is already
		// present.
		if(!Singleton<MapDownloader>.instance.isRunning && File.Exists(imagePath))
		{
			loadImage(imagePath);
			lockedImage.enabled = true;
			localizeStartBtn.localized_string_key = "FreeGame.Button.Start";
		}
		else
		{
			background.sprite = emptyBackground;
			lockedImage.enabled = false;
			localizeStartBtn.localized_string_key = "FreeGame.Button.Download";
		}

		startButton.GetComponentInChildren<Text>().text = LEManager.Get(localizeStartBtn.localized_string_key);
	}

	// Shows city background form mapDownloder
	public void loadImage(string imagePath)
	{
		// LoadSpriteFromTexture returns null when the file can't be loaded, which leaves the
		// background with no sprite.
		background.sprite = TextureLoader.LoadSpriteFromTexture(imagePath);
	}

	/// <summary>
	/// Sets both the GameObject and the Image, while unlock only turns off the Image when
	/// unlocking.
	/// </summary>
	public void lockImg(bool isEnabled)
	{
		lockedImage.gameObject.SetActive(isEnabled);
		lockedImage.enabled = isEnabled;
	}

	public void lockImg()
	{
		lockImg(true);
	}
	
	private void unlock()
	{
		// Flips the scenario's lock and the lock image together, then saves the profile so the
		// change is kept.
		if(scenario.locked)
		{
			lockedImage.enabled = false;
			scenario.locked = !scenario.locked;
			Debug.Log(scenario.cityName + " is " + scenario.locked);
		}
		else
		{
			lockImg();
			scenario.locked = !scenario.locked;
		}
		
		PlayerProfileManager.profileInstance.Save();
	}
	
	private void closeWindow()
	{
		// Get parent objects
		Transform thisObj = transform.parent.parent.parent;
		// thisObj is the window three levels above this card; WindowBackground is looked up among
		// the children of the window's parent.
		Transform windowBackground = thisObj.parent.transform.FindChild("WindowBackground");

		// Turns off the main camera's blur, hides the window and its backdrop, and shows the four
		// menu background objects again.
		Camera.main.GetComponent<BlurOptimized>().enabled = false;

		windowBackground.gameObject.SetActive(false);
		thisObj.gameObject.SetActive(false);
		GUIMenuManager.instance.backgroundSprites.SetActive(true);
		GUIMenuManager.instance.backgroundEffects.SetActive(true);
		GUIMenuManager.instance.backgroundSpritesMobile.SetActive(true);
		GUIMenuManager.instance.backgroundEffectsMobile.SetActive(true);
	}

	// Map and level will load as a result of this. Outdated maps will be deleted, other variables set.
	// Shows difficulty window if everything is loaded for appropriate choice of dificulty level.
	void chooseCity()
	{
		// The checks run in this order: all map files present, then map up to date, then career
		// mode; a missing file starts a download instead.
		if(GUIMenuManager.instance.isAllCityFilesStored(Application.persistentDataPath + "/Maps", cityId))
		{
			if(!GUIMenuManager.instance.isOutatedMap(cityId))
			{
				if(!singleCareerMode)
				{
					if(!scenario.locked)
					{
						// isCareer and the current scenario are set before the difficulty check;
						// modes other than STORY and DAILYROUTINE go no further.
						LevelData.isCareer = true;
						Preferences.currentScenario = scenario;
						
						if(LevelData.careerMode == CareerModes.STORY)
						{
							GUIMenuManager.instance.CheckDifficultyLevel(Application.persistentDataPath + "/Stories/" + cityId + ".xml");
						}
						else if(LevelData.careerMode == CareerModes.DAILYROUTINE)
						{
							GUIMenuManager.instance.CheckDifficultyLevel(Application.persistentDataPath + "/Career/" + cityId + ".xml");
						}
					}
					else
					{
						Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.locked_city"), null, true);
					}
				}
				else
				{
					LevelData.isCareer = true;
					Preferences.cityID = cityId;

					// Any single-city save, last save or checkpoint, skips the difficulty window
					// and starts the map directly.
					if(File.Exists(PlayerProfileManager.oneCityLastSave(cityId)) || File.Exists(PlayerProfileManager.oneCityCheckpoint(cityId)))
					{
						GUIMenuManager.instance.StartOnMap();
					}
					else
					{
						GUIMenuManager.instance.showDifficultyWindow();
					}
				}
			}
			else
			{
				// The map update coroutine starts only if the popup is confirmed.
				Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.outdatedMap"), () => {

					StartCoroutine(GUIMenuManager.instance.updateMap(cityId));
				}, null);
			}
		}
		else
		{
			// Runs on this component, so Unity stops it if the card's GameObject is deactivated
			// before the download ends.
			StartCoroutine(downloadAndShowImage());
		}
	}

	/// <summary>
	/// Deletes the save for the current career mode; single-city mode removes the city's whole
	/// directory under oneCityDirectory.
	/// </summary>
	private void reset()
	{
		if(LevelData.careerMode == CareerModes.STORY)
		{
			File.Delete(Application.persistentDataPath + "/Stories/" + cityId + ".xml");
		}
		// Daily, normal career
		else if(LevelData.careerMode == CareerModes.DAILYROUTINE)
		{
			File.Delete(Application.persistentDataPath + "/Career/" + cityId + ".xml");
		}
		// One City campaign
		else if(LevelData.careerMode == CareerModes.SINGLECITY)
		{
			ConsoleManager.instance.deleteFiles(Path.Combine(PlayerProfileManager.oneCityDirectory, cityId));
		}

		Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.saveDeleted"), null, true);

		// Hides delete button, made "Start"
		resetButton.gameObject.SetActive(false);
		// Afterwards the card shows Start with no delete button, as checkCityData does for a
		// downloaded city with no save.
		string localeStr = "FreeGame.Button.Start";
		startButton.GetComponentInChildren<LELocalize>().localized_string_key = localeStr;
		startButton.GetComponentInChildren<Text>().text = LEManager.Get(localeStr);
	}

	// Waits until city is downloaded and updates the image and buttons
	public IEnumerator downloadAndShowImage()
	{
		Singleton<MapDownloader>.instance.downloadCity(cityId, cityName);

		// Polls isRunning once per frame, then refreshes the card's image and label.
		while(Singleton<MapDownloader>.instance.isRunning)
		{
			yield return null;
		}
		
		checkiIfDownloaded();
	}
}
