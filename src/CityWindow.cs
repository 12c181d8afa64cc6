/*
 * Drives a horizontal, paged carousel of city tiles held in one of two containers: single-city
 * runs or regular career levels. SetActiveContainer makes one container the ScrollRect content,
 * fills both through startCampaign if the regular one is empty, and calls Init, which counts
 * children and lays them out. setPagePostions places pages one container-width apart and records
 * the container position that centres each page. SetPage jumps there at once, while LerpToPage
 * sets a target that Update eases toward. The drag handlers pick either a fast swipe to the
 * neighbouring page or a snap to the nearest page, and each page change is copied to
 * synchronizedWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.Assets;
using Cyvilin.GameLogic;
using LocalizationEditor;
using UnityEngine.EventSystems;
using Cyvilin.Managers;
using System.IO;

public class CityWindow : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
	public ScrollRect scrollRect;
	public RectTransform singleCitiesContainer;
	public RectTransform regularCareerCities;
	/// <summary>
	/// Container anchoredPosition that centres page i, in child order; rebuilt by setPagePostions
	/// and read by SetPage, LerpToPage and GetNearestPage.
	/// </summary>
	private List<Vector2> pagePositions = new List<Vector2>();
	[SerializeField]
	private RectTransform activeContainer;
	public RectTransform ActiveContainer {
		get{ return activeContainer;}
	}
	public Button prevButton;
	public Button nextButton;

	public int pageCount;
	public int currentPage;

	public int containerPoz;
	public int width;


	private bool lerp;
	private Vector2 lerpTo;


	public float decelerationRate = 10f;

	private bool _dragging;
	private float _timeStamp;
	private Vector2 _startPosition;
	/// <summary>
	/// Set to one page width in setPagePostions; a swipe of this length or more is not treated as
	/// fast and snaps to the nearest page instead.
	/// </summary>
	private int _fastSwipeThresholdMaxLimit;
	// how fast swipe should be to snap to prev/next screen
	public float fastSwipeThresholdTime = 0.3f;
	// how far should be swipe to snap to prev/next screen
	public int fastSwipeThresholdDistance = 100;

	public string cityPrefabName;
	public CityWindow synchronizedWindow;


	private void Start()
	{
		nextButton.onClick.AddListener(NextPage);
		prevButton.onClick.AddListener(PrevPage);

		lerp = false;
	}

	private void Update ()
	{	
		if (lerp)
		{
			// Capping the factor at 1 makes a long frame land on the target instead of
			// overshooting; at rate 10 and 0.016 s per frame, the container covers 16% of the
			// remaining distance each frame.
			float decelerate = Mathf.Min(decelerationRate * Time.deltaTime, 1f);
			activeContainer.anchoredPosition = Vector2.Lerp(activeContainer.anchoredPosition, lerpTo, decelerate);
			// Lerp only approaches the target, so once the container is within 0.5 units it snaps
			// exactly onto it and zeroes the scroll velocity so leftover inertia does not push it
			// off the page.
			if (Vector2.SqrMagnitude(activeContainer.anchoredPosition - lerpTo) < 0.25f)
			{
				activeContainer.anchoredPosition = lerpTo;
				lerp = false;
				GetComponent<ScrollRect>().velocity = Vector2.zero;
			}
		}
	}

	public void Init()
	{
		// The page count comes from the active container's children, so the container must already
		// be filled when this runs.
		pageCount = activeContainer.transform.childCount;
		lerp = false;
		setPagePostions();
		SetPage(currentPage);
	}

	private void OnRectTransformDimensionsChange()
	{
		// Before Init has counted pages there is no layout to redo.
		if(pageCount > 0)
		{
			// Clears the width the previous layout added before setPagePostions measures
			// rect.width again.
			activeContainer.sizeDelta = Vector2.zero;
			setPagePostions();
			SetPage(currentPage);
			Debug.Log("OnRectTransformChanege: " + Time.time);
		}
	}

	private void PrevPage()
	{
		LerpToPage(currentPage - 1);
	}

	private void NextPage()
	{
		LerpToPage(currentPage + 1);
	}

	private void LerpToPage(int aPageIndex)
	{
		// Button presses past either end stay on the first or last page; with no page there is
		// nothing to move to.
		if (pageCount == 0)
			return;
		aPageIndex = Mathf.Clamp(aPageIndex, 0, pageCount - 1);
		lerpTo = pagePositions[aPageIndex];
		lerp = true;
		currentPage = aPageIndex;
		// The paired window only receives the index; its container is not moved here.
		synchronizedWindow.currentPage = aPageIndex;
	}

	public int CurrentScreen()
	{
		// Maps the size of the left offset to a page index. Clamping to 1..containerPoz-1 keeps
		// the result within 0..pageCount-1; for example, with containerPoz 3000, three pages and
		// offset -1600, the result is 1600/3000*3 = 1.6, truncated to 1.
		float actualPosition = Math.Abs(activeContainer.offsetMin.x);
		actualPosition = Mathf.Clamp( actualPosition, 1, containerPoz-1 );
		return (int)(actualPosition/containerPoz * pageCount);
	}

	/// <summary>
	/// Lays the children side by side around the container centre. With width 800 and 3 pages,
	/// pagesSize is 2400, children sit at -800, 0 and 800, and the stored positions are 800, 0 and
	/// -800. Integer division drops the half unit for odd widths.
	/// </summary>
	public void setPagePostions()
	{
		int halfWidth = 0;
		int pagesSize = 0;
		width = (int)activeContainer.rect.width;
		halfWidth = width/2;
		
		pagesSize = width * pageCount;

		_fastSwipeThresholdMaxLimit = width;

		Vector2 newSizeDelta = new Vector2( pagesSize, 0f);
		activeContainer.sizeDelta = newSizeDelta;
		// This interim position is replaced right away, because both callers in this class follow
		// with SetPage.
		Vector2 newAnchoredPosition = new Vector2( pagesSize/2, 0 );
		activeContainer.anchoredPosition = newAnchoredPosition;

		pagePositions.Clear();
		for (int i = 0; i < pageCount; i++)
		{
			RectTransform child = activeContainer.transform.GetChild(i).GetComponent<RectTransform>();
			Vector2 childPosition = new Vector2(i * width  - pagesSize/2 + halfWidth, 0);
			child.anchoredPosition = childPosition;
			pagePositions.Add( -childPosition );
		}
	}
	
	public void SetPage(int aPageIndex)
	{
		if (pageCount == 0)
			return;
		aPageIndex = Mathf.Clamp(aPageIndex, 0, pageCount - 1);
		activeContainer.anchoredPosition = pagePositions[aPageIndex];
		currentPage = aPageIndex;
		synchronizedWindow.currentPage = aPageIndex;
	}

	private int GetNearestPage()
	{
		// Linear scan by squared distance; a tie keeps the lower index, and an empty list returns
		// currentPage unchanged.
		Vector2 currentPosition = activeContainer.anchoredPosition;

		float distance = float.MaxValue;
		int nearestPage = currentPage;

		for (int i = 0; i < pagePositions.Count; i++)
		{
			float testDist = Vector2.SqrMagnitude(currentPosition - pagePositions[i]);
			if (testDist < distance)
			{
				distance = testDist;
				nearestPage = i;
			}
		}

		return nearestPage;
	}

	public void OnBeginDrag(PointerEventData aEventData)
	{
		// Stops any easing so Update does not pull against the finger, and clears _dragging so the
		// next OnDrag records the start point.
		lerp = false;
		_dragging = false;
	}
	
	public void OnEndDrag(PointerEventData aEventData)
	{
		// Positive when the content moved left, toward higher page indices, since stored positions
		// fall as the index rises; a drag from 0 to -300 gives 300 and moves to the next page.
		float difference = _startPosition.x - activeContainer.anchoredPosition.x;


		// A fast swipe must finish within fastSwipeThresholdTime of the first OnDrag, measured in
		// unscaled time, and must travel farther than fastSwipeThresholdDistance but less than one
		// page width.
		if (Time.unscaledTime - _timeStamp < fastSwipeThresholdTime && 
		    Mathf.Abs(difference) > fastSwipeThresholdDistance && 
		    Mathf.Abs (difference) < _fastSwipeThresholdMaxLimit)
		{
			if (difference > 0)
			{
				NextPage();
			}
			else
			{
				 PrevPage();
			}
		}
		else
		{
			LerpToPage(GetNearestPage());
		}

		_dragging = false;
	}
	
	public void OnDrag(PointerEventData aEventData)
	{
		// The start time and position are taken on the first OnDrag call of a drag, not in
		// OnBeginDrag.
		if (!_dragging)
		{
			_dragging = true;
			_timeStamp = Time.unscaledTime;
			_startPosition = activeContainer.anchoredPosition;
		}
	}

	public void startCampaign()
	{
		// Fills both containers only once; the regular one holds every level, so it marks the
		// fill. Spawned cities stay until clearCampaignScreen runs.
		if (regularCareerCities.childCount == 0) {
			fillCampaignScreen();
		}
	}

	public void fillCampaignScreen()
	{
		// Every level gets a regular tile; only cities listed in citiesInSCR also get a single-run
		// tile.
		foreach (Scenario sm in PlayerProfileManager.profileInstance.campaign.levelList) {

			addRegularCityLevels (sm.cityName, sm);
			if (PlayerProfileManager.profileInstance.campaign.citiesInSCR.Contains (sm.cityId)) {
				addSingleCityRunWindow (sm.cityName, sm.cityId);
			} 
		}
	}

	public void clearCampaignScreen()
	{
		clearContainer(singleCitiesContainer);
		clearContainer(regularCareerCities);
	}

	private void clearContainer(RectTransform container)
	{
		if(container && container.childCount > 0)
		{
			// Destroy takes effect at the end of the frame, so childCount still counts these
			// children until then.
			foreach(Transform child in container)
			{
				Destroy(child.gameObject);
			}
			// Page state is shared by both containers, so clearing either one resets currentPage
			// and stops easing.
			container.offsetMax = Vector3.zero;
			container.offsetMin = Vector3.zero;
			currentPage = 0;
			lerp = false;
		}
	}

	private City spawnCareerCity(string cityName, string id)
	{
		PrefabsDatabase prefabs = PrefabsDatabase.instance;
		City city = prefabs.Spawn(cityPrefabName).GetComponent<City>();
		city.cityName = cityName;
		city.cityId = id;
		city.checkiIfDownloaded();
		return city;
	}

	private void addSingleCityRunWindow (string cityName, string id)
	{
		City singleRunCity = spawnCareerCity (cityName, id);

		singleRunCity.singleCareerMode = true;
		string descParam = "career.citydesc." + id;
		// Storing the key on LELocalize lets the text be retranslated later; the current
		// translation is filled in here.
		singleRunCity.description.GetComponent<LELocalize> ().localized_string_key = descParam;
		singleRunCity.description.text = LEManager.Get (descParam);
		singleRunCity.transform.SetParent (singleCitiesContainer, false);
		// Makes sure each single-run city has its own folder under oneCityDirectory.
		string directory = System.IO.Path.Combine (PlayerProfileManager.oneCityDirectory, id);
		if (!Directory.Exists (directory)) {
			Directory.CreateDirectory (directory);
		}
	}


	public void addRegularCityLevels(string cityname, Scenario sm)
	{
		City city = spawnCareerCity(cityname, sm.cityId);
		city.singleCareerMode = false;
		// The scenario keeps a reference to its tile, so its lock state is shown through lockImg
		// on that tile.
		sm.menuUIelement = city;
		if(sm.locked)
		{
			sm.menuUIelement.lockImg();
		}
		city.transform.SetParent (regularCareerCities, false);
	}
	//Updates the width for new window (call when window change menu structure).
	public void resetWidth()
	{
		// Setting pageCount to zero stops OnRectTransformDimensionsChange from redoing the layout
		// until Init counts pages again; stretch anchors with zero offsets make the container
		// match its parent.
		pageCount = 0;
		if (activeContainer != null) {
			activeContainer.anchorMin = new Vector2 (0f, 0f);
			activeContainer.anchorMax = new Vector2 (1f, 1f);
			activeContainer.pivot = new Vector2 (0.5f, 0.5f);
			activeContainer.offsetMin = new Vector2 (0f, 0f);
			activeContainer.offsetMax = new Vector2 (0f, 0f);
		}
	}

	internal void CheckMode ()
	{
		// Every career mode except SINGLECITY uses the regular container. After the switch,
		// CheckSaves runs on each child, so every child needs a City component.
		if (LevelData.careerMode != CareerModes.SINGLECITY) {
			GUIMenuManager.instance.setCityDescription ();
			SetActiveContainer (regularCareerCities);
		} else {
			SetActiveContainer (singleCitiesContainer);
		}

		foreach (Transform child in activeContainer) {
			City city = child.GetComponent<City> ();
			city.CheckSaves ();
		}
	}

	private void SetActiveContainer (RectTransform container)
	{
		// The old container is hidden and the page reset only when switching to a different one;
		// selecting the same container again keeps currentPage.
		if (activeContainer != null && activeContainer != container) {
			activeContainer.gameObject.SetActive (false);
			currentPage = 0;
		}

		activeContainer = container;
		scrollRect.content = activeContainer;
		// Order matters: tiles are spawned before Init counts them, and sizeDelta is cleared
		// before Init measures the width.
		startCampaign ();
		activeContainer.sizeDelta = Vector2.zero;
		Init ();
		activeContainer.gameObject.SetActive (true);
	}
}
